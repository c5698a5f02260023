/*
 * Keeps one source's column values in that source's own table, found by the journal's record id
 * rather than by the table's id column. Each of the four statements is built and prepared on first
 * use and then kept, so later calls only rebind parameter values. The column list in use at that
 * first call is fixed into each kept command. Parameters are bound by position, so their order in
 * Prepare must match the ? markers in the statement text.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace CalbeNia.Journalling.Providers.SQLite
{
    /// <summary>
    /// The rows of one source in its own table: id, record_id (journal_records.id), then the
    /// source's columns in descriptor order.
    /// </summary>
    public class SQLiteJournalSourceProvider
    {
        private SQLiteJournalProvider provider;
        private IJournalSource source;
        private SQLiteCommand insertCommand;
        private SQLiteCommand updateCommand;
        private SQLiteCommand deleteCommand;
        private SQLiteCommand selectCommand;

        public SQLiteJournalSourceProvider(SQLiteJournalProvider provider, IJournalSource source)
        {
            this.provider = provider;
            this.source = source;
        }

        private JournalRecordColumnDescriptorCollection Columns
        {
            get { return this.source.RecordDescriptor.Columns; }
        }

        /// <summary>
        /// The statement's first parameter is record_id when recordIdFirst is set, else its last.
        /// </summary>
        private SQLiteCommand Prepare(string text, bool withColumns, bool recordIdFirst)
        {
            // With columns Name and Done and recordIdFirst false, the parameters come out as Name,
            // Done, record_id, matching "SET Name = ?, Done = ? WHERE record_id = ?".
            SQLiteCommand command = new SQLiteCommand(text, this.provider.Connection);
            if (recordIdFirst)
                command.Parameters.Add("record_id", DbType.Int64);
            if (withColumns)
                SQLiteQueryBuilder.BuildInsertParameters(command, this.Columns);
            if (!recordIdFirst)
                command.Parameters.Add("record_id", DbType.Int64);
            return command;
        }

        /// <summary>
        /// Writes values[i] into parameter first + i for each column, so values needs at least one
        /// entry per column; any extra entries are ignored.
        /// </summary>
        private void SetValues(SQLiteCommand command, object[] values, int first)
        {
            for (int i = 0; i < this.Columns.Count; i++)
                command.Parameters[first + i].Value = values[i];
        }

        public void Insert(JournalRecord record, long recordId)
        {
            // With columns Name and Done this gives "INSERT INTO table (record_id, Name, Done)
            // VALUES (?, ?, ?);", one leading marker standing for record_id.
            if (this.insertCommand == null)
                this.insertCommand = this.Prepare("INSERT INTO " + this.provider.GetTableName(this.source) + " "
                    + SQLiteQueryBuilder.GetFieldDefinitions(this.Columns, "record_id") + " VALUES "
                    + SQLiteQueryBuilder.GetFieldMarkers(this.Columns, 1) + ";", true, true);
            // record_id was added first, so it is parameter 0 and the column values start at 1.
            this.insertCommand.Parameters[0].Value = recordId;
            this.SetValues(this.insertCommand, record.ColumnValues, 1);
            this.insertCommand.ExecuteNonQuery();
        }

        public void Update(JournalRecord record)
        {
            if (this.updateCommand == null)
                this.updateCommand = this.Prepare("UPDATE " + this.provider.GetTableName(this.source) + " "
                    + SQLiteQueryBuilder.GetUpdateFieldMarkers(this.Columns) + " WHERE record_id = ?;", true, false);
            this.SetValues(this.updateCommand, record.ColumnValues, 0);
            // Here record_id was added last, after one parameter per column; with two columns it
            // is parameter 2.
            this.updateCommand.Parameters[this.Columns.Count].Value = record.RecordId;
            this.updateCommand.ExecuteNonQuery();
        }

        public void Delete(JournalRecord record)
        {
            if (this.deleteCommand == null)
                this.deleteCommand = this.Prepare("DELETE FROM " + this.provider.GetTableName(this.source) + " WHERE record_id = ?;", false, true);
            this.deleteCommand.Parameters[0].Value = record.RecordId;
            this.deleteCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// The source's column values of the record, or null when the table has no row for it.
        /// </summary>
        public object[] Select(long recordId)
        {
            if (this.selectCommand == null)
                this.selectCommand = this.Prepare("SELECT * FROM " + this.provider.GetTableName(this.source) + " WHERE record_id = ?;", false, true);
            this.selectCommand.Parameters[0].Value = recordId;
            // Only the first matching row is read; any further rows for the same record id are
            // ignored.
            using (SQLiteDataReader reader = this.selectCommand.ExecuteReader())
            {
                if (!reader.Read())
                    return null;
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                // Drops the leading id and record_id fields, so a row of five fields yields three
                // column values.
                object[] columnValues = new object[values.Length - 2];
                Array.Copy(values, 2, columnValues, 0, columnValues.Length);
                return columnValues;
            }
        }
    }
}
