/*
 * Sample class whose fields use assorted initializer expressions, and whose constructor takes a
 * DynamicProxyType, reads a start value by index and casts it to ICloneable before a call. ExInit
 * supplies a static field read during instance initialization.
 */
namespace CalbeNia.Tests
{
    public class ExInit
    {
        public static int Value = 41;
    }

    public class ExampleFaceImplInitializers : IExampleFace, System.ICloneable
    {
        public string Example1
        {
            get { throw new System.NotSupportedException(); }
        }

        // init order:
        // 1. field initializers: static
        // 2. constructors: static
        // 3. field initializers: instance
        // 4. constructors: instance

        private object field1 = new object();
        private int field2 = (int)new object();
        private string field3 = new string(new char[] { '\n', '\x14', '\x1e' });
        // static field
        private decimal field4 = (decimal)ExInit.Value;
        private byte field5 = 5;
        private byte field6 = (byte)new object();

        public ExampleFaceImplInitializers(CalbeNia.Aspect.ProxyBuilder.DynamicProxyType type)
        {
            // Runs after the field initializers, per the order listed above, so it replaces
            // field1's initial object with entry 1 from the proxy type.
            field1 = type.GetFieldInitialValue(1);
            this.TestCast((System.ICloneable) this.field1);
        }

        public void TestCast(System.ICloneable cloner)
        {
        }

        public object Clone()
        {
            throw new System.NotSupportedException();
        }
    }
}
