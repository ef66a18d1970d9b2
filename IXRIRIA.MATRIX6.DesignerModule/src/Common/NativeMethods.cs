using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// WINAPI entry point
    /// </summary>
    internal static class NativeMethods
    {
        #region - beep -

        /// <summary>
        /// Beeps.
        /// </summary>
        internal static void Beep()
        {
            // UInt32.MaxValue (0xFFFFFFFF) asks MessageBeep for the simple default beep.
            MessageBeep(UInt32.MaxValue);
        }

        /// <summary>
        /// API to beep.
        /// Sample code
        /// <code>
        /// Main()
        /// {
        ///     MessageBeep(4294967295);
        /// }
        /// </code>
        /// </summary>
        /// <param name="type">Sound type</param>
        /// <returns>Beep success or not</returns>
        [DllImport("user32.dll")]
        public static extern Boolean MessageBeep(UInt32 type);

        #endregion

        #region - clipboard -

        /// <summary>
        /// Adds the window to the clipboard viewer chain, which it must later leave with
        /// ChangeClipboardChain.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetClipboardViewer(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        /// <summary>
        /// The string overload marshals lParam as a text pointer, so it only suits messages that
        /// take a string.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hwndTarget, uint msg, IntPtr wParam, string lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GlobalAlloc(uint flags, uint bytes);

        /// <summary>
        /// RtlMoveMemory is a plain byte copy. The caller has to ensure both blocks are at least
        /// size bytes long.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern void CopyMemory(IntPtr destination, IntPtr source,
            [MarshalAs(UnmanagedType.U4)] int size);

        [DllImport("kernel32.dll")]
        public static extern bool GlobalUnlock(IntPtr hwndTarget);

        /// <summary>
        /// The declared signature has an extra uint before the name; it is not passed on.
        /// </summary>
        public static uint RegisterClipboardFormat(uint msg, string szName)
        {
            return RegisterClipboardFormatNative(szName);
        }

        [DllImport("user32.dll", EntryPoint = "RegisterClipboardFormat")]
        private static extern uint RegisterClipboardFormatNative(string szName);


        #endregion
    }
}
