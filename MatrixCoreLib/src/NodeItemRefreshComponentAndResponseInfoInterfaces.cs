/*
 * Declares COM interop views of unmanaged components: a node item that can be cleared, a base that
 * reports its last error and writes log text, a refresh component that extends that base with
 * operations on connection, sheet and book objects passed as COM pointers, and a response reader
 * that returns a text buffer and header values. Every interface is ComImport, so callers get one
 * by casting a COM object to it, and each call runs through the unmanaged object's method slots
 * rather than through managed code. Member order, GUIDs and marshaling attributes must match the
 * unmanaged definition, or calls land in the wrong slot or pass arguments in the wrong format.
 */
namespace MatrixCoreLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// 4288 is 0x10C0, the sum of FDispatchable (0x1000), FNonExtensible (0x80) and FDual (0x40),
    /// so the interface is reachable both through its vtable and through IDispatch by the DispIds
    /// below.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(4288)]
    [System.Runtime.InteropServices.GuidAttribute("94E68DB4-D883-47F7-A0C3-830290B5BA68")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface INodeItem
    {
        
        /// <summary>
        /// Late-bound callers reach Clear by DispId 50; early-bound calls use the only slot after
        /// the IUnknown and IDispatch methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();
    }
    
    /// <summary>
    /// The flags mark the interface only as Dispatchable, unlike the others that also carry Dual
    /// and NonExtensible.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("390FB846-E562-4D6D-846A-45AF1BDC6EC0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IObjectBase
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT from this call is raised as a managed exception,
        /// and the struct is the call's retval rather than the HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        stErrorInfo GetLastError();
        
        /// <summary>
        /// logText crosses as a BSTR. The C# compiler writes the default DebugLevel of 1 into each
        /// call site that omits it, so changing the default only takes effect in callers that are
        /// rebuilt.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int LogWrite([System.Runtime.InteropServices.InAttribute()] enModuleType moduleType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string logText, [System.Runtime.InteropServices.InAttribute()] int DebugLevel = 1);
    }
    
    /// <summary>
    /// Same 0x10C0 flag sum as INodeItem: dual, non-extensible and dispatchable.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(4288)]
    [System.Runtime.InteropServices.GuidAttribute("5B9A87CD-AD71-4121-A208-806C2A50A1E5")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IRefreshComponent : IObjectBase
    {
        
        /// <summary>
        /// A derived ComImport interface's vtable does not include inherited members, so the two
        /// IObjectBase methods are redeclared with new as its first slots. Removing or moving them
        /// would shift every later method onto the wrong slot. Here they also get DispIds 110 and
        /// 111.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(110)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new stErrorInfo GetLastError();
        
        /// <summary>
        /// Keep this default DebugLevel equal to the base's, since the default used depends on
        /// which interface type the caller holds.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(111)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new int LogWrite([System.Runtime.InteropServices.InAttribute()] enModuleType moduleType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string logText, [System.Runtime.InteropServices.InAttribute()] int DebugLevel = 1);
        
        /// <summary>
        /// Server crosses as a BSTR; the int is the method's retval, and failures surface as
        /// exceptions rather than in this value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Open([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Server);
        
        /// <summary>
        /// conn is passed as a plain interface pointer, not as IDispatch, so the object must
        /// implement the Connection interface itself.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(51)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int ActiveConnection([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Connection conn);
        
        /// <summary>
        /// sh is sent as an IDispatch pointer and tag as a VARIANT (UnmanagedType.Struct on an
        /// object), so tag can be any value the marshaler can convert to a VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(52)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Refresh([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object tag);
        
        /// <summary>
        /// Two IDispatch arguments, one sheetProperty interface pointer, an enum passed by value
        /// and a bool, which a COM interface method marshals by default as a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(53)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int WriteSheet([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object targetSheet, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object recordset, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] sheetProperty sheetProperty, [System.Runtime.InteropServices.InAttribute()] enOutputDataType writeType, [System.Runtime.InteropServices.InAttribute()] bool isRefresh);
        
        /// <summary>
        /// Takes no arguments, so the refresh component object itself decides what is cancelled.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(54)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Cancel();
        
        /// <summary>
        /// The VARIANT_BOOL result is converted to a managed bool; callers that omit PropertyName
        /// get the declared default compiled into their call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(55)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsExistSheetProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string PropertyName = "");
        
        /// <summary>
        /// Same IDispatch sheet argument as the other sheet-level methods; only a bool comes back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(56)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsExistMatrixPivotTable([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh);
        
        /// <summary>
        /// The returned interface pointer is wrapped in a runtime callable wrapper;
        /// SetSheetProperty takes the same interface type back for the same kind of sheet argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(57)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        sheetProperty GetSheetProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh);
        
        /// <summary>
        /// The int result is the retval; a failing HRESULT from writing the property raises an
        /// exception instead.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(58)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetSheetProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] sheetProperty pSheetProperty);
        
        /// <summary>
        /// Book-level counterpart of the sheet property pair, exchanging IBookProperty in both
        /// directions, keyed by an IDispatch book object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(59)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        IBookProperty GetBookProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object book);
        
        /// <summary>
        /// Paired with GetBookProperty above; pBookProperty goes out as an interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(60)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetBookProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object book, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] IBookProperty pBookProperty);
        
        /// <summary>
        /// Like the other int methods, a failure arrives as an exception and the int is the retval.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(62)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int ClearMatrixPivotCache([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh);
        
        /// <summary>
        /// Takes only the IDispatch sheet; any item choice is made on the unmanaged side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(63)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int DeletePivotMissingItem([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh);
        
        /// <summary>
        /// EventType crosses as the enum's underlying integer and pdispTarget as an IDispatch
        /// pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(64)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CheckCellEvent([System.Runtime.InteropServices.InAttribute()] enEventType EventType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pdispTarget);
        
        /// <summary>
        /// wb goes as IDispatch and reportCode as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(67)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int RefreshScheduler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object wb, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string reportCode);
        
        /// <summary>
        /// Acts on a workbook passed as IDispatch and returns an int retval.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(68)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int ProtectUserInterfaceMode([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object wb);
        
        /// <summary>
        /// The marshaler copies the returned BSTR into a managed string and frees the BSTR, so the
        /// caller owns only the managed copy.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(70)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSheetKey([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh);
        
        /// <summary>
        /// Book counterpart of GetSheetKey, with the same BSTR ownership.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(71)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetBookKey([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object wb);
        
        /// <summary>
        /// Sheet-level call with an IDispatch argument and an int retval, like
        /// ClearMatrixPivotCache.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(72)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int ClearDataSheet([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object sh);
    }
    
    /// <summary>
    /// Same 0x10C0 flags again, so DispIds 1 and 2 serve late-bound callers.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(4288)]
    [System.Runtime.InteropServices.GuidAttribute("15040448-0BDB-407F-B34F-FA1A8555B6E3")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IResponseInfo
    {
        
        /// <summary>
        /// The unmanaged BSTR buffer is copied into a managed string and freed during marshaling.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetBuffer();
        
        /// <summary>
        /// headerName goes out as a BSTR and the matching value returns as another BSTR, converted
        /// the same way as GetBuffer's result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QueryHeader([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string headerName);
    }
}
