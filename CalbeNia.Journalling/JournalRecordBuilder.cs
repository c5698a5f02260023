/*
 * Collects a source, a record id and a growing list of column values, then turns them into either
 * a JournalRecord or a compact text token. Build creates and fills a builder in one call, and
 * Extend appends further values in order. That order must follow the source's column order,
 * because ToCodedString pairs value i with column descriptor i.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace CalbeNia.Journalling
{
    public class JournalRecordBuilder
    {
        List<object> values = new List<object>();
        
        public IJournalSource Source { get; set; }

        public long RecordId {get;set;}

        public List<object> Values
        {
            get { return values; }
        }

        public static JournalRecordBuilder Build(IJournalSource source, long recordId, params object[] values)
        {
            JournalRecordBuilder builder = new JournalRecordBuilder();
            builder.Source = source;
            builder.RecordId = recordId;
            builder.Extend(values);
            return builder;
        }

        public void Extend(params object[] values)
        {
            this.values.AddRange(values);
        }

        public JournalRecord ToRecord()
        {
            JournalRecord record = JournalRecord.Build(this.Source, this.values.ToArray());
            record.RecordId = this.RecordId;
            return record;
        }

        /// <summary>
        /// Encodes each value by its column's type into a byte stream, Base64-encodes the bytes,
        /// and wraps them with the record id and provider source id.
        /// </summary>
        public string ToCodedString()
        {
            if (this.Source == null)
                return string.Empty;

            MemoryStream ms = new MemoryStream();
            for (int columnIndex = 0; columnIndex < this.Source.RecordDescriptor.Columns.Count; columnIndex++)
            {
                var dbColumn = this.Source.RecordDescriptor.Columns[columnIndex];
                // Values are matched to columns by position, so the list needs at least as many
                // entries as the descriptor has columns.
                var value = this.values[columnIndex];

                if (value == null)
                {
                    // A null value takes this single byte and nothing else: no type tag and no
                    // payload.
                    ms.WriteByte(0xFF); continue; // NULL
                }
                
                // Otherwise a one-byte tag made from the column type comes before the payload. A
                // column type outside the three cases below writes only this tag.
                ms.WriteByte((byte)dbColumn.Type);
                
                switch (dbColumn.Type)
                {
                    case JournalRecordColumnType.Binary: {
                        var byteValue = (byte[])value;
                        // The 4-byte length prefix comes from BitConverter in the machine's byte
                        // order, followed by the raw bytes.
                        ms.Write(BitConverter.GetBytes(byteValue.Length), 0, 4);
                        ms.Write(byteValue, 0, byteValue.Length);    
                        break;
                    }
                    case JournalRecordColumnType.Integer:
                        // Always 8 bytes. The value must be boxed as a long, because unboxing a
                        // boxed int straight to long throws InvalidCastException.
                        ms.Write(BitConverter.GetBytes((long)value), 0, 8);
                        break;
                    case JournalRecordColumnType.String: {
                        // Strings are UTF-16 little-endian, so the prefix counts bytes, not
                        // characters. For example, "ab" is written as its tag, then length 4, then
                        // 61 00 62 00.
                        var byteValue = Encoding.Unicode.GetBytes((string)value);
                        ms.Write(BitConverter.GetBytes(byteValue.Length), 0, 4);
                        ms.Write(byteValue, 0, byteValue.Length);
                        break;
                    }
                }
            }

            string comment = Convert.ToBase64String(ms.ToArray());

            // Base64 text never contains ':' or '@', so these delimiters stay unambiguous. With
            // RecordId 5 and ProviderSourceId 3 the result reads @JCS@5:3:<Base64>@.
            return string.Concat("@JCS@", 
                                 this.RecordId, 
                                 ":",
                                 this.Source.ProviderSourceId, 
                                 ":",
                                 comment,
                                 "@");
        }
    }
}
