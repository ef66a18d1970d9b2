using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Diagnostics;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    /// <summary>
    /// A hook on Excel's UI thread that raises each hook message as OnHookEvent and passes it on.
    /// </summary>
    public class HookEx : IDisposable
    {
        public static event EventHandler<HookEventArgs> OnHookEvent;

        private readonly HookBase.HookProc _proc;
        private IntPtr _hookID;

        public HookEx(HookBase.HookType hookType)
        {
            _proc = Callback;
            using (var curProcess = Process.GetCurrentProcess())
            using (var curModule = curProcess.MainModule)
                _hookID = HookBase.SetWindowsHookEx((int)hookType, _proc, HookBase.GetModuleHandle(curModule.ModuleName), (uint)AppDomain.GetCurrentThreadId());
        }

        private IntPtr Callback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (0 <= nCode && OnHookEvent != null)
                OnHookEvent(this, new HookEventArgs { message = nCode, wparam = wParam.ToInt64(), lparam = lParam.ToInt64() });
            return HookBase.CallNextHookEx(_hookID, nCode, wParam, lParam);
        }

        public void Dispose()
        {
            if (_hookID != IntPtr.Zero) HookBase.UnhookWindowsHookEx(_hookID);
            _hookID = IntPtr.Zero;
        }
    }
}
