/*
 * Runs one environment check step chosen by CheckStep and, for two of the steps, a matching
 * recovery action. The constructor copies descriptive fields from a template plug-in and takes the
 * controller's CheckArg. Each check method then writes or extends that object's Message, and Check
 * stores the returned boolean in CheckResult before raising the completion event. Recover sends
 * the browser step to a registry rewrite of tab-process values, and the script-editor step to a
 * COM unregistration followed by launching an external updater. Static helpers read operating
 * system data through WMI and browser version values from the registry; they swallow their own
 * failures and return empty results instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PeldeVia.Check.Model;
using PeldeVia.Common;
using IXRIRIA.Trace;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.Management;
using IXRIRIA.MATRIX.MultiLanguagePack;
using PeldeVia.UI;

namespace PeldeVia.Check.CheckTask
{
    /// <summary>
    /// Plug-in for one check step, built from an existing CheckPlugInBase item whose metadata it
    /// copies, so one template item yields a runnable check bound to a controller.
    /// </summary>
    public class CommonEnvCheck : CheckPlugInBase
    {
        /// <summary>
        /// Parameterless delegate used as a multicast list in Recover, so several recovery steps
        /// run one after another in the order they were added.
        /// </summary>
        private delegate void recoverDelegate();
        #region ShellExecute API 선언
        /// <summary>
        /// Win32 ShellExecute import used to start the updater; a return value greater than 32
        /// means success and 32 or less means failure, which ScriptEditroRecover tests.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int ShellExecute(IntPtr hwnd, String lpOperation, String lpFile, String lpParameters
                , String lpDirectory, ShowCommands nShowCmd);
        #endregion
        /// <summary>
        /// Shared argument object for events: the check methods write their report into its
        /// Message, and the same instance is passed to RaiseCheckComplete and RaiseRecoverComplete.
        /// </summary>
        public CheckEventArgs CheckEventArgs { get; set; } = null;
        public CheckController CheckController { get; set; } = null;
        /// <summary>
        /// Copies Category, IsRecoverable, Code, Name, Description, CheckStep and Module from the
        /// template item, so the new plug-in reports under the same identity; control must not be
        /// null because its CheckArg is read right away.
        /// </summary>
        public CommonEnvCheck(CheckPlugInBase item, CheckController control)
        {
            
            
            this.Category = item.Category;
            this.IsRecoverable = item.IsRecoverable;
            this.Code = item.Code;
            this.Name = item.Name;
            this.Description = item.Description;
            this.CheckStep = item.CheckStep;
            this.Module = item.Module;
            this.CheckController = control;
            // The arguments are captured once at construction, so if the controller's CheckArg
            // later returns a different object, this instance keeps writing into the old one.
            this.CheckEventArgs = this.CheckController.CheckArg;
            InitializeCommonEnvCheck();
        }

        private void InitializeCommonEnvCheck()
        {

        }

        /// <summary>
        /// 체크 액션
        /// </summary>
        public override void Check()
        {
            // Stays false for any step without a check method and for any check that throws,
            // because the catch below leaves it untouched.
            bool checkResult = false;
            CheckEventArgs checkArg = this.CheckEventArgs;
            // Catching here lets the completion event fire even when a check fails; CheckOS, for
            // example, rethrows after writing its error text, and CheckIE can throw while
            // converting a registry value.
            try
            {
                switch (CheckStep)
                {
                    case enCheckStep.chkOSver:
                        checkResult = CheckOS(checkArg);
                        break;
                    case enCheckStep.chkUAC:
                        // CheckUAC runs for the text it appends to Message, but its return value
                        // is overwritten on the next line, so this step is always reported as
                        // passing.
                        checkResult = CheckUAC(checkArg);
                        checkResult = true;
                        break;
                    case enCheckStep.chkADODB:
                        checkResult = CheckADODB(checkArg);
                        break;
                    case enCheckStep.chkMSADDNDR:
                        checkResult = CheckMSADDNDR(checkArg);
                        break;
                    case enCheckStep.chkInternetExplorer:
                        checkResult = CheckIE(checkArg);
                        break;
                    case enCheckStep.chkScriptEditor:
                        checkResult = CheckScriptEditor(checkArg);
                        break;
                    case enCheckStep.chkExcel:
                        break;
                    case enCheckStep.chkVBA:
                        break;
                    case enCheckStep.chkDotNet:
                        break;
                }
            }
            catch (System.Exception)
            {

            }
            // CheckResult is set before the event is raised so handlers reading it see this run's
            // outcome.
            CheckResult = checkResult;
            // 체크 종료 이벤트 발생
            RaiseCheckComplete(this, CheckEventArgs);
        }

        /// <summary>
        /// 회복 액션
        /// </summary>
        public override void Recover()
        {
            // Only the browser and script-editor steps have recovery actions; every other step
            // returns without doing anything, and no completion event is raised for them.
            switch (CheckStep)
            {
                case enCheckStep.chkOSver:
                    break;
                case enCheckStep.chkUAC:
                    break;
                case enCheckStep.chkADODB:
                    break;
                case enCheckStep.chkMSADDNDR:
                    break;
                case enCheckStep.chkInternetExplorer:
                    IERecover();
                    break;
                case enCheckStep.chkScriptEditor:
                    try
                    {
                        // Invoking the delegate runs ScriptEditorUnregister first and
                        // ScriptEditroRecover second, so the old COM registration is removed
                        // before the updater is launched; if the first call threw, the second
                        // would be skipped and the empty catch would hide it.
                        recoverDelegate recover = ScriptEditorUnregister;
                        recover += ScriptEditroRecover;
                        recover();
                    }
                    catch
                    {
                    }
                    // No RaiseRecoverComplete is called on this path, unlike the browser path
                    // where IERecover raises it.
                    break;
                case enCheckStep.chkExcel:
                    break;
                case enCheckStep.chkVBA:
                    break;
                case enCheckStep.chkDotNet:
                    break;
            }
        }

        #region Check Action
        /// <summary>
        /// Reads the EnableLUA policy value and returns true only when it equals 1; it appends to
        /// Message with += rather than replacing it, so text already in the shared arguments is
        /// kept.
        /// </summary>
        private bool CheckUAC(CheckEventArgs args)
        {
            bool result = false;
            // -1 marks that the policy key was not opened, since a missing value inside an opened
            // key falls back to 0 instead.
            int enableLuaValue = -1;
            try
            {
                // 레지스트리를 읽기 전용으로 연다. 
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System");
                // 키에 접근
                if (key != null)
                {
                    // GetValue returns the default 0 when the value is absent; the cast assumes a
                    // DWORD, and a value of another type throws InvalidCastException, which the
                    // catch turns into a true result with no message. Example: EnableLUA=1 gives
                    // true, EnableLUA=0 or absent gives false.
                    enableLuaValue = (int)key.GetValue("EnableLUA", 0);
                    if (enableLuaValue == 1)
                        result = true;
                    else
                        result = false;
                }

                // This branch is reached only when the policy key itself is missing; it formats
                // with MSG_CLIENT_INFO_02_05 and adds MSG_CLIENT_INFO_02_04, while the other
                // branch formats with MSG_CLIENT_INFO_02_06. Both pass the literal "OFF" as the
                // second format argument.
                if (enableLuaValue == -1)
                {
                    args.Message += LanguageManager.MSG_CLIENT_INFO_02_02;
                    args.Message += string.Format("\n\n{0}", "Success Details : ");
                    args.Message += string.Format(LanguageManager.MSG_CLIENT_INFO_02_03, LanguageManager.MSG_CLIENT_INFO_02_05, "OFF");
                    args.Message += "\n";
                    args.Message += LanguageManager.MSG_CLIENT_INFO_02_04;
                }
                else
                {
                    args.Message += LanguageManager.MSG_CLIENT_INFO_02_02;
                    args.Message += string.Format("\n\n{0}", "Success Details : ");
                    args.Message += string.Format(LanguageManager.MSG_CLIENT_INFO_02_03, LanguageManager.MSG_CLIENT_INFO_02_06, "OFF");
                }
            }
            catch (System.Exception)
            {
                // A read failure is treated as passing, and no text is added to Message.
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Returns Win32_OperatingSystem properties keyed by name. Without getMaxInfo it selects
        /// seven properties and stops after the first object; with it, it selects all properties
        /// and adds many more keys. Any exception ends collection and returns what was added so
        /// far, so the result may be empty but is never null.
        /// </summary>
        public static Dictionary<string, object> GetOSInfo(bool getMaxInfo = false)
        {
            Dictionary<string, object> osInfo = new Dictionary<string, object>();
            ManagementObjectSearcher mySearcher = null;
            if (!getMaxInfo)
            {
                // The default scope of ManagementObjectSearcher is root\cimv2, so both queries
                // target the same namespace.
                mySearcher = new ManagementObjectSearcher(
                    "SELECT Caption, Version, OSArchitecture, SerialNumber, ServicePackMajorVersion, ServicePackMinorVersion, SystemDirectory " +
                    @"FROM Win32_OperatingSystem");
            }
            else
            {
                // Select * 일경우
                mySearcher = new ManagementObjectSearcher("root\\CIMV2", @"SELECT * FROM  Win32_OperatingSystem");
            }

            try
            {
                // The query runs when Get is enumerated here inside the try, so WMI errors are
                // caught and an empty or partial dictionary is returned.
                foreach (ManagementObject item in mySearcher.Get())
                {
                    // ToString throws on a null Version or Caption, which ends collection before
                    // anything is added for this object; the string casts below yield null
                    // instead, and Convert.ToUInt16 turns a null service-pack number into 0.
                    string version = item["Version"].ToString();
                    string productName = item["Caption"].ToString();
                    string arch = (string)item["OSArchitecture"];
                    string serialNumber = (string)item["SerialNumber"];
                    UInt16 spMajor = Convert.ToUInt16(item["ServicePackMajorVersion"]);
                    UInt16 spMinor = Convert.ToUInt16(item["ServicePackMinorVersion"]);
                    string sysdir = (string)item["SystemDirectory"];
                    // Dictionary.Add throws on a repeated key, so in max mode a second object from
                    // the query would end collection through the outer catch; in default mode the
                    // break prevents this.
                    osInfo.Add("Version", version);
                    osInfo.Add("ProductName", productName);
                    osInfo.Add("Architecture", arch);
                    osInfo.Add("SerialNumber", serialNumber);
                    osInfo.Add("ServicePackMajorVersion", spMajor);
                    osInfo.Add("ServicePackMinorVersion", spMinor);
                    osInfo.Add("SystemDirectory", sysdir);
                    if (!getMaxInfo)
                    {
                        // Default mode keeps only the first object, giving exactly the seven keys
                        // that CheckOS reads.
                        break;
                    }
                    else
                    {
                        // Unboxing casts such as (uint), (ulong) and (bool) throw when the
                        // property is null or stored as a different type, and each such throw ends
                        // the whole max-mode collection, leaving only the keys added before it.
                        uint MaxProcessCount = (uint)item["MaxNumberOfProcesses"];
                        osInfo.Add("MaxProcessCount", MaxProcessCount);
                        ulong MaxProcessRAM = (ulong)item["MaxProcessMemorySize"];
                        osInfo.Add("MaxProcessRAM", MaxProcessRAM);
                        string Build = (string)item["BuildNumber"];
                        osInfo.Add("Build", Build);
                        string Name = (string)item["Name"];
                        osInfo.Add("Name", Name);
                        string InstallDate = (string)item["InstallDate"];
                        osInfo.Add("InstallDate", InstallDate);
                        string LastBootUpTime = (string)item["LastBootUpTime"];
                        osInfo.Add("LastBootUpTime", LastBootUpTime);
                        string Locale = (string)item["Locale"];
                        osInfo.Add("Locale", Locale);
                        string Manufacturer = (string)item["Manufacturer"];
                        osInfo.Add("Manufacturer", Manufacturer);
                        uint OSLanguage = Convert.ToUInt32(item["OSLanguage"]);
                        osInfo.Add("OSLanguage", OSLanguage);
                        uint OSProductSuite = Convert.ToUInt32(item["OSProductSuite"]);
                        osInfo.Add("OSProductSuite", OSProductSuite);
                        ushort OSType = Convert.ToUInt16(item["OSType"]);
                        osInfo.Add("OSType", OSType);
                        uint ProductType = Convert.ToUInt32(item["ProductType"]);
                        osInfo.Add("ProductType", ProductType);
                        string RegisteredUser = (string)item["RegisteredUser"];
                        osInfo.Add("RegisteredUser", RegisteredUser);
                        string SystemDrive = (string)item["SystemDrive"];
                        osInfo.Add("SystemDrive", SystemDrive);
                        string CountryCode = (string)item["CountryCode"];
                        osInfo.Add("CountryCode", CountryCode);
                        string CSDVersion = (string)item["CSDVersion"];
                        osInfo.Add("CSDVersion", CSDVersion);
                        string CSName = (string)item["CSName"];
                        osInfo.Add("CSName", CSName);
                        // The property is first read as a single string; if it is actually a
                        // string array the cast throws and the catch reads it as string[]. Keys
                        // are "MUILanguages" for the first element, then "MUILanguages_1",
                        // "MUILanguages_2" and so on; for example {"en-US","ko-KR"} yields
                        // MUILanguages="en-US" and MUILanguages_1="ko-KR". If the value really
                        // were a string, each character would become its own entry.
                        if (item["MUILanguages"] != null)
                        {
                            try
                            {
                                string muiLanguages = (string)item["MUILanguages"];
                                if (muiLanguages != null)
                                {
                                    int j = 0;
                                    foreach (char muiLanguage in muiLanguages)
                                    {
                                        if (j == 0)
                                        {
                                            osInfo.Add("MUILanguages", muiLanguage);
                                        }
                                        else
                                        {
                                            osInfo.Add(string.Format(@"{0}_{1}", "MUILanguages", j.ToString()), muiLanguage);
                                        }
                                        j++;
                                    }
                                }
                            }
                            catch
                            {
                                // This fallback is not itself guarded, so a value that is neither
                                // string nor string[] propagates to the outer catch and ends
                                // collection.
                                string[] muiLanguages = (string[])item["MUILanguages"];
                                int j = 0;
                                foreach (string muiLanguage in muiLanguages)
                                {
                                    if (j == 0)
                                    {
                                        osInfo.Add("MUILanguages", muiLanguage);
                                    }
                                    else
                                    {
                                        osInfo.Add(string.Format(@"{0}_{1}", "MUILanguages", j.ToString()), muiLanguage);
                                    }
                                    j++;
                                }
                            }

                        }
                        else
                        {
                            // With a null property the cast yields null and foreach throws, which
                            // the empty catch absorbs, so no MUILanguages key is added and
                            // collection continues.
                            try
                            {
                                string[] muiLanguages = (string[])item["MUILanguages"];
                                int j = 0;
                                foreach (string muiLanguage in muiLanguages)
                                {
                                    if (j == 0)
                                    {
                                        osInfo.Add("MUILanguages", muiLanguage);
                                    }
                                    else
                                    {
                                        osInfo.Add(string.Format(@"{0}_{1}", "MUILanguages", j.ToString()), muiLanguage);
                                    }
                                    j++;
                                }
                            }
                            catch
                            {
                            }
                        }
                        bool DataExecutionPrevention_32BitApplications = (bool)item["DataExecutionPrevention_32BitApplications"];
                        osInfo.Add("DataExecutionPrevention_32BitApplications", DataExecutionPrevention_32BitApplications);
                        bool DataExecutionPrevention_Available = (bool)item["DataExecutionPrevention_Available"];
                        osInfo.Add("DataExecutionPrevention_Available", DataExecutionPrevention_Available);
                        bool DataExecutionPrevention_Drivers = (bool)item["DataExecutionPrevention_Drivers"];
                        osInfo.Add("DataExecutionPrevention_Drivers", DataExecutionPrevention_Drivers);
                        string BootDevice = (string)item["BootDevice"];
                        osInfo.Add("BootDevice", BootDevice);
                        string BuildType = (string)item["BuildType"];
                        osInfo.Add("BuildType", BuildType);
                        string CodeSet = (string)item["CodeSet"];
                        osInfo.Add("CodeSet", CodeSet);
                        string CreationClassName = (string)item["CreationClassName"];
                        osInfo.Add("CreationClassName", CreationClassName);
                        string CSCreationClassName = (string)item["CSCreationClassName"];
                        osInfo.Add("CSCreationClassName", CSCreationClassName);
                        // Convert.To* methods map null to zero rather than throwing, unlike the
                        // unboxing casts, so these numeric entries default to 0 when WMI returns
                        // no value.
                        short CurrentTimeZone = Convert.ToInt16(item["CurrentTimeZone"]);
                        osInfo.Add("CurrentTimeZone", CurrentTimeZone);
                        byte DataExecutionPrevention_SupportPolicy = Convert.ToByte(item["DataExecutionPrevention_SupportPolicy"]);
                        osInfo.Add("DataExecutionPrevention_SupportPolicy", DataExecutionPrevention_SupportPolicy);
                        bool Debug = (bool)item["Debug"];
                        osInfo.Add("Debug", Debug);
                        string Description = (string)item["Description"];
                        osInfo.Add("Description", Description);
                        bool Distributed = (bool)item["Distributed"];
                        osInfo.Add("Distributed", Distributed);
                        uint EncryptionLevel = Convert.ToUInt32(item["EncryptionLevel"]);
                        osInfo.Add("EncryptionLevel", EncryptionLevel);
                        byte ForegroundApplicationBoost = Convert.ToByte(item["ForegroundApplicationBoost"]);
                        osInfo.Add("ForegroundApplicationBoost", ForegroundApplicationBoost);
                        ulong FreePhysicalMemory = Convert.ToUInt64(item["FreePhysicalMemory"]);
                        osInfo.Add("FreePhysicalMemory", FreePhysicalMemory);
                        ulong FreeSpaceInPagingFiles = Convert.ToUInt64(item["FreeSpaceInPagingFiles"]);
                        osInfo.Add("FreeSpaceInPagingFiles", FreeSpaceInPagingFiles);
                        ulong FreeVirtualMemory = Convert.ToUInt64(item["FreeVirtualMemory"]);
                        osInfo.Add("FreeVirtualMemory", FreeVirtualMemory);
                        string LargeSystemCache = (string)item["LargeSystemCache"];
                        osInfo.Add("LargeSystemCache", LargeSystemCache);
                        string LocalDateTime = (string)item["LocalDateTime"];
                        osInfo.Add("LocalDateTime", LocalDateTime);
                        uint NumberOfLicensedUsers = Convert.ToUInt32(item["NumberOfLicensedUsers"]);
                        osInfo.Add("NumberOfLicensedUsers", NumberOfLicensedUsers);
                        uint NumberOfProcesses = Convert.ToUInt32(item["NumberOfProcesses"]);
                        osInfo.Add("NumberOfProcesses", NumberOfProcesses);
                        uint NumberOfUsers = Convert.ToUInt32(item["NumberOfUsers"]);
                        osInfo.Add("NumberOfUsers", NumberOfUsers);
                        uint OperatingSystemSKU = Convert.ToUInt32(item["OperatingSystemSKU"]);
                        osInfo.Add("OperatingSystemSKU", OperatingSystemSKU);
                        string Organization = (string)item["Organization"];
                        osInfo.Add("Organization", Organization);
                        string OtherTypeDescription = (string)item["OtherTypeDescription"];
                        osInfo.Add("OtherTypeDescription", OtherTypeDescription);
                        string PAEEnabled = (string)item["PAEEnabled"];
                        osInfo.Add("PAEEnabled", PAEEnabled);
                        string PlusProductID = (string)item["PlusProductID"];
                        osInfo.Add("PlusProductID", PlusProductID);
                        string PlusVersionNumber = (string)item["PlusVersionNumber"];
                        osInfo.Add("PlusVersionNumber", PlusVersionNumber);
                        bool PortableOperatingSystem = (bool)item["PortableOperatingSystem"];
                        osInfo.Add("PortableOperatingSystem", PortableOperatingSystem);
                        bool Primary = (bool)item["Primary"];
                        osInfo.Add("Primary", Primary);
                        ulong SizeStoredInPagingFiles = Convert.ToUInt64(item["SizeStoredInPagingFiles"]);
                        osInfo.Add("SizeStoredInPagingFiles", SizeStoredInPagingFiles);
                        string Status = (string)item["Status"];
                        osInfo.Add("Status", Status);
                        uint SuiteMask = Convert.ToUInt32(item["SuiteMask"]);
                        osInfo.Add("SuiteMask", SuiteMask);
                        string SystemDevice = (string)item["SystemDevice"];
                        osInfo.Add("SystemDevice", SystemDevice);
                        string TotalSwapSpaceSize = (string)item["TotalSwapSpaceSize"];
                        osInfo.Add("TotalSwapSpaceSize", TotalSwapSpaceSize);
                        ulong TotalVirtualMemorySize = Convert.ToUInt64(item["TotalVirtualMemorySize"]);
                        osInfo.Add("TotalVirtualMemorySize", TotalVirtualMemorySize);
                        ulong TotalVisibleMemorySize = Convert.ToUInt64(item["TotalVisibleMemorySize"]);
                        osInfo.Add("TotalVisibleMemorySize", TotalVisibleMemorySize);
                        string WindowsDirectory = (string)item["WindowsDirectory"];
                        osInfo.Add("WindowsDirectory", WindowsDirectory);
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // Callers get the same kind of result whether collection finished or stopped early;
            // Count is the only sign of an empty result.
            return osInfo;
        }
        /// <summary>
        /// Builds the OS report in Message from Environment.OSVersion, the WMI caption and the
        /// seven default GetOSInfo keys, and returns true unless building the text throws, in which
        /// case it writes error text and rethrows to Check.
        /// </summary>
        private bool CheckOS(CheckEventArgs args)
        {
            bool result = false;
            OperatingSystem os = null;
            Dictionary<string, object> osInfo = null;
            bool addMulModeInfo = false;
            try
            {
                os = System.Environment.OSVersion; // 최초 CLR을 올려야만 OS버전을 사용할 수 있기 때문에 try catch를 사용하여 체크할 수 없음.
                // Default mode is used, so only the seven keys formatted below are gathered.
                osInfo = GetOSInfo();

            }
            catch
            {

            }
            // result is set before any text is written, so every path that reaches the return
            // reports success.
            try
            {
                result = true;
                // Message is replaced here, not appended, dropping any text left in the shared
                // arguments; GetOSFriendlyName yields an empty string if WMI fails.
                args.Message = string.Format(LanguageManager.MSG_CLIENT_INFO_01_01, GetOSFriendlyName());
                args.Message += "\n\n";
                args.Message += LanguageManager.MSG_CLIENT_INFO_01_02;
                args.Message += string.Format("\n\n{0}", "Success Details : ");
                args.Message += "\n";
                if (os != null)
                {

                    try
                    {
                        // The format call passes six arguments, so the MSG_CLIENT_INFO_01_03
                        // template may use placeholders 0 through 5; a higher placeholder or a
                        // null property throws and sends control to the catch, which appends the
                        // WMI data without the "(more info...)" header.
                        args.Message += string.Format(LanguageManager.MSG_CLIENT_INFO_01_03
                                , os.Platform.ToString()
                                , os.ServicePack.ToString()
                                , os.Version.ToString()
                                , os.VersionString.ToString()
                                , System.Environment.Version
                                , System.Environment.SystemDirectory.ToString());

                        // In default mode GetOSInfo reads all seven values before adding any of
                        // them, so a non-empty dictionary holds all seven keys looked up here.
                        if (osInfo != null)
                        {
                            if (0 < osInfo.Count)
                            {
                                // The "(more info...)" header marks the WMI block when the
                                // Environment data was printed just before it; the other two
                                // branches print the same seven values without that header.
                                args.Message += string.Format("\n(more info...)\nVersion : {0}\nProductName : {1}\nArchitecture : {2}\nSerialNumber : {3}\nServicePackMajorVersion : {4}\nServicePackMinorVersion : {5}\nSystemDirectory : {6}"
                                    , osInfo["Version"], osInfo["ProductName"], osInfo["Architecture"], osInfo["SerialNumber"], osInfo["ServicePackMajorVersion"], osInfo["ServicePackMinorVersion"], osInfo["SystemDirectory"]);
                                // The flag records that the WMI block was already appended, so the
                                // catch does not append it a second time if an exception arrives
                                // after that point.
                                addMulModeInfo = true;

                            }
                        }
                    }
                    catch
                    {

                        if (osInfo != null)
                        {
                            if (0 < osInfo.Count)
                            {
                                if (!addMulModeInfo)
                                {
                                    args.Message += string.Format("\nVersion : {0}\nProductName : {1}\nArchitecture : {2}\nSerialNumber : {3}\nServicePackMajorVersion : {4}\nServicePackMinorVersion : {5}\nSystemDirectory : {6}"
                                        , osInfo["Version"], osInfo["ProductName"], osInfo["Architecture"], osInfo["SerialNumber"], osInfo["ServicePackMajorVersion"], osInfo["ServicePackMinorVersion"], osInfo["SystemDirectory"]);
                                }
                            }
                        }

                    }

                }
                else
                {
                    // When Environment.OSVersion was not obtained, only the WMI values are listed
                    // under the header.
                    if (osInfo != null)
                    {
                        if (0 < osInfo.Count)
                        {
                            args.Message += string.Format("\nVersion : {0}\nProductName : {1}\nArchitecture : {2}\nSerialNumber : {3}\nServicePackMajorVersion : {4}\nServicePackMinorVersion : {5}\nSystemDirectory : {6}"
                                , osInfo["Version"], osInfo["ProductName"], osInfo["Architecture"], osInfo["SerialNumber"], osInfo["ServicePackMajorVersion"], osInfo["ServicePackMinorVersion"], osInfo["SystemDirectory"]);
                        }
                    }
                }


            }
            catch (System.Exception ex)
            {
                // The error text replaces the whole Message, discarding the partial report, and
                // the exception is rethrown so Check records a failure.
                args.Message = string.Format("\n\n{0}", "Error Details : ");
                args.Message += string.Format("\n{0}", ex.Message.ToString());
                throw ex;
            }
            finally
            {
                if (os != null) os = null;
                if (osInfo != null) osInfo = null;
            }
            return result;
        }

        /// <summary>
        /// Passes when a COM object for the ADODB.Recordset ProgID can be created.
        /// Type.GetTypeFromProgID returns null for an unregistered ProgID, and
        /// Activator.CreateInstance then throws, which lands in the catch.
        /// </summary>
        private bool CheckADODB(CheckEventArgs args)
        {
            bool result = false;
            try
            {
                //지정된 개체 형식을 나타내는 System.Type 개체를 가져옵니다.
                Type typeADODBObject = Type.GetTypeFromProgID("ADODB.Recordset");

                object objADODB;
                // 지정된 형식의 인스턴스를 만듭니다.
                objADODB = Activator.CreateInstance(typeADODBObject);
                result = true;
                if (objADODB != null)
                {
                    // The created instance is handed to ExcelCheck.releaseObject right after the
                    // test, since only successful creation matters.
                    ExcelCheck.releaseObject(objADODB);
                }
                objADODB = null;
                args.Message = LanguageManager.MSG_CLIENT_INFO_05_01;

            }
            catch (System.Exception ex)
            {
                result = false;
                args.Message = LanguageManager.MSG_CLIENT_INFO_05_02;
                args.Message += string.Format("\n\n{0}", "Error Details : ");
                // The fixed error code is kept in the ErrorCode property and repeated in the
                // message so the failure can be matched to this check.
                ErrorCode = @"MTXCIER001";
                args.Message += string.Format("\nMATRX ErrorCode: {0}", ErrorCode);
                args.Message += string.Format("\n{0}", ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Passes when a COM object can be created from the fixed CLSID. Type.GetTypeFromCLSID
        /// yields a type even for an unregistered class, so a missing registration surfaces as an
        /// exception from CreateInstance.
        /// </summary>
        private bool CheckMSADDNDR(CheckEventArgs args)
        {
            bool result = false;
            // The DESIGNER folder under Common Files only fills the failure message.
            string randomDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles) + "\\DESIGNER";
            try
            {
                object objMSADDNDR = null;
                string strCLSID = "{AC0714F6-3D04-11D1-AE7D-00A0C90F26F4}";
                Type type = Type.GetTypeFromCLSID(new Guid(strCLSID));
                // The instance is created only to prove registration and is not used afterwards.
                objMSADDNDR = Activator.CreateInstance(type, true);
                result = true;
                args.Message = string.Format("{0}", LanguageManager.MSG_CLIENT_INFO_06_01);
            }
            catch (System.Exception ex)
            {
                args.Message = string.Format(LanguageManager.MSG_CLIENT_INFO_06_02, randomDirectory);
                args.Message += string.Format("\n\n{0}", "Error Details : ");
                args.Message += string.Format("\n{0}", ex.Message.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Passes when the COM class behind the fixed ProgID can be created; on failure Message
        /// holds only the exception text. The type lookup sits outside the try but returns null
        /// rather than throwing for an unknown ProgID, so the failure shows up as a throw from
        /// CreateInstance inside the try.
        /// </summary>
        private bool CheckScriptEditor(CheckEventArgs args)
        {
            bool result = false;
            object editorHostObject = null;
            Type typeScriptEditorObject = Type.GetTypeFromProgID("MatrixReportEditor.Host");
            try
            {
                editorHostObject = Activator.CreateInstance(typeScriptEditorObject, true);
                result = true;
                args.Message = string.Format("{0}", "i-CANVAS Report Editor is O.K.");
            }
            catch (System.Exception ex)
            {
                result = false;
                args.Message = string.Format("{0}", ex.Message.ToString());
            }
            return result;
        }
        /// <summary>
        /// Tab 프로세스 확인
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool CheckIE(CheckEventArgs args)
        {
            // Starts as passing and turns false only if a TabProcGrowth value of 0 is found.
            bool result = false;
            string ieVer = GetIEVersion();
            result = true;
            // Windows defines PROCESSOR_ARCHITEW6432 for a 32-bit process running on 64-bit
            // Windows, so despite its name the flag is true only in that case; every other process
            // returns true without reading the registry.
            bool is64bitProcess = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
            if (!is64bitProcess)
                return result;
            // 레지스트리를 읽기 전용으로 연다. 
            RegistryKey currentUserKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\Main");
            RegistryKey localMachineKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main");
            // 키에 접근



            if (currentUserKey != null)
            {
                // The user key is checked before the machine key; either one set to 0 fails the
                // check, while an absent value changes nothing. Example: user value 0 and no
                // machine value yields false and a single line "(1). <user key name>,
                // TabProcGrowth : 0".
                if (currentUserKey.GetValue("TabProcGrowth") != null)
                {
                    args.Message += string.Format("(1). {0}, TabProcGrowth : {1}", currentUserKey.ToString(), currentUserKey.GetValue("TabProcGrowth").ToString());
                    // Convert.ToInt32 throws for a string value that is not a number; that
                    // exception is not caught here and reaches Check, which then reports false.
                    if (Convert.ToInt32(currentUserKey.GetValue("TabProcGrowth")) == 0)
                    {
                        result = false;
                    }
                }
            }
            if (localMachineKey != null)
            {
                if (localMachineKey.GetValue("TabProcGrowth") != null)
                {
                    // Lines are numbered (1) for the user key and (2) for the machine key; if only
                    // the machine value exists, the appended text starts with a line break.
                    args.Message += string.Format("\n (2). {0}, TabProcGrowth : {1}", localMachineKey.ToString(), localMachineKey.GetValue("TabProcGrowth").ToString());
                    if (Convert.ToInt32(localMachineKey.GetValue("TabProcGrowth")) == 0)
                    {
                        result = false;
                    }

                }
            }

            return result;
        }


        #endregion End of Check Action

        /// <summary>
        /// Builds a one-line summary of four values under the machine browser key. result is
        /// assigned only after all four reads, so a missing key or value throws inside the try and
        /// the method returns an empty string.
        /// </summary>
        public static string GetIEVersion()
        {

            string result = string.Empty;
            string version = string.Empty;
            string svcVer = string.Empty;
            string kbNumber = string.Empty;
            string updateVer = string.Empty;
            try
            {
                RegistryKey keyUser = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer");
                version = keyUser.GetValue("Version").ToString();
                svcVer = keyUser.GetValue("svcVersion").ToString();
                kbNumber = keyUser.GetValue("svcKBNumber").ToString();
                updateVer = keyUser.GetValue("svcUpdateVersion").ToString();
                result = string.Format("Version : {0}, svcVersion : {1}, Updated Version : {2}({3})", version, svcVer, updateVer, kbNumber);
                // IE 11(Windows 10) : Version : 11.576.14393.0, svcVersion : 11.0.38, Updated Version : 11.576.14393.0(KB3203621)
                if (svcVer == "11.576.14393.0" && updateVer == "11.0.38" && kbNumber == "KB3203621")
                {
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                version = string.Empty;
                svcVer = string.Empty;
                kbNumber = string.Empty;
                updateVer = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Returns the Caption of the first Win32_OperatingSystem object, or an empty string when
        /// the query fails or yields nothing.
        /// </summary>
        public static string GetOSFriendlyName()
        {
            string result = string.Empty;
            ManagementObjectSearcher searcher = null;
            try
            {
                searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                foreach (ManagementObject os in searcher.Get())
                {
                    result = os["Caption"].ToString();
                    break;
                }
            }
            catch
            {
            }
            finally
            {
                if (searcher != null) searcher = null;
            }
            return result;
        }

       

       

        /// <summary>
        /// Collects registry paths of the script editor's COM registration and hands them, under a
        /// fixed label, to Register.UnregisterAll. Exceptions are written only to Debug output, so
        /// callers never see a failure.
        /// </summary>
        public static void ScriptEditorUnregister()
        {
            RegistryKey rootReg = Registry.ClassesRoot;

            List<string[]> unregInfo = new List<string[]>();
            string workDecription = string.Empty;
            try
            {
                // Each entry pairs a path relative to the root with the root's enum name, here
                // always HKCR.
                unregInfo.Add(new string[] { @"CLSID\{1260FE85-54A0-4BD4-A9F3-83DF5FA212D1}\InprocServer32", enRegRoot.HKCR.ToString() });

                unregInfo.Add(new string[] { @"TypeLib\{3E5FCBD7-AFDC-452D-9C9C-115D1B75B40A}", enRegRoot.HKCR.ToString() });

                unregInfo.Add(new string[] { @"Interface\{6B0BDF3D-3CAE-49C2-9937-FEC152A5E72F}", enRegRoot.HKCR.ToString() });
                unregInfo.Add(new string[] { @"Interface\{FCEABC8F-458C-3EE0-91C1-C616AD5E79DC}", enRegRoot.HKCR.ToString() });
                // When Register.is64bit is true, the two interface entries are also listed under
                // the WOW6432Node view.
                if (Register.is64bit)
                {
                    unregInfo.Add(new string[] { @"WOW6432Node\Interface\{6B0BDF3D-3CAE-49C2-9937-FEC152A5E72F}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"WOW6432Node\Interface\{FCEABC8F-458C-3EE0-91C1-C616AD5E79DC}", enRegRoot.HKCR.ToString() });
                }

                // In the 64-bit branch the two CLSID keys are taken only from WOW6432Node, while
                // the two later interface keys are listed in both views; the TypeLib path already
                // entered above is added again.
                if (Register.is64bit)
                {
                    unregInfo.Add(new string[] { @"WOW6432Node\CLSID\{1EB89462-5946-491A-B9F2-5821269BC87B}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"MatrixScriptEditor.Editor", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"WOW6432Node\CLSID\{12A296EC-1891-490E-B25F-EA8D4C22F252}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"MatrixScriptEditor.EditorHost", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"TypeLib\{3E5FCBD7-AFDC-452D-9C9C-115D1B75B40A}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"WOW6432Node\Interface\{52735353-316F-4133-A0EA-E66B01E1784F}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"Interface\{52735353-316F-4133-A0EA-E66B01E1784F}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"WOW6432Node\Interface\{900BD638-9147-41A5-B0E3-D462166A9B17}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"Interface\{900BD638-9147-41A5-B0E3-D462166A9B17}", enRegRoot.HKCR.ToString() });
                }
                else
                {
                    // On 32-bit systems the same CLSIDs, ProgIDs, type library and interfaces are
                    // listed without the WOW6432Node prefix.
                    unregInfo.Add(new string[] { @"CLSID\{1EB89462-5946-491A-B9F2-5821269BC87B}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"MatrixScriptEditor.Editor", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"CLSID\{12A296EC-1891-490E-B25F-EA8D4C22F252}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"MatrixScriptEditor.EditorHost", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"TypeLib\{3E5FCBD7-AFDC-452D-9C9C-115D1B75B40A}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"Interface\{52735353-316F-4133-A0EA-E66B01E1784F}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"Interface\{900BD638-9147-41A5-B0E3-D462166A9B17}", enRegRoot.HKCR.ToString() });
                }
                PeldeVia.Common.Register.UnregisterAll(unregInfo, "ReportScriptEditor");
            }
            catch (Exception ex)
            {
                // Debug.WriteLine calls are compiled only in debug builds, so in release builds a
                // failure here leaves no trace.
                System.Diagnostics.Debug.WriteLine("EditorUnregister Error ! : {0}", ex.Message);
            }
        }


        /// <summary>
        /// Builds the same list as ScriptEditorUnregister and passes it with the same label;
        /// Recover calls only ScriptEditorUnregister.
        /// </summary>
        public static void ScriptEditorUnregister6()
        {
            RegistryKey rootReg = Registry.ClassesRoot;

            List<string[]> unregInfo = new List<string[]>();
            string workDecription = string.Empty;
            try
            {
                unregInfo.Add(new string[] { @"CLSID\{1260FE85-54A0-4BD4-A9F3-83DF5FA212D1}\InprocServer32", enRegRoot.HKCR.ToString() });

                unregInfo.Add(new string[] { @"TypeLib\{3E5FCBD7-AFDC-452D-9C9C-115D1B75B40A}", enRegRoot.HKCR.ToString() });

                unregInfo.Add(new string[] { @"Interface\{6B0BDF3D-3CAE-49C2-9937-FEC152A5E72F}", enRegRoot.HKCR.ToString() });
                unregInfo.Add(new string[] { @"Interface\{FCEABC8F-458C-3EE0-91C1-C616AD5E79DC}", enRegRoot.HKCR.ToString() });
                if (Register.is64bit)
                {
                    unregInfo.Add(new string[] { @"WOW6432Node\Interface\{6B0BDF3D-3CAE-49C2-9937-FEC152A5E72F}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"WOW6432Node\Interface\{FCEABC8F-458C-3EE0-91C1-C616AD5E79DC}", enRegRoot.HKCR.ToString() });
                }

                if (Register.is64bit)
                {
                    unregInfo.Add(new string[] { @"WOW6432Node\CLSID\{1EB89462-5946-491A-B9F2-5821269BC87B}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"MatrixScriptEditor.Editor", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"WOW6432Node\CLSID\{12A296EC-1891-490E-B25F-EA8D4C22F252}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"MatrixScriptEditor.EditorHost", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"TypeLib\{3E5FCBD7-AFDC-452D-9C9C-115D1B75B40A}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"WOW6432Node\Interface\{52735353-316F-4133-A0EA-E66B01E1784F}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"Interface\{52735353-316F-4133-A0EA-E66B01E1784F}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"WOW6432Node\Interface\{900BD638-9147-41A5-B0E3-D462166A9B17}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"Interface\{900BD638-9147-41A5-B0E3-D462166A9B17}", enRegRoot.HKCR.ToString() });
                }
                else
                {
                    unregInfo.Add(new string[] { @"CLSID\{1EB89462-5946-491A-B9F2-5821269BC87B}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"MatrixScriptEditor.Editor", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"CLSID\{12A296EC-1891-490E-B25F-EA8D4C22F252}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"MatrixScriptEditor.EditorHost", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"TypeLib\{3E5FCBD7-AFDC-452D-9C9C-115D1B75B40A}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"Interface\{52735353-316F-4133-A0EA-E66B01E1784F}", enRegRoot.HKCR.ToString() });
                    unregInfo.Add(new string[] { @"Interface\{900BD638-9147-41A5-B0E3-D462166A9B17}", enRegRoot.HKCR.ToString() });
                }
                PeldeVia.Common.Register.UnregisterAll(unregInfo, "ReportScriptEditor");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("EditorUnregister Error ! : {0}", ex.Message);
            }
        }

        #region Check Recover
        /// <summary>
        /// Asks the user to confirm, then sets TabProcGrowth to 1 in the user and machine browser
        /// keys, may rewrite x86AppPath, and logs each update result to a file. On Cancel nothing
        /// is changed and, because the finally block sits inside the if, no recover-complete event
        /// is raised.
        /// </summary>
        private void IERecover()
        {

            if (System.Windows.Forms.MessageBox.Show(LanguageManager.MSG_RECOVER_CLINET_INFO_08_01, "Log Tracer", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
            {

                try
                {
                    string[] clResult = new string[2];
                    string Result = string.Empty;

                     
                    // The user key is opened read-write through Register.OpenRegistryKey; the
                    // second element of the array returned by UpdateRegistryKey is the text
                    // collected for the log.
                    RegistryKey rootKey = Register.OpenRegistryKey(enRegRoot.HKCU, @"Software\Microsoft\Internet Explorer\Main", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    clResult = Register.UpdateRegistryKey(rootKey, "TabProcGrowth", 1, RegistryValueKind.DWord, 0, true);
                    // Result is still empty on the first update, so no leading line break is
                    // added; if an update returns empty text, the next one is also added without a
                    // separator.
                    if (string.IsNullOrEmpty(Result))
                        Result += clResult[1];
                    else
                        Result += string.Format("\n{0}", clResult[1]);

                    clResult = new string[2];

                    // Opening the machine key for writing needs administrator rights. If that
                    // fails, or a missing key leaves cuKey null (which fails by the GetValue call
                    // below at the latest), the exception skips the remaining updates and the log,
                    // but the finally still raises the event.
                    RegistryKey cuKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    clResult = Register.UpdateRegistryKey(cuKey, "TabProcGrowth", 1, RegistryValueKind.DWord, 0, true);
                    if (string.IsNullOrEmpty(Result))
                        Result += clResult[1];
                    else
                        Result += string.Format("\n{0}", clResult[1]);


                    // x86AppPath is rewritten only when it exists and differs from the fixed path;
                    // an absent value stays absent.
                    if (cuKey.GetValue("x86AppPath") != null)
                    {
                        if (cuKey.GetValue("x86AppPath").ToString() != @"C:\Program Files (x86)\Internet Explorer\IEXPLORE.EXE")
                        {
                            clResult = new string[2];
                            clResult = Register.UpdateRegistryKey(cuKey, "x86AppPath", @"C:\Program Files (x86)\Internet Explorer\IEXPLORE.EXE", RegistryValueKind.String, null, true);
                            if (string.IsNullOrEmpty(Result))
                                Result += clResult[1];
                            else
                                Result += string.Format("\n{0}", clResult[1]);
                        }
                    }
                     

                    // The log is written only when at least one update produced text;
                    // File.WriteAllText replaces any earlier log, so only the latest recovery is
                    // kept.
                    if (!string.IsNullOrEmpty(Result))
                    {
                        Result = string.Format("Result=====================================================================\n\n{0}", Result);
                        // The log goes to frmMainBrowser.localPath when set, otherwise to the
                        // folder of the running assembly.
                        if (string.IsNullOrEmpty(frmMainBrowser.localPath))
                            System.IO.File.WriteAllText(string.Format("{0}\\iCHECK_IE_RegUpdateKey_logs.log", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), Result);
                        else
                            System.IO.File.WriteAllText(string.Format("{0}\\iCHECK_IE_RegUpdateKey_logs.log", frmMainBrowser.localPath), Result);
                    }

                }
                catch (System.Exception)
                {
                    
                }
                finally
                {
                    // Raised after success and failure alike, but only once the user has pressed
                    // OK.
                    RaiseRecoverComplete(this, CheckEventArgs);
                }
            }
        }

        /// <summary>
        /// Launches BIUpdate.exe from frmMainBrowser.localPath with a command line built from fixed
        /// download settings, and shows a warning if the launch fails. It runs after
        /// ScriptEditorUnregister through the delegate in Recover.
        /// </summary>
        private void ScriptEditroRecover()
        {
            string param = "";

            string strBIURL = "";
            string strLocalPath = "";
            string strDownPath = "";
            string strDecription = "";
            int iAdmin = 0;
            // The local named langCode holds frmMainBrowser.baseUrl and becomes the prefix of the
            // download URL, while referrerCode holds frmMainBrowser.langCode, falling back to "ko"
            // when that is null or empty.
            string langCode = frmMainBrowser.baseUrl;
            string localPath = frmMainBrowser.localPath;
            string referrerCode = !string.IsNullOrEmpty(frmMainBrowser.langCode) ? frmMainBrowser.langCode : "ko";

            strBIURL = langCode + @"/servlet/Download.maf";

            // The executable path is quoted so a localPath with spaces still reaches ShellExecute
            // as one file name.
            strLocalPath = string.Format("\"{0}\\BIUpdate.exe\"", localPath);
            strDownPath = @"binary/MTXViewer/";
            strDecription = "\"i-CANVAS Report Editor Update\"";
            iAdmin = 1;
            
            strBIURL = langCode + @"/servlet/Download.maf";
            // Builds eight space-separated arguments in this order: download URL, download folder,
            // setup file name, 0, quoted description, the iAdmin value 1, the language code and
            // the main window handle. Only the description is quoted, so the other values must not
            // contain spaces. Example: baseUrl "B" and an empty langCode give
            // "B/servlet/Download.maf binary/MTXViewer/ ScriptEditorSetup.xml 0 <description> 1 ko
            // <handle>".
            param = string.Format(@"{0} {1} {2} {3} {4} {5} {6} {7}", strBIURL,  strDownPath, "ScriptEditorSetup.xml", 0, strDecription, iAdmin, referrerCode, this.CheckController.MainHandle);
            

            try
            {
                int result = 0;

                result = ShellExecute(IntPtr.Zero, "open", strLocalPath, param,
                    "", ShowCommands.SW_SHOW);

                // Values of 32 or below mean ShellExecute failed, for example because BIUpdate.exe
                // is missing, and lead to the warning below.
                if (result > 32)
                {
                    // ShellExecute 함수가 성공하였음
                }
                else
                {
                    // The warning shows the quoted path so the user can see where BIUpdate.exe was
                    // expected.
                    MessageBox.Show(string.Format("Please check 'BIUpdate.exe'\nPath : {0}", strLocalPath), "Log Tracer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the call itself, as opposed to a failing return value, show the
                // same warning with the exception text appended.
                MessageBox.Show(string.Format("Please check 'BIUpdate.exe'\nPath : {0}\n\nError Message : {1}", strLocalPath, ex.Message), "Log Tracer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

    }
}
