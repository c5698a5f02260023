/*
 * Stores a journal in a SQLite file. A shared journal_records table holds one row per record with
 * its source id and optional status columns, and each source has its own journal_source_NNNNNNNN
 * table with its column values keyed by record_id. Initialize creates the base tables when
 * journal_sources is missing. RegisterSource finds or creates the source row and its table, then
 * attaches a SQLiteJournalSourceProvider, to which per-source Insert, Update, Delete and Select
 * are delegated. Adds write the shared row first and deletes remove it last, while reads walk the
 * shared table and fetch each source's values by record id. Find queries compile a JournalQuery
 * expression tree into SQL with positional parameters and cache the command on the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;

namespace CalbeNia.Journalling.Providers.SQLite
{
    public class SQLiteJournalProvider : IJournalProvider
    {
        /// <summary>
        /// Used only to reach the manager's Sources when mapping stored source ids back to source
        /// objects.
        /// </summary>
        private JournalManager manager;
        private SQLiteConnection connection;
        /// <summary>
        /// Helper over the same connection, used for table creation, indexes, table checks and
        /// last-insert ids.
        /// </summary>
        private SQLiteQueryHelper query;
        /// <summary>
        /// These commands are prepared on first use and then reused with new parameter values. Each
        /// is tied to the connection present when it was created.
        /// </summary>
        private SQLiteCommand insertRecordCommand;
        private SQLiteCommand insertRecordStatusCommand;
        private SQLiteCommand updateRecordCommand;
        private SQLiteCommand deleteRecordCommand;
        /// <summary>
        /// When null, journal_records has only id and source_id, and status values are neither
        /// stored nor updated.
        /// </summary>
        private JournalRecordDescriptor statusRecordDescriptor;
        /// <summary>
        /// Keyed by the enum's int value. Field and Parameter are handled directly in
        /// SerializeExpression; any other operator missing here makes GetOperatorFromMap throw
        /// KeyNotFoundException.
        /// </summary>
        private SortedDictionary<int, string> queryOperatorMap = new SortedDictionary<int,string>();

        #region Properties

        public SQLiteConnection Connection
        {
            get { return this.connection; }
            set { this.connection = value; }
        }

        public SQLiteQueryHelper Query
        {
            get { return this.query; }
            set { this.query = value; }
        }

        #endregion

        #region Constructor logic

        /// <summary>
        /// Leaves connection and query unset, so the Connection and Query properties must be
        /// assigned before Initialize, which uses query straight away.
        /// </summary>
        public SQLiteJournalProvider(JournalManager manager)
        {
            this.manager = manager;
            this.InitializeOperatorMap();
        }

        public SQLiteJournalProvider(JournalManager manager, string filename)
            : this(manager)
        {
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
            builder.DataSource = filename;
            this.connection = new SQLiteConnection(builder.ToString());
            // Opened once here; every later command and the query helper run on this connection.
            this.connection.Open();
            this.query = new SQLiteQueryHelper(this.connection);
        }

        private void InitializeOperatorMap()
        {
            this.AddOperatorToMap(JournalQueryExpression.QueryOperator.And, "AND");
            this.AddOperatorToMap(JournalQueryExpression.QueryOperator.Equal, "=");
            this.AddOperatorToMap(JournalQueryExpression.QueryOperator.Larger, ">");
            this.AddOperatorToMap(JournalQueryExpression.QueryOperator.LargerOrEqual, ">=");
            this.AddOperatorToMap(JournalQueryExpression.QueryOperator.NotEqual, "<>");
            this.AddOperatorToMap(JournalQueryExpression.QueryOperator.Or, "OR");
            this.AddOperatorToMap(JournalQueryExpression.QueryOperator.Smaller, "<");
            this.AddOperatorToMap(JournalQueryExpression.QueryOperator.SmallerOrEqual, "<=");
        }

        private void AddOperatorToMap(JournalQueryExpression.QueryOperator queryOperator, string value)
        {
            // Uses the indexer rather than Add, so mapping the same operator twice keeps the last
            // string instead of throwing.
            this.queryOperatorMap[(int)queryOperator] = value;
        }

        private string GetOperatorFromMap(JournalQueryExpression.QueryOperator queryOperator)
        {
            return this.queryOperatorMap[(int)queryOperator];
        }

        #endregion

        #region IJournalProvider Members
        /// <summary>
        /// Initializes the storage engine.
        /// </summary>
        public void Initialize(JournalRecordDescriptor statusRecordDescriptor)
        {
            // Must be stored before InitializeDatabase, which adds these columns to
            // journal_records, but only when it creates the tables for the first time.
            this.statusRecordDescriptor = statusRecordDescriptor;
            this.InitializeDatabase();
        }

        /// <summary>
        /// Registers journal source as a new source of records.
        /// </summary>
        /// <param name="source"></param>
        public void RegisterSource(IJournalSource source)
        {
            // FindSource returns 0 for an unknown SourceId, and SQLite AUTOINCREMENT ids start at
            // 1, so id < 1 means the source is new.
            long id = this.FindSource(source.SourceId);
            if (id < 1)
            {
                // CreateSource assigns ProviderSourceId and builds the source's own table.
                this.CreateSource(source);
            }
            else
            {
                // A known source reuses its stored id, so records written in earlier sessions stay
                // attached to it.
                source.ProviderSourceId = id;
            }

            // A new wrapper is attached on every registration. The add, update, delete and read
            // paths all cast ProviderDescriptor back to this type.
            source.ProviderDescriptor = new SQLiteJournalSourceProvider(this, source);
        }


        public void AddRecord(JournalRecord record)
        {
            SQLiteJournalSourceProvider sourceProvider = record.Source.ProviderDescriptor as SQLiteJournalSourceProvider;
            // The shared row comes first because its generated id becomes record_id in the
            // source's table.
            long recordId = this.CreateRecord(record);
            // 0 means the insert affected no rows. The record is then left without an id, and
            // nothing is written to the source table.
            if (recordId < 1)
            {
                return;
            }
            sourceProvider.Insert(record, recordId);
            // RecordId is set only after the source insert, so Insert is given the new id
            // explicitly.
            record.RecordId = recordId;
        }

        public void UpdateRecord(JournalRecord record)
        {
            SQLiteJournalSourceProvider sourceProvider = record.Source.ProviderDescriptor as SQLiteJournalSourceProvider;
            // Status goes first. It is skipped silently when the record has no status or the
            // journal has no status descriptor, and the source values are still updated.
            this.UpdateRecordStatusInternal(record.RecordId, record.Status);
            sourceProvider.Update(record);
        }

        public void UpdateRecordStatus(long recordId, JournalRecordStatus status)
        {
            this.UpdateRecordStatusInternal(recordId, status);
        }

        public void DeleteRecord(JournalRecord record)
        {
            SQLiteJournalSourceProvider sourceProvider = record.Source.ProviderDescriptor as SQLiteJournalSourceProvider;
            // The source table row is removed first. DeleteRecordStatus then deletes the shared
            // row whose id equals record.RecordId.
            sourceProvider.Delete(record);
            this.DeleteRecordStatus(record);
        }

        public List<JournalRecord> ReadRecords()
        {
            using (SQLiteCommand command = new SQLiteCommand(this.connection))
            {
                // Ids grow with each insert, so ordering by id returns records in creation order.
                command.CommandText = "SELECT * FROM journal_records ORDER BY id;";
                List<JournalRecord> retval = new List<JournalRecord>();
                // Drained into a list while the command is still alive. ReadRecordsInternal is
                // lazy and would otherwise run after the using block had disposed the command.
                retval.AddRange(this.ReadRecordsInternal(command));
                return retval;
            }
        }

        protected IEnumerable<JournalRecord> ReadRecordsInternal(SQLiteCommand readerCommand)
        {
            // Maps stored source ids to registered objects. Rows of sources not registered in this
            // session find no entry and are skipped.
            SortedDictionary<long, IJournalSource> sources = new SortedDictionary<long, IJournalSource>();

            foreach (IJournalSource source in this.manager.Sources)
            {
                // The unboxing cast needs ProviderSourceId to hold a long, so every source in
                // Sources must have been registered with this provider.
                sources[(long)source.ProviderSourceId] = source;
            }

            using (SQLiteDataReader reader = readerCommand.ExecuteReader())
            {
                if (reader != null && reader.HasRows)
                {
                    // One buffer is reused for every row, and GetValues overwrites it on each
                    // Read.
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        // Columns 0 and 1 are id and source_id, in the order InitializeTables
                        // creates them; any further columns are status values.
                        long recordId = (long)values[0];
                        long sourceId = (long)values[1];
                        IJournalSource source = null;
                        if (sources.TryGetValue(sourceId, out source))
                        {
                            SQLiteJournalSourceProvider sourceProvider = source.ProviderDescriptor as SQLiteJournalSourceProvider;

                            // Each record costs one more query against its source's table. A null
                            // result skips the record entirely.
                            object[] sourceValues = sourceProvider.Select(recordId);
                            if (sourceValues != null)
                            {
                                object[] statusRecord = null;
                                if (this.statusRecordDescriptor != null)
                                {
                                    // Status values are copied out because values is refilled for
                                    // the next row. For example, with 3 status columns FieldCount
                                    // is 5, and statusRecord gets entries 2 to 4.
                                    statusRecord = new object[values.Length - 2];
                                    Array.Copy(values, 2, statusRecord, 0, statusRecord.Length);
                                }
                                // Replaces DBNull entries with null. A null statusRecord, used
                                // when there is no descriptor, passes through untouched.
                                this.TranslateDBValues(statusRecord);
                                this.TranslateDBValues(sourceValues);
                                // JournalRecordStatus.Build receives null when no status
                                // descriptor is set.
                                JournalRecord record = JournalRecord.Build(source, JournalRecordStatus.Build(statusRecord), sourceValues);
                                record.RecordId = recordId;
                                yield return record;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads rows of one source's own table, laid out as id, record_id, then the source's
        /// columns. The record id is therefore at index 1 and the values start at 2.
        /// </summary>
        protected IEnumerable<JournalRecord> ReadRecordsInternalSource(IJournalSource source, SQLiteCommand readerCommand)
        {
            using (SQLiteDataReader reader = readerCommand.ExecuteReader())
            {
                if (reader != null && reader.HasRows)
                {
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        long recordId = (long)values[1];
                        // For example, with two source columns FieldCount is 4, and recordValues
                        // takes entries 2 and 3.
                        object[] recordValues = new object[values.Length - 2];
                        Array.Copy(values, 2, recordValues, 0, recordValues.Length);
                        this.TranslateDBValues(recordValues);
                        // No status is read on this path; the record is built from source values
                        // only.
                        JournalRecord record = JournalRecord.Build(source, recordValues);
                        record.RecordId = recordId;
                        yield return record;
                    }
                }
            }
        }

        public JournalRecord FindRecord(JournalQuery query)
        {
            // The reader is enumerated lazily; returning from inside the loop disposes it after
            // the first row. Without a source, the shared table's rows are read with its own layout.
            IEnumerable<JournalRecord> records = query.Source == null ? this.ReadRecordsInternal(this.PrepareFindRecords(query))
                : this.ReadRecordsInternalSource(query.Source, this.PrepareFindRecords(query));
            foreach (JournalRecord record in records)
            {
                return record;
            }

            return null;
        }

        public List<JournalRecord> FindRecords(JournalQuery query)
        {
            // Both branches are lazy, so the List constructor drains the reader here, before the
            // method returns.
            return new List<JournalRecord>(query.Source == null ? this.ReadRecordsInternal(this.PrepareFindRecords(query))
                : this.ReadRecordsInternalSource(query.Source, this.PrepareFindRecords(query)));
        }

        public SQLiteCommand PrepareFindRecords(JournalQuery query)
        {
            // The command is cached on the query, so the SQL text is built once per query and
            // later calls only rebind values. The expression tree must therefore keep the same
            // structure across calls; only parameter values may change.
            SQLiteCommand queryCommand = query.ProviderData as SQLiteCommand;
            if (queryCommand == null)
            {
                queryCommand = this.BuildFindQuery(query);
                query.ProviderData = queryCommand;
            }

            // we need to update parameters each time in command to match current query
            int parameterCounter = 0;

            foreach (JournalQueryExpressionParameter parameter in query.Expression.GetExpressionTreeParameters())
            {
                // Binds by position: parameter n from GetExpressionTreeParameters fills the n-th ?
                // in the SQL. That method must yield parameters in the same left-to-right order in
                // which SerializeExpression writes them.
                queryCommand.Parameters[parameterCounter++].Value = parameter.Value;
            }

            return queryCommand;
        }

        private SQLiteCommand BuildFindQuery(JournalQuery query)
        {
            StringBuilder stm = new StringBuilder();
            // Without a source the shared table is queried, and FindRecord and FindRecords read it
            // as ReadRecords does.
            if (query.Source == null)
            {
                stm.Append("SELECT * FROM journal_records ");
            }
            else
            {
                // GetTableName builds the name, for example journal_source_00000003 for
                // ProviderSourceId 3.
                stm.Append("SELECT * FROM " + this.GetTableName(query.Source));
            }

            StringBuilder conditionBuilder = new StringBuilder();
            this.SerializeExpression(conditionBuilder, query.Expression);
            if (conditionBuilder.Length > 0)
            {
                stm.Append(" WHERE ");
                stm.Append(conditionBuilder.ToString());
            }
            // Returns shared rows in creation order, and source rows in the order they were
            // inserted into their own table.
            stm.Append(" ORDER BY id;");

            SQLiteCommand command = new SQLiteCommand(stm.ToString(), this.connection);
            int counter = 0;
            foreach (JournalQueryExpressionParameter parameter in query.Expression.GetExpressionTreeParameters())
            {
                // Parameter names are "p0", "p1", ...; the SQL uses positional ? markers, so the
                // order of addition is what binds them (names of digits alone are not bound).
                command.Parameters.Add("p" + counter.ToString(), SQLiteQueryBuilder.TranslateColumnType(parameter.ValueType));
                counter++;
            }

            return command;
        }

        /// <summary>
        /// Writes the tree in order: left subtree, this node, right subtree, each token preceded by
        /// a space, with no parentheses added. For example, an Equal node with Field "a" on the
        /// left and a Parameter on the right gives " a = ?". An And node joining two such nodes
        /// gives " a = ? AND b = ?". Grouping therefore follows SQLite's operator precedence, not
        /// the tree's shape.
        /// </summary>
        private void SerializeExpression(StringBuilder sb, JournalQueryExpression expression)
        {
            if (expression.HasLeft)
            {
                this.SerializeExpression(sb, expression.Left);
            }

            switch (expression.Operator)
            {
                case JournalQueryExpression.QueryOperator.Field:
                    // The field name goes into the SQL text as written, so it must name a column
                    // of the queried table.
                    sb.Append(" " + expression.Field.FieldName);
                    break;
                case JournalQueryExpression.QueryOperator.Parameter:
                    sb.Append(" ?");
                    break;
                default:
                    sb.Append(" " + this.GetOperatorFromMap(expression.Operator));
                    break;
            }

            if (expression.HasRight)
            {
                this.SerializeExpression(sb, expression.Right);
            }

        }

        /// <summary>
        /// Converts in place. Data readers report NULL columns as DBNull.Value, which the record
        /// builders are given as null instead.
        /// </summary>
        private void TranslateDBValues(object[] values)
        {
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] == DBNull.Value)
                    {
                        values[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the new journal_records id, or 0 when the insert affected no rows. Two command
        /// shapes exist: source id only, or source id plus status columns. Each is prepared once.
        /// </summary>
        private long CreateRecord(JournalRecord record)
        {
            
            // Only source_id is inserted here, so any status columns take SQLite's column
            // defaults.
            if (record.Status == null || this.statusRecordDescriptor == null)
            {
                if (this.insertRecordCommand == null)
                {
                    this.insertRecordCommand = new SQLiteCommand(this.connection);
                    this.insertRecordCommand.CommandText = "INSERT INTO journal_records (source_id) VALUES (?);";
                    this.insertRecordCommand.Parameters.Add("source_id", DbType.Int64);
                }
                this.insertRecordCommand.Parameters[0].Value = (long)record.Source.ProviderSourceId;
                if (this.insertRecordCommand.ExecuteNonQuery() > 0)
                {
                    // Read right after the insert on the same connection, so the id belongs to
                    // this row.
                    return this.query.GetLastInsertId();
                }
                return 0;
            }

            if (this.insertRecordStatusCommand == null)
            {
                this.insertRecordStatusCommand = new SQLiteCommand(this.connection);
                // source_id comes first in both the field list and parameter 0, so the status
                // columns bind from index 1 onward, in descriptor order.
                this.insertRecordStatusCommand.CommandText = "INSERT INTO journal_records " + SQLiteQueryBuilder.GetFieldDefinitions(this.statusRecordDescriptor.Columns, "source_id") + " VALUES " + SQLiteQueryBuilder.GetFieldMarkers(this.statusRecordDescriptor.Columns, 1);
                this.insertRecordStatusCommand.Parameters.Add("source_id", DbType.Int64);
                SQLiteQueryBuilder.BuildInsertParameters(this.insertRecordStatusCommand, this.statusRecordDescriptor.Columns);
            }
            this.insertRecordStatusCommand.Parameters[0].Value = (long)record.Source.ProviderSourceId;
            int parameterIndex = 1;
            // Values bind by position, so ColumnValues must match the descriptor's column order
            // and count.
            foreach (object value in record.Status.ColumnValues)
            {
                this.insertRecordStatusCommand.Parameters[parameterIndex++].Value = value;
            }
            if (this.insertRecordStatusCommand.ExecuteNonQuery() > 0)
            {
                return this.query.GetLastInsertId();
            }

            return 0;
        }

        private bool UpdateRecordStatusInternal(long recordId, JournalRecordStatus status)
        {
            // Like CreateRecord, a journal without a status descriptor stores no status.
            if (status == null || this.statusRecordDescriptor == null)
            {
                return false;
            }
            if (this.updateRecordCommand == null)
            {
                this.updateRecordCommand = new SQLiteCommand(this.connection);
                // Parameters are the status columns in descriptor order, followed by id for the
                // WHERE clause. For example, with 2 status columns the values go to slots 0 and 1
                // and recordId to slot 2.
                this.updateRecordCommand.CommandText = "UPDATE journal_records " + SQLiteQueryBuilder.GetUpdateFieldMarkers(this.statusRecordDescriptor.Columns) + " WHERE id = ?";
                SQLiteQueryBuilder.BuildInsertParameters(this.updateRecordCommand, this.statusRecordDescriptor.Columns);
                this.updateRecordCommand.Parameters.Add("id", DbType.Int64);
            }

            int parameterIndex = 0;
            foreach (object value in status.ColumnValues)
            {
                this.updateRecordCommand.Parameters[parameterIndex++].Value = value;
            }
            
            this.updateRecordCommand.Parameters[parameterIndex++].Value = recordId;
            // False when no row has that id.
            return this.updateRecordCommand.ExecuteNonQuery() > 0;
        }

        private bool DeleteRecordStatus(JournalRecord record)
        {
            if (this.deleteRecordCommand == null)
            {
                this.deleteRecordCommand = new SQLiteCommand(this.connection);
                this.deleteRecordCommand.CommandText = "DELETE FROM journal_records WHERE id = ?;";
                this.deleteRecordCommand.Parameters.Add("id", DbType.Int64);
            }
            // Only the shared row is removed here; DeleteRecord removes the source row beforehand.
            this.deleteRecordCommand.Parameters[0].Value = record.RecordId;
            return (this.deleteRecordCommand.ExecuteNonQuery() > 0);
        }

        /// <summary>
        /// Registers journal source.
        /// </summary>
        /// <param name="source"></param>
        private void CreateSource(IJournalSource source)
        {
            using (SQLiteCommand command = new SQLiteCommand(this.connection))
            {
                command.CommandText = "INSERT INTO journal_sources (external_id) VALUES(?);";
                command.Parameters.AddWithValue("external_id", source.SourceId);
                // A failed insert throws instead of leaving the source without an id.
                if (command.ExecuteNonQuery() < 1)
                {
                    throw new InvalidOperationException("Cannot create journal source!");
                }
            }
            // The new journal_sources id becomes ProviderSourceId, which also names the source's
            // table.
            source.ProviderSourceId = this.query.GetLastInsertId();

            this.CreateSourceDefinitions(source);
        }

        private void CreateSourceDefinitions(IJournalSource source)
        {
            List<string> columns = new List<string>();
            // Each source table has its own id. record_id holds the journal_records id the row
            // belongs to, and ReadRecordsInternalSource reads it from index 1.
            columns.Add("id INTEGER PRIMARY KEY AUTOINCREMENT");
            columns.Add("record_id INTEGER");
            // The source's descriptor columns follow in order, starting at index 2 of each row.
            this.query.GenerateTableDefinitions(columns, source.RecordDescriptor.Columns);

            this.query.InitializeTable(this.GetTableName(source), columns.ToArray());
            this.query.CreateIndex(this.GetTableName(source), "record_id", true);
    
        }

        public string GetTableName(IJournalSource source)
        {
            // Zero-padded to 8 digits, for example id 42 gives journal_source_00000042. PadLeft
            // never shortens, so longer ids keep all their digits.
            return "journal_source_" + ((long)source.ProviderSourceId).ToString().PadLeft(8, '0');
        }

        /// <summary>
        /// External ID is like a persistent unique ID for external source. It is used to identify record with its source.
        /// Returns 0 if the source doesn't exist.
        /// </summary>
        /// <param name="externalId"></param>
        /// <returns></returns>
        private long FindSource(string externalId)
        {
            object res;
            using (SQLiteCommand command = new SQLiteCommand(this.connection))
            {
                command.CommandText = "SELECT id FROM journal_sources WHERE external_id = ?;";
                command.Parameters.AddWithValue("external_id", externalId);
                res = command.ExecuteScalar();
            }
            // ExecuteScalar gives null when no row matches.
            if (res == null)
            {
                return 0;
            }
            // SQLite returns INTEGER values as Int64, so the unboxing cast to long holds.
            return (long)res;
        }

        private void InitializeDatabase()
        {
            // check if we need to initialize dabase (backend)
            if (!this.query.TableExists("journal_sources"))
            {
                // Only journal_sources is checked; InitializeTables creates both tables together.
                this.InitializeTables();
            }
        }

        /// <summary>
        /// Builds database storage for journal.
        /// </summary>
        private void InitializeTables()
        {
            // create external sources table
            this.query.InitializeTable("journal_sources",
                "id INTEGER PRIMARY KEY AUTOINCREMENT",
                "external_id STRING NOT NULL");

            // default fields for journal record
            List<string> columns = new List<string>();
            // id and source_id at positions 0 and 1 are what ReadRecordsInternal relies on; status
            // columns follow.
            columns.Add("id INTEGER PRIMARY KEY AUTOINCREMENT");
            columns.Add("source_id INTEGER NOT NULL");

            if (this.statusRecordDescriptor != null)
            {
                this.query.GenerateTableDefinitions(columns, this.statusRecordDescriptor.Columns);
            }

            // create main table
            this.query.InitializeTable("journal_records", columns.ToArray());

            // Indexes external_id, the lookup key of FindSource, and source_id in journal_records.
            this.query.CreateIndex("journal_sources", "external_id", true);
            this.query.CreateIndex("journal_records", "source_id", false);
        }

        #endregion
    }
}
