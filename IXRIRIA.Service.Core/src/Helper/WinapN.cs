using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.Service.Core.Helper
{
    /// <summary>
    /// Window functions of the services that Core's WinAPI does not hold.
    /// </summary>
    public static class WinapN
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct AccentPolicy
        {
            public int AccentState;
            public int AccentFlags;
            public int GradientColor;
            public int AnimationId;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WindowCompositionAttributeData
        {
            public int Attribute;
            public IntPtr Data;
            public int SizeOfData;
        }

        private const int ACCENT_ENABLE_BLURBEHIND = 3;
        private const int WCA_ACCENT_POLICY = 19;

        [DllImport("user32.dll")]
        private static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(WinAPI.Win32Point point);

        /// <summary>
        /// The top-level window with this caption; offset is where its client area starts inside the window.
        /// </summary>
        public static IntPtr FindWindowHandle(string caption, ref System.Drawing.Point offset)
        {
            IntPtr hwnd = WinAPI.FindWindowEx(IntPtr.Zero, IntPtr.Zero, null, caption);
            if (hwnd != IntPtr.Zero)
            {
                var rect = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect(hwnd, ref rect);
                var origin = new WinAPI.Win32Point(rect.Left, rect.Top);
                WinAPI.ScreenToClient(hwnd, ref origin);
                offset = new System.Drawing.Point(-origin.X, -origin.Y);
            }
            return hwnd;
        }

        public static IntPtr WindowFromPoint(int x, int y)
        {
            return WindowFromPoint(new WinAPI.Win32Point(x, y));
        }

        /// <summary>
        /// Blurs what lies behind the window.
        /// </summary>
        public static void EnableBlur(Window window)
        {
            var accent = new AccentPolicy { AccentState = ACCENT_ENABLE_BLURBEHIND };
            int size = Marshal.SizeOf(accent);
            IntPtr accentPtr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(accent, accentPtr, false);
                var data = new WindowCompositionAttributeData { Attribute = WCA_ACCENT_POLICY, Data = accentPtr, SizeOfData = size };
                SetWindowCompositionAttribute(new WindowInteropHelper(window).Handle, ref data);
            }
            finally
            {
                Marshal.FreeHGlobal(accentPtr);
            }
        }
    }
}
