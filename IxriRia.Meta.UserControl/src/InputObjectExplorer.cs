/*
 * Shows three tabbed grids for the metadata node held in CurrentSchemaPacket: the node's column
 * definitions, a sample of its data, and the permission rows granted on it. Setting the node or
 * switching tabs runs fnBindData, which picks the requests to start from the node type and the
 * selected tab. Each request is parked in one of the FPacket fields;
 * CoreConnection_OnExecuteComplete passes the reply to the matching NoWaitResponseEnd method,
 * which binds the grid and clears the field. Column-cell edits and permission changes are queued
 * as QueryDataPacket entries in two collections; Modified reads them, CheckUpdated offers to save
 * or discard them, and CommitTrans sends them. Host forms learn of tab changes, query progress,
 * record counts, status text, pending edits and menu visibility through the events, which are all
 * raised with Control.Invoke.
 */
namespace IxriRia.Meta.UserControl
{
    using QueryBuilder.Diagram.Info;
    using IxriRia.Meta.Base;
    using IxriRia.Meta.Biz;
    using IxriRia.Meta.Const;
    using IxriRia.Meta.Doc;
    using IxriRia.Meta.Localize;
    using IxriRia.Meta.Util;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraTab;
    using MatrixCoreLib;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class InputObjectExplorer : BaseUserControl
    {
        /// <summary>
        /// Bit flags combined into an AUTHORITY_NO value. The binders read READ and WRITE from the
        /// 1 and 2 bits unless AUTH_HIDE is set, in which case the row shows only as hidden.
        /// fnAppendAuthInfoTransactionCollection adds AUTH_ROW or AUTH_COLUMN when a row rule is
        /// attached. Example: read plus write is 1 + 2 = 3; with a row rule on a table node it
        /// becomes 3 + 8 = 11; a hidden row is 0x80 = 128, and this code sets no other bit with it.
        /// </summary>
        private const int AUTH_READ = 1;
        private const int AUTH_WRITE = 2;
        private const int AUTH_ROW = 8;
        private const int AUTH_COLUMN = 0x10;
        private const int AUTH_HIDE = 0x80;
        /// <summary>
        /// Field names of the column-info table bound to _SheetColumns. The packet builders and
        /// click handlers below spell the same names as string literals, so renaming a column means
        /// changing those literals as well as these constants.
        /// </summary>
        private const string FLD_DBMS_CODE = "DBMS_CODE";
        private const string FLD_ATTR_CODE = "ATTR_CODE";
        private const string FLD_ENTITY_CODE = "ENTITY_CODE";
        private const string FLD_ATTR_SOURCE = "ATTR_SOURCE";
        private const string FLD_ATTR_TYPE_NO = "ATTR_TYPE_NO";
        private const string FLD_ATTR_NAME = "ATTR_NAME";
        private const string FLD_ATTR_SEQ = "ATTR_SEQ";
        private const string FLD_ATTR_KEY_YESNO = "ATTR_KEY_YESNO";
        private const string FLD_ATTR_KEY_SEQ = "ATTR_KEY_SEQ";
        private const string FLD_ATTR_TYPE = "ATTR_TYPE";
        private const string FLD_ATTR_LENGTH = "ATTR_LENGTH";
        private const string FLD_ATTR_PRECISION = "ATTR_PRECISION";
        private const string FLD_ATTR_SCALE = "ATTR_SCALE";
        private const string FLD_ATTR_ISNULL = "ATTR_ISNULL";
        private const string FLD_ATTR_COMMENTS = "ATTR_COMMENTS";
        private const string FLD_ENTITY_TYPE_NO = "ENTITY_TYPE_NO";
        private const string FLD_ENTITY_SOURCE = "ENTITY_SOURCE";
        private const string FLD_SCHEMA_NAME = "SCHEMA_NAME";
        /// <summary>
        /// Indices into imageList1. They follow the SetKeyName order 0 to 4 in InitializeComponent,
        /// so adding or reordering images there shifts what these values point at.
        /// </summary>
        private const int IMGIDX_CHECK = 0;
        private const int IMGIDX_CALC_FIELD = 1;
        private const int IMGIDX_USER = 2;
        private const int IMGIDX_DEPT = 3;
        private const int IMGIDX_GROUP = 4;
        /// <summary>
        /// Field names of the authority sheet. initColtrol appends them in a different order from
        /// the one declared here: PRIORITY comes before COMMENTS there. The object arrays added as
        /// rows in mc_NewAuth_Click and in both authority binders are positional and follow the
        /// initColtrol order, so those places must change together.
        /// </summary>
        private const string FLD_AUTH_CHECK = "CHECK";
        private const string FLD_AUTH_SUBJECT_CODE = "AUTH_SUBJECT_CODE";
        private const string FLD_SUBJECT_NAME = "SUBJECT_NAME";
        private const string FLD_AUTH_OBJECT_CODE = "AUTH_OBJECT_CODE";
        private const string FLD_SUBJECT_CODE = "SUBJECT_CODE";
        private const string FLD_OBJECT_CODE = "OBJECT_CODE";
        private const string FLD_AUTHORITY_NO = "AUTHORITY_NO";
        private const string FLD_ROWAUTH_CODE = "ROWAUTH_CODE";
        private const string FLD_AUTH_LVL_READ = "READ";
        private const string FLD_AUTH_LVL_WRITE = "WRITE";
        private const string FLD_AUTH_LVL_HIDE = "HIDE";
        private const string FLD_AUTH_COMMENTS = "AUTH_COMMENTS";
        private const string FLD_AUTH_PRIORITY = "AUTH_PRIORITY";
        private const string FLD_AUTH_GROUP_CODE = "AUTH_GROUP_CODE";
        private const string TYPE_OF_USER = "U0";
        private const string TYPE_OF_DEPT = "O0";
        private const string TYPE_OF_GRUP = "G0";
        private XtraTabPage tabPageColumns;
        private MatrixGridSheet _SheetColumns;
        private IContainer components;
        private MatrixGridSheet _SheetData;
        /// <summary>
        /// Last column-info table that was bound. The data tab builds its query from it, so it is
        /// nulled whenever CurrentSchemaPacket changes, which makes the data tab load the new
        /// node's columns first.
        /// </summary>
        private DataTable FColumnInfoData;
        /// <summary>
        /// Entity code last loaded into each tab. The synchronous loaders skip their request when
        /// it equals the current entity code. RefreshData and fnExtendFieldMgr reset it to an empty
        /// string to force a reload.
        /// </summary>
        private string beforeColumnTabEntityCode;
        private string beforeDataTabEntityCode;
        private string beforeAuthTabEntityCode;
        /// <summary>
        /// Pending asynchronous request for each tab. A non-null field means a reply is expected:
        /// CoreConnection_OnExecuteComplete offers each reply to these fields in the order column,
        /// data, authority. The End methods null the field in their finally blocks.
        /// </summary>
        private ReturnPacket FPacketColumnInfo;
        private ReturnPacket FPacketDataInfo;
        private ReturnPacket FPacketAuthInfo;
        /// <summary>
        /// Queued edits. The column queue holds MTX_META_ATTR packets, and the authority queue
        /// holds permission packets keyed by subject code. fnBindData replaces both with empty ones
        /// on every bind of a non-null node, so pending edits must be saved or discarded before
        /// that point.
        /// </summary>
        private QueryDataCollectionPacket transactionColumnInfoCollection;
        private QueryDataCollectionPacket transactionAuthInfoCollection;
        private ContextMenuStrip popMenu;
        private XtraTabControl tabControl;
        private XtraTabPage tabPageData;
        private XtraTabPage tabPageAuth;
        private MatrixGridSheet _SheetAuth;
        private RepositoryItemImageComboBox sheetImageComboBox;
        private RepositoryItemMemoExEdit repositoryMemoEdit;
        private RepositoryItemPopupContainerEdit repositoryAuthEdit;
        private SchemaAuthEdit mSchemaAuthEditor;
        private RepositoryNumberEdit repositoryNumberEdit;
        /// <summary>
        /// View row of _SheetColumns chosen by the last data-area click, or -1 when nothing usable
        /// is selected. The extension-field add, modify and delete handlers act only while it is 0
        /// or more.
        /// </summary>
        private int intSelectedColumnSheetRowIndex;
        private ImageList imageList1;
        private ToolStripMenuItem mc_NewExtField;
        private ToolStripMenuItem mc_ModExtField;
        private ToolStripMenuItem mc_DelExtField;
        private ToolStripMenuItem mc_Refresh;
        private ToolStripMenuItem mc_NewAuth;
        private ToolStripMenuItem mc_DelAuth;
        /// <summary>
        /// Re-entry guard for fnAppendAuthInfoTransactionCollection. That method writes
        /// ROWAUTH_CODE cells, which can raise CellValueChanged and call back into it; while the
        /// flag is set, the nested call returns without queuing anything.
        /// </summary>
        private bool IsAuthCellValueChangeProcessing;
        private enSelectedTab _currentTabPageType;
        /// <summary>
        /// Node whose columns, data and permissions are shown. The methods that start a load do
        /// nothing while it is null.
        /// </summary>
        private SchemaPacket _currentSchemaPacket;
        /// <summary>
        /// Set while code writes authority cells itself, such as the click toggles or the commit
        /// rebuild. _SheetAuth_CellValueChanged then ignores those writes, so one user action
        /// queues one update instead of one per cell written.
        /// </summary>
        private bool mUpdatingCellValues;
        /// <summary>
        /// Host notifications. Each is raised through a Notify helper that uses Control.Invoke, so
        /// handlers run on the control's UI thread.
        /// </summary>
        public event OnCurrnetTabPageChange_Delegate OnCurrnetTabPageChange;
        public event QueryCollectionStatusChange_Delegate OnQueryCollectionStatusChange;
        public event RecordSetBindEnd_Delegate OnRecordSetBindEnd;
        public event StatusMessageChanged_Delegate OnStatusMessageChanged;
        public event MenuItemStatusChange_Delegate OnMenuItemStatusChange;
        public event WebQueryCompleted_Delegate OnWebQueryCompleted;
        public event WebQueryStarted_Delegate OnWebQueryStarted;

        /// <summary>
        /// The designer container owns imageList1. The sheets and the tab control are child
        /// controls and are released by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab control with three pages, each filled by a docked sheet, and loads
        /// imageList1 from the resource stream. The authority sheet gets its fields, and every
        /// sheet gets its handlers, later in initColtrol.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputObjectExplorer));
            this.tabPageColumns = new DevExpress.XtraTab.XtraTabPage();
            this._SheetColumns = new MatrixGridSheet();
            this._SheetData = new MatrixGridSheet();
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageData = new DevExpress.XtraTab.XtraTabPage();
            this.tabPageAuth = new DevExpress.XtraTab.XtraTabPage();
            this._SheetAuth = new MatrixGridSheet();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabPageColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.tabPageAuth.SuspendLayout();
            base.SuspendLayout();
            // 
            // tabPageColumns
            // 
            this.tabPageColumns.Controls.Add(this._SheetColumns);
            this.tabPageColumns.Name = "tabPageColumns";
            this.tabPageColumns.Size = new System.Drawing.Size(0x2e0, 0xe2);
            this.tabPageColumns.Text = "columns";
            // 
            // _SheetColumns
            // 
            this._SheetColumns.__AutoFocusAfterDataMidify = false;
            this._SheetColumns.__CurrentRowIndex = -2147483648;
            this._SheetColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SheetColumns.Global = null;
            this._SheetColumns.Location = new System.Drawing.Point(0, 0);
            this._SheetColumns.Name = "_SheetColumns";
            this._SheetColumns.Size = new System.Drawing.Size(0x2e0, 0xe2);
            this._SheetColumns.TabIndex = 0;
            // 
            // _SheetData
            // 
            this._SheetData.__AutoFocusAfterDataMidify = false;
            this._SheetData.__CurrentRowIndex = -2147483648;
            this._SheetData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SheetData.Global = null;
            this._SheetData.Location = new System.Drawing.Point(0, 0);
            this._SheetData.Name = "_SheetData";
            this._SheetData.Size = new System.Drawing.Size(0x2e0, 0xe2);
            this._SheetData.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.tabPageColumns;
            this.tabControl.Size = new System.Drawing.Size(0x2f1, 0x102);
            this.tabControl.TabIndex = 1;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { this.tabPageColumns, this.tabPageData, this.tabPageAuth });
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this._SheetData);
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.Size = new System.Drawing.Size(0x2e0, 0xe2);
            this.tabPageData.Text = "Data";
            // 
            // tabPageAuth
            // 
            this.tabPageAuth.Controls.Add(this._SheetAuth);
            this.tabPageAuth.Name = "tabPageAuth";
            this.tabPageAuth.Size = new System.Drawing.Size(0x2e0, 0xe2);
            this.tabPageAuth.Text = "Authority";
            // 
            // _SheetAuth
            // 
            this._SheetAuth.__AutoFocusAfterDataMidify = false;
            this._SheetAuth.__CurrentRowIndex = -2147483648;
            this._SheetAuth.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SheetAuth.Global = null;
            this._SheetAuth.Location = new System.Drawing.Point(0, 0);
            this._SheetAuth.Name = "_SheetAuth";
            this._SheetAuth.Size = new System.Drawing.Size(0x2e0, 0xe2);
            this._SheetAuth.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "calculation_field.png");
            this.imageList1.Images.SetKeyName(2, "user.png");
            this.imageList1.Images.SetKeyName(3, "department01.png");
            this.imageList1.Images.SetKeyName(4, "group02.png");
            // 
            // InputObjectExplorer
            // 
            base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.tabControl);
            base.Name = "InputObjectExplorer";
            base.Size = new System.Drawing.Size(0x2f1, 0x102);
            this.tabPageColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.tabPageAuth.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public enSelectedTab CurrentTabPageType
        {
            get { return this._currentTabPageType; }
        }

        /// <summary>
        /// Setting a node discards the cached column table, so the data tab fetches column info
        /// again for the new node. It then binds whichever tab is visible right away. Assigning
        /// null keeps the grids as they are, because fnBindData returns early without a node.
        /// </summary>
        public SchemaPacket CurrentSchemaPacket
        {
            get { return this._currentSchemaPacket; }
            set
            {
                this.FColumnInfoData = null;
                this._currentSchemaPacket = value;
                this.fnBindData();
            }
        }

        /// <summary>
        /// Only switches the visible page. Any load that follows comes from
        /// tabControl_SelectedPageChanged, which runs when the selected page changes. Enum values
        /// other than the three listed leave the page unchanged.
        /// </summary>
        public enObjectInfoViewType ViewType
        {
            set
            {
                switch (value)
                {
                    case enObjectInfoViewType.Authority:
                        this.tabControl.SelectedTabPage = this.tabPageAuth;
                        break;
                    case enObjectInfoViewType.Data:
                        this.tabControl.SelectedTabPage = this.tabPageData;
                        break;
                    case enObjectInfoViewType.Column:
                        this.tabControl.SelectedTabPage = this.tabPageColumns;
                        break;
                }
            }
        }

        /// <summary>
        /// Each Notify helper checks for subscribers and then calls Control.Invoke, which blocks
        /// until the handler has run on the UI thread. The control's window handle has to exist for
        /// Invoke to succeed.
        /// </summary>
        private void NotifyOnCurrnetTabPageChange(enSelectedTab tabType)
        {
            if ((this.OnCurrnetTabPageChange != null))
                this.Invoke(this.OnCurrnetTabPageChange, this, tabType);
        }

        private void NotifyOnRecordSetBindEnd(object sender, int RecordCount)
        {
            if ((this.OnRecordSetBindEnd != null))
                this.Invoke(this.OnRecordSetBindEnd, sender, RecordCount);
        }

        private void NotifyOnWebQueryStarted(object sender, object tag)
        {
            if ((this.OnWebQueryStarted != null))
                this.Invoke(this.OnWebQueryStarted, sender, tag);
        }

        private void NotifyOnWebQueryCompleted(object sender, object tag)
        {
            if ((this.OnWebQueryCompleted != null))
                this.Invoke(this.OnWebQueryCompleted, sender, tag);
        }

        private void NotifyOnQueryCollectionStatusChange(object sender, bool bNeedSave)
        {
            if ((this.OnQueryCollectionStatusChange != null))
                this.Invoke(this.OnQueryCollectionStatusChange, sender, bNeedSave);
        }

        private void NotifyOnStatusMessageChanged(object sender, string msg)
        {
            if ((this.OnStatusMessageChanged != null))
                this.Invoke(this.OnStatusMessageChanged, sender, msg);
        }

        private void NotifyOnMenuItemStatusChange(enMenuType type, bool Show)
        {
            if ((this.OnMenuItemStatusChange != null))
                this.Invoke(this.OnMenuItemStatusChange, this, type, Show);
        }

        /// <summary>
        /// The parameterless constructor does not run initColtrol. The queues, the popup menu and
        /// its items, and all grid and connection handlers stay unset, so only the BaseGlobal
        /// constructor yields a working control.
        /// </summary>
        public InputObjectExplorer()
        {
            this.FColumnInfoData = null;
            this.beforeColumnTabEntityCode = "";
            this.beforeDataTabEntityCode = "";
            this.beforeAuthTabEntityCode = "";
            this.FPacketColumnInfo = null;
            this.FPacketDataInfo = null;
            this.FPacketAuthInfo = null;
            this.transactionColumnInfoCollection = null;
            this.transactionAuthInfoCollection = null;
            this.popMenu = null;
            this.sheetImageComboBox = null;
            this.repositoryMemoEdit = null;
            this.repositoryAuthEdit = null;
            this.mSchemaAuthEditor = null;
            this.repositoryNumberEdit = null;
            this.intSelectedColumnSheetRowIndex = -1;
            this.IsAuthCellValueChangeProcessing = false;
            this._currentTabPageType = enSelectedTab.ColumnInfo;
            this._currentSchemaPacket = null;
            this.mUpdatingCellValues = false;
            this.InitializeComponent();
        }

        /// <summary>
        /// initColtrol reads base.Global for resource strings and the core connection, so it can
        /// run only after base(gb). The configured font is applied after popMenu exists.
        /// </summary>
        public InputObjectExplorer(BaseGlobal gb) : base(gb)
        {
            this.FColumnInfoData = null;
            this.beforeColumnTabEntityCode = "";
            this.beforeDataTabEntityCode = "";
            this.beforeAuthTabEntityCode = "";
            this.FPacketColumnInfo = null;
            this.FPacketDataInfo = null;
            this.FPacketAuthInfo = null;
            this.transactionColumnInfoCollection = null;
            this.transactionAuthInfoCollection = null;
            this.popMenu = null;
            this.sheetImageComboBox = null;
            this.repositoryMemoEdit = null;
            this.repositoryAuthEdit = null;
            this.mSchemaAuthEditor = null;
            this.repositoryNumberEdit = null;
            this.intSelectedColumnSheetRowIndex = -1;
            this.IsAuthCellValueChangeProcessing = false;
            this._currentTabPageType = enSelectedTab.ColumnInfo;
            this._currentSchemaPacket = null;
            this.mUpdatingCellValues = false;
            this.InitializeComponent();
            this.initColtrol();
            Font font = gb.ConfigHelper.getFont();
            if ((font != null))
            {
                this.popMenu.Font = font;
            }
        }

        /// <summary>
        /// Builds the change queues, the context menu and the authority sheet's fields (in the order the
        /// authority rows are added), and attaches the sheets', tabs' and connection's handlers.
        /// </summary>
        private void initColtrol()
        {
            // These initial queues make Modified, CommitTrans and RollbackTrans usable before the
            // first bind; fnBindData later replaces them.
            this.transactionColumnInfoCollection = new QueryDataCollectionPacket();
            this.transactionAuthInfoCollection = new QueryDataCollectionPacket();

            // One popup menu is shared by all three sheets. Each click handler first hides every
            // item through fnClearMenu, then shows the items that apply, and attaches the menu to
            // its own sheet.
            this.popMenu = new ContextMenuStrip();
            this.mc_NewExtField = this.fnMenuItem("MNU_NEW_EXT_FIELD", this.mc_NewExtField_Click);
            this.mc_ModExtField = this.fnMenuItem("MNU_MOD_EXT_FIELD", this.mc_ModExtField_Click);
            this.mc_DelExtField = this.fnMenuItem("MNU_DEL_EXT_FIELD", this.mc_DelExtField_Click);
            this.mc_NewAuth = this.fnMenuItem("MNU_NEW_AUTH", this.mc_NewAuth_Click);
            this.mc_DelAuth = this.fnMenuItem("MNU_DEL_AUTH", this.mc_DelAuth_Click);
            this.mc_Refresh = this.fnMenuItem("MNU_REFRESH", this.mc_Refresh_Click);

            this._SheetAuth.__AppendField(FLD_AUTH_CHECK, typeof(bool));
            this._SheetAuth.__AppendField(FLD_AUTH_SUBJECT_CODE);
            this._SheetAuth.__AppendField(FLD_SUBJECT_NAME);
            this._SheetAuth.__AppendField(FLD_AUTH_OBJECT_CODE);
            this._SheetAuth.__AppendField(FLD_SUBJECT_CODE);
            this._SheetAuth.__AppendField(FLD_OBJECT_CODE);
            this._SheetAuth.__AppendField(FLD_AUTHORITY_NO, typeof(int));
            this._SheetAuth.__AppendField(FLD_ROWAUTH_CODE);
            this._SheetAuth.__AppendField(FLD_AUTH_LVL_READ, typeof(bool));
            this._SheetAuth.__AppendField(FLD_AUTH_LVL_WRITE, typeof(bool));
            this._SheetAuth.__AppendField(FLD_AUTH_LVL_HIDE, typeof(bool));
            this._SheetAuth.__AppendField(FLD_AUTH_PRIORITY);
            this._SheetAuth.__AppendField(FLD_AUTH_COMMENTS);
            this._SheetAuth.__AppendField(FLD_AUTH_GROUP_CODE);
            // Creates the grid columns from the appended fields.
            // fnBindAuthInfoByNoWaitResponseStart later looks these columns up by field name to
            // set Visible and Caption, so this must run first.
            this._SheetAuth.__CurrentView.PopulateColumns();
            // Editor whose AuthCommand, Fields and TablePath are filled in
            // repositoryAuthEdit_Popup and read back in repositoryAuthEdit_Closed.
            this.mSchemaAuthEditor = new SchemaAuthEdit();

            // The column and authority sheets share one KeyDown handler, so Ctrl+S commits both
            // queues from either sheet.
            this._SheetColumns.OnDataAreaClick += this._SheetColumns_OnDataAreaClick;
            this._SheetColumns.OnColumnHeaderClick += this._SheetColumns_OnColumnHeaderClick;
            this._SheetColumns.__CurrentView.CellValueChanged += this.SheetColumns_CurrentView_CellValueChanged;
            this._SheetColumns.__CurrentControl.KeyDown += this.__CurrentControl_KeyDown;
            this._SheetData.OnDataAreaClick += this._SheetData_OnDataAreaClick;
            this._SheetData.OnColumnHeaderClick += this._SheetData_OnColumnHeaderClick;
            this._SheetAuth.OnDataAreaClick += this._SheetAuth_OnDataAreaClick;
            this._SheetAuth.OnColumnHeaderClick += this._SheetAuth_OnColumnHeaderClick;
            this._SheetAuth.__CurrentView.MouseDown += this._SheetAuth_MouseDown;
            this._SheetAuth.__CurrentView.CellValueChanging += this._SheetAuth_CellValueChanging;
            this._SheetAuth.__CurrentView.CellValueChanged += this._SheetAuth_CellValueChanged;
            this._SheetAuth.__CurrentControl.KeyDown += this.__CurrentControl_KeyDown;
            this.tabControl.SelectedPageChanged += this.tabControl_SelectedPageChanged;
            // Every reply from the core connection arrives here, whichever tab started the
            // request.
            base.Global.CoreConnection.OnExecuteComplete += this.CoreConnection_OnExecuteComplete;
        }

        /// <summary>
        /// The menu text comes from the resource key. Items are added to popMenu in call order, so
        /// the menu order follows the calls in initColtrol.
        /// </summary>
        private ToolStripMenuItem fnMenuItem(string key, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(base.Global.ReourceHelper.GetString(key));
            item.Click += click;
            this.popMenu.Items.Add(item);
            return item;
        }

        private void initLocalizier()
        {
        }

        /// <summary>
        /// A cancelled popup changes nothing. Otherwise the edited rule text replaces AUTH_COMMENTS
        /// of the focused authority row, and that row is queued as an Update.
        /// </summary>
        private void repositoryAuthEdit_Closed(object sender, ClosedEventArgs e)
        {
            if ((e.CloseMode == PopupCloseMode.Cancel))
            {
                return;
            }
            this._SheetAuth.__CurrentRow[FLD_AUTH_COMMENTS] = this.mSchemaAuthEditor.Editor.AuthCommand;
            this.fnAppendAuthInfoTransactionCollection(this._SheetAuth.__CurrentRowIndex, WorkType.Update);
        }

        /// <summary>
        /// Loads the editor with the focused cell's text (empty when the cell is null) and with the
        /// ATTR_NAME of every row in the column sheet. The column sheet is filled when the
        /// authority tab loads, because fnBindData starts the column request too. TablePath is the
        /// node's EntityCode for ProjectEntity nodes and EntitySource for all others. BindFields
        /// runs last so it sees all three values.
        /// </summary>
        private void repositoryAuthEdit_Popup(object sender, EventArgs e)
        {
            if (this._SheetAuth.__CurrentRowCellValue == null)
            {
                this.mSchemaAuthEditor.Editor.AuthCommand = "";
            }
            else
            {
                this.mSchemaAuthEditor.Editor.AuthCommand = this._SheetAuth.__CurrentRowCellValue.ToString();
            }
            List<string> list = new List<string>();
            if ((this._SheetColumns.__CurrentDataSource != null))
            {
                foreach (DataRow row in this._SheetColumns.__CurrentDataSource.Rows)
                {
                    list.Add(row["ATTR_NAME"].ToString());
                }
            }
            this.mSchemaAuthEditor.Editor.Fields = list;
            this.mSchemaAuthEditor.Editor.TablePath = ((this._currentSchemaPacket.NodeTagType == enMetaType.ProjectEntity) ? this._currentSchemaPacket.EntityCode : this._currentSchemaPacket.EntitySource);
            this.mSchemaAuthEditor.Editor.BindFields();
        }

        private void repositoryAuthEdit_QueryDisplayText(object sender, QueryDisplayTextEventArgs e)
        {
        }

        private void repositoryAuthEdit_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
        }

        /// <summary>
        /// The reply is offered to the pending column, data and authority packets in turn through
        /// BizFactory.GetReturnPacket. The first WithError or Success result ends the handling,
        /// either with an error box or with the matching End binder. Any other result passes the
        /// reply on to the next pending packet. When no packet is pending, nothing happens.
        /// </summary>
        private void CoreConnection_OnExecuteComplete(enRequestType code, object tag, int wParam, object lParam)
        {
            if ((this.FPacketColumnInfo != null))
            {
                BizReturnType returnType = BizFactory.GetReturnPacket(code, tag, wParam, lParam, this.FPacketColumnInfo, base.Global);
                if ((returnType == BizReturnType.WithError))
                {
                    base.Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), this.FPacketColumnInfo.ErrorMessage, this);
                    return;
                }
                if ((returnType == BizReturnType.Success))
                {
                    this.fnBindColumnInfoByNoWaitResponseEnd();
                    return;
                }
            }
            if ((this.FPacketDataInfo != null))
            {
                BizReturnType dataReturnType = BizFactory.GetReturnPacket(code, tag, wParam, lParam, this.FPacketDataInfo, base.Global);
                if ((dataReturnType == BizReturnType.WithError))
                {
                    base.Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), this.FPacketDataInfo.ErrorMessage, this);
                    return;
                }
                if ((dataReturnType == BizReturnType.Success))
                {
                    this.fnBindDataListByNoWaitResponseEnd();
                    return;
                }
            }
            if ((this.FPacketAuthInfo != null))
            {
                BizReturnType authReturnType = BizFactory.GetReturnPacket(code, tag, wParam, lParam, this.FPacketAuthInfo, base.Global);
                if ((authReturnType == BizReturnType.WithError))
                {
                    base.Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), this.FPacketAuthInfo.ErrorMessage, this);
                }
                else if ((authReturnType == BizReturnType.Success))
                {
                    this.fnBindAuthInfoByNoWaitResponseEnd();
                }
            }
        }

        /// <summary>
        /// After confirmation, deletes every checked authority row. When none is checked, it
        /// deletes the focused row instead. Each row is queued before it is removed, because
        /// fnAppendAuthInfoTransactionCollection reads the row's cells.
        /// </summary>
        public void mc_DelAuth_Click(object sender, EventArgs e)
        {
            try
            {
                bool anyChecked = false;
                if ((MsgBox.Question(base.Global.ReourceHelper.GetString("MESSAGE_DELETE_YN"), this) != DialogResult.OK))
                {
                    return;
                }
                // The loop walks backwards so that removing row i does not shift the indices of
                // rows not yet visited. Example: with rows 0 to 3 and rows 1 and 3 checked, row 3
                // goes first and row 1 still points at the same row.
                for (int i = this._SheetAuth.__CurrentView.RowCount - 1; i >= 0; i--)
                {
                    if (Convert.ToBoolean(this._SheetAuth.__GetRowCellValue(i, "CHECK")))
                    {
                        this.fnAppendAuthInfoTransactionCollection(i, WorkType.Delete);
                        this._SheetAuth.__RemoveRow(i);
                        anyChecked = true;
                    }
                }
                // Without checked rows, the focused row is the target. A focus index below 0 means
                // there is nothing to delete.
                if (!anyChecked && (this._SheetAuth.__CurrentRowIndex >= 0))
                {
                    this.fnAppendAuthInfoTransactionCollection(this._SheetAuth.__CurrentRowIndex, WorkType.Delete);
                    this._SheetAuth.__RemoveRow(this._SheetAuth.__CurrentRowIndex);
                }
            }
            catch (Exception exception)
            {
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
        }

        /// <summary>
        /// Opens the subject picker and adds one authority row for each picked subject not already
        /// in the sheet. New rows start with READ on, WRITE and HIDE off, and empty priority,
        /// comments and group. Each added row is queued as a Create. Nothing happens without a
        /// current node.
        /// </summary>
        public void mc_NewAuth_Click(object sender, EventArgs e)
        {
            if ((this._currentSchemaPacket == null))
            {
                return;
            }
            frmAuthMain main = null;
            try
            {
                main = new frmAuthMain(base.Global);
                if ((main.ShowDialog(this) == DialogResult.OK))
                {
                    string objectType = "";
                    // The node type chooses the OBJECT_CODE stored in new rows. Node types not
                    // listed here leave it as an empty string.
                    switch (this._currentSchemaPacket.NodeTagType)
                    {
                        case enMetaType.Project:
                        case enMetaType.Folder:
                            objectType = "MA";
                            break;

                        case enMetaType.SchemaTable:
                        case enMetaType.SchemaView:
                        case enMetaType.StageEntity:
                        case enMetaType.ProjectEntity:
                        case enMetaType.AggregateHierarchyEntity:
                        case enMetaType.AggregationEntity:
                            objectType = "M0";
                            break;

                        case enMetaType.SchemaColumn:
                        case enMetaType.StageColumn:
                        case enMetaType.MiningColumn:
                        case enMetaType.WarehouseColumn:
                            objectType = "F0";
                            break;
                    }
                    this._SheetAuth.__CurrentControl.BeginUpdate();
                    foreach (AuthSelectedItem item in main.SelectedItemList)
                    {
                        // Apostrophes are doubled because the subject code is placed inside a
                        // quoted DataTable filter expression. Example: a code AB'C becomes
                        // [AUTH_SUBJECT_CODE]='AB''C'. A match means the subject is already
                        // listed, so it is skipped.
                        DataRow[] existingRows = this._SheetAuth.__CurrentDataSource.Select(string.Format("[{0}]='{1}' ", "AUTH_SUBJECT_CODE", (item.AuthSubjectCode + "").Replace("'", "''")));
                        if ((existingRows.Length < 1))
                        {
                            // The values follow the field order from initColtrol: CHECK, subject
                            // code and name, the node's entity code as AUTH_OBJECT_CODE,
                            // SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO 0, ROWAUTH_CODE, READ true,
                            // WRITE false, HIDE false, then empty priority, comments and group.
                            this._SheetAuth.__CurrentDataSource.Rows.Add(new object[] { false, item.AuthSubjectCode, item.AuthSubjectName, this._currentSchemaPacket.EntityCode, item.SubjectCode, objectType, 0, 0, true, false, false, "", "", "" });
                            // The new row is located in the view by its subject code, which is
                            // unique in the grid. A row hidden by a filter has no view index.
                            int newRowIndex = this.fnFindAuthRowIndex(item.AuthSubjectCode + "");
                            if ((newRowIndex >= 0))
                            {
                                this.fnAppendAuthInfoTransactionCollection(newRowIndex, WorkType.Create);
                            }
                        }
                    }
                    this._SheetAuth.__CurrentControl.EndUpdate();
                }
            }
            catch (Exception exception)
            {
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
            finally
            {
                // The picker dialog is disposed on every path, including after an exception.
                if ((main != null))
                {
                    main.Dispose();
                }
                main = null;
            }
        }

        /// <summary>
        /// Scans view rows in display order and returns the first whose AUTH_SUBJECT_CODE text
        /// equals the argument, or -1 when no visible row matches.
        /// </summary>
        private int fnFindAuthRowIndex(string subjectCode)
        {
            for (int i = 0; i < this._SheetAuth.__CurrentView.RowCount; i++)
            {
                if ((this._SheetAuth.__GetRowCellValueSTR(i, "AUTH_SUBJECT_CODE") == subjectCode))
                {
                    return i;
                }
            }
            return -1;
        }

        public void mc_Refresh_Click(object sender, EventArgs e)
        {
            this.RefreshData();
        }

        public void mc_ModExtField_Click(object sender, EventArgs e)
        {
            this.fnExtendFieldMgr(true);
        }

        /// <summary>
        /// Queues a Delete for the selected column row in MTX_META_ATTR and removes the row from
        /// the grid. Failures are published but not shown to the user. The packet is built before
        /// DeleteRow, since afterwards the stored index would point at a different row.
        /// </summary>
        public void mc_DelExtField_Click(object sender, EventArgs e)
        {
            if ((this.intSelectedColumnSheetRowIndex >= 0))
            {
                try
                {
                    // The Id is the queue length before adding, so packets queued one after
                    // another get ids 0, 1, 2 and so on.
                    QueryDataPacket packet = new QueryDataPacket {
                        TableName = "MTX_META_ATTR",
                        WorkType = WorkType.Delete,
                        Id = this.transactionColumnInfoCollection.DataPcketCollection.Count.ToString()
                    };
                    // Only ATTR_CODE and ENTITY_CODE are passed true as the last ColumnItem
                    // argument. Every other column is passed false.
                    packet.Columns.Add(new ColumnItem("ATTR_CODE", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_CODE"), ColumnType.VarChar, true));
                    packet.Columns.Add(new ColumnItem("ENTITY_CODE", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ENTITY_CODE"), ColumnType.VarChar, true));
                    packet.Columns.Add(new ColumnItem("ATTR_SOURCE", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_SOURCE"), ColumnType.VarChar, false));
                    packet.Columns.Add(new ColumnItem("TYPE_NO", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_TYPE_NO"), ColumnType.VarChar, false));
                    packet.Columns.Add(new ColumnItem("ATTR_NAME", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_NAME"), ColumnType.VarChar, false));
                    // Empty numeric cells are sent as "0" rather than as empty text of Number
                    // type. Example: a blank ATTR_SEQ cell becomes 0, while "3" is sent as 3.
                    packet.Columns.Add(new ColumnItem("ATTR_SEQ", (this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_SEQ") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_SEQ"), ColumnType.Number, false));
                    packet.Columns.Add(new ColumnItem("ATTR_KEY_YESNO", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_KEY_YESNO"), ColumnType.VarChar, false));
                    packet.Columns.Add(new ColumnItem("ATTR_KEY_SEQ", (this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_KEY_SEQ") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_KEY_SEQ"), ColumnType.Number, false));
                    packet.Columns.Add(new ColumnItem("ATTR_TYPE", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_TYPE"), ColumnType.VarChar, false));
                    packet.Columns.Add(new ColumnItem("ATTR_LENGTH", (this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_LENGTH") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_LENGTH"), ColumnType.Number, false));
                    packet.Columns.Add(new ColumnItem("ATTR_PRECISION", (this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_PRECISION") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_PRECISION"), ColumnType.Number, false));
                    packet.Columns.Add(new ColumnItem("ATTR_SCALE", (this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_SCALE") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_SCALE"), ColumnType.Number, false));
                    packet.Columns.Add(new ColumnItem("ATTR_ISNULL", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_ISNULL"), ColumnType.VarChar, false));
                    packet.Columns.Add(new ColumnItem("ATTR_COMMENTS", this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_COMMENTS"), ColumnType.VarChar, false));
                    packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(base.Global).GetSysDateText(), ColumnType.Date, false));
                    this.transactionColumnInfoCollection.DataPcketCollection.Add(packet);
                    // The grid row goes only after its packet is queued; the host is then told
                    // that there are unsaved edits.
                    this._SheetColumns.__CurrentView.DeleteRow(this.intSelectedColumnSheetRowIndex);
                    this.NotifyOnQueryCollectionStatusChange(this, true);
                }
                catch (Exception exception)
                {
                    base.Global.ExceptionHelper.Publish(exception);
                }
            }
        }

        public void mc_NewExtField_Click(object sender, EventArgs e)
        {
            this.fnExtendFieldMgr(false);
        }

        /// <summary>
        /// Opens the extension-field dialog for the selected column row, to add a field (bModify
        /// false) or to modify the selected one (true). Nothing happens when no row is selected.
        /// </summary>
        private void fnExtendFieldMgr(bool bModify)
        {
            if ((this.intSelectedColumnSheetRowIndex >= 0))
            {
                frmExtendFieldInsert insert = null;
                try
                {
                    insert = new frmExtendFieldInsert(base.Global);
                    insert.DBMSCode = this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "DBMS_CODE");
                    insert.SchemaCode = this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "SCHEMA_NAME");
                    insert.EntityCode = this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ENTITY_CODE");
                    insert.EntitySource = this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ENTITY_SOURCE");
                    insert.EntitySource = this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ENTITY_SOURCE");
                    // The next sequence is one past the visible row count. Example: 12 rows give
                    // MaxRowSeq 13.
                    insert.MaxRowSeq = this._SheetColumns.__CurrentView.RowCount + 1;
                    if (bModify)
                    {
                        insert.AttributeCode = this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_CODE");
                        insert.AttributeName = this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_NAME");
                        insert.AttributeSource = this._SheetColumns.__GetRowCellValueSTR(this.intSelectedColumnSheetRowIndex, "ATTR_SOURCE");
                    }
                    // The dialog gets the control's own column queue, so the dialog can add
                    // packets to it.
                    insert.QueryDataCollection = this.transactionColumnInfoCollection;
                    if ((insert.ShowDialog(this) == DialogResult.OK))
                    {
                        this.NotifyOnStatusMessageChanged(this, base.Global.ReourceHelper.GetString("STATUS_SAVE_COMPLETE"));
                        // Forgetting the loaded entity and rebinding shows the dialog's result.
                        // When fnBindData reaches a start method that calls CheckUpdated, anything
                        // left in the shared queue is first offered for saving, before fnBindData
                        // replaces the queue.
                        this.beforeColumnTabEntityCode = "";
                        this.fnBindData();
                    }
                }
                catch (Exception exception)
                {
                    MsgBox.Error(exception, this);
                    base.Global.ExceptionHelper.Publish(exception);
                }
                finally
                {
                    if ((insert != null))
                    {
                        insert.Dispose();
                    }
                    insert = null;
                }
            }
        }

        /// <summary>
        /// Starts loading for the current node according to its type and the visible tab. Node
        /// types in the first group load only permissions; on the column and data tabs their grids
        /// are just cleared. The queues are replaced at the end, after the start methods have
        /// already asked about unsaved edits through CheckUpdated. Replacing them earlier would
        /// drop pending edits without a prompt.
        /// </summary>
        private void fnBindData()
        {
            try
            {
                if ((this._currentSchemaPacket != null))
                {
                    switch (this._currentSchemaPacket.NodeTagType)
                    {
                        case enMetaType.SchemaMeta:
                        case enMetaType.Project:
                        case enMetaType.AggregateHierarchyEntity:
                        case enMetaType.SchemaColumn:
                        case enMetaType.Folder:
                        case enMetaType.StageColumn:
                        case enMetaType.MiningColumn:
                        case enMetaType.WarehouseColumn:
                            if ((this.tabControl.SelectedTabPage == this.tabPageAuth))
                            {
                                this.fnBindAuthInfoByNoWaitResponseStart();
                            }
                            else if ((this.tabControl.SelectedTabPage == this.tabPageData))
                            {
                                this._SheetData.__ClearRows();
                                this._SheetData.__ClearColumns();
                            }
                            else if ((this.tabControl.SelectedTabPage == this.tabPageColumns))
                            {
                                this._SheetColumns.__ClearRows();
                            }
                            break;

                        // All other node types load the visible tab. The authority tab also
                        // requests column info, so the permission editor popup has field names to
                        // list. Both requests stay pending together, and
                        // CoreConnection_OnExecuteComplete handles whichever reply matches.
                        default:
                            if ((this.tabControl.SelectedTabPage == this.tabPageColumns))
                            {
                                this.fnBindColumnInfoByNoWaitResponseStart();
                            }
                            else if ((this.tabControl.SelectedTabPage == this.tabPageData))
                            {
                                this.fnBindDataListByNoWaitResponseStart();
                            }
                            else if ((this.tabControl.SelectedTabPage == this.tabPageAuth))
                            {
                                this.fnBindColumnInfoByNoWaitResponseStart();
                                this.fnBindAuthInfoByNoWaitResponseStart();
                            }
                            break;
                    }
                    // Fresh queues for the newly bound node. The column queue gets a KeyTag from
                    // the connection's unique-key generator; the authority queue gets none.
                    this.transactionColumnInfoCollection = new QueryDataCollectionPacket {
                        KeyTag = base.Global.CoreConnection.GetUniqueKey("TAG")
                    };
                    this.transactionAuthInfoCollection = new QueryDataCollectionPacket();
                }
            }
            catch (Exception exception)
            {
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
        }

        /// <summary>
        /// Loads column info synchronously in a CoreBatchExecuter transaction. Nothing is requested
        /// when this entity is already loaded. On success it binds the table, caches it in
        /// FColumnInfoData and records the entity code. A server error shows a message and leaves
        /// the cache unchanged.
        /// </summary>
        private void fnBindColumnInfoByWaitResponse()
        {
            if ((this._currentSchemaPacket != null))
            {
                CoreBatchExecuter executer = null;
                try
                {
                    if ((this.beforeColumnTabEntityCode != this._currentSchemaPacket.EntityCode))
                    {
                        this._SheetColumns.__ClearRows();
                        executer = new CoreBatchExecuter(base.Global);
                        executer.BeginTrans();
                        ReturnPacket packet = BizFactory.GetBizObject(base.Global).GetLogicalSchemaColumnInfo(base.Global, this._currentSchemaPacket);
                        this.NotifyOnWebQueryStarted(this, packet);
                        executer.Execute(packet, true);
                        if (!string.IsNullOrEmpty(packet.ErrorMessage))
                        {
                            MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), packet.ErrorMessage, this);
                        }
                        else
                        {
                            executer.EndTrans();
                            this._SheetColumns.__CurrentControl.BeginUpdate();
                            this._SheetColumns.__CurrentDataSource = packet.ReturnDataTable;
                            this.FColumnInfoData = packet.ReturnDataTable;
                            this.NotifyOnRecordSetBindEnd(this, packet.ReturnDataTable.Rows.Count);
                            this.NotifyOnWebQueryCompleted(this, packet);
                            this.beforeColumnTabEntityCode = this._currentSchemaPacket.EntityCode;
                        }
                    }
                }
                catch (Exception exception)
                {
                    MsgBox.Error(exception, this);
                    base.Global.ExceptionHelper.Publish(exception);
                }
                finally
                {
                    this._SheetColumns.__CurrentControl.EndUpdate();
                    if ((executer != null))
                    {
                        executer.EndTrans();
                    }
                    executer = null;
                }
            }
        }

        /// <summary>
        /// Starts the asynchronous column load. It first offers to save pending edits, then shows
        /// the progress bar and clears the grid rows and any filter. The reply, if one comes, is
        /// matched against FPacketColumnInfo in CoreConnection_OnExecuteComplete. An error already
        /// set on the returned packet hides the bar and is shown right away.
        /// </summary>
        private void fnBindColumnInfoByNoWaitResponseStart()
        {
            try
            {
                if ((this._currentSchemaPacket != null))
                {
                    this.CheckUpdated();
                    base.Global.ProgressBar.ShowProgressBar(this, null);
                    this._SheetColumns.__ClearRows();
                    this._SheetColumns.__ClearFilter();
                    this.FPacketColumnInfo = BizFactory.GetBizObject(base.Global).GetLogicalSchemaColumnInfo(base.Global, this._currentSchemaPacket);
                    this.NotifyOnWebQueryStarted(this, this.FPacketColumnInfo);
                    if (!string.IsNullOrEmpty(this.FPacketColumnInfo.ErrorMessage))
                    {
                        base.Global.ProgressBar.HideProgressBar();
                        MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), this.FPacketColumnInfo.ErrorMessage, this);
                    }
                }
            }
            catch (Exception exception)
            {
                base.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
        }

        /// <summary>
        /// Binds the reply table, caches it for the data tab, reports the row count and records the
        /// loaded entity. Nulling FPacketColumnInfo in the finally block stops later replies from
        /// being offered to this request again.
        /// </summary>
        private void fnBindColumnInfoByNoWaitResponseEnd()
        {
            try
            {
                if (((this.FPacketColumnInfo != null) && (this.FPacketColumnInfo.ReturnDataTable != null)))
                {
                    this._SheetColumns.__CurrentDataSource = this.FPacketColumnInfo.ReturnDataTable;
                    this.FColumnInfoData = this.FPacketColumnInfo.ReturnDataTable;
                    this.NotifyOnRecordSetBindEnd(this, this.FPacketColumnInfo.ReturnDataTable.Rows.Count);
                    this.NotifyOnWebQueryCompleted(this, this.FPacketColumnInfo);
                    this.beforeColumnTabEntityCode = this._currentSchemaPacket.EntityCode;
                    base.Global.ProgressBar.HideProgressBar();
                }
            }
            catch (Exception exception)
            {
                base.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
            finally
            {
                this.FPacketColumnInfo = null;
            }
        }

        /// <summary>
        /// Synchronous data load. It loads column info first when none is cached, and runs only
        /// when at least one column exists, because the data query is built from the column table.
        /// Grid columns are rebuilt from the returned table, sized to fit, and given filter lists.
        /// </summary>
        private void fnBindDataListByWaitResponse()
        {
            if ((this._currentSchemaPacket != null))
            {
                if ((this.FColumnInfoData == null))
                {
                    this.fnBindColumnInfoByWaitResponse();
                }
                if ((this.FColumnInfoData.Rows.Count > 0))
                {
                    CoreBatchExecuter executer = null;
                    try
                    {
                        if ((this.beforeDataTabEntityCode != this._currentSchemaPacket.EntityCode))
                        {
                            this._SheetData.__ClearColumns();
                            this._SheetData.__ClearRows();
                            executer = new CoreBatchExecuter(base.Global);
                            executer.BeginTrans();
                            ReturnPacket packet = BizFactory.GetBizObject(base.Global).GetLogicalSchemaDataInfo(base.Global, this.FColumnInfoData, this._currentSchemaPacket);
                            this.NotifyOnWebQueryStarted(this, packet);
                            executer.Execute(packet, true);
                            if (!string.IsNullOrEmpty(packet.ErrorMessage))
                            {
                                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), packet.ErrorMessage, this);
                            }
                            else
                            {
                                executer.EndTrans();
                                if ((packet.ReturnDataTable != null))
                                {
                                    this._SheetData.__CurrentControl.BeginUpdate();
                                    this._SheetData.__CurrentDataSource = packet.ReturnDataTable;
                                    this._SheetData.__CurrentView.PopulateColumns();
                                    this._SheetData.__CurrentView.BestFitColumns();
                                    this._SheetData.__SetFilterCheckList();
                                    this.beforeDataTabEntityCode = this._currentSchemaPacket.EntityCode;
                                    this.NotifyOnRecordSetBindEnd(this, packet.ReturnDataTable.Rows.Count);
                                    this.NotifyOnWebQueryCompleted(this, packet);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        MsgBox.Error(exception, this);
                        base.Global.ExceptionHelper.Publish(exception);
                    }
                    finally
                    {
                        this._SheetData.__CurrentControl.EndUpdate();
                        if ((executer != null))
                        {
                            executer.EndTrans();
                        }
                        executer = null;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the asynchronous data load. The data query needs the column list, so a missing
        /// column cache is filled synchronously first. Clearing beforeColumnTabEntityCode stops
        /// that load from being skipped as already done. An empty column list starts no request.
        /// </summary>
        private void fnBindDataListByNoWaitResponseStart()
        {
            if ((this._currentSchemaPacket == null))
            {
                return;
            }
            this.CheckUpdated();
            if ((this.FColumnInfoData == null))
            {
                this.beforeColumnTabEntityCode = "";
                this.fnBindColumnInfoByWaitResponse();
            }
            if ((this.FColumnInfoData.Rows.Count > 0))
            {
                try
                {
                    base.Global.ProgressBar.ShowProgressBar(this, null);
                    // The user may cancel this load from the progress bar; DirectCoreCancel is set
                    // on the bar as well.
                    base.Global.ProgressBar.EnableUserCancel = true;
                    base.Global.ProgressBar.DirectCoreCancel = true;
                    base.Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_EXECUTE");
                    this.NotifyOnWebQueryStarted(this, this.FPacketDataInfo);
                    this.FPacketDataInfo = BizFactory.GetBizObject(base.Global).GetLogicalSchemaDataInfo(base.Global, this.FColumnInfoData, this._currentSchemaPacket);
                    if (!string.IsNullOrEmpty(this.FPacketDataInfo.ErrorMessage))
                    {
                        base.Global.ProgressBar.HideProgressBar();
                        MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), this.FPacketDataInfo.ErrorMessage, this);
                    }
                }
                catch (Exception exception)
                {
                    base.Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(exception, this);
                    base.Global.ExceptionHelper.Publish(exception);
                }
            }
        }

        /// <summary>
        /// Replaces the data grid's columns with those of the reply table, so columns of the
        /// previous node do not linger, then sizes them and builds filter lists. The progress bar
        /// is hidden and the pending packet cleared on every path.
        /// </summary>
        private void fnBindDataListByNoWaitResponseEnd()
        {
            try
            {
                if (((this.FPacketDataInfo != null) && (this.FPacketDataInfo.ReturnDataTable != null)))
                {
                    this.NotifyOnWebQueryCompleted(this, this.FPacketDataInfo);
                    this._SheetData.__CurrentView.Columns.Clear();
                    this._SheetData.__CurrentDataSource = this.FPacketDataInfo.ReturnDataTable;
                    this._SheetData.__CurrentView.PopulateColumns();
                    this._SheetData.__CurrentView.BestFitColumns();
                    this._SheetData.__SetFilterCheckList();
                    this.beforeDataTabEntityCode = this._currentSchemaPacket.EntityCode;
                    this.NotifyOnRecordSetBindEnd(this, this.FPacketDataInfo.ReturnDataTable.Rows.Count);
                }
            }
            catch (Exception exception)
            {
                base.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
            finally
            {
                base.Global.ProgressBar.HideProgressBar();
                this.FPacketDataInfo = null;
            }
        }

        /// <summary>
        /// Synchronous permission load. Each returned row is decoded into READ, WRITE and HIDE and
        /// appended positionally, and the first row is focused. An entity that is already loaded is
        /// skipped.
        /// </summary>
        private void fnBindAuthInfoByWaitResponse()
        {
            if ((this._currentSchemaPacket != null))
            {
                CoreBatchExecuter executer = null;
                try
                {
                    if ((this.beforeAuthTabEntityCode != this._currentSchemaPacket.EntityCode))
                    {
                        this._SheetAuth.__ClearRows();
                        this._SheetAuth.__ClearFilter();
                        executer = new CoreBatchExecuter(base.Global);
                        executer.BeginTrans();
                        ReturnPacket packet = BizFactory.GetBizObject(base.Global).GetAuthorityList(base.Global, this._currentSchemaPacket.EntityCode);
                        this.NotifyOnWebQueryStarted(this, packet);
                        executer.Execute(packet, true);
                        if (!string.IsNullOrEmpty(packet.ErrorMessage))
                        {
                            MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), packet.ErrorMessage, this);
                        }
                        else
                        {
                            executer.EndTrans();
                            this._SheetAuth.__CurrentControl.BeginUpdate();
                            this._SheetAuth.__ClearRows();
                            int authorityNo = 0;
                            foreach (DataRow row in packet.ReturnDataTable.Rows)
                            {
                                // Decoding follows the flag rules. Example: AUTHORITY_NO 3 gives
                                // READ and WRITE; 129 has the AUTH_HIDE bit, so it shows only
                                // HIDE; 8 has neither low bit and shows all three unchecked.
                                authorityNo = Convert.ToInt32(row["AUTHORITY_NO"].ToString());
                                bool canRead = false;
                                bool canWrite = false;
                                bool isHidden = false;
                                if ((authorityNo & AUTH_HIDE) != AUTH_HIDE)
                                {
                                    canRead = (authorityNo & AUTH_READ) == AUTH_READ;
                                    canWrite = (authorityNo & AUTH_WRITE) == AUTH_WRITE;
                                    isHidden = false;
                                }
                                else
                                {
                                    canRead = false;
                                    canWrite = false;
                                    isHidden = true;
                                }
                                this._SheetAuth.__CurrentDataSource.Rows.Add(new object[] { false, row["AUTH_SUBJECT_CODE"].ToString(), row["SUBJECT_NAME"].ToString(), row["AUTH_OBJECT_CODE"].ToString(), row["SUBJECT_CODE"].ToString(), row["OBJECT_CODE"].ToString(), authorityNo, row["ROWAUTH_CODE"].ToString(), canRead, canWrite, isHidden, row["AUTH_PRIORITY"].ToString(), row["AUTH_COMMENTS"].ToString(), row["AUTH_GROUP_CODE"].ToString() });
                            }
                            if ((this._SheetAuth.__CurrentDataSource.Rows.Count > 0))
                            {
                                this._SheetAuth.__CurrentRowIndex = 0;
                            }
                            this.NotifyOnRecordSetBindEnd(this, packet.ReturnDataTable.Rows.Count);
                            this.NotifyOnWebQueryCompleted(this, packet);
                            this.beforeAuthTabEntityCode = this._currentSchemaPacket.EntityCode;
                        }
                    }
                }
                catch (Exception exception)
                {
                    MsgBox.Error(exception, this);
                    base.Global.ExceptionHelper.Publish(exception);
                }
                finally
                {
                    this._SheetAuth.__CurrentControl.EndUpdate();
                    if ((executer != null))
                    {
                        executer.EndTrans();
                    }
                    executer = null;
                }
            }
        }

        /// <summary>
        /// When column or permission edits are queued, asks whether to save them. OK commits the
        /// edits and returns false; any other answer discards them and returns true. With nothing
        /// queued, it returns true. A missing queue counts as empty.
        /// </summary>
        private bool CheckUpdated()
        {
            if (this.Modified)
            {
                if ((MsgBox.Question(base.Global.ReourceHelper.GetString("MESSAGE_NEEDSAVE"), this) == DialogResult.OK))
                {
                    this.CommitTrans();
                    return false;
                }
                // Discarding clears only the queued packets. The sheets keep showing the edited
                // cells until the caller rebinds them.
                this.RollbackTrans();
                return true;
            }
            return true;
        }

        /// <summary>
        /// Starts the asynchronous permission load after offering to save pending edits. When the
        /// request reports no immediate error, the optional columns are set up by node type:
        /// project and folder nodes show priority and group code; entity nodes show comments and
        /// priority; all others hide all three. Captions come from resource keys.
        /// </summary>
        private void fnBindAuthInfoByNoWaitResponseStart()
        {
            try
            {
                if ((this._currentSchemaPacket != null))
                {
                    this.CheckUpdated();
                    base.Global.ProgressBar.ShowProgressBar(this, null);
                    base.Global.ProgressBar.EnableUserCancel = true;
                    base.Global.ProgressBar.DirectCoreCancel = true;
                    base.Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_EXECUTE");
                    this._SheetAuth.__ClearRows();
                    this._SheetAuth.__ClearFilter();
                    this.FPacketAuthInfo = BizFactory.GetBizObject(base.Global).GetAuthorityList(base.Global, this._currentSchemaPacket.EntityCode);
                    this.NotifyOnWebQueryStarted(this, this.FPacketAuthInfo);
                    if (!string.IsNullOrEmpty(this.FPacketAuthInfo.ErrorMessage))
                    {
                        base.Global.ProgressBar.HideProgressBar();
                        MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), this.FPacketAuthInfo.ErrorMessage, this);
                    }
                    else
                    {
                        // The group-code caption is set for entity nodes too, even though the
                        // column is hidden there, so it is correct if that column is shown later.
                        switch (this._currentSchemaPacket.NodeTagType)
                        {
                            case enMetaType.Project:
                            case enMetaType.Folder:
                                this._SheetAuth.__CurrentView.Columns["AUTH_COMMENTS"].Visible = false;
                                this._SheetAuth.__CurrentView.Columns["AUTH_PRIORITY"].Visible = true;
                                this._SheetAuth.__CurrentView.Columns["AUTH_GROUP_CODE"].Visible = true;
                                this._SheetAuth.__CurrentView.Columns["AUTH_PRIORITY"].Caption = base.Global.ReourceHelper.GetString("OBJECT_INFO_AUTH_PRIORITY");
                                this._SheetAuth.__CurrentView.Columns["AUTH_GROUP_CODE"].Caption = base.Global.ReourceHelper.GetString("OBJECT_INFO_AUTH_MASK");
                                break;

                            case enMetaType.SchemaTable:
                            case enMetaType.SchemaView:
                            case enMetaType.StageEntity:
                            case enMetaType.MiningEntity:
                            case enMetaType.ProjectEntity:
                            case enMetaType.WarehouseEntity:
                            case enMetaType.AggregationEntity:
                                this._SheetAuth.__CurrentView.Columns["AUTH_COMMENTS"].Visible = true;
                                this._SheetAuth.__CurrentView.Columns["AUTH_PRIORITY"].Visible = true;
                                this._SheetAuth.__CurrentView.Columns["AUTH_GROUP_CODE"].Visible = false;
                                this._SheetAuth.__CurrentView.Columns["AUTH_PRIORITY"].Caption = base.Global.ReourceHelper.GetString("OBJECT_INFO_AUTH_PRIORITY");
                                this._SheetAuth.__CurrentView.Columns["AUTH_GROUP_CODE"].Caption = base.Global.ReourceHelper.GetString("OBJECT_INFO_AUTH_GROUPING");
                                break;

                            case enMetaType.SchemaMeta:
                            case enMetaType.DataArea:
                            case enMetaType.AggregateHierarchyEntity:
                            case enMetaType.SchemaColumn:
                            case enMetaType.StageColumn:
                            case enMetaType.MiningColumn:
                            case enMetaType.WarehouseColumn:
                                this._SheetAuth.__CurrentView.Columns["AUTH_COMMENTS"].Visible = false;
                                this._SheetAuth.__CurrentView.Columns["AUTH_PRIORITY"].Visible = false;
                                this._SheetAuth.__CurrentView.Columns["AUTH_GROUP_CODE"].Visible = false;
                                break;

                            default:
                                this._SheetAuth.__CurrentView.Columns["AUTH_COMMENTS"].Visible = false;
                                this._SheetAuth.__CurrentView.Columns["AUTH_PRIORITY"].Visible = false;
                                this._SheetAuth.__CurrentView.Columns["AUTH_GROUP_CODE"].Visible = false;
                                break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                base.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
        }

        /// <summary>
        /// Appends one sheet row for each reply row and focuses the first. The start method cleared
        /// the sheet, so rows are not doubled. The progress bar is hidden and the pending packet
        /// cleared on every path.
        /// </summary>
        private void fnBindAuthInfoByNoWaitResponseEnd()
        {
            try
            {
                if (((this.FPacketAuthInfo != null) && (this.FPacketAuthInfo.ReturnDataTable != null)))
                {
                    int authorityNo = 0;
                    foreach (DataRow row in this.FPacketAuthInfo.ReturnDataTable.Rows)
                    {
                        // A null or empty AUTHORITY_NO is read as 0, which decodes to no read, no
                        // write and not hidden.
                        if ((row["AUTHORITY_NO"] != null) && !string.IsNullOrEmpty(Convert.ToString(row["AUTHORITY_NO"].ToString())))
                        {
                            authorityNo = Convert.ToInt32(row["AUTHORITY_NO"].ToString());
                        }
                        else
                        {
                            authorityNo = 0;
                        }
                        bool canRead = false;
                        bool canWrite = false;
                        bool isHidden = false;
                        if ((authorityNo & AUTH_HIDE) != AUTH_HIDE)
                        {
                            canRead = (authorityNo & AUTH_READ) == AUTH_READ;
                            canWrite = (authorityNo & AUTH_WRITE) == AUTH_WRITE;
                            isHidden = false;
                        }
                        else
                        {
                            canRead = false;
                            canWrite = false;
                            isHidden = true;
                        }
                        this._SheetAuth.__CurrentDataSource.Rows.Add(new object[] { false, row["AUTH_SUBJECT_CODE"].ToString(), row["SUBJECT_NAME"].ToString(), row["AUTH_OBJECT_CODE"].ToString(), row["SUBJECT_CODE"].ToString(), row["OBJECT_CODE"].ToString(), authorityNo, row["ROWAUTH_CODE"].ToString(), canRead, canWrite, isHidden, row["AUTH_PRIORITY"].ToString(), row["AUTH_COMMENTS"].ToString(), row["AUTH_GROUP_CODE"].ToString() });
                    }
                    if ((this._SheetAuth.__CurrentDataSource.Rows.Count > 0))
                    {
                        this._SheetAuth.__CurrentRowIndex = 0;
                    }
                    this.NotifyOnRecordSetBindEnd(this, this.FPacketAuthInfo.ReturnDataTable.Rows.Count);
                    this.NotifyOnWebQueryCompleted(this, this.FPacketAuthInfo);
                    this.beforeAuthTabEntityCode = this._currentSchemaPacket.EntityCode;
                }
            }
            catch (Exception exception)
            {
                base.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
            finally
            {
                base.Global.ProgressBar.HideProgressBar();
                this.FPacketAuthInfo = null;
            }
        }

        /// <summary>
        /// A mouse press on the authority grid rebuilds the popup to offer new, delete and refresh,
        /// and tells the host the matching toolbar states. Without a node, every item stays hidden
        /// after fnClearMenu.
        /// </summary>
        private void _SheetAuth_MouseDown(object sender, MouseEventArgs e)
        {
            this.fnClearMenu();
            if ((this._currentSchemaPacket != null))
            {
                this.mc_NewAuth.Visible = true;
                this.NotifyOnMenuItemStatusChange(enMenuType.NewAuth, true);
                this.mc_DelAuth.Visible = true;
                this.NotifyOnMenuItemStatusChange(enMenuType.Delete, true);
                this.NotifyOnMenuItemStatusChange(enMenuType.DelAuth, true);
                this.mc_Refresh.Visible = true;
                this.NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                this._SheetAuth.ContextMenuStrip = this.popMenu;
            }
        }

        /// <summary>
        /// Toggles checkbox cells on a single click and keeps the three permission flags
        /// consistent. mUpdatingCellValues stays set for the whole handler, including the queuing
        /// call, so the cell writes here do not each queue another update through CellValueChanged.
        /// </summary>
        private void _SheetAuth_OnDataAreaClick(int Row, int Col)
        {
            if ((this._currentSchemaPacket != null))
            {
                this.mUpdatingCellValues = true;
                try
                {
                    bool wasChecked;
                    string fieldName = this._SheetAuth.__CurrentView.Columns[Col].FieldName;
                    if (fieldName != null)
                    {
                        switch (fieldName)
                        {
                            // Turning READ or WRITE on clears HIDE, and turning WRITE on also
                            // turns READ on. Example: a hidden row clicked on WRITE becomes READ
                            // and WRITE, which encodes to 3. Turning a flag off changes only that
                            // flag.
                            case "READ":
                            case "WRITE":
                                wasChecked = Convert.ToBoolean(this._SheetAuth.__GetRowCellValue(Row, fieldName));
                                this._SheetAuth.__SetRowCellValue(Row, fieldName, !wasChecked);
                                if (!wasChecked)
                                {
                                    this._SheetAuth.__SetRowCellValue(Row, "HIDE", false);
                                    if ((fieldName == "WRITE"))
                                    {
                                        this._SheetAuth.__SetRowCellValue(Row, "READ", true);
                                    }
                                }
                                this.fnAppendAuthInfoTransactionCollection(Row, WorkType.Update);
                                break;

                            // The selection checkbox is only toggled and never queued, because it
                            // is not saved.
                            case "CHECK":
                                this._SheetAuth.__SetRowCellValue(Row, "CHECK", !Convert.ToBoolean(this._SheetAuth.__GetRowCellValue(Row, fieldName)));
                                break;

                            // Hiding a row clears READ, WRITE and the three row-rule cells, so a
                            // hidden row carries no rule. Unhiding only clears HIDE, and the row
                            // ends with no permission until another flag is set.
                            case "HIDE":
                                wasChecked = Convert.ToBoolean(this._SheetAuth.__GetRowCellValue(Row, "HIDE"));
                                if (!wasChecked)
                                {
                                    this._SheetAuth.__SetRowCellValue(Row, "READ", false);
                                    this._SheetAuth.__SetRowCellValue(Row, "WRITE", false);
                                    this._SheetAuth.__SetRowCellValue(Row, "AUTH_COMMENTS", "");
                                    this._SheetAuth.__SetRowCellValue(Row, "AUTH_PRIORITY", "");
                                    this._SheetAuth.__SetRowCellValue(Row, "AUTH_GROUP_CODE", "");
                                }
                                this._SheetAuth.__SetRowCellValue(Row, "HIDE", !wasChecked);
                                this.fnAppendAuthInfoTransactionCollection(Row, WorkType.Update);
                                break;
                        }
                    }
                    // After any click the popup shows new, delete and refresh again, as in
                    // _SheetAuth_MouseDown.
                    this.fnClearMenu();
                    this.mc_NewAuth.Visible = true;
                    this.NotifyOnMenuItemStatusChange(enMenuType.NewAuth, true);
                    this.mc_DelAuth.Visible = true;
                    this.NotifyOnMenuItemStatusChange(enMenuType.Delete, true);
                    this.NotifyOnMenuItemStatusChange(enMenuType.DelAuth, true);
                    this.mc_Refresh.Visible = true;
                    this.NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                    this._SheetAuth.ContextMenuStrip = this.popMenu;
                }
                finally
                {
                    this.mUpdatingCellValues = false;
                }
            }
        }

        /// <summary>
        /// A click on the CHECK header inverts each row's own checkbox rather than setting them all
        /// to one value. Example: rows checked, unchecked, checked become unchecked, checked,
        /// unchecked.
        /// </summary>
        private void _SheetAuth_OnColumnHeaderClick(int Col)
        {
            this._SheetAuth.__CurrentControl.BeginUpdate();
            try
            {
                DataTable table = this._SheetAuth.__CurrentDataSource;
                if ((table != null) && (this._SheetAuth.__CurrentView.Columns[Col].FieldName == "CHECK"))
                {
                    foreach (DataRowView view in table.DefaultView)
                    {
                        view["CHECK"] = !Convert.ToBoolean(view["CHECK"]);
                    }
                }
            }
            finally
            {
                this._SheetAuth.__CurrentControl.EndUpdate();
            }
        }

        /// <summary>
        /// Handles user edits of authority cells; writes made while mUpdatingCellValues is set are
        /// ignored. The CHECK column is recognized by its caption. Any other edit queues an Update
        /// for the row.
        /// </summary>
        private void _SheetAuth_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.Caption != "CHECK")
            {
                if (!this.mUpdatingCellValues)
                {
                    this.mUpdatingCellValues = true;
                    try
                    {
                        // Priority, comments and group code apply only to rows that are not
                        // hidden. On a hidden row an edit to any of them is undone by clearing all
                        // three, with the guard set so those writes do not queue more updates.
                        if ((e.Column.Name.EndsWith("AUTH_PRIORITY") || e.Column.Name.EndsWith("AUTH_COMMENTS")) || e.Column.Name.EndsWith("AUTH_GROUP_CODE"))
                        {
                            if (Convert.ToBoolean(this._SheetAuth.__GetRowCellValue(e.RowHandle, "HIDE")))
                            {
                                if (!string.IsNullOrEmpty((string) this._SheetAuth.__GetRowCellValue(e.RowHandle, "AUTH_PRIORITY")))
                                {
                                    this._SheetAuth.__SetRowCellValue(e.RowHandle, "AUTH_PRIORITY", "");
                                }
                                if (!string.IsNullOrEmpty((string) this._SheetAuth.__GetRowCellValue(e.RowHandle, "AUTH_COMMENTS")))
                                {
                                    this._SheetAuth.__SetRowCellValue(e.RowHandle, "AUTH_COMMENTS", "");
                                }
                                if (!string.IsNullOrEmpty((string) this._SheetAuth.__GetRowCellValue(e.RowHandle, "AUTH_GROUP_CODE")))
                                {
                                    this._SheetAuth.__SetRowCellValue(e.RowHandle, "AUTH_GROUP_CODE", "");
                                }
                            }
                        }
                    }
                    finally
                    {
                        this.mUpdatingCellValues = false;
                    }
                    this.fnAppendAuthInfoTransactionCollection(e.RowHandle, WorkType.Update);
                }
            }
        }

        private void _SheetAuth_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// The data grid is read-only here, so refresh is the only popup item it offers.
        /// </summary>
        private void _SheetData_OnDataAreaClick(int Row, int Col)
        {
            if (this._currentSchemaPacket != null)
            {
                this.fnClearMenu();
                this.mc_Refresh.Visible = true;
                this.NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                this._SheetData.ContextMenuStrip = this.popMenu;
            }
        }

        private void _SheetData_OnColumnHeaderClick(int Col)
        {
            if (this._currentSchemaPacket != null)
            {
                this.fnClearMenu();
                this.mc_Refresh.Visible = true;
                this.NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                this._SheetData.ContextMenuStrip = this.popMenu;
            }
        }

        /// <summary>
        /// A header click clears the column-row selection and removes the popup. The
        /// extension-field handlers then do nothing until a data row is clicked.
        /// </summary>
        private void _SheetColumns_OnColumnHeaderClick(int Col)
        {
            this.intSelectedColumnSheetRowIndex = -1;
            this.fnClearMenu();
            this._SheetColumns.ContextMenuStrip = null;
        }

        /// <summary>
        /// Records the clicked column row for the extension-field handlers, with -1 for clicks
        /// outside the rows. Only the refresh item is made visible in the popup here.
        /// </summary>
        private void _SheetColumns_OnDataAreaClick(int Row, int Col)
        {
            this.fnClearMenu();
            if ((Row < 0))
            {
                this.intSelectedColumnSheetRowIndex = -1;
                this._SheetColumns.ContextMenuStrip = null;
            }
            else
            {
                this.intSelectedColumnSheetRowIndex = Row;
                // Rows whose ENTITY_TYPE_NO is "6" cannot be selected and get no popup.
                if ((this._SheetColumns.__GetRowCellValueSTR(Row, "ENTITY_TYPE_NO") == "6"))
                {
                    this.intSelectedColumnSheetRowIndex = -1;
                    this._SheetColumns.ContextMenuStrip = null;
                }
                else
                {
                    this.mc_Refresh.Visible = true;
                    this.NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                    this._SheetColumns.ContextMenuStrip = this.popMenu;
                }
            }
        }

        /// <summary>
        /// Every edited cell queues a full Update of its row in MTX_META_ATTR, so editing two cells
        /// of one row queues two packets, and the later one carries both changes. The host is then
        /// told that there are unsaved edits.
        /// </summary>
        private void SheetColumns_CurrentView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            QueryDataPacket packet = new QueryDataPacket {
                TableName = "MTX_META_ATTR",
                WorkType = WorkType.Update,
                Id = this.transactionColumnInfoCollection.DataPcketCollection.Count.ToString()
            };
            packet.Columns.Add(new ColumnItem("ATTR_CODE", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_CODE"), ColumnType.VarChar, true));
            packet.Columns.Add(new ColumnItem("ENTITY_CODE", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ENTITY_CODE"), ColumnType.VarChar, true));
            packet.Columns.Add(new ColumnItem("ATTR_SOURCE", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_SOURCE"), ColumnType.VarChar, false));
            packet.Columns.Add(new ColumnItem("TYPE_NO", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_TYPE_NO"), ColumnType.VarChar, false));
            packet.Columns.Add(new ColumnItem("ATTR_NAME", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_NAME"), ColumnType.VarChar, false));
            packet.Columns.Add(new ColumnItem("ATTR_SEQ", (this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_SEQ") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_SEQ"), ColumnType.Number, false));
            // The key flags are derived from ATTR_KEY_SEQ. Empty text or a number of 0 or less
            // gives "N" and 0; a positive number gives "Y" and that number. Examples: "2" gives
            // Y/2, and "0" or "-1" gives N/0.
            try
            {
                string keySeqText = this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_KEY_SEQ");
                if (string.IsNullOrEmpty(keySeqText))
                {
                    packet.Columns.Add(new ColumnItem("ATTR_KEY_YESNO", "N", ColumnType.VarChar, false));
                    packet.Columns.Add(new ColumnItem("ATTR_KEY_SEQ", "0", ColumnType.Number, false));
                }
                else
                {
                    int keySeq = Convert.ToInt32(keySeqText);
                    if (keySeq > 0)
                    {
                        packet.Columns.Add(new ColumnItem("ATTR_KEY_YESNO", "Y", ColumnType.VarChar, false));
                        packet.Columns.Add(new ColumnItem("ATTR_KEY_SEQ", keySeq.ToString(), ColumnType.Number, false));
                    }
                    else
                    {
                        packet.Columns.Add(new ColumnItem("ATTR_KEY_YESNO", "N", ColumnType.VarChar, false));
                        packet.Columns.Add(new ColumnItem("ATTR_KEY_SEQ", "0", ColumnType.Number, false));
                    }
                }
            }
            catch (Exception)
            {
                // Text that Convert.ToInt32 rejects, such as "x", falls back to the cell's own
                // ATTR_KEY_YESNO, and the raw ATTR_KEY_SEQ text is sent with blank mapped to "0".
                packet.Columns.Add(new ColumnItem("ATTR_KEY_YESNO", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_KEY_YESNO"), ColumnType.VarChar, false));
                packet.Columns.Add(new ColumnItem("ATTR_KEY_SEQ", (this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_KEY_SEQ") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_KEY_SEQ"), ColumnType.Number, false));
            }
            packet.Columns.Add(new ColumnItem("ATTR_TYPE", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_TYPE"), ColumnType.VarChar, false));
            packet.Columns.Add(new ColumnItem("ATTR_LENGTH", (this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_LENGTH") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_LENGTH"), ColumnType.Number, false));
            packet.Columns.Add(new ColumnItem("ATTR_PRECISION", (this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_PRECISION") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_PRECISION"), ColumnType.Number, false));
            packet.Columns.Add(new ColumnItem("ATTR_SCALE", (this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_SCALE") == "") ? "0" : this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_SCALE"), ColumnType.Number, false));
            packet.Columns.Add(new ColumnItem("ATTR_ISNULL", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_ISNULL"), ColumnType.VarChar, false));
            packet.Columns.Add(new ColumnItem("ATTR_COMMENTS", this._SheetColumns.__GetRowCellValueSTR(e.RowHandle, "ATTR_COMMENTS"), ColumnType.VarChar, false));
            packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(base.Global).GetSysDateText(), ColumnType.Date, false));
            this.transactionColumnInfoCollection.DataPcketCollection.Add(packet);
            this.NotifyOnQueryCollectionStatusChange(this, true);
        }

        /// <summary>
        /// Ctrl+S saves both queues, whichever of the column or authority sheets has focus.
        /// </summary>
        private void __CurrentControl_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Control && (e.KeyCode == Keys.S)))
            {
                this.CommitTrans();
            }
        }

        /// <summary>
        /// Tells the host which tab is now shown, then offers to save pending edits before the new
        /// tab loads. Because either answer normally empties the queues, the CheckUpdated inside
        /// the start methods called by fnBindData normally does not prompt a second time.
        /// </summary>
        private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if ((e.Page == this.tabPageColumns))
            {
                this.NotifyOnCurrnetTabPageChange(enSelectedTab.ColumnInfo);
            }
            else if ((e.Page == this.tabPageData))
            {
                this.NotifyOnCurrnetTabPageChange(enSelectedTab.DataList);
            }
            else if ((e.Page == this.tabPageAuth))
            {
                this.NotifyOnCurrnetTabPageChange(enSelectedTab.Authentication);
            }
            this.CheckUpdated();
            this.fnBindData();
        }

        /// <summary>
        /// Saves column edits first, then permissions. Both are attempted even when the first
        /// fails, since each result is kept in its own variable. The method returns true only when
        /// both succeed, and only then tells the host that nothing is left to save. A part with an
        /// empty queue counts as success.
        /// </summary>
        public bool CommitTrans()
        {
            base.Global.ProgressBar.ShowProgressBar(this, null);
            base.Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_SAVE");
            bool columnsSaved = this.fnColumnInfoCommitTrans();
            bool authoritySaved = this.fnAuthorizonCommitTrans();
            if ((columnsSaved && authoritySaved))
            {
                this.NotifyOnStatusMessageChanged(this, base.Global.ReourceHelper.GetString("STATUS_SAVE_COMPLETE"));
                this.NotifyOnQueryCollectionStatusChange(this, false);
                base.Global.ProgressBar.HideProgressBar();
                return true;
            }
            base.Global.ProgressBar.HideProgressBar();
            return false;
        }

        /// <summary>
        /// Clears both queues. An exception, such as one caused by a queue that was never created,
        /// is swallowed, leaving nothing to roll back.
        /// </summary>
        public void RollbackTrans()
        {
            try
            {
                this.transactionColumnInfoCollection.DataPcketCollection.Clear();
                this.transactionAuthInfoCollection.DataPcketCollection.Clear();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// True when either queue exists and holds at least one packet; a missing queue or packet
        /// collection counts as empty. Example: a null column queue and an authority queue with 2
        /// packets give true; both empty give false.
        /// </summary>
        public bool Modified
        {
            get
            {
                return (((this.transactionColumnInfoCollection == null) || (this.transactionColumnInfoCollection.DataPcketCollection == null)) ? ((((this.transactionAuthInfoCollection == null) || (this.transactionAuthInfoCollection.DataPcketCollection == null)) || (this.transactionAuthInfoCollection.DataPcketCollection.Count <= 0)) ? false : true) : ((this.transactionColumnInfoCollection.DataPcketCollection.Count > 0) ? true : (((this.transactionAuthInfoCollection != null) && (this.transactionAuthInfoCollection.DataPcketCollection != null)) && (this.transactionAuthInfoCollection.DataPcketCollection.Count > 0))));
            }
        }

        /// <summary>
        /// Sends the whole column queue in one ExecuteDataCollection call. The queue is cleared on
        /// success and also after a server error, so failed edits are not retried on the next save.
        /// An exception leaves the queue as it was.
        /// </summary>
        private bool fnColumnInfoCommitTrans()
        {
            if ((this.transactionColumnInfoCollection.DataPcketCollection.Count < 1))
            {
                return true;
            }
            try
            {
                base.Global.ProgressBar.ShowProgressBar(this, null);
                base.Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_SAVE");
                ReturnPacket packet = BizFactory.GetBizObject(base.Global).ExecuteDataCollection(base.Global, this.transactionColumnInfoCollection);
                if (!string.IsNullOrEmpty(packet.ErrorMessage))
                {
                    base.Global.ProgressBar.HideProgressBar();
                    // The queue is cleared before the error box is shown, so those edits are
                    // dropped even though the save failed.
                    this.transactionColumnInfoCollection.DataPcketCollection.Clear();
                    MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), packet.ErrorMessage, this);
                    return false;
                }
                base.Global.ProgressBar.HideProgressBar();
                this.transactionColumnInfoCollection.DataPcketCollection.Clear();
                this.NotifyOnStatusMessageChanged(this, base.Global.ReourceHelper.GetString("STATUS_SAVE_COMPLETE"));
                this.NotifyOnQueryCollectionStatusChange(this, false);
                return true;
            }
            catch (Exception exception)
            {
                base.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
                return false;
            }
        }

        /// <summary>
        /// Rewrites the node's permissions from the sheet, not from the queued per-row packets. It
        /// drops those packets, deletes all existing ROWAUTH and AUTHORITY records for the entity,
        /// then creates fresh records for each row. Rows left with no permission disappear from the
        /// sheet. mUpdatingCellValues is held for the whole run, so sheet changes made here queue
        /// nothing.
        /// </summary>
        private bool fnAuthorizonCommitTrans()
        {
            if ((this.transactionAuthInfoCollection.DataPcketCollection.Count < 1))
            {
                return true;
            }
            QueryDataPacket packet = null;
            try
            {
                base.Global.ProgressBar.ShowProgressBar(this, null);
                this.mUpdatingCellValues = true;
                base.Global.ProgressBar.SetProgressStatus("STATUS_AUTHORITY_UPDATE");
                // Walking backwards keeps RemoveAt indices valid. Packets whose TableName is null
                // or names another table stay queued and are sent with the rebuilt ones.
                for (int i = this.transactionAuthInfoCollection.DataPcketCollection.Count - 1; i >= 0; i--)
                {
                    packet = this.transactionAuthInfoCollection.DataPcketCollection[i] as QueryDataPacket;
                    if ((packet.TableName != null) && (packet.TableName.ToUpper().Equals("MTX_META_AUTHORITY") || packet.TableName.ToUpper().Equals("MTX_META_ROWAUTH")))
                    {
                        this.transactionAuthInfoCollection.DataPcketCollection.RemoveAt(i);
                    }
                }
                // Both delete-all packets are queued before any create, so the new records replace
                // the old set instead of adding to it.
                packet = new QueryDataPacket {
                    Id = base.Global.CoreConnection.GetUniqueKey("ID"),
                    TableName = "MTX_META_ROWAUTH",
                    WorkType = WorkType.Delete
                };
                packet.Columns.Add(new ColumnItem("ENTITY_CODE", this._currentSchemaPacket.EntityCode, ColumnType.VarChar, true));
                this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                packet = new QueryDataPacket {
                    Id = base.Global.CoreConnection.GetUniqueKey("ID"),
                    TableName = "MTX_META_AUTHORITY",
                    WorkType = WorkType.Delete
                };
                packet.Columns.Add(new ColumnItem("AUTH_OBJECT_CODE", this._currentSchemaPacket.EntityCode, ColumnType.VarChar, true));
                this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                string uniqueValue = "";
                string packetKey = "";
                int authorityNo = 0;
                List<DataRow> list = new List<DataRow>();
                // Rows are read through the DefaultView, so the row filter of the table's default
                // view decides which rows are written back.
                foreach (DataRowView view in this._SheetAuth.__CurrentDataSource.DefaultView)
                {
                    uniqueValue = "";
                    // A rule record is created when the row has priority, comments or group text,
                    // or is hidden. The record gets a new unique key that the row's AUTHORITY
                    // record then references through ROWAUTH_CODE. uniqueValue is reset for each
                    // row, so rows without a rule reference an empty code.
                    if (!string.IsNullOrEmpty(Convert.ToString(view["AUTH_PRIORITY"])) || !string.IsNullOrEmpty(Convert.ToString(view["AUTH_COMMENTS"])) || !string.IsNullOrEmpty(Convert.ToString(view["AUTH_GROUP_CODE"])) || Convert.ToBoolean(view["HIDE"]))
                    {
                        uniqueValue = base.Global.CoreConnection.GetUniqueKey("ID");
                        packet = new QueryDataPacket(uniqueValue, uniqueValue);
                        packet.TableName = "MTX_META_ROWAUTH";
                        packet.WorkType = WorkType.Create;
                        packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", uniqueValue, ColumnType.VarChar, true));
                        packet.Columns.Add(new ColumnItem("ENTITY_CODE", this._currentSchemaPacket.EntityCode, ColumnType.VarChar, true));
                        string priority = Convert.ToString(view["AUTH_PRIORITY"]);
                        if (string.IsNullOrEmpty(priority))
                        {
                            // An empty priority is sent as the text NULL in a Number column
                            // instead of as an empty string.
                            packet.Columns.Add(new ColumnItem("AUTH_PRIORITY", "NULL", ColumnType.Number, false));
                        }
                        else
                        {
                            packet.Columns.Add(new ColumnItem("AUTH_PRIORITY", priority, ColumnType.Number, false));
                        }
                        // A hidden row keeps its group code but is saved with empty comments.
                        if (Convert.ToBoolean(view["HIDE"]))
                        {
                            packet.Columns.Add(new ColumnItem("AUTH_GROUP_CODE", Convert.ToString(view["AUTH_GROUP_CODE"]), ColumnType.VarChar, false));
                            packet.Columns.Add(new ColumnItem("AUTH_COMMENTS", "", ColumnType.VarChar, false));
                        }
                        else
                        {
                            packet.Columns.Add(new ColumnItem("AUTH_GROUP_CODE", Convert.ToString(view["AUTH_GROUP_CODE"]), ColumnType.VarChar, false));
                            packet.Columns.Add(new ColumnItem("AUTH_COMMENTS", Convert.ToString(view["AUTH_COMMENTS"]), ColumnType.VarChar, false));
                        }
                        this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                    }
                    // Encoded from the flags: HIDE alone gives AUTH_HIDE (128); otherwise READ
                    // adds 1 and WRITE adds AUTH_WRITE (2). Example: READ and WRITE give 3. Unlike
                    // fnAppendAuthInfoTransactionCollection, this adds no AUTH_ROW or AUTH_COLUMN
                    // bit.
                    authorityNo = 0;
                    if (Convert.ToBoolean(view["HIDE"]))
                    {
                        authorityNo = AUTH_HIDE;
                    }
                    else
                    {
                        if (Convert.ToBoolean(view["READ"]))
                        {
                            authorityNo++;
                        }
                        if (Convert.ToBoolean(view["WRITE"]))
                        {
                            authorityNo += AUTH_WRITE;
                        }
                    }
                    // Only rows with a non-zero value get an AUTHORITY record; the continue skips
                    // the removal list for them.
                    if ((authorityNo > 0))
                    {
                        packetKey = base.Global.CoreConnection.GetUniqueKey("ID");
                        packet = new QueryDataPacket(packetKey, packetKey);
                        packet.TableName = "MTX_META_AUTHORITY";
                        packet.WorkType = WorkType.Create;
                        packet.Columns.Add(new ColumnItem("AUTH_SUBJECT_CODE", Convert.ToString(view["AUTH_SUBJECT_CODE"]), ColumnType.VarChar, true));
                        packet.Columns.Add(new ColumnItem("AUTH_OBJECT_CODE", this._currentSchemaPacket.EntityCode, ColumnType.VarChar, true));
                        packet.Columns.Add(new ColumnItem("SUBJECT_CODE", Convert.ToString(view["SUBJECT_CODE"]), ColumnType.VarChar, false));
                        packet.Columns.Add(new ColumnItem("OBJECT_CODE", Convert.ToString(view["OBJECT_CODE"]), ColumnType.VarChar, false));
                        packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", uniqueValue, ColumnType.VarChar, false));
                        packet.Columns.Add(new ColumnItem("AUTHORITY_NO", authorityNo.ToString(), ColumnType.Number, false));
                        packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(base.Global).GetSysDateText(), ColumnType.Date, false));
                        this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                        continue;
                    }
                    // Rows with no READ, WRITE or HIDE are collected instead of removed here,
                    // because rows cannot be removed while their DefaultView is being enumerated.
                    list.Add(view.Row);
                }
                for (int j = 0; j < list.Count; j++)
                {
                    this._SheetAuth.__CurrentDataSource.Rows.Remove(list[j]);
                }
                // AcceptChanges marks the remaining rows as unchanged, so the table holds no
                // pending row states after the removals.
                this._SheetAuth.__CurrentDataSource.AcceptChanges();
                ReturnPacket result = BizFactory.GetBizObject(base.Global).ExecuteDataCollection(base.Global, this.transactionAuthInfoCollection);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    base.Global.ProgressBar.HideProgressBar();
                    // As with the column queue, a server error clears the authority queue, and the
                    // rebuilt packets are not kept for a retry.
                    this.transactionAuthInfoCollection.DataPcketCollection.Clear();
                    MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), result.ErrorMessage, this);
                    return false;
                }
                this.transactionAuthInfoCollection.DataPcketCollection.Clear();
                base.Global.ProgressBar.HideProgressBar();
                return true;
            }
            catch (Exception exception)
            {
                base.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
                return false;
            }
            finally
            {
                this.mUpdatingCellValues = false;
            }
        }

        /// <summary>
        /// Routes a delete command to the visible tab: authority rows or the selected extension
        /// field. The data tab has nothing to delete.
        /// </summary>
        public void DataDelete()
        {
            try
            {
                if ((this.tabControl.SelectedTabPage == this.tabPageAuth))
                {
                    this.mc_DelAuth_Click(null, new EventArgs());
                }
                else if ((this.tabControl.SelectedTabPage == this.tabPageColumns))
                {
                    this.mc_DelExtField_Click(null, new EventArgs());
                }
            }
            catch (Exception exception)
            {
                base.Global.ExceptionHelper.Publish(exception);
            }
        }

        /// <summary>
        /// Offers to save, then forgets the loaded entity of every tab so that no loader skips its
        /// request as already loaded, and rebinds the visible tab.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                this.CheckUpdated();
                this.beforeColumnTabEntityCode = "";
                this.beforeDataTabEntityCode = "";
                this.beforeAuthTabEntityCode = "";
                this.fnBindData();
            }
            catch (Exception exception)
            {
                MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
        }

        /// <summary>
        /// Queues one MTX_META_AUTHORITY packet for an authority row, keyed by its subject code,
        /// and merges it with any packet already queued for that subject. fnAuthorizonCommitTrans
        /// later replaces these packets with a rebuild from the sheet, so their main effects are
        /// marking the sheet as Modified and keeping ROWAUTH_CODE and the sheet rows consistent.
        /// </summary>
        private void fnAppendAuthInfoTransactionCollection(int iRow, WorkType workType)
        {
            if (!this.IsAuthCellValueChangeProcessing)
            {
                this.IsAuthCellValueChangeProcessing = true;
                try
                {
                base.Global.CoreConnection.GetUniqueKey("UK");
                if ((this.transactionAuthInfoCollection == null))
                {
                    this.transactionAuthInfoCollection = new QueryDataCollectionPacket();
                }
                // The subject code is both the packet key and the queue lookup key, so each
                // subject has at most one queued packet.
                string subjectCode = this._SheetAuth.__GetRowCellValueSTR(iRow, "AUTH_SUBJECT_CODE");
                QueryDataPacket packet = new QueryDataPacket(subjectCode, subjectCode) {
                    TableName = "MTX_META_AUTHORITY",
                    WorkType = workType
                };
                packet.Columns.Add(new ColumnItem("AUTH_SUBJECT_CODE", subjectCode, ColumnType.VarChar, true));
                packet.Columns.Add(new ColumnItem("AUTH_OBJECT_CODE", this._currentSchemaPacket.EntityCode, ColumnType.VarChar, true));
                packet.Columns.Add(new ColumnItem("SUBJECT_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "SUBJECT_CODE"), ColumnType.VarChar, false));
                packet.Columns.Add(new ColumnItem("OBJECT_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "OBJECT_CODE"), ColumnType.VarChar, false));
                // Same encoding as at commit: HIDE gives 128; otherwise READ adds 1 and WRITE adds
                // 2.
                int authorityNo = 0;
                if (Convert.ToBoolean(this._SheetAuth.__GetRowCellValue(iRow, "HIDE")))
                {
                    authorityNo = AUTH_HIDE;
                }
                else
                {
                    if (Convert.ToBoolean(this._SheetAuth.__GetRowCellValue(iRow, "READ")))
                    {
                        authorityNo++;
                    }
                    if (Convert.ToBoolean(this._SheetAuth.__GetRowCellValue(iRow, "WRITE")))
                    {
                        authorityNo += AUTH_WRITE;
                    }
                }
                // A visible row with rule text gets a new ROWAUTH_CODE and an extra bit. Project
                // and folder nodes use priority or group and add AUTH_COLUMN; entity nodes use
                // comments and add AUTH_ROW. Example: a table row with READ, WRITE and comments
                // gives 1 + 2 + 8 = 11; a folder row with READ and a priority gives 1 + 16 = 17.
                // Hidden rows and other node types clear the code.
                switch (this._currentSchemaPacket.NodeTagType)
                {
                    case enMetaType.Project:
                    case enMetaType.Folder:
                        if (!string.IsNullOrEmpty(this._SheetAuth.__GetRowCellValueSTR(iRow, "AUTH_PRIORITY")) || !string.IsNullOrEmpty(this._SheetAuth.__GetRowCellValueSTR(iRow, "AUTH_GROUP_CODE")))
                        {
                            if ((authorityNo & AUTH_HIDE) != AUTH_HIDE)
                            {
                                this._SheetAuth.__SetRowCellValue(iRow, "ROWAUTH_CODE", base.Global.CoreConnection.GetUniqueKey("CA"));
                                packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "ROWAUTH_CODE"), ColumnType.VarChar, false));
                                authorityNo += AUTH_COLUMN;
                            }
                            else
                            {
                                this._SheetAuth.__SetRowCellValue(iRow, "ROWAUTH_CODE", "");
                                packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "ROWAUTH_CODE"), ColumnType.VarChar, false));
                            }
                        }
                        else
                        {
                            this._SheetAuth.__SetRowCellValue(iRow, "ROWAUTH_CODE", "");
                            packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "ROWAUTH_CODE"), ColumnType.VarChar, false));
                        }
                        break;

                    case enMetaType.SchemaTable:
                    case enMetaType.SchemaView:
                    case enMetaType.StageEntity:
                    case enMetaType.MiningEntity:
                    case enMetaType.ProjectEntity:
                    case enMetaType.WarehouseEntity:
                    case enMetaType.AggregationEntity:
                        if (!string.IsNullOrEmpty(this._SheetAuth.__GetRowCellValueSTR(iRow, "AUTH_COMMENTS")))
                        {
                            if ((authorityNo & AUTH_HIDE) != AUTH_HIDE)
                            {
                                this._SheetAuth.__SetRowCellValue(iRow, "ROWAUTH_CODE", base.Global.CoreConnection.GetUniqueKey("RA"));
                                packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "ROWAUTH_CODE"), ColumnType.VarChar, false));
                                authorityNo += AUTH_ROW;
                            }
                            else
                            {
                                this._SheetAuth.__SetRowCellValue(iRow, "ROWAUTH_CODE", "");
                                packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "ROWAUTH_CODE"), ColumnType.VarChar, false));
                            }
                        }
                        else
                        {
                            this._SheetAuth.__SetRowCellValue(iRow, "ROWAUTH_CODE", "");
                            packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "ROWAUTH_CODE"), ColumnType.VarChar, false));
                        }
                        break;

                    default:
                        this._SheetAuth.__SetRowCellValue(iRow, "ROWAUTH_CODE", "");
                        packet.Columns.Add(new ColumnItem("ROWAUTH_CODE", this._SheetAuth.__GetRowCellValueSTR(iRow, "ROWAUTH_CODE"), ColumnType.VarChar, false));
                        break;
                }
                packet.Columns.Add(new ColumnItem("AUTHORITY_NO", authorityNo.ToString(), ColumnType.Number, false));
                packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(base.Global).GetSysDateText(), ColumnType.Date, false));
                QueryDataPacket existing;
                // The new packet is merged with the one queued for the same subject. The guard is
                // reset in the finally block; the host is told about unsaved edits only after a
                // merge that does not throw.
                switch (workType)
                {
                    // A Create for a subject that is already queued as Create or NONE removes the
                    // sheet row instead of queuing it twice. After a queued Delete or Update, the
                    // new packet replaces it as an Update.
                    case WorkType.Create:
                        if (this.transactionAuthInfoCollection.DataPcketCollection.ContainsKey(subjectCode))
                        {
                            existing = this.transactionAuthInfoCollection.DataPcketCollection[subjectCode] as QueryDataPacket;
                            switch (existing.WorkType)
                            {
                                case WorkType.NONE:
                                    this._SheetAuth.__RemoveRow(iRow);
                                    break;

                                case WorkType.Create:
                                    this._SheetAuth.__RemoveRow(iRow);
                                    break;

                                case WorkType.Delete:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    packet.WorkType = WorkType.Update;
                                    this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                                    break;

                                case WorkType.Update:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    packet.WorkType = WorkType.Update;
                                    this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                                    break;
                            }
                        }
                        else
                        {
                            this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                        }
                        break;

                    // Deleting a row whose Create is still queued just drops that Create, since
                    // the record was never saved. A queued Delete is kept; NONE or Update is
                    // replaced by this Delete; with nothing queued, the Delete is added.
                    case WorkType.Delete:
                        if (this.transactionAuthInfoCollection.DataPcketCollection.ContainsKey(subjectCode))
                        {
                            existing = this.transactionAuthInfoCollection.DataPcketCollection[subjectCode] as QueryDataPacket;
                            switch (existing.WorkType)
                            {
                                case WorkType.NONE:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                                    break;

                                case WorkType.Create:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    break;

                                case WorkType.Delete:
                                    break;

                                case WorkType.Update:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                                    break;
                            }
                        }
                        else
                        {
                            this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                        }
                        break;

                    // An Update of a row still queued as Create stays a Create carrying the new
                    // values. Any other queued packet is replaced by this Update, which also turns
                    // a queued Delete into an Update.
                    case WorkType.Update:
                        if (this.transactionAuthInfoCollection.DataPcketCollection.ContainsKey(subjectCode))
                        {
                            existing = this.transactionAuthInfoCollection.DataPcketCollection[subjectCode] as QueryDataPacket;
                            switch (existing.WorkType)
                            {
                                case WorkType.NONE:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                                    break;

                                case WorkType.Create:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    packet.WorkType = WorkType.Create;
                                    this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                                    break;

                                case WorkType.Delete:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                                    break;

                                case WorkType.Update:
                                    this.transactionAuthInfoCollection.DataPcketCollection.RemoveKey(subjectCode);
                                    this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                                    break;
                            }
                        }
                        else
                        {
                            this.transactionAuthInfoCollection.DataPcketCollection.Add(packet);
                        }
                        break;
                }
                }
                finally
                {
                    // Reset on every path, so later calls still queue their packets.
                    this.IsAuthCellValueChangeProcessing = false;
                }
                this.NotifyOnQueryCollectionStatusChange(this, true);
            }
        }

        /// <summary>
        /// Merges a column packet into the column queue by its WORKFLAG (N, D or U), using the
        /// first pending packet with the same ATTR_CODE whose WorkType is not NONE. Superseded
        /// packets are not removed but set to WorkType NONE. Both the queued packets and the
        /// argument need WORKFLAG and ATTR_CODE columns.
        /// </summary>
        private void fnCheckCollectionItemWorkFlag(QueryDataPacket packet)
        {
            if ((((ColumnItem) packet.Columns["WORKFLAG"]).ColumnValue == "N"))
            {
                foreach (QueryDataPacket pendingPacket in this.transactionColumnInfoCollection.DataPcketCollection)
                {
                    if (((pendingPacket.WorkType != WorkType.NONE) && (((ColumnItem) pendingPacket.Columns["ATTR_CODE"]).ColumnValue == ((ColumnItem) packet.Columns["ATTR_CODE"]).ColumnValue)))
                    {
                        pendingPacket.WorkType = WorkType.NONE;
                        break;
                    }
                }
                this.transactionColumnInfoCollection.DataPcketCollection.Add(packet);
            }
            // A delete after a pending "U" is added. A delete after a pending "N" or "D" only sets
            // that packet to NONE and adds nothing, so adding and then deleting a column cancels
            // out. With nothing pending, the delete is added.
            if ((((ColumnItem) packet.Columns["WORKFLAG"]).ColumnValue == "D"))
            {
                bool foundPending = false;
                string columnValue = "";
                foreach (QueryDataPacket pendingPacket in this.transactionColumnInfoCollection.DataPcketCollection)
                {
                    if (((pendingPacket.WorkType != WorkType.NONE) && (((ColumnItem) pendingPacket.Columns["ATTR_CODE"]).ColumnValue == ((ColumnItem) packet.Columns["ATTR_CODE"]).ColumnValue)))
                    {
                        foundPending = true;
                        columnValue = ((ColumnItem) pendingPacket.Columns["WORKFLAG"]).ColumnValue;
                        if ((columnValue == "U"))
                        {
                            this.transactionColumnInfoCollection.DataPcketCollection.Add(packet);
                        }
                        else
                        {
                            pendingPacket.WorkType = WorkType.NONE;
                        }
                        break;
                    }
                }
                if (!foundPending)
                {
                    this.transactionColumnInfoCollection.DataPcketCollection.Add(packet);
                }
            }
            // An update after a pending "U" replaces it. An update after a pending "N" or "D" is
            // turned into "N", so a column not yet saved is still created, now with the new
            // values. With nothing pending, the update is added.
            if ((((ColumnItem) packet.Columns["WORKFLAG"]).ColumnValue == "U"))
            {
                bool foundPending = false;
                string pendingWorkFlag = "";
                foreach (QueryDataPacket pendingPacket in this.transactionColumnInfoCollection.DataPcketCollection)
                {
                    if (((pendingPacket.WorkType != WorkType.NONE) && (((ColumnItem) pendingPacket.Columns["ATTR_CODE"]).ColumnValue == ((ColumnItem) packet.Columns["ATTR_CODE"]).ColumnValue)))
                    {
                        foundPending = true;
                        pendingWorkFlag = ((ColumnItem) pendingPacket.Columns["WORKFLAG"]).ColumnValue;
                        if ((pendingWorkFlag == "U"))
                        {
                            pendingPacket.WorkType = WorkType.NONE;
                            this.transactionColumnInfoCollection.DataPcketCollection.Add(packet);
                        }
                        else
                        {
                            pendingPacket.WorkType = WorkType.NONE;
                            ((ColumnItem) packet.Columns["WORKFLAG"]).ColumnValue = "N";
                            this.transactionColumnInfoCollection.DataPcketCollection.Add(packet);
                        }
                        break;
                    }
                }
                if (!foundPending)
                {
                    this.transactionColumnInfoCollection.DataPcketCollection.Add(packet);
                }
            }
        }

        /// <summary>
        /// Hides all six popup items and tells the host to hide all of its matching menu items. The
        /// click handlers call this first and then show only the items that apply.
        /// </summary>
        private void fnClearMenu()
        {
            this.mc_NewExtField.Visible = false;
            this.mc_ModExtField.Visible = false;
            this.mc_DelExtField.Visible = false;
            this.mc_NewAuth.Visible = false;
            this.mc_DelAuth.Visible = false;
            this.mc_Refresh.Visible = false;
            this.NotifyOnMenuItemStatusChange(enMenuType.All, false);
        }

        /// <summary>
        /// Signatures of the host events. Handlers run on the UI thread because the Notify helpers
        /// raise them through Control.Invoke.
        /// </summary>
        public delegate void MenuItemStatusChange_Delegate(object sender, enMenuType type, bool Show);

        public delegate void OnCurrnetTabPageChange_Delegate(object sender, enSelectedTab tabType);

        public delegate void QueryCollectionStatusChange_Delegate(object sender, bool bNeedSave);

        public delegate void RecordSetBindEnd_Delegate(object sender, int RecordCount);

        public delegate void StatusMessageChanged_Delegate(object sender, string msg);

        public delegate void WebQueryCompleted_Delegate(object sender, object tag);

        public delegate void WebQueryStarted_Delegate(object sender, object tag);
    }
}
