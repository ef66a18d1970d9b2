/*
 * Installs a hook on the current thread that swallows one key combination and passes every other
 * call down the hook chain. When the control key is held and a key with code 80 goes down,
 * HookCallback returns a non-zero result instead of calling CallNextHookEx. The constructor also
 * stores a new ViewerHookController in the static Controller field.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    public class KeyboardHook
    {
        public static ViewerHookController Controller = null;

        /// <summary>
        /// The delegate is kept in a static field so it outlives the native hook that calls it.
        /// </summary>
        private static HookBase.HookProc _proc = HookCallback;
        private static IntPtr _hookID = IntPtr.Zero;

        public static event EventHandler<HookEventArgs> OnHookEvent;

        public KeyboardHook(AddinModule module, HookBase.HookType hookType)
        {
            _hookID = SetHook(_proc, hookType);

            Controller = new ViewerHookController(module);
        }

        public void Dispose()
        {
            HookBase.UnhookWindowsHookEx(_hookID);
        }

        private static IntPtr SetHook(HookBase.HookProc proc, HookBase.HookType hookType)
        {
            IntPtr result = IntPtr.Zero;
            try
            {
                using (var curProcess = Process.GetCurrentProcess())
                using (var curModule = curProcess.MainModule)
                {
// ReSharper disable AssignNullToNotNullAttribute
                    result = HookBase.SetWindowsHookEx((int)hookType, proc,
                        HookBase.GetModuleHandle(curModule.ModuleName), (uint) AppDomain.GetCurrentThreadId());

// ReSharper restore AssignNullToNotNullAttribute
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return result;
        }

        public static void RaiseHookEvent(HookEventArgs args)
        {
            if (OnHookEvent != null)
            {
                OnHookEvent(null, args);
            }
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                // nCode 0 is HC_ACTION. A clear bit 31 in keyboard hook lParam marks the key-down
                // transition, so key releases fall through to CallNextHookEx.
                if ((nCode == 0) && ((lParam.ToInt32() & 0x80000000) == 0))
                {
                    if (Keyboard.IsKeyDown(Keys.ControlKey))
                    {
                        // For a keyboard hook, wparam is the virtual-key code; only code 80 is
                        // blocked, and only while the control key reads as down.
                        if (wParam == (IntPtr) 80)
                            return (IntPtr.Zero + 1);
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }

            return HookBase.CallNextHookEx(_hookID, nCode, wParam, lParam);
        }
    }
}
