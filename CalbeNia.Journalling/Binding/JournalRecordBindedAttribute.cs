namespace CalbeNia.Journalling.Binding
{
    using System;

    /// <summary>
    /// Represents a journal record model property that is
    /// bound to a journal record column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class JournalRecordBindedAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments, so column order follows property enumeration rather than any
        /// attribute value.
        /// </summary>
        public JournalRecordBindedAttribute()
        {
        }
    }
}
