/*
 * Starts the browser manager and picks its startup mode from the number of command-line arguments.
 * With none, it builds a default property with service port 7803. With one, it decodes a Base64
 * JSON property that may hand off to the designer or carry variables. With two, it builds a
 * property from a base URL and an encrypted user code. With three, it runs a console command that
 * removes a stored initial-screen entry and exits. Parsed properties reach frmMain, either through
 * Application.Run or behind a named mutex. GetDefaultScreenInfo reads the same hashed-key
 * dictionary in user settings that the three-argument command edits.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.Common;
using IXRIRIA.MATRIX6.XBrowserMng6.Helper;
using Debugger.Minidump;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Xml;
using System.Diagnostics;
using IXRIRIA.MATRIX6.XBrowserMng6.Properties;

namespace IXRIRIA.MATRIX6.XBrowserMng6
{
    static class Program
    {
        /// <summary>
        /// The named mutex is held in a static field, so a second pass through Main in this process
        /// reuses the existing handle rather than opening another.
        /// </summary>
        static Mutex mutex = null; 

        /// <summary>
        /// 해당 애플리케이션의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The handler is registered before the try block, so it covers exceptions that escape
            // on other threads or that occur outside that catch.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            try
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "Xbroswer Start args Length : " + args.Length);

                WebControlOptions.Add_InternetExplorer_FeatureControl();

                XLCultureHelper.SetXLCulture();

                MatrixProperty property = null;

                // Both calls must run before any window is created;
                // SetCompatibleTextRenderingDefault throws once a window exists, and both the
                // designer path and frmMain come later.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // args.GetHashCode() acts as a per-run tag, so the START and END performance
                // entries of one launch share the same id.
                MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#i-PORTAM arg parse_START#:{0}", args.Length);

                // Only the port is set here, so the branch chosen after parsing depends on the
                // ServiceType that MatrixProperty starts with.
                if (args.Length == 0)
                {
                    property = new MatrixProperty();
                    property.ServicePort = 7803;
                }
                else if (args.Length == 1)
                {
                    MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#MatrixProperty Deserialize_START#:{0}", args.Length);
                    // The argument is Base64 of UTF-16LE text; for example, the JSON "{}" encodes
                    // as bytes 7B 00 7D 00 and is passed as "ewB9AA==". Invalid Base64 throws
                    // FormatException, which the outer catch logs before Main returns.
                    var param = Encoding.Unicode.GetString(Convert.FromBase64String(args[0]));

                    // Json Deserializer 사용으로 변경
                    property = JsonConvert.DeserializeObject<MatrixProperty>(param);
                    // DeserializeObject returns null for input such as the JSON literal null, and
                    // startup stops here without a form.
                    if (property == null)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "1 property : null");
                        return;
                    }

                    MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#MatrixProperty Deserialize_END#:{0}", args.Length);

                    // Failures in this block are logged and startup continues with whatever was
                    // applied to the property before the exception.
                    try
                    {
                        // Designer mode hands the whole property to DesignerExcuter and returns,
                        // so none of the portal setup below runs.
                        if (property.EnableDesignerExcute)
                        {
                            DesignerExcuter de = new DesignerExcuter();
                            de.CreateDesigner(property);
                            return;
                        }
                        
                        // 포탈 INITURL 설정
                        property.PortalProperty.InitUrl = property.InitUrl;

                        // Popup windows are not recorded as menu views; only the non-popup launch
                        // sends the repository log entry.
                        if(property.IsPopUpMode == false)
                            Global.SendRepositoryLog(property, enLogType.MenuView, "", "", "");

                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "1 param : " + param);

                        JavaScriptSerializer jss = new JavaScriptSerializer(); //Variable 정보 설정...

                        MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#property.VariableStringsSet_START#:{0}", args.Length);
                        if (!string.IsNullOrEmpty(property.VariableStrings))
                        {
                            // VariableStrings holds a JSON object of string pairs; for example,
                            // {"A":"1","B":"2"} leads to SetVariable("A","1") and then
                            // SetVariable("B","2"). Malformed JSON throws into the catch below.
                            Dictionary<string, string> variableDic = jss.Deserialize(property.VariableStrings, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
                            if (variableDic != null)
                            {
                                foreach (var key in variableDic.Keys)
                                {
                                    property.SetVariable(key, variableDic[key]);
                                }
                            }
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "1 property.VariableStrings : null");
                        }
                        MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#property.VariableStringsSet_END#:{0}", args.Length);
                    }
                    catch (Exception e)
                    {                        
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.TraceError, e.ToString() + " variable error");
                    }

                }
                else if (args.Length == 2)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "2 ");

                    // In this mode the feature bits are OR-ed into EnableFeature, which keeps any
                    // flags already set. UseIntranetInfo routes the launch to the Application.Run
                    // branch after parsing.
                    property = new MatrixProperty();
                    property.BaseURL = args[0];
                    property.EncryptedUserCode = args[1];
                    property.AppInfo.ServiceType = enServiceType.UseIntranetInfo;//전용망에 설정된 정보 기준으로 접근
                    property.EnableFeature |= (int)enFeatureButton.SEARCHPROCESS;
                    property.EnableFeature |= (int)enFeatureButton.REFRESH;
                    property.EnableFeature |= (int)enFeatureButton.INFORMATIONCENTER;
                    property.AppName = "i-MATRIX";
                    property.UsePortalMenu = true;
                    property.UseDirectExcelKill = false;
                    property.PortalProperty.InitUrl = property.InitUrl;
                }
                else if (args.Length == 3)
                {
                    // In this mode the arguments are option, user code and base URL, in that
                    // order; no form is created and Main returns after the finally block.
                    try
                    {
                        #region [프로파일에서 InitScreen - 초기화면 정보 - 삭제]
                        var option = args[0];
                        var userCode = args[1];
                        var baseURL = args[2];

                        // Attaching to the parent process's console makes the Console.WriteLine
                        // output appear in the window that launched this WinForms program. The
                        // finally block detaches again even on error.
                        var parentProcessId = ProcessExtensions.Parent(Process.GetCurrentProcess()).Id;
                        Win32Helper.AttachConsole(parentProcessId);

                        // The option is compared case-insensitively, so "RemoveInitScreen=TRUE"
                        // also matches.
                        if (String.Compare(option, "removeinitscreen=true", true) == 0)
                        {
                            var strInitScreen = Settings.Default.DefaultScreenProfiles;
                            if (String.IsNullOrEmpty(strInitScreen))
                            {
                                Console.WriteLine("\ninitial screen is not exists(profiles).");
                                return;
                            }

                            var initScreens = Global.DeSerializeXML<Dictionary<string, string>>(strInitScreen);
                            if (initScreens == null)
                            {
                                Console.WriteLine("\ninitial screen deserialize fail.");
                                return;
                            }

                            // The key hashes the user code and base URL joined with no separator,
                            // the same form GetDefaultScreenInfo uses; for example, user code
                            // "U01" and base URL "B" hash the string "U01B".
                            var key = MTXEncoder.DoHash(string.Format("{0}{1}", userCode, baseURL));
                            if (initScreens.ContainsKey(key) == false)
                            {
                                Console.WriteLine("\nThere is no initial screen set by the user(key).");
                                return;
                            }

                            var value = string.Empty;
                            initScreens.TryGetValue(key, out value);
                            // An entry whose value is empty is reported as missing and is left in
                            // the dictionary.
                            if (string.IsNullOrEmpty(value))
                            {
                                Console.WriteLine("\nThere is no initial screen set by the user(value).");
                                return;
                            }

                            initScreens.Remove(key);
                            // The whole dictionary is re-serialized and written back, and Save
                            // persists the user-scoped setting so later launches no longer find
                            // the removed key.
                            Settings.Default.DefaultScreenProfiles = Global.SerializeXML<Dictionary<string, string>>(initScreens);
                            Settings.Default.Save();
                            Console.WriteLine("\nRemove InitScreen Success.");
                        }
                        else
                        {
                            Console.WriteLine("\nInvalid input parameters.");
                            Console.WriteLine(String.Format("Parameter_1(option) : {0}", option));
                            Console.WriteLine(String.Format("Parameter_2(usercode) : {0}", userCode));
                            Console.WriteLine(String.Format("Parameter_3(baseurl) : {0}", baseURL));
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(String.Format("\nRemove InitScreen Fail. : {0}", ex.Message));
                    }
                    finally
                    {
                        Win32Helper.FreeConsole();
                    }
                    return;
                }

                // Only the zero-, one- and two-argument paths that did not return get here. With
                // more than three arguments property is still null, and the access below throws
                // into the outer catch.
                MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#i-PORTAM arg parse_END#:{0}", args.Length);

                // Application.Run blocks on the message loop until frmMain closes, and the end log
                // is written after that.
                if (property.AppInfo.ServiceType == enServiceType.UseIntranetInfo)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "i-Portal Form Start : 단독모드");
                    MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#main frm Create_START#:{0}", args.Length);
                    var frm = new XBrowserMng6.UI.frmMain(property);
                    MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#main frm Create_END#:{0}", args.Length);
                    Application.Run(frm);
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "i-Portal Form End : 단독모드");
                }
                else
                {
                    /*
                     * 인트라넷에서 XBrowserMng_EXE.appref-ms 파일을 실행 할 경우,
                     * 업데이트 되어 있다고 하면 appref-ms 파일을 삭제 후,
                     * 실행 하는 방식이다.(인트라넷에서 최신 버전 범위 안에 업데이트 되어 있지 않을 경우)
                     * 
                     * 그렇기 때문에, Main 함수 처음 실행 후 바로, 해당 appref-ms 파일이 삭제 되기 때문에,
                     * Main 함수가 다시 불려질 수 있음
                     * (다시 불려지는 경우이 args 매개 변수는 0일 경우임)
                     */

                    if (mutex == null)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "Mutext 생성");
                        
                        // The constructor asks for initial ownership of the named mutex, and the
                        // zero-timeout WaitOne below tests for it without blocking.
                        mutex = new Mutex(true, "{39FC4891-3524-4198-9260-7E1088A52A4C}");
                    }

                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "Mutext Wait");
                    // A Mutex can be re-entered by the thread that owns it, so this returns true
                    // when this thread holds it. It returns false at once when another process
                    // holds it, and then no form is created.
                    if (mutex.WaitOne(TimeSpan.Zero, true) == true)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "i-Portal Form Start");
                        MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#main frm Create_START#:{0}", args.Length);
                        var frm = new XBrowserMng6.UI.frmMain(property);
                        MTXTrace.WritePerfLog("XBrowserMng6", args.GetHashCode().ToString(), "#main frm Create_END#:{0}", args.Length);
                        
                        mutex.ReleaseMutex();
                    } 
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "i-Portal Form End");
                }
            }
            catch (Exception e)
            {
                // Any exception thrown during startup is logged here, and Main returns normally
                // instead of rethrowing.
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.TraceError, e.ToString());
            }
        }

        /// <summary>
        /// The handler writes a minidump of the current process; raising this event does not stop
        /// the runtime from ending the process afterwards.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            int pid = Process.GetCurrentProcess().Id;
            string pname = Process.GetCurrentProcess().ProcessName;

            //Dump 저장폴더 생성
            string dumpFolderPath = string.Format(@"{0}Low\IxriRia\Dump",
                                                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

            if (!Directory.Exists(dumpFolderPath))
            {
                Directory.CreateDirectory(dumpFolderPath);
            }

            //Dump 파일 저장
            string fname = string.Format(@"{0}\{1}_{2}_{3}.dmp", dumpFolderPath, DateTime.Now.ToString("yyyyMMdd_HHmmss"), pname, pid);
            bool dumpWrite = MinidumpWriter.MakeDump(fname, pid);
        }

        /// <summary>
        /// 개인 기본 화면 정보를 설정
        /// </summary>
        public static string GetDefaultScreenInfo(MatrixProperty property, string key, bool bForceDefaultScreenShow = false)
        {
            // Every early exit and every failure returns this empty string, so callers get an
            // empty string rather than null when no stored default screen applies.
            string result = string.Empty;

            try
            {
                //i-PORTAL이 아닌데 강제로 화면을 보이는 경우가 아니면 return
                if (!property.UsePortalMenu && !bForceDefaultScreenShow)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::Popup Browser!");
                    return result;
                }

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::Get DefaultScreenProfies!");
                var strDefaultScreenProfiles = Settings.Default.DefaultScreenProfiles;
                if (string.IsNullOrEmpty(strDefaultScreenProfiles))
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::DefaultScreenProfies String Empty!");
                    return result;
                }

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::DeSerializeXML DefaultScreenProfies!");
                var defaultScreenProfiles = Global.DeSerializeXML<Dictionary<string, string>>(strDefaultScreenProfiles);
                if (defaultScreenProfiles == null)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::DefaultScreenProfies NULL!");
                    return result;
                }

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::DefaultScreenProfies Dictionary Key Create!");
                // This uses the same hash of user code plus base URL that the three-argument
                // removal command builds, so both work on the same entry.
                var dictionaryKey = MTXEncoder.DoHash(string.Format("{0}{1}", property.UserCode, property.BaseURL));
                if (defaultScreenProfiles.ContainsKey(dictionaryKey) == false)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::DefaultScreenProfies Key Empty!");
                    return result;
                }

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::DefaultScreenProfies Dictionary Key Find!");
                var defaultScreenInfo = string.Empty;
                defaultScreenProfiles.TryGetValue(dictionaryKey, out defaultScreenInfo);
                if (string.IsNullOrEmpty(defaultScreenInfo))
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::DefaultScreenProfies Value Empty!");
                    return result;
                }

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Release, "SetDefaultScreen::DefaultScreenProfies XML Load!");
                var xmlDoc = new XmlDocument();
                // The stored value is an XML document, and DefaultScreen.GetUserProfileValue
                // extracts the entry for the requested key from it.
                xmlDoc.LoadXml(defaultScreenInfo);
                result = DefaultScreen.GetUserProfileValue(xmlDoc, key);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.TraceError, ex.ToString());
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);
                var configFileName = config.FilePath.Replace("Roaming", "Local");
                File.Delete(configFileName);
            }

            return result;
        }
    }
}
