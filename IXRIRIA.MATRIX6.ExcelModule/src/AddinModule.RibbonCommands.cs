/*
 * Handles ribbon commands and Excel application events for the add-in, keeping the view model, the
 * ribbon buttons and the condition pane in step with the active workbook and sheet. A ribbon click
 * only stores the control and its id and posts eMessage.SpecialMenuClick. ButtonProcess later
 * switches on that id to open dialogs, refresh data, run workbook macros through MacroCallEx or
 * _vm.MacroCall, or start external tools. The workbook and sheet activation handlers look up the
 * BookModel and SheetModel through _vm, update the ribbon through EnableMenubar and raise the view
 * model's activation events. ShutDown disposes the model, the view model and the hooks, and runs
 * from AddinBeginShutdown.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.ExcelModule.Common;
using IXRIRIA.MATRIX6.ExcelModule.Hook;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using Excel = Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;
using Button = System.Windows.Forms.Button;
using Clipboard = System.Windows.Clipboard;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using IDataObject = System.Windows.Forms.IDataObject;
using MessageBox = System.Windows.Forms.MessageBox;
using Point = System.Windows.Point;
using Process = System.Diagnostics.Process;
namespace IXRIRIA.MATRIX6.ExcelModule
{
    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.MATRIX6.ExcelModule.Model;
    using IXRIRIA.MATRIX6.ExcelModule.UI;
    using IXRIRIA.MATRIX6.DesignerModule.Common;
    using IXRIRIA.MATRIX6.DesignerModule.Helper;
    using IXRIRIA.MATRIX6.DesignerModule.Model;
    using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
    using IXRIRIA.MATRIX6.DesignerModule.Util;
    using IXRIRIA.MATRIX6.DesignerModule.Views;
    using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
    using Microsoft.CSharp.RuntimeBinder;
    using System.Activities;
    using iCANVAS.Dialog;
    using System.Media;
    using IXRIRIA.ZENRELIO.Core;
    using System.Windows.Interop;
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Delegates to the view model and always passes false as its only argument; _vm decides
        /// what that flag changes.
        /// </summary>
        public bool CheckApplicationEditing_Ver6()
        {
            return _vm.CheckApplicationEditing_Ver6(false);
        }

        /// <summary>
        /// Runs one ribbon command chosen by control id. Called with the id stored by btn_OnClick,
        /// after eMessage.SpecialMenuClick is handled. Every exception is logged and swallowed, so a failing
        /// command never reaches Excel.
        /// </summary>
        private void ButtonProcess(string id )
        {
            // The caller's culture is captured before the try block so that the finally block can
            // restore it even when SheetNameChange or the command throws.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // APP_SHEET_CHANGE_EVENT is the code used before a command. SheetDeactivate passes
                // APP_SHEET_DEACTIVATE_EVENT and SheetActivate passes DLG_ADD_SHEET to the same method.
                SheetNameChange((int)enCaller.APP_SHEET_CHANGE_EVENT);
                // The thread culture is switched to en-US for the command and is restored
                // when the command ends.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // An id that is not listed falls to default and does nothing. Several ids share a
                // branch: idDataRefresh_wrapped, idDataRefresh and idDataRefreshCurrent all call
                // the parameterless RefreshData.
                switch (id)
                {
                case "idNew":
                    New(Property.TemplateURL);
                    break;
                case "idOpen":
                    ShowOpenDialog(LanguageManager.lblFileFilter, 0, Property.FolderNameSpace);
                    break;
                case "idSave":
                    Save();
                    break;
                case "idSaveAs":
                    // Save As takes the active book's name and description, so with no active book
                    // the command is skipped without any message.
                    if (_vm.Activebook != null)
                        ShowSaveDialog(_vm.Activebook.Name, _vm.Activebook.Description, LanguageManager.lblSaveFileFilter, 0, Property.FolderNameSpace);
                    break;
                case "idSheetProperty":
                    ShowSheetProperty();
                    break;
                case "idOption":
                    _vm.ShowEASELDialog(enDialogs.enOption);
                    break;
                case "idDataRefresh_wrapped":
                case "idDataRefresh":
                case "idDataRefreshCurrent":
                    RefreshData();
                    break;
                case "idRefreshAll":
                    // idRefreshAll calls the view model directly with two empty strings, false and
                    // then true, instead of the local RefreshData used by the other refresh ids.
                    _vm.RefreshData("", "", false, true);
                    break;
                case "idLogin":
                    _vm.ShowEASELDialog(enDialogs.enEASELLogin);
                    // After the login dialog closes, the main menu is re-enabled only in XL add-in
                    // mode. The login button is hidden only when Property.IsLogin is true, so a
                    // dialog closed without logging in leaves the button visible.
                    if (Global.UseXLAddin)
                    {
                        EnableMainMenu();
                    }

                    if (Property.IsLogin)
                    {
                        btnLogin.Visible = false;
                    }
                    break;
                case "idDataSet_wrapped":
                    // The dataset under the active cell selects the window mode: when
                    // GetCurrentDataset finds none for the cell, ShowDatasetWindow receives true
                    // as its first argument.
                    Range range = ExcelApp.ActiveCell;
                    DatasetModel ds = ViewModel.DSViewModel.GetCurrentDataset(
                                                ViewModel.DSViewModel.Book, range);
                    ShowDatasetWindow(ds == null, enDataSourceType.DB);
                    break;
                case "idDBbot":
                    // Same steps as idDataSet_wrapped: the active cell's dataset is looked up and
                    // its absence is passed on, with the DB source type.
                    Range dbRange = ExcelApp.ActiveCell;
                    DatasetModel dbDs = ViewModel.DSViewModel.GetCurrentDataset(
                                                ViewModel.DSViewModel.Book, dbRange);
                    ShowDatasetWindow(dbDs == null, enDataSourceType.DB);
                    break;
                case "idDatasetManager":
                    ShowNewDatasetManager("");
                    break;
                case "idQueryEditor":
                    ShowQueryEditor();
                    break;
                case "idSetting":
                    ShowRefreshProperty();
                    break;
                case "idFixReport":
                    {
                        // Runs the ASDK macro on the active sheet. CallASDK then carries refresh
                        // actions and control viewer data over to whichever sheet is active after
                        // the macro.
                        CallASDK(enASDKType.FixedReport);
                        break;
                    }

                case "ConditionDesign":
                    // All menus are disabled before the condition designer opens.
                    EnableAllMenu(false);
                    ShowConditionDesigner();
                    break;

                case "idExecutePlan":
                    ViewModel.ShowExecutePlan();
                    break;

                case "idActionPlan":
                case "idWorkFlow":
                    ViewModel.ShowActionPlan();
                    break;

                case "SKIReport":
                    // The macro name is followed by thirty Type.Missing values, which fill every
                    // remaining argument of MacroCallEx.
                    MacroCallEx("Ribbon_FormingReport", Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing);
                    break;

                case "idEPA":
                    MacroCallEx("Show_ReportAnalysis", Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing);
                    break;

                case "idUtility":
                    MacroCallEx("Show_ReportUtils", Type.Missing, Type.Missing, Type.Missing,
                       Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                       Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                       Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                       Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                       Type.Missing, Type.Missing, Type.Missing);
                    break;

                case "idICheck":
                    {
                        string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                        UriBuilder uri = new UriBuilder(codeBase);
                        string path = Uri.UnescapeDataString(uri.Path);
                        // The executable is expected in MatrixProperty.AssemblyDirectory. If it is
                        // missing, Process.Start throws and the outer catch logs the error.
                        string strExePath = string.Format("{0}\\{1}", MatrixProperty.AssemblyDirectory, "i-CHECK6.exe");
                        Process proc = new Process();
                        proc.StartInfo.FileName = strExePath;
                        // The tool is started without waiting for it, so the command returns at
                        // once.
                        proc.Start();
                    }
                    break;

                case "idVBAEditor":
                    // Opens the VBA editor by simulating the Alt+F11 shortcut: both keys are
                    // pressed, held for 100 ms so that the chord is registered, and then released
                    // in the same order.
                    KeyMouseCon.keyPress(KeyMouseCon.Key.LeftAlt);
                    KeyMouseCon.keyPress(KeyMouseCon.Key.F11);
                    Thread.Sleep(100);
                    KeyMouseCon.keyRelease(KeyMouseCon.Key.LeftAlt);
                    KeyMouseCon.keyRelease(KeyMouseCon.Key.F11);

                    break;
                case "idModule_wrapped":
                case "idModuleEditor":
                    {
                        ShowModuleWindow();
                        break;
                    }
                default:
                    break;
                }
            }
            catch(Exception ex)
            {
                // Errors are only written to the trace log; the user sees no message.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            finally
            {
                // Restores the culture captured before the command, whether the command returned
                // normally or threw.
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }

        }

        private void ShowModuleWindow()
        {
            
            try
            {
                // The module window is created in enModuleMode.Run with null as its third
                // argument.
                ModuleWindow win = new ModuleWindow(Property, enModuleMode.Run, null);
                WindowInteropHelper wndHelper = new WindowInteropHelper(win);
                // Setting Excel's main window handle as the owner of the WPF window keeps the
                // modal dialog in front of Excel.
                wndHelper.Owner = new IntPtr(ExcelApp.Hwnd);
                BookModel book = _vm.Activebook;
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        public void ShowNewDatasetManager(string datasetCode="")
        {
            // Any exception, including one raised by ShowDialog, is discarded without being
            // logged.
            try
            {
                // A new manager window is built on every call and stored in dsManager, replacing
                // any earlier instance.
                dsManager = new UI.DatasetManagerWindow(this);

                // An empty code, which is the default, leaves the window's CurrentDatsetCode
                // unchanged.
                if (false == string.IsNullOrEmpty(datasetCode))
                    dsManager.CurrentDatsetCode = datasetCode;

                XLPositionHelper.SetOwnerWindow(dsManager, ExcelApp.Hwnd);
                dsManager.ShowDialog();
            }
            catch (Exception) { }
            
        }

        public void ShowConditionDesigner()
        {
            // Always passes true to the view model's condition designer.
            _vm.ShowConditionDesigner(true);
        }
        
        public void StartFassoHelper(bool bStart)
        {
            // true starts FasooDRMHelper and false stops it; this method keeps no record of which
            // call came last.
            if (bStart)
            {
                FasooDRMHelper.Start();
            }
            else
            {
                FasooDRMHelper.Stop();
            }
        }

        public void SetDataSetButtonState(bool bState)
        {
            // Only the split dataset button is toggled.
            btnSplitDataSet.Enabled = bState;
        }

        private void btnSheetCopy_Click(object sender)
        {
            ViewModel.ShowSheetCopyDialog();
        }

        /// <summary>
        /// The click is only recorded here. The command itself runs later through
        /// SendMessage(eMessage.SpecialMenuClick), so it executes outside the ribbon callback.
        /// </summary>
        private void btn_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // _btnObj and _btnId hold only the latest click, so a second click made before the
            // posted message is handled overwrites the first.
            _btnObj = sender;
            _btnId = control.Id;

            SendMessage((int)eMessage.SpecialMenuClick);
        }

        

        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            // Runs the same cleanup as a direct call to ShutDown.
            ShutDown();
        }

        public void ShutDown()
        {
            try
            {
                // The helper is stopped only when bit 65536 of EnableFeature is set. For example,
                // 65537 & 65536 gives 65536 and the helper stops, while 65535 & 65536 gives 0 and
                // it does not.
                if (0 < (Property.EnableFeature & 65536))
                    FasooDRMHelper.Stop();

                // The model, the temp files, the view model and both hooks are released in that
                // order. Each step has a null check, so a module that was only partly initialised
                // can still shut down.
                if (null != Model) { Model.Dispose(); }
                if (_property != null) { _property.DeleteTempFile(); }
                if (_vm != null) { _vm.Dispose(); }

                if (_hookCBT != null) { _hookCBT.Dispose(); }

                if (_hookWndproc != null) { _hookWndproc.Dispose(); }

                // Saving settings has its own empty catch so that a failure here does not skip the
                // process check that follows.
                try
                {
                    ExcelModule.Properties.Settings.Default.Save();
                }
                catch
                {

                }
                // Outside XL add-in mode, the process whose id is stored in _processID is killed.
                if (Global.UseXLAddin == false)
                {
                    Process process = Process.GetProcessById((int)_processID);
                    process.Kill();
                }
            }
            catch { }
            try
            {
                // A second collection after WaitForPendingFinalizers reclaims objects that were
                // freed by finalizers run in the first pass, such as COM wrappers.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch { }
        }

        public void About()
        {
            // Shows the same option dialog as the idOption command.
            _vm.ShowEASELDialog(enDialogs.enOption);
        }

        public string ExecuteCommand(string command, string param)
        {
            // Passes the command and its parameter to the view model and returns its string result
            // unchanged.
            return _vm.ExecuteCommand(command, param);
        }

        private void adxExcelEvents_NewWorkbook(object sender, object hostObj)
        {
            // The first new workbook, created while Model is null, initialises the module, wraps
            // the workbook in a BookModel and creates its conditions. Later new workbooks run
            // AfterDirectXLExcute in XL add-in mode and, when UseAddin is set, call SetMATRIXBook.
            if (null == Model)
            {
                InitExcelModule(true);
                BookModel book = new BookModel(hostObj as Excel.Workbook, _model);
                _vm.CreateCondition(book);
            }
            else
            {

                if (Global.UseXLAddin) AfterDirectXLExcute();
                
                if(this.Model.Property.UseAddin)
                    if(_vm != null)
                        _vm.SetMATRIXBook();
            }
        }

        public void OpenCommonModule(enCommonModule commonModule, string moduleName)
        {
            // Without a view model the request is ignored.
            if (_vm != null)
                _vm.OpenCommonModule(commonModule, moduleName);
        }
        

        private void adxExcelEvents_SheetDeactivate(object sender, object hostObj)
        {
            try
            {
                // The index of the sheet being left is saved before SheetNameChange runs. A host
                // object that is not a Worksheet, such as a chart sheet, makes the cast throw, and
                // the exception is only logged.
                m_DeactivatedSheetIndex = ((Microsoft.Office.Interop.Excel.Worksheet)hostObj).Index;
                SheetNameChange((int)enCaller.APP_SHEET_DEACTIVATE_EVENT);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
        private void adxExcelEvents_SheetActivate(object sender, object hostObj)
        {
            // SheetNameChange runs first, before the null check on _vm.
            SheetNameChange((int)enCaller.DLG_ADD_SHEET);
            if (_vm == null)
                return;

            BookModel book = _vm.GetBook(ExcelApp.ActiveWorkbook);

            Microsoft.Office.Interop.Excel.Worksheet sheet = null;
            try
            {
                // When IsEnableEvent returns true, the rest of the handler is skipped.
                if (IsEnableEvent()) 
                    return;

                // The as cast returns null for a chart sheet, which skips all of the model work
                // below.
                sheet = ExcelApp.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
            }
            catch
            {

            }
            if (sheet != null)
            {
                try
                {
                    SheetModel shModel = book.GetSheet(sheet);
                    // The model's name is refreshed from Excel, so a sheet renamed in Excel is
                    // reported under its new name.
                    shModel.Name = sheet.Name;
                    EnableMenubar(book, shModel);
                    MatrixFileArgs args = new MatrixFileArgs(shModel);
                    args.Command = "";
                    args.Params = "";
                    bool isDtoD = false;
                    // A drill-to-detail sheet sends the command showbutton with the parameters
                    // back;sort; and passes true to SetConditionActiveSheet. Any other sheet sends
                    // an empty command and empty parameters.
                    if (SheetViewModel.IsDrilltoDetailSheet(sheet))
                    {
                        args.Command = "showbutton";
                        args.Params = "back;sort;";
                        isDtoD = true;
                    }
                    _vm.RaiseOnSheetActivate(args);

                    // While running, the condition pane always follows the activated sheet.
                    // Otherwise the sheet's Activate actions are checked first, and the pane is
                    // set here only when none of them is an ActiveConditionAction or a
                    // ShowCondition activity.
                    if (_vm.Property.IsRunning)
                    {
                        _vm.SetConditionActiveSheet(book, shModel, isDtoD);
                    }
                    else
                    {
                        List<Type> actionType = _vm.CheckEventEx(book, enActionEvent.Activate, 
                        new object[] { enElementType.Sheet }, new object[] { sheet }, false, null, false);

                        if ((false == actionType.Contains(typeof(ActiveConditionAction) ) 
                            && false == actionType.Contains(typeof(DesignerModule.WorkFlow.Activities.ShowCondition))))
                        {
                            _vm.SetConditionActiveSheet(book, shModel, isDtoD);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                }
            }
        }

        private void adxExcelEvents_WorkbookActivate(object sender, object hostObj)
        {
            Excel.Workbooks books = null;
            Excel.Workbook wb = null;

            try
            {
                // The previous active sheet name is stored before the event check, so it is
                // updated even when events are disabled. A chart as the active sheet makes the
                // cast throw, and the whole handler then ends in the catch block.
                m_ActiveSheetPreviousName = ((Excel.Worksheet)((Excel.Workbook)hostObj).ActiveSheet).Name;

                if (IsEnableEvent()) 
                    return;
                // The Excel menu is hidden on workbook activation unless print preview is on.
                if (Property.IsShowExcelMenu && false == Property.IsPrintPreview) { ShowExcelMenu(false); }
                books = ExcelApp.Workbooks;
                wb = (Excel.Workbook) hostObj;
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("adxExcelEvents_WorkbookActivate active {0} wb {1}", ExcelApp.ActiveWorkbook.Name, wb.Name));
                // Outside designer mode, a workbook with an empty Path, such as a new unsaved one,
                // is ignored.
                if (false == Property.IsDesignerMode && true == string.IsNullOrEmpty(wb.Path))
                {
                    return;
                }

                // The workbook is fetched again from the Workbooks collection by its name before
                // the model lookup.
                BookModel book = _vm.Model.GetBook(books[wb.Name], false);
                if (book != null)
                {
                    EnableMenubar(book);
                    EnableMainMenu();
                    MatrixFileArgs args = new MatrixFileArgs(book);
                    if (string.IsNullOrEmpty(args.FullName)
                        || false == (args.FullName.Length > 7 && args.FullName.Substring(0, 7).CompareTo("http://") == 0 
                        || args.FullName.Length > 8 && args.FullName.Substring(0, 8).CompareTo("https://") == 0
                        || args.FullName.Length > 2 && args.FullName.Substring(0, 2).CompareTo("\\\\") == 0))
                    {
                        _vm.RaiseOnWorkbookActivate(args);
                    }
                    // In designer mode on a non-SDI Excel, eMessage.CreateSelectedTaskPane is posted after
                    // activation.
                    if (Property.IsDesignerMode && false == Property.AppInfo.IsSDIVersion())
                    {
                        SendMessage((int)eMessage.CreateSelectedTaskPane);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            finally
            {
                // Only the Workbooks collection is released; wb is the host object passed in by
                // the event.
                if (books != null)
                    Marshal.ReleaseComObject(books);
            }
        }

        private void TestTaskpane()
        {
            // Any failure, including the lack of an active workbook, is discarded without being
            // logged.
            try
            {
                string strbookname = ExcelApp.ActiveWorkbook.Name;
                // The existing pane view is reused when there is one; otherwise a new instance is
                // created. The layout is then chosen from the active workbook's name without its
                // extension.
                var vm = (UI.TaskPane.TPConditionView)ConditionPane.TaskPaneInstance;
                if (vm == null)
                    vm = (UI.TaskPane.TPConditionView)ConditionPane.CreateTaskPaneInstance();

                switch (System.IO.Path.GetFileNameWithoutExtension(strbookname))
                {
                    // This workbook name gets a horizontal pane at the top with height 32 and no
                    // splitter or border, the same layout as the default case.
                    case "판매현황":

                        ConditionPane.Position = AddinExpress.XL.ADXExcelTaskPanePosition.xtpPositionTop;
                        ConditionPane.Splitter = AddinExpress.XL.ADXExcelSplitter.xtpSplitterNone;
                        ConditionPane.RegionBorder = AddinExpress.XL.ADXRegionBorderStyle.xtpNone;

                        vm.IsVertical = false;
                        vm.Height = 32;

                        ConditionPane.ShowTaskPane();

                        break;

                    case "매출현황":
                        {
                            // This workbook name gets a vertical pane on the left with width 320,
                            // a right splitter and a right border.
                            ConditionPane.Position = AddinExpress.XL.ADXExcelTaskPanePosition.xtpPositionLeft;
                            ConditionPane.Splitter = AddinExpress.XL.ADXExcelSplitter.xtpSplitterRight;
                            ConditionPane.RegionBorder = AddinExpress.XL.ADXRegionBorderStyle.xtpRightBorder;

                            vm.IsVertical = true;
                            vm.Width = 320;

                            ConditionPane.ShowTaskPane();

                            break;
                        }


                    default:
                        ConditionPane.Position = AddinExpress.XL.ADXExcelTaskPanePosition.xtpPositionTop;
                        ConditionPane.Splitter = AddinExpress.XL.ADXExcelSplitter.xtpSplitterNone;
                        ConditionPane.RegionBorder = AddinExpress.XL.ADXRegionBorderStyle.xtpNone;

                        vm.IsVertical = false;
                        vm.Height = 32;

                        ConditionPane.ShowTaskPane();

                        break;
                }

            }
            catch { }
        }

        public void EnableMenubar(BookModel wb, SheetModel sh = null)
        {
            try
            {
                // Nothing changes unless Property.UseAddin is set.
                if (Property.UseAddin)
                {
                    bool btnSetActiveEnable = true;
                    bool isEnableBtnDataSet = false;
                    bool isExistRefreshDataset = false;

                    if (wb == null)
                    {
                        if (Model.Books.Count > 0)
                            btnSetActiveEnable = true;
                        else
                            btnSetActiveEnable = false;
                    }

                    if (wb != null && 0 < wb.DataSets.Count)
                        isEnableBtnDataSet = true;

                    // When no sheet is given, the view model's active sheet is used, and a null
                    // book is then taken from that sheet's Parent.
                    if (sh == null)
                    {
                        sh = _vm.ActiveSheet;
                    }

                    if (sh != null)
                    {
                        if (wb == null)
                            wb = sh.Parent;

                        if (wb != null && wb.ActionModel != null)
                        {
                            isExistRefreshDataset = wb.ActionModel.IsExistRefreshDataset(sh);
                        }
                    }

                    // The login caption is read from LanguageManager on every call. Condition
                    // design is enabled only while not running.
                    btnLogin.Caption = LanguageManager.lblLogin;
                    btnConditionDesign.Enabled = !Property.IsRunning;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        public bool IsDrilltoDetailSheet(string sheetName)
        {
            bool isDrilltoDetail = false;
            Excel.Worksheet sheet = null;
            try
            {
                // An empty name returns false without touching Excel.
                if (false == string.IsNullOrEmpty(sheetName))
                {
                    Excel.Workbook book = ExcelApp.ActiveWorkbook;
                    if (book != null)
                    {
                        // For a name the workbook does not contain, Sheets[name] throws; the
                        // exception is logged and false is returned.
                        sheet = (Excel.Worksheet)book.Sheets[sheetName];
                    }
                    // With no active workbook, sheet stays null and is passed to
                    // SheetViewModel.IsDrilltoDetailSheet as null.
                    isDrilltoDetail = SheetViewModel.IsDrilltoDetailSheet(sheet);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            finally
            {
                // Only the worksheet fetched by name is released here; the workbook reference is
                // not.
                if (sheet != null)
                    Marshal.ReleaseComObject(sheet);
            }
            return isDrilltoDetail;
        }

        public object CallASDK(enASDKType cmdType)
        {
            object result = null;
            object cmdName = Type.Missing;
            // The macro defaults to RunUtility with cmdName left as Type.Missing. FixedReport
            // switches to the ASDK macro and records the active sheet, and the other listed types
            // keep RunUtility and pick a customButton name. For example, JSONEditor calls
            // RunUtility with customButton14, and an unlisted type calls RunUtility with Missing.
            string menu = "RunUtility";
            Microsoft.Office.Interop.Excel.Worksheet fromSheet = null;
            Microsoft.Office.Interop.Excel.Worksheet toSheet = null;
            try
            {
                switch (cmdType)
                {
                    case enASDKType.FixedReport:
                        menu = "ASDK";
                        fromSheet = (Excel.Worksheet)ExcelApp.ActiveSheet;
                        break;
                    case enASDKType.ConvertMap:
                        cmdName = "customButton2";
                        break;
                    case enASDKType.JSONEditor:
                        cmdName = "customButton14";
                        break;
                    case enASDKType.RibbonEditor:
                        cmdName = "customButton3";
                        break;
                    case enASDKType.VBAEditor:
                        cmdName = "customButton18";
                        break;
                }
                // All the remaining macro arguments are null. The macro's return value is what
                // CallASDK returns.
                result = _vm.MacroCall(menu, cmdName, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);


                // The sheet recorded before the macro is compared with the view model's active
                // sheet afterwards. When their codes differ, refresh actions are copied and the
                // control viewer's entry for the old sheet is cloned under the new sheet's code
                // and name.
                if (cmdType == enASDKType.FixedReport)
                {
                    try
                    {
                        BookModel bModel = _vm.Activebook;
                        SheetModel fromSheetModel = bModel.Sheets[fromSheet];
                        SheetModel toSheetModel = _vm.ActiveSheet;
                        if (fromSheetModel.Code != toSheetModel.Code)
                        {
                            if (null != bModel.ActionModel)
                            {
                                bModel.ActionModel.CopyRefreshAction(fromSheetModel, toSheetModel);
                            }

                            if (null != bModel.ControlViewer)
                            {
                                if (bModel.ControlViewer.Document.HasWorkSheet(fromSheetModel.Code, fromSheetModel.Name))
                                {
                                    MCV.Model.WorkSheet originalWorkSheet = bModel.ControlViewer.Document.getWorkSheet(fromSheetModel.Code, fromSheetModel.Name);
                                    // A serialise and deserialise round trip produces an
                                    // independent copy, so setting Key and Value on it leaves the
                                    // original entry unchanged.
                                    MCV.Model.WorkSheet copiedWorkSheet = MCV.Model.WorkSheet.DeSerialize(originalWorkSheet.Serialize());
                                    copiedWorkSheet.Key = toSheetModel.Code;
                                    copiedWorkSheet.Value = toSheetModel.Name;
                                    bModel.ControlViewer.Document.AddWorkSheetByXML(copiedWorkSheet.Serialize());
                                }
                            }
                        }
                        // The condition pane is pointed at the active sheet even when both codes
                        // match.
                        _vm.SetConditionActiveSheet(bModel, toSheetModel, false);
                    }
                    catch (Exception ex)
                    {
                        
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            finally
            {
                // The sheet captured for FixedReport is released even when the macro or the copy
                // step threw.
                if (fromSheet != null)
                    Marshal.ReleaseComObject(fromSheet);
                if (toSheet != null)
                    Marshal.ReleaseComObject(toSheet);
            }
            
            return result;
        }

        /// <summary>
        /// Returns true only for an XML file whose mso:customUI element has an attribute equal to
        /// "belveLia6.ExcelModule". A missing file, unreadable file or malformed XML returns false.
        /// </summary>
        private bool IsMatrixOfficeUI(string strPath)
        {
            try
            {
                // The using blocks dispose the stream and the reader even on the early return of
                // true.
                using (FileStream stream = File.OpenRead(strPath))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With document conformance, input that is not a well-formed single-root
                    // document makes Read throw, and the empty catch turns that into false.
                    settings.ConformanceLevel = ConformanceLevel.Document;
                    using (XmlReader reader = XmlReader.Create(stream, settings))
                    {
                        while (reader.Read())
                        {
                            // Only start tags named exactly mso:customUI, prefix included, are
                            // checked. Every attribute of each such tag is compared, and namespace
                            // declarations count as attributes here.
                            if (reader.IsStartElement() && reader.Name == "mso:customUI")
                            {
                                while (reader.MoveToNextAttribute())
                                {
                                    if (false == string.IsNullOrEmpty(reader.Value)
                                        && "belveLia6.ExcelModule" == reader.Value)
                                        return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            // Reaching the end of the document without a matching attribute returns false.
            return false;
        }
    }
}
