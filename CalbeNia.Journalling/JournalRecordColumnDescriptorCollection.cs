/*
 * Ordered list of column descriptors, matched to record values by index.
 */
using System.Collections.Generic;

namespace CalbeNia.Journalling
{
    public class JournalRecordColumnDescriptorCollection : List<JournalRecordColumnDescriptor>
    {
 
    }
}
