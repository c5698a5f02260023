/*
 * Builds query conditions as a binary tree that a journal source provider interprets later. Leaf
 * nodes hold a field or a parameter, and inner nodes hold a comparison or logical operator with
 * left and right children. The overloaded C# operators build these nodes instead of comparing
 * anything, so an expression such as Field("Id") == 5 produces a tree. JournalQuery calls
 * Initialize on the root, which walks the tree and points every parameter node back at that query.
 */
namespace CalbeNia.Journalling
{
    using System.Collections.Generic;
    using System.Text;
    using System.Collections;

    /// <summary>
    /// Provides a implementation of a query expression that is interpreted
    /// by the journal source provider.
    /// </summary>
    public class JournalQueryExpression
    {
        /// <summary>
        /// Defines query expression operators, i.e. the decision process
        /// between two expressions.
        /// </summary>
        public enum QueryOperator
        {
            /// <summary>
            /// Field and Parameter mark leaf nodes, which use the field or parameter member and
            /// have no children.
            /// </summary>
            Field,
            Parameter,
            /// <summary>
            /// The comparison and logical kinds mark inner nodes; they use left and right and leave
            /// field and parameter null.
            /// </summary>
            Equal,
            NotEqual,
            Larger,
            LargerOrEqual,
            Smaller,
            SmallerOrEqual,
            And,
            Or
        }

        /// <summary>
        /// Only the members that match the operator kind are set by the constructors; the rest stay
        /// null.
        /// </summary>
        protected QueryOperator queryOperator;
        protected JournalQueryExpression left;
        protected JournalQueryExpression right;
        protected JournalQueryExpressionField field;
        protected JournalQueryExpressionParameter parameter;

        /// <summary>
        /// Gets or sets the operator for this expression.
        /// </summary>
        public QueryOperator Operator
        {
            set { queryOperator = value; }
            get { return queryOperator; }
        }

        /// <summary>
        /// Gets whether or not this expression has a left expression.
        /// </summary>
        public bool HasLeft
        {
            // ReferenceEquals is required here because == and != are overloaded to build
            // expression nodes, so left != null would produce an expression instead of a bool.
            get { return !object.ReferenceEquals(left, null); }
        }

        /// <summary>
        /// Gets whether or not this expression has a right expression.
        /// </summary>
        public bool HasRight
        {
            get { return !object.ReferenceEquals(right, null); }
        }

        /// <summary>
        /// Gets or sets the left expression.
        /// </summary>
        public JournalQueryExpression Left
        {
            set { left = value; }
            get { return left; }
        }

        /// <summary>
        /// Gets or sets the right expression.
        /// </summary>
        public JournalQueryExpression Right
        {
            set { right = value; }
            get { return right; }
        }

        /// <summary>
        /// Gets or sets the field.
        /// </summary>
        public JournalQueryExpressionField Field
        {
            set { field = value; }
            get { return field; }
        }

        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        public JournalQueryExpressionParameter Parameter
        {
            set { parameter = value; }
            get { return parameter; }
        }


        /// <summary>
        /// Leaves every member at its default, so the operator reads as Field, the zero enum value,
        /// until it is assigned.
        /// </summary>
        public JournalQueryExpression()
        {
        }

        public JournalQueryExpression(JournalQueryExpressionField field)
        {
            this.queryOperator = QueryOperator.Field;
            this.field = field;
        }

        public JournalQueryExpression(JournalQueryExpressionParameter parameter)
        {
            this.queryOperator = QueryOperator.Parameter;
            this.parameter = parameter;
        }

        /// <summary>
        /// Used by every binary operator overload; either child may be null, which HasLeft and
        /// HasRight then report.
        /// </summary>
        public JournalQueryExpression(QueryOperator queryOperator, JournalQueryExpression left,
            JournalQueryExpression right)
        {
            this.queryOperator = queryOperator;
            this.left = left;
            this.right = right;
        }

        /// <summary>
        /// Initializes the expression with the specified query instance.
        /// </summary>
        /// <param name="query">The query instance to initialize self with.</param>
        /// <remarks>
        /// Synnonymous with assigning the <see cref="Query"/> property
        /// of every expression node. The method will allow the expressions
        /// to work as if one <see cref="JournalQuery"/> instance was constructed.
        /// </remarks>
        public void Initialize(JournalQuery query)
        {
            // Enumerating the lazy iterator here is what makes the traversal happen at all.
            foreach (var param in GetExpressionTreeParameters())
                param.Query = query;
        }

        /// <summary>
        /// Gets all parameter expressions in this tree
        /// </summary>
        /// <returns>Enumerator for the parameters in this 
        /// tree.</returns>
        public IEnumerable<JournalQueryExpressionParameter> GetExpressionTreeParameters()
        {
            // In-order walk: parameters in the left subtree first, then this node, then the right
            // subtree, so parameters come out in the order they appear in the written expression.
            if (HasLeft)
                foreach (var p in left.GetExpressionTreeParameters())
                    yield return p;

            if (queryOperator == QueryOperator.Parameter)
                yield return parameter;

            if (HasRight)
                foreach (var p in right.GetExpressionTreeParameters())
                    yield return p;
        }

        /// <summary>
        /// Build a string from this expression tree.
        /// </summary>
        /// <returns>The strig representation of the query expressionate.</returns>
        public string ToExpressionString()
        {
            // Writes the tree in order, separated by single spaces and without parentheses. For
            // (Field("A") == 1) & (Field("B") > 2), the result is "A == 1 && B > 2".
            StringBuilder builder = new StringBuilder();

            if (HasLeft)
                builder.Append(left.ToExpressionString());
            // The space is added only after a left subtree, so a leaf node produces no leading
            // space.
            if (builder.Length > 0)
                builder.Append(" ");
            builder.Append(this.ToString());

            if (HasRight)
            {
                if (builder.Length > 0)
                    builder.Append(" ");

                builder.Append(right.ToExpressionString());
            }

            return builder.ToString();
        }

        public override string ToString()
        {
            switch (queryOperator)
            {
                case QueryOperator.Field: return field.FieldName;
                // A parameter with a null value prints as <NULL> instead of throwing.
                case QueryOperator.Parameter: return (parameter.Value ?? "<NULL>").ToString();
                case QueryOperator.And: return "&&";
                case QueryOperator.Or: return "||";
                case QueryOperator.Equal: return "==";
                case QueryOperator.NotEqual: return "!=";
                case QueryOperator.Larger: return ">";
                case QueryOperator.LargerOrEqual: return ">=";
                case QueryOperator.Smaller: return "<";
                case QueryOperator.SmallerOrEqual: return "<=";
            }

            // Reached only for a value outside the declared enum members.
            return "UNKNOWN";
        }

        /// <summary>
        /// These conversions let a bare field or parameter object stand wherever an expression is
        /// expected, for example as an operand of the overloads below.
        /// </summary>
        public static implicit operator JournalQueryExpression(JournalQueryExpressionField field)
        {
            return new JournalQueryExpression(field);
        }

        public static implicit operator JournalQueryExpression(JournalQueryExpressionParameter parameter)
        {
            return new JournalQueryExpression(parameter);
        }

        /// <summary>
        /// Builds an Equal node instead of testing equality. A literal null on the right picks this
        /// overload over the object one, because JournalQueryExpression is the more specific type,
        /// so expr == null gives an Equal node whose right child is null.
        /// </summary>
        public static JournalQueryExpression operator ==(JournalQueryExpression left, JournalQueryExpression right)
        {
            return new JournalQueryExpression(QueryOperator.Equal, left, right);
        }

        /// <summary>
        /// A right operand that is not an expression, such as a string or number, is wrapped in a
        /// JournalQueryExpressionParameter and then turned into a Parameter leaf by the implicit
        /// conversion above. For Field("Name") == "x", the tree is Equal(Field Name, Parameter
        /// "x").
        /// </summary>
        public static JournalQueryExpression operator ==(JournalQueryExpression left, object right)
        {
            return new JournalQueryExpression(QueryOperator.Equal, left, new JournalQueryExpressionParameter(right));
        }

        public static JournalQueryExpression operator !=(JournalQueryExpression left, JournalQueryExpression right)
        {
            return new JournalQueryExpression(QueryOperator.NotEqual, left, right);
        }

        public static JournalQueryExpression operator !=(JournalQueryExpression left, object right)
        {
            return new JournalQueryExpression(QueryOperator.NotEqual, left, new JournalQueryExpressionParameter(right));
        }

        public static JournalQueryExpression operator >(JournalQueryExpression left, JournalQueryExpression right)
        {
            return new JournalQueryExpression(QueryOperator.Larger, left, right);
        }

        public static JournalQueryExpression operator >(JournalQueryExpression left, object right)
        {
            return new JournalQueryExpression(QueryOperator.Larger, left, new JournalQueryExpressionParameter(right));
        }

        public static JournalQueryExpression operator >=(JournalQueryExpression left, JournalQueryExpression right)
        {
            return new JournalQueryExpression(QueryOperator.LargerOrEqual, left, right);
        }

        public static JournalQueryExpression operator >=(JournalQueryExpression left, object right)
        {
            return new JournalQueryExpression(QueryOperator.LargerOrEqual, left,
                new JournalQueryExpressionParameter(right));
        }

        public static JournalQueryExpression operator <(JournalQueryExpression left, JournalQueryExpression right)
        {
            return new JournalQueryExpression(QueryOperator.Smaller, left, right);
        }

        public static JournalQueryExpression operator <(JournalQueryExpression left, object right)
        {
            return new JournalQueryExpression(QueryOperator.Smaller, left, new JournalQueryExpressionParameter(right));
        }

        public static JournalQueryExpression operator <=(JournalQueryExpression left, JournalQueryExpression right)
        {
            return new JournalQueryExpression(QueryOperator.SmallerOrEqual, left, right);
        }

        public static JournalQueryExpression operator <=(JournalQueryExpression left, object right)
        {
            return new JournalQueryExpression(QueryOperator.SmallerOrEqual, left, new JournalQueryExpressionParameter(right));
        }

        /// <summary>
        /// Together with | and the true and false operators, this overload lets &amp;&amp; be
        /// written between expressions as well.
        /// </summary>
        public static JournalQueryExpression operator &(JournalQueryExpression left, JournalQueryExpression right)
        {
            return new JournalQueryExpression(QueryOperator.And, left, right);
        }

        public static JournalQueryExpression operator |(JournalQueryExpression left, JournalQueryExpression right)
        {
            return new JournalQueryExpression(QueryOperator.Or, left, right);
        }

        /// <summary>
        /// C# evaluates a || b as true(a) ? a : a | b. Because this returns false, the | path is
        /// always taken and an Or node is built.
        /// </summary>
        public static bool operator true(JournalQueryExpression left)
        {
            return false;
        }

        public static bool operator false(JournalQueryExpression left)
        {
            // Likewise, a && b is evaluated as false(a) ? a : a & b. Returning false means &&
            // always builds an And node and never short-circuits.
            return false;
        }
    }
}
