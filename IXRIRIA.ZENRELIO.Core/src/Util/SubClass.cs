/*
 * Replaces the window procedure of a native window on construction and puts the previous one back
 * on Dispose. The replacement answers a fixed set of message numbers with 1 itself and passes
 * every other message to the saved previous procedure through CallWindowProc. IntPtr.Size picks
 * SetWindowLongPtr in a 64-bit process and SetWindowLong in a 32-bit one.
 */
using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    public class SubClass : IDisposable
    {
        #region DllImports

        [DllImport("user32", EntryPoint = "SetWindowLong")]
        static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr newProc);

        [DllImport("user32", EntryPoint = "SetWindowLong")]
        static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, WinProc newProc);

        [DllImport("user32", EntryPoint = "SetWindowLongPtr")]
        static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr newProc);

        [DllImport("user32", EntryPoint = "SetWindowLongPtr")]
        static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, WinProc newProc);



        [DllImport("user32.dll", EntryPoint = "DefWindowProc")]
        static extern IntPtr DefWindowProc(IntPtr hWnd, int uMsg, int wParam, int lParam);

        [DllImport("user32", EntryPoint = "CallWindowProc")]
        static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int Msg, int wParam, int lParam);
        #endregion
        /// <summary>
        /// Held in a field so the delegate handed to native code stays reachable and is not
        /// collected while the window can still call it.
        /// </summary>
        WinProc _newWndProc = null;
        IntPtr _oldWndProc = IntPtr.Zero;
        IntPtr _hwndHook = IntPtr.Zero;

        #region IDisposable Members


        /// <summary>
        /// A zero handle installs nothing, and Dispose then does nothing either.
        /// </summary>
        public SubClass(IntPtr hwnd)
        {
            if (hwnd != IntPtr.Zero)
            {
                _hwndHook = hwnd;
                _newWndProc = new WinProc(NewWindowProc);
                // The returned value is the procedure that was in place before, needed both for
                // forwarding and for Dispose.
                _oldWndProc = IntPtr.Size == 8
                    ? SetWindowLongPtr(_hwndHook, -4, _newWndProc)
                    : SetWindowLong(_hwndHook, -4, _newWndProc);
            }

        }

        public void Dispose()
        {
            if (_hwndHook != IntPtr.Zero)
            {
                if (IntPtr.Size == 8) SetWindowLongPtr(_hwndHook, -4, _oldWndProc);
                else SetWindowLong(_hwndHook, -4, _oldWndProc);
                // Clearing the handle makes a second Dispose do nothing.
                _hwndHook = IntPtr.Zero;
            }
        }

        private IntPtr NewWindowProc(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            bool intercept = false;

            switch (msg)
            {
                case 28:
                case 33:
                case 78:
                case 528:
                case 553:
                    intercept = true;
                    break;
            }

            if (intercept) return (IntPtr)1;
            else return CallWindowProc(_oldWndProc, hWnd, msg, wParam, lParam);
        }


        private delegate IntPtr WinProc(IntPtr hWnd, int Msg, int wParam, int lParam);

        #endregion
    }
}
