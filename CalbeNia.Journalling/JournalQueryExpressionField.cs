namespace CalbeNia.Journalling
{
    /// <summary>
    /// Names a column in a query expression; the name is placed into the SQL text verbatim.
    /// </summary>
    public class JournalQueryExpressionField
    {
        protected string fieldName;

        /// <summary>
        /// Gets/Sets field name.
        /// </summary>
        public string FieldName
        {
            get { return this.fieldName; }
            set { this.fieldName = value; }
        }

        #region Constructor logic
        /// <summary>
        /// Def. ctor.
        /// </summary>
        public JournalQueryExpressionField()
        {
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="fieldName"></param>
        public JournalQueryExpressionField(string fieldName)
        {
            this.fieldName = fieldName;
        }
        #endregion

    }
}
