using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    /// <summary>
    /// Reads the screen's logical DPI through GDI and turns it into a scale factor relative to the
    /// 96 DPI that WPF treats as 1.0.
    /// </summary>
    public class ScreenInformation_Win7
    {
        /// <summary>
        /// GetDeviceCaps indexes for horizontal and vertical logical pixels per inch.
        /// </summary>
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;

        [DllImport("user32.dll")]
        static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        [DllImport("user32")]
        public static extern int GetDesktopWindow();

        private double _pppx;
        private double _pppy;

        private double _fbLeft;
        private double _fbTop;

        public ScreenInformation_Win7()
        {

        }

        /// <summary>
        /// Returns DPI / 96, for example 120 DPI gives 1.25 and 144 DPI gives 1.5. A fresh screen
        /// DC is taken on every call, so a DPI change is picked up without caching.
        /// </summary>
        public double PixelsPerPointX()
        {
            //화면 디바이스에 대한 핸들을 얻어옴
            IntPtr dcScreen = GetDC(new IntPtr(0));
            //DPI 값을 얻어옴
            int logPixelsx = GetDeviceCaps(dcScreen, LOGPIXELSX);
            //pixel을 pt 단위로 변환
            //기본 값인 96 dpi로 나누어 증폭 배율을 얻어옴
            double pppx = logPixelsx / 96d;

            // Every GetDC must be paired with ReleaseDC, or the shared screen DC leaks.
            ReleaseDC(new IntPtr(0), dcScreen);

            //WPF기본은 96dpi이며 다른 값일경우 배율이 적용되어 있음.
            this._pppx = pppx;
            return this._pppx;
        }

        /// <summary>
        /// Same as PixelsPerPointX but on the vertical axis. The two are usually equal but are read
        /// separately.
        /// </summary>
        public double PixelsPerPointY()
        {
            //화면 디바이스에 대한 핸들을 얻어옴
            IntPtr dcScreen = GetDC(new IntPtr(0));
            //DPI 값을 얻어옴
            int logPixelsy = GetDeviceCaps(dcScreen, LOGPIXELSY);
            //pixel을 pt 단위로 변환
            //기본 값인 96 dpi로 나누어 증폭 배율을 얻어옴
            double pppy = logPixelsy / 96d;

            ReleaseDC(new IntPtr(0), dcScreen);

            this._pppy = pppy;
            return this._pppy;
        }

        /// <summary>
        /// True only when the DC of the given window reports exactly 96 DPI, meaning no scaling is
        /// applied.
        /// </summary>
        public bool IsAllowDPI(int HWND)
        {
            Screen scr = Screen.PrimaryScreen;
            int DpiSize = scr.BitsPerPixel;

            IntPtr dcScreen = GetDC(new IntPtr(HWND));
            int logPixelsx = GetDeviceCaps(dcScreen, LOGPIXELSX);

            double pppx = logPixelsx / 96d;

            ReleaseDC(new IntPtr(0), dcScreen);

            if (pppx == 1)
                return true;
            else
                return false;
        }
    }
}
