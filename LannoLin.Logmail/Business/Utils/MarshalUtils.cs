using System.Runtime.InteropServices;

namespace LannoLin.Logmail.Business.Utils
{
    /// <summary>
    /// Static class providing some supplemental methods for working with COM objects. 
    /// </summary>
    public static class MarshalUtils
    {
        /// <summary>
        /// NULL-safe release of a COM object.
        /// </summary>
        public static int MaybeReleaseComObject(object o)
        {
            // Returns -1 for null or an object that is not a COM object. ReleaseComObject never
            // returns a negative count, so -1 means nothing was released.
            return (o != null && Marshal.IsComObject(o)) ? Marshal.ReleaseComObject(o) : -1;
        }
    }
}
