/*
 * Watches window messages sent on the current thread and sends the add-in a close message when the
 * window stays deactivated. HookCallback reads each message as a CWPSTRUCT. A WM_ACTIVATE whose
 * low word is WA_INACTIVE starts a 500 ms timer unless the module is running, and any other
 * WM_ACTIVATE stops the timer. If no reactivation stops the timer in time, its Elapsed handler
 * sends WM_OFFICE_CLOSE through the module. The callback never blocks a message; it always ends
 * with CallNextHookEx.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.ExcelModule.Common;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    public class ExcelWndProc
    {
        public static HookController Controller = null;

        private static HookBase.HookProc _proc = HookCallback;
        private static IntPtr _hookID = IntPtr.Zero;

        private const int WA_ACTIVE = 1;
        private const int WA_INACTIVE = 0;
        private const int WM_OFFICE_CLOSE = 2034;

        private static AddinModule _module;
        private static System.Timers.Timer _tmrDeactivate;

        public static event EventHandler<HookEventArgs> OnHookEvent;

        public ExcelWndProc(AddinModule module, HookBase.HookType hookType)
        {
            _hookID = SetHook(_proc, hookType);

            _module = module;

            _tmrDeactivate = new System.Timers.Timer();
            // Example: a deactivation at 0 ms followed by an activation at 300 ms stops the timer,
            // so nothing is sent; with no activation by 500 ms, Elapsed fires.
            _tmrDeactivate.Interval = 500;
            _tmrDeactivate.Elapsed += _tmrDeactivate_Elapsed;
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
                    result = HookBase.SetWindowsHookEx((int) hookType, proc,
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
                WinAPI.CWPSTRUCT cwp = (WinAPI.CWPSTRUCT)Marshal.PtrToStructure(lParam, typeof(WinAPI.CWPSTRUCT));
                if (cwp.message == WinAPI.WM_ACTIVATE)
                {
                    // WM_ACTIVATE carries the activation state in the low word of wparam; LOWORD
                    // masks off the high word, which holds the minimized flag.
                    if (Utils.LOWORD((int)cwp.wparam) == WA_INACTIVE)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFORMATION, "DeActivated");
                        // While the module is running, a deactivation does not arm the close
                        // timer.
                        if(!_module.Property.IsRunning)
                        {
                            _tmrDeactivate.Start();
                        }
                    }
                    else
                    {
                        _tmrDeactivate.Stop();

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFORMATION, "Activated");
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }

            return HookBase.CallNextHookEx(_hookID, nCode, wParam, lParam);
        }

        private void _tmrDeactivate_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // The timer is stopped first because System.Timers.Timer repeats by default, and
                // without this WM_OFFICE_CLOSE would be sent every 500 ms. The handler runs on a
                // thread-pool thread, not the hooked thread, and any error here is swallowed.
                _tmrDeactivate.Stop();

                _module.SendMessage(WM_OFFICE_CLOSE);
            }
            catch
            {
            }
        }
    }
}
