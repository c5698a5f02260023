using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace CalbeNia.Journalling.Providers.SQLite
{
    /// <summary>
    /// Builds the column lists, markers and parameters of the provider's statements; values always
    /// travel as positional ? parameters.
    /// </summary>
    public static class SQLiteQueryBuilder
    {
        public static DbType TranslateColumnType(Type type)
        {
            if (type == typeof(string))
                return DbType.String;
            if (type == typeof(byte[]))
                return DbType.Binary;
            if (type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(byte) || type == typeof(bool))
                return DbType.Int64;
            if (type == typeof(double) || type == typeof(float))
                return DbType.Double;
            return DbType.Object;
        }

        public static DbType TranslateColumnType(JournalRecordColumnType type)
        {
            switch (type)
            {
                case JournalRecordColumnType.Integer: return DbType.Int64;
                case JournalRecordColumnType.Binary: return DbType.Binary;
                default: return DbType.String;
            }
        }

        public static string GetColumnDefinitionType(JournalRecordColumnType type)
        {
            switch (type)
            {
                case JournalRecordColumnType.Integer: return "INTEGER";
                case JournalRecordColumnType.Binary: return "BLOB";
                default: return "TEXT";
            }
        }

        /// <summary>
        /// The leading fields come first, e.g. (source_id, Name, Done).
        /// </summary>
        public static string GetFieldDefinitions(JournalRecordColumnDescriptorCollection columns, params string[] leadingFields)
        {
            return "(" + string.Join(", ", leadingFields.Concat(columns.Select(c => c.Name))) + ")";
        }

        /// <summary>
        /// One marker per column plus the leading ones, e.g. (?, ?, ?).
        /// </summary>
        public static string GetFieldMarkers(JournalRecordColumnDescriptorCollection columns, int leadingMarkers)
        {
            return "(" + string.Join(", ", Enumerable.Repeat("?", columns.Count + leadingMarkers)) + ")";
        }

        /// <summary>
        /// SET Name = ?, Done = ?
        /// </summary>
        public static string GetUpdateFieldMarkers(JournalRecordColumnDescriptorCollection columns)
        {
            return "SET " + string.Join(", ", columns.Select(c => c.Name + " = ?"));
        }

        /// <summary>
        /// Appends one parameter per column, in column order.
        /// </summary>
        public static void BuildInsertParameters(SQLiteCommand command, JournalRecordColumnDescriptorCollection columns)
        {
            foreach (JournalRecordColumnDescriptor column in columns)
                command.Parameters.Add(column.Name, TranslateColumnType(column.Type));
        }
    }
}
