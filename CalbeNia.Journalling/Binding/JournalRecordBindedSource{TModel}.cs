namespace CalbeNia.Journalling.Binding
{
    /// <summary>
    /// Represents a specialized journal source that only accepts
    /// model types that implements <see cref="IJournalRecordBindable"/>.
    /// </summary>
    /// <typeparam name="TModel">The model type to bind to a journal source
    /// with static serialization/deserialization methods.</typeparam>
    /// <remarks>
    /// The source requires that <see typeparamref="TModel"/> is the only
    /// model type for this journal.
    /// </remarks>
    public class JournalRecordBindedSource<TModel> : JournalRecordBindedSource
        where TModel : IJournalRecordBindable, new()
    {
        /// <summary>
        /// Lookup must run before BuildDescriptor, since the descriptor is built only from
        /// properties already found.
        /// </summary>
        public JournalRecordBindedSource(string sourceId)
            : base(sourceId)
        {
            LookupBindableProperties<TModel>();
            BuildDescriptor();
        }

        /// <summary>
        /// Serializes the specified model into a journal record using
        /// static descriptor and values.
        /// </summary>
        /// <param name="model">The model to serialize.</param>
        /// <returns>The record with the serialized model.</returns>
        public virtual JournalRecordBuilder Serialize(TModel model)
        {
            // The cast routes to the params overload, so the single model also supplies the record
            // id.
            return Serialize((IJournalRecordBindable)model);
        }

        public override object Deserialize(JournalRecord record)
        {
            return DeserializeModel(record);
        }

        /// <summary>
        /// Deserializes the specified record into a static model.
        /// </summary>
        /// <param name="record">The record to deserialize.</param>
        /// <returns>The deserialized model.</returns>
        public TModel DeserializeModel(JournalRecord record)
        {
            // A fresh reader is made per call, so its cursor starts at column 0.
            return DeserializeModel<TModel>(new JournalRecordReader(record));
        }
    }
}
