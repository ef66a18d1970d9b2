/*
 * Binds a COM keyed collection of variable properties that can be enumerated, added to, removed
 * from, cleared, tested for a key and serialized as a whole. Unlike ISheetProperties, it has no
 * indexer or Count, so through this interface its items are reached only by enumeration.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;

    [Guid("F4BCD93D-5B53-4172-872D-A77E00DFADC3")]
    [ComImport, TypeLibType(0x10c0)]
    public interface IVariableProperties : IEnumerable
    {
        /// <summary>
        /// Follows the same DISPID_NEWENUM pattern as the sheet collection: the custom marshaler
        /// adapts the COM enumerator so that foreach works.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object Key, [In, MarshalAs(UnmanagedType.Struct)] object Item);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.Struct)] object index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void Clear();
        /// <summary>
        /// The key is a plain BSTR string here, whereas Add and Remove accept VARIANT keys. The
        /// result is converted from the COM boolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        bool ContainKeys([In, MarshalAs(UnmanagedType.BStr)] string Key);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
    }
}
