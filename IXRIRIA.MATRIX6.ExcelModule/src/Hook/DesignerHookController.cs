/*
 * Renames Excel's main window as it is activated under a CBT hook and logs each activation,
 * without blocking anything. ExcelHook forwards each hook code here, and because OnHookMessage
 * always returns false, every message still goes on to the next hook.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Interop;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;

#endregion

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    public class DesignerHookController : HookController
    {
        public DesignerHookController(AddinModule module)
        {
            _module = module;
        }

        public override bool OnHookMessage(HookEventArgs args)
        {
            var ret = default(bool);
            try
            {
                var currClass = "";
                var hwnd = IntPtr.Zero;

                if (args.message == WinAPI.HCBT_ACTIVATE)
                {
                    // For HCBT_ACTIVATE the wparam holds the handle of the window being activated,
                    // and the title is changed only when its class is exactly XLMAIN.
                    hwnd = (IntPtr) args.wparam;
                    currClass = GetClassName(hwnd);
                    if (currClass.CompareTo("XLMAIN") == 0)
                    {
                        WinAPI.SetWindowText(hwnd, "i-Matrix");
                    }

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFORMATION, string.Format("HCBT.Activate {0} {1}", currClass, hwnd));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return ret;
        }
    }
}
