using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace IXRIRIA.Trace
{
    /// <summary>
    /// Reads the OutputDebugString messages of every process on this desktop, as a debug viewer does:
    /// it owns the DBWIN_BUFFER shared memory and the DBWIN_BUFFER_READY / DBWIN_DATA_READY events,
    /// and raises OnOutputDebugString with the sender's process id and text. Only Windows has that
    /// channel; elsewhere Start leaves the monitor idle (traces arrive through the pipe instead).
    /// </summary>
    public static class DebugMonitor
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetEvent(IntPtr hEvent);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        private const uint PAGE_READWRITE = 0x04;
        private const uint FILE_MAP_READ = 0x04;
        private const uint WAIT_OBJECT_0 = 0;
        private const int ERROR_ALREADY_EXISTS = 183;
        private const int BUFFER_SIZE = 4096;

        private static IntPtr bufferReady, dataReady, mapping, view;
        private static Thread captureThread;
        private static volatile bool running;

        public static event OnOutputDebugStringHandler OnOutputDebugString;

        /// <summary>
        /// Throws ApplicationException when the debug channel cannot be taken, e.g. because another
        /// debug viewer already holds it.
        /// </summary>
        public static void Start()
        {
            if (running || Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            bufferReady = CreateEvent(IntPtr.Zero, false, false, "DBWIN_BUFFER_READY");
            if (bufferReady == IntPtr.Zero || Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS)
                Fail("DBWIN_BUFFER_READY");
            dataReady = CreateEvent(IntPtr.Zero, false, false, "DBWIN_DATA_READY");
            if (dataReady == IntPtr.Zero || Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS)
                Fail("DBWIN_DATA_READY");
            mapping = CreateFileMapping(new IntPtr(-1), IntPtr.Zero, PAGE_READWRITE, 0, BUFFER_SIZE, "DBWIN_BUFFER");
            if (mapping == IntPtr.Zero || Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS)
                Fail("DBWIN_BUFFER");
            view = MapViewOfFile(mapping, FILE_MAP_READ, 0, 0, BUFFER_SIZE);
            if (view == IntPtr.Zero)
                Fail("DBWIN_BUFFER view");

            running = true;
            captureThread = new Thread(Capture);
            captureThread.IsBackground = true;
            captureThread.Start();
        }

        public static void Stop()
        {
            running = false;
            if (captureThread != null)
            {
                captureThread.Join(1000);
                captureThread = null;
            }
            Release();
        }

        /// <summary>The buffer holds the sender's process id, then its text as a zero-ended ANSI string.</summary>
        private static void Capture()
        {
            while (running)
            {
                SetEvent(bufferReady);
                if (WaitForSingleObject(dataReady, 200) != WAIT_OBJECT_0)
                    continue;
                int pid = Marshal.ReadInt32(view);
                string text = Marshal.PtrToStringAnsi(new IntPtr(view.ToInt64() + 4));
                OnOutputDebugStringHandler handler = OnOutputDebugString;
                if (handler != null)
                    handler(pid, text);
            }
        }

        private static void Fail(string what)
        {
            int error = Marshal.GetLastWin32Error();
            Release();
            throw new ApplicationException(string.Format("Failed to create {0} (error {1}); another debugger may be running.", what, error));
        }

        private static void Release()
        {
            if (view != IntPtr.Zero) UnmapViewOfFile(view);
            foreach (IntPtr handle in new IntPtr[] { mapping, dataReady, bufferReady })
                if (handle != IntPtr.Zero) CloseHandle(handle);
            view = mapping = dataReady = bufferReady = IntPtr.Zero;
        }
    }
}
