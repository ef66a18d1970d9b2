/*
 * Declares a COM interface, imported by GUID and derived from IUnknown, through which a host reads
 * and sets option flags for a given interface ID.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace MatrixReportEditor {
    using System.Runtime.InteropServices;
    using System;
    
    
    [
    ComImport(), 
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
    Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"),
    ComVisible(true)
    ]
    public interface IObjectSafety {
        /// <summary>
        /// PreserveSig makes the HRESULT come back as the returned int instead of being turned into
        /// an exception, so callers must check it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int GetInterfaceSafetyOptions(ref Guid riid, [MarshalAs(UnmanagedType.U4)] ref int pdwSupportedOptions, [MarshalAs(UnmanagedType.U4)] ref int pdwEnabledOptions);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int SetInterfaceSafetyOptions(ref Guid riid, [MarshalAs(UnmanagedType.U4)] int dwOptionSetMask, [MarshalAs(UnmanagedType.U4)] int dwEnabledOptions);
    }
}
