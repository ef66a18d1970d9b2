/*
 * A COM-visible host that lets script in a hosting page drive an MDI editor form. Setters store
 * URLs, document XML, report info and a user code, and Show lazily builds the MDIMain form. Form
 * events are forwarded back to script callbacks that are registered by event name. Show must run
 * before ReadAPIDocument, UpdateDocument, SetScriptError or getDocument, because these use the
 * form without a null check. A control event added before the form exists is parked and replayed
 * by ReadAPIDocument. Global properties live in one static collection shared by every instance in
 * the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MatrixReportEditor
{
    [ProgId("MatrixReportEditor.Host")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("1260FE85-54A0-4BD4-A9F3-83DF5FA212D1")]
    public class ReportEditorHost : IReportEditor, IObjectSafety
    {
        /// <summary>
        /// Passing -1 for both sizes asks Windows to trim the target process's working set.
        /// DisposeMemory uses it this way.
        /// </summary>
        [DllImportAttribute("kernel32.dll", ExactSpelling = true, SetLastError = true, EntryPoint = "SetProcessWorkingSetSize")]
        private static extern int SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);


        #region Implement IObjectSafety Interface

        /// <summary>
        /// Each constant is an upper-case, braced string so that it matches the form that
        /// riid.ToString("B").ToUpper() produces in both IObjectSafety methods.
        /// </summary>
        private const string _IID_IDispatch = "{00020400-0000-0000-C000-000000000046}";
        private const string _IID_IDispatchEx = "{A6EF9860-C720-11D0-9337-00A0C90DCAA9}";
        private const string _IID_IPersistStorage = "{0000010A-0000-0000-C000-000000000046}";
        private const string _IID_IPersistStream = "{00000109-0000-0000-C000-000000000046}";
        private const string _IID_IPersistPropertyBag = "{37D84F60-42CB-11CE-8135-00AA004BB851}";

        /// <summary>
        /// Bit flags: the CALLER bit is 1 and the DATA bit is 2, so the two together are 3.
        /// </summary>
        private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;

        private const int S_OK = 0;
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);

        /// <summary>
        /// Neither flag is assigned anywhere else in the class, so both stay true and every
        /// interface group below reports its bit.
        /// </summary>
        private bool _fSafeForScripting = true;
        private bool _fSafeForInitializing = true;

        /// <summary>
        /// Always reports both bits (3) as supported. Enabled is 1 for the IDispatch and
        /// IDispatchEx IDs and 2 for the three persistence IDs. Any other ID returns E_NOINTERFACE
        /// and leaves pdwEnabledOptions untouched.
        /// </summary>
        public int GetInterfaceSafetyOptions(ref Guid riid, ref int pdwSupportedOptions, ref int pdwEnabledOptions)
        {
            int retVal = E_FAIL;

            // "B" formatting yields braces and lower-case hex, so ToUpper is needed for the case
            // labels to match.
            string iid = riid.ToString("B");
            iid = iid.ToUpper();

            pdwSupportedOptions = (INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA);

            switch (iid)
            {
                case _IID_IDispatch:
                case _IID_IDispatchEx:
                    retVal = S_OK;
                    pdwEnabledOptions = 0x0;
                    if (_fSafeForScripting == true)
                        pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER;

                    break;
                case _IID_IPersistStorage:
                case _IID_IPersistStream:
                case _IID_IPersistPropertyBag:
                    retVal = S_OK;
                    pdwEnabledOptions = 0x0;
                    if (_fSafeForInitializing == true)
                        pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_DATA;

                    break;
                default:
                    retVal = E_NOINTERFACE;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Succeeds only when the masked request equals exactly the one bit of its group. For
        /// example, on IDispatch a mask of 1 with enabled 1 gives S_OK, but a mask of 3 with
        /// enabled 3 gives 3, which is not 1, so E_FAIL. Nothing is stored on success.
        /// </summary>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            int retVal = E_FAIL;

            string iid = riid.ToString("B");
            iid = iid.ToUpper();

            switch (iid)
            {
                case _IID_IDispatch:
                case _IID_IDispatchEx:
                    if (((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_CALLER) && (_fSafeForScripting == true))
                    {
                        retVal = S_OK;
                    }
                    break;
                case _IID_IPersistStorage:
                case _IID_IPersistStream:
                case _IID_IPersistPropertyBag:
                    if (((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_DATA) && (_fSafeForInitializing == true))
                    {
                        retVal = S_OK;
                    }
                    break;
                default:
                    retVal = E_NOINTERFACE;
                    break;
            }

            return retVal;
        }

        #endregion Implement IObjectSafety Interface
               

        /// <summary>
        /// Null until createForm runs. Show and Close set it back to null when they discard a form.
        /// </summary>
        MDIMain mEditorForm = null;

        string mServerAPIURL = "";
        string mClientAPIURL = "";
        string mDocumentXML = "";

        string mReportCode;
        string mReportName;
        string mServiceURL;
        string mUserCode;

        /// <summary>
        /// Entries are kept in insertion order and duplicates are allowed, so one event name can
        /// fire several callbacks.
        /// </summary>
        List<EventCallbackFunction> mEventCallbackList = null;

        public ReportEditorHost()
        {
            mEventCallbackList = new List<EventCallbackFunction>();
        }

        ~ReportEditorHost()
        {
            if (mEditorForm != null)
            {
                mEditorForm.Close();
                mEditorForm = null;
            }

            mEventCallbackList = null;
        }

        /// <summary>
        /// Returns early if a form already exists, so handlers are attached only once per form. The
        /// config is loaded before the form is constructed.
        /// </summary>
        private void createForm()
        {
            if (mEditorForm != null)
            {
                return;
            }

            ConfigReader.ReadConfig();

            mEditorForm = new MDIMain();

            mEditorForm.FormClosing += new FormClosingEventHandler((object sender, FormClosingEventArgs arg) =>
                {
                });

            mEditorForm.OnSaveScript += new EventHandler<SaveReportEventArgs>((object sender, SaveReportEventArgs args) =>
            {
                // IsAttachEvent decides which script event name receives the current save XML.
                if (args.IsAttachEvent)
                {
                    NofifyEvent("OnEventAttached", new object[] { this, mEditorForm.getSaveXML()});
                }
                else
                {
                    NofifyEvent("OnSaved", new object[] { this, mEditorForm.getSaveXML()});
                }
            });

            //Diagram문서의 SAVE부분.
            mEditorForm.OnDocumentSaved += new EventHandler<SaveReportEventArgs>((object sender, SaveReportEventArgs args) =>
            {
                NofifyEvent("OnDocumentSaved", new object[] { this, mEditorForm.getSaveXML() });
            });

            //Help LINK 처리.
            mEditorForm.OnHelpClick += new EventHandler<EventArgs>((object sender, EventArgs args) =>
            {
                NofifyEvent("OnShowHelp", new object[] { this });
            });

            //Function Reload.
            mEditorForm.OnReloadAPI += new EventHandler<EventArgs>((object sender, EventArgs args) =>
            {
                NofifyEvent("OnReloadAPI", new object[] { this });
            });

            mEditorForm.OnScriptCheck += new EventHandler<ScriptCheckEventArgs>((object sender, ScriptCheckEventArgs args) =>
            {
                // Unlike the other forwarded events, this one sends the check key and script text
                // without the host itself.
                NofifyEvent("OnScriptCheck", new object[] { args.Key, args.ScriptText });
            });

            // Copied here because setServiceURL only pushes the URL to a form that already exists.
            mEditorForm.ServiceURL = mServiceURL;
        }

        /// <summary>
        /// Server Script 정보 Load. - IServerScript정보에 관한 사항.
        /// </summary>
        /// <param name="url"></param>
        public void setServerAPIUrl(string url) {
            mServerAPIURL = url;
        }

        /// <summary>
        /// Note the argument order: the form method takes lineNo before msg.
        /// </summary>
        public void SetScriptError(string key, string msg, int lineNo){
            mEditorForm.UpdateScriptError(key, lineNo, msg);
        }


        /// <summary>
        /// Client Function 정보 Load 정보에 대한 사항.
        /// </summary>
        /// <param name="url"></param>
        public void setClientAPIUrl(string url) {
            mClientAPIURL = url;
            if(mClientAPIURL != null && mClientAPIURL.IndexOf("istudio") >0){
                DocumentModel.CANVAS_VERSION = 6;
            }
            else{
                DocumentModel.CANVAS_VERSION = 5;
            }
        }

        /// <summary>
        /// Document Editor 문서정보에 대한 사항
        /// </summary>
        /// <param name="xml"></param>
        public void setDocument(string xml) {
            mDocumentXML = xml;
        }

        //Document Save시 부분.
        public string getDocument()
        {
            return mEditorForm.getSaveXML();
        }

        private string ControlEventName { get; set; }
        private string ControlEventOriginalName { get; set; }

        /// <summary>
        /// Before the form exists, only the latest pair is parked, so a second call made before
        /// Show overwrites the first.
        /// </summary>
        public void addControlEvent(string eventName , string originalName)
        {
            if (mEditorForm != null)
            {
                mEditorForm.addControlEvent(eventName, originalName);
            }
            else
            {
                ControlEventName = eventName;
                ControlEventOriginalName = originalName;
            }
        }
        
        /// <summary>
        /// Static, so setEncrypted on any instance changes the flag for all of them.
        /// </summary>
        public static bool IsScriptEncrypted = false;

        public void setEncrypted(bool value)
        {
            IsScriptEncrypted = value;
        }

        /// <summary>
        /// Editor Form Load시 (즉 Client Api 및 Diagram Load 관련 사항) 처리.
        /// </summary>
        public void ReadAPIDocument()
        {
            // Loads using the URLs and XML stored by the setters, then replays any parked control
            // event. The parked pair is cleared afterwards so a later call does not add it again.
            LogManager.WriteLog("ReportEditor.ReadAPIDocument", "START");

            //Load Client & Server API
            mEditorForm.LoadDocument(mClientAPIURL, mServerAPIURL, mDocumentXML);

            if (!string.IsNullOrEmpty(ControlEventName))
            {
                mEditorForm.addControlEvent(ControlEventName, ControlEventOriginalName);
            }

            ControlEventName = "";
            ControlEventOriginalName = "";

        }

        /// <summary>
        /// Script Editor문서정보.
        /// </summary>
        /// <param name="xml"></param>
        public void UpdateDocument(string xml) {
            // The stored copy is updated too, so a later ReadAPIDocument on a recreated form loads
            // this XML rather than the older one.
            mDocumentXML = xml;
            mEditorForm.UpdateDocument(xml);
        }

        /// <summary>
        /// Script Editor Form Show
        /// </summary>
        public void Show() {
            
            // A hidden form is discarded so that createForm builds a fresh one with its handlers.
            // A visible form is reused and only brought forward.
            if (mEditorForm != null) {
                if (!mEditorForm.Visible) {
                    mEditorForm.Close();
                    mEditorForm = null;
                }
            }

            createForm();
            // Both flags are reset on every Show, including when an existing visible form is
            // reused.
            mEditorForm.IsModified = false;
            mEditorForm.CloseReasonIsScriptCall = false;
            mEditorForm.Show();

            if (mEditorForm.WindowState == FormWindowState.Minimized) {
                mEditorForm.WindowState = FormWindowState.Normal;
            }

            // Falls back to "MATRIX Suite" when no report name has been set through setReportInfo.
            if(!string.IsNullOrEmpty(mReportName))
                mEditorForm.Text = mReportName;
            else
                mEditorForm.Text = "MATRIX Suite";

            mEditorForm.Select();
            mEditorForm.Focus();
        }

        /// <summary>
        /// Script Editor Form Close
        /// </summary>
        public void Close() {
            if (mEditorForm != null) {

                // Set before Close so that the flag is already true while the form runs its
                // closing logic.
                mEditorForm.CloseReasonIsScriptCall = true;

                mEditorForm.Close();

                mEditorForm = null;
            }
        }

        /// <summary>
        /// Form Save 
        /// </summary>
        /// <returns></returns>
        public bool SaveDocument() {

            // Returns false without attempting a save when there is no form or the form is hidden.
            if (mEditorForm != null && mEditorForm.Visible)
            {
                return mEditorForm.SaveDocument();
            }
            else
            {
                
                return false;
            }
        }

        #region Session

        /// <summary>
        /// 환경변수 Set Script Editor, Diagram Editor 공통적으로 Script에서 가져가는 용도.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetPropertie(string name, string value)
        {

            // Creates the shared collection on first use. An existing key is updated in place and
            // a new key is added. The static setPropertie below does the same thing on the same
            // collection.
            if (GlobalProperties == null)
            {
                GlobalProperties = new KeyValueCollection();
            }

            if (GlobalProperties.ContainsKey(name))
            {
                GlobalProperties[name].Value = value;
            }
            else
            {
                GlobalProperties.Add(name, value);
            }

        }

        /// <summary>
        /// 환경변수 Get Script Editor, Diagram Editor 공통적으로 Script에서 가져가는 용도.
        /// </summary>
        /// <param name="name"></param>
        public string GetPropertie(string name)
        {

            // A missing name returns null. Calling this also creates an empty collection as a side
            // effect.
            if (GlobalProperties == null)
                GlobalProperties = new KeyValueCollection();

            if (GlobalProperties.ContainsKey(name))
            {
                return GlobalProperties[name].Value;
            }
            else
                return null;
        }

        public static void setPropertie(string name, string value)
        {

            if (GlobalProperties == null)
            {
                GlobalProperties = new KeyValueCollection();
            }

            if (GlobalProperties.ContainsKey(name))
            {
                GlobalProperties[name].Value = value;
            }
            else
            {
                GlobalProperties.Add(name, value);
            }

        }

        /// <summary>
        /// Static and shared by all instances. It stays null until one of these accessors creates
        /// it or something assigns it directly.
        /// </summary>
        public static KeyValueCollection GlobalProperties { get; set; }

        public static string getGlobalProperties(string key)
        {
            if (GlobalProperties == null)
            {
                GlobalProperties = new KeyValueCollection();
            }

            if (GlobalProperties.ContainsKey(key))
            {
                return GlobalProperties[key].Value;
            }
            else
            {
                return null;
            }
        }

        #endregion


        #region Etc.

        public void DisposeMemory(string title)
        {
            try
            {
                System.Diagnostics.Process[] localProc = System.Diagnostics.Process.GetProcesses();
                // Walks every running process and matches names whose lower-case form contains
                // "iexplorer". Any exception, such as one from reading the Handle of a process
                // that cannot be opened, ends the loop silently.
                for (int i = localProc.Length - 1; i >= 0; i--)
                {
                    if (localProc[i].ProcessName.ToLower().IndexOf("iexplorer") >= 0)
                    {
                        SetProcessWorkingSetSize(localProc[i].Handle, -1, -1);
                    }
                }
            }
            catch
            {

            }
        }

        public void PrintExcel(string templatePath, string reportPath, int mode , string vbaName, String message)
        {
            System.Diagnostics.ProcessStartInfo info = null;
            try
            {

                // The base folder comes from ProgramFilesx86, so a 64-bit process looks under the
                // x86 Program Files folder.
                string filePath = System.IO.Path.Combine(ProgramFilesx86(), "IXRIRIA");
                filePath = System.IO.Path.Combine(filePath, "Bin");
                filePath = System.IO.Path.Combine(filePath, "PrintHelper.exe");

                info = new System.Diagnostics.ProcessStartInfo(filePath);
                // Each argument is wrapped in double quotes after escaping. Mode is an int, so it
                // is inserted as-is.
                info.Arguments = "\"" + EscapeArgument(templatePath) + "\" \"" + EscapeArgument(reportPath) + "\" \"" + mode + "\" \"" + EscapeArgument(vbaName) + "\" \"" + EscapeArgument(message) + "\"";
                info.UseShellExecute = true;

                System.Diagnostics.Process.Start(info);
            }
            catch (Exception ex)
            {
                // A missing executable or any start failure is only logged, and the caller is not
                // told.
                LogManager.WriteLog("RunPrinter fail", ex);
            }

        }

        /// <summary>
        /// Backslashes are counted and held until the next character. Before a quote they become
        /// 2n+1 so the quote is escaped. Before any other character they stay at n, and at the end
        /// they are doubled because the caller appends a closing quote. For example, a\"b becomes
        /// a\\\"b, C:\dir\ becomes C:\dir\\, and null becomes "".
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (value == null)
                return "";

            var sb = new System.Text.StringBuilder();
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                    sb.Append('"');
                }
                else
                {
                    sb.Append('\\', backslashes);
                    sb.Append(c);
                }
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);

            return sb.ToString();
        }

        private string ProgramFilesx86()
        {
            // Same selection as ConfigReader.ProgramFilesx86: the "(x86)" variable for a 64-bit or
            // WOW64 process, otherwise ProgramFiles.
            if (8 == IntPtr.Size
                || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
        #endregion

        public void setReportInfo(string reportCode, string reportName)
        {
            mReportCode = reportCode;
            mReportName = reportName;

            // A live form's title updates at once, and Show also applies the stored name to any
            // later form.
            if (mEditorForm != null) {
                mEditorForm.Text = mReportName;
            }
        }

        public void setServiceURL(string url)
        {
            mServiceURL = url;

            if (mEditorForm != null) {
                mEditorForm.ServiceURL = url;
            }
        }

        public void attachEventListener(string eventname, object callBackfunction)
        {
            // No duplicate check is made, so attaching the same name and function twice makes it
            // fire twice.
            mEventCallbackList.Add(new EventCallbackFunction(eventname, callBackfunction));
        }

        private void NofifyEvent(string name, object[] args)
        {
            foreach (EventCallbackFunction m in mEventCallbackList)
            {
                // Event names are compared case-sensitively. Each matching callback is invoked
                // through reflection with an empty member name, which targets the object's default
                // member, and is passed args. An exception thrown by a callback propagates into
                // the form event that raised it.
                if (name.Equals(m.EventName))
                {
                    var func = m.Function;
                    var fType = func.GetType();
                    if (args == null) args = new object[] { };
                    
                    fType.InvokeMember("", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.InvokeMethod,
                                        null, func, args);
                }
            }
        }

        #region Samples

        public void ShowWindow(string id, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            switch (id)
            {
                case "EP":  //Editor With ReportPath
                    break;
                default:
                    return;
            }

        }

        public void ShowDialogWindow(string id, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            switch (id)
            {
                case "EP":  //Editor With ReportPath
                    break;
                default:
                    return;
            }

        }

        #endregion

        #region Log

        // type 0 : env , 1 : Performance , 2 : Exception , 3 : Debug , 4 : SQL , 5 : ServerSQL
        public void WriteLog(int type, string key, string value)
        {
            // Any int that equals none of the five listed enum values is logged as Debug.
            // ServerSQL also passes mUserCode, which stays null until setUserCode runs.
            switch (type)
            {
                case (int)enDebugType.env:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.env, key, value);
                    break;
                case (int)enDebugType.Performance:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.Performance, key, value);
                    break;
                case (int)enDebugType.Error:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.Error, key, value);
                    break;
                case (int)enDebugType.SQL:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.SQL, key, value);
                    break;
                case (int)enDebugType.ServerSQL:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.ServerSQL, mUserCode, key, value);
                    break;
                default:
                    LogManager.WriteLog((iCANVAS.Common.enDebugType)enDebugType.Debug, key, value);
                    break;
            }

        }

        #endregion


        public void setUserCode(string userCode, bool encrypted)
        {
            // Null or empty input stores "" rather than null. Encrypted input is trimmed before
            // decryption, while plain input is stored untrimmed.
            if (string.IsNullOrEmpty(userCode))
            {
                mUserCode = "";
                return;
            }

            if (encrypted)
            {
                mUserCode = QueryFactory.getDecrypt( userCode.Trim() );
            }
            else {
                mUserCode = userCode;
            }
        }


        /// <summary>
        /// Pairs an event name with the script object to call. NofifyEvent matches on EventName and
        /// invokes Function.
        /// </summary>
        internal class EventCallbackFunction
        {
            public EventCallbackFunction (string eventName, object funciton)
	        {
                EventName = eventName;
                Function = funciton;
	        }

            public string EventName { get; set; }

            public object Function { get; set; }

        }
    }
}
