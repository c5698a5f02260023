/*
 * Implements IExampleFace with constant-returning properties, plus two more constant properties
 * not on the interface.
 */
namespace CalbeNia.Tests
{
    public class ExampleFaceImplRet : IExampleFace
    {
        public string Example1
        {
            get { return "test1"; }
        }
        public bool IsChecksumOk
        {
            get { return true; }
        }
        public int Version
        {
            get { return 2; }
        }
    }
}
