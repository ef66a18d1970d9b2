using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Diagnostics;

namespace IXRIRIA.MATRIX6.ExcelModule.Common
{
    /// <summary>
    /// Watches the process that owns the host window (MatrixProperty.HwndHost) and raises
    /// OnHostExited when it ends, so the add-in can shut down with its host.
    /// </summary>
    public class ProcessChecker
    {
        private readonly Process _host;

        public event EventHandler OnHostExited;

        public ProcessChecker(MatrixProperty property)
        {
            uint pid;
            WinAPI.GetWindowThreadProcessId((IntPtr)property.HwndHost, out pid);
            if (pid == 0) return;
            _host = Process.GetProcessById((int)pid);
            _host.EnableRaisingEvents = true;
            _host.Exited += (s, e) => OnHostExited?.Invoke(this, EventArgs.Empty);
        }
    }
}
