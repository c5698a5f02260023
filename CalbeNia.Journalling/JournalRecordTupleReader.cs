namespace CalbeNia.Journalling
{
    using System;

    /// <summary>
    /// A tuple reader represents an abstract way of
    /// consuming journal record data.
    /// </summary>
    public class JournalRecordTupleReader
    {
        private int offset;
        private JournalRecordTuple tuple;

        /// <summary>
        /// Gets the tuple value in this reader at the specified index.
        /// </summary>
        /// <param name="index">The index in this tuple reader, relative to
        /// the reader offset.</param>
        /// <returns>The value in the tuple reader at the specified index,
        /// without touching the reader buffer.</returns>
        /// <remarks>
        /// Use <see cref="Available"/> to verify whether or not
        /// the throwing overload will be used or returning <see cref="null"/>
        /// </remarks>
        public object this[int index]
        {
            // Index is relative to the current offset, so after Seek(2) index 0 is column 2;
            // out-of-range indices throw IndexOutOfRangeException.
            set { tuple.ColumnValues[offset + index] = value; }
            get { return tuple.ColumnValues[offset + index]; }
        }

        /// <summary>
        /// Gets the available values in this reader.
        /// </summary>
        public int Length
        {
            // Length is the whole tuple size and ignores the offset.
            get { return tuple.ColumnValues.Length; }
        }

        /// <summary>
        /// Gets availible length in this reader.
        /// </summary>
        public int Available
        {
            // Can go negative if the offset is moved past the end, since Seek and SeekAbsolute do
            // no bounds checks.
            get { return tuple.ColumnValues.Length - offset; }
        }

        /// <summary>
        /// Gets or sets the journal that this tuple
        /// reader was created from.
        /// </summary>
        public IJournalSource Source
        {
            set { tuple.Source = value; }
            get { return tuple.Source; }
        }

        public JournalRecordTupleReader(JournalRecordTuple tuple)
        {
            this.tuple = tuple;
            offset = 0;
        }

        /// <summary>
        /// Seeks ahead in the tuple cursor.
        /// </summary>
        /// <param name="relativeOffset">The number of offset ticks to
        /// seek by.</param>
        /// <remarks>Note that the method does not touch
        /// the stream, so <see cref="Available"/> becomes <see cref="Length"/> - <see cref="relativeOffset"/>, i.e.
        /// this is offset cursor operation.</remarks>
        public void Seek(int relativeOffset)
        {
            offset += relativeOffset;
        }

        /// <summary>
        /// Seeks the buffer to the specified absolute offset. Used
        /// to 'rewind' the reader 'window'.
        /// </summary>
        /// <param name="absoluteOffset">The absolute offset to seek to.</param>
        public void SeekAbsolute(int absoluteOffset)
        {
            offset = absoluteOffset;
        }

        /// <summary>
        /// Gets the next value from the tuple reader and moves
        /// the buffer pointer.
        /// </summary>
        /// <returns>The next value of the reader <see cref="offset"/>.</returns>
        /// <remarks>The reader offset is available as <see cref="offset"/></remarks>
        public object Next()
        {
            // Reading past the end returns null and leaves the offset unchanged instead of
            // throwing.
            if (Available < 1)
                return null;

            var value = this[0];
            this.offset++;
            return value;
        }

        /// <summary>
        /// Gets the next <see cref="Int64"/> from the tuple reader and moves
        /// the buffer pointer.
        /// </summary>
        /// <returns>The next value of the reader <see cref="offset"/>.</returns>
        /// <remarks>The reader offset is available as <see cref="offset"/></remarks>
        public long NextInteger()
        {
            // A null or missing value reads as 0; a non-long stored value throws
            // InvalidCastException on unboxing, so int columns must be stored as long.
            return (long)(Next() ?? 0L);
        }

        /// <summary>
        /// Gets the next <see cref="string"/> from the tuple reader and moves
        /// the buffer pointer.
        /// </summary>
        /// <returns>The next value of the reader <see cref="offset"/>.</returns>
        /// <remarks>The reader offset is available as <see cref="offset"/></remarks>
        public string NextString()
        {
            // A null column returns null; a non-string value throws InvalidCastException.
            return (string)Next();
        }

        /// <summary>
        /// Gets the next <see cref="Byte[]"/> from the tuple reader and moves
        /// the buffer pointer.
        /// </summary>
        /// <returns>The next value of the reader <see cref="offset"/>.</returns>
        /// <remarks>The reader offset is available as <see cref="offset"/></remarks>
        public byte[] NextBinary()
        {
            return (byte[])Next();
        }

        /// <summary>
        /// Gets the next <see cref="Int64"/> from the tuple reader an an absoulte
        /// offset without moving the buffer pointer.
        /// </summary>
        /// <param name="offset">The offset index, absolute.</param>
        /// <returns>The next value of the reader <see cref="offset"/>.</returns>
        /// <remarks>Does not touch the reader buffer, the operation is a peek operation.</remarks>
        public long IntegerAt(int offset)
        {
            // Read from the tuple itself, not through the indexer, so the index is absolute.
            return (long)(tuple.ColumnValues[offset] ?? 0L);
        }

        /// <summary>
        /// Gets the next <see cref="string"/> from the tuple reader an an absoulte
        /// offset without moving the buffer pointer.
        /// </summary>
        /// <param name="offset">The offset index, absolute.</param>
        /// <returns>The next value of the reader <see cref="offset"/>.</returns>
        /// <remarks>Does not touch the reader buffer, the operation is a peek operation.</remarks>
        public string StringAt(int offset)
        {
            // Like IntegerAt, the index is absolute.
            return (string)tuple.ColumnValues[offset];
        }

        /// <summary>
        /// Gets the next <see cref="Byte[]"/> from the tuple reader an an absoulte
        /// offset without moving the buffer pointer.
        /// </summary>
        /// <param name="offset">The offset index, absolute.</param>
        /// <returns>The next value of the reader <see cref="offset"/>.</returns>
        /// <remarks>Does not touch the reader buffer, the operation is a peek operation.</remarks>
        public byte[] BinaryAt(int offset)
        {
            // Like IntegerAt, the index is absolute.
            return (byte[])tuple.ColumnValues[offset];
        }
    }
}
