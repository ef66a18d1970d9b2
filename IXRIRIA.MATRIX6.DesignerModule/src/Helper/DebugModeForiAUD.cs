/*
 * Opens an Internet Explorer window through COM at a given URL and brings it to the front. The
 * window is sized to half the width of the screen showing the owner window. GetWindowSize computes
 * the bounds. ShowDebugWindow creates the browser, hides its bars, applies those bounds,
 * navigates, stores the browser's process id and activates its window. Failures are logged, not
 * thrown.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using SHDocVw;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Util;


namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// Bounds in the units GetWindowSize produces: width and height divided by the screen factor,
    /// left and top taken unscaled.
    /// </summary>
    public class WindowSize
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
    }

    public class DebugModeForiAUD
    {
        /// <summary>
        /// Overwritten by each ShowDebugWindow call with the process owning the browser window.
        /// </summary>
        private static System.UInt32 ProcessId = 0;//#MATRIX-5983

        public static void ShowDebugWindow(string targetUrl, Window owner)
        {
            try
            {
                object oTargetUrl = targetUrl;
                WindowSize winSize = GetWindowSize(owner);

                //#MATRIX-6010 시작
                object objEmpty = System.Type.Missing;
                Guid clsid_InternetExplorer = new Guid("0002DF01-0000-0000-C000-000000000046");
                // The browser object is created from the class id and cast to the
                // SHDocVw.InternetExplorer interface.
                SHDocVw.InternetExplorer ieApp = (SHDocVw.InternetExplorer)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(clsid_InternetExplorer));

                ieApp.ToolBar = 0;
                ieApp.StatusBar = false;
                ieApp.MenuBar = false;
                ieApp.Left = (int)winSize.Left;
                ieApp.Top = (int)winSize.Top;
                ieApp.Width = (int)winSize.Width;
                ieApp.Height = (int)winSize.Height;
                ieApp.Visible = true;
                SHDocVw.InternetExplorer wb = ieApp;
                //#MATRIX-6010 끝

                wb.Navigate2(ref oTargetUrl, ref objEmpty, ref objEmpty, ref objEmpty, ref objEmpty);    //#MATRIX-5983

                //As long as there is an HWND, we can find the executable.

                WinAPI.GetWindowThreadProcessId((System.IntPtr)ieApp.HWND, out ProcessId);    //#MATRIX-5983
                // Activated only after navigation starts and the process id has been recorded.
                WinAPI.SetForegroundWindow(wb.HWND);
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }

        /// <summary>
        /// Example: a 1920×1040 working area at 0,0 with a factor of 1.0 gives 960×1040 at 0,0, so
        /// the width is halved and the height kept. The primary screen is used when the owner's
        /// screen number is -1. Any exception leaves all four values at zero.
        /// </summary>
        private static WindowSize GetWindowSize(Window owner)
        {
            WindowSize ws = new WindowSize();

            try
            {
                float dpbelvelia = IXRIRIA.MATRIX6.DesignerModule.Util.ScreenInfo.GetDPBelveLia();

                int screenWhereVisible = IXRIRIA.MATRIX6.DesignerModule.Util.ScreenInfo.GetWindowVisibleScreenNumber(owner);

                if (screenWhereVisible != -1)
                {
                    System.Drawing.Rectangle r = IXRIRIA.MATRIX6.DesignerModule.Util.ScreenInfo.GetScreenWorkingArea(screenWhereVisible);
                    ws.Width = (float)(r.Width) / dpbelvelia / 2;
                    ws.Height = (float)(r.Height) / dpbelvelia;
                    ws.Left = r.Left;
                    ws.Top = r.Top;
                }
                else
                {
                    System.Drawing.Rectangle r = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                    ws.Width = (float)(r.Width) / dpbelvelia / 2;
                    ws.Height = (float)(r.Height) / dpbelvelia;
                    ws.Left = r.Left;
                    ws.Top = r.Top;
                }
            }
            catch
            {
            }

            return ws;
        }
    }
}
