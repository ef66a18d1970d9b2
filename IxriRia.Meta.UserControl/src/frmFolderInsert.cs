/*
 * A modal dialog that asks for a folder name and saves it as a new metadata object under a parent
 * entity. Before OK is pressed, the caller must set ConnectionInfo, ParentCode, SchemaCode and
 * QueryDataCollection, because btnOK_Click reads all of them. On OK, btnOK_Click queues delete and
 * insert packets into the shared collection, and CommitTrans sends the whole batch in one call. A
 * successful send sets DialogResult.OK, which closes the dialog. On a failure, an error is shown
 * and the form stays open with its buttons re-enabled.
 */
using System;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Util;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Const;
using IxriRia.Meta.Localize;
using IxriRia.Meta.Config;
using System.Text;
using DevExpress.XtraEditors;
using ADODB;
using System.Data;
using IxriRia.Meta.Biz;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// フォルダ登録フォーム
    /// </summary>
    public partial class frmFolderInsert : BasePopWin
    {
        /// <summary>
        /// Write-only from outside; only its Key is read, and it becomes the DBMS_CODE column of
        /// the inserted object row.
        /// </summary>
        private IxriRia.Meta.Doc.ConnectionInfo FConnectionInfo;
        /// <summary>
        /// Supplied by the caller and shared with it. This form appends packets to it and clears
        /// them after every send attempt, whether that attempt succeeds or fails.
        /// </summary>
        private QueryDataCollectionPacket queryDataCollection = null;
        private string parentCode;
        private string schemaCode;

        /// <summary>
        /// Skips initColtrols, so no handlers are wired: OK does nothing and Cancel has no
        /// DialogResult.
        /// </summary>
        public frmFolderInsert()
        {
            InitializeComponent();
        }
        public frmFolderInsert(BaseGlobal global): base(global)
        {
            InitializeComponent();
            this.initColtrols();
        }
        public IxriRia.Meta.Doc.ConnectionInfo ConnectionInfo
        {
            set { this.FConnectionInfo = value; }
        }

        public string ParentCode
        {
            get { return parentCode; }
            set { parentCode = value; }
        }
        public string SchemaCode
        {
            get { return schemaCode; }
            set { schemaCode = value; }
        }
        public QueryDataCollectionPacket QueryDataCollection
        {
            get { return queryDataCollection; }
            set { queryDataCollection = value; }
        }

        /// <summary>
        /// Cancel closes the dialog through its DialogResult. OK uses a click handler instead, so
        /// the form stays open when the name is empty or the save fails.
        /// </summary>
        public override void initColtrols()
        {
            lblValidatemsg.Text = "";
            txtFolderName.Select();
            this.txtFolderName.EditValueChanged +=new EventHandler(txtFolderName_EditValueChanged);
            this.txtFolderName.KeyDown +=new KeyEventHandler(txtFolderName_KeyDown);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnOK.Click +=new EventHandler(btnOK_Click);
            base.initColtrols();
        }

        /// <summary>
        /// Enter in the text box runs the same path as clicking OK. The null EventArgs is not read
        /// by btnOK_Click.
        /// </summary>
        void txtFolderName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                this.btnOK_Click(this.btnOK, null);
        }

        /// <summary>
        /// Shows the red asterisk whenever the name is cleared and hides it once text is entered.
        /// </summary>
        void txtFolderName_EditValueChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtFolderName.Text))
                lblValidatemsg.Text = "*";
            else
                lblValidatemsg.Text = "";
        }

        public override void initLocalization() 
        { 
            this.Text = this.Global.ReourceHelper.GetString("frmFolderInsert_Text");
            lblMsg.Text = this.Global.ReourceHelper.GetString("frmFolderInsert_lblMsg");

            btnOK.Text = this.Global.ReourceHelper.GetString("ButtonOK");
            btnCancel.Text = this.Global.ReourceHelper.GetString("ButtonCancel");

            chkAllAuthority.Text = this.Global.ReourceHelper.GetString("LBL_ALLAUTHORITY_AUTO_ASSIGN");
            base.initLocalization(); 

            //폴더 생성시 전사권한부여는 일단 보이지 않도록...
            chkAllAuthority.Checked = false;
            chkAllAuthority.Visible = false;
        }

        /// <summary>
        /// An empty name only shows the asterisk; nothing is queued. Both buttons stay disabled
        /// until CommitTrans re-enables them in its finally block, so a second click cannot queue
        /// another batch while one is running.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtFolderName.Text))
            {
                lblValidatemsg.Text = "*";
                return;
            }

            this.btnOK.Enabled = this.btnCancel.Enabled = false;

            this.Global.ProgressBar.ShowProgressBar(this, null);

            #region 資料生成
            // The new code is the parent's SID, a dot, and a unique key requested with the prefix
            // "FLD". For example, if the SID were "S1" and the key "K9", the code would be
            // "S1.K9".
            QueryDataPacket queryDataPacket = null;
            
            //生成ENTITY_CODE
            string entityCode = string.Format("{0}.{1}", SchemaUtility.getSIDFromCode(this.parentCode), Global.CoreConnection.GetUniqueKey("FLD"));

            //object 
            queryDataPacket = new QueryDataPacket("MTX_META_OBJECT", WorkType.Delete);
            // These deletes are queued ahead of the inserts for the same code. They remove any
            // existing object row, plus relation rows where the code is the child (ENTITY_CODE) or
            // the parent (P_ENTITY_CODE).
            queryDataPacket.Columns.Add(new ColumnItem("ENTITY_CODE", entityCode, true));
            queryDataCollection.DataPcketCollection.Add(queryDataPacket);

            //relation
            queryDataPacket = new QueryDataPacket("MTX_META_RELATION", WorkType.Delete);
            queryDataPacket.Columns.Add(new ColumnItem("ENTITY_CODE", entityCode, true));
            queryDataCollection.DataPcketCollection.Add(queryDataPacket);
            queryDataPacket = new QueryDataPacket("MTX_META_RELATION", WorkType.Delete);
            queryDataPacket.Columns.Add(new ColumnItem("P_ENTITY_CODE", entityCode, true));
            queryDataCollection.DataPcketCollection.Add(queryDataPacket);

            // The folder name fills three columns: ENTITY_SOURCE, ENTITY_LOGICALNAME and
            // ENTITY_COMMENTS. TYPE_NO is passed as a literal value. CREATE_DATE is the business
            // object's system-date text, marked as a function.
            queryDataPacket = new QueryDataPacket("MTX_META_OBJECT", WorkType.Insert);
            queryDataPacket.Columns.Add(new ColumnItem("SCHEMA_NAME", this.schemaCode));
            queryDataPacket.Columns.Add(new ColumnItem("ENTITY_CODE", entityCode));
            queryDataPacket.Columns.Add(new ColumnItem("TYPE_NO", "9", ColumnType.AsValueColumn));
            queryDataPacket.Columns.Add(new ColumnItem("DBMS_CODE", FConnectionInfo.Key));
            queryDataPacket.Columns.Add(new ColumnItem("DBMS_SID", SchemaUtility.getSIDFromCode(this.parentCode)));
            queryDataPacket.Columns.Add(new ColumnItem("ENTITY_SOURCE", txtFolderName.Text));
            queryDataPacket.Columns.Add(new ColumnItem("PARENT_ENTITY_CODE", this.parentCode));
            queryDataPacket.Columns.Add(new ColumnItem("ENTITY_LOGICALNAME", txtFolderName.Text));
            queryDataPacket.Columns.Add(new ColumnItem("ENTITY_COMMENTS", txtFolderName.Text));
            queryDataPacket.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(this.Global).GetSysDateText(), ColumnType.AsFunction));
            queryDataCollection.DataPcketCollection.Add(queryDataPacket);
            // Links the new folder to its parent in the relation table, matching the
            // PARENT_ENTITY_CODE written on the object row.
            queryDataPacket = new QueryDataPacket("MTX_META_RELATION", WorkType.Insert);
            queryDataPacket.Columns.Add(new ColumnItem("ENTITY_CODE", entityCode));
            queryDataPacket.Columns.Add(new ColumnItem("P_ENTITY_CODE", this.parentCode));
            queryDataCollection.DataPcketCollection.Add(queryDataPacket);
            #endregion
            CommitTrans();
            this.Global.ProgressBar.HideProgressBar();
        }

        /// <summary>
        /// Each batch gets a fresh KeyTag before sending. A non-empty ErrorMessage, or any
        /// exception, shows an error and leaves DialogResult unset. Exceptions are also published
        /// through the exception helper. The collection is cleared on every outcome, so a retry
        /// rebuilds the batch from scratch.
        /// </summary>
        private void CommitTrans()
        {
            if (queryDataCollection.DataPcketCollection.Count < 1)
                return;

            queryDataCollection.KeyTag = Global.CoreConnection.GetUniqueKey("KEY");
            try
            {
                base.Global.ProgressBar.ShowProgressBar(this, null);
                base.Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_SAVE");
                ReturnPacket returnPacket = BizFactory.GetBizObject(base.Global).ExecuteDataCollection(this.Global, queryDataCollection);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                {
                    this.Global.ProgressBar.HideProgressBar();
                    queryDataCollection.DataPcketCollection.Clear();
                    MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), returnPacket.ErrorMessage, this);
                    return;
                }
                base.Global.ProgressBar.HideProgressBar();
                queryDataCollection.DataPcketCollection.Clear();
                
                //Save OK!!
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                this.Global.ProgressBar.HideProgressBar();
                queryDataCollection.DataPcketCollection.Clear();
                MsgBox.Error(ex, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                this.btnOK.Enabled = this.btnCancel.Enabled = true;
            }
        }
    }
}
