/*
 * Declares MAPI interop types: a property-value struct laid out like the native one, and the
 * IMAPIProp COM interface for reading, writing, copying and deleting properties and mapping names
 * to property IDs.
 */
using System;
using System.Runtime.InteropServices;

namespace OlGetUserEmailExample
{
    /// <summary>
    /// Pack = 1 plus the explicit dwAlignPad field gives a 16-byte layout: a 4-byte tag, 4 padding
    /// bytes, then the 8-byte value at offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [ComVisible(false)]
    public struct SPropValue
    {
        public uint ulPropTag;
        public uint dwAlignPad;
        /// <summary>
        /// Fills the 8 bytes of the native value union, so how to read it depends on the property
        /// type encoded in ulPropTag.
        /// </summary>
        public long Value;
    }

    /// <summary>
    /// Declaration order must match the native vtable, which starts after the three IUnknown slots,
    /// so reordering or removing a member calls the wrong method.
    /// </summary>
    [ComImport]
    [Guid("00020303-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisibleAttribute(false)]
    public interface IMAPIProp
    {
        /// <summary>
        /// PreserveSig makes each method return its HRESULT as an int instead of throwing, so
        /// callers must check for negative results.
        /// </summary>
        [PreserveSig]
        int GetLastError(int hResult, uint ulFlags,
            out IntPtr lppMAPIError);
        [PreserveSig]
        int SaveChanges(uint ulFlags);
        /// <summary>
        /// On success lppPropArray points to lpcValues consecutive SPropValue entries.
        /// </summary>
        [PreserveSig]
        int GetProps(IntPtr lpPropTagArray, uint ulFlags,
            out uint lpcValues, out IntPtr lppPropArray);
        [PreserveSig]
        int GetPropList(uint ulFlags, out IntPtr lppPropTagArray);
        [PreserveSig]
        int OpenProperty(uint ulPropTag,
            ref Guid lpiid, uint ulInterfaceOptions,
            uint ulFlags, out IntPtr lppUnk);
        [PreserveSig]
        int SetProps(uint cValues,
            IntPtr lpPropArray, out IntPtr lppProblems);
        [PreserveSig]
        int DeleteProps(IntPtr lpPropTagArray, out IntPtr lppProblems);
        [PreserveSig]
        int CopyTo(uint ciidExclude,
            ref Guid rgiidExclude, IntPtr lpExcludeProps,
            uint ulUIParam, IntPtr lpProgress,
            ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags,
            out IntPtr lppProblems);
        [PreserveSig]
        int CopyProps(IntPtr lpIncludeProps, uint ulUIParam,
            IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj,
            uint ulFlags, out IntPtr lppProblems);
        [PreserveSig]
        int GetNamesFromIDs(out IntPtr lppPropTags,
            ref Guid lpPropSetGuid, uint ulFlags, out uint lpcPropNames,
            out IntPtr lpppPropNames);
        [PreserveSig]
        int GetIDsFromNames(uint cPropNames, ref IntPtr lppPropNames,
            uint ulFlags, out IntPtr lppPropTags);
    }
}
