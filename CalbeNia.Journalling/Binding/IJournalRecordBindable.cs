namespace CalbeNia.Journalling.Binding
{
    /// <summary>
    /// A model whose properties marked with JournalRecordBindedAttribute are stored as columns.
    /// </summary>
    public interface IJournalRecordBindable
    {
        long JournalRecordId { get; set; }
    }
}
