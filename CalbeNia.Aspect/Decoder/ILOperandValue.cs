/*
 * Base for decoded IL operands: it holds the operand as an object, prints it through that object's
 * ToString, giving empty text for null, and makes each subclass dispatch itself to an
 * IILOperandValueVisitor.
 */
namespace CalbeNia.Aspect.Decoder
{
    public abstract class ILOperandValue
    {
        private object value;

        public object Value
        {
            get { return value; }
        }

        public ILOperandValue(object value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value != null ? value.ToString() : string.Empty;
        }
        public abstract void Accept(IILOperandValueVisitor visitor);
    }
}
