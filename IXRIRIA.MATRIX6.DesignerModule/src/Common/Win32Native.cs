using System;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// Windows message IDs, used to compare against MSG.message.
    /// </summary>
    public sealed class WM
    {
        public const int WM_SIZING = 0x0214;
        // user input messages
        public const int WM_KEYFIRST = 0x0100;
        /// <summary>
        /// WM_KEYFIRST to WM_KEYLAST covers all keyboard messages, including WM_KEYDOWN and
        /// WM_SYSKEYDOWN.
        /// </summary>
        public const int WM_KEYLAST = 0x0109;
        public const int WM_MOUSEMOVE = 0x0200;

        /// <summary>
        /// The WM_PAINT message is sent when the system or another application makes
        /// a request to paint a portion of an application’s window. The message 
        /// is sent when the UpdateWindow or RedrawWindow function is called, 
        /// or by the DispatchMessage function when the application obtains 
        /// a WM_PAINT message by using the GetMessage or PeekMessage function.
        /// </summary>
        public const int WM_PAINT = 0x000F;

        /// <summary>
        /// The WM_SYSKEYDOWN message is sent to the window with the keyboard focus
        /// when the user presses the F10 key (which activates the menu bar) or 
        /// holds down the ALT key and then presses another key. It also occurs 
        /// when no window currently has the keyboard focus; in this case, the 
        /// WM_SYSKEYDOWN message is sent to the active window. The window that 
        /// receives the message can distinguish between these two contexts by 
        /// checking the context code in the lParam parameter.
        /// </summary>
        public const int WM_SYSKEYDOWN = 0x0104;

        /// <summary>
        /// The WM_KEYDOWN message is posted to the window with the keyboard focus
        /// when a nonsystem key is pressed. A nonsystem key is a key that is 
        /// pressed when the ALT key is not pressed, or a keyboard key that is 
        /// pressed when a window has the keyboard focus.
        /// </summary>
        public const int WM_KEYDOWN = 0x100;
    }
    public struct POINT
    {
        public int X;
        public int Y;
    }
    /// <summary>
    /// The field order must match the native MSG struct for interop.
    /// </summary>
    internal struct MSG
    {
        public IntPtr hWnd;
        public uint message;
        public IntPtr wParam;
        public IntPtr lParam;
        public uint time;
        public POINT pt;
    }
}
