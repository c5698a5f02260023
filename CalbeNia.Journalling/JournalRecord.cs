namespace CalbeNia.Journalling
{
    /// <summary>
    /// A row of a source's column values with the journal's id for it and its status.
    /// </summary>
    public class JournalRecord : JournalRecordTuple
    {
        protected long recordId;
        protected JournalRecordStatus status;

        /// <summary>
        /// Gets or sets the journal's id of this record; 0 until the record is added.
        /// </summary>
        public long RecordId
        {
            set { recordId = value; }
            get { return recordId; }
        }

        /// <summary>
        /// Gets or sets the status; null when the record has none.
        /// </summary>
        public JournalRecordStatus Status
        {
            set { status = value; }
            get { return status; }
        }

        public static JournalRecord Build(IJournalSource source, params object[] columnValues)
        {
            return Build(source, null, columnValues);
        }

        public static JournalRecord Build(IJournalSource source, JournalRecordStatus status, params object[] columnValues)
        {
            return new JournalRecord { source = source, status = status, columnValues = columnValues };
        }
    }
}
