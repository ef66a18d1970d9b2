/*
 * Refreshes a workbook's report data in Excel, and manages the surrounding cache, cancel, print
 * preview and dataset-reference actions. RefreshData finds the book and sheet and builds the
 * dataset collection from the sheet's OnRefresh string, either split into "@" groups or merged
 * across all sheets. It may show a condition popup, raises the before-refresh event and runs the
 * before macro, then hands ExecuteDataset a completion callback. That callback (afterAction, or a
 * group-advance callback that ends in it) redraws charts, reapplies filters, runs the after macro,
 * raises completion events and releases COM references. IsRunning, _isCancel, _shProtect and
 * _actRestorePrintPreview are shared between these methods: a running refresh or preview makes a
 * later RefreshData or PrintPreview return at once, and Cancel sets _isCancel, which the group
 * callback checks between groups.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Serialization;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Cache;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using Microsoft.Office.Interop.Excel;
using MessageBox = System.Windows.MessageBox;
using Binding = System.Windows.Data.Binding;
using Clipboard = System.Windows.Clipboard;
using Control = System.Windows.Forms.Control;
using DataFormats = System.Windows.Forms.DataFormats;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using ContextMenu = System.Windows.Forms.ContextMenu;
using Panel = System.Windows.Controls.Panel;
using Cursor = System.Windows.Input.Cursor;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridCell = System.Windows.Controls.DataGridCell;
using Action = System.Action;
using Window = Microsoft.Office.Interop.Excel.Window;
using IXRIRIA.MATRIX6.WorkFlowCore;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <param name="isAllSheet">전체 데이터를 가져올 때만 해당 파라메터 확인, 해당하지 않을 시 모든 곳에 false 전달</param>
        public StatusInfoArgs RefreshData(string bookCode, string sheetCode, bool isWait, bool isAllSheet = false)
        {
            // wb stays null until the active book is read, and the outer catch uses that to skip
            // error reporting when no book was found.
            BookModel wb = null;
            // Screen updating and the app-enabled flag are captured before anything changes, so
            // afterAction and both error paths can pass them back to AppSetting.
            bool prevScreenUpdate = _xlapp.ScreenUpdating;
            bool prevAppEnabled = _isAppEnable;
            // activecell and wnd are COM references that afterAction releases in its finally; the
            // outer catch also releases activecell.
            Range activecell = _xlapp.ActiveCell;
            Window wnd = _xlapp.ActiveWindow;
            // statusInfo is the one result object: every early exit returns it, and when isWait is
            // false it can be returned before ExecuteDataset has finished.
            var statusInfo = new StatusInfoArgs(this);
            var shfmt = new CellFormat();

            // These are declared outside the try so that the lambdas below and the outer catch can
            // reach them.
            AutoResetEvent evt = null;
            Action afterAction = null;
            ExecuteArgs eargs = null;


            try
            {
                #region INIT
                _module.XAPI.ClearErrorInfo();

                CultureInfo _previousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // From here on the thread's culture is en-US, so any number or date text handled
                // during the refresh uses that format.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                // Clearing _isCancel keeps an earlier Cancel from stopping this run; the group
                // callback reads the flag between groups.
                _isCancel = false;

                // While another refresh, an open condition popup or a print preview has IsRunning
                // set, this call returns the empty status without doing anything.
                if (IsRunning == true) return statusInfo;

                wb = Activebook;
                // An empty bookCode takes the active book's code, which is then used in the log
                // and perf entries.
                if (string.IsNullOrEmpty(bookCode) && wb != null) bookCode = wb.Code;

                if (wb == null)
                {
                    ShowMessageBox(LanguageManager.msgEmptyBook, "", MessageBoxButton.OK);
                    return statusInfo;
                }
                #endregion

                #region Sheet Check
                SheetModel sh = null;
                try
                {
                    if (string.IsNullOrEmpty(sheetCode)) sh = wb.Sheets[(Worksheet)ExcelApp.ActiveSheet];
                    else sh = wb.Sheets[sheetCode];
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                }

                if (sh == null) sh = wb.Sheets[(Worksheet)ExcelApp.ActiveSheet];
                #endregion

                #region  Dataset Check

                if (wb.DataSets.Count < 1) ExceptionHelper.RaiseException(LanguageManager.NoDataset, "");

                var refreshdataset = "";
                var before_macro = "";
                var after_macro = "";

                // The sheet's refresh property supplies the dataset string to load and the names
                // of the macros that run before and after the load.
                refreshdataset = sh.RefreshProperty.OnRefresh;
                before_macro = sh.RefreshProperty.BeforeMacro;
                after_macro = sh.RefreshProperty.AfterMacro;

                if (sh == null || string.IsNullOrEmpty(refreshdataset)) ExceptionHelper.RaiseException(LanguageManager.ErrNoRefreshData, "");
                #endregion

                #region RefreshData Init

                // OnRefresh can hold several dataset groups separated by "@", and empty pieces are
                // dropped: "G1@G2" gives two groups, while "G1@" gives one.
                var dsgroups = refreshdataset.Split(new[] { "@" }, StringSplitOptions.RemoveEmptyEntries);
                // alldatasets covers every dataset named anywhere in the string; GetDatasets later
                // picks out the part for one group index.
                var alldatasets = wb.DataSets.GetDataSets(refreshdataset);

                // The unique LogKey links the repository start entry to this run.
                LogKey = GetUniqueKey("KEY");
                Global.SendRepositoryLog(Property, enLogType.RefreshData, bookCode, LogKey, "");

                Action actDatasetGroup = null;
                DatasetCollection datasets = null;

                if (isAllSheet == false)
                {
                    // With more than one group, the first group runs now. actDatasetGroup replaces
                    // the execute callback: each time a group finishes it runs the next group, and
                    // after the last one (or a cancel) it runs afterAction.
                    if (dsgroups.Length > 1)
                    {
                        // dsgroupIndex is captured by the callback and incremented before the
                        // comparison. With three groups, group 0 runs first, the callback starts
                        // groups 1 and 2, and its third call (index 3 >= 3) runs afterAction.
                        int dsgroupIndex = 0;
                        datasets = BookModel.GetDatasets(alldatasets, dsgroups, wb, dsgroupIndex);
                        actDatasetGroup = () =>
                        {
                            if (_isCancel || dsgroups.Length <= ++dsgroupIndex) afterAction();
                            else
                            {
                                datasets = BookModel.GetDatasets(alldatasets, dsgroups, wb, dsgroupIndex);
                                ExecuteDataset(new ExecuteArgs(wb, datasets, actDatasetGroup, statusInfo));
                            }
                        };
                    }
                    else
                    {
                        // With a single group, the whole string goes straight to GetDataSets.
                        datasets = wb.DataSets.GetDataSets(refreshdataset);
                    }
                }
                else
                {
                    //모든 시트 가능 경우
                    foreach (SheetModel item in wb.Sheets)
                    {
                        // For every sheet, each dataset collection is merged into the first
                        // non-null one, and a key already present keeps the first sheet's entry.
                        // For example, sheet1 {A,B} and sheet2 {B,C} give {A,B,C}, with B taken
                        // from sheet1.
                        DatasetCollection datasetCollection = wb.DataSets.GetDataSets(item.RefreshProperty.OnRefresh);
                        if (datasetCollection == null) continue;
                        if (datasets == null)
                        {
                            datasets = datasetCollection;
                            continue;
                        }
                        foreach (var model in datasetCollection)
                        {
                            if (datasets.ContainsKey(model.Key) == false)
                                datasets.Add(model.Key, model.Value);
                        }
                    }
                }
                
                // An empty collection, such as OnRefresh naming datasets that no longer exist, is
                // reported with the dataset string in the message.
                if (datasets.Count <= 0) ExceptionHelper.RaiseException(string.Format(LanguageManager.OnRefreshDatasetChange, refreshdataset), "");

                // act switches the workbook tabs and headings off and back on. Each
                // DisplayHeadings change has its own try, so a failure there is logged and the
                // rest still runs.
                var act = new Action(() =>
                {
                    wnd.DisplayWorkbookTabs = false;
                    try
                    {
                        wnd.DisplayHeadings = false;
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }

                    wnd.DisplayWorkbookTabs = true;
                    try
                    {
                        wnd.DisplayHeadings = true;
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                });

                // isContinue runs the sheet's after-refresh-value macro when it is enabled and
                // named. When DB filter conditions are on, it returns false if the sheet's name is
                // missing from GetConditionData's list, which stops the refresh. Errors from the
                // helper are logged and treated as continue.
                Func<bool> isContinue = () =>
                {
                    if (sh.LaunchMacroOption.AfterRefreshValueMacro.UseEvent == true && string.IsNullOrEmpty(sh.LaunchMacroOption.AfterRefreshValueMacro.Macro) == false)
                    {
                        MacroCall(sh.LaunchMacroOption.AfterRefreshValueMacro.Macro, null, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null, null, null, null, null, null);
                    }

                    if (Property.UseDBFilterCondition && Property.ConditionDBFilterInfo != null)
                    {
                        try
                        {
                            DBConditionHelper dbHelper = new DBConditionHelper(_module, sh.SheetObject);
                            List<string> li = new List<string>();
                            dbHelper.GetConditionData(Activebook.Code, out li);
                            if (li.Contains(sh.Name) == false) return false;
                        }
                        catch (Exception e)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                        }
                    }
                    return true;
                };
                #endregion

                // Condition 관련 추가
                if (Property.UseAddin && Property.UseAddinDesigner && !string.IsNullOrEmpty(Property.ConditionPoupURL) && ((Property.EnableFeature & FeatureUnmak.ConditionPopupDesactivation) == 0))
                {
                    if (Property.AppInfo.MatrixVersion < 6)
                    {
                        if (IsExistConditionInfo(ActiveSheet.Name))
                        {
                            // The container is given act and isContinue to run itself. IsRunning
                            // is set while the dialog is open, and a Cancel result clears it and
                            // ends the call with no refresh.
                            _container = new frmConditionContainer(_module, Property.ConditionPoupURL, act, isContinue);
                            IsRunning = true;
                            if (_container.ShowCondition(_xlapp.Hwnd) == System.Windows.Forms.DialogResult.Cancel)
                            {
                                IsRunning = false;
                                return statusInfo;
                            }
                        }
                        else
                        {
                            if (!isContinue()) return statusInfo;
                            act();
                        }
                    }
                }
                else
                {
                    if (Property.UseAddinDesigner == false)
                    {
                        if (!isContinue()) return statusInfo;
                        act();
                    }
                }

                // The application is disabled only if it was enabled on entry, and the completion
                // and error paths re-enable it on that same condition.
                if (prevAppEnabled) AppSetting(false, true, false);

                if (isWait) evt = new AutoResetEvent(false);

                // The SelectQuery step is sized by the number of datasets to run.
                statusInfo.SetStep(enExecuteType.SelectQuery, datasets.Count);


                #region Start Before Macro

                MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#REFRESH_DATA_START#ReportCode:{0}", bookCode);

                MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#REFRESH_DATA_BEFORE_EVENT_START#ReportCode:{0}", bookCode);
                // With RefreshBeforeURL set, the event is raised synchronously with the URL. A
                // handler that sets Cancel makes the method throw Canceled, which the outer catch
                // shows and reports. Without the URL, the event is raised with no cancel check.
                if (string.IsNullOrEmpty(Property.RefreshBeforeURL) == false)
                {
                    MatrixFileArgs args = wb.GetFileArgs();
                    args.IsSync = true;
                    args.RefreshBeforeURL = Property.RefreshBeforeURL;
                    RaiseOnBeforeRefreshData(args);
                    if (args.Cancel) throw new Exception(LanguageManager.Canceled);
                }
                else RaiseOnBeforeRefreshData(wb.GetFileArgs());
                MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#REFRESH_DATA_BEFORE_EVENT_END#ReportCode:{0}", bookCode);

                statusInfo.Next(LanguageManager.StatBeforeMacro, LanguageManager.StatRefreshData);

                if (!string.IsNullOrEmpty(before_macro))
                {
                    MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", wb.Code, "#BEFORE_MACRO_START#ReportCode:{0}", wb.Code);
                    // A before macro that returns true cancels the refresh. A null or false return
                    // continues, and any other return type fails the bool cast and ends in the
                    // outer catch.
                    object objMacroReturn = false;

                    IsInnerMacroCall = true;
                    objMacroReturn = MacroCall(before_macro, null, null, null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, null);
                    IsInnerMacroCall = false;

                    if (objMacroReturn != null)
                    {
                        if ((bool)objMacroReturn) throw new Exception(LanguageManager.BeforeMacroCanceled);
                    }

                    MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", wb.Code, "#BEFORE_MACRO_END#ReportCode:{0}", wb.Code);
                }
                #endregion

                #region Refresh Setting feature debugged
                // The filter state is read before any data is loaded, so SetFilterData in
                // afterAction can put it back afterwards.
                shfmt.GetFilterInfo(sh.SheetObject, false);
                // afterAction is the completion path. In order, it draws charts, reapplies
                // filters, sends PrepareFormat, scrolls to row 1 and column 1, re-enables the app,
                // and only then runs the after macro. It then raises both completion events, logs,
                // sets progress to 100 and releases the waiter.
                afterAction = () =>
                {
                    try
                    {
                        statusInfo.Update(LanguageManager.StatAfterDataProcess, 0);
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#CREATE_CHART_START#ReportCode:{0}", bookCode);
                        CreateChartObjects();
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#CREATE_CHART_END#ReportCode:{0}", bookCode);
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#SET_FILTER_START#ReportCode:{0}", bookCode);
                        shfmt.SetFilterData();
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#SET_FILTER_END#ReportCode:{0}", bookCode);
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#SET_HEADER_DATA_START#ReportCode:{0}", bookCode);
                        RaiseOnMessage(new MatrixFileArgs("PrepareFormat", sh.SheetObject.Name));
                        wnd.ScrollRow = 1;
                        wnd.ScrollColumn = 1;
                        statusInfo.Update(LanguageManager.StatAfterDataProcess, 40);
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#SET_HEADER_DATA_END#ReportCode:{0}", bookCode);
                        if (prevAppEnabled) AppSetting(true, prevScreenUpdate, false);

                        if (!string.IsNullOrEmpty(after_macro))
                        {
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#AFTER_MACRO_START#ReportCode:{0}", bookCode);
                            MacroCall(after_macro, null, null, null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null, null, null,
                                null, null, null, null, null, null, null, null, null, null);
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#AFTER_MACRO_END#ReportCode:{0}", bookCode);
                        }

                        statusInfo.Update(LanguageManager.StatAfterDataProcess, 70);
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#REFRESH_DATA_AFTER_EVENT_START#ReportCode:{0}", bookCode);

                        RaiseOnBeforeRefreshDataComplete(wb.GetFileArgs());
                        RaiseOnRefreshDataComplete(wb.GetFileArgs());
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#REFRESH_DATA_AFTER_EVENT_END#ReportCode:{0}", bookCode);

                        var p = new MatrixFileArgs(wb);
                        Global.SendRepositoryLog(Property, enLogType.RefreshDataComplete, p.Code, p.Name, p.Description);

                        statusInfo.Update(LanguageManager.StatAfterDataProcess, 100);

                        // The waiting caller is released before CheckEditReport runs, so it can
                        // resume while that check is still going.
                        if (evt != null) evt.Set();
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#REFRESH_DATA_END#ReportCode:{0}", bookCode);
                        if (Property.AppInfo.MatrixVersion >= 6) CheckEditReport();
                    }
                    catch (Exception e)
                    {
                        // The error path matches the outer catch: the file args get -101, the
                        // status gets -1 and the exception text, completion is raised with the
                        // error, the app is re-enabled and the waiter is released.
                        var fileArgs = wb.GetFileArgs();
                        fileArgs.ErrorCode = -101;
                        fileArgs.ErrorMessage = e.ToString();
                        statusInfo.ErrorCode = -1;
                        statusInfo.ErrorMessage = fileArgs.ErrorMessage;

                        RaiseOnRefreshDataComplete(fileArgs);
                        if (prevAppEnabled) AppSetting(true, prevScreenUpdate, false);
                        if (evt != null) evt.Set();

                        statusInfo.Update(LanguageManager.StatError, 100);

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                        MTXTrace.WritePerfLog("Error Refresh_DATA#ErrorMessage:{0}#ErrorInfo:{1}", e.Message, e.ToString());
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", bookCode, "#REFRESH_DATA_END#ReportCode:{0}", bookCode);
                    }
                    finally
                    {
                        // These COM releases run after success or failure. With several groups
                        // they happen once, after the last group or a cancel.
                        Marshal.ReleaseComObject(sh.SheetObject);
                        Marshal.ReleaseComObject(wnd);
                        Marshal.ReleaseComObject(activecell);
                    }
                };
                #endregion

                #region Data Sets
                if (datasets == null)
                {
                    ExceptionHelper.RaiseException(LanguageManager.ErrNoRefreshData, "");
                }

                // With several groups, the group-advance callback is passed instead of
                // afterAction; it runs afterAction once the last group has ended.
                if (actDatasetGroup != null) eargs = new ExecuteArgs(wb, datasets, actDatasetGroup, statusInfo);
                else eargs = new ExecuteArgs(wb, datasets, afterAction, statusInfo);

                ExecuteDataset(eargs);

                // WaitOne has no timeout, so a waiting caller stays blocked until one of the
                // completion paths sets the event.
                if (evt != null) evt.WaitOne();
                #endregion
            }
            catch (Exception e)
            {
                // Anything thrown before the data load is shown to the user and logged. With a
                // book, the error is reported as in afterAction's catch, and a failure inside this
                // reporting is only logged.
                try
                {
                    ShowMessageBox(e.Message, e.Source, MessageBoxButton.OK, MessageBoxImage.None);
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                    if (wb != null)
                    {
                        var fileArgs = wb.GetFileArgs();
                        fileArgs.ErrorCode = -101;
                        fileArgs.ErrorMessage = e.ToString();
                        statusInfo.ErrorCode = -1;
                        statusInfo.ErrorMessage = fileArgs.ErrorMessage;
                        RaiseOnRefreshDataComplete(fileArgs);
                        if (prevAppEnabled) AppSetting(true, prevScreenUpdate, false);
                        if (evt != null) evt.Set();
                    }
                    if (activecell != null)
                    {
                        // activecell is nulled after release so the reference is not reused.
                        Marshal.ReleaseComObject(activecell);
                        activecell = null;
                    }
                }
                catch (Exception e1)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e1.ToString());
                }
            }

            // On failure the returned status has ErrorCode -1 and the exception text.
            return statusInfo;


        }

        #region Cache
        public void UpdateReportCache(BookModel wb, bool useCache)
        {
            // The cache flag for the book is recorded first; when caching is turned off, the
            // cached file for the book's code and update date is deleted. Errors are only logged.
            try
            {
                _reportCache.UpdateCacheStatus(wb, useCache);
                var cacheItem = _reportCache.GetCache(wb.Code, wb.UpdateDate);
                if (cacheItem != null && !useCache)
                {
                    File.Delete(cacheItem.PhysicalPath);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        public void SaveReportCache(BookModel wb)
        {
            // IsRunning is cleared during the save and set back to its earlier value in finally,
            // even if the save fails.
            bool prevState = IsRunning;
            try
            {
                IsRunning = false;

                // A UI command asks for the book's condition-control XML, and the returned value
                // is stored on ConditionInfoXML so the saved copy carries the current conditions.
                var argsCmd = new CommandArgs(enCommand.DoActionOnUI, wb.Code, "GetConditionControlXml");
                argsCmd.IsResize = true;
                argsCmd.Params = new object[] { wb.Code };
                argsCmd.XMLText = Global.SerializeXML(argsCmd);
                this._module.ViewModel.RaiseOnUpdateUIState(argsCmd);
                if (argsCmd.Value != null) wb.ConditionInfoXML = argsCmd.Value.ToString();

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, $@"#CACHE_REPORT_SAVE_START#ReportCode:{wb.Code}");
                string code = wb.Code;
                // A book whose UpdateDate is DateTime.MaxValue is not cached. Otherwise the cache
                // entry is created or updated, and a copy of the book is saved to its path.
                if (wb.UpdateDate != DateTime.MaxValue)
                {
                    var cacheItem = _reportCache.CreateOrUpdateCache(wb);
                    SaveCopyAs(wb, cacheItem.PhysicalPath);
                }
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, $@"#CACHE_REPORT_SAVE_END#");
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            finally
            {
                IsRunning = prevState;
            }
        }

        public void RemoveReportCache(BookModel wb)
        {
            bool prevState = IsRunning;
            try
            {
                IsRunning = false;
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, $@"#CACHE_REPORT_SAVE_START#ReportCode:{wb.Code}");
                // With the same MaxValue guard, the cached file is deleted before the entry is
                // removed, so a failed delete is logged and leaves the entry in place.
                if (wb.UpdateDate != DateTime.MaxValue)
                {
                    var cacheItem = _reportCache.GetCache(wb.Code, wb.UpdateDate);
                    File.Delete(cacheItem.PhysicalPath);
                    _reportCache.RemoveCache(wb.Code);
                }
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFO, $@"#CACHE_REPORT_SAVE_END#");
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            finally
            {
                IsRunning = prevState;
            }
        }


        #endregion






        public void Cancel()
        {
            try
            {
                // The flag is set first, so a dataset-group chain that checks it stops before
                // starting another group.
                _isCancel = true;
                // With no open connections, cancelling only hides the progress display and returns
                // focus to Excel.
                if (_conns.Count <= 0)
                {
                    HideProgress();
                    SetFocusToExcel();
                    return;
                }
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.TRACE, $@"Cancel Start ConnCnt : {_conns.Count}");
                // _conns is copied and cleared before any connection's Cancel is called, and the
                // cancel loop runs over the copy.
                List<DataSourceBase> del = new List<DataSourceBase>();
                foreach (var item in _conns)
                {
                    del.Add(item);
                }
                _conns.Clear();
                foreach (var item in del)
                {
                    item.Cancel();
                }
                // The application is re-enabled with screen updating on, whatever state the
                // refresh captured on entry.
                AppSetting(true, true, false);
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.TRACE, $@"Cancel End ConnCnt : {_conns.Count}");
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, $"Cancel Error\nDetail : {e.ToString()}");
            }
            finally
            {
                // The flag is set again in finally, so it stays set even if a connection's Cancel
                // throws.
                _isCancel = true;
            }
        }

        public void PrintPreview()
        {
            // A running refresh or an open preview blocks a new preview.
            if (IsRunning == true) return;

            Worksheet shobj = (Worksheet)ExcelApp.ActiveSheet;
            SheetModel sh = ActiveSheet;
            Window wnd = null;
            Window wnd1 = null;

            try
            {
                // IsRunning and IsPrintPreview stay set until the restore action's finally, or the
                // catch below, clears them.
                IsRunning = true;
                IsPrintPreview = true;
                if (shobj != null)
                {
                    try
                    {
                        // The sheet is unprotected with the configured password. A failure is
                        // logged and the preview still goes ahead.
                        _shProtect = new SheetProtectHelper(shobj);
                        _shProtect.Password = Property.SheetProtectPassword;
                        _shProtect.Unprotect();
                    }
                    catch (Exception e)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                    }
                    using (var shptr = new XLAutoRelease<Worksheet>(shobj))
                    {
                        object pageset = InvokeHelper.GetPropertyValue(shptr.ComObject, "PageSetup");

                        object pagesetup = InvokeHelper.GetPropertyValue(pageset, "Pages");

                        string freezePane = "";
                        string strPicName = "";

                        // The header and footer come from named ranges. A value that is empty or
                        // equal to the range name itself counts as unset, and an unset header
                        // makes PrepareAddCondition add the condition display to the sheet
                        // instead.
                        string strHeader = GetRangeValue("MTX_PRINT_HEADER", "");
                        string strFooter = GetRangeValue("MTX_PRINT_FOOTER", "");
                        var ConditionHandle = ConditionViewerHandle;
                        if (!string.IsNullOrEmpty(strHeader) && strHeader != "MTX_PRINT_HEADER") InvokeHelper.SetPropertyValue(pageset, "LeftHeader", strHeader);
                        else
                        {
                            BookViewModel.PrepareAddCondition(this, shptr.ComObject, Property, true, ref freezePane, ref strPicName, ConditionHandle, null);
                        }
                        if (!string.IsNullOrEmpty(strFooter) && strFooter != "MTX_PRINT_FOOTER") InvokeHelper.SetPropertyValue(pageset, "LeftFooter", strFooter);

                        shptr.ComObject.PrintPreview();

                        // The restore action removes the condition display if one was added,
                        // protects the sheet again and hides page breaks. It clears itself in
                        // finally and runs straight after the preview.
                        _actRestorePrintPreview = () =>
                        {
                            try
                            {
                                if (string.IsNullOrEmpty(strHeader) || strHeader == "MTX_PRINT_HEADER")
                                {
                                    try
                                    {
                                        BookViewModel.PrepareAddCondition(this, shobj, Property, false, ref freezePane, ref strPicName, ConditionHandle, null);
                                    }
                                    catch
                                    {
                                        // The condition removal is retried once after 500 ms; a
                                        // second failure falls to the catch below and is logged.
                                        System.Threading.Thread.Sleep(500);
                                        BookViewModel.PrepareAddCondition(this, shobj, Property, false, ref freezePane, ref strPicName, ConditionHandle, null);
                                    }
                                }

                                _shProtect.Protect();

                                shobj.DisplayPageBreaks = false;
                            }
                            catch (Exception e)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                            }
                            finally
                            {
                                // This finally releases the sheet, clears both flags and the
                                // stored action, and logs a FormLoad entry for the active book.
                                if (shobj != null) Marshal.ReleaseComObject(shobj);
                                IsRunning = false;
                                IsPrintPreview = false;
                                _actRestorePrintPreview = null;
                                var p = new MatrixFileArgs(Activebook);
                                Global.SendRepositoryLog(Property, enLogType.FormLoad, p.Code, p.Name, p.Description);

                            }
                        };
                        _actRestorePrintPreview.Invoke();
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
                // A failure before the restore ran protects the sheet again and clears the flags,
                // so later refreshes and previews are not skipped.
                if (IsPrintPreview)
                {
                    IsRunning = false;
                    IsPrintPreview = false;
                    try
                    {
                        if (_shProtect != null) _shProtect.Protect();
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                }
            }
            finally
            {
                if (wnd != null) Marshal.ReleaseComObject(wnd);
                if (wnd1 != null) Marshal.ReleaseComObject(wnd1);
            }
        }

        public void RestorePrintPreview()
        {
            // Runs the stored restore only if it is still set, then hides page breaks on the
            // active sheet and sends IsRunning=false.
            if (_actRestorePrintPreview != null)
            {
                _actRestorePrintPreview();
                _actRestorePrintPreview = null;
                InvokeHelper.SetPropertyValue(ExcelApp.ActiveSheet, "DisplayPageBreaks", false);
                RaiseOnMessage(new MatrixFileArgs("IsRunning", "false"));
            }
        }

        public DatasetRef GetDatasetRef(DatasetModel ds, bool isNew = false)
        {
            DatasetRef retRef = null;
            Range cell = null;
            Worksheet shobj = null;
            // GetDatasetRef returns the book's existing reference for ds, or creates one at the
            // active cell; isNew forces a new one.
            BookModel wb = Activebook;
            try
            {
                shobj = ActiveSheet.SheetObject;
                cell = ExcelApp.ActiveCell;
                if (wb != null && wb.DatasetRefs != null)
                {
                    var refCollect = wb.DatasetRefs.GetReference(ds);
                    DatasetRef refItem = null;
                    if (refCollect != null)
                    {
                        // When a reference collection exists, its first entry is used, and a
                        // missing entry leads to a new reference being made below.
                        if (refCollect.Count <= 0) refItem = refCollect[cell];
                        else refItem = refCollect[0];
                    }
                    if (isNew || refItem == null)
                    {
                        // While the dataset manager window is open the cell is set to null, so the
                        // address call below throws before the new reference is registered, and the
                        // method returns null.
                        if (Module.dsManager != null && Module.dsManager.IsVisible == true) cell = null;
                        // A new reference gets a clone of the model's default output property, set
                        // to Area output.
                        retRef = new DatasetRef(shobj, cell, Model.DefaultOutputProperty.Clone());
                        retRef.OutputProperty.OutputType = enOutputType.Area;
                        // The target address is taken in A1 style with default absolute flags, so
                        // cell B3 is stored as "$B$3", together with the sheet's name.
                        retRef.TargetAddress = cell.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                        retRef.TargetSheetName = shobj.Name;
                        // The new reference is registered in the book's DatasetRefs under ds, so a
                        // later call without isNew finds it.
                        wb.DatasetRefs.AddReference(ds, retRef);
                    }
                    else
                    {
                        retRef = refItem;
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            finally
            {

            }
            // The result is null when there is no book or DatasetRefs, or when any step throws.
            return retRef;
        }
    }
}
