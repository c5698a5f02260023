/*
 * Operand of an instruction whose token resolved to a method or constructor, exposed as a
 * MethodBase and passed to the visitor's method overload.
 */
using System.Reflection;

namespace CalbeNia.Aspect.Decoder
{
    public class ILOperandValueMethod : ILOperandValue
    {
        private MethodBase method;

        public MethodBase Method
        {
            get { return method; }
        }

        public ILOperandValueMethod(MethodBase method)
            : base(method)
        {
            this.method = method;
        }
        public override void Accept(IILOperandValueVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
