/*
 * Decides which left clicks and system commands to block in the MDI viewer, reading hook codes as
 * CBT codes. A skipped left button click is blocked while the add-in is running or opening.
 * Otherwise, if the foreground window belongs to another process, focus moves to the owner window
 * and then to Excel. On Excel's main window, move and close system commands are blocked by
 * returning true.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    public class MDIViewerHookController : HookController
    {
        private const int HCBT_CLICKSKIPPED = 6;
        private const int SC_MOVE = 0xF010;
        private const int SC_CLOSE = 0xF060;

        public MDIViewerHookController(AddinModule module)
        {
            _module = module;
        }

        public override bool OnHookMessage(IXRIRIA.ZENRELIO.Core.Util.HookEventArgs args)
        {
            bool ret = false;
            try
            {
                IntPtr hwnd = IntPtr.Zero;

                if (args.message == HCBT_CLICKSKIPPED)
                {
                    if (args.wparam == WinAPI.WM_LBUTTONDOWN)
                    {
                        if (Property.IsRunning || Property.IsOpening) return true;

                        uint processid = 0;
                        hwnd = WinAPI.GetForegroundWindow();
                        WinAPI.GetWindowThreadProcessId(hwnd, out processid);

                        // Focus is moved only when the foreground window's process differs from
                        // Property.AppInfo.ProcessID; otherwise the click is left alone.
                        if(Property.AppInfo.ProcessID!=processid)
                        {
                            XLPositionHelper.SetFocus(XLPositionHelper.HWndOwner);
                            XLPositionHelper.SetFocus((int) _module.HWndExcel);
                        }
                    }
                }
                else if (args.message == WinAPI.HCBT_SYSCOMMAND)
                {
                    hwnd = WinAPI.GetForegroundWindow();
                    var currClass = GetClassName(hwnd);
                    if (currClass.CompareTo("XLMAIN") == 0)
                    {
                        // Windows uses the low four bits of a system command itself, so masking
                        // them off lets, for example, 0xF012 match SC_MOVE (0xF010).
                        switch(args.wparam & 0xFFF0)
                        {
                            case SC_MOVE:
                            case SC_CLOSE:
                                ret = true;
                                break;
                        }
                    }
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
