/*
 * Drives the add-in's ribbon buttons and Excel-facing helpers. DirectXLExcute reads a flag and a
 * property string from the current user's registry; when the flag is on it sets Global.UseXLAddin
 * and forces designer features on. That flag then controls EnableMainMenu, AfterDirectXLExcute,
 * the timer tick and the before-save and before-close handlers, whose menu states also depend on
 * Property.IsLogin. Sheet-rename tracking keeps the last seen name in m_ActiveSheetPreviousName
 * between calls and reports changes to the active book's action plan. Many public methods only
 * forward to the _vm view model.
 */
using AddinExpress.MSO;
using AddinExpress.XL;

using System;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using IXRIRIA.MATRIX6.DesignerModule;
using MCV.Model;
using Dispatcher = System.Windows.Threading.Dispatcher;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using MahApps.Metro.Controls;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.ExcelModule.Properties;
using System.Runtime.InteropServices.Expando;
using System.Activities.Presentation.View;
using Microsoft.Win32;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using System.Diagnostics.Eventing.Reader;
using System.Security.AccessControl;
using System.Xml.Serialization;
using System.Dynamic;
using System.Threading;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    public partial class AddinModule : ADXAddinModule

    {
        private void AddinModule_OnTaskPaneAfterCreate(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, Object control)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DESGINE, string.Format("AddinModule_OnTaskPaneAfterCreate {0}", _vm.ExcelApp.ActiveWorkbook.Name));
        }

        /// <summary>
        /// Setting Handled to true after logging tells Add-in Express the task pane manager error
        /// has been dealt with, so its own error handling does not follow.
        /// </summary>
        private void TPManager_ADXError(object sender, ADXErrorEventArgs e)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, string.Format("TPManager_ADXError {0}", e.Exception.Message));
            e.Handled = true;
        }

        private void btnContext_Click(object sender)
        {
            // The clicked button's Tag is what ButtonProcess uses to pick the command.
            ButtonProcess((sender as ADXCommandBarButton).Tag);
        }

        /// <summary>
        /// On any serialization error the exception is logged and an empty string is returned
        /// instead of XML.
        /// </summary>
        public string GetActiveBookInfoXML()
        {
            string xmlStr = "";

            try
            {
                xmlStr = Global.SerializeXML<BookInfoModel>(_vm.Activebook.BookInfo);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return xmlStr;
        }

        /// <summary>
        /// Position and size arrive as strings and are passed through to the view model unchanged.
        /// </summary>
        public void AddControl(string sheetName, DesignerModule.Model.iMETA.enControlType ctlType, string ctlName, string initCell, string linkedCell, string left, string top, string width, string height)
        {
            _vm.AddControl(sheetName, ctlType, ctlName, initCell, linkedCell, left, top, width, height);
        }

        /// <summary>
        /// Supplies replacement ribbon XML only when a Model exists and the add-in is not in
        /// designer mode. In every other case e.Xml is left untouched, so the default backstage
        /// loads.
        /// </summary>
        private void AddinModule_OnRibbonBeforeLoad(object sender, ADXRibbonBeforeLoadEventArgs e)
        {
            bool isLoadBackStage = false;

            if (Model == null)
            {
                isLoadBackStage = true;
            }

            // Model == null sets isLoadBackStage, which keeps the full backstage. With a Model
            // loaded outside designer mode, every listed backstage button and tab is hidden except
            // the Print tab.
            if (Property.IsDesignerMode == false && isLoadBackStage == false)
            {
                //백스테이지 메뉴 숨김처리
                string xml = @"<customUI xmlns=""http://schemas.microsoft.com/office/2009/07/customui"">

                            <backstage>
                                <button idMso=""FileSave"" visible=""false""/>
                                <button idMso=""FileSaveAs"" visible=""false""/>
                                <button idMso=""FileOpen"" visible=""false""/>
                                <button idMso=""FileClose"" visible=""false""/>
                                <button idMso=""ApplicationOptionsDialog"" visible=""false""/>
                                <button idMso=""FileExit"" visible=""false""/>
                                <button idMso=""HistoryTab"" visible=""false""/>
                                <button idMso=""OfficeFeedback"" visible=""false""/>
                                <button idMso=""ShareDocument"" visible=""false""/>

                                <tab idMso=""TabInfo"" visible=""false""/>
                                <tab idMso=""TabRecent"" visible=""false""/>
                                <tab idMso=""TabNew"" visible=""false""/>
                                <tab idMso=""TabPrint"" visible=""true""/>
                                <tab idMso=""TabShare"" visible=""false""/>
                                <tab idMso=""TabHelp"" visible=""false""/>
                                <tab idMso=""TabPublish"" visible=""false""/>
                                <tab idMso=""TabSave"" visible=""false""/>
                                <tab idMso=""TabOfficeStart"" visible=""false""/>
	                        <tab idMso=""Publish2Tab"" visible=""false""/>
	                        <tab idMso=""TabOfficeFeedback"" visible=""false""/>
                            </backstage>
                        </customUI>";

                // Global properties of the Ribbon loaded at the fly
                e.Xml = xml;
            }
        }

        /// <summary>
        /// Returns true only when IsDisableFeature reports MSO_XL_UTIL_PARTICLE_IEVENT, a Model
        /// exists and Model.Property.IsRunning is set. Every other combination gives false.
        /// </summary>
        public bool IsEnableEvent()
        {
            bool eventEnable = false;

            if (Property.IsDisableFeature(enDisableFeature.MSO_XL_UTIL_PARTICLE_IEVENT))
            {
                if (Model != null)
                {
                    if (Model.Property.IsRunning)
                        eventEnable = true;
                }

            }

            return eventEnable;
        }

        /// <summary>
        /// Detaches TPInstanceCreateEventHandler so no handler runs before new task pane instances
        /// are created.
        /// </summary>
        public void DisablePaneCreateEvent()
        {
            TPManager.ADXBeforeTaskPaneInstanceCreate -= TPInstanceCreateEventHandler;
        }

        /// <summary>
        /// C# event subscription adds the handler again on each call. Two calls without a Disable
        /// in between make it run twice per event, so pair these calls.
        /// </summary>
        public void EnablePaneCreateEvent()
        {
            TPManager.ADXBeforeTaskPaneInstanceCreate += TPInstanceCreateEventHandler;
        }

        public string GetCacheInfo()
        {
            // Caches are loaded first, passing true, so the serialized XML reflects what
            // LoadCaches just read.
            _vm.ReportCache.LoadCaches(true);
            return _vm.ReportCache.Serialize();
        }

        public void SetCacheInfo(string xml)
        {
            // Deserialize must come first: SaveCaches persists whatever the cache holds once the
            // XML has been applied.
            _vm.ReportCache.Deserialize(xml);
            _vm.ReportCache.SaveCaches();
        }

        /// <summary>
        /// Each assignment runs in order. If one throws, the exception is logged and the buttons
        /// after it keep their previous Enabled state. btnSKI and btnbelveLiaGroup are not part of
        /// this list.
        /// </summary>
        public void EnableAllMenu(bool bEnable)
        {
            try
            {
                btnNew.Enabled = bEnable;
                btnOpen.Enabled = bEnable;
                btnSave.Enabled = bEnable;
                btnSaveAs.Enabled = bEnable;
                btnDataSetManager.Enabled = bEnable;
                btnConditionDesign.Enabled = bEnable;
                btnOption.Enabled = bEnable;
                btnDataRefresh.Enabled = bEnable;
                btnDatasetPlan.Enabled = bEnable;
                btnEPA.Enabled = bEnable;
                btnLogin.Enabled = bEnable;
                btnFixReport.Enabled = bEnable;
                btnICheck.Enabled = bEnable;
                btnReportUtility.Enabled = bEnable;
                btnWorkFlow.Enabled = bEnable;
                btnSplitDataSet.Enabled = bEnable;
                btnSplitModule.Enabled = bEnable;
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        /// <summary>
        /// Hides five buttons, disables btnEPA and enables btnOption. Other buttons keep their
        /// current state.
        /// </summary>
        public void ShowIGridMenu()
        {
            btnNew.Visible = false;
            btnConditionDesign.Visible = false;
            btnICheck.Visible = false;
            btnReportUtility.Visible = false;
            btnWorkFlow.Visible = false;

            btnEPA.Enabled = false;

            btnOption.Enabled = true;
        }
        /// <summary>
        /// Forwards to the view model and returns its ResultArgs unchanged.
        /// </summary>
        public ResultArgs CaptureData(string rangeAddr, string filePath, string serverFolder)
        {
            return _vm.CaptureData(rangeAddr, filePath, serverFolder);
        }
        /// <summary>
        /// Same arguments as UploadFile, but returns the view model's ResultArgs rather than a
        /// bool.
        /// </summary>
        public ResultArgs UploadFileEx(string filePath, string serverFolder = "", string serverFilename = "", bool deleteOnComplete = false)
        {
            return _vm.UploadFileEx(filePath, serverFolder, serverFilename, deleteOnComplete);
        }
        public bool UploadFile(string filePath, string serverFolder = "", string serverFilename = "", bool deleteOnComplete = false)
        {
            return _vm.UploadFile(filePath, serverFolder, serverFilename, deleteOnComplete);
        }
        /// <summary>
        /// Only btnDataSetManager is affected. Failures are logged, not thrown.
        /// </summary>
        public void EnableDataSetMenu(bool bEnable)
        {
            try
            {
                btnDataSetManager.Enabled = bEnable;
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        /// <summary>
        /// Returns true when Excel has finished calculating, or when the check is switched off with
        /// a negative CalculatorTimeout. If Excel is still calculating, it forces a Calculate and
        /// waits up to CalculatorTimeout seconds for AfterCalculate. The result is true only if
        /// that handler ran; a timeout or an error gives false.
        /// </summary>
        public bool CheckCalculator()
        {
            bool isCalculated;
            bool ret = false;
            if (Property.CalculatorTimeout < 0) return true;

            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BEGIN, "#EXCEL_AFTERCACULATOR_START#");

            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.STATE, @"#EXCEL_AFTERCACULATOR_START_STATUS# : " + ExcelApp.CalculationState);
            {
                // isCalculated is captured by the handler closure below, so the handler's
                // assignment is what this method returns.
                isCalculated = false;
                try
                {
                    if (ExcelApp.CalculationState != Excel.XlCalculationState.xlDone) // Excel 상태 확인
                    {
                        AutoResetEvent evt = new AutoResetEvent(false);

                        EventHandler handler = null;

                        // bScreenEnable holds the saved EnableEvents value, not a screen setting.
                        // Both saved values are restored in the finally block.
                        bool bScreenEnable = ExcelApp.EnableEvents;
                        bool bScreenUpdating = ExcelApp.ScreenUpdating;
                        // _calculatorLock serializes callers, so only one AfterCalculate handler
                        // and one wait are active at a time.
                        lock (_calculatorLock)
                        {
                            try
                            {
                                {
                                    // Whether the log call succeeds or not, finally signals evt so
                                    // the waiting thread is released.
                                    handler = delegate
                                    {
                                        try
                                        {
                                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.STATE, @"#EXCEL_AFTERCACULATOR_STATUS# : " + ExcelApp.CalculationState);
                                            isCalculated = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, String.Format("#EXCEL_AFTERCACULATOR_STATUS# : {0}, Err:{1}", ExcelApp.CalculationState, ex.Message));
                                        }
                                        finally
                                        {
                                            evt.Set();
                                        }
                                    };
                                    adxExcelEvents.AfterCalculate += handler;

                                    // AfterCalculate can only be raised while EnableEvents is
                                    // true, so events are switched on before Calculate is called.
                                    ExcelApp.EnableEvents = true;
                                    ExcelApp.ScreenUpdating = true;

                                    ExcelApp.Calculate();
                                    // The timeout is in seconds; for example, 5 becomes
                                    // WaitOne(5000) milliseconds. If AfterCalculate already fired
                                    // during Calculate, evt is already set and WaitOne returns at
                                    // once. With a timeout of 0 there is no waiting at all.
                                    evt.WaitOne(Property.CalculatorTimeout * 1000);
                                }
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, String.Format("#EXCEL_AFTERCACULATOR_START_STATUS# : {0}, Err:{1}", ExcelApp.CalculationState, ex.Message));
                                evt.Set();
                            }
                            finally
                            {
                                // Unsubscribing here means a late AfterCalculate after a timeout
                                // no longer reaches this handler.
                                adxExcelEvents.AfterCalculate -= handler;
                                ExcelApp.ScreenUpdating = bScreenUpdating;
                                ExcelApp.EnableEvents = bScreenEnable;
                            }
                        }
                    }
                    else
                        isCalculated = true;
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }
            }

            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.STATE, @"#EXCEL_AFTERCACULATOR_END_STATUS# : " + ExcelApp.CalculationState);
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.END, "#EXCEL_AFTERCACULATOR_END#");

            ret = isCalculated;

            return ret;
        }

        /// <summary>
        /// Detects sheet renames by comparing sheet names with m_ActiveSheetPreviousName and
        /// reports each change through NameChanged. Callers pass an enCaller value; other values
        /// only log the active sheet.
        /// </summary>
        public void SheetNameChange(int caller = (int)enCaller.APP_SHEET_CHANGE_EVENT)
        {

            Excel.Workbook workbook = ExcelApp.ActiveWorkbook;
            Excel.Worksheet activeWorksheetWithoutPass = workbook.ActiveSheet;
            if (activeWorksheetWithoutPass == null)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.STATE, "activeSheet Null");
            }
            else
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.STATE, "ActiveSheetName : {0}", activeWorksheetWithoutPass.Name);

            switch (caller)
            {
                // m_DeactivatedSheetIndex is the index of the sheet that was just left. Example:
                // the user renames "Sheet1" to "Sales" and then activates another sheet, so the
                // left sheet's name "Sales" differs from the previous name "Sheet1".
                // NameChanged("Sheet1", "Sales") runs, and the newly active sheet's name becomes
                // the previous name. m_ActiveSheetName is not updated in this branch.
                case (int)enCaller.APP_SHEET_DEACTIVATE_EVENT:
                    if (m_DeactivatedSheetIndex != activeWorksheetWithoutPass.Index)
                    {
                        Excel.Worksheet activateWorksheetWithoutPass = workbook.Worksheets[m_DeactivatedSheetIndex];
                        if (activateWorksheetWithoutPass.Name != m_ActiveSheetPreviousName)
                        {
                            NameChanged(m_ActiveSheetPreviousName, activateWorksheetWithoutPass.Name);
                            m_ActiveSheetPreviousName = activeWorksheetWithoutPass.Name;
                        }
                    }
                    break;
                // After a sheet is added, both tracked names are seeded from the new active sheet,
                // so no rename is reported for it.
                case (int)enCaller.DLG_ADD_SHEET:
                    {
                        m_ActiveSheetPreviousName = activeWorksheetWithoutPass.Name;
                        m_ActiveSheetName = activeWorksheetWithoutPass.Name;
                    }
                    break;
                // Example: previous name "Sheet1" and active sheet now "Data" give
                // NameChanged("Sheet1", "Data"), and "Data" becomes the new baseline. Equal names
                // report nothing.
                case (int)enCaller.APP_SHEET_CHANGE_EVENT:
                    {
                        m_ActiveSheetName = activeWorksheetWithoutPass.Name;
                        if (m_ActiveSheetName != m_ActiveSheetPreviousName)
                        {
                            NameChanged(m_ActiveSheetPreviousName, m_ActiveSheetName);
                            m_ActiveSheetPreviousName = m_ActiveSheetName;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// An empty oldName means tracking has not been seeded yet, so nothing is reported.
        /// Otherwise the active book's action plan rewrites its references from oldName to newName.
        /// </summary>
        void NameChanged(string oldName, string newName)
        {
            if (!string.IsNullOrEmpty(oldName) && oldName != newName)
            {
                ActionPlanModel actionPlanModel = _vm.Activebook.ActionModel as ActionPlanModel;
                actionPlanModel.SyncRefreshSheetName(_vm.Activebook, oldName, newName);
            }
        }

        /// <summary>
        /// Delegates scroll bar redraw to the view model.
        /// </summary>
        public void ReDrawScrollBar()
        {
            _vm.ReDrawScrollBar();
        }

        /// <summary>
        /// Unmanaged 핸들
        /// SDI 버전에서는 ExcelApp.Hwnd가 지속적으로 변경됨 => ActiveWindow의 변경을 확인 등록한 단말 Object가 변경되면 핸들 갱신
        /// 설치시 환경설정에서 SDI 확인 결과
        /// Office 2010 : MDI
        /// Office 2013 : SDI
        /// Office 2016 : SDI
        /// </summary>
        public IntPtr HWndExcel
        {
            // Starts with the application handle. In SDI versions it replaces that with the active
            // window's hwnd, read late-bound. With no active window the application handle is
            // kept. On an exception the error is logged and the last value assigned is returned,
            // which is IntPtr.Zero if even ExcelApp.Hwnd failed.
            get
            {
                IntPtr hwnd = IntPtr.Zero;
                try
                {
                    hwnd = (IntPtr)ExcelApp.Hwnd;
                    if (Property.AppInfo.IsSDIVersion())
                    {
                        if (ExcelApp.ActiveWindow != null)
                        {
                            hwnd = (IntPtr)InvokeHelper.GetPropertyValue(ExcelApp.ActiveWindow, "hwnd");
                        }
                    }

                }
                catch (Exception ex)
                {
                    MTXLoger.LogWrite(MTXLoger.enLogType.ERROR, "HWndApp Get fail {0}", ex.ToString());
                }

                return hwnd;
            }
        }

        /// <summary>
        /// Sets IsDirectXLExcute even when the registry key is missing. In that case bxlAddin stays
        /// false and nothing else changes.
        /// </summary>
        public void DirectXLExcute()
        {
            try
            {
                IsDirectXLExcute = true;

                bool bxlAddin = false;

                RegistryKey hkcu = Registry.CurrentUser;
                RegistryKey keyBase = hkcu.OpenSubKey(RegistrySubKey);
                if (keyBase != null)
                {
                    // The default "False" is used when the value is absent. A DWORD converts as
                    // nonzero = true. A string must be "True" or "False" in any casing, or the
                    // FormatException goes to the outer catch and the property string is not read.
                    bxlAddin = Convert.ToBoolean(keyBase.GetValue(RegistrySubKeyGXLAddin, "False"));

                    string sval = Convert.ToString(keyBase.GetValue(RegistrySubKeyProperty));
                    // The stored property string is applied first, so the values forced below
                    // override whatever it contained.
                    if (!string.IsNullOrEmpty(sval))
                        Property.Deserialize(sval);

                }

                if (bxlAddin)
                {
                    btnLogin.Visible = true;

                    Global.UseXLAddin = true;

                    #region Diretor Editor에서만 사용가능한 버튼들

                    {
                        Property.IsDesignerMode = true;
                        // |= adds each feature bit while keeping bits already set by Deserialize.
                        Property.EnableFeature |= (int)enEnableFeature.ENABLE_DESIGNER_MODE;
                        Property.EnableFeature |= (int)enEnableFeature.ENABLE_ADD_DATASET_SHEET;
                        Property.EnableFeature |= (int)enEnableFeature.ENABLE_DATA_REFRESH;
                        Property.EnableFeature |= (int)enEnableFeature.ENABLE_DATASET_MANAGER;

                        Property.DisableFeature |= (int)enDisableFeature.DISABLE_EXCEL_COMMAND_ADD_SHEET;

                        Property.UseAddin = true;
                        Property.UseDirectExcelKill = true;

                        Property.AppInfo.MatrixVersion = 6;
                        Property.UseGeneralXLAddin = true;

                        #region 화면 기본모드 설정
                        Property.DisplayFormulaBar = true;
                        Property.DisplayHeadings = true;
                        Property.DisplayStatusBar = true;
                        Property.DisplayWorkbookTabs = true;
                        Property.DisplayFreezePane = true;
                        #endregion
                    }

                    // ReadRegistryInfo(true) runs after the forced values, and SetProperty then
                    // applies the resulting Property.
                    Property.ReadRegistryInfo(true);

                    SetProperty(Property);
                    #endregion
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        /// <summary>
        /// Acts once, in add-in mode, after IsRunning turns false. Stopping the timer and nulling
        /// _disTimer makes the null check fail on later ticks.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (Global.UseXLAddin)
            {
                try
                {
                    if (!IsRunning && _vm != null && _disTimer != null)
                    {
                        _disTimer.Stop();
                        _disTimer = null;

                        Property.ReadRegistryInfo(false);
                        try
                        {
                            // Auto-login uses the stored credentials. If Login throws, the login
                            // dialog is shown instead. EnableMainMenu then updates the buttons
                            // from the resulting IsLogin state.
                            if (Property.IsAutoLogin)
                            {
                                _vm.Login(Property.UserCode, Property.Password, true);
                            }
                        }
                        catch (Exception)
                        {
                            _vm.ShowEASELDialog(Common.enDialogs.enEASELLogin);
                        }
                        EnableMainMenu();
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }
            }
        }
        /// <summary>
        /// In add-in mode, switches to the Home ribbon tab and refreshes button states from the
        /// login state.
        /// </summary>
        public void AfterDirectXLExcute()
        {
            if (Global.UseXLAddin)
            {
                try
                {
                    ActivateRibbonTabMso("TabHome");

                    EnableMainMenu();
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                }
            }
        }


        /// <summary>
        /// Does nothing outside add-in mode. Otherwise it always hides btnDataContext.
        /// Property.IsLogin then decides one state for the listed buttons; btnbelveLiaGroup is
        /// shown or hidden rather than enabled or disabled. Buttons not listed, such as btnOption
        /// and btnEPA, are left as they are.
        /// </summary>
        public void EnableMainMenu()
        {
            if (Global.UseXLAddin)
            {
                btnDataContext.Visible = false;
                try
                {
                    if (Property.IsLogin)
                    {
                        btnNew.Enabled = true;
                        btnOpen.Enabled = true;
                        btnSave.Enabled = true;
                        btnSaveAs.Enabled = true;
                        btnSplitDataSet.Enabled = true;
                        btnDataRefresh.Enabled = true;
                        btnDatasetPlan.Enabled = true;
                        btnFixReport.Enabled = true;
                        btnConditionDesign.Enabled = true;
                        btnSKI.Enabled = true;
                        btnbelveLiaGroup.Visible = true;

                        btnWorkFlow.Enabled = true;
                    }
                    else
                    {
                        btnNew.Enabled = false;
                        btnOpen.Enabled = false;
                        btnSave.Enabled = false;
                        btnSaveAs.Enabled = false;
                        btnSplitDataSet.Enabled = false;
                        btnDataRefresh.Enabled = false;
                        btnDatasetPlan.Enabled = false;
                        btnFixReport.Enabled = false;

                        btnConditionDesign.Enabled = false;
                        btnSKI.Enabled = false;
                        btnbelveLiaGroup.Visible = false;

                        btnWorkFlow.Enabled = false;
                    }
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                }
            }
        }

        /// <summary>
        /// Takes over the save only when all of these hold: add-in mode, logged in,
        /// Global.IsExistName finds "_basepoint_", designer mode, and a plain save. A plain save is
        /// cancelled and Save(true) runs instead. Save As goes through Excel unchanged.
        /// </summary>
        private void WorkbookBeforeSave_SKI(object sender, ADXHostBeforeSaveEventArgs e)
        {
            if (Global.UseXLAddin == true && Property.IsLogin)
            {
                Excel.Workbook wb = (Excel.Workbook)e.HostObject;

                if (Global.IsExistName(wb, "_basepoint_"))
                {
                    if (Property.IsDesignerMode == true)
                    {
                        if (e.SaveAsUI == false)
                        {
                            e.Cancel = true;
                            Save(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the recovery helper executable from this assembly's directory, without a window
        /// and without waiting for it. The arguments are Property.AppInfo.Version and
        /// Property.AppInfo.ProcessID, separated by a space.
        /// </summary>
        private void XLRecovery()
        {
            try
            {
                if (Global.UseXLAddin)
                {
                    // CodeBase is a file URI. UriBuilder.Path keeps escapes such as %20, so
                    // UnescapeDataString turns it back into a normal file path before the
                    // directory is taken.
                    string path = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                    UriBuilder uri = new UriBuilder(path);
                    string assemblyPath = Uri.UnescapeDataString(uri.Path);

                    var childProcessName = String.Format(@"{0}\{1}", Path.GetDirectoryName(assemblyPath), "IXRIRIA.MATRIX6.XLRecoveryHelper.exe");
                    var childProcessArg = string.Format("{0} {1}", Property.AppInfo.Version, Property.AppInfo.ProcessID);
                    var proc = new ProcessStartInfo
                    {
                        Arguments = childProcessArg,
                        UseShellExecute = false,
                        FileName = childProcessName,
                        CreateNoWindow = true
                    };
                    Process child = Process.Start(proc);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        /// <summary>
        /// In add-in mode while logged in, WorkbookBeforeClose_Ver6 always runs. The recovery
        /// helper is started before it only when the workbook lacks "_basepoint_". Outside that
        /// mode, or when logged out, only the helper is started. Exceptions are logged.
        /// </summary>
        private void WorkbookBeforeClose_SKI(ADXHostBeforeActionEventArgs e)
        {
            if (Global.UseXLAddin && Property.IsLogin)
            {
                try
                {
                    Excel.Workbook wb = (Excel.Workbook)e.HostObject;

                    if (Global.IsExistName(wb, "_basepoint_"))
                    {
                        WorkbookBeforeClose_Ver6(e);
                    }
                    else
                    {
                        XLRecovery();
                        WorkbookBeforeClose_Ver6(e);
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }
            }
            else
            {
                XLRecovery();
            }
        }
    }
}
