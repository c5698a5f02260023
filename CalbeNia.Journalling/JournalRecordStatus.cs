namespace CalbeNia.Journalling
{
    /// <summary>
    /// Represents status data of a journal record.
    /// </summary>
    public class JournalRecordStatus : JournalRecordTuple
    {
        /// <summary>
        /// Creates a new instance of the <see cref="JournalRecordStatus"/>
        /// class from the specified column values.
        /// </summary>
        /// <param name="columnValues">The column values of the status.</param>
        /// <returns>The new status instance.</returns>
        public static JournalRecordStatus Build(params object[] columnValues)
        {
            // The params array is kept as the column values, so the caller's array is shared; an
            // empty call gives a status with no columns.
            return new JournalRecordStatus { columnValues = columnValues };
        }
    }
}
