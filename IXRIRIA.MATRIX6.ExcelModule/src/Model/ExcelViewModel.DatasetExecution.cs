/*
 * Manages the progress window and status bar for the Excel view model, and runs a dataset's query
 * and writes its result into the workbook. ExecuteDataset runs in process; ExecuteDataSetBroker
 * takes over when Property.UseOutOfProcessExecute is set. On both paths, an internal source with a
 * metadata service URL first asks the server to build the SQL (TakeMetaSQL). ExecuteDatasetSQL
 * then binds the variables and runs the query, and the completion handler passes the table to
 * WriteDatasetResult and finishes with EndDatasetRun. ShowProgress counts nested show and hide
 * calls on _progressStack under lockObjectProgress, opening the window on the first show and
 * closing it when the count returns to zero. Binding SQL and writing to sheets share
 * _getRangeLock, and _conns holds in-process connections while their requests are open.
 */
using AddinExpress.MSO;
using IXRIRIA.Common;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Progress;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using MahApps.Metro.Controls;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Interop;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    using Action = System.Action;
    using Chart = Microsoft.Office.Interop.Excel.Chart;
    using DataTable = System.Data.DataTable;
    using Shape = Microsoft.Office.Interop.Excel.Shape;
    using Window = System.Windows.Window;

    /// <summary>
    /// ExcelViewModel: belveLia Excel에서 사용하는 ViewModel (Excel에서는 BelveLiaViewModel 인터페이스의 상속 필요)
    /// </summary>
    public partial class ExcelViewModel : DesignerModule.Interface.BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Update 상태창
        /// </summary>
        /// <param name="args">상태창 인자</param>
        public void UpdateProgress(StatusInfoArgs args)
        {
            // Any failure is logged and swallowed, so a failed progress update does not stop the
            // dataset run that called it.
            try
            {
                // The Excel culture is set before the status bar and progress window are touched,
                // as ShowProgress also does before its window work.
                XLCultureHelper.SetXLCulture();
                // Status-change subscribers get the same args before the Excel status bar and the
                // dialog are updated.
                RaiseOnStatusChange(args);

                // Status bar writes are serialised on the application object itself, so callers of
                // UpdateProgress set the message one at a time.
                lock (_xlapp)
                {
                    _xlapp.StatusBar = args.Message;
                }

                // _progressViewModel exists only while ShowProgress has a window open; after
                // HideProgress or the last pop it is null and only the status bar changes.
                if (_progressViewModel != null)
                {
                    _progressViewModel.Title = LanguageManager.lblWait;
                    _progressViewModel.Detail = args.Detail;
                    _progressViewModel.Minimum = 0;
                    // The bar runs from zero to StepCount at CurrentStep; for example StepCount 5
                    // and CurrentStep 2 give a range 0..5 with the value at 2.
                    _progressViewModel.Maximum = args.StepCount;
                    _progressViewModel.Value = args.CurrentStep;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Changes only the title, detail and cancel button of the open dialog and leaves its range
        /// and value as they were.
        /// </summary>
        public void UpdateProgress(string title, string detail, bool enableCancel)
        {
            try
            {
                if (_progressViewModel != null)
                {
                    _progressViewModel.Title = title;
                    _progressViewModel.Detail = detail;
                    _progressViewModel.EnableCancel = enableCancel;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Writes to _progressModel, which is a different field from the _progressViewModel the
        /// other overloads use, and has no try/catch, so a setter's exception reaches the caller;
        /// with defaults the range is 0..0 at 0.
        /// </summary>
        public void UpdateProgressInfo(string title, string detail, int min = 0, int max = 0, int value = 0)
        {
            if (_progressModel != null)
            {
                _progressModel.Title = title;
                _progressModel.Detail = detail;
                _progressModel.Minimum = min;
                _progressModel.Maximum = max;
                _progressModel.Value = value;
            }
        }

        /// <summary>
        /// 진행 상태창 숨김
        /// </summary>
        public void HideProgress()
        {
            // Closes the window no matter how many ShowProgress(true) calls are still open, and
            // clears the stack so the next show counts from one again and builds a new window.
            try
            {
                // This is the same message value ShowProgress sends to the window handle when its
                // stack empties.
                System.UInt32 msg = 0x0010;
                if (_progressViewModel != null && _progressViewModel.ProgressWindowHandle != null)
                    WinAPI.SendMessage(_progressViewModel.ProgressWindowHandle, msg, IntPtr.Zero, IntPtr.Zero);
                // Dropping both references makes the next ShowProgress(true) create a fresh
                // ProgressViewModel and ProgressWindow.
                _progressViewModel = null;
                _winProgress = null;
                // The stack is cleared under the same lock ShowProgress pushes and pops under, so
                // the clear does not interleave with a concurrent push or pop.
                lock (lockObjectProgress)
                {
                    if (_progressStack != null) _progressStack.Clear();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Reads the handle from _progressModel under the progress lock and returns 0 when there is
        /// no model.
        /// </summary>
        public int GetProgressHandle()
        {
            lock (lockObjectProgress)
            {
                if (_progressModel != null)
                {
                    return _progressModel.GetHandle();
                }
            }

            return 0;
        }

        /// <summary>
        /// True while at least one ShowProgress(true) has not yet been matched by a
        /// ShowProgress(false).
        /// </summary>
        public bool IsShowProgress()
        {
            bool rval = false;
            lock (lockObjectProgress)
            {
                if (0 < _progressStack.Count)
                    rval = true;
            }
            return rval;
        }

        /// <summary>
        /// IsShowProgress takes lockObjectProgress again while this method already holds it; a C#
        /// lock is re-entrant on the same thread, so the nested lock does not block.
        /// </summary>
        public void MinimizeProgress(bool minimize)
        {
            lock (lockObjectProgress)
            {
                if (IsShowProgress() && _progressModel != null) 
                    _progressModel.MinimizeProgress(minimize);
            }
        }

        /// <summary>
        /// 진행 상태창 표시여부
        /// </summary>
        /// <param name="isShow">표시여부</param>
        /// <param name="title">제목</param>
        /// <param name="detail">상세설명</param>
        /// <param name="enableCancel">취소버튼 사용여부</param>
        public void ShowProgress(bool isShow, string title = "", string detail = "", bool enableCancel = true)
        {
            // Under the service without designer mode, while a book is opening, or while capturing
            // the screen, both show and hide calls return here, so neither pushes nor pops.
            if (Property.UseMTXService && !Property.IsDesignerMode) return;
            if (Property.IsOpening) return;
            if (Property.CaptureScreen) return;

            XLCultureHelper.SetXLCulture();
            // For the web application service type nothing is shown or counted either.
            if (Property.AppInfo.ServiceType != enServiceType.eWebApp)
            {
                lock (lockObjectProgress)
                {
                    try
                    {
                        MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Debug, string.Format("===> ShowProgress Lock Start isShow : {0}", isShow));
                        // Show path: make or reuse the window, count the call, and display the
                        // window only on the first call.
                        if (isShow)
                        {
                            // The view model and window are reused across nested calls, while
                            // title, detail and cancel state are overwritten each time, so the
                            // latest call's text is shown.
                            if (_progressViewModel == null) _progressViewModel = new ProgressViewModel();
                            // An empty title falls back to the localised wait label.
                            if (string.IsNullOrEmpty(title)) title = LanguageManager.lblWait;
                            _progressViewModel.Title = title;
                            _progressViewModel.Detail = detail;
                            _progressViewModel.EnableCancel = enableCancel;
                            if (_winProgress == null)
                            {
                                _winProgress = new ProgressWindow(_progressViewModel);
                                // The handler is attached only when the window is created, so a
                                // reused window keeps one subscription and its cancel button calls
                                // Cancel.
                                _winProgress.OnCancel += (s, e) =>
                                {
                                    Cancel();
                                };
                            }

                            // The stack works as a counter and the pushed value has no meaning;
                            // for example two nested shows leave Count at 2, and two hides are
                            // needed to close the window.
                            _progressStack.Push(0);

                            // Only the first outstanding show sets the owner and displays the
                            // window; later nested shows just change the text.
                            if (_progressStack.Count == 1)
                            {
                                // In designer mode the window is owned by the Excel main window
                                // handle.
                                if (Property.IsDesignerMode)
                                {
                                    _winProgress.HWndOwner = ExcelApp.Hwnd;
                                    WindowInteropHelper helper = new WindowInteropHelper(_winProgress);
                                    helper.Owner = new IntPtr(ExcelApp.Hwnd);
                                    _winProgress.Show();
                                }
                                else
                                {
                                    // Otherwise the owner is XLPositionHelper.HWndOwner when the
                                    // app is not the SDI version and that handle is nonzero;
                                    // failing that, the Excel window when Excel is visible, else
                                    // the window that was in the foreground.
                                    _winProgress.HWndOwner = XLPositionHelper.HWndOwner;
                                    IntPtr hWnd = IntPtr.Zero;
                                    // The foreground window is captured before Show, so it is the
                                    // window that was active before the dialog appeared.
                                    hWnd = WinAPI.GetForegroundWindow();
                                    WindowInteropHelper helper = new WindowInteropHelper(_winProgress);
                                    if (Property.AppInfo.IsSDIVersion() == false && XLPositionHelper.HWndOwner != 0)
                                    {
                                        helper.Owner = (IntPtr)XLPositionHelper.HWndOwner;
                                    }
                                    else
                                    {
                                        if (ExcelApp.Visible) helper.Owner = (IntPtr)ExcelApp.Hwnd; else helper.Owner = hWnd;
                                    }

                                    // Show is skipped when the window is already visible.
                                    if (_winProgress.IsVisible == false)
                                        _winProgress.Show();
                                }
                            }

                            // Pending window messages are processed here so the newly shown or
                            // updated window can draw before ShowProgress returns to the caller's
                            // work.
                            System.Windows.Forms.Application.DoEvents();
                        }
                        else
                        {
                            // A hide with nothing outstanding is ignored, so extra hides cannot
                            // drive the count below zero.
                            if (0 < _progressStack.Count)
                            {
                                _progressStack.Pop();
                                // The last matching hide closes the window, gives the foreground
                                // back to the owner window when Excel is visible, and drops the
                                // fields so the next show starts fresh.
                                if (_progressStack.Count <= 0)
                                {
                                    UInt32 msg = 0x0010;
                                    if (_progressViewModel != null)
                                    {
                                        WinAPI.SendMessage(_progressViewModel.ProgressWindowHandle, msg, System.IntPtr.Zero, System.IntPtr.Zero);
                                        if (ExcelApp.Visible) WinAPI.SetForegroundWindow(XLPositionHelper.HWndOwner);
                                    }
                                    _progressViewModel = null;
                                    _winProgress = null;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
                    }
                }
                // The end marker is logged after the lock is released and only on the branch that
                // is not the web application.
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Debug, string.Format("===> ShowProgress Lock End"));
            }
        }

        /// <summary>
        /// 상태 메시지 포멧변경
        /// </summary>
        /// <param name="status">상태</param>
        /// <param name="param">상태인자</param>
        public static string FormatStatusMessage(enRunningStatus status, string param)
        {
            // Done and any status not listed leave the message empty, and the private
            // UpdateProgress then reports nothing.
            string msg = "";

            switch (status)
            {
                case enRunningStatus.ExecuteQuery:
                    msg = string.Format(LanguageManager.StatExecuteData, param);
                    break;
                case enRunningStatus.ConnectResponse:
                    msg = string.Format(LanguageManager.StatDataRecieving, param);
                    break;
                case enRunningStatus.WriteReport:
                    msg = string.Format(LanguageManager.StatWriteData, param);
                    break;
                case enRunningStatus.Done:
                    break;
                case enRunningStatus.Error:
                    msg = string.Format(LanguageManager.StatDatasetError, param);
                    break;
                case enRunningStatus.Cancel:
                    // Cancel puts the parameter first; for dataset "Sales" the text is "Sales - "
                    // followed by the localised cancelled word.
                    msg = string.Format("{0} - {1}", param, LanguageManager.Canceled);
                    break;
            }
            return msg;
        }

        /// <summary>
        /// 진행 상황 갱신
        /// </summary>
        /// <param name="ds">데이터셋 모델</param>
        /// <param name="refs">데이터셋 참조 컬렉션</param>
        /// <param name="status">실행상태</param>
        /// <param name="qitem">쿼리 아이템</param>
        private void UpdateProgress(DatasetModel ds, DatasetRefCollection refs, enRunningStatus status, QueryItem qitem = null)
        {
            string message = "";
            bool doEvents = false;

            try
            {
                // The visible message names the dataset, while the query item gets the same status
                // formatted with an empty parameter, so its Status holds only the status text.
                message = FormatStatusMessage(status, ds.Name);
                if (qitem != null) qitem.Status = FormatStatusMessage(status, "");
                switch (status)
                {
                    case enRunningStatus.ExecuteQuery:
                    case enRunningStatus.ConnectResponse:
                        doEvents = true;
                        break;
                }

                // An empty message, as for Done, skips the status update entirely.
                if (!string.IsNullOrEmpty(message))
                {
                    foreach (DatasetRef tempRef in refs)
                    {
                        Microsoft.Office.Interop.Excel.Range rangeValue = null;
                        try
                        {
                            rangeValue = tempRef.Target as Microsoft.Office.Interop.Excel.Range;
                            try
                            {
                                if (rangeValue.PivotCell != null)
                                {
                                    continue;
                                }
                            }
                            catch { };
                        }
                        catch { }
                    }

                    StatusInfoArgs args = new StatusInfoArgs(message);
                    args.Detail = message;

                    // The status bar and dialog are updated only when running as an add-in.
                    if (Property.UseAddin) UpdateProgress(args);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 데이터셋 실행 Broker
        /// </summary>
        /// <param name="args">실행 인자</param>
        /// <param name="ds">대상 데이터셋</param>
        /// <param name="finalAction">완료 Action</param>
        private void ExecuteDataSetBroker(ExecuteArgs args, DatasetModel ds, Action finalAction = null)
        {
            // An exception that escapes every inner handler is logged here, so the caller always
            // returns normally.
            try
            {
                // The application enable state is captured before the run so every completion path
                // can restore it.
                bool _prevAppEnable = _isAppEnable;
                BookModel wb = args.Book;
                VBAEventArgs vbargs = null;
                DatasetRefCollection refs = null;
                QueryItem qitem = null;

                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Info,
                    string.Format(@"#EXECUTE_DATASET_START#ReportCode:{0},DatasetName:{1},ConnectionCode:{2},SQLText:{3}", args.Book.Code, ds.Name, ds.ConnectionCode, ds.SourceSQL));
                try
                {
                    // If this setup throws, the failure is only logged and refs, qitem or vbargs
                    // may still be null when the callbacks below run.
                    refs = args.Book.DatasetRefs.GetReference(ds);

                    //쿼리 큐에 추가
                    qitem = new QueryItem(_formatProvider);
                    QueryItems.Enqueue(qitem);

                    qitem.DatasetName = ds.Name;
                    qitem.ConnectionCode = ds.ConnectionCode;
                    vbargs = new VBAEventArgs(ds);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
                }

                // An error or a cancel ends this dataset; the run's after action waits for the others.
                Action<Exception> exceptionAction = new Action<Exception>((ex) =>
                {
                    // A Cancel status set earlier is kept, so the progress text reports a cancel
                    // instead of an error.
                    if (ds.RunningStatus != enRunningStatus.Cancel) ds.RunningStatus = enRunningStatus.Error;
                    UpdateProgress(ds, refs, ds.RunningStatus, qitem);
                    // vbargs may be null here if setup failed, so the message is stored only when
                    // it exists.
                    if (vbargs != null) vbargs.ErrorMessage = ex.Message;
                    EnableAppState(_prevAppEnable);
                    EndDatasetRun(args, finalAction);
                });

                // The result table of the run; the query item holds its error.
                Action<System.Data.DataTable> OnDataBind = new Action<System.Data.DataTable>((dt) =>
                {
                    try
                    {
                        // The sink has already copied the error code and cancel flag into qitem;
                        // either one turns into an exception so exceptionAction does the cleanup,
                        // and SizeOver gets the localised size message instead of the server's
                        // text.
                        if (qitem.ErrorCode != (int)enErrorCode.Normal || qitem.IsCanceled)
                        {
                            vbargs.ErrorCode = qitem.ErrorCode;
                            if (qitem.IsCanceled) ds.RunningStatus = enRunningStatus.Cancel;
                            throw new Exception(qitem.ErrorCode == (int)enErrorCode.SizeOver ? LanguageManager.msgSizeOver : qitem.ErrorMessage);
                        }

                        // Success order: write to the sheets, report Done, restore the app state,
                        // then end the run for this dataset.
                        WriteDatasetResult(args, ds, refs, vbargs, qitem, dt, null);
                        UpdateProgress(ds, refs, enRunningStatus.Done, qitem);
                        EnableAppState(_prevAppEnable);
                        EndDatasetRun(args, finalAction);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
                        exceptionAction(ex);
                    }
                });

                try
                {
                    // The step counter moves on before the query is started.
                    args.StepNext(string.Format(LanguageManager.StatExecuteData, ds.Name), "");
                    // The program that would run the query out of process and answer through
                    // ExecuteBrokerEventSink is not part of this code: the SQL runs on a connection
                    // of the session, and its result table goes to OnDataBind as the sink hands it on.
                    Action executeAction = () =>
                    {
                        // The callback copies the server status into qitem before OnDataBind reads
                        // it.
                        ExecuteDatasetSQL(args, ds, Property.GetConnection(""), qitem, refs, (s, e) =>
                        {
                            qitem.ErrorCode = (int)e.Status.Code;
                            qitem.ErrorMessage = e.Status.ErrorMessage;
                            qitem.IsCanceled = e.Status.IsCanceled;
                            qitem.DatasetResult = e.DataSet;
                            OnDataBind(e.DataTable);
                        });
                    };

                    // An internal source with a metadata service URL first sends its layout to the
                    // metadata server to get SQL.
                    if (ds.SourceType == enDataSourceType.eInternal && !string.IsNullOrEmpty(Property.METAServiceURL))
                    {
                        DataSourceBase conn = Property.GetConnection("");
                        // The completion handler is attached before MakeMetaSQL is called.
                        conn.ExecuteCompleted += (s, ex2) =>
                        {
                            try
                            {
                                // On success the generated SQL replaces the source SQL and then
                                // the query runs; on error the failure is reported and
                                // exceptionAction ends this dataset.
                                if (ex2.Error == null)
                                {
                                    TakeMetaSQL(ds, ex2);
                                    //실행
                                    executeAction();
                                }
                                else
                                {
                                    UpdateProgress(ds, refs, enRunningStatus.Error);
                                    exceptionAction(ex2.Error);
                                }
                            }
                            catch (Exception ex3)
                            {
                                // An exception inside this handler is only logged, so it does not
                                // reach the connection that raised the event.
                                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex3.ToString());
                            }
                        };
                        if (ds.MetaLayout != null && !Property.DisableMetaServer)
                        {
                            DatasetRef dsRef = args.Book.DatasetRefs.GetRefrenceOne(ds);
                            if (dsRef != null)
                            {
                                // Only the first reference decides: pivot output leaves attributes
                                // out of the layout, while any other output type includes them.
                                if (dsRef.OutputProperty.OutputType == enOutputType.ePivot) ds.MetaLayout.IncludeAttribute = false; else ds.MetaLayout.IncludeAttribute = true;
                            }
                            // This path serialises the whole layout, whereas ExecuteDataset first
                            // removes empty auto-removed filters with GetRemoveFilterLayout.
                            conn.MakeMetaSQL(Property.METAServiceURL, ds.MetaLayout.Serialize(true), ds.MetaLayout.DistinctRecord, "", true, 0, this);
                        }
                        else executeAction();
                    }
                    else
                        executeAction();
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
                    exceptionAction(ex);
                }
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Debug, string.Format("ExecuteDataset end isCancel : {0}", _isCancel));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void _executeBroker_OnUpdateProgress(DatasetModel ds, DatasetRefCollection refs, enRunningStatus status, QueryItem qitem)
        {
        }

        /// <summary>
        /// Forwards a broker progress event to the private UpdateProgress.
        /// </summary>
        private void broker_OnUpdateProgress(DatasetModel ds, DatasetRefCollection refs, enRunningStatus status, QueryItem qitem)
        {
            UpdateProgress(ds, refs, status, qitem);
        }

        /// <summary>
        /// 데이터셋 실행
        /// </summary>
        /// <param name="args">실행 인자</param>
        /// <param name="ds">데이터셋 모델</param>
        /// <param name="finalAction">완료 Action</param>
        public void ExecuteDataset(ExecuteArgs args, DatasetModel ds, Action finalAction = null)
        {
            // With out-of-process execution the broker path takes over completely, and the cancel
            // check below does not apply to it.
            if (Property.UseOutOfProcessExecute)
            {
                ExecuteDataSetBroker(args, ds, finalAction);
                return;
            }

            // After a cancel no query is sent, but finalAction still runs so the caller's
            // continuation is not lost.
            if (_isCancel)
            {
                if (finalAction != null) finalAction();
                return;
            }

            bool _prevAppEnable = _isAppEnable;
            BookModel wb = args.Book;
            DataSourceBase conn = null;
            VBAEventArgs vbargs = null;
            DatasetRefCollection refs = null;
            QueryItem qitem = null;

            MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Info,
                string.Format(@"#EXECUTE_DATASET_START#ReportCode:{0},DatasetName:{1},ConnectionCode:{2},SQLText:{3}", args.Book.Code, ds.Name, ds.ConnectionCode, ds.SourceSQL));

            try
            {
                // Each run takes its own connection from GetConnection, which stays in _conns
                // until executeCompleted removes it.
                conn = Property.GetConnection("");

                lock (_conns)
                {
                    _conns.Add(conn);
                }

                refs = args.Book.DatasetRefs.GetReference(ds);

                //쿼리 큐에 추가
                try
                {
                    // A failure to create the query item is logged only at Debug level and leaves
                    // qitem null.
                    qitem = new QueryItem(_formatProvider);
                    QueryItems.Enqueue(qitem);

                    qitem.DatasetName = ds.Name;
                    qitem.ConnectionCode = ds.ConnectionCode;
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Debug, ex.ToString());
                }

                vbargs = new VBAEventArgs(ds);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
            }

            // This marks the dataset failed, restores the application state and cursor and marks
            // the run complete, then runs AfterAction (once every dataset has ended) and
            // finalAction in that order.
            Action<Exception> exceptionAction = new Action<Exception>((ex) =>
            {
                // Failure order: set the status, report it, restore the enable state and cursor,
                // mark this dataset completed, then EndDatasetRun.
                if (ds.RunningStatus != enRunningStatus.Cancel) ds.RunningStatus = enRunningStatus.Error;
                UpdateProgress(ds, refs, ds.RunningStatus, qitem);
                //실행 종료시 복원
                EnableAppState(_prevAppEnable);
                // The mouse pointer is reset to Excel's default on failure.
                _xlapp.Cursor = Microsoft.Office.Interop.Excel.XlMousePointer.xlDefault;
                // The dataset is marked completed before EndDatasetRun, which checks
                // args.IsAllDone.
                args.MarkAsCompleted();
                EndDatasetRun(args, finalAction);
            });

            //데이터셋의 Re-Run의 경우 Dt를 전달한다.
            Action<System.Data.DataTable, BookModel> dataSetAfterAction = new Action<System.Data.DataTable, BookModel>((dt, book) =>
            {
                // The after-dataset macro runs only for Refresh runs that are not cancelled and
                // whose book has a macro.
                if (args.ExecType == enExecType.Refresh)
                {
                    if (!_isCancel && book.VBAMacro != null && book.VBAMacro.Macro != null)
                    {
                        DataSetAfterEventArgs afterArgs = new DataSetAfterEventArgs(ds.Name, dt);
                        try
                        {
                            // A null UpdatedReference means every dataset is eligible; otherwise
                            // only listed names are. For example, a list holding only "A" runs the
                            // macro for dataset A and skips B.
                            if ((args.UpdatedReference == null) || ((args.UpdatedReference != null) && args.UpdatedReference.Contains(ds.Name)))
                                SolutionInfo.EvalCSExcel(book.VBAMacro.Macro, afterArgs);
                        }
                        catch (Exception ex)
                        {
                            // A macro failure is only logged and does not turn the dataset run
                            // into an error.
                            MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
                        }
                    }
                }
            });

            // The server's answer: the result goes into the dataset and onto its references.
            EventHandler<RequestArgs> executeCompleted = (s, e) =>
            {
                try
                {
                    // The connection leaves _conns first, whether the answer is a result, an error
                    // or a cancel.
                    lock (_conns)
                    {
                        _conns.Remove(conn);
                    }

                    // An error or a cancel throws, so exceptionAction does the cleanup; SizeOver
                    // gets the localised size message.
                    if (e.Error != null || e.Status.IsCanceled)
                    {
                        vbargs.ErrorCode = (int)e.Status.Code;
                        if (e.Status.IsCanceled) ds.RunningStatus = enRunningStatus.Cancel;
                        throw new Exception(e.Status.Code == enErrorCode.SizeOver ? LanguageManager.msgSizeOver : e.Status.ErrorMessage);
                    }

                    // The query's end time is taken as the moment receiving began.
                    qitem.QueryEndTime = e.Status.ReceiveStartTime;
                    qitem.ReceiveEndTime = e.Status.ReceiveEndTime;
                    qitem.ReceiveBytes = e.Status.ReceiveBytes;
                    qitem.DatasetResult = e.DataSet;
                    // The first result table is copied before the sheet write, which empties it, so
                    // the macro gets the rows. That copy is disposed at the end.
                    System.Data.DataTable dt = qitem.DatasetResult.Tables[0].Copy();
                    // The server's table and recordset go to WriteDatasetResult; the copy above is
                    // what the macro receives.
                    WriteDatasetResult(args, ds, refs, vbargs, qitem, e.DataTable, e.ADORecordSet);

                    // Success order: report Done, mark completed, run the macro, restore the
                    // enable state, dispose the copy, then EndDatasetRun.
                    UpdateProgress(ds, refs, enRunningStatus.Done);
                    args.MarkAsCompleted();
                    dataSetAfterAction(dt, wb);
                    EnableAppState(_prevAppEnable);
                    // The field is set back to the value captured at the start of this run, as
                    // well as through EnableAppState.
                    _isAppEnable = _prevAppEnable;

                    if (dt != null) dt.Dispose();
                    EndDatasetRun(args, finalAction);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
                    exceptionAction(ex);
                }
            };

            try
            {
                // The step counter moves on before the metadata request or the query starts.
                args.StepNext(string.Format(LanguageManager.StatExecuteData, ds.Name), "");
                Action executeAction = () =>
                {
                    ExecuteDatasetSQL(args, ds, conn, qitem, refs, executeCompleted);
                };

                // An internal source with a metadata service URL asks the metadata server for SQL
                // on a second connection before the query runs.
                if (ds.SourceType == enDataSourceType.eInternal && !string.IsNullOrEmpty(Property.METAServiceURL))
                {
                    DataSourceBase conn2 = Property.GetConnection("");
                    // The start time is stamped before the metadata request, so the query item's
                    // timing includes building the SQL.
                    qitem.QueryStartTime = DateTime.Now;
                    // On success the generated SQL becomes the source SQL and the query runs; a
                    // metadata error goes to exceptionAction.
                    conn2.ExecuteCompleted += (s, ex2) =>
                    {
                        try
                        {
                            if (ex2.Error == null)
                            {
                                TakeMetaSQL(ds, ex2);
                                //실행
                                executeAction();
                            }
                            else
                            {
                                UpdateProgress(ds, refs, enRunningStatus.Error);
                                exceptionAction(ex2.Error);
                            }
                        }
                        catch (Exception ex3)
                        {
                            // An exception inside this handler is only logged.
                            MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex3.ToString());
                        }
                    };
                    // Without a layout, or with the metadata server disabled, the stored SQL runs
                    // directly.
                    if (ds.MetaLayout != null && !Property.DisableMetaServer)
                    {
                        DatasetRef dsRef = args.Book.DatasetRefs.GetRefrenceOne(ds);

                        if (dsRef != null)
                        {
                            // Only the first reference decides: pivot output leaves attributes
                            // out, while any other output type includes them.
                            if (dsRef.OutputProperty.OutputType == enOutputType.ePivot) ds.MetaLayout.IncludeAttribute = false; else ds.MetaLayout.IncludeAttribute = true;
                        }
                        // A filtered clone is sent, so the dataset's own MetaLayout keeps the
                        // filters that have empty values.
                        IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaLayoutArgs backupMetaLayout = GetRemoveFilterLayout(ds.MetaLayout);
                        conn2.MakeMetaSQL(Property.METAServiceURL, backupMetaLayout.Serialize(true), ds.MetaLayout.DistinctRecord, "", true, 0, this);
                        // RequestData is read from the connection right after MakeMetaSQL is
                        // called.
                        ds.RequestData = conn2.RequestData;
                    }
                    else executeAction();
                }
                else
                    executeAction();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
                // On failure the state is restored, and AfterAction and finalAction run.
                exceptionAction(ex);
            }

            // Runs as soon as the request is started, before any answer has arrived.
            MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Debug, string.Format("ExecuteDataset end isCancel : {0}", _isCancel));
        }

        /// <summary>
        /// 데이터셋 SQL 실행: the dataset's SQL, its variables bound from the book, runs on the
        /// connection; completed gets the server's answer.
        /// </summary>
        private void ExecuteDatasetSQL(ExecuteArgs args, DatasetModel ds, DataSourceBase conn, QueryItem qitem, DatasetRefCollection refs, EventHandler<RequestArgs> completed)
        {
            // Binding reads variable values from the book under _getRangeLock, the same lock that
            // guards sheet writes in WriteDatasetResult, so reads and writes do not overlap.
            lock (_getRangeLock)
            {
                ds.BindSQL = BindSQLText(ds.SourceSQL, args.Book.BookObject, ds.MetaLayout, args.AfterAction != null, false, ds.IsNVarchar);
            }
            qitem.SQLText = ds.BindSQL;
            // The status is set and reported as ExecuteQuery before the connection is configured.
            ds.RunningStatus = enRunningStatus.ExecuteQuery;
            UpdateProgress(ds, refs, enRunningStatus.ExecuteQuery, qitem);

            // LimitBytes is passed on only when positive; zero or less leaves the connection's own
            // setting.
            if (Property.IsDesignerMode) conn.IsDebugMode = true;
            if (Property.LimitBytes > 0) conn.LimitBytes = Property.LimitBytes;
            // A run through the metadata server has its start stamped before the SQL was built.
            if (qitem.QueryStartTime == DateTime.MinValue) qitem.QueryStartTime = DateTime.Now;

            // The completion handler is attached before Execute, so it is in place however Execute
            // reports completion.
            conn.ExecuteCompleted += completed;
            conn.Execute(ds.ConnectionCode, ds.BindSQL, this, 0, Property.IsDesignerMode ? enModuleType.Designer : enModuleType.MS_Excel,
                enLogType.Execute, args.Book.Code, ds.Code, "");
        }

        /// <summary>
        /// 결과 작성: the result table goes into the dataset (the server's recordset too where
        /// StreamOption bit 4 asks for it; without one the dataset makes it from the table), the
        /// rows and fields are counted into the VBA arguments and the query item, and the dataset
        /// is written to each of its references.
        /// </summary>
        private void WriteDatasetResult(ExecuteArgs args, DatasetModel ds, DatasetRefCollection refs, VBAEventArgs vbargs, QueryItem qitem, System.Data.DataTable dt, ADOR.Recordset rs)
        {
            // The step counter and status move to writing before the table is checked, so a null
            // result still shows the write step before failing.
            args.StepNext(string.Format(LanguageManager.StatWriteData, ds.Name), "");
            UpdateProgress(ds, refs, enRunningStatus.WriteReport, qitem);
            // A null table throws here, and the caller's catch turns it into exceptionAction.
            if (dt == null) throw new Exception("Data result is null");
            ds.SourceData = dt;
            // Bit value 4 of StreamOption chooses the recordset path; for example StreamOption 5
            // uses the recordset's counts, while 3 counts the table's rows and columns.
            if (0 < (Property.StreamOption & 4))
            {
                ds.Recordset = rs;
                // The recordset is rewound before its counts are read.
                ds.Recordset.MoveFirst();
                vbargs.RecordCount = ds.Recordset.RecordCount;
                vbargs.FieldCount = ds.Recordset.Fields.Count;
            }
            else
            {
                vbargs.RecordCount = dt.Rows.Count;
                vbargs.FieldCount = dt.Columns.Count;
            }
            // The query item's record count comes from the same source as vbargs.
            qitem.RecordCount = vbargs.RecordCount;

            foreach (DatasetRef refItem in refs)
            {
                // References whose output type is None are skipped.
                if (refItem.OutputProperty.OutputType == enOutputType.None) continue;
                lock (_getRangeLock)
                {
                    // Each write holds _getRangeLock, the lock that also guards SQL binding.
                    WriteDataset(args.Book, ds, refItem);
                }
                // After the loop, OutputInfo holds the last reference that was written.
                vbargs.OutputInfo = refItem;
            }
            // Complete and the write end time are set only after every reference has been written.
            ds.RunningStatus = enRunningStatus.Complete;
            qitem.WriteEndTime = DateTime.Now;
        }

        /// <summary>
        /// The end of one dataset's run: the run's after action once every dataset has ended (or
        /// the run was cancelled), then the caller's final action.
        /// </summary>
        private void EndDatasetRun(ExecuteArgs args, Action finalAction)
        {
            // Normally the after action waits until args reports every dataset done; for example
            // with three datasets only the last to finish triggers it. When _isCancel is set, any
            // dataset that ends triggers it.
            if (args.AfterAction != null && (args.IsAllDone() || _isCancel)) args.InvokeAfterAction();
            if (finalAction != null) finalAction();
        }

        /// <summary>
        /// The SQL that the metadata server built for the dataset's layout becomes its source SQL.
        /// </summary>
        private static void TakeMetaSQL(DatasetModel ds, RequestArgs e)
        {
            // An empty SQL text from the server leaves the dataset's source SQL and layout
            // response unchanged.
            if (!string.IsNullOrEmpty(e.SyntaxError.SQLText))
            {
                // ChangeExtendVariables is applied to the returned SQL before it becomes the
                // source SQL, and the layout then takes the server's response data.
                ds.SourceSQL = ds.MetaLayout.ChangeExtendVariables(e.SyntaxError.SQLText);
                ds.MetaLayout.GetSQLServiceResponse(e.ResponseData);
            }
        }

        /// <summary>
        /// Excel,Shape의 달리 입력대상이 되는 객체(Range,ChartObject,Chart)별 메타data Key별 ColumnName을 Mapping하는 데이터를 Dictionary Collection 생성
        /// </summary>
        /// <param name="ds">DataSet</param>
        /// <param name="outputType">outputType(REPORT,PIVOT)</param>
        /// <returns>Dictionary(ColumnName,Value)</returns>
        public Dictionary<string, string> MappingMetaColumnADORecordset(DatasetModel ds, enOutputType outputType)
        {
            // Returns an empty dictionary for sources that are not internal or have no layout; if
            // an exception occurs it returns the entries added so far.
            Dictionary<string, string> metaColumn = new Dictionary<string, string>();
            try
            {
                if (ds.SourceType == enDataSourceType.eInternal && ds.MetaLayout != null)
                {
                    List<IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase> items = new List<IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase>();
                    // SelectedItemsAll comes first and SelectedItems second, and Contains keeps an
                    // item that is in both lists from being added twice.
                    foreach (IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase item in ds.MetaLayout.SelectedItemsAll)
                    {
                        if (!items.Contains(item))
                            items.Add(item);
                    }
                    foreach (IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase item in ds.MetaLayout.SelectedItems)
                    {
                        if (!items.Contains(item))
                            items.Add(item);
                    }

                    // With the metadata server enabled, entries are keyed by ColumnName; Add
                    // throws on a repeated ColumnName and the catch then returns a partial map.
                    if (!Property.DisableMetaServer)
                    {
                        foreach (IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase metaItem in items)
                        {
                            string description;

                            // Report output, or an item with no group function, uses Description;
                            // otherwise FormatDescription. For example, a summed item in pivot
                            // output uses its FormatDescription.
                            if (metaItem.GroupFunction == IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.enGroupFunc.None ||
                                outputType == enOutputType.eReport)
                                description = metaItem.Description;
                            else description = metaItem.FormatDescription;

                            // For attributes, a measure rollup always uses Code, and an attribute
                            // rollup uses Code when the marker appears after position 0 in
                            // FormulaEx.
                            if (metaItem.Type == IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.enMetaItemType.Attribute)
                            {
                                if (metaItem.RollupType == IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.enRollupType.Attribute)
                                {
                                    //Attribute 중 FormulaEx 가 buf1+@@+count(item1) 형식일경우 Description이 Measure Description이 아닌 FormulaEx로 들어와서 다시 설정함.
                                    if (0 < metaItem.FormulaEx.IndexOf("<@!@>"))
                                        description = metaItem.Code;
                                }
                                if (metaItem.RollupType == IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.enRollupType.Measure)
                                {
                                    description = metaItem.Code;
                                }
                            }
                            metaColumn.Add(metaItem.ColumnName, description);
                        }
                    }
                    else
                    {
                        foreach (IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase metaItem in items)
                        {
                            string description;

                            if (metaItem.GroupFunction == IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.enGroupFunc.None ||
                                outputType == enOutputType.eReport)
                                description = metaItem.Description;
                            else description = metaItem.FormatDescription;

                            // Alias choice: "GroupCode.ColumnName" when both are set; otherwise
                            // Description, or Name when Description is empty, for report output or
                            // no group function, and Name in the other cases.
                            string alias = metaItem.Description;
                            if (!string.IsNullOrEmpty(metaItem.GroupCode) && !string.IsNullOrEmpty(metaItem.ColumnName))
                            {
                                alias = string.Format("{0}.{1}", metaItem.GroupCode, metaItem.ColumnName);
                            }
                            else
                            {
                                if (metaItem.GroupFunction == IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.enGroupFunc.None ||
                                outputType == enOutputType.eReport)
                                {
                                    if (string.IsNullOrEmpty(metaItem.Description))
                                        alias = metaItem.Name;
                                    else alias = metaItem.Description;
                                }
                                else alias = metaItem.Name;
                            }

                            // The key combines the alias with the group function through
                            // Global.GetColumnAlias; a repeated key keeps the first description.
                            string key = Global.GetColumnAlias(alias, metaItem.GroupFunction);
                            if (!metaColumn.ContainsKey(key))
                                metaColumn.Add(key, description);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
            return metaColumn;
        }

        /// <summary>
        /// 동기화 Action 실행
        /// </summary>
        public void ExecuteSyncAction()
        {
            try
            {
                // Actions run in queue order; an exception stops the loop and is logged, and the
                // actions still queued wait for the next call.
                while (0 < _syncActions.Count)
                {
                    Action act = _syncActions.Dequeue();
                    act();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 실행을 위해 값이 비어 있는 자동 제거 Filter를 제외한 메타정보 반환
        /// </summary>
        private IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaLayoutArgs GetRemoveFilterLayout(IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaLayoutArgs arg)
        {
            // When bit 0x2000 of EnableFeature is set, the HTML5 variant builds the layout
            // instead.
            if (0 < (_module.Property.EnableFeature & 0x2000))
            {
                return GetRemoveFilterLayoutHTML5(arg);
            }
            else
            {
                // A deep clone is edited, so the caller's layout keeps all of its filters.
                IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaLayoutArgs backupMetaLayout = arg.DeepClone();
                try
                {
                    IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemCollection remveFilterItems = new IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemCollection();
                    foreach (IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase item in backupMetaLayout.AllFilterItems)
                    {
                        // Formula filters are never removed.
                        if (item.Type != IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.enMetaItemType.Formula)
                        {
                            if (item.AutoRemoveQueryLine)
                            {
                                // A filter marked AutoRemoveQueryLine is dropped when the value
                                // read for its variable name is empty.
                                string val = GetRangeValue(IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase.GetVariableName(item), "");
                                if (string.IsNullOrEmpty(val))
                                    remveFilterItems.Add(item, false);
                            }
                        }
                    }

                    IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemCollection removeItems = new IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemCollection();
                    foreach (IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase item in remveFilterItems)
                    {
                        // The parent is looked up by ParentCode before the item is removed, then
                        // the item leaves FilterItems, AllFilterItems and the parent's Childs.
                        IXRIRIA.MATRIX6.DesignerModule.Model.iMETA.MetaItemBase parentFilterItem = backupMetaLayout.AllFilterItems[item.ParentCode];
                        backupMetaLayout.FilterItems.Remove(item);
                        backupMetaLayout.AllFilterItems.Remove(item);
                        if (parentFilterItem != null)
                        {
                            parentFilterItem.Childs.Remove(item);
                        }
                    }

                    // When any filters remain, RemoveMetaFilterOperatorItem is run from the first
                    // remaining one.
                    if (0 < backupMetaLayout.AllFilterItems.Count)
                        RemoveMetaFilterOperatorItem(ref backupMetaLayout, backupMetaLayout.AllFilterItems[0]);
                }
                catch (Exception ex)
                {
                    // On an exception the clone is returned as far as it was edited.
                    MTXTrace.WriteLog(SolutionInfo.ProductName, MTXTrace.enDebugType.Error, ex.ToString());
                }
                return backupMetaLayout;
            }
        }
    }
}
