/*
 * Wraps a running Excel application as a COM-visible view model. It exposes window handles, the
 * workbook and sheet models for whatever Excel has active, and state flags, most of which are read
 * from or written to the module's `Property`. `Activebook` and `ActiveSheet` keep cached models
 * under locks and check them against Excel on each read; `ActiveSheet` calls `Activebook` while it
 * holds its own lock. Opening a document runs in a set order. `RaiseOnLoadFileComplete` stores a
 * window rectangle in the settings and raises `OnLoadFileComplete`. `RaiseOnOpenDocumentComplete`
 * applies the language, runs the auto-refresh macro and may start an action plan.
 * `OnOpenDocumentCompleteEnd` then reads the stored rectangle back to position Excel and give it
 * focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Activities.Statements;
using System.Runtime.InteropServices;

using System.Threading;
using System.Xml.XPath;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Net.NetworkInformation;


using System.Reflection;
using Microsoft.Office.Interop.Excel;

using Microsoft.CSharp;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Data;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Cache;
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Common.ExcelWrraper;
using IXRIRIA.MATRIX6.DesignerModule.Helper;


using IXRIRIA.MATRIX6.ExcelModule.UI;


using IXRIRIA.MATRIX6.ExcelModule.Common;
using IXRIRIA.MATRIX6.ExcelModule.Model.ActionPlan;

using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;

using WinForm = System.Windows.Forms;
using IXRIRIA.MATRIX6.WorkFlowCore;
using IXRIRIA.MATRIX6.DesignerModule.Common.OLE32;
using Application = Microsoft.Office.Interop.Excel.Application;
using Window = Microsoft.Office.Interop.Excel.Window;
using Action = System.Action;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    [ProgId("belveLia6.ExcelViewModel")]
    [ComSourceInterfaces(typeof(BelveLiaViewModelEvents))]

    [Guid("2C58B204-0085-418F-A51E-47AEDDA266B9")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        #region " Private Member Field "

        IOleClientSite _site;
        AddinModule _module;
        Stack<int> _progressStack;

        bool _beforeClose;

        string _closeBookCode;

        StatusInfoArgs _status;
        uint _appProcessID;

        /// <summary>
        /// Imports the Win32 `keybd_event` function, which synthesizes a key press or release from
        /// a virtual-key code, a scan code and flags.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// Fallback root window handle. `HwndRoot` returns it when the lookup yields 0 or throws
        /// before producing a value.
        /// </summary>
        IntPtr _hwndRoot;

        /// <summary>
        /// Workbook returned by `CommonModuleBook`.
        /// </summary>
        Workbook _wbCommon;
        /// <summary>
        /// Excel application returned by `ExcelApp` and `AppObject`. `HWndExcel` reads it directly,
        /// while `HwndRoot` goes through `_module.ExcelApp` instead.
        /// </summary>
        private Application _xlapp;
        private List<DataSourceBase> _conns;
        private IFormatProvider _formatProvider;

        private DatasetViewModel _dsViewmodel;
        private DatasetListWindow _wndDatasetList;
        /// <summary>
        /// Cache behind `Activebook`. It is reused while its workbook name matches Excel's active
        /// workbook. `ActiveSheet` also reads it to tell whether the cached sheet belongs to
        /// another book.
        /// </summary>
        private BookModel _activeWorkbook;
        /// <summary>
        /// Cache behind `ActiveSheet`. It is cleared when its parent book's name differs from the
        /// cached active book's name.
        /// </summary>
        private SheetModel _activeSheet;
        private BookModel _closeBook;
        private XLModuleHelper _xlviewer;
        private SheetProtectHelper _shProtect;

        public bool IsCancel
        {
            get { return _isCancel; }
            set { _isCancel = value; }
        }

        private ReportCacheModel _reportCache;
        private DateTime _lastActionTime;

        /// <summary>
        /// Returns the message receiver form's window handle as an int, or 0 when no receiver
        /// exists.
        /// </summary>
        public int ReceiverHandle
        {
            get
            {
                int result = 0;
                if (_msgReceiver != null)
                    result = (int)_msgReceiver.Handle;
                return result;
            }
        }

        /// <summary>
        /// The getter returns null without a receiver. The setter writes straight through
        /// `_msgReceiver`, so it must only be used once the receiver has been created.
        /// </summary>
        public PluginModel CurrentPluginModel
        {
            get
            {
                PluginModel pm = null;
                if (_msgReceiver != null)
                    pm = _msgReceiver.CurrentPluginModel;
                return pm;
            }
            set { _msgReceiver.CurrentPluginModel = value; }
        }

        private frmProgress _progress;

        private object _refreshComponent;
        /// <summary>
        /// Static, so every instance of this class in the process shares one stored calculation
        /// mode.
        /// </summary>
        private static XlCalculation _preCalculation;

        private ConditionViewModelBase _cvm;

        public ConditionViewModelBase ConditionVM
        {
            get { return _cvm; }
        }

        /// <summary>
        /// Exposes the shared calculation mode as an int by casting to and from `XlCalculation`. A
        /// value written by one instance is seen by all others.
        /// </summary>
        public int PreCalculation
        {
            get { return (int)ExcelViewModel._preCalculation; }
            set { ExcelViewModel._preCalculation = (XlCalculation)value; }
        }

        private frmMessageReceiver _msgReceiver;

        private ActionPlanController _ac;
        public bool IsPrintPreview;

        private Action _actRestorePrintPreview;

        public Action SaveAfterAction { get; set; }

        private Queue<Action> _syncActions;

        public bool IsAppEnable
        {
            get { return _isAppEnable; }
            set { _isAppEnable = value; }
        }

        public MatrixFileArgs FileArgs { get; set; }

        public ObservableQueue<QueryItem> QueryItems { get; set; }

        public DatasetViewModel DSViewModel
        {
            get { return _dsViewmodel; }
        }

        private ProcessChecker _pchecker;
        private uint _previewPID;

        /// <summary>
        /// Starts from the application's `Hwnd`. In SDI Excel each workbook has its own top-level
        /// window, so the active window's `hwnd` is read late-bound instead when a window is
        /// active.
        /// </summary>
        public int HWndExcel
        {
            get
            {
                int result = 0;
                try
                {
                    // If a later step throws, the value already read here is still what gets
                    // returned.
                    result = _xlapp.Hwnd;

                    if (Property.AppInfo.IsSDIVersion())
                    {

                        // When no window is active, the application handle read above is kept.
                        if (_xlapp.ActiveWindow != null)
                            result = (int)InvokeHelper.GetPropertyValue(_xlapp.ActiveWindow, "hwnd");
                    }
                }
                catch (Exception ex)
                {
                    MTXLoger.LogWrite(MTXLoger.enLogType.Exception, "HWndApp Get fail {0}", ex.ToString());
                }

                // The handle is stored in `_hwndExcel` on every read, including 0 when even the
                // first read failed.
                _hwndExcel = (IntPtr)result;
                return result;
            }
        }


        /// <summary>
        /// Walks up to the top-level ancestor of Excel's window. Versions below 15 start from the
        /// application handle. From 15 on, it starts from the active window's handle, and with no
        /// active window the result stays at `_hwndRoot`. A computed 0 also falls back to
        /// `_hwndRoot`.
        /// </summary>
        public int HwndRoot
        {
            get
            {
                int result = (int)_hwndRoot;
                try
                {
                    if (Property.AppInfo.Version < 15)
                    {
                        result = (int)WinAPI.GetAncestor(new IntPtr(_module.ExcelApp.Hwnd), WinAPI.GetAncestorFlags.GetRoot);
                    }
                    else
                    {

                        Window wd = _module.ExcelApp.ActiveWindow;
                        if (wd != null)
                        {
                            int iii = (int)InvokeHelper.GetPropertyValue(wd, "Hwnd");
                            result = (int)WinAPI.GetAncestor(new IntPtr(iii), WinAPI.GetAncestorFlags.GetRoot);
                            // Releases the runtime wrapper for the `Window` object taken from
                            // `ActiveWindow` once its handle has been read.
                            Marshal.ReleaseComObject(wd);
                        }

                    }

                    if (result == 0) result = (int)_hwndRoot;
                    MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Info, string.Format("HwndRoot {0:X}", result));
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
                }
                return result;
            }
        }

        public MatrixProperty Property { get { return _module.Property; } }
        public MatrixModel Model { get { return _module.Model; } }

        #endregion
        #region ViewModel Interface
        public Application ExcelApp
        {
            get { return _xlapp; }
        }

        public object AppObject
        {
            get
            {
                return _xlapp;
            }
        }

        public Workbook CommonModuleBook
        {
            get
            {
                return _wbCommon;
            }
        }

        /// <summary>
        /// Outside designer mode this is the owner handle kept by `XLPositionHelper`. In designer
        /// mode it is the handle of the Win32 window hosting the active book's `ControlViewer`, or
        /// 0 when there is no viewer or it is not hosted in an `HwndSource`.
        /// </summary>
        public int ConditionViewerHandle
        {
            get
            {
                int result = 0;
                if (!Property.IsDesignerMode)
                {
                    result = XLPositionHelper.HWndOwner;
                }
                else
                {
                    if (Activebook.ControlViewer != null)
                    {
                        // `Activebook` is evaluated again here, which repeats its lookup against
                        // Excel.
                        HwndSource source = PresentationSource.FromVisual((System.Windows.Media.Visual)Activebook.ControlViewer) as HwndSource;
                        if (source != null) result = (int)source.Handle;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the model for Excel's active workbook. With no active workbook it returns null
        /// and leaves the cache as it was. When the cached book's name equals the active one's, the
        /// cache is returned with `Name` and `FullName` refreshed. Otherwise the model is looked up
        /// again. Example: the cache holds Book1 and the user switches to Book2; the names differ,
        /// so Book2 is looked up in `Model.Books` and then becomes the cache.
        /// </summary>
        public BookModel Activebook
        {
            get
            {
                // Serializes reads so that concurrent callers do not replace `_activeWorkbook` at
                // the same time.
                lock (lockObjectActiveBook)
                {
                    WorkBookW wbx = null;
                    try
                    {
                        if (ExcelApp != null && ExcelApp.ActiveWorkbook != null)
                            wbx = new IXRIRIA.MATRIX6.DesignerModule.Common.ExcelWrraper.WorkBookW(ExcelApp.ActiveWorkbook);

                        if (wbx == null) return null;

                        try
                        {
                            if (_activeWorkbook != null)
                            {
                                if (_activeWorkbook.BookObject != null && wbx.Object != null)
                                {
                                    if (_activeWorkbook.BookObject.Name == wbx.Name)
                                    {
                                        _activeWorkbook.Name = wbx.Name;
                                        _activeWorkbook.FullName = wbx.FullName;
                                        return _activeWorkbook;
                                    }
                                }
                            }
                        }
                        catch 
                        {
                        }
                        if (wbx.Object != null)
                        {
                            MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Info, string.Format("Activebook Not Found ===> FullName : {0}", wbx.FullName));
                            // Looks the book up by its COM object first, and only asks
                            // `Model.GetBook` when that misses.
                            _activeWorkbook = Model.Books[wbx.Object];
                            if (_activeWorkbook == null)
                            {
                                _activeWorkbook = Model.GetBook(wbx.Object, true);
                                _activeWorkbook.FullName = wbx.FullName;
                                // Clearing the wrapper's object makes the name fill below skip
                                // books that were just obtained from `GetBook`. Only books found
                                // in `Model.Books` get their empty `Name` filled.
                                wbx.Object = null;
                            }

                            if (wbx.Object != null && _activeWorkbook != null)
                            {
                                if (string.IsNullOrEmpty(_activeWorkbook.Name)) _activeWorkbook.Name = wbx.Name;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
                    }
                    // After a logged exception, the value returned is whatever the cache held at
                    // that point, which may be a book that is no longer active.
                    return _activeWorkbook;
                }
            }
        }

        /// <summary>
        /// Holds `lockObjectActiveSheet` and then takes `lockObjectActiveBook` inside `Activebook`.
        /// Code that needs both locks should take them in this same order.
        /// </summary>
        public SheetModel ActiveSheet
        {
            get
            {

                lock (lockObjectActiveSheet)
                {
                    try
                    {
                        try
                        {
                            // The check compares against `_activeWorkbook` as it stood after the
                            // last `Activebook` read, before this call refreshes it.
                            if (_activeSheet != null && _activeSheet.Parent != null && _activeSheet.Parent.BookObject != null && _activeWorkbook != null && _activeWorkbook.BookObject != null)
                            {
                                if (_activeSheet.Parent.BookObject.Name != _activeWorkbook.BookObject.Name)
                                    _activeSheet = null;
                            }
                        }
                        catch
                        {
                            _activeSheet = null;
                        }
                        if (Activebook != null)
                        {
                            // Casts Excel's active sheet to `Worksheet`. If the active sheet is
                            // some other kind, the cast throws, the exception is logged, and the
                            // previous or cleared value is returned. When `Activebook` is null,
                            // the earlier value is kept.
                            _activeSheet = Activebook.GetSheet((Worksheet)ExcelApp.ActiveSheet);
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
                    }
                }
                return _activeSheet;
            }
        }

        public bool IsRunning
        {
            get { return Property.IsRunning; }
            set { this.Property.IsRunning = value; }
        }

        public bool IsMacroRunning { get; set; }
        public bool IsInnerMacroCall { get; set; }

        /// <summary>
        /// Decides whether the active workbook counts as new. It does when there is no active
        /// workbook, or when sharing is enabled and the workbook name does not contain the cookie.
        /// Example: sharing is on, the cookie is 1234 and the book is "Report.xlsx", so the result
        /// is true and no model lookup happens. Otherwise it is true for a template file, or for a
        /// non-local code with no initial report code and an empty folder code.
        /// </summary>
        public bool IsNew
        {
            get
            {
                bool result = false;
                bool isShareApp = false;
                BookModel wb = null;
                // Read before the `try`, so an exception from this call reaches the caller instead
                // of being logged.
                Workbook activeWb = ExcelApp.ActiveWorkbook;
                try
                {
                    MTXTrace.WriteLog(MTXLoger.enFilePath.Query, MTXTrace.enDebugType.Info, LogUtil.GetLogStr(_module, this, string.Format("IsNew start EnableShareApplication:{0}", Property.EnableShareApplication)));
                    if (activeWb == null)
                    {
                        MTXTrace.WriteLog(MTXLoger.enFilePath.Query, MTXTrace.enDebugType.Info, LogUtil.GetLogStr(_module, this, string.Format("IsNew ActiveWorkbook is null")));
                        result = true;
                    }
                    else
                    {
                        if (Property.EnableShareApplication)
                        {
                            if (!activeWb.Name.Contains(Property.Cookie.ToString()))
                            {
                                result = true;
                                isShareApp = true;
                            }
                        }

                        if (!isShareApp)
                            wb = Model.GetBook(activeWb, true);

                        try
                        {
                            if (wb != null)
                            {
                                if (wb.IsTemplateFile) result = true;

                                MTXTrace.WriteLog(MTXLoger.enFilePath.Query, MTXTrace.enDebugType.Info, LogUtil.GetLogStr(_module, this, string.Format("IsNew wbcode:{0},folderCode:{1}", wb.Code, wb.FolderCode)));

                                // All three conditions must hold for the result to become true
                                // here.
                                if (!BookModel.IsLocalFile(wb.Code))
                                    if (String.IsNullOrEmpty(Property.InitReportCode))
                                        if (String.IsNullOrEmpty(wb.FolderCode)) result = true;
                            }
                        }
                        finally
                        {
                            // Releases the runtime wrapper taken from `ActiveWorkbook` once the
                            // model lookup has finished.
                            if (activeWb != null)
                                Marshal.ReleaseComObject(activeWb);
                        }


                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(MTXLoger.enFilePath.Query, MTXTrace.enDebugType.Exception, LogUtil.GetLogStr(_module, this, string.Format("{0}", ex.ToString())));
                }
                return result;
            }
        }

        public bool IsCommonModuleLoad
        {
            get { return Property.IsCommonModuleLoad; }
            set { Property.IsCommonModuleLoad = value; }
        }

        public bool IsStyleModuleLoad
        {
            get { return Property.IsStyleModuleLoad; }
            set
            { Property.IsStyleModuleLoad = value; }
        }

        public string ConditionPreviewSheetName { get; set; }

        #endregion

        public AddinModule Module
        {
            get { return _module; }
        }

        public ReportCacheModel ReportCache
        {
            get { return _reportCache; }
        }

        public string LogKey { get; set; }

        public int MetaLayoutPID { get; set; }

        /// <summary>
        /// Reloads the settings and reads the workbook limit. A stored 0 is replaced by 3 and
        /// saved. A stored 5 skips the check and returns false. Otherwise, when the open workbook
        /// count reaches the limit, it brings Excel to the foreground, shows the limit message and
        /// returns true. Example: limit 3 with three books open gives true; with two open it gives
        /// false. Errors are logged and return false.
        /// </summary>
        public bool IsLimitSettingWorkbooks()
        {
            bool result = false;
            try
            {
                Properties.Settings.Default.Reload();
                int count = Properties.Settings.Default.MaxWorkbookCount2;

                if (count == 0)
                {
                    count = Properties.Settings.Default.MaxWorkbookCount2 = 3;
                    Properties.Settings.Default.Save();
                }

                if (count == 5) result = false;
                else if (count <= ExcelApp.Workbooks.Count)
                {
                    result = true;
                    WinAPI.SetForegroundWindow(HWndExcel);
                    ShowMessageBox(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.msgWorkBookLimit, string.Empty);
                    MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Info, string.Format("#MaxWorkbookCount : {0}", count));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
            }
            return result;
        }

        #region Event
        /// <summary>
        ///     Represents the event delegate for the OnCreateComplete event procedure. 
        /// </summary>
        public delegate void OnCreateCompleteDel(object args);
        /// <summary>
        ///     OnCreateComplete event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnCreateCompleteDel OnCreateComplete;

        /// <summary>
        /// Raised at the end of `RaiseOnLoadFileComplete`, after the window rectangle has been
        /// prepared.
        /// </summary>
        public delegate void OnLoadFileCompleteDel(object args);
        public event OnLoadFileCompleteDel OnLoadFileComplete;

        /// <summary>
        /// `args` may be any object. Performance timings are logged only when it is a
        /// `MatrixFileArgs`. An exception from any handler is logged, and handlers later in the
        /// invocation list then do not run.
        /// </summary>
        public void RaiseOnLoadFileComplete(object args)
        {
            try
            {
                var _fileArgs = args as MatrixFileArgs;

                if (_fileArgs != null)
                    MTXTrace.WritePerfLog(C.LOG_QUERY_MODULE, _fileArgs.Code,
                        "#RaiseOnMessage_START#{0}", _fileArgs.Code);

                // Broadcasts the running state to listeners before the window is prepared.
                RaiseOnMessage(new MatrixFileArgs("IsRunning", "true"));

                if (_fileArgs != null)
                {
                    MTXTrace.WritePerfLog(C.LOG_QUERY_MODULE, _fileArgs.Code, "#RaiseOnMessage_END#{0}", _fileArgs.Code);
                    MTXTrace.WritePerfLog(C.LOG_QUERY_MODULE, _fileArgs.Code,
                        "#XLPositionHelper.PrepareOpen_START#{0}", _fileArgs.Code);
                }
                // The rectangle is kept in the in-memory settings but not saved here.
                // `OnOpenDocumentCompleteEnd` reads the same setting back to position the window,
                // using the designer setting or the viewer setting to match.
                string rect = XLPositionHelper.PrepareOpen(Property, ExcelApp);
                // An empty result leaves the previously stored rectangle in place, and that one is
                // used later instead.
                if (!String.IsNullOrEmpty(rect))
                {
                    if (Property.IsDesignerMode)
                        IXRIRIA.MATRIX6.ExcelModule.Properties.Settings.Default.DExcelRect = rect;
                    else IXRIRIA.MATRIX6.ExcelModule.Properties.Settings.Default.ExcelRect = rect;
                }

                if (_fileArgs != null)
                    MTXTrace.WritePerfLog(C.LOG_QUERY_MODULE, _fileArgs.Code,
                        "#XLPositionHelper.PrepareOpen_END#{0}", _fileArgs.Code);
                if (OnLoadFileComplete != null)
                {
                    if (_fileArgs != null)
                        MTXTrace.WritePerfLog(C.LOG_QUERY_MODULE, _fileArgs.Code,
                            "#OnLoadFileComplete_START#{0}", _fileArgs.Code);
                    OnLoadFileComplete(args);
                    if (_fileArgs != null)
                        MTXTrace.WritePerfLog(C.LOG_QUERY_MODULE, _fileArgs.Code,
                            "#OnLoadFileComplete_END#{0}", _fileArgs.Code);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Repositioning happens only for non-web service types, and only when the type is
        /// `Service` or designer mode is on. In every other case `hwndxl` stays 0 and no focus
        /// polling starts. `IsOpening` is cleared unless an exception occurs before that point.
        /// </summary>
        public void OnOpenDocumentCompleteEnd()
        {
            try
            {
                int hwndxl = 0;
                if (Property.AppInfo.ServiceType != enServiceType.Web)
                {
                    if (Property.AppInfo.ServiceType == enServiceType.Service || Property.IsDesignerMode)
                        hwndxl = XLPositionHelper.SetPosition(Property, ExcelApp, ((Property.IsDesignerMode) ?
                        IXRIRIA.MATRIX6.ExcelModule.Properties.Settings.Default.DExcelRect :
                        IXRIRIA.MATRIX6.ExcelModule.Properties.Settings.Default.ExcelRect));
                }
                Property.IsOpening = false;

                // A minimized Excel is restored to normal. In viewer mode the condition view model
                // is told the new state.
                if (_xlapp.WindowState == XlWindowState.xlMinimized)
                {
                    _xlapp.WindowState = XlWindowState.xlNormal;
                    if (!Property.IsDesignerMode)
                    {
                        _cvm.SetWindowState(this._xlapp.WindowState);
                    }
                }

                if (hwndxl != 0)
                {
                    // Polls every 10 ms, setting focus each tick until the repositioned window is
                    // the foreground window, or for 100 ticks (about a second) when it never gets
                    // there, e.g. the user has moved to another application; the timer disposes
                    // itself then. The focus call still runs on the tick that stops the timer. The
                    // timer raises Elapsed on a thread-pool thread, not on the UI thread.
                    int ticks = 0;
                    System.Timers.Timer tmr = new System.Timers.Timer(10);
                    tmr.Elapsed += (object s, System.Timers.ElapsedEventArgs e) =>
                    {
                        int h = (int)WinAPI.GetForegroundWindow();

                        if (h == hwndxl || Interlocked.Increment(ref ticks) >= 100)
                        {
                            tmr.Stop();
                            tmr.Dispose();
                        }

                        XLPositionHelper.SetFocus(hwndxl);
                    };
                    tmr.Start();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <remarks>
        /// 사용자에 따라 엑겔을 여러개의 창으로 표시하는 경우와 한개의 창으로 표시하는 사용자가 있는데 (단일 창 표시 : SDI , 여러 창 표시 : MDI),
        /// SDI버전의 엑셀은 창의 좌표가 변경되면 마지막에 표시되는 동영상/차트의 스크롤바가 이상하게 변경된다. (스크롤바가 없는 상태로 표시됨)
        /// 때문에 ReDrawScrollBar 를 호출하여 스크롤바의 표시 속성을 변경시켜 스크롤바가 다시 표시되게 한다.
        /// </remarks>
        public void ReDrawScrollBar()
        {
            try
            {
                // Returns early on non-SDI Excel. The `finally` block still writes the end log,
                // with no start log before it.
                if (!Property.AppInfo.IsSDIVersion()) return;

                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Info, string.Format("#ReDrawScrollBar_START#Version:{0}", this.Property.AppInfo.Version));


                IntPtr hwndxlw = IntPtr.Zero;
                IntPtr hwndxld = IntPtr.Zero;
                IntPtr scrollbarPtr = IntPtr.Zero;

                int cnt = 0;

                StringBuilder sbClassName = new StringBuilder();

                // Keeps the current scrollbar display flags so they can be written back after the
                // child windows are hidden.
                bool bHor = ExcelApp.ActiveWindow.DisplayHorizontalScrollBar;
                bool bVer = ExcelApp.ActiveWindow.DisplayVerticalScrollBar;
                // Below version 11 nothing is hidden or rewritten; only the start and end logs are
                // written.
                if (Property.AppInfo.Version >= 11)
                {
                    // Follows the window class chain from the main window to `XLDESK` to `EXCEL7`,
                    // then lists the children of the `EXCEL7` window.
                    hwndxlw = WinAPI.FindWindowEx(new IntPtr(ExcelApp.Hwnd), IntPtr.Zero, "XLDESK", null);
                    hwndxld = WinAPI.FindWindowEx(hwndxlw, IntPtr.Zero, "EXCEL7", null);
                    scrollbarPtr = WinAPI.FindWindowEx(hwndxld, scrollbarPtr, null, null);
                    while (scrollbarPtr != IntPtr.Zero)
                    {
                        sbClassName.Clear();
                        // Fills the builder with 100 NUL characters so that it offers the
                        // 100-character buffer that `GetClassName` is told it has.
                        sbClassName.Append(string.Empty.PadLeft(100, '\0'));
                        cnt = WinAPI.GetClassName(scrollbarPtr, sbClassName, 100);
                        if (sbClassName.ToString() == "NUIScrollbar")
                        {
                            WinAPI.ShowWindow(scrollbarPtr, WinAPI.WindowShowStyle.Hide);
                        }
                        // Passing the current child asks for the next sibling. `IntPtr.Zero` ends
                        // the loop.
                        scrollbarPtr = WinAPI.FindWindowEx(hwndxld, scrollbarPtr, null, null);
                    }
                    // Writes back the saved values rather than `true`, so a scrollbar that was
                    // switched off stays off.
                    ExcelApp.ActiveWindow.DisplayHorizontalScrollBar = bHor;
                    ExcelApp.ActiveWindow.DisplayVerticalScrollBar = bVer;
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
            }
            finally
            {
                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Info, string.Format("#ReDrawScrollBar_End#Version:{0}", this.Property.AppInfo.Version));

            }
        }

        /// <summary>
        ///     Represents the event delegate for the OnOpenDocumentComplete event procedure. 
        /// </summary>
        public delegate void OnOpenDocumentCompleteDel(object args);
        /// <summary>
        ///     OnOpenDocumentComplete event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnOpenDocumentCompleteDel OnOpenDocumentComplete;
        /// <summary>
        /// Casts `args` to `MatrixFileArgs`, and any other type throws before `act` is assigned, so
        /// the `finally` block then runs nothing. Steps run in order: apply the language, enable
        /// the menubar, run the auto-refresh macro unless disabled, switch calculation to
        /// automatic, and in viewer mode with the report cache feature on, check for
        /// `AfterLoad_File` action plans when the report is not cached.
        /// </summary>
        public void RaiseOnOpenDocumentComplete(object args)
        {
            Action act = null;

            try
            {
                MatrixFileArgs margs = (MatrixFileArgs)args;
                BookModel wb = _module.Model.GetBook(margs.Code);

                try
                {
                    if (wb != null && wb.ControlViewer != null)
                    {
                        Window wd = ExcelApp.ActiveWindow;
                    }
                    // Runs whenever a language service URL is set, even when `wb` is null.
                    if (!String.IsNullOrEmpty(Property.LanguageServiceURL))
                        BookViewModel.SetLanguage(wb, this.Property, _module.Model);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
                }

                _module.EnableMenubar(null, null);

                try
                {
                    if (!Property.DisableAutoRefresh)
                        MacroCall(C.MACRO_AUTO_REFRESH, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,null);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
                }

                act = () =>
                {
                };
                // Forced to automatic after the refresh macro, whatever mode was in effect before.
                ExcelApp.Calculation = XlCalculation.xlCalculationAutomatic;

                bool isActAssign = false;

                if (margs.ErrorCode == 0)
                {
                    if (!Property.IsDesignerMode)
                    {
                        if (Property.IsEnableFeature(enEnableFeature.ReportCache))
                        {
                            // Example: the report has a cache item with `UseCache` set, so
                            // `IsReportCache` returns true and no action plan check happens.
                            if (!IsReportCache(wb.Code, wb.UpdateDate))
                                isActAssign = CheckEvent(wb, enActionEvent.AfterLoad_File, new object[] { enElementType.ActionPlan }, null, false, act, false);
                        }
                    }
                }

                // When `CheckEvent` reports that it took on the action, `act` is cleared so the
                // `finally` block does not run it a second time.
                if (isActAssign)
                {
                    act = null;
                }

                try
                {
                    // Collecting twice with finalizer waits lets the second pass free objects that
                    // only became unreachable when their finalizers ran in the first, including
                    // runtime wrappers around Excel objects.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch { }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
            }
            finally
            {
                // Runs even after a logged exception, provided `act` was assigned and not handed
                // off.
                if (act != null) act();
            }
        }

        /// <summary>
        /// Returns true only when the cache holds an item for this code and update date and that
        /// item's `UseCache` is set. A missing item, a disabled item or any exception gives false.
        /// </summary>
        public bool IsReportCache(string code, DateTime updateDate)
        {
            try
            {
                bool result = true;
                ReportCacheItem item = _reportCache.GetCache(code, updateDate);

                if (item == null) return false;

                if (!item.UseCache) return false;

                return result;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());
                return false;
            }
        }

        /// <summary>
        ///     Represents the event delegate for the OnBeforeRefreshData event procedure. 
        /// </summary>
        public delegate void OnBeforeRefreshDataDel(object args);
        /// <summary>
        ///     OnBeforeRefreshData event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnBeforeRefreshDataDel OnBeforeRefreshData;
        /// <summary>
        ///     Represents the event delegate for the OnRefreshDataComplete event procedure. 
        /// </summary>
        public delegate void OnRefreshDataCompleteDel(object args);
        /// <summary>
        ///     OnRefreshDataComplete event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnRefreshDataCompleteDel OnRefreshDataComplete;
        /// <summary>
        ///     Represents the event delegate for the OnExporatFileBefore event procedure. 
        /// </summary>
        public delegate void OnExportFileBeforeDel(object args, ref bool cancel);
        /// <summary>
        ///     OnExporatFileBefore event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnExportFileBeforeDel OnExportFileBefore;
        /// <summary>
        ///     Represents the event delegate for the OnExportFileComplete event procedure. 
        /// </summary>
        public delegate void OnExportFileCompleteDel(object args);
        /// <summary>
        ///     OnExportFileComplete event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnExportFileCompleteDel OnExportFileComplete;
        /// <summary>
        ///     Represents the event delegate for the OnWorkbookActivate event procedure. 
        /// </summary>
        public delegate void OnWorkbookActivateDel(object args);
        /// <summary>
        ///     OnWorkbookActivate event. It occurs when this class's internal processing is 
        ///     completed. 
        /// </summary>
        public event OnWorkbookActivateDel OnWorkbookActivate;
        /// <summary>
        ///     Represents the event delegate for the OnSheetActivate event procedure. 
        /// </summary>
        public delegate void OnSheetActivateDel(object args);
        /// <summary>
        ///     OnSheetActivate event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnSheetActivateDel OnSheetActivate;
        /// <summary>
        ///     Represents the event delegate for the OnWorkbookBeforeClose event procedure. 
        /// </summary>
        public delegate void OnWorkbookBeforeCloseDel(object args);
        /// <summary>
        ///     OnWorkbookBeforeClose event. It occurs when this class's internal processing is 
        ///     completed. 
        /// </summary>
        public event OnWorkbookBeforeCloseDel OnWorkbookBeforeClose;
        /// <summary>
        ///     Represents the event delegate for the OnWorkbookOpen event procedure. 
        /// </summary>
        public delegate void OnWorkbookOpenDel(object args);
        /// <summary>
        ///     OnWorkbookOpen event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnWorkbookOpenDel OnWorkbookOpen;
        /// <summary>
        ///     Represents the event delegate for the OnMessage event procedure. 
        /// </summary>
        public delegate void OnMessageDel(object args);
        /// <summary>
        ///     OnMessage event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnMessageDel OnMessage;
        /// <summary>
        ///     Represents the event delegate for the OnStatusChange event procedure. 
        /// </summary>
        public delegate void OnStatusChangeDel(object args);
        /// <summary>
        ///     OnStatusChange event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnStatusChangeDel OnStatusChange;
        /// <summary>
        ///     Represents the event delegate for the OnWorkbookSaved event procedure. 
        /// </summary>
        public delegate void OnWorkbookSavedDel(object args);
        /// <summary>
        ///     OnWorkbookSaved event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnWorkbookSavedDel OnWorkbookSaved;
        /// <summary>
        ///     Represents the event delegate for the OnHookMessage event procedure. 
        /// </summary>
        public delegate void OnHookMessageDel(object args);
        /// <summary>
        ///     OnHookMessage event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnHookMessageDel OnHookMessage;
        /// <summary>
        ///     Represents the event delegate for the OnUpdateUIState event procedure. 
        /// </summary>
        public delegate void OnUpdateUIStateDel(object args);
        /// <summary>
        ///     OnUpdateUIState event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnUpdateUIStateDel OnUpdateUIState;
        /// <summary>
        ///     Represents the event delegate for the OnSheetCalculate event procedure. 
        /// </summary>
        public delegate void OnSheetCalculateDel();
        /// <summary>
        ///     OnSheetCalculate event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnSheetCalculateDel OnSheetCalculate;

        /// <summary>
        /// An exception from a handler is logged, and subscribers later in the invocation list are
        /// skipped.
        /// </summary>
        public void RaiseOnSheetCalculate()
        {
            try
            {
                if (OnSheetCalculate != null)
                    OnSheetCalculate();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(C.LOG_QUERY_MODULE, MTXTrace.enDebugType.Exception, ex.ToString());

            }
        }
        /// <summary>
        ///     Represents the event delegate for the OnCreateConditon event procedure. 
        /// </summary>
        public delegate void OnCreateConditionBeforeDel(object args);
        /// <summary>
        ///     OnCreateConditon event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnCreateConditionBeforeDel OnCreateConditionBefore;
        /// <summary>
        ///     Represents the event delegate for the OnCreateConditionComplete event procedure. 
        /// </summary>
        public delegate void OnCreateConditionCompleteDel(object args);
        /// <summary>
        ///     OnCreateConditionComplete event. It occurs when this class's internal processing is completed. 
        /// </summary>
        public event OnCreateConditionCompleteDel OnCreateConditionComplete;
        #endregion
    }
}
