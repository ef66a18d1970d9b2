using AddinExpress.MSO;
using AddinExpress.XL;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.Hook;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane;
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Messages the module posts to itself (SendMessage), handled in OnSendMessage
    /// (ConstantsExcelModule.MSG_*).
    /// </summary>
    public enum eMessage
    {
        CreateOnActiveBook = 2025,
        CreateSelectedTaskPane = 2026,
        ShowCurrentBookView = 2027,
        ShowSelectedTaskPane = 2028,
        OnOpenDocumentComplete = 2029,
        OnOpenDocumentCompleteEnd = 2030,
        EnableMenubar = 2031,
        ExecuteSyncAction = 2032,
        EnableAllMenu = 2033,
        ExcelDeActivate = 2034,
        SpecialMenuClick = 2035,
        InitializeUIThread = 2036,
    }

    /// <summary>
    /// The Excel event a sheet-name check was started from.
    /// </summary>
    public enum enCaller
    {
        APP_SHEET_DEACTIVATE_EVENT = 0,
        DLG_ADD_SHEET = 1,
        APP_SHEET_CHANGE_EVENT = 2,
    }

    /// <summary>
    /// The add-in framework part of the module (Excel's application object, registration) and the
    /// API the designer and VBA reach through COMAddIns("belveLia6.ExcelModule").Object.
    /// </summary>
    public partial class AddinModule
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int VK_ESCAPE = 0x1B;

        private MatrixModel _model;
        private BookModel _closebook;

        public override System.ComponentModel.IContainer GetContainer()
        {
            if (this.components == null)
                this.components = new System.ComponentModel.Container();
            return this.components;
        }

        #region ADD-IN EXPRESS ADD-IN REGISTRATION CODE (DO NOT MODIFY THIS CODE!)
        [ComRegisterFunction]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        [ComUnregisterFunction]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }
        #endregion

        public static new AddinModule CurrentInstance
        {
            get { return ADXAddinModule.CurrentInstance as AddinModule; }
        }

        public Excel.Application ExcelApp
        {
            get { return this.HostApplication as Excel.Application; }
        }

        public MatrixProperty Property
        {
            get { return _property; }
        }

        public MatrixModel Model
        {
            get { return _model; }
        }

        public ExcelViewModel ViewModel
        {
            get { return _vm; }
        }

        public XAPI XAPI
        {
            get { return _xapi; }
        }

        public ADXExcelTaskPanesCollectionItem ConditionPane
        {
            get { return tpConditionView; }
        }

        public bool IsRunning
        {
            get { return Property.IsRunning; }
        }

        /// <summary>
        /// Builds the book model and the view model on first use (the first workbook Excel opens or
        /// creates, or the designer's first call).
        /// </summary>
        public void InitExcelModule(bool createViewModel)
        {
            if (_model == null) _model = new MatrixModel(Property);
            if (createViewModel && _vm == null) _vm = new ExcelViewModel(this);
        }

        /// <summary>
        /// Takes the designer's property for this session.
        /// </summary>
        public void SetProperty(MatrixProperty property)
        {
            _property = property;
            Global.Property = property;
            InitExcelModule(true);
            InstallHooks();
        }

        /// <summary>
        /// The hooks on Excel's UI thread, once the mode is known: window activation (CBT, to the mode's
        /// controller), the message queue (ESC cancels a run), Ctrl+P in the viewer, and the deactivation of
        /// the Excel embedded in a host (UseAddin off).
        /// </summary>
        private void InstallHooks()
        {
            if (_hookCBT != null) return;
            _hookCBT = new ExcelHook(this, HookBase.HookType.WH_CBT);
            _hook = new HookEx(HookBase.HookType.WH_GETMESSAGE);
            HookEx.OnHookEvent += ExcelHook_OnHookEvent;
            if (!Property.IsDesignerMode) _hookKeyboard = new KeyboardHook(this, HookBase.HookType.WH_KEYBOARD);
            if (!Property.UseAddin) _hookWndproc = new ExcelWndProc(this, HookBase.HookType.WH_CALLWNDPROC);
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            try
            {
                // The UI thread's dispatcher is the one this message is handled on (Excel's).
                SendMessage((int)eMessage.InitializeUIThread);
                DirectXLExcute();
                if (Global.UseXLAddin)
                {
                    _disTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                    _disTimer.Tick += dispatcherTimer_Tick;
                    _disTimer.Start();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void adxExcelEvents_SheetBeforeDoubleClick(object sender, ADXExcelSheetBeforeEventArgs e)
        {
            try
            {
                if (_vm != null && Property.IsRunning) e.Cancel = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void AdxExcelEvents_WorkbookDeactivate(object sender, object hostObj)
        {
            SendMessage((int)eMessage.ExcelDeActivate);
        }

        #region File / Data commands (forwarded to the view model)
        public void New(string templateURL)
        {
            InitExcelModule(true);
            _vm.New(templateURL);
        }

        /// <summary>
        /// Opens the repository's report (the call the designer module and the hosts make on the add-in).
        /// </summary>
        public void Open(string code, string name, string description, string folderCode)
        {
            InitExcelModule(true);
            _vm.Open(code, name, description, folderCode, DateTime.Now);
        }

        public void Save(bool bNew = false)
        {
            _vm.Save(bNew);
        }

        public void ShowOpenDialog(string fileFilter, int defaultFilterIndex, int folderNameSpace)
        {
            InitExcelModule(true);
            _vm.ShowOpenDialog(fileFilter, defaultFilterIndex, folderNameSpace, false);
        }

        public void ShowSaveDialog(string filename, string fileDesc, string fileFilter, int defaultFilterIndex, int folderNameSpace)
        {
            _vm.ShowSaveDialog(filename, fileDesc, fileFilter, defaultFilterIndex, folderNameSpace, false, false, true);
        }

        public void ShowSheetProperty()
        {
            _vm.ShowEASELDialog(Common.enDialogs.enEASELSheetProperty);
        }

        public void ShowRefreshProperty()
        {
            _vm.ShowRefreshProperty();
        }

        public void ShowDatasetWindow(bool isNew, enDataSourceType sourceType)
        {
            _vm.ShowDatasetWindow(isNew, sourceType);
        }

        /// <summary>
        /// Refreshes every dataset of the active book (the Data refresh button).
        /// </summary>
        public void RefreshData()
        {
            RefreshData("", "", false);
        }

        public StatusInfoArgs RefreshData(string bookCode, string sheetCode, bool isWait = false)
        {
            return _vm.RefreshData(bookCode, sheetCode, isWait);
        }

        public void Cancel()
        {
            if (_vm != null) _vm.Cancel();
        }

        public void ExportFile(ExportFileFormat fileFormat, string fileName)
        {
            _vm.ExportFile(fileFormat, fileName);
        }

        public void ExportFileEx(ExportFileFormat fileFormat, string fileName, string dsName = "", bool isRaiseOnExportComplete = true, bool isScheduler = false)
        {
            _vm.ExportFileEx(fileFormat, fileName, dsName, isRaiseOnExportComplete, isScheduler);
        }

        public void PrintOut()
        {
            _vm.PrintOut();
        }

        /// <summary>
        /// After a login: the designer's and the style's common modules (xlam add-ins beside the add-in) are opened
        /// into Excel; each opens once per session.
        /// </summary>
        public void AddCommonModule()
        {
            OpenCommonModule(Common.enCommonModule.moduleDesigner, "");
            OpenCommonModule(Common.enCommonModule.moduleStyle, "");
        }

        public object MacroCall(string macroName, object param1 = null, object param2 = null, object param3 = null, object param4 = null, object param5 = null,
            object param6 = null, object param7 = null, object param8 = null, object param9 = null, object param10 = null,
            object param11 = null, object param12 = null, object param13 = null, object param14 = null, object param15 = null,
            object param16 = null, object param17 = null, object param18 = null, object param19 = null, object param20 = null,
            object param21 = null, object param22 = null, object param23 = null, object param24 = null, object param25 = null,
            object param26 = null, object param27 = null, object param28 = null, object param29 = null, object param30 = null)
        {
            return _vm.MacroCall(macroName, param1, param2, param3, param4, param5, param6, param7, param8, param9, param10,
                param11, param12, param13, param14, param15, param16, param17, param18, param19, param20,
                param21, param22, param23, param24, param25, param26, param27, param28, param29, param30);
        }

        public object MacroCallEx(string macroName, object param1 = null, object param2 = null, object param3 = null, object param4 = null, object param5 = null,
            object param6 = null, object param7 = null, object param8 = null, object param9 = null, object param10 = null,
            object param11 = null, object param12 = null, object param13 = null, object param14 = null, object param15 = null,
            object param16 = null, object param17 = null, object param18 = null, object param19 = null, object param20 = null,
            object param21 = null, object param22 = null, object param23 = null, object param24 = null, object param25 = null,
            object param26 = null, object param27 = null, object param28 = null, object param29 = null, object param30 = null)
        {
            return _vm.MacroCallEx(macroName, param1, param2, param3, param4, param5, param6, param7, param8, param9, param10,
                param11, param12, param13, param14, param15, param16, param17, param18, param19, param20,
                param21, param22, param23, param24, param25, param26, param27, param28, param29, param30);
        }
        #endregion

        /// <summary>
        /// The condition pane of the active book; created when missing and create is true.
        /// </summary>
        public TPConditionView GetConditionView(bool create)
        {
            var view = tpConditionView.TaskPaneInstance as TPConditionView;
            if (view == null && create) view = tpConditionView.CreateTaskPaneInstance() as TPConditionView;
            return view;
        }

        /// <summary>
        /// Enabled state of the ribbon control with this id (false when there is none).
        /// </summary>
        public bool GetRibbonControlEnabled(string id)
        {
            foreach (var c in GetContainer().Components)
            {
                var ctl = c as ADXRibbonControl;
                if (ctl != null && ctl.Id == id) return ctl.Enabled;
            }
            return false;
        }
    }
}
