namespace CalbeNia.Journalling
{
    using System;
    using System.Linq.Expressions;
    using CalbeNia.Journalling.Binding;

    /// <summary>
    /// A journal query.
    /// </summary>
    public class JournalQuery
    {
        /// <summary>
        /// Delegate responsible for selecting a bound model property.
        /// </summary>
        public delegate object JournalQueryBindedFieldDelegate<TModel>(TModel model)
            where TModel : IJournalRecordBindable;

        /// <summary>
        /// Returns a value of type TModel with no input, for use as a computed placeholder.
        /// </summary>
        public delegate TModel JournalQueryParameterPlaceHolderDelegate<TModel>();

        protected JournalQueryExpression expression;
        protected JournalQueryParameterCollection parameters = new JournalQueryParameterCollection();
        protected object providerData;
        protected IJournalSource source;

        /// <summary>
        /// Gets or sets the provider data.
        /// </summary>
        public object ProviderData
        {
            set { providerData = value; }
            get { return providerData; }
        }

        /// <summary>
        /// Gets or sets the journal this query is for.
        /// </summary>
        public IJournalSource Source
        {
            set { source = value; }
            get { return source; }
        }

        /// <summary>
        /// Gets or sets the expression to evaluate.
        /// </summary>
        public JournalQueryExpression Expression
        {
            set
            {
                expression = value;
                // Setting a new expression reassigns every parameter node in it to this query; a
                // null expression throws in InitializeExpression.
                InitializeExpression();
            }
            get { return expression; }
        }

        /// <summary>
        /// Gets the collection of parameters.
        /// </summary>
        public JournalQueryParameterCollection Parameters
        {
            get { return parameters; }
        }


        public JournalQuery(JournalQueryExpression expression)
        {
            // The constructor also binds parameters, so placeholders in the expression can resolve
            // against this query's Parameters.
            this.expression = expression;

            InitializeExpression();
        }

        public JournalQuery(IJournalSource source, JournalQueryExpression expression)
        {
            this.source = source;
            this.expression = expression;

            InitializeExpression();
        }

        /// <summary>
        /// Initializes the expression if its a man-made expression from
        /// syntax.
        /// </summary>
        protected void InitializeExpression()
        {
            expression.Initialize(this);
        }

        /// <summary>
        /// Creates a new field query expression.
        /// </summary>
        /// <param name="fieldName">The field name to use in this
        /// expression.</param>
        /// <returns>The new field query expression instance.</returns>
        /// <example>
        /// <code>
        /// var exp = JournalQuery.Field("Name") == "RandomName6537";
        /// </code>
        /// </example>
        public static JournalQueryExpression Field(string fieldName)
        {
            return new JournalQueryExpressionField(fieldName);
        }

        /// <summary>
        /// Creates a new field query expression from the specified
        /// bindable field.
        /// </summary>
        /// <typeparam name="TModel">The model type.</typeparam>
        /// <param name="stronglyTypedField">The strongly typed field delegate responsible for
        /// retrieving the column name and binding of properties.</param>
        /// <returns>The new, bound, field expression.</returns>
        /// <example>
        /// <code>
        /// var exp = JournalQuery.Field((CommandModel c) => c.Name);
        /// </code>
        /// </example>
        public static JournalQueryExpression Field<TModel>(JournalQueryBindedFieldDelegate<TModel> stronglyTypedField)
            where TModel : IJournalRecordBindable
        {
            // Column name resolution from the delegate is left to the helper.
            return JournalRecordBindedFieldHelper.Field(stronglyTypedField);
        }

        /// <summary>
        /// Creates a new query parameter expression that acts as a 
        /// placeholder.
        /// </summary>
        /// <typeparam name="TModel">The type of model that holds the
        /// implementation.</typeparam>
        /// <param name="placeHolderValueGetter">The strongly typed function delegate.</param>
        /// <returns>A new instance of the <see cref="JournalQueryParameterPlaceHolderDelegate"/> class. </returns>
        /// <remarks>
        /// This method is implemented to make expression syntax more
        /// readable in strongly typed situations.
        /// </remarks>
        /// <example>
        /// <code>
        /// CommandModel model = new CommandModel();
        /// JournalQuery query = new JournalQuery();
        /// 
        /// query.Parameters["GetCommand"] = model;
        /// query.Expression = 
        ///     JournalQuery.Field((CommandModel c) => c.Id == PlaceHolder((CommandModel c) => c.Id));
        /// </code>
        /// </example>
        public static JournalQueryExpression PlaceHolder<TModel>(
            JournalQueryParameterPlaceHolderDelegate<TModel> placeHolderValueGetter)
        {
            // The delegate is kept and stored in the parameter node for later evaluation.
            return new JournalQueryExpressionParameter.Delegated<TModel>(placeHolderValueGetter);
        }

        /// <summary>
        /// Creates a new query parameter expression that acts as a 
        /// placeholder.
        /// </summary>
        /// <typeparam name="TModel">The type of model that holds the
        /// implementation.</typeparam>
        /// <param name="parameterName">The name of the parameter in the query parameter
        /// collection.</param>
        /// <returns>A new instance of the <see cref="PlaceHolder"/> class. </returns>
        /// <remarks>
        /// This method is implemented to make expression syntax more
        /// readable in strongly typed situations.
        /// </remarks>
        /// <example>
        /// <code>
        /// CommandModel model = new CommandModel();
        /// JournalQuery query = new JournalQuery();
        /// 
        /// query.Parameters["GetCommand"] = model;
        /// query.Expression = JournalQuery.Field("Id") == JournalQuery.PlaceHolder((CommandModel c) => c.Id);
        /// </code>
        /// </example>
        public static JournalQueryExpression PlaceHolder<TModel>(string parameterName)
        {
            // The name is looked up in the owning query's Parameters, which is available only once
            // the expression is attached to a query.
            return new JournalQueryExpressionParameter.Named<TModel>(parameterName);
        }
    }
}
