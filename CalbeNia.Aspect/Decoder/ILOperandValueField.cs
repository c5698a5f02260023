using System.Reflection;

namespace CalbeNia.Aspect.Decoder
{
    /// <summary>
    /// Operand holding a field token resolved to a FieldInfo. Field and Value refer to the same
    /// object.
    /// </summary>
    public class ILOperandValueField : ILOperandValue
    {
        private FieldInfo field;

        public FieldInfo Field
        {
            get { return field; }
        }

        public ILOperandValueField(FieldInfo field)
            : base(field)
        {
            this.field = field;
        }
        public override void Accept(IILOperandValueVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
