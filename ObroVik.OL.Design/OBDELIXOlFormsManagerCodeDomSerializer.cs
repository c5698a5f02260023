/*
 * Generates designer code for OBDELIXOlFormsManager by running the serializer of its base type,
 * then appending a call to SetOwner on the serialized instance with this as the argument.
 * Deserialize delegates unchanged to the same base serializer.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;


namespace ObroVik.OL.Design
{
    public class OBDELIXOlFormsManagerCodeDomSerializer : CodeDomSerializer
    {
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            Type mgrType = typeof(OBDELIXOlFormsManager);
            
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

                if(instanceExpression != null)
                {
                    // Adding an expression wraps it in an expression statement, so the emitted
                    // line reads instance.SetOwner(this); and it runs after every statement the
                    // base serializer produced. When SerializeToExpression returns null, nothing
                    // is added.
                    statements.Add(new CodeMethodInvokeExpression(instanceExpression,"SetOwner", new CodeThisReferenceExpression()));
                }
            }
            return codeObject;
        }
    }
}
