/*
 * Checks for an installed runtime by probing six registry locations in turn and writing a numbered
 * detail entry for each. For the two ProgID keys it also creates a COM object from a fixed CLSID.
 * Check() calls CheckSilverlight, stores the boolean in CheckResult and raises check-complete from
 * a finally block. The shared CheckEventArgs carries a localized summary followed by the collected
 * details. CheckVer reads the Version value under the same path as the first key and accepts it
 * only when it begins with "5". Recover does nothing.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.Trace;
using PeldeVia.Check.Model;
using System;
using System.Runtime.InteropServices;


namespace PeldeVia.Check.CheckTask
{
    /// <summary>
    /// Check Item Class
    /// </summary>
    /// <remarks>
    ///  1. 검사(Check())
    ///  2. 복구(Recover())
    /// </remarks>
    public class SilverlightCheck : CheckPlugInBase
    {
        #region Properity Member
        /// <summary>
        /// Taken from the controller's CheckArg; CheckSilverlight replaces its Message on every
        /// run, so text left by an earlier check is lost.
        /// </summary>
        public CheckEventArgs CheckEventArgs { get; set; }
        public CheckController CheckController { get; set; }
        #endregion
        #region Construct

        public SilverlightCheck(CheckPlugInBase item, CheckController control)
        {
            this.Category = item.Category;
            this.IsRecoverable = item.IsRecoverable;
            this.Code = item.Code;
            this.Name = item.Name;
            this.Description = item.Description;
            this.CheckStep = item.CheckStep;
            this.Module = item.Module;

            this.CheckController = control;
            this.CheckEventArgs = this.CheckController.CheckArg;

            InitializeSilverlightCheck();
        }
        private void InitializeSilverlightCheck()
        {
        }
        #endregion
        #region Method
        /* Error Code
        1 : RegistryKey : HKEY_Local_Machine\Software\Wow6432Node\Microsoft\Silverlight
        2 : RegistryKey : HKEY_Class_Root\Installer\Products\D7314F9862C648A4DB8BE2A5B47BE100
        3 : RegistryKey : HKEY_Local_Machine\SOFTWARE\Classes\Installer\Products\D7314F9862C648A4DB8BE2A5B47BE100
        4 : RegistryKey : HKEY_Class_Root\TypeLib\{283C8576-0726-4DBC-9609-3F855162009A}
        5 : RegistryKey : HKEY_Class_Root\AgControl.AgControl
        6 : RegistryKey : HKEY_Class_Root\AgControl.AgControl.5.1
        */

        /// <summary>
        /// 검사
        /// </summary>
        public override void Check()
        {
            // Stays false if CheckSilverlight throws, so the finally block then reports failure.
            bool result = false;
            CheckEventArgs args = this.CheckEventArgs;

            try
            {
                // silverlight 설치 관련 (검사)
                result = CheckSilverlight(args);


            }
            catch (Exception ex)
            {
                
            }
            finally
            {
                // Runs on every path, so CheckResult and the completion event are updated even
                // after an exception.
                this.CheckResult = result;
                
                // UI갱신
                CheckEventArgs.Command = enChkCommand.cmdCheckComplete;
                RaiseCheckComplete(this, CheckEventArgs);
            }
        }

        #region 내부 함수
        /// <summary>
        /// 실버라이트 설치 관련 (검사)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool CheckSilverlight(CheckEventArgs args)
        {
            // The first key sets this to true or false. Each later key can only clear it: the
            // found branches leave it unchanged. So it ends true only if all six checks pass.
            // Example: keys 1, 2, 4, 5 and 6 found but key 3 missing gives false, and the details
            // still list all six.
            bool result = false;

            //OS가 64비트라면
            bool win64 = !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
            // Collects the detail text; each entry begins with a blank line and the key number, 1
            // to 6, passed to the localized format.
            string msg = "";
            // PROCESSOR_ARCHITEW6432 is set only for a 32-bit process on 64-bit Windows. In that
            // case win64 is true and the Wow6432Node path is used; on 32-bit Windows the variable
            // is absent and the plain path is used.
            string RegPath = "";
            try
            {
                //윈도우 버전별 설치 경로가 달라서 체크 해야 한다.
                if (win64)
                {
                    RegPath = "Software\\Wow6432Node\\Microsoft\\Silverlight";
                }
                else
                {
                    RegPath = "Software\\Microsoft\\Silverlight";
                }

                // Keys are opened read-only, so no write access is needed.
                // Any throw here drops to the outer catch, which skips the remaining keys and reports
                // only the text gathered so far.
                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegPath) == null)
                {
                    //RegistryKey reg 가져오기 실패: HKEY_LOCAL_MACHINE\Software\Microsoft\Silverlight
                    msg = "\n\n";
                    msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_02, "1", RegPath);
                    result = false;
                }
                else
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegPath);

                    //RegistryKey reg 가져오기 성공: HKEY_LOCAL_MACHINE\Software\Microsoft\Silverlight
                    msg = "\n\n";
                    msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_01, "1");
                    // RegistryKey.ToString gives the key's full name including the hive, so the
                    // detail shows exactly which key was found.
                    msg += String.Format("\n{0}", "key : " + key);
                    // If the key has no Version value, GetValue returns null and ToString throws
                    // here.
                    msg += String.Format("\n{0}", "version : " + key.GetValue("Version").ToString());

                    result = true;
                }

                // Relative to HKEY_CLASSES_ROOT, which merges machine and per-user class
                // registrations; key 3 reads the machine copy under HKEY_LOCAL_MACHINE.
                RegPath = @"Installer\Products\D7314F9862C648A4DB8BE2A5B47BE100";


                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath) == null)
                {
                    msg += "\n\n";
                    msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_02, "2", RegPath);
                    result = false;
                }
                else
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath);

                    msg += "\n\n";
                    msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_01, "2");
                    msg += String.Format("\n{0}", "key : " + key);
                    msg += String.Format("\n{0}", "version : " + key.GetValue("Version").ToString());
                    // ProductName is read too, so a missing ProductName throws just as a missing
                    // Version does.
                    msg += String.Format("\n{0}", "ProductName : " + key.GetValue("ProductName").ToString());

                    // Leaves result as it was: finding this key cannot undo a failure recorded for
                    // an earlier key.
                    if (result)
                        result = true;
                }

                RegPath = @"SOFTWARE\Classes\Installer\Products\D7314F9862C648A4DB8BE2A5B47BE100";

                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegPath) == null)
                {
                    msg += "\n\n";
                    msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_02, "3", RegPath);
                    result = false;
                }
                else
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegPath);

                    msg += "\n\n";
                    msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_01, "3");
                    msg += String.Format("\n{0}", "key : " + key);
                    msg += String.Format("\n{0}", "version : " + key.GetValue("Version").ToString());
                    msg += String.Format("\n{0}", "ProductName : " + key.GetValue("ProductName").ToString());

                    if (result)
                        result = true;
                }

                // Only the key's presence is tested; no values are read, so this step cannot throw
                // on a missing value.
                RegPath = @"TypeLib\{283C8576-0726-4DBC-9609-3F855162009A}";

                if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath) == null)
                {
                    msg += "\n\n";
                    msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_02, "4", RegPath);
                    result = false;
                }
                else
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath);

                    msg += "\n\n";
                    msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_01, "4");
                    msg += String.Format("\n{0}", "key : " + key);

                    if(result)
                        result = true;
                }

                // Keys 5 and 6 each have their own try, so a failed COM creation fails only that
                // key and the remaining checks still run.
                RegPath = @"AgControl.AgControl";
                try
                {
                    if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath) == null)
                    {
                        msg += "\n\n";
                        msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_02, "5", RegPath);
                        result = false;
                    }
                    else
                    {
                        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath);

                        string MTXInstallerCLSID = "{DFEAF541-F3E1-4c24-ACAC-99C30715084A}";
                        Type MTXT = Type.GetTypeFromCLSID(new Guid(MTXInstallerCLSID));
                        // The ProgID key alone is not enough: the class must also be creatable.
                        // CreateInstance throws if the class is missing or fails to load, and the
                        // inner catch then sets result to false.
                        object agControl = Activator.CreateInstance(MTXT, true);

                        msg += "\n\n";
                        msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_01, "5");
                        msg += String.Format("\n{0}", "key : " + key);

                        if (result)
                            result = true;
                    }
                }
                catch (Exception exincpt)
                {
                    result = false;
                    msg += String.Format("\n{0}", "(key 6) CHECK ERROR : " + exincpt.Message);
                }

                // Version-specific ProgID, checked the same way as key 5 and creating the same
                // CLSID.
                RegPath = @"AgControl.AgControl.5.1";
                try
                {
                    if (Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath) == null)
                    {
                        msg += "\n\n";
                        msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_02, "6", RegPath);
                        result = false;
                    }
                    else
                    {
                        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath);

                        string MTXInstallerCLSID = "{DFEAF541-F3E1-4c24-ACAC-99C30715084A}";
                        Type MTXT = Type.GetTypeFromCLSID(new Guid(MTXInstallerCLSID));
                        object agControl = Activator.CreateInstance(MTXT, true);

                        msg += "\n\n";
                        msg += String.Format(LanguageManager.MSG_CLIENT_OP_02_01, "6");
                        msg += String.Format("\n{0}", "key : " + key);

                        if (result)
                            result = true;
                    }
                }
                catch (Exception exincpt)
                {
                    result = false;
                    msg += String.Format("\n{0}", "(key 7) CHECK ERRORCHECK ERROR : " + exincpt.Message);
                }
                // Example: all six keys found gives the success summary, "Success Details : " and
                // six detail entries. If only key 4 is missing, the failure summary and the extra
                // localized text come first, followed by the same six entries, with key 4's entry
                // naming the missing path.
                if (result)
                {
                    args.Message = String.Format("{0}", LanguageManager.MSG_CLIENT_OP_02_03);
                    args.Message += string.Format("\n\n{0}", "Success Details : ");
                    args.Message += msg;
                }
                else
                {
                    args.Message = String.Format("{0}", LanguageManager.MSG_CLIENT_OP_02_04);
                    args.Message += LanguageManager.MSG_CLIENT_OP_02_05;
                    args.Message += string.Format("\n\n{0}", "Error Details : ");
                    args.Message += msg;
                }

            }
            catch (Exception ex)
            {
                // Reached by a throw outside the inner try blocks, for example a missing Version
                // or ProductName value; the details gathered before the throw are appended after
                // the exception text.
                args.Message = LanguageManager.MSG_CLIENT_OP_02_06;
                args.Message += string.Format("\n\n{0}", "Error Details : ");
                args.Message += string.Format("\n{0}", ex.Message);
                args.Message += msg;
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Reads Version from the same 32- or 64-bit path as key 1 and passes only when its first
        /// character is "5". Message is replaced in every branch, including the catch.
        /// </summary>
        private bool CheckVer(CheckEventArgs args)
        {
            bool result = false;

            //OS가 64비트라면
            bool win64 = !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
            string RegPath = "";

            if (win64)
            {
                RegPath = @"Software\Wow6432Node\Microsoft\Silverlight";
            }
            else
            {
                RegPath = @"Software\Microsoft\Silverlight";
            }

            try
            {
                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegPath) == null)
                {
                    args.Message = string.Format("{0}", LanguageManager.MSG_CLIENT_OP_04_03);
                    args.Message += string.Format("\n\n{0}", "Error Details : ");
                    args.Message += string.Format(LanguageManager.MSG_CLIENT_OP_04_01);
                    args.Message += "\n";
                    args.Message += string.Format(LanguageManager.MSG_CLIENT_OP_04_02);

                    result = false;
                }
                else
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegPath);
                    // Null when the key has no Version value; ToString then throws on the next
                    // line and the catch reports the exception message.
                    Object Version = key.GetValue("Version");

                    // Only the first character is compared: "5.1.50918.0" passes and "4.1.10329.0"
                    // fails, while an empty string makes Substring throw into the catch.
                    if (Version.ToString().Substring(0, 1) == "5")
                    {
                        args.Message = string.Format("{0}", LanguageManager.MSG_CLIENT_OP_04_03);
                        args.Message += string.Format("\n\n{0}", "Success Details : ");
                        args.Message += "\n";
                        args.Message += string.Format(LanguageManager.MSG_CLIENT_OP_04_04, Version);
                        result = true;
                    }
                    else
                    {
                        args.Message = string.Format("{0}", LanguageManager.MSG_CLIENT_OP_04_03);
                        args.Message += string.Format("\n\n{0}", "Error Details : ");
                        args.Message += "\n";
                        args.Message += string.Format(LanguageManager.MSG_CLIENT_OP_04_04, Version);
                        args.Message += "\n";
                        args.Message += string.Format(LanguageManager.MSG_CLIENT_OP_04_02);

                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                args.Message = string.Format(LanguageManager.MSG_CLIENT_OP_04_05);
                args.Message += string.Format("\n\n{0}", "Error Details : ");
                args.Message += string.Format("\n{0}", ex.Message);

                result = false;
            }

            return result;
        }
        #endregion
        /// <summary>
        /// 복구
        /// </summary>
        public override void Recover()
        {
            
        }
        #endregion
    }
}
