/*
 * Collects a diagnostic report of the client machine and streams each finding to the main form as
 * one line of text. CheckEnvironment stores the form in a static field, then runs the checks in a
 * fixed order: a COM application created from its ProgID and that application's VBE property, the
 * files beside the assembly, the OS, CPU and RAM read through WMI, the browser control's version,
 * the ADO library folder, and a recursive listing of the install directory. Every line goes
 * through AppendInfo, so _main has to be set before any check runs. The COM and install checks
 * catch their own errors and write them as lines, while the OS, system, browser, ADO and file-list
 * checks let exceptions reach the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;

namespace IXRIRIA.Trace
{
    public class TraceInfo
    {
        /// <summary>
        /// Static, so only one form receives output; a second CheckEnvironment call sends all later
        /// lines to the new form.
        /// </summary>
        static frmMain _main;

        /// <summary>
        /// Check the client environment and write the results to the main form.
        /// </summary>
        public static void CheckEnvironment(frmMain main)
        {
            _main = main;
            GetExcelVersion();
            GetMatrixVersion();
            GetOSVersion();
            GetSystemInfo();
            GetInternetExplorerVersion();
            GetADOInfo();

            // The install directory that GetMatrixVersion listed at top level is walked again
            // here, this time into its subfolders as well.
            String stWorkPath = FileUtil.AssemblyDirectory;

            AppendInfo(enTraceType.ENV, "7. Matrix Library Check ...");
            GetFileList(stWorkPath);
        }

        static void AppendInfo(enTraceType type, string message)
        {
            // Each line is a fixed marker followed by the trace type name, the word Trace and the
            // message, the last three separated by tabs; for example, type ENV with message x
            // gives the marker, then ENV, tab, Trace, tab, x.
            _main.AppendText(0, string.Format("{0}{1}\t{2}\t{3}", "<@>MTX<@>", type.ToString(), "Trace", message));
        }

        /// <summary>
        /// Extract the version information of the files in the install folder.
        /// </summary>
        private static void GetMatrixVersion()
        {
            try
            {
                AppendInfo(enTraceType.ENV, "3. Matrix Install Check ... ");

                String stWorkPath = FileUtil.AssemblyDirectory; // 설치경로 
                DirectoryInfo diWork = new DirectoryInfo(stWorkPath);

                // Only the top-level files are versioned here; subfolders are covered later by
                // GetFileList.
                if (!diWork.Exists)
                {
                    AppendInfo(enTraceType.ERR, "      Matrix Check Error Folder[" + stWorkPath + "] does not exist.");
                    return;
                }

                FileInfo[] arFileInfo = diWork.GetFiles();

                foreach (FileInfo file in arFileInfo)
                {
                    AppendFileVersion(file.FullName);
                }
            }
            catch (Exception ex)
            {
                AppendInfo(enTraceType.ERR, "      Matrix Check NG : " + ex.ToString());
            }
        }

        /// <summary>
        /// Extract Excel Version Operation
        /// </summary>
        private static void GetExcelVersion()
        {
            try
            {
                AppendInfo(enTraceType.ENV, "1. Excel Install Check ... ");


                Type objExcelType;
                object objExcel;
                objExcelType = Type.GetTypeFromProgID("Excel.Application");
                // If the ProgID is not registered, GetTypeFromProgID returns null and
                // CreateInstance throws, so the outer catch writes the NG line and the VBA check
                // never runs.
                objExcel = Activator.CreateInstance(objExcelType);
                string version = (string)objExcel.GetType().GetProperty("Version").GetValue(objExcel, null);  // Excel Version

                AppendInfo(enTraceType.ENV, "      Excel Install OK  (Version: " + version + "  , Qualified Name : " + objExcel.GetType().AssemblyQualifiedName + ")");

                try
                {
                    AppendInfo(enTraceType.ENV, "2. Excel VBA Install Check ... ");

                    // Reading VBE sits in its own try, so its failure is written as a VBA NG line
                    // and the application is still told to quit below.
                    object objVBE = objExcel.GetType().GetProperty("VBE").GetValue(objExcel, null);

                    // VBE(Visual Basic Editor)가 없다며 것는 VBA가 설치되지일다는 의미임
                    AppendInfo(enTraceType.ENV, "      Excel VBA Check OK (" + objVBE.ToString() + ")");
                }
                catch (Exception exx)
                {
                    AppendInfo(enTraceType.ERR, "      Excel VBA Check NG : " + exx.ToString());
                }

                // Quit is invoked late-bound on the COM object, then ReleaseComObject drops this
                // side's reference; both are skipped when an earlier step of the outer try throws.
                objExcel.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod,
                              Type.DefaultBinder, objExcel, null);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(objExcel);
                objExcel = null;

            }
            catch (Exception ex)
            {
                AppendInfo(enTraceType.ENV, "      Excel Install NG :" + ex.ToString());
            }
        }

        /// <summary>
        /// Operating System Version extract operation
        /// </summary>
        private static void GetOSVersion()
        {
            OperatingSystem info = Environment.OSVersion;

            AppendInfo(enTraceType.ENV, "4. Operating System Check ... ");
            AppendInfo(enTraceType.ENV, "      Version : " + info.Version.ToString());
            AppendInfo(enTraceType.ENV, "      Platoform : " + info.Platform.ToString());
            AppendInfo(enTraceType.ENV, "      ServicePack : " + info.ServicePack.ToString());
            AppendInfo(enTraceType.ENV, "      Version String : " + info.VersionString.ToString());
            AppendInfo(enTraceType.ENV, "      SystemDirectory : " + Environment.SystemDirectory.ToString());
        }

        /// <summary>
        /// CPU / RAM extract operation
        /// </summary>
        private static void GetSystemInfo()
        {
            AppendInfo(enTraceType.ENV, "5. System Environment check... ");
            /*** get CPU platform ***/
            ManagementObjectSearcher mo = new ManagementObjectSearcher("Select * From Win32_Processor"); 
            foreach (ManagementObject obj in mo.Get())
            {
                AppendInfo(enTraceType.ENV, string.Format("      CPU : {0}", obj["Name"].ToString()));
            }

            /*** Get Memory Size ***/
            mo = new ManagementObjectSearcher("Select * From Win32_ComputerSystem"); 

            foreach (ManagementObject mso in mo.Get())
            {
                double mMem = System.Convert.ToDouble(mso["TotalPhysicalMemory"]);
                // TotalPhysicalMemory is in bytes, so dividing by 1024*1024 gives megabytes with
                // any fraction kept; for example, 8589934592 bytes prints as 8192.
                AppendInfo(enTraceType.ENV, string.Format("      RAM Size in Mega Bytes: {0}", mMem / (1024 * 1024)));
            }

        }

        /// <summary>
        /// Internet Explorer Version extract operation
        /// </summary>
        private static void GetInternetExplorerVersion()
        {
            // The WebBrowser control is created only to read Version, which reports the version of
            // the browser engine installed behind it.
            WebBrowser browser = new WebBrowser();
            Version ieVersion = browser.Version;
            AppendInfo(enTraceType.ENV, "6. Internet Explorer Version : " + ieVersion.ToString());
            browser = null;
        }


        /// <summary>
        /// Inquire the ADODB version.
        /// </summary>
        private static void GetADOInfo()
        {
            //G:\Program Files\Common Files\System\ado // 연결되어 있는지 확인
            //G:\Program Files (x86)\Common Files\System\ado // x64 환경에서 연결되어 있는지 확인

            AppendInfo(enTraceType.ENV, "7. ADODB Library Check ...");

            // CommonProgramFiles follows the bitness of the process, so on 64-bit Windows a 32-bit
            // process looks under the x86 common files folder.
            String stWorkPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\System\\ado";

            DirectoryInfo diWork = new DirectoryInfo(stWorkPath);

            if (!diWork.Exists)
            {
                AppendInfo(enTraceType.ERR, "      ADODB Check Error Folder[" + stWorkPath + "] does not exist.");
            }
            else
            {
                FileInfo[] arFileInfo = diWork.GetFiles();

                foreach (FileInfo file in arFileInfo)
                {
                    AppendFileVersion(file.FullName);
                }

                diWork = null;
            }
        }

        /// <summary>
        /// Write a file version extract operations. (Log output)
        /// </summary>
        private static void AppendFileVersion(String filePath)
        {
            // A line is written for every file passed in; a file with no FileVersion string gets
            // None in place of the version.
            FileVersionInfo oFileVersion = FileVersionInfo.GetVersionInfo(filePath);
            FileInfo oFileInfo = new FileInfo(filePath);

            string verInfo = string.Format("      {0}.{1}.{2}.{3}",
                    oFileVersion.FileMajorPart,
                    oFileVersion.FileMinorPart,
                    oFileVersion.FileBuildPart,
                    oFileVersion.FilePrivatePart); // Version Information

            if (!string.IsNullOrEmpty(oFileVersion.FileVersion))
                AppendInfo(enTraceType.ENV,
                    string.Format("      {0}\t[{1}]\t[{2}]", oFileInfo.FullName, verInfo, oFileInfo.LastWriteTime.ToString("yyyyMMddHHmmss")));
            else
                AppendInfo(enTraceType.ENV,
                    string.Format("      {0}\t[{1}]\t[{2}]", oFileInfo.FullName, "None", oFileInfo.LastWriteTime.ToString("yyyyMMddHHmmss")));

            oFileInfo = null;
            oFileVersion = null;
        }


        /// <summary>
        /// File Information Analyzing File Version Extraction Action
        /// </summary>
        private static void GetFileList(String path)
        {
            // Depth-first walk: the files of the current folder are listed before its subfolders
            // are entered, and a subfolder named log in any letter case is skipped at every level,
            // together with everything below it.
            DirectoryInfo diCurrent = new DirectoryInfo(path);

            if (!diCurrent.Exists)
            {
                AppendInfo(enTraceType.ERR, "Folder" + path + "does not exist.");
            }
            else
            {
                FileInfo[] arFilesInfo = diCurrent.GetFiles();

                foreach (var item in arFilesInfo)
                {
                    AppendFileVersion(item.FullName);
                }

                DirectoryInfo[] arDirectoryInfo = diCurrent.GetDirectories();

                // LOG folder 제외
                for (int index = 0; index < arDirectoryInfo.Length; index++)
                {
                    if (!arDirectoryInfo[index].Name.ToLower().Equals("log"))
                        GetFileList(arDirectoryInfo[index].FullName);
                }

                //recursive
                diCurrent = null;
            }
        }
    }
}
