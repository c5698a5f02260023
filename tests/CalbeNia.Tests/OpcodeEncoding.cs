/*
 * Small methods grouped by the IL operand encoding their bodies exercise for the decoder: short
 * and long branches, integer and real constants of each width, switches, and argument and local
 * indices.
 */
using System.Runtime.InteropServices;

namespace CalbeNia.Tests
{
    public class OpcodeEncoding
    {
        #region Long & Short Branches

        public void Branch(bool value)
        {
            if (value)
                System.Console.WriteLine("true");
            else
                System.Console.WriteLine("false");
        }

        /// <summary>
        /// Thirteen calls, each a five-byte ldstr plus a five-byte call, make the true branch about
        /// 130 bytes, past the 127 a signed byte reaches, so jumping over it needs the four-byte
        /// offset.
        /// </summary>
        public void LongBranch(bool value)
        {
            if (value)
            {
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
                System.Console.WriteLine("trueabcdef");
            }
            else
                System.Console.WriteLine("false");
        }
        #endregion

        #region Data Types

        private bool localField;

        public void Field()
        {
            localField = false;
            localField = !localField;
        }

        private void IntegerTarget(int value)
        { }

        private void Integer64Target(long value)
        { }

        private void Real4Target(float value)
        { }

        private void Real8Target(double value)
        { }

        public void Integer4()
        {
            IntegerTarget(1111638594); // 0x42424242
        }
        public void Integer8()
        {
            // Too large for four bytes, so it needs an eight-byte integer operand.
            Integer64Target(0x4242424288888888);
        }

        /// <summary>
        /// A float constant takes a four-byte real operand, and the double in Real8 takes eight.
        /// </summary>
        public void Real4()
        {
            Real4Target(0.5f);
        }

        public void Real8()
        {
            Real8Target(0.5d);
        }
        #endregion

        #region Calls

        private delegate void IndirectDelegate();
        private IndirectDelegate indirectDelegate;

        public void CallIndirect()
        {
            indirectDelegate();
        }

        #endregion

        #region Switches

        [DllImport("USER32.DLL")]
        private extern static void MessageBeep();

        /// <summary>
        /// Case values 1 to 4 are consecutive, which allows a single switch instruction with a
        /// count and one jump target per case.
        /// </summary>
        public void Switch()
        {
            var pid = System.Diagnostics.Process.GetCurrentProcess().Id;
            switch (pid)
            {
                case 1:
                    break;
                case 2:
                    MessageBeep();
                    break;
                case 3:
                    break;
                case 4:
                    Branch(true);
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region Long Arguments

        /// <summary>
        /// With this as argument 0, ee is argument 11 and mm is 20, past the first four, which have
        /// their own opcodes, so they take a one-byte index operand.
        /// </summary>
        public void LongArg(int a, int b, int c, int d, int e, int f, int aa, int bb
            , int cc, int dd, int ee, int ff, int gg, int hh, int ii, int jj, int kk, int ll, int nn, int mm)
        {
            a = mm * ee;
        }

        /// <summary>
        /// 268 is above 127, so it needs a four-byte integer operand rather than a one-byte one.
        /// </summary>
        public void LongLocal()
        {
            int test11 = 268;
            int test12 = 269;
        }
        #endregion

        /// <summary>
        /// 9 is just past ldc.i4.8, the last constant with its own opcode, and fits a signed byte,
        /// so it takes the one-byte integer operand.
        /// </summary>
        public void ShortI4()
        {
            IntegerTarget(9);
        }
    }
}
