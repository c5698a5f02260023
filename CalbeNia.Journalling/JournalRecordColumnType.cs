namespace CalbeNia.Journalling
{
    /// <summary>
    /// The storage type of a column; its byte value marks the column's values in coded strings.
    /// </summary>
    public enum JournalRecordColumnType : byte
    {
        Integer,
        String,
        Binary
    }
}
