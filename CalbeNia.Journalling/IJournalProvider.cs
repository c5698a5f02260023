/*
 * Declares the storage a journal manager works through: set up with the status record layout,
 * register each source, then add, change, delete, read and query records.
 */
using System.Collections.Generic;

namespace CalbeNia.Journalling
{
    /// <summary>
    /// The storage behind a JournalManager.
    /// </summary>
    public interface IJournalProvider
    {
        void Initialize(JournalRecordDescriptor statusRecordDescriptor);
        void RegisterSource(IJournalSource source);
        void AddRecord(JournalRecord record);
        void UpdateRecord(JournalRecord record);
        /// <summary>
        /// Changes only a record's status, found by its id, leaving its column values as they are.
        /// </summary>
        void UpdateRecordStatus(long recordId, JournalRecordStatus status);
        void DeleteRecord(JournalRecord record);
        List<JournalRecord> ReadRecords();
        JournalRecord FindRecord(JournalQuery query);
        List<JournalRecord> FindRecords(JournalQuery query);
    }
}
