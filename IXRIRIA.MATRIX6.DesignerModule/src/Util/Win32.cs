/*
 * Imports SetProcessWorkingSetSize from kernel32; SetLastError lets a caller read the failure code
 * with Marshal.GetLastWin32Error after a zero return.
 */
using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    public static class Win32
    {
        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern int SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);       
        
    }
}
