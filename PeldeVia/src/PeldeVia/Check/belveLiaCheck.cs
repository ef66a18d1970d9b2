/*
 * Diagnoses whether the product's Excel COM add-in loads and, when it does not, looks for other
 * Excel add-ins that block it. Check drives one run: BasicMatrixCheck asks
 * CheckbelveLiaDesignModule to re-register the add-in, start Excel late-bound and probe its
 * COMAddIns. On add-in related error codes, CheckExcelAddin switches off every other enabled
 * add-in in HKCU and HKLM, re-enables them one at a time with a fresh Excel for each probe, and
 * restores the original LoadBehavior values. The Excel instance lives in _xlapp between calls, and
 * Dispose quits it; a null _xlapp is what makes the next probe start Excel again. Results leave
 * through SetModuleMsg into the event args, through the static ErrAddinList read by ShwoDetail,
 * and through CheckResult before RaiseCheckComplete. Recover removes the product's COM
 * registrations and starts an external updater, while other static helpers reset Excel's
 * DisabledItems and Options registry values.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using PeldeVia.Common;
using PeldeVia.Check.Model;
using IXRIRIA.Trace;
using MultiLanguagePack = IXRIRIA.MATRIX.MultiLanguagePack;

namespace PeldeVia.Check
{
    /// <summary>
    /// Reaches Excel and the add-in only through late-bound reflection (Type.GetTypeFromProgID,
    /// InvokeMember). Member names are therefore resolved at run time, and a missing member or
    /// unregistered ProgID shows up as an exception that the surrounding catch blocks turn into an
    /// error code.
    /// </summary>
    public class BELVELIACheck : CheckPlugInBase
    {
        /// <summary>
        /// Excel.Application instance created by CheckbelveLiaDesignModule. It stays null until
        /// then, and Dispose resets it to null so that the next probe starts a new Excel.
        /// </summary>
        private object _xlapp;
        private Type _type;
        /// <summary>
        /// Held only briefly: CheckbelveLiaContainer and CheckbelveLiaApp assign a created COM
        /// object and clear it in their finally blocks, and Dispose releases whatever is still
        /// held.
        /// </summary>
        private object _belveLiaObj;
        /// <summary>
        /// Built in the constructor from the assembly directory; CheckbelveLiaDesignModule fails
        /// with MTXCIER013 when this file does not exist.
        /// </summary>
        private string designerModuletlbPath;

        /// <summary>
        /// Called by MatrixRecover to start the updater; by the Win32 contract, a return value of
        /// 32 or less means the launch failed.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);
        /// <summary>
        /// Windows sets PROCESSOR_ARCHITEW6432 only for a 32-bit process running on 64-bit Windows,
        /// so is64 is true in that case. getSepKey callers pass it to choose the 64-bit registry
        /// view.
        /// </summary>
        public static bool is64 = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));

        /// <summary>
        /// Maps Excel's main window handle to the id of the process that owns that window.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        /// <summary>
        /// Stays -1 until an Excel process is started, then holds that process id for the debug
        /// trace.
        /// </summary>
        private int _xlappVersionPidM = -1;

        public object Xlapp
        {
            get { return _xlapp; }
            set { _xlapp = value; }
        }

        public object BelveLiaObj
        {
            get { return _belveLiaObj; }
            set { _belveLiaObj = value; }
        }

        public int XlappVersionPidM
        {
            get { return _xlappVersionPidM; }
            set { _xlappVersionPidM = value; }
        }

        /// <summary>
        /// Base registry keys opened lazily by getSepKey and cached for later lookups; a key that
        /// fails to open stays null and is tried again on the next call.
        /// </summary>
        Microsoft.Win32.RegistryKey key64LM = null;
        Microsoft.Win32.RegistryKey key86LM = null;
        Microsoft.Win32.RegistryKey key64CU = null;
        Microsoft.Win32.RegistryKey key86CU = null;
        public CheckEventArgs CheckEventArgs { get; set; }
        public CheckController CheckController { get; set; }
        /// <summary>
        /// Static, so the text outlives this instance. Check fills it with the add-in report when
        /// an add-in is blamed and empties it on success, and ShwoDetail shows it.
        /// </summary>
        public static string ErrAddinList { get; set; }
        /// <summary>
        /// Static text from GetbelveLiaConditionVersion, refreshed near the end of each Check.
        /// </summary>
        public static string belveLiaConditionVersion { get; set; }

        /// <summary>
        /// Copies the descriptive fields from the plug-in item and takes its event args from the
        /// controller, so this instance reports into CheckController.CheckArg.
        /// </summary>
        public BELVELIACheck(CheckPlugInBase item, CheckController control)
        {
            Category = item.Category;
            IsRecoverable = item.IsRecoverable;
            Code = item.Code;
            Name = item.Name;
            Description = item.Description;
            CheckStep = item.CheckStep;
            Module = item.Module;
            CheckController = control;
            CheckEventArgs = CheckController.CheckArg;
            designerModuletlbPath = string.Format("{0}\\{1}", FileUtil.AssemblyDirectory, "IXRIRIA.MATRIX6.DesignerModule.tlb");
        }

        /// <summary>
        /// Drops the add-in object first, then quits and releases Excel. Both fields end up null,
        /// which is what lets CheckbelveLiaDesignModule start Excel again.
        /// </summary>
        public void Dispose()
        {
            if (_belveLiaObj != null)
            {
                ExcelCheck.releaseObject(_belveLiaObj);
                _belveLiaObj = null;
            }

            if (_xlapp != null)
            {
                // Quit is sent before the COM reference is released, so the Excel process started
                // by the probe is asked to close rather than only losing its reference.
                _xlapp.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, _xlapp, null);
                ExcelCheck.releaseObject(_xlapp);
                _xlapp = null;
            }
        }

        /// <summary>
        /// Runs one probe and writes its outcome through the ref result. Exceptions from the probe
        /// are swallowed, and in that case result keeps the value the caller passed in.
        /// CheckExcelAddin uses test mode to repeat the probe with a fresh Excel each time.
        /// </summary>
        public void BasicMatrixCheck(ref PeldeVia.Check.Model.CheckEventArgs args, ref bool result, bool isAddinTestMode = false)
        {
            try
            {
                // Setting _xlapp to null forces CheckbelveLiaDesignModule to launch a new Excel.
                // The previous instance is quit and released first.
                if (isAddinTestMode) { try { Dispose(); } catch { } _xlapp = null; }
                result = CheckbelveLiaDesignModule(args, isAddinTestMode);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Only a successful run outside test mode writes a message here, and it is the
                // success text. Failure text has already been added by CheckbelveLiaDesignModule,
                // and test-mode runs add nothing here.
                if (result)
                {
                    if (!isAddinTestMode)
                    {
                        if (!result)
                        {
                            SetModuleMsg(args, null, true, 2);
                        }
                        else
                        {
                            SetModuleMsg(args, null, false, 2);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Entry point for one check: probes the module, searches for conflicting Excel add-ins on
        /// add-in related failures, and records the condition version. It then reaches the finally
        /// block that quits Excel, stores CheckResult and raises the completion event.
        /// </summary>
        public override void Check()
        {
            bool result = false;
            CheckEventArgs args = CheckEventArgs;
            // Cleared because SetModuleMsg only appends; without this, text from an earlier run on
            // the same args would be kept.
            args.Message = string.Empty;
            try
            {
                BasicMatrixCheck(ref args, ref result, false);

                // The add-in search runs only for these codes, so failures such as MTXCIER002 or
                // MTXCIER013 skip it. The search starts Excel once with all other add-ins off and
                // then once per enabled add-in.
                if (!result && (ErrorCode == "MTXCIER005" || ErrorCode == "MTXCIER006" || ErrorCode == "MTXCIER007" || ErrorCode == "MTXCIER008" || ErrorCode == "MTXCIER009"))
                {
                    // Index 0 holds "True" when at least one add-in made the probe fail; index 2
                    // holds the five-field arrays of those add-ins.
                    object[] addinCheck = CheckExcelAddin();
                    if (addinCheck[0].ToString() == true.ToString())
                    {
                        // The probes inside CheckExcelAddin also write ErrorCode, so the suffix
                        // goes onto whatever code they left. For example, a last failing probe
                        // with MTXCIER005 gives MTXCIER005_MTXEXAI001.
                        ErrorCode += string.Format("_{0}", "MTXEXAI001");
                        // Index 2 is a list here, because index 0 becomes "True" only in the
                        // branch that adds an entry to it.
                        if (0 < (addinCheck[2] as List<string[]>).Count)
                        {
                            String AddInDetail = string.Empty;
                            foreach (string[] rs in (addinCheck[2] as List<string[]>))
                            {
                                if (string.IsNullOrEmpty(AddInDetail))
                                {
                                    // One line per add-in. rs[4] is the hive name, rs[0] the key
                                    // name from GetAddinList, rs[1] the description and rs[2] the
                                    // original LoadBehavior; only the first line has no leading
                                    // newline.
                                    AddInDetail = string.Format("key : ({0}), Description : ({1}), LoadBehavior : ({2})", (rs[0] == null ? "" : string.Format("{0}\\{1}", rs[4].ToString(), rs[0].ToString())), (rs[1] == null ? "" : rs[1].ToString()), (rs[2] == null ? "" : rs[2].ToString()));
                                }
                                else
                                {
                                    AddInDetail += string.Format("\nkey : ({0}), Description : ({1}), LoadBehavior : ({2})", (rs[0] == null ? "" : string.Format("{0}\\{1}", rs[4].ToString(), rs[0].ToString())), (rs[1] == null ? "" : rs[1].ToString()), (rs[2] == null ? "" : rs[2].ToString()));
                                }
                            }
                            // Adds the add-in list to the user-facing message as an error.
                            // ErrAddinList keeps a copy with a localized header for ShwoDetail.
                            SetModuleMsg(args, AddInDetail, true, 3);
                            ErrAddinList = string.Format("{0}\n\n{1} :\n{2}", MultiLanguagePack.LanguageManager.MSG_MATRIX_06_01, "Error Details", AddInDetail);
                            AddInDetail = null;
                        }
                    }
                    else
                    {
                        // Reached both when the probe with all other add-ins off still failed and
                        // when no single add-in was blamed.
                        args.Message += string.Format("\n\n{0}", "(+) Did not find an error cause in Excel AddIns.");
                    }
                }

                // Fetched on every run and kept in a static property. GetbelveLiaConditionVersion
                // returns a failure text instead of throwing, so this step does not abort the
                // check.
                belveLiaConditionVersion = GetbelveLiaConditionVersion();
            }
            catch { }
            finally
            {
                // A passing run clears the static add-in report so ShwoDetail shows nothing stale.
                // Dispose then quits the probe's Excel before the result is published.
                if (result) ErrAddinList = "";
                Dispose();
                CheckResult = result;
                // chack completed event.
                RaiseCheckComplete(this, CheckEventArgs);
            }
        }

        private void getSubKey(List<string[]> keyArrayAll, string KeyStr, string rRoot)
        {
            switch (rRoot)
            {
                case "HKCR":
                    break;
                case "HKCU":
                    break;
            }
        }

        /// <summary>
        /// Lists Excel add-in subkeys under KeyStrs in the given hive. It skips the product's own
        /// entries and, unless isNoCondition is set, those whose LoadBehavior is 0 or less. Each
        /// entry is string[5]: key name, description, LoadBehavior text, path relative to the hive,
        /// and hive name. Any exception ends the scan, and the entries gathered so far are
        /// returned.
        /// </summary>
        private List<string[]> GetAddinList(enRegRoot regType, string KeyStrs, bool isNoCondition = false)
        {
            List<string[]> keyArrayAll = new List<string[]>();
            RegistryKey sKey = null;
            try
            {
                // Only HKCU and HKLM are looked up; any other hive leaves sKey null and yields an
                // empty list.
                if (regType == enRegRoot.HKCU)
                {
                    sKey = getSepKey(is64, KeyStrs, regType);
                }
                else if (regType == enRegRoot.HKLM)
                {
                    sKey = getSepKey(is64, KeyStrs, regType);
                }

                if (sKey != null)
                {
                    if (sKey.GetSubKeyNames() != null)
                    {
                        foreach (string sKeyName in sKey.GetSubKeyNames())
                        {
                            // These names are left out, so CheckExcelAddin never switches off or
                            // blames them.
                            if (sKeyName == "ExcelModule.AddinModule" || sKeyName == "MATRIX6.ExcelModule" || sKeyName == "IXRIRIA.ZENRELIO" || sKeyName == "MatrixAgent.Combroker" || sKeyName == "MatrixApp.MatrixAppCtrl")
                                continue;

                            // Subkeys without a LoadBehavior value are not listed at all, even
                            // when isNoCondition is set.
                            if (sKey.OpenSubKey(sKeyName).GetValue("LoadBehavior") != null)
                            {
                                // A LoadBehavior that Convert.ToInt32 cannot convert throws, which
                                // stops the scan at this subkey.
                                if ((Convert.ToInt32(sKey.OpenSubKey(sKeyName).GetValue("LoadBehavior")) > 0 || isNoCondition))
                                {
                                    // CheckExcelAddin later passes index 3 to getSepKey to reopen
                                    // the key for writing, and writes index 2 back when restoring.
                                    keyArrayAll.Add(new string[5] { sKey.OpenSubKey(sKeyName).Name == null ? sKeyName : sKey.OpenSubKey(sKeyName).Name, sKey.OpenSubKey(sKeyName).GetValue("Description") == null ? "" : sKey.OpenSubKey(sKeyName).GetValue("Description").ToString(), sKey.OpenSubKey(sKeyName).GetValue("LoadBehavior") == null ? "" : sKey.OpenSubKey(sKeyName).GetValue("LoadBehavior").ToString(), string.Format("{0}\\{1}", KeyStrs, sKeyName), getRegRootStr(regType)});
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return keyArrayAll;
        }

        /// <summary>
        /// Returns the full hive name for the enum value, or an empty string for any other value;
        /// GetAddinList stores it as index 4 of each entry.
        /// </summary>
        private string getRegRootStr(enRegRoot regType)
        {
            string retVal = "";

            try
            {
                switch (regType)
                {
                    case enRegRoot.HKCC:
                        retVal = "HKEY_CURRENT_CONFIG";
                    break;
                    case enRegRoot.HKCR:
                        retVal = "HKEY_CLASSES_ROOT";
                    break;
                    case enRegRoot.HKCU:
                        retVal = "HKEY_CURRENT_USER";
                    break;
                    case enRegRoot.HKLM:
                        retVal = "HKEY_LOCAL_MACHINE";
                    break;
                    case enRegRoot.HKU:
                        retVal = "HKEY_USERS";
                    break;
                }
            }
            catch
            {

            }

            return retVal;
        }

        /// <summary>
        /// Opens key writable under HKCU or HKLM, in the 64-bit view when the is64 parameter is
        /// true and the 32-bit view otherwise. HKCR, HKU and HKCC give null. A null result, as for
        /// a missing key, makes the callers skip that entry.
        /// </summary>
        private RegistryKey getSepKey(bool is64, string key, enRegRoot regType)
        {
            RegistryKey retKey = null;
            if (key64LM == null)
            {
                try
                {
                    key64LM = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X64);
                }
                catch { }
            }
            if (key86LM == null)
            {
                try
                {
                    key86LM = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X86);
                }
                catch { }
            }
            if (key64CU == null)
            {
                try
                {
                    key64CU = RegistryExtensions.OpenBaseKey(RegistryHive.CurrentUser, RegistryExtensions.RegistryHiveType.X64);
                }
                catch { }
            }
            if (key86CU == null)
            {
                try
                {
                    key86CU = RegistryExtensions.OpenBaseKey(RegistryHive.CurrentUser, RegistryExtensions.RegistryHiveType.X86);
                }
                catch { }
            }
            try
            {
                switch (regType)
                {
                    case enRegRoot.HKCR:
                        break;
                    case enRegRoot.HKCU:
                        if (is64)
                        {
                            if(key64CU != null)
                                retKey = key64CU.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                        else
                        {
                            if(key86CU != null)
                                retKey = key86CU.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                        break;
                    case enRegRoot.HKLM:
                        if (is64)
                        {
                            if(key64LM != null)
                                retKey = key64LM.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                        else
                        {
                            if(key86LM != null)
                                retKey = key86LM.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                        break;
                    case enRegRoot.HKU:
                        break;
                    case enRegRoot.HKCC:
                        break;
                }
            }
            catch
            {
                // Fallback after an exception: opens the same path through Registry.CurrentUser or
                // Registry.LocalMachine, which use the process's own registry view. An exception
                // here is not caught and reaches the caller.
                if(retKey == null)
                {
                    switch (regType)
                    {
                        case enRegRoot.HKCR:
                            break;
                        case enRegRoot.HKCU:
                            retKey = Registry.CurrentUser.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            break;
                        case enRegRoot.HKLM:
                            retKey = Registry.LocalMachine.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            break;
                        case enRegRoot.HKU:
                            break;
                        case enRegRoot.HKCC:
                            break;
                    }
                }
            }
            return retKey;
        }

        /// <summary>
        /// Finds which other Excel add-ins stop the product's module from loading. It sets every
        /// enabled add-in from HKCU and HKLM to LoadBehavior 0 and checks that the module loads
        /// with all of them off. It then turns each add-in back on alone and probes again,
        /// recording any add-in under which the probe fails. Returns object[3]: [0] "True" or
        /// "False" for whether any add-in was blamed, [1] the result of the all-off probe, [2] the
        /// blamed entries.
        /// </summary>
        public object[] CheckExcelAddin()
        {
            object[] ret = new object[3];
            ret[0] = false.ToString();
            ret[1] = false.ToString();
            ret[2] = new List<string[]>();

            PeldeVia.Check.Model.CheckEventArgs checkEventArgs = new PeldeVia.Check.Model.CheckEventArgs();
            bool recoveryResult = false;
            bool hkcuRecheckResult = false;
            bool hklmRecheckResult = false;
            List<string[]> HKCUKeyArrays = new List<string[]>();
            List<string[]> HKLMKeyArrays = new List<string[]>();
            RegistryKey root = null;

            try
            {
                HKCUKeyArrays = GetAddinList(enRegRoot.HKCU, @"Software\\Microsoft\\Office\\Excel\\Addins", false);
                HKLMKeyArrays = GetAddinList(enRegRoot.HKLM, @"SOFTWARE\Microsoft\Office\Excel\Addins", false);

                foreach (string[] rs in HKCUKeyArrays)
                {
                    root = null;
                    root = getSepKey(is64, rs[3].ToString(), enRegRoot.HKCU);
                    if (root == null) continue;

                    // Each probe starts a new Excel, so the changed LoadBehavior is what that
                    // Excel reads at startup.
                    root.SetValue("LoadBehavior", 0, RegistryValueKind.DWord);
                }

                foreach (string[] rs in HKLMKeyArrays)
                {
                    root = null;
                    root = getSepKey(is64, rs[3].ToString(), enRegRoot.HKLM);
                    if (root == null) continue;

                    root.SetValue("LoadBehavior", 0, RegistryValueKind.DWord);
                }

                recoveryResult = false;

                // The test probes write to this separate args object, so their messages stay out
                // of the CheckEventArgs that Check reports.
                checkEventArgs.AllStep = CheckEventArgs.AllStep;
                checkEventArgs.Command = CheckEventArgs.Command;
                checkEventArgs.DetailMessage = CheckEventArgs.DetailMessage;
                checkEventArgs.item = CheckEventArgs.item;
                checkEventArgs.Message = CheckEventArgs.Message;
                checkEventArgs.Module = CheckEventArgs.Module;
                checkEventArgs.ResultXML = CheckEventArgs.ResultXML;
                checkEventArgs.Step = CheckEventArgs.Step;
                checkEventArgs.Title = CheckEventArgs.Title;
                checkEventArgs.Type = CheckEventArgs.Type;

                // Baseline with all other add-ins off. Test mode disposes the current Excel first,
                // so the probe launches a new one.
                BasicMatrixCheck(ref checkEventArgs, ref recoveryResult, true);

                // If the module fails even with every other add-in off, no add-in can be blamed.
                // ret[0] stays "False", and the finally block still restores the original values
                // before the return completes.
                if (!recoveryResult)
                {
                    ret[0] = false.ToString();
                    ret[1] = recoveryResult;
                    ret[2] = null;
                    return ret;
                }

                // Re-enables one add-in at a time with its original LoadBehavior and switches it
                // off again after the probe, so each probe runs with exactly one listed add-in
                // active. For example, with add-ins A and B the probes run with only A, then with
                // only B.
                foreach (string[] rs in HKCUKeyArrays)
                {
                    // Reset before every probe: a probe that throws leaves the ref result
                    // unchanged, and a stale true from an earlier add-in would otherwise hide this
                    // one.
                    hkcuRecheckResult = false;
                    root = null;
                    root = getSepKey(is64, rs[3], enRegRoot.HKCU);
                    if (root == null) continue;

                    // rs[2] is the LoadBehavior text recorded by GetAddinList, converted back to
                    // the DWord originally stored.
                    root.SetValue("LoadBehavior", Convert.ToInt32(rs[2]), RegistryValueKind.DWord);

                    BasicMatrixCheck(ref checkEventArgs, ref hkcuRecheckResult, true);
                    if (!hkcuRecheckResult)
                    {
                        ret[0] = true.ToString();
                        if (ret[2] == null) ret[2] = new List<string[]>();
                        (ret[2] as List<string[]>).Add(rs);
                    }

                    root.SetValue("LoadBehavior", 0, RegistryValueKind.DWord);
                }

                // Same pass for machine-wide add-ins, run after all HKCU add-ins; each HKLM add-in
                // is tested while every HKCU one is off again.
                foreach (string[] rs in HKLMKeyArrays)
                {
                    hklmRecheckResult = false;
                    root = null;
                    root = getSepKey(is64, rs[3], enRegRoot.HKLM);
                    if (root == null) continue;

                    root.SetValue("LoadBehavior", Convert.ToInt32(rs[2]), RegistryValueKind.DWord);

                    BasicMatrixCheck(ref checkEventArgs, ref hklmRecheckResult, true);
                    if (!hklmRecheckResult)
                    {
                        ret[0] = true.ToString();
                        if (ret[2] == null) ret[2] = new List<string[]>();
                        (ret[2] as List<string[]>).Add(rs);
                    }

                    root.SetValue("LoadBehavior", 0, RegistryValueKind.DWord);
                }

                ret[1] = recoveryResult;
            }
            catch (Exception ex)
            {
                // ret[1] becomes a string here: the earlier value followed by the exception line,
                // for example "False" then the CheckExcelAddin Exception text. ret[0] and ret[2]
                // keep what was set before the failure.
                ret[1] = ret[1] + string.Format("\n\n{0} :: {1}", "CheckExcelAddin Exception", ex.Message.ToString());
            }
            finally
            {
                // Puts every listed add-in back to the LoadBehavior it had before the scan,
                // whether the scan finished, returned early or threw. Keys that cannot be opened
                // are skipped.
                foreach (string[] rs in HKCUKeyArrays)
                {
                    root = null;
                    root = getSepKey(is64, rs[3], enRegRoot.HKCU);
                    if (root == null) continue;
                    root.SetValue("LoadBehavior", Convert.ToInt32(rs[2]), RegistryValueKind.DWord);
                }

                foreach (string[] rs in HKLMKeyArrays)
                {
                    root = null;
                    root = getSepKey(is64, rs[3], enRegRoot.HKLM);
                    if (root == null) continue;
                    root.SetValue("LoadBehavior", Convert.ToInt32(rs[2]), RegistryValueKind.DWord);
                }

                if (HKCUKeyArrays != null) HKCUKeyArrays = null;
                if (HKLMKeyArrays != null) HKLMKeyArrays = null;
                if (root != null) root = null;

            }
            return ret;
        }

        /// <summary>
        /// Collects the product's COM registrations from HKCR: keys whose names start with the
        /// listed prefixes, plus the CLSID key each one points to. It adds the HKCU add-in key,
        /// hands the list to Register.UnregisterAll and then clears Excel's DisabledItems. Each
        /// list entry pairs a path with its hive name. Any exception ends the pass and is only
        /// written to the debug output.
        /// </summary>
        public static void MatrixUnregister()
        {
            RegistryKey root = Microsoft.Win32.Registry.ClassesRoot;
            string sName = string.Empty;
            List<string[]> sArray = new List<string[]>();

            try
            {
                if (root.GetSubKeyNames() != null)
                {
                    foreach (var s in root.GetSubKeyNames())
                    {
                        if (s.StartsWith("IXRIRIA.MATRIX6"))
                        {
                            sArray.Add(new string[2] { s, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s) != null)
                            {
                                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID") != null)
                                {
                                    // The default value of the ProgID's CLSID subkey names the
                                    // class, so its key under CLSID is listed as well.
                                    sName = string.Format("CLSID\\{0}", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID").GetValue(null).ToString());
                                }
                            }

                            if (!string.IsNullOrEmpty(sName))
                            {
                                sArray.Add(new string[2] { sName, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });

                            }
                        }
                        else if (s.StartsWith("ExcelModule.AddinModule"))
                        {
                            sArray.Add(new string[2] { s, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s) != null)
                            {
                                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID") != null)
                                {
                                    sName = string.Format("CLSID\\{0}", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID").GetValue(null).ToString());
                                }
                            }

                            if (!string.IsNullOrEmpty(sName))
                            {
                                sArray.Add(new string[2] { sName, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            }
                        }
                        else if (s.StartsWith("WindowInfo"))
                        {
                            sArray.Add(new string[2] { s, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s) != null)
                            {
                                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID") != null)
                                {
                                    sName = string.Format("CLSID\\{0}", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID").GetValue(null).ToString());
                                }
                            }

                            if (!string.IsNullOrEmpty(sName))
                            {
                                sArray.Add(new string[2] { sName, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            }
                        }
                        else if (s.StartsWith("MatrixAgent.ComBroker"))
                        {
                            sArray.Add(new string[2] { s, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s) != null)
                            {
                                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID") != null)
                                {
                                    sName = string.Format("CLSID\\{0}", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID").GetValue(null).ToString());
                                }
                            }

                            if (!string.IsNullOrEmpty(sName))
                            {
                                sArray.Add(new string[2] { sName, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });

                            }
                        }
                        else if (s.StartsWith("MatrixApp.MatrixAppCtrl"))
                        {
                            sArray.Add(new string[2] { s, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s) != null)
                            {
                                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID") != null)
                                {
                                    sName = string.Format("CLSID\\{0}", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID").GetValue(null).ToString());
                                }
                            }

                            if (!string.IsNullOrEmpty(sName))
                            {
                                sArray.Add(new string[2] { sName, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });

                            }
                        }

                        // Reset for every name, so a CLSID found for one key is not added again
                        // for a later key that has none.
                        sName = string.Empty;
                    }
                }

                // Tagged HKCU, unlike the HKCR entries collected above.
                sArray.Add(new string[2] { @"SOFTWARE\Microsoft\Office\Excel\Addins\ExcelModule.AddinModule", IXRIRIA.Trace.enRegRoot.HKCU.ToString() });

                PeldeVia.Common.Register.UnregisterAll(sArray, "belveLia");

                MatrixAddinDisableditemSet();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("MatrixUnregister Error ! : {0}", ex.Message);
            }
        }

        /// <summary>
        /// Same pass as MatrixUnregister, using the prefixes and HKCU add-in key of the
        /// MATRIX6.ExcelModule registration.
        /// </summary>
        public static void MatrixUnregister6()
        {
            RegistryKey root = Microsoft.Win32.Registry.ClassesRoot;
            string sName = string.Empty;
            List<string[]> sArray = new List<string[]>();

            try
            {
                if (root.GetSubKeyNames() != null)
                {
                    foreach (var s in root.GetSubKeyNames())
                    {
                        if (s.StartsWith("IXRIRIA.MATRIX6"))
                        {
                            sArray.Add(new string[2] { s, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s) != null)
                            {
                                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID") != null)
                                {
                                    sName = string.Format("CLSID\\{0}", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID").GetValue(null).ToString());
                                }
                            }

                            if (!string.IsNullOrEmpty(sName))
                            {
                                sArray.Add(new string[2] { sName, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });

                            }
                        }
                        else if (s.StartsWith("MATRIX6.ExcelModule"))
                        {
                            sArray.Add(new string[2] { s, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s) != null)
                            {
                                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID") != null)
                                {
                                    sName = string.Format("CLSID\\{0}", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID").GetValue(null).ToString());
                                }
                            }

                            if (!string.IsNullOrEmpty(sName))
                            {
                                sArray.Add(new string[2] { sName, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            }
                        }
                        else if (s.StartsWith("WindowInfo"))
                        {
                            sArray.Add(new string[2] { s, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s) != null)
                            {
                                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID") != null)
                                {
                                    sName = string.Format("CLSID\\{0}", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(s).OpenSubKey("CLSID").GetValue(null).ToString());
                                }
                            }

                            if (!string.IsNullOrEmpty(sName))
                            {
                                sArray.Add(new string[2] { sName, IXRIRIA.Trace.enRegRoot.HKCR.ToString() });
                            }
                        }

                        sName = string.Empty;
                    }
                }

                sArray.Add(new string[2] { @"SOFTWARE\Microsoft\Office\Excel\Addins\MATRIX6.ExcelModule", IXRIRIA.Trace.enRegRoot.HKCU.ToString() });

                PeldeVia.Common.Register.UnregisterAll(sArray, "belveLia");

                MatrixAddinDisableditemSet();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("MatrixUnregister Error ! : {0}", ex.Message);
            }
        }

        /// <summary>
        /// Deletes the Resiliency\DisabledItems key under HKCU for each Office folder from 10.0
        /// through 16.0. Each version has its own try, so a failure for one does not stop the rest.
        /// </summary>
        public static void MatrixAddinDisableditemSet()
        {
            string disableKey = string.Empty;

            for (int i = 10; i <= 16; i++)
            {
                try
                {
                    disableKey = string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Resiliency\DisabledItems", i);
                    // Checked first because DeleteSubKeyTree throws when the key is missing.
                    if (Registry.CurrentUser.OpenSubKey(disableKey) != null) Registry.CurrentUser.DeleteSubKeyTree(disableKey);
                }
                catch { }
            }
        }

        /// <summary>
        /// Applies RecoverXLSettings to each Office folder from 10.0 through 16.0; a failure for
        /// one version does not stop the others.
        /// </summary>
        public static void ExcelOptionSet()
        {
            for (int i = 10; i <= 16; i++)
            {
                try
                {
                    RecoverXLSettings(i);
                }
                catch { }
            }
        }
        /// <summary>
        /// Edits the HKCU Excel Options key for one Office version. It sets DDEAllowed to 1 for
        /// 16.0 and later, sets bits 2 and 64 in the Options value, and sets ShowWindowsInTaskbar
        /// to 1. If the key does not exist, reg is null, the first access throws, and the catch
        /// leaves nothing written; any other failure stops the method at that step.
        /// </summary>
        private static void RecoverXLSettings(int appVersion)
        {
            try
            {
                if (!(appVersion > 0)) return;

                String regPath = String.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", appVersion);

                RegistryKey reg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regPath, true);

                if (appVersion >= 16)
                {
                    reg.SetValue("DDEAllowed", 1);
                }
                Object val = reg.GetValue("Options");
                int iVal = 0;
                // A missing Options value is treated as 343, which already has bits 2 and 64, so
                // 343 is written back unchanged; a stored 1 would become 67. A value of zero or
                // less is left as it is. The int cast throws for a value not stored as a DWord.
                if (val == null)
                    val = 343;
                iVal = (int)val;
                if (iVal > 0)
                {

                    iVal |= 64;
                    iVal |= 2;
                    reg.SetValue("Options", iVal);
                    Object aa = reg.GetValue("Options");
                }

                reg.SetValue("ShowWindowsInTaskbar", 1);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Starts BIUpdate.exe from the local install path, using a command line built from the
        /// main browser's server URL, its language and the main window handle. A failed launch is
        /// reported in a message box instead of being thrown.
        /// </summary>
        private void MatrixRecover()
        {
            string userId = "";
            string parameter = "";
            string encUserId = "";
            string encPwd = "";
            int isExecute = 0;

            string baseUrl;
            string localPath;
            string languageCode;

            baseUrl = PeldeVia.UI.frmMainBrowser.baseUrl;
            localPath = PeldeVia.UI.frmMainBrowser.localPath;
            // Falls back to "ko" when no language code is set.
            languageCode = !string.IsNullOrEmpty(PeldeVia.UI.frmMainBrowser.langCode) == true ? PeldeVia.UI.frmMainBrowser.langCode : "ko";

            string url = baseUrl + "/servlet/Download.maf";

            userId = string.Format("\"{0}\\BIUpdate.exe\"", localPath);
            encUserId = "binary/belveLia/";
            encPwd = "\"i-MATRIX Update\"";
            isExecute = 1;
            url = baseUrl + "/servlet/Download.maf";
            // Argument order: download URL, the binary/belveLia/ folder, the setup XML name, 0,
            // the quoted window title, 1, the language code and the controller's main window
            // handle. The executable path in userId is quoted so that a path with spaces stays one
            // argument.
            parameter = string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", url, encUserId, "MTXViewSetup.xml", 0, encPwd, isExecute, languageCode, this.CheckController.MainHandle);

            try
            {
                int nRet = ShellExecute(IntPtr.Zero, "open", userId, parameter, "", ShowCommands.SW_SHOW);
                if (nRet <= 32)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("Please check 'BIUpdate.exe'\nPath : {0}", userId), "Log Tracer", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Please check 'BIUpdate.exe'\nPath : {0}\n\nError Message : {1}", userId, ex.Message), "Log Tracer", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Shows the add-in report from the last failing Check in a modal, top-most window. It does
        /// nothing when ErrAddinList is empty and swallows any display error.
        /// </summary>
        public static void ShwoDetail()
        {
            try
            {
                if (!string.IsNullOrEmpty(ErrAddinList))
                {
                    IXRIRIA.Trace.frmDetail frmdetail = new IXRIRIA.Trace.frmDetail(ErrAddinList, "i-MATRIX :: Check Result of Excel Add-ins", true);
                    frmdetail.TopMost = true;
                    frmdetail.ShowDialog();
                }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs MatrixUnregister and then MatrixRecover through one multicast delegate. Invocation
        /// follows the order in which they were combined, so registrations are removed before the
        /// updater starts.
        /// </summary>
        public override void Recover()
        {
            try
            {
                recoverDelegate recoverBefore = MatrixUnregister;
                recoverBefore += MatrixRecover;
                recoverBefore();
            }
            catch { }
            finally { }
        }

        private delegate void recoverDelegate();

        /// <summary>
        /// Appends text to args.Message and sets args.Type to ERR or CHK. For errors, isCheckStep
        /// picks the text: 1 and 2 share a header but differ in details, 3 lists detailMSG as
        /// add-in detail, and 99 is used when Excel could not be created. Any other value adds no
        /// text before the code. detailMSG is used only by step 3 and on success.
        /// </summary>
        private void SetModuleMsg(PeldeVia.Check.Model.CheckEventArgs args, string detailMSG, bool isError = true, int isCheckStep = 0)
        {
            string path = FileUtil.AssemblyDirectory;
            if (isError)
            {
                args.Type = IXRIRIA.Trace.enTraceType.ERR.ToString();
                switch (isCheckStep)
                {
                    case 1:
                        // MSG_MATRIX_02_03 is a format string that takes the assembly directory as
                        // {0}.
                        args.Message += string.Format(MultiLanguagePack.LanguageManager.MSG_MATRIX_02_03, path);
                        args.Message += string.Format("\n\n{0}", "Error Details : ");
                        args.Message += string.Format("\n{0}", MultiLanguagePack.LanguageManager.MSG_MATRIX_02_04);
                        break;
                    case 2:
                        args.Message += string.Format(MultiLanguagePack.LanguageManager.MSG_MATRIX_02_03, path);
                        args.Message += string.Format("\n\n{0}", "Error Details : ");
                        args.Message += string.Format("\n{0}", MultiLanguagePack.LanguageManager.MSG_MATRIX_02_05);
                        break;
                    case 3:
                        args.Message += string.Format("\n{0}", "Excel Addin Error : ");
                        args.Message += string.Format("\n\n{0}", "Error Details : ");
                        args.Message += string.Format("\n{0}", detailMSG);
                        break;
                    case 99:
                        args.Message += MultiLanguagePack.LanguageManager.MSG_CLIENT_OP_01_01;
                        args.Message += string.Format("\n\n{0}", "Error Details : ");
                        args.Message += string.Format("\n{0}", MultiLanguagePack.LanguageManager.MSG_MATRIX_02_06);
                        break;
                }
                // The current ErrorCode goes last, so it has to be set before this call, as
                // CheckbelveLiaDesignModule does.
                if (!string.IsNullOrEmpty(ErrorCode)) args.Message += string.Format("\n\nMATRX ErrorCode: {0}", ErrorCode);
            }
            else
            {
                args.Type = IXRIRIA.Trace.enTraceType.CHK.ToString();
                args.Message += MultiLanguagePack.LanguageManager.MSG_MATRIX_02_07;
                if (!string.IsNullOrEmpty(detailMSG))
                {
                    args.Message += string.Format("\n\n{0}", "Success Details : ");
                    args.Message += string.Format("\n{0}", detailMSG);
                }
            }
        }

        /// <summary>
        /// Returns true only when all of these hold: Excel starts, its COMAddIns lists
        /// "belveLia6.ExcelModule", that add-in exposes a non-null Object with a non-null Property,
        /// and the tlb file exists next to the assembly. Codes: 002 Excel not started, 004
        /// COMAddIns unreadable, 005 add-in absent, 006 Object null, 012 Property null, 013 tlb
        /// missing. If _xlapp is already set, nothing is checked and false is returned.
        /// </summary>
        private bool CheckbelveLiaDesignModule(PeldeVia.Check.Model.CheckEventArgs args, bool isAddinTestMode = false)
        {
            bool blnReturnValue = false;

            //Excel 의 콤 어드인 객체를 받아올 수 있도록 구성한다.
            object objComAddIns = null;
            object[] objs = null;

            try
            {
                // Callers that probe more than once reach this branch by clearing _xlapp first, as
                // test-mode BasicMatrixCheck does through Dispose.
                if (_xlapp == null)
                {
                    // Before Excel starts, SetAddinModule clears DisabledItems, writes the HKCR
                    // registration and sets the add-in's LoadBehavior to 3, so the new Excel will
                    // try to load it.
                    bool isRemove = false;
                    //Excel에서 객체 가져오기 : 레지스트리에 등록된 이름으로 실행
                    SetAddinModule(isRemove, false, isAddinTestMode);

                    // Up to four attempts, 500 ms apart. attemptCount values 0, 1 and 2 each lead
                    // to a sleep and another try; after the fourth failure, 2 < 3 ends the loop,
                    // after about 1.5 s of waiting in all.
                    int attemptCount = 0;
                    while (true)
                    {
                        Type exlType = null;

                        try
                        {
                            // An unregistered ProgID makes this return null rather than throw, so
                            // CreateInstance below fails and the attempt is retried. An exception
                            // here is rethrown and lands in the outermost catch.
                            exlType = Type.GetTypeFromProgID("Excel.Application");
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                        try
                        {
                            _xlapp = Activator.CreateInstance(exlType);

                            uint processId;
                            IntPtr ip = new IntPtr(0);
                            // Excel's Hwnd property gives the main window handle, which
                            // GetWindowThreadProcessId turns into the process id for the trace.
                            ip = new IntPtr((int)(_xlapp.GetType().InvokeMember("Hwnd", BindingFlags.GetProperty, null, _xlapp, null)));
                            GetWindowThreadProcessId(ip, out processId);

                            XlappVersionPidM = (int)processId;
                            if (XlappVersionPidM != -1)
                            {
                                if (this.CheckController.main != null)
                                {
                                    try
                                    {
                                        this.CheckController.main.AppendText(0, Misc.MakeScriptForProcDBG("BelveLiaCheck", "CheckbelveLiaDesignModule", "EXCEL.EXE", XlappVersionPidM));
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception e2)
                        {
                        }
                        // Stops as soon as an instance exists. An exception after CreateInstance,
                        // for example while reading Hwnd, still leaves _xlapp set and counts as
                        // started.
                        if (_xlapp != null)
                            break;

                        if (2 < attemptCount)
                            break;
                        else
                            ++attemptCount;

                        System.Threading.Thread.Sleep(500);
                    }
                    if (_xlapp == null)
                    {
                        blnReturnValue = false;
                        ErrorCode = "MTXCIER002";
                        SetModuleMsg(args, null, true, 99);

                        return blnReturnValue;
                    }

                    try
                    {
                        // If reading COMAddIns throws, objComAddIns is still null, so the handler
                        // reports MTXCIER004 and returns.
                        objComAddIns = GetAddinObj(_xlapp, objs);
                    }
                    catch (Exception ex)
                    {
                        if (objComAddIns == null)
                        {
                            blnReturnValue = false;
                            ErrorCode = "MTXCIER004";
                            SetModuleMsg(args, null, true, 1);
                            blnReturnValue = false;
                            return blnReturnValue;

                        }
                    }
                    try
                    {
                        object comAddInsMatrix = null;
                        object comAddInsObject = null;
                        object comAddInsProperty = null;
                        object[] itemArgs = { "belveLia6.ExcelModule" };
                        // Looks the add-in up by its registered name in Excel's COMAddIns
                        // collection. If Item throws, the catch below reports MTXCIER005.
                        comAddInsMatrix = objComAddIns.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, objComAddIns, itemArgs);
                        if (comAddInsMatrix != null)
                        {
                            try
                            {
                                comAddInsObject = comAddInsMatrix.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, comAddInsMatrix, null);

                                if (comAddInsObject == null)
                                {
                                    ErrorCode = "MTXCIER006";
                                    throw new Exception(ErrorCode);
                                }

                                comAddInsProperty = comAddInsObject.GetType().InvokeMember("Property", BindingFlags.GetProperty, null, comAddInsObject, null);

                                if (comAddInsProperty == null)
                                {
                                    ErrorCode = "MTXCIER012";
                                    throw new Exception(ErrorCode);
                                }
                                else
                                {
                                    if (!File.Exists(designerModuletlbPath))
                                    {
                                        ErrorCode = "MTXCIER013";
                                        throw new Exception(ErrorCode);
                                    }
                                }

                                blnReturnValue = true;
                            }
                            catch (Exception ex)
                            {
                                // ErrorCode becomes the exception message. For the three checks
                                // above that is the code itself; any other exception, such as a
                                // failing InvokeMember, leaves its raw message, which Check's code
                                // list does not match.
                                ErrorCode = ex.Message.ToString();
                                blnReturnValue = false;
                                SetModuleMsg(args, null, true, 1);
                            }


                            // Returns here whether the checks passed or not; the lines below run
                            // only when Item returned null.
                            return blnReturnValue;
                        }
                        if (blnReturnValue)
                            blnReturnValue = false;
                        // Item returned null, so the same code is used as when Item throws.
                        ErrorCode = "MTXCIER005";
                        SetModuleMsg(args, null, true, 1);
                    }
                    catch (Exception ex)
                    {
                        ErrorCode = "MTXCIER005";
                        SetModuleMsg(args, null, true, 1);
                    }
                }

            }
            catch (Exception ex)
            {
                // Reached by the rethrow from the ProgID lookup. ErrorCode is not changed here,
                // and blnReturnValue stays false.
                SetModuleMsg(args, MultiLanguagePack.LanguageManager.MSG_MATRIX_02_08, true, 1);
            }
            finally
            {
            }

            return blnReturnValue;
        }

        /// <summary>
        /// Reports whether a COM object can be created for the belveLiaContainer.ApplicationWindow
        /// ProgID. The object is not kept, because the finally block clears _belveLiaObj; any
        /// exception gives false.
        /// </summary>
        private bool CheckbelveLiaContainer(PeldeVia.Check.Model.CheckEventArgs args, bool isMesasge = true)
        {
            bool result = false;

            Type t = null;

            try
            {
                t = Type.GetTypeFromProgID("belveLiaContainer.ApplicationWindow");
                _belveLiaObj = CreateInstance(t);

                if (_belveLiaObj != null)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                result = false;
            }
            finally
            {
                if (t != null) t = null;
                if (_belveLiaObj != null) _belveLiaObj = null;
            }

            return result;
        }

        /// <summary>
        /// Same creation test as CheckbelveLiaContainer, for the MatrixApp.MatrixAppCtrl ProgID;
        /// _type and _belveLiaObj are both cleared afterwards.
        /// </summary>
        private bool CheckbelveLiaApp(PeldeVia.Check.Model.CheckEventArgs args)
        {
            bool blnReturnValue = false;

            try
            {
                _type = Type.GetTypeFromProgID("MatrixApp.MatrixAppCtrl");
                _belveLiaObj = CreateInstance(_type);

                if (_belveLiaObj != null)
                {
                    blnReturnValue = true;
                }
                else
                {
                    blnReturnValue = false;

                }
            }
            catch (Exception ex)
            {
                blnReturnValue = false;
            }
            finally
            {
                if (_type != null) _type = null;
                if (_belveLiaObj != null) _belveLiaObj = null;
            }
            return blnReturnValue;
        }

        /// <summary>
        /// Reads Excel's COMAddIns property late-bound; exceptions reach the caller.
        /// </summary>
        private object GetAddinObj(object obj, object[] arg)
        {
            return obj.GetType().InvokeMember("COMAddIns", BindingFlags.GetProperty, null, obj, null);
        }

        /// <summary>
        /// Reads the condition config XML from the check server URL and returns one line with the
        /// text of its Version and Date elements. If an element occurs more than once the last one
        /// wins, and a missing element leaves its part empty. Any read or network error gives a
        /// failure line with the exception message.
        /// </summary>
        public static string GetbelveLiaConditionVersion()
        {
            string returnVal = "";
            string conditionMajorVersion = "";
            string conditionDate = "";

            string configUrl = string.Format(@"{0}/belveLia/condition/js/belveLiaConditionConfig.xml", IXRIRIA.Trace.frmMain.ChkServerVal);
            try
            {
                // XmlTextReader accepts a URL, so the file is fetched from the server directly;
                // any DTD is ignored rather than processed.
                XmlTextReader configReader = new XmlTextReader(configUrl);
                configReader.DtdProcessing = DtdProcessing.Ignore;
                while (configReader.Read())
                {
                    if (configReader.NodeType == XmlNodeType.Element)
                    {
                        if (configReader.Name == "Version")
                        {
                            conditionMajorVersion = configReader.ReadElementContentAsString();
                        }
                        else if (configReader.Name == "Date")
                        {
                            conditionDate = configReader.ReadElementContentAsString();
                        }
                    }
                }

                returnVal = string.Format("i-MATRIX Condition Version : {0}, Update Date : {1}", conditionMajorVersion, conditionDate);
            }
            catch (Exception ex)
            {
                returnVal = string.Format("Failed to get i-MATRIX condition version : {0}", ex.Message);
            }

            return returnVal;
        }

        /// <summary>
        /// Registers or removes the product's Excel add-in in the registry. Without isRemove, it
        /// clears DisabledItems for Office 10.0 to 16.0, writes the HKCR ProgID key with its CLSID,
        /// sets the HKCU add-in's LoadBehavior to 3 if that key exists, and with isAddin sets
        /// UseAddin to true. With isRemove, it deletes the HKCR key and sets LoadBehavior to 0 and
        /// UseAddin to false. Each group of steps has its own catch, so one failing group does not
        /// stop the next.
        /// </summary>
        public static void SetAddinModule(bool isRemove = false, bool isAddin = false, bool isAddinTestMode = false)
        {
            string VstoKey = "belveLia6.ExcelModule";
            string VstoKey2 = "belveLia6.ExcelModule";
            string disableKey = "";
            string ExcelAddInKey = "IXRIRIA.MATRIX6.ExcelModule.AddinModule";
            string CLSID = "{FB171952-C83A-4BCD-8230-1722F683D5BA}";
            string ExcelModuleKey = @"Software\Microsoft\Office\Excel\Addins\" + VstoKey;

            try
            {
                if (!isRemove)
                {
                    for (int i = 10; i <= 16; i++)
                    {
                        try
                        {
                            disableKey = string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Resiliency\DisabledItems", i);
                            if (Registry.CurrentUser.OpenSubKey(disableKey) != null) Registry.CurrentUser.DeleteSubKeyTree(disableKey);
                        }
                        catch { }
                    }

                    try
                    {
                        // CreateSubKey opens the key if it already exists, so a rerun just
                        // overwrites the default value; the second call writes the default value
                        // of the CLSID subkey.
                        RegistryKey root = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(VstoKey);

                        root.SetValue("", ExcelAddInKey);
                        root = Registry.ClassesRoot.CreateSubKey(VstoKey + "\\CLSID");
                        root.SetValue("", CLSID);
                    }
                    catch { }

                    try
                    {
                        // The add-in key is only updated, never created; LoadBehavior 3 is the
                        // Office value for loading the add-in at startup.
                        RegistryKey sKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ExcelModuleKey, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);

                        if (sKey != null)
                        {
                            sKey.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                        }

                        
                        // The UseAddin flag is written only when the caller asks for it and the
                        // product's HKCU key already exists.
                        if (isAddin)
                        {
                            sKey = Registry.CurrentUser.OpenSubKey(@"Software\IXRIRIA\belveLia", RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (sKey != null)
                            {
                                sKey.SetValue("UseAddin", true);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        // Deleted only when present, because DeleteSubKeyTree throws for a missing
                        // key.
                        if (Registry.ClassesRoot.OpenSubKey(VstoKey) != null) Registry.ClassesRoot.DeleteSubKeyTree(VstoKey);
                        if (Registry.ClassesRoot.OpenSubKey(VstoKey2) != null) Registry.ClassesRoot.DeleteSubKeyTree(VstoKey2);
                    }
                    catch { }

                    try
                    {
                        // As in the install branch, the HKCU add-in key and the product key are
                        // changed only if they already exist.
                        RegistryKey sKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ExcelModuleKey, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);

                        if (sKey != null)
                        {
                            sKey.SetValue("LoadBehavior", 0, RegistryValueKind.DWord);
                        }

                        sKey = Registry.CurrentUser.OpenSubKey(@"Software\IXRIRIA\belveLia", RegistryKeyPermissionCheck.ReadWriteSubTree);
                        if (sKey != null)
                        {
                            sKey.SetValue("UseAddin", false);
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
