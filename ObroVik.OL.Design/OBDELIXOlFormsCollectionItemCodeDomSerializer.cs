/*
 * Generates designer code for a forms collection item by running the CodeDom serializer registered
 * for the base type of OBDELIXOlFormsManager, then reordering that serializer's output.
 * Deserialize passes straight through to the same serializer, so reading code back needs no
 * special handling. Serialize finds the ItemId property assignment among the generated statements
 * and moves it to the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using ObroVik.Extensions.Design;

namespace ObroVik.OL.Design
{
    public class OBDELIXOlFormsCollectionItemCodeDomSerializer : CodeDomSerializer
    {
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            Type mgrType = typeof(OBDELIXOlFormsManager);

            // Looks up the serializer for OBDELIXOlFormsManager's base type, not for the item's
            // own type; the cast throws if the manager returns some other kind of object.
            CodeDomSerializer rootSerializer =
                (CodeDomSerializer)manager.GetSerializer(mgrType.BaseType, typeof(CodeDomSerializer));
            return rootSerializer.Deserialize(manager, codeObject);
        }

        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            Type mgrType = typeof(OBDELIXOlFormsManager);
            CodeDomSerializer rootSerializer =
                (CodeDomSerializer)manager.GetSerializer(mgrType.BaseType, typeof(CodeDomSerializer));
            object codeObject = rootSerializer.Serialize(manager, value);

            if (codeObject is CodeStatementCollection)
            {
                CodeStatementCollection statements = (CodeStatementCollection)codeObject;

                CodeExpression instanceExpression = SerializeToExpression(manager, value);

                CodeStatement result = null;
                // Scans for the first assignment of the form field.ItemId = value, where the
                // property name is matched in any case through ToUpper; the break leaves any later
                // match in place.
                for (int i = 0; i < statements.Count; i++)
                {
                    if (statements[i] is CodeAssignStatement)
                    {
                        CodeExpression leftExpression = (statements[i] as CodeAssignStatement).Left;
                        if (leftExpression is CodePropertyReferenceExpression)
                        {
                            CodePropertyReferenceExpression prExpression = leftExpression as CodePropertyReferenceExpression;
                            if (prExpression.TargetObject is CodeFieldReferenceExpression
                                && prExpression.PropertyName.ToUpper() == "ITEMID")
                            {
                                result = statements[i];
                                break;
                            }
                        }
                    }
                }
                //the ItemId assignment must be the last statement, after all other properties of the item are set
                if (result != null)
                {
                    // Removing the statement and inserting it at Count appends it, so with five
                    // statements and ItemId third, ItemId ends up fifth; nothing moves if no
                    // assignment matched.
                    statements.Remove(result);
                    statements.Insert(statements.Count, result);
                }
            }
            return codeObject;
        }
    }
}
