/*
 * Fronts a journal by passing each record operation to a pluggable IJournalProvider, and keeps its
 * own list of registered sources. The parameterless constructor installs the provider that stores
 * nothing. The filename constructor creates the SQLite provider and hands it this manager, so it
 * can read the Sources list back when rebuilding records. StatusRecordDescriptor has to be set
 * before Initialize, which passes it to the provider. Sources are registered after Initialize, and
 * only then are records added, changed or read.
 */
using System.Collections.Generic;

namespace CalbeNia.Journalling
{
    public class JournalManager
    {
        /// <summary>
        /// Kept in registration order. The SQLite provider maps stored source ids back to these
        /// objects when reading, so records of a source missing here are skipped.
        /// </summary>
        private List<IJournalSource> sources = new List<IJournalSource>();
        private IJournalProvider provider;
        private JournalRecordDescriptor statusRecordDescriptor;

        /// <summary>
        /// Only Initialize reads this. Assigning a new descriptor after Initialize does not reach a
        /// provider that is already initialized.
        /// </summary>
        public JournalRecordDescriptor StatusRecordDescriptor
        {
            get { return this.statusRecordDescriptor; }
            set { this.statusRecordDescriptor = value; }
        }

        /// <summary>
        /// Gets/Sets journal provider.
        /// </summary>
        public IJournalProvider Provider
        {
            get { return this.provider; }
            set { this.provider = value; }
        }

        /// <summary>
        /// Returns the live list, so sources added through it skip the provider's RegisterSource
        /// and get no provider id.
        /// </summary>
        public List<IJournalSource> Sources
        {
            get { return this.sources; }
        }

        public JournalManager()
        {
            // NullJournalProvider ignores writes and returns null from every read, which is why
            // ReadRecords(source) below guards against a null list.
            this.provider = new Providers.Null.NullJournalProvider();
        }

        public JournalManager(string filename)
        {
            // The SQLite file is opened here, but Initialize must still run to create the tables
            // before sources are registered.
            this.provider = new Providers.SQLite.SQLiteJournalProvider(this, filename);
        }

        /// <summary>
        /// Initializes the journal engine.
        /// </summary>
        public void Initialize()
        {
            this.provider.Initialize(this.statusRecordDescriptor);
        }

        /// <summary>
        /// Registers journal source.
        /// </summary>
        /// <param name="journalSource"></param>
        public void RegisterSource(IJournalSource journalSource)
        {
            // The provider runs first. With SQLite this assigns ProviderSourceId and
            // ProviderDescriptor, which the read paths cast and use, so the source is fully set up
            // before it appears in Sources.
            this.provider.RegisterSource(journalSource);
            this.sources.Add(journalSource);
        }

        /// <summary>
        /// Adds new record to a journal.
        /// </summary>
        /// <param name="record"></param>
        public void AddRecord(JournalRecord record)
        {
            this.provider.AddRecord(record);
        }

        public void UpdateRecord(JournalRecord record)
        {
            this.provider.UpdateRecord(record);
        }

        public void UpdateRecordStatus(long recordId, JournalRecordStatus status)
        {
            this.provider.UpdateRecordStatus(recordId, status);
        }

        public void DeleteRecord(JournalRecord record)
        {
            this.provider.DeleteRecord(record);
        }

        /// <summary>
        /// Reads all records in journal.
        /// </summary>
        /// <returns></returns>
        public List<JournalRecord> ReadRecords()
        {
            return this.provider.ReadRecords();
        }

        /// <summary>
        /// Lazy: the provider is queried only when enumeration starts. It reads every record and
        /// keeps those whose Source is the given object, using ==. A null list from the provider
        /// counts as empty.
        /// </summary>
        public IEnumerable<JournalRecord> ReadRecords(IJournalSource source)
        {
            foreach (JournalRecord record in this.provider.ReadRecords() ?? new List<JournalRecord>())
            {
                if (record.Source == source)
                    yield return record;
            }
        }

        /// <summary>
        /// Seeks and finds first record matching the query.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public JournalRecord FindRecord(JournalQuery query)
        {
            return this.provider.FindRecord(query);
        }

        /// <summary>
        /// Seeks records matching the query.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public List<JournalRecord> FindRecords(JournalQuery query)
        {
            return this.provider.FindRecords(query);
        }
    }
}
