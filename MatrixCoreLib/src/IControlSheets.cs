/*
 * Declares a COM interface for a keyed collection of control sheets, implemented in native code
 * and reached through interop. Callers can enumerate it, add, remove or clear entries, test for a
 * key, and round-trip the whole collection through an XML string. Each member is dispatched by its
 * DispId, so the ids must match the native type library.
 */
namespace MatrixCoreLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("6B44CC05-EA6E-419C-AC3C-15671A08EFFB"), TypeLibType(0x10c0)]
    public interface IControlSheets : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM enumerator slot, and the custom marshaler turns the native
        /// IEnumVARIANT into an IEnumerator so foreach works from C#.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalCookie="", MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Key and item both travel as VARIANTs, so any type the native side accepts can be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object Key, [In, MarshalAs(UnmanagedType.Struct)] object Item);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.Struct)] object index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void Clear();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        bool ContainKeys([In, MarshalAs(UnmanagedType.BStr)] string Key);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)] [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        /// <summary>
        /// Takes the XML that Serialize produces and returns an int status from the native code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(111)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
    }
}
