/*
 * Deletes, opens and edits Windows registry keys and values. Results come back as two-element
 * string arrays: index 0 holds a bool rendered by ToString, and index 1 holds a message.
 * UnregisterAll drives DeleteRegistryKey over a list of key/hive pairs and writes the combined
 * outcome to a log file. OpenRegistryKey supplies the RegistryKey that UpdateRegistryKey and the
 * private set and delete helpers write through. Apart from OpenRegistryKey, the methods catch
 * exceptions and turn them into messages or discard them instead of throwing.
 */
using IXRIRIA.Trace;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PeldeVia.Common
{
    public static class Register
    {
        /// <summary>
        /// Windows sets PROCESSOR_ARCHITEW6432 only for a 32-bit process running on 64-bit Windows,
        /// so this is true just in that case. It is evaluated once, when the class is initialised.
        /// </summary>
        public static bool is64bit = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
        /// <summary>
        /// Registry Delete Key [HKEY_CLASSES_ROOT\jp.iCHECK6.view (ActiveX 함수를 위한 임시 접속키)]
        /// </summary>
        /// <returns>string[0] : result, string[1] : return err msg</returns>
        public static string[] DeleteRegistryKey(string keyStr, string rRoot)
        {
            string[] _arrRegDelKeyReturn = new string[2];
            bool _retBool = false;
            string _retMessage = string.Empty;

            try
            {
                // Only the five hive names below are recognised. Any other rRoot, including null,
                // matches no case, so nothing is deleted and the result stays False.
                switch (rRoot)
                {
                    case "HKCR":
                        // OpenSubKey returns null for an absent key, so a missing key yields False
                        // rather than an exception. DeleteSubKeyTree removes the key with all its
                        // subkeys and values.
                        if (Registry.ClassesRoot.OpenSubKey(keyStr) != null)
                        {
                            Registry.ClassesRoot.DeleteSubKeyTree(keyStr);
                            _retBool = true;
                        }
                        else
                        {
                            _retBool = false;
                        }
                        break;

                    case "HKCU":
                        if (Registry.CurrentUser.OpenSubKey(keyStr) != null)
                        {
                            Registry.CurrentUser.DeleteSubKeyTree(keyStr);
                            _retBool = true;
                        }
                        else
                        {
                            _retBool = false;
                        }
                        break;

                    case "HKLM":
                        if (Registry.LocalMachine.OpenSubKey(keyStr) != null)
                        {
                            Registry.LocalMachine.DeleteSubKeyTree(keyStr);
                            _retBool = true;
                        }
                        else
                        {
                            _retBool = false;
                        }
                        break;

                    case "HKCC":
                        if (Registry.CurrentConfig.OpenSubKey(keyStr) != null)
                        {
                            Registry.CurrentConfig.DeleteSubKeyTree(keyStr);
                            _retBool = true;
                        }
                        else
                        {
                            _retBool = false;
                        }
                        break;
                    case "HKU":
                        if (Registry.Users.OpenSubKey(keyStr) != null)
                        {
                            Registry.Users.DeleteSubKeyTree(keyStr);
                            _retBool = true;
                        }
                        else
                        {
                            _retBool = false;
                        }
                        break;
                }

                // This text is set even when nothing was deleted, because the finally block
                // overwrites it whenever the result is False. Example for Software\Foo under HKCU:
                // present gives ["True", "Software\Foo -- {Removed}"], absent gives ["False", ""].
                _arrRegDelKeyReturn[1] = String.Format("{0} -- {{Removed}}", keyStr);
            }
            catch (System.ArgumentNullException e)
            {
                // Each handler only records a message. ArgumentNullException must come before
                // ArgumentException because it derives from it.
                _retMessage = string.Format("ArgumentNullException ! : {0}", e.Message);
                Debug.WriteLine("ArgumentNullException ! : {0}", e.Message);
            }
            catch (System.ArgumentException e)
            {
                _retMessage = string.Format("ArgumentException ! : {0}", e.Message);
                Debug.WriteLine("ArgumentException ! : {0}", e.Message);
            }
            catch (System.IO.IOException e)
            {
                _retMessage = string.Format("IOException ! : {0}", e.Message);
                Debug.WriteLine("IOException ! : {0}", e.Message);
            }
            catch (System.Security.SecurityException e)
            {
                _retMessage = string.Format("SecurityException ! : {0}", e.Message);
                Debug.WriteLine("SecurityException ! : {0}", e.Message);
            }
            catch (System.ObjectDisposedException e)
            {
                _retMessage = string.Format("ObjectDisposedException ! : {0}", e.Message);
                Debug.WriteLine("ObjectDisposedException ! : {0}", e.Message);
            }
            catch (System.UnauthorizedAccessException e)
            {
                _retMessage = string.Format("UnauthorizedAccessException ! : {0}", e.Message);
                Debug.WriteLine("UnauthorizedAccessException ! : {0}", e.Message);
            }
            catch (System.Exception e)
            {
                _retMessage = string.Format("Exception ! : {0}", e.Message);
                Debug.WriteLine("Exception ! : {0}", e.Message);
            }
            finally
            {
                // Runs on every path, so index 0 is always "True" or "False". Index 1 takes the
                // caught message, which may be empty, whenever one exists or the result is False.
                _arrRegDelKeyReturn[0] = _retBool.ToString();
                if (!string.IsNullOrEmpty(_retMessage) || !_retBool) _arrRegDelKeyReturn[1] = _retMessage;
            }

            return _arrRegDelKeyReturn;
        }

        /// <summary>
        /// Registry Delete Value
        /// </summary>
        /// <returns>string[0] : result, string[1] : return err msg</returns>
        private static string[] DeleteRegistryValue(RegistryKey key, string valueName)
        {
            bool _retBool = false;
            string[] arrRegDelKeyReturn = new string[2];
            arrRegDelKeyReturn[1] = string.Empty;

            // A null key returns before any registry access. A null {0} formats as nothing, so the
            // message reads " -- {Not found} :: name".
            if (key == null)
            {
                arrRegDelKeyReturn[0] = false.ToString();
                arrRegDelKeyReturn[1] = String.Format("{0} -- {{Not found}} :: {1}", key, valueName);
                return arrRegDelKeyReturn;
            }

            try
            {
                // GetValue returns null for an absent name, so that case is reported as Value Not
                // Found rather than letting DeleteValue throw. {0} prints the key's full path via
                // RegistryKey.ToString. A key opened read-only makes DeleteValue throw, and the
                // catch reports that message.
                if (key.GetValue(valueName) != null)
                {
                    key.DeleteValue(valueName);
                    _retBool = true;
                    arrRegDelKeyReturn[1] = String.Format("{0} -- {{Removed}} :: {1}", key, valueName);
                }
                else
                {
                    _retBool = false;
                    arrRegDelKeyReturn[1] = String.Format("{0} -- {{Value Not Found}} :: {1}", key, valueName);
                }

            }
            catch (Exception e)
            {
                _retBool = false;
                arrRegDelKeyReturn[1] = e.Message.ToString();

            }

            arrRegDelKeyReturn[0] = _retBool.ToString();

            return arrRegDelKeyReturn;
        }

        /// <summary>
        /// Registry Delete Keys and write the result log
        /// </summary>
        /// <param name="logFileName">iCHECK_(logFileName)_RegDeleteKey_logs.log</param>
        public static void UnregisterAll(List<string[]> keyArrayAll, string logFileName)
        {
            bool _bResult = false;
            string[] strReturnResult;
            string _resultStr = string.Empty;

            // The whole run, including the log write, sits in one try whose catch discards any
            // exception. The caller therefore gets no sign that a deletion or the log file failed,
            // and a null list logs nothing.
            try
            {
                foreach (var _key in keyArrayAll)
                {
                    _bResult = false;

                    // Each entry is read as [subkey path, hive name], the argument order
                    // DeleteRegistryKey takes.
                    strReturnResult = DeleteRegistryKey(_key[0], _key[1]);

                    // Parses the "True"/"False" text that DeleteRegistryKey always puts in index
                    // 0.
                    _bResult = Convert.ToBoolean(strReturnResult[0]);

                    // Successful deletions append their {Removed} message, separated from earlier
                    // lines by a newline.
                    if (_bResult)
                    {
                        if (string.IsNullOrEmpty(_resultStr))
                        {
                            _resultStr = strReturnResult[1];
                        }
                        else
                        {
                            _resultStr += String.Format("\n{0}", strReturnResult[1]);
                        }
                    }
                    else
                    {
                        // Failures add a {Not found} line. The returned message follows " :: "
                        // when an exception was caught. A key that simply did not exist returns an
                        // empty message and gets the short form.
                        if (string.IsNullOrEmpty(_resultStr))
                        {

                            if (string.IsNullOrEmpty(strReturnResult[1]))
                            {
                                _resultStr = String.Format("{0} -- {{Not found}}", _key);
                            }
                            else
                            {
                                _resultStr = String.Format("{0} -- {{Not found}} :: {1}", _key[0], strReturnResult[1]);
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(strReturnResult[1]))
                            {
                                _resultStr = _resultStr + String.Format("\n{0} -- {{Not found}}", _key);
                            }
                            else
                            {
                                _resultStr += String.Format("\n{0} -- {{Not found}} :: {1}", _key[0], strReturnResult[1]);
                            }
                        }

                    }
                }

                // A header line and a blank line precede the results, so an empty list still
                // writes a log holding just the header.
                _resultStr = String.Format("Result=====================================================================\n\n{0}", _resultStr);


                // The log goes to frmMainBrowser.localPath when that is set, otherwise to a folder
                // derived from the executing assembly's location.
                if (string.IsNullOrEmpty(UI.frmMainBrowser.localPath))
                {

                    // When the assembly's folder equals FileUtil.AssemblyDirectory, the log goes
                    // to its parent folder instead. If that parent does not exist, nothing is
                    // written.
                    if (System.IO.Path.GetDirectoryName(
                        System.Reflection.Assembly.GetExecutingAssembly().Location) ==
                        FileUtil.AssemblyDirectory)
                    {
                        System.IO.DirectoryInfo parent = System.IO.Directory.GetParent(
                            System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
                        if (parent.Exists)
                        {
                            // Example: logFileName "Main" with parent folder P writes
                            // P\iCHECK_Main_RegDeleteKey_logs.log. WriteAllText replaces any
                            // earlier file of that name.
                            System.IO.File.WriteAllText(
                                String.Format("{0}\\iCHECK_{1}_RegDeleteKey_logs.log", parent.ToString(), logFileName),
                                _resultStr);

                        }

                    }

                    else

                    {
                        System.IO.File.WriteAllText(
                            String.Format("{0}\\iCHECK_{1}_RegDeleteKey_logs.log",
                            System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location),
                            logFileName),
                            _resultStr);
                    }
                }
                else
                {

                    System.IO.File.WriteAllText(
                       String.Format("{0}\\iCHECK_{1}_RegDeleteKey_logs.log",
                           UI.frmMainBrowser.localPath, logFileName),
                       _resultStr);

                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns null when rRoot matches no case or the subkey does not exist. Otherwise the
        /// caller owns the open key and should dispose it. Pass ReadWriteSubTree if
        /// UpdateRegistryKey or the delete helper will write through it.
        /// </summary>
        public static RegistryKey OpenRegistryKey(enRegRoot rRoot, string regSubKeyPath, RegistryKeyPermissionCheck regOpenPermission)
        {
            RegistryKey _key = null;

            switch (rRoot)
            {
                case enRegRoot.HKCR:
                    _key = Registry.ClassesRoot.OpenSubKey(regSubKeyPath, regOpenPermission);
                    break;
                case enRegRoot.HKCU:
                    _key = Registry.CurrentUser.OpenSubKey(regSubKeyPath, regOpenPermission);
                    break;
                case enRegRoot.HKLM:
                    _key = Registry.LocalMachine.OpenSubKey(regSubKeyPath, regOpenPermission);
                    break;
                case enRegRoot.HKCC:
                    _key = Registry.CurrentConfig.OpenSubKey(regSubKeyPath, regOpenPermission);
                    break;

                case enRegRoot.HKU:
                    _key = Registry.Users.OpenSubKey(regSubKeyPath, regOpenPermission);
                    break;

            }
            return _key;
        }

        /// <summary>
        /// Writes setValue as updateRegValueKind under three rules. An existing value is
        /// overwritten when updateFilter is null, or only when its current data matches
        /// updateFilter. A missing value is created only when isAdd is true. When no rule applies,
        /// both entries stay null, which Convert.ToBoolean reads as false.
        /// </summary>
        public static string[] UpdateRegistryKey(RegistryKey key, string valueName
            , object setValue, RegistryValueKind updateRegValueKind
            , object updateFilter = null, bool isAdd = false)
        {
            string[] arrReturnResult = new string[2];
            bool _retBool = false;
            bool _bUpdateFilter = false;


            try
            {
                if (key == null)
                {
                    arrReturnResult[0] = false.ToString();
                    arrReturnResult[1] = "key is null";
                    return arrReturnResult;
                }

                if (key.GetValue(valueName) != null)
                {

                    if (updateFilter == null)
                    {
                        arrReturnResult = SetRegistryValue(key, valueName, setValue, updateRegValueKind);

                        // After a successful write, the message reads the value back, so it shows
                        // the data now stored. For example, "HKEY_CURRENT_USER\Software\X, Level :
                        // 2 -- {Updated}".
                        if (Convert.ToBoolean(arrReturnResult[0]))
                        {

                            arrReturnResult[1] = String.Format("{0}, {2} : {1} -- {{Updated}}",
                            key.ToString(), key.GetValue(valueName).ToString(), valueName.ToString());
                        }
                    }
                    else
                    {
                        Type t = updateFilter.GetType();
                        // Integer filters compare after Convert.ToInt32, so a DWORD holding 1
                        // matches filter 1, and so does a string value "1". A non-numeric stored
                        // string throws FormatException, which the catch turns into the message.
                        if (t == typeof(int))
                        {
                            if (Convert.ToInt32(key.GetValue(valueName)) == (int)updateFilter)
                            {
                                _bUpdateFilter = true;
                            }
                        }
                        else
                        {
                            // object.Equals compares boxed data by value but also by type. A DWORD
                            // read back as int therefore does not match a long filter of the same
                            // number.
                            if (Equals(key.GetValue(valueName), updateFilter))
                            {
                                _bUpdateFilter = true;
                            }
                        }

                        if (_bUpdateFilter)
                        {
                            arrReturnResult = SetRegistryValue(key, valueName, setValue, updateRegValueKind);

                            if (Convert.ToBoolean(arrReturnResult[0]))
                            {

                                arrReturnResult[1] = String.Format("{0}, {2} : {1} -- {{Updated}}",
                                key.ToString(), key.GetValue(valueName).ToString(), valueName.ToString());
                            }
                        }

                    }

                }
                else
                {
                    if (isAdd)
                    {
                        arrReturnResult = SetRegistryValue(key, valueName, setValue, updateRegValueKind);
                        if (Convert.ToBoolean(arrReturnResult[0]))
                        {

                            arrReturnResult[1] = String.Format("{0}, {2} : {1} -- {{Added}}",
                            key.ToString(), key.GetValue(valueName).ToString(), valueName.ToString());
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Keeps a non-empty message already set and otherwise records the exception text.
                // Index 0 is left as it was: null, or the result of a write that came before the
                // failure.
                if (string.IsNullOrEmpty(arrReturnResult[1])) arrReturnResult[1] = e.Message.ToString();
            }

            return arrReturnResult;
        }

        /// <summary>
        /// Wraps RegistryKey.SetValue. Any exception, such as UnauthorizedAccessException on a key
        /// opened read-only, becomes ["False", message]. Success gives ["True", ""].
        /// </summary>
        private static string[] SetRegistryValue(RegistryKey key, string valueName,
            object setValue, RegistryValueKind updateRegValueKind)
        {
            bool _retBool = false;
            string[] arrRegDelKeyReturn = new string[2];
            arrRegDelKeyReturn[1] = string.Empty;


            try
            {
                key.SetValue(valueName, setValue, updateRegValueKind);
                _retBool = true;
            }
            catch (Exception e)
            {
                _retBool = false;
                arrRegDelKeyReturn[1] = e.Message.ToString();
            }


            arrRegDelKeyReturn[0] = _retBool.ToString();

            return arrRegDelKeyReturn;
        }
    }
}
