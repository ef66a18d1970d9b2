/*
 * Handles Excel application events and messages for the add-in module, such as workbook open, save
 * and close, sheet selection, recalculation, window resize, key presses and task pane creation,
 * plus public methods that pass calls on to _vm or Property. Many handlers look up the BookModel
 * for the host workbook in Model.Books, forward the event to _vm, and log any exception instead of
 * letting it reach Excel. Closing is the most involved path. The before-close handler usually
 * cancels Excel's own close and then runs a shared close action: directly, on a new thread, or
 * after a save. That action closes the book, activates the next workbook, and quits Excel when
 * none remain. Deferred work uses 100 ms one-shot timers or SendMessage, and
 * AddinModule_OnSendMessage handles those messages one at a time under lockObject; AddinInitialize
 * records the Excel version and process id that later handlers read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using AddinExpress.MSO;
using AddinExpress.XL;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System.ServiceProcess;
using System.Xml.Serialization;
using System.Xml;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane;
using System.Timers;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        #region WorkbookBeforeClose

        /// <summary>
        /// Runs the before-close logic when Global.UseXLAddin is off. The close work lives in
        /// closeAction so that it can run at once, on a new thread, or after a save through
        /// _vm.SaveAfterAction. Menu mode cancels the close and only hides the menu. Outside
        /// designer mode, the close is cancelled and closeAction runs on a new thread. Designer
        /// mode with DisplayAlert asks the user. Designer mode without DisplayAlert cancels nothing
        /// here, so Excel closes the workbook itself. A workbook the model does not track goes to
        /// XLRecovery.
        /// </summary>
        private void WorkbookBeforeClose_Ver6(ADXHostBeforeActionEventArgs e)
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, "WorkbookBeforeClose_Ver6 start");
                // Runs the same sheet-name check as the selection handler before the close path
                // reads the model.
                SheetNameChange((int)enCaller.APP_SHEET_CHANGE_EVENT);
                // _closebook is a field, not a local. It chooses the branch below and supplies the
                // name shown in the save prompt; null means the model has no book for this
                // workbook.
                _closebook = this.Model.GetBook((Microsoft.Office.Interop.Excel.Workbook)e.HostObject, false);
                Action closeAction = new Action(() =>
                {
                    try
                    {
                        // Events stay off while the book is closed and another is activated, so
                        // those steps do not re-enter this module's workbook and window handlers.
                        // They are turned back on after the inner try, even when it fails.
                        ExcelApp.EnableEvents = false;
                        try
                        {
                            var wb = (Microsoft.Office.Interop.Excel.Workbook)e.HostObject;
                            BookModel book = _vm.Model.Books[wb];
                            if (book != null)
                            {
                                #region Recovery Property
                                // The string from PrepareClose is kept in one of two settings by
                                // mode: DExcelRect in designer mode and ExcelRect otherwise. A
                                // null or empty result leaves both unchanged.
                                string rect = IXRIRIA.MATRIX6.DesignerModule.Helper.XLPositionHelper.PrepareClose(Property, ExcelApp);
                                if (!string.IsNullOrEmpty(rect))
                                {
                                    if (Property.IsDesignerMode)
                                        Properties.Settings.Default.DExcelRect = rect;
                                    else
                                        Properties.Settings.Default.ExcelRect = rect;
                                }
                                #endregion Recovery Property
                                _vm.Close(book.Code, false, true);
                            }
                            // The wrapper for the closed workbook is released here because wb is
                            // reused for the active workbook below.
                            if (wb != null) Marshal.ReleaseComObject(wb);
                            // Count is read after _vm.Close, so a value above zero means other
                            // workbooks remain and the active one is announced to _vm as the
                            // current book.
                            if (ExcelApp.Workbooks.Count > 0)
                            {
                                wb = ExcelApp.ActiveWorkbook;
                                book = _vm.Model.Books[wb];
                                if (book != null)
                                {
                                    _vm.RaiseOnWorkbookActivate(new MatrixFileArgs(book));
                                    // The timer delays the task pane request by 100 ms and fires
                                    // once, because its handler calls Stop first; it runs on a
                                    // thread-pool thread. Only non-SDI versions send
                                    // CreateSelectedTaskPane, so with EnableWorkbook set on an SDI
                                    // version the timer fires and does nothing.
                                    if (Property.EnableWorkbook || !Property.AppInfo.IsSDIVersion())
                                    {
                                        System.Timers.Timer tmr = new System.Timers.Timer(100);
                                        tmr.Elapsed += (s, arg) =>
                                        {
                                            tmr.Stop();
                                            try
                                            {
                                                if (!Property.AppInfo.IsSDIVersion())
                                                {
                                                    _closeCreateTaskpane = true;
                                                    // The message is handled in
                                                    // AddinModule_OnSendMessage, where
                                                    // CreateSelectedTaskPane sets the condition view for
                                                    // the active book and sheet.
                                                    SendMessage((int)eMessage.CreateSelectedTaskPane);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                                            }

                                        };
                                        tmr.Start();
                                    }
                                }
                            }
                            else
                            {
                                // With no workbook left, the Excel window is hidden here; whether
                                // Excel quits is decided below.
                                ExcelApp.Visible = false;
                            }
                        }
                        catch
                        {
                        }
                        ExcelApp.EnableEvents = true;
                        string log = string.Format("Property.UseAddin {0}, Property.UseDirectExcelKill {1},  ExcelApp.Workbooks.Count {2}", Property.UseAddin, Property.UseDirectExcelKill, ExcelApp.Workbooks.Count);
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, log);
                        // With zero workbooks and either UseAddin or UseDirectExcelKill set, the
                        // plugin is sent KillProcess. Excel settings are recovered when
                        // Global.UseXLAddin is set, Excel quits, and the process recorded in
                        // AddinInitialize is killed; errors from the plugin call and the kill are
                        // ignored. Otherwise, SDI versions only hide the ribbon and Excel stays
                        // open.
                        if (ExcelApp.Workbooks.Count <= 0)
                        {
                            if (Property.UseAddin || Property.UseDirectExcelKill)
                            {
                                try
                                {
                                    if (_vm.CurrentPluginModel != null)
                                        _vm.CurrentPluginModel.SendCommand("KillProcess");
                                }
                                catch
                                {
                                }

                                if (Global.UseXLAddin)
                                {
                                    IXRIRIA.MATRIX6.DesignerModule.Common.Util.RecoverXLSettings(Property.AppInfo.Version);
                                }

                                ExcelApp.Quit();
                                try
                                {
                                    // _processID comes from the Excel main window in
                                    // AddinInitialize. If that process has already exited after
                                    // Quit, GetProcessById throws and the empty catch absorbs it.
                                    Process p = Process.GetProcessById((int)_processID);
                                    p.Kill();
                                }
                                catch
                                {
                                }
                            }
                            else if (Property.AppInfo.IsSDIVersion())
                            {
                                ExcelApp.ExecuteExcel4Macro("show.toolbar(\"Ribbon\",false)");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                    finally
                    {
                        // Two collect-and-wait rounds: objects whose finalizers run in the first
                        // round become collectable in the second. This releases COM wrappers still
                        // held by unreachable objects, so Excel is not kept alive by them.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                    }

                });

                // Menu mode takes priority over closing. The flag is cleared, the close is
                // cancelled, and 100 ms later _vm.ShowExcelMenu(false) runs on a timer thread;
                // closeAction does not run in this branch.
                if (_property.IsShowExcelMenu)
                {
                    _property.IsShowExcelMenu = false;
                    e.Cancel = true;
                    System.Timers.Timer tmr = new System.Timers.Timer(100);
                    tmr.Elapsed += (s, arg) =>
                    {
                        tmr.Stop();
                        try
                        {
                            _vm.ShowExcelMenu(false);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                    };
                    tmr.Start();
                }
                else if (_closebook != null)
                {
                    // Outside designer mode, the close is cancelled and closeAction runs on a new
                    // thread, so this handler returns to Excel before the book is closed.
                    if (!Property.IsDesignerMode)
                    {
                        e.Cancel = true;
                        Thread t = new Thread(new ThreadStart(() =>
                        {
                            closeAction();
                        }));
                        t.Start();
                    }
                    // In designer mode with alerts, the close is cancelled and the module asks the
                    // question itself. A view model that is an IGridViewModel closes without
                    // asking. Otherwise, Yes saves first with closeAction as the follow-up, No
                    // closes without saving, and Cancel leaves the workbook open because the close
                    // is already cancelled.
                    if (Property.IsDesignerMode && Property.DisplayAlert)
                    {
                        e.Cancel = true;
                        if (_vm is IGridViewModel)
                        {
                            closeAction();
                            return;
                        }

                        string msg = string.Format(LanguageManager.msgSaveChanges, _closebook.Name);
                        WinAPI.MessageBoxResult result = _vm.ShowMessageBox(msg, "", MessageBoxButton.YesNoCancel);
                        #region Restore Officemenu
                        if (result == WinAPI.MessageBoxResult.Yes || result == WinAPI.MessageBoxResult.No)
                        {
                            _vm.CloseConditionDesigner();
                            // A count of 1 means the workbook being closed is the last one the
                            // model tracks, and only then is the Office UI file swapped back.
                            int bookCount = ((System.Collections.Generic.List<BookModel>)Model.Books).Count;
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, string.Format("bookcount : {0}", bookCount));
                            if (bookCount == 1)
                            {
                                try
                                {
                                    // With ApplicationData at ...\AppData\Roaming, its parent is
                                    // ...\AppData, so the file used is
                                    // ...\AppData\Local\Microsoft\Office\Excel.officeUI. This
                                    // block stores the live file in "_M" when it is this product's
                                    // UI, and then makes "_O" live again.
                                    string path = string.Format("{0}\\Local\\Microsoft\\Office\\Excel.officeUI", Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));
                                    bool isMatrixui = IsMatrixOfficeUI(path);
                                    string orgpath = path + "_M";
                                    string newpath = path + "_O";
                                    if (isMatrixui)
                                        File.Copy(path, orgpath, true);
                                    else
                                    {
                                        FileInfo info = new FileInfo(orgpath);
                                        // A zero-length "_M" is filled from the live file, because
                                        // AddinInitialize copies "_M" over the live file at the
                                        // next start. A missing "_M" makes Length throw, which
                                        // skips the rest of the block.
                                        if (info.Length == 0)
                                        {
                                            File.Copy(path, orgpath, true);
                                        }
                                    }
                                    File.Copy(newpath, path, true);
                                }
                                catch
                                {
                                }
                            }
                        }
                        #endregion Restore Officemenu

                        if (result == WinAPI.MessageBoxResult.Yes)
                        {
                            // closeAction is stored in _vm.SaveAfterAction before Save(true) is
                            // called, so the follow-up is in place when the save starts.
                            _vm.SaveAfterAction = closeAction;
                            _vm.Save(true);
                        }
                        else if (result == WinAPI.MessageBoxResult.No)
                        {
                            closeAction();
                        }
                    }
                }
                else
                {
                    // No model book exists for this workbook, so XLRecovery runs and this handler
                    // does not cancel the close.
                    XLRecovery();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, "WorkbookBeforeClose_Ver6 end");
            }
        }
        #endregion WorkbookBeforeClose
        /// <summary>
        /// Entry point for Excel's WorkbookBeforeClose, and nothing happens until _vm exists. Print
        /// preview or the condition designer cancels the close, but the chosen handler still runs
        /// afterwards. The culture is set before dispatch, then Global.UseXLAddin selects the _SKI
        /// or the _Ver6 path.
        /// </summary>
        private void adxExcelEvents_WorkbookBeforeClose(object sender, ADXHostBeforeActionEventArgs e)
        {
            if (_vm == null) return;
            if (_vm.IsPrintPreview || _vm.IsConditionDesigner)
                e.Cancel = true;
            IXRIRIA.MATRIX6.DesignerModule.Helper.XLCultureHelper.SetXLCulture();

            if (Global.UseXLAddin)
            {
                WorkbookBeforeClose_SKI(e);
            }
            else
            {
                WorkbookBeforeClose_Ver6(e);
            }
        }

        /// <summary>
        /// Finds or builds the BookModel for an opened workbook and announces it through _vm. If
        /// Model is not set yet, the module is initialized and the book is rebuilt from the
        /// configuration stored in the workbook, or created empty when none is stored. Add-in
        /// workbooks, and any call where IsEnableEvent() is true, stop before the announcement.
        /// With UseAddin, the lookup in Model.Books replaces that first result.
        /// </summary>
        private void adxExcelEvents_WorkbookOpen(object sender, object hostObj)
        {
            BookModel book = null;

            if (this.Model == null)
            {
                InitExcelModule(true);
                string bookConfig = BookViewModel.GetBookProperty(hostObj as Microsoft.Office.Interop.Excel.Workbook);
                if (!string.IsNullOrEmpty(bookConfig))
                    book = BookViewModel.AddBookModel(this.Model, hostObj as Microsoft.Office.Interop.Excel.Workbook, bookConfig);
                else
                {
                    book = new BookModel(hostObj as Microsoft.Office.Interop.Excel.Workbook, _model);
                }
            }
            else
            {
                if (Global.UseXLAddin)
                    AfterDirectXLExcute();

            }
            if (IsEnableEvent()) return;
            Microsoft.Office.Interop.Excel.Workbook wbobj = (Microsoft.Office.Interop.Excel.Workbook)hostObj;
            if (wbobj != null && wbobj.IsAddin) return;
            if (Property.UseAddin)
            {
                book = this.Model.Books[wbobj];
                if (book == null)
                {
                    // When the host workbook has no model entry, the active workbook is used
                    // instead. A book is built from it only if it carries a stored configuration.
                    wbobj = ExcelApp.ActiveWorkbook;
                    string bookConfig = BookViewModel.GetBookProperty(wbobj);
                    if (!string.IsNullOrEmpty(bookConfig))
                        book = BookViewModel.AddBookModel(this.Model, wbobj, bookConfig);
                }
            }
            try
            {
                if (book == null)
                {
                    // A book still null after the lookups is created without configuration, so
                    // each open that gets this far reaches RaiseOnWorkbookOpen and CreateCondition
                    // unless construction throws.
                    book = new BookModel(wbobj, _model);
                }
                var fileArgs = new MatrixFileArgs(book);
                _vm.RaiseOnWorkbookOpen(fileArgs);
                _vm.CreateCondition(book);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        /// <summary>
        /// Casts the new sheet and passes it with Property to SheetViewModel.PivotDrilltoDetail; a
        /// sheet that is not a worksheet fails the cast and the error is logged.
        /// </summary>
        private void adxExcelEvents_WorkbookNewSheet(object sender, object workbook, object sheet)
        {
            try
            {
                var wsObj = (Microsoft.Office.Interop.Excel.Worksheet)sheet;
                if (SheetViewModel.PivotDrilltoDetail(Property, wsObj))
                {
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        /// <summary>
        /// With UseAddin, the workbook is activated and its model is serialized into it before
        /// Excel saves, so the configuration that WorkbookOpen reads back with GetBookProperty is
        /// saved with the file. Then Global.UseXLAddin hands off to the _SKI handler. Otherwise,
        /// designer mode replaces a plain save with the module's Save(true), while Save As still
        /// goes through Excel's dialog.
        /// </summary>
        private void adxExcelEvents_WorkbookBeforeSave(object sender, ADXHostBeforeSaveEventArgs e)
        {
            if (Property.UseAddin)
            {
                Microsoft.Office.Interop.Excel.Workbook wbobj = (Microsoft.Office.Interop.Excel.Workbook)e.HostObject;
                wbobj.Activate();
                BookModel book = this.Model.Books[wbobj];
                if (book != null)
                {
                    string config = book.Serialize();
                    BookViewModel.SetBookProperty(wbobj, config);
                }

            }

            if (Global.UseXLAddin)
            {
                WorkbookBeforeSave_SKI(sender, e);
            }
            else
            {
                if (Property.IsDesignerMode)
                {
                    if (!e.SaveAsUI)
                    {
                        e.Cancel = true;
                        Save(true);
                    }
                }
            }
        }
        private void adxExcelEvents_SheetSelectionChange(object sender, object sheet, object range)
        {

            try
            {
                SheetNameChange((int)enCaller.APP_SHEET_CHANGE_EVENT);
                // Version is the integer major version set in AddinInitialize, for example "16.0"
                // gives 16, so comments are checked only from version 15 on.
                if (15 <= Property.AppInfo.Version)
                    SheetViewModel.CheckComment((Microsoft.Office.Interop.Excel.Range)range);
                EnableMainMenu();
                _vm.UpdateSession();
                _vm.RaiseOnMessage(new MatrixFileArgs("UpdateViewerTimeout", ""));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void Cell_BeforeAddControls(object sender, System.EventArgs e)
        {
            //do not delete
        }

        /// <summary>
        /// The button's Tag holds the dataset code, which must be a key of the active book's
        /// DataSets dictionary; otherwise the indexer throws KeyNotFoundException, and nothing here
        /// catches it.
        /// </summary>
        private void DatasetButton_Click(object sender)
        {
            ADXCommandBarButton b = sender as ADXCommandBarButton;
            string code = b.Tag;
            BookModel book = _vm.Activebook;
            DatasetModel ds = ((Dictionary<string, DatasetModel>)book.DataSets)[code];
            _vm.ShowOutputSet(ds, _vm.GetDatasetRef(ds, false), null);
        }

        #region Condition Process

        private void adxExcelEvents_SheetBeforeRightClick(object sender, ADXExcelSheetBeforeEventArgs e)
        {
            try
            {
                EnableMainMenu();
            }
            catch
            {
            }
        }

        #endregion Condition Process
        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            try
            {
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                try
                {
                    string path = string.Format("{0}\\Local\\Microsoft\\Office\\Excel.officeUI", Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));
                    string orgpath = path + "_M";
                    string newpath = path + "_O";
                    // At start the live Office UI file is kept as "_O", unless it is this product's
                    // UI, and the "_M" copy is made
                    // live. The last designer close reverses this. Missing files are ignored.
                    if (!IsMatrixOfficeUI(path))
                        File.Copy(path, newpath, true);
                    File.Copy(orgpath, path, true);
                }
                catch
                {
                }
                _property.EnableWorkbook = true;
                _bookHelper = new BookHelper(this);
                _xapi = new XAPI(this);
                Property.AppInfo.Version = (int)Convert.ToDouble(ExcelApp.Version);
                uint processId = 0;
                // GetWindowThreadProcessId maps ExcelApp.Hwnd to its process. The id is kept both
                // in AppInfo and in _processID, which the close path passes to
                // Process.GetProcessById to kill Excel.
                WinAPI.GetWindowThreadProcessId(new IntPtr(ExcelApp.Hwnd), out processId);
                _property.AppInfo.ProcessID = processId;
                _processID = processId;
                _property.AppInfo.Version = (int)Convert.ToDouble(ExcelApp.Version);

            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

        }

        /// <summary>
        /// Before the ribbon is built with UseAddin, the Excel window caption is set to
        /// LanguageManager.MessageTitile; a null Property skips this step.
        /// </summary>
        private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId)
        {
            try
            {
                #region Init
                if (Property == null) return;
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, string.Format("AddinModule_OnRibbonBeforeCreate Start , useaddin {0}", Property.UseAddin));
                if (Property.UseAddin)
                {
                    ExcelApp.Caption = LanguageManager.MessageTitile;
                }
                #endregion Init

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }



        #region MessageProcess
        /// <summary>
        /// Key-down messages matter only for Escape, and only with UseAddin, where Cancel() is
        /// called; other key-down messages are dropped. Every message that is not a key-down is
        /// forwarded to _vm.RaiseOnHookMessage when _vm is set.
        /// </summary>
        private void ExcelHook_OnHookEvent(object sender, HookEventArgs e)
        {
            if (e.message == WM_KEYDOWN)
            {
                if (!Property.UseAddin) return;
                if (e.wparam == VK_ESCAPE)
                {
                    Cancel();
                }
            }
            else
            {
                if (_vm != null)
                    _vm.RaiseOnHookMessage(e);
            }
        }

        #region COM Addin Procedure
        /// <summary>
        /// The loop walks from the last index down, so removing an item does not shift items still
        /// to be visited; an ascending loop would skip every other component.
        /// </summary>
        private void RemoveComponents()
        {
            for (int i = components.Components.Count - 1; i >= 0; i--)
                components.Remove(components.Components[i]);
        }

        /// <summary>
        /// Escape from this key handler goes straight to _vm.Cancel, without the UseAddin check
        /// that the hook path applies.
        /// </summary>
        private void AddinModule_OnKeyDown(object sender, ADXKeyDownEventArgs e)
        {
            if(e.VirtualKey == VK_ESCAPE)
            {
                _vm.Cancel();
            }
        }
        #endregion
        public void ShowQueryEditor()
        {
            _vm.ShowQueryEditor();
        }
        public void ShowExcelMenu(bool isShow)
        {
            _vm.ShowExcelMenu(isShow);
        }

        /// <summary>
        /// Check Excel Menu is editing
        /// </summary>
        public bool IsApplicationEditing()
        {
            return _vm.IsApplicationEditing();
        }

        /// <summary>
        /// Serializes the list from _vm.GetBookList() into one XML string with no indentation and
        /// with the declaration kept. Because the writer targets a StringWriter, the declaration
        /// names that writer's UTF-16 encoding, not the encoding in the settings.
        /// </summary>
        public string GetBookList()
        {
            string result = "";
            System.Collections.Generic.List<MatrixFileArgs> re = _vm.GetBookList();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UnicodeEncoding(false, false);
            settings.Indent = false;
            settings.OmitXmlDeclaration = false;
            XmlSerializer ser = new XmlSerializer(typeof(List<MatrixFileArgs>));
            using (StringWriter textWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    ser.Serialize(xmlWriter, re);
                }
                result = textWriter.ToString();
            }
            return result;
        }

        /// <summary>
        /// The variable is set only after _model exists; before the module is initialized the call
        /// does nothing.
        /// </summary>
        public void AddGlobalParams(string name, string value)
        {
            if (_model != null)
            {
                Property.SetVariable(name, value);
            }
        }
        public void SetVariable(string name, string value, bool isGlobal = true)
        {
            Property.SetVariable(name, value, isGlobal);
        }
        /// <summary>
        /// A failed lookup is logged and returns an empty string, so callers never get an exception
        /// from this method.
        /// </summary>
        public string GetVariable(string name)
        {
            try
            {
                return Property.GetVariable(name);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                return "";
            }

        }

        public void RemoveVariable(string name)
        {
            Property.RemoveVariable(name);
        }

        public void SetResourceString(string code, string value)
        {
            Property.SetResourceString(code, value);
        }
        public void SetLanguageTables(string values)
        {
            Property.SetLanguageTables(values);
        }
        public void SendKey(string key)
        {
            _vm.SendKey(key);
        }

        public void AddEventHandler(string eventName, object callbackFunction)
        {
            _vm.AddCallbackFunction(eventName, callbackFunction);
        }
      
        public void CheckCondition()
        {
            _vm.CheckCondition(_vm.Activebook);
        }
        /// <summary>
        /// Treats id as the id of an Image element and raises its OnClick event for the active
        /// book, with appSetting passed as true.
        /// </summary>
        public void ClickAction(string id)
        {
            _vm.CheckEvent(_vm.Activebook, ActionPlan.enActionEvent.OnClick, new object[] { ActionPlan.enElementType.Image }, new object[] { id },true);
        }

        /// <summary>
        /// Resolves the BookModel for wbobj through _model.GetBook. A workbook without a model
        /// makes the call do nothing, and exceptions are logged.
        /// </summary>
        public void CheckEvent(Workbook wbobj,ActionPlan.enActionEvent eventType,object[] elementTypes,object[] args, bool appSetting)
        {
            try
            {
                BookModel book = _model.GetBook(wbobj, false);
                if (book != null)
                    _vm.CheckEvent(book, eventType, elementTypes, args, appSetting);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        public void CreateConditionEnd(string code)
        {
            _vm.CreateConditionEnd(code);
        }
        public void SetConditionForSchedule()
        {
            _vm.SetConditionForSchedule();
        }
       
        public string SetInitCellToLinkedCell(string xml)
        {
            return _vm.SetInitCellToLinkedCell(xml);
        }
        public void OnOpenDocumentCompleteEnd()
        {
            _vm.OnOpenDocumentCompleteEnd();
        }
        public void EditReport(bool isEdit,string code ="", string name = "", string description = "", string foldercode = "")
        {
            _vm.EditReport(isEdit,code, name, description, foldercode);
        }
        #endregion MessageProcess

        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
            //do not remove block!
            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        #region SendMessage
        /// <summary>
        /// Handles messages posted with SendMessage, such as CreateSelectedTaskPane from the close
        /// path. The lock on lockObject makes these handlers run one at a time, and an exception is
        /// logged while the lock is still released. InitializeUIThread stores the dispatcher of the
        /// thread running this handler in UIThread.Dispatcher.
        /// </summary>
        private void AddinModule_OnSendMessage(object sender, ADXSendMessageEventArgs e)
        {
            IXRIRIA.MATRIX6.DesignerModule.Helper.XLCultureHelper.SetXLCulture();
            lock (lockObject)
            {
                try
                {
                    switch (e.Message)
                    {

                        case (int)eMessage.InitializeUIThread:
                            UIThread.Dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                            break;
                        case (int)eMessage.ExecuteSyncAction:
                            _vm.ExecuteSyncAction(); break;

                        case (int)eMessage.CreateOnActiveBook:
                            _vm.CreateCondition(_vm.Activebook); break;
                        case (int)eMessage.CreateSelectedTaskPane:
                            _vm.SetConditionActiveSheet(_vm.Activebook, _vm.ActiveSheet);
                            break;
                        case (int)eMessage.ShowCurrentBookView:
                            _vm.ShowConditionView(_vm.Activebook); break;
                        case (int)eMessage.ShowSelectedTaskPane:
                            try
                            {
                                var b = _vm.Activebook;
                                if (b != null && b.ControlViewer != null)
                                {
                                    var window = ExcelApp.ActiveWindow;
                                    if (window != null)
                                    {
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                            }
                            break;

                        case (int)eMessage.OnOpenDocumentComplete:
                            // Activebook must be set; a null active book throws here and the catch
                            // below logs it.
                            _vm.RaiseOnOpenDocumentComplete(_vm.Activebook.GetFileArgs()); break;
                        case (int)eMessage.OnOpenDocumentCompleteEnd:
                            _vm.OnOpenDocumentCompleteEnd(); break;
                        case (int)eMessage.EnableMenubar:
                            EnableMenubar(_vm.Activebook); break;
               
                        case (int)eMessage.EnableAllMenu:
                            EnableAllMenu(true); break;
                        case (int)eMessage.ExcelDeActivate:
                            ViewModel.RaiseOnMessage(new MatrixFileArgs("ExcelDeActivated", ""));
                            break;
                        case (int)eMessage.SpecialMenuClick:

                            // For version 6 and above, the click stops when
                            // CheckApplicationEditing_Ver6 returns true, and return leaves both
                            // the method and the lock. Older versions call CheckApplicationEditing
                            // and go on. The button is disabled while ButtonProcess runs, so it
                            // cannot be clicked again meanwhile. Ids containing "_wrapped" are
                            // split buttons, and of those only "idModule_wrapped", compared
                            // without case, is enabled again afterwards.
                            if (Property.AppInfo.MatrixVersion >= 6)
                            {
                                if (_vm.CheckApplicationEditing_Ver6()) return;
                            }
                            else
                            {
                                _vm.CheckApplicationEditing();
                            }

                            if (!_btnId.Contains("_wrapped"))
                                (_btnObj as AddinExpress.MSO.ADXRibbonButton).Enabled = false;
                            else
                                (_btnObj as AddinExpress.MSO.ADXRibbonSplitButton).Enabled = false;
                            ButtonProcess(_btnId);
                            if (!_btnId.Contains("_wrapped"))
                                (_btnObj as AddinExpress.MSO.ADXRibbonButton).Enabled = true;
                            else
                            {
                                if (string.Compare(_btnId, "idModule_wrapped", true) == 0)
                                    (_btnObj as AddinExpress.MSO.ADXRibbonSplitButton).Enabled = true;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }

            }
        }
        #endregion

        private void adxExcelEvents_WindowActivate(object sender, object hostObj, object window)
        {
            Microsoft.Office.Interop.Excel.Workbooks wbs = null;
            Microsoft.Office.Interop.Excel.Workbook wb = null;
            try
            {

                if (IsEnableEvent()) return;


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (wbs != null) Marshal.ReleaseComObject(wbs);
            }

        }

        private void TPManager_ADXInitialize(object sender, ADXInitializeEventArgs e)
        {
        }

        /// <summary>
        /// Recalculation is forwarded to _vm.RaiseOnSheetCalculate, and exceptions are logged.
        /// </summary>
        private void adxExcelEvents_SheetCalculate(object sender, object hostObj)
        {

            try
            {
                _vm.RaiseOnSheetCalculate();

            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

          
        }

        /// <summary>
        /// For a workbook the model knows, a window resize raises OnSheetResize with the book's
        /// code, except when the service type is Desiger. Unknown workbooks, and calls where
        /// IsEnableEvent() is true, skip it.
        /// </summary>
        private void adxExcelEvents_WindowResize(object sender, object hostObj, object window)
        {
           
            Microsoft.Office.Interop.Excel.Workbook wbobj = null;
            try
            {
                if (IsEnableEvent()) return;
                wbobj = (Microsoft.Office.Interop.Excel.Workbook)hostObj;
                BookModel book = _vm.Model.GetBook(wbobj, false);
                if(book != null)
                {
                    if(Property.AppInfo.ServiceType != enServiceType.Desiger)
                    {
                        ViewModel.RaiseOnUpdateUIState(new CommandArgs(enCommand.OnSheetResize, "", "") { Code = book.Code });
                    }
                }

            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
               
            }
            
        }

        /// <summary>
        /// Cancels the task pane instance unless Model exists, designer mode is on, the user is
        /// logged in when Global.UseXLAddin is set, and _vm is set. _innerCreateTaskpane is a
        /// one-shot flag: it is cleared before the condition view gets its height from
        /// _vm.GetConditionHeight, so only the next pane created after it is set is resized.
        /// </summary>
        private void TPManager_ADXBeforeTaskPaneInstanceCreate(object sender, ADXBeforeTaskPaneInstanceCreateEventArgs e)
        {
            try
            {
                if (this.Model == null)
                {
                    e.Cancel = true;
                    return;
                }
                if (Property.IsDesignerMode == false)
                {
                    e.Cancel = true;
                    return;
                }
                if (Global.UseXLAddin)
                {
                    if (Property.IsLogin == false)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                if(ExcelApp.ActiveWorkbook != null)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("TPManager_ADXBeforeTaskPaneInstanceCreate {0}", ExcelApp.ActiveWorkbook.Name));
                }
                else
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "TPManager_ADXBeforeTaskPaneInstanceCreate");
                }
                 
                if(_vm != null)
                {
                    var book = _vm.Model.GetBook(ExcelApp.ActiveWorkbook, false);
                    if(book != null)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("TPManager_ADXBeforeTaskPaneInstanceCreate {0}", book.Name));

                        if (_innerCreateTaskpane)
                        {
                            _innerCreateTaskpane = false;
                            TPConditionView view = GetConditionView(false);
                            if (view != null)
                                view.Height = _vm.GetConditionHeight(book);

                        }
                    }
                    
                }
                else
                {
                    e.Cancel = true;
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "TPManager_ADXBeforeTaskPaneInstanceCreate activebook is null");
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
    }
}
