/*
 * Operand for instructions that take no operand bytes; its value is null and it prints as an empty
 * string.
 */
namespace CalbeNia.Aspect.Decoder
{
    public class ILOperandValueNone : ILOperandValue
    {
        public ILOperandValueNone()
            : base(null)
        { }

        public override string ToString()
        {
            return string.Empty;
        }

        public override void Accept(IILOperandValueVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
