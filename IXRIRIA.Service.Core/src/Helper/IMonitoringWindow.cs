/*
 * Declares the contract for a window that follows an owner window's moves and state changes, the
 * event codes that window receives, and two Win32 interop layouts: the native message record and
 * an in-place OLE UI window interface.
 */
using System;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Common.OLE32;

namespace IXRIRIA.Service.Core.Helper
{
    public interface IMonitoringWindow
    {
        IntPtr HWnd { get; }
        IntPtr HWndHost { get; }
        IntPtr HWndOwner { get; set; }
        IntPtr HWndTab { get; set; }

        void OnOwnerWindowEvent(enWindowMessage eventType);
        void Close();
    }

    /// <summary>
    /// Each alias below takes the value of the member it names, so ACTIVATE, EnterSizeMove and
    /// MoveSizeStart are all 1024 and compare equal, and a switch cannot list two of them as
    /// separate cases.
    /// </summary>
    public enum enWindowMessage
    {
        MoveSizeStart = 1024,
        MoveSizeEnd = 1025,
        Minimized = 1026,
        Restored = 1027,
        LocationChange = 1028,
        ParentChange = 1029,
        // The spellings the progress window (021) uses.
        ACTIVATE = MoveSizeStart,
        SIZECHANGED = MoveSizeEnd,
        BEGINMINIMIZE = Minimized,
        AFTERSTATECHANGED = Restored,
        WINDOWPOSCHANGED = LocationChange,
        // The spellings the report window (022) uses.
        EnterSizeMove = MoveSizeStart,
        LeaveSizeMove = MoveSizeEnd,
        // A move of the report window itself: the monitor posts none (the report window reads only EnterSizeMove to ParentChange).
        EnterMineSizeMove = 1030,
        LeaveMineSizeMove = 1031,
    }

    /// <summary>
    /// Sequential layout keeps the fields in the order of the native MSG record, with the point
    /// split into two ints, so instances can be marshalled to and from Win32 message calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Serializable]
    public struct MSG
    {
        public IntPtr hwnd;
        public int message;
        public IntPtr wParam;
        public IntPtr lParam;
        public int time;
        public int pt_x;
        public int pt_y;
    }

    /// <summary>
    /// The GUID must match the native interface identifier, and the method order must match its
    /// vtable after IUnknown; members marked PreserveSig return the raw HRESULT, while GetWindow
    /// and SetActiveObject throw on a failing one.
    /// </summary>
    [Guid("00000115-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IOleInPlaceUIWindow
    {
        IntPtr GetWindow();

        [PreserveSig]
        int ContextSensitiveHelp(int fEnterMode);
        [PreserveSig]
        int GetBorder([Out] COMRECT lprectBorder);
        [PreserveSig]
        int RequestBorderSpace([In] COMRECT pborderwidths);
        [PreserveSig]
        int SetBorderSpace([In] COMRECT pborderwidths);

        void SetActiveObject([In, MarshalAs(UnmanagedType.Interface)] IOleInPlaceActiveObject pActiveObject,
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszObjName);
    }
}
