namespace CalbeNia.Journalling
{
    /// <summary>
    /// A source of journal records: its persistent id, its column layout and what the provider
    /// keeps for it.
    /// </summary>
    public interface IJournalSource
    {
        string SourceId { get; }
        object ProviderSourceId { get; set; }
        object ProviderDescriptor { get; set; }
        JournalRecordDescriptor RecordDescriptor { get; set; }

        object Deserialize(JournalRecord record);
    }
}
