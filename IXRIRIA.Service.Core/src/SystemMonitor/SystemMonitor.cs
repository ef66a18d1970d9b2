/*
 * Reads memory and CPU figures through WMI queries. Memory is queried afresh on each MemoryUsage
 * read, the CPU clock speed is read once when the class initialises, and CpuUsage refreshes the
 * usage on a shared CPUInfo.
 */
using System;
using System.Linq;
using System.Management;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.Service.Core.SystemMonitor
{
    public class UsageInfo
    {
        public ulong TotalSize { get; set; }

        public ulong FreeSize { get; set; }

        public ulong UsedSize
        {
            get { return this.TotalSize - this.FreeSize; }
        }

        /// <summary>
        /// Percentage of the total in use: a total of 16 GiB with 4 GiB free gives 12 / 16 * 100 =
        /// 75, and a TotalSize of zero gives NaN or infinity.
        /// </summary>
        public double Usage
        {
            get { return this.UsedSize / (double)this.TotalSize * 100; }
        }
    }

    public class CPUInfo
    {
        public double ClockSpeed { get; set; }

        public double Usage { get; set; }
    }

    public static class SystemMonitor
    {
        /// <summary>
        /// The initializer has no exception handling, so a failing clock-speed query surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static CPUInfo _cpuInfo = new CPUInfo { ClockSpeed = GetCpuClockSpeed() };
        public static UsageInfo MemoryUsage
        {
            get { return GetMemoryUsage(); }
        }

        public static CPUInfo CpuUsage
        {
            get
            {
                // Every read returns the same CPUInfo instance, so a reference held by a caller
                // changes when CpuUsage is read again.
                _cpuInfo.Usage = GetTotalCpuUsage();
                return _cpuInfo;
            }
        }

        static UsageInfo GetMemoryUsage()
        {
            UsageInfo usageInfo = null;
            try
            {   
                var mo = new ManagementObjectSearcher("select * from Win32_OperatingSystem");
                // WMI reports both sizes in kilobytes, so multiplying by 1024 gives bytes:
                // 8,000,000 becomes 8,192,000,000. On failure the result is null.
                usageInfo = mo.Get().Cast<ManagementObject>()
                    .Select(x => new UsageInfo
                    {
                        TotalSize = ulong.Parse(x["TotalVisibleMemorySize"].ToString())*1024,
                        FreeSize = ulong.Parse(x["FreePhysicalMemory"].ToString())*1024,
                    }).FirstOrDefault();
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(ConstantServiceCore.ModuleName, ex);
            }
            return usageInfo;
        }

        static double GetTotalCpuUsage()
        {
            try
            {
                var mo = new ManagementObjectSearcher(
                           "select * from Win32_PerfFormattedData_PerfOS_Processor where Name != '_Total'");
                // Averages the per-processor readings, leaving out the _Total row, so readings of
                // 20 and 60 give 40; an empty result makes Average throw, which is caught and
                // returns 0.
                var usages = mo.Get().Cast<ManagementObject>().Select(x => (long)((ulong)x["PercentProcessorTime"]));
                return  usages.Average();}
            catch(Exception ex)
            {
                return 0;
            }
        }

        static double GetCpuClockSpeed()
        {
            double clockSpeed = 0;
            var mo = new ManagementObjectSearcher("select MaxClockSpeed from Win32_Processor");
            // With several processor rows, the last one's value is kept; a MaxClockSpeed of 3600
            // gives 3600 / 1024 = 3.515625.
            foreach (ManagementObject mj in mo.Get())
            {
                clockSpeed = (uint)mj["MaxClockSpeed"] / 1024d;
            }
            return clockSpeed;
        }
    }
}
