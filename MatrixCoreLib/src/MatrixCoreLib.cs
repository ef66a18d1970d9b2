/*
 * Declares managed classes that stand for COM coclasses, so .NET code can create these components
 * and call them through the interfaces each class lists. Four of the five classes carry ComImport
 * with a Guid, so constructing one asks COM to activate the server registered under that class ID.
 * Each extern InternalCall method has no managed body and forwards to the matching member of that
 * object. Data crosses as BSTR strings, IDispatch references, interface pointers and enum values.
 * Two classes also name an event source interface that callers subscribe to through the paired
 * _Event interface.
 */
namespace MatrixCoreLib
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The licence component, created as a managed object (the native COM server cannot be activated
    /// here); its methods remain the native component's, which is not present, so none of them answers.
    /// The member order and DispIds are part of the binary contract, so keep them matching the type library.
    /// </summary>
    [Guid("86212FE9-84E3-4A63-9E67-2949EA6F4E9F"), ComSourceInterfaces("MatrixCoreLib._ILicenseComponentEvents\0\0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class LicenseComponentClass : _ILicenseComponentEvents_Event, LicenseComponent, ILicenseComponent
    {
        /// <summary>
        /// GetLastError and LogWrite use DispIds 110 and 111 here and in RefreshComponentClass, so
        /// late-bound callers reach them by the same IDs on either object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
        public virtual extern stErrorInfo GetLastError();
        /// <summary>
        /// DispIds, not declaration order, identify members for late binding: Register is 1 and
        /// Validate is 2 although they appear in a different order here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern bool Register([In] MatrixCoreLib.enModuleType moduleType, [In, MarshalAs(UnmanagedType.BStr)] string companyName, [In, MarshalAs(UnmanagedType.BStr)] string userName, [In, MarshalAs(UnmanagedType.BStr)] string appVersion, [In, MarshalAs(UnmanagedType.BStr)] string licenseKey);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern bool IsRegistered([In] MatrixCoreLib.enModuleType moduleType);
        /// <summary>
        /// Omitting async passes false. C# stores the default as parameter metadata and copies it
        /// into each calling site, so editing it affects only callers compiled afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern bool GetServerLicense([In, MarshalAs(UnmanagedType.BStr)] string licenseURL, [In] bool @async = false);
        /// <summary>
        /// DebugLevel defaults to 1 in the same way: a call with two arguments sends 1.
        /// </summary>
        [DispId(111), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int LogWrite([In] MatrixCoreLib.enModuleType moduleType, [In, MarshalAs(UnmanagedType.BStr)] string logText, [In] int DebugLevel = 1);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern int Validate([In] MatrixCoreLib.enModuleType moduleType, [In, MarshalAs(UnmanagedType.BStr)] string appVersion);
    }

    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so callers reach Clear
    /// through INodeItem or NodeItem.
    /// </summary>
    [ComImport, Guid("F9E196E6-62AE-4638-A168-9836F0370B6B"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class NodeItemClass : INodeItem, NodeItem
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(50)]
        public virtual extern void Clear();
    }

    /// <summary>
    /// Most methods take host objects as IDispatch, so any automation object can be passed without
    /// a typed reference. Events are raised through _IRefreshComponentEvents.
    /// </summary>
    [ComImport, Guid("2A888C6A-B274-41DD-AEF9-C7F94ECEDCF9"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("MatrixCoreLib._IRefreshComponentEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class RefreshComponentClass : _IRefreshComponentEvents_Event, RefreshComponent, IRefreshComponent
    {
        [DispId(110), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern stErrorInfo GetLastError();
        /// <summary>
        /// The returned interface pointer arrives wrapped in a runtime callable wrapper that can be
        /// handed back to SetBookProperty.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(59)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IBookProperty GetBookProperty([In, MarshalAs(UnmanagedType.IDispatch)] object book);
        /// <summary>
        /// The BStr return is converted to a managed string when the call returns.
        /// </summary>
        [DispId(71), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetBookKey([In, MarshalAs(UnmanagedType.IDispatch)] object wb);
        [DispId(57), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern sheetProperty GetSheetProperty([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        /// <summary>
        /// PropertyName is optional; omitting it sends the declared default as a BSTR.
        /// </summary>
        [DispId(55), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsExistSheetProperty([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.BStr)] string PropertyName = "");
        [MethodImpl(MethodImplOptions.InternalCall), DispId(60)]
        public virtual extern int SetBookProperty([In, MarshalAs(UnmanagedType.IDispatch)] object book, [In, MarshalAs(UnmanagedType.Interface)] IBookProperty pBookProperty);
        [DispId(50), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Open([In, MarshalAs(UnmanagedType.BStr)] string Server);
        [DispId(111), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int LogWrite([In] MatrixCoreLib.enModuleType moduleType, [In, MarshalAs(UnmanagedType.BStr)] string logText, [In] int DebugLevel = 1);
        /// <summary>
        /// SetSheetProperty takes the same sheetProperty interface that GetSheetProperty returns,
        /// each at its own DispId (58 and 57).
        /// </summary>
        [DispId(58), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetSheetProperty([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.Interface)] sheetProperty pSheetProperty);
        [DispId(72), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ClearDataSheet([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        /// <summary>
        /// The connection is passed as an interface pointer, not IDispatch, so the object must
        /// implement Connection.
        /// </summary>
        [DispId(51), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ActiveConnection([In, MarshalAs(UnmanagedType.Interface)] Connection conn);
        /// <summary>
        /// MarshalAs Struct sends tag as a VARIANT, so a number, string or object reference can be
        /// passed and is converted to the matching VARIANT type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(52)]
        public virtual extern int Refresh([In, MarshalAs(UnmanagedType.IDispatch)] object sh, [In, MarshalAs(UnmanagedType.Struct)] object tag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(64)]
        public virtual extern int CheckCellEvent([In] MatrixCoreLib.enEventType EventType, [In, MarshalAs(UnmanagedType.IDispatch)] object pdispTarget);
        [DispId(62), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ClearMatrixPivotCache([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(63)]
        public virtual extern int DeletePivotMissingItem([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [DispId(56), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsExistMatrixPivotTable([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [DispId(70), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSheetKey([In, MarshalAs(UnmanagedType.IDispatch)] object sh);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(68)]
        public virtual extern int ProtectUserInterfaceMode([In, MarshalAs(UnmanagedType.IDispatch)] object wb);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(67)]
        public virtual extern int RefreshScheduler([In, MarshalAs(UnmanagedType.IDispatch)] object wb, [In, MarshalAs(UnmanagedType.BStr)] string reportCode);
        /// <summary>
        /// Cancel takes no arguments and returns an int status.
        /// </summary>
        [DispId(54), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Cancel();
        /// <summary>
        /// isRefresh, like the other bool parameters and results in these classes, crosses COM as a
        /// VARIANT_BOOL by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(53)]
        public virtual extern int WriteSheet([In, MarshalAs(UnmanagedType.IDispatch)] object targetSheet, [In, MarshalAs(UnmanagedType.IDispatch)] object recordset, [In, MarshalAs(UnmanagedType.Interface)] sheetProperty sheetProperty, [In] MatrixCoreLib.enOutputDataType writeType, [In] bool isRefresh);
    }

    /// <summary>
    /// Every method exchanges a sheet as IDispatch or a BSTR and returns an int or a string.
    /// </summary>
    [ComImport, Guid("A201FBD5-9ADD-4127-B3DC-1CF8AB6EED5E"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SheetProtectClass : ISheetProtect, SheetProtect
    {
        [DispId(112), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetSheetProtectInfo([In, MarshalAs(UnmanagedType.IDispatch)] object pdispSh);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(111)]
        public virtual extern int DeSerialize([In, MarshalAs(UnmanagedType.BStr)] string XMLString);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(113)]
        public virtual extern int ProtectSheet([In, MarshalAs(UnmanagedType.IDispatch)] object pdispSh);
        /// <summary>
        /// Serialize's BStr result becomes a managed string, and DeSerialize takes one in as a
        /// BSTR.
        /// </summary>
        [DispId(110), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Serialize();
    }

    /// <summary>
    /// None of these methods sets PreserveSig, so a failing HRESULT from any of them is thrown as
    /// an exception instead of returned, even for the void methods here.
    /// </summary>
    [ComImport, Guid("E43F209B-E552-4294-BA0D-F4319F32895F"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class StatusInfoClass : IStatusInfo, StatusInfo
    {
        /// <summary>
        /// Start, End and Clear take no arguments and return nothing, so any progress state lives
        /// in the native object, as these classes declare no fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(50)]
        public virtual extern void Start();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(51)]
        public virtual extern void End();
        [DispId(52), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Clear();
    }
}
