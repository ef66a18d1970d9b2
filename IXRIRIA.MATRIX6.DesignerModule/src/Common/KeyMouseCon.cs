using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// Presses and releases keys as if typed, for the window that has the focus.
    /// </summary>
    public static class KeyMouseCon
    {
        public enum Key : byte
        {
            Enter = 0x0D,
            VK_RETURN = Enter,
            LeftAlt = 0xA4,
            F11 = 0x7A,
        }

        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, System.UIntPtr dwExtraInfo);

        public static void keyPress(Key key)
        {
            keybd_event((byte)key, 0, 0, System.UIntPtr.Zero);
        }

        public static void keyRelease(Key key)
        {
            keybd_event((byte)key, 0, KEYEVENTF_KEYUP, System.UIntPtr.Zero);
        }
    }
}
