using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Diagnostics;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    /// <summary>
    /// A hook on Excel's UI thread that raises each hook message as OnHookEvent and passes it on; a message hook
    /// (WH_GETMESSAGE) raises the message taken from the queue, e.g. WM_KEYDOWN with its key.
    /// </summary>
    public class HookEx : IDisposable
    {
        public static event EventHandler<HookEventArgs> OnHookEvent;

        private readonly HookBase.HookProc _proc;
        private IntPtr _hookID;
        private readonly HookBase.HookType _hookType;

        public HookEx(HookBase.HookType hookType)
        {
            _hookType = hookType;
            _proc = Callback;
            using (var curProcess = Process.GetCurrentProcess())
            using (var curModule = curProcess.MainModule)
                _hookID = HookBase.SetWindowsHookEx((int)hookType, _proc, HookBase.GetModuleHandle(curModule.ModuleName), (uint)AppDomain.GetCurrentThreadId());
        }

        private IntPtr Callback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (0 <= nCode && OnHookEvent != null)
            {
                var args = new HookEventArgs { message = nCode, wparam = wParam.ToInt64(), lparam = lParam.ToInt64() };
                if (_hookType == HookBase.HookType.WH_GETMESSAGE)
                {
                    // MSG: hwnd, message, wParam, lParam.
                    args.message = System.Runtime.InteropServices.Marshal.ReadInt32(lParam, IntPtr.Size);
                    args.wparam = System.Runtime.InteropServices.Marshal.ReadIntPtr(lParam, 2 * IntPtr.Size).ToInt64();
                }
                OnHookEvent(this, args);
            }
            return HookBase.CallNextHookEx(_hookID, nCode, wParam, lParam);
        }

        public void Dispose()
        {
            if (_hookID != IntPtr.Zero) HookBase.UnhookWindowsHookEx(_hookID);
            _hookID = IntPtr.Zero;
        }
    }
}
