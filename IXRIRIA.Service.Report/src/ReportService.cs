/*
 * Runs one WebSocket connection for the report service. Incoming JSON text frames become
 * ServiceArgs, and OnMessage dispatches each one by Name. The work is queued through BeginInvoke
 * onto the pool item's thread, or onto the first open form when there is no pool item. Open
 * borrows an XLItem from the view model's pool on first use and reuses it afterwards, and Dispose
 * hands it back. A second pool item, kept in _designer, serves EditReport. Replies go back as
 * serialized ServiceArgs, and a progress client connected to a local endpoint shows status over
 * the host window.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Windows.Media;
using IXRIRIA.Service.Core.Helper;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Core.WebSocket;
using IXRIRIA.Service.Report.Model;
using IXRIRIA.Service.Report.Pool;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using Newtonsoft.Json;
using WebSockets.Common;
using WebSockets.Server.WebSocket;
using System.Diagnostics;

namespace IXRIRIA.Service.Report
{
    /// <summary>
    /// MATRIX Report WebSocket 서비스
    /// </summary>
    public class ReportService : WebSocketService, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Host window info from the last Open or SetHostHandle message. It stays null until one of
        /// them arrives, and Show, ShowProgress and the progress client all read it.
        /// </summary>
        private HostInfoArgs _hostinfo;
        /// <summary>
        /// Backing field for PoolItem. It is filled on the first Open from the pool, set to null
        /// when Validate fails, and cleared when CloseActiveWindow detaches.
        /// </summary>
        private XLItem _xlitem;
        /// <summary>
        /// Separate pool item used only by EditReport. It is created with designer-mode properties
        /// and is dropped only when Validate fails.
        /// </summary>
        private XLItem _designer;
        /// <summary>
        /// Client for the progress window. Its "Cancel" message cancels the current pool item, as
        /// wired in the constructor.
        /// </summary>
        private ProgressServiceClient _progress;

        private readonly IWebSocketLogger _logger;
        /// <summary>
        /// The as cast yields null if svm is another view model type, and every Pool access below
        /// relies on it being a ReportServiceViewModel.
        /// </summary>
        private ReportServiceViewModel _svm;
        /// <summary>
        /// Window capture taken in SetHostHandle when the handle is non-zero. It is handed to the
        /// pool item on every Open.
        /// </summary>
        private ImageSource _thumbnail;

        public HostInfoArgs HostInfo { get { return _hostinfo; } }

        public XLItem PoolItem
        {
            get { return _xlitem; }
            set
            {
                // The setter raises PropertyChanged on every assignment, including assigning null
                // or the same item.
                _xlitem = value;
                RaisePropertyChanged("PoolItem");
            }
        }

        #endregion Properties

        #region Dispose Event

        /// <summary>
        /// A public delegate field, not an event. Dispose invokes it synchronously with null args
        /// before any teardown is queued.
        /// </summary>
        public EventHandler<EventArgs> OnDisposed;

        #endregion Dispose Event

        #region Notify Property Changed

        /// <summary>
        /// Every property notification goes through OnPropertyChanged, so exceptions thrown by
        /// handlers never reach the setter.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                // Exceptions from subscribers are swallowed, so a failing listener cannot break
                // PoolItem assignment inside Open or CloseActiveWindow.
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch
            {
            }
        }

        #endregion Notify Property Changed

        /// <summary>
        /// Serializes Open, CloseActiveWindow and CloseWindow, so PoolItem is not swapped while one
        /// of them works on it. Open's background path releases the lock before module creation
        /// finishes.
        /// </summary>
        object _openLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportService" /> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="tcpClient">The TCP client.</param>
        /// <param name="header">The header.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="svm">The service view model.</param>
        public ReportService(Stream stream, TcpClient tcpClient, string header, IWebSocketLogger logger, IMXServiceViewModel svm)
            : base(stream, tcpClient, header, true, logger)
        {
            _logger = logger;
            _svm = svm as ReportServiceViewModel;
            // This is a static slot, so the view model of the most recently constructed service
            // replaces any earlier one.
            ReportServiceViewModel.CurrentInstance = _svm;

            // Connects to a fixed loopback endpoint on port 7805.
            _progress = new ProgressServiceClient("ws://127.0.0.1:7805/progress");
            _progress.OnMessage += (s, e) =>
            {
                // Only "Cancel" is handled. It invokes Cancel on the pool item and then hides the
                // progress window, and other message names are ignored.
                switch (e.Name)
                {
                    case "Cancel":
                        if (PoolItem != null)
                        {
                            PoolItem.InvokeMethod("Cancel", null, false);
                            HideProgress();
                        }

                        break;
                }
            };
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            // Subscribers are notified before the close, so they still see the pool item attached.
            if (OnDisposed != null) OnDisposed(this, null);

            // Teardown is queued, so it runs on the pool item's thread when one exists, otherwise
            // on the first open form. If neither exists, BeginInvoke queues nothing.
            BeginInvoke(new Action(() =>
            {
                try
                {
                    // Detaching returns the pool item to the pool before the progress client and
                    // the socket are disposed.
                    CloseActiveWindow(true);

                    _progress.Dispose();
                    base.Dispose();
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                }
            }));
        }

        #region Message

        public void SendMessage(ServiceArgs arg)
        {
            try
            {
                // Serialization or send failures are logged only, so callers such as SendError
                // never see an exception.
                var text = JsonConvert.SerializeObject(arg);
                Send(text);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
            }
        }

        public void SendError(Exception ex)
        {
            // Errors always go out with ErrorCode -1 and only the exception message, not the stack
            // trace.
            var arg = new ServiceArgs() { ErrorMessage = ex.Message, ErrorCode = -1 };
            SendMessage(arg);
        }

        #endregion Message

        #region Progress

        public void ShowProgress(string title = "", string detail = "", double opacity = 1, int hwndParent = 0)
        {
            // A non-zero hwndParent overwrites the shared host info. The override lasts until the
            // next Open resets HWndParent to HWndHost.
            if (hwndParent != 0) _hostinfo.HWndParent = hwndParent;
            _progress.Show(title, detail, _hostinfo, opacity);
        }

        public void HideProgress(int delay = 0)
        {
            _progress.Hide(delay);
        }

        public void VisibleProgress(bool value)
        {
            _progress.SetVisible(value);
        }

        public void UpdateProgress(string title, string detail)
        {
            // Updates the title and detail text only, passing 0 as the third argument.
            _progress.SetStatus(title, detail, 0);
        }

        #endregion Progress

        public void Open(ServiceArgs arg)
        {
            try
            {
                // single thread
                lock (_openLock)
                {
                    // 포톨 종료 테스ㅡㅌ
                    if (PoolItem != null)
                    {
                        // Stale pool items are dropped without returning them to the pool. A new
                        // one is then fetched below because PoolItem becomes null.
                        PoolItem.CheckIsRunning();

                        if (!PoolItem.Validate())
                            PoolItem = null;
                    }

                    // A message with HWndHost 0 reuses the handle from the previous host info.
                    // Otherwise, including on the first call, SetHostHandle resolves the handle
                    // from the incoming args.
                    if (_hostinfo != null && arg.HostInfo.HWndHost == 0)
                        arg.HostInfo.HWndHost = _hostinfo.HWndHost;
                    else
                        arg.HostInfo.SetHostHandle();

                    _hostinfo = arg.HostInfo;
                    // Parents the progress window to the host window.
                    _hostinfo.HWndParent = _hostinfo.HWndHost;

                    arg.Property.UseMTXService = true;

                    // 첫번재 시도시에만 엑셀을 생성한다
                    if (PoolItem == null)
                    {
                        // The item comes from the pool only when none is held. Later Opens on this
                        // connection reuse the same item.
                        PoolItem = _svm.Pool.Get(arg.Property);

                        if (PoolItem.XLModule != null)
                        {
                            // A reused item already has a module, so its property is pushed in
                            // with SetProperty, and AppInfo is cleared first.
                            arg.Property.AppInfo = null;

                            PoolItem.XLModule.InvokeMethod("SetProperty", new object[] { arg.Property }, false);
                        }
                    }

                    _svm.Pool.RaiseOnPoolItemUsed();

                    // Links the item back to this service and gives it the latest host capture.
                    PoolItem.ReportSvc = this;
                    PoolItem.Thumbnail = _thumbnail;
                    // 엑셀창이 숨겨져있는것인 경우 헴칸(dowrkspace) HintText 가 안보이는 버그가 존재하여 강제 표시
                    ShowProgress(LanguageManager.lblStatOpen);

                    LanguageManager.SetLanguage(arg.Property.LanguageCode);

                    Action act = () =>
                    {
                        // PoolItem is checked again because act may run later, after the
                        // background worker, when a close may already have cleared it.
                        if (PoolItem != null)
                        {
                            UpdateProgress(LanguageManager.msgInitMessage, LanguageManager.lblStatOpen);
                            PoolItem.Open(arg);
                            // The reply is the caller's own args with the pool item's Token added,
                            // sent back under the original Name.
                            arg.Token = PoolItem.Token;
                            SendMessage(arg);
                        }
                    };

                    // Creating the module only happens off-thread when it is missing and the
                    // request is not a file preview. Otherwise act runs immediately, still under
                    // the lock.
                    if (!arg.IsPreviewFile && PoolItem.XLModule == null)
                    {
                        UpdateProgress(LanguageManager.msgInitMessage, LanguageManager.msgInitMessage);

                        var bw = new BackgroundWorker();

                        bw.DoWork += (s, e) =>
                        {
                            PoolItem.CreateXLModule(arg.Property);
                        };
                        bw.RunWorkerCompleted += (s, e) =>
                        {
                            // If module creation fails, act is skipped and the client receives an
                            // error reply instead of the Open reply.
                            if (e.Error != null)
                            {
                                MTXTrace.WriteLog("IXRIRIA.Service.Report", e.Error);
                                HideProgress();
                                SendError(e.Error);
                                return;
                            }
                            act();
                        };
                        bw.RunWorkerAsync();
                    }
                    else
                    {
                        act();
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                // Exceptions thrown synchronously inside Open are both logged and reported to the
                // client. Worker failures are reported by RunWorkerCompleted instead.
                SendError(ex);
            }
        }

        public void CloseActiveWindow(bool isDetach = false)
        {
            lock (_openLock)
            {
                if (PoolItem != null)
                {
                    // The active report is closed in both modes. Only isDetach gives the item back
                    // to the pool.
                    PoolItem.CloseActiveReport();

                    if (isDetach)
                    {
                        // The item is returned before its back reference is cleared, so the pool
                        // receives the still-linked item.
                        _svm.Pool.Return(PoolItem);
                        PoolItem.ReportSvc = null;
                        PoolItem = null;
                    }
                }
            }
        }

        public void CloseWindow(string code)
        {
            lock (_openLock)
            {
                if (PoolItem != null)
                {
                    // Closes the window identified by code. Nothing happens when no pool item is
                    // held.
                    PoolItem.CloseWindow(code);
                }
            }
        }

        #region Receive Message

        protected override void OnTextFrame(string text)
        {
            try
            {
                // A frame that fails to deserialize gets back the raw exception text, not a JSON
                // ServiceArgs.
                var arg = JsonConvert.DeserializeObject<ServiceArgs>(text);
                OnMessage(arg);
            }
            catch (Exception ex)
            {
                Send(ex.ToString());
            }
        }

        private void OnMessage(ServiceArgs e)
        {
            MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.INFO, "OnMessage {0} {1}", e.Name, e.Code);

            // Every message is handled inside this queued action, on the pool item's thread or the
            // first form's thread. Exceptions from it are reported back in the catch below.
            Action act = () =>
            {
                try
                {
                    switch (e.Name)
                    {

                        case "Open":
                        case "OpenEx":

                            // Before open or close requests, the item is checked for running, and
                            // CheckApplicationEditing is called with true.
                            if (PoolItem != null)
                            {
                                PoolItem.CheckIsRunning();
                                PoolItem.CheckApplicationEditing(true);
                            }
                            Open(e);
                            break;

                        case "CloseWindow":

                            if (PoolItem != null)
                            {
                                PoolItem.CheckIsRunning();
                                PoolItem.CheckApplicationEditing(true);
                            }
                            CloseWindow((string)e.Params[0]);
                            break;

                        case "CloseActiveWindow":

                            if (PoolItem != null)
                            {
                                PoolItem.CheckIsRunning();
                                PoolItem.CheckApplicationEditing(true);
                            }
                            CloseActiveWindow();
                            break;

                        case "CloseReport":
                            if (PoolItem != null)
                            {
                                // A window image is taken with true before the report named by
                                // Params[0] is closed.
                                PoolItem.GetWindowImage(true);
                                PoolItem.CloseReport((string)e.Params[0], true);
                            }
                            break;
                        case "GetWindowImage":
                            if (PoolItem != null)
                            {
                                PoolItem.GetWindowImage(false);
                            }
                            break;
                        case "SetHostHandle":
                            {
                                // Pending window messages are pumped before the host handle is
                                // resolved.
                                Application.DoEvents();

                                e.HostInfo.SetHostHandle();
                                _hostinfo = e.HostInfo;

                                // The resolved args are echoed back to the client under their own
                                // Name.
                                PushMessage(e.Name, e);

                                if (e.HostInfo.HWndHost != 0)
                                {
                                    _thumbnail = WindowMonitor.CaptureWindow(new IntPtr(e.HostInfo.HWndHost));
                                }
                            }
                            break;
                        case "PrintPreview":
                            if (PoolItem != null)
                            {
                                PoolItem.CheckIsRunning();
                                PoolItem.CheckApplicationEditing(true);
                                PoolItem.PrintPreview(e);
                            }
                            break;
                        case "Show":
                            if (PoolItem != null)
                            {
                                // Params[0] is converted to bool. The stored host info takes the
                                // new position and is passed on, so the progress window follows
                                // the host.
                                PoolItem.Show(Convert.ToBoolean(e.Params[0]), e.HostInfo);
                                _hostinfo.UpdatePosiiton(e.HostInfo);
                                _progress.UpdateHostInfo(_hostinfo);
                            }
                            break;
                        case "ShowWindow":
                            if (PoolItem != null)
                                PoolItem.ShowWindow((string)e.Params[0], Convert.ToBoolean(e.Params[1]), e.HostInfo);
                            break;
                        case "SetXLPropertyValue":
                            if (PoolItem != null)
                            {
                                // Property writes call CheckApplicationEditing with false instead
                                // of true.
                                PoolItem.CheckApplicationEditing(false);
                                PoolItem.SetXLPropertyValue(e.Code, e.Value);
                            }
                            break;
                        case "EditReport":
                            EditReport(e.Property, e.Params);
                            break;
                        case "RefreshData":
                        case "ShowSaveDialog":
                        case "ExportFileEx":
                        case "PrintOut":
                            if (PoolItem != null)
                            {
                                PoolItem.CheckApplicationEditing(false);
                                // The result of these calls is discarded, and no reply is sent
                                // from here.
                                PoolItem.InvokeMethod(e, true);
                            }
                            break;
                        default:
                            if (PoolItem != null)
                            {
                                // Any other name is forwarded to the pool item. The result is
                                // placed in Value, and the args are sent back. With no pool item,
                                // these messages get no reply.
                                e.Value = PoolItem.InvokeMethod(e, true);
                                PushMessage("InvokeMethod", e);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);

                    // Failures are reported with ErrorCode -1 inside FileArg and the message on
                    // the args, under the original Name.
                    var farg = new MatrixFileArgs() { ErrorCode = -1, ErrorMessage = ex.Message };
                    e.FileArg = farg;
                    e.ErrorMessage = ex.Message;
                    PushMessage(e.Name, e);
                }
            };
            // Returns at once. The action runs later, so OnTextFrame never sees dispatch
            // exceptions.
            BeginInvoke(act);
        }

        /// <summary>
        /// 디자이너 실행
        /// </summary>
        /// <param name="property"></param>
        /// <param name="param"></param>
        public void EditReport(MatrixProperty property, object[] param)
        {
            try
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.INFO, "#CreateMATRIXDesigner_START#");

                // Shared by both paths. A reused designer (showProgress true) gets a progress
                // window over its own window at half opacity, while a new one only updates the
                // status already shown.
                Action<bool> act = (showProgress) =>
                {
                    if (_designer != null)
                    {
                        if (showProgress)
                        {
                            _progress.Show("i-MATRIX Designer6", LanguageManager.lblStatOpen, new HostInfoArgs() { HWndHost = (int)_designer.XLModule.HWndExcel, HWndParent = (int)_designer.XLModule.HWndExcel }, 0.5);
                        }
                        else
                            _progress.SetStatus(string.Empty, LanguageManager.lblStatOpen, 0);

                        // A non-empty first parameter opens with the given params. Otherwise a new
                        // document is created from property.TemplateURL.
                        if (!string.IsNullOrEmpty(param[0].ToString()))
                        {
                            _designer.InvokeMethod("Open", param, true);
                        }
                        else _designer.InvokeMethod("New", new object[] { property.TemplateURL }, true);
                    }
                };

                if (_designer != null)
                {
                    //종료 테스ㅡㅌ
                    if (!_designer.Validate())
                        _designer = null;
                }

                if (_designer == null)
                {
                    // The first progress uses WindowStyle 3 with no window handle and full
                    // opacity, because no designer window exists yet.
                    _progress.Show("i-MATRIX Designer6", LanguageManager.msgInitMessage, new HostInfoArgs() { WindowStyle = 3 }, 1);

                    // The version shown is the file version of the assembly that defines
                    // MatrixProperty.
                    var fileVersion = FileVersionInfo.GetVersionInfo(typeof(MatrixProperty).Assembly.Location);

                    _progress.SetStatus(new ProgressArgs() { Detail = LanguageManager.msgInitMessage, Version = fileVersion.FileVersion });

                    // The filter is registered on the calling thread before the worker starts and
                    // is revoked inside the worker after creation.
                    OleMessageFilter.Register();

                    var dproperty = new MatrixProperty();

                    // Copies the caller's property, so the designer flags below do not change it.
                    MatrixProperty.CopyValue(property, dproperty);

                    dproperty.IsOpening = true;
                    dproperty.IsDesignerMode = true;

                    dproperty.UseMTXService = false;
                    dproperty.EnableWorkbook = true;
                    // Sets one more bit in DisableFeature and keeps the bits already set.
                    dproperty.DisableFeature |= 2048;
                    dproperty.UseAddin = true;
                    dproperty.UseDirectExcelKill = true;

                    _designer = _svm.Pool.Get(dproperty);

                    _svm.Pool.RaiseOnPoolItemUsed();

                    _designer.OnAppEvent += (s, e) =>
                    {
                        try
                        {
                            switch (e.EventName)
                            {
                                case "OnLoadFileComplete":
                                    break;
                                // When the designer finishes opening a document, progress is
                                // hidden and the client receives "MatrixDesignerExcuteComplete"
                                // with empty file args.
                                case "OnOpenDocumentComplete":
                                    _progress.Hide(0);
                                    PushMessage("MatrixDesignerExcuteComplete", new MatrixFileArgs());
                                    break;
                                case "OnWorkbookBeforeClose":
                                    _progress.Hide(0);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                    };

                    var bw = new BackgroundWorker();
                    bw.DoWork += (s, e) =>
                        {
                            _designer.CreateXLModule(dproperty);
                            OleMessageFilter.Revoke();
                        };

                    bw.RunWorkerCompleted += (s, e) =>
                        {
                            // On failure the designer reference is kept, so the next EditReport
                            // decides through Validate whether to rebuild it.
                            if (e.Error != null)
                            {
                                MTXTrace.WriteLog("IXRIRIA.Service.Report", e.Error);
                                _progress.Hide(0);
                                SendError(e.Error);
                                return;
                            }
                            act(false);
                        };

                    bw.RunWorkerAsync();
                }
                else
                {
                    // For a reused designer, act runs queued on the pool item's thread or the
                    // first form.
                    BeginInvoke(new Action(() =>
                    {
                        act(true);
                    }));
                }

                // This END entry is logged once the work is started or queued, before the designer
                // has opened anything.
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.INFO, "#CreateMATRIXDesigner_END#");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
            }
        }

        #endregion Receive Message

        #region Push Message

        public void BeginInvoke(Action act)
        {
            try
            {
                // Actions go to the pool item's own BeginInvoke when one is held. A null act or no
                // pool item falls back to the first open form, and with no forms nothing runs.
                if (act != null && PoolItem != null)
                    PoolItem.BeginInvoke(act);
                else
                {
                    if (0 < Application.OpenForms.Count)
                        Application.OpenForms[0].BeginInvoke(act);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
            }
        }

        public void PushMessage(string name, MatrixFileArgs farg)
        {
            // Wraps file args and copies their error code and message to the top level, so clients
            // can check one place.
            var arg = new ServiceArgs()
            {
                Name = name,
                FileArg = farg,
                ErrorCode = farg.ErrorCode,
                ErrorMessage = farg.ErrorMessage
            };
            SendMessage(arg);
        }

        public void PushMessage(string name, ServiceArgs arg)
        {
            // Sends arg unchanged, without applying name, so the reply carries arg.Name, for
            // example in the default dispatch case above.
            SendMessage(arg);
        }

        #endregion Push Message
    }
}
