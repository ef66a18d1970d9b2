/*
 * Keeps one pooled Excel host session: it owns an XLModuleHelper that drives an Excel process, a
 * ReportPool of the reports opened in that session, and a hidden form whose thread runs queued
 * work. CreateXLModule must run before most calls do anything, since the invoke, property and
 * validation paths return early or do nothing while the module is null. Excel events arrive in
 * _xlmodule_OnEvent and are queued onto the hidden form's thread; there they update the current
 * report and Status and are forwarded through ReportSvc.PushMessage. Status drives IsRunning, and
 * CheckIsRunning uses IsRunning to refuse commands while the item is busy.
 */
#region USING

using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Core.SystemMonitor;
using IXRIRIA.Service.Core.Util;
using IXRIRIA.Service.Core.UI;
using IXRIRIA.Service.Report.Model;

#endregion

namespace IXRIRIA.Service.Report.Pool
{
    public partial class XLItem : IDisposable, INotifyPropertyChanged
    {
        #region PROPERTY

        private ProcessInfo _process;
        private XLModuleHelper _xlmodule;
        /// <summary>
        /// Hidden form created in the constructor; BeginInvoke posts work to the thread that
        /// created it.
        /// </summary>
        private Form _frmThread;
        private readonly ReportPool _reports;
        /// <summary>
        /// Set once in the constructor from MTXEncoder.GetUniqueKey and never changed afterwards.
        /// </summary>
        private readonly string _token;
        private enPoolStatus _status;
        private DateTime _lastAccessTime;
        private System.Windows.Media.ImageSource _thumbnail;

        /// <summary>
        /// True for every status except Ready, so Open, DataRefresh and any other state all count
        /// as busy.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                var ret = true;
                if (_status == enPoolStatus.Ready)
                    ret = false;
                return ret;
            }
        }

        public ProcessInfo PInfo
        {
            get { return _process; }
            set
            {
                _process = value;
                RaisePropertyChanged("PInfo");
            }
        }

        public XLModuleHelper XLModule
        {
            get { return _xlmodule; }
        }

        public string Token
        {
            get { return _token; }
        }

        public ReportPool Reports
        {
            get { return _reports; }
        }
        public ReportViewModel CurrentReport
        {
            get { return Reports.CurrentReport; }
        }
        /// <summary>
        /// Null until CreateXLModule has assigned the module; after that it is read from the module
        /// on each access.
        /// </summary>
        public MatrixProperty Property
        {
            get
            {
                MatrixProperty ret = null;
                if (XLModule != null)
                    ret = XLModule.Property;
                return ret;
            }
        }
        public ReportService ReportSvc { get; set; }

        public System.Windows.Media.ImageSource Thumbnail
        {
            get { return _thumbnail; }
            set 
            {
                _thumbnail = value;
                RaisePropertyChanged("Thumbnail");
            }
        }

        public DateTime LastAccessTime
        {
            get { return _lastAccessTime; }
            set
            {
                _lastAccessTime = value;
                RaisePropertyChanged("LastAccessTime");
            }
        }

        /// <summary>
        /// Each assignment raises PropertyChanged and also pushes a "StatusChange" message whose
        /// Code is the enum name, such as "Ready". It does this even when the new value equals the
        /// old one.
        /// </summary>
        public enPoolStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
                PushMessage("StatusChange", new MatrixFileArgs() { Code = _status.ToString() });
            }
        }
        #endregion

        #region PropertyChanged
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Exceptions thrown by subscribers are swallowed, so a failing listener cannot break a
        /// Status or Thumbnail assignment.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (PropertyChanged != null) PropertyChanged(this, e);
            }
            catch { }
        }
        #endregion

        #region On...

        public event EventHandler<XLModuleEventArgs> OnAppEvent;
        #endregion

        /// <summary>
        /// Showing the zero-opacity form creates its window handle. WinForms Control.BeginInvoke
        /// needs that handle before it can post work, so the form is shown here, up front.
        /// </summary>
        public XLItem()
        {
            this._token = MTXEncoder.GetUniqueKey();
            _reports = new ReportPool();
            _process = new ProcessInfo();
            _frmThread = new frmUIThread() { ShowInTaskbar = false, Opacity = 0};
            _frmThread.Show();
        }

        /// <summary>
        /// The report pool and module are disposed only when a module exists. The hidden form is
        /// closed in both cases, and any exception is logged instead of rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (XLModule != null)
                {
                    Reports.Dispose();
                    XLModule.Dispose();
                    _xlmodule = null;
                }
                _frmThread.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
            }
        }
        #region Validate
        
        /// <summary>
        /// Reading ExcelApp.Caption goes through the Excel application object, so a dead or
        /// unreachable process throws and the result becomes false. CheckApplicationEditing(true)
        /// may send Enter to Excel to end cell editing. Without a module the method returns true.
        /// </summary>
        public bool Validate()
        {
            var ret = true;
            try
            {
                if (XLModule != null)
                {
                    var x = XLModule.ExcelApp.Caption;
                    var b = CheckApplicationEditing(true);
                    ret = Status == enPoolStatus.Ready;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                ret = false;
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Every outgoing notification passes through here and is dropped when ReportSvc is null.
        /// The same null check guards the three progress helpers below.
        /// </summary>
        public void PushMessage(string name, MatrixFileArgs farg)
        {
            if (ReportSvc != null)
                ReportSvc.PushMessage(name, farg);
        }

        public void ShowProgress(string title = "", string detail = "", double opacity=1.0, int hwndParent = 0)
        {
            if (ReportSvc != null)
                ReportSvc.ShowProgress(title, detail, opacity, hwndParent);
        }
        public void HideProgress(int delay = 0)
        {
            if (ReportSvc != null)
                ReportSvc.HideProgress(delay);
        }
        public void VisibleProgress(bool value)
        {
            if (ReportSvc != null)
                ReportSvc.VisibleProgress(value);
        }

        /// <summary>
        /// Forces UseMTXService on the caller's property object. Both handlers are attached before
        /// the module is created, so events raised during creation reach them. If creation throws,
        /// the error is only logged and _xlmodule keeps the new helper.
        /// </summary>
        public void CreateXLModule(MatrixProperty property)
        {
            try
            {
                property.UseMTXService = true;
                _xlmodule = new XLModuleHelper();
                _xlmodule.OnEvent += _xlmodule_OnEvent;
                _xlmodule.OnControlEvent += _xlmodule_OnControlEvent;
                _xlmodule.CreateXLModule(property);

                UpdateProcessInfo();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
            }
        }

        /// <summary>
        /// Reads Command, Code and XMLText from the event args by reflection. XMLText is
        /// deserialized into a CommandArgs naming a ControlViewer method and its parameters.
        /// </summary>
        void _xlmodule_OnControlEvent(object sender, XLModuleEventArgs e)
        {
            try
            {
                var cmd = (enCommand)InvokeHelper.GetPropertyValue(e.EventArgs, "Command");
                var code = (string)InvokeHelper.GetPropertyValue(e.EventArgs, "Code");
                var carg = Global.DeSerializeXML<CommandArgs>((string)InvokeHelper.GetPropertyValue(e.EventArgs, "XMLText"));

                Action act = () =>
                {
                    try
                    {
                        // A non-null return value is written back into the event args' Value
                        // property, where the module side can read it.
                        var ret = InvokeHelper.InvokeMethod(CurrentReport.View.ControlViewer, carg.Name, carg.Params);
                        if (ret != null)
                            InvokeHelper.SetPropertyValue(e.EventArgs, "Value", ret);
                        if (carg.IsResize)
                            CurrentReport.View.SetControlSize();
                        // After RefreshData, a one-shot handler is attached. It removes itself the
                        // first time OnSheetActiveCompleted fires.
                        if (carg.Name == "RefreshData")
                        {
                            EventHandler<MCV.Model.ConditionControlLoadCompletedArgs> handler = null;
                            handler = (s, a) =>
                            {
                                CurrentReport.View.ControlViewer.Document.OnSheetActiveCompleted -= handler;
                            };
                            CurrentReport.View.ControlViewer.Document.OnSheetActiveCompleted += handler;
                        }
                    }
                    catch { }
                };
                // GetControlProperty runs inline, so Value is set before this handler returns.
                // Every other command is queued on the view's Dispatcher and sets Value later.
                if (carg.Name == "GetControlProperty")
                {
                    act();
                }
                else
                {
                    CurrentReport.View.Dispatcher.BeginInvoke(act);
                }
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Process.GetProcessById throws ArgumentException when no process has that id. Inside
        /// CreateXLModule that exception lands in its catch and is logged.
        /// </summary>
        public void UpdateProcessInfo()
        {
            if (_xlmodule != null)
            {
                PInfo.Process = System.Diagnostics.Process.GetProcessById((int)_xlmodule.XLPID);
            }
        }

        #region Invoke
        
        #region Open, Close, Show

        /// <summary>
        /// Does nothing while the item is busy. LastAccessTime and Status are set before the report
        /// is fetched, so the item reads as busy while the report opens.
        /// </summary>
        public void Open(ServiceArgs arg)
        {
            try
            {
                if (!IsRunning)
                {
                    LastAccessTime = DateTime.Now;
                    Status = enPoolStatus.Open;

                    // A report taken from the pool gets this item as its parent only if it has
                    // none yet. It then becomes CurrentReport before it opens.
                    var item = Reports.GetItem(arg.Code, true);
                    if (item.Parent == null)
                        item.SetParent(this);
                    Reports.CurrentReport = item;
                    item.Open(arg);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                // Any failure while opening puts the item back to Ready, so later Open calls are
                // not blocked.
                Status = enPoolStatus.Ready;
            }
        }

        public void Show(bool isShow, HostInfoArgs hostinfo = null)
        {
            if (Reports.CurrentReport != null)
            {
                Reports.CurrentReport.ShowReport(isShow, hostinfo);
            }
        }
        /// <summary>
        /// An empty code means the current report. Showing a report makes it current; hiding it
        /// clears CurrentReport only when the hidden report was the current one.
        /// </summary>
        public void ShowWindow(string code, bool isShow, HostInfoArgs hostinfo = null)
        {
            if (string.IsNullOrEmpty(code))
            {
                if (Reports.CurrentReport != null)
                    code = Reports.CurrentReport.Code;
            }
            var item = Reports.GetItem(code, false);
            if (item != null)
            {
                item.ShowReport(isShow, hostinfo);
                if (isShow)
                    Reports.CurrentReport = item;
                else
                {
                    if (Reports.CurrentReport != null && Reports.CurrentReport.Code == code)
                    {
                        Reports.CurrentReport = null;
                    }
                }
            }
        }
        /// <summary>
        /// While the item is busy, the active window is only hidden. When it is idle, the window is
        /// closed and CurrentReport is cleared.
        /// </summary>
        public void CloseActiveWindow()
        {
            if(IsRunning)
            {
                if (Reports.CurrentReport != null)
                {
                    ShowWindow(Reports.CurrentReport.Code, false);
                }
            }
            else
            {
                if (Reports.CurrentReport != null)
                {
                    CloseWindow(Reports.CurrentReport.Code);
                    Reports.CurrentReport = null;
                }
            }
        }
        /// <summary>
        /// Same busy/idle split as CloseActiveWindow, but when idle the whole report is closed
        /// through CloseReport.
        /// </summary>
        public void CloseActiveReport()
        {
            if (IsRunning)
            {
                if (Reports.CurrentReport != null)
                {
                    ShowWindow(Reports.CurrentReport.Code, false);
                }
            }
            else
            {
                if (Reports.CurrentReport != null)
                {
                    CloseReport(Reports.CurrentReport.Code);
                    Reports.CurrentReport = null;
                }
            }
        }
        public void CloseWindow(string code)
        {
            var item = Reports.GetItem(code, false);
            if(item!=null)
                item.CloseWindow();         
        }
        /// <summary>
        /// Order: the before-close event, then the window close, then dispose, then a "Close" call
        /// to the module with the code. When checkRunning is true, that last call throws if the
        /// item is busy, after the report has already been disposed.
        /// </summary>
        public void CloseReport(string code, bool checkRunning=true)
        {
            
            var item = Reports.GetItem(code, false);
            if (item != null)
            {
                item.RaiseOnBeforeClose();
                item.CloseWindow();
                item.Dispose();
                var arg = new ServiceArgs();
                arg.Name = "Close";
                arg.Params = new object[] { code };
                InvokeMethod(arg, checkRunning);
            }
        }
        /// <summary>
        /// With emptyImage false, the image is PNG-encoded into Base64 in XMLText, and Value holds
        /// its size scaled by BrowserZoomRatio. For example, 800x600 at ratio 1.25 gives
        /// "1000,750". With emptyImage true, Value is "0,0". The message is pushed only when a
        /// current report exists.
        /// </summary>
        public System.Windows.Media.ImageSource GetWindowImage(bool emptyImage = false)
        {
            System.Windows.Media.ImageSource ret = null;
            if (Reports.CurrentReport != null)
            {
                ret = Reports.CurrentReport.GetWindowImage();
                var farg = new MatrixFileArgs();
                if (!emptyImage)
                {
                    var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                    // The cast assumes the report returns a BitmapImage; any other ImageSource
                    // type becomes null here.
                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(ret as System.Windows.Media.Imaging.BitmapImage));
                    using (var memoryStream = new MemoryStream())
                    {
                        encoder.Save(memoryStream);
                        memoryStream.Seek(0, SeekOrigin.Begin);

                        farg.XMLText = Convert.ToBase64String(memoryStream.ToArray());
                        // DPBelveLia on the host info is filled from ScreenInfo only while it is
                        // zero or negative.
                        if (ReportSvc.HostInfo.DPBelveLia<=0) ReportSvc.HostInfo.DPBelveLia = ScreenInfo.GetDPBelveLia();
                        farg.Value = string.Format("{0},{1}", ret.Width * ReportSvc.HostInfo.BrowserZoomRatio, ret.Height * ReportSvc.HostInfo.BrowserZoomRatio);
                    }
                }
                else
                {
                    farg.Value = string.Format("{0},{1}", 0, 0);
                }
                PushMessage("GetWindowImage", farg);
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Throws the editing message when busy, before any preview is attempted.
        /// </summary>
        public void PrintPreview(ServiceArgs arg)
        {
            CheckIsRunning();
            if (Reports.CurrentReport != null)
                Reports.CurrentReport.PrintPreview();
        }
        public object InvokeMethod(ServiceArgs arg, bool checkRunning=true)
        {
            return InvokeMethod(arg.Name, arg.Params, checkRunning);
        }
        /// <summary>
        /// Returns null without calling anything when no module exists. Passing checkRunning false
        /// skips the busy check, as the internal module calls in this class do.
        /// </summary>
        public object InvokeMethod(string name, object[] param, bool checkRunning=true)
        {
            object ret = null;
            if (checkRunning)
                CheckIsRunning();
            if(_xlmodule!=null)
               ret = _xlmodule.InvokeMethod(name, param, false);
            return ret;
        }

        /// <summary>
        /// Checks both this item's status and the current report's own IsRunning flag; either one
        /// makes the call throw.
        /// </summary>
        public void CheckIsRunning()
        {
            if (IsRunning || (CurrentReport != null && CurrentReport.IsRunning))
            {
                throw new Exception(LanguageManager.msgExcelEditing);
            }
        }
        /// <summary>
        /// When the module call throws and forceEnd is set, focus moves to the current report's
        /// Excel window, and Enter is pressed and released with 100 ms pauses. The check then runs
        /// once more without forceEnd. A second failure therefore logs and throws msgExcelEditing.
        /// </summary>
        public bool CheckApplicationEditing(bool forceEnd = false)
        {
            bool ret = false;
            try
            {
                if (_xlmodule != null)
                    ret = (bool)_xlmodule.InvokeMethod("CheckApplicationEditing_Ver6", null, false);
            }
            catch (Exception ex)
            {
                if (forceEnd)
                {
                    XLPositionHelper.SetFocus((int)CurrentReport.HWndXL);

                    KeyMouseCon.keyPress(KeyMouseCon.Key.Enter);
                    System.Threading.Thread.Sleep(100);
                    KeyMouseCon.keyRelease(KeyMouseCon.Key.Enter);
                    System.Threading.Thread.Sleep(100);

                    ret = CheckApplicationEditing();
                }
                else
                {
                    ret = true;
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                    throw new Exception(LanguageManager.msgExcelEditing);
                }
            }
            return ret;
        }
        /// <summary>
        /// A null value toggles the current setting, and a bool sets it. For example,
        /// DisplayStatusBar shown with a null value becomes hidden, and SetProperty receives false.
        /// After any branch, focus returns to the Excel window, and errors are only traced.
        /// </summary>
        public void SetXLPropertyValue(string name, object value)
        {
            try
            {
                if (_xlmodule == null || CurrentReport == null)
                    return;
                switch (name)
                {
                    case "DisplayHeadings":
                        if (CurrentReport.XLWindow != null)
                        {
                            if(value==null)
                                CurrentReport.XLWindow.DisplayHeadings = !CurrentReport.XLWindow.DisplayHeadings;
                            else
                                CurrentReport.XLWindow.DisplayHeadings = (bool)value;
                        }
                        // DisplayHeadings forwards the value exactly as passed, including null.
                        // The status bar, formula bar and workbook tab branches forward the state
                        // that results.
                        _xlmodule.SetProperty(name, value);
                        break;
                    case "DisplayWorkbookTabs":
                        if (CurrentReport.XLWindow != null)
                        {
                            if (value == null)
                                CurrentReport.XLWindow.DisplayWorkbookTabs = !CurrentReport.XLWindow.DisplayWorkbookTabs;
                            else
                                CurrentReport.XLWindow.DisplayWorkbookTabs = (bool)value;
                        }
                        _xlmodule.SetProperty(name, CurrentReport.XLWindow.DisplayWorkbookTabs);
                        break;
                    case "DisplayStatusBar":
                        if (value == null)
                            _xlmodule.ExcelApp.DisplayStatusBar = !_xlmodule.ExcelApp.DisplayStatusBar;
                        else
                            _xlmodule.ExcelApp.DisplayStatusBar = (bool)value;
                        _xlmodule.SetProperty(name, _xlmodule.ExcelApp.DisplayStatusBar);
                        break;
                    case "DisplayFormulaBar":
                        if (value == null)
                            _xlmodule.ExcelApp.DisplayFormulaBar = !_xlmodule.ExcelApp.DisplayFormulaBar;
                        else
                            _xlmodule.ExcelApp.DisplayFormulaBar = (bool)value;
                        _xlmodule.SetProperty(name, _xlmodule.ExcelApp.DisplayFormulaBar);
                        break;
                    // FreezePanes and DisplayGridlines change only the report window; nothing is
                    // sent to the module.
                    case "FreezePanes":
                        if (CurrentReport.XLWindow != null)
                        {
                            if (value == null)
                                CurrentReport.XLWindow.FreezePanes = !CurrentReport.XLWindow.FreezePanes;
                            else
                                CurrentReport.XLWindow.FreezePanes = (bool)value;
                        }
                        break;
                    // Ignores value and always flips the stored IsShowExcelMenu flag, after
                    // sending the new state to the module.
                    case "ShowExcelMenu":
                        _xlmodule.InvokeMethod(name, new object[] { !Property.IsShowExcelMenu }, false);
                        Property.IsShowExcelMenu = !Property.IsShowExcelMenu;
                        break;
                    case "DisplayGridlines":
                        if (CurrentReport.XLWindow != null)
                        {
                            if (value == null)
                                CurrentReport.XLWindow.DisplayGridlines = !CurrentReport.XLWindow.DisplayGridlines;
                            else
                                CurrentReport.XLWindow.DisplayGridlines = (bool)value;
                        }
                        break;
                    default:
                        _xlmodule.SetProperty(name, value);
                        break;
                }
                XLPositionHelper.SetFocus((int)_xlmodule.HWndExcel);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// When OnAppEvent has subscribers, they receive the event and the built-in handling below
        /// is skipped. A subscriber exception is logged, and built-in handling then runs.
        /// </summary>
        void _xlmodule_OnEvent(object sender, XLModuleEventArgs e)
        {
            bool isThread = false;
            try
            {
                if (OnAppEvent != null)
                {
                    OnAppEvent(sender, e);
                    return;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
            }

            Action act = ()=>
            {
                try
                {
                    switch (e.EventName)
                    {
                        case "OnWorkbookOpen":
                            break;
                        case "OnCreateComplete":
                            break;
                        // Without a current report, the loaded file is neither applied nor
                        // forwarded.
                        case "OnLoadFileComplete":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                if (CurrentReport != null)
                                {
                                    CurrentReport.SetReport(farg);
                                    PushMessage(e.EventName, farg);
                                }
                                break;
                            }
                        // When the event carries control XML, the controls are loaded between
                        // perf-log markers. Otherwise the report is marked as having its controls,
                        // and the module is told at once through CreateConditionEnd.
                        case "OnCreateConditionBefore":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                if (!string.IsNullOrEmpty(farg.XMLText))
                                {

                                    MTXTrace.WritePerfLog("IXRIRIA.Service.Report", farg.Code, "#LoadControl_START#:{0}", farg.Code);
                                    CurrentReport.LoadControl(farg);
                                    MTXTrace.WritePerfLog("IXRIRIA.Service.Report", farg.Code, "#LoadControl_END#:{0}", farg.Code);
                                }
                                else
                                {
                                    CurrentReport.IsControlCreated = true;
                                    XLModule.InvokeMethod("CreateConditionEnd", new object[] { farg.Code }, false);
                                }
                                break;
                            }
                        // For browser-type services, the module is signalled through
                        // OnOpenDocumentCompleteEnd. AfterOpenRefresh triggers a single
                        // RefreshData with two empty arguments and is then cleared, so later opens
                        // do not refresh again.
                        case "OnOpenDocumentComplete":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                CurrentReport.OnOpenDocumentComplete(farg);

                                if (farg != null)
                                {
                                    if(Property.AppInfo.ServiceType == enServiceType.BROWSER)
                                        XLModule.InvokeMethod("OnOpenDocumentCompleteEnd", null, false);
                                    if (Property.AfterOpenRefresh)
                                    {
                                        XLModule.InvokeMethod("RefreshData", new object[] { "", "" }, false);
                                        Property.AfterOpenRefresh = false;
                                    }
                                }
                                break;
                            }
                        // DataRefresh makes IsRunning true, so commands using CheckIsRunning throw
                        // until OnRefreshDataComplete sets Ready again. Progress is shown at 0.8
                        // opacity over the report's Excel window.
                        case "OnBeforeRefreshData":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                Status = enPoolStatus.DataRefresh;
                                PushMessage(e.EventName, farg);
                                if (ReportSvc != null)
                                    ReportSvc.ShowProgress(LanguageManager.StatRefreshData, "", 0.8, (int)CurrentReport.HWndXL);
                                
                                break;
                            }
                        case "OnRefreshDataComplete":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                Status = enPoolStatus.Ready;
                                if (ReportSvc != null)
                                {
                                    PushMessage(e.EventName, farg);
                                    ReportSvc.HideProgress(0);
                                }
                                break;
                            }
                        case "OnMessage":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                // CaptureCondition chains a call: carg.Value names the next module
                                // method. The condition image is appended to its parameters, so
                                // ["A","B"] becomes ["A","B",img], and the list is left unchanged
                                // when the capture returns null.
                                if (farg.Name == "CaptureCondition")
                                {
                                    var carg = Global.DeSerializeXML<CommandArgs>((string)InvokeHelper.GetPropertyValue(e.EventArgs, "XMLText"));
                                    var img = CurrentReport.View.CaptureCondition();
                                    var nextMethodName = carg.Value.ToString();
                                    var nextMethodParam = carg.Params;
                                    if (img != null)
                                    {
                                        Array.Resize(ref nextMethodParam, carg.Params.Length + 1);
                                        nextMethodParam[carg.Params.Length] = img;
                                    }
                                    // Uses the busy check, so while the item is busy this throws
                                    // and the surrounding catch logs it.
                                    InvokeMethod(nextMethodName, nextMethodParam);
                                }
                                else
                                    PushMessage(e.EventName, farg);
                                break;
                            }
                        case "OnStatusChange":
                            {
                                var farg = new StatusInfoArgs(e.EventArgs);
                                if (ReportSvc != null)
                                    ReportSvc.UpdateProgress(farg.Message, farg.Detail);
                                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.CURRENT, "{0} : {1}", new object[] { farg.Message, farg.Detail });
                                break;
                            }
                        case "OnUpdateUIState":
                            {
                                CommandArgs carg = new CommandArgs(e.EventArgs);
                                if (CurrentReport != null)
                                {
                                    // Branches on the command: window resize sync, condition
                                    // export via the viewer, control visibility forwarded as
                                    // "cmdSkin", window state forwarded, or the viewer document
                                    // serialized into Value.
                                    if (carg.Command == enCommand.cmdExcelWindowUpdateUI)
                                        CurrentReport.View.SyncXLWindowSize(false);
                                    else if (carg.Command == enCommand.cmdExportCondition)
                                    {
                                        // Same reflection call into the ControlViewer as in
                                        // _xlmodule_OnControlEvent, but here it runs on the hidden
                                        // form's thread.
                                        var carg2 = Global.DeSerializeXML<CommandArgs>(carg.XMLText);
                                        var ret = InvokeHelper.InvokeMethod(CurrentReport.View.ControlViewer, carg2.Name, carg2.Params);
                                        if (ret != null)
                                            InvokeHelper.SetPropertyValue(e.EventArgs, "Value", ret);
                                        if (carg2.IsResize)
                                            CurrentReport.View.SetControlSize();
                                        if (carg2.Name == "RefreshData")
                                        {
                                            EventHandler<MCV.Model.ConditionControlLoadCompletedArgs> handler = null;
                                            handler = (s, a) =>
                                            {
                                                CurrentReport.View.ControlViewer.Document.OnSheetActiveCompleted -= handler;
                                            };
                                            CurrentReport.View.ControlViewer.Document.OnSheetActiveCompleted += handler;
                                        }
                                    }
                                    else if (carg.Command == enCommand.cmdSetControlVisable)
                                    {
                                        var carg2 = Global.DeSerializeXML<CommandArgs>(carg.XMLText);
                                        var farg = new MatrixFileArgs(e.EventArgs);
                                        farg.XMLText = carg.XMLText;
                                        PushMessage("cmdSkin", farg);
                                    }
                                    else if (carg.Command == enCommand.cmdWindowState)
                                    {
                                        var farg = new MatrixFileArgs(e.EventArgs);
                                        PushMessage("cmdWindowState", farg);
                                    }
                                    else if (carg.Command == enCommand.cmdExportSkinOption)
                                    {
                                        if (CurrentReport.View.ControlViewer != null)
                                        {
                                            var str = CurrentReport.View.ControlViewer.Document.Serialize();
                                            InvokeHelper.SetPropertyValue(e.EventArgs, "Value", str);
                                        }
                                    }
                                    else if (carg.Command == enCommand.cmdSetSkinOption)
                                    {
                                        var carg2 = Global.DeSerializeXML<CommandArgs>(carg.XMLText);
                                    }
                                }
                                break;
                            }
                        case "OnCreateConditionComplete":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                PushMessage(e.EventName, farg);
                                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.NOTIFY, string.Format("OnCreateConditionComplete:{0}", e.EventName));
                                break;
                            }
                        // The message is forwarded first; then the matching pooled report, if any,
                        // closes itself through CloseReport(true).
                        case "OnWorkbookBeforeClose":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                PushMessage(e.EventName, farg);
                                var item = Reports.GetItem(farg.Code, false);
                                if (item != null)
                                    item.CloseReport(true);
                                break;
                            }
                        case "OnWorkbookActivate":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                PushMessage(e.EventName, farg);
                                // When a different report is current, its window is re-activated
                                // instead of switching. Otherwise the activated workbook's report
                                // is fetched and made current.
                                if (Reports.CurrentReport != null && Reports.CurrentReport.Code != farg.Code)
                                    Reports.CurrentReport.XLWindow.Activate();
                                else
                                    Reports.CurrentReport = Reports.GetItem(farg.Code, true);
                                break;
                            }
                        case "OnSheetActivate":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                PushMessage(e.EventName, farg);
                                break;
                            }
                        case "OnExportFileComplete":
                            {
                                var farg = new MatrixFileArgs(e.EventArgs);
                                PushMessage(e.EventName, farg);
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                }
            };
            try
            {
                // isThread is set to false above, so the action is queued through BeginInvoke
                // rather than run on the calling thread.
                if (isThread)
                    act();
                else
                {
                    BeginInvoke(act);
                }
            }
            catch (Exception ex2)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex2.ToString());
            }
        }

        /// <summary>
        /// Null actions are ignored. Work is posted asynchronously to the hidden form's thread, and
        /// the caller does not wait for it.
        /// </summary>
        public void BeginInvoke(Action act)
        {
            if(act !=null)
                _frmThread.BeginInvoke(act);

        }
        #endregion
    }
}
