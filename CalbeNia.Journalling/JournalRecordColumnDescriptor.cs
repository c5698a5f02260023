/*
 * Pairs a column's name with its storage type; Build sets both at once, and the setters can change
 * either later.
 */
namespace CalbeNia.Journalling
{
    /// <summary>
    /// Names one column and its storage type.
    /// </summary>
    public class JournalRecordColumnDescriptor
    {
        private string name;
        private JournalRecordColumnType type;

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public JournalRecordColumnType Type
        {
            set { type = value; }
            get { return type; }
        }

        public static JournalRecordColumnDescriptor Build(string name, JournalRecordColumnType type)
        {
            // The object initializer writes the private fields directly, which Build may do
            // because it is inside the class.
            return new JournalRecordColumnDescriptor { name = name, type = type };
        }
    }
}
