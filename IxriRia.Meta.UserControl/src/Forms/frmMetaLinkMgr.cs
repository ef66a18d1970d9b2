/*
 * Shows a grid of schema links, each from one DBMS_SID and SCHEMA_NAME to a TO_DBMS_SID and
 * TO_SCHEMA_NAME, and saves the edited link targets back to MTX_META_LINK. On load the form
 * subscribes to the core connection's completion event and calls Search, which asks the business
 * layer for the links and keeps the request packet in packetGetData. When the connection reports a
 * COM request, SearchCallBack matches the reply to that packet, binds the returned table to the
 * grid and rebuilds Global.MetaLinkTable. Saving replaces the whole table in one collection
 * request and then runs Search again, so the grid and the shared link table are both reloaded.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using IxriRia.Meta.Biz;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using IxriRia.Meta.Util;

using DevExpress.XtraGrid.Columns;
using MatrixCoreLib;
namespace IxriRia.Meta.UserControl.Forms
{
    public  partial class frmMetaLinkMgr : BasePopWin
    {
        /// <summary>
        /// Holds the query packet from the latest Search until SearchCallBack has consumed it;
        /// while it is null, completion events are ignored.
        /// </summary>
        ReturnPacket packetGetData = null;
        ReturnPacket packetSaveData = null;
        public frmMetaLinkMgr()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Only this constructor calls initColtrols, which wires Load and FormClosed, so an
        /// instance built with the parameterless constructor never subscribes to the connection or
        /// loads links.
        /// </summary>
        public frmMetaLinkMgr(BaseGlobal global): base(global)
        {
            InitializeComponent();
            initColtrols();
        }

        public override void initLocalization()
        {
            // The title and button caption come from resource keys, replacing the designer's
            // literal texts.
            this.Text = Global.ReourceHelper.GetString("META_LINK_MGR");
            btnSave.Text = Global.ReourceHelper.GetString("mSaveMeta");
            base.initLocalization();
        }

        public override void initColtrols()
        {
            initGrid();
            base.initColtrols();
            // Load runs Search, and FormClosed removes the event handler that Load added, so each
            // open form has exactly one subscription while it is shown.
            this.Load += new EventHandler(frmMetaLinkMgr_Load);
            this.FormClosed += new FormClosedEventHandler(frmMetaLinkMgr_FormClosed);
        }


        #region 客户端返回
        void CoreConnection_OnExecuteComplete(enRequestType code, object tag, int wParam, object lParam)
        {
            // Other request types are ignored here; SearchCallBack further filters COM replies
            // against packetGetData.
            if (code == enRequestType.COM)
            {
                SearchCallBack(code, tag, wParam, lParam);
            }
        }
        #endregion
        #region 网格初始化

        private void initGrid()
        {
            // BeginUpdate batches all the grid changes below until the matching EndUpdate at the
            // end of this method.
            Sheet.__CurrentControl.BeginUpdate();

            Sheet.__AutoFocusAfterDataMidify = true;
            Sheet.__CurrentView.OptionsView.ShowColumnHeaders = true;

            // MultiSelect and AllowSort are set again further down, where MultiSelect ends up true
            // with cell selection.
            Sheet.__CurrentView.OptionsSelection.MultiSelect = false;
            Sheet.__CurrentView.OptionsCustomization.AllowSort = true;

            Sheet.__CurrentView.OptionsView.ColumnAutoWidth = true;
            Sheet.__CurrentView.HorzScrollVisibility
                = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;

            // The four fields must be appended before PopulateColumns, because the lines after it
            // index the columns by these names and would fail on a missing column.
            Sheet.__AppendField("DBMS_SID", typeof(string));
            Sheet.__AppendField("SCHEMA_NAME", typeof(string));

            Sheet.__AppendField("TO_DBMS_SID", typeof(string));
            Sheet.__AppendField("TO_SCHEMA_NAME", typeof(string));
       
            Sheet.__CurrentView.PopulateColumns();

         
            // Only the link target columns are editable; the source DBMS_SID and SCHEMA_NAME come
            // from the query and stay fixed.
            Sheet.__CurrentView.Columns["DBMS_SID"].OptionsColumn.AllowEdit = false;
            Sheet.__CurrentView.Columns["SCHEMA_NAME"].OptionsColumn.AllowEdit = false;
            Sheet.__CurrentView.Columns["TO_DBMS_SID"].OptionsColumn.AllowEdit = true;
            Sheet.__CurrentView.Columns["TO_SCHEMA_NAME"].OptionsColumn.AllowEdit = true;
            Sheet.__CurrentView.Columns["DBMS_SID"].AppearanceHeader.TextOptions.HAlignment
                = DevExpress.Utils.HorzAlignment.Center;
            Sheet.__CurrentView.Columns["SCHEMA_NAME"].AppearanceHeader.TextOptions.HAlignment
                = DevExpress.Utils.HorzAlignment.Center;
            Sheet.__CurrentView.Columns["TO_DBMS_SID"].AppearanceHeader.TextOptions.HAlignment
                = DevExpress.Utils.HorzAlignment.Center;
            Sheet.__CurrentView.Columns["TO_SCHEMA_NAME"].AppearanceHeader.TextOptions.HAlignment
                = DevExpress.Utils.HorzAlignment.Center;

            Sheet.__CurrentView.Columns["DBMS_SID"].AppearanceCell.TextOptions.HAlignment
               = DevExpress.Utils.HorzAlignment.Near;
            Sheet.__CurrentView.Columns["SCHEMA_NAME"].AppearanceCell.TextOptions.HAlignment
              = DevExpress.Utils.HorzAlignment.Near;
            Sheet.__CurrentView.Columns["TO_DBMS_SID"].AppearanceCell.TextOptions.HAlignment
              = DevExpress.Utils.HorzAlignment.Near;
            Sheet.__CurrentView.Columns["TO_SCHEMA_NAME"].AppearanceCell.TextOptions.HAlignment
              = DevExpress.Utils.HorzAlignment.Near;
            // Checked-list filter popups are configured on each column, while AllowFilter is set
            // to false a few lines below.
            Sheet.__CurrentView.Columns["DBMS_SID"].OptionsFilter.FilterPopupMode
            = FilterPopupMode.CheckedList;

            Sheet.__CurrentView.Columns["SCHEMA_NAME"].OptionsFilter.FilterPopupMode
            = FilterPopupMode.CheckedList;

            Sheet.__CurrentView.Columns["TO_DBMS_SID"].OptionsFilter.FilterPopupMode
            = FilterPopupMode.CheckedList;

            Sheet.__CurrentView.Columns["TO_SCHEMA_NAME"].OptionsFilter.FilterPopupMode
            = FilterPopupMode.CheckedList;

            Sheet.__CurrentView.Columns["DBMS_SID"].Caption =
            Global.ReourceHelper.GetString("META_LINK_COL_FR_SERVICE_ID");
            Sheet.__CurrentView.Columns["SCHEMA_NAME"].Caption =
            Global.ReourceHelper.GetString("META_LINK_COL_FR_SCHEMA_NAME");

            Sheet.__CurrentView.Columns["TO_DBMS_SID"].Caption =
            Global.ReourceHelper.GetString("META_LINK_COL_TO_SERVICE_ID");
            Sheet.__CurrentView.Columns["TO_SCHEMA_NAME"].Caption =
            Global.ReourceHelper.GetString("META_LINK_COL_TO_SCHEMA_NAME");
           
            Sheet.__CurrentView.OptionsCustomization.AllowSort = true;
            Sheet.__CurrentView.OptionsCustomization.AllowFilter = false;
            Sheet.__CurrentView.OptionsSelection.MultiSelect = true;
            Sheet.__CurrentView.OptionsSelection.MultiSelectMode=
           DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            Sheet.__CurrentControl.EndUpdate();
        }

 
 



        #endregion
 

 
 

        /// <summary>Listens for the connection's replies while the form is open, and loads the links.</summary>
        private void frmMetaLinkMgr_Load(object sender, EventArgs e)
        {
            // The handler is added before Search sends its request, so the completion event can
            // reach SearchCallBack.
            Global.CoreConnection.OnExecuteComplete += CoreConnection_OnExecuteComplete;
            Search();
        }

        private void frmMetaLinkMgr_FormClosed(object sender, FormClosedEventArgs e)
        {
            Global.CoreConnection.OnExecuteComplete -= CoreConnection_OnExecuteComplete;
        }

        #region 修改元数据
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                
                // The progress bar is hidden on each exit path below: the error branch, the
                // success path and the catch block.
                Global.ProgressBar.ShowProgressBar(this);
                Global.ProgressBar.EnableUserCancel = true;
                Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_SAVE");
                DataTable dt = Sheet.__CurrentDataSource;
                QueryDataCollectionPacket packetCollectionSend =
             new QueryDataCollectionPacket();
                // The first packet in the collection deletes every existing link row, so the saved
                // table ends up holding exactly the rows added in the loop.
                QueryDataPacket packetDeleteLink
                = new QueryDataPacket("DELETE FROM MTX_META_LINK", WorkType.关系删除_META);
                packetCollectionSend.DataPcketCollection.Add(packetDeleteLink);
                foreach (DataRow dr in dt.Rows)
                {
                    // A DBNull cell converts to an empty string through ToString, so rows with no
                    // target count as empty and are skipped rather than saved.
                    string toDBMSID = dr["TO_DBMS_SID"] == null ? "" : dr["TO_DBMS_SID"].ToString();
                    string toSchemaName = dr["TO_SCHEMA_NAME"] == null ? "" : dr["TO_SCHEMA_NAME"].ToString();
                    // Only rows with both target values filled become insert packets; for example,
                    // three grid rows with one blank target give a collection of one delete and
                    // two inserts.
                    if (!string.IsNullOrEmpty(toDBMSID) && !string.IsNullOrEmpty(toSchemaName))
                    {
                        // The same variable is reused for each insert packet; each is a new object
                        // added to the collection, and the delete packet added earlier stays in
                        // place.
                        packetDeleteLink
                       = new QueryDataPacket("MTX_META_LINK", WorkType.关系新建_META);
                        packetDeleteLink.Columns.Add(new ColumnItem("DBMS_SID", dr["DBMS_SID"], ColumnType.字符型));
                        packetDeleteLink.Columns.Add(new ColumnItem("SCHEMA_NAME", dr["SCHEMA_NAME"], ColumnType.字符型));
                        // OWNER_NAME and TO_OWNER_NAME are always sent as empty strings; only the
                        // DBMS and schema columns come from the grid.
                        packetDeleteLink.Columns.Add(new ColumnItem("OWNER_NAME", "", ColumnType.字符型));

                        packetDeleteLink.Columns.Add(new ColumnItem("TO_DBMS_SID", dr["TO_DBMS_SID"], ColumnType.字符型));
                        packetDeleteLink.Columns.Add(new ColumnItem("TO_SCHEMA_NAME", dr["TO_SCHEMA_NAME"], ColumnType.字符型));
                        packetDeleteLink.Columns.Add(new ColumnItem("TO_OWNER_NAME", "", ColumnType.字符型));
                        packetCollectionSend.DataPcketCollection.Add(packetDeleteLink);
                    }
                   
                }
                 // The collection gets a key from the connection's GetUniqueKey before it is sent.
                 packetCollectionSend.KeyTag =  Global.CoreConnection.GetUniqueKey("KEY");
                 ReturnPacket returnPacket
                             = BizFactory.GetBizObject(Global).ExecuteDataCollection
                             (Global, packetCollectionSend);
                // The save result comes back directly from ExecuteDataCollection; a non-empty
                // ErrorMessage shows the server error and skips the reload, so the grid keeps the
                // user's edits.
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                {
                    Global.ProgressBar.HideProgressBar();
                    packetCollectionSend.DataPcketCollection.Clear();
                    MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                           returnPacket.ErrorMessage, this);
                    return;
                }
               
                Global.ProgressBar.HideProgressBar();
                packetCollectionSend.DataPcketCollection.Clear();
                // Reloading after a successful save refreshes both the grid and
                // Global.MetaLinkTable from the stored data.
                Search();
            }
            catch (Exception ex)
            {
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {

            }

        }
        #endregion
        #region 查询
        private void Search()
        {
            try
            {
               
                Global.ProgressBar.ShowProgressBar(this);
                Global.ProgressBar.EnableUserCancel = true;
                Global.ProgressBar.DirectCoreCancel = true;
                Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_EXECUTE");
                // The rows are not read here; this packet is stored so SearchCallBack can match
                // the connection's later reply to it.
                packetGetData = BizFactory.GetBizObject(Global).
                         getMetaLinkInfo(Global, true);
                // A negative ServiceCode means the request failed to start, so the progress bar is
                // hidden here instead of in the callback.
                if (packetGetData.ServiceCode < 0)
                {
                    Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_QUERY"),
                           packetGetData.ErrorMessage, this);
                    return;
                }
            }
            catch (Exception ex)
            {
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {

            }

        }

        private void SearchCallBack(MatrixCoreLib.enRequestType code, object tag, int wParam, object lParam)
        {
            try
            {
               
                // A null packet means no query is pending, either before Search or after a reply
                // has been handled.
                if (packetGetData == null) return;
              
               
                BizReturnType returnCode
                    = BizFactory.GetReturnPacket(code, tag, wParam, lParam, packetGetData, Global);
                // The 其它 result means the reply does not belong to this packet, so the form keeps
                // waiting and leaves the progress bar shown.
                if (returnCode == BizReturnType.其它) return;
                if (returnCode == BizReturnType.执行失败)
                {
                    MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_QUERY"),
                          packetGetData.ErrorMessage, this);
                    Global.ProgressBar.HideProgressBar();
                    return;
                }
                Sheet.__CurrentControl.BeginUpdate();
                // The returned table is bound directly as the grid's data source, and btnSave
                // later reads the edited rows from it.
                Sheet.__CurrentDataSource = packetGetData.ReturnDataTable;
                // Global.MetaLinkTable is cleared and refilled with only the rows that have both
                // target values, using the same non-empty test as btnSave_Click.
                Global.MetaLinkTable.Rows.Clear();
                // 偿试查找关系
                foreach (DataRow dr in packetGetData.ReturnDataTable.Rows)
                {
                    string toDBMSID = dr["TO_DBMS_SID"] == null ? "" : dr["TO_DBMS_SID"].ToString();
                    string toSchemaName = dr["TO_SCHEMA_NAME"] == null ? "" : dr["TO_SCHEMA_NAME"].ToString();
                    if (!string.IsNullOrEmpty(toDBMSID) && !string.IsNullOrEmpty(toSchemaName))
                    {
                        DataRow drNew = Global.MetaLinkTable.NewRow();
                        // Copying ItemArray assumes MetaLinkTable's columns line up in order with
                        // the returned table's columns.
                        drNew.ItemArray = dr.ItemArray;
                        Global.MetaLinkTable.Rows.Add(drNew);
                    }
                }
                // Clearing the packet makes any further completion events return early until the
                // next Search.
                packetGetData = null;
                Global.ProgressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                Sheet.__CurrentControl.EndUpdate();
            }

        }
        #endregion
 
     }
}
