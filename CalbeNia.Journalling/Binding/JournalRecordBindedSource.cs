namespace CalbeNia.Journalling.Binding
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Extends journal sources for binding capabilities with
    /// custom models.
    /// </summary>
    public class JournalRecordBindedSource : JournalSource
    {
        protected string sourceId;

        /// <summary>
        /// Gets the source id.
        /// </summary>
        public override string SourceId
        {
            get { return sourceId; }
        }

        /// <summary>
        /// Keeps track of the properties being bound to tuple indices.
        /// </summary>
        protected List<BindedProperty> bindedProperties = new List<BindedProperty>();


        /// <summary>
        /// The id is stored as given and returned by SourceId; a null id is not rejected here.
        /// </summary>
        public JournalRecordBindedSource(string sourceId)
        {
            this.sourceId = sourceId;
        }

        /// <summary>
        /// Gives a reader over the record, from which DeserializeModel fills each bound model.
        /// </summary>
        public override object Deserialize(JournalRecord record)
        {
            return new JournalRecordReader(record);
        }

        /// <summary>
        /// Retrieves all model properties from the specified
        /// model type with the <see cref="JournalRecordBindedAttribute"/> attribute
        /// and binds it to self.
        /// </summary>
        public virtual void LookupBindableProperties<TModel>()
            where TModel : IJournalRecordBindable
        {
            LookupBindableProperties(typeof(TModel));
        }

        /// <summary>
        /// Retrieves all model properties from the specified
        /// model type with the <see cref="JournalRecordBindedAttribute"/> attribute
        /// and binds it to self.
        /// </summary>
        public virtual void LookupBindableProperties(Type type)
        {
            // Only public properties are scanned, in the order reflection returns them; that order
            // becomes the column order and the tuple index of each property.
            var properties = type.GetProperties();
            foreach (var p in properties)
            {
                // Inherited attributes count too, so a property marked on a base declaration is
                // still bound.
                var attribs = p.GetCustomAttributes(typeof(JournalRecordBindedAttribute), true);
                for (int i = 0; i < attribs.Length; i++)
                {
                    // A property is added once, whatever the attribute count; the break stops
                    // after the first match. Calling this twice for the same type adds every
                    // property twice.
                    bindedProperties.Add(new BindedProperty { Property = p });
                    break;
                }
            }
        }

        /// <summary>
        /// Binds all bindable properties to self with a <see cref="JournalRecordDescriptor"/>. The order of the
        /// properties is based on reflection property enumeration, i.e. me being lazy / there NOT being a real
        /// workaorund for this problem, without forcing you to write a bool attribute and give numbers. F@@@@
        /// </summary>
        public virtual void BuildDescriptor()
        {
            // build descriptor
            var columns = new List<JournalRecordColumnDescriptor>();
            // Each branch both adds a column and sets the read and write delegates, so columns,
            // tuple slots and bindedProperties stay in the same order and count.
            foreach (var p in bindedProperties)
            {
                // Type matching is exact: nullable types, enums, short, double and other types
                // fall to the throw below, and the whole descriptor is then not extended.
                if (p.Property.PropertyType.Equals(typeof(string)))
                {
                    columns.Add(JournalRecordColumnDescriptor.Build(p.Property.Name, JournalRecordColumnType.String));
                    p.ReadJournalRecordValue = x => x.NextString();
                    // A null string is written as null; any other value is written through
                    // ToString.
                    p.WriteJournalRecordValue = x => x == null ? null : x.ToString();
                }
                else if (p.Property.PropertyType.Equals(typeof(bool)))
                {
                    columns.Add(JournalRecordColumnDescriptor.Build(p.Property.Name, JournalRecordColumnType.Integer));
                    // A missing or null value reads back as 0 from NextInteger, so a null column
                    // becomes false here.
                    p.ReadJournalRecordValue = x => Convert.ToBoolean((int)x.NextInteger());
                    p.WriteJournalRecordValue = x => Convert.ToInt64(x);
                }
                else if (p.Property.PropertyType.Equals(typeof(int)))
                {
                    columns.Add(JournalRecordColumnDescriptor.Build(p.Property.Name, JournalRecordColumnType.Integer));
                    // Convert.ToInt32 throws OverflowException if the stored long is outside the
                    // int range.
                    p.ReadJournalRecordValue = x => Convert.ToInt32(x.NextInteger());
                    p.WriteJournalRecordValue = x => Convert.ToInt64(x);
                }
                else if (p.Property.PropertyType.Equals(typeof(long)))
                {
                    columns.Add(JournalRecordColumnDescriptor.Build(p.Property.Name, JournalRecordColumnType.Integer));
                    p.ReadJournalRecordValue = x => x.NextInteger();
                    p.WriteJournalRecordValue = x => Convert.ToInt64(x);
                }
                else if (p.Property.PropertyType.Equals(typeof(Byte[])))
                {
                    columns.Add(JournalRecordColumnDescriptor.Build(p.Property.Name, JournalRecordColumnType.Binary));
                    p.ReadJournalRecordValue = x => x.NextBinary();
                    p.WriteJournalRecordValue = x => x;
                }
                else if (p.Property.PropertyType.Equals(typeof(DateTime)))
                {
                    columns.Add(JournalRecordColumnDescriptor.Build(p.Property.Name, JournalRecordColumnType.Integer));
                    // DateTime is kept as its Ticks count, so Kind is not stored; a null column
                    // reads as 0 ticks, which is DateTime.MinValue.
                    p.ReadJournalRecordValue = x => new DateTime(x.NextInteger());
                    p.WriteJournalRecordValue = x => ((DateTime)x).Ticks;
                }
                else
                    throw new ArgumentException("Unsupported journal type request for bindable property: "
                        + p.Property.DeclaringType.Name + "." + p.Property.Name + " Type: "
                        + p.Property.PropertyType.Name);
            }

            // Extend runs once with all columns; calling BuildDescriptor again after more lookups
            // extends with the full list again.
            Extend(columns.ToArray());
        }

        /// <summary>
        /// Serializes the specified models into a new journal record.
        /// </summary>
        /// <param name="models">The models to be serialized.</param>
        /// <returns>The journal record containing the serialized
        /// models.</returns>
        public virtual JournalRecordBuilder Serialize(params IJournalRecordBindable[] models)
        {
            // create bindable tuple, i.e. create an array of values, validate and cast to 
            // array as there's an extension methods that takes only array parameters.
            object[] tuple = new object[bindedProperties.Count];
            // Each slot is filled in bindedProperties order, matching the column order set by
            // BuildDescriptor.
            for (int i = 0; i < bindedProperties.Count; i++)
                // write journal record value invocation will cast value to appropriated type
                tuple[i] = bindedProperties[i].WriteJournalRecordValue(
                    GetModelValue(models, bindedProperties[i].Property));
            // create journal record with binded tuple
            return JournalRecordBuilder.Build(this, models[0].JournalRecordId, tuple);
        }

        /// <summary>
        /// Gets the value to serialize from the specified model properties.
        /// </summary>
        /// <param name="models">The models to iterate.</param>
        /// <param name="property">The property info to retrieve the value
        /// from.</param>
        /// <returns>The attribute value.</returns>
        protected object GetModelValue(IJournalRecordBindable[] models, PropertyInfo property)
        {
            // If no model has the looked-up type, GetModel returns null and GetValue throws
            // TargetException for an instance property.
            return property.GetValue(GetModel(models, property), null);
        }

        /// <summary>
        /// Gets the model that has the specified property.
        /// </summary>
        /// <param name="models">The models to iterate.</param>
        /// <param name="property">The property to retrieve the declaring
        /// type from.</param>
        /// <returns>The matching model that declares the specified
        /// property.</returns>
        protected IJournalRecordBindable GetModel(IJournalRecordBindable[] models, PropertyInfo property)
        {
            // Matching is by exact runtime type against the type whose lookup found the property
            // (ReflectedType), so a property declared on a base class matches, a subclass instance
            // does not.
            foreach (var model in models)
                if (model.GetType().Equals(property.ReflectedType))
                    return model;

            return null;
        }

        /// <summary>
        /// Deserializes the specified record into the specified model.
        /// </summary>
        /// <param name="recordReader">The reader that holds the entire record.</param>
        /// <param name="model">The model to deserialize into.</param>
        /// <returns>The deserialized model.</returns>
        public virtual IJournalRecordBindable DeserializeModel(JournalRecordReader recordReader, IJournalRecordBindable model)
        {
            // The record id is copied before any column is read, so it is set even when no
            // property matches the model type.
            model.JournalRecordId = recordReader.SourceRecord.RecordId;

            // iterate all binded properties, correlate declaring type with 
            // T.

            int offset = 0;
            // offset counts every bound property, matched or not, so it equals the column index of
            // bp; for example the third bound property reads column 2 even if the first two belong
            // to another model.
            foreach (var bp in bindedProperties)
            {
                if (bp.Property.ReflectedType.Equals(model.GetType()))
                {
                    // set abolute reader pointer for the value
                    recordReader.Record.SeekAbsolute(offset);
                    var value = bp.ReadJournalRecordValue(recordReader.Record);

                    bp.Property.SetValue(model, value, null);
                }

                // The counter must advance for skipped properties too, or later columns would be
                // read from the wrong index.
                offset++;
            }

            return model;
        }

        /// <summary>
        /// Deserializes the specified record into a model of the specified
        /// type.
        /// </summary>
        /// <typeparam name="TModel">The type of model to deserialize.</typeparam>
        /// <param name="recordReader">The reader that holds the entire record.</param>
        /// <returns>The deserialized model.</returns>
        public virtual TModel DeserializeModel<TModel>(JournalRecordReader recordReader) 
            where TModel : IJournalRecordBindable, new()
        {
            var typedModel = new TModel();
            DeserializeModel(recordReader, typedModel);

            return typedModel;
        }

        /// <summary>
        /// Represents a property being bound by this journal source type.
        /// </summary>
        protected class BindedProperty
        {
            /// <summary>
            /// Gets or sets the property info.
            /// </summary>
            public PropertyInfo Property { get; set; }

            /// <summary>
            /// Gets or sets the delegate responsible for reading the journal record value.
            /// </summary>
            public ReadJournalRecordValueDelegate ReadJournalRecordValue { get; set; }

            /// <summary>
            /// Gets or sets the delegate responsible for writing the journal record value.
            /// </summary>
            public WriteJournalRecordValueDelegate WriteJournalRecordValue { get; set; }
        }

        /// <summary>
        /// Delegate responsible for reading journal record values.
        /// </summary>
        /// <param name="reader">The reader that provides the record data in an abstract
        /// way.</param>
        /// <returns>The value to be written back to the model.</returns>
        protected delegate object ReadJournalRecordValueDelegate(JournalRecordTupleReader reader);

        /// <summary>
        /// Delegate responsible for writing journal record values.
        /// </summary>
        /// <param name="value">The value to be written to the journal record.</param>
        /// <returns>The value for the model.</returns>
        protected delegate object WriteJournalRecordValueDelegate(object value);
    }
}
