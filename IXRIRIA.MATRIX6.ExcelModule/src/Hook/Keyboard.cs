using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    /// <summary>The state of a key while a keyboard hook message is handled.</summary>
    public static class Keyboard
    {
        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        /// <summary>True while the key is held down (the high bit of its state).</summary>
        public static bool IsKeyDown(Keys key)
        {
            return (GetKeyState((int)key) & 0x8000) != 0;
        }
    }
}
