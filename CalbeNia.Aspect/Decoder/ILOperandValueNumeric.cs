namespace CalbeNia.Aspect.Decoder
{
    /// <summary>
    /// Operand holding an immediate number or a variable index, boxed in the width the decoder read
    /// it: sbyte, int, long, float or double for constants, byte or UInt16 for indexes.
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
