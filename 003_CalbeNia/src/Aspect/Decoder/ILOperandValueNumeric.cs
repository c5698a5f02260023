namespace CalbeNia.Aspect.Decoder
{
    /// <summary>
    /// Operand holding an immediate number or a variable index, boxed in the width the decoder read
    /// it: byte, UInt16, UInt32, UInt64, float or double.
    /// </summary>
    public class ILOperandValueNumeric : ILOperandValue
    {
        public ILOperandValueNumeric(object number)
            : base(number)
        { }

        public override void Accept(IILOperandValueVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
