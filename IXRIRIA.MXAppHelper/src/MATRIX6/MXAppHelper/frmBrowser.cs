/*
 * Runs a hidden form that hosts a WebBrowser and is driven by WM_COPYDATA messages from an owner
 * process. WndProc splits each message into a command and its parameters, and
 * XLModuleExecuteCommand dispatches it. Every show command follows the same order: ReadyBrowser
 * rebuilds the model from XML and places the form, InitBrowser optionally refreshes the token and
 * broker, the command's values are stored on Model, then either NavigateBrowser loads a fresh page
 * or ReOpenBrowser just shows the current one. The page calls back through the BrowserBroker set
 * as ObjectForScripting, and mBroker_OnCommand reports results to the owner with Model.SendCommand
 * and hides the form. Closing is cancelled unless mIsProcessKill is set, so the form is hidden
 * rather than destroyed and can serve later commands.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Runtime.InteropServices;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Diagnostics;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using enDataSourceType = IXRIRIA.MATRIX6.DesignerModule.Model.enDataSourceType;
using Properties = IXRIRIA.MXAppHelper.Properties;

namespace IXRIRIA.MATRIX6.MXAppHelper
{
    public partial class frmBrowser : Form
    {
        /// <summary>
        /// Null until frmBrowser_Load creates an empty model; after that, each ReadyBrowser call
        /// replaces it with the model deserialized from that command's XML.
        /// </summary>
        PluginModel mPluginModel;
        public PluginModel Model
        {
            get
            {
                return mPluginModel;
            }
        }

        /// <summary>
        /// The handle is always read on the UI thread. Invoke is synchronous, so the captured local
        /// is written before it is returned.
        /// </summary>
        int BrowserHandle
        {
            get
            {
                int handle = 0;

                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        handle = unchecked((int)this.Handle);
                    }));
                }
                else
                {
                    handle = unchecked((int)this.Handle);
                }

                return handle;
            }
        }

        /// <summary>
        /// Starts fully transparent and out of the taskbar, so the window exists and receives
        /// messages without being seen; Visible() changes the opacity later.
        /// </summary>
        public frmBrowser()
        {
            InitializeComponent();
            this.Opacity = 0;
            this.ShowInTaskbar = false;
        }

        /// <summary>
        /// msgHandle becomes Model.HostHandle, the target of SendCommand replies. ownerHandle
        /// becomes the form's owner window and the window brought to the foreground after each
        /// action.
        /// </summary>
        public frmBrowser(int msgHandle, int ownerHandle) : this()
        {
            mOwnerMsgHandle = msgHandle;
            mOwnerWndHandle = ownerHandle;
        }

        private int mOwnerMsgHandle;
        private int mOwnerWndHandle;
        /// <summary>
        /// Counts Navigated events since the last NavigateBrowser call, which resets it to 0. The
        /// event that finds it at 1 (the second one) shows the form.
        /// </summary>
        private int mNavigatedNum = 0;
        
        /// <summary>
        /// Set by the ReUseProcess command. While it is false, every show command requests a new
        /// token and navigates again.
        /// </summary>
        private bool mReUseProcess;
        private BrowserBroker mBroker;
        private enCommand mBeforeCommand;

        /// <summary>
        /// Set only by the first OwnerProcess command with a nonzero handle. The timer polls the
        /// process that owns this window.
        /// </summary>
        private int _ownerHwnd = 0;
        /// <summary>
        /// Holds the same value as _ownerHwnd. Visible(false) makes it the form's owner when
        /// hiding; it stays 0 if OwnerProcess never arrived.
        /// </summary>
        private int _ownerExcelHwnd = 0;
        private System.Timers.Timer _tmr;
        private System.Diagnostics.Process _hostProcess;
        /// <summary>
        /// While false, FormClosing cancels every close. KillProcess and the host-exit timer set it
        /// before calling Application.Exit, so the form can really close.
        /// </summary>
        private bool mIsProcessKill;

        #region protected

        /// <summary>
        /// Only WM_COPYDATA is handled here and it is not passed to the base class; every other
        /// message goes to the default handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_COPYDATA = 0x004A;//74
            switch (m.Msg)
            {
                case WM_COPYDATA:
                    try
                    {
                        WinAPI.COPYDATASTRUCT cds = (WinAPI.COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(WinAPI.COPYDATASTRUCT));
                        // cbData is a byte count and the text is UTF-16, so halving it gives the
                        // character count; for example, cbData 40 keeps 20 characters.
                        string commandString = cds.lpData.Substring(0, cds.cbData / 2); //cbData/2 : Unicode => 2byte
                        MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.DEBUG, string.Format("Recv COPYDATA : {0}", commandString));
                        // For "Navigate;A<@p@>B" this gives index 8, command "Navigate" and
                        // parameters ["A","B"]. Text with no ";" (index -1) or starting with ";"
                        // (index 0) is ignored.
                        int index = commandString.IndexOf(";");
                        if (0 < index)
                        {
                            string command = commandString.Substring(0, index);
                            string strParams = commandString.Substring(index + 1);
                            string[] stringSeparators = new string[] { "<@p@>" };
                            // StringSplitOptions.None keeps empty entries, so parameter positions
                            // stay fixed: "a<@p@><@p@>b" yields three items, with an empty one in
                            // the middle.
                            string[] param = strParams.Split(stringSeparators, StringSplitOptions.None);

                            ExecuteCommandArgs args = new ExecuteCommandArgs(command, param);

                            XLModuleExecuteCommand(args);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is only logged; the sender gets no reply for a message that
                        // could not be parsed.
                        MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }


        #endregion
        #region private
        
        /// <summary>
        /// Writes the text into a memory stream and deserializes from that stream. Any failure is
        /// logged and default(T) is returned, which is null for a class such as PluginModel.
        /// </summary>
        private T DeserializeXmlFromString<T>(string xml)
        {
            T result = default(T);
            try
            {
                var stream = new System.IO.MemoryStream();
                var writer = new System.IO.StreamWriter(stream);
                writer.Write(xml);
                writer.Flush();
                // Rewinds after writing; without this, deserialization would start reading at the
                // end of the written data.
                stream.Position = 0;

                result = stream.DeserializeXml<T>(false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// A token is requested only when createToken is true, and every caller passes true. The
        /// broker is created once per process, so strVariableXML and the language code take effect
        /// only on the first call; later calls only refresh the token and the form's chrome.
        /// Failures are logged, and the previous token is kept.
        /// </summary>
        private void InitBrowser(string strVariableXML, bool createToken = true)
        {
            try
            {
                if(createToken)
                    Model.Token = MATRIX6.DesignerModule.Common.Util.GetSSOToken(Model.BaseURL, Model.UserCode, "");

                this.ShowIcon = true;
                this.MinimizeBox = false;
                this.StartPosition = FormStartPosition.CenterParent;

                if (null == mBroker)
                {
                    // The broker receives the user code run through MTXEncoder in its MD5 mode,
                    // together with the variable XML.
                    mBroker = new BrowserBroker(MTXEncoder.Encrypt(enEncodeType.encMD5, Model.UserCode), strVariableXML);

                    mBroker.OnCommand += new BrowserBroker.OnCommandDel(mBroker_OnCommand);
                    mBroker.LanguageCode = Model.LanguageCode;
                    LanguageManager.SetLanguage(Model.LanguageCode);
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        
        /// <summary>
        /// Replaces Model with the deserialized one and then sets HostHandle from mOwnerMsgHandle,
        /// so replies go to the current owner. The model's Left and Top are used only when
        /// positive, and a saved location overrides them. The size always comes from settings,
        /// which default to 1000 by 600.
        /// </summary>
        private void ReadyBrowser(string xml)
        {
            try
            {
                mPluginModel = DeserializeXmlFromString<PluginModel>(xml);
                Model.HostHandle = mOwnerMsgHandle;
                if (0 < Model.Left)
                    Left = Model.Left;

                if (0 < Model.Top)
                    Top = Model.Top;
                this.ShowInTaskbar = Model.ShowInTaskbar;
                this.Text = Model.Title;

                // The default saved location (0,0) fails the X test, so the model's position is
                // kept. A location on a screen that is no longer attached fails
                // IsVisibleOnAnyScreen and is skipped the same way.
                if (0 < Properties.Settings.Default.DSLocation.X && IsVisibleOnAnyScreen(Properties.Settings.Default.DSLocation))
                {
                    WindowState = FormWindowState.Normal;
                    this.Left = Properties.Settings.Default.DSLocation.X;
                    this.Top = Properties.Settings.Default.DSLocation.Y;
                }

                this.Width = Properties.Settings.Default.DSSize.Width;
                this.Height = Properties.Settings.Default.DSSize.Height;

                // For Taskbar Property
                WinAPI.SetWindowLong(this.Handle, WinAPI.GWL_HWNDPARENT, (uint)mOwnerWndHandle);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// info holds [0] model XML, [1] file filter, [2] default filter index, [3] folder
        /// namespace and [4] authority flag. A parameter that does not convert throws, and
        /// XLModuleExecuteCommand logs it.
        /// </summary>
        private void ShowOpenDialog(string[] info)
        {
            string xml = info[0];
            string strFileFilter = info[1];
            int iDefaultFilterIndex = Convert.ToInt32(info[2]);
            int iFolderNameSpace = Convert.ToInt32(info[3]);
            bool bAuthorityFilter = Convert.ToBoolean(info[4]);
            bool bCreateToken = false;

            // Runs before ReadyBrowser replaces Model, so it compares against the previous
            // request. The loaded page is reused only if that request was also an open dialog with
            // the same filter.
            if (this.mReUseProcess)
            {
                if (this.Model.FileFilter != strFileFilter || this.Model.DialogType != enDialogType.dlgOpen)
                    bCreateToken = true;
            }
            else
            {
                bCreateToken = true;
            }
            this.ReadyBrowser(xml);

            if (bCreateToken)
            {
                this.InitBrowser("", bCreateToken);
            }
            // Set after ReadyBrowser because ReadyBrowser replaces the model. cmdLoadComplete
            // reads these values to call the page's open-dialog function.
            Model.DialogType = enDialogType.dlgOpen;
            Model.FileFilter = strFileFilter;
            Model.DefaultFilterIndex = iDefaultFilterIndex;
            Model.FolderNameSpace = iFolderNameSpace;
            Model.AuthorityFilter = bAuthorityFilter;

            if (bCreateToken)
            {
                this.NavigateBrowser();
            }
            else
            {
                // The page is already loaded for these settings, so the form is only made visible
                // again.
                this.ReOpenBrowser();
            }            
        }

        /// <summary>
        /// Dispatches on the command name, and unknown names fall through doing nothing. Parameters
        /// are read by position, so a short array or unconvertible text throws, and the exception
        /// is logged below.
        /// </summary>
        private void XLModuleExecuteCommand(ExecuteCommandArgs args)
        {
            try
            {
                switch (args.Command)
                {
                    case "OwnerProcess":
                        // Acts only while no owner handle is stored. A repeated OwnerProcess is
                        // ignored, but one carrying "0" leaves the field at 0, so a later one can
                        // still set it.
                        if (_ownerHwnd == 0)
                        {
                            _ownerHwnd = Convert.ToInt32(args.Param[0]);
                            _ownerExcelHwnd = Convert.ToInt32(args.Param[0]);
                            // System.Timers.Timer raises Elapsed on a thread-pool thread every 500
                            // ms, not on the form's thread.
                            _tmr = new System.Timers.Timer(500);
                            _tmr.Elapsed += (object s, System.Timers.ElapsedEventArgs e) =>
                            {
                                try
                                {
                                    // The first tick resolves the owner's process from its window
                                    // handle; a pId of 0 means the next tick tries again. Later
                                    // ticks only check HasExited. When the host has exited,
                                    // polling stops and the kill flag is set before
                                    // Application.Exit, so FormClosing does not cancel.
                                    if(_hostProcess == null)
                                    {
                                        uint pId = 0;
                                        WinAPI.GetWindowThreadProcessId((IntPtr)_ownerHwnd, out pId);
                                        if (pId != 0)
                                            _hostProcess = System.Diagnostics.Process.GetProcessById((int)pId);
                                    }                                    
                                    else
                                    {
                                        if (_hostProcess.HasExited)
                                        {
                                            _tmr.Stop();
                                            this.mIsProcessKill = true;
                                            Application.Exit();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
                                }
                            };
                            if (_ownerHwnd != 0)
                                _tmr.Start();
                            break;
                        }
                        else
                            break;
                    case "ShowOpenDialog":
                        ShowOpenDialog(args.Param);
                        break;
                    case "ShowSaveDialog":
                        {
                            // Parameters: [0] model XML, [1] name, [2] description, [3] filter,
                            // [4] default filter index, [5] folder namespace, [6] authority flag,
                            // [7] description-check flag.
                            string xml = args.Param[0];
                            string strName = args.Param[1];
                            string strDescription = args.Param[2];
                            string strFileFilter = args.Param[3];
                            int iDefaultFilterIndex = Convert.ToInt32(args.Param[4]);
                            int iFolderNameSpace = Convert.ToInt32(args.Param[5]);
                            bool bAuthorityFilter = Convert.ToBoolean(args.Param[6]);
                            bool bInputDescriptionCheck = Convert.ToBoolean(args.Param[7]);
                            bool bCreateToken = false;

                            if (this.mReUseProcess)
                            {
                                // Same reuse rule as the open dialog: the page is kept only if the
                                // previous request was a save dialog with the same filter.
                                if (this.Model.FileFilter != strFileFilter || this.Model.DialogType != enDialogType.dlgSave)
                                    bCreateToken = true;
                            }
                            else
                            {
                                bCreateToken = true;
                            }
                            this.ReadyBrowser(xml);

                            if (bCreateToken)
                            {
                                this.InitBrowser("", bCreateToken);
                            }
 
                            Model.DialogType = enDialogType.dlgSave;
                            Model.Name = strName;
                            Model.Description = strDescription;
                            Model.FileFilter = strFileFilter;
                            Model.DefaultFilterIndex = iDefaultFilterIndex;
                            Model.FolderNameSpace = iFolderNameSpace;
                            Model.AuthorityFilter = bAuthorityFilter;
                            Model.InputDescriptionCheck = bInputDescriptionCheck;

                            if (bCreateToken)
                            {
                                this.NavigateBrowser();
                            }
                            else
                            {
                                this.ReOpenBrowser();
                            }
                        }
                        break;
                    case "ReUseProcess":
                        {
                            // [0] is the new owner window and [1] is its message handle. Sending
                            // OnLoad with this form's handle tells that owner where to send its
                            // next WM_COPYDATA.
                            mReUseProcess = true;
                            mOwnerWndHandle = Convert.ToInt32(args.Param[0]);
                            mOwnerMsgHandle = Convert.ToInt32(args.Param[1]);
                            Model.HostHandle = mOwnerMsgHandle;

                            Model.SendCommand("OnLoad", BrowserHandle);
                        }
                        break;
                    case "ShowDatasetWindow":
                        {
                        // Parameters: [0] model XML, [1] dataset XML, [2] source type as an
                        // integer, [3] resource string, [4] variable XML. Here reuse depends only
                        // on whether the source type changed.
                        string strDatasetWindowXml = args.Param[0];
                        string strDatasetXml = args.Param[1];
                        // The integer is cast straight to the enum. A value with no matching
                        // member gets an empty type in NavigateBrowser.
                        enDataSourceType datasetType = (enDataSourceType)Convert.ToInt32(args.Param[2]);
                        string strResourceString = args.Param[3];
                        string strVariableXML = args.Param[4];
                        bool bCreateToken = false;

                        if (this.mReUseProcess)
                        {
                            if (this.Model.SourceType != datasetType)
                            {
                                bCreateToken = true;
                            }
                        }
                        else
                        {
                            bCreateToken = true;
                        }

                        this.ReadyBrowser(strDatasetWindowXml);

                        if (bCreateToken)
                        {
                            this.InitBrowser(strVariableXML, bCreateToken);
                        }
                        // In reuse mode the dataset is pushed into the page that is currently
                        // loaded. After a fresh navigation, cmdLoadComplete pushes Model.XMLText
                        // once the page reports it has loaded.
                        if (this.mReUseProcess)
                        {
                            browser.Document.InvokeScript("setDataSet", new object[] { strDatasetXml });
                        }


                        Model.DialogType = enDialogType.dlMeta;
                        Model.XMLText = strDatasetXml;
                        Model.SourceType = datasetType;
                        Model.ResourceString = strResourceString;
                        Model.VariableXML = strVariableXML;

                        MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.DEBUG, string.Format("DatasetXML:{0}", Model.XMLText));

                        if (bCreateToken)
                        {
                            this.NavigateBrowser();
                        }
                        else
                        {
                            this.ReOpenBrowser();
                        }
                        }
                        break;
                    case "Navigate":
                        {
                            // [0] is the model XML and [1] the target URL. The page is kept only
                            // when the URL matches the previous request's TargetURL.
                            string strHostXml = args.Param[0];
                            string strTargetURL = args.Param[1];
                            bool bCreateToken = false;

                            if (this.mReUseProcess)
                            {
                                if (this.Model.TargetURL != strTargetURL)
                                    bCreateToken = true;
                            }
                            else
                            {
                                bCreateToken = true;
                            }

                            this.ReadyBrowser(strHostXml);

                            if (bCreateToken)
                            {
                                // Uses VariableXML from the model that ReadyBrowser just
                                // deserialized, since this command carries no separate variable
                                // XML.
                                this.InitBrowser(Model.VariableXML, bCreateToken);
                            }

                            Model.DialogType = enDialogType.dlBrowser;
                            Model.TargetURL = args.Param[1];

                            if (bCreateToken)
                            {
                                this.NavigateBrowser();
                            }
                            else
                            {
                                this.ReOpenBrowser();
                            }

                        }
                        break;
                    case "KillProcess":
                        // Set before exiting so that the FormClosing raised during shutdown is not
                        // cancelled.
                        this.mIsProcessKill = true;
                        Application.Exit();
                        break;
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Runs when page script calls into the broker. Each result is sent to the owner with
        /// Model.SendCommand, the form is hidden, and the owner window is brought to the
        /// foreground.
        /// </summary>
        void mBroker_OnCommand(CommandArgs args)
        {
            try
            {
                switch (args.Command)
                {
                    case enCommand.cmdMetaLoadCompleted:
                        WinAPI.Win32Rect host = new WinAPI.Win32Rect();
                        WinAPI.GetWindowRect(this.Handle, ref host);
                        // Passes this window's outer width and height to the page so it can size
                        // itself.
                        browser.Document.InvokeScript("setMetaInitSize", new object[] { host.Width, host.Height });
                       break;

                    case enCommand.cmdSetDataset:
                    // Sends the dataset XML and the output type as an integer. CloseBrowser then
                    // saves the window bounds, sends OnClose and hides the form.
                    Model.SendCommand("OnSetDataset", args.XMLText, (int)args.OutputType);
                    CloseBrowser();
                    WinAPI.SetForegroundWindow(mOwnerWndHandle);
                    break;
                    // The designer module's broker raises no ChildAdd, CODownloadFile, AfterFileImport,
                    // FileImport or FileExport command (its enCommand has no such member).
                    // case enCommand.ChildAdd:
                    // break;
                    case enCommand.cmdLoadComplete:

                    // The page has finished loading, so the request stored on Model is handed to
                    // it. The function called depends on the dialog type, and dlBrowser needs
                    // nothing.
                    switch (Model.DialogType)
                    {
                        case enDialogType.dlgOpen:
                            browser.Document.InvokeScript("fnOpenDialog", new object[] { Model.FileFilter, Model.DefaultFilterIndex, Model.FolderNameSpace, true});
                            break;
                        case enDialogType.dlgSave:
                            browser.Document.InvokeScript("fnSaveDialog", new object[] { Model.Name, Model.Description, Model.FileFilter, Model.DefaultFilterIndex, Model.FolderNameSpace, true, Model.InputDescriptionCheck });
                            break;
                        case enDialogType.dlMeta:
                            if (!string.IsNullOrEmpty(Model.XMLText))
                            {
                                // An empty dataset is not pushed, so the page keeps its own
                                // initial state.
                                browser.Document.InvokeScript("setDataSet", new object[] { Model.XMLText });
                            }
                            
                            break;
                    }
                    break;

                    case enCommand.cmdClose:
                    // Close raises FormClosing, which saves bounds, sends OnClose and hides the
                    // form; the close itself is cancelled unless the kill flag is set.
                    Close();
                    break;

                case enCommand.cmdOpen:
                    // Because Close runs first, the owner receives OnClose before OnOpen and its
                    // selection values; cmdSave below follows the same order with OnSaveAs.
                    Close();
                    Model.SendCommand("OnOpen", args.Code, args.Name, args.Description, args.FolderCode);
                    WinAPI.SetForegroundWindow(mOwnerWndHandle);
                    break;

                case enCommand.cmdSave:
                    Close();
                    Model.SendCommand("OnSaveAs", args.Code, args.Name, args.Description, args.FolderCode);
                    WinAPI.SetForegroundWindow(mOwnerWndHandle);
                    break;
                // case enCommand.CODownloadFile:
                    // { 
                        // string fileCode = args.Value as string;
                        // DownloadFileEx.Download(this.Model.Property as MatrixProperty, fileCode);
                    // }
                    // break;

                    // case enCommand.AfterFileImport:
                        // break;
                    // case enCommand.FileImport:
                        // break;
                    // case enCommand.FileExport:
                        // break; 
                }

                mBeforeCommand = args.Command;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Runs for every navigation, so the broker is attached to each newly loaded document.
        /// After NavigateBrowser resets the count, the first event only raises it to 1, the second
        /// calls ReOpenBrowser and raises it to 2, and later events do not show the form again.
        /// </summary>
        private void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            ((WebBrowser)sender).ObjectForScripting = mBroker;

            if (this.mNavigatedNum == 1)
                ReOpenBrowser();

            this.mNavigatedNum++;

            WinAPI.SetForegroundWindow(mOwnerWndHandle);

            bool bDefaultScriptErrorsSuppressed = true;
            // Reads the EnableScriptErrorsSuppressed value from a config file under the setup
            // path. A missing or empty value leaves suppression on.
            string enableScriptErrorsSuppressedConfigPath = string.Format(@"{0}\i-PORTAL6.exe.config", ConfigUtil.GetMatrixSetupPath());
            string enableScriptErrorsSuppressed = ConfigUtil.ReadConfigValue(enableScriptErrorsSuppressedConfigPath, "EnableScriptErrorsSuppressed");
            if(string.IsNullOrEmpty(enableScriptErrorsSuppressed) == false)
            {
                bDefaultScriptErrorsSuppressed = Convert.ToBoolean(enableScriptErrorsSuppressed);
            }
            ((WebBrowser)sender).ScriptErrorsSuppressed = bDefaultScriptErrorsSuppressed;
        }

        /// <summary>
        /// Builds the URL from Model.DialogType. Open and save use the same page, and for those and
        /// the dataset window the token is added to the query. For example, BaseURL "B", source
        /// QueryBuilder and token "t" give "B/iStudio/metawizardfm.jsp?type=QB&amp;token=t".
        /// dlBrowser uses TargetURL as given, without a token.
        /// </summary>
        private void NavigateBrowser()
        {
            try {
                string strTargetURL = "";
                mNavigatedNum = 0;

                if (null != Model)
                {
                
                switch (Model.DialogType)
                {
                    case enDialogType.dlgOpen: 
                    case enDialogType.dlgSave:
                        string patn1 = "iMgt/shell.jsp?moduletype=12";
                        strTargetURL = string.Format("{0}/{1}", Model.BaseURL, patn1);

                        if (!string.IsNullOrEmpty(Model.Token))
                            strTargetURL += string.Format("&token={0}", Model.Token);

                        break;

                    case enDialogType.dlMeta:
                        string patn3 = "iStudio/metawizardfm.jsp";
                        strTargetURL = string.Format("{0}/{1}", Model.BaseURL, patn3);

                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.DEBUG, string.Format("===> NaviageDatasetWindow URL : {0}", strTargetURL));

                        strTargetURL += "?type=";

                        switch(Model.SourceType)
                        {
                            case enDataSourceType.iMETA:
                                strTargetURL += "Meta";
                                break;
                            case enDataSourceType.iMETALayout:
                                strTargetURL += "MetaLayout";
                                break;
                            case enDataSourceType.Query:
                                strTargetURL += "QE";
                                break;
                            case enDataSourceType.QueryBuilder:
                                strTargetURL += "QB";
                                break;
                            // The temporary layout type requests the same page type as
                            // iMETALayout; Visible() is what keeps it transparent.
                            case enDataSourceType.iMETALayoutTemp:     
                                strTargetURL += "MetaLayout";
                                break;
                        }
                        
                        if (!string.IsNullOrEmpty(Model.Token))
                            strTargetURL += string.Format("&token={0}", Model.Token);

                        break;

                    case enDialogType.dlBrowser:
                        strTargetURL = Model.TargetURL;
                        break;

                }



                // An empty URL means no navigation: either the dialog type has no case here or
                // TargetURL is empty.
                if (!string.IsNullOrEmpty(strTargetURL))
                {
                    // BeginInvoke queues the navigation on the UI thread, so this method returns
                    // before loading starts.
                    browser.BeginInvoke(new Action(() =>
                    {
                        browser.Navigate(new Uri(strTargetURL));
                    }));
                }

            }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

        }

        /// <summary>
        /// On the first load the model is null, so an empty one is created only to carry
        /// HostHandle. OnLoad then gives the owner this form's handle as the target for
        /// WM_COPYDATA.
        /// </summary>
        private void frmBrowser_Load(object sender, EventArgs e)
        {
            if (null == Model)
            {
                mPluginModel = new PluginModel();
                Model.HostHandle = mOwnerMsgHandle;
                Model.SendCommand("OnLoad", BrowserHandle);
            }
            else
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, "frmBrowser_Load Fail");
            }
        }


        /// <summary>
        /// Saves the current position, and the size from RestoreBounds when the form is maximized
        /// or minimized, so that state's size is not stored. A minimized Left such as -32000 is
        /// still saved, but ReadyBrowser ignores it because X is not positive. Settings failures
        /// are logged, and the owner is still notified.
        /// </summary>
        private void CloseBrowser()
        {
            try
            {
                Properties.Settings.Default.DSLocation = new System.Drawing.Point(this.Left, this.Top);
                if (WindowState == FormWindowState.Normal)
                {
                    Properties.Settings.Default.DSSize = new System.Drawing.Size(this.Width, this.Height);
                }
                else
                {
                    Properties.Settings.Default.DSSize = new System.Drawing.Size(this.RestoreBounds.Size.Width, this.RestoreBounds.Size.Height);
                }
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            Model.SendCommand("OnClose");
            Visible(false);
            WinAPI.SetForegroundWindow(mOwnerWndHandle);
        }

        /// <summary>
        /// Makes the form opaque and brings this form's own window to the foreground.
        /// </summary>
        private void ReOpenBrowser()
        {
            MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.DEBUG, string.Format("ReOpenBrowser"));
            Visible(true);
            WinAPI.SetForegroundWindow(BrowserHandle);
        }

        /// <summary>
        /// Every close request saves bounds and hides the form. It is cancelled unless the kill
        /// flag is set, so a user closing the window leaves the process running for the next
        /// command.
        /// </summary>
        private void frmBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseBrowser();
            if (!this.mIsProcessKill)
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Tests a 10 by 10 square at the point against each screen's working area. A point on any
        /// attached monitor gives true, and a point on a disconnected one gives false.
        /// </summary>
        private bool IsVisibleOnAnyScreen(System.Drawing.Point pt)
        {
            try
            {
                Rectangle formRectangle = new Rectangle(pt, new Size(10, 10));

                foreach (Screen screen in Screen.AllScreens)
                {
                    if (screen.WorkingArea.IntersectsWith(formRectangle))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Shows and hides by changing opacity only, so the window is never destroyed. For the
        /// iMETALayoutTemp source the form always stays transparent, whatever bVisible is.
        /// </summary>
        private void Visible(bool bVisible)
        {
            try
            {
                if (Model.SourceType == enDataSourceType.iMETALayoutTemp)
                {
                    this.Opacity = 0;
                    return;
                }

                if (bVisible)
                {
                    this.Opacity = 1;
                    // Applies only once the form is shown; the hidden form has no minimum size
                    // before that.
                    this.MinimumSize = new Size(500, 300);
                }
                else
                {
                    this.Opacity = 0;
                    // When hidden, the form's owner becomes _ownerExcelHwnd instead of the window
                    // ReadyBrowser set.
                    WinAPI.SetWindowLong(this.Handle, WinAPI.GWL_HWNDPARENT, (uint)_ownerExcelHwnd);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("MXAppHelper", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        #endregion
    }
}
