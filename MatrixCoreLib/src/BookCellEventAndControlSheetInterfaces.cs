/*
 * Declares COM interfaces for a book object, its collection of cell events, single cell events and
 * control sheets, so .NET code can call COM objects that implement them; no member has a managed
 * body. IBookProperty hands out its sheet properties and control sheets through getters, and both
 * it and IControlSheetProperty turn their state into a string and back. With no InterfaceType
 * given, each interface is dual, so the runtime calls through vtable slots in declaration order;
 * reordering, adding or removing members breaks calls unless the COM definition changes to match.
 */
namespace MatrixCoreLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must match the COM interface ID; otherwise casting a COM object to this interface
    /// throws InvalidCastException.
    /// </summary>
    [ComImport, TypeLibType(0x10c0), Guid("C2D15931-1075-4EB2-AB30-C27CA7F7D866")]
    public interface IBookProperty
    {
        [DispId(1)]
        IUnitItem Info { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2)]
        ISheetProperties SheetProperties { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(3)]
        ControlSheets ControlSheets { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(110), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        [DispId(111), MethodImpl(MethodImplOptions.InternalCall)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
        /// <summary>
        /// The workbook argument is marshalled as IDispatch, so it must be a COM-visible object.
        /// </summary>
        [DispId(112), MethodImpl(MethodImplOptions.InternalCall)]
        int Read([In, MarshalAs(UnmanagedType.IDispatch)] object wb);
        [DispId(113), MethodImpl(MethodImplOptions.InternalCall)]
        int Write([In, MarshalAs(UnmanagedType.IDispatch)] object wb);
    }

    [ComImport, Guid("345946DB-B08B-4EFB-A2ED-E4CAAD7B6105"), TypeLibType(0x10c0)]
    public interface ICellEventProperties : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 marks the standard enumerator member; the custom marshaler wraps the returned
        /// COM enumerator as an IEnumerator so foreach works, and "new" makes this COM slot hide
        /// IEnumerable's method.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Both arguments travel as VARIANTs, so strings, numbers or COM objects can serve as key
        /// and item.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object Key, [In, MarshalAs(UnmanagedType.Struct)] object Item);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void Remove([In, MarshalAs(UnmanagedType.Struct)] object index);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();
        /// <summary>
        /// Unlike Add, this takes the key only as a string.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        bool ContainKeys([In, MarshalAs(UnmanagedType.BStr)] string Key);
        [DispId(110), MethodImpl(MethodImplOptions.InternalCall)]
        bool CheckCellEvent([In] enEventType EventType, [In, MarshalAs(UnmanagedType.IDispatch)] object pdispTarget);
    }

    [ComImport, Guid("72A1E340-DAD1-4EC1-9025-8FCB36287B22"), TypeLibType(0x10c0)]
    public interface ICellEventProperty
    {
        [DispId(110), MethodImpl(MethodImplOptions.InternalCall)]
        bool EventHitTest([In, MarshalAs(UnmanagedType.IDispatch)] object pdispTarget);
        [DispId(111), MethodImpl(MethodImplOptions.InternalCall)]
        int EventAction([In, MarshalAs(UnmanagedType.IDispatch)] object pdispTarget);
    }

    [ComImport, Guid("7C024C41-5040-4529-B299-EB057E778AA3"), TypeLibType(0x10c0)]
    public interface IControlSheetProperty
    {
        [DispId(110), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string Serialize();
        [DispId(111), MethodImpl(MethodImplOptions.InternalCall)]
        int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
    }
}
