/*
 * Wraps the SelectComboBox base control for a SelectComboBoxModel and lets it reload its whole
 * item list on demand. The base control's OnFindAll event calls ExecuteAllItems. On first use that
 * method creates a data connection from the workbook setting, then it clears the model's table and
 * asks the workbook view to run the data source through executeQuery. The connection's
 * ExecuteCompleted handler hands the returned DataTable back to the model on the UI thread, where
 * SetDataTable fills the items.
 */
using System;

using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

using MCV.Model;
using enDataSourceType = MCV.Model.enDataSourceType;
using MCV.Common;
using MCV.Collection;
using MCV.Controls.UserControls;
using MCV.MATRIX;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;



namespace MCV.Controls
{
    public class ComboBoxControl : SelectComboBox, MCV.Model.IBaseControl
    {  
        /// <summary>
        /// Set only by the model constructor, and only when the model is a SelectComboBoxModel.
        /// Release clears it, after which completed queries no longer bind data.
        /// </summary>
        private SelectComboBoxModel mModel;
        /// <summary>
        /// Created lazily by ExecuteAllItems and kept for later calls, so the ExecuteCompleted
        /// handler is subscribed only once per control.
        /// </summary>
        private DataSourceBase mConnection = null;

        public ComboBoxControl()
            : base()
        {
            OnFindAll += new EventHandler<EventArgs>(ComboBoxControl_OnFindAll);
            this.Focusable = true;
        }

        void ComboBoxControl_OnFindAll(object sender, EventArgs e)
        {
            ExecuteAllItems();
        }

        public ComboBoxControl(BaseControlModel model)
            : this()
        {
            // Any other model type leaves mModel and BaseModel unset and CanFindAll at its
            // default.
            if (model != null && model is SelectComboBoxModel)
            {
                mModel = model as SelectComboBoxModel;

                //SuperClass Model Setting.
                this.BaseModel = model as SelectComboBoxModel;

                // Find All 사용 가능하게끔..
                if (mModel._DataSource != null)
                {
                    // Find-all is enabled only for MetaSource data sources; a null data source
                    // leaves CanFindAll unchanged.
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

        /// <summary>
        /// Control.
        /// </summary>
        public ComboBox MainComboBox
        {
            get { return SelectCombox; }
        }

        /// <summary>
        /// Model.
        /// </summary>
        public BaseControlModel Model
        {
            get { return mModel; }
        }

        #region DataBinding with DataSource by query ...

        /// <summary>Executes the query.</summary>
        /// <param name="ds">The ds.</param>
        /// <param name="tag">The tag.</param>
        private void executeQuery(IDataSource ds, object tag, bool success, string err)
        {
            // Runs the data source SQL with no caching and this control as the request owner.
            // Nothing runs when the preceding step reported failure or when no connection could be
            // created.
            if (success && mConnection != null)
            {
                mConnection.Execute(ds.ConnectionCode, ds.SQL, this, 0, IXRIRIA.ZENRELIO.Core.enCacheOption.NONE);
            }
        }
        #endregion DataBinding with DataSource by query ...


        public void ExecuteAllItems()
        {
            // When the workbook has no setting, no connection is made and executeQuery later skips
            // execution, so only the data reset below takes effect.
            if (mConnection == null && mModel.Parent.Parent.Setting != null)
            {
                mConnection = mModel.Parent.Parent.Setting.CreateConnection();
                mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
            }

            // 데이터 초기화.
            mModel.SetDataTable(null); 

            mModel.Parent.WorkBookView.UpdateDataSourceDistinct(mModel._DataSource, this, executeQuery);
        }

        /// <summary>
        /// Execute 완료시 Data Binding(SetDataTable) Method 호출 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            // Completion may arrive off the UI thread, so binding is marshalled through the
            // Dispatcher. Canceled requests are not logged as errors.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                {
                    if (e.Status.IsCanceled == false)
                    {
                        MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, "Connection_ExecuteError!! : " + e.Status.ErrorMessage);
                    }
                }
                else
                {
                    //DataBinding by DataSource.
                    if (mModel != null)
                    {
                        mModel.SetDataTable(e.DataTable);
                    }
                }
            }));
        }


        public void Release()
        {
            mModel = null;
        }

     
    }

}
