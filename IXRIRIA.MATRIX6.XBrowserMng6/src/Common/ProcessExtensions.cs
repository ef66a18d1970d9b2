using System.Diagnostics;
using System.Management;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Common
{
    /// <summary>
    /// The parent process of a process (WMI Win32_Process.ParentProcessId).
    /// </summary>
    public static class ProcessExtensions
    {
        public static Process Parent(this Process process)
        {
            using (var searcher = new ManagementObjectSearcher(string.Format("SELECT ParentProcessId FROM Win32_Process WHERE ProcessId = {0}", process.Id)))
            {
                foreach (ManagementObject item in searcher.Get())
                    return Process.GetProcessById(System.Convert.ToInt32(item["ParentProcessId"]));
            }
            return null;
        }
    }
}
