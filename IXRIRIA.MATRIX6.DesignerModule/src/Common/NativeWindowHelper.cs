using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// Top-level windows of the desktop: all of them, the visible ones of a window class, and the
    /// class name of a window.
    /// </summary>
    public static class NativeWindowHelper
    {
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        /// <summary>Every top-level window handle (boxed IntPtr), hidden ones included.</summary>
        public static ArrayList GetAllWindows()
        {
            var windows = new ArrayList();
            EnumWindows((hWnd, lParam) => { windows.Add(hWnd); return true; }, IntPtr.Zero);
            return windows;
        }

        /// <summary>The handles of the visible top-level windows of the class (the ones a user works in).</summary>
        public static List<int> FindWindowsByClassName(string className)
        {
            var result = new List<int>();
            foreach (IntPtr hWnd in GetAllWindows())
                if (IsWindowVisible(hWnd) && GetClassName(hWnd) == className) result.Add(hWnd.ToInt32());
            return result;
        }

        public static string GetClassName(IntPtr hWnd)
        {
            var sb = new StringBuilder(256);
            GetClassName(hWnd, sb, sb.Capacity);
            return sb.ToString();
        }
    }
}
