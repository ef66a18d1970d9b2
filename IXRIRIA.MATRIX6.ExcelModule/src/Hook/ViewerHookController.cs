using IXRIRIA.ZENRELIO.Core.Util;
using System;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    /// <summary>
    /// Hook controller of the viewer when Excel's own window is hooked (UseExcelHook): clicks are
    /// swallowed while a run or an open is in progress.
    /// </summary>
    public class ViewerHookController : HookController
    {
        private const int HCBT_CLICKSKIPPED = 6;

        public ViewerHookController(AddinModule module)
        {
            _module = module;
        }

        public override bool OnHookMessage(HookEventArgs args)
        {
            try
            {
                if (args.message == HCBT_CLICKSKIPPED && args.wparam == WinAPI.WM_LBUTTONDOWN)
                    return Property.IsRunning || Property.IsOpening;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return false;
        }
    }
}
