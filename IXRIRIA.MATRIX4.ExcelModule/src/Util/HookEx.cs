using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX4.ExcelModule.Util
{
    /// <summary>
    /// A Windows hook on the current (Excel UI) thread: each hook message is raised as OnHookEvent
    /// (message = the hook code, wparam/lparam as the hook passes them) and then passed on.
    /// </summary>
    public class HookEx : IDisposable
    {
        public enum HookType
        {
            WH_CALLWNDPROC = 4,
            WH_CBT = 5,
            WH_GETMESSAGE = 3,
            WH_KEYBOARD = 2,
            WH_MOUSE = 7,
        }

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Raised for every hook message of every installed hook.
        /// </summary>
        public static event EventHandler<HookEventArgs> OnHookEvent;

        /// <summary>
        /// True while the designer (not a host window) owns Excel.
        /// </summary>
        public static bool IsDesigner { get; set; }

        // Kept in a field so that the delegate lives as long as the native hook.
        private readonly HookProc _proc;
        private IntPtr _hookID;

        public HookEx(HookType hookType)
        {
            _proc = Callback;
            _hookID = SetWindowsHookEx((int)hookType, _proc, IntPtr.Zero, (uint)AppDomain.GetCurrentThreadId());
        }

        private IntPtr Callback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (0 <= nCode)
            {
                try
                {
                    OnHookEvent?.Invoke(this, new HookEventArgs { message = nCode, wparam = wParam.ToInt64(), lparam = lParam.ToInt64() });
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                }
            }
            return CallNextHookEx(_hookID, nCode, wParam, lParam);
        }

        public void Dispose()
        {
            if (_hookID != IntPtr.Zero) UnhookWindowsHookEx(_hookID);
            _hookID = IntPtr.Zero;
        }
    }
}
