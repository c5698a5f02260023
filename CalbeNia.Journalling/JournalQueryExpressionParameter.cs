namespace CalbeNia.Journalling
{
    using System;

    /// <summary>
    /// A value in a query expression. The literal keeps the value it was made with; Named and
    /// Delegated read theirs each time Value is asked, so a cached query sees current values.
    /// </summary>
    public class JournalQueryExpressionParameter
    {
        protected JournalQuery query;
        protected object value;

        /// <summary>
        /// Gets or sets the query that owns this parameter.
        /// </summary>
        public JournalQuery Query
        {
            set { query = value; }
            get { return query; }
        }

        public virtual object Value
        {
            get { return value; }
        }

        /// <summary>
        /// The type the provider binds the value as; a null literal has none.
        /// </summary>
        public virtual Type ValueType
        {
            get { return value == null ? null : value.GetType(); }
        }

        protected JournalQueryExpressionParameter()
        {
        }

        public JournalQueryExpressionParameter(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// Reads its value from the owning query's Parameters by name.
        /// </summary>
        public class Named<TModel> : JournalQueryExpressionParameter
        {
            private string name;

            public Named(string name)
            {
                this.name = name;
            }

            public override object Value
            {
                get { return query.Parameters[name]; }
            }

            public override Type ValueType
            {
                get { return typeof(TModel); }
            }
        }

        /// <summary>
        /// Reads its value from a delegate.
        /// </summary>
        public class Delegated<TModel> : JournalQueryExpressionParameter
        {
            private JournalQuery.JournalQueryParameterPlaceHolderDelegate<TModel> getter;

            public Delegated(JournalQuery.JournalQueryParameterPlaceHolderDelegate<TModel> getter)
            {
                this.getter = getter;
            }

            public override object Value
            {
                get { return getter(); }
            }

            public override Type ValueType
            {
                get { return typeof(TModel); }
            }
        }
    }
}
