/*
 * Moves Win32 and GDI icon data into WPF. ToImageSource turns a System.Drawing icon into a frozen
 * WPF image. ChangeIcon loads the first icon from a file and sets it as a window's large and small
 * title-bar icons through WM_SETICON.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    public static class IconHelper
    {
        /// <summary>
        /// These are the Win32 message and wParam values that choose which window icon WM_SETICON
        /// replaces.
        /// </summary>
        private const uint WM_SETICON = 0x0080;
        private const int ICON_SMALL = 0;
        private const int ICON_BIG = 1;

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern uint ExtractIconEx(string szFileName, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

        #region ToImageSource
        public static System.Windows.Media.ImageSource ToImageSource(this System.Drawing.Icon icon)
        {
            System.Drawing.Bitmap bitmap = icon.ToBitmap();

            // GetHbitmap allocates a GDI bitmap that the garbage collector does not free, so
            // DeleteObject is called once WPF has made its copy.
            IntPtr hBitmap = bitmap.GetHbitmap();

            System.Windows.Media.ImageSource wpfBitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                 hBitmap,
                 IntPtr.Zero,
                 System.Windows.Int32Rect.Empty,
                 System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            if (!DeleteObject(hBitmap))
            {
                // SetLastError lets the parameterless Win32Exception report the error code from
                // DeleteObject.
                throw new System.ComponentModel.Win32Exception();
            }

            // A frozen copy is returned so the image can be shared across threads.
            if (wpfBitmap.GetAsFrozen() is System.Windows.Media.ImageSource)
                return wpfBitmap.GetAsFrozen() as System.Windows.Media.ImageSource;
            else
                return null;
        }
        #endregion

        #region Window Icon 변경
        /// <summary>
        /// 윈도우 타이틀의 작은 아이콘과 큰 아이콘을 변경
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="iconFile"></param>
        public static void ChangeIcon(int hwnd, string iconFile)
        {
            try
            {
                IntPtr[] large = new IntPtr[1] { IntPtr.Zero };
                IntPtr[] small = new IntPtr[1] { IntPtr.Zero };

                int iRet = 0;
                // Extracts icon index 0 of the file, one icon each into the large and small
                // arrays.
                iRet = (int)ExtractIconEx(iconFile, 0, large, small, 1);
                WinAPI.SendMessage((IntPtr)hwnd, WM_SETICON, (IntPtr)ICON_BIG, large[0]);

                // The arrays swap places here, so large[0] receives the small icon, which is then
                // sent as ICON_SMALL.
                iRet = (int)ExtractIconEx(iconFile, 0, small, large, 1);
                WinAPI.SendMessage((IntPtr)hwnd, WM_SETICON, (IntPtr)ICON_SMALL, large[0]);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion
    }
}
