/*
 * Gathers processor details through WMI and reports them as a check result. The constructor copies
 * identifying metadata from a template plug-in item and takes its event arguments from the
 * controller's CheckArg. Check then calls GetCPUFrequency, appends the formatted text to the event
 * message, marks the check as passed and raises the completion event. GetCPUFrequency resets the
 * four count properties before querying, so they reflect only the latest run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using PeldeVia.Check.Model;
using IXRIRIA.Trace;

namespace PeldeVia.Check.CheckTask
{
    public class CPUInfoCheck : CheckPlugInBase
    {
        public CheckEventArgs CheckEventArgs { get; set; }
        public CheckController CheckController { get; set; }
        public enModuleType Module { get; set; }
        public uint ClockSpeed { get; set; }
        public int CoreCount { get; set; }
        public int NumOfPhysicalProcessors { get; set; }
        public int NumOfLogicalProcessors { get; set; }

        public CPUInfoCheck(CheckPlugInBase item, CheckController control)
        {
            this.Category = item.Category;
            this.IsRecoverable = item.IsRecoverable;
            this.Code = item.Code;
            this.Name = item.Name;
            this.Description = item.Description;
            this.CheckStep = item.CheckStep;
            this.Module = item.Module;

            CheckController = control;
            CheckEventArgs = CheckController.CheckArg;

            Initialize();
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Builds a four-line text from Win32_Processor and Win32_ComputerSystem queries. Any
        /// exception in the outer block is swallowed and the values already set are kept, so a
        /// machine where WMI fails entirely reports zeros.
        /// </summary>
        private string GetCPUFrequency()
        {
            string GetCPUFrequency = string.Empty;

            ClockSpeed = (uint)0;
            CoreCount = 0;
            NumOfPhysicalProcessors = 0;
            NumOfLogicalProcessors = 0;

            try
            {
                ManagementObjectSearcher searchCpu = new ManagementObjectSearcher("Select * from Win32_Processor");

                foreach (ManagementObject result in searchCpu.Get())
                {
                    // Clock speed is overwritten for each processor, so on a multi-socket machine
                    // the last one returned wins. Cores are summed instead: two sockets of 4 cores
                    // give a CoreCount of 8.
                    ClockSpeed = (uint)(result["MaxClockSpeed"]);
                    CoreCount += int.Parse(result["NumberOfCores"].ToString());
                }

                ManagementObjectSearcher searchPhysical = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
                foreach (ManagementObject result in searchPhysical.Get())
                {
                    NumOfPhysicalProcessors = int.Parse(result["NumberOfProcessors"].ToString());
                }

                // This separate try block means a failure reading the logical count falls back to
                // Environment.ProcessorCount instead of discarding the values already gathered.
                try
                {
                    ManagementObjectSearcher searchLogical = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
                    foreach (ManagementObject result in searchLogical.Get())
                    {
                        NumOfLogicalProcessors = int.Parse(result["NumberOfLogicalProcessors"].ToString());
                    }
                }
                catch
                {
                    NumOfLogicalProcessors = Environment.ProcessorCount;
                }
            }
            catch
            {
            }

            GetCPUFrequency = string.Format("MaxClockSpeed : {0}\nNumberOfCores : {1}\nNumberOfProcessors : {2}\nNumberOfLogicalProcessors : {3}",
                ClockSpeed,
                CoreCount,
                NumOfPhysicalProcessors,
                NumOfLogicalProcessors);

            return GetCPUFrequency;
        }

        public override void Check()
        {
            CheckEventArgs.Message += string.Format ("{0}", GetCPUFrequency());
            
            // Set to true unconditionally, so even all-zero values count as a passing check.
            CheckResult = true;

            this.RaiseCheckComplete(this, this.CheckEventArgs);
            
		}

        public override void Recover()
        {
        }
        
    }
}
