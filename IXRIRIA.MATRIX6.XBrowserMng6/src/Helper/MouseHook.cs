using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Windows;
using System.Web;
using Newtonsoft.Json;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Helper
{
    /// <summary>
    /// Event data raised by the global hooks. A handler sets IsCancel to true to swallow the input
    /// before other applications see it.
    /// </summary>
    public class HookEventArgs : EventArgs
    {
        public HookEventArgs()
        {
        }

        public long message { get; set; }

        public long wparam { get; set; }

        public long lparam { get; set; }

        public bool IsCancel { get; set; }

        public bool IsRunning { get; set; }
    }

    /// <summary>
    /// Process-wide low-level mouse hook. Only left-button-down is reported, and a handler can
    /// block it.
    /// </summary>
    public static class MouseHook
    {
        /// <summary>
        /// Held in a static field so the delegate handed to native code stays alive for as long as
        /// the hook is installed.
        /// </summary>
        private static HookCommon.LowLevelMouseProc _proc = HookCallback;
        private static IntPtr _hookID = IntPtr.Zero;

        public static event EventHandler<HookEventArgs> OnAction;

        /// <summary>
        /// Installs the hook only while no handle is held, so repeated calls do not stack hooks.
        /// </summary>
        public static void Start()
        {
            if (_hookID == IntPtr.Zero)
                _hookID = SetHook(_proc);
        }

        public static void stop()
        {
            HookCommon.UnhookWindowsHookEx(_hookID);
        }

        private static IntPtr SetHook(HookCommon.LowLevelMouseProc proc)
        {
            using (Process curProcess = Process.GetCurrentProcess())
            using (ProcessModule curModule = curProcess.MainModule)
            {
                // Thread id 0 with the current module handle makes this a global low-level hook.
                // Its callback runs on the installing thread, which must pump messages.
                return HookCommon.SetWindowsHookEx(WH_MOUSE_LL, proc,
                    HookCommon.GetModuleHandle(curModule.ModuleName), 0);
            }
        }

        private const int WH_MOUSE_LL = 14;

        private enum MouseMessages
        {
            WM_MOUSEMOVE = 0x0200,
            WM_MOUSEWHEEL = 0x020A,
            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_RBUTTONDOWN = 0x0204,
            WM_RBUTTONUP = 0x0205,
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MSLLHOOKSTRUCT
        {
            public POINT pt;
            public uint mouseData;
            public uint flags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // A nonzero return value from a low-level hook stops the message from reaching other
            // hooks and the target window.
            IntPtr rtn = new IntPtr(1);

            try
            {
                // A negative nCode must be passed on untouched. wParam carries the mouse message
                // id, so only WM_LBUTTONDOWN is reported.
                if (nCode >= 0
                    && MouseMessages.WM_LBUTTONDOWN == (MouseMessages)(int)wParam
                    )
                {

                    HookEventArgs evnt = new HookEventArgs();
                    evnt.lparam = (long)lParam;
                    evnt.wparam = (long)wParam;
                    evnt.message = nCode;

                    OnAction.Invoke(null, evnt);

                    // The click is blocked only when a handler asks for it. Otherwise, and after
                    // any exception, it continues down the hook chain.
                    if (evnt.IsCancel)
                        return rtn;
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("XBrowserMng6", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.TailError, ex.ToString());
            }

            return HookCommon.CallNextHookEx(_hookID, nCode, wParam, lParam);
        }
    }
}
