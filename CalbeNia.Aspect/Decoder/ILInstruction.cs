/*
 * An immutable record of one decoded instruction: its OpCode, the byte Offset of the opcode within
 * the method's IL, its zero-based position Address in the instruction sequence, and the decoded
 * operand. Only code in the same assembly can construct one.
 */
using System.Reflection.Emit;

namespace CalbeNia.Aspect.Decoder
{
    public class ILInstruction
    {
        private OpCode opcode;
        private uint offset;
        private uint address;
        private ILOperandValue operand;

        public OpCode OpCode
        {
            get { return opcode; }
        }

        public uint Offset
        {
            get { return offset; }
        }
        public uint Address
        {
            get { return address; }
        }
        public ILOperandValue Operand
        {
            get { return operand; }
        }

        internal ILInstruction(OpCode opcode, uint offset, uint address, ILOperandValue operand)
        {
            this.opcode = opcode;
            this.offset = offset;
            this.address = address;
            this.operand = operand;
        }
    }
}
