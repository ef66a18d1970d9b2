using System;
using IXRIRIA.MATRIX4.ExcelModule.Util;

namespace IXRIRIA.MATRIX4.ExcelModule.Controller
{
    /// <summary>
    /// Keeps Excel's workbook window inside the host window (HwndRoot): moves the windows there
    /// (ExcelWindowInfo), sizes them to the host, hands the focus back, shows the pivot field list
    /// in the host and opens further windows on a workbook with its sheets' view settings.
    /// </summary>
    public class ExcelWindowController
    {
        private const int HCBT_ACTIVATE = 5;

        private readonly AddinModule _module;
        private readonly ApplicationInfo _appInfo;
        private readonly Microsoft.Office.Interop.Excel.Application _xlapp;
        private readonly ExcelWindowManager _windowManager;
        private ExcelWindowInfo _windowInfo;
        private IntPtr _hwndRoot;

        public ExcelWindowController(AddinModule module, ApplicationInfo appInfo, Microsoft.Office.Interop.Excel.Application xlapp, IntPtr hwndHost)
        {
            _module = module;
            _appInfo = appInfo;
            _xlapp = xlapp;
            _windowManager = new ExcelWindowManager(xlapp);
            _appInfo.hWnd = xlapp.Hwnd;
            if (hwndHost != IntPtr.Zero) AttachActiveWindow(hwndHost);
        }

        /// <summary>
        /// The host window Excel is shown in (zero in designer mode).
        /// </summary>
        public IntPtr HwndRoot
        {
            get { return _hwndRoot; }
        }

        public bool IsDesigner { get; set; }

        /// <summary>
        /// Shows or hides Excel's own ribbon.
        /// </summary>
        public void ShowExcelMenu(bool show)
        {
            _xlapp.ExecuteExcel4Macro(string.Format("SHOW.TOOLBAR(\"Ribbon\",{0})", show ? "True" : "False"));
        }

        /// <summary>
        /// Moves the active workbook window into the given host window; a window attached before
        /// goes back to Excel.
        /// </summary>
        public void AttachActiveWindow(IntPtr hwndHost)
        {
            if (_windowInfo != null) _windowInfo.Detach();
            _hwndRoot = hwndHost;
            _windowInfo = new ExcelWindowInfo((IntPtr)_appInfo.hWnd, hwndHost, _appInfo.Version);
            _windowInfo.SetParent();
            SetSize();
        }

        /// <summary>
        /// Opens a new window on the workbook that keeps each sheet's view settings and returns its
        /// handle (zero when no window was opened).
        /// </summary>
        public int AttachActiveWindow(Microsoft.Office.Interop.Excel.Workbook wb)
        {
            wb.Activate();
            Microsoft.Office.Interop.Excel.Window wnd = _windowManager.NewWindow(_xlapp.ActiveWindow);
            if (wnd == null) return 0;
            return (int)InvokeHelper.GetPropertyValue(wnd, "Hwnd");
        }

        public void DetachAppWindow(IntPtr hwndHost)
        {
            if (_windowInfo == null || _windowInfo.hwndHost != hwndHost) return;
            _windowInfo.Detach();
            _windowInfo = null;
            _hwndRoot = IntPtr.Zero;
        }

        /// <summary>
        /// Fits the attached windows to the host's client area.
        /// </summary>
        public void SetSize()
        {
            if (_windowInfo == null || _hwndRoot == IntPtr.Zero) return;
            WinAPI.Win32Rect rc;
            WinAPI.GetClientRect(_hwndRoot, out rc);
            WinAPI.MoveWindow(_windowInfo.hwndAttached, 0, 0, rc.Right - rc.Left, rc.Bottom - rc.Top, true);
            if (_windowInfo.IsShowPivotFieldList && _windowInfo.hwndPivotHost != IntPtr.Zero)
                WinAPI.SetWindowPos(_windowInfo.hwndPivotHost, IntPtr.Zero, 0, 0, 0, 0, WinAPI.SetWindowPosFlags.SWP_NOSIZE | WinAPI.SetWindowPosFlags.SWP_NOZORDER);
        }

        public void SetFocusApplication()
        {
            if (_windowInfo != null) WinAPI.SetFocus(_windowInfo.hwndAttached);
        }

        /// <summary>
        /// The pivot field list toggle: when shown, its window is moved into the host.
        /// </summary>
        public void ShowPivotFieldList(bool pressed)
        {
            if (_windowInfo == null) return;
            _windowInfo.IsShowPivotFieldList = pressed;
            if (pressed) _windowInfo.FindPivotFieldListWindow(15 <= _appInfo.Version ? "PivotTable Fields" : "PivotTable Field List");
            SetSize();
        }

        /// <summary>
        /// CBT hook: when Excel activates its hidden main window, the host is brought back to the
        /// front instead (nothing to do in designer mode, where Excel keeps its own window).
        /// </summary>
        public void OnHookMessage(HookEventArgs e)
        {
            if (IsDesigner || _windowInfo == null) return;
            if (e.message == HCBT_ACTIVATE && (IntPtr)e.wparam == _windowInfo.hWndXL)
                WinAPI.SetForegroundWindow(_hwndRoot);
        }
    }
}
