using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Threading;

namespace IXRIRIA.MATRIX6.XLRecoveryHelper
{
    class Program
    {
        static void Main(string[] args)
        {
            // Recover Excel after it was emergency restarted
            if (args.Length == 1)
            {
                for (int appVersion = 10; appVersion <= 16; appVersion++)
                {
                    try
                    {
                        RecoverXLSettings(appVersion);
                    }
                    catch { }
                }
            }
            // Wait for our process to exit, then recover the settings
            if (args.Length == 2)
            {
                // Non-numeric arguments throw here, and nothing in Main catches them.
                int appVersion = Convert.ToInt32(args[0]);
                int ProcessID = Convert.ToInt32(args[1]);
                Process proc = null;

                // Wait until our process is terminated
                for (int i = 0; i < 100; i++)
                {
                    try
                    {
                        // Check if the process is still running
                        proc = Process.GetProcessById(ProcessID);
                    }
                    catch (ArgumentException)
                    {
                        // ... If it is not running any more -> exit
                        break;
                    }
                    // ... still running, wait further
                    Thread.Sleep(5000);
                }
                RecoverXLSettings(appVersion);
            }
        }

        /// <summary>
        /// Recover the settings of our Excel after the process was terminated
        /// </summary>
        public static void RecoverXLSettings(int appVersion)
        {
            try
            {
                // Zero or negative versions would build an invalid key path, so they are ignored.
                if (appVersion <= 0)
                    return;

                // Open the Registry for the requested Excel version
                string RegistryPath = string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", appVersion);
                RegistryKey RegKeyOffice = Registry.CurrentUser.OpenSubKey(RegistryPath, true);
                if (RegKeyOffice == null)
                    return;

                // Enable DDE for Excel 2016 (16) and later
                if (appVersion >= 16)
                {
                    RegKeyOffice.SetValue("DDEAllowed", 1);
                }

                // Set the option flags for all Excel versions
                int AddOptions = 0;
                object RegValue = RegKeyOffice.GetValue("Options");
                if (RegValue == null) RegValue = 0x157;
                // The cast assumes a DWORD value: a value of another registry type throws
                // InvalidCastException, and the outer catch then skips the taskbar setting and the
                // recovery cleanup.
                AddOptions = (int)RegValue;

                // Bits are added only when the stored value is positive, so a zero or negative
                // Options value stays as it is.
                if (0 < AddOptions)
                {
                    // The shift counts work out to bit 6 (0x40) and bit 1 (0x2); the default 0x157
                    // becomes 0x157.
                    AddOptions |= (1 << (5 + 1));               // (Checkbox)  R1C1 reference style
                    AddOptions |= (1 << (0 + 1));               // (Checkbox)  Ignore the other application
                    RegKeyOffice.SetValue("Options", AddOptions);
                }

                // Show all Excel instances in the task bar
                RegKeyOffice.SetValue("ShowWindowsInTaskbar", 1);

                // Delete all document recoveries
                RegistryPath = string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Resiliency\DocumentRecovery", appVersion);
                // Throws when the key is absent; the surrounding catch swallows that, and since
                // this is the last step nothing is skipped.
                Registry.CurrentUser.DeleteSubKeyTree(RegistryPath);
            }
            catch (Exception)
            {
            }
        }
    }
}
