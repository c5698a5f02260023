/*
 * Runs schema statements and the last-insert lookup on the one connection it is given. Table and
 * column names go into statement text as given, while TableExists passes its name as a parameter.
 */
using System.Collections.Generic;
using System.Data.SQLite;

namespace CalbeNia.Journalling.Providers.SQLite
{
    /// <summary>
    /// Schema statements and the last inserted row id on one connection.
    /// </summary>
    public class SQLiteQueryHelper
    {
        private SQLiteConnection connection;

        public SQLiteQueryHelper(SQLiteConnection connection)
        {
            this.connection = connection;
        }

        public long GetLastInsertId()
        {
            // The row id of the most recent successful insert made on this connection.
            return this.connection.LastInsertRowId;
        }

        public bool TableExists(string tableName)
        {
            SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = ?;", this.connection);
            command.Parameters.AddWithValue("name", tableName);
            // The count comes back boxed as a long, which the cast unboxes; any count above zero
            // means the table exists.
            return (long)command.ExecuteScalar() > 0;
        }

        /// <summary>
        /// Adds a "Name TYPE" definition for each column.
        /// </summary>
        public void GenerateTableDefinitions(List<string> definitions, JournalRecordColumnDescriptorCollection columns)
        {
            foreach (JournalRecordColumnDescriptor column in columns)
                definitions.Add(column.Name + " " + SQLiteQueryBuilder.GetColumnDefinitionType(column.Type));
        }

        public void InitializeTable(string tableName, params string[] definitions)
        {
            // IF NOT EXISTS leaves an existing table untouched, even if its columns differ from
            // the definitions passed.
            this.Execute("CREATE TABLE IF NOT EXISTS " + tableName + " (" + string.Join(", ", definitions) + ");");
        }

        public void CreateIndex(string tableName, string column, bool unique)
        {
            // Table journal_records and column record_id give the index name
            // journal_records_record_id_index.
            this.Execute("CREATE " + (unique ? "UNIQUE " : "") + "INDEX IF NOT EXISTS " + tableName + "_" + column + "_index ON " + tableName + " (" + column + ");");
        }

        private void Execute(string statement)
        {
            new SQLiteCommand(statement, this.connection).ExecuteNonQuery();
        }
    }
}
