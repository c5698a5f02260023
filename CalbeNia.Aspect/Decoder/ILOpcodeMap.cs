/*
 * Maps raw opcode values to Reflection.Emit OpCode descriptors. A nested singleton fills two
 * 256-entry tables by reflecting over the public static OpCode fields of OpCodes: one-byte opcodes
 * go in baseMap, and two-byte ones go in fePrefixMap under their low byte. Lookup splits a 16-bit
 * value into prefix and code and reads the matching table. Slots that no opcode filled, and any
 * other prefix, give default(OpCode), which callers treat as unknown.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace CalbeNia.Aspect.Decoder
{
    public sealed class ILOpcodeMap
    {
        private ILOpcodeMap() { }

        private class Map
        {
            internal static readonly Map instance = new Map();

            private OpCode[] baseMap = new OpCode[0x100];
            private OpCode[] fePrefixMap = new OpCode[0x100];

            private Map() { GenerateMap(); }

            private void GenerateMap()
            {
                foreach (FieldInfo fi in typeof(OpCodes).GetFields(BindingFlags.Static | BindingFlags.Public))
                {
                    if (fi.FieldType == typeof(OpCode))
                    {
                        OpCode code = (OpCode)fi.GetValue(null);

                        short value = code.Value;
                        // Value holds the prefix in its high byte, e.g. 0xFE01 splits into prefix
                        // 0xFE and opcode 0x01, while one-byte opcodes have prefix 0x00.
                        byte prefix = (byte)(value >> 8);
                        byte opcode = (byte)(value & 0xff);

                        switch (prefix)
                        {
                            case 0x00:
                                baseMap[opcode] = code;
                                break;
                            case 0xfe:
                                fePrefixMap[opcode] = code;
                                break;
                            default:
                                throw new Exception(
                                    String.Format("Unknown opcode prefix: {0:x2} [{1:x2}] opcode: {2}", prefix, opcode, code.Name)
                                    );
                        }
                    }
                }
            }

            public OpCode Lookup(UInt16 opcode)
            {
                byte prefix = (byte)(opcode >> 8);
                byte code = (byte)opcode;
                switch (prefix)
                {
                    case 0x00:
                        return baseMap[code];
                    case 0xfe:
                        return fePrefixMap[code];
                }
                return default(OpCode);
            }
        }

        public static OpCode Lookup(UInt16 opcode)
        {
            return Map.instance.Lookup(opcode);
        }
    }
}
