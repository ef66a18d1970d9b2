using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.Common;
using IXRIRIA.MATRIX6.XBrowserMng6.Core;
using IXRIRIA.MATRIX6.XBrowserMng6.Helper;
using IXRIRIA.MATRIX6.XBrowserMng6.Model.Manager;
using IXRIRIA.MATRIX6.XBrowserMng6.Properties;
using IXRIRIA.MATRIX6.XBrowserMng6.UI;
using IXRIRIA.MATRIX6.XBrowserMng6.WebSocket;
using Jint;
using MCV.Common;
using MCV.UI;
using MahApps.Metro.Controls;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xml;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    /// <summary>
    /// Instances are built from a MatrixProperty and the main form; the constructor can end the
    /// whole process when too many XBrowserMng6 processes are running (see
    /// CheckLimitSetting_Portal).
    /// </summary>
    public class WidgetViewModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Carries the ShellItem describing a popup to open; the constructor passes along what the
        /// window manager reports through this signature.
        /// </summary>
        public delegate void PropertyChangedEventHandler(WidgetViewModel sender, IXRIRIA.ZENRELIO.Core.Shell.ShellItem e);

        /// <summary>
        /// When nobody subscribes, the constructor's forwarding handler opens the popup itself
        /// after a process-limit check; once any subscriber exists, opening the popup is left to
        /// that subscriber.
        /// </summary>
        public event WidgetViewModel.PropertyChangedEventHandler PopupOpendEvent;
        /// <summary>
        /// Raised by OnAllFolderLoaded on the UI dispatcher after the full folder tree has been
        /// rebuilt, with the raw server list as the argument.
        /// </summary>
        public event EventHandler<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs> AllFolderLoaded;
        /// <summary>
        /// Raised by OnSearchFilesLoaded once SearchReports holds the rebuilt search tree.
        /// </summary>
        public event EventHandler<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs> SearchFilesLoaded;
        /// <summary>
        /// Raised by GetConferenceFolderFiles with both sender and argument null, so handlers must
        /// re-read the collections they passed in.
        /// </summary>
        public event EventHandler<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs> ConferenceFilesLoaded;
        public event EventHandler<DesingerUseInfoList> GetDesingerList;
        /// <summary>
        /// Raised by two GetFolderFiles overloads and by GetCatagoryFolderFiles(RootFolderType);
        /// the argument's RootType tells handlers which root the listing belongs to.
        /// </summary>
        public event EventHandler<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs> FolderFileLoaded;
        /// <summary>
        /// Raised by GetDropDownHeaderMenuItem and GetMenuItemCustemService with the folder
        /// ShellItem as sender instead of this view model, and with the argument's Type copied from
        /// the caller.
        /// </summary>
        public event EventHandler<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs> CustomMenuFolderFileLoaded;
        /// <summary>
        /// Raised only through RaiseOnClosed, with the session token in Tag.
        /// </summary>
        public event EventHandler<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.RFBArgument> OnClosed;
        public event EventHandler<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.RFBArgument> OnXLCreateComplete;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Exceptions thrown by PropertyChanged handlers are caught and written to the trace log,
        /// so a failing handler never propagates back into the code that reported the change.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            try
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Session-unique identifier generated once in the constructor with the prefix V.
        /// </summary>
        public string ViewerCode { get; set; }

        /// <summary>
        /// Set through the WebService property; while it is present, script commands from the web
        /// socket arrive in service_OnWebScriptCommand and InvokeExtention does nothing.
        /// </summary>
        private MXWebService _service = null;
        private System.Windows.Forms.WebBrowser _browser = null;
        /// <summary>
        /// Jint engine used by InvokeExtention to call script functions; InvokeExtention returns at
        /// once while it is null.
        /// </summary>
        private Engine _v8Engine = null;
        /// <summary>
        /// Set at the very start of Dispose, so the queued cleanup is scheduled at most once even
        /// though the session-timeout and session-out paths also call Dispose.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Main form that the OpenNew command uses to show the viewer window.
        /// </summary>
        UI.frmMain _frmMain;

        /// <summary>
        /// Raises OnClosed with the given token in the argument's Tag; Dispose calls this only on
        /// the branch where no WebService is attached.
        /// </summary>
        public void RaiseOnClosed(string token)
        {
            if (OnClosed != null)
                OnClosed(this, new IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.RFBArgument() { Tag = token });            
        }

        bool _xlcreated = false;
        /// <summary>
        /// Cached ShellModel, created on the first read of Shell.
        /// </summary>
        private IXRIRIA.ZENRELIO.Core.Shell.ShellModel _sm;

        public bool TreeViewLoadedFlag = false;
        
        /// <summary>
        /// Holds the property bags and the tree collections; Property and PortalProperty read
        /// through it, so it must stay set until Dispose has captured what it needs.
        /// </summary>
        private WidgetModel _model;
        /// <summary>
        /// Owns the viewer windows; ActiveWindow, popups and the dispatcher used by the request
        /// callbacks all go through it, and the queued Dispose cleanup sets it to null as its last
        /// step.
        /// </summary>
        public IXRIRIA.MATRIX6.XBrowserMng6.Model.Manager.WindowManager _wndManager;        
        /// <summary>
        /// Session timer created by ViewerSessionCheckStart; its handler stops it while working and
        /// restarts it afterwards.
        /// </summary>
        private System.Timers.Timer _tmrSessionTimeOutShutdown;

        /// <summary>
        /// Its RemoveInfo call is the first step of the cleanup that Dispose queues.
        /// </summary>
        MaxLimitPortal mLimitPortalhelper = new MaxLimitPortal();
        /// <summary>
        /// Order matters here: the WidgetModel is created first because Property, the limit check
        /// and the language call all read it; the language is set before
        /// CheckLimitSetting_Portal(true) so the limit message comes out in that language, and that
        /// check can kill the process. Any exception is only logged, which can leave later fields
        /// such as _wndManager unset.
        /// </summary>
        public WidgetViewModel(MatrixProperty property, IXRIRIA.MATRIX6.XBrowserMng6.UI.frmMain frm)
        {
            try
            {
                // Perf-log markers keyed by the token and by the property's hash code bracket the
                // model creation.
                MTXTrace.WritePerfLog("XBrowserMng6", property.Token, "#WidgetViewModel_START#:{0}", property.Token);
                MTXTrace.WritePerfLog("XBrowserMng6", property.GetHashCode().ToString(), "#WidgetModel_CREATE_START#:{0}", property.Token);
                // The same MatrixProperty is passed twice, and the view model itself is handed in
                // as the third argument.
                _model = new WidgetModel(property, property,this);
                MTXTrace.WritePerfLog("XBrowserMng6", property.GetHashCode().ToString(), "#WidgetModel_CREATE_END#:{0}", property.Token);

                // Both flags start true here and are cleared later, for example by MessageBoxShow
                // or ModalMessageBox.
                _model.IsRunning = true;
                _model.IsOpening = true;

                LanguageManager.SetLanguage(property.LanguageCode);

                // Passing true compares the number of running XBrowserMng6 processes strictly
                // against MaxPortalCount and kills this process when it is exceeded; the return
                // value is ignored because in that case the process is already ending.
                CheckLimitSetting_Portal(true);

                _wndManager = new IXRIRIA.MATRIX6.XBrowserMng6.Model.Manager.WindowManager(this);

                // Forwards popup requests from the window manager: with a subscriber to
                // PopupOpendEvent the request is just passed on; otherwise IsRunning is held true
                // for the duration, CheckLimitSetting_Portal(false) may refuse the popup when the
                // process count is at or above the maximum, and only after that check does the
                // window manager open it.
                _wndManager.PopupOpendEvent += (s, e) =>
                {
                    try
                    {
                        IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "_wndManager.PopupOpendEvent start");
                        if (PopupOpendEvent != null)
                            PopupOpendEvent(this, e);
                        else
                        {
                            Model.IsRunning = true;
                            if (CheckLimitSetting_Portal(false))
                            {
                                Model.IsRunning = false;
                                return;
                            }

                            _wndManager.OpenPopup(e);
                            Model.IsRunning = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };

                _frmMain = frm;

                ViewerCode = IXRIRIA.ZENRELIO.Core.Data.MTXEncoder.GetUniqueKey("V");

                // Starts the one-minute session keep-alive and idle-timeout check, which runs for
                // the lifetime of this view model.
                ViewerSessionCheckStart();

                _model.UseBdn = property.UseBdn;

                MTXTrace.WritePerfLog("XBrowserMng6", property.Token, "#WidgetViewModel_END#:{0}", property.Token);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        bool _IsClosing = false;

        /// <summary>
        /// True only while ModalMessageBox is showing its box.
        /// </summary>
        public bool IsClosing
        {
            get { return _IsClosing; }
            set { _IsClosing = value; }
        }

        /// <summary>
        /// The queued Dispose cleanup sets this to null, after which Property and PortalProperty
        /// throw.
        /// </summary>
        public WidgetModel Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>
        /// Created lazily from ServerURL and UserCode with the type string IB; later changes to
        /// those properties do not reach the cached instance.
        /// </summary>
        public IXRIRIA.ZENRELIO.Core.Shell.ShellModel Shell
        {
            get
            {
                if (_sm == null)
                    _sm = new IXRIRIA.ZENRELIO.Core.Shell.ShellModel(Property.ServerURL, Property.UserCode, "IB");
                return _sm;
            }
        }

        public System.Windows.Forms.WebBrowser Browser
        {
            get
            {
                return _browser;
            }

            set
            {
                _browser = value;
            }
        }

        /// <summary>
        /// Delegates to the window manager, so it needs _wndManager, which the queued Dispose
        /// cleanup clears; every dispatcher hop in this class goes through the window returned here
        /// unless the method was given a window of its own.
        /// </summary>
        public UI.ViewerWindow ActiveWindow
        {
            get
            {                
                return _wndManager.ActiveWindow;
            }
            set
            {                
                _wndManager.ActiveWindow = value;
            }
        }

        public Manager.WindowManager WindowManager
        {
            get
            {
                return _wndManager;
            }
        }

        /// <summary>
        /// Assigning a non-null service copies the session token onto it and subscribes
        /// service_OnWebScriptCommand; each such assignment adds one more subscription, and
        /// assigning null only stores the null.
        /// </summary>
        public MXWebService WebService
        {
            get
            {
                return _service;
            }
            set
            {
                _service = value;
                if (_service != null)
                {
                    _service.Token = Property.Token;
                    _service.OnWebScriptCommand += service_OnWebScriptCommand;
                }
            }
        }

        /// <summary>
        /// Read through _model, so it throws once Dispose has cleared Model.
        /// </summary>
        public MatrixProperty Property
        {
            get { return _model.Property; }
        }

        public MatrixProperty PortalProperty
        {
            get { return _model.PortalProperty; }
            set { _model.PortalProperty = value; }
        }

        /// <summary>
        /// The whole cleanup is queued on ActiveWindow's dispatcher with BeginInvoke, so it runs
        /// later on the UI thread and Dispose returns immediately. If ActiveWindow cannot be
        /// reached, the outer catch logs the error and nothing is queued, while _disposed stays
        /// true.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_disposed)
                    return;

                _disposed = true;

                Action act = () =>
                {
                    try
                    {
                        mLimitPortalhelper.RemoveInfo();

                        // The token is read before Model is disposed and nulled, because Property
                        // reads through Model and the token is still needed for RaiseOnClosed
                        // further down.
                        String token = Property.Token;

                        if (Model != null)
                        {
                            Model.Dispose();
                            Model = null;
                        }

                        try
                        {
                            // Each tab whose content is a ucMainContentControl is disposed; a
                            // failure in this loop is logged and does not stop the remaining
                            // cleanup steps.
                            foreach (object item in ActiveWindow.MainTabControl.Items)
                            {
                                MetroTabItem tabItem = item as MetroTabItem;
                                UI.ucMainContentControl content = tabItem.Content as UI.ucMainContentControl;
                                if (content != null) content.Dispose();
                            }
                        }
                        catch (Exception ex1)
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex1.ToString());
                        }

                        try
                        {
                            if (Browser != null)
                            {
                                Browser.Dispose();
                            }
                        }
                        catch { }

                        // OnClosed is raised only on the branch without a WebService; with a
                        // service, disposing it is the only closing step taken here. Assigning
                        // null goes through the WebService setter, which only stores the null.
                        if (WebService != null)
                        {
                            WebService.Dispose();
                            WebService = null;
                        }
                        else
                        {
                            RaiseOnClosed(token);
                        }

                        // The window manager goes last, because every earlier step that reads
                        // ActiveWindow reaches it through this manager.
                        if (_wndManager != null)
                        {
                            _wndManager.Dispose();
                            _wndManager = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());                        
                    }
                };
                ActiveWindow.Dispatcher.BeginInvoke(act);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }        

        /// <summary>
        /// Runs for each script command from the web socket service; the computed result is stored
        /// in arg.result at the end, so the service can read it back after the handler returns.
        /// </summary>
        private void service_OnWebScriptCommand(object sender, RFBArgument arg)
        {
            object result = null;
            IXRIRIA.ZENRELIO.Core.Shell.ShellItem newItem = null;
            try
            {
                switch (arg.CommandType)
                {
                    case IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.enCommandType.OpenNew:
                        {
                            // viewer 서비스 이면 바로 visible
                            if ((arg.Property.AppInfo.ServiceType == enServiceType.Viewer) || (arg.Property.AppInfo.ServiceType == enServiceType.Eform))
                            {
                                // Viewer and Eform services outside designer mode make the viewer
                                // window visible as soon as a new document opens.
                                if (!arg.Property.IsDesignerMode)
                                {
                                    _frmMain.ShowViewer(ActiveWindow);
                                }
                            }

                            newItem = RFBArgument.GetShellItem(arg, Shell);
                        }
                        break;
                    case IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.enCommandType.JSCall:

                        try
                        {
                            // The XL culture is set before any call into the selected content.
                            XLCultureHelper.SetXLCulture();

                            // StartICheck expects at least five parameters: two values convertible
                            // to bool for show and wait, then three strings; a shorter or mistyped
                            // array throws, and the catch below logs it.
                            if (arg.Name == "StartICheck")
                            {
                                object[] pars = arg.GetParams(false);
                                bool bShow = System.Convert.ToBoolean(pars[0]);
                                bool bWait = System.Convert.ToBoolean(pars[1]);
                                string param1 = (string)pars[2];
                                string param2 = (string)pars[3];
                                string param3 = (string)pars[4];
                                StartICheck(bShow, bWait, param1, param2, param3);
                            }
                            else
                            {
                                bool notOriginalData = false;
                                // OpenEx with a report code focuses an existing popup for that
                                // code when it is not the main window; otherwise it makes the main
                                // window active and opens the report there. Both paths return
                                // before arg.result is assigned, so the argument's result is left
                                // as it was.
                                if (arg.Name == "OpenEx" && !string.IsNullOrEmpty(arg.Param1))
                                {
                                    if (ExistPopupWindow(_wndManager.MainWindow, arg.Param1))
                                        return;

                                    _wndManager.SetMainWindow();
                                    newItem = RFBArgument.GetShellItem(arg, Shell);
                                    ActiveWindow.OpenEx(newItem.Code, 1, "");
                                    return;
                                }
                                // MacroCall is the only name for which GetParams is called with
                                // notOriginalData set to true.
                                if (arg.Name == "MacroCall")
                                {
                                    notOriginalData = true;
                                }
                                // Any other name is passed, with its parameters, to InvokeMethod
                                // on the selected content's view model, and its return value
                                // becomes the command's result.
                                result = ActiveWindow.SelectMainContent.ViewModel.InvokeMethod(arg.Name, arg.GetParams(notOriginalData));
                            }
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            arg.result = result;
        }

        /// <summary>
        /// Forwards XL module events to the Jint engine, but only when no MXWebService is attached
        /// and an engine is set; every other combination returns immediately.
        /// </summary>
        public void InvokeExtention(XLModuleEventArgs e)
        {
            try
            {
                if (_service != null || _v8Engine == null)
                {
                    return;
                }

                MatrixFileArgs mb = null;

                try
                {
                    mb = e.EventArgs as MatrixFileArgs;
                }
                catch (Exception ex)
                {
                    MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
                }

                // Only OnOpenDocumentComplete and OnMessage reach the script engine, as
                // OnOpenDocumentCompleteEx and OnMessageEx; the other listed names are accepted
                // and ignored.
                switch (e.EventName)
                {
                    case "OnCreateComplete":
                        break;
                    case "OnLoadFileComplete":
                        break;
                    case "OnOpenDocumentComplete":
                        _v8Engine.Invoke("OnOpenDocumentCompleteEx", e.EventArgs);
                        break;
                    case "OnBeforeRefreshData":
                        break;
                    case "OnRefreshDataComplete":
                        break;
                    case "OnMessage":
                        // The message code is read dynamically, so EventArgs must expose a Code
                        // member convertible to int, or the binder exception is logged by the
                        // outer catch. A code of 30 is not forwarded.
                        if (System.Convert.ToInt32(((dynamic)e.EventArgs).Code) != 30)
                            _v8Engine.Invoke("OnMessageEx", e.EventArgs);
                        break;
                    case "OnStatusChange":
                        break;
                    case "OnUpdateUIState":
                        break;
                    case "OnCreateConditionComplete":
                        break;
                    case "OnWorkbookBeforeClose":
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
            }
        }

        public RFBArgument ParsePopupParam(string message)
        {
            RFBArgument arg = new RFBArgument();

            try
            {
                // The incoming text separates its pairs with <@c@>; turning that into & lets
                // ParseQueryString split them.
                string replaceMessage = message.Replace("<@c@>", "&");
                NameValueCollection items = System.Web.HttpUtility.ParseQueryString(replaceMessage);

                // Only the REPCODE key is read; without it Param1 stays null and the first Replace
                // below removes the bare text REPCODE= instead.
                foreach (String key in items.Keys)
                {
                    if (key == "REPCODE")
                        arg.Param1 = items.Get(key);
                }

                // Removing every & also joins any remaining pairs: REPOPTION=x=1&y=2 would leave
                // x=1y=2 in Param6.
                arg.Param6 = replaceMessage.Replace(string.Format("REPCODE={0}", arg.Param1), "").Replace("REPOPTION=", "").Replace("&", "");
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("XBrowserMng6", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }

            return arg;
        }

        /// <summary>
        /// Returns true, after focusing that window by its handle, when the window manager has a
        /// window for the code and it is not wnd; returns false when there is none or when it is
        /// wnd itself.
        /// </summary>
        public bool ExistPopupWindow(ViewerWindow wnd, string code)
        {
            bool blnPopup = false;

            ViewerWindow popWnd = _wndManager.GetWindow(code);

            if (popWnd != null && popWnd != wnd)
            {
                XLPositionHelper.SetFocus((int)popWnd.hWnd);
                blnPopup = true;
            }

            return blnPopup;
        }

        /// <summary>
        /// Errors from the window manager are logged rather than passed to the caller.
        /// </summary>
        public void CloseWindow(ViewerWindow wnd)
        {
            try
            {
                _wndManager.CloseWindow(wnd);                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally { }
        }

        /// <summary>
        /// Delegates to the view model of the active window's selected content.
        /// </summary>
        public void LaunchbelveLiaDesigner(WidgetModel model)
        {
            ActiveWindow.SelectMainContent.ViewModel.LaunchbelveLiaDesigner(model);
        }

        /// <summary>
        /// Adds (true) or removes (false) the bookmark for the selected content's report by posting
        /// to bookmark_action.jsp; BookInfo.IsBookMark is changed only when the server answers
        /// retCode 1. The request is asynchronous, so this returns before the flag changes.
        /// </summary>
        public void InsertBookMark(bool isInsert = true)
        {
            try
            {
                string url = string.Format("{0}/portal/service/bookmark_action.jsp", this.Property.BaseURL);
                // The insert request names the per-user folder BOOKMARK. followed by the user
                // code, with both values URL-encoded, while the delete request sends only the
                // report code.
                string postData = string.Format("actionKey=InsertBookmarkInfo&bookmarkFolder={0}&reportCode={1}",
                   HttpUtility.UrlEncode("BOOKMARK." + Property.UserCode), HttpUtility.UrlEncode(ActiveWindow.SelectMainContent.BookInfo.ReportCode));
                if (!isInsert)
                    postData = string.Format("actionKey=DeleteBookmarkInfo&reportCode={0}", HttpUtility.UrlEncode(ActiveWindow.SelectMainContent.BookInfo.ReportCode));

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                // This callback runs without a dispatcher hop and reads ActiveWindow when the
                // response arrives, so it updates whichever content is selected at that moment.
                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ResponseInfo item = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseInfo>(arg.ResponseData);
                            if (item != null)
                            {
                                if (item.retCode == "1")
                                {
                                    try
                                    {
                                        if (!isInsert)
                                            ActiveWindow.SelectMainContent.BookInfo.IsBookMark = false;
                                        else
                                            ActiveWindow.SelectMainContent.BookInfo.IsBookMark = true;
                                    }
                                    catch
                                    {
                                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("InsertBookMark Info error {0}", arg.Status.ErrorMessage));
                                    }
                                }
                            }
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("InsertBookMark Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                
                // The fourth argument is the request tag; it is null here, while the folder
                // loaders pass the ShellItem being loaded.
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Treats a missing response object or a missing retList as an expired web session: it
        /// shows a blocking session-out box and then calls Dispose. The folder loaders call this on
        /// the UI dispatcher; the category, all-folder and search methods call it straight from the
        /// completion callback.
        /// </summary>
        void CheckWebSession(ReportInfoListArgs ritems)
        {
            ////세션 아웃 일때 초기화 메세지 띄우기!!!
            if (ritems == null || ritems.retList == null)
            {
                int hWnd = (int)ActiveWindow.hWndActive;                
                ModalMessageBox(LanguageManager.msgSessionOut, LanguageManager.lblDisconnect, MessageBoxButton.OK, hWnd);
                Dispose();
            }
        }

        /// <summary>
        /// Loads one folder's children into its existing ShellItem in _model.AllReports. The folder
        /// must already be in AllReports, or setting IsLock throws and the exception is logged
        /// before any request is sent. The item is locked and passed as the request tag, and no
        /// event is raised when the children arrive.
        /// </summary>
        public void GetFolderFiles(string folderCode)
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=searchMainMenuList&folderCode={0}", folderCode);
                // With META_VIEW_USED set, the same request also carries META_VIEW_USED=Y.
                if (Property.META_VIEW_USED)
                    postData = string.Format("actionKey=searchMainMenuList&folderCode={0}&META_VIEW_USED={1}", folderCode, "Y");
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = _model.AllReports[folderCode];
                item.IsLock = true;

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            // The response is deserialized on the callback thread, but the
                            // conversion into item.Childs is queued on the UI dispatcher, with
                            // AllReports and true passed to ConvertShellItems as in the other
                            // loaders that fill an existing folder.
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            ritems.ParentItem = item;
                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    CheckWebSession(ritems);
                                    ReportInfoListArgs.ConvertShellItems(ritems.retList, item.Childs, _model.AllReports, true);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetFolderFiles(string folderCode) url=" + url + " postData=" + postData);
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the single-argument overload, but the servlet name and actionKey come from
        /// the caller, META_VIEW_USED is never sent, and FolderFileLoaded is raised after
        /// conversion. With action content_action and actionKey searchMainMenuList it sends the
        /// same request as the single-argument overload with META_VIEW_USED off.
        /// </summary>
        public void GetFolderFiles(string action, string actionKey, string folderCode, RootFolderType rootType = RootFolderType.Default)
        {
            try
            {
                string url = string.Format("{0}/portal/service/" + action + ".jsp", Property.BaseURL);
                string postData = string.Format("actionKey=" + actionKey + "&folderCode={0}", folderCode);
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = _model.AllReports[folderCode];
                item.IsLock = true;

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetFolderFiles(string action, string actionKey, string folderCode, RootFolderType rootType = RootFolderType.Default) ResponseData=" + arg.ResponseData);
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs>(arg.ResponseData);
                            ritems.ParentItem = item;

                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    CheckWebSession(ritems);
                                    ReportInfoListArgs.ConvertShellItems(ritems.retList, item.Childs, _model.AllReports, true);
                                    // RootType is set just before the event, so handlers can tell
                                    // which root the list belongs to.
                                    ritems.RootType = rootType;
                                    if (FolderFileLoaded != null)
                                        FolderFileLoaded(this, ritems);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetFolderFiles(string action, string actionKey, string folderCode, RootFolderType rootType = RootFolderType.Default) url=" + url + " postData=" + postData);

                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Recursive loader that fills a caller-owned list and, when OP03_TREE_AUTOVIEW is on,
        /// keeps loading subfolders until OP03_TREE_AUTOVIEW_DEPTH. Each call makes its own
        /// temporary root ShellItem for folderCode instead of looking one up in AllReports.
        /// </summary>
        public void GetFolderFiles(string action, string actionKey, string folderCode, IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection list, RootFolderType rootType = RootFolderType.Default, int level = 1)
        {
            try
            {
                string url = string.Format("{0}/portal/service/" + action + ".jsp", Property.BaseURL);
                string postData = string.Format("actionKey=" + actionKey + "&folderCode={0}", folderCode);
                if (Property.META_VIEW_USED)
                    postData = string.Format("actionKey=" + actionKey + "&folderCode={0}&META_VIEW_USED={1}", folderCode, "Y");
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(folderCode, "root");
                item.IsLock = true;

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetFolderFiles(string action, string actionKey, string folderCode, ShellItemCollection list, RootFolderType rootType = RootFolderType.Default, int level = 1) ResponseData=" + arg.ResponseData);
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            ritems.ParentItem = item;

                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    CheckWebSession(ritems);                            
                                    // Level 1 results go into the caller's list; deeper levels go
                                    // into the temporary item's Childs, with AllReports passed to
                                    // ConvertShellItems in both cases.
                                    if (level <= 1)
                                        ReportInfoListArgs.ConvertShellItems(ritems.retList, list, _model.AllReports);
                                    else
                                        ReportInfoListArgs.ConvertShellItems(ritems.retList, item.Childs, _model.AllReports);

                                    // Each FL entry starts another request one level deeper while
                                    // level is below the depth. Example: depth 2 with autoview on:
                                    // the level 1 call fills list and starts one level 2 call per
                                    // folder, and each level 2 response raises FolderFileLoaded,
                                    // so the event fires once per first-level folder and never
                                    // when level 1 has no folders.
                                    foreach (ReportInfoArgs rItem in ritems.retList)
                                    {
                                        if (rItem.TYPE == "FL" && level < Property.PortalProperty.OP03_TREE_AUTOVIEW_DEPTH && Property.PortalProperty.OP03_TREE_AUTOVIEW)
                                            GetFolderFiles("content_action", "searchMainMenuList", rItem.CODE, list, rootType, level + 1);
                                    }

                                    ritems.RootType = rootType;
                                    // The event is raised only at exactly the configured depth
                                    // with autoview on. With autoview off, or with depth 0, the
                                    // first call neither recurses nor raises; with depth 1 it
                                    // raises once from level 1 and does not recurse.
                                    if (FolderFileLoaded != null && level == Property.PortalProperty.OP03_TREE_AUTOVIEW_DEPTH && Property.PortalProperty.OP03_TREE_AUTOVIEW)
                                        FolderFileLoaded(this, ritems);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }
                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetFolderFiles(string action, string actionKey, string folderCode, ShellItemCollection list, RootFolderType rootType = RootFolderType.Default, int level = 1) url=" + url + " postData=" + postData);
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Fills collections supplied by the caller, reports and allReports, rather than the
        /// model's, under a temporary root item; no event is raised.
        /// </summary>
        public void GetFolderFiles(string action, string actionKey, string folderCode, IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection reports, IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection allReports)
        {
            try
            {
                string url = string.Format("{0}/portal/service/" + action + ".jsp", Property.BaseURL);
                string postData = string.Format("actionKey=" + actionKey + "&folderCode={0}", folderCode);
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(folderCode, "root");
                item.IsLock = true;

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            ritems.ParentItem = item;

                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    CheckWebSession(ritems);

                                    ReportInfoListArgs.ConvertShellItems(ritems.retList, reports, allReports, true);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Lists a conference folder into the caller's reports and allreports. The folder's
        /// ShellItem is taken from AllReports and locked when present, or made up as a new root
        /// item otherwise, and the conversion passes false as its last argument where the folder
        /// loaders pass true.
        /// </summary>
        public void GetConferenceFolderFiles(string folderCode, IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection reports, IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection allreports)
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=searchMainMenuList&folderCode={0}", folderCode);
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = _model.AllReports[folderCode];
                if (item != null)
                    item.IsLock = true;
                else
                {
                    item = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(folderCode, "root");
                }

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            ritems.ParentItem = item;

                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    CheckWebSession(ritems);
                                    ReportInfoListArgs.ConvertShellItems(ritems.retList, reports, allreports, false);
                                    if (ConferenceFilesLoaded != null)
                                        ConferenceFilesLoaded(null, null);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Fetches a conference's index list and binds it to the given ItemsControl as
        /// ConferenceItemModel items, in the order the server returns them.
        /// </summary>
        public void GetConferenceList(string confCode, ItemsControl control)
        {
            try
            {
                string url = string.Format("{0}/portal/service/conf_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=selectConfIdxList&conf_code={0}", confCode);

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;
                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ConferenceInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ConferenceInfoListArgs>(arg.ResponseData);
                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    string confName = "";
                                    List<ConferenceItemModel> list = new List<ConferenceItemModel>();
                                    foreach (ConferenceInfoArgs row in ritems.idx_list)
                                    {
                                        ConferenceItemModel cItem = new ConferenceItemModel();
                                        cItem.FileCode = row.CONF_FILE_NO;
                                        cItem.ReportCode = row.REPORT_CODE;
                                        cItem.Name = row.IDX_NAME;
                                        cItem.FilePath = row.FILE_PATH;
                                        cItem.ReportPath = row.REPORT_PATH;
                                        // IDX_DEPTH must parse as an integer; a non-numeric or
                                        // missing value throws, the catch logs it, and ItemsSource
                                        // is left unchanged.
                                        cItem.Indent = int.Parse(row.IDX_DEPTH);
                                        cItem.Desc = row.FILE_DESC;
                                        cItem.FileAttr = row.FILE_ATTR;
                                        cItem.FileType = row.FILE_TYPE;
                                        // CONV_FLAG is compared case-insensitively with Y; a null
                                        // CONV_FLAG throws the same way as a bad depth.
                                        cItem.IsFileExecute = row.CONV_FLAG.ToUpper() == "Y";
                                        list.Add(cItem);

                                        // The last row with a non-empty CONF_NAME wins, and
                                        // AppName and ActiveBookName are only renamed when such a
                                        // row exists.
                                        if (!string.IsNullOrEmpty(row.CONF_NAME))
                                            confName = row.CONF_NAME;
                                    }

                                    control.ItemsSource = list;

                                    if (!string.IsNullOrEmpty(confName))
                                    {
                                        Property.AppName = confName;
                                        _model.ActiveBookName = confName;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the active window's folder header bar from the folder entries under folderCode
        /// and loads the tree for the entry at selectedIndex. selectedIndex counts positions in the
        /// full server list, not among folders only: for [report, folder A, folder B], index 0
        /// selects nothing because position 0 is a report, and index 1 selects and loads A.
        /// </summary>
        public void GetChildFolders(string folderCode, int selectedIndex = 0)
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=searchMainMenuList&folderCode={0}", folderCode);
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = _model.AllReports[folderCode];
                if (item != null)
                    item.IsLock = true;
                else
                {
                    item = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(folderCode, "root");
                }

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    CheckWebSession(ritems);

                                    // The header list is cleared only when a response object
                                    // exists, so a null response leaves the old headers in place.
                                    if (ritems != null)
                                    {
                                        ActiveWindow.FolderFileModel.HeaderList.Clear();
                                        for (int i = 0; i < ritems.retList.Count; i++)
                                        {
                                            if (ritems.retList[i].TYPE == "FL")
                                            {
                                                // NAME2 is preferred for the label, with NAME as the
                                                // fallback when NAME2 is empty.
                                                string name = !string.IsNullOrEmpty(ritems.retList[i].NAME2) ? ritems.retList[i].NAME2 : ritems.retList[i].NAME;
                                                NavigationBarItem hItem = new NavigationBarItem(name);
                                                // The tag packs a command name and the folder code
                                                // separated by a semicolon, for example
                                                // LoadFolder;F1.
                                                hItem.Tag = "LoadFolder;" + ritems.retList[i].CODE;
                                                ActiveWindow.FolderFileModel.HeaderList.Add(hItem);
                                                if (i == selectedIndex)
                                                {
                                                    hItem.IsSelected = true;
                                                    ActiveWindow.LeftContainer.LoadTreeChildItems(ritems.retList[i].CODE);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #region CustomMenu

        /// <summary>
        /// Fetches a folder's children for a custom menu and hands them to
        /// CustomMenuFolderFileLoaded; nothing is converted into the model's collections here, so
        /// the handler decides what to build from the list.
        /// </summary>
        public void GetDropDownHeaderMenuItem(string folderCode, string Type = "FL")
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=searchMainMenuList&folderCode={0}", folderCode);                
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = _model.AllReports[folderCode];
                if (item != null)
                    item.IsLock = true;
                else
                {
                    item = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(folderCode, "root");
                }
                // ParentCode is set to the folder's own code before the item is sent as the event
                // sender.
                item.ParentCode = folderCode;
                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {                        
                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            // Type defaults to FL and reaches the handler on the argument.
                            ritems.Type = Type;
                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    CheckWebSession(ritems);

                                    if (ritems != null)
                                    {
                                        if (CustomMenuFolderFileLoaded != null)
                                            CustomMenuFolderFileLoaded(item, ritems);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Same as GetDropDownHeaderMenuItem except that the request goes to customServiceURL
        /// exactly as given instead of content_action.jsp under BaseURL, with the same actionKey
        /// and folderCode in the body.
        /// </summary>
        public void GetMenuItemCustemService(string folderCode, string customServiceURL, string Type = "FL")
        {
            try
            {
                string url = customServiceURL;
                string postData = string.Format("actionKey=searchMainMenuList&folderCode={0}", folderCode);
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = _model.AllReports[folderCode];
                if (item != null)
                    item.IsLock = true;
                else
                {
                    item = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(folderCode, "root");
                }

                item.ParentCode = folderCode;
                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            ritems.Type = Type;
                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    CheckWebSession(ritems);

                                    if (ritems != null)
                                    {
                                        if (CustomMenuFolderFileLoaded != null)
                                            CustomMenuFolderFileLoaded(item, ritems);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion
    
        /// <summary>
        /// Loads the top of the category tree (searchCode DEFAULT) into CatagoryReports and
        /// CatagoryAllReports. Each item is added in its own dispatcher call, while
        /// FolderFileLoaded is raised directly on the callback thread once all adds are only
        /// queued, so handlers may run before the items are in the collections.
        /// </summary>
        public void GetCatagoryFolderFiles(RootFolderType rootType)
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=searchCagetoryMenuList&searchCode={0}", "DEFAULT");

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetCatagoryFolderFiles(RootFolderType rootType) ResponseData=" + arg.ResponseData);
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetCatagoryFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            CheckWebSession(ritems);

                            foreach (ReportInfoArgs item in ritems.retList)
                            {
                                IXRIRIA.ZENRELIO.Core.Shell.ShellItem sitem = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(item.CODE, item.NAME2);
                                sitem.ParentCode = item.PARENT;
                                sitem.ItemType = ReportInfoListArgs.GetResourceTypeFromType(item.TYPE);
                                sitem.FullPath = item.PATH;
                                ReportInfoListArgs.GetFileTypeFromName(sitem);
                                try
                                {
                                    // Parsing stops at the first bad date, which is logged
                                    // together with both raw values; the item is still added,
                                    // keeping the default for any date that was not set.
                                    sitem.CreateDate = Convert.ToDateTime(item.CREATE_DATE);
                                    sitem.ModifyDate = Convert.ToDateTime(item.MODIFY_DATE);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("[{0}] [{1}] {2}", item.CREATE_DATE, item.MODIFY_DATE, ex.ToString()));
                                }
                                sitem.Description = item.DES;
                                //Name이 없는 경우도 조회됨. 맨위의 DEFAULT 자신의 폴더 그런데 BaseSystem에서.
                                if (string.IsNullOrEmpty(sitem.Name))
                                    sitem.Name = item.NAME;
                                //카테고리에서는 NAME2가 실제 이름
                                ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    try
                                    {
                                        if (sitem.ItemType == IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Folder)
                                        {
                                            //LOADING 항목을 만들어 둔다. 트리 View에서 FIND 를 하고 그렇지 않으면 로딩안됨. 화살표 표시 안됨.
                                            IXRIRIA.ZENRELIO.Core.Shell.ShellItem tempItem = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem("LOADING", "Loading");
                                            tempItem.ParentCode = sitem.Code;
                                            tempItem.ItemType = IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Unknown;
                                            sitem.Childs.Add(tempItem);
                                        }
                                        _model.CatagoryReports.Add(sitem);
                                        _model.CatagoryAllReports.Add(sitem);
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("[{0}] [{1}] {2}", item.CREATE_DATE, item.MODIFY_DATE, ex.ToString()));
                                    }

                                }));
                            }
                            ritems.RootType = rootType;
                            if (FolderFileLoaded != null)
                                FolderFileLoaded(this, ritems);
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetCatagoryFolderFiles(RootFolderType rootType) url=" + url + " postData=" + postData);
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Loads a category folder's children into that folder's own Childs. The folder must
        /// already be in CatagoryAllReports, for example added by the RootFolderType overload, or
        /// setting IsLock throws and the exception is logged without a request being sent.
        /// </summary>
        public void GetCatagoryFolderFiles(string folderCode)
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=searchCagetoryMenuList&searchCode={0}", folderCode);
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = _model.CatagoryAllReports[folderCode];
                item.IsLock = true;

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            CheckWebSession(ritems);
                            ritems.ParentItem = item;

                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    ReportInfoListArgs.ConvertShellItems(ritems.retList, ritems.ParentItem.Childs, _model.CatagoryAllReports, true);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, item, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Requests the complete folder list (searchFolderMenuList) and hands it to
        /// OnAllFolderLoaded, which rebuilds _model.AllFoldersList and the caller's allFolders;
        /// this must finish before search results can be placed, because MakeFolderTree reads
        /// AllFoldersList.
        /// </summary>
        public void GetAllFolder(string folderCode, IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection allFolders)
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=searchFolderMenuList&folderCode={0}", folderCode);

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetAllFolder(string folderCode, ShellItemCollection allFolders) ResponseData=" + arg.ResponseData);
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            CheckWebSession(ritems);
                            OnAllFolderLoaded(this, ritems, allFolders);
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "GetAllFolder(string folderCode, ShellItemCollection allFolders) url=" + url + " postData=" + postData);
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Builds the whole folder tree on the UI dispatcher in two passes: the first registers
        /// every folder by code and the second attaches each one to its parent, so a parent may
        /// appear after its children in retList.
        /// </summary>
        private void OnAllFolderLoaded(object sender, ReportInfoListArgs e, IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection allFolders)
        {
            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Both the caller's collection and the model's flat list are emptied first, so
                    // each call replaces the previous tree instead of merging into it.
                    allFolders.Clear();

                    if (_model.AllFoldersList == null)
                        _model.AllFoldersList = new IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection();
                    else
                        _model.AllFoldersList.Clear();

                    // A local root DEFAULT with parent -1 is added before the server entries, so a
                    // server entry coded DEFAULT is skipped by the first pass and its children
                    // hang under this local root; the root itself is only attached somewhere if an
                    // entry is coded -1.
                    IXRIRIA.ZENRELIO.Core.Shell.ShellItem remoteRoot = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem("DEFAULT", "ROOT");
                    remoteRoot.IsLock = false;
                    remoteRoot.ParentCode = "-1";
                    remoteRoot.ItemType = IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Folder;
                    remoteRoot.AuthorityFilter = IXRIRIA.ZENRELIO.Core.Shell.enAuthorityType.Local;
                    _model.AllFoldersList.Add(remoteRoot);

                    foreach (ReportInfoArgs item in e.retList)
                    {
                        IXRIRIA.ZENRELIO.Core.Shell.ShellItem folder = CreateShellItem(item);

                        // Duplicate codes keep the first entry.
                        if (!_model.AllFoldersList.ContainsKey(folder.Code))
                            _model.AllFoldersList.Add(folder);
                    }

                    foreach (ReportInfoArgs item in e.retList)
                    {
                        IXRIRIA.ZENRELIO.Core.Shell.ShellItem child = null;
                        IXRIRIA.ZENRELIO.Core.Shell.ShellItem parent = null;
                        if (_model.AllFoldersList.ContainsKey(item.CODE))
                            child = _model.AllFoldersList[item.CODE];
                        else
                            child = CreateShellItem(item);

                        // Entries whose parent code is not in the list stay in AllFoldersList but
                        // are left out of the tree. Example: F1 with parent DEFAULT and F2 with
                        // parent F1 give DEFAULT > F1 > F2 whatever their order in retList.
                        if (_model.AllFoldersList.ContainsKey(child.ParentCode))
                        {
                            parent = _model.AllFoldersList[child.ParentCode];
                            parent.Childs.Add(child);
                        }
                    }

                    // Only the DEFAULT root goes into allFolders; everything else is reached
                    // through its Childs.
                    if (_model.AllFoldersList.ContainsKey("DEFAULT"))
                        allFolders.Add(_model.AllFoldersList["DEFAULT"]);

                    if (AllFolderLoaded != null)
                        AllFolderLoaded(this, e);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                }

            }));
        }

        /// <summary>
        /// Synchronous POST for the server's RSA public key; returns null when the request or the
        /// JSON parse fails, which SetUserOption turns into an error result.
        /// </summary>
        private RSAPublicKeyInfo RequestPublicKeyParams()
        {
            string result = string.Empty;
            string postData = string.Empty;
            string url = string.Empty;
            RSAPublicKeyInfo rsa = null;
            try
            {
                url = string.Format("{0}/portal/service/login_action.jsp", Property.BaseURL);
                postData = "actionKey=getRsaKey";

                result = MatrixHelper.HttpRequestPost(url, postData);
                rsa = Newtonsoft.Json.JsonConvert.DeserializeObject<RSAPublicKeyInfo>(result);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return rsa;
        }

        /// <summary>
        /// Saves a password change and user options. Returns the empty string on success, the
        /// server's retMsg when retCode is not 1, and error when the key request, the transport or
        /// the method itself fails. The calling thread blocks on an AutoResetEvent for up to 50
        /// seconds while the asynchronous POST completes.
        /// </summary>
        public string SetUserOption(string nowPwd, string chgPwd1, string chgPwd2, string uOption1, string uOption2, string uOption3, string uOption4, string uOptionName)
        {
            try
            {
                RSAPublicKeyInfo rsa = RequestPublicKeyParams();
                if (rsa == null)
                {
                    throw new Exception("RSA Key Error");
                }

                // Only non-empty passwords are encrypted with the fetched key and a 2048 key size;
                // empty ones are sent as empty values.
                if (!string.IsNullOrEmpty(nowPwd)) nowPwd = MatrixHelper.RSAEncrypt(rsa, nowPwd, 2048);
                if (!string.IsNullOrEmpty(chgPwd1)) chgPwd1 = MatrixHelper.RSAEncrypt(rsa, chgPwd1, 2048);
                if (!string.IsNullOrEmpty(chgPwd2)) chgPwd2 = MatrixHelper.RSAEncrypt(rsa, chgPwd2, 2048);

                string result = "";

                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                // The four option values map in order to uOption01, uOption02, uOption04 and
                // uOption05, with uOptionName as uOption04_name; rsaExponent=true is sent with
                // every request.
                string postData = string.Format("actionKey=saveUserOption&now_pwd={0}&chg_pwd1={1}&chg_pwd2={2}&uOption01_val={3}&uOption02_val={4}&uOption04_val={5}&uOption05_val={6}&uOption04_name={7}&rsaExponent=true",
                        nowPwd, chgPwd1, chgPwd2, uOption1, uOption2, uOption3, uOption4, uOptionName);

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                AutoResetEvent evt = new AutoResetEvent(false);
                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ResponseInfo item = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseInfo>(arg.ResponseData);
                            if (item != null)
                            {
                                if (item.retCode != "1")
                                {
                                    result = item.retMsg;
                                }
                            }
                        }
                        else
                        {
                            result = "error";
                        }
                        // The event is set on both status branches, so the wait below ends as soon
                        // as a response has been handled.
                        evt.Set();
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };

                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);

                evt.WaitOne(50000);
                return result;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                return "error";
            }
        }

        /// <summary>
        /// Searches reports by keyword across all folders, with an empty folderCode, and builds the
        /// search tree in OnSearchFilesLoaded.
        /// </summary>
        public void GetSearchFiles(string keyWord)
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                // The keyword is URL-encoded twice: a b becomes a+b and then a%2bb.
                string postData = string.Format("actionKey=searchReportList&folderCode={0}&keyword={1}", "", HttpUtility.UrlEncode(HttpUtility.UrlEncode(keyWord)));

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("GetFolderFiles end:{0}", arg.Status.Code));

                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            ReportInfoListArgs ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportInfoListArgs>(arg.ResponseData);
                            CheckWebSession(ritems);
                            OnSearchFilesLoaded(this, ritems);
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };
                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds SearchReports on the UI dispatcher: for each hit that is not a folder-like
        /// entry, MakeFolderTree copies its ancestor chain out of AllFoldersList into a fresh
        /// collection, and the hit is added under its copied parent. AllFoldersList must have been
        /// built by GetAllFolder; without it MakeFolderTree throws and the catch logs it.
        /// </summary>
        private void OnSearchFilesLoaded(object sender, ReportInfoListArgs e)
        {
            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection searchAllCollection = new IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection();

                    _model.SearchReports.Clear();

                    foreach (ReportInfoArgs item in e.retList)
                    {
                        IXRIRIA.ZENRELIO.Core.Shell.ShellItem child = CreateShellItem(item);

                        // Folder, menu, category and root entries are skipped, so only other entry
                        // types appear as hits.
                        if (child.ItemType == IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Folder || child.ItemType == IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Menu || child.ItemType == IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Category || child.ItemType == IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Root)
                            continue;

                        MakeFolderTree(item.CODE, item.PARENT, searchAllCollection);

                        // A hit whose parent is not in AllFoldersList has no copied parent and is
                        // dropped.
                        if (searchAllCollection.ContainsKey(child.ParentCode))
                            searchAllCollection[child.ParentCode].Childs.Add(child);
                    }
                    // Only chains that reach DEFAULT are shown; hits under any other top folder
                    // are not added.
                    if (searchAllCollection.ContainsKey("DEFAULT"))
                        _model.SearchReports.Add(searchAllCollection["DEFAULT"]);

                    if (SearchFilesLoaded != null)
                        SearchFilesLoaded(sender, e);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                }

            }));
        }

        /// <summary>
        /// 검색 결과를 가지고 전체 트리 정보에서 부모 폴더로 이동 하면서 폴더 트리를 만듬.
        /// 이때 부모폴더의 한방향으로만 붙이기 때문에 search 컬렉션은 계속 서로 형제 폴더를 가지게 된다.
        /// 따라서 리턴은 별 의미가 없고 레퍼런스로 받은 collection에 검색결과 fullTree가 만들어 진다.
        /// </summary>
        private void MakeFolderTree(string code, string parentCode, IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection searchAllCollection)
        {
            // Recursion climbs while the parent code is found in AllFoldersList and stops at the
            // first unknown code, such as DEFAULT's parent -1. Example: hit R1 in F2, F2 in F1, F1
            // in DEFAULT: the calls are (R1,F2), (F2,F1), (F1,DEFAULT), (DEFAULT,-1); they copy
            // F2, F1 and DEFAULT, link F2 under F1 and F1 under DEFAULT, and the last call does
            // nothing.
            if (_model.AllFoldersList.ContainsKey(parentCode))
            {
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem child = null;
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem parent = null;

                // Copies are used rather than the AllFoldersList items, so the search tree never
                // adds children to the full folder tree; an existing copy is reused so that
                // sibling hits share one parent.
                if (!searchAllCollection.ContainsKey(parentCode))
                    parent = CopyShellItem(_model.AllFoldersList[parentCode]);
                else
                    parent = searchAllCollection[parentCode];

                if (_model.AllFoldersList.ContainsKey(code))
                {
                    if (!searchAllCollection.ContainsKey(code))
                        child = CopyShellItem(_model.AllFoldersList[code]);
                    else
                        child = searchAllCollection[code];

                    // The Childs check keeps a folder from being linked twice when several hits
                    // share an ancestor.
                    if (!parent.Childs.ContainsKey(child.Code))
                        parent.Childs.Add(child);
                }

                if (!searchAllCollection.ContainsKey(parentCode))
                    searchAllCollection.Add(parent);
                MakeFolderTree(parentCode, parent.ParentCode, searchAllCollection);
            }
        }

        /// <summary>
        /// Fills the left control's tile panel with one tile per designer code the server allows,
        /// in the server's order. The codes handled are M0, D0, WD, SD, CS and ST; any other code
        /// is ignored, and SD is shown only when CheckSDXAuthorityList returns false.
        /// </summary>
        public void getDesignerList(UI.ucMainLeftControl control)
        {
            try
            {
                MTXTrace.WritePerfLog("XBrowserMng6", Property.Token, "#getDesignerList_START#:{0}", Property.Token);

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "call getDesignerList");

                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=getDesignerList");

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;
                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            DesingerUseInfoList ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<DesingerUseInfoList>(arg.ResponseData);
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "suc getDesignerList");
                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    // An empty list leaves the existing tiles in place; the panel
                                    // is cleared only when at least one entry arrives.
                                    if (ritems.retList.Count > 0)
                                    {
                                        control.wrpTilePannel.Children.Clear();
                                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "desginer list count : " + ritems.retList.Count);
                                        foreach (IXRIRIA.MATRIX6.XBrowserMng6.Common.DesingerUseInfo item in ritems.retList)
                                        {
                                            StackPanel stackPane = null;
                                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "desginer code : " + item.CODE);
                                            switch (item.CODE)
                                            {
                                                case "M0":
                                                    stackPane = control.CreateTileItem("/XBrowserMng6;component/Resources/Images/imeta_32px.png", "i-META \nDesigner", "desMetaDesigner");
                                                    control.wrpTilePannel.Children.Add(stackPane);
                                                    break;
                                                case "D0":
                                                    stackPane = control.CreateTileItem("/XBrowserMng6;component/Resources/Images/belveLia.png", "i-MATRIX \nDesigner", "desMatrixDesigner");
                                                    control.wrpTilePannel.Children.Add(stackPane);
                                                    break;
                                                case "WD":
                                                    stackPane = control.CreateTileItem("/XBrowserMng6;component/Resources/Images/iCANVAS.png", "i-CANVAS \nDesigner", "desCanvas");
                                                    control.wrpTilePannel.Children.Add(stackPane);
                                                    break;
                                                case "SD":
                                                    if (!_model.CheckSDXAuthorityList())
                                                    {
                                                        // The SD tile label is built from STUDIO_REPORT_TYPE
                                                        // in the portal settings.
                                                        stackPane = control.CreateTileItem("/XBrowserMng6;component/Resources/Images/iAUD3.png", Property.PortalProperty.STUDIO_REPORT_TYPE + " \nDesigner", "desCanvas6");
                                                        control.wrpTilePannel.Children.Add(stackPane);
                                                    }
                                                    break;
                                                case "CS":
                                                    stackPane = control.CreateTileItem("/XBrowserMng6;component/Resources/Images/iMeeting.png", "i-Meeting", "desimeetting");
                                                    control.wrpTilePannel.Children.Add(stackPane);
                                                    break;
                                                case "ST":
                                                    stackPane = control.CreateTileItem("/XBrowserMng6;component/Resources/Images/iStream.png", "i-STREAM \nDesigner", "desiStream");
                                                    control.wrpTilePannel.Children.Add(stackPane);
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                                }
                            }));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }

                        MTXTrace.WritePerfLog("XBrowserMng6", Property.Token, "#getDesignerList_END#:{0}", Property.Token);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };

                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Sets ApplicagtionMenu on the window's button list to whether designerType is among the
        /// designer codes the server returns, then assigns the list back to itself so the setter
        /// runs again. This runs on the connection's callback thread, not on the dispatcher.
        /// </summary>
        public void ExecuteMainOrDesignerButtons(ViewerWindow wnd, string designerType)
        {
            try
            {
                string url = string.Format("{0}/portal/service/content_action.jsp", Property.BaseURL);
                string postData = string.Format("actionKey=getDesignerList");

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;
                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            bool subTopMenu = false;
                            DesingerUseInfoList ritems = Newtonsoft.Json.JsonConvert.DeserializeObject<DesingerUseInfoList>(arg.ResponseData);

                            foreach (IXRIRIA.MATRIX6.XBrowserMng6.Common.DesingerUseInfo item in ritems.retList)
                            {
                                if (item.CODE == designerType)
                                {
                                    subTopMenu = true;
                                    break;
                                }
                            }

                            wnd.SelectMainContent.BookInfo.AuthorityButtonList.ApplicagtionMenu = subTopMenu;
                            wnd.SelectMainContent.BookInfo.AuthorityButtonList = wnd.SelectMainContent.BookInfo.AuthorityButtonList;
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("GetFolderFile Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };

                con.BeginPost(url, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Builds a file list from the current folder's children followed by one ShellItem per row
        /// of dt; any exception is rethrown to the caller.
        /// </summary>
        public IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection LoadFileInfo(System.Data.DataTable dt)
        {
            IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection list = new IXRIRIA.ZENRELIO.Core.Shell.ShellItemCollection();
            try
            {
                if (list == null) throw new Exception("LoadFileInfo Error");

                list.Clear();

                foreach (IXRIRIA.ZENRELIO.Core.Shell.ShellItem child in _model.CurrentFolder.Childs)
                    list.Add(child);

                // The language-specific name and description are used when the REPORT_NAME_LANG
                // column exists and the trimmed values are non-empty, otherwise REPORT_NAME and
                // REPORT_DESC; REPORT_DESC_LANG must exist whenever REPORT_NAME_LANG does.
                bool isExist = dt.Columns.Contains("REPORT_NAME_LANG");
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    string code = (dr["REPORT_CODE"] == null) ? "" : dr["REPORT_CODE"].ToString();
                    string name = "";
                    string desc = "";
                    if (isExist)
                    {
                        name = System.Convert.ToString(dr["REPORT_NAME_LANG"]).Trim();
                        desc = System.Convert.ToString(dr["REPORT_DESC_LANG"]).Trim();
                    }
                    if (string.IsNullOrEmpty(name))
                    {
                        name = (dr["REPORT_NAME"] == null) ? "" : dr["REPORT_NAME"].ToString();
                    }
                    if (string.IsNullOrEmpty(desc))
                    {
                        desc = (dr["REPORT_DESC"] == null) ? "" : dr["REPORT_DESC"].ToString();
                    }

                    IXRIRIA.ZENRELIO.Core.Shell.ShellItem item = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(code, name);
                    item.Description = desc;
                    item.OwnerCode = (dr["OWNER_CODE"] == null) ? "Unknown" : dr["OWNER_CODE"].ToString();
                    item.OwnerName = (dr["OWNER_NAME"] == null) ? "Unknown" : dr["OWNER_NAME"].ToString();
                    item.ParentCode = (dr["FOLDER_CODE"] == null) ? "" : dr["FOLDER_CODE"].ToString();
                    // Missing values get defaults: AUTH_NO 0, CREATE_DATE DateTime.MinValue,
                    // MODIFY_DATE the create date, and REPORT_SIZE 0.
                    item.Authority = (dr["AUTH_NO"] == DBNull.Value) ? 0 : System.Convert.ToInt16(dr["AUTH_NO"]);
                    item.CreateDate = (dr["CREATE_DATE"] == DBNull.Value) ? DateTime.MinValue : Convert.ToDateTime(dr["CREATE_DATE"]);
                    item.ModifyDate = (dr["MODIFY_DATE"] == DBNull.Value) ? item.CreateDate : Convert.ToDateTime(dr["MODIFY_DATE"]);
                    item.ItemType = IXRIRIA.ZENRELIO.Core.Shell.ShellItem.GetItemTypeFromModuleCode(dr["MODULE_CODE"].ToString());
                    item.Size = (dr["REPORT_SIZE"] == DBNull.Value) ? 0 : (long)Convert.ToInt32(dr["REPORT_SIZE"]);

                    if (Property.IsDesignerMode)
                    {
                        // In designer mode only rows with bit 0x2 set in AUTH_NO are kept: 6 is
                        // kept, 5 is skipped, and a missing value, read as 0, is skipped.
                        if (!((item.Authority & 0x2) == 0x2))
                        {
                            continue;
                        }
                    }

                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return list;
        }

        /// <summary>
        /// Resolves a report code to a ShellItem, blocking up to 5 seconds for the server's
        /// searchReportInfo answer. An item already known to the Shell model only has its name
        /// refreshed; otherwise a new item is built from the response, with FixParam as its
        /// extension. Returns null when neither source produced an item.
        /// </summary>
        public IXRIRIA.ZENRELIO.Core.Shell.ShellItem GetFileInfo(string code, bool isFileExtention)
        {
            try
            {
                // An empty code falls back to InitUrl and then to initUrl.jsp under BaseURL for
                // the request, but the Shell lookup below still receives the original code.
                string url = string.IsNullOrEmpty(code) ? this.Property.InitUrl : code;
                if (string.IsNullOrEmpty(url))
                    url = string.Format("{0}/portal/initUrl.jsp", this.Property.BaseURL);

               IXRIRIA.ZENRELIO.Core.Shell.ShellItem webItem = null;
               webItem = Shell.GetFileInfo(code);
               
               if (webItem != null)
               {
                   url = webItem.Code;               
               }

                string serviceUrl = string.Format("{0}/portal/service/content_action.jsp", this.Property.BaseURL);
                string postData = string.Format("actionKey=searchReportInfo&reportCode={0}", HttpUtility.UrlEncode(url));

                AutoResetEvent evt = new AutoResetEvent(false);
                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;

                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            var item = Newtonsoft.Json.JsonConvert.DeserializeObject<IXRIRIA.MATRIX6.XBrowserMng6.Common.ReportArgs>(arg.ResponseData);
                            if (item != null)
                            {
                                if (webItem == null)
                                {                                    
                                    webItem = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(item.REPORT_CODE, item.REPORT_NAME);
                                    webItem.TypeName = item.MODULE_CODE;
                                    webItem.ItemType = ReportInfoListArgs.GetResourceTypeFromType(item.MODULE_CODE);
                                    webItem.Description = item.REPORT_DESC;
                                    webItem.ParentCode = item.FOLDER_CODE;
                                    webItem.Extention = Property.FixParam;
                                }
                                else
                                {
                                    webItem.Name = item.REPORT_NAME;
                                }
                            }
                            // The event is set only on success, so a failed request makes the
                            // caller wait the full 5 seconds before getting whatever webItem
                            // holds.
                            evt.Set();
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("InsertBookMark Info error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };

                con.BeginPost(serviceUrl, postData, IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);

                evt.WaitOne(5000);
                return webItem;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Copies code, name, type, description and parent but no children, so the search tree gets
        /// its own Childs; an empty description becomes the name.
        /// </summary>
        private IXRIRIA.ZENRELIO.Core.Shell.ShellItem CopyShellItem(IXRIRIA.ZENRELIO.Core.Shell.ShellItem ritem)
        {
            IXRIRIA.ZENRELIO.Core.Shell.ShellItem folder = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(ritem.Code, ritem.Name);
            folder.ItemType = ritem.ItemType;
            folder.Description = ritem.Description;
            folder.ParentCode = ritem.ParentCode;            

            if (string.IsNullOrEmpty(folder.Name))
                folder.Name = ritem.Name;

            if (string.IsNullOrEmpty(folder.Description))
                folder.Description = string.Format("{0}", folder.Name);

            return folder;
        }

        /// <summary>
        /// Builds a folder-tree item from a server entry: NAME2 first and NAME when NAME2 is empty,
        /// the type mapped from TYPE, and the name as description when DES is empty.
        /// </summary>
        private IXRIRIA.ZENRELIO.Core.Shell.ShellItem CreateShellItem(IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoArgs ritem)
        {
            IXRIRIA.ZENRELIO.Core.Shell.ShellItem folder = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem(ritem.CODE, ritem.NAME2);
            folder.ItemType = ReportInfoListArgs.GetResourceTypeFromType(ritem.TYPE);            
            folder.Description = ritem.DES;
            folder.ParentCode = ritem.PARENT;

            if (string.IsNullOrEmpty(folder.Name))
                folder.Name = ritem.NAME;

            if (string.IsNullOrEmpty(folder.Description))
                folder.Description = string.Format("{0}", folder.Name);

            return folder;
        }

        /// <summary>
        /// 해당 portal의 권한 중 기능 필터를 적용할 수 없는 것들을 제거
        /// </summary>
        public void ExecuteAuthority(ViewerWindow wnd, string desingerType)
        {
            try
            {
                // Button authority is requested first and the bookmark query second; both are
                // asynchronous, so their answers can arrive in either order.
                ExecuteMainButtons(wnd,desingerType);
                executeFavorite(wnd);
            }
            catch (Exception ex)
            {
                MCV.Common.LogManager.WriteLog("PortalTileBar.ExecuteAuthority()", ex);
            }
        }

        /// <summary>
        /// Queries whether the selected report is bookmarked by the current user and sets
        /// IsBookMark from the count. Single quotes in the report and user codes are doubled so
        /// they stay inside the SQL string literals.
        /// </summary>
        private void executeFavorite(ViewerWindow wnd)
        {
            try
            {
                string reportCode = (wnd.SelectMainContent.BookInfo.ReportCode ?? string.Empty).Replace("'", "''");
                StringBuilder sql = new StringBuilder();
                sql.Append(
                    string.Format(
                @" SELECT 'BM' AS CODE , COUNT(*) AS CNT, '' AS VALUE
                                FROM MTX_PORTAL_BOOKMARK_R         
                                WHERE 1=1  
                                AND REPORT_CODE = '{0}'
                                AND USER_CODE = '{1}'", reportCode, Property.UserCode.Replace("'", "''")));

                sql.AppendLine(" UNION ALL ");
                // The NM row with the report name is part of the query, but the handler reads only
                // the BM row.
                sql.AppendLine(
                    string.Format(
                        @"SELECT 'NM' AS CODE , 0, REPORT_NAME AS VALUE
                            FROM MTX_REPORT
                            WHERE REPORT_CODE =  '{0}'", reportCode));
                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase connection = Property.GetConnection("");

                connection.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs e) =>
                {
                    try
                    {
                        wnd.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // A failed COUNT request clears the bookmark flag.
                                if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                                {
                                    if ("COUNT".Equals(e.Tag))
                                    {
                                        wnd.SelectMainContent.BookInfo.IsBookMark = false;
                                    }
                                    return;
                                }
                                if (e.RequestType == IXRIRIA.ZENRELIO.Core.enRequestType.Aq)
                                {
                                    if ("COUNT".Equals(e.Tag))
                                    {

                                        foreach (DataRowView row in e.DataTable.DefaultView)
                                        {
                                            if ("BM".Equals(Convert.ToString(row["CODE"])))
                                            {
                                                if (Convert.ToInt32(row["CNT"]) > 0)
                                                {
                                                    wnd.SelectMainContent.BookInfo.IsBookMark = true;
                                                }
                                                else
                                                {
                                                    wnd.SelectMainContent.BookInfo.IsBookMark = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogManager.WriteLog("mConnection_ExecuteCompleted", ex);
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteLog("EditAuthorityCheck() ", ex);
                    }
                };
                
                // The query is tagged COUNT, which is how the handler recognises its own response.
                connection.Execute("MTXRPTY", sql.ToString(), "COUNT", 0);
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("executeFavorite", ex);
            }
        }

        /// <summary>
        /// Asks the agent servlet which viewer buttons the user may use on the selected report and
        /// applies the XML answer through NotifyMainAuthorityInfo on the window's dispatcher.
        /// Nothing happens without a model, a BookInfo or a report code.
        /// </summary>
        public void ExecuteMainButtons(ViewerWindow wnd, string desingerType)
        {
            try
            {                
                if (_model == null)
                    return;
                if (wnd.SelectMainContent.BookInfo == null)
                    return;
                if (string.IsNullOrEmpty(wnd.SelectMainContent.BookInfo.ReportCode))
                    return;

                // Report codes containing a backslash get a fixed button set without any server
                // call: Save As and all meta-view buttons off, the rest on.
                if (wnd.SelectMainContent.BookInfo.ReportCode.IndexOf("\\") >= 0)
                {
                    Dictionary<string, bool> dic = new Dictionary<string, bool>();
                    dic.Add("PV_REFRESH", true);
                    dic.Add("PV_SAVEAS", false);
                    dic.Add("PV_EXPORT", true);
                    dic.Add("PV_PRINT", true);
                    dic.Add("PV_PROP", true);
                    dic.Add("PV_MHeading", true);
                    dic.Add("PV_MSheetTab", true);
                    dic.Add("PV_MFormulas", true);
                    dic.Add("PV_MFreezePanes", true);
                    dic.Add("PV_MStatBar", true);
                    dic.Add("PV_MAppMenu", true);

                    dic.Add("MataView", false);
                    dic.Add("MataViewSave", false);
                    dic.Add("SaveMetaView", false);
                    dic.Add("LoadMetaView", false);
                    dic.Add("MetaViewQuery", false);
                    dic.Add("CloseMetaViewDataWindow", false);
                    dic.Add("MaxMetaViewDataWindow", false);
                    dic.Add("MetaViewTemplate", false);
                    dic.Add("MetaViewOption", false);
                    wnd.SelectMainContent.BookInfo.AuthorityButtonList = new MainButtonAuthorityEventArgs(dic);
                    return;
                }

                // A fresh DataSourceBase is used here instead of Property.GetConnection, and the
                // agent URL is handed to BeginPost directly.
                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase conn = new IXRIRIA.ZENRELIO.Core.Data.DataSourceBase();
                conn.ExecuteCompleted += (s, e) =>
                {
                    if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                    {
                        MCV.Common.LogManager.WriteLog(MCV.Common.enDebugType.Error, "AuthorizationClient.Error", e.Status.ErrorMessage);
                        return;
                    }
                    wnd.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NotifyMainAuthorityInfo(wnd, e.ResponseData, desingerType);
                    }));
                };

                string buttonList = "PV_REFRESH,PV_SAVEAS,PV_EXPORT,PV_PRINT,PV_PROP,PV_MHeading,PV_MSheetTab,PV_MFormulas,PV_MFreezePanes,PV_MStatBar,PV_MAppMenu,PV_EDIT";

                // The query sends the encrypted user code, the report code as object code, the
                // designer type as module, PV_SAVEAS:none as default and the button list prefixed
                // with BUTTON; as sqlparam; the report code is the one value not URL-encoded.
                string url = string.Format("UID={0}&SID=#A53&object=R0&ojcode={1}&rtntype=7&module={2}&default=" + HttpUtility.UrlEncode("PV_SAVEAS:none;") + "&sqlparam={3}",
                    HttpUtility.UrlEncode(Utility.getEncrypt(Property.UserCode)), wnd.SelectMainContent.BookInfo.ReportCode, desingerType, HttpUtility.UrlEncode("BUTTON;" + buttonList));

                conn.BeginPost(getAgentURL(), url, IXRIRIA.ZENRELIO.Core.enRequestType.Da, "MAIN", "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MCV.Common.LogManager.WriteLog("ExecuteMainButtons", ex);
            }
        }

        /// <summary>
        /// Parses the AuthResult XML into a key-to-allowed map, adds nine meta-view keys as false,
        /// stores the map as the selected content's AuthorityButtonList, then narrows Edit and
        /// Print and refreshes the title menu.
        /// </summary>
        private void NotifyMainAuthorityInfo(ViewerWindow wnd, String xml, string desingerType)
        {
            try
            {
                Dictionary<string, bool> dic = new Dictionary<string, bool>();

                using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml)))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("AuthResult"))
                            {
                                if (reader.HasAttributes)
                                {
                                    string messageAttribute = reader.GetAttribute("message");

                                    // A non-empty message attribute means the check failed: the
                                    // exception is caught below and no button list is applied.
                                    if (!string.IsNullOrEmpty(messageAttribute))
                                    {
                                        throw new Exception("check Authorization  fail!! " + messageAttribute);
                                    }
                                }

                                XmlReader childReader = reader.ReadSubtree();
                                while (childReader.Read())
                                {
                                    if (childReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (childReader.Name.Equals("Item"))
                                        {
                                            string key = childReader.GetAttribute("key");
                                            string val = childReader.GetAttribute("value");

                                            // Values are compared in lower case: false disables,
                                            // none on PV_SAVEAS follows HideSaveAsButton, and
                                            // anything else, including a missing value, enables.
                                            if (val == null)
                                                val = "";
                                            else
                                                val = val.ToLower();

                                            if ("false".Equals(val))
                                            {
                                                // Dictionary.Add throws on a repeated key, so an
                                                // Item key appearing twice, or matching one of the
                                                // meta-view keys added after the loop, ends the
                                                // method in the catch before the list is applied.
                                                dic.Add(key, false);
                                            }
                                            else if ("none".Equals(val) && "PV_SAVEAS".Equals(key))
                                            {
                                                if (Property.HideSaveAsButton)
                                                    dic.Add(key, false);
                                                else
                                                    dic.Add(key, true);
                                            }
                                            else
                                            {
                                                dic.Add(key, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                dic.Add("MataView", false);
                dic.Add("MataViewSave", false);
                dic.Add("SaveMetaView", false);
                dic.Add("LoadMetaView", false);
                dic.Add("MetaViewQuery", false);
                dic.Add("CloseMetaViewDataWindow", false);
                dic.Add("MaxMetaViewDataWindow", false);
                dic.Add("MetaViewTemplate", false);
                dic.Add("MetaViewOption", false);

                wnd.SelectMainContent.BookInfo.AuthorityButtonList = new MainButtonAuthorityEventArgs(dic);

                // Edit, when allowed by the server, is checked against bit 0x2 of AuthorityNo: 3
                // keeps Edit and asks ExecuteMainOrDesignerButtons for the application menu, 4
                // turns Edit off, and 0 leaves both untouched. Turning Edit off is queued on the
                // dispatcher, so it takes effect after the title-menu checks below.
                if (wnd.SelectMainContent.BookInfo.AuthorityButtonList.Edit)
                {
                    if (wnd.SelectMainContent.BookInfo.AuthorityNo > 0)
                    {
                        if (!((wnd.SelectMainContent.BookInfo.AuthorityNo & 0x2) > 0))
                        {
                            ((wnd.Dispatcher)).BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    wnd.SelectMainContent.BookInfo.AuthorityButtonList.Edit = false;
                                    wnd.SelectMainContent.BookInfo.AuthorityButtonList = wnd.SelectMainContent.BookInfo.AuthorityButtonList;
                                }
                                catch (Exception ex)
                                {
                                    LogManager.WriteLog("EditAuthorityCheck.inboke()", ex);
                                }
                            }));
                        }
                        else
                        {
                            ExecuteMainOrDesignerButtons(wnd, desingerType);
                        }
                    }
                }

                // The WD and SD designer types never get the Print button.
                if (desingerType == "WD" || desingerType == "SD")
                {
                    wnd.SelectMainContent.BookInfo.AuthorityButtonList.Print = false;
                    wnd.SelectMainContent.BookInfo.AuthorityButtonList = wnd.SelectMainContent.BookInfo.AuthorityButtonList;
                }               

                wnd.SelectMainContent.TitleMenuContainer.MatrixButtonsAuthorityCheck();
                wnd.SelectMainContent.TitleMenuContainer.ExcuteButtonAuthorization(wnd.SelectMainContent.BookInfo.ReportCode, desingerType);
            }
            catch (Exception ex)
            {
                MCV.Common.LogManager.WriteLog("NotifyMainAuthorityInfo()", ex);
            }
        }

        /// <summary>
        /// ORs AUTHORITY_NO over all rows returned by service R050 for the user and report, and
        /// turns Edit off when the combined number is positive but lacks bit 0x2. Example: rows 1
        /// and 4 give 5, which lacks 0x2, so Edit goes off; rows 1 and 2 give 3 and Edit stays.
        /// </summary>
        public void EditAuthorityCheck(ViewerWindow wnd)
        {
            try
            {
                int authNo = 0;

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;
                con.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        if (e.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            foreach (System.Data.DataRow row in e.DataTable.Rows)
                            {
                                authNo |= IXRIRIA.ZENRELIO.Core.Data.DataSourceBase.GetFieldValue(row, "AUTHORITY_NO", 0);
                            }
                        }

                        // A combined value of 0, which is also what a failed request leaves, keeps
                        // Edit unchanged.
                        if (authNo > 0)
                        {
                            if (!((authNo & 0x2) > 0))
                            {
                                wnd.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    try
                                    {
                                        wnd.SelectMainContent.BookInfo.AuthorityButtonList.Edit = false;
                                        wnd.SelectMainContent.BookInfo.AuthorityButtonList = wnd.SelectMainContent.BookInfo.AuthorityButtonList;
                                    }
                                    catch (Exception ex)
                                    {
                                        LogManager.WriteLog("EditAuthorityCheck.inboke()", ex);
                                    }
                                }));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteLog("EditAuthorityCheck() ", ex);
                    }
                };

                con.ExecuteService("R050", this, con.RepositoryDBType, Property.UserCode, wnd.SelectMainContent.BookInfo.ReportCode, "", "", "", "", "", "", "");
            }
            catch (Exception ex)
            {
                MCV.Common.LogManager.WriteLog("EditAuthorityCheck()", ex);
            }
        }

        /// <summary>
        /// Only isBookMark is used: true inserts and false deletes, through InsertBookMark.
        /// </summary>
        public void setBookMark(ViewerWindow wnd, bool isBookMark, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (!isBookMark)
                {
                    InsertBookMark(false);
                }
                else
                {
                    InsertBookMark(true);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog(enDebugType.Error, "MTX_Condition", ex.Message);
            }
        }

        /// <summary>
        /// Appends /servlet/Agentquery.maf to BaseURL, or returns null when BaseURL is null.
        /// </summary>
        public string getAgentURL()
        {
            if (Property.BaseURL == null)
                return null;
            return Property.BaseURL + "/servlet/Agentquery.maf";
        }

        /// <summary>
        /// Copies the single screen pixel at (x, y) into a 1 by 1 bitmap and returns it as an HTML
        /// color such as #FF8000; returns the empty string when the capture fails.
        /// </summary>
        public string ScreenColor(int x, int y)
        {
            string colorCode = "";

            try
            {
                System.Drawing.Size size = new System.Drawing.Size(1, 1);
                Bitmap bmp = new Bitmap(1, 1);
                Graphics tempG = Graphics.FromImage(bmp);
                tempG.CopyFromScreen(x, y, 0, 0, size);
                colorCode = System.Drawing.ColorTranslator.ToHtml(bmp.GetPixel(0, 0));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return colorCode;
        }

        /// <summary>
        /// Launches i-CHECK5.exe from the directory of the executing assembly with the non-empty
        /// parameters, each quoted as needed. Returns ShellExecuteEx's success rather than the
        /// program's exit code; with bWait the call blocks until the program exits.
        /// </summary>
        public bool StartICheck(bool bShow, bool bWait, string param1, string param2, string param3)
        {
            string executablePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            DirectoryInfo parentPath = Directory.GetParent(executablePath);

            List<string> args = new List<string>();
            // Empty parameters are skipped, so later ones move forward: with param1 empty and
            // param2 x, x becomes the first argument.
            foreach (string p in new string[] { param1, param2, param3 })
            {
                if (!string.IsNullOrEmpty(p))
                    args.Add(QuoteArgument(p));
            }
            string param = string.Join(" ", args);
            param.TrimEnd();

            Win32Helper.SHELLEXECUTEINFO info = new Win32Helper.SHELLEXECUTEINFO();
            info.cbSize = Marshal.SizeOf(info);
            info.lpParameters = param;
            info.lpDirectory = parentPath.FullName;
            info.lpVerb = "open";
            info.lpFile = "i-CHECK5.exe";
            // 5 is SW_SHOW and 0 is SW_HIDE.
            info.nShow = bShow ? 5 : 0;
            // SEE_MASK_NOCLOSEPROCESS, which makes ShellExecuteEx fill hProcess so the wait below
            // has a handle.
            info.fMask = 0x00000040;

            bool bRet = Win32Helper.ShellExecuteEx(ref info);

            if (bWait)
            {
                // -1 cast to UInt32 is INFINITE.
                Win32Helper.WaitForSingleObject(info.hProcess, unchecked((UInt32)(-1)));
            }

            return bRet;
        }

        /// <summary>
        /// Quotes one argument so the Windows command-line parser splits it back to the same text:
        /// values without space, tab, newline, vertical tab or quote are returned unchanged;
        /// otherwise backslashes are doubled only before a quote or the closing quote. Example: say
        /// "hi" becomes "say \"hi\"", and a b\ becomes "a b\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value.IndexOfAny(new char[] { ' ', '\t', '\n', '\v', '"' }) < 0)
                return value;

            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                // Backslashes are counted rather than copied until the next character decides how
                // many to write.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Before a quote each pending backslash is doubled and one more escapes the quote,
                // so one backslash followed by a quote becomes three backslashes and the quote.
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Checks the license against Safer.maf beside the server URL and shows a message for
        /// expired, missing, near-expiry, over-count or invalid licenses. A failed request is
        /// retried once, so at most two attempts are made.
        /// </summary>
        public void LicenseCheck(Window wnd)
        {
            string saferURL = Property.ServerURL;
            try
            {
                int retryCnt = 0;
                // The last path segment of ServerURL is replaced: A/b/c becomes A/b/Safer.maf.
                // With no slash, or one only at index 0, no check is made.
                int lastIdx = saferURL.LastIndexOf("/");
                if (0 < lastIdx)
                {
                    saferURL = string.Format("{0}/Safer.maf", saferURL.Substring(0, lastIdx));
                    IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                    Action actCheck = () =>
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Info, "#LICENSE_CHECK_START#");
                        if (Property.IsDesignerMode)
                            con.LicenseCheck(saferURL, IXRIRIA.ZENRELIO.Core.enModuleType.IBDesigner);
                        else
                            con.LicenseCheck(saferURL, IXRIRIA.ZENRELIO.Core.enModuleType.IBViewer);
                    };

                    con.ExecuteCompleted += (s, e) =>
                    {
                        try
                        {
                            string msg = "";
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Info, string.Format("#LICENSE_CHECK_END#Result:{0}", e.LicenseStatus.Status));

                            if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                            {
                                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, e.Status.ErrorMessage);
                                // retryCnt is shared by both lambdas: the first failure makes it 1
                                // and retries, the second makes it 2 and stops.
                                ++retryCnt;
                                if (retryCnt < 2)
                                    actCheck();
                            }
                            else
                            {
                                if (e.LicenseStatus.Status == IXRIRIA.ZENRELIO.Core.enLicenseStatus.Expired)
                                {
                                    msg = LanguageManager.LicenseExpired;
                                    msg += string.Format("\n{0}", e.LicenseStatus.LicenseInfo);
                                    MessageBoxShow(msg, wnd);
                                }
                                else if (e.LicenseStatus.Status == IXRIRIA.ZENRELIO.Core.enLicenseStatus.None)
                                {
                                    msg = LanguageManager.LicenseNone;
                                    msg += string.Format("\n{0}", e.LicenseStatus.LicenseInfo);
                                    MessageBoxShow(msg, wnd);
                                }
                                else if (e.LicenseStatus.Status == IXRIRIA.ZENRELIO.Core.enLicenseStatus.TrialLicensed ||
                                            e.LicenseStatus.Status == IXRIRIA.ZENRELIO.Core.enLicenseStatus.Licensed)
                                {
                                    // Licensed and trial licenses warn when 15 or fewer days
                                    // remain: 15 warns, 16 does not.
                                    if (e.LicenseStatus.RemainDays <= 15)
                                    {
                                        msg = string.Format(LanguageManager.LicenseRemainDays, e.LicenseStatus.RemainDays);
                                        MessageBoxShow(msg, wnd);
                                    }
                                }
                                else if (e.LicenseStatus.Status == IXRIRIA.ZENRELIO.Core.enLicenseStatus.OverRepositoryUser)
                                {
                                    msg = LanguageManager.LicenseOverCount;
                                    MessageBoxShow(msg, wnd);
                                }
                                else if (e.LicenseStatus.Status == IXRIRIA.ZENRELIO.Core.enLicenseStatus.OverViewerUser)
                                {
                                    msg = LanguageManager.LicenseOverCount;
                                    MessageBoxShow(msg, wnd);
                                }
                                else if (e.LicenseStatus.Status == IXRIRIA.ZENRELIO.Core.enLicenseStatus.InValidLicense)
                                {
                                    msg = LanguageManager.LicenseIllegal;
                                    MessageBoxShow(msg, wnd);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                        }
                    };

                    actCheck();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Queues the information box on wnd's dispatcher and clears IsOpening and IsRunning at
        /// once, without waiting for the box to close.
        /// </summary>
        public void MessageBoxShow(string msg, Window wnd)
        {
            try
            {
                wnd.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        IXRIRIA.MATRIX6.DesignerModule.Util.MessageBox.ShowInformation(msg, "", false, System.Windows.MessageBoxOptions.None);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                }));

                if (Model.IsOpening)
                    Model.IsOpening = false;

                if (Model.IsRunning)
                    Model.IsRunning = false;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #region Session 유효성 체크
        /// <summary>
        /// Creates a 60,000 ms timer; Stop before Start changes nothing for a new timer. Elapsed
        /// runs on a thread-pool thread, so the handler hops to the dispatcher for UI work.
        /// </summary>
        public void ViewerSessionCheckStart()
        {
            _tmrSessionTimeOutShutdown = new System.Timers.Timer(1000 * 60);
            _tmrSessionTimeOutShutdown.Elapsed += new ElapsedEventHandler(_tmrSessionTimeOutShutdown_Elapsed);
            _tmrSessionTimeOutShutdown.Stop();
            _tmrSessionTimeOutShutdown.Start();
        }

        private void _tmrSessionTimeOutShutdown_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Stopping first keeps a slow tick from overlapping the next one; the timer is
                // restarted at the end unless the session has timed out.
                _tmrSessionTimeOutShutdown.Stop();                

                // Each tick refreshes the server session, even when the idle check below then
                // disposes the view model.
                UpdateSession();
                if (!Property.PortalProperty.OP_EXTEND_SESSION)
                {
                    // Idle time is the current tick value minus GLOBAL.LastInputTime, compared
                    // with ViewerSessionTimeOut times 60: a setting of 30 gives a limit of 1800 in
                    // the same units as the tick difference.
                    int idleTime = IXRIRIA.MATRIX6.XBrowserMng6.Model.ServiceViewModel.GetTickCountTime();
                    idleTime = idleTime - IXRIRIA.MATRIX6.XBrowserMng6.Common.GLOBAL.LastInputTime;

                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("Session TimeOut Timer idle time {0}", idleTime));
                    // When the limit is exceeded, the message and Dispose run on the UI dispatcher
                    // and the method returns without restarting the timer, so no further ticks
                    // occur.
                    if ((Property.ViewerSessionTimeOut * 60) < idleTime)
                    {
                        if (System.Windows.Forms.Application.MessageLoop)
                        {
                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ModalMessageBox(LanguageManager.msgSessionTimeout, LanguageManager.lblDisconnect, MessageBoxButton.OK, (int)ActiveWindow.hWndActive);
                                Dispose();
                            }));
                        }
                        else
                        {
                            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ModalMessageBox(LanguageManager.msgSessionTimeout, LanguageManager.lblDisconnect, MessageBoxButton.OK, (int)ActiveWindow.hWndActive);
                                Dispose();
                            }));
                        }
                        return;
                    }
                }
                _tmrSessionTimeOutShutdown.Start();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Posts an empty body to updateSession.jsp; the outcome is only logged.
        /// </summary>
        public void UpdateSession()
        {
            try
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("call UpdateSession"));

                string url = string.Format("{0}/Common/updateSession.jsp", Property.BaseURL);

                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase con = Property.GetConnection("");
                con.StreamOption = 0;
                con.ExecuteCompleted += (object s, IXRIRIA.ZENRELIO.Core.Data.RequestArgs arg) =>
                {
                    try
                    {
                        if (arg.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, string.Format("succes UpdateSession"));
                        }
                        else
                        {
                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format("UpdateSession error {0}", arg.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };

                con.BeginPost(url, "", IXRIRIA.ZENRELIO.Core.enRequestType.Da, null, "application/x-www-form-urlencoded", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// i-Portal의 Portal,i-Viewer 사용 제한 체크
        /// </summary>
        public bool CheckLimitSetting_Portal(bool bPortal)
        {
            // bPortal true is the start-up check: more XBrowserMng6 processes than MaxPortalCount
            // shows a message and kills this process. false is the popup check: a count at or
            // above the maximum shows the message and returns true so the caller stops. Example
            // with a maximum of 3 and three processes running: start-up passes (3 > 3 is false)
            // while a popup is refused (3 >= 3).
            bool blnResult = false;
                       
            try
            {
                MTXTrace.WritePerfLog("XBrowserMng6", _model.Property.Token, "#CheckLimitSetting_Portal_START#:{0}", _model.Property.Token);
                
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Debug, "CheckLimitSetting_Portal start");

                int maxCnt = IXRIRIA.MATRIX6.XBrowserMng6.Properties.Settings.Default.MaxPortalCount;
                // The count includes this process, since processes are matched by name.
                int currentSessionCnt = Process.GetProcessesByName("XBrowserMng6").Length;

                if (bPortal)
                {
                    if (currentSessionCnt > maxCnt)
                    {
                        IXRIRIA.MATRIX6.DesignerModule.Util.MessageBox.ShowInformation(LanguageManager.msgXBrowserLimit, "", false, System.Windows.MessageBoxOptions.None);                                                     
                        Process.GetCurrentProcess().Kill();
                        blnResult = true;
                    }
                }
                else
                {
                    //현재 Session 중인 세션 카운트계산.
                    if (currentSessionCnt >= maxCnt)
                    {
                        IXRIRIA.MATRIX6.DesignerModule.Util.MessageBox.ShowInformation(LanguageManager.msgXBrowserLimit, "", false, System.Windows.MessageBoxOptions.None);                        
                        blnResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            MTXTrace.WritePerfLog("XBrowserMng6", _model.Property.Token, "#CheckLimitSetting_Portal_END#:{0}", _model.Property.Token);

            return blnResult;
        }

        /// <summary>
        /// For the Portal service type only, works out the first page as a ShellItem, returns it
        /// through _item, then keeps the stored default-screen name in step with it; other service
        /// types leave _item unchanged.
        /// </summary>
        public void InitPageLoad(ref IXRIRIA.ZENRELIO.Core.Shell.ShellItem _item)
        {
            try
            {
                MTXTrace.WritePerfLog("XBrowserMng6", this._model.Property.GetHashCode().ToString(), "#InitPageLoad_START#");

                UI.ViewerWindow wnd = ActiveWindow;
                IXRIRIA.ZENRELIO.Core.Shell.ShellItem webItem = null;
                if (this.Property.AppInfo.ServiceType == enServiceType.Portal)
                {
                    wnd.SelectMainContent.BookInfo = wnd.SelectMainContent.BookInfo;

                    string firstPageCode = string.Empty;
                    //Default Screen A1--> A2 or A1--> A3 로 보여줄때 (처음 페이지를 a1으로 사용하기 위함)
                    if (RepositoryHelper.IsDefaultScreen(Property))
                        firstPageCode = Program.GetDefaultScreenInfo(Property, "ReportCode", true);
                    else
                        firstPageCode = Property.InitUrl;

                    // An empty value, or the bare path /portal/initUrl.jsp, is made absolute under
                    // BaseURL.
                    if (string.IsNullOrEmpty(firstPageCode))
                        firstPageCode = string.Format("{0}/portal/initUrl.jsp", Property.BaseURL);
                    if (firstPageCode == "/portal/initUrl.jsp")
                        firstPageCode = string.Format("{0}/portal/initUrl.jsp", Property.BaseURL);
                        
                    // Codes starting with http, in any case, become web items by FullPath alone,
                    // with no Code set.
                    if (firstPageCode.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
                    {
                        webItem = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem();
                        webItem.ItemType = IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Web;
                        webItem.FullPath = firstPageCode;                        
                    }
                    else
                    {
                        webItem = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem();
                        webItem.Code = firstPageCode;
                        webItem.ItemType = IXRIRIA.ZENRELIO.Core.Shell.enResourceType.Web;
                        //웹 브라우져에서 GET으로 호출한 초기 페이지 정보 처리
                        if (string.Compare(firstPageCode, "REPINOTICE", true) == 0)
                        {
                            // REPINOTICE, REPIFAQ and REPIQNA, matched case-insensitively, map to
                            // fixed board pages with localized names.
                            webItem.Name = LanguageManager.lblNotice;
                            webItem.FullPath = "/portal/board/board_10010.jsp?board_code=NOTICE";
                            webItem.Description = webItem.Name;
                        }
                        else if (string.Compare(firstPageCode, "REPIFAQ", true) == 0)
                        {
                            webItem.Name = LanguageManager.lblFAQ;
                            webItem.FullPath = "/portal/board/board_20010.jsp?board_code=FAQ";
                            webItem.Description = webItem.Name;
                        }
                        else if (string.Compare(firstPageCode, "REPIQNA", true) == 0)
                        {
                            webItem.Name = LanguageManager.lblQandA;
                            webItem.FullPath = "/portal/board/board_10011.jsp?board_code=QNA";
                            webItem.Description = webItem.Name;
                        }
                        else //코드가 REPORTURL경우 이름을 가져 오지 못했는데 이러면(NULL) 화면갱신과 라이센스 체크에서 문제 발생함.
                        {
                            webItem = null;
                            // Any other code is resolved through GetFileInfo, which can wait up to
                            // 5 seconds and return null; a null item makes the code comparison
                            // below throw, and the catch logs it after _item has already been set
                            // to null.
                            webItem = GetFileInfo(firstPageCode, false);
                        }
                    }
                    _item = webItem;
                                        
                    //세션중간 설치 케이스 - /portal/empty/report/basic/report0002.jsp 저장된 이름 그대로 보여주고 있어서 세션 쿠키 저장값 갱신                                    
                    if(string.Compare(webItem.Code, Program.GetDefaultScreenInfo(Property, "ReportCode", false), true) == 0)
                    {
                        // The stored profile is rewritten only when the item's code matches the
                        // saved default-screen code and the names differ, both compared ignoring
                        // case.
                        if (string.Compare(webItem.Name, Program.GetDefaultScreenInfo(Property, "ReportName", false), true) != 0)
                        {
                            string ds = Properties.Settings.Default.DefaultScreenProfiles;
                            if (string.IsNullOrEmpty(ds))
                                return;
                            Dictionary<string, string> DefaultScreenProfiles = Global.DeSerializeXML<Dictionary<string, string>>(ds);
                            if (DefaultScreenProfiles == null)
                                return;

                            // Profiles are keyed by a hash of the user code followed by BaseURL; a
                            // missing settings string, dictionary, key or entry ends the method
                            // without saving.
                            string key = IXRIRIA.ZENRELIO.Core.Data.MTXEncoder.DoHash(string.Format("{0}{1}", Property.UserCode, Property.BaseURL));
                            if (!DefaultScreenProfiles.ContainsKey(key))
                                return;

                            string inRaw = string.Empty;
                            DefaultScreenProfiles.TryGetValue(key, out inRaw); 
                            if (string.IsNullOrEmpty(inRaw))
                                return;

                            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                            doc.LoadXml(inRaw);

                            // Only ReportName in the stored XML is rewritten; the document is then
                            // serialized back into the dictionary and saved in the user settings.
                            IXRIRIA.MATRIX6.XBrowserMng6.Common.DefaultScreen.SetUserProfileValue(doc, "ReportName", webItem.Name);

                            System.IO.StringWriter sw = new System.IO.StringWriter();
                            System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sw);
                            doc.WriteTo(xw);

                            xw.Flush();
                            string tmp = sw.GetStringBuilder().ToString();

                            DefaultScreenProfiles[key] = tmp;

                            Properties.Settings.Default.DefaultScreenProfiles = Global.SerializeXML<Dictionary<string, string>>(DefaultScreenProfiles);
                            Properties.Settings.Default.Save();
                        }
                    }
                }

                MTXTrace.WritePerfLog("XBrowserMng6", this._model.Property.GetHashCode().ToString(), "#InitPageLoad_END#");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Shows a blocking Win32 message box with no owner window and returns the button pressed;
        /// IsClosing and IsShowMessageBox are true only while the box is up, and IsOpening is
        /// cleared.
        /// </summary>
        public IXRIRIA.ZENRELIO.Core.Util.WinAPI.MessageBoxResult ModalMessageBox(string msg, string title, MessageBoxButton button, int hParent)
        {
            IsClosing = true;

            if (Model.IsOpening)
                Model.IsOpening = false;

            if (_model != null)
                _model.IsShowMessageBox = true;

            IXRIRIA.ZENRELIO.Core.Util.WinAPI.MessageBoxResult result = IXRIRIA.ZENRELIO.Core.Util.WinAPI.MessageBoxResult.OK;
            Int32 types = 0x00000040; // MB_OK | MB_ICONINFORMATION

            switch (button)
            {
                case MessageBoxButton.YesNo:
                    types = 0x00000124; // MB_YESNO | MB_ICONQUESTION | MB_DEFBUTTON2
                    break;
                case MessageBoxButton.OKCancel:
                    types = 0x00000121; // MB_OKCANCEL | MB_ICONQUESTION | MB_DEFBUTTON2
                    break;
                case MessageBoxButton.YesNoCancel:
                    types = 0x00000223; // MB_YESNOCANCEL | MB_ICONQUESTION | MB_DEFBUTTON3
                    break;
                case MessageBoxButton.OK:
                    types = 0x00000040; // MB_OK | MB_ICONINFORMATION
                    break;
            }

            // With MB_TASKMODAL added, YesNo ends up as 0x00040124 and OK as 0x00040040.
            types |= 0x00040000; // MB_TASKMODAL 

            result = IXRIRIA.ZENRELIO.Core.Util.WinAPI.MessageBox(IntPtr.Zero, msg, title, types);

            if (_model != null)
                _model.IsShowMessageBox = false;

            IsClosing = false;
            return result;
            
        }
        
        /// <summary>
        /// Replaces variable parameters in text with values from Property.Variables. Parameters are
        /// parsed with SQLParsor, only names starting with vs_ or vn_ (with or without a leading
        /// colon, in any case) are kept, and each key is replaced by its value in the order set by
        /// StringLengthCompare. Example: with a parsed key :vs_region and a variable :vs_region
        /// holding North, every :vs_region in the text becomes North.
        /// </summary>
        public string BindXamlText(string text)
        {
            string result = text;

            Dictionary<string, QueryParamItem> sqlParameters = new Dictionary<string, QueryParamItem>();
            KeyValueCollection parameters = SQLParsor.parseParameters(text, false);
            List<QueryParamItem> param = new List<QueryParamItem>();
            List<QueryParamItem> function = new List<QueryParamItem>();

            foreach (QueryParamItem item in parameters)
            {
                param.Add(item);
                function.Add(item);
                if (!item.IsFunction())
                {
                    if (!sqlParameters.ContainsKey(item.Key))
                        sqlParameters.Add(item.Key, item);
                }
            }

            param.Sort(QueryParamItem.StringLengthCompare);

            // The loop runs backwards so RemoveAt does not shift the entries still to be checked;
            // entries with an empty key are kept.
            for (Int32 i = param.Count - 1; i >= 0; i--)
            {
                if (!string.IsNullOrEmpty(param[i].Key))
                {
                    if (!IsParamString(param[i].Key))
                        param.RemoveAt(i);
                }
            }

            foreach (QueryParamItem item in param)
            {
                 try
                {
                    // A key not found in Variables keeps whatever value the parser gave it.
                    if (Property.Variables.ContainsKey(item.Key))
                    {
                        ((item)).Value = Property.Variables[item.Key].Value;
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                }
            }

            foreach (QueryParamItem item in param)
            {
                result = result.Replace(((item)).Key, ((item)).Value);
            }

            return result;
        }

        /// <summary>
        /// Case-insensitive prefix test: VN_COUNT and :vs_name pass, p_name does not, and null or
        /// empty returns false.
        /// </summary>
        private bool IsParamString(string paramName)
        {
            bool blnReturn = false;
            if (!string.IsNullOrEmpty(paramName))
            {
                if (paramName.ToLower().StartsWith(":vs_") ||
                        paramName.ToLower().StartsWith("vs_") ||
                        paramName.ToLower().StartsWith(":vn_") ||
                        paramName.ToLower().StartsWith("vn_"))
                    blnReturn = true;
            }

            return blnReturn;
        }
    }
}
