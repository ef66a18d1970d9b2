/*
 * Runs one dataset's query asynchronously and writes the result into the workbook's output ranges,
 * answers synchronous requests for a dataset's bound SQL or connection code, and exports the
 * active workbook to a new .xlsx file. ExecuteDataset builds its work from chained callbacks that
 * share local state: an optional metadata call that rewrites the SQL, then the execution, then a
 * completion handler that writes to the sheets and runs the refresh macros. Sheet access in both
 * SQL binding and writing is serialized on _getRangeLock. The export copies the sheets into a
 * hidden Excel instance on a background thread, refreshes each sheet through a separate
 * ExcelViewModel, and saves the file.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX.QueryEditor;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : DesignerModule.Interface.BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// The method returns before the query finishes: work continues in the callbacks wired to
        /// the connection's ExecuteCompleted event. The locals below (conn, qitem, vbargs,
        /// prevAppEnableAction and the others) are captured and shared by all of those callbacks.
        /// qitem gathers timing, size and count figures for progress reporting.
        /// </summary>
        private void ExecuteDataset(ExecuteArgs args)
        {
            var ds = args.CurrentDataset;
            var refs = args.CurrentDSRef;
            var wb = this.Activebook;
            DataSourceBase conn = null;
            QueryItem qitem = new QueryItem();
            qitem.ReportCode = args.Book.Code;
            qitem.ReportName = args.Book.Name;
            qitem.DatasetName = ds.Name;
            qitem.DatasetCode = ds.Code;
            qitem.ConnectionCode = ds.ConnectionCode;
            // The output address comes from the workbook's own dataset reference, not from the
            // dataset model.
            qitem.Address = wb.DatasetRefs.GetRefrenceOne(ds).OutputProperty.OutputAddress;

            qitem.UserCSS = this._moduleHost.ModuleGroup.ResponseInfo.UserCss;
            qitem.IsDesignerMode = this.Property.IsDesignerMode;

            // prevAppEnableAction is replaced with a restoring delegate only when prevAppEnable is
            // set. Every exit path calls it if it is non-null.
            Action prevAppEnableAction = null;
            bool prevAppEnable = false;
            VBAEventArgs vbargs = null;

            // Empty placeholder, but every exit path still calls it, so the cleanup order is
            // already fixed here.
            Action finalAction = () =>
            {
            };

            // Common failure path. After a failure the batch's AfterAction runs only once every
            // dataset in args is done or the run was cancelled. This keeps one failed dataset from
            // ending a batch that is still running.
            Action<Exception> exceptionAction = (ex) =>
            {
                if (null != args.AfterAction)
                {
                    if (args.IsAllDone() || this.IsCancel)
                    {
                        args.InvokeAfterAction();
                    }
                }
                if (null != prevAppEnableAction) prevAppEnableAction();
                if (null != finalAction) finalAction();
            };

            #region [ Execute Complete ]
            // Runs on the connection's callback thread when the query returns. A failure status is
            // turned into an exception, so all errors reach the single catch block below.
            EventHandler<RequestArgs> executeCompleteAction = (s, e) =>
            {
                // Set when the catch block has already run exceptionAction. The finally block uses
                // it to avoid running AfterAction and the cleanup delegates a second time.
                bool handled = false;
                try
                {
                    MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Perform, string.Format("ExecuteComplete {0} {1}", e.Status.Code, e.Status.ErrorMessage));
                    // From here on this callback thread formats numbers and dates with en-US
                    // conventions, whatever the user's locale is.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                    lock (this._conns)
                    {
                        // The connection is removed from the shared list as soon as its answer
                        // arrives, matching the Add made under the same lock before execution.
                        this._conns.Remove(conn);
                    }

                    // A cancelled request counts as a failure even when its code is Success. Its
                    // status ends as Cancel instead of Error, and its message is replaced with the
                    // localized cancel text.
                    if (e.Status.Code != enErrorCode.Success || e.Status.IsCanceled)
                    {
                        // vbargs is always set here, because executeAction creates it before
                        // conn.Execute is called.
                        vbargs.ErrorCode = (int)e.Status.Code;
                        args.ExecuteList[ds.Code].RunningStatus = DesignerModule.Model.enRunningStatus.Error;

                        if (e.Status.IsCanceled)
                        {
                            e.Status.ErrorMessage = LanguageManager.Canceled;
                            args.ExecuteList[ds.Code].RunningStatus = DesignerModule.Model.enRunningStatus.Cancel;
                        }

                        lock (this.lockObject)
                        {
                            this.UpdateProgress(ds, refs, args.ExecuteList[ds.Code].RunningStatus, qitem);
                        }

                        string errorMessage = e.Status.ErrorMessage;
                        if (e.Status.Code == enErrorCode.SizeOver) errorMessage = LanguageManager.msgSizeOver;

                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, string.Format("#EXECUTE_DATASET_ERROR#ReportCode:{0},DatasetName:{1},ConnectionCode:{2},SQLText:{3}", args.Book.Code, ds.Name, ds.ConnectionCode, ds.SourceSQL));
                        // The size-limit code is reported with its own localized message instead
                        // of the server's text.
                        throw new Exception(errorMessage);
                    }

                    args.ExecuteList[ds.Code].RunningStatus = DesignerModule.Model.enRunningStatus.Writing;

                    lock (this)
                    {
                        this.UpdateProgress(ds, refs, args.ExecuteList[ds.Code].RunningStatus, qitem);
                    }

                    // The end of the query is taken as the moment receiving started, so query time
                    // and download time split at that point.
                    qitem.QueryEndTime = e.Status.ReceiveStartTime;
                    qitem.ReceiveEndTime = e.Status.ReceiveEndTime;
                    qitem.ReceiveBytes = e.Status.ReceiveBytes;
                    qitem.DataSize = ((StreamBase)e.Stream).TotalBytes;

                    args.StepNext(string.Format(LanguageManager.StatWriteData, ds.Name), "");

                    // The restoring delegate is built only after the application settings have
                    // been changed. This lets the shared exit paths undo exactly what was changed.
                    if (prevAppEnable)
                    {
                        lock (this)
                        {
                            this.AppSetting(false, true, false);
                        }

                        prevAppEnableAction = () =>
                        {
                            lock (this)
                            {
                                if (prevAppEnable) this.AppSetting(prevAppEnable, true, false);
                            }
                        };
                    }

                    try
                    {
                        // When bit value 8 of DisableFeature is set, the output type is read from
                        // the workbook's dataset reference and replaces the dataset's own.
                        if (0 < (this._module.Property.DisableFeature & 8))
                        {
                            DatasetRef dsRef = wb.DatasetRefs.GetRefrenceOne(ds);
                            ds.OutputType = dsRef.OutputProperty.OutputType;
                        }

                        // Reorders the result columns to match the meta layout. Layout items
                        // missing from the table are skipped without using a position. Columns not
                        // in the layout keep their relative order after the matched ones. Example:
                        // the table has columns B,A,C and the layout lists A,B. A moves to 0 and B
                        // to 1, giving A,B,C.
                        if (ds.OutputType == enOutputType.Table && null != ds.MetaLayout)
                        {
                            try
                            {
                                int ordinal = 0;
                                foreach (MetaItemBase metaItem in ds.MetaLayout.SingleItems)
                                {
                                    if (e.DataTable.Columns.Contains(metaItem.ColumnName))
                                    {
                                        DataColumn column = e.DataTable.Columns[metaItem.ColumnName];
                                        column.SetOrdinal(ordinal);
                                        ordinal++;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());
                            }
                        }

                        if (null == e.DataTable) throw new Exception("Data result is null");

                        // From here on the writing code reads the rows from SourceData.
                        ds.SourceData = e.DataTable;

                        // With bit value 4 of StreamOption, the ADO recordset is kept as well and
                        // rewound to its first record. The counts below are then taken from it
                        // instead of from the DataTable.
                        if (0 < (this.Property.StreamOption & 4))
                        {
                            ds.Recordset = e.ADORecordSet;
                            ds.Recordset.MoveFirst();
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());
                    }

                    // Record and field counts feed both the macro arguments and the progress item.
                    // A failure here is logged and the run goes on.
                    try
                    {
                        if (0 < (this.Property.StreamOption & 4))
                        {
                            vbargs.RecordCount = ds.Recordset.RecordCount;
                            vbargs.FieldCount = ds.Recordset.Fields.Count;
                        }
                        else
                        {
                            vbargs.RecordCount = ds.SourceData.Rows.Count;
                            vbargs.FieldCount = ds.SourceData.Columns.Count;
                        }

                        qitem.RecordCount = vbargs.RecordCount;
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, string.Format("ExecuteDataset Error DatasetName:{0}, errorMessge:{1}", ds.Name, ex.ToString()));
                    }

                    // A missing result reaches the outer catch from here, so nothing is written
                    // and the failure path runs.
                    if (null == e.DataTable) throw new Exception("Data result is null");

                    // Builds a single log line with the timing, count and size figures gathered in
                    // qitem.
                    StringBuilder executeInfo = new StringBuilder();
                    executeInfo.AppendFormat("#SQL_EXECUTE_INFO#ReportCode:{0},DatasetName:{1},SQLTime:{2}", args.Book.Code, ds.Name, qitem.QueryTime);
                    executeInfo.AppendFormat(",ReceiveTime:{0},RecordCount:{1},FieldCount:{2}", qitem.DownloadTime, qitem.RecordCount, vbargs.FieldCount);
                    executeInfo.AppendFormat(",ReceiveBytes:{0},DataSize:{1}", qitem.ReceiveBytes, qitem.DataSize);
                    MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Normal, executeInfo.ToString());

                    // Each reference to this dataset gets its own write, and references whose
                    // output type is None are skipped. vbargs.OutputInfo ends up holding the last
                    // reference written.
                    foreach (DatasetRef refItem in refs)
                    {
                        if (refItem.OutputProperty.OutputType == enOutputType.None) continue;

                        BookViewModel.UpdateDatasetRefInfo(this.Activebook, this.Activebook.DataSets);

                        DatasetModel refDataset = null;
                        if (null != refItem && null != wb.DataSets && wb.DataSets.ContainsKey(refItem.DatasetCode))
                            refDataset = wb.DataSets[refItem.DatasetCode];

                        // An output address that is empty or contains a broken-reference marker
                        // stops the whole completion with the localized reference error. A null
                        // address does not trigger this check.
                        if (null != refDataset && null != refDataset.OutputAddress
                            && (refDataset.OutputAddress.Contains("#REF!") || string.IsNullOrEmpty(refDataset.OutputAddress)))
                        {
                            throw new Exception(LanguageManager.MSG_REFERROR);
                        }

                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Normal, string.Format("#SHEET_WRITE_START#ReportCode:{0},DatasetName:{1},OutputType:{2}", args.Book.Code, ds.Name, refItem.OutputProperty.OutputType.ToString()));

                        // Writing takes the same lock as SQL binding, so a sheet is never read for
                        // parameters while another dataset writes to it.
                        lock (this._getRangeLock)
                        {
                            this.WriteDataset(wb, ds, refItem);
                        }

                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Normal, string.Format("#SHEET_WRITE_END#ReportCode:{0},DatasetName:{1},OutputType:{2}", args.Book.Code, ds.Name, refItem.OutputProperty.OutputType.ToString()));

                        vbargs.OutputInfo = refItem;
                    }

                    // The Complete status is set only after every reference has been written. A
                    // failed write leaves the status at Writing and goes to the failure path.
                    args.ExecuteList[ds.Code].RunningStatus = DesignerModule.Model.enRunningStatus.Complete;
                    this.UpdateProgress(ds, refs, args.ExecuteList[ds.Code].RunningStatus, qitem);

                    qitem.WriteEndTime = DateTime.Now;
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());
                    handled = true;
                    exceptionAction(ex);
                }
                finally
                {
                    #region [ Macro :  Event_OnRefreshAfter ]
                    // The after-refresh macro runs on every outcome, success or failure, with the
                    // same vbargs the before-refresh macro received. Any error from the macro call
                    // is ignored.
                    try
                    {
                        string vbaaftermethod = args.Book.GetMacroName("OnRefreshAfter");
                        lock (this)
                        {
                            this.ExcelApp.Run(vbaaftermethod, this._module, vbargs);
                        }
                    }
                    catch { }
                    #endregion

                    // Only the non-failure paths reach these calls. The failure path already ran
                    // the same sequence through exceptionAction.
                    if (!handled && null != args.AfterAction)
                    {
                        if (args.IsAllDone() || this.IsCancel)
                        {
                            args.InvokeAfterAction();
                        }
                    }
                    if (!handled && null != prevAppEnableAction) prevAppEnableAction();
                    if (!handled && null != finalAction) finalAction();

                    MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Normal, string.Format("#EXECUTE_DATASET_END#ReportCode:{0},DatasetName:{1},Result:{2},ConnectionCode:{3},SQLText:{4}", args.Book.Code, ds.Name, vbargs.ErrorCode, ds.ConnectionCode, ds.SourceSQL));
                }
            };
            #endregion

            #region [ Execute ]
            // Binds the SQL to the workbook, asks for privacy consent in single runs, runs the
            // before-refresh macro, then starts the query on conn. The result arrives later in
            // executeCompleteAction.
            Action executeAction = () =>
            {
                try
                {
                    MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Dev, string.Format("DataSet {0}, SourceSQL : {1}", ds.Name, ds.SourceSQL));
                    var msgBoxEnable = false;
                    // A non-null AfterAction marks a batch run. In that case SQL binding may show
                    // message boxes and the privacy prompt below is skipped.
                    if (null != args.AfterAction) msgBoxEnable = true;

                    lock (this._getRangeLock)
                    {
                        // BindSQLText reads parameter values from the workbook, so it holds the
                        // same lock as the sheet writes.
                        ds.BindSQL = this.BindSQLText(ds.SourceSQL, args.Book.BookObject, ds.MetaLayout, msgBoxEnable, false, ds.IsNVarchar);
                    }

                    #region [ Privacy Setting ]
                    // The privacy window runs on its own STA thread, which WPF windows require.
                    // This thread blocks on the event until the window closes.
                    if (null == args.AfterAction)
                    {
                        // The default is Cancel, so if the window throws, the run is treated as
                        // declined.
                        PopupWindowResult privacyResult = PopupWindowResult.Cancel;
                        AutoResetEvent evt = new AutoResetEvent(false);
                        System.Threading.Thread staThread = new System.Threading.Thread(
                            new ThreadStart(() =>
                            {
                                try
                                {
                                    privacyResult = PrivacyPopupWindow.ShowPrivacyPopupWindow(this.Property, wb.Code, new List<DatasetModel>() { ds }, wb.BookObject.Application.Hwnd);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog(DesignerModule.Util.AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());
                                }
                                finally
                                {
                                    evt.Set();
                                }
                            }));
                        staThread.SetApartmentState(System.Threading.ApartmentState.STA);
                        staThread.IsBackground = true;
                        staThread.Start();

                        evt.WaitOne();
                        // On decline the dataset is removed from the active book and the progress
                        // display is hidden. No query is started, so the completion callback never
                        // runs.
                        if (privacyResult == PopupWindowResult.Cancel)
                        {
                            this.Activebook.DataSets.Remove(ds.Code);
                            ShowProgress(false, "", "", true);
                            return;
                        }
                    }
                    #endregion

                    args.ExecuteList[ds.Code].RunningStatus = DesignerModule.Model.enRunningStatus.Loading;

                    lock (this.lockObject)
                    {
                        this.UpdateProgress(ds, refs, args.ExecuteList[ds.Code].RunningStatus, qitem);
                    }

                    qitem.SQLText = ds.BindSQL;

                    // vbargs is created here, before any query, so both macros and the completion
                    // handler share one object.
                    vbargs = new VBAEventArgs(ds);

                    #region [ Macro :  Event_OnRefreshBefore ]
                    try
                    {
                        // The before-refresh macro is skipped when the CompatibleWithSerlive
                        // feature is enabled. Errors from the macro call are ignored.
                        if (!this.Property.IsEnableFeature(enEnableFeature.CompatibleWithSerlive))
                        {
                            string vbabeforemethod = args.Book.GetMacroName("OnRefreshBefore");
                            this.ExcelApp.Run(vbabeforemethod, this._module, vbargs);
                        }
                    }
                    catch { }

                    // The macro can cancel by setting vbargs.Cancel. The whole run is then flagged
                    // as cancelled, the same cleanup as the failure path runs, and the application
                    // settings are reset without starting the query.
                    if (vbargs.Cancel)
                    {
                        this._isCancel = true;

                        // A status already at Cancel is kept. Any other status becomes Error.
                        if (args.ExecuteList[ds.Code].RunningStatus != DesignerModule.Model.enRunningStatus.Cancel)
                            args.ExecuteList[ds.Code].RunningStatus = DesignerModule.Model.enRunningStatus.Error;

                        this.UpdateProgress(ds, refs, args.ExecuteList[ds.Code].RunningStatus, qitem);

                        if (null != args.AfterAction)
                        {
                            if (args.IsAllDone() || this.IsCancel)
                                args.InvokeAfterAction();
                        }
                        if (null != prevAppEnableAction) prevAppEnableAction();
                        if (null != finalAction) finalAction();

                        lock (this)
                        {
                            this.AppSetting(true, true, false);
                        }

                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Perform, string.Format("{0} Macro user canceled", "OnRefreshBefore"));

                        return;
                    }
                    #endregion

                    // conn was created in the Run block before this action can run, so these
                    // options apply to the connection that will send the query.
                    if (this.Property.IsDesignerMode)
                        conn.IsDebugMode = true;

                    if (this.Property.LimitBytes > 0)
                        conn.LimitBytes = this.Property.LimitBytes;

                    // The query start time is taken here, after binding and the macro, so it
                    // covers only the server round trip.
                    qitem.QueryStartTime = DateTime.Now;

                    // iBIG datasets go to the iBIG service with memory and file caching. With bit
                    // value 1 of EnableFeature set outside designer mode, the bound SQL is first
                    // converted by DatasetModel.GetiBIGSQL.
                    if (ds.UseiBIG)
                    {
                        string biggatedSql = ds.BindSQL;

                        if ((this.Property.EnableFeature & 1) > 0 && !this.Property.IsDesignerMode)
                        {
                            biggatedSql = DatasetModel.GetiBIGSQL(ds.ConnectionCode, ds.BindSQL, true);
                        }

                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Perform, string.Format("Execute Start iBIG;iBIGServerURL:{0};ConnCode:{1};BindSQL:{2}", this.Property.iBIGServiceURL, ds.ConnectionCode, biggatedSql));

                        conn.Execute(
                                this.Property.iBIGServiceURL,
                                ds.ConnectionCode,
                                biggatedSql,
                                this,
                                0,
                                enCacheOption.MEMORY | enCacheOption.FILE,
                                enDBType.iBIGDataModel,
                                0,
                                0);
                    }
                    else
                    {
                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Perform, string.Format("Execute Start MATRIX;ServerURL:{0};ConnCode:{1};BindSQL:{2}", this.Property.ServerURL, ds.ConnectionCode, ds.BindSQL));

                        // The module type sent with the query tells designer-mode runs apart from
                        // normal Excel runs.
                        enModuleType mtype = enModuleType.MS_Excel;
                        if (this.Property.IsDesignerMode) mtype = enModuleType.Designer;

                        conn.ParamEx = this.Property.ParamEx;

                        // Column mapping for the ADO recordset is sent only when recordsets are
                        // enabled (StreamOption bit value 4) and the layout uses the Single select
                        // type.
                        if ((this.Property.StreamOption & 4) > 0 && null != ds.MetaLayout && ds.MetaLayout.SelectType == enSelectType.Single)
                            conn.MetaColInfo = this.MappingMetaColumnADORecordset(ds, ds.OutputType);

                        conn.Execute(
                                ds.ConnectionCode,
                                ds.BindSQL,
                                this,
                                0,
                                mtype,
                                enLogType.Excel,
                                args.Book.Code,
                                ds.Code,
                                "");
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());
                    exceptionAction(ex);
                }
            };
            #endregion

            #region [ MakeMetaSQL Complete ]
            // Runs when the metadata server has built the SQL. On success with non-empty SQL, the
            // dataset's SourceSQL is overwritten for good and the layout takes in the server
            // response. On a failure status the error is only logged, and the query still runs
            // with the existing SourceSQL.
            EventHandler<RequestArgs> makeMetaSQLCompleteAction = (s, e) =>
            {
                try
                {
                    if (e.Status.Code == enErrorCode.Success)
                    {
                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Perform, string.Format("MakeMetaSQL End SQL:{0}", e.SyntaxError.SQLText));

                        if (!string.IsNullOrEmpty(e.SyntaxError.SQLText))
                        {
                            ds.SourceSQL = ds.MetaLayout.ChangeExtendVariables(e.SyntaxError.SQLText);
                            ds.MetaLayout.GetSQLServiceResponse(e.ResponseData);
                        }
                    }
                    else
                    {
                        MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, string.Format("MakeMetaSQL Error Code:{0},Message:{1}", e.Status.Code, e.Status.ErrorMessage));
                    }

                    executeAction();
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());
                    exceptionAction(ex);
                }
            };
            #endregion

            #region [ Run ]
            // The connection is registered in _conns and its completion handler is attached before
            // anything can start. This way the result cannot arrive with no handler attached.
            try
            {
                conn = this.Property.GetConnection("");
                lock (this._conns)
                {
                    this._conns.Add(conn);
                }
                conn.ExecuteCompleted += executeCompleteAction;

                // A dataset with a meta layout gets its SQL from the metadata server first, on a
                // connection of its own, and runs once that answer is in.
                if (null != ds.MetaLayout && !string.IsNullOrEmpty(this.Property.METAServiceURL))
                {
                    // The metadata connection is a separate one and is not added to _conns. Its
                    // completion goes to makeMetaSQLCompleteAction, which then starts
                    // executeAction.
                    DataSourceBase metaConn = this.Property.GetConnection("");
                    metaConn.ExecuteCompleted += makeMetaSQLCompleteAction;
                    metaConn.MakeMetaSQL(this.Property.METAServiceURL, ds.MetaLayout.Serialize(true), ds.MetaLayout.DistinctRecord, "", true, 0, this);
                }
                else executeAction();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());
                exceptionAction(ex);
            }
            #endregion
        }

        /// <summary>
        /// Binds the dataset's SQL against the active workbook and hands the text back through
        /// SyncHelper under the given sync key. Only dsCode is used for the lookup. An unknown
        /// dataset returns an empty string.
        /// </summary>
        private void GetParsedQuery(int sync,
                                        string reportCode, string sheetCode, string dsCode,
                                        bool isEncrypt)
        {
            string result = "";

            Action getQAction = () =>
            {

                var book = this.Activebook;
                var ds = book.DataSets.GetDataSet(dsCode);
                if (null == ds) return;

                lock (this._getRangeLock)
                {
                    // No meta layout is passed and message boxes are off, so this binding never
                    // prompts the user.
                    result = this.BindSQLText(ds.SourceSQL, book.BookObject, null, false, false, ds.IsNVarchar);
                }

                MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Perform, string.Format("GetQuery : [{0}]", result));

                // When isEncrypt is set, the returned text is the AES128 ECB hex form of the SQL,
                // not the plain SQL.
                if (isEncrypt)
                {
                    result = IXRIRIA.ZENRELIO.Core.Data.MTXEncoder.Encrypt(enEncodeType.AES128ECB_HEX, result);
                }

            };

            getQAction();

            SyncHelper.SetSync(sync, result);
        }

        /// <summary>
        /// Returns the dataset's connection code through SyncHelper under the sync key, or an empty
        /// string when no dataset has that code.
        /// </summary>
        private void GetConnectionCode(int sync,
                                        string reportCode, string sheetCode, string dsCode)
        {
            string result = "";

            Action getQAction = () =>
            {
                var book = this.Activebook;
                var ds = book.DataSets.GetDataSet(dsCode);
                if (null != ds)
                {
                    result = ds.ConnectionCode;
                }
            };

            getQAction();

            SyncHelper.SetSync(sync, result);
        }

        /// <summary>
        /// Saves a copy of the active workbook, with every sheet refreshed, as
        /// exportRoot/fileName.xlsx. The method returns at once while a background thread does the
        /// work. Success and failure both end in finalAction, which restores the application
        /// settings and reports completion when args is given.
        /// </summary>
        public void ExportToExcel(bool isOpen,
                                    string exportRoot,
                                    string fileName,
                                    ExecuteArgs args)
        {

            Action finalAction = () =>
            {
                AppSetting(true, true, false);

                if (null != args)
                {
                    args.StatusInfo.IsShowProgress = false;
                    this.RaiseOnRefreshDataComplete(args);
                }

                if (isOpen)
                {
                    // The saved file is opened with the shell's default handler for .xlsx.
                    WinAPI.ShellExecute(IntPtr.Zero, "open", Path.Combine(exportRoot, fileName + ".xlsx"), null, null, WinAPI.ShowCommands.SW_SHOW);
                }
            };

            // Shows the save error to the user, then still runs finalAction so progress and
            // settings are restored.
            Action<Exception> exceptionAction = (ex) =>
            {
                ShowMessageBox(string.Format("{0}\n{1}", LanguageManager.SaveError, ex.Message), "MATRIX", MessageBoxButton.OK, 0, "");
                MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());

                finalAction();
            };

            Action exportAction = () =>
            {
                var wb = this.Activebook;

                new System.Threading.Thread(
                        new System.Threading.ThreadStart(() =>
                        {
                            lock (this)
                            {
                                // The source document's ID stays in _documents for the whole
                                // export and is removed in the finally block.
                                this._documents.Add(wb.BookObject.DocUID);
                            }

                            Microsoft.Office.Interop.Excel.Application exApp = null;
                            Workbook exportBook = null;

                            try
                            {
                                // A separate hidden Excel instance holds the export, so the user's
                                // own Excel session is not touched. It is shut down with Quit in
                                // the finally block.
                                exApp = new Microsoft.Office.Interop.Excel.Application() { Visible = false };
                                exportBook = exApp.Workbooks.Add();
                                Sheets exSheets = exportBook.Sheets;

                                Dictionary<string, DatasetModel> xlappDatsets = new Dictionary<string, DatasetModel>();

                                #region [ Copy Worksheet ]
                                foreach (Worksheet ws in wb.WorkSheets.Values)
                                {
                                    // The argument is the sheet to copy before, so each copy is
                                    // inserted ahead of the new workbook's trailing sheet. That
                                    // sheet stays last until it is deleted below.
                                    ws.ExWorksheet.Copy(exSheets.Item[exSheets.Count]);

                                    //마지막 시트 복사한 후에 마지막 시트 지우기
                                    if (wb.WorkSheets.Values.Last() == ws)
                                    {
                                        Worksheet temp = null;

                                        foreach (Worksheet sheet in exSheets)
                                        {
                                            temp = sheet;
                                        }

                                        // Alerts are turned off so that deleting the sheet does
                                        // not show a confirmation dialog.
                                        exApp.DisplayAlerts = false;
                                        temp.Delete();
                                        exApp.DisplayAlerts = true;
                                    }

                                }

                                // Builds minimal dataset models keyed by code for the refresh
                                // step. Parameter returns the SQL as bound now against the source
                                // workbook. Variable returns the raw SourceSQL.
                                foreach (DatasetModel dsitem in wb.DataSets.Values)
                                {
                                    if (xlappDatsets.ContainsKey(dsitem.Code)) continue;

                                    string bsql = this.BindSQLText(dsitem.SourceSQL, wb.BookObject, null, false);

                                    DatasetModel nds = new DatasetModel(dsitem.ID);
                                    nds.Code = dsitem.Code;
                                    nds.Name = dsitem.Name;
                                    nds.Parameter = (globalvariables, parameters) =>
                                    {
                                        return bsql;
                                    };

                                    nds.Variable = (globalvariables, variables) =>
                                    {
                                        return dsitem.SourceSQL;
                                    };

                                    xlappDatsets.Add(dsitem.Code, nds);
                                } 
                                #endregion

                                #region [ Sheet Variables ]
                                // Copies the workbook variables into the export book one by one.
                                // The collection is indexed from 1.
                                var excelsheetvars = this.Activebook.BookObject.Variables.GetAll();

                                if (excelsheetvars != null && excelsheetvars.Count > 0)
                                {
                                    var workbookvars = exportBook.Variables;

                                    for (int z = 1; z <= excelsheetvars.Count; z++)
                                    {
                                        var xv = excelsheetvars.Item(z);

                                        workbookvars.Add(
                                        (string)xv.Name,
                                        (string)xv.Description,
                                        (bool)xv.Hidden,
                                        (bool)xv.Bookmark,
                                        (XlVariableCategory)xv.Category,
                                        xv.InitialValue,
                                        (XlVariableKind)xv.Kind,
                                        (string)xv.DataSource);
                                    }


                                }
                                #endregion

                                #region [ Refresh Excute ]
                                try
                                {
                                    // The export waits, polling each second, until any dataset run
                                    // in progress has finished.
                                    if (this.IsExecutingDataset)
                                    {
                                        while (this.IsExecutingDataset)
                                        {
                                            MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Perform, "Waiting");
                                            Thread.Sleep(1000);
                                        }
                                    }

                                    // Sheets are indexed from 1, so position i is read as i + 1.
                                    // Non-worksheet sheets are skipped.
                                    for (int i = 0; i < exSheets.Count; i++)
                                    {
                                        if (exSheets[i + 1] is Worksheet)
                                        {
                                            Worksheet sheet = exSheets[i + 1];

                                            // The refresh uses this class's registered COM type.
                                            // If it is not registered, the error is caught below
                                            // and logged, and the export is saved without the
                                            // refresh.
                                            Type sheetType = Type.GetTypeFromProgID(typeof(ExcelViewModel).FullName, typeof(ExcelViewModel).Assembly.FullName);
                                            if (null == sheetType)
                                            {
                                                throw new Exception("MATRIX6.ExcelViewModel type cannot be found! Please check IXRIRIA.MATRIX6.ExcelModule.dll registered.");
                                            }

                                            MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Perform, string.Format("Excel Refresh Sheet : [{0}]", sheet.Name));

                                            // Each sheet gets its own ExcelViewModel, bound to
                                            // that sheet, the source properties and the prepared
                                            // dataset models.
                                            this._xlapp = new ExcelViewModel(sheetType);
                                            this._xlapp.ExportWorksheet(sheet, this._module, this.Property, this.Activebook, xlappDatsets);

                                            // The refresh runs on an STA thread under this
                                            // object's lock and clears _isExecutingDataset when
                                            // done. The export thread polls that flag each second
                                            // and disposes the helper only after the wait.
                                            Thread t = new Thread(
                                                        new ThreadStart(() =>
                                                {
                                                    lock (this)
                                                    {
                                                        this._xlapp.Execute(this._vbaParam);
                                                    } 

                                                    lock (this._waitEvents)
                                                    {
                                                        this._isExecutingDataset = false;
                                                    }

                                                }));
                                            t.SetApartmentState(System.Threading.ApartmentState.STA);
                                            t.IsBackground = true;
                                            t.Start();

                                            while (this.IsExecutingDataset)
                                            {
                                                Thread.Sleep(1000);
                                            }

                                            this._xlapp.Dispose();
                                            this._xlapp = null;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog(AppConst.LOG_SOURCENAME, MTXTrace.enDebugType.Error, ex.ToString());
                                }
                                #endregion


                                exportBook.SaveAs(Path.Combine(exportRoot, fileName + ".xlsx"),
                                AppUtil.GetDefaultOutputFormat(this.Property.CreateExcel));
                                exportBook.Close();
                                // The reference is cleared after Close so the finally block does
                                // not close the book a second time.
                                exportBook = null;

                                finalAction();
                            }
                            catch (Exception ex)
                            {
                                exceptionAction(ex);
                            }
                            finally
                            {
                                if (exportBook != null) exportBook.Close();
                                exportBook = null;

                                if (exApp != null) exApp.Quit();
                                exApp = null;

                                lock (this)
                                {
                                    this._documents.Remove(wb.BookObject.DocUID);
                                }
                            }
                        }
                    )).Start();
            };

            exportAction();

        }
    }

}
