/*
 * Refreshes workbook data and finishes the refresh afterwards. RefreshDatasetGroup runs the book's
 * dataset groups one at a time, starting each next group from the done handler of the previous
 * one. RunDataset runs the first dataset of an ExecuteArgs: it resolves meta SQL, calls the
 * OnStart, OnRefreshBefore and OnRefreshAfter workbook macros around the connection query, and
 * reports state through ExecuteList and UpdateProgress. StartRefreshDataComplete finishes a
 * refresh on a worker thread. MakeDatasetsMetaSQL rewrites every dataset's SQL serially, and
 * RegisterRestorePrintPreview stores a sheet-restore action for later. Fields such as _isCancel,
 * _refreshError, eargs and prevAppEnabled carry state between these steps.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using System.Windows;
using Microsoft.Win32;
using Wind = System.Windows;
using Excel = Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.ExcelModule.UI.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Finishes a refresh on a new thread and returns without waiting for it. The thread
        /// reselects the saved active cell, runs the after macro when there is no status error,
        /// shows any error, and scrolls and releases wnd. It then restores the sheet filter and
        /// application settings, raises OnRefreshDataComplete and stores errorCode and
        /// errorMessage. The ManualResetEvent is set in the thread's finally, so it is signalled
        /// even when that work throws.
        /// </summary>
        private void StartRefreshDataComplete(string afterMacro, enErrorCode errorCode, string errorMessage)
        {
            ManualResetEvent evt;
            try
            {
                // Sets the culture of the calling thread; the worker thread sets its own at its
                // start, because a new Thread does not take this value from the thread that
                // creates it.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                evt = new ManualResetEvent(false);
                Thread thInitialize = new Thread(() =>
                {
                    try
                    {
                        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                        // 현재 활성화된 Cell을 선택한다.
                        if (_activeCell != null)
                        {
                            Excel.Worksheet actsheet = null;
                            try
                            {
                                actsheet = _activeCell.Parent as Excel.Worksheet;
                                actsheet.Activate();
                                _activeCell.Activate();
                                // Selecting A1 before the saved cell forces a real selection
                                // change, even when the saved cell is already selected.
                                Excel.Range startcell = actsheet.Cells[1, 1] as Excel.Range;
                                startcell.Select();
                                _activeCell.Select();
                                Globals.ReleaseObject(ref startcell);
                            }
                            catch (Exception exActRsetCell)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, exActRsetCell.ToString());
                            }
                            finally
                            {
                                // Both COM references are released and _activeCell is cleared
                                // here, so a later call skips this block until a new active cell
                                // is stored.
                                if (actsheet != null)
                                    Marshal.ReleaseComObject(actsheet);

                                if (_activeCell != null)
                                    Marshal.ReleaseComObject(_activeCell);
                                _activeCell = null;
                            }
                        }

                        statusInfo.Next(LanguageManager.StatAfterMacro);

                        // 모든 Data Refresh가 완료되었다.
                        // After Macro를 호출한다.
                        if (!string.IsNullOrEmpty(afterMacro) && string.IsNullOrEmpty(statusInfo.ErrorMessage))
                        {
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", wb.Code,
                                "#AFTER_MACRO_START#ReportCode:{0}, MacroName{1}", wb.Code, afterMacro);
                            try
                            {
                                var app1 = this.ExcelApp;
                                var xlCalc = app1.Calculation;
                                // When calculation is manual or semi-automatic, one recalculation
                                // runs first, so the macro sees formulas that reflect the
                                // refreshed data.
                                if (xlCalc != Excel.XlCalculation.xlCalculationAutomatic)
                                    app1.Calculate();

                                // IsInnerMacroCall stays true only for the MacroCall. If MacroCall
                                // throws, the catch below skips the reset and the flag stays true.
                                this.IsInnerMacroCall = true;
                                this.MacroCall(afterMacro, null, null, null, null, null, null, null, null);
                                this.IsInnerMacroCall = false;
                            }
                            catch (Exception exMacro)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, exMacro.ToString());
                            }
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", wb.Code,
                                "#AFTER_MACRO_END#ReportCode:{0}, MacroName{1}", wb.Code, afterMacro);
                        }

                        if (!string.IsNullOrEmpty(statusInfo.ErrorMessage))
                        {
                            this.ShowMessageBox(statusInfo.ErrorMessage, string.Empty);
                        }

                        // 화면을 처음으로 스크롤한다.
                        if (wnd != null)
                        {
                            try { wnd.ScrollRow = 1; }
                            catch (Exception exScroll)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, exScroll.ToString());
                            }
                            // wnd is released here but not cleared. This block therefore releases
                            // the same object again on each later call while wnd is non-null.
                            Marshal.ReleaseComObject(wnd);
                        }

                        shfmt.RestoreFilter(sh.SheetObject);
                        // Application settings are restored only when they were enabled before the
                        // refresh; prevScreenUpdate supplies the stored screen-update state.
                        if (this.prevAppEnabled)
                            this.AppSetting(true, this.prevScreenUpdate);

                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", wb.Code,
                           "#REFRESH_DATA_COMPLETE_EVENT_START#ReportCode:{0}", wb.Code);
                        var args1 = wb.GetFileArgs();
                        args1.ErrorMessage = statusInfo.ErrorMessage;
                        // The event arguments always carry the fixed code -101, whatever errorCode
                        // was passed in. The passed code is kept only in _refreshError.
                        args1.ErrorCode = -101;
                        this.RaiseOnRefreshDataComplete(args1);
                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", wb.Code,
                           "#REFRESH_DATA_COMPLETE_EVENT_END#ReportCode:{0}", wb.Code);

                        MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", wb.Code,
                           "#REFRESH_DATA_END#ReportCode:{0}", wb.Code);

                        // These fields are written after OnRefreshDataComplete has been raised.
                        // Handlers of that event still see the previous _refreshError and
                        // _refreshErrorMessage.
                        this._refreshError = errorCode;
                        this._refreshErrorMessage = errorMessage;
                    }
                    catch (Exception exRefresh)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, exRefresh.ToString());
                    }
                    finally
                    {
                        if (evt != null)
                            evt.Set();
                    }
                });
                // In background mode a second thread starts the worker. It then repeatedly queues
                // an empty delegate on the WPF dispatcher at Background priority, blocks until
                // that delegate has run, and sleeps 5 ms. The loop ends once evt is signalled, so
                // this thread stays tied to the dispatcher for as long as the worker runs.
                if (this.IsBackgroundRefresh)
                {
                    Thread thBackground = new Thread(() =>
                    {
                        thInitialize.Start();
                        while (!evt.WaitOne(1))
                        {
                            Wind::Application.Current.Dispatcher.Invoke(new Action(delegate { }),
                                System.Windows.Threading.DispatcherPriority.Background);
                            Thread.Sleep(5);
                        }
                    });
                    thBackground.Start();
                }
                else
                {
                    thInitialize.Start();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }

        /// <summary>
        /// Datasgroup 을 순차적으로 실행하도록한다.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="datasets"></param>
        /// <param name="sql"></param>
        /// <param name="finalAction"></param>
        private void RefreshDatasetGroup(
            ExecuteArgs args, // 현재 실행중인 파라미터
            DatasetCollection datasets, // 실행대상 Datasets
            string actDatasetGroup, // 실행폴더 
            SqlLogItemCollection sql, // SQL 로그
            Action finalAction) // 데이터셋 실행 후 수행하는 부분
        {
            // 데이터셋 그룹 인덱스
            var dsgroupIndex = -1;
            // 완료된 그룹의 After Macro
            string groupAfterMacro = null;

            // Runs the book's refresh groups one after another. Each group is executed through
            // ExecuteDataset with a new ExecuteArgs, and the RefreshDone handler starts the next
            // group. The chain ends after the last group, on cancel, or on a failed group; the
            // completion step then runs once through StartRefreshDataComplete.
            var dsgroups = args.Book.GetRefresh();
            var alldatasets = this.wb.DataSets;
            // Declared before childExecuteAction and assigned before its first call. The lambda
            // reads this variable when it subscribes, so calling childExecuteAction earlier would
            // subscribe null and the chain would stop after one group.
            ExecuteDoneEventHandler meetExecuteDoneMethod = null;

            // The completion step is skipped when _refreshError is AlreadyExist.
            Action<string, enErrorCode, string> afterAction = (afterMacro, errorCode, errorMessage) => {
                if (this._refreshError != enErrorCode.AlreadyExist)
                    this.StartRefreshDataComplete(afterMacro, errorCode, errorMessage);
            };

            Action childExecuteAction = () =>
            {
                // dsgroupIndex starts at -1, so the first call runs group 0. With three groups the
                // calls use indexes 0, 1 and 2. The fourth call finds 3 >= Length and passes the
                // last stored groupAfterMacro to the completion step.
                dsgroupIndex++;
                if (this._isCancel || dsgroups.Length <= dsgroupIndex)
                {
                    afterAction.Invoke(groupAfterMacro, enErrorCode.Normal, null);
                    return;
                }

                //멀티엔진 속도향상
                try
                {
                    this.ExcelApp.Calculate();
                }
                catch (Exception exCalc)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal,
                        string.Format("Dataset group Calculate {0}", exCalc.ToString()));
                }

                // Reassigns the captured datasets parameter. The done handler therefore reads the
                // GroupName of the group that has just run.
                datasets = BookModel.GetDatasets(alldatasets, dsgroups, this.wb, dsgroupIndex);
                this.eargs = new ExecuteArgs(this.wb, datasets, actDatasetGroup, this.statusInfo);
                // Each group gets a new ExecuteArgs in this.eargs, and the shared done handler is
                // subscribed to it.
                this.eargs.RefreshDone += meetExecuteDoneMethod;
                this.ExecuteDataset(this.eargs);
            };

            // 데이터셋 그룹 하나 실행이 완료되면 다음 그룹을 실행한다.
            meetExecuteDoneMethod = new ExecuteDoneEventHandler((args1, dargs) =>
            {
                // The handler acts only once every dataset of the group is done. It ends the
                // service of the finishing dataset's connection and clears PrevDBUserService
                // before deciding whether to continue.
                if (args1.IsAllDone())
                {
                    var ds = args1.Datasets[dargs.DatasetName];
                    var connection = args1.Connections.CreateinstanceDbUser(ds.ConnectionCode);
                    if (connection != null) connection.EndService();
                    
                    this.eargs.PrevDBUserService = null;
                    MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", this.wb.Code,
                        string.Format(TraceMessageLoader.ExecuteDataEnd, this.wb.Code));

                    if (dargs.ErrorCode == enErrorCode.Normal)
                    {
                        // Each successful group overwrites groupAfterMacro, so the completion step
                        // uses the after macro reported by the last successful group.
                        groupAfterMacro = dargs.AfterMacro;
                    }
                    else
                    {
                        // On a failed group the counters are zeroed, the error is stored, and
                        // completion starts directly. Because childExecuteAction is not called
                        // below on error, this is the only completion call for the failed chain.
                        this._isCancel = true;
                        this._datasetCount = 0;
                        this._executeCount = 0;
                        this._refreshError = dargs.ErrorCode;
                        this._refreshErrorMessage = dargs.ErrorMessage;
                        this.StartRefreshDataComplete(dargs.AfterMacro, dargs.ErrorCode, dargs.ErrorMessage);
                        this.AppSetting(true, this.prevScreenUpdate);
                    }
                    
                    // BackgoundExecute 중이면 실행중이 끝난거를 알려준다.
                    var prevDatasets = args.Datasets;
                    if (this.IsBackground)
                    {
                        // format is used both as the default group name and as a suffix of the
                        // status text. A dataset group without a GroupName shows format in place
                        // of the name.
                        var groupName = format;
                        if (!string.IsNullOrEmpty(datasets.GroupName))
                            groupName = datasets.GroupName;

                        args.MessageQueue.Add(new MessageQueueItem()
                        {
                            TaskResult = ds.Code,
                            DataItem = ds.ViewerDesignSheet,
                            Dataset = dargs.DatasetName,
                            DatasetCount = prevDatasets.Count,
                            DatasetGroupName = datasets.GroupName,
                            DatasetGroupCount = dsgroups.Length,
                            RunningStatus = enRunningStatus.Succeeded,
                            StatusText = args.Book.DisplayProgressString(string.IsNullOrEmpty(datasets.GroupName) == false,
                                         groupName, dargs.DatasetName, args.ExecuteList.DoneCount, args.ExecuteList.Count)
                                         + format
                        });
                    }

                    // 마지막 그룹인 경우에는 Done 이벤트가 발생한다.
                    if (args.ExecuteList.Count == args.ExecuteList.DoneCount && 
                        args.ExecuteList.DoneCount % 10000 <= 9999)
                    {
                        // Runs once the outer ExecuteList has as many done entries as it has
                        // entries in total. The after action is called here only for foreground
                        // runs; EventDone runs in both modes.
                        if (args1.AfterAction != null && this.IsBackground == false)
                            args1.InvokeAfterAction(ds.Code);

                        this.EventDone(prevDatasets, args);
                    }

                    // 다음 그룹을 실행한다.
                    if (dargs.ErrorCode == enErrorCode.Normal)
                        childExecuteAction.Invoke();
                }
            });

            // 첫번째 그룹을 실행한다.
            childExecuteAction.Invoke();

            // This entry is written when the first childExecuteAction call returns. Later groups
            // are started from the done handler, not from this method.
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Analysis,
                string.Format(TraceMessageLoader.ExecuteGroupEnd, args.Book.Code));
        }

        /// <summary>
        /// 서식에서 Query 실행룰을 조건에 따라 호출한다.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="datasets"></param>
        /// <param name="finalAction"></param>
        private void RunDataset(ExecuteArgs args, DatasetCollection datasets, string sql, Action finalAction)
        {
            // Runs only the first dataset of args.Datasets. It resolves meta SQL when the layout
            // needs it, calls the workbook macros, and runs the query through the dataset's
            // connection. Success and failure both end by calling the caller's finalAction.
            // prevAppEnable is a snapshot taken at entry, so later changes to prevAppEnabled do
            // not change how this run restores the application.
            var prevAppEnable = prevAppEnabled;
            var ds = args.Datasets.FirstOrDefault();
            var qitem = new QueryItem(ds.Connection) { LogItem = new SqlLogItem(), Book = args.Book, ImportSteps = startSteps };
            VBAEventArgs vbargs = null;
            DataSourceBase conn = null;
            Action afterAction = null;

            // The shared failure path. It marks the dataset Error unless it is already Canceled
            // and reports progress. With an AfterAction it stores the message and fires the action
            // once all datasets are done or the run is cancelled; otherwise it shows a message
            // box. Any exception inside is swallowed, so afterAction and finalAction always run
            // after it.
            Action<Exception> exceptionAction = (ex) =>
            {
                try
                {
                    if (args.ExecuteList[ds.Code].RunningStatus != enRunningStatus.Canceled)
                        args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Error;
                    this.UpdateProgress(ds, this.refs, args.ExecuteList[ds.Code].RunningStatus, qitem);

                    if (args.AfterAction != null)
                    {
                        if (args.StatusInfo != null)
                            args.StatusInfo.ErrorMessage = ex.Message;
                        if (args.IsAllDone() || this.IsCancel)
                            args.InvokeAfterAction();
                    }
                    else
                        this.ShowMessageBox(ex.Message, ex.ToString());

                    vbargs.ErrorMessage = ex.Message;
                }
                catch { }

                if (afterAction != null)
                    afterAction();
                if (finalAction != null)
                    finalAction();
            };

            // Callback passed to ExecuteQuery. A query error or cancel is turned into an exception
            // so that it goes through exceptionAction. The failed flag then keeps the finally
            // block from calling the completion actions a second time, so each action runs once
            // per dataset.
            Action<DataTable> executeComplete = (dataTable) => {
                bool failed = false;

                try
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("ExecuteComplete {0} {1}", ds.Name, ds.ConnectionCode));
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("ExecuteComplete {0} {1}", qitem.ErrorCode, qitem.ErrorMessage));

                    if (qitem.ErrorCode != (int)enErrorCode.Normal || qitem.IsCanceled)
                    {
                        vbargs.ErrorCode = qitem.ErrorCode;

                        // 쿼리가 에러면 상태값을 전송하고 종료한다.
                        args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Error;
                        // A cancelled query is reported as Canceled with the localized cancel
                        // text, replacing the Error status set just above.
                        if (qitem.IsCanceled == true)
                        {
                            qitem.ErrorMessage = LanguageManager.Canceled;
                            args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Canceled;
                        }
                        this.UpdateProgress(ds, this.refs, args.ExecuteList[ds.Code].RunningStatus, qitem);
                        string message = qitem.ErrorMessage;

                        // 사이즈 오버
                        if (qitem.ErrorCode == 292)
                        {
                            message = LanguageManager.msgSizeOver;
                        }

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal,
                            string.Format("#EXECUTE_DATASET_ERROR#ReportCode:{0},DatasetName:{1},ConnectionCode:{2},SQLText:{3}", args.Book.Code,
                                          ds.Name, ds.ConnectionCode, ds.SourceSQL));

                        throw new Exception(message);
                    }

                    args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Running;
                    UpdateProgress(ds, this.refs, args.ExecuteList[ds.Code].RunningStatus, qitem);
                    
                    // Write StatusBar
                    args.StepNext(string.Format(LanguageManager.StatWriteData, ds.Name));

                    // Excel updating is turned off while the output is written. afterAction
                    // restores it once the dataset finishes; it is assigned only here, so it stays
                    // null on paths that fail before this point.
                    if (prevAppEnable)
                    {
                        this.AppSetting(false, true);
                        afterAction = () => {
                            // After all datagroups are loaded, turnon Screen Update
                            if (prevAppEnable)
                                this.AppSetting(prevAppEnable, true);
                        };
                    }

                    StringBuilder sb = new StringBuilder();
                    // Log 남기기 3개의 SQL을 보여준다.
                    sb.AppendFormat("#SQL_EXECUTE_INFO#ReportCode:{0},DatasetName:{1},SQLTime:{2}",
                        args.Book.Code, ds.Name, qitem.QueryTime);

                    sb.AppendFormat(",ReceiveTime:{0},RecordCount:{1},FieldCount:{2}",
                        qitem.DownloadTime, qitem.RecordCount, vbargs.FieldCount);

                    sb.AppendFormat(",ReceiveBytes:{0},DataSize:{1}",
                        qitem.ReceiveBytes, qitem.DataSize);

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Analysis, sb.ToString());

                    //Output 그리는 시간도 Analysis log에 남긴다.
                    foreach (var dsRef in this.refs)
                    {
                        if (dsRef.OutputProperty.OutputType == enOutputType.None)
                            continue;

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Analysis,
                            string.Format("#SHEET_WRITE_START#ReportCode:{0},DatasetName:{1},OutputType:{2}", args.Book.Code,
                            ds.Name, dsRef.OutputProperty.OutputType.ToString()));

                        string strSheetTargetAddress = (string)InvokeHelper.GetPropertyValue(dsRef, "TargetAddress");

                        //링크된 피벗 입력전에 연결을 끈어준다.
                        if (dsRef.OutputProperty.OutputType == enOutputType.Pivot)
                            SheetViewModel.ClosePivotRecordset(this.Property,
                                SheetViewModel.GetPivotTableFromDatasetRef(dsRef));

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Analysis,
                            string.Format("#SHEET_WRITE_END#ReportCode:{0},DatasetName:{1},OutputType:{2}", args.Book.Code,
                            ds.Name, dsRef.OutputProperty.OutputType.ToString()));

                        vbargs.OutputInfo = dsRef;
                    }
                    args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Done;
                    UpdateProgress(ds, this.refs, args.ExecuteList[ds.Code].RunningStatus, qitem);
                    qitem.WriteEndTime = DateTime.Now;

                }
                catch (Exception exWrite)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, exWrite.ToString());
                    failed = true;
                    exceptionAction.Invoke(exWrite);
                }
                finally
                {
                    // OnRefreshAfter 중간에 데이터 셋이 Activate되는 점을 막기 위한 처리를 한다.
                    try
                    {
                        // OnRefreshAfter runs whether the dataset succeeded or failed, and any
                        // error from the macro is ignored.
                        var macro = args.Book.GetMacroName("OnRefreshAfter");
                        _xlapp.Run(macro, _module, vbargs);
                    }
                    catch { }
                    // Asynchronous 실행에서 Done event를 호출하지 않는
                    // Execute DataSet을 실행중인 경우에는 실행이 완료되거나
                    // 실행이 취소되면 ExecuteDone Action을 호출한다.
                    if (!failed && args.AfterAction != null)
                    {
                        if (args.IsAllDone())
                        {
                            args.InvokeAfterAction();
                        }
                    }

                    if (!failed && afterAction != null)
                        afterAction();

                    if (!failed && finalAction != null)
                        finalAction();

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Analysis,
                       string.Format("#EXECUTE_DATASET_END#ReportCode:{0},DatasetName:{1},Result:{2},ConnectionCode:{3},SQLText:{4}", args.Book.Code,
                                     ds.Name, vbargs.ErrorCode, ds.ConnectionCode,
                                     ds.SourceSQL));
                }
            };

            // Binds the SQL, runs the OnRefreshBefore macro and, unless the macro cancels, starts
            // the query. The result comes back through executeComplete. A failed StartService or
            // any other exception goes to exceptionAction.
            Action executeAction = () =>
            {
                try
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warning,
                            string.Format("SourceSQL : {0}", ds.SourceSQL));

                    // Bind 까지 완료된 SQL문을 저장한다.
                    bool logEnable = false;
                    // SQL binding is logged only for runs that have an AfterAction.
                    if (args.AfterAction != null) logEnable = true;

                    // Locking on _xlapp makes callers that lock the same object bind SQL one at a
                    // time.
                    lock (_xlapp)
                    {
                        ds.BindSQL = this.BindSQLText(ds.SourceSQL, args.Book.BookObject, ds.MetaLayout, logEnable, ds.IsNVarchar, false);
                    }

                    // ExecuteDataset
                    args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Ready;
                    UpdateProgress(ds, this.refs, args.ExecuteList[ds.Code].RunningStatus, qitem);

                    qitem.SQLText = ds.BindSQL;

                    vbargs = new VBAEventArgs(ds);
                    try
                    {
                        var macro = args.Book.GetMacroName("OnRefreshBefore");
                        _xlapp.Run(macro, _module, vbargs);
                    }
                    catch { }

                    // A cancel from OnRefreshBefore sets the shared _isCancel flag, which also
                    // stops RefreshDatasetGroup from starting more groups. It runs the completion
                    // callbacks itself and enables the application again.
                    if (vbargs.Cancel)
                    {
                        this._isCancel = true;

                        if (args.ExecuteList[ds.Code].RunningStatus != enRunningStatus.Canceled)
                            args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Error;
                        UpdateProgress(ds, this.refs, args.ExecuteList[ds.Code].RunningStatus, qitem);

                        // 비동기 실행일 경우 실행이 모두 끝났으면 실행완료 이벤트를 호출한다.
                        if (args.AfterAction != null)
                        {
                            if (args.IsAllDone())
                                args.InvokeAfterAction();
                        }
                        if (afterAction != null)
                            afterAction();
                        if (finalAction != null)
                            finalAction();
                        this.AppSetting(true, true);

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug,
                           string.Format("{0} Macro user canceled", "OnRefreshBefore"));
                    }
                    else
                    {
                        // The job flags are set before StartService, so the connection is marked
                        // as running before the query is issued.
                        conn.JobStart = true;
                        conn.EndJob = false;
                        if (conn.StartService())
                            conn.ExecuteQuery(ds.BindSQL, qitem, executeComplete);
                        else
                            throw new Exception(string.Format("StartService failed: {0}", ds.ConnectionCode));
                    }
                }
                catch (Exception exExecute)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, exExecute.ToString());
                    exceptionAction.Invoke(exExecute);
                }
            };

            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug,
                        string.Format(TraceMessageLoader.SourceSQLText, ds.SourceSQL));

                // conn is created before either branch, so executeAction can use it on both the
                // meta-SQL path and the direct path.
                conn = args.Connections.CreateinstanceDbUser(ds.ConnectionCode);

                // 변수 치환하고, 바인드 변수가 포함된 메타 개체를 연결한다.
                var eResult = ds.MetaLayout.MakeMetaSQL(ds, OperationType.Layout);
                
                // A non-null result means the SQL needs meta resolution. On that path
                // executeAction runs from the completion callback, and the OnStart macro, the Job
                // start and Job end formulas, the background message and the status form are not
                // used.
                if (eResult !=  null)
                {
                    Action<object, RequestArgs> actMakeMetaSQLComplete = (s, rargs) => {
                        try
                        {
                            // When resolution fails, only a log entry is written, and
                            // executeAction still runs with the unchanged SourceSQL.
                            if (rargs.Status.Code == enErrorCode.Normal)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug,
                                    string.Format("MakeMetaSQL End SQL:{0}", rargs.SyntaxError.SQLText));

                                // Bind대상이 되는 SQL과 결과 메타객체를 받는다.
                                if (string.IsNullOrEmpty(rargs.SyntaxError.SQLText) == false)
                                {
                                    ds.SourceSQL = ds.MetaLayout.ChangeExtendVariables(rargs.SyntaxError.SQLText);
                                    ds.MetaLayout.GetSQLServiceResponse(rargs.ResponseData);
                                }
                            }
                            else
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal,
                                    string.Format("MakeMetaSQL Error Code:{0},Message:{1}", rargs.Status.Code, rargs.Status.ErrorMessage));
                            }
                            executeAction.Invoke();
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, ex.ToString());
                            exceptionAction.Invoke(ex);
                        }
                    };
                    // Bind 변수의 실재값을 Translate를 이용하여 받는다.
                    Task<int> tq = Task.Factory.StartNew(() =>
                    {
                        // When dynamic SQL is excluded, both SQL-service update flags are cleared
                        // before the parameters are requested.
                        if (args.IsXcludeDynamicSQL == true)
                        {
                            ds.IsSQLServiceUpdate = false;
                            ds.IsSQLServiceClassUpdate = false;
                        }
                        return ds.MetaLayout.GetSQLServiceParameter(eResult, true, null, actMakeMetaSQLComplete);
                    });
                    // The calling thread blocks until GetSQLServiceParameter returns on the task.
                    // Whether executeAction has run by then depends on when that call invokes its
                    // callback.
                    tq.Wait();
                }
                else
                {
                    try
                    {

                        // The Job start formula runs before OnStart. The finally block runs Job
                        // end on every exit from this try, including the return after a failure.
                        ExecuteSheetFormula(ds.MacroName, true, "Job start");

                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Analysis,
                           string.Format(TraceMessageLoader.SqlExecuteStart, ds.ConnectionCode, ds.SourceSQL));

                        args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Ready;
                        UpdateProgress(ds, this.refs, enRunningStatus.Ready, qitem);

                        // BackgoundExecute 중이면 실행 시작을 알려준다.
                        if (this.IsBackground)
                        {
                            // In background mode a Running entry is queued for the dataset. Its
                            // group count comes from a fresh GetRefresh call on the book.
                            var desSheet = this.wb.DesignSheets.Find(ds.DesignSheetName);

                            var groupName = format;
                            if (string.IsNullOrEmpty(datasets.GroupName) == false)
                                groupName = datasets.GroupName;

                            args.MessageQueue.Add(new MessageQueueItem()
                            {
                                TaskResult = ds.Code,
                                DataItem = desSheet,
                                Dataset = ds.Name,
                                DatasetCount = datasets.Count,
                                DatasetGroupName = datasets.GroupName,
                                DatasetGroupCount = args.Book.GetRefresh().Length,
                                RunningStatus = enRunningStatus.Running,
                                StatusText = args.Book.DisplayProgressString(!string.IsNullOrEmpty(datasets.GroupName),
                                groupName, ds.Name, args.ExecuteList.DoneCount, args.ExecuteList.Count) + format
                            });
                        }

                        vbargs = new VBAEventArgs(ds);

                        var macro = args.Book.GetMacroName("OnStart");
                        // Unlike OnRefreshBefore, an exception from OnStart is not swallowed: it
                        // goes to the catch below and ends the dataset through exceptionAction.
                        _xlapp.Run(macro, _module, vbargs);

                        // When OnStart cancels the run, no query is run and the completion
                        // callbacks are invoked here.
                        if (vbargs.Cancel)
                        {
                            // 쿼리 시작을 취소했을 때
                            this._isCancel = true;

                            if (args.ExecuteList[ds.Code].RunningStatus != enRunningStatus.Canceled)
                                args.ExecuteList[ds.Code].RunningStatus = enRunningStatus.Error;
                            UpdateProgress(ds, this.refs, args.ExecuteList[ds.Code].RunningStatus, qitem);

                            // On this cancel path afterAction is not called; it is still null here
                            // because only executeComplete assigns it.
                            if (args.AfterAction != null && args.IsAllDone())
                                args.InvokeAfterAction();
                            if (finalAction != null)
                                finalAction();
                        }
                        else
                        {
                            if (!IsBackground)
                            {
                                StatusForm.UpdateMessage(ds.Name, ds.SourceSQL, " ");
                            }

                            executeAction.Invoke();
                        }
                    }
                    catch (Exception ex)
                    {
                        exceptionAction.Invoke(ex);
                        return;
                    }
                    finally
                    {
                        ExecuteSheetFormula(ds.MacroName, true, "Job end");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the inner handlers, such as creating the connection or
                // MakeMetaSQL, mark the dataset Error and then go through exceptionAction like any
                // other failure.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, ex.ToString());
                UpdateProgress(ds, this.refs, enRunningStatus.Error, qitem);
                exceptionAction.Invoke(ex);
            }
        }

        /// <summary>
        /// 데이터셋의 메타 SQL 을 하나씩 받아서 SQL 을 갱신한다.
        /// </summary>
        private void MakeDatasetsMetaSQL()
        {
            // Resolves meta SQL for every dataset of the workbook, one at a time. For each dataset
            // that needs it, the thread waits on an AutoResetEvent until the service callback has
            // run. A successful result replaces SourceSQL and loads the response into the layout;
            // a failed one leaves the SQL as it was.
            foreach (var ds in this.wb.DataSets)
            {
                var eResult = ds.Value.MetaLayout.MakeMetaSQL(ds.Value, OperationType.Layout);
                if (eResult == null)
                    continue;

                var sqlEvt = new AutoResetEvent(false);
                ds.Value.MetaLayout.GetSQLServiceParameter(eResult, true, null, (s, e) =>
                {
                    try
                    {
                        if (e.Status.Code == enErrorCode.Normal)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug,
                                string.Format("MakeMetaSQL End SQL:{0}", e.SyntaxError.SQLText));

                            if (!string.IsNullOrEmpty(e.SyntaxError.SQLText))
                            {
                                ds.Value.SourceSQL = ds.Value.MetaLayout.ChangeExtendVariables(e.SyntaxError.SQLText);
                                ds.Value.MetaLayout.GetSQLServiceResponse(e.ResponseData);
                            }
                        }
                        else
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal,
                                string.Format("MakeMetaSQL Error Code:{0},Message:{1}", e.Status.Code, e.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, ex.ToString());
                    }
                    // Set outside the try, so the waiting thread is released even when processing
                    // the response throws. If the callback is never invoked, WaitOne below blocks
                    // this method.
                    sqlEvt.Set();
                });
                sqlEvt.WaitOne();
            }
        }

        /// <summary>
        /// 인쇄 미리보기가 끝난 뒤 시트 상태를 복원하는 작업을 등록한다.
        /// </summary>
        private void RegisterRestorePrintPreview(Excel.Worksheet shobj, string strHeader, string freezePane, string strPicName, int ConditionHandle)
        {
            // Only stores the restore action; nothing runs until something invokes
            // _actRestorePrintPreview. The action takes ownership of shobj and releases it in its
            // finally. freezePane and strPicName are captured, so the ref updates from
            // PrepareAddCondition stay inside the closure.
            _actRestorePrintPreview = () =>
            {
                try
                {
                    // Conditions are added again only when the header is empty or equals
                    // "MTX_PRINT_HEADER".
                    if (string.IsNullOrEmpty(strHeader) || strHeader == "MTX_PRINT_HEADER")
                    {
                        try
                        {
                            BookViewModel.PrepareAddCondition(this, shobj, this.Property, false, ref freezePane, ref strPicName, ConditionHandle, null);
                        }
                        catch (Exception)
                        {
                            // PrepareAddCondition is retried once after 500 ms. A second failure
                            // goes to the outer catch, which skips Protect and the page-break
                            // reset, though the finally block still runs.
                            Thread.Sleep(500);
                            BookViewModel.PrepareAddCondition(this, shobj, this.Property, false, ref freezePane, ref strPicName, ConditionHandle, null);
                        }
                    }
                    _shProtect.Protect();
                    shobj.DisplayPageBreaks = false;
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Fatal, ex.ToString());
                }
                finally
                {
                    if (shobj != null)
                        Marshal.ReleaseComObject(shobj);
                    this.IsRunning = false;
                    this.IsPrintPreview = false;
                    // Clearing the field makes each registration run at most once. This matters
                    // because shobj has already been released just above.
                    _actRestorePrintPreview = null;
                    MatrixFileArgs fileArgs = new MatrixFileArgs(this.Activebook);
                    Global.SendRepositoryLog(this.Property, enLogType.PrintPreview, fileArgs.Code, fileArgs.Name, fileArgs.Description);
                }
            };
        }
    }
}
