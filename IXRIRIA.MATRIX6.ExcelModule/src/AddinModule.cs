/*
 * An Excel COM add-in module built on Add-in Express, declaring the ribbon controls, context
 * menus, task pane manager, Windows hooks and shared state used by the rest of this partial class.
 * Its constructor looks at the host process command line first and fully initializes only when the
 * text "/automation -Embedding" appears in it; otherwise it returns right after the start log
 * entry. Full initialization applies the configured language and Excel culture, builds the
 * designer components, publishes the settings object through Global.Property and subscribes to the
 * task pane manager's before-instance-create event.
 */
using AddinExpress.MSO;
using AddinExpress.XL;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.ExcelModule.Common;
using IXRIRIA.MATRIX6.ExcelModule.Hook;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.MATRIX6.WorkFlowCore;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule
{
	[Guid("FB171952-C83A-4BCD-8230-1722F683D5BA")]
	[ProgId("belveLia6.ExcelModule")]
	public partial class AddinModule : ADXAddinModule
	{
		/// <summary>
		/// Registry path and subkey names, exposed as public constants so other code can refer to
		/// the same locations.
		/// </summary>
		public const string RegistrySubKey = @"Software\IXRIRIA\belveLia";
		public const string RegistrySubKeyGXLAddin = "GXLAddin";
		public const string RegistrySubKeyProperty = "Property";

		#region Members
		private uint _processID;
		private WorkbookClosedMonitor _bookMonitor;

		private HookEx _hook;
		private ExcelHook _hookCBT;
		private ExcelWndProc _hookWndproc;
		private KeyboardHook _hookKeyboard;
		private MouseHook _hookMouse;

		private Dictionary<int, SubClass> _subclasses;
		private XAPI _xapi;
		private BookHelper _bookHelper;
		private frmContainer _frmPopup;

		private object lockObject = new object();
		private bool _innerCreateTaskpane = false;
		private bool _closeCreateTaskpane = false;

		private ADXRibbonTab mtxRibbonTab;
		private ADXExcelAppEvents adxExcelEvents;
		private ADXRibbonButton btnLogin;
		private System.Windows.Forms.ImageList imglist;
		private ADXRibbonButton btnOption;
		private ADXRibbonButton adxRibbonButton1;
		private ADXRibbonSplitButton btnASDK;
		private ADXRibbonMenu adxRibbonMenu2;
		private ADXRibbonButton btnFixReport;
		private ADXRibbonButton adxRibbonButton4;
		private ADXRibbonButton adxRibbonButton5;
		private ADXRibbonButton adxRibbonButton6;
		private ADXRibbonGroup grupData;
		private ADXRibbonButton btnDatasetEdit;
		private ADXRibbonGroup grupTool;
		private ADXRibbonGroup grupInfo;
		private System.Windows.Forms.ImageList iml16;
		private ADXRibbonGroup grupFile;
		private ADXRibbonButton btnOpen;
		private ADXRibbonButton btnSave;
		private ADXRibbonButton btnSaveAs;
		private ADXRibbonButton btnQueryEditory;
		private ADXExcelTaskPanesManager TPManager;
		public ADXExcelTaskPanesCollectionItem TPCollectionItemDatasetManager;
		private ADXRibbonButton btnNew;
		private ADXRibbonBox adxRibbonBox1;
		private ADXRibbonButton btnDataRefresh;
		private ADXContextMenu ExcelContextMenu;
		private ADXCommandBarButton btnSheetCopy;
		private ADXExcelTaskPanesCollectionItem tpConditionView;
		private ADXRibbonButton btnConditionDesign;
		private ADXRibbonButton btnSKI;
		private System.ComponentModel.IContainer components;
		private ADXContextMenu ContextMenuCell;
		private ADXCommandBarButton btnActionPlan;
		private ADXCommandBarButton btnDataContext;
		private ADXCommandBarButton btnExecutePlanContext;
		private ADXCommandBarPopup btnbelveLiaGroup;
		private ADXRibbonButton btnEPA;
		private ADXRibbonButton btnICheck;
		private ADXRibbonButton btnReportUtility;
		private ADXRibbonButton btnWorkFlow;
		private System.Windows.Forms.ImageList imageList6;
		private ADXRibbonSplitButton btnSplitDataSet;
		private ADXRibbonMenu adxRibbonMenu1;
		private ADXRibbonButton btnDataSetManager;
		private ADXRibbonButton btnDatasetPlan;
		private ADXRibbonButton btnDBbot;
		/// <summary>
		/// Holds the delegate the constructor attaches to TPManager, so the same instance stays
		/// reachable after subscription.
		/// </summary>
		private ADXBeforeTaskPaneInstanceCreateEventHandler TPInstanceCreateEventHandler = null;
		private object _btnObj;
		private ADXRibbonSplitButton btnSplitModule;
		private ADXRibbonMenu adxRibbonMenu3;
		private ADXRibbonButton btnVBAEditor;
		private ADXRibbonButton btnModuleEditor;
		private string _btnId;
		#endregion

		#region Properties

		/// <summary>
		/// Created with the field initializer, so it already exists when the constructor body reads
		/// LanguageCode and hands it to Global.Property.
		/// </summary>
		private MatrixProperty _property = new MatrixProperty();
		#endregion

		#region ViewModel
		private ExcelViewModel _vm = null;
		public UI.DatasetManagerWindow dsManager = null;
		#endregion

		readonly object _calculatorLock = new object();

		string m_ActiveSheetPreviousName;
		int m_DeactivatedSheetIndex;
		string m_ActiveSheetName;

		private System.Windows.Threading.DispatcherTimer _disTimer = null;

		/// <summary>
		/// The start log entry is always written, but the end log entry is skipped when the early
		/// return is taken.
		/// </summary>
		public AddinModule()
		{
			MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, "#MATRIX_MODULE_LOAD_START#");
			try
			{
				try
				{
					var p = System.Diagnostics.Process.GetCurrentProcess();
					var cmd = Utils.GetCommandLine(p);
					// When the command line lacks this text, the constructor returns here, so
					// language setup, InitializeComponent and the task pane subscription never run
					// and the designer-declared fields stay unset.
					if (cmd.IndexOf("/automation -Embedding") < 0)
					{
						return;
					}
				}
				catch (Exception ex)
				{
					// A failure reading the command line is only logged; initialization then
					// continues as if the process had been started with the expected arguments.
					MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, "AddinModule Initialize : " + ex.ToString());
				}
				// The language is applied before InitializeComponent, so it is in effect when the
				// components are built.
				LanguageManager.SetLanguage(_property.LanguageCode);
				var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
				XLCultureHelper.SetXLCulture();
				
				System.Windows.Forms.Application.EnableVisualStyles();

				InitializeComponent();

				// Shares this instance, so changes made through Global.Property and through
				// _property affect the same object.
				Global.Property = _property;
				TPInstanceCreateEventHandler = new ADXBeforeTaskPaneInstanceCreateEventHandler(TPManager_ADXBeforeTaskPaneInstanceCreate);
				// TPManager has no field initializer, so this subscription depends on
				// InitializeComponent having assigned it; moving these lines above that call would
				// dereference null.
				TPManager.ADXBeforeTaskPaneInstanceCreate += TPInstanceCreateEventHandler;
			}
			catch (Exception ex)
			{
				// Any other failure during setup is logged rather than rethrown, so the add-in
				// object is still constructed, possibly with only part of its setup done.
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, "AddinModule Initialize : " + ex.ToString());
			}
			MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, "#MATRIX_MODULE_LOAD_END#");
		}
		/// <summary>
		/// Public flag that starts as false; nothing in this constructor changes it.
		/// </summary>
		public bool IsDirectXLExcute = false;
	}
}
