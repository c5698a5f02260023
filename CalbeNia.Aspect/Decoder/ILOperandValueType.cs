/*
 * Operand of an instruction whose metadata token resolved to a Type, kept typed in Type and boxed
 * in the base Value.
 */
using System;

namespace CalbeNia.Aspect.Decoder
{
    public class ILOperandValueType : ILOperandValue
    {
        private Type type;

        public Type Type
        {
            get { return type; }
        }

        public ILOperandValueType(Type type)
            : base(type)
        {
            this.type = type;
        }
        public override void Accept(IILOperandValueVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
