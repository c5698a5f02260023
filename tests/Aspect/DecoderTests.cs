/*
 * Decodes the IL bodies of methods on OpcodeEncoding and on the nested Generic<T> class with
 * ILDecoder, and checks the instructions it yields. Decode pulls instructions from NextInstruction
 * until it returns null. Each test then picks instructions by opcode and checks the operand
 * object: its kind (through a visitor that records one word per Visit overload), the member it
 * resolves to, or its boxed numeric value, whose CLR type follows the width of the IL encoding.
 * Two more tests check that switch gets a null operand while decoding carries on, and that a
 * finished decoder keeps returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using CalbeNia.Aspect.Decoder;
using CalbeNia.Tests;
using Xunit;

namespace Enterprise.Tests.Aspect
{
    public class DecoderTests
    {
        /// <summary>
        /// Records one word per visited operand, in visit order. A test can then check which
        /// operand classes a method produced without casting each operand.
        /// </summary>
        private class KindVisitor : IILOperandValueVisitor
        {
            public readonly List<string> Kinds = new List<string>();
            public void Visit(ILOperandValueField operand) { Kinds.Add("field"); }
            public void Visit(ILOperandValueMethod operand) { Kinds.Add("method"); }
            public void Visit(ILOperandValueType operand) { Kinds.Add("type"); }
            public void Visit(ILOperandValueString operand) { Kinds.Add("string"); }
            public void Visit(ILOperandValueBranchTarget operand) { Kinds.Add("branch"); }
            public void Visit(ILOperandValueNumeric operand) { Kinds.Add("numeric"); }
            public void Visit(ILOperandValueNone operand) { Kinds.Add("none"); }
            public void Visit(ILOperandValueSignature operand) { Kinds.Add("signature"); }
        }

        /// <summary>
        /// Gives the decoder a method whose body refers to members of its own open generic type,
        /// and a static method with negative constants of three widths.
        /// </summary>
        private class Generic<T>
        {
            private T value;

            public T Get()
            {
                // Creating an instance and reading its field puts a newobj of Generic<T>'s
                // constructor and a ldfld of value into this body, which
                // MembersOfTheMethodsOwnGenericTypeResolve looks for.
                return new Generic<T>().value;
            }

            public static void NegativeConstants()
            {
                // -100 fits a signed byte, -100000 needs four bytes and -5000000000L is past the
                // Int32 range. The test therefore finds them under ldc.i4.s, ldc.i4 and ldc.i8,
                // one each.
                Console.WriteLine(-100);
                Console.WriteLine(-100000);
                Console.WriteLine(-5000000000L);
            }
        }

        /// <summary>
        /// All four binding flags are passed so private and static methods are found too. GetMethod
        /// throws AmbiguousMatchException for an overloaded name. The loop stops at the first null,
        /// which NextInstruction gives once the body is used up.
        /// </summary>
        private static List<ILInstruction> Decode(string name, Type type = null)
        {
            var method = (type ?? typeof(OpcodeEncoding)).GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var decoder = new ILDecoder(method);
            var result = new List<ILInstruction>();
            for (var instruction = decoder.NextInstruction(); instruction != null; instruction = decoder.NextInstruction())
            {
                result.Add(instruction);
            }
            return result;
        }

        /// <summary>
        /// Single throws unless exactly one instruction has the opcode, so each caller also checks
        /// that the method uses that opcode only once.
        /// </summary>
        private static ILInstruction Find(List<ILInstruction> instructions, OpCode opcode)
        {
            return instructions.Single(i => i.OpCode == opcode);
        }

        [Fact]
        public void DecodesMethodIntoInstructionsAndDispatchesOperandsToVisitor()
        {
            // Branch holds a branch, a ldstr of "true", a call to Console.WriteLine(string) and
            // operand-less instructions such as ret. The test expects all four operand kinds from
            // one method.
            var instructions = Decode("Branch");
            var visitor = new KindVisitor();
            foreach (var instruction in instructions)
            {
                instruction.Operand.Accept(visitor);
            }

            Assert.Equal(OpCodes.Ret, instructions.Last().OpCode);
            Assert.Contains("branch", visitor.Kinds);
            Assert.Contains("string", visitor.Kinds);
            Assert.Contains("method", visitor.Kinds);
            Assert.Contains("none", visitor.Kinds);
            Assert.Equal("true", instructions.Select(i => i.Operand).OfType<ILOperandValueString>().First().String);
            Assert.Equal(typeof(Console).GetMethod("WriteLine", new[] { typeof(string) }),
                instructions.Select(i => i.Operand).OfType<ILOperandValueMethod>().First().Method);
            // Address counts instructions, Offset counts bytes.
            Assert.Equal((uint)(instructions.Count - 1), instructions.Last().Address);
            // Every instruction takes at least one byte, so Offset is never below Address. It is
            // strictly greater here because earlier instructions such as the ldstr carry a
            // four-byte token.
            Assert.True(instructions.Last().Offset > instructions.Last().Address);
        }

        [Fact]
        public void ShortAndLongBranchesGiveSignedTargetsPastTheInstruction()
        {
            // ShortInlineBrTarget carries a one-byte displacement and InlineBrTarget a four-byte
            // one. A short Target in 1..127 shows the byte was read as signed and points forward.
            // LongBranch jumps further than one signed byte reaches, which is why it needs the
            // long form.
            var shortBranch = Decode("Branch").First(i => i.OpCode.OperandType == OperandType.ShortInlineBrTarget);
            var longBranch = Decode("LongBranch").First(i => i.OpCode.OperandType == OperandType.InlineBrTarget);

            Assert.InRange(((ILOperandValueBranchTarget)shortBranch.Operand).Target, 1, 127);
            Assert.True(((ILOperandValueBranchTarget)longBranch.Operand).Target > 127);
        }

        [Fact]
        public void FieldOperandsResolveAndTwoByteOpcodesDecode()
        {
            // ceq is a two-byte opcode. The test expects it decoded as one instruction with no
            // operand, and the ldfld token resolved to the FieldInfo of localField.
            var instructions = Decode("Field");
            var field = typeof(OpcodeEncoding).GetField("localField", BindingFlags.Instance | BindingFlags.NonPublic);

            Assert.Equal(field, ((ILOperandValueField)Find(instructions, OpCodes.Ldfld).Operand).Field);
            Assert.Contains(instructions, i => i.OpCode == OpCodes.Ceq && i.Operand is ILOperandValueNone);
        }

        [Fact]
        public void NumericOperandsKeepTheirWidth()
        {
            // Assert.Equal on boxed values compares type as well as value. For example, ldc.i4.s
            // must yield a boxed sbyte, so a boxed int 9 would fail the check.
            Assert.Equal(0x42424242, Find(Decode("Integer4"), OpCodes.Ldc_I4).Operand.Value);
            Assert.Equal(0x4242424288888888, Find(Decode("Integer8"), OpCodes.Ldc_I8).Operand.Value);
            Assert.Equal(0.5f, Find(Decode("Real4"), OpCodes.Ldc_R4).Operand.Value);
            Assert.Equal(0.5d, Find(Decode("Real8"), OpCodes.Ldc_R8).Operand.Value);
            Assert.Equal((sbyte)9, Find(Decode("ShortI4"), OpCodes.Ldc_I4_S).Operand.Value);
            Assert.Equal(268, Decode("LongLocal").First(i => i.OpCode == OpCodes.Ldc_I4).Operand.Value);
            // Constant loads are signed.
            var negative = Decode("NegativeConstants", typeof(Generic<>));
            // -100 is stored as the byte 156 (256 - 100); reading it as sbyte gives -100 back
            // instead of 156.
            Assert.Equal((sbyte)-100, Find(negative, OpCodes.Ldc_I4_S).Operand.Value);
            Assert.Equal(-100000, Find(negative, OpCodes.Ldc_I4).Operand.Value);
            Assert.Equal(-5000000000L, Find(negative, OpCodes.Ldc_I8).Operand.Value);
        }

        [Fact]
        public void MembersOfTheMethodsOwnGenericTypeResolve()
        {
            // The method comes from the open definition Generic<>, so its tokens must resolve
            // against that open type for the results to equal members taken from
            // typeof(Generic<>).
            var instructions = Decode("Get", typeof(Generic<>));

            Assert.Equal(typeof(Generic<>).GetConstructor(Type.EmptyTypes), ((ILOperandValueMethod)Find(instructions, OpCodes.Newobj).Operand).Method);
            Assert.Equal(typeof(Generic<>).GetField("value", BindingFlags.Instance | BindingFlags.NonPublic), ((ILOperandValueField)Find(instructions, OpCodes.Ldfld).Operand).Field);
        }

        [Fact]
        public void ArgumentsPastTheFirstFourTakeAnIndexOperand()
        {
            // Arguments 0 to 3 have ldarg.0 to ldarg.3 forms with no operand. LongArg loads
            // arguments 20 and 11 with ldarg.s, whose operand is an unsigned byte, so boxed bytes
            // are expected in that order.
            var loads = Decode("LongArg").Where(i => i.OpCode == OpCodes.Ldarg_S).Select(i => i.Operand.Value).ToList();

            Assert.Equal(new object[] { (byte)20, (byte)11 }, loads);
        }

        [Fact]
        public void SwitchIsSkippedWithNullOperandAndDecodingGoesOn()
        {
            // The test expects a null operand for switch, yet later instructions still decode. The
            // decoder must therefore step over the jump table that follows the opcode.
            var instructions = Decode("Switch");
            var index = instructions.FindIndex(i => i.OpCode == OpCodes.Switch);

            Assert.Null(instructions[index].Operand);
            Assert.Contains(instructions.Skip(index), i => i.Operand is ILOperandValueMethod m && m.Method.Name == "MessageBeep");
            Assert.Equal(OpCodes.Ret, instructions.Last().OpCode);
        }

        [Fact]
        public void EndOfBodyGivesNull()
        {
            // The getter's body yields at least two instructions. One more call after the end must
            // still give null rather than restart or throw.
            var decoder = new ILDecoder(typeof(ExampleFaceImplRet).GetProperty("Version").GetGetMethod());
            var count = 0;
            while (decoder.NextInstruction() != null)
            {
                count++;
            }

            Assert.True(count >= 2);
            Assert.Null(decoder.NextInstruction());
        }
    }
}
