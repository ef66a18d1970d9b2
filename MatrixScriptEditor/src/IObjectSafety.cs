/*
 * Imports the standard COM IObjectSafety interface by its fixed GUID, so a host can query and set
 * option flags for a given interface id.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MatrixScriptEditor {
    [ComImport, Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    ComVisible(true)]
    public interface IObjectSafety {
        /// <summary>
        /// PreserveSig keeps the HRESULT as the int return value instead of turning failures into
        /// exceptions. U4 marshals the option masks as 32-bit unsigned values.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(
           ref Guid riid,
           [MarshalAs(UnmanagedType.U4)] ref int pdwSupportedOptions,
           [MarshalAs(UnmanagedType.U4)] ref int pdwEnabledOptions);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(
           ref Guid riid,
           [MarshalAs(UnmanagedType.U4)] int dwOptionSetMask,
           [MarshalAs(UnmanagedType.U4)] int dwEnabledOptions);
    }
}
