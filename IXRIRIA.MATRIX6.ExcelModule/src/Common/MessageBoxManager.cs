using IXRIRIA.MATRIX6.ExcelModule.Hook;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Gives the buttons of the message boxes this thread shows while registered other captions
    /// (Yes/No/Cancel read "Open"/"Save"/"Cancel"): a window-procedure hook renames the buttons when
    /// the dialog initialises.
    /// </summary>
    public static class MessageBoxManager
    {
        private const int WM_INITDIALOG = 0x0110;
        private const int IDCANCEL = 2, IDYES = 6, IDNO = 7;

        [StructLayout(LayoutKind.Sequential)]
        private struct CWPRETSTRUCT
        {
            public IntPtr lResult;
            public IntPtr lParam;
            public IntPtr wParam;
            public uint message;
            public IntPtr hwnd;
        }

        [DllImport("user32.dll")]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetDlgItemText(IntPtr hDlg, int nIDDlgItem, string lpString);

        private static readonly HookBase.HookProc _proc = HookCallback;
        private static IntPtr _hook = IntPtr.Zero;

        public static string Cancel = "Cancel";
        public static string Yes = "Yes";
        public static string No = "No";

        public static void Register()
        {
            if (_hook != IntPtr.Zero) throw new NotSupportedException("One hook per thread allowed.");
            _hook = HookBase.SetWindowsHookEx((int)HookBase.HookType.WH_CALLWNDPROCRET, _proc, IntPtr.Zero, (uint)AppDomain.GetCurrentThreadId());
        }

        public static void Unregister()
        {
            if (_hook == IntPtr.Zero) return;
            HookBase.UnhookWindowsHookEx(_hook);
            _hook = IntPtr.Zero;
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (0 <= nCode)
            {
                var msg = (CWPRETSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPRETSTRUCT));
                if (msg.message == WM_INITDIALOG)
                {
                    var className = new StringBuilder(10);
                    GetClassName(msg.hwnd, className, className.Capacity);
                    if (className.ToString() == "#32770")
                    {
                        SetDlgItemText(msg.hwnd, IDCANCEL, Cancel);
                        SetDlgItemText(msg.hwnd, IDYES, Yes);
                        SetDlgItemText(msg.hwnd, IDNO, No);
                    }
                }
            }
            return HookBase.CallNextHookEx(_hook, nCode, wParam, lParam);
        }
    }
}
