/*
 * Hosts a book's condition viewer, an MCV.Viewer WPF element, inside an Excel task pane and sizes
 * the pane to fit it. ShowCondition and the after-show handler hand the viewer to SetSize. SetSize
 * attaches the viewer to elHost, works out a DPI-scaled height, records that height less any title
 * allowance in the add-in's ViewModel, and shows or hides the pane. The add-in module is bound
 * when CreateParams is first read, so the handlers that use _module depend on the window handle
 * having been created. Entering the pane activates the viewer's book window and moves focus to
 * Excel unless the pane is the foreground window; leaving it resets the thread culture and may
 * enlarge Excel's main window.
 */
using System;
using System.Linq;

using System.Windows.Forms;
using Newtonsoft.Json;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;
using AddinExpress.MSO;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI.SKI;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using CVI = IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.Core;

using System.Threading;
using System.Management;
using System.Globalization;
using System.Activities;

using System.Windows;

using System.Windows.Media;

namespace IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane {
    /// <summary>
    /// Summary description for TPConditionView.
    /// </summary>
    public class TPConditionView : AddinExpress.XL.ADXExcelTaskPane {
        #region Filed
        bool _isvertical = false;

        /// <summary>
        /// Add-in module, assigned in the CreateParams getter when the window handle is created;
        /// the event handlers and SetSize dereference it directly.
        /// </summary>
        AddinModule _module;

        /// <summary>
        /// Win32 window-style bits; the value of WS_CHILD is the bit cleared in CreateParams.
        /// </summary>
        const uint WS_CHILD = 0x40000000;
        const uint WS_CLIPCHILDREN = 0x02000000;
        const uint WS_CLIPSIBLINGS = 0x04000000;


        /// <summary>
        /// Pending debounce timer of ReDrawApplication; it is null when no redraw is scheduled or
        /// once a tick has run.
        /// </summary>
        System.Windows.Threading.DispatcherTimer _redrawTimer = null;

        /// <summary>
        /// True while a redraw tick is resizing Excel, so ReDrawApplication calls made in the
        /// meantime return at once instead of scheduling another tick.
        /// </summary>
        bool _skipEvent = false;

        /// <summary>
        /// Setting the viewer also caches its BookWindow as an Excel Window in _bookWindow, which
        /// ADXEnter activates; a failed cast leaves _bookWindow at its previous value because the
        /// exception is swallowed.
        /// </summary>
        public MCV.Viewer ControlViewer { 
            get  {
                return _cviewer;
            } 
            set {
                _cviewer = value;
                try {
                    if (_cviewer != null)
                        _bookWindow = (Microsoft.Office.Interop.Excel.Window)_cviewer.BookWindow;
                    else
                        _bookWindow = null;
                }
                catch {
                }
            }
        }
        MCV.Viewer _cviewer = null;

        Microsoft.Office.Interop.Excel.Window _bookWindow = null;

        /// <summary>
        /// 세도우 작업이 완료되었는지 플래그.
        /// </summary>
        bool _isCreate = false;
        #endregion

        #region Property
        public bool IsVertical {
            get { return _isvertical; }
            set {
                _isvertical = value;
            }
        }

        public Microsoft.Office.Interop.Excel.Window BookWindow { get; set; }
        #endregion
        #region Method
        public TPConditionView() {
            
            InitializeComponent();

            //참조 : https://stackoverflow.com/questions/15184234/open-window-without-stealing-focus
            this.VisibleChanged += (s, e) =>
            {
                // Each time the pane's visibility changes, the foreground goes back to Excel's
                // main window.
                WinAPI.SetForegroundWindow((int)_module.HWndExcel);
            };
        }
        public void Initialize() {
            
        }
        /// <summary>
        /// Reused holder, overwritten from base.CreateParams on every read.
        /// </summary>
        CreateParams fCreateParams = new CreateParams();

        /// <summary>
        /// Outside the designer, this clears the bit equal to WS_CHILD so the pane is not created
        /// as a child window, and adds two extended-style bits. Reading it also binds _module,
        /// which is where the module reference is first set.
        /// </summary>
        protected override CreateParams CreateParams {
            get {
                fCreateParams = base.CreateParams;

                if (!this.DesignMode) {
                    fCreateParams.Style &= ~0x40000000;
                    fCreateParams.ExStyle |= 0x08000000 | 0x00000080;
                }

                _isCreate = true;
                if (_module == null)
                    _module = (AddinModule)AddinModule;

                return fCreateParams;
            }
        }
        #endregion
        /// <summary>
        /// Shows the given book's condition viewer. A null book, or one without a viewer, hides the
        /// pane; otherwise the viewer replaces any other child in elHost and SetSize fits the pane
        /// to it. Errors are logged, not thrown.
        /// </summary>
        public void ShowCondition(BookModel wb) {
            try {
                if (wb == null || wb.ControlViewer == null) {
                    Hide();
                    return;
                }
                this.ControlViewer = wb.ControlViewer;
                
                if (elHost.Child != _cviewer) {
                    // Child is cleared first so the previous viewer is detached before the new one
                    // is set.
                    elHost.Child = null;
                    elHost.Child = _cviewer;
                }

                SetSize(_cviewer);
            }
            catch (Exception e) {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }

        }
        /// <summary>
        /// Scales a logical size by the factor from ScreenInfo.GetDPBelveLia; for example, size 100
        /// with a factor of 1.5 gives 150. A zero result, from size 0 or a failed call, is reported
        /// as -1, which SetSize treats as keeping the unscaled value.
        /// </summary>
        public double GetDPISize(Int32 size) {
            double dpiSize = 0;
            try {
                var dpix = DesignerModule.Util.ScreenInfo.GetDPBelveLia();

                dpiSize = size * dpix;
            }
            catch (Exception e) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return dpiSize == 0 ? -1 : dpiSize;
        }
        /// <summary>
        /// Fits the pane's height to the viewer and shows the pane when IsShow is true and the
        /// height is positive; otherwise it records a condition height of 0 and hides the pane.
        /// Each stage has its own try, so a failure in measuring or attaching does not stop the
        /// later stages.
        /// </summary>
        public void SetSize(MCV.Viewer cviewer ,bool IsShow = true) {

            if (cviewer == null)
                return;
                
            int k = 0;
            try {

                ControlViewer = cviewer;
                // The height comes from the active sheet size. When that is 0 or less, it is 32
                // for the back sheet or else the document's minimum height. If any of these calls
                // throws, k keeps whatever it held, which is 0 at first.
                k = Convert.ToInt32(cviewer.getActiveSheetSize());
                if (k <= 0) {
                    if (_cviewer.IsBackSheetSelected == true) {
                        k = 32;
                    }
                    else {
                        k = Convert.ToInt32(cviewer.Document.ActiveSheet.getDocumentMinimumSize().Height);
                    }
                }
            }
            catch {
            }
            try {
                if (elHost.Child != cviewer)
                    elHost.Child = cviewer;
            }
            catch {
            }

            try {
                // A visible title adds 30 before scaling. Worked case: sheet size 100 with a title
                // gives 130; at a factor of 1.5 the pane becomes 195 high and ConditionHeight
                // becomes 195 - 30 = 165, because the 30 taken off is not scaled.
                if (cviewer.TitleVisibility) {
                    k += 30;
                }
                var h = (int)GetDPISize(k);

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.TRACE, string.Format("TPConditionView - SetSize {0} / {1}", k, h));

                // -1 means scaling failed, so the unscaled k is kept.
                if(h != -1) {
                    k = h;
                }
                
                if (k > 0 && IsShow) {

                    if (!this.Visible) {
                        this.Visible = true;
                    }

                    // ConditionHeight holds the pane height less the title allowance, while the
                    // pane itself gets the full height.
                    _module.ViewModel.Property.ConditionHeight = k;

                    if (cviewer.TitleVisibility)
                        _module.ViewModel.Property.ConditionHeight -= 30;

                    this.Height = k;

                }
                else {
                    // Whenever the pane ends hidden, ConditionHeight is reset to 0.
                    _module.ViewModel.Property.ConditionHeight = 0;
                    base.Visible = false;
                    Hide();
                }
            }
            catch (Exception e) {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            finally {
                // Repaints whether sizing succeeded or not.
                Invalidate();
            }

        }
        #region 내부 이벤트
        /// <summary>
        /// If the active book already has its condition panel, it is shown and the handler returns.
        /// If the active book is not managed, the pane is hidden and the handler returns.
        /// Otherwise the culture is reset and the pane is resized with the last viewer.
        /// </summary>
        private void TPConditionView_ADXAfterTaskPaneShow(object sender, AddinExpress.XL.ADXAfterTaskPaneShowEventArgs e) {
            try {
                if (_module.ExcelApp.ActiveWorkbook != null) {
                    var book = _module.Model.GetBook(_module.ExcelApp.ActiveWorkbook, false);

                    if (book == null) {
                        Visible = false;
                        return;
                    }
                    else {
                        if(book.IsConditionCreate) {
                            ShowCondition(book);
                            return;
                        }
                    }

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("TPConditionView_ADXAfterTaskPaneShow {0}", _module.ExcelApp.ActiveWorkbook.Name));
                }
                else {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "TPConditionView_ADXAfterTaskPaneShow");
                }
                // Reached when there is no active workbook or the book's condition panel is not
                // created yet; SetSize then uses the last viewer and returns at once if there has
                // never been one.
                XLCultureHelper.SetXLCulture();
                SetSize(_cviewer);

            }
            catch (Exception ex) {

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// After the pane hides, the viewer is detached from elHost; ShowCondition and SetSize
        /// reattach it on the next show because they compare elHost.Child with the viewer.
        /// </summary>
        private void TPConditionView_ADXAfterTaskPaneHide(object sender, AddinExpress.XL.ADXAfterTaskPaneHideEventArgs e) {
            try {

                if (_module.ExcelApp.ActiveWorkbook != null) {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("TPConditionView_ADXAfterTaskPaneHide {0}", _module.ExcelApp.ActiveWorkbook.Name));
                }
                else {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "TPConditionView_ADXAfterTaskPaneHide");
                }

                if (_module != null && _module.ViewModel != null) {
                    if (elHost != null) {
                        elHost.Child = null;
                    }
                }
            }
            catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void TPConditionView_ADXBeforeTaskPaneShow(object sender, AddinExpress.XL.ADXBeforeTaskPaneShowEventArgs e) {
            try {
                if (_module.ExcelApp.ActiveWorkbook != null) {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("TPConditionView_ADXBeforeTaskPaneShow {0}", _module.ExcelApp.ActiveWorkbook.Name));
                }
                else {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "TPConditionView_ADXBeforeTaskPaneShow");
                }
            }
            catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void TPConditionView_Enter(object sender, EventArgs e) {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.TRACE, "Condition Enter");
        }
        /// <summary>
        /// When the user enters the pane, Excel switches to the window of the viewer's book and,
        /// unless the pane is itself the foreground window, focus moves to Excel's window; nothing
        /// happens while the ViewModel reports the app as not enabled.
        /// </summary>
        private void TPConditionView_ADXEnter(object sender, AddinExpress.XL.ADXEnterEventArgs e) {
            try {

                if (!_module.ViewModel.IsAppEnable == true) return;
                
                if (_cviewer != null) {
                    try {
                        if (_bookWindow != null ) {
                            // Windows are compared by Index, so the book window is activated only
                            // when it is not already the active one.
                            if(_module.ViewModel.ExcelApp.ActiveWindow.Index != _bookWindow.Index)
                                _bookWindow.Activate();
                        }
                    }
                    catch (Exception ex) {

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                }

                var fw = WinAPI.GetForegroundWindow();

                bool IsFocus = fw == Handle;

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.TRACE, string.Format("Condition ADXEnter {0:X} {1:X}", fw, this.Handle));

                if (!IsFocus) {
                    XLPositionHelper.SetFocus(_module.ViewModel.HWndExcel);
                }

            }
            catch (Exception ex) {

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());

            }
            finally {
                Invalidate();
            }
        }

        private void TPConditionView_ADXKeyFilter(object sender, AddinExpress.XL.ADXKeyFilterEventArgs e) {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.TRACE, "Condition ADXKeyFilter");
        }

        /// <summary>
        /// On leaving the pane, both thread cultures revert to the installed UI culture. Only for
        /// the NonExcel service type in a non-SDI build is Excel's main window then held to a
        /// minimum of 400 by 200.
        /// </summary>
        private void TPConditionView_ADXLeave(object sender, AddinExpress.XL.ADXLeaveEventArgs e) {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.TRACE, "Condition ADXLeave");

            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InstalledUICulture;
            Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InstalledUICulture;

            if (_module.Property.AppInfo.ServiceType != enServiceType.NonExcel) {
                return;
            }
            else if (_module.Property.AppInfo.IsSDIVersion() == false) {
                WinAPI.Win32Rect r = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect(_module.HWndExcel, ref r);
                // Each short side grows from the fixed top-left corner: a window 300 wide and 500
                // high gets Right = Left + 400 and keeps Top and Bottom, and MoveWindow then
                // applies the new rectangle.
                if (r.Width < 400 || r.Height < 200) {
                    if (r.Width < 400) {
                        r.Right = r.Left + 400;
                    }
                    if (r.Height < 200) {
                        r.Bottom = r.Top + 200;
                    }
                    WinAPI.MoveWindow(_module.HWndExcel, r.Left, r.Top, r.Width, r.Height, true);
                }
            }
        }

        /// <summary>
        /// Form 크기 조정으로 element과 연관된 child의 크기가 조정되지 않는 문제 해결
        /// 참조 : https://stackoverflow.com/questions/1724521/wpf-element-host-not-sending-size-changed-notification
        /// </summary>
        private void ReDrawApplication(int delay = 200) {
            // Debounced: each call stops the pending timer and starts a new one, so a burst of
            // calls produces one tick, delay milliseconds after the last call (200 by default).
            try {
                if (_skipEvent)
                    return;

                if (_redrawTimer != null) {
                    _redrawTimer.Stop();
                }
                _redrawTimer = new System.Windows.Threading.DispatcherTimer();
                _redrawTimer.Tick += new EventHandler((s, a) =>
                {
                    try {
                        // Blocks any ReDrawApplication call made during the tick, including calls
                        // from events the resize below may raise; it is cleared in finally.
                        _skipEvent = true;
                        Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InstalledUICulture;
                        Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InstalledUICulture;

                        // The timer is stopped and dropped first, so each scheduled tick runs
                        // once.
                        _redrawTimer.Stop();
                        _redrawTimer = null;

                        IntPtr Hwnd = (IntPtr)_module.ExcelApp.Hwnd;

                        WinAPI.Win32Rect rect = new WinAPI.Win32Rect();
                        WinAPI.GetWindowRect(Hwnd, ref rect);

                        // The window is first set one pixel taller than its measured size and then
                        // restored to that size, which forces a real size change.
                        int resizeValue = rect.Width;

                        int resizeHeight = rect.Height + 1;

                        WinAPI.SetWindowPosFlags f = WinAPI.SetWindowPosFlags.SWP_NOMOVE;

                        // When maximized (checked on Excel's WindowState in designer mode,
                        // otherwise on the active book's WinState), the width also shrinks by
                        // twice the off-screen left margin plus 1. For example, Left -8 and width
                        // 1936 give 1919, and SWP_NOZORDER replaces SWP_NOMOVE so the window is
                        // placed at its own Left and Top.
                        if (_module.Property.IsDesignerMode) {
                            if (_module.ExcelApp.WindowState == XlWindowState.xlMaximized) {
                                resizeValue -= Math.Abs(rect.Left) * 2 + 1;

                                f = WinAPI.SetWindowPosFlags.SWP_NOZORDER;
                            }
                        }
                        else {
                            if (_module.ViewModel.Activebook.WinState == enWindowState.Maximized) {
                                resizeValue -= Math.Abs(rect.Left) * 2 + 1;

                                f = WinAPI.SetWindowPosFlags.SWP_NOZORDER;
                            }
                        }

                        WinAPI.SetWindowPos(Hwnd, (IntPtr)0, rect.Left, rect.Top, resizeValue, resizeHeight, f);
                        WinAPI.SetWindowPos(Hwnd, (IntPtr)0, rect.Left, rect.Top, rect.Width, rect.Height, f);
                        // Keyboard focus returns to Excel's main window after the resize.
                        WinAPI.SetFocus(Hwnd);

                    }
                    catch (Exception e) {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                    }
                    finally {
                        _skipEvent = false;
                        Invalidate();
                    }
                });
                _redrawTimer.Interval = TimeSpan.FromMilliseconds(delay);
                _redrawTimer.Start();
            }
            catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion
        #region 디자이너 자동 생성 코드
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// WPF host docked to fill the pane; its Child is the current viewer, or null while the
        /// pane is hidden.
        /// </summary>
        System.Windows.Forms.Integration.ElementHost elHost;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Errors raised during disposal are logged and swallowed.
            try {
                if (disposing) {
                    if (components != null) {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.elHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elHost
            // 
            this.elHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elHost.Location = new System.Drawing.Point(0, 0);
            this.elHost.Margin = new System.Windows.Forms.Padding(0);
            this.elHost.Name = "elHost";
            this.elHost.Size = new System.Drawing.Size(910, 0);
            this.elHost.TabIndex = 0;
            this.elHost.Text = "elementHost1";
            this.elHost.Child = null;
            // 
            // TPConditionView
            // 
            this.AutoScroll = false;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(910, 0);


            this.Controls.Add(this.elHost);
            this.Font = new System.Drawing.Font("맑은 고딕", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "TPConditionView";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "TPCondition";
            this.ADXBeforeTaskPaneShow += new AddinExpress.XL.ADXBeforeTaskPaneShowEventHandler(this.TPConditionView_ADXBeforeTaskPaneShow);
            this.ADXAfterTaskPaneShow += new AddinExpress.XL.ADXAfterTaskPaneShowEventHandler(this.TPConditionView_ADXAfterTaskPaneShow);
            this.ADXAfterTaskPaneHide += new AddinExpress.XL.ADXAfterTaskPaneHideEventHandler(this.TPConditionView_ADXAfterTaskPaneHide);
            this.ADXKeyFilter += new AddinExpress.XL.ADXKeyFilterEventHandler(this.TPConditionView_ADXKeyFilter);
            this.ADXEnter += new AddinExpress.XL.ADXEnterEventHandler(this.TPConditionView_ADXEnter);
            this.ADXLeave += new AddinExpress.XL.ADXLeaveEventHandler(this.TPConditionView_ADXLeave);
            this.Enter += new System.EventHandler(this.TPConditionView_Enter);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
