/*
 * Acts as the object that a hosted web page's script calls into. Most script-facing methods build
 * a CommandArgs with an enCommand code and two strings, attach Params or a Value, and pass it
 * through the OnCommand event to the subscribed host. Methods that expect a result then return
 * args.Value, so the handler must fill it before the event returns. Other members answer directly:
 * the language code, the global parameters deserialized in the constructor, the opener and object
 * stores shared by all instances, the privacy lookup and check, and the ActiveX factory. The host
 * must set Property before script calls CheckPrivacyInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;
using System.Windows;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// ComVisible lets a WPF WebBrowser accept an instance as ObjectForScripting, which exposes the
    /// public members to page script.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class BrowserBroker
    {
        public delegate void OnCommandDel(CommandArgs args);
        /// <summary>
        /// Every command from script goes through this one event. Handlers read the command code
        /// and strings, and for queries they write the answer into args.Value.
        /// </summary>
        public event OnCommandDel OnCommand;
        public void RaiseOnCommand(CommandArgs args)
        {
            // With no subscriber this does nothing, so query methods then return args.Value
            // untouched by any handler.
            if (OnCommand != null) OnCommand(args);
        }

        #region Property
        public string Target { get; set; }            //script

        public string ResourceString { get; set; }

        public MatrixFileArgs FileArgs { get; set; }

        public MatrixProperty Property { get; set; }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]  //script
        public string EncryptedUserCode { get; set; }

        string _languageCode;       //script
        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public string LanguageCode
        {
            get
            {
                // Starts from the stored code so that unmapped values pass through unchanged. For
                // example, "fr-FR" returns "fr-FR", while "EN-US" lowers to "en-us" and returns
                // "en".
                string tmpCd = _languageCode;
                try
                {
                    // A null code makes ToLower throw; the catch logs it and the getter returns
                    // null.
                    switch (_languageCode.ToLower())
                    {
                        case "ko-kr":
                            tmpCd = "ko";
                            break;
                        case "ja-jp":
                            tmpCd = "jp";
                            break;
                        case "en-us":
                            tmpCd = "en";
                            break;
                        case "ch-jp":
                            tmpCd = "ch";
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }
                return tmpCd;
            }
            set { _languageCode = value; }
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]  //script
        public string SSOToken { get; set; }

        /// <summary>
        /// Only the two-argument constructor fills this list, and otherwise it stays null. The
        /// count and the lookup treat null as an empty list.
        /// </summary>
        List<Common.ParamItem> _variables;
        [System.Runtime.InteropServices.ComVisibleAttribute(true)]  //script
        public int GlobalParamsCount
        {
            get
            {
                // Stays 0 when no parameter XML was given or it failed to deserialize.
                int result = 0;
                try
                {
                    if (_variables != null) result = _variables.Count;
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }
                return result; 
            }
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public Common.ParamItem GetGlobalParam(int idx)   //script
        {
            Common.ParamItem  result = null;
            try
            {
                if (_variables != null)
                {
                    // An index outside 0..Count-1 throws ArgumentOutOfRangeException, which the
                    // catch logs, so script gets null instead of an error.
                    result = _variables[idx];
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return result;
        }

        #endregion

        public BrowserBroker(string encuserCode, string variableXML)
            : this(encuserCode)
        {
            try
            {
                // Null or empty XML leaves _variables null. Malformed XML is logged and also
                // leaves it null; the chained constructor has already stored the user code either
                // way.
                if (!string.IsNullOrEmpty(variableXML)) _variables = (List<Common.ParamItem>)Common.SerializationHelper.DeserializeFromString(typeof(List<Common.ParamItem>), variableXML);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        private object _callback_func = null;
        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        private static Dictionary<string, object> _openers = new Dictionary<string, object>();
        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        private static Dictionary<string, object> _webobjects = new Dictionary<string, object>();

        public BrowserBroker(string encUserCode)
        {
            EncryptedUserCode = encUserCode;
        }

        #region method

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public bool IsMATRIXBrowser()
        {
            return true;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public object InvokeMethod(string target, string name, params object[] param)
        {
            // The host resolves target and name, reads Params, and must put any return value into
            // args.Value before the event returns.
            CommandArgs args = new CommandArgs(enCommand.cmdInvokeMethod, target, name);
            args.Params = param;
            RaiseOnCommand(args);
            return args.Value;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public void Command(string cmd, string param)
        {
            // Passes cmd and param as the two CommandArgs strings under cmdNone, which leaves the
            // handler to interpret cmd.
            CommandArgs args = new CommandArgs(enCommand.cmdNone, cmd, param);
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public void CommandEx(string cmd, params object[] param)
        {
            // Works like Command, but the payload goes in Params and the second string is empty.
            CommandArgs args = new CommandArgs(enCommand.cmdNone, cmd, "");
            args.Params = param;
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public object GetValue(string target, string name)
        {
            // The handler must set args.Value during the event, or script receives whatever Value
            // the args held.
            CommandArgs args = new CommandArgs(enCommand.cmdGetValue, target, name);
            RaiseOnCommand(args);
            return args.Value;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public void SetValue(string target, string name, object value)
        {
            CommandArgs args = new CommandArgs(enCommand.cmdSetValue, target, name);
            args.Value = value;
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]  //script
        public object GetOpener(string key)
        {
            object result = null;
            // A missing key yields null. A null key makes ContainsKey throw ArgumentNullException,
            // which reaches the script caller.
            if (_openers.ContainsKey(key))
            {
                _openers.TryGetValue(key, out result);
            }

            return result;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]  //script
        public void SetOpener(string key, object value)
        {
            // Adds or replaces, so setting the same key twice keeps the last value.
            if (!_openers.ContainsKey(key)) _openers.Add(key, value);
            else _openers[key] = value;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]  //script
        public object GetObject(string key)
        {
            object result = null;
            // Same lookup rule as GetOpener, applied to the separate object store.
            if (_webobjects.ContainsKey(key))
            {
                _webobjects.TryGetValue(key, out result);
            }

            return result;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]  //script
        public void SetObject(string key, object value)
        {
            // Adds or replaces, as SetOpener does.
            if (!_webobjects.ContainsKey(key)) _webobjects.Add(key, value);
            else _webobjects[key] = value;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public void OpenWindow(string url, string name, string specs)
        {
            // The arguments keep the window.open order url, name, specs and travel in Params,
            // because both CommandArgs strings are empty.
            object[] param = new object[] { url, name, specs };
            CommandArgs args = new CommandArgs(enCommand.cmdWebWindowOpen, "", "");
            args.Params = param;
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public void DownloadReport(object param, object callback)
        {
            // The callback is stored before the event is raised, so a handler can already retrieve
            // it through ExecCallback.
            _callback_func = callback;
            CommandArgs args = new CommandArgs(enCommand.cmdExportReport, "", "");
            // The script's parameter object travels in Value, not Params.
            args.Value = param;
            RaiseOnCommand(args);
        }
        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public void SaveAsReport(object param, object callback)
        {
            // Same ordering as DownloadReport: store the callback first, then raise
            // cmdSaveAsReport.
            _callback_func = callback;
            CommandArgs args = new CommandArgs(enCommand.cmdSaveAsReport, "", "");
            args.Value = param;
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public void AutoUpdateTimeOut()
        {
            CommandArgs args = new CommandArgs(enCommand.cmdAutoUpdateTimeOut, "", "");
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]//script
        public void UpdateTimeOut()
        {
            CommandArgs args = new CommandArgs(enCommand.cmdUpdateTimeOut, "", "");
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)] //script
        public object ExecCallback()
        {
            // Returns the stored callback object without invoking it. It is null until a report
            // call has stored one.
            return _callback_func;
        }
        #endregion

        #region "Privacy Popup Method"
        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public void OK()
        {
            // The popup outcome travels in the first string under cmdPrivacy: "success" here and
            // "fail" in Cancel. The sizing calls use the same channel with "resize" and "move".
            CommandArgs args = new CommandArgs(enCommand.cmdPrivacy, "success", "");
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public void Cancel()
        {
            CommandArgs args = new CommandArgs(enCommand.cmdPrivacy, "fail", "");
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public void SetBrowserSize(int width, int height)
        {
            CommandArgs args = new CommandArgs(enCommand.cmdPrivacy, "resize", "");
            // Width and height go into Params as boxed ints, in that order.
            args.Params = new object[] { width , height};
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public string GetParameter(string key)
        {
            try
            {
                string result = "";
                // Looks the key up in the static PrivacyDataDic. A missing key gives an empty
                // string, and an exception is logged and also gives an empty string.
                if (PrivacyPopupWindow.PrivacyDataDic.ContainsKey(key)) result = PrivacyPopupWindow.PrivacyDataDic[key];
                return result;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                return "";
            }
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public int CheckPrivacyInfo(string privacyJson)
        {
            try
            {
                int rt = 0;
                // Without a Property the check is skipped and 0 is returned.
                if (this.Property != null)
                {
                    // Malformed JSON throws into the catch, which returns 0; a JSON null
                    // deserializes to null and also returns 0.
                    PrivacyInfo pInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<PrivacyInfo>(privacyJson);
                    if (pInfo == null) return 0;
                    List<DatasetModel> lstDataset = new List<DatasetModel>();
                    if (pInfo.DB_INFO != null)
                    {
                        // Each DB_INFO entry becomes a DatasetModel that carries only its SQL text
                        // and its connection code.
                        foreach (var item in pInfo.DB_INFO)
                        {
                            DatasetModel dsm = new DatasetModel();
                            dsm.BindSQL = item.SQL_TEXT;
                            dsm.ConnectionCode = item.DBMS_CODE;
                            lstDataset.Add(dsm);
                        }
                    }
                    // The popup's result is cast to int and returned to script; the last argument
                    // is always 0 here.
                    rt = (int)PrivacyPopupWindow.ShowPrivacyPopupWindow(this.Property, pInfo.REPORT_CODE, lstDataset, 0);
                }
                return rt;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                return 0;
            }
        }
        #endregion

        #region "Designer Install"
        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public void InstallScriptEditor(string baseUrl, string langCode, string title)
        {
            // Installs the Canvas6 designer type, passing baseUrl, langCode and title straight
            // through.
            Common.InstallPackageHelper.InstallPackage(Common.InstallPackageHelper.DesingerType.Canvas6, baseUrl, langCode, title);
        }

        //.Net으로 Move 시킬때
        public void MoveTo(int left, int top, int width, int height)
        {
            // Uses the same cmdPrivacy channel as SetBrowserSize, with left, top, width and height
            // in Params in that order.
            CommandArgs args = new CommandArgs(enCommand.cmdPrivacy, "move", "");
            args.Params = new object[] { left, top, width, height };
            RaiseOnCommand(args);
        }
        #endregion

        public void NewReport()
        {
            CommandArgs args = new CommandArgs(enCommand.cmdNew, "", "");
            RaiseOnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public object getDocument()
        {
            // These module queries call OnCommand directly instead of going through
            // RaiseOnCommand. The item requested goes in the first string, and the answer comes
            // back in args.Value.
            CommandArgs args = new CommandArgs(enCommand.cmdModule, "getDocument", "");
            OnCommand(args);
            return args.Value;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public object getMode()
        {
            CommandArgs args = new CommandArgs(enCommand.cmdModule, "getMode", "");
            OnCommand(args);
            return args.Value;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public object getModule()
        {
            CommandArgs args = new CommandArgs(enCommand.cmdModule, "getModule", "");
            OnCommand(args);
            return args.Value;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public void setModule(string module_subject, string cMD)
        {
            CommandArgs args = new CommandArgs(enCommand.cmdModule, "setModule", "");
            // module_subject and cMD travel in Params in that order.
            args.Params = new object[] { module_subject, cMD };
            OnCommand(args);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(true)]
        public void Open(string code, string name, string description, string folderCode, bool isLocal)
        {
            // Code and name fill the two strings, while description, folder code and the local
            // flag go in their own CommandArgs properties.
            CommandArgs args = new CommandArgs(enCommand.cmdOpen, code, name);
            args.Description = description;
            args.FolderCode = folderCode;
            args.IsLocal = isLocal;
            RaiseOnCommand(args);
        }

        public void Save(string code, string name, string description, string folderCode, bool isLocal)
        {
            // Mirrors Open, but under cmdSave.
            CommandArgs args = new CommandArgs(enCommand.cmdSave, code, name);
            args.Description = description;
            args.FolderCode = folderCode;
            args.IsLocal = isLocal;
            RaiseOnCommand(args);
        }


        public void SetDataset(string xml, int outputType)
        {
            CommandArgs args = new CommandArgs(enCommand.cmdSetDataset, "", "");
            // An int outside the defined enOutputType values still casts and is passed on
            // unchanged.
            args.OutputType = (Model.enOutputType)outputType;
            args.XMLText = xml;
            RaiseOnCommand(args);
        }

        public void Close(MessageBoxResult result)
        {
            CommandArgs args = new CommandArgs(enCommand.cmdClose, "", "");
            // Carries the dialog result. ThisClose sends the same cmdClose without setting Result.
            args.Result = result;
            RaiseOnCommand(args);
        }

        /// <summary>
        /// COM controls a page may create: the suite's controls made for page script (IObjectSafety)
        /// </summary>
        private static readonly HashSet<string> AllowedProgIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "MATRIXQueryBuilder.Host", "MatrixScriptEditor.Editor" };

        public object ActiveXObject(string pgmName)
        {
            // Resolves against the parent of the assembly directory. For example, "C:\App\Modules"
            // gives "C:\App\Bin\MatrixReportEditor.dll".
            string rptAssemblyPath = string.Format("{0}\\Bin\\MatrixReportEditor.dll", Directory.GetParent(MatrixProperty.AssemblyDirectory));

            // A null pgmName matches no case and falls to the default branch, where it is
            // rejected.
            switch (pgmName)
            {
                case "MatrixReportEditor.Host":
                    // The report editor is loaded from its file and created by reflection rather
                    // than COM, so AllowedProgIds is not consulted for it.
                    var rptAssembly = System.Reflection.Assembly.LoadFile(rptAssemblyPath);
                    return rptAssembly.CreateInstance("MatrixReportEditor.ReportEditorHost");
                default:    //COM 개체일 가능성이 있음.
                    // The comparison ignores case, so "matrixscripteditor.editor" is accepted.
                    if (pgmName == null || !AllowedProgIds.Contains(pgmName))
                        throw new Exception("Unsupport type:" + pgmName);
                    try
                    {
                        // GetTypeFromProgID returns null for an unregistered ProgID, which makes
                        // CreateInstance throw. That failure and any COM creation error are
                        // rethrown with the same message.
                        var type = Type.GetTypeFromProgID(pgmName);
                        return Activator.CreateInstance(type);
                    }
                    catch
                    {
                        throw new Exception("Unsupport type:" + pgmName);
                    }
            }
        }

        //import 완료
        public void OnLoadComplete()
        {
            CommandArgs args = new CommandArgs(enCommand.cmdLoadComplete, "", "");
            RaiseOnCommand(args);
        }

        //Language 확인
        public void GetLanguage()
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.DEBUG, "==> GetLanguage Start");
            CommandArgs args = new CommandArgs(enCommand.cmdGetLanguage, "", "");
            // Sends the mapped short code in Description, for example "ko" for "ko-KR".
            args.Description = LanguageCode; 
            RaiseOnCommand(args);
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.DEBUG, "==> GetLanguage End");
        }

        public void MetaLoadCompleted()
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.DEBUG, "==> MetaLoadCompleted");
            CommandArgs args = new CommandArgs(enCommand.cmdMetaLoadCompleted, "", "");
            RaiseOnCommand(args);
        }

        public void ThisClose()
        {
            // Same command as Close but with Result left at its default.
            CommandArgs args = new CommandArgs(enCommand.cmdClose, "", "");
            RaiseOnCommand(args);
        }
    }
}
