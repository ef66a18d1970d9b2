/*
 * Static helpers for the designer host: parsing key=value lists, ending stray Excel processes,
 * column letters, numeric coercion of cell values, window capture, starting the helper process, a
 * retry wrapper, and Excel add-in registry setup. The HTTP helpers share one pattern: subscribe to
 * DataSourceBase.ExecuteCompleted, post, then block up to five seconds on an AutoResetEvent that
 * the handler sets, and return whatever the handler stored by then. On install, SetAddinModule
 * saves other add-ins' LoadBehavior values in the static gAddinList. A later call with isRemove
 * restores from that dictionary, so removal depends on an install earlier in the same process.
 */
using System;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using Microsoft.Win32;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class Util
    {
        /// <summary>
        /// Splits on commas, then at the first '=' of each piece, and trims both sides. Pieces with
        /// no '=' or a leading '=' are skipped, and a repeated key keeps its last value. E.g. "a=1,
        /// b = x=y, a=2" gives a=2 and b="x=y". Null input is caught and logged, so an empty
        /// collection is returned.
        /// </summary>
        public static KeyValueCollection ParseParam(string strParam)
        {
            KeyValueCollection appInfos = new KeyValueCollection();
            try
            {
                string[] strParams = strParam.Split(',');
                foreach (string keyVal in strParams)
                {
                    string strKey = ""; string strVal = ""; int istart = 0;
                    istart = keyVal.IndexOf('=');
                    if (0 < istart)
                    {
                        strKey = keyVal.Substring(0, istart).Trim();
                        strVal = keyVal.Substring(istart + 1).Trim();
                        if (!appInfos.ContainsKey(strKey))
                            appInfos.Add(strKey, strVal);
                        else
                            appInfos[strKey].Value = strVal;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return appInfos;
        }
        public static void CheckExcelGarbage()
        {
            try
            {
                //MatrixCom 프로세스와 다른 Excel 프로세스 확인
                List<uint> lstPID = new List<uint>();
                // Starts with the PID of every running Excel process; PIDs are removed below only
                // when one of their XLMAIN windows is judged in use.
                Process[] processes = Process.GetProcessesByName("Excel");
                foreach (Process p in processes)
                {
                    lstPID.Add((uint)p.Id);
                }
                ArrayList allWindows = NativeWindowHelper.GetAllWindows();
                List<int> usedWindows = NativeWindowHelper.FindWindowsByClassName("XLMAIN");
                // Processes whose windows never show up in this enumeration keep their PID in the
                // list and are killed at the end.
                foreach (object window in allWindows)
                {
                    string cname = NativeWindowHelper.GetClassName((IntPtr)window);
                    if (cname == "XLMAIN")
                    {
                        bool isIgnore = false;
                        uint pid = 0;
                        WinAPI.GetWindowThreadProcessId((System.IntPtr)window, out pid);

                        // The handle is compared as an int, through its string form, with the
                        // handles returned by FindWindowsByClassName.
                        if (usedWindows.Contains(Convert.ToInt32(window.ToString())))
                        {
                            isIgnore = true;
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("pid:{0},wnd:{1},user Excel skip", pid, window));
                        }
                        else
                        {
                            // A window that has a real parent counts as embedded, and its process
                            // is kept.
                            IntPtr pwnd = WinAPI.GetAncestor((System.IntPtr)window, WinAPI.GetAncestorFlags.GetParent);
                            if (WinAPI.IsWindow(pwnd)) isIgnore = true;
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("pid:{0},wnd,{1} pwnd:{2},skip:{3}", pid, pwnd, window, isIgnore));
                        }

                        if (isIgnore)
                        {
                            if (lstPID.Contains(pid))
                                lstPID.Remove(pid);
                        }
                    }
                }

                // Each PID still listed is killed. If a process has already exited, GetProcessById
                // throws, the outer catch logs it, and the remaining PIDs are not processed.
                foreach (uint pid in lstPID)
                {
                    Process xls = Process.GetProcessById((int)pid);
                    if (xls != null)
                        xls.Kill();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        public static string IntToLetters(int value)
        {
            string result = string.Empty;
            try
            {
                // Bijective base 26. Decrementing before each digit maps 1 to A, 26 to Z and 27 to
                // AA. E.g. 28: value 27 gives 'B' and 27/26 = 1, then value 0 gives 'A', so the
                // result is "AB". Zero or a negative value returns the empty string.
                while (!((--value) < 0))
                {
                    result = ((char)('A' + value % 26)).ToString() + result;
                    value /= 26;
                }
            }
            catch (Exception)
            {
                result = MTXEncoder.GetUniqueKey("FLD");
            }
            return result;
        }
        public static bool ButtonAuthorityCheck(MatrixProperty property, string buttonCode)
        {
            bool result = false;
            string url = string.Format("{0}/servlet/Agentquery.maf", property.BaseURL);
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("ButtonAuthorityCheck start {0} {1}", url, buttonCode));
            // The event lets this synchronous method wait for the asynchronous post below; the
            // handler sets it in finally, so it is set even when parsing fails.
            System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
            DataSourceBase dataSource = new DataSourceBase();
            dataSource.ExecuteCompleted += (s, arg) =>
            {
                try
                {
                    if (arg.Status.Code == enErrorCode.ERROR_SUCCESS)
                    {
                        // The result becomes the response parsed as a boolean only on
                        // ERROR_SUCCESS; any other status leaves it false.
                        result = Convert.ToBoolean(arg.ResponseData);
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("ButtonAuthorityCheck end {0}", result));
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                }
                finally 
                { 
                    evt.Set(); 
                }

            };
            //DSN_ButtonAuthorityCheck(Agentquery) override_profile
            string query = string.Format("SID=#A53&UID={0}&rtntype=5&object=S&objcode=S&module=D0&sqlparam={1}",property.EncryptedUserCode, buttonCode);
            dataSource.BeginPost(url, query, enRequestType.KEYVALUE, null, "application/x-www-form-urlencoded", null);
            // The return of WaitOne is not checked, so after a five-second timeout the method
            // returns false, the initial value.
            evt.WaitOne(5000);

            return result;
        }
        /// <summary>
        /// Null, DBNull and a NaN double count as empty. Any other value, including a float NaN,
        /// does not.
        /// </summary>
        public static bool IsNullRecord(object value)
        {
            if (value == null || value.GetType().Equals(typeof(DBNull)))
                return true;
            else
            {
                if (value.GetType().Equals(typeof(double)))
                {
                    if (double.IsNaN(Convert.ToDouble(value)))
                        return true;
                }
            }
            return false;
        }
        public static double? getSafeDoubleValue(object val)
        {
            if (val == null || val == DBNull.Value)
                return null;

            double? result = null;
            try
            {
                if (val is double)
                    result = (double)val;
                else if (val is string)
                {
                    string number;
                    if (!TryCleanNumber((string)val, out number))
                        return null;
                    result = Convert.ToDouble(number);
                }
                else if (val is DateTime || val is DBNull)
                    result = null;
                else
                    result = Convert.ToDouble(val);
            }
            catch
            {
                result = null;
            }

            if (result.HasValue && !double.IsNaN(result.Value))
                return result.Value;
            return null;
        }
        /// <summary>
        /// Takes the same branches as getSafeDoubleValue but falls back to defaultValue. A NaN
        /// double, or a NaN from conversion, is returned as NaN rather than replaced.
        /// </summary>
        public static double getDoubleValue(object val, double defaultValue)
        {
            double result = defaultValue;
            if (val == null || val == DBNull.Value)
                return result;

            try
            {
                if (val is double)
                    result = (double)val;
                else if (val is string)
                {
                    string number;
                    if (!TryCleanNumber((string)val, out number))
                        return defaultValue;
                    result = Convert.ToDouble(number);
                }
                else if (val is DateTime || val is DBNull)
                    result = defaultValue;
                else
                    result = Convert.ToDouble(val);
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }
        private static bool TryCleanNumber(string text, out string number)
        {
            number = null;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (char ch in text)
            {
                if ((ch >= '0' && ch <= '9') || ch == '.')
                    builder.Append(ch);
                else if (ch == '+' || ch == '-')
                {
                    // A sign is accepted only before any kept character. So " -5" passes, while
                    // "5-" and "--5" fail.
                    if (builder.Length != 0)
                        return false;
                    builder.Append(ch);
                }
                else if (ch != ' ' && ch != '$' && ch != '%' && ch != ',' && ch != '\\')
                    return false;
            }
            number = builder.ToString();
            return true;
        }
                
        public static void SetAddinModule(MatrixProperty property, bool isRemove = false, bool isAddin = false)
        {
            try
            {
                string LCMKey = @"Software\Microsoft\Office\Excel\Addins\belveLia6.ExcelModule";

                // The machine-wide key for the module's own add-in is deleted first. A failure
                // here, such as a missing key or missing rights, is only logged, and the per-user
                // work still runs.
                Registry.LocalMachine.DeleteSubKeyTree(LCMKey);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", ex);
            }
            SetAddinModule_CurUser(property, isRemove, isAddin);
        }

        private static void SetAddinModule_CurUser(MatrixProperty property, bool isRemove = false, bool isAddin = false)
        {
            string strDisabledItemKey = "";
            string AddInName = "belveLia6.ExcelModule";
            string AddInGUID = "{FB171952-C83A-4BCD-8230-1722F683D5BA}";
            string AddInkey = @"Software\Microsoft\Office\Excel\Addins\belveLia6.ExcelModule";

            List<string> loaderKeyList = new List<string>();

            try
            {
                if (!string.IsNullOrEmpty(property.RemoveAddinList))
                {
                    // RemoveAddinList is split on ';', empty entries are dropped, and each name
                    // becomes a full Addins subkey path.
                    string[] keys = property.RemoveAddinList.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string key in keys)
                    {
                        string loaderKey = @"Software\Microsoft\Office\Excel\Addins\" + key;
                        loaderKeyList.Add(loaderKey);
                    }
                }
                // The module's own key is appended last, so the list always holds it, even when
                // RemoveAddinList is empty.
                loaderKeyList.Add(AddInkey);

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("SetAddinModule start {0}", isRemove));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", ex);
            }

            try
            {
                if (!isRemove)
                {
                    // Probes the Office version keys 10.0 to 19.0 under HKCU. Each step has its
                    // own try, so one failing version does not stop the others.
                    int xlversion = 10;
                    while (xlversion < 20)
                    {
                        //Excel > Disabled Item List을 Clear
                        try
                        {
                            strDisabledItemKey = string.Format(@"{0}{1}{2}", @"Software\Microsoft\Office\", xlversion, @".0\Excel\Resiliency\DisabledItems");
                            // Checking with OpenSubKey first avoids the exception DeleteSubKeyTree
                            // raises for a missing key.
                            if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strDisabledItemKey) != null)
                                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(strDisabledItemKey);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", ex);
                        }

                        //Excel > Enable Macro And VB Access Object Model을 켬
                        try
                        {
                            // AccessVBOM is written only when that version's Security key already
                            // exists; it is never created.
                            string strSecurityKey = string.Format(@"{0}{1}{2}", @"Software\Microsoft\Office\", xlversion, @".0\Excel\Security");
                            RegistryKey loaderKey = Registry.CurrentUser.OpenSubKey(strSecurityKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (loaderKey != null)
                            {
                                loaderKey.SetValue("AccessVBOM", 0x00000001, RegistryValueKind.DWord);
                            }
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", ex);
                        }
                        xlversion++;
                    }


                    //Excel의 Addins 항목에 Addin을 등록

                    try
                    {
                        // Writes the add-in name and its CLSID default value under
                        // HKEY_CLASSES_ROOT at the same relative path. Any error here is ignored
                        // without a log.
                        RegistryKey registryKey = Registry.ClassesRoot.CreateSubKey(AddInkey);
                        registryKey.SetValue("", AddInName);
                        registryKey = Registry.ClassesRoot.CreateSubKey(AddInkey + "\\CLSID");
                        registryKey.SetValue("", AddInGUID);
                    }
                    catch (Exception){}

                    try
                    {
#region Addin Registry
                        //기존 Loader Registry Key정보 해제
                        gAddinList.Clear();
                        // gAddinList is cleared just before this, so it holds only values saved by
                        // this install run.
                        foreach (string strkey in loaderKeyList)
                        {
                            // A missing per-user key is created. The module's own key gets
                            // LoadBehavior 3; every other key has its current value saved and is
                            // then set to 0.
                            RegistryKey loaderKey = Registry.CurrentUser.OpenSubKey(strkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (loaderKey == null)
                                loaderKey = Registry.CurrentUser.CreateSubKey(strkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (loaderKey != null)
                            {
                                if (strkey == AddInkey)
                                    loaderKey.SetValue("LoadBehavior", 0x00000003, RegistryValueKind.DWord);
                                else
                                {
                                    try
                                    {
                                        // If LoadBehavior is missing or not an int, as on a
                                        // freshly created key, the cast throws. The key is then
                                        // logged, left unchanged, and no value is saved for it. A
                                        // duplicate name in RemoveAddinList also throws here on
                                        // the second Add.
                                        gAddinList.Add(strkey, (int)loaderKey.GetValue("LoadBehavior"));
                                        loaderKey.SetValue("LoadBehavior", 0x00000000, RegistryValueKind.DWord);
                                    }
                                    catch(Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("loaderKeyList key :{0} {1}", strkey, ex.ToString()));
                                    }
                                }
                            }

                            // The machine-wide key is only opened, never created.
                            loaderKey = Registry.LocalMachine.OpenSubKey(strkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (loaderKey != null)
                            {
                                if (strkey == AddInkey)
                                    loaderKey.SetValue("LoadBehavior", 0x00000003, RegistryValueKind.DWord);
                                else
                                {
                                    try
                                    {
                                        // A value is saved only if the per-user pass saved none
                                        // for the same path, so the HKCU value takes precedence
                                        // when both exist.
                                        if(!gAddinList.ContainsKey(strkey))
                                            gAddinList.Add(strkey, (int)loaderKey.GetValue("LoadBehavior"));
                                        loaderKey.SetValue("LoadBehavior", 0x00000000, RegistryValueKind.DWord);
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("LCM loaderKeyList  key :{0} {1}", strkey, ex.ToString()));
                                    }
                                }
                            }
                        }
#endregion
                        //Interop 구성일 때
                        if (isAddin)
                        {
                            RegistryKey loaderKey = Registry.CurrentUser.OpenSubKey(@"Software\IXRIRIA\belveLia", RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (loaderKey != null)
                            {
                                // Set only when the per-user settings key already exists. The
                                // Registry API stores the bool as the string "True".
                                loaderKey.SetValue(@"UseAddin", true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", ex); ;
                    }
                }
                else
                {
                    //Addin 기존의 Setting으로 원복
                    try
                    {
#region Addin Registry
                        // Walks the same list as the install branch. The own key is set to 0 in
                        // both hives, and every other key gets back its value saved in gAddinList.
                        foreach (string strkey in loaderKeyList)
                        {
                            RegistryKey loaderKey = Registry.CurrentUser.OpenSubKey(strkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (loaderKey == null)
                                loaderKey = Registry.CurrentUser.CreateSubKey(strkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("Open loaderkey start {0}", loaderKey));
                            
                            if (loaderKey != null)
                            {
                                if (strkey == AddInkey)
                                    loaderKey.SetValue("LoadBehavior", 0x00000000, RegistryValueKind.DWord);
                                else
                                {
                                    try
                                    {
                                        // Without an earlier install in this process, or for a key
                                        // whose value was never saved, the lookup throws
                                        // KeyNotFoundException; it is logged and that key is left
                                        // as it is.
                                        int value = gAddinList[strkey];
                                        loaderKey.SetValue("LoadBehavior", value, RegistryValueKind.DWord);
                                    }
                                    catch(Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", ex);
                                    }
                                }
                            }
                            // Unlike the per-user pass, a missing machine key is not created here.
                            loaderKey = Registry.LocalMachine.OpenSubKey(strkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("Open loaderkey start {0}", loaderKey));
                            if (loaderKey != null)
                            {
                                if (strkey == AddInkey)
                                    loaderKey.SetValue("LoadBehavior", 0x00000000, RegistryValueKind.DWord);
                                else
                                {
                                    try
                                    {
                                        int value = gAddinList[strkey];
                                        loaderKey.SetValue("LoadBehavior", value, RegistryValueKind.DWord);
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("LCM loaderKeyList  key :{0} {1}", strkey, ex.ToString()));
                                    }
                                }
                            }

                        }
                        // UseAddin is reset to false whatever isAddin was, again only if the key
                        // exists.
                        RegistryKey loaderKey2 = Registry.CurrentUser.OpenSubKey(@"Software\IXRIRIA\belveLia", RegistryKeyPermissionCheck.ReadWriteSubTree);
                        if (loaderKey2 != null)
                        {
                            loaderKey2.SetValue(@"UseAddin", false);
                        }
#endregion
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("SetAddinModule Exception\nDetail : {0}", ex.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("Addin Module install Exception\nDetail : {0}", ex.ToString()));
            }
        }

        #region RecoverXLSettings
        /// <summary>
        /// Excel Application 상태를 복원한다.
        /// </summary>
        /// <param name="appVersion">Excel 버전</param>
        public static void RecoverXLSettings(int appVersion)
        {
            try
            {
                // appVersion is the major number placed in the key path; e.g. 16 opens
                // Software\Microsoft\Office\16.0\Excel\Options.
                if (appVersion <= 0) return;

                string key = string.Format(@"{0}{1}{2}", @"Software\Microsoft\Office\", appVersion, @".0\Excel\Options");

                // If the Options key is missing, OpenSubKey returns null and the first registry
                // call throws. The catch logs it, so nothing is written.
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(key, true);

                if (appVersion >= 16)
                {
                    // DDEAllowed is written only for version 16 and above.
                    registryKey.SetValue("DDEAllowed", 1);
                }

                object obj = registryKey.GetValue("Options");
                int iOptions = 0;
                // A missing Options value is treated as 343. A value that is not a DWORD makes the
                // cast throw, and nothing after it is written.
                if(obj == null) obj = 343;
                iOptions = (int)obj;

                // The two bits are OR-ed in only when the value is positive. E.g. 0x101 becomes
                // 0x143, while 343 (0x157) already has both bits and is written back unchanged.
                if (0 < iOptions)
                {
                    iOptions |= 0x000000040;//formular bar
                    iOptions |= 0x00000002;//slideAction
                    registryKey.SetValue("Options", iOptions);
                }

                // Reached on every run that gets this far, whatever the Options value was.
                registryKey.SetValue("ShowWindowsInTaskbar", 0x00000001);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion
        public static string GetSSOToken(string baseURL, string userCode, string targetURL = "")
        {
            string result = "";
            DataSourceBase conn = new DataSourceBase();
            System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
            try
            {
                string ssoURL = string.Format("{0}/servlet/SimpleSSO.maf", baseURL);
                // The user code is AES-encrypted through MTXEncoder and URL-encoded into the query
                // string; the post body itself is empty.
                string query = string.Format("{0}?userId={1}&logWrite=false", ssoURL, System.Web.HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.AES, userCode)));
                if (!string.IsNullOrEmpty(targetURL))
                {
                    query = query + "&targetUrl=" + System.Web.HttpUtility.UrlEncode(targetURL);
                }
                conn.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        result = e.ResponseData;
                        if (!string.IsNullOrEmpty(result))
                        {
                            // If "SSO-" appears after the first character, everything before it is
                            // dropped. At index 0, or when absent, the response is kept whole.
                            // E.g. "xxSSO-abc" becomes "SSO-abc".
                            int index = result.IndexOf("SSO-");
                            if (0 < index) result = result.Substring(index);

                            // With a targetURL, the token is wrapped as ssoURL?token=..., so the
                            // caller gets a URL instead of a bare token.
                            if (!string.IsNullOrEmpty(targetURL))
                            {
                                result = string.Format("{0}?token={1}", ssoURL, result);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                    finally
                    {
                        evt.Set();
                    }
                };
                conn.BeginPost(query, "", enRequestType.KEYVALUE, null, "application/x-www-form-urlencoded", null);
                // After a timeout, the empty string is returned if the handler has not yet stored
                // a response.
                evt.WaitOne(5000);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                evt.Set();
            }
            return result;
        }
        /// <summary>
        /// With a null conn nothing is posted and the empty string is returned. Otherwise the
        /// result is the cookies of the login request, gathered by the handler.
        /// </summary>
        public static string SSOLogin(DataSourceBase conn, string baseUrl,string token)
        {
            string cookieString = string.Empty;
            string url = string.Format("{0}/portal/sso/sso_url_login.jsp?token={1}", baseUrl,token);

            System.Threading.AutoResetEvent evt = null;

            if(conn != null)
            {
                evt = new System.Threading.AutoResetEvent(false);
                conn.StreamOption = (int)enStreamOption.NONE;//app.agent 구조에서는 binarycontent를 넘기지 않음
                conn.ExecuteCompleted += (s, ar) =>
                {
                    // Without a CookieContainer, the raw Cookie header of the request is returned
                    // as it is, which may be null.
                    if (ar.Request.CookieContainer == null)
                    {
                        cookieString = ar.Request.Headers["Cookie"];
                    }
                    else
                    {
                        //conn의 cookiecontainer에서 cookie정보를 분리
                        foreach (System.Net.Cookie cookie in ar.Request.CookieContainer.GetCookies(new Uri(url)))
                        {
                            // Each cookie is prefixed with ';', and the leading ';' is removed
                            // after the loop. E.g. cookies a=1 and b=2 give "a=1;b=2".
                            cookieString = string.Format("{0};{1}", cookieString, cookie.ToString());
                        }
                        if (0 < cookieString.Length)
                            cookieString = cookieString.Remove(0,1);
                    }
                    //원하는 형식으로 만든 후 evt setting
                    evt.Set();
                };
                conn.BeginPost(url, "", enRequestType.KEYVALUE, null, "application/x-www-form-urlencoded", null);

                evt.WaitOne(5000);
            }

            return cookieString;
        }
        /// <summary>
        /// The bitmap has the window's client size, and the Win32 PrintWindow renders into it with
        /// the caller's flag.
        /// </summary>
        public static Bitmap PrintWindow(IntPtr hwnd, uint flag)
        {
            WinAPI.Win32Rect rect = new WinAPI.Win32Rect();
            WinAPI.GetClientRect(hwnd, out rect);

            Bitmap bmp = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics bmpGraphics = Graphics.FromImage(bmp);

            // The HDC has to be released before GDI+ draws on the Graphics again, which is why
            // ReleaseHdc precedes the grey fill used when rendering fails.
            IntPtr hdc = bmpGraphics.GetHdc();
            bool success = WinAPI.PrintWindow(hwnd, hdc, flag);
            bmpGraphics.ReleaseHdc(hdc);
            if (!success)
            {
                bmpGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Gray), new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size));
            }

            //윈도우 리젼 처리
            IntPtr rgn = WinAPI.CreateRectRgn(0, 0, 0, 0);
            // A window without a region leaves rgn empty, so the clearing below is skipped.
            WinAPI.GetWindowRgn(hwnd, rgn);

            Region reg = Region.FromHrgn(rgn);

            if (!reg.IsEmpty(bmpGraphics))
            {
                // Excluding the region from the clip makes Clear touch only the area outside it,
                // which becomes transparent.
                bmpGraphics.ExcludeClip(reg);
                bmpGraphics.Clear(System.Drawing.Color.Transparent);
            }

            //변수 release
            bmpGraphics.Dispose();

            // The caller owns the returned bitmap and disposes it.
            return bmp;
        }
        /// <summary>
        /// bProcessReUse is in and out. On input it asks to reuse a running MXAppHelper; on output
        /// it says whether reuse happened. Reuse needs both a running process and
        /// Global.ReUsePluginUsed set.
        /// </summary>
        public static PluginModel GetPluginModel(MatrixProperty property,int hwndReceiver, int hwndParent, int width, int height, ref bool bProcessReUse)
        {
            PluginModel pmodel = new PluginModel();
            try
            {
                pmodel.Property = property;
                string help = "MXAppHelper";

                int parentHandle = 0;

                if (bProcessReUse)
                {
                    Process[] processes = Process.GetProcessesByName(help);
                    if (0 < processes.Length)
                    {
                        if (Global.ReUsePluginUsed == false)
                            bProcessReUse = false;
                        else
                        {
                            bProcessReUse = true;
                            // The first process found by name supplies the host window handle.
                            parentHandle = (int)processes[0].MainWindowHandle;
                        }
                    }
                    else
                        bProcessReUse = false;
                }
              
                
                if(!bProcessReUse)
                {
                    string strPath = string.Format(@"{0}\{1}", MatrixProperty.AssemblyDirectory, help + ".exe");

                    // Starts a new helper from the assembly directory, passing the receiver and
                    // parent handles. WaitForInputIdle blocks until the helper is idle, so its
                    // MainWindowHandle can be read.
                    Process plugin = System.Diagnostics.Process.Start(strPath, string.Format("{0} {1}",
                                hwndReceiver.ToString(), hwndParent));
                    plugin.WaitForInputIdle();

                    parentHandle = (int)plugin.MainWindowHandle;
                    Global.ReUsePluginUsed = true;

                    // PID is assigned only for a newly started helper, not on reuse.
                    pmodel.PID = plugin.Id;
                }

                pmodel.UserCode = property.UserCode;
                pmodel.BaseURL = property.BaseURL;

                pmodel.Width = width;
                pmodel.Height = height;

                pmodel.OwnerHandle = hwndParent;
                pmodel.ShowInTaskbar = false;
                pmodel.HostHandle = parentHandle;
            }
            catch (Exception ex)
            {
                // On failure the partly filled model is still returned.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            
            return pmodel;
        }
        //index, delay, maxiumum number of tries
        private static void RetryAction(Action fileAction, int iteration, int maxTryCount, int delay)
        {
            // Only IOException is retried; any other exception goes straight to the caller. Each
            // retry sleeps delay milliseconds and recurses with iteration+1, and once iteration
            // reaches maxTryCount the last IOException is rethrown. Retry starts at 1, so tryCount
            // 3 runs the action at most three times with two sleeps, and tryCount 1 or less runs
            // it once.
            try
            {
                fileAction();
            }
            catch (IOException ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("RetryAction exception {0}", ex.ToString()));
                if (iteration < maxTryCount)
                {
                    System.Threading.Thread.Sleep(delay);
                    RetryAction(fileAction, ++iteration, maxTryCount, delay);
                }
                else
                {
                    throw;
                }
            }
        }
        //length of the anctions delay and number of tries
        public static void Retry(Action fileAction, int tryCount, int delay = 1000)
        {
            //invoke the retry function blow
            RetryAction(fileAction, 1, tryCount, delay);
        }
        /// <summary>
        /// Holds the LoadBehavior values saved during an install, keyed by the full Addins subkey
        /// path. It lives only in memory for this process, so removal can only restore values
        /// recorded by an install in the same process.
        /// </summary>
        static Dictionary<string, int> gAddinList = new Dictionary<string, int>();
    }
}
