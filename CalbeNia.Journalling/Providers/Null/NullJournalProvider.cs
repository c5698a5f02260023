/*
 * Implements IJournalProvider with no storage. Every write method does nothing, and every read or
 * find returns null rather than an empty list. Callers must therefore handle null, as
 * JournalManager.ReadRecords(source) does.
 */
using System.Collections.Generic;

namespace CalbeNia.Journalling.Providers.Null
{
    public class NullJournalProvider : IJournalProvider
    {
        public void Initialize(JournalRecordDescriptor statusRecordDescriptor)
        {
        }
        public void RegisterSource(IJournalSource source)
        {
        }
        public void AddRecord(JournalRecord record)
        {
        }
        public void UpdateRecord(JournalRecord record)
        {
        }
        public void UpdateRecordStatus(long recordId, JournalRecordStatus status)
        {
        }
        public void DeleteRecord(JournalRecord record)
        {
        }
        public List<JournalRecord> ReadRecords()
        {
            return null;
        }
        public JournalRecord FindRecord(JournalQuery query)
        {
            return null;
        }
        public List<JournalRecord> FindRecords(JournalQuery query)
        {
            return null;
        }
    }
}
