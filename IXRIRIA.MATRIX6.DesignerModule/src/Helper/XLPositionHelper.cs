using System;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// Position of Excel's window around report opens and closes ("left,top,width,height" in
    /// points, kept by the add-in in its settings), the owner window Excel's dialogs belong to, and
    /// focus.
    /// </summary>
    public static class XLPositionHelper
    {
        /// <summary>
        /// The host window Excel's dialogs and progress belong to (zero: none).
        /// </summary>
        public static int HWndOwner { get; set; }

        /// <summary>
        /// The owner window's screen rectangle, read by PrepareOpen.
        /// </summary>
        public static Rectangle OwnerRect { get; private set; }

        private static string GetRect(Microsoft.Office.Interop.Excel.Application app)
        {
            if (app.WindowState != Microsoft.Office.Interop.Excel.XlWindowState.xlNormal) return "";
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", app.Left, app.Top, app.Width, app.Height);
        }

        /// <summary>
        /// Before a report opens: takes the owner's rectangle and returns Excel's (empty unless its
        /// window is in the normal state).
        /// </summary>
        public static string PrepareOpen(MatrixProperty property, Microsoft.Office.Interop.Excel.Application app)
        {
            if (HWndOwner == 0 && property.HwndHost != 0) HWndOwner = property.HwndHost;
            if (HWndOwner != 0)
            {
                var rc = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect((IntPtr)HWndOwner, ref rc);
                OwnerRect = new Rectangle(rc.Left, rc.Top, rc.Right - rc.Left, rc.Bottom - rc.Top);
            }
            return GetRect(app);
        }

        /// <summary>
        /// Before the last report closes: Excel's rectangle to keep (empty unless normal).
        /// </summary>
        public static string PrepareClose(MatrixProperty property, Microsoft.Office.Interop.Excel.Application app)
        {
            return GetRect(app);
        }

        /// <summary>
        /// Puts Excel's window at the kept rectangle (when there is one) and returns its handle.
        /// </summary>
        public static int SetPosition(MatrixProperty property, Microsoft.Office.Interop.Excel.Application app, string rect)
        {
            if (!string.IsNullOrEmpty(rect))
            {
                string[] v = rect.Split(',');
                if (v.Length == 4)
                {
                    app.WindowState = Microsoft.Office.Interop.Excel.XlWindowState.xlNormal;
                    app.Left = double.Parse(v[0], CultureInfo.InvariantCulture);
                    app.Top = double.Parse(v[1], CultureInfo.InvariantCulture);
                    app.Width = double.Parse(v[2], CultureInfo.InvariantCulture);
                    app.Height = double.Parse(v[3], CultureInfo.InvariantCulture);
                }
            }
            return app.Hwnd;
        }

        public static void SetFocus(int hwnd)
        {
            WinAPI.SetForegroundWindow(hwnd);
            WinAPI.SetFocus((IntPtr)hwnd);
        }

        /// <summary>
        /// Makes the window a child of the given window (Excel's or the host's).
        /// </summary>
        public static void SetOwnerWindow(Window window, int hwnd)
        {
            new WindowInteropHelper(window).Owner = (IntPtr)hwnd;
        }
    }
}
