/*
 * Base for journal sources. Each source starts with an empty record descriptor, and subclasses
 * append columns with Extend in the order their values will be stored. SourceId names the source
 * persistently. ProviderSourceId and ProviderDescriptor are not set here; a provider fills them in
 * when the source is registered. Deserialize turns a record that was read back into a subclass's
 * own object.
 */
namespace CalbeNia.Journalling
{
    /// <summary>
    /// Represents a source in journal.
    /// </summary>
    public abstract class JournalSource : IJournalSource
    {
        protected JournalRecordDescriptor recordDescriptor;
        /// <summary>
        /// Boxed as object. The SQLite provider stores a long here and unboxes it with a (long)
        /// cast, so any other type breaks its reads and writes.
        /// </summary>
        protected object providerSourceId;
        protected object providerDescriptor;

        /// <summary>
        /// An ID that uniquely identifies the source in a journal.
        /// </summary>
        public abstract string SourceId { get; }

        public abstract object Deserialize(JournalRecord record);

        public object ProviderSourceId
        {
            get { return this.providerSourceId; }
            set { this.providerSourceId = value; }
        }

        public object ProviderDescriptor
        {
            get { return this.providerDescriptor; }
            set { this.providerDescriptor = value; }
        }

        public JournalRecordDescriptor RecordDescriptor
        {
            get { return this.recordDescriptor; }
            set { this.recordDescriptor = value; }
        }

        public JournalSource()
        {
            this.Initialize(JournalRecordDescriptor.Build(new JournalRecordColumnDescriptor[0]));
        }

        protected void Initialize(JournalRecordDescriptor recordDescriptor)
        {
            this.recordDescriptor = recordDescriptor;
        }

        protected void Extend(params JournalRecordColumnDescriptor[] columns)
        {
            foreach (JournalRecordColumnDescriptor column in columns)
            {
                this.recordDescriptor.Columns.Add(column);
            }
        }
    }
}
