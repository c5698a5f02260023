namespace CalbeNia.Journalling
{
    /// <summary>
    /// Holds one row of column values with the source it came from; values are kept by reference.
    /// </summary>
    public class JournalRecordTuple
    {
        protected IJournalSource source;
        protected object[] columnValues;

        /// <summary>
        /// Gets or sets the journal source this tuple comes from.
        /// </summary>
        public IJournalSource Source
        {
            set { source = value; }
            get { return source; }
        }

        /// <summary>
        /// Gets or sets the columns values.
        /// </summary>
        public object[] ColumnValues
        {
            // The array is stored as given, not copied, so readers over this tuple see later
            // changes to it.
            set { columnValues = value; }
            get { return columnValues; }
        }
    }
}
