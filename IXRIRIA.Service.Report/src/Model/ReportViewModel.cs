/*
 * View model for one report tab that hosts an Excel window inside a WPF ReportView. The
 * constructor builds the view, and SetParent must be called before any member that reaches
 * XLModule. Open tears down any earlier window and then creates a ReportWindow. When that window
 * loads, the document either completes at once or is opened on a background worker.
 * OnOpenDocumentComplete then stores the file arguments, marks the pool item Ready and, on the
 * view's dispatcher, sizes the view and takes a thumbnail. The window callbacks attach and detach
 * the Excel handle, which is cached in _hwndxl, and LoadControl builds the condition control
 * viewer from the workbook model the Excel module exposes.
 */
#region using

using System;
using System.ComponentModel;
using System.Security.Policy;
using System.Windows;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Newtonsoft.Json;

using MahApps.Metro;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Cache;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;

using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Core.Util;
using IXRIRIA.Service.Report.Pool;
using IXRIRIA.Service.Report.UI;

#endregion

namespace IXRIRIA.Service.Report.Model
{
    /// <summary>
    /// ReportView의 ViewModel
    /// </summary>
    public class ReportViewModel : IDisposable ,INotifyPropertyChanged
    {
        #region member

        /// <summary>
        /// Backing value for VisibleXL; the constructor sets it to true, so the Excel window starts
        /// out shown.
        /// </summary>
        private bool _xlvisible = false;
        /// <summary>
        /// Cached Excel window handle, where 0 means not yet resolved. Once it is non-zero HWndXL
        /// never reads it again, even after Dispose clears XLWindow.
        /// </summary>
        private int _hwndxl = 0;
        /// <summary>
        /// The live ReportWindow, or null when none is open; IsClosed and GetWindowImage read it,
        /// and CloseWindow resets it to null.
        /// </summary>
        private ReportWindow _wnd = null;
        private ReportView _view = null;
        private ConditionViewModel _cvm = null;
        private System.Windows.Media.ImageSource _thumbnail = null;
        private XLItem _parent = null;

        /// <summary>
        /// Backing store for Book. OnOpenDocumentComplete compares it by reference to decide
        /// whether Book must be reassigned.
        /// </summary>
        private MatrixFileArgs _farg { get; set; }
        public static double DPBelveLia { get; set; }
        #endregion

        #region constructor
        #endregion

        #region get,set
        public ConditionViewModel ConditionViewModel
        {
            get
            {
                return _cvm;
            }
        }

        public ReportView View
        {
            get
            {
                return _view;
            }
        }

        /// <summary>
        /// Reads through _parent without a null check, so it throws NullReferenceException before
        /// SetParent has run and after Dispose has cleared _parent.
        /// </summary>
        public XLModuleHelper XLModule
        {
            get
            {
                return _parent.XLModule;
            }
        }

        public XLItem Parent
        {
            get
            {
                return _parent;
            }
        }        

        /// <summary>
        /// Every assignment stamps AccessDate with the current time, so the value must not be null.
        /// </summary>
        public MatrixFileArgs Book
        {
            get
            {
                return _farg;
            }
            set
            {
                _farg = value;
                _farg.AccessDate = DateTime.Now;
                RaisePropertyChanged("Book");
            }
        }

        public Microsoft.Office.Interop.Excel.Window XLWindow { get; set; }

        /// <summary>
        /// Gives null when the Excel module is null, and the members that use Property check for
        /// that.
        /// </summary>
        public MatrixProperty Property
        { 
            get
            {
                MatrixProperty property = null;
                if (XLModule != null)
                    property = XLModule.Property;
                
                return property;
            }
        }

        /// <summary>
        /// True once Book has been assigned. Open uses it to decide whether the document is already
        /// loaded and can complete as soon as the window loads.
        /// </summary>
        public bool Opened
        {
            get
            {
                bool ret = false;
                if(Book != null)
                    ret = true;

                return ret;
            }
        }

        public bool IsClosed
        {
            get
            {
                bool ret = true;
                if (_wnd != null)
                    ret = false;

                return ret;
            }
        }

        /// <summary>
        /// Gives an empty string while no Book is set, so IsCurrentReport then compares "" with the
        /// current report's code.
        /// </summary>
        public string Code
        {
            get
            {
                string ret = "";
                if (Book != null)
                    ret = Book.Code;

                return ret;
            }
        }

        /// <summary>
        /// xl window가 붙을 위치 정보
        /// </summary>
        public Int32Rect RectXLHost { get; set; }

        /// <summary>
        /// Set to true for the whole of PrintPreview and set back to false in the completion
        /// handler's finally block.
        /// </summary>
        public bool IsRunning { get; set; }

        /// <summary>
        /// True from the start of Open until OnOpenDocumentComplete runs.
        /// </summary>
        public bool IsOpening { get; set; }

        /// <summary>
        /// LoadControl resets this to false, and the first sheet-activation event after that sets
        /// it and sends CreateConditionEnd once.
        /// </summary>
        public bool IsControlCreated { get; set; }

        /// <summary>
        /// xl show,hide
        /// </summary>
        public bool VisibleXL
        { 
            get
            {
                return _xlvisible;
            }
            // The view is called on every assignment, with a flag that says whether the value
            // actually changed, so the view can refresh even when the value is the same.
            set
            {
                bool changed = false;
                if (_xlvisible != value)
                    changed = true;

                _xlvisible = value;

                _view.ShowXLWindow(_xlvisible,changed);
            }
        }

        public IntPtr HWndXL
        {
            get
            {
                // The handle is resolved lazily and only when both Property and XLWindow exist. On
                // an SDI Excel the handle is read from the window object; otherwise the
                // application-level Hwnd is used.
                try
                {
                    if (_hwndxl == 0)
                    {
                        if (Property != null && XLWindow != null)
                        {
                            if (Property.AppInfo.IsSDIVersion())
                            {
                                // A late-bound read of the window's hWnd property. A null result
                                // leaves the cache at 0, so the next call tries again.
                                object hWnd = InvokeHelper.GetPropertyValue(XLWindow, "hWnd");
                                if(hWnd != null)
                                    _hwndxl = (int)hWnd;
                            }
                            else
                                _hwndxl = XLModule.ExcelApp.Hwnd;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Failures are only logged, so the getter then returns whatever was cached,
                    // possibly zero.
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                }
                
                // Returns IntPtr.Zero while the handle is still unresolved.
                return (IntPtr)_hwndxl;
            }
        }

        /// <summary>
        /// 탭화면 영역. ReportWindow에서 만드는 이미지
        /// </summary>
        public System.Windows.Media.ImageSource Thumbnail 
        {
            get
            { 
                return _thumbnail;
            }

            set
            { 
                _thumbnail = value;
                RaisePropertyChanged("Thumbnail");
            }
        }

        /// <summary>
        /// Excel 포커스가 있는 탭이 현재 보고서인지 확인
        /// </summary>
        public bool IsCurrentReport
        {
            get
            {
                bool ret = false;
                if (Parent != null &&
                    Parent.Reports.CurrentReport != null)
                {
                    // Reports are matched by Code, so two reports with the same code would both
                    // count as current.
                    if (Parent.Reports.CurrentReport.Code == this.Code)
                        ret = true;
                }

                return ret;
            }
        }
        #endregion

        #region method

        public void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Exceptions thrown by subscribers are swallowed, so a failing handler cannot break a
        /// property setter.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, e);
            }
            catch
            {

            }

        }

        public void RaiseOnBeforeClose()
        {
            // The handlers receive null instead of an EventArgs instance.
            if (BeforeClose != null)
                BeforeClose(this, null);
        }

        /// <summary>
        /// This is a public delegate field rather than an event, so outside code can replace it or
        /// invoke it directly.
        /// </summary>
        public EventHandler<EventArgs> BeforeClose;

        public ReportViewModel()
        {
            _view = new ReportView();
            // The view binds to this instance, so property-change notifications from here drive
            // the view.
            _view.DataContext = this;
            
            //초기값 설정
            _xlvisible = true;
        }
        
        /// <summary>
        /// Releases the COM wrapper for the Excel window and detaches the parent. It does not close
        /// _wnd and does not reset _hwndxl; after it runs, XLModule throws.
        /// </summary>
        public void Dispose()
        {
            if (this.XLWindow != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.XLWindow);
                this.XLWindow = null;
            }

            _parent = null;
        }

        public System.Windows.Media.ImageSource GetWindowImage()
        {
            System.Windows.Media.ImageSource result = null;
            // Gives null while no window is open.
            if (_wnd != null)
                result = _wnd.GetWindowImage();

            return result;
        }

        public void SetParent(XLItem item)
        {
            _parent = item;
        }

        public void SetFocus()
        {
            // Brings the Excel window to the foreground through the resolved handle; the handle is
            // truncated to int.
            WinAPI.ForceWindowIntoForeground((int)HWndXL, false);
        }

        public ReportWindow Open(ServiceArgs arg)
        { 
            // Stays true until OnOpenDocumentComplete runs; on the non-preview, not-yet-opened
            // path nothing in this method clears it.
            IsOpening = true;

            //창 닫음
            CloseWindow();

            //미리보기 문서 먼저 생성 시작
            bool isPreview = arg.IsPreviewFile;
            if (isPreview)
            {
                // For a preview, the preview host goes into the view before the window is created,
                // and Params[1] and Params[3] must be strings, so Params needs at least four
                // entries.
                PreviewHandlerHost prev = new PreviewHandlerHost(this, arg.Property);
                View.frmHost.Child = prev;
                prev.Open(arg.Code, (string)arg.Params[1], (string)arg.Params[3]);
            }

            //wait until "OnOpenDocumentComplete"
            _wnd = new ReportWindow(this, arg.HostInfo);
            // When Book is already set from an earlier open, loading the window is enough to
            // complete, and the existing _farg is passed back in.
            if (Opened == true)
            {
                _wnd.Loaded += (sender, e) =>
                {
                    OnOpenDocumentComplete(_farg);
                };
            }
            else
            {
                _wnd.Loaded += (sender, e) =>
                {
                    // The open work runs on a background worker after Loaded, so the UI thread can
                    // show the window before the document is ready.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += (sender2, aworkarg) =>
                    {
                        // The non-preview path asks the Excel module to run the method named in
                        // the arguments; completion is not signalled from this method.
                        if (!isPreview)
                            XLModule.InvokeMethod(arg.Name, arg.Params);
                        else
                        {
                            PreviewHandlerHost prev = View.frmHost.Child as PreviewHandlerHost;

                            // A preview may arrive without file arguments, so a minimal one
                            // carrying only the code is built for it.
                            if (arg.FileArg == null)
                                arg.FileArg = new MatrixFileArgs() { Code = arg.Code };
                            
                            // Runs on the worker thread; OnOpenDocumentComplete posts its UI work
                            // through BeginInvoke.
                            OnOpenDocumentComplete(arg.FileArg);
                        }
                    };
                    worker.RunWorkerAsync();
                };
            }

            // Show returns before Loaded has run, so the caller gets the window while the open is
            // still in progress.
            _wnd.Show();

            return _wnd;
        }

        private void ClosePreviewFile()
        {
            // Does nothing when the host child is not a PreviewHandlerHost.
            PreviewHandlerHost prev = View.frmHost.Child as PreviewHandlerHost;
            if (prev != null)
            {
                prev.Destroy();
                View.frmHost.Child = null;
            }
        }

        /// <summary>
        /// child window를 닫음
        /// </summary>
        public void CloseWindow()
        {
            if (_wnd != null)
            {
                // Updates the access time before the window goes, so closing a tab counts as an
                // access.
                if(Book != null)
                    Book.AccessDate = DateTime.Now;
                
                _wnd.Close();
                _wnd = null;
            }

            // Runs even when no window was open, so a leftover preview is still destroyed.
            ClosePreviewFile();

        }

        /// <summary>
        /// xl에서 파일을 닫음.
        /// </summary>
        public void CloseReport(bool chkRunning = true)
        {
            // Does nothing without a Book. Otherwise the parent closes the report by code, with
            // chkRunning passed through, and then Dispose releases the COM window and clears the
            // parent.
            if (Book != null)
            {
                Parent.CloseReport(Book.Code, chkRunning);
                Dispose();
            }
        }

        /// <param name="isShow"></param>
        /// <param name="hostinfo"></param>
        public void ShowReport(bool isShow, HostInfoArgs hostinfo)
        {
            if (_wnd != null)
            {
                // Host information is optional, and the window keeps its earlier layout when it is
                // null.
                if (hostinfo != null)
                    _wnd.UpdateHostInfo(hostinfo);
                
                _wnd.ShowWindow(isShow);
            }
        }

        /// <summary>
        /// print preview
        /// </summary>
        public void PrintPreview()
        {
            this.IsRunning = true;

            // The worker restores the normal Excel frame and ribbon, then runs the print preview.
            // The completion handler switches back to the embedded look on the UI thread.
            BackgroundWorker worker = new BackgroundWorker();
            worker.RunWorkerCompleted += (s, e) =>
            {
                View.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Applies the embedded look again: no frame, maximized, ribbon hidden.
                        SetXLWindowStyle(HWndXL);
                        XLModule.ExcelApp.ExecuteExcel4Macro("show.toolbar(\"Ribbon\",false)");
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                    }
                    finally
                    {
                        // Cleared in finally, so IsRunning returns to false even when restoring
                        // the style fails.
                        this.IsRunning = false;
                    }
                }));
            };

            worker.DoWork += (s, e) =>
            {
                try
                {
                    // A caption-less window that is not maximized, with the ribbon shown, for the
                    // print preview.
                    SetXLWindowStyle(HWndXL, true);
                    XLModule.ExcelApp.ExecuteExcel4Macro("show.toolbar(\"Ribbon\",true)");
                    SetFocus();
                    XLModule.InvokeMethod("PrintPreview", null);
                }
                catch (Exception ex)
                {
                    // Failures are logged and not rethrown, so RunWorkerCompleted still fires and
                    // IsRunning gets cleared.
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                }
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// xl module method call invoke
        /// </summary>
        public object InvokeMethod(string name, object[] param)
        {
            object result = null;
            // Gives null when the Excel module is null, instead of throwing.
            if (XLModule != null)
                result = XLModule.InvokeMethod(name, param);
                
            return result;
        }

        /// <summary>
        /// ReportView에서 맨 처음 Loaded 시점에 불림.
        /// </summary>
        public void SetReport(MatrixFileArgs farg)
        {
            // Finds the Excel window by its caption through the Windows collection. This happens
            // before Book is assigned, so HWndXL can resolve from the new window.
            this.XLWindow = XLModule.ExcelApp.Windows[farg.ExcelWindowCaption];

            //fargs → 보고서 속성, 보고서 code, Excel window caption 이름 담기
            Book = farg;                 

                       
            // Shows progress over the Excel window, with empty texts and a value of 1.
            _parent.ShowProgress("", "", 1, (int)HWndXL);
        }

        public void OnSourceInitialized(ReportWindow wnd)
        {
            // Shows the same progress over the report window itself, using its handle.
            _parent.ShowProgress("", "", 1, (int)wnd.HWnd);
        }

        public void OnWindowLoaded(ReportWindow wnd)
        {
            //excel window를 child로 attach
            _view.AttchWindow(HWndXL);

            // The host handle and rectangle are read only after the Excel window has been attached
            // to the view.
            int hwndview = (int)_view.XLHostHWnd;
            this.RectXLHost = _view.RectXLHost;

            // Sends the Excel module the host handle and the X, Y, Width and Height of the host
            // rectangle.
            if (XLModule != null) 
                XLModule.InvokeMethod("SetOwnerInfo", new object[] { hwndview, RectXLHost.X, RectXLHost.Y, RectXLHost.Width, RectXLHost.Height });
        }

        public void OnWindowClosed()
        {
            // Detaches through the cached handle, which was resolved when the window was attached.
            _view.DetachWindow(HWndXL);
        }

        /// <param name="farg"></param>
        public void OnOpenDocumentComplete(MatrixFileArgs farg)
        {
            // Compared by reference: when the same instance comes back, the Book setter is
            // skipped, so AccessDate is not refreshed and no change is raised.
            if(_farg != farg)
            { 
                Book = farg;
            }
            
            this.IsOpening = false;

            _parent.Status = enPoolStatus.Ready;
            // Without a report service the message is not pushed and the dispatcher work never
            // runs, so the progress is not hidden here.
            if (_parent.ReportSvc != null)
            {
                _parent.PushMessage("OnOpenDocumentComplete", farg);

                BeginInvoke(new Action(() =>
                {
                    //부모 Grid에 맞게 제어판 사이즈 조정
                    View.SetControlSize();
                    // The dispatcher work sizes the control panel and the Excel window first, then
                    // captures the thumbnail and hides the progress.
                    View.SyncXLWindowSize(true);

                    if (_wnd != null)
                        Thumbnail = _wnd.GetWindowImage();

                    _parent.HideProgress();
                }));
            }
        }

        public System.Windows.Threading.DispatcherOperation BeginInvoke(System.Action act)
        {
            // Queues the action on the view's dispatcher and returns at once, so worker threads
            // such as the Open worker can use it for UI work.
            return _view.Dispatcher.BeginInvoke(act);
        }

        /// <summary>
        /// 파일 열고 아직 리포트가 표시 되지 않은 경우를 대비해 리포트 하나 하나 확인
        /// </summary>
        public ReportCacheItem GetReportCacheItem(string code)
        {
            try
            {
                ReportCacheItem ret = null;
                /** ReportCacheModel **/
                ReportCacheModel caches = new IXRIRIA.MATRIX6.DesignerModule.Cache.ReportCacheModel(this.Property);
                if (caches == null)
                    return null;
                /** ReportCacheModel **/

                try
                {
                    /** Excel → WorkBook **/
                    object c = this.XLModule.InvokeMethod("GetCacheInfo", null);
                    /** Excel → WorkBook **/

                    if (c != null)
                    {
                        // The cache information arrives as text from the Excel module and is
                        // deserialized into the model built from Property.
                        string data = c.ToString();
                        caches.Deserialize(data);
                    }
                    else
                        return null;
                }
                catch (Exception ex)
                {
                    // Any failure while reading or parsing the cache is logged and gives null.
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, "파일 열기 GetReportCacheItem:" + ex.ToString());
                    return null;
                }

                if (caches.Caches == null)
                    return null;

                // A linear search that returns the first non-null entry whose Code matches. Which
                // duplicate is found follows dictionary enumeration order, and no match gives
                // null.
                foreach (string key in caches.Caches.Keys)
                {
                    if (caches.Caches[key] == null)
                        continue;

                    if (caches.Caches[key].Code == code)
                    {
                        /**파일 열기시 Cache에 담겨 있던 ReportCacheItem 정보 넘김
                         * */
                        return caches.Caches[key];
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
                return null;
            }
        }

        private void CreateConrolView()
        {
            try
            {
                // The condition view model and the viewer are created once, and LoadControl calls
                // this only while ControlViewer is null.
                _cvm = new ConditionViewModel(this);
                View.ControlViewer = new MCV.Viewer();

                View.ControlViewer.Document.OnSheetActiveCompleted += (s, e) =>
                {
                    // Because of this flag, CreateConditionEnd goes to the module at most once per
                    // LoadControl call, even if more sheets are activated later.
                    if(!this.IsControlCreated)
                    {
                        this.IsControlCreated = true;
                        XLModule.InvokeMethod("CreateConditionEnd", new object[] { Book.Code });
                    }
                };
                //event
                View.ControlViewer.Document.OnControlClick += (s, e) =>
                {
                    try
                    {
                        // Forwards a click on a control to the module's event check, with the
                        // workbook, the event kind, the element type, and the control name and
                        // key.
                        XLModule.InvokeMethod("CheckEvent", new object[] { 
                            XLWindow.Parent,
                            enActionEvent.ControlClick,
                            new object[] { enElementType.Control },
                            new object[] { e.Name,e.Key },
                            true
                        },false);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                };

                //event
                View.ControlViewer.OnControlEvent += (s, e) =>
                {
                    //XLSrv에 command 전달.
                    MatrixFileArgs arg = new MatrixFileArgs();
                    arg.Name = e.ControlName;
                    arg.Value = e.ControlValue;

                    // Control value changes are passed on to the report service as a message that
                    // carries the control name and value.
                    this._parent.ReportSvc.PushMessage("OnControlEvent", arg);
                };

                //control setting
                View.ControlViewer.Setting.UserCode = Property.UserCode;
                View.ControlViewer.Setting.DBType = (ZENRELIO.Core.enDBType)Property.RepositoryDBType;
                View.ControlViewer.Setting.ServiceURL = Property.ServerURL;
                MCV.Model.OptionSetting.LanguageCode = Property.LanguageCode;
                // The recycle refresh is on unless the property disables that feature.
                MCV.Model.OptionSetting.UseComboBoxRecycleRefresh = !Property.IsDisableFeature(enDisableFeature.UseComboBoxRecycleRefresh);

                //control setting
                View.ControlViewer.Setting.UseBookMarkFlag = true;
                View.ControlViewer.Setting.UseUserConditionFlag = false;
                View.ControlViewer.Setting.ThemeImageRootPath = "";
                View.ControlViewer.Setting.MATRIXViewer = _cvm;

                View.ControlViewer.MATRIXViewer = _cvm;

                // Added to the grid last, after every handler and setting is in place. An
                // exception before this point leaves the viewer set but not shown.
                View.grdCondition.Children.Add(View.ControlViewer);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <param name="farg"></param>
        public void LoadControl(MatrixFileArgs farg)
        {
            try
            {
                if (View.ControlViewer == null)
                    CreateConrolView();

                // Reset before loading, so the first sheet activation after this load sends
                // CreateConditionEnd again.
                this.IsControlCreated = false;

                //control로딩부분
                //Control string 정보 생성 → ControlViewer.LoadDocument로 정보 줌.
                /** Excel → WorkBook **/
                object model = this.XLModule.GetPropertyValue("ViewModel");
                object book = InvokeHelper.InvokeMethod(model, "GetBook", new object[] {this.XLWindow.Parent});
                // The workbook model and its active sheet are read late-bound from the module's
                // ViewModel property.
                object sh = InvokeHelper.GetPropertyValue(model, "ActiveSheet");
                /** Excel → WorkBook **/


                //해당 말고 다른 파일이 여러 개 열려 있을 경우, Activate하도록 처리
                if ((string)this.XLWindow.Parent.Name != this.XLModule.ExcelApp.ActiveWorkbook.Name)
                    this.XLWindow.Parent.Activate();



                // Raw control XML, used as it is only when the report cache says UseCache.
                string xml = farg.XMLText;

                //보고서 동기화 시 홈화면 초기화 되는 문제 수정
                ReportCacheItem rci = GetReportCacheItem(farg.Code);                
                // When there is no cache item, or its UseCache is false, the XML is first passed
                // through the model's SetInitCellToLinkedCell.
                if(rci == null || (rci != null && !rci.UseCache))
                	xml = (string)InvokeHelper.InvokeMethod(model, "SetInitCellToLinkedCell", new object[] { farg.XMLText });



                // The report code is set before LoadDocument, so the viewer knows which report the
                // document belongs to.
                View.ControlViewer.Setting.ReportCode = farg.Code;
                View.ControlViewer.LoadDocument(xml);
				
                /** Excel → WorkBook **/
                SetControlActiveWorkSheet((string)InvokeHelper.GetPropertyValue(sh, "Code"),
                                          (string)InvokeHelper.GetPropertyValue(sh, "Name"),false,true,true);
                                        
                /** Excel → WorkBook **/
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
                // The end notice is sent even when loading fails, so the module still receives
                // CreateConditionEnd.
                XLModule.InvokeMethod("CreateConditionEnd", new object[]{ farg.Code });
            }
        }

        /// <param name="shCode"></param>
        /// <param name="shName"></param>
        public void SetControlActiveWorkSheet(string shCode, string shName, bool isDetailSheet = false, bool sizeChange = false, bool isLoad = false)
        {
            try
            {
                // A detail sheet always shows under the fixed code and name DetailSheet, and the
                // given ones are ignored.
                if(isDetailSheet)
                    View.ControlViewer.SetActiveWorkSheet("DetailSheet", "DetailSheet", isLoad);
                else
                    View.ControlViewer.SetActiveWorkSheet(shCode, shName, isLoad);
                
                // The control area is resized only on request; LoadControl asks for it.
                if(sizeChange == true)
                    View.SetControlSize();
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
            }
        }

        /// <param name="hwndxl"></param>
        private static void SetXLWindowStyle(IntPtr hwndxl,bool isPrintPreview = false)
        {
            //GWL_STYLE
            uint style = WinAPI.GetWindowLong(hwndxl, -16);

            // Clearing the caption, system menu, sizing frame and both boxes removes the frame.
            // For example, a style of 0x10CF0000, an overlapped and visible window, becomes
            // 0x10000000 here and then 0x11000000 once the maximize bit is set.
            style &= ~0x00C00000u; //WS_CAPTION
            style &= ~0x00080000u; //WS_SYSMENU
            style &= ~0x00040000u; //WS_THICKFRAME

            // Print preview clears the maximize bit so Excel shows a normal window; the embedded
            // case sets it so the window fills its host.
            if (isPrintPreview)
                style &= ~0x01000000u; //WS_MAXIMIZE
            else
                style |= 0x01000000u; //WS_MAXIMIZE

            style &= ~0x00020000u; //WS_MINIMIZEBOX
            style &= ~0x00010000u; //WS_MAXIMIZEBOX

            // Writes the changed style back to GWL_STYLE (-16). Nothing here calls SetWindowPos,
            // so the frame change may not show until Windows next redraws the frame.
            WinAPI.SetWindowLong(hwndxl, -16, style);
        }
        #endregion
    }
}
