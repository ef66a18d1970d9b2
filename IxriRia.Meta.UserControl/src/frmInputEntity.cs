/*
 * A dialog that registers a new metadata entity (table, view, synonym or materialized view) under
 * a parent entity and schema. The caller sets ConnectionInfo, SchemaCode, ParentCode, DbmsCode and
 * QueryDataCollection before showing it. On OK, btnOK_Click checks the name and derives the entity
 * source and code. It then appends five packets to the caller's collection: an object insert, a
 * delete and an insert on the relation table, and a delete and an insert on the authority table.
 * CommitTrans sends the whole collection in one UpdateColumnInfo call and closes with OK only when
 * the server returns no error message; after an exception or server error the buttons come back
 * and the dialog stays open.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;


using IxriRia.Meta.Base;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Const;
using IxriRia.Meta.Util;

using QueryBuilder.Diagram.Info;



namespace IxriRia.Meta.UserControl
{
    public class frmInputEntity : BasePopWin
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblEntityName;
        private DevExpress.XtraEditors.LabelControl lblDescription;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.TextEdit txtDesc;
        private DevExpress.XtraEditors.ImageComboBoxEdit cboUpdateType;
        private DevExpress.XtraEditors.LabelControl lblType;

        /// <summary>
        /// Kind of metadata passed to UpdateColumnInfo; the type switch in btnOK_Click sets it on
        /// each OK, and it starts as Entity.
        /// </summary>
        private enMetaType FMetaType = enMetaType.Entity;
        private ConnectionInfo FConnectionInfo;
        /// <summary>
        /// Source and code are filled in btnOK_Click and read later by CommitTrans, so CommitTrans
        /// depends on btnOK_Click having run first.
        /// </summary>
        private string FEntitySource = "";
        private string FEntityCode = "";
        /// <summary>
        /// These three codes are set by the caller through properties. parentCode is written to
        /// PARENT_ENTITY_CODE and P_ENTITY_CODE, schemaCode feeds the derived source and code, and
        /// dbmsCode goes only to UpdateColumnInfo.
        /// </summary>
        private string parentCode;
        private string schemaCode;
        private string dbmsCode;

        private QueryDataCollectionPacket queryDataCollection = null;
        /// <summary>
        /// -1 until the first OK, then the collection's count before this dialog added anything;
        /// retries truncate back to this mark.
        /// </summary>
        private int FPacketStart = -1;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout; the OK, Cancel and form captions set here are replaced by
        /// initLocalization, but the three label texts are not.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInputEntity));
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblEntityName = new DevExpress.XtraEditors.LabelControl();
            this.lblDescription = new DevExpress.XtraEditors.LabelControl();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.txtDesc = new DevExpress.XtraEditors.TextEdit();
            this.cboUpdateType = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.lblType = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDesc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboUpdateType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(131, 146);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(257, 146);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblEntityName
            // 
            this.lblEntityName.Location = new System.Drawing.Point(28, 58);
            this.lblEntityName.Name = "lblEntityName";
            this.lblEntityName.Size = new System.Drawing.Size(31, 14);
            this.lblEntityName.TabIndex = 2;
            this.lblEntityName.Text = "Name";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(28, 102);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(60, 14);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.Text = "Description";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(122, 51);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(210, 21);
            this.txtName.TabIndex = 4;
            // 
            // txtDesc
            // 
            this.txtDesc.Location = new System.Drawing.Point(122, 95);
            this.txtDesc.Name = "txtDesc";
            this.txtDesc.Size = new System.Drawing.Size(210, 21);
            this.txtDesc.TabIndex = 5;
            // 
            // cboUpdateType
            // 
            this.cboUpdateType.Location = new System.Drawing.Point(122, 12);
            this.cboUpdateType.Name = "cboUpdateType";
            this.cboUpdateType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboUpdateType.Size = new System.Drawing.Size(210, 21);
            this.cboUpdateType.TabIndex = 6;
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(28, 19);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(28, 14);
            this.lblType.TabIndex = 7;
            this.lblType.Text = "Type";
            // 
            // frmInputEntity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(355, 181);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cboUpdateType);
            this.Controls.Add(this.txtDesc);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblEntityName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmInputEntity";
            this.Text = "frmInputEntity";
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDesc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboUpdateType.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region constructor/destructor

        /// <summary>
        /// Builds the controls only: there is no Global and no Load handler, so the type combo is
        /// never filled.
        /// </summary>
        public frmInputEntity()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base constructor takes the BaseGlobal that supplies Global, which is used here for
        /// resources, the progress bar, the business object and the connection.
        /// </summary>
        public frmInputEntity(BaseGlobal global) : base(global)
        {
            InitializeComponent();
            // Hooks the Load handler; the parameterless constructor skips this, so its combo stays
            // empty.
            initColtrols();
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        #endregion

        #region UI implementation

        /// <summary>
        /// Replaces the designer captions of the form and both buttons with resource strings, then
        /// lets the base class localize.
        /// </summary>
        public override void initLocalization()
        {
            Text = Global.ReourceHelper.GetString("frmSigleTableInsert_Text");
            btnOK.Text = Global.ReourceHelper.GetString("ButtonOK");
            btnCancel.Text = Global.ReourceHelper.GetString("ButtonCancel");
            base.initLocalization();
        }

        public override void initColtrols()
        {
            // Subscribed once per construction, so the combo is filled each time the form loads.
            Load += new EventHandler(frmInputEntity_Load);
            base.initColtrols();
        }
        #endregion

        private void frmInputEntity_Load(object sender, EventArgs e)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;

            // Cleared first so a second Load does not add the four types twice; Table is
            // preselected so the cast in btnOK_Click has a value.
            this.cboUpdateType.Properties.Items.Clear();
            this.cboUpdateType.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Table", enTableViewType.Table));
            this.cboUpdateType.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("View", enTableViewType.View));
            this.cboUpdateType.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Synonyms", enTableViewType.Synonyms));
            this.cboUpdateType.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("MView", enTableViewType.MView));
            this.cboUpdateType.EditValue = enTableViewType.Table;
        }

        public ConnectionInfo ConnectionInfo
        {
            set { this.FConnectionInfo = value; }
        }

        public string ParentCode
        {
            get { return this.parentCode; }
            set { this.parentCode = value; }
        }

        public string SchemaCode
        {
            get { return this.schemaCode; }
            set { this.schemaCode = value; }
        }

        public string DbmsCode
        {
            get { return this.dbmsCode; }
            set { this.dbmsCode = value; }
        }

        /// <summary>The kind of entity the dialog starts with (the caller's folder: tables, views, relations).</summary>
        public enTableViewType QueryType
        {
            get { return (enTableViewType)cboUpdateType.EditValue; }
            set { cboUpdateType.EditValue = value; }
        }

        /// <summary>
        /// Owned by the caller; the dialog appends packets to it and sends it, so the caller sees
        /// every packet queued here.
        /// </summary>
        public QueryDataCollectionPacket QueryDataCollection
        {
            get { return queryDataCollection; }
            set { this.queryDataCollection = value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both values are trimmed, so a name made only of spaces counts as empty and stored
            // text has no outer spaces.
            string entityName = txtName.Text.Trim();
            string entityDesc = txtDesc.Text.Trim();

            // An empty or blank name returns focus to the field and sends nothing to the server.
            if (String.IsNullOrEmpty(entityName))
            {
                txtName.Focus();
                return;
            }
            try
            {
                // Both buttons stay disabled until the commit either fails or closes the dialog,
                // so the packets cannot be queued twice.
                btnOK.Enabled = false;
                btnCancel.Enabled = false;

                // Example: the caller passes a collection with 2 packets; the first OK records 2
                // and adds 5, giving 7. If that attempt fails and OK is pressed again, the loop
                // below removes the last 5 before they are rebuilt.
                if (FPacketStart < 0)
                {
                    FPacketStart = queryDataCollection.DataPcketCollection.Count;
                }
                while (queryDataCollection.DataPcketCollection.Count > FPacketStart)
                {
                    queryDataCollection.DataPcketCollection.RemoveAt(queryDataCollection.DataPcketCollection.Count - 1);
                }

                QueryDataPacket dataPacket = null;


                ColumnItem columnItem = new ColumnItem();

                // Shown after the buttons are disabled; every later path hides it again, whether
                // it ends in an error or in closing with OK.
                Global.ProgressBar.ShowProgressBar(this, null);

                // Source and code are both derived from the schema and the typed name; FEntityCode
                // keys every packet below.
                this.FEntitySource = SchemaUtility.GetMetaEntitySource(this.FConnectionInfo, this.schemaCode, entityName);
                this.FEntityCode = SchemaUtility.GetMetaEntityCode(Global, this.FConnectionInfo, this.schemaCode, entityName);

                // The object row identifies the new entity by ENTITY_CODE; the same code keys the
                // relation and authority rows queued after it.
                dataPacket = new QueryDataPacket("MTX_META_OBJECT", WorkType.INSERT);
                dataPacket.Columns.Add(new ColumnItem("ENTITY_CODE", this.FEntityCode, ColumnType.String, true));
                dataPacket.Columns.Add(new ColumnItem("SCHEMA_NAME", this.schemaCode));
                // Type numbers map Table 1, View 2, Synonyms 3, MView 5; a value outside the four
                // cases keeps 1 and Entity.
                string typeNo = "1";
                this.FMetaType = enMetaType.Entity;
                // The switch reads the combo directly; EditValue is Table after Load unless the
                // user or the QueryType setter changed it.
                switch ((enTableViewType)cboUpdateType.EditValue)
                {
                    case enTableViewType.Table:
                        typeNo = "1";
                        this.FMetaType = enMetaType.Entity;
                        break;
                    case enTableViewType.View:
                        typeNo = "2";
                        this.FMetaType = enMetaType.View;
                        break;
                    case enTableViewType.Synonyms:
                        typeNo = "3";
                        this.FMetaType = enMetaType.Synonyms;
                        break;
                    case enTableViewType.MView:
                        typeNo = "5";
                        this.FMetaType = enMetaType.MaterializedView;
                        break;
                    default:
                        break;
                }
                dataPacket.Columns.Add(new ColumnItem("TYPE_NO", typeNo));
                // DBMS code and SID are taken from the ConnectionInfo set by the caller, not from
                // the DbmsCode property.
                dataPacket.Columns.Add(new ColumnItem("DBMS_CODE", this.FConnectionInfo.Key));
                dataPacket.Columns.Add(new ColumnItem("DBMS_SID", this.FConnectionInfo.SID));
                dataPacket.Columns.Add(new ColumnItem("ENTITY_SOURCE", this.FEntitySource));
                dataPacket.Columns.Add(new ColumnItem("PARENT_ENTITY_CODE", this.parentCode));
                dataPacket.Columns.Add(new ColumnItem("ENTITY_LOGICALNAME", entityName));
                dataPacket.Columns.Add(new ColumnItem("ENTITY_COMMENTS", entityDesc));
                // The creation date uses the business object's system-date text, typed as SysDate
                // rather than as a literal string.
                dataPacket.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.SysDate, false));
                // Packets are appended to the caller's collection, which must be set before OK; a
                // later attempt first removes the packets of a failed one.
                queryDataCollection.DataPcketCollection.Add(dataPacket);



                //处理元数据关系表
                dataPacket = new QueryDataPacket("MTX_META_RELATION", WorkType.DELETE);
                // The relation delete is queued before the insert for the same ENTITY_CODE, so
                // once both apply the entity's relation row links to parentCode.
                dataPacket.Columns.Add(new ColumnItem("ENTITY_CODE", this.FEntityCode, ColumnType.String, true));
                queryDataCollection.DataPcketCollection.Add(dataPacket);

                dataPacket = new QueryDataPacket("MTX_META_RELATION", WorkType.INSERT);
                dataPacket.Columns.Add(new ColumnItem("ENTITY_CODE", this.FEntityCode, ColumnType.String, true));
                dataPacket.Columns.Add(new ColumnItem("P_ENTITY_CODE", this.parentCode, ColumnType.String, true));
                queryDataCollection.DataPcketCollection.Add(dataPacket);



                //处理表的权限表
                dataPacket = new QueryDataPacket("MTX_META_AUTHORITY", WorkType.DELETE);
                // Authority rows are keyed by the all-subjects constant together with the new
                // entity code; the delete precedes the insert, in the same way as the relation
                // pair.
                dataPacket.Columns.Add(new ColumnItem("AUTH_SUBJECT_CODE", BIConstants.AUTHORITY_ALL_CODE, true));
                dataPacket.Columns.Add(new ColumnItem("AUTH_OBJECT_CODE", this.FEntityCode, true));
                queryDataCollection.DataPcketCollection.Add(dataPacket);

                dataPacket = new QueryDataPacket("MTX_META_AUTHORITY", WorkType.INSERT);
                dataPacket.Columns.Add(new ColumnItem("AUTH_SUBJECT_CODE", BIConstants.AUTHORITY_ALL_CODE, true));
                dataPacket.Columns.Add(new ColumnItem("AUTH_OBJECT_CODE", this.FEntityCode, true));
                dataPacket.Columns.Add(new ColumnItem("SUBJECT_CODE", "O0"));
                dataPacket.Columns.Add(new ColumnItem("OBJECT_CODE", "M0"));
                dataPacket.Columns.Add(new ColumnItem("ROWAUTH_CODE", ""));
                // Default rights level 3 for every subject; MODIFY_DATE is sent as the text NULL
                // typed as a system date.
                dataPacket.Columns.Add(new ColumnItem("AUTHORITY_NO", "3", ColumnType.Int, false));
                dataPacket.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.SysDate, false));
                dataPacket.Columns.Add(new ColumnItem("MODIFY_DATE", "NULL", ColumnType.SysDate, false));
                queryDataCollection.DataPcketCollection.Add(dataPacket);
            }
            catch (Exception ex)
            {
                // On a build failure the buttons and progress bar are restored and CommitTrans is
                // skipped.
                btnOK.Enabled = true;
                // Re-enabling both buttons allows a retry; the next OK first trims the collection
                // back to FPacketStart.
                btnCancel.Enabled = true;
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
                return;
            }
            // Reached only when every packet was built, since the catch returns before this call.
            CommitTrans();
        }
        /// <summary>
        /// Cancel only sets DialogResult; packets appended by an earlier attempt that failed remain
        /// in the caller's collection.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Sends the packets queued by btnOK_Click, together with the source, code and type fields
        /// that btnOK_Click set, and closes the dialog only after the server answers with no error.
        /// </summary>
        private void CommitTrans()
        {
            // With nothing queued the dialog stays open and the buttons stay disabled.
            if (queryDataCollection.DataPcketCollection.Count < 1)
            {
                return;
            }
            try
            {
                // A fresh key tags this batch before the whole collection is sent in one call.
                queryDataCollection.KeyTag = Global.CoreConnection.GetUniqueKey("KEY");

                // The final true flag and the three codes are forwarded as they are; the result
                // carries any server error as ErrorMessage instead of throwing.
                IxriRia.Meta.Biz.ReturnPacket returnPacket = BizFactory.GetBizObject(Global).UpdateColumnInfo(
                    Global,
                    this.dbmsCode,
                    this.schemaCode,
                    this.FEntitySource,
                    this.FEntityCode,
                    this.FMetaType,
                    this.queryDataCollection,
                    true);

                // A server error arrives as a message, not an exception; the dialog stays open so
                // the user can retry.
                if (!String.IsNullOrEmpty(returnPacket.ErrorMessage))
                {
                    btnOK.Enabled = true;
                    btnCancel.Enabled = true;
                    Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(
                        Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                        returnPacket.ErrorMessage,
                        this);
                    return;
                }
                // Hidden before the result is set, because assigning DialogResult closes the modal
                // form.
                Global.ProgressBar.HideProgressBar();
                // Setting DialogResult to OK closes the modal dialog only after the server
                // reported no error.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // This path matches the server-error path, but it also publishes the exception
                // through the exception helper.
                btnOK.Enabled = true;
                btnCancel.Enabled = true;
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
            }
        }

    }
}
