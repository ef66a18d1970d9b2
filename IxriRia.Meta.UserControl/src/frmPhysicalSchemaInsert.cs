/*
 * Shows a popup for registering physical database schemas into a meta repository. The user picks a
 * connection from the entries that share the current connection's SID and searches, which reloads
 * schema names from the server into FDataSource. fnFilterData then copies the rows that match the
 * keyword into the grid, where the user checks rows and edits their meta names and descriptions.
 * On OK, each checked schema becomes delete-then-insert packets for the owner entity and its
 * Tables, Views and Synonyms entries. CommitTrans sends those packets in one call and closes the
 * dialog with OK if the server reports no error. ConnectionInfo and QueryDataCollection must be
 * assigned before the form loads and before OK is clicked.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Config;
using IxriRia.Meta.Util;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using QueryBuilder.Diagram.Info;
using DevExpress.XtraEditors.Controls;
using IxriRia.Meta.Doc;
using DevExpress.Utils;
using IxriRia.Meta.Localize;

namespace IxriRia.Meta.UserControl {
    public partial class frmPhysicalSchemaInsert : BasePopWin {

        /// <summary>
        /// Field names shared by the grid fields and FDataSource columns; FLD_DESC must stay
        /// "DESC2" and FLD_NAME "NAME" because fnFilterData's Select expression uses those literal
        /// column names.
        /// </summary>
        private const string FLD_CHECK = "CHK";
        private const string FLD_NAME = "NAME";
        private const string FLD_NAME2 = "NAME2";
        private const string FLD_DESC = "DESC2";

        /// <summary>
        /// Grid created and placed inside grpSchemaList by initColtrols; it holds only the rows
        /// that pass the current filter, together with the user's check marks and edits.
        /// </summary>
        private MatrixGridSheet _Sheet;
        /// <summary>
        /// Unfiltered schema list from the last server search. Every row is stored with a false
        /// check and empty NAME2 and DESC2 values, so it only supplies names for fnFilterData.
        /// </summary>
        private DataTable FDataSource = null;
        /// <summary>
        /// Packet list owned by the caller; btnOK_Click appends to it and CommitTrans clears it
        /// after sending.
        /// </summary>
        private QueryDataCollectionPacket queryDataCollection;

        /// <summary>
        /// Builds only the designer layout. The grid, FDataSource and every event handler are set
        /// up only by the BaseGlobal constructor, so this instance has no search or save behavior.
        /// </summary>
        public frmPhysicalSchemaInsert() {
            InitializeComponent();
        }

        /// <summary>
        /// Runtime constructor: layout first, then initColtrols, which needs the designer controls
        /// to exist before it can add the grid and attach handlers.
        /// </summary>
        public frmPhysicalSchemaInsert(BaseGlobal @global)
            : base(@global) {
            InitializeComponent();
            this.initColtrols();
        }

        /// <summary>
        /// Connection Infomations
        /// </summary>
        public ConnectionInfo ConnectionInfo { get; set; }

        /// <summary>
        /// Biz로 보낼 QueryDataCollection Packet
        /// </summary>
        public QueryDataCollectionPacket QueryDataCollection {
            // No null check is made here; btnOK_Click and CommitTrans dereference this value
            // directly.
            get { return this.queryDataCollection; }
            set { this.queryDataCollection = value; }
        }

        /// <summary>
        /// 초기화
        /// </summary>
        public override void initLocalization() {
            // Replaces each designer placeholder caption, including the "label1" texts, with a
            // localized string looked up by key, then lets the base class finish.
            this.Text = this.Global.ReourceHelper.GetString("frmPhysicalSchemaInsert_Text");
            this.grpSchemaList.Text = this.Global.ReourceHelper.GetString("frmPhysicalSchemaInsert_GrpSchema");
            this.btnOK.Text = this.Global.ReourceHelper.GetString("ButtonOK");
            this.btnCancel.Text = this.Global.ReourceHelper.GetString("ButtonCancel");
            this.lblSearch.Text = this.Global.ReourceHelper.GetString("LABEL_SEARCH");
            this.btnSearch.Text = this.Global.ReourceHelper.GetString("ButtonSearch");
            this.lblConnection.Text = this.Global.ReourceHelper.GetString("LBL_CONNECTION_INFO");
            this.chkAllAuthority.Text = this.Global.ReourceHelper.GetString("LBL_ALLAUTHORITY_AUTO_ASSIGN");
            base.initLocalization();
        }

        /// <summary>
        /// Order matters here: the grid fields are appended before PopulateColumns so that the
        /// Columns[...] lookups below find the columns, and the setup runs inside
        /// BeginUpdate/EndUpdate so the grid redraws only once.
        /// </summary>
        public override void initColtrols() {
            _Sheet = new MatrixGridSheet();
            _Sheet.Dock = DockStyle.Fill;
            this.grpSchemaList.Controls.Add(_Sheet);

            _Sheet.__CurrentControl.BeginUpdate();
            this._Sheet.__CurrentView.Images = imageList1;
            this._Sheet.__AutoFocusAfterDataMidify = true;
            this._Sheet.__AppendField(FLD_CHECK, typeof(bool));
            this._Sheet.__AppendField(FLD_NAME, typeof(string));
            this._Sheet.__AppendField(FLD_NAME2, typeof(string));
            this._Sheet.__AppendField(FLD_DESC, typeof(string));
            this._Sheet.__CurrentView.OptionsView.ShowColumnHeaders = true;
            this._Sheet.__CurrentView.OptionsSelection.MultiSelect = false;
            this._Sheet.__CurrentView.PopulateColumns();

            // Column layout is 30/150/150/300 pixels. NAME is read-only, NAME2 and DESC2 can be
            // edited, and CHECK cannot be edited directly; it changes only through the click
            // handlers below.
            this._Sheet.__CurrentView.Columns[FLD_CHECK].Visible = true;
            this._Sheet.__CurrentView.Columns[FLD_NAME].Visible = true;
            this._Sheet.__CurrentView.Columns[FLD_NAME2].Visible = true;
            this._Sheet.__CurrentView.Columns[FLD_DESC].Visible = true;

            this._Sheet.__CurrentView.Columns[FLD_CHECK].Width = 30;
            this._Sheet.__CurrentView.Columns[FLD_NAME].Width = 150;
            this._Sheet.__CurrentView.Columns[FLD_NAME2].Width = 150;
            this._Sheet.__CurrentView.Columns[FLD_DESC].Width = 300;

            this._Sheet.__CurrentView.Columns[FLD_CHECK].OptionsColumn.AllowSort = DefaultBoolean.False;
            this._Sheet.__CurrentView.Columns[FLD_NAME].OptionsColumn.AllowEdit = false;
            this._Sheet.__CurrentView.Columns[FLD_CHECK].OptionsColumn.AllowEdit = false;
            this._Sheet.__CurrentView.Columns[FLD_NAME2].OptionsColumn.AllowEdit = true;
            this._Sheet.__CurrentView.Columns[FLD_DESC].OptionsColumn.AllowEdit = true;
            this._Sheet.__CurrentView.Columns[FLD_CHECK].OptionsFilter.AllowFilter = false;
            _Sheet.__SetFilterCheckList();

            this._Sheet.__CurrentView.Columns[FLD_CHECK].Caption = "";
            this._Sheet.__CurrentView.Columns[FLD_NAME].Caption = "Physical Schema Name";
            this._Sheet.__CurrentView.Columns[FLD_NAME2].Caption = "Meta Item Name";
            this._Sheet.__CurrentView.Columns[FLD_DESC].Caption = "Description";

            // The check column shows image 0 of imageList1 in its header in place of a caption,
            // which is why the caption is blank.
            this._Sheet.__CurrentView.Columns[FLD_CHECK].ImageIndex = 0;
            this._Sheet.__CurrentView.Columns[FLD_CHECK].ImageAlignment = StringAlignment.Center;

            _Sheet.__CurrentView.OptionsCustomization.AllowSort = true;
            _Sheet.__CurrentView.OptionsCustomization.AllowFilter = false;
            _Sheet.__CurrentControl.EndUpdate();

            // Clicking a cell toggles one row and clicking a header toggles all rows; both
            // handlers act only when the column is CHK.
            this._Sheet.OnDataAreaClick += new MatrixGridSheet.DataAreaClick_Delegate(_Sheet_OnDataAreaClick);
            this._Sheet.OnColumnHeaderClick += new MatrixGridSheet.ColumnHeaderClick_Delegate(_Sheet_OnColumnHeaderClick);

            // Same four columns as the grid, so row arrays built for one fit the other.
            FDataSource = new DataTable();
            FDataSource.Columns.Add(new DataColumn(FLD_CHECK, typeof(bool)));
            FDataSource.Columns.Add(new DataColumn(FLD_NAME, typeof(string)));
            FDataSource.Columns.Add(new DataColumn(FLD_NAME2, typeof(string)));
            FDataSource.Columns.Add(new DataColumn(FLD_DESC, typeof(string)));

            this.btnSearch.Click += new EventHandler(btnSearch_Click);
            this.txtKeyWord.KeyDown += new KeyEventHandler(txtKeyWord_KeyDown);

            this.Disposed += new EventHandler(frmPhysicalSchemaInsert_Disposed);
            // Cancel closes through DialogResult alone, while OK goes through btnOK_Click, which
            // sets DialogResult only after a save succeeds.
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnOK.Click += new EventHandler(btnOK_Click);
            this.Load += new EventHandler(frmPhysicalSchemaInsert_Load);
            this.FormClosed += new FormClosedEventHandler(frmPhysicalSchemaInsert_FormClosed);

            // The authority checkbox is forced unchecked and hidden after base initialization, so
            // the Checked blocks in btnOK_Click see false.
            base.initColtrols();
            this.chkAllAuthority.Checked = false;
            this.chkAllAuthority.Visible = false;
        }

        void frmPhysicalSchemaInsert_FormClosed(object sender, FormClosedEventArgs e) {
        }

        /// <summary>
        /// Lists only the connections whose DBMS_SID equals ConnectionInfo.SID. Each item displays
        /// "alias(description)" and carries DBMS_CODE as its value, so EditValue is the connection
        /// code.
        /// </summary>
        void frmPhysicalSchemaInsert_Load(object sender, EventArgs e) {
            foreach (DataRow dr in this.Global.ConnectionList.Rows) {
                if (dr["DBMS_SID"].ToString() == ConnectionInfo.SID)
                    this.cboConnection.Properties.Items.Add(new ImageComboBoxItem(string.Format("{0}({1})", dr["DBMS_ALIAS_NAME"], dr["DBMS_DESC"]), Convert.ToString(dr["DBMS_CODE"])));
            }

            // Preselects the caller's connection by its key; if no item carries that key,
            // SelectedIndex stays negative and the first item is chosen.
            if (this.Global.ConnectionList.Rows.Count > 0) {
                this.cboConnection.EditValue = this.ConnectionInfo.Key;
                if (this.cboConnection.SelectedIndex < 0) this.cboConnection.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Releases the schema table when the form is disposed; nulling the field makes a repeated
        /// Disposed event harmless.
        /// </summary>
        void frmPhysicalSchemaInsert_Disposed(object sender, EventArgs e) {
            if (FDataSource != null)
            {
                FDataSource.Dispose();
                FDataSource = null;
            }
        }

        /// <summary>
        /// Runs on both the Search button and Enter in the keyword box, so every search reloads the
        /// full list from the server and then filters it locally.
        /// </summary>
        private void fnGetSchemas() {
            this.Global.ProgressBar.EnableUserCancel = true;
            this.Global.ProgressBar.DirectCoreCancel = true;
            this.Global.ProgressBar.ShowProgressBar(this, null);

            CoreBatchExecuter batchExec = null;
            try {
                // Copies the chosen combo value into the shared ConnectionInfo, so the later save
                // writes DBMS_CODE for the connection that was actually searched.
                if (this.cboConnection.EditValue != null) this.ConnectionInfo.Key = this.cboConnection.EditValue.ToString();

                // Stops before any server call when no connection is chosen, with a message that
                // names the connection field.
                if (string.IsNullOrEmpty(ConnectionInfo.Key)) {
                    this.Global.ProgressBar.HideProgressBar();
                    string connectionLabel = this.Global.ReourceHelper.GetString("frmSigleTableInsert_lblConnection");
                    MsgBox.Information(this.Global.ReourceHelper.GetString("ValidateMessageInputCheck", connectionLabel), this);
                    return;
                }

                // The schema query runs inside a batch transaction that is opened here and closed
                // in finally, whichever path the method leaves by.
                batchExec = new CoreBatchExecuter(this.Global);
                batchExec.BeginTrans();

                ReturnPacket result = BizFactory.GetBizObject(this.Global).GetPhyicalSchemaList(this.Global, ConnectionInfo.Key);
                batchExec.Execute(result, true);

                // A server-side failure comes back as ErrorMessage rather than an exception, so it
                // is checked before the result is used.
                if (!string.IsNullOrEmpty(result.ErrorMessage)) {
                    this.Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), result.ErrorMessage, this);
                    return;
                }

                this._Sheet.__CurrentControl.BeginUpdate();

                // Clears both the grid and the full list, so a failed or empty result leaves no
                // rows from the previous search.
                _Sheet.__ClearRows();
                FDataSource.Rows.Clear();

                // With no result table the method returns here, but finally still runs EndUpdate
                // and hides the progress bar.
                if (result.ReturnDataTable == null) return;
                foreach (DataRow dr in result.ReturnDataTable.Rows) {
                    // Schema names are trimmed, and the check, meta name and description start as
                    // false, empty and empty.
                    FDataSource.Rows.Add(new object[] { false, dr["SCHEMA_NAME"].ToString().Trim(), "", "" });
                }

                fnFilterData();
            }
            catch (Exception ex) {
                this.Global.ProgressBar.HideProgressBar();

                MsgBox.Error(ex, this);
                this.Global.ExceptionHelper.Publish(ex);
            }
            finally {
                // Runs on every exit path, including the early returns and the catch branch, so
                // the progress bar is hidden and the transaction ended each time.
                this.Global.ProgressBar.HideProgressBar();
                if (batchExec != null) batchExec.EndTrans();
                batchExec = null;
                _Sheet.__CurrentControl.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the grid from FDataSource. Any check marks or edited NAME2 and DESC2 values in
        /// the grid are lost, because rows are re-added with only the name.
        /// </summary>
        void fnFilterData() {
            DataRow[] filteredRows = null;
            try
            {
                _Sheet.__CurrentControl.BeginUpdate();
                _Sheet.__ClearRows();
                if (!string.IsNullOrEmpty(txtKeyWord.Text))
                {
                    // Substring match on NAME or DESC2 with the keyword trimmed and escaped. For
                    // example, the keyword "HR" keeps "HR_APP" and "XHR" and drops "SALES".
                    filteredRows = FDataSource.Select(string.Format("[NAME] LIKE '%{0}%' OR [DESC2] LIKE '%{0}%'", EscapeLikeValue(txtKeyWord.Text.Trim())));
                    for (int i = 0; i < filteredRows.Length; i++)
                        _Sheet.__AppendRow(new object[] { false, filteredRows[i][FLD_NAME].ToString(), "", "" });
                }
                else
                {
                    for (int i = 0; i < FDataSource.Rows.Count; i++)
                        _Sheet.__AppendRow(new object[] { false, FDataSource.Rows[i][FLD_NAME].ToString(), "", "" });
                }
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                filteredRows = null;
                _Sheet.__CurrentControl.EndUpdate();
            }
        }

        /// <summary>
        /// Makes user text literal inside a DataTable LIKE pattern: the wildcards * and %, and the
        /// brackets themselves, are wrapped in brackets, and single quotes are doubled. For
        /// example, "a%b'c" becomes "a[%]b''c".
        /// </summary>
        private static string EscapeLikeValue(string value) {
            System.Text.StringBuilder escaped = new System.Text.StringBuilder();
            foreach (char c in value) {
                if (c == '*' || c == '%' || c == '[' || c == ']') escaped.Append('[').Append(c).Append(']');
                else if (c == '\'') escaped.Append("''");
                else escaped.Append(c);
            }
            return escaped.ToString();
        }

        void txtKeyWord_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) fnGetSchemas();
        }

        void btnSearch_Click(object sender, EventArgs e) {
            fnGetSchemas();
        }

        /// <summary>
        /// Toggles one row's check. Checking fills an empty meta name from the schema name and
        /// keeps a typed one. Unchecking always clears the meta name, so a name typed before
        /// unchecking is lost.
        /// </summary>
        void _Sheet_OnDataAreaClick(int Row, int Col) {
            if (this._Sheet.__CurrentView.Columns[Col].FieldName == FLD_CHECK) {
                bool chkValue = Convert.ToBoolean(this._Sheet.__GetRowCellValue(Row, FLD_CHECK));
                if (!chkValue) {
                    string schemaName = Convert.ToString(this._Sheet.__GetRowCellValue(Row, FLD_NAME));

                    if (string.IsNullOrEmpty(Convert.ToString(this._Sheet.__GetRowCellValue(Row, FLD_NAME2)))) {
                        this._Sheet.__SetRowCellValue(Row, FLD_NAME2, schemaName);
                    }

                    this._Sheet.__SetRowCellValue(Row, FLD_CHECK, true);
                }
                else {
                    this._Sheet.__SetRowCellValue(Row, FLD_NAME2, "");
                    this._Sheet.__SetRowCellValue(Row, FLD_CHECK, false);
                }
            }
        }

        /// <summary>
        /// Applies the single-row toggle to every row in turn, which inverts each row rather than
        /// setting all rows alike. For example, rows [checked, unchecked] become [unchecked,
        /// checked].
        /// </summary>
        void _Sheet_OnColumnHeaderClick(int Col) {
            for (int i = 0; i < this._Sheet.__CurrentView.RowCount; i++) {
                _Sheet_OnDataAreaClick(i, Col);
            }
        }

        /// <summary>
        /// For each checked row, queues 16 packets: for the owner and for its Tables, Views and
        /// Synonyms entries, a delete from MTX_META_OBJECT, a delete from MTX_META_RELATION, an
        /// insert into each. Deleting by ENTITY_CODE first lets a schema be registered again
        /// without duplicate rows.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            QueryDataPacket packet = null;

            ColumnItem columnItem = new ColumnItem();

            // 트랜젝션 체크를 위한 쿼리 인덱스
            queryDataCollection.KeyTag = this.Global.CoreConnection.GetUniqueKey("KEY");

            this.Global.ProgressBar.ShowProgressBar(this, null);
            this.Global.ProgressBar.EnableUserCancel = true;
            this.Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_SAVE");

            string ownerCode;
            // RowCount and row indexes follow the grid's current rows, so only rows visible after
            // filtering are saved.
            for (int i = 0; i < this._Sheet.__CurrentView.RowCount; i++) {
                if (Convert.ToBoolean(this._Sheet.__GetRowCellValue(i, FLD_CHECK))) {
                    // On cancel, the packets already queued are discarded and nothing is sent, so
                    // a cancelled save never commits part of its rows.
                    if (this.Global.ProgressBar.Canceled) {
                        this.Global.ProgressBar.HideProgressBar();
                        this.queryDataCollection.DataPcketCollection.Clear();
                        return;
                    }

                    // The owner code is computed once per schema and reused as ENTITY_CODE for the
                    // owner entry and as PARENT_ENTITY_CODE and P_ENTITY_CODE for the three child
                    // entries.
                    ownerCode = SchemaUtility.GetMetaSchemaCode(this.Global, ConnectionInfo, this._Sheet.__GetRowCellValue(i, FLD_NAME));

                    #region Owenr 정보
                    //MTX_META_OBJECT & MTX_META_RELATION에서 동일한 Entity Code를 갖는 정보 Delete
                    #region MTX_META_OBJECT
                    packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Delete);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", ownerCode, true));
                    queryDataCollection.DataPcketCollection.Add(packet);
                    #endregion

                    #region MTX_META_RELATION
                    packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Delete);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", ownerCode, true));
                    queryDataCollection.DataPcketCollection.Add(packet);
                    #endregion

                    // MTX_META_OBJECT
                    packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Insert);
                    packet.Columns.Add(new ColumnItem("SCHEMA_NAME", this._Sheet.__GetRowCellValue(i, FLD_NAME)) );
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", ownerCode) );
                    packet.Columns.Add(new ColumnItem("TYPE_NO", "8", ColumnType.NoChar));
                    packet.Columns.Add(new ColumnItem("DBMS_CODE", ConnectionInfo.Key));
                    packet.Columns.Add(new ColumnItem("DBMS_SID", ConnectionInfo.SID));
                    packet.Columns.Add(new ColumnItem("ENTITY_SOURCE", this._Sheet.__GetRowCellValue(i, FLD_NAME)));
                    // The owner entry's parent is the connection SID, while each child entry's
                    // parent is ownerCode, forming SID, then schema, then Tables, Views or
                    // Synonyms.
                    packet.Columns.Add(new ColumnItem("PARENT_ENTITY_CODE", ConnectionInfo.SID));
                    // The meta name and description are limited by Utils.getByteString to 100 and
                    // 300 before they are stored.
                    packet.Columns.Add(new ColumnItem("ENTITY_LOGICALNAME", Utils.getByteString(Convert.ToString(this._Sheet.__GetRowCellValue(i, FLD_NAME2)), 100)));
                    packet.Columns.Add(new ColumnItem("ENTITY_COMMENTS", Utils.getByteString(Convert.ToString(this._Sheet.__GetRowCellValue(i, FLD_DESC)), 300)));
                    packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.Date));
                    queryDataCollection.DataPcketCollection.Add(packet);

                    // MTX_META_RELATION
                    packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Insert);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", ownerCode));
                    packet.Columns.Add(new ColumnItem("P_ENTITY_CODE", ConnectionInfo.SID));
                    queryDataCollection.DataPcketCollection.Add(packet);

                    // 전사 권한 자동부여 처리
                    if (this.chkAllAuthority.Checked) {
                    }
                    #endregion

                    #region Tables 정보
                    // The Tables entry's code and source come from the schema name combined with a
                    // fixed marker string; the Views and Synonyms blocks below repeat this pattern
                    // with their own markers.
                    string tableCode = SchemaUtility.GetMetaEntityCode(this.Global, ConnectionInfo, this._Sheet.__GetRowCellValue(i, FLD_NAME), "[System]**Tables**");
                    string tablesSource = SchemaUtility.GetMetaEntitySource(ConnectionInfo, this._Sheet.__GetRowCellValue(i, FLD_NAME), "[System]**Tables**");

                    //MTX_META_OBJECT & MTX_META_RELATION에서 동일한 Entity Code를 갖는 정보 Delete
                    #region MTX_META_OBJECT
                    packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Delete);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", tableCode, true));
                    queryDataCollection.DataPcketCollection.Add(packet);
                    #endregion

                    #region MTX_META_RELATION
                    packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Delete);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", tableCode, true));
                    queryDataCollection.DataPcketCollection.Add(packet);
                    #endregion

                    //MTX_META_OBJECT
                    packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Insert);
                    packet.Columns.Add(new ColumnItem("SCHEMA_NAME", this._Sheet.__GetRowCellValue(i, FLD_NAME)) );
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", tableCode) );
                    packet.Columns.Add(new ColumnItem("TYPE_NO", "11", ColumnType.NoChar));
                    packet.Columns.Add(new ColumnItem("DBMS_SID", ConnectionInfo.SID));
                    packet.Columns.Add(new ColumnItem("DBMS_CODE", ConnectionInfo.Key));
                    packet.Columns.Add(new ColumnItem("ENTITY_SOURCE", tablesSource));
                    packet.Columns.Add(new ColumnItem("PARENT_ENTITY_CODE", ownerCode));
                    packet.Columns.Add(new ColumnItem("ENTITY_LOGICALNAME", "Tables"));
                    packet.Columns.Add(new ColumnItem("ENTITY_COMMENTS", "System tables"));
                    packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.Date));
                    queryDataCollection.DataPcketCollection.Add(packet);

                    // MTX_META_RELATION
                    packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Insert);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", tableCode));
                    packet.Columns.Add(new ColumnItem("P_ENTITY_CODE", ownerCode));
                    queryDataCollection.DataPcketCollection.Add(packet);

                    // 전사 권한 자동부여 처리
                    if (this.chkAllAuthority.Checked) {
                    }
                    #endregion

                    #region Views 정보
                    string viewsCode = SchemaUtility.GetMetaEntityCode(this.Global, ConnectionInfo, this._Sheet.__GetRowCellValue(i, FLD_NAME), "[System]**Views**");
                    string viewssSource = SchemaUtility.GetMetaEntitySource(ConnectionInfo, this._Sheet.__GetRowCellValue(i, FLD_NAME), "[System]**Views**");

                    //MTX_META_OBJECT & MTX_META_RELATION에서 동일한 Entity Code를 갖는 정보 Delete
                    #region MTX_META_OBJECT
                    packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Delete);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", viewsCode, true));
                    queryDataCollection.DataPcketCollection.Add(packet);
                    #endregion

                    #region MTX_META_RELATION
                    packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Delete);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", viewsCode, true));
                    queryDataCollection.DataPcketCollection.Add(packet);
                    #endregion

                    //MTX_META_OBJECT
                    packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Insert);
                    packet.Columns.Add(new ColumnItem("SCHEMA_NAME", this._Sheet.__GetRowCellValue(i, FLD_NAME)) );
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", viewsCode) );
                    packet.Columns.Add(new ColumnItem("TYPE_NO", "12", ColumnType.NoChar)); // Views
                    packet.Columns.Add(new ColumnItem("DBMS_SID", ConnectionInfo.SID));
                    packet.Columns.Add(new ColumnItem("DBMS_CODE", ConnectionInfo.Key));
                    packet.Columns.Add(new ColumnItem("ENTITY_SOURCE", viewssSource));
                    packet.Columns.Add(new ColumnItem("PARENT_ENTITY_CODE", ownerCode));
                    packet.Columns.Add(new ColumnItem("ENTITY_LOGICALNAME", "Views"));
                    packet.Columns.Add(new ColumnItem("ENTITY_COMMENTS", "System Views"));
                    packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.Date));
                    queryDataCollection.DataPcketCollection.Add(packet);

                    // MTX_META_RELATION
                    packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Insert);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", viewsCode));
                    packet.Columns.Add(new ColumnItem("P_ENTITY_CODE", ownerCode));
                    queryDataCollection.DataPcketCollection.Add(packet);

                    // 전사 권한 자동부여 처리
                    if (this.chkAllAuthority.Checked) {
                    }
                    #endregion

                    #region Synonyms 정보
                    string synonymsCode = SchemaUtility.GetMetaEntityCode(this.Global, ConnectionInfo, this._Sheet.__GetRowCellValue(i, FLD_NAME), "[System]**Synoms**");
                    string synonymsSource = SchemaUtility.GetMetaEntitySource(ConnectionInfo, this._Sheet.__GetRowCellValue(i, FLD_NAME), "[System]**Synoms**");

                    //MTX_META_OBJECT & MTX_META_RELATION에서 동일한 Entity Code를 갖는 정보 Delete
                    #region MTX_META_OBJECT
                    packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Delete);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", synonymsCode, true));
                    queryDataCollection.DataPcketCollection.Add(packet);
                    #endregion

                    #region MTX_META_RELATION
                    packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Delete);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", synonymsCode, true));
                    queryDataCollection.DataPcketCollection.Add(packet);
                    #endregion

                    //MTX_META_OBJECT
                    packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Insert);
                    packet.Columns.Add(new ColumnItem("SCHEMA_NAME", this._Sheet.__GetRowCellValue(i, FLD_NAME)) );
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", synonymsCode) );
                    packet.Columns.Add(new ColumnItem("TYPE_NO", "13", ColumnType.NoChar)); // Synonyms
                    packet.Columns.Add(new ColumnItem("DBMS_SID", ConnectionInfo.SID));
                    packet.Columns.Add(new ColumnItem("DBMS_CODE", ConnectionInfo.Key));
                    packet.Columns.Add(new ColumnItem("ENTITY_SOURCE", synonymsSource));
                    packet.Columns.Add(new ColumnItem("PARENT_ENTITY_CODE", ownerCode));
                    packet.Columns.Add(new ColumnItem("ENTITY_LOGICALNAME", "Synonyms"));
                    packet.Columns.Add(new ColumnItem("ENTITY_COMMENTS", "System Synonyms"));
                    packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.Date));
                    queryDataCollection.DataPcketCollection.Add(packet);

                    // MTX_META_RELATION
                    packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Insert);
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", synonymsCode));
                    packet.Columns.Add(new ColumnItem("P_ENTITY_CODE", ownerCode));
                    queryDataCollection.DataPcketCollection.Add(packet);

                    // 전사 권한 자동부여 처리
                    if (this.chkAllAuthority.Checked) {
                    }
                    #endregion
                }
            }

            // Reached only when the loop finishes without cancellation; an empty collection, when
            // no row was checked, is handled inside CommitTrans.
            CommitTrans();
        }

        /// <summary>
        /// Sends the queued packets in one ExecuteDataCollection call. With nothing queued it only
        /// hides the progress bar and the dialog stays open.
        /// </summary>
        private void CommitTrans() {
            if (this.queryDataCollection.DataPcketCollection.Count < 1) {
                this.Global.ProgressBar.HideProgressBar();
                return;
            }

            // Assigns a new unique key to the collection just before sending, replacing the one
            // set in btnOK_Click.
            this.queryDataCollection.KeyTag = this.Global.CoreConnection.GetUniqueKey("KEY");

            try {
                this.Global.ProgressBar.ShowProgressBar(this, null);
                this.Global.ProgressBar.EnableUserCancel = true;
                this.Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_SAVE");

                ReturnPacket result = BizFactory.GetBizObject(this.Global).ExecuteDataCollection(this.Global, this.queryDataCollection);

                // On a server error the packets are cleared and the dialog stays open, so pressing
                // OK again rebuilds them from the grid.
                if (!string.IsNullOrEmpty(result.ErrorMessage)) {
                    this.Global.ProgressBar.HideProgressBar();

                    this.queryDataCollection.DataPcketCollection.Clear();
                    MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), result.ErrorMessage, this);
                    return;
                }

                this.Global.ProgressBar.HideProgressBar();
                this.queryDataCollection.DataPcketCollection.Clear(); // 실행후 처리후 없앱시도.

                // Setting DialogResult closes the modal form and tells the caller the save
                // succeeded; this is the only place OK is returned.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex) {
                this.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
                this.Global.ExceptionHelper.Publish(ex);
            }
        }
    }
}
