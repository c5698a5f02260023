/*
 * Declares a class with no members beyond a parameterless constructor that does nothing.
 */
namespace CalbeNia.Aspect.Binary
{
    public class Image
    {
        public Image()
        {
        }
    }
}
