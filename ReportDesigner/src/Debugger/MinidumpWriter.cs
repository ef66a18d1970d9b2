using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Debugger.Minidump
{
    /// <summary>
    /// Writes a crash dump of a process (dbghelp's MiniDumpWriteDump) into a file.
    /// </summary>
    public static class MinidumpWriter
    {
        const int MiniDumpWithFullMemory = 2;

        [DllImport("dbghelp.dll", SetLastError = true)]
        static extern bool MiniDumpWriteDump(IntPtr hProcess, int processId, IntPtr hFile, int dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        public static bool MakeDump(string fileName, int pid)
        {
            using (Process process = Process.GetProcessById(pid))
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                return MiniDumpWriteDump(process.Handle, pid, stream.SafeFileHandle.DangerousGetHandle(), MiniDumpWithFullMemory, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
