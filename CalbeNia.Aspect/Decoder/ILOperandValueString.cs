namespace CalbeNia.Aspect.Decoder
{
    /// <summary>
    /// Operand holding a string token resolved to its literal. String and Value refer to the same
    /// object.
    /// </summary>
    public class ILOperandValueString : ILOperandValue
    {
        private string str;

        public string String
        {
            get { return str; }
        }

        public ILOperandValueString(string str)
            : base(str)
        {
            this.str = str;
        }
        public override void Accept(IILOperandValueVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
