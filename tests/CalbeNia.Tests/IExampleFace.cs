/*
 * Interface with one read-only string property, implemented by the sample classes.
 */
namespace CalbeNia.Tests
{
    public interface IExampleFace
    {
        string Example1
        {
            get;
        }
    }
}
