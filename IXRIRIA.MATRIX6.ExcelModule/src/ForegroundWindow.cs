/*
 * Exposes the Win32 foreground window as an IWin32Window through one lazily created shared
 * instance whose Handle is fetched fresh on each read.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.ExcelModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// 获取前端窗口信息
    /// </summary>
    class ForegroundWindow : IWin32Window
    {
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        public static extern IntPtr GetForegroundWindow();

        public IntPtr Handle
        {
            // Not cached, so each read returns whichever window is in front at that moment.
            get { return GetForegroundWindow(); }
        }

        public static ForegroundWindow CurrentWindow
        {
            get
            {
                // Created on first access and then reused.
                if (obj == null)
                    obj = new ForegroundWindow();
                return obj;
            }
        }
        private static ForegroundWindow obj = null;
    }
}
