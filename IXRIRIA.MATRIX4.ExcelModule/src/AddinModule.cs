/*
 * Excel add-in entry point that a host process drives through COM-visible methods. AttachAppWindow
 * reads the Excel major version, installs a CBT window hook when that version is 15 or higher, and
 * creates an ExcelWindowController for the given host window handle. AttachActiveWindow, SetSize,
 * SetFocusApplication and DetachAppWindow are passed straight to that controller, so
 * AttachAppWindow or SetExcelHook must have run first. Hook messages, the pivot field list ribbon
 * toggle and sheet selection changes are also routed to the controller. The shared ApplicationInfo
 * holds the version and the print preview and Excel menu flags.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Extensibility;
using AddinExpress.MSO;
using System.Resources;

using Microsoft.Office.Core;
using System.Runtime.InteropServices.ComTypes;
using IXRIRIA.MATRIX4.ExcelModule.Controller;
using IXRIRIA.MATRIX4.ExcelModule.Util;

namespace IXRIRIA.MATRIX4.ExcelModule
{
  /// <summary>
  /// Holder for per-attach state that AddinModule reads and passes to ExcelWindowController; every
  /// value starts at zero or false.
  /// </summary>
  public class ApplicationInfo
  {
    int _version = 0;
    public int Version
    {
      get { return _version; }
      set { _version = value; }
    }

    int _hWnd = 0;
    public int hWnd
    {
      get { return _hWnd; }
      set { _hWnd = value; }
    }

    UInt32 _processID = 0;
    public UInt32 ProcessID
    {
      get { return _processID; }
      set { _processID = value; }
    }

    bool _IsPrintPreview = false;
    public bool IsPrintPreview
    {
      get { return _IsPrintPreview; }
      set { _IsPrintPreview = value; }
    }

    bool _IsShowExcelMenu = false;
    public bool IsShowExcelMenu
    {
      get { return _IsShowExcelMenu; }
      set { _IsShowExcelMenu = value; }
    }
  }

  /// <summary>
  /// ProgId and Guid identify the add-in for COM registration, which AddinRegister and
  /// AddinUnregister hand to Add-in Express.
  /// </summary>
  [
  ProgId("MATRIX4.ExcelModule"),
  Guid("EBACFBF0-0F0B-420C-B06D-13E23575C8A0")
  ]
  public class AddinModule : ADXAddinModule
  {
    #region Excel window fields
    /// <summary>
    /// The current CBT hook; it is replaced on each AttachAppWindow or SetExcelHook and disposed at
    /// shutdown.
    /// </summary>
    HookEx _hookCBT;
    /// <summary>
    /// Created in AddinInitialize and created again in AttachAppWindow, which resets both flags to
    /// false.
    /// </summary>
    ApplicationInfo _appInfo;
    private AddinExpress.MSO.ADXRibbonCommand cmdPivotFieldList;
    /// <summary>
    /// Null until AttachAppWindow or SetExcelHook succeeds; most COM-visible methods use it without
    /// a null check.
    /// </summary>
    ExcelWindowController _controller;
    #endregion
    public AddinModule()
      : base()
    {
      System.Windows.Forms.Application.EnableVisualStyles();
      this.InitializeComponent();
    }

    #region - MATRIX VSTO
    [ComVisible(true)]
    public bool IsPrintPreview
    {
      get
      {
        return _appInfo.IsPrintPreview;
      }
      set
      {
        _appInfo.IsPrintPreview = value;
      }
    }

    [ComVisible(true)]
    public bool IsShowExcelMenu
    {
      get
      {
        return _appInfo.IsShowExcelMenu;
      }
      set
      {
        _appInfo.IsShowExcelMenu = value;
        // Setting the flag also notifies the controller at once, so the menu state changes without
        // a further call.
        this._controller.ShowExcelMenu(_appInfo.IsShowExcelMenu);
      }
    }
    #endregion

    public bool IsShowPivotFieldList
    {
      get
      {
        bool _isshown = false;

        Microsoft.Office.Core.CommandBars objCmdBars = null;

        try
        {
          objCmdBars = this.ExcelApp.CommandBars;
          // GetPressedMso is called by name through InvokeHelper; any failure is logged and
          // reported as not shown (false).
          _isshown = (bool)InvokeHelper.InvokeMethod(objCmdBars, "GetPressedMso", new object[] { "PivotFieldListShowHide" });
        }
        catch (Exception exc)
        {
          MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, exc.ToString());
        }
        finally
        {
          // The CommandBars wrapper is released in finally, so the reference is dropped whether or
          // not the call succeeded.
          if (objCmdBars != null)
            System.Runtime.InteropServices.Marshal.ReleaseComObject(objCmdBars);
        }
        return _isshown;
      }
    }

    // MATRIX Designer Ui
    public bool IsDesigner
    {
      // The flag is static on HookEx, so it is shared by every hook instance and survives the
      // creation of a new HookEx.
      get { return HookEx.IsDesigner; }
      set { HookEx.IsDesigner = value; }
    }

    #region Component Designer generated code

    /// <summary>
    /// Required by Designer
    /// </summary>
    private System.ComponentModel.IContainer components;
    private AddinExpress.MSO.ADXExcelAppEvents adxExcelEvents;

    /// <summary>
    /// Required by Designer support - do not modify
    /// the following method
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.adxExcelEvents = new AddinExpress.MSO.ADXExcelAppEvents(this.components);
      this.cmdPivotFieldList = new AddinExpress.MSO.ADXRibbonCommand(this.components);

			// 
			// adxExcelEvents
			// 
			this.adxExcelEvents.SheetSelectionChange += new AddinExpress.MSO.ADXExcelSheet_EventHandler(this.adxExcelEvents_SheetSelectionChange);

			// 
			// cmdPivotFieldList (ADXRibbonCommand)
			// 
			this.cmdPivotFieldList.ActionTarget = AddinExpress.MSO.ADXRibbonCommandTarget.ToggleButton;
			this.cmdPivotFieldList.Id = "5746";
			this.cmdPivotFieldList.IdMso = "PivotFieldListShowHide";
			this.cmdPivotFieldList.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
			this.cmdPivotFieldList.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.cmdPivotFieldList_OnAction);
      this.cmdPivotFieldList.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.cmdPivotFieldList_PropertyChanging);

      this.AddinName = "IXRIRIA.MATRIX4.ExcelModule";
      this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
      this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
      this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
      this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);

    }

    #endregion

    public override System.ComponentModel.IContainer GetContainer()
    {
      // Creates the container on demand, so callers get one even if this runs before
      // InitializeComponent has set it.
      if (this.components == null)
        this.components = new System.ComponentModel.Container();
      return this.components;
    }

    #region ADD-IN EXPRESS ADD-IN REGISTRATION CODE (DO NOT MODIFY THIS CODE!)

    [System.Runtime.InteropServices.ComRegisterFunction()]
    public static void AddinRegister(System.Type t)
    {
      ADXAddinModule.ADXRegister(t);
    }

    [System.Runtime.InteropServices.ComUnregisterFunction()]
    public static void AddinUnregister(System.Type t)
    {
      ADXAddinModule.ADXUnregister(t);
    }

    public override void UninstallControls()
    {
      base.UninstallControls();
    }
    #endregion

    // This is a reference to your generated Add-In object
    // use this object to access Excel's Application object
    public static AddinModule CurrentInstance
    {
      get
      {
        // Null when the current Add-in Express module is not an AddinModule, because the cast uses
        // as.
        return ADXAddinModule.CurrentInstance as AddinModule;
      }
    }

    // The reference to Excel's Application object
    public Microsoft.Office.Interop.Excel.Application ExcelApp
    {
      get
      {
        // Null when the host application is not an Excel Application, because the cast uses as.
        return this.HostApplication as Microsoft.Office.Interop.Excel.Application;
      }
    }

    private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
    {
    }

    [ComVisible(true)]
    public void AttachAppWindow(int hwndHost)
    {
      try
      {
        _appInfo = new ApplicationInfo();
        // The version string is parsed with the invariant culture, so a dot decimal works under
        // any locale; for example "16.0" becomes 16.0 and then 16 after truncation.
        _appInfo.Version = (int)Convert.ToDouble(ExcelApp.Version, System.Globalization.CultureInfo.InvariantCulture);

        if (15 <= _appInfo.Version)
        {
          // OnHookEvent is static: the hook and handler of an earlier call are released first, so
          // calling again leaves one hook and one handler.
          if (_hookCBT != null) _hookCBT.Dispose();
          _hookCBT = new HookEx(HookEx.HookType.WH_CBT);
          HookEx.OnHookEvent -= HookEx_OnHookEvent;
          HookEx.OnHookEvent += new EventHandler<HookEventArgs>(HookEx_OnHookEvent);
        }

        _controller = new ExcelWindowController(this, _appInfo, this.ExcelApp, (IntPtr)hwndHost);
        MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.PER, String.Format("AttachAppWindow {0}\n", hwndHost));
      }
      catch (Exception exc)
      {
        // Errors are logged but not rethrown, so the COM caller sees success and _controller keeps
        // its earlier value or stays null.
        MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, exc.ToString());
      }
    }

    [ComVisible(true)]
    public void SetPrintPreview(bool value)
    {
      IsPrintPreview = value;
    }

    [ComVisible(true)]
    public void SetShowExcelMenu(bool value)
    {
      // Goes through the property so that the controller is notified as well.
      IsShowExcelMenu = value;
    }

    [ComVisible(true)]
    public void AttachActiveWindow(int hwndWnd)
    {
      MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.DBG, "AttachActiveWindow start");
      // Needs a controller from AttachAppWindow or SetExcelHook; the handle is passed on as an
      // IntPtr.
      _controller.AttachActiveWindow((IntPtr)hwndWnd);
      MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.PER, String.Format("AttachActiveWindow {0}\n", hwndWnd));
    }

    public int AttachActiveWorkbook(Microsoft.Office.Interop.Excel.Workbook wb)
    {
      int hwndHost = 0;
      hwndHost = _controller.AttachActiveWindow(wb);
      return hwndHost;
    }

    [ComVisible(true)]
    public void DetachAppWindow(int hwndWnd)
    {
      _controller.DetachAppWindow((IntPtr)hwndWnd);
    }

    [ComVisible(true)]
    public void SetSize()
    {
      _controller.SetSize();
    }

    [ComVisible(true)]
    public void SetFocusApplication()
    {
      MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.DBG, "SetFocusApplication start");
      _controller.SetFocusApplication();
      _controller.SetSize();
      MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.DBG, "SetFocusApplication end");
    }

    /// <summary>
    /// Designer-mode setup: installs the same hook as AttachAppWindow, but the controller gets no
    /// host window (IntPtr.Zero), and both the controller and the static HookEx flag are set to
    /// designer. It relies on _appInfo from AddinInitialize and does nothing when the version is
    /// below 15.
    /// </summary>
    public void SetExcelHook()
    {
      if (15 <= _appInfo.Version)
      {
        // HookCBT
        if (_hookCBT != null) _hookCBT.Dispose();
        _hookCBT = new HookEx(HookEx.HookType.WH_CBT);
        HookEx.OnHookEvent -= HookEx_OnHookEvent;
        HookEx.OnHookEvent += new EventHandler<HookEventArgs>(HookEx_OnHookEvent);

        _controller = new ExcelWindowController(this, _appInfo, this.ExcelApp, IntPtr.Zero);

        _controller.IsDesigner = true;
        IsDesigner = true;
      }
    }

    private void HookEx_OnHookEvent(object sender, HookEventArgs e)
    {
      // Forwards each CBT hook message to whichever controller is current when the message
      // arrives.
      _controller.OnHookMessage(e);
    }

    /// <summary>
    /// Collecting twice with finalizers in between lets COM wrappers freed by the first pass be
    /// finalized so their references to the application are released before shutdown. The CBT
    /// hook and its handler are released first.
    /// </summary>
    private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
    {
      if (_hookCBT != null) _hookCBT.Dispose();
      HookEx.OnHookEvent -= HookEx_OnHookEvent;
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      GC.WaitForPendingFinalizers();
    }

    private void cmdPivotFieldList_OnAction(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed, AddinExpress.MSO.ADXCancelEventArgs e)
    {
      try
      {
        // The toggle can fire before any host has attached, so a missing controller is skipped
        // rather than treated as an error.
        if (null != _controller)
          _controller.ShowPivotFieldList(pressed);
      }
      catch (Exception exc)
      {
        MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, exc.ToString());
      }
    }

    private void cmdPivotFieldList_PropertyChanging(object sender, AddinExpress.MSO.ADXRibbonPropertyChangingEventArgs e)
    {
    }

    private void AddinModule_AddinInitialize(object sender, EventArgs e)
    {
      _appInfo = new ApplicationInfo();
      // Uses the same invariant-culture parse as AttachAppWindow, so SetExcelHook can check the
      // version before any attach.
      _appInfo.Version = (int)Convert.ToDouble(ExcelApp.Version, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// SheetSelectionChange handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="sheet">sheet</param>
    /// <param name="range">range</param>
    private void adxExcelEvents_SheetSelectionChange(object sender, object sheet, object range)
    {
      // Only while the Excel menu is shown: if the active Excel window is not the foreground
      // window, the controller's root window is brought to the front and focus and size are
      // applied again.
      if (true == _appInfo.IsShowExcelMenu)
      {
        IntPtr hActive = WinAPI.GetForegroundWindow();
        Microsoft.Office.Interop.Excel.Window wnd = ExcelApp.ActiveWindow;
        // hWnd is read by name through InvokeHelper and compared with the foreground handle as
        // ints.
        int hWnd = (int)InvokeHelper.GetPropertyValue(wnd, "hWnd");
        if (hWnd != (int)hActive)
        {
          WinAPI.SetForegroundWindow((int)_controller.HwndRoot);
          SetFocusApplication();
        }
      }
    }

	}
}
