/*
 * A visitor over the decoded IL operand kinds: an ILOperandValue subclass's Accept passes itself
 * to the overload for its own type, so an implementer handles each kind without type checks.
 */
namespace CalbeNia.Aspect.Decoder
{
    public interface IILOperandValueVisitor
    {
        void Visit(ILOperandValueField operand);
        void Visit(ILOperandValueMethod operand);
        void Visit(ILOperandValueType operand);
        void Visit(ILOperandValueString operand);
        void Visit(ILOperandValueBranchTarget operand);
        void Visit(ILOperandValueNumeric operand);
        void Visit(ILOperandValueNone operand);
        void Visit(ILOperandValueSignature operand);
    }
}
