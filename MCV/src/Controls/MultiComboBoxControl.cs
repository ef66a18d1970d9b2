/*
 * Wraps the MultiComboBox user control around a MultiComboBoxModel and loads its full item list on
 * demand. A find-all request clears the model's table and asks the workbook view to refresh the
 * data source distinctly, with executeQuery as the callback. That callback sends the SQL over a
 * connection created once from the document's Setting. The result comes back through the
 * connection's ExecuteCompleted event and is stored in the model on the UI thread.
 */
using MCV.Model;
using enDataSourceType = MCV.Model.enDataSourceType;
using System;
using System.Data;
using System.Windows;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core;
using System.Windows.Controls;

namespace MCV.Controls
{
    public class MultiComboBoxControl : UserControls.MultiComboBox, MCV.Model.IBaseControl
    {
        private MultiComboBoxModel mModel;
        private DataSourceBase mConnection = null;

        public MultiComboBoxControl()
            : base()
        {
            // Every find-all request from the base control starts a fresh load of all items.
            this.OnFindAll += new EventHandler<EventArgs>(ComboBoxControl_OnFindAll);
            this.Focusable = true;
        }

        void ComboBoxControl_OnFindAll(object sender, EventArgs e)
        {
            ExecuteAllItems();
        }

        public MultiComboBoxControl(BaseControlModel model) 
            : this()
        {
            // Any other model type is ignored, leaving mModel null; find-all is offered only for a
            // MetaSource data source, and with no data source CanFindAll keeps its base value.
            if (model != null && model is MultiComboBoxModel)
            {
                this.mModel = model as MultiComboBoxModel;
                this.BaseModel = model as MultiComboBoxModel;


                if (mModel._DataSource != null)
                {
                    if (mModel._DataSource.DataSourceType == enDataSourceType.MetaSource)
                    {
                        this.CanFindAll = true;
                    }
                    else
                    {
                        this.CanFindAll = false;
                    }
                }
            }
        }

        public MCV.Model.BaseControlModel Model
        {
            get { return this.mModel; }
        }

        /// <summary>
        /// Callback from UpdateDataSourceDistinct; the query runs only on success and when a
        /// connection exists (none is made while the document has no Setting), against the meta
        /// database, and the result arrives in mConnection_ExecuteCompleted.
        /// </summary>
        private void executeQuery(MCV.MATRIX.IDataSource ds, object tag, bool success, string err)
        {
            if (success && mConnection != null)
            {
                this.mConnection.Execute(ds.ConnectionCode, ds.SQL, this, 0L, default(enCacheOption), enDBType.Default);
            }
        }

        public void ExecuteAllItems()
        {
            // The connection is made once and reused, so the completion handler is attached only
            // once; while Setting is null, no connection exists and executeQuery skips the query.
            if (mConnection == null && mModel.Parent.Parent.Setting != null)
            {
                mConnection = mModel.Parent.Parent.Setting.CreateConnection();
                mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
            }

            // Clearing the table first means a failed or canceled query leaves the model empty
            // instead of showing earlier items.
            mModel.SetDataTable(null);
            mModel.Parent.WorkBookView.UpdateDataSourceDistinct(mModel._DataSource, this, executeQuery);
        }

        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            // Work is posted to the control's Dispatcher so the model is updated on the UI thread;
            // canceled requests are not logged as errors.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                {
                    if (!e.Status.IsCanceled)
                        MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, "Connection_ExecuteError!! : " + e.Status.ErrorMessage);
                }
                else
                {
                    this.mModel.SetDataTable(e.DataTable);
                }
            }));
        }

        public System.Windows.Controls.ComboBox MainComboBox
        {
            get { return MultiSelectCombo; }
        }


        #region IBaseControl 멤버

        public void Release()
        {
            this.mModel = null;
        }
        #endregion
    }
}
