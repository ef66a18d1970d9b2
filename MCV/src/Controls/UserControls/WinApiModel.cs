/*
 * Declares user32 entry points for finding the window under a screen point, reading a window's
 * text, class name and style value, and activating or bringing a window to the foreground. It also
 * holds the popup window-style bit as a value to compare against a window's style. The class
 * contains no logic of its own.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Text;//StringBuilder

namespace MCV.Controls.UserControls
{
    //WINDOWS APIを呼び出す
    public class WinApiModel
    {
        /// <summary>
        /// Sequential layout matches the Win32 POINT of two 32-bit integers, passed by value to
        /// WindowFromPoint.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }
        [DllImport("user32")]
        public static extern IntPtr WindowFromPoint(POINT pt);
        [DllImport("user32")]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32")]
        public static extern int GetClassName(IntPtr hwnd, StringBuilder lpClassName, int nMaxCount);
        [DllImport("user32")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        /// <summary>
        /// This import takes the handle as an int, unlike the IntPtr version declared in PickList.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SetActiveWindow(int hwnd);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The Win32 WS_POPUP style bit; it is a public static field, not a constant, so any code
        /// can reassign it.
        /// </summary>
        public static uint WS_POPUP = 0x80000000;
     
    }
}
