using IXRIRIA.ZENRELIO.Core.Util;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// A window's screen rectangle (XAPI.GetPosition).
    /// </summary>
    [ComVisible(true)]
    public class RectItem
    {
        public RectItem(WinAPI.Win32Rect rect)
        {
            Left = rect.Left;
            Top = rect.Top;
            Width = rect.Right - rect.Left;
            Height = rect.Bottom - rect.Top;
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
    }
}
