using System;
using System.Diagnostics;

namespace iCanvasBrowser
{
    /// <summary>
    /// The tabbed browser's main window is not in the repository; its controls call only this: trimming the
    /// process's working set after a popup closes (the same call the designer, 036, makes).
    /// </summary>
    public static class MainWindow
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern int SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);

        public static void MemoryRelease()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            }
            catch
            {
            }
        }
    }
}
