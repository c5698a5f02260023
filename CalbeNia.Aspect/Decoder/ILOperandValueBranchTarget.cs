/*
 * Operand of a branch instruction: the signed jump distance in bytes, counted from the end of the
 * branch instruction, kept typed in Target and boxed in the base Value.
 */
namespace CalbeNia.Aspect.Decoder
{
    public class ILOperandValueBranchTarget : ILOperandValue
    {
        private int target;

        public int Target
        {
            get { return target; }
        }

        public ILOperandValueBranchTarget(int target)
            : base(target)
        {
            this.target = target;
        }

        public override void Accept(IILOperandValueVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
