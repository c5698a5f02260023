namespace CalbeNia.Aspect.Decoder
{
    /// <summary>
    /// Operand holding a signature token resolved to the signature's blob. Signature and Value
    /// refer to the same array.
    /// </summary>
    public class ILOperandValueSignature : ILOperandValue
    {
        private byte[] signature;

        public byte[] Signature
        {
            get { return signature; }
        }

        public ILOperandValueSignature(byte[] signature)
            : base(signature)
        {
            this.signature = signature;
        }
        public override void Accept(IILOperandValueVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
