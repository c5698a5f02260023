/*
 * Holds named query parameter values sorted by name. Keys match ordinally regardless of case, so
 * "Id" and "ID" are one entry.
 */
using System;
using System.Collections.Generic;

namespace CalbeNia.Journalling
{
    public class JournalQueryParameterCollection : SortedDictionary<string, object>
    {
        public JournalQueryParameterCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
