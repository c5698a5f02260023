namespace CalbeNia.Journalling
{
    /// <summary>
    /// Contains a collection of columns and
    /// meta-data.
    /// </summary>
    public class JournalRecordDescriptor
    {
        /// <summary>
        /// Starts non-null so Build and callers can add columns at once; the setter may replace it
        /// with null.
        /// </summary>
        private JournalRecordColumnDescriptorCollection columns = new JournalRecordColumnDescriptorCollection();

        /// <summary>
        /// Gets or sets the columns of this descriptor.
        /// </summary>
        public JournalRecordColumnDescriptorCollection Columns
        {
            set { columns = value; }
            get { return columns; }
        }

        public JournalRecordDescriptor()
        { 
        }

        /// <summary>
        /// Builds a new instance of this class with the specified columns.
        /// </summary>
        /// <param name="columns">The column sequence to append to the descriptor
        /// column collection.</param>
        /// <returns>A new instance of the <see cref="JournalRecordDescriptor"/> class.</returns>
        public static JournalRecordDescriptor Build(params JournalRecordColumnDescriptor[] columns)
        {
            var descriptor = new JournalRecordDescriptor();
            // Columns are appended in argument order; an empty argument list gives a descriptor
            // with no columns.
            foreach (var column in columns)
                descriptor.Columns.Add(column);

            return descriptor;
        }
    }
}
