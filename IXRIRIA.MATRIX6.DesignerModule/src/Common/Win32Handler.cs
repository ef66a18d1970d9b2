using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// P/Invoke declarations for window, file dialog and clipboard functions.
    /// </summary>
    public class Win32Handler
    {
        #region - WINAPI entry point -

        /// <summary>
        /// Free the window of handle.
        /// </summary>
        /// <param name="hwnd">Window handle.</param>
        /// <returns>Success or not</returns>
        [System.Security.SuppressUnmanagedCodeSecurity]
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool DestroyWindow(System.IntPtr hwnd);       

        /// <summary>
        /// Changes an attribute of the specified window.The function also sets a 32 - bit value at the specified offset into the extra window memory. 
        /// </summary>
        /// <param name="hWnd">Window handle</param>
        /// <param name="nIndex">There are lots of index types.</param>
        /// <param name="dwNewLong">New long value.</param>
        /// <returns>Success or not</returns>
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(
            int hWnd,
            int nIndex,
            int dwNewLong);

        /// <summary>
        /// OpenFileName is passed as a class with In and Out, so the dialog writes its result back
        /// into the same object.
        /// </summary>
        [DllImport("Comdlg32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetOpenFileName([In, Out] OpenFileName ofn);
        
        [DllImport("Comdlg32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetSaveFileName([In, Out] OpenFileName ofn);

        /// <summary>
        /// SetLastError lets callers read the failure code through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetClipboardData(uint uFormat, IntPtr data);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GlobalLock(IntPtr hwnd);
       
        #endregion
    }
}
