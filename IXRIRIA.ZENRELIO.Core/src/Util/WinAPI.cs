using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Win32 declarations used across the suite (user32 window handling, gdi32 capture, shell32,
    /// winhttp for the proxy of DataSourceBase) and the few helpers built on them.
    /// </summary>
    public static class WinAPI
    {
        #region constants and enums
        public const int GWL_HWNDPARENT = -8;
        public const int GWL_STYLE = -16;
        public const int GWL_EXSTYLE = -20;
        public const int WM_ACTIVATE = 0x0006;
        public const int WM_COPYDATA = 0x004A;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_MOUSEWHEEL = 0x020A;
        public const int HCBT_ACTIVATE = 5;
        public const int HCBT_SYSCOMMAND = 8;
        public const int WS_EX_TOOLWINDOW = 0x00000080;
        public const int WS_EX_NOACTIVATE = 0x08000000;
        public const uint LSFW_LOCK = 1;
        public const uint LSFW_UNLOCK = 2;
        public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        public enum GWL { GWL_HWNDPARENT = -8, GWL_STYLE = -16, GWL_EXSTYLE = -20 }
        public enum WindowLong { GWLP_HWNDPARENT = -8 }
        public enum WindowLongFlags { GWL_EXSTYLE = -20 }
        public enum enWindowLongInfo { GWL_HWNDPARENT = -8 }
        public enum WS : uint { WS_THICKFRAME = 0x00040000 }
        public enum ExtendedWindowStyles : uint { WS_EX_STATICEDGE = 0x00020000 }
        public enum WindowMessage { WM_COPYDATA = 0x004A }
        public enum HWND { Top = 0, Bottom = 1, TopMost = -1, NoTopMost = -2 }
        public enum GetAncestorFlags { GetParent = 1, GetRoot = 2, GA_ROOT = 2, GetRootOwner = 3 }
        public enum ShowCommands
        {
            SW_SHOW = 5,
            SW_SHOWMAXIMIZED = 3,
        }
        public enum WindowShowStyle { Hide = 0, ShowNormalNoActivate = 4, Show = 5, ShowNoActivate = 8 }
        public enum MessageBoxResult { None = 0, OK = 1, IDOK = 1, Cancel = 2, Yes = 6, No = 7 }

        [Flags]
        public enum SetWindowPosFlags : uint
        {
            SWP_NOSIZE = 0x0001, NoSize = SWP_NOSIZE, IgnoreResize = SWP_NOSIZE,
            SWP_NOMOVE = 0x0002, NoMove = SWP_NOMOVE, IgnoreMove = SWP_NOMOVE,
            SWP_NOZORDER = 0x0004,
            SWP_NOACTIVATE = 0x0010, NoActivate = SWP_NOACTIVATE,
            SWP_SHOWWINDOW = 0x0040,
        }
        #endregion

        #region structs
        [StructLayout(LayoutKind.Sequential)]
        public struct Win32Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
            public int Width { get { return Right - Left; } }
            public int Height { get { return Bottom - Top; } }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Win32Point
        {
            public int X;
            public int Y;
            public Win32Point(int x, int y) { X = x; Y = y; }
        }

        /// <summary>
        /// WM_COPYDATA payload; lpData is UTF-16 text and cbData its size in bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CWPSTRUCT
        {
            public IntPtr lparam;
            public IntPtr wparam;
            public int message;
            public IntPtr hwnd;
        }
        #endregion

        #region user32
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);
        [DllImport("user32.dll")]
        public static extern IntPtr GetAncestor(IntPtr hwnd, GetAncestorFlags flags);
        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);
        public static IntPtr GetParent(int hWnd) { return GetParent(new IntPtr(hWnd)); }
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetWindowTextLength(IntPtr hWnd);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SetWindowText(IntPtr hWnd, string lpString);
        [DllImport("user32.dll")]
        public static extern bool GetClientRect(IntPtr hWnd, out Win32Rect lpRect);
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref Win32Rect lpRect);
        [DllImport("user32.dll")]
        public static extern int GetWindowRgn(IntPtr hWnd, IntPtr hRgn);
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        public static bool SetForegroundWindow(int hWnd) { return SetForegroundWindow(new IntPtr(hWnd)); }
        [DllImport("user32.dll")]
        public static extern bool LockSetForegroundWindow(uint uLockCode);
        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern uint GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        public static extern uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);
        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        [DllImport("user32.dll")]
        public static extern bool IsWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);
        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, WindowShowStyle nCmdShow);
        [DllImport("user32.dll")]
        public static extern bool ScreenToClient(IntPtr hWnd, ref Win32Point lpPoint);
        [DllImport("user32.dll")]
        public static extern bool SetCursorPos(int X, int Y);
        [DllImport("user32.dll")]
        public static extern bool PrintWindow(IntPtr hwnd, IntPtr hdcBlt, uint nFlags);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern MessageBoxResult MessageBox(IntPtr hWnd, string text, string caption, int options);
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);
        [DllImport("user32.dll")]
        private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);
        [DllImport("user32.dll")]
        private static extern bool BringWindowToTop(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();
        #endregion

        #region gdi32 and shell32
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);
        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);
        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);
        #endregion

        #region helpers
        /// <summary>
        /// Brings the window to the front even when another process owns the foreground, by
        /// joining the input of the foreground thread for the call; restore un-minimizes it first.
        /// </summary>
        public static void ForceWindowIntoForeground(int hwnd, bool restore)
        {
            IntPtr window = new IntPtr(hwnd);
            if (restore) ShowWindow(window, WindowShowStyle.Show);
            uint processId;
            uint foregroundThread = GetWindowThreadProcessId(GetForegroundWindow(), out processId);
            uint thisThread = GetCurrentThreadId();
            bool attached = foregroundThread != thisThread && AttachThreadInput(foregroundThread, thisThread, true);
            BringWindowToTop(window);
            SetForegroundWindow(window);
            if (attached) AttachThreadInput(foregroundThread, thisThread, false);
        }

        /// <summary>
        /// Copies a region of a window (screen coordinates for the desktop window) into a bitmap.
        /// </summary>
        public static BitmapSource CaptureRegion(IntPtr hWnd, int x, int y, int width, int height, bool freeze)
        {
            IntPtr sourceDC = GetDC(hWnd);
            IntPtr targetDC = CreateCompatibleDC(sourceDC);
            IntPtr bitmap = CreateCompatibleBitmap(sourceDC, width, height);
            try
            {
                IntPtr old = SelectObject(targetDC, bitmap);
                BitBlt(targetDC, 0, 0, width, height, sourceDC, x, y, 0x00CC0020 /* SRCCOPY */);
                SelectObject(targetDC, old);
                BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(bitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                if (freeze) source.Freeze();
                return source;
            }
            finally
            {
                DeleteObject(bitmap);
                DeleteDC(targetDC);
                ReleaseDC(hWnd, sourceDC);
            }
        }

        /// <summary>
        /// Screen pixels per typographic point (1/72 inch) vertically.
        /// </summary>
        public static double PixelsPerPointY()
        {
            IntPtr dc = GetDC(IntPtr.Zero);
            try
            {
                return GetDeviceCaps(dc, 90 /* LOGPIXELSY */) / 72.0;
            }
            finally
            {
                ReleaseDC(IntPtr.Zero, dc);
            }
        }
        #endregion

        #region winhttp
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINHTTP_CURRENT_USER_IE_PROXY_CONFIG
        {
            [MarshalAs(UnmanagedType.Bool)]
            public bool AutoDetect;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string AutoConfigUrl;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Proxy;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string ProxyBypass;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINHTTP_AUTOPROXY_OPTIONS
        {
            public int dwFlags;
            public int dwAutoDetectFlags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpszAutoConfigUrl;
            public IntPtr lpvReserved;
            public int dwReserved;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAutoLogonIfChallenged;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINHTTP_PROXY_INFO
        {
            public int dwAccessType;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpszProxy;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpszProxyBypass;
        }

        [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool WinHttpGetIEProxyConfigForCurrentUser(ref WINHTTP_CURRENT_USER_IE_PROXY_CONFIG pProxyConfig);

        [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr WinHttpOpen(string pwszUserAgent, int dwAccessType, IntPtr pwszProxyName, IntPtr pwszProxyBypass, int dwFlags);

        [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool WinHttpGetProxyForUrl(IntPtr hSession, string lpcwszUrl, ref WINHTTP_AUTOPROXY_OPTIONS pAutoProxyOptions, ref WINHTTP_PROXY_INFO pProxyInfo);

        [DllImport("winhttp.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool WinHttpCloseHandle(IntPtr hInternet);
        #endregion
    }
}
