/*
 * Refreshes the data of document controls in batches and tells the document when a batch is done.
 * Each control to refresh is wrapped in a RefreshItem and appended to mRefreshList. Execute then
 * starts each Ready item: server sources run a two-step query on the shared connection, other data
 * sources go through the workbook with executeQuery as callback, and range, pivot and defined-item
 * sources are filled at once. Each completion handler runs on the UI dispatcher, updates the
 * item's state and calls CheckComplete, which clears the list and notifies the document once no
 * item is still pending.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Controls;
using MCV.MATRIX;
using MCV.Model;
using enDataSourceType = MCV.Model.enDataSourceType;
using System;
using QueryParamItem = IxriRia.Meta.Util.QueryParamItem;
using SQLParsor = IxriRia.Meta.Util.SQLParsor;
using enQueryParamType = IxriRia.Meta.Util.enQueryParamType;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Controls;

namespace MCV.UI
{
    /// <summary>
    /// UI-hosted coordinator that owns the pending refresh batch and the lazily created shared
    /// connection; its Dispatcher is used to bring connection callbacks back onto the UI thread.
    /// </summary>
    public class RefreshComponent : UserControl, IDisposable
    {
        /// <summary>
        /// Current batch; entries stay here until CheckComplete sees no Ready, SQLRead or
        /// WaitResponse item, or until Cancel clears it.
        /// </summary>
        private List<RefreshItem> mRefreshList;
        private Document mDocument;
        private IWorkBookView WorkBook;
        /// <summary>
        /// Shared connection, created on first use by initCore and reused by every batch; its
        /// ExecuteCompleted is handled by mConnection_ExecuteCompleted.
        /// </summary>
        private DataSourceBase mConnection = null;

        /// <summary>
        /// Parameterless constructor leaves mRefreshList and mDocument null, so the refresh methods
        /// need the two-argument constructor.
        /// </summary>
        public RefreshComponent()
        {
            
        }

        public RefreshComponent(Document doc, IWorkBookView wb)
        {
            mDocument = doc;

            this.WorkBook = wb;
            mRefreshList = new List<RefreshItem>();
        }

        public void AutoRefresh()
        {
        }

        /// <summary>
        /// Cancels whatever is pending first, so the auto refresh starts from an empty list and an
        /// older batch cannot complete into it.
        /// </summary>
        public void ControlsRefresh(List<IDataSourceSupport> controls)
        {
            try
            {
                Cancel();

                foreach(IDataSourceSupport control in controls)
                {
                    mRefreshList.Add(new RefreshItem(control, enRefreshSource.AutoRefresh));
                }

                Execute(true, false, false);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        public void ActiveRefresh()
        {
        }

        public void doRefresh(string controls)
        {
            try
            {
                if (controls == null)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.WARN, "RefreshComponent doRefresh null");
                    return;
                }

                // Names may be separated by commas or semicolons, and empty pieces are dropped:
                // "a,,b;c" gives three names.
                string[] ary = controls.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string c in ary)
                {
                    BaseControlModel cm = mDocument.getControl(c);
                    // Names that are unknown or belong to controls without a data source are
                    // skipped silently.
                    if (cm != null && cm is IDataSourceSupport)
                    {
                        mRefreshList.Add(new RefreshItem(cm as IDataSourceSupport, enRefreshSource.doRefresh));
                    }
                }
                // Unlike ControlsRefresh, nothing is cancelled here; the new items join any
                // pending ones, and Execute only starts items still in the Ready state.
                Execute();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes one control with IsSync set, forwarding isSelectedAll to the control's
        /// SetDataTable.
        /// </summary>
        public void ControlRefresh(string id, bool isSelectedAll = false)
        {
            try
            {
                // The connection is created before the null check, so a null id still leaves a
                // connection behind.
                if (mConnection == null)
                    initCore();

                if (id == null)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.WARN, "RefreshComponent doRefresh null");
                    return;
                }
                
                BaseControlModel cm = mDocument.getControl(id);
                if (cm != null && cm is IDataSourceSupport)
                {
                    mRefreshList.Add(new RefreshItem(cm as IDataSourceSupport, enRefreshSource.doRefresh));
                }
                Execute(false, true, isSelectedAll);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Clears, rather than reloads, the controls listed in ctl.LinkedControl; the items built
        /// here never enter mRefreshList and so never affect CheckComplete.
        /// </summary>
        public void AfterRefresh(IAfterRefreshSupport ctl)
        {
            try
            {
                if (string.IsNullOrEmpty(ctl.LinkedControl))
                {
                    return;
                }

                List<RefreshItem> rlist = new List<RefreshItem>();
                List<String> controls = getAfterRefreshControls(ctl);
                foreach (string control in controls)
                {
                    BaseControlModel cm = mDocument.getControl(control);
                    if (cm != null && cm is IDataSourceSupport)
                    {
                        // After Dispose mRefreshList is null, so nothing is collected and the
                        // clear does nothing.
                        if (mRefreshList != null)
                            rlist.Add(new RefreshItem(cm as IDataSourceSupport, enRefreshSource.AfterRefresh));

                    }
                }

                ControlDataClear(rlist);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Returns the linked control names without the caller's own name, or null when none are
        /// linked. With Name "cboA" and LinkedControl "cboA,cboB;;cboC" the result is ["cboB",
        /// "cboC"].
        /// </summary>
        public List<string> getAfterRefreshControls(IAfterRefreshSupport ctl)
        {
            if(String.IsNullOrEmpty(ctl.LinkedControl))
            {
                return null;
            }

            string[] controlAry = ctl.LinkedControl.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

            string controlName = (ctl as BaseControlModel).Name;
            List<string> controls = new List<string>();
            foreach (string c in controlAry)
            {
                if(c.Equals(controlName))
                {
                    continue;
                }

                controls.Add(c);
            }


            return controls;
        }

        /// <summary>
        /// Stops the shared connection's request and marks every pending item Canceled, except
        /// items already in Error.
        /// </summary>
        public void Cancel()
        {
            try
            {
                if(mConnection != null)
                {
                    mConnection.Cancel();
                    // Sets the flag that Execute and ControlDataClear reset to false before
                    // starting new work.
                    mConnection.IsCanceled = true;
                }
                if (mRefreshList.Count > 0)
                {
                    // j is fixed at the starting count; the index check stops the loop if the list
                    // shrinks while items are being cancelled.
                    for (int i = 0, j = mRefreshList.Count; i < j; i++)
                    {
                        if (i > mRefreshList.Count - 1)
                            break;

                        RefreshItem r = mRefreshList[i];
                        r.Cancel();
                    }
                    mRefreshList.Clear();

                    // The list is already empty here, so CheckComplete counts nothing and raises
                    // no completion notice.
                    CheckComplete();
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Starts every Ready item in the batch; items already waiting or finished are left alone,
        /// though IsSync and IsSelectedAll are rewritten on all of them.
        /// </summary>
        private void Execute(bool isAutoRefresh = false, bool isSync = false, bool isSelectedAll = false)
        {
            // initCore creates the connection only when the document has a Setting; otherwise
            // mConnection stays null and the next line throws, which the public callers catch and
            // log.
            if(mConnection == null)
                initCore();   

            mConnection.IsCanceled = false;
            // Items added while the loop runs are not visited because j holds the starting count;
            // the index check guards against the list shrinking, for example through a control
            // reacting to SetDataTable.
            for (int i = 0, j = mRefreshList.Count; i < j; i++)
            {
                if (i > mRefreshList.Count - 1)
                    break;

                RefreshItem r = mRefreshList[i];
                r.IsSync = isSync;
                r.IsSelectedAll = isSelectedAll;

                // A failure on one item is logged and the loop moves on, so one bad control does
                // not stop the rest of the batch.
                try
                {
                    if (r.State == enRefreshState.Ready)
                    {
                        // Taken before the control's data is replaced.
                        r.Control.MakeRefControlCheckPoint();

                        if (r.Control._DataSource != null)
                        {
                            if (r.Control._DataSource.DataSourceType == enDataSourceType.ServerSource)
                            {
                                // Server sources are two-step: this first query fetches the stored
                                // SQL definition for the source key. SQLRead tells
                                // mConnection_ExecuteCompleted that the reply is that definition,
                                // not the data.
                                string sql = DataBaseFactory.Create(mDocument.Setting.DBType).getCommonDataSourceItemSQL(r.Control._DataSource.Key);
                                r.State = enRefreshState.SQLRead;
                                mConnection.Execute("MTXRPTY", sql, r, 0, enCacheOption.NoCache, enDBType.Oracle);
                            }
                            else
                            {
                                IDataSource ds = r.Control._DataSource;
                                // Non-server sources are handed to the workbook with executeQuery
                                // as callback; a false return marks the item Error at once, with
                                // no message.
                                if (WorkBook.UpdateDataSource(ds, r, executeQuery))
                                {
                                    r.State = enRefreshState.WaitResponse;
                                }
                                else
                                {
                                    r.State = enRefreshState.Error;
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(r.Control.DataRange) == false)
                        {
                            // Range, pivot field and defined-item sources are filled
                            // synchronously; setDataTable moves the item straight to Completed.
                            DataTable dataTable = WorkBook.getListFillRange(r.Control.DataRange);
                            r.setDataTable(dataTable, r.IsSelectedAll);
                        }
                        else if (string.IsNullOrEmpty(r.Control.PivotField) == false)
                        {
                            DataTable dataTable = WorkBook.getPivotFieldItems(r.Control.PivotField, r.Control.DisplayAll);
                            r.setDataTable(dataTable, r.IsSelectedAll);
                        }
                        else if(string.IsNullOrEmpty(r.Control.DefineItems) == false)
                        {
                            DataTable dataTable = r.Control.getDefineItemsTable();
                            r.setDataTable(dataTable, r.IsSelectedAll);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                }
            }

            // Called once at the end, so a batch made only of synchronous sources notifies the
            // document here.
            CheckComplete(isAutoRefresh);
        }

        /// <summary>
        /// Empties each listed control and blanks its linked values, then marks the item Completed;
        /// an exception on one item is logged and the rest are still cleared.
        /// </summary>
        public void ControlDataClear(List<RefreshItem> rlist)
        {
            try
            {
                if (mConnection != null)
                    mConnection.IsCanceled = false;

                if (rlist != null)
                {
                    for (int i = 0, j = rlist.Count; i < j; i++)
                    {
                        if (i > rlist.Count - 1)
                            break;

                        RefreshItem r = rlist[i];
                        try
                        {
                            // Passing null both clears the control's data and sets the item to
                            // Completed before the linked values are blanked.
                            r.setDataTable(null);
                            if (r.Control is MCV.Controls.MultiComboBoxModel)
                            {
                                (r.Control as MCV.Controls.MultiComboBoxModel).LinkedCellValue2 = "";
                            }
                            if (r.Control is MCV.Controls.SelectComboBoxModel)
                            {
                                (r.Control as MCV.Controls.SelectComboBoxModel).LinkedCellValue2 = "";
                            }
                            if (r.Control is MCV.Controls.TreeComboBoxModel)
                            {
                                (r.Control as MCV.Controls.TreeComboBoxModel).LinkedCellValue2 = "";
                            }
                            // Runs in addition to the type-specific LinkedCellValue2 resets above,
                            // so a combo box that also supports linked cells gets both.
                            if (r.Control is ILinkedCellSupport)
                            {
                                (r.Control as ILinkedCellSupport).setLinkedCellValue("");
                            }

                            r.State = enRefreshState.Completed;

                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Counts items that are still pending; when none remain in a non-empty list, the batch is
        /// cleared and the document is notified. For example, Completed, Error and WaitResponse
        /// give one pending item and no notice; once the waiting item completes, the count is zero
        /// and NotifyOnRefreshComplete runs.
        /// </summary>
        private void CheckComplete(bool isAutoRefresh = false)
        {
            int readyCount = 0;
            bool isError = false;
            string error = "";
            enRefreshSource source = enRefreshSource.AutoRefresh;

            int j = mRefreshList.Count;
            for (int i = 0; i < j; i++)
            {
                if (i > mRefreshList.Count - 1)
                    break;

                RefreshItem r = mRefreshList[i];
                switch (r.State)
                {
                    case enRefreshState.Ready:
                    case enRefreshState.WaitResponse:
                    case enRefreshState.SQLRead:
                        readyCount++;
                        break;

                    case enRefreshState.Error:
                        isError = true;
                        // With several failed items only the last error message is kept.
                        error = r.Error;
                        break;

                    case enRefreshState.Completed:
                        break;

                    case enRefreshState.Canceled:
                        break;
                }
                // Ends up holding the RefreshSource of the last item in the list.
                source = r.RefreshSource;
            }

            if (readyCount == 0 && j > 0)
            {
                // Cleared before notifying, so a refresh started from the notification begins with
                // an empty list.
                mRefreshList.Clear();
                RefreshCompleteEventArgs e = new RefreshCompleteEventArgs(source, !isError, error);
                mDocument.NotifyOnRefreshComplete();
            }
        }

        /// <summary>
        /// Callback given to WorkBook.UpdateDataSource; tag is the RefreshItem passed there. Each
        /// call creates its own connection and completion handler rather than using mConnection.
        /// </summary>
        private void executeQuery(IDataSource ds, object tag, bool success, string err)
        {
            RefreshItem item = tag as RefreshItem;

            AutoResetEvent reset = new AutoResetEvent(false);

            DataSourceBase _Connection = mDocument.Setting.CreateConnection();
            // Completion is queued onto the UI thread with Dispatcher.BeginInvoke, because item
            // state and controls are changed there.
            _Connection.ExecuteCompleted += (s, e) =>
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (e.Tag is RefreshItem)
                        {
                            item = e.Tag as RefreshItem;
                            if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                            {
                                // A cancelled request leaves the item in the state Cancel already
                                // gave it; CheckComplete still runs so the batch can finish.
                                if (!e.Status.IsCanceled)
                                {
                                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, "Connection_ExecuteError!! : " + e.Status.ErrorMessage);
                                    item.setDataTable(null);
                                    item.State = enRefreshState.Error;
                                    item.Error = e.Status.ErrorMessage;
                                }

                                CheckComplete();
                                return;
                            }

                            // Mirrors mConnection_ExecuteCompleted, except that the fetched SQL
                            // goes back through the workbook with this method as callback again.
                            if (item.State == enRefreshState.SQLRead)
                            {
                                if (e.DataTable.Rows.Count > 0)
                                {
                                    item.Control._DataSource.ConnectionCode = Convert.ToString(e.DataTable.Rows[0]["DBMS_CODE"]);
                                    item.Control._DataSource.SQL = Convert.ToString(e.DataTable.Rows[0]["SQL_TEXT"]);

                                    List<QueryParamItem> sqlParams = new List<QueryParamItem>();
                                    QueryParamItem paramItem = new QueryParamItem(":VS_USERCODE", mDocument.Setting.UserCode, enQueryParamType.String);
                                    sqlParams.Add(paramItem);

                                    item.Control._DataSource.SQL = SQLParsor.getExecuteSQL(item.Control._DataSource.SQL, sqlParams);

                                    if (WorkBook.UpdateDataSource(item.Control._DataSource, item, executeQuery))
                                        item.State = enRefreshState.WaitResponse;
                                    else item.State = enRefreshState.Error;
                                }
                                else
                                {
                                    item.State = enRefreshState.Error;
                                }
                            }
                            else
                            {
                                item.setDataTable(e.DataTable, item.IsSelectedAll);
                            }

                            CheckComplete();
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                    }
                    finally
                    {
                    }
                }));
            };

            // A tag that is not a RefreshItem leaves item null, and nothing is executed.
            if (item != null)
            {
                if (success)
                {
                    // For server sources only the connection code is copied onto ds and no query
                    // is started here.
                    if (item.Control._DataSource.DataSourceType == enDataSourceType.ServerSource)
                    {
                        ds.ConnectionCode = item.Control._DataSource.ConnectionCode;
                    }
                    else if (item.Control._DataSource.DataSourceType == enDataSourceType.MetaSource)
                    {
                        // Meta sources pass 30000 as the fourth Execute argument, where matrix
                        // sources below pass 0.
                        _Connection.Execute(ds.ConnectionCode, ds.SQL, item, 30000, enCacheOption.NoCache, enDBType.Oracle);
                    }
                    else    // Matrix Source
                    {
                        _Connection.Execute(ds.ConnectionCode, ds.SQL, item, 0, enCacheOption.NoCache, enDBType.Oracle);
                    }
                }
                else
                {
                    // The workbook reported failure, so the item takes its error message;
                    // CheckComplete is not called here.
                    item.State = enRefreshState.Error;
                    item.Error = err;
                }
            }
        }

        /// <summary>
        /// Creates the shared connection once and attaches its handlers; it does nothing while the
        /// document has no Setting.
        /// </summary>
        private void initCore()
        {
            if (mConnection == null && mDocument.Setting != null)
            {
                mConnection = mDocument.Setting.CreateConnection();
                mConnection.ExecuteCompleted += mConnection_ExecuteCompleted;
                mConnection.StatusChanged += mConnection_StatusChanged;
            }
        }

        /// <summary>
        /// Status changes are queued to the UI thread, but the queued action is empty.
        /// </summary>
        void mConnection_StatusChanged(object sender, StatusEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                
            }));
        }

        /// <summary>
        /// Handles replies on the shared connection for both steps of a server source, on the UI
        /// thread.
        /// </summary>
        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {

                if (e.Tag is RefreshItem)
                {
                    RefreshItem item = e.Tag as RefreshItem;
                    if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                    {
                        // Cancelled replies are not marked Error, so Cancel's Canceled state
                        // stands.
                        if (!e.Status.IsCanceled)
                        {
                            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.WARN, "Connection_ExecuteError!! : " + e.Status.ErrorMessage);
                            item.setDataTable(null);
                            item.State = enRefreshState.Error;
                            item.Error = e.Status.ErrorMessage;
                        }

                        CheckComplete();
                        return;
                    }

                    // A SQLRead reply carries the definition: its first row gives DBMS_CODE and
                    // SQL_TEXT, and :VS_USERCODE is replaced with the current user code before the
                    // real query runs.
                    if (item.State == enRefreshState.SQLRead)
                    {
                        if (e.DataTable.Rows.Count > 0)
                        {
                            item.Control._DataSource.ConnectionCode = Convert.ToString(e.DataTable.Rows[0]["DBMS_CODE"]);
                            item.Control._DataSource.SQL = Convert.ToString(e.DataTable.Rows[0]["SQL_TEXT"]);

                            List<QueryParamItem> sqlParams = new List<QueryParamItem>();
                            QueryParamItem paramItem = new QueryParamItem(":VS_USERCODE", mDocument.Setting.UserCode, enQueryParamType.String);
                            sqlParams.Add(paramItem);

                            item.Control._DataSource.SQL = SQLParsor.getExecuteSQL(item.Control._DataSource.SQL, sqlParams);

                            // The data query goes back through this connection with the same item
                            // as tag; since the item is then WaitResponse, its reply falls through
                            // to setDataTable below.
                            IAsyncResult ar = mConnection.Execute(item.Control._DataSource.ConnectionCode, item.Control._DataSource.SQL, item, 0, enCacheOption.NoCache, enDBType.Oracle);
                            if (ar != null)
                                item.State = enRefreshState.WaitResponse;
                            else item.State = enRefreshState.Error;
                        }
                        else
                        {
                            // An empty definition result marks the item Error without a message.
                            item.State = enRefreshState.Error;
                        }
                    }
                    else
                    {
                        item.setDataTable(e.DataTable, item.IsSelectedAll);
                    }

                    CheckComplete();
                }
            }));
        }

        /// <summary>
        /// Standard dispose pattern; GC.SuppressFinalize skips finalization once resources are
        /// released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (disposed)
                return;

            // Managed references are dropped, and the shared connection is cancelled and its
            // handlers detached.
            if (disposing)
            {
                if (mConnection != null)
                {
                    mConnection.ExecuteCompleted -= mConnection_ExecuteCompleted;
                    mConnection.StatusChanged -= mConnection_StatusChanged;
                    mConnection.Cancel();
                    mConnection.IsCanceled = true;
                    mConnection = null;
                }
                // Once this is null, AfterRefresh adds nothing, and the refresh entry points fail
                // inside their catch blocks and only log.
                mRefreshList.Clear();
                mRefreshList = null;
                mDocument = null;
            }

            disposed = true;
        }
    }

    /// <summary>
    /// One control's progress through a refresh batch; State starts at Ready and is moved by
    /// RefreshComponent and the connection handlers.
    /// </summary>
    public class RefreshItem
    {
        public RefreshItem(IDataSourceSupport ctl)
        {
            Control = ctl;
            State = enRefreshState.Ready;
        }

        public RefreshItem(IDataSourceSupport ctl, enRefreshSource source)
        {
            Control = ctl;
            State = enRefreshState.Ready;
            RefreshSource = source;
        }

        /// <summary>
        /// Set by Execute for every item in the list; nothing in this class reads it.
        /// </summary>
        public bool IsSync { get; set; }
        public bool IsSelectedAll { get; set; }
        public enRefreshSource RefreshSource { get; set; }
        public IDataSourceSupport Control { get; set; }
        /// <summary>
        /// State becomes Completed before the control receives the table, so it stays Completed
        /// even if the control's SetDataTable throws.
        /// </summary>
        public void setDataTable(DataTable table, bool isSelectedAll = false)
        {
            State = enRefreshState.Completed;
            Control.SetDataTable(table, isSelectedAll);
        }
        public enRefreshState State { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Error is kept so CheckComplete can still report the failure; every other state becomes
        /// Canceled.
        /// </summary>
        public void Cancel()
        {
            if (State != enRefreshState.Error)
                State = enRefreshState.Canceled;
        }
    }
}
