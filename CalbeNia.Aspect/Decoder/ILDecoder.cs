/*
 * Walks a method's IL byte array one instruction at a time. NextInstruction reads a one- or
 * two-byte opcode and looks it up in ILOpcodeMap. DecodeOperand then reads the operand bytes that
 * the opcode's OperandType calls for, and turns metadata tokens into reflection objects through
 * the method's module. The cursor offset and the counter ip only move forward, so calls are
 * sequential and the decoder cannot be rewound. NextInstruction returns null when the body is
 * exhausted or the opcode is not recognised.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace CalbeNia.Aspect.Decoder
{
    public class ILDecoder
    {
        private MethodBase context;
        private byte[] body;
        private uint offset;
        /// <summary>
        /// Index of the next instruction, counted from zero; unlike offset, it grows by one per
        /// instruction whatever the instruction's size.
        /// </summary>
        private uint ip;

        public ILDecoder(MethodBase baseInformation)
        {
            this.context = baseInformation;
            // Needs a method with an IL body; GetMethodBody gives null for abstract or extern
            // methods, so construction fails for them.
            this.body = baseInformation.GetMethodBody().GetILAsByteArray();
            this.offset = 0;
            this.ip = 0;
        }

        protected bool IsEOF()
        {
            return offset >= body.Length;
        }

        protected byte GetByte()
        {
            if (offset >= body.Length)
            {
                throw new Exception("Premature End of file");
            }
            return body[offset++];
        }

        /// <summary>
        /// Throws rather than returning a short array when fewer than count bytes remain; offset
        /// only advances after the copy.
        /// </summary>
        protected byte[] GetBytes(uint count)
        {
            if ((offset + count) > body.Length)
            {
                throw new Exception("Premature End of file");
            }
            byte[] result = new byte[count];
            Array.Copy(body, offset, result, 0, count);
            offset += count;
            return result;
        }

        /// <summary>
        /// IL stores values little-endian, while BitConverter uses host byte order, so the bytes
        /// are reversed on big-endian hosts.
        /// </summary>
        protected byte[] GetLeBytes(uint count)
        {
            var bytes = GetBytes(count);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        protected UInt16 GetI2()
        {
            return BitConverter.ToUInt16(GetLeBytes(2), 0);
        }

        /// <summary>
        /// Assembling the bytes by shifting is little-endian on any host, e.g. bytes 01 02 03 04
        /// give 0x04030201.
        /// </summary>
        protected UInt32 GetI4()
        {
            var arr = GetBytes(4);
            return (UInt32)(arr[0] | (arr[1] << 8) | (arr[2] << 16) | (arr[3] << 24));
        }
        protected UInt64 GetI8()
        {
            return BitConverter.ToUInt64(GetLeBytes(8), 0);
        }

        protected float GetR4()
        {
            return BitConverter.ToSingle(GetLeBytes(4), 0);
        }
        protected double GetR8()
        {
            return BitConverter.ToDouble(GetLeBytes(8), 0);
        }

        /// <summary>
        /// Generic arguments of the declaring type, passed to token resolution so that generic
        /// references in the body resolve to concrete types; null when there is no declaring type.
        /// </summary>
        private Type[] TypeArguments
        {
            get { return context.DeclaringType == null ? null : context.DeclaringType.GetGenericArguments(); }
        }

        private Type[] MethodArguments
        {
            get { return context.IsGenericMethod ? context.GetGenericArguments() : null; }
        }

        /// <summary>
        /// Must consume exactly the operand's bytes so the cursor lands on the next opcode; a wrong
        /// width would throw off every following instruction.
        /// </summary>
        private ILOperandValue DecodeOperand(OpCode opcode)
        {
            switch (opcode.OperandType)
            {
                case OperandType.InlineBrTarget:
                    {
                        // The offset counts from the end of this branch instruction, that is, from
                        // the cursor position once these four bytes are read.
                        var bytes = GetLeBytes(4); // signed int
                        return new ILOperandValueBranchTarget(BitConverter.ToInt32(bytes, 0));
                    }
                case OperandType.InlineField:
                    {
                        // Operands of this kind are metadata tokens, resolved against the module
                        // that declares the decoded method, with its type's and its own generic
                        // arguments.
                        var fieldInfo = context.Module.ResolveField((int)GetI4(), TypeArguments, MethodArguments);
                        return new ILOperandValueField(fieldInfo);
                    }
                case OperandType.InlineI:
                    {
                        var operand = (int)GetI4();
                        return new ILOperandValueNumeric(operand);
                    }
                case OperandType.InlineI8:
                    {
                        var operand = (long)GetI8();
                        return new ILOperandValueNumeric(operand);
                    }
                case OperandType.InlineMethod:
                    {
                        var methodBase = context.Module.ResolveMethod((int)GetI4(), TypeArguments, MethodArguments);
                        return new ILOperandValueMethod(methodBase);
                    }
                case OperandType.InlineNone:
                    {
                        return new ILOperandValueNone();
                    }
                case OperandType.InlineR:
                    {
                        var operand = GetR8();
                        return new ILOperandValueNumeric(operand);
                    }
                // Resolves a stand-alone signature token to the signature's raw bytes.
                case OperandType.InlineSig:
                    {
                        var signature = context.Module.ResolveSignature((int)GetI4());
                        return new ILOperandValueSignature(signature);
                    }
                case OperandType.InlineString:
                    {
                        var str = context.Module.ResolveString((int)GetI4());
                        return new ILOperandValueString(str);
                    }
                // The operand is a count N followed by N four-byte targets, read only to move the
                // cursor, e.g. a three-way switch consumes 4 + 3*4 = 16 bytes.
                case OperandType.InlineSwitch:
                    {
                        var count = GetI4();
                        for (uint i = 0; i < count; i++)
                        {
                            GetI4();
                        }
                        break;
                    }
                case OperandType.InlineTok:
                    {
                        GetI4();
                        break;
                    }
                case OperandType.InlineType:
                    {
                        var type = context.Module.ResolveType((int)GetI4(), TypeArguments, MethodArguments);
                        return new ILOperandValueType(type);
                    }
                case OperandType.InlineVar:
                    {
                        var variable = GetI2();
                        return new ILOperandValueNumeric(variable);
                    }
                // The sign matters because backward jumps have negative offsets, e.g. byte 0xFE
                // gives -2.
                case OperandType.ShortInlineBrTarget:
                    {
                        var target = (sbyte)GetByte(); // signed byte
                        return new ILOperandValueBranchTarget(target);
                    }
                case OperandType.ShortInlineI:
                    {
                        var operand = (sbyte)GetByte();
                        return new ILOperandValueNumeric(operand);
                    }
                case OperandType.ShortInlineR:
                    {
                        var operand = GetR4();
                        return new ILOperandValueNumeric(operand);
                    }
                case OperandType.ShortInlineVar:
                    {
                        var variable = GetByte();
                        return new ILOperandValueNumeric(variable);
                    }
                default:
                    throw new Exception("Unsupported operand type used: " + opcode.OperandType);
            }
            return null;
        }

        /// <summary>
        /// Offset is captured before the opcode is read, so it points at the opcode's first byte; a
        /// two-byte opcode at byte 10 has Offset 10, and its operand starts at 12.
        /// </summary>
        public ILInstruction NextInstruction()
        {
            if (IsEOF())
            {
                return null;
            }

            uint currentOffset = offset;

            uint currentAddress = ip++;

            // read opcode
            var rawOpcode = (UInt16)GetByte();
            // 0xFE is the first byte of every two-byte opcode, so it is joined with the next byte,
            // e.g. FE 01 becomes 0xFE01, the form ILOpcodeMap looks up.
            if (rawOpcode == 0xFE)
            {
                rawOpcode = (UInt16)((rawOpcode << 8) | GetByte());
            }

            // decode opcode
            OpCode opcode = ILOpcodeMap.Lookup(rawOpcode);
            // An unmapped value gives the default OpCode, and decoding stops here because the
            // operand width is unknown and the stream cannot be realigned.
            if (opcode.Equals(default(OpCode)))
            {
                return null;
            }

            // get operand
            ILOperandValue operand = DecodeOperand(opcode);

            return new ILInstruction(opcode, currentOffset, currentAddress, operand);
        }
    }
}
