/*
 * Binds a COM collection of sheetProperty items that supports keyed add, lookup by index or key,
 * removal, clearing and a count. Because the interface extends IEnumerable, managed code can
 * foreach over it, and a custom marshaler adapts the COM enumerator.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;

    [Guid("6600D7B7-4230-4984-9424-D778819730FF")]
    [ComImport, TypeLibType(0x10c0)]
    public interface ISheetProperties : IEnumerable
    {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. The marshaler wraps the returned COM enumerator as a
        /// managed IEnumerator, and 'new' hides IEnumerable.GetEnumerator behind this COM-backed
        /// version.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes this the default member. The index is passed as a VARIANT, so either a
        /// number or a key can be supplied, and the COM side decides how to interpret it.
        /// </summary>
        [DispId(0)]
        sheetProperty this[[In, MarshalAs(UnmanagedType.Struct)] object index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object Key, [In, MarshalAs(UnmanagedType.Struct)] object Item);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.Struct)] object index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void Clear();
    }
}
