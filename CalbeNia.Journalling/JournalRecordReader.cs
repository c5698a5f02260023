namespace CalbeNia.Journalling
{
    /// <summary>
    /// Contains a record and status reader.
    /// </summary>
    public class JournalRecordReader
    {
        private JournalRecord record;
        private JournalRecordTupleReader recordReader;
        private JournalRecordTupleReader statusRecordReader;

        /// <summary>
        /// Gets or sets the source of this journal reader.
        /// </summary>
        public IJournalSource Source
        {
            // Source is read from and written to the wrapped record, so a null record throws here.
            get { return record.Source; }
            set { record.Source = value; }
        }

        /// <summary>
        /// Gets or sets the tuple reader of the journal record.
        /// </summary>
        public JournalRecordTupleReader Record
        {
            set { recordReader = value; }
            get { return recordReader; }
        }

        /// <summary>
        /// Gets or sets the tuple reader of the journal status.
        /// </summary>
        public JournalRecordTupleReader Status
        {
            set { statusRecordReader = value; }
            get { return statusRecordReader; }
        }

        /// <summary>
        /// Gets the journal record wrapped in this journal reader.
        /// </summary>
        public JournalRecord SourceRecord
        {
            get { return record; }
        }


        public JournalRecordReader(JournalRecord record)
        {
            this.record = record;

            // The record reader always exists; the status reader is created only when the record
            // has a status, so Status may be null.
            recordReader = new JournalRecordTupleReader(record);
            if (record.Status != null)
                statusRecordReader = new JournalRecordTupleReader(record.Status);
        }
    }
}
