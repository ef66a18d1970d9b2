using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Sends key strokes to the foreground window (Alt+F11 opens Excel's VBA editor).
    /// </summary>
    public static class KeyMouseCon
    {
        private const uint KEYEVENTF_KEYUP = 0x0002;

        public enum Key : byte
        {
            F11 = 0x7A,
            LeftAlt = 0xA4,
        }

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, int dwExtraInfo);

        public static void keyPress(Key key)
        {
            keybd_event((byte)key, 0, 0, 0);
        }

        public static void keyRelease(Key key)
        {
            keybd_event((byte)key, 0, KEYEVENTF_KEYUP, 0);
        }
    }
}
