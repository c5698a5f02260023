namespace CalbeNia.Journalling.Binding
{
    using System;
    using System.Reflection;
    using CalbeNia.Aspect.Decoder;

    /// <summary>
    /// Finds the column a field delegate such as (CommandModel c) => c.Name names: the name of the
    /// first property whose getter the delegate's body calls.
    /// </summary>
    public static class JournalRecordBindedFieldHelper
    {
        public static JournalQueryExpression Field<TModel>(JournalQuery.JournalQueryBindedFieldDelegate<TModel> stronglyTypedField)
            where TModel : IJournalRecordBindable
        {
            var decoder = new ILDecoder(stronglyTypedField.Method);
            for (var instruction = decoder.NextInstruction(); instruction != null; instruction = decoder.NextInstruction())
            {
                var call = instruction.Operand as ILOperandValueMethod;
                if (call != null && call.Method.IsSpecialName && call.Method.Name.StartsWith("get_"))
                    return new JournalQueryExpressionField(call.Method.Name.Substring(4));
            }

            throw new ArgumentException("The field delegate reads no property: " + stronglyTypedField.Method.Name);
        }
    }
}
