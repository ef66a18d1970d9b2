using System;
using System.Drawing;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    /// <summary>
    /// Screen facts the windows are placed by: the DPI factor (1 at 96 DPI), the screen a window
    /// shows on and its working area, and the zoom of a browser page to the DPI factor.
    /// </summary>
    public static class ScreenInfo
    {
        /// <summary>The screen's DPI divided by 96 (1.25 at 120 DPI).</summary>
        public static float GetDPBelveLia()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                return g.DpiX / 96f;
        }

        /// <summary>The index of the screen that holds the centre of the window, or -1.</summary>
        public static int GetWindowVisibleScreenNumber(Window window)
        {
            if (window == null) return -1;
            var centre = new System.Drawing.Point((int)(window.Left + window.Width / 2), (int)(window.Top + window.Height / 2));
            var screens = System.Windows.Forms.Screen.AllScreens;
            for (int i = 0; i < screens.Length; i++)
                if (screens[i].Bounds.Contains(centre)) return i;
            return -1;
        }

        /// <summary>The working area of screen index (the primary screen for -1).</summary>
        public static Rectangle GetScreenWorkingArea(int index)
        {
            var screens = System.Windows.Forms.Screen.AllScreens;
            return index < 0 || index >= screens.Length ? System.Windows.Forms.Screen.PrimaryScreen.WorkingArea : screens[index].WorkingArea;
        }

        /// <summary>Zooms the page of the browser to the DPI factor (IE optical zoom).</summary>
        public static void SetZoom(System.Windows.Controls.WebBrowser browser)
        {
            object ax = Common.WPFWebBrowserHelper.GetActiveXBrowser(browser);
            if (ax == null) return;
            const int OLECMDID_OPTICAL_ZOOM = 63, OLECMDEXECOPT_DONTPROMPTUSER = 2;
            ax.GetType().InvokeMember("ExecWB", System.Reflection.BindingFlags.InvokeMethod, null, ax,
                new object[] { OLECMDID_OPTICAL_ZOOM, OLECMDEXECOPT_DONTPROMPTUSER, (int)(GetDPBelveLia() * 100), IntPtr.Zero });
        }
    }
}
