/*
 * Installs a Windows hook on the current thread and hands each callback to a HookController picked
 * from the add-in's mode. HookCallback packs the hook code and both parameters into HookEventArgs.
 * A true answer from the controller ends the chain with a non-zero result; otherwise
 * CallNextHookEx runs. The hook handle and controller are static, so the newest instance replaces
 * them for every later callback, and Dispose must be called to remove the hook.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    public class ExcelHook
    {
        public static HookController Controller = null;

        public static event EventHandler<HookEventArgs> OnHookEvent;

        /// <summary>
        /// Holding the delegate in a static field keeps it from being garbage-collected while the
        /// native hook still points at it.
        /// </summary>
        private static HookBase.HookProc _proc = HookCallback;
        private static IntPtr _hookID = IntPtr.Zero;

        public ExcelHook(AddinModule module, HookBase.HookType hookType)
        {
            _hookID = SetHook(_proc, hookType);

            // Designer mode takes precedence over UseExcelHook. Only outside designer mode does
            // that flag choose between the viewer and MDI viewer controllers.
            if(module.Property.IsDesignerMode)
            {
                Controller = new DesignerHookController(module);
            }
            else
            {
                if (module.Property.UseExcelHook)
                    Controller = new ViewerHookController(module);
                else
                    Controller = new MDIViewerHookController(module);
            }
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
                        HookBase.GetModuleHandle(curModule.ModuleName), (uint)AppDomain.GetCurrentThreadId());

// ReSharper restore AssignNullToNotNullAttribute
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            // On any failure the error is logged and IntPtr.Zero is returned, which the
            // constructor stores as the hook handle.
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
                var args = new HookEventArgs();
                args.message = nCode;
                args.wparam = (long)wParam;
                args.lparam = (long)lParam;
                bool b = Controller.OnHookMessage(args);
                if (b) return (IntPtr.Zero + 1);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }

            return HookBase.CallNextHookEx(_hookID, nCode, wParam, lParam);
        }
    }
}
