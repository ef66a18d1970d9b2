using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// Placement and focus of the spreadsheet windows and the windows laid over them.
    /// </summary>
    public static class XLPositionHelper
    {
        /// <summary>
        /// Brings the window to the foreground and gives it the keyboard focus.
        /// </summary>
        public static void SetFocus(int hwnd)
        {
            WinAPI.ForceWindowIntoForeground(hwnd, false);
        }
    }
}
