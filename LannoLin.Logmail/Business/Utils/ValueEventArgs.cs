using System;

namespace LannoLin.Logmail.Business.Utils
{
    /// <summary>
    /// Event arguments specifying a supplied value with
    ///   strongly-typed generic capability.
    /// </summary>
    public class ValueEventArgs<TType> : EventArgs
    {
        /// <summary>
        /// Value passed with this event arguments instance.
        /// </summary>
        /// <remarks>
        /// Since the Value property is set in the constructor
        /// and has a private scope, any ValueEventArgs instance
        /// can be treated as immutable.
        /// </remarks>
        public TType Value { get; private set; }

        /// <summary>
        /// Initializes the ValueEventArgs instance to carry
        /// the given value.
        /// </summary>
        /// <param name="value">Value to carry</param>
        public ValueEventArgs(TType value)
        {
            // Only the reference is fixed. If TType is a mutable reference type, the carried
            // object can still change after the event is raised.
            this.Value = value;
        }
    }
}
