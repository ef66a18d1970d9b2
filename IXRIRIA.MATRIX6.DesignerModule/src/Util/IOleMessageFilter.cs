/*
 * Declares a COM interface by its Guid for interop. Because it is an IUnknown interface, its
 * methods bind by vtable order, so they must stay in this order. PreserveSig makes each method
 * return its raw int result instead of turning failures into exceptions.
 */
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    
    [ComImport(),
     Guid("00000016-0000-0000-C000-000000000046"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IOleMessageFilter
    {

        [PreserveSig]
        int HandleInComingCall(
        int dwCallType,
        System.IntPtr hTaskCaller,
        int dwTickCount,
        System.IntPtr lpInterfaceInfo);

        [PreserveSig]
        int RetryRejectedCall(
        System.IntPtr hTaskCallee,
        int dwTickCount,
        int dwRejectType);

        [PreserveSig]
        int MessagePending(
        System.IntPtr hTaskCallee,
        int dwTickCount,
        int dwPendingType);
    }
}
