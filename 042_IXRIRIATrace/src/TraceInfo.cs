/*
 * Collects a diagnostic snapshot of the local machine and writes it line by line into the main
 * form's text output. CheckEnvironment must run first, because it stores the form in the static
 * field that every AppendInfo call writes through. It then runs the numbered checks in a fixed
 * order: spreadsheet COM automation, the operating system, CPU and RAM through WMI, the WebBrowser
 * control version, the shared ado folder, and finally a recursive listing of a Bin folder under
 * Program Files. AppendFileVersion reports each listed file with its version and last write time.
 */
using System;
using System.Windows.Forms;
 
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;
using System.Management;

namespace IXRIRIA.Trace
{
    public class TraceInfo
    {
        /// <summary>
        /// Static and shared by all methods of the class: set by CheckEnvironment, read by
        /// AppendInfo, so the private checks depend on CheckEnvironment having run.
        /// </summary>
        static frmMain _main = null;

        public static void CheckEnvironment(frmMain main)
        {
            _main = main;

            // This call order sets the order of the output sections, but each method hard-codes
            // its own step number, so reordering these calls leaves the numbers out of sequence.
            GetExcelVersion();
            GetOSVersion();
            GetSystemInfo();
            GetInternetExplorerVersion();
            GetADOInfo();


            // GetFolderPath returns the Program Files folder that matches the running process, so
            // on 64-bit Windows a 32-bit process gets the x86 folder.
            string paPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            string binPath = paPath + @"\BBELVELIA\Bin";
            AppendInfo(enTraceType.ENV, "7. MATRIX Library Check ...");
            GetFileList(binPath); 

        }

        private static void AppendInfo(enTraceType type, string message)
        {
            // Every line gets the same tab-separated layout, e.g. type ENV and message X give
            // <@>MTX<@>ENV, a tab, Trace, a tab, then X; the 0 is passed to the form as is.
            _main.AppendText(0, string.Format("{0}{1}\t{2}\t{3}",
                "<@>MTX<@>",
                type.ToString(),
                "Trace",
                message));
        }

        private static void GetExcelVersion()
        {
            try
            {
                AppendInfo(enTraceType.ENV, "1. Excel Install Check ... ");
                // GetTypeFromProgID returns null for an unregistered ProgID, and CreateInstance
                // then throws, which the outer catch reports as Install NG.
                Type excelType = Type.GetTypeFromProgID("Excel.Application");
                object excel = Activator.CreateInstance(excelType);
                string excelVersion = (string)excel.GetType().
                                GetProperty("Version").GetValue(excel, null);

                AppendInfo(enTraceType.ENV, "      Excel Install OK  (Version: " + excelVersion +
                               "  , Qualified Name : " + excel.GetType().AssemblyQualifiedName + ")");

                // The inner try logs a VBE failure as ERR so that the Quit and release below still
                // run.
                try
                {
                    AppendInfo(enTraceType.ENV, "2. Excel VBA Install Check ... ");
                    object objVBE = excel.GetType().
                                    GetProperty("VBE").GetValue(excel, null);


                    AppendInfo(enTraceType.ENV, "      Excel VBA Check OK (" + objVBE.ToString() + ")");
                }
                catch (Exception e)
                {
                    AppendInfo(enTraceType.ERR, "      Excel VBA Check NG : " + e.ToString());
                }

                // Quit ends the started instance and ReleaseComObject drops the runtime wrapper's
                // reference, so the started process does not stay running after the check.
                excel.GetType().InvokeMember("Quit",
                    System.Reflection.BindingFlags.InvokeMethod, null, excel, null);

                System.Runtime.InteropServices.Marshal.ReleaseComObject(excel);
                excel = null;
            }
            catch (Exception e)
            {
                // Unlike the VBE failure above, this one is logged with type ENV.
                AppendInfo(enTraceType.ENV, "      Excel Install NG :" + e.ToString());
            }
        }

        private static void GetOSVersion()
        {
            OperatingSystem os = Environment.OSVersion;

            AppendInfo(enTraceType.ENV, "3. Operating System Check ... ");
            AppendInfo(enTraceType.ENV, "      Version : " + os.Version.ToString());
            AppendInfo(enTraceType.ENV, "      Platoform : " + os.Platform.ToString());
            AppendInfo(enTraceType.ENV, "      ServicePack : " + os.ServicePack.ToString());
            AppendInfo(enTraceType.ENV, "      Version String : " + os.VersionString.ToString());
            AppendInfo(enTraceType.ENV, "      SystemDirectory : " + Environment.SystemDirectory.ToString());

        }

        private static void GetSystemInfo()
        {
            AppendInfo(enTraceType.ENV, "4. System Environment check... ");
            // One CPU line is written per Win32_Processor instance, so a machine with several
            // processors lists several lines.
            ManagementObjectSearcher Searcher = new ManagementObjectSearcher("Select * From Win32_Processor");
            foreach (ManagementObject share in Searcher.Get())
            {
                AppendInfo(enTraceType.ENV, string.Format("      CPU : {0}", share["Name"].ToString()));
            }

            Searcher = new ManagementObjectSearcher("Select * From Win32_ComputerSystem");
            foreach (ManagementObject share in Searcher.Get())
            {
                // TotalPhysicalMemory is in bytes; dividing by 1048576 (1024*1024) gives mebibytes
                // without rounding, e.g. 8589934592 prints as 8192.
                double ttlPhysicalMemory = System.Convert.ToDouble(share["TotalPhysicalMemory"]);
                AppendInfo(enTraceType.ENV, string.Format("      RAM Size in Mega Bytes: {0}", ttlPhysicalMemory / 1048576.0));
            }
        }

        private static void GetInternetExplorerVersion()
        {
            // The control is created only to read Version, the version of the installed browser
            // engine.
            WebBrowser browser = new WebBrowser();

            Version ieVer = browser.Version;
            AppendInfo(enTraceType.ENV, "5. Internet Explorer Version : " + ieVer.ToString());

            browser = null;
        }



        private static void GetADOInfo()
        {
            AppendInfo(enTraceType.ENV, "6. ADODB Library Check ...");
            string pCommonPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);

            // Only files directly in this folder are listed; unlike GetFileList, there is no
            // recursion into subfolders.
            string ado = pCommonPath + @"\System\ado";
            DirectoryInfo di = new DirectoryInfo(ado);
            if (!di.Exists)
            {
                AppendInfo(enTraceType.ERR, "      ADODB Check Error 폴더[" + ado + "]가 존재하지 않습니다.");
                return;
            }

            FileInfo[] fi = di.GetFiles();
            foreach (FileInfo f in fi)
            {
                AppendFileVersion(f.FullName);
            }

            di = null;
        }

        private static void AppendFileVersion(string filePath)
        {
            // Files without a version resource still get a line, with None in place of the
            // numbers.
            FileVersionInfo vi = FileVersionInfo.GetVersionInfo(filePath);
            FileInfo f = new FileInfo(filePath);

            // The four numeric parts are joined, e.g. 6.3.9600.16384, and FileVersion is only
            // tested for emptiness; the leading spaces end up inside the brackets, and the time
            // prints as 14 digits.
            string fileVer = string.Format("      {0}.{1}.{2}.{3}", vi.FileMajorPart, vi.FileMinorPart, vi.FileBuildPart, vi.FilePrivatePart);
            if (!string.IsNullOrEmpty(vi.FileVersion))
            {
                AppendInfo(enTraceType.ENV, string.Format("      {0}\t[{1}]\t[{2}]", f.FullName, fileVer, f.LastWriteTime.ToString("yyyyMMddHHmmss")));
            }
            else
            {
                AppendInfo(enTraceType.ENV, string.Format("      {0}\t[{1}]\t[{2}]", f.FullName, "None", f.LastWriteTime.ToString("yyyyMMddHHmmss")));
            }

            f = null;
            vi = null;
        }

        /// <summary>
        /// Depth-first: a folder's files are listed before its subfolders, and any subfolder named
        /// log, in any letter case, is skipped with everything under it.
        /// </summary>
        private static void GetFileList(string path)
        {
            DirectoryInfo di = new DirectoryInfo(path);
            if (!di.Exists)
            {
                AppendInfo(enTraceType.ERR, "폴더" + path + "가 존재하지 않습니다.");
                return;
            }

            FileInfo[] fi = di.GetFiles();
            foreach (FileInfo f in fi)
            {
                AppendFileVersion(f.FullName);
            }

            DirectoryInfo[] di2 = di.GetDirectories();
            for (int i = 0; i < di2.Length; i++)
            {
                if(!di2[i].Name.ToLower().Equals("log"))
                    GetFileList(di2[i].FullName);
            }
            di = null;
        }
    }
}
