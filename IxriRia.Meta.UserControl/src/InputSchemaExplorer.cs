/*
 * Shows one database connection's metadata objects in two tabs: a tree that loads its children
 * only when a node is expanded, and a keyword search grid. Setting ConnectionInfo builds a root
 * node with a placeholder child. Expanding a node calls fnGetSubNodes, which starts a server
 * request and records it in FReturnPacketSubItem. CoreConnection_OnExecuteComplete later matches
 * the reply and rebuilds that node's children. Edits, drags, deletes and the insert forms never
 * write directly; they append statements to FTransactionCollection, which CommitTrans sends as one
 * batch and RollBackTrans discards. Each node's Tag holds a SchemaPacket whose NodeTagType decides
 * its icon, menu items, edit rights and fetch kind, and the host hears of changes through the
 * Notify* events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IxriRia.Meta.Doc;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using IxriRia.Meta.Util;
using IxriRia.Meta.Biz;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using QueryBuilder.Diagram.Info;
using MatrixCoreLib;

namespace IxriRia.Meta.UserControl
{
    public partial class InputSchemaExplorer : BaseUserControl
    {
        #region 이미지 인덱스 정의
        /// <summary>
        /// These indexes are positions in imageList, so the image order in InitializeComponent must
        /// stay in step.
        /// </summary>
        const int IMGIDX_FOLDER_CLOSE       = 0;
        const int IMGIDX_FOLDER_OPEN        = 1;
        const int IMGIDX_DATABASE           = 2;
        const int IMGIDX_TABLES             = 3;
        const int IMGIDX_VIEWS              = 4;
        const int IMGIDX_SYNOM              = 5;
        const int IMGIDX_FIELD              = 6;
        const int IMGIDX_SCHEMA             = 7;
        const int IMGIDX_CALC_TABLE         = 8;
        /// <summary>
        /// In _Sheet_GetSelectImage, a column whose data type is numeric shows this index and any
        /// other column shows IMGIDX_FIELD_STRING. This applies to both plain and extended columns.
        /// In the search grid's image combo, type 7 rows are paired with this index and type 10
        /// rows with IMGIDX_FIELD_STRING.
        /// </summary>
        const int IMGIDX_FIELD_NUMERIC      = 9;
        const int IMGIDX_FIELD_STRING       = 10;
        const int IMGIDX_FIELD_CALC_STRING  = 11;
        const int IMGIDX_FIELD_CALC_NUMERIC = 12;

        /// <summary>
        /// Field names shared by the search reply rows and the search grid columns.
        /// </summary>
        const string FLD_NAME_TYPE = "TYPE_NO";
        const string FLD_NAME_CODE = "CODE";
        const string FLD_NAME_NAME = "NAME";
        const string FLD_NAME_DESC = "DESCRIPTION";
        const string FLD_PARENT_NAME = "PARENT_NAME";
        /// <summary>
        /// SCHEMA_NAME is read from the tree replies as well as the search replies. Both append
        /// methods copy it into SchemaCode, so entity rows and column rows must each carry this
        /// field, or the row lookup throws inside the append loop.
        /// </summary>
        const string FLD_SCHEMA_NAME = "SCHEMA_NAME";
        const string FLD_NAME_SOURCE = "ENTITY_SOURCE";
        #endregion

        /// <summary>
        /// The image combo on the search grid's type column, built in initSearchControl. Its item
        /// values are TYPE_NO codes and its images are taken from the same imageList the tree uses.
        /// </summary>
        RepositoryItemImageComboBox sheetImageComboBox = null;
        /// <summary>
        /// The current connection, set only through the ConnectionInfo property. Its SID names the
        /// root node and selects what the search covers. Its Key is passed as the DBMS code to the
        /// insert forms, the column updates and the schema history window. Many methods read it
        /// with no null check, so it has to be set before the tree or the search is used.
        /// </summary>
        private ConnectionInfo FConnectionInfo = null;
        /// <summary>
        /// The pending tree request. It is non-null only while a reply is awaited, and at most one
        /// is tracked.
        /// </summary>
        private ReturnPacket FReturnPacketSubItem = null ;
        /// <summary>
        /// The pending search request, cleared once its reply is handled.
        /// </summary>
        private ReturnPacket FSearchPacket = null;
        /// <summary>
        /// Held only for the host through PacketKey. The per-node keys that fnGetSubNodes writes
        /// into each SchemaPacket are separate values.
        /// </summary>
        private string FPacketKey = "";
        /// <summary>
        /// The schema tree, created in code by initColtrol and placed in the tree tab. Each real
        /// node's Tag is a SchemaPacket. The loading placeholders added by fnAppendLoadingNode
        /// carry no Tag, which is how the handlers tell them apart.
        /// </summary>
        private TreeList FSheet;
        /// <summary>
        /// The search result grid. Its current row drives popMenu2 and the search-side menu
        /// handlers, and a click on a data row is turned into a SchemaPacket for the host.
        /// </summary>
        private MatrixGridSheet FSheetSearch;

        /// <summary>
        /// The tree columns are bound by field name as Code, Name and Desc. Every AppendNode call
        /// in this class passes its three values in this same order.
        /// </summary>
        private TreeListColumn colCode;
        private TreeListColumn colName;
        private TreeListColumn colDesc;

        /// <summary>
        /// The tree's context menu, shown by _Sheet_MouseClick on a right click. Which items it
        /// shows is set per node type in fnCheckMenuVisible and then adjusted in popMenu_Opening.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip popMenu = null;
        /// <summary>
        /// The search grid's context menu. Its two items are shown or hidden from the grid's
        /// current row in popMenu2_Opening.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip popMenu2 = null;
        /// <summary>
        /// Tree menu items, all created in initColtrol through fnMenuItem. mc_AddTable,
        /// mc_UpdateExecute and mc_ViewDetail are parents of sub-items and have no click handler of
        /// their own.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem mc_NewFolder;
        private System.Windows.Forms.ToolStripMenuItem mc_NewSchema;
        private System.Windows.Forms.ToolStripMenuItem mc_AddTable;
        private System.Windows.Forms.ToolStripMenuItem mc_NewTable;
        private System.Windows.Forms.ToolStripMenuItem mc_NewSingleTable;
        private System.Windows.Forms.ToolStripMenuItem mc_NewEntityTable;
        private System.Windows.Forms.ToolStripMenuItem mc_NewExtTable;
        private System.Windows.Forms.ToolStripMenuItem mc_Refresh;
        private System.Windows.Forms.ToolStripMenuItem mc_NewExtField;
        private System.Windows.Forms.ToolStripMenuItem mc_Delete;
        private System.Windows.Forms.ToolStripMenuItem mc_ModExtTable;
        private System.Windows.Forms.ToolStripMenuItem mc_EffectCheck;
        private System.Windows.Forms.ToolStripMenuItem mc_UpdateExecute;
        private System.Windows.Forms.ToolStripMenuItem mc_ColumnUpdate;
        private System.Windows.Forms.ToolStripMenuItem mc_SchemaColumnUpdate;
        private System.Windows.Forms.ToolStripMenuItem mc_ViewDetail;
        private System.Windows.Forms.ToolStripMenuItem mc_ViewColumn;
        private System.Windows.Forms.ToolStripMenuItem mc_ViewData;
        private System.Windows.Forms.ToolStripMenuItem mc_ViewAuth;
        /// <summary>
        /// Search-side menu items. Their handlers read FSheetSearch.__CurrentRow instead of the
        /// tree's SelectedNode.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem mc_ModExtTable2;
        private System.Windows.Forms.ToolStripMenuItem mc_EffectCheck2;
 
        /// <summary>
        /// The queue of statements built by edits, drags, deletes and the insert forms. It is sent
        /// as one batch by CommitTrans.
        /// </summary>
        private QueryDataCollectionPacket FTransactionCollection = null;
        /// <summary>
        /// The gate for CoreConnection_OnExecuteComplete. The core connection is shared, so while
        /// this flag is false every completion is ignored, including the replies to requests this
        /// control started itself.
        /// </summary>
        private bool FIsActivated = false;
        /// <summary>
        /// The parent before a drag; undone moves return the node here.
        /// </summary>
        private TreeListNode FNowSelectedNodeParent = null;

        /// <summary>
        /// The node that menu actions and reply handlers act on. It is set by a right click, by
        /// fnGetSubNodes and by FSheet_FocusedColumnChanged, so it can differ from
        /// FSheet.FocusedNode.
        /// </summary>
        private TreeListNode mSelectedNode = null;
        private TreeListNode SelectedNode
        {
            get { return mSelectedNode; }
            set { mSelectedNode = value; }
        }

        /// <summary>
        /// The host sets this so the control starts handling completions from the shared core
        /// connection.
        /// </summary>
        public bool IsActivated
        {
            get { return FIsActivated; }
            set { FIsActivated = value; }
        }
        /// <summary>
        /// Stores a key for the host; nothing else in this class reads FPacketKey.
        /// </summary>
        public string PacketKey 
        {
            get { return FPacketKey; }
            set { FPacketKey = value; }
        }
        
        /// <summary>
        /// Setting a connection rebuilds the tree straight away.
        /// </summary>
        public ConnectionInfo ConnectionInfo
        {
            get { return FConnectionInfo; }
            // The new value is stored and then used at once by fnSetConnectionInfo, which reads
            // its SID, Key and Description, so a non-null connection is required. The queued
            // statements in FTransactionCollection are kept when the tree is rebuilt.
            set { FConnectionInfo = value;
                fnSetConnectionInfo();
            }
        }

        public InputSchemaExplorer()
        {
            InitializeComponent();           
        }

        #region New InputSchemaExplorer(BaseGlobal gb)
        /// <summary>
        /// The search grid and the localized captions are built here, so only this constructor
        /// gives a working control. The parameterless one is for the designer.
        /// </summary>
        public InputSchemaExplorer(BaseGlobal gb)
            : base(gb)
        {
            InitializeComponent();

            // initColtrol has to run before initLocalization and before the font line below,
            // because it creates the tree, popMenu and the search grid that they touch.
            initColtrol();
            initLocalization();

            // A configured font is applied only to popMenu. popMenu2 keeps its default font.
            Font f = gb.ConfigHelper.getFont();
            if (f != null)
            {
                popMenu.Font = f;
            }
        }
        #endregion

        #region initColtrol()
        /// <summary>
        /// Builds the statement queue, the schema tree (Code, Name, Desc), its context menu and the search grid's
        /// menu, and attaches their handlers.
        /// </summary>
        private void initColtrol()
        {
            // The queue is created once for each control and reused for its lifetime. CommitTrans
            // and RollBackTrans clear it in place, and the insert forms receive this same
            // reference, so whatever they add lands in the live queue.
            FTransactionCollection = new QueryDataCollectionPacket();
            FSheet = new TreeList();
            colCode = new TreeListColumn();
            colName = new TreeListColumn();
            colDesc = new TreeListColumn();
            FSheet.Columns.AddRange(new TreeListColumn[] { colCode, colName, colDesc });
            FSheet.Dock = DockStyle.Fill;

            colCode.Caption = "Code";
            colCode.FieldName = "Code";
            // The Code column is hidden but still holds each node's entity code as its first
            // value.
            colCode.Visible = false;
            colName.Caption = Global.ReourceHelper.GetString("COM_LABEL_NAME");
            colName.FieldName = "Name";
            colName.Visible = true;
            colDesc.Caption = Global.ReourceHelper.GetString("COM_LABEL_DESC");
            colDesc.FieldName = "Desc";
            colDesc.Visible = true;

            // Dragging and editing start switched off. FSheet_FocusedColumnChanged switches them
            // on per node type and focused column. AutoChangeParent is off, so the handlers decide
            // where a dropped node may stay.
            FSheet.OptionsBehavior.DragNodes = false;
            FSheet.OptionsBehavior.AutoChangeParent = false;
            FSheet.OptionsBehavior.Editable = false;
            // With expand on double click turned off, a double click goes to FSheet_DoubleClick
            // and opens details instead of toggling the node.
            FSheet.OptionsBehavior.AllowExpandOnDblClick = false;
            FSheet.OptionsSelection.MultiSelect = false;
            FSheet.OptionsView.ShowColumns = true;
            FSheet.OptionsView.ShowButtons = true;
            FSheet.OptionsView.ShowIndicator = false;
            // Icons are not stored on the nodes. _Sheet_GetSelectImage picks an index in this list
            // whenever a node is drawn.
            FSheet.SelectImageList = imageList;
            FTabPageTree.Controls.Add(FSheet);

            // Handlers are attached once, here. KeyDown and KeyUp together keep FControlKeyPressed
            // in step with the Ctrl key, and AfterExpand is what starts the lazy loading of
            // children.
            FSheet.CellValueChanged += _Sheet_CellValueChanged;
            FSheet.GetSelectImage += _Sheet_GetSelectImage;
            FSheet.BeforeDragNode += _Sheet_BeforeDragNode;
            FSheet.AfterDragNode += _Sheet_AfterDragNode;
            FSheet.DoubleClick += FSheet_DoubleClick;
            FSheet.FocusedNodeChanged += _Sheet_FocusedNodeChanged;
            FSheet.MouseClick += _Sheet_MouseClick;
            FSheet.KeyDown += _Sheet_KeyDown;
            FSheet.KeyUp += FSheet_KeyUp;
            FSheet.AfterExpand += _Sheet_AfterExpand;
            btnQuery.Click += btnQuery_Click;
            txtKeyWord.KeyDown += txtKeyWord_KeyDown;

            // Captions are resource keys resolved in fnMenuItem. The effect item's caption can
            // change later, in popMenu_Opening.
            popMenu = new ContextMenuStrip();
            mc_NewFolder = fnMenuItem(popMenu.Items, "MNU_NEW_FOLDER", mc_NewFolder_Click);
            mc_NewSchema = fnMenuItem(popMenu.Items, "MNU_NEW_SCHEMA", mc_NewSchema_Click);
            mc_NewTable = fnMenuItem(popMenu.Items, "MNU_NEW_TABLE", mc_NewTable_Click);
            // A parent item given a null handler only opens its drop-down list of sub-items.
            mc_AddTable = fnMenuItem(popMenu.Items, "MNU_ADD_TABLE", null);
            mc_NewSingleTable = fnMenuItem(mc_AddTable.DropDownItems, "MNU_NEW_SINGLE_TABLE", mc_NewSingleTable_Click);
            mc_NewEntityTable = fnMenuItem(mc_AddTable.DropDownItems, "MNU_NEW_ENTITY_TABLE", mc_NewEntityTable_Click);
            mc_NewExtTable = fnMenuItem(popMenu.Items, "MNU_NEW_EXT_TABLE", mc_NewExtTable_Click);
            mc_ModExtTable = fnMenuItem(popMenu.Items, "MNU_MOD_EXT_TABLE", mc_ModExtTable_Click);
            mc_NewExtField = fnMenuItem(popMenu.Items, "MNU_NEW_EXT_FIELD", mc_NewExtField_Click);
            mc_Delete = fnMenuItem(popMenu.Items, "MNU_DELETE", mc_Delete_Click);
            mc_Refresh = fnMenuItem(popMenu.Items, "MNU_REFRESH", mc_Refresh_Click);
            mc_EffectCheck = fnMenuItem(popMenu.Items, "mEffectCheckReports", mc_EffectCheck_Click);
            mc_UpdateExecute = fnMenuItem(popMenu.Items, "MNU_UPDATE_EXECUTE", null);
            mc_ColumnUpdate = fnMenuItem(mc_UpdateExecute.DropDownItems, "MNU_COLUMN_UPDATE", mc_ColumnUpdate_Click);
            mc_SchemaColumnUpdate = fnMenuItem(mc_UpdateExecute.DropDownItems, "MNU_SCHEMA_COLUMN_UPDATE", mc_SchemaColumnUpdate_Click);
            mc_ViewDetail = fnMenuItem(popMenu.Items, "MNU_VIEW_DETAIL", null);
            mc_ViewColumn = fnMenuItem(mc_ViewDetail.DropDownItems, "MNU_VIEW_COLUMN", mc_ViewColumn_Click);
            mc_ViewData = fnMenuItem(mc_ViewDetail.DropDownItems, "MNU_VIEW_DATA", mc_ViewData_Click);
            mc_ViewAuth = fnMenuItem(mc_ViewDetail.DropDownItems, "MNU_VIEW_AUTH", mc_ViewAuth_Click);
            popMenu.Opening += popMenu_Opening;

            // popMenu2 reuses the same resource keys for its captions, so its items read like
            // their tree counterparts.
            popMenu2 = new ContextMenuStrip();
            mc_ModExtTable2 = fnMenuItem(popMenu2.Items, "MNU_MOD_EXT_TABLE", mc_ModExtTable2_Click);
            mc_EffectCheck2 = fnMenuItem(popMenu2.Items, "mEffectCheckReports", mc_EffectCheck2_Click);
            popMenu2.Opening += popMenu2_Opening;

            // The search grid is built before the completion handler is subscribed, so a search
            // reply always finds FSheetSearch already in place.
            initSearchControl();
            // This connection is shared through Global, so completions for every caller arrive
            // here. The handler filters them by IsActivated and by the two pending packet fields.
            Global.CoreConnection.OnExecuteComplete += CoreConnection_OnExecuteComplete;
        }

        /// <summary>
        /// Creates a menu item captioned from the resource key and attaches the handler when one is
        /// given. It then appends the item to the collection and returns it, so a submenu is built
        /// by passing the returned item's DropDownItems as the collection.
        /// </summary>
        private ToolStripMenuItem fnMenuItem(ToolStripItemCollection items, string key, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(Global.ReourceHelper.GetString(key));
            if (click != null) item.Click += click;
            items.Add(item);
            return item;
        }
        #endregion

        #region initLocalization()
        /// <summary>
        /// Replaces the designer's fixed tab captions with localized text.
        /// </summary>
        private void initLocalization()
        {
            FTabPageTree.Text = Global.ReourceHelper.GetString("SCHEMA_TAB_LABEL_SCHEMA");
            FTabPageSearch.Text = Global.ReourceHelper.GetString("SCHEMA_TAB_LABEL_SEARCH");
        }
        #endregion

        #region mc_EffectCheck2_Click(object sender, EventArgs e)
        /// <summary>
        /// Impact check for the row picked in the search grid. With catalog version 1 it lists
        /// reports that use the object. Types 7 and 10 are checked as attributes, and types 1–6 as
        /// entities. Otherwise the older effect form opens, with ColumnCode set only for columns.
        /// Other types do nothing.
        /// </summary>
        private void mc_EffectCheck2_Click(object sender, EventArgs e)
        {
            // Leaves at once when no search row is current, so this item needs a focused row in
            // the grid.
            if (FSheetSearch.__CurrentRow == null) return;
            // The catalog version is a server option compared as a string. Any other value,
            // including a missing option, takes the older path below.
            if (Global.getServerOption("REPORT_CATALOG_VERSION") == "1")
            {
                try 
                {
                    // The search reply handler stores TYPE_NO as an int, so ToString gives plain
                    // digits here, such as "7" or "10".
                    switch (FSheetSearch.__CurrentRow[FLD_NAME_TYPE].ToString())
                    {
                        case "7":
                        case "10":
                            Effect.frmMetaAttributeUseReports frmColumn = new Effect.frmMetaAttributeUseReports(Global);
                            frmColumn.EntityList = new BaseItemCollection();
                            frmColumn.EntityList.Add(FSheetSearch.__CurrentRow[FLD_NAME_CODE].ToString(), FSheetSearch.__CurrentRow[FLD_NAME_NAME].ToString());
                            frmColumn.EffectCheckCategory = Meta.UserControl.Effect.enEffectCheckCategory.Attribute;
                            frmColumn.ShowDialog(this);
                            break;
                        case "1":
                        case "2":
                        case "3":
                        case "4":
                        case "5":
                        case "6":
                            Effect.frmMetaAttributeUseReports frm = new Effect.frmMetaAttributeUseReports(Global);
                            frm.EntityList = new BaseItemCollection();
                            frm.EntityList.Add(FSheetSearch.__CurrentRow[FLD_NAME_CODE].ToString(), FSheetSearch.__CurrentRow[FLD_NAME_NAME].ToString());
                            frm.EffectCheckCategory = Meta.UserControl.Effect.enEffectCheckCategory.Entity;
                            frm.ShowDialog(this);
                            break;
                        default:
                            // Types with no impact check, such as 8, which the tree maps to a
                            // schema, leave without opening any form.
                            return;
                    }
                }
                catch (Exception ex)
                {
                    MsgBox.Error(ex, this);
                    Global.ExceptionHelper.Publish(ex);
                }
            }
            else
            {
                IxriRia.Meta.UserControl.Forms.frmEffectCheck frmEffectCheck  = null ;
                try
                {
                    frmEffectCheck = new IxriRia.Meta.UserControl.Forms.frmEffectCheck(Global);
                    // The form is created before the type is checked, so for an unsupported type
                    // it is built and then left unshown when the method returns.
                    switch (FSheetSearch.__CurrentRow[FLD_NAME_TYPE].ToString())
                    {
                        case "7":
                        case "10":
                            frmEffectCheck.EntityCode = FSheetSearch.__CurrentRow[FLD_NAME_CODE].ToString();
                            frmEffectCheck.EntityName = FSheetSearch.__CurrentRow[FLD_NAME_NAME].ToString();
                            // For a column, the same code is passed as both the entity code and
                            // the column code.
                            frmEffectCheck.ColumnCode = FSheetSearch.__CurrentRow[FLD_NAME_CODE].ToString();
                            break;
                        case "1":
                        case "2":
                        case "3":
                        case "4":
                        case "5":
                        case "6":
                            frmEffectCheck.EntityCode =FSheetSearch.__CurrentRow[FLD_NAME_CODE].ToString();
                            frmEffectCheck.EntityName = FSheetSearch.__CurrentRow[FLD_NAME_NAME].ToString();
                            frmEffectCheck.ColumnCode = null ;
                            break;
                        default:
                            return;
                    }
                    // The dialog result is not acted on; the form is shown only for what it
                    // displays.
                    if (frmEffectCheck.ShowDialog(this) == DialogResult.OK) {
                    }
                    frmEffectCheck = null;
                }
                catch (Exception ex)
                {
                    MsgBox.Error(ex, this);
                    Global.ExceptionHelper.Publish(ex);
                }

            }
        }
        #endregion

        #region popMenu_Opening(object sender, CancelEventArgs e)
        /// <summary>
        /// In catalog version 1 the effect item is relabelled by node type: a schema shows change
        /// history, anything else shows report impact. The update items are always hidden in that
        /// mode, overriding fnCheckMenuVisible.
        /// </summary>
        private void popMenu_Opening(object sender, CancelEventArgs e)
        {
            // With any other catalog version this handler changes nothing, and the items keep what
            // fnCheckMenuVisible set.
            if (Global.getServerOption("REPORT_CATALOG_VERSION") == "1")
            {
                if (SelectedNode == null) return;
                if (SelectedNode.Tag == null) return;

                // A direct cast, so the Tag has to be a SchemaPacket at this point. The null
                // checks above only rule out a missing node or Tag.
                SchemaPacket SchemaPacketObject = (SchemaPacket)SelectedNode.Tag;
                if (SchemaPacketObject != null)
                {
                    if (SchemaPacketObject.NodeTagType == enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA)
                    {
                        mc_EffectCheck.Text = Global.ReourceHelper.GetString("UPDATE_SCHEMA");  // 스키마 변경이력 조회
                    }
                    else
                    {
                        mc_EffectCheck.Text = Global.ReourceHelper.GetString("mEffectCheckReports");    // 영향평가      
                    }
                }
                mc_ColumnUpdate.Visible = false;
                mc_SchemaColumnUpdate.Visible = false;
                mc_UpdateExecute.Visible = false;
            }
        }
        #endregion

        #region popMenu2_Opening(object sender, CancelEventArgs e)
        /// <summary>
        /// Both items start hidden and appear only when a row is current. Modify is offered only
        /// for type "6". The check relies on the cell holding the string "6", so an int cell will
        /// not match.
        /// </summary>
        private void popMenu2_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // Both items are reset first, so the visibility left from a previous row never
                // carries over to the next opening.
                mc_ModExtTable2.Visible = false;
                mc_EffectCheck2.Visible = false;
                if (FSheetSearch.__CurrentRow != null)
                {
                    if ("6".Equals(FSheetSearch.__CurrentRow[FLD_NAME_TYPE]))
                    {
                        mc_ModExtTable2.Visible = true;
                    }
                    mc_EffectCheck2.Visible = true;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region initSearchControl()
        /// <summary>
        /// Builds the search result grid. The fields must be appended in the same order as the
        /// values in the search reply loop, because __AppendRow fills them by position. The type
        /// column shows an icon through an image combo whose item values are the TYPE_NO codes.
        /// </summary>
        private void initSearchControl()
        {
            FSheetSearch = new MatrixGridSheet();

            // BeginUpdate is paired with EndUpdate at the end of this method, so the grid lays
            // itself out once after all columns are configured.
            FSheetSearch.__CurrentControl.BeginUpdate();
            FSheetSearch.__AutoFocusAfterDataMidify = true;
             
            FSheetSearch.__CurrentView.OptionsView.ShowColumnHeaders = true;
            FSheetSearch.__CurrentView.OptionsSelection.MultiSelect = false;
            FSheetSearch.__CurrentView.OptionsCustomization.AllowSort = true;
            FSheetSearch.__CurrentView.OptionsView.ColumnAutoWidth = false;
            FSheetSearch.__CurrentView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;

            // The order of these calls fixes the value order of every object[] passed to
            // __AppendRow in the search reply loop.
            FSheetSearch.__AppendField(FLD_NAME_TYPE);
            FSheetSearch.__AppendField(FLD_NAME_CODE);
            FSheetSearch.__AppendField(FLD_NAME_NAME);
            FSheetSearch.__AppendField(FLD_NAME_DESC);
            FSheetSearch.__AppendField(FLD_PARENT_NAME);
            FSheetSearch.__AppendField(FLD_SCHEMA_NAME);
            FSheetSearch.__AppendField(FLD_NAME_SOURCE);
            // PARENT_ENTITY_CODE is kept for mc_ModExtTable2_Click, which passes it to the form as
            // ParentCode. It is hidden below.
            FSheetSearch.__AppendField("PARENT_ENTITY_CODE");
 
            // Columns are created from the appended fields here, so every per-column setting below
            // must come after this call.
            FSheetSearch.__CurrentView.PopulateColumns();

            FSheetSearch.__CurrentView.Columns[FLD_NAME_TYPE].Visible = true;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_CODE].Visible = false;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_NAME].Visible = true;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_DESC].Visible = true;
            FSheetSearch.__CurrentView.Columns[FLD_PARENT_NAME].Visible = true; ;
            FSheetSearch.__CurrentView.Columns[FLD_SCHEMA_NAME].Visible = true;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_SOURCE].Visible = true;
            FSheetSearch.__CurrentView.Columns["PARENT_ENTITY_CODE"].Visible = false;

            // The type column is narrow because it shows only an icon through the image combo, and
            // its caption is left empty below.
            FSheetSearch.__CurrentView.Columns[FLD_NAME_TYPE].Width = 35;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_CODE].Width = 150;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_NAME].Width = 150;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_DESC].Width = 150;
            FSheetSearch.__CurrentView.Columns[FLD_PARENT_NAME].Width = 150;
            FSheetSearch.__CurrentView.Columns[FLD_SCHEMA_NAME].Width = 150;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_SOURCE].Width = 150;

            FSheetSearch.__CurrentView.Columns[FLD_NAME_TYPE].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_CODE].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_NAME].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_DESC].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[FLD_PARENT_NAME].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[FLD_SCHEMA_NAME].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_SOURCE].OptionsColumn.AllowEdit = false;
  
            FSheetSearch.__CurrentView.Columns[FLD_NAME_TYPE].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_CODE].AppearanceHeader.TextOptions.HAlignment= DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_NAME].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center; ;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_DESC].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[FLD_PARENT_NAME].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[FLD_SCHEMA_NAME].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_SOURCE].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            FSheetSearch.__CurrentView.Columns[FLD_NAME_TYPE].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_CODE].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_NAME].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_DESC].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            FSheetSearch.__CurrentView.Columns[FLD_PARENT_NAME].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            FSheetSearch.__CurrentView.Columns[FLD_SCHEMA_NAME].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_SOURCE].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
 
            // These checked-list filter settings take effect only while filtering is on, and
            // AllowFilter is set to false further down.
            FSheetSearch.__CurrentView.Columns[FLD_NAME_TYPE].OptionsFilter.FilterPopupMode= DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_CODE].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_NAME].OptionsFilter.FilterPopupMode =DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_DESC].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[FLD_PARENT_NAME].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[FLD_SCHEMA_NAME].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[FLD_NAME_SOURCE].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;

            // The type, code and source columns get empty captions, so their headers show no text.
            FSheetSearch.__CurrentView.Columns[FLD_NAME_TYPE].Caption = ""; //type
            FSheetSearch.__CurrentView.Columns[FLD_NAME_CODE].Caption = ""; //col
            FSheetSearch.__CurrentView.Columns[FLD_NAME_NAME].Caption = Global.ReourceHelper.GetString("COM_LABEL_NAME"); //NAME
            FSheetSearch.__CurrentView.Columns[FLD_NAME_DESC].Caption = Global.ReourceHelper.GetString("COM_LABEL_DESC"); //DESCRIPTION
            FSheetSearch.__CurrentView.Columns[FLD_PARENT_NAME].Caption = Global.ReourceHelper.GetString("COM_PARENT_NAME"); //PARENT_NAME
            FSheetSearch.__CurrentView.Columns[FLD_SCHEMA_NAME].Caption = Global.ReourceHelper.GetString("COM_SCHEMA_NAME"); // SCHEMA_NAME
            FSheetSearch.__CurrentView.Columns[FLD_NAME_SOURCE].Caption = ""; // "SOURCE"

            FSheetSearch.__CurrentView.OptionsCustomization.AllowSort = true;
            FSheetSearch.__CurrentView.OptionsCustomization.AllowFilter = false;

            sheetImageComboBox = new RepositoryItemImageComboBox();
            sheetImageComboBox.SmallImages = imageList;
            sheetImageComboBox.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            // Each item pairs a TYPE_NO string code with an image index from the IMGIDX constants.
            // The folder codes 9, 11, 12 and 13 all share the closed folder image, and codes 4, 5
            // and 33 have no item here.
            sheetImageComboBox.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
				        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Table", "1", IMGIDX_TABLES),
				        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("View", "2", IMGIDX_VIEWS),
				        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Synom", "3", IMGIDX_SYNOM),
				        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Extend Table", "6", IMGIDX_CALC_TABLE),
				        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Extend Column", "7", IMGIDX_FIELD_NUMERIC),
				        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Schema", "8", IMGIDX_SCHEMA),
				        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Folder", "9", IMGIDX_FOLDER_CLOSE),
                        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Column","10",IMGIDX_FIELD_STRING),
                        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Table Folder","11",IMGIDX_FOLDER_CLOSE),
                        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("View Folder","12",IMGIDX_FOLDER_CLOSE),
                        new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Synom Folder","13",IMGIDX_FOLDER_CLOSE)
			        });

            // Registering the combo with the grid control makes it available as a column editor
            // for the type column.
            FSheetSearch.__CurrentControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                sheetImageComboBox});

            // Index 0 is the image combo added just above, as the grid has no other repository
            // items.
            FSheetSearch.__CurrentView.Columns[FLD_NAME_TYPE].ColumnEdit = FSheetSearch.__CurrentControl.RepositoryItems[0];

            // Closes the update opened at the start of the method.
            FSheetSearch.__CurrentControl.EndUpdate();

            FSheetSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            // The grid is placed in pnlTree, which sits on the search tab, not in the tree tab.
            pnlTree.Controls.Add(FSheetSearch) ;
            // The tree tab is selected at start, so the search grid stays hidden until
            // fnSearchItems switches to its tab.
            FTabControl.SelectedTabPage = FTabPageTree;

            // Data-area clicks go to FSheetSearch_OnDataAreaClick, which informs the host. Right
            // clicks are caught by the view's MouseDown to open popMenu2.
            FSheetSearch.OnDataAreaClick += new MatrixGridSheet.DataAreaClick_Delegate(FSheetSearch_OnDataAreaClick);
            FSheetSearch.__CurrentView.MouseDown += new System.Windows.Forms.MouseEventHandler(__CurrentView_MouseDown);
        }
        #endregion

        #region __CurrentView_MouseDown(object sender, MouseEventArgs e)
        /// <summary>
        /// Only the right button opens popMenu2. Its Opening handler then decides from the current
        /// row which items to show.
        /// </summary>
        private void __CurrentView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// The menu is shown at a fixed offset from the click, in this control's
				// coordinates.
				popMenu2.Show(this, new System.Drawing.Point(e.Location.X + 20, e.Location.Y + 50));
			} 
        }
        #endregion

        #region CoreConnection_OnExecuteComplete(enRequestType code, object tag, int wParam, object lParam)
        /// <summary>
        /// Handles every completion raised by the shared core connection. Only an activated
        /// explorer reacts. It matches the result against at most one pending tree request,
        /// FReturnPacketSubItem, and one pending search, FSearchPacket. Each pending field is
        /// cleared only once its packet has been handled.
        /// </summary>
        private void CoreConnection_OnExecuteComplete(enRequestType code, object tag, int wParam, object lParam)
        {
            if (!FIsActivated)
            {
                return;
            }

            // Shared by both branches. The search branch assigns it again before testing it, so
            // the tree branch's result never decides the search handling.
            BizReturnType brt;

            try
            {
                #region 논리 스키마정보
                // BizNoReturn means the completion belongs to some other request. The pending
                // packet is kept, so the real reply can still be matched, and the search branch
                // below still runs.
                if (FReturnPacketSubItem != null)
                {
                    // Raised for every completion while a tree request is pending, before it is
                    // known whether the completion belongs to that request.
                    NotifyOnWebQueryCompleted(this, tag);

                    // The result tells whether this completion matched FReturnPacketSubItem. After
                    // BizReturnWithData the handler reads the rows from that packet's
                    // ReturnDataTable; after an error it reads that packet's ErrorMessage.
                    brt = BizFactory.GetReturnPacket(code, tag, wParam, lParam, FReturnPacketSubItem, Global);
                    if (brt == BizReturnType.BizNoReturn)
                    {
                        // Not this request's reply; the packet stays pending.
                    }
                    else if (brt == BizReturnType.BizReturnError)
                    {
                        // The early return on a tree error also skips the search branch, so a
                        // search pending at the same moment waits for a later completion.
                        Global.ProgressBar.HideProgressBar();
                        MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), FReturnPacketSubItem.ErrorMessage, this);
                        FReturnPacketSubItem = null;
                        return;
                    }
                    else if (brt == BizReturnType.BizReturnWithData)
                    {
                        // The packet tag carries the SchemaPacket whose BindTarget is the expanded
                        // node. Both that packet and the one in the node's Tag are marked as
                        // loaded, so a later expand does not fetch again.
                        TransPacket packet = (TransPacket)tag;
                        SchemaPacket sPacket = (SchemaPacket)packet.BindTarget;
                        // The loaded flag is set before the children are built, so an expand
                        // raised while they are appended does not start another fetch.
                        sPacket.ServerTryed = true;
                        ((SchemaPacket)((TreeListNode)sPacket.BindTarget).Tag).ServerTryed = true;
                        // Tables, views, links and extended tables have columns as children, which
                        // come back with ATTR_* fields. Every other node type gets entity rows
                        // with ENTITY_* fields.
                        switch (sPacket.NodeTagType)
                        {
                            // The table-like types are the ones whose fetch asked for column info,
                            // so their reply rows carry ATTR_* fields.
                            case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                            case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                            case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                            case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CHART_LINE:
                            case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                            case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                                fnAppendNodeByReturnPacketColumn(FReturnPacketSubItem, sPacket);
                                break;
                            default:
                                fnAppendNodeByReturnPacket(FReturnPacketSubItem, sPacket);
                                break;
                        }
                        // The progress bar is hidden after the append method returns, even when
                        // that method caught its own error.
                        Global.ProgressBar.HideProgressBar();
                    }
                    // The error branch clears the packet and returns earlier; a no-return result
                    // keeps the packet pending.
                    if (brt != BizReturnType.BizNoReturn) FReturnPacketSubItem = null;
                }
                #endregion

                #region 스키마 검색
                // Checked after the tree branch, so one completion can be tried against both
                // pending packets in turn.
                if (FSearchPacket != null)
                {
                    brt = BizFactory.GetReturnPacket(code, tag, wParam, lParam, FSearchPacket, Global);
                    if (brt == BizReturnType.BizNoReturn)
                    {
                        // Returning here leaves FSearchPacket pending, so its real reply can still
                        // be matched later.
                        return;
                    }
                    else if (brt == BizReturnType.BizReturnError)
                    {
                        // The tree branch clears its packet on an error, but this branch returns
                        // before FSearchPacket is cleared, so later completions are still tried
                        // against the same packet.
                        MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), FSearchPacket.ErrorMessage, this);
                        return;
                    }
                    else if (brt == BizReturnType.BizReturnWithData)
                    {
                        // The rows are cleared and refilled between BeginUpdate and EndUpdate, so
                        // the grid redraws once with the new results.
                        FSheetSearch.__CurrentControl.BeginUpdate();
                        FSheetSearch.__ClearRows();

                        // TYPE_NO is parsed to int so it matches the image combo items on the type
                        // column. A non-numeric value throws, and the outer catch reports it.
                        foreach (DataRow dtRow in FSearchPacket.ReturnDataTable.Rows)
                        {
                            // The values follow the field order set in initSearchControl: type,
                            // code, name, description, parent name, schema name, source and parent
                            // entity code.
                            FSheetSearch.__AppendRow
                                (new object[] { Convert.ToInt32(dtRow[FLD_NAME_TYPE].ToString()),
                                                dtRow[FLD_NAME_CODE],
                                                dtRow[FLD_NAME_NAME],
                                                dtRow[FLD_NAME_DESC],
                                                dtRow[FLD_PARENT_NAME],
                                                dtRow[FLD_SCHEMA_NAME],
                                                dtRow[FLD_NAME_SOURCE],
                                                dtRow["PARENT_ENTITY_CODE"]
                                                });
                        }

                        // The first result row is focused only when there is one, because a row
                        // index of 0 on an empty grid is not valid.
                        if (FSheetSearch.__CurrentDataSource.Rows.Count > 0)
                        {
                            FSheetSearch.__CurrentRowIndex = 0;
                        }
                        FSheetSearch.__CurrentControl.EndUpdate();

                        // An empty result still clears the old grid rows before the message is
                        // shown.
                        if (FSearchPacket.ReturnDataTable.Rows.Count < 1)
                        {
                            MsgBox.Information(Global.ReourceHelper.GetString("STATUS_RESULT_ISNULL"), this);
                        }
                    }
                    // Cleared after a data reply, so the next completion is not matched against a
                    // search that has already finished.
                    FSearchPacket = null;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception in either branch ends here. The pending fields keep whatever state
                // they had when it was thrown.
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
            }
        }
        #endregion

        #region fnAppendNodeByReturnPacketColumn(ReturnPacket rtnPacket, SchemaPacket sPacket)
        /// <summary>
        /// Rebuilds the children of a table-like node from column rows. Existing children,
        /// including the loading placeholder, are cleared first. Every column packet is marked
        /// ServerTryed, so columns never fetch sub-nodes. Attribute type 7 becomes an extended
        /// column; anything else is a plain column.
        /// </summary>
        private void fnAppendNodeByReturnPacketColumn(ReturnPacket rtnPacket, SchemaPacket sPacket)
        {
            // The cast relies on fnGetSubNodes having bound the packet to the tree node before the
            // request was sent.
            TreeListNode node = (TreeListNode)sPacket.BindTarget;
            try
            {
                // BeginUnboundLoad is paired with EndUnboundLoad in finally, so the tree is
                // unlocked even when a row has a missing field.
                FSheet.BeginUnboundLoad();
                // Clearing the children drops the loading placeholder as well as any columns shown
                // before.
                node.Nodes.Clear();
                // Rows are added in reply order, unlike fnAppendNodeByReturnPacket, which sorts
                // its rows by logical name first.
                foreach (DataRow dtRow in rtnPacket.ReturnDataTable.Rows)
                {
                    string code = dtRow["ATTR_CODE"].ToString();
                    string name = dtRow["ATTR_NAME"].ToString();
                    string decs = dtRow["ATTR_COMMENTS"].ToString();
                    // The values follow the Code, Name, Desc column order set in initColtrol.
                    TreeListNode nd = FSheet.AppendNode(new object[] { code, name, decs }, node);
                    SchemaPacket packet = new SchemaPacket();
                    if (dtRow["ATTR_TYPE_NO"].ToString() == "7")
                        packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN;
                    else packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN;
                    packet.DBMSCode = dtRow["DBMS_CODE"].ToString();
                    packet.SchemaCode = dtRow[FLD_SCHEMA_NAME].ToString();
                    packet.EntityCode = dtRow["ATTR_CODE"].ToString();
                    packet.EntityComment = dtRow["ATTR_COMMENTS"].ToString();
                    packet.EntityLogicalName = dtRow["ATTR_NAME"].ToString();
                    packet.EntitySource = dtRow["ATTR_SOURCE"].ToString();
                    // In a column row, ENTITY_CODE is the owning table's code, so it becomes the
                    // column's parent entity code.
                    packet.ParetnEntityCode = dtRow["ENTITY_CODE"].ToString();
                    packet.TypeNo = dtRow["ATTR_TYPE_NO"].ToString();
                    packet.DBMSSID = dtRow["DBMS_SID"].ToString();
                    packet.BindTarget = nd;

                    string at = dtRow["ATTR_TYPE"].ToString();
                    // The ATTR_TYPE text becomes a data type, which _Sheet_GetSelectImage uses to
                    // choose the numeric or the string icon.
                    packet.ColumnDataType = TableFieldInfo.getDataType(at);
                    packet.ServerTryed = true;
                    nd.Tag = packet;
                }                

                // Appending children can move focus off the node the user expanded, so selection,
                // focus and expansion are restored.
                if(SelectedNode!=null)
                {
                    SelectedNode.Selected = true;
                    FSheet.FocusedNode = SelectedNode;
                    SelectedNode.Expanded = true;
                }

                // The host is told how many rows the reply held, which here equals the number of
                // children added.
                NotifyOnRecordSetBindEnd(this, rtnPacket.ReturnDataTable.Rows.Count);
            }
            catch (Exception ex)
            {
                // An error in the middle of the loop leaves the children appended so far in the
                // tree. Only a message is shown here; this catch does not publish to
                // ExceptionHelper.
                MsgBox.Error(ex, this);
            }
            finally
            {
                FSheet.EndUnboundLoad();
            }
        }
        #endregion

        #region fnAppendNodeByReturnPacket(ReturnPacket rtnPacket, SchemaPacket sPacket)
        /// <summary>
        /// Rebuilds a container node's children from entity rows, sorted by logical name. Folder,
        /// schema and table-like children get a loading placeholder and ServerTryed=false, so they
        /// load on their own expand. Columns, cubes and chart lines get no placeholder and cannot
        /// be expanded.
        /// </summary>
        private void fnAppendNodeByReturnPacket(ReturnPacket rtnPacket, SchemaPacket sPacket)
        {
            // The cast relies on fnGetSubNodes having bound the packet to the expanded node before
            // sending the request.
            TreeListNode node = (TreeListNode)sPacket.BindTarget;
            try
            {
                FSheet.BeginUnboundLoad();
                node.Nodes.Clear();

                // The rows are copied into a list because the table's row collection cannot be
                // sorted in place.
                List<DataRow> lst =new List<DataRow>();
                foreach (DataRow dtRow in rtnPacket.ReturnDataTable.Rows)
                {
                    lst.Add(dtRow);
                }

                // The sort is an ordinal-culture string compare of ENTITY_LOGICALNAME, with a null
                // value treated as empty. For example "Sales" sorts after "Orders".
                lst.Sort(delegate(DataRow a, DataRow b) { 
                    return Convert.ToString(a["ENTITY_LOGICALNAME"]).CompareTo(Convert.ToString(b["ENTITY_LOGICALNAME"]));

                });

                foreach (DataRow dtRow in lst)
                {
                    SchemaPacket packet = new SchemaPacket();
                    // TYPE_NO codes not listed here leave NodeTagType at the SchemaPacket default.
                    switch (dtRow[FLD_NAME_TYPE].ToString())
                    {
                        case "1":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE;
                            break;
                        case "2":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW;
                            break;
                        case "3":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK;
                            break;
                        case "6":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW;
                            break;
                        case "7":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN;
                            break;
                        case "8":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA;
                            break;
                        case "9":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER;
                            break;
                        case "10":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN;
                            break;
                        case "11":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW;
                            break;
                        case "12":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE;
                            break;
                        case "13":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION;
                            break;
                        case "33":
                            packet.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION;
                            break;
                    }

                    string code = dtRow["ENTITY_CODE"].ToString();
                    string name = dtRow["ENTITY_LOGICALNAME"].ToString();
                    string decs = dtRow["ENTITY_COMMENTS"].ToString();

                    string displayName = name;

                    // Schema nodes show the linked target schema name with the code in brackets,
                    // for example "DW (SRC)". Only the displayed Name changes; EntityCode stays
                    // the code.
                    if (packet.NodeTagType == QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA)
                    {
                        // Global.getMetaLinkRow looks the schema code up. When it returns null, or
                        // its TO_SCHEMA_NAME is empty, the plain logical name is shown.
                        DataRow metaRow = Global.getMetaLinkRow(code);
                        if (metaRow != null)
                        {
                            if (!string.IsNullOrEmpty(Convert.ToString(metaRow["TO_SCHEMA_NAME"])))
                            {
                                displayName = string.Format("{0} ({1})", metaRow["TO_SCHEMA_NAME"], code);
                            }
                        }
                    }

                    // Only the displayed Name uses displayName. EntityLogicalName below keeps the
                    // reply's own name, which _Sheet_CellValueChanged writes back when a rename is
                    // blocked.
                    TreeListNode nd = FSheet.AppendNode(new object[] { code, displayName , decs }, node);

                    packet.DBMSCode = dtRow["DBMS_CODE"].ToString();
                    packet.SchemaCode = dtRow[FLD_SCHEMA_NAME].ToString();
                    packet.EntityCode = dtRow["ENTITY_CODE"].ToString();
                    packet.EntityComment = dtRow["ENTITY_COMMENTS"].ToString();
                    packet.EntityLogicalName = dtRow["ENTITY_LOGICALNAME"].ToString();
                    packet.EntitySource = dtRow[FLD_NAME_SOURCE].ToString();
                    // PARENT_ENTITY_CODE ties the node to its relation parent.
                    // _Sheet_AfterDragNode replaces it locally after an accepted move.
                    packet.ParetnEntityCode = dtRow["PARENT_ENTITY_CODE"].ToString();
                    packet.TypeNo = dtRow[FLD_NAME_TYPE].ToString();
                    packet.DBMSSID = dtRow["DBMS_SID"].ToString();
                    packet.BindTarget = nd;
                    // Both container groups do the same work: the packet starts unloaded, is
                    // stored on the node, and gets a placeholder so the tree draws an expand
                    // button.
                    switch (packet.NodeTagType)
                    { 
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_SCHEMA:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                            packet.ServerTryed = false;
                            nd.Tag = packet;
                            fnAppendLoadingNode(nd);
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                            packet.ServerTryed = false;
                            nd.Tag = packet;
                            fnAppendLoadingNode(nd);
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CUBE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CHART_LINE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN:
                            break;
                    }
                }

                // Restores the node that fnGetSubNodes stored as SelectedNode before sending the
                // request. If another node became SelectedNode in the meantime, that one is
                // refocused and expanded instead.
                if (SelectedNode != null)
                {
                    SelectedNode.Selected = true;
                    FSheet.FocusedNode = SelectedNode;
                    SelectedNode.Expanded = true;
                }

                NotifyOnRecordSetBindEnd(this, rtnPacket.ReturnDataTable.Rows.Count);
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
            }
            finally {
                FSheet.EndUnboundLoad();
            }
        }
        #endregion
        #region _Sheet_CellValueChanged(object sender, CellValueChangedEventArgs e)
        /// <summary>
        /// Queues an MTX_META_OBJECT update keyed by ENTITY_CODE for every committed cell edit.
        /// What is writable depends on the type. Extended tables and plain folders may change name
        /// and comment. Tables, views, links, schemas and the system folders may change only the
        /// comment; a Name edit on them is put back from the packet and nothing is queued. Any
        /// other type queues nothing.
        /// </summary>
        private void _Sheet_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The packet is taken from the edited node; its EntityCode identifies the
            // MTX_META_OBJECT row to update.
            SchemaPacket nodePacket = e.Node.Tag as SchemaPacket;
            QueryDataPacket packet = new QueryDataPacket("MTX_META_OBJECT", WorkType.Update);
            // ENTITY_CODE is added with the last flag set to true, the same flag this class sets
            // on the key fields of its delete packets; the value columns below pass false.
            packet.Columns.Add(new ColumnItem("ENTITY_CODE", nodePacket.EntityCode, ColumnType.String, true));

            switch (nodePacket.NodeTagType)
            {
                case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                    // The edited Name is copied into the packet first, so the packet and the
                    // queued update carry the same value.
                    nodePacket.EntityLogicalName = Convert.ToString(e.Node.GetValue("Name"));
                    packet.Columns.Add(new ColumnItem("ENTITY_LOGICALNAME", nodePacket.EntityLogicalName, ColumnType.String, false));
                    break;
                case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                    if ("Name".Equals(e.Column.FieldName))
                    {
                        // Writing the old value back raises this handler again. It returns here
                        // again, so the second pass queues nothing either.
                        e.Node.SetValue("Name", nodePacket.EntityLogicalName);
                        return;
                    }
                    break;
                default:
                    return;
            }

            // The comment column is always sent, so a name edit also rewrites ENTITY_COMMENTS with
            // the current Desc cell.
            nodePacket.EntityComment = Convert.ToString(e.Node.GetValue("Desc"));

            // The comment column is read from the Desc cell of the same node, whichever column was
            // actually edited.
            packet.Columns.Add(new ColumnItem("ENTITY_COMMENTS", nodePacket.EntityComment, ColumnType.String, false));
            // MODIFY_DATE comes from the server's clock through the biz object, not from the local
            // machine.
            packet.Columns.Add(new ColumnItem("MODIFY_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.DateTime, false));

            // Packets are only appended here; an earlier queued update for the same entity is not
            // merged or removed.
            FTransactionCollection.DataPcketCollection.Add(packet);

            // Each edit adds its own packet. Editing the same cell twice queues two updates, and
            // they run in queue order.
            NotifyOnQueryCollectionStatusChange(this,true);
            // The same packet object is stored back, so the Tag keeps the edited name and comment
            // for later edits and deletes.
            e.Node.Tag = nodePacket;
        }
        #endregion

        #region _Sheet_GetSelectImage(object sender, GetSelectImageEventArgs e)
        /// <summary>
        /// Picks the node's icon from its NodeTagType each time the tree draws the node. Folder
        /// icons follow Expanded, so they switch between open and closed. Unlisted types, and
        /// placeholders without a Tag, keep the tree's default image.
        /// </summary>
        private void _Sheet_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            if (e.Node.Tag == null) return;
            try
            {
                SchemaPacket packet = (SchemaPacket)e.Node.Tag;
                if (packet == null) return;
                switch (packet.NodeTagType)
                {
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_SCHEMA:
                        e.NodeImageIndex = IMGIDX_DATABASE;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                        e.NodeImageIndex = IMGIDX_SCHEMA;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                        e.NodeImageIndex = IMGIDX_SYNOM;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                        e.NodeImageIndex = IMGIDX_TABLES;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                        e.NodeImageIndex = IMGIDX_VIEWS;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                        e.NodeImageIndex = e.Node.Expanded ? IMGIDX_FOLDER_OPEN : IMGIDX_FOLDER_CLOSE;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                        e.NodeImageIndex = IMGIDX_CALC_TABLE;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN:
                        if (packet.ColumnDataType == enDataType.Numeric) e.NodeImageIndex = IMGIDX_FIELD_NUMERIC; else e.NodeImageIndex = IMGIDX_FIELD_STRING;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN:
                        if (packet.ColumnDataType == enDataType.Numeric) e.NodeImageIndex = IMGIDX_FIELD_NUMERIC; else e.NodeImageIndex = IMGIDX_FIELD_STRING;
                        break;
                }
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
        }
        #endregion
        #region _Sheet_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        /// <summary>
        /// Remembers the source parent so a rejected drop can be undone.
        /// </summary>
        private void _Sheet_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            if (e.Node == null) return;
            // The drag has not moved the node yet, so ParentNode is still the source. For a root
            // node this is null, and AfterDragNode then returns without undoing the move.
            FNowSelectedNodeParent = e.Node.ParentNode;
        }
        #endregion

        #region _Sheet_AfterDragNode(object sender, NodeEventArgs e)
        /// <summary>
        /// Runs after a node has already been dropped, so every rejected move has to be undone by
        /// moving the node back under FNowSelectedNodeParent. That parent is captured in
        /// BeforeDragNode. A move is accepted only when both old and new parents sit under the same
        /// schema node and the same system folder, and the new parent is a folder type. An accepted
        /// move is not saved yet; it is queued as a delete-then-insert of the MTX_META_RELATION
        /// row.
        /// </summary>
        private void _Sheet_AfterDragNode(object sender, NodeEventArgs e)
        {
            try
            {
                if (e.Node == null) return;
                // With no recorded source parent there is nowhere to send the node back, so the
                // drop stays as it is.
                if (FNowSelectedNodeParent == null) return;

                string targetCardinalityValue = "";
                TreeListNode dropNodeParent = e.Node.ParentNode;
                // A drop at root level has no new parent to check, so the node is left at the
                // root.
                if (dropNodeParent == null) return;

                // Tags are cast directly. A placeholder has a null Tag, which casts to null, and
                // the checks below then return with the drop left in place.
                SchemaPacket dropNodePacket = (SchemaPacket)e.Node.Tag;
                SchemaPacket dropNodeParentPacket = (SchemaPacket)dropNodeParent.Tag;
                SchemaPacket selectedNodeParentPacket = (SchemaPacket)FNowSelectedNodeParent.Tag;

                if (dropNodePacket == null) return;
                if (dropNodeParentPacket == null) return;
                if (selectedNodeParentPacket == null) return;

                // A parent that has not been loaded from the server has no known child order, so
                // dropping into it is undone.
                if (!dropNodeParentPacket.ServerTryed) // 순서를 보장받지 못한 경우(Toad등의 툴을 이용하여 컬럼을 갱신등) 이동제한
                {
                    // A move back is the only undo. The queue is untouched, because nothing has
                    // been queued yet at this point.
                    FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                    return;
                }

                // 스키마 기준 이동
                if (dropNodePacket.SchemaCode != dropNodeParentPacket.SchemaCode)
                {
                    // This quick SchemaCode test rejects a drop into another schema before any
                    // ancestor walk runs.
                    FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                    return;
                }

                TreeListNode _schnode1 = null;
                TreeListNode _schNode2 = null;

                // Each lookup starts from null, because GetSchemaNode leaves the ref untouched
                // when nothing is found.
                GetSchemaNode(FNowSelectedNodeParent, ref _schnode1);
                // No schema above the source means the drop cannot be validated, so the node is
                // sent back.
                if (_schnode1 == null)
                {
                    FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                    return;
                }

                GetSchemaNode(dropNodeParent, ref _schNode2);
                if (_schNode2 == null)
                {
                    FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                    return;
                }

                // The schema nodes are compared by EntityCode, not by reference. Two distinct tree
                // nodes for the same schema still count as one.
                if (((SchemaPacket)_schnode1.Tag).EntityCode != ((SchemaPacket)_schNode2.Tag).EntityCode)
                {
                    FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                    return;
                }

                // 시스템 폴더 기준 이동
                _schnode1 = null;
                _schNode2 = null;
                // GetSystemFolderNode climbs past plain folders, so this compares the table, view
                // or relation folder at the root of each branch. For example, a table dragged from
                // a folder under the table folder into the view folder has different roots and is
                // sent back.
                GetSystemFolderNode(FNowSelectedNodeParent, ref _schnode1);
                if (_schnode1 == null)
                {
                    FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                    return;
                }

                GetSystemFolderNode(dropNodeParent, ref _schNode2);
                if (_schNode2 == null)
                {
                    FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                    return;
                }

                // Like the schema test, the folders are compared by EntityCode.
                if (((SchemaPacket)_schnode1.Tag).EntityCode != ((SchemaPacket)_schNode2.Tag).EntityCode)
                {
                    FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                    return;
                }

                // Only a folder can receive a dragged node; any other parent type sends the node
                // back.
                switch (dropNodeParentPacket.NodeTagType)
                {
                    // Only these four folder types accept a dragged node; the same set is what
                    // IsFolderSelected reports as a folder.
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                        // The new parent's code is kept for the local packet update after the two
                        // relation packets are queued.
                        targetCardinalityValue = ((SchemaPacket)dropNodeParent.Tag).EntityCode;

                        QueryDataPacket packet = null;
                        // The flag is reset here and is only ever read from the key handlers.
                        FControlKeyPressed = false;

                        //remove origin info
                        packet = new QueryDataPacket("MTX_META_RELATION", WorkType.Delete);
                        // The delete is keyed only on ENTITY_CODE, so every relation row for the
                        // node goes before the single new row is inserted. The two packets must
                        // stay in this order in the queue, or the insert would be deleted again.
                        packet.Columns.Add(new ColumnItem("ENTITY_CODE", dropNodePacket.EntityCode, ColumnType.String, true));
                        FTransactionCollection.DataPcketCollection.Add(packet);

                        //store relation info
                        packet = new QueryDataPacket("MTX_META_RELATION", WorkType.New);
                        // The new relation names the dragged node's code and the new parent's
                        // code, both with the flag that marks key fields elsewhere in this class.
                        packet.Columns.Add(new ColumnItem("ENTITY_CODE", dropNodePacket.EntityCode, ColumnType.String, true));
                        packet.Columns.Add(new ColumnItem("P_ENTITY_CODE", dropNodeParentPacket.EntityCode, ColumnType.String, true));
                        FTransactionCollection.DataPcketCollection.Add(packet);

                        NotifyOnQueryCollectionStatusChange(this, true);
                        // The packet is updated locally so later edits and deletes see the new
                        // parent before the batch is saved.
                        dropNodePacket.ParetnEntityCode = targetCardinalityValue;
                        e.Node.Tag = dropNodePacket;

                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN:
                    default:
                        // A drop onto any other parent, such as a table, schema or column, sends
                        // the node back to its source.
                        FSheet.MoveNode(e.Node, FNowSelectedNodeParent);
                        return;
                }
            }
            catch (Exception ex)
            {
                // When an exception is thrown here, no undo runs, so the node stays where it was
                // dropped.
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
        }
        #endregion
 
        #region FSheet_DoubleClick(object sender, EventArgs e)
        /// <summary>
        /// Asks the host to show the focused node with view type None. fnShowSchemaInfo skips the
        /// connection root.
        /// </summary>
        private void FSheet_DoubleClick(object sender, EventArgs e)
        {
            fnShowSchemaInfo(enObjectInfoViewType.None);
        }
        #endregion

        #region FSheet_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        /// <summary>
        /// Drag and edit permissions are tree-wide options. They are recomputed whenever the
        /// focused column changes, so they always match the focused node and column. For tables and
        /// schemas the Name column is read-only and Desc is editable. Plain folders allow both, and
        /// only they and table-like nodes can be dragged.
        /// </summary>
        private void FSheet_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            try
            {
                if (FSheet.FocusedNode == null) return;
                if (FSheet.FocusedNode.Tag == null) return;
                if (!(FSheet.FocusedNode.Tag is SchemaPacket)) return;

                // A change of focused column also makes the focused node the menu target and
                // refreshes the menu items for its type.
                SelectedNode = FSheet.FocusedNode;
                fnCheckMenuVisible();

                SchemaPacket packet = (SchemaPacket)FSheet.FocusedNode.Tag;
                switch (packet.NodeTagType)
                {
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_SCHEMA:
                        FSheet.OptionsBehavior.DragNodes = false;
                        FSheet.OptionsBehavior.Editable = false;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                        FSheet.OptionsBehavior.DragNodes = false;
                        // For example, with Desc focused on a schema, Editable becomes true;
                        // moving focus to Name makes it false again.
                        FSheet.OptionsBehavior.Editable = !"Name".Equals(e.Column.FieldName);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                        FSheet.OptionsBehavior.DragNodes = false;
                        FSheet.OptionsBehavior.Editable = false;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                        FSheet.OptionsBehavior.DragNodes = true;
                        FSheet.OptionsBehavior.Editable = !"Name".Equals(e.Column.FieldName);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                        FSheet.OptionsBehavior.DragNodes = true;
                        FSheet.OptionsBehavior.Editable = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN:
                        FSheet.OptionsBehavior.DragNodes = false;
                        FSheet.OptionsBehavior.Editable = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
        }
        #endregion

        #region _Sheet_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        private void _Sheet_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
        }
        #endregion

        #region fnCheckMenuVisible()
        /// <summary>
        /// Hides every menu item, then shows only those allowed for the selected node type. The
        /// host is told about each change through OnMenuItemStatusChange so its toolbar stays in
        /// step. An unknown or missing node leaves everything hidden.
        /// </summary>
        private void fnCheckMenuVisible()
        {
            SchemaPacket packet = null;
            try
            {
                // Everything is hidden first, so a missing node or Tag below leaves all items
                // hidden and the host notified with All.
                fnClearMenu();

                if (SelectedNode == null) return;
                if (SelectedNode.Tag == null) return;
                if (!(SelectedNode.Tag is SchemaPacket)) return;
                packet = (SchemaPacket)SelectedNode.Tag;

                switch (packet.NodeTagType)
                {
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_SCHEMA:
                        mc_NewSchema.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewSchema, true);
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                        mc_Delete.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Delete, true);
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        mc_SchemaColumnUpdate.Visible = true;
                        // Sub-items such as mc_ViewAuth are shown together with their parent
                        // mc_ViewDetail, because a sub-item can only be reached while its parent
                        // is visible.
                        mc_ViewAuth.Visible = true;
                        // The history item on schemas is offered only with catalog version 1,
                        // where mc_EffectCheck opens the change history.
                        if (Global.getServerOption("REPORT_CATALOG_VERSION") == "1")
                        {
                            mc_EffectCheck.Visible = true;
                        }
                        mc_ViewDetail.Visible = true;
                        // The update parent is shown so that mc_SchemaColumnUpdate can be reached.
                        // In catalog version 1, popMenu_Opening hides both again.
                        mc_UpdateExecute.Visible = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                        mc_Delete.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Delete, true);
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        // Tables and the view, link and relation group show the same item set.
                        mc_EffectCheck.Visible = true;
                        mc_ColumnUpdate.Visible = true;
                        mc_ViewAuth.Visible = true;
                        mc_ViewColumn.Visible = true;
                        mc_ViewData.Visible = true;
                        mc_ViewDetail.Visible = true;
                        mc_UpdateExecute.Visible = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                        mc_Delete.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Delete, true);
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        mc_EffectCheck.Visible = true;
                        mc_ColumnUpdate.Visible = true;
                        mc_ViewAuth.Visible = true;
                        mc_ViewColumn.Visible = true;
                        mc_ViewData.Visible = true;
                        mc_ViewDetail.Visible = true;
                        mc_UpdateExecute.Visible = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                        mc_NewFolder.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewFolder, true);
                        // NewTable and the two AddTable sub-items all open frmInputEntity, through
                        // mc_NewTable_Click and the sub-item handlers.
                        mc_NewTable.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewTable, true);
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        mc_ViewAuth.Visible = true;
                        mc_ViewDetail.Visible = true;
                        mc_NewSingleTable.Visible = true;
                        mc_NewEntityTable.Visible = true;
                        mc_AddTable.Visible = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                        mc_NewFolder.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewFolder, true);
                        mc_NewTable.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewTable, true);
                        mc_NewExtTable.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewExtTable, true);
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        mc_ViewAuth.Visible = true;
                        mc_ViewDetail.Visible = true;
                        mc_NewSingleTable.Visible = true;
                        mc_NewEntityTable.Visible = true;
                        mc_AddTable.Visible = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                        mc_NewFolder.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewFolder, true);
                        mc_NewTable.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewTable, true);
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        mc_NewExtTable.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewExtTable, true);
                        mc_ViewAuth.Visible = true;
                        mc_ViewDetail.Visible = true;
                        mc_NewSingleTable.Visible = true;
                        mc_NewEntityTable.Visible = true;
                        mc_AddTable.Visible = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                        // Of the folder types, only the plain folder offers Delete;
                        // mc_Delete_Click asks for confirmation before queuing its removal.
                        mc_Delete.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Delete, true);
                        mc_NewFolder.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewFolder, true);
                        mc_NewTable.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewTable, true);
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        mc_NewExtTable.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.NewExtTable, true);
                        mc_ViewAuth.Visible = true;
                        mc_ViewDetail.Visible = true;
                        mc_NewSingleTable.Visible = true;
                        mc_NewEntityTable.Visible = true;
                        mc_AddTable.Visible = true;
                        break;
                    // An extended table is the only type that offers ModExtTable, which opens the
                    // same form used to create it.
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        mc_ModExtTable.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.ModExtTable, true);
                        mc_Delete.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Delete, true);
                        mc_ViewAuth.Visible = true;
                        mc_ViewColumn.Visible = true;
                        mc_ViewData.Visible = true;
                        mc_EffectCheck.Visible = true;
                        mc_ViewDetail.Visible = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN:
                        mc_Refresh.Visible = true;
                        NotifyOnMenuItemStatusChange(enMenuType.Refresh, true);
                        mc_EffectCheck.Visible = true;
                        mc_ViewAuth.Visible = true;
                        mc_ViewDetail.Visible = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors here are only published, with no message box.
                Global.ExceptionHelper.Publish(ex);
            }
            finally {
                packet = null;
            }
        }
        #endregion

        #region _Sheet_MouseClick(object sender, MouseEventArgs e)
        /// <summary>
        /// The latest click's hit test, used to find the node under the mouse.
        /// </summary>
        private TreeListHitInfo FSheetHitInfo = null;
        /// <summary>
        /// A right click first makes the clicked node the only selection and the SelectedNode. That
        /// way the context menu acts on the clicked node even when focus is elsewhere.
        /// </summary>
        private void _Sheet_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // CalcHitInfo takes the click's tree coordinates. A click on empty space yields no
                // node, so no menu is shown.
                FSheetHitInfo = FSheet.CalcHitInfo(new Point(e.X, e.Y));
                if (FSheetHitInfo == null) return;
                if (FSheetHitInfo.Node == null) return;

                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    FSheet.Selection.Clear();
                    FSheet.Selection.Add(FSheetHitInfo.Node);
                    SelectedNode = FSheetHitInfo.Node;
                    // Update repaints the tree so the new selection is drawn before the menu opens
                    // over it.
                    FSheet.Update();
                    fnCheckMenuVisible();
                    if (SelectedNode != null)
                    {
                        // The menu is placed at a fixed offset from the click, measured in this
                        // control's coordinates rather than the tree's.
                        popMenu.Show(this, new Point(e.Location.X + 20, e.Location.Y + 20));
                    }
                }
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
        }
        #endregion

        #region _Sheet_KeyDown(object sender, KeyEventArgs e)
        /// <summary>
        /// Mirrors whether Ctrl was held at the last key event on the tree. KeyDown and KeyUp set
        /// it, and an accepted drag resets it.
        /// </summary>
        private bool FControlKeyPressed = false;
        /// <summary>
        /// Ctrl+S commits from the tree itself, so saving does not depend on the host's toolbar.
        /// </summary>
        private void _Sheet_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+S saves the queued batch straight from the tree.
            if(e.Control && e.KeyCode == Keys.S ) CommitTrans();
            FControlKeyPressed = e.Control;
        }
        #endregion

        private void FSheet_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // When Ctrl itself is released, e.Control is false, so the flag clears.
            FControlKeyPressed = e.Control;
        }
        #region _Sheet_AfterExpand(object sender, NodeEventArgs e)
        /// <summary>
        /// Each expand asks for children, but fnGetSubNodes returns early once the node is loaded.
        /// </summary>
        private void _Sheet_AfterExpand(object sender, NodeEventArgs e)
        {
            fnGetSubNodes(e.Node);
        }
        #endregion

        #region fnGetSubNodes(TreeListNode node)
        /// <summary>
        /// Starts an asynchronous server fetch of the node's children. The reply arrives in
        /// CoreConnection_OnExecuteComplete. The fetch is skipped when ServerTryed is already true,
        /// so callers that want a reload set it to false first. The node becomes SelectedNode, so
        /// the reply handler restores focus to it.
        /// </summary>
        private void fnGetSubNodes(TreeListNode node)
        {
            if (node == null) return;
            if (node.Tag == null) { return; }
            try
            {
                if (!(node.Tag is SchemaPacket)) return;
                SelectedNode = node;
                SchemaPacket packet = (SchemaPacket)node.Tag;
                // A fresh key is assigned before the ServerTryed check, so even a skipped fetch
                // changes PacketKey.
                packet.PacketKey = Global.CoreConnection.GetUniqueKey("PKT");
                if (packet.ServerTryed) return;
                switch (packet.NodeTagType)
                {
                    // Each fetching case binds the packet to the node and stores it back before
                    // the request, because the reply handler finds the node again through
                    // packet.BindTarget.
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_SCHEMA:
                        packet.BindTarget = node;
                        // NodeTagType is set to the value it already holds, so it does not change.
                        packet.NodeTagType = enMetaType.SYSTEM_FOLDER_SCHEMA;
                        node.Tag = packet;

                        // The progress bar shown here is hidden by the reply handler after the
                        // children are appended or an error arrives, or by the catch at the end of
                        // this method.
                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        // Only one tree request is tracked at a time. A new expand before the
                        // previous reply replaces FReturnPacketSubItem.
                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalItemList(Global, packet);
                        // The host receives the request's ReturnPacket, which
                        // CoreConnection_OnExecuteComplete will later match against completions.
                        NotifyOnWebQueryStarted(this, FReturnPacketSubItem);
                        break;
                    // Links and business relations fetch columns, like tables. Unlike the other
                    // branches, this one raises no web-query-started event.
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                    // Links and business relations ask for column info, so their replies go to
                    // fnAppendNodeByReturnPacketColumn.
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                        packet.BindTarget = node;
                        node.Tag = packet;
                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalSchemaColumnInfo(Global, packet);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.RUBRIC_TREE_NODE_TABLE_NEW;
                        node.Tag = packet;

                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalSchemaColumnInfo(Global, packet);
                        break;
                    // Tables, views and extended tables also fetch column info, matching the
                    // column route in the reply handler.
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.RUBRIC_TREE_NODE_TABLE;
                        node.Tag = packet;

                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalSchemaColumnInfo(Global, packet);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW;
                        node.Tag = packet;

                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalSchemaColumnInfo(Global, packet);
                        break;
                    // Folder and schema cases fetch the item list, and the reply is parsed by
                    // fnAppendNodeByReturnPacket.
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION;
                        node.Tag = packet;

                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalItemList(Global, packet);
                        NotifyOnWebQueryStarted(this, FReturnPacketSubItem);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.SYSTEM_FOLDER_TABLE_NEW;
                        node.Tag = packet;

                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalItemList(Global, packet);
                        NotifyOnWebQueryStarted(this, FReturnPacketSubItem);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.SYSTEM_FOLDER_CUBE;
                        node.Tag = packet;

                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalItemList(Global, packet);
                        NotifyOnWebQueryStarted(this, FReturnPacketSubItem);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA;
                        node.Tag = packet;

                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalItemList(Global, packet);
                        NotifyOnWebQueryStarted(this, FReturnPacketSubItem);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.SYSTEM_FOLDER;
                        node.Tag = packet;

                        Global.ProgressBar.ShowProgressBar(this, null);
                        Global.ProgressBar.EnableUserCancel = true;

                        FReturnPacketSubItem = BizFactory.GetBizObject(Global).GetLogicalItemList(Global, packet);
                        NotifyOnWebQueryStarted(this, FReturnPacketSubItem);
                        break;
                    // These types have no children to fetch. ServerTryed is left as it was, and no
                    // request becomes pending.
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CUBE:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CHART_LINE:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // If starting the request fails, this hides the progress bar shown just before the
                // call.
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
            }
        }
        #endregion

        #region btnQuery_Click(object sender, EventArgs e)
        /// <summary>
        /// The search button is a PictureBox, so its Click event starts the search.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            fnSearchItems();
        }
        #endregion
        #region txtKeyWord_KeyDown(object sender, KeyEventArgs e)
        private void txtKeyWord_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the keyword box runs the same search as the button.
            if (e.KeyCode == Keys.Return)
            {
                fnSearchItems();
            }
        }
        #endregion
        /// <summary>
        /// Sends the trimmed keyword as an asynchronous search for the connection's linked SID.
        /// Results arrive in CoreConnection_OnExecuteComplete. An empty keyword only shows a
        /// message and puts focus back on the box.
        /// </summary>
        private void fnSearchItems()
        {
            try
            {  
                // Surrounding spaces are trimmed, so a keyword made only of spaces counts as
                // empty.
                string keyword = txtKeyWord.Text.Trim();
                if (string.IsNullOrEmpty(keyword))
                {
                    MsgBox.Information(Global.ReourceHelper.GetString("MSG_SEARCH_KEYWORD_MUST_INPUT"), this);
                    txtKeyWord.Select ();
                    return ;
                }

                // The tab switches before the request is sent, so results appear in view when the
                // reply arrives.
                FTabControl.SelectedTabPage = FTabPageSearch;
                // The search covers Global.getMetaLinkSID of the connection SID, not the SID
                // itself. Each search replaces FSearchPacket, so only the latest search is
                // tracked.
                FSearchPacket = BizFactory.GetBizObject(Global).GetLogicalSchemaSearchInfo(Global, Global.getMetaLinkSID(FConnectionInfo.SID), keyword);
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
        }

        #region FSheetSearch_OnDataAreaClick(int Row, int Col)
        /// <summary>
        /// Turns the clicked search row into a SchemaPacket and hands it to the host. Only the
        /// type, code, comment and source are filled. Codes outside the list leave NodeTagType at
        /// its default.
        /// </summary>
        void FSheetSearch_OnDataAreaClick(int Row, int Col)
        {
            // An empty grid can still raise clicks, so they are ignored here.
            if (FSheetSearch.__CurrentView.RowCount < 1) return;
            try
            {
                SchemaPacket sPacket = new SchemaPacket();

                // The cell is read back as a string, so the int stored by the reply handler
                // becomes digits again, such as "6".
                switch (FSheetSearch.__GetRowCellValueSTR(Row, FLD_NAME_TYPE))
                {
                    case "1":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE;
                        break;
                    case "2":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW;
                        break;
                    case "3":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK;
                        break;
                    case "4":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CUBE;
                        break;
                    case "5":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CHART_LINE;
                        break;
                    case "6":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW;
                        break;
                    case "7":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN;
                        break;
                    case "8":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA;
                        break;
                    case "9":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER;
                        break;
                    case "10":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN;
                        break;
                    case "11":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW;
                        break;
                    case "12":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE;
                        break;
                    case "13":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION;
                        break;
                    case "33":
                        sPacket.NodeTagType = QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION;
                        break;
                }
                // Only these three values and the type are filled. Schema, DBMS and parent codes
                // keep their defaults.
                sPacket.EntityCode = FSheetSearch.__GetRowCellValueSTR(Row, FLD_NAME_CODE);
                sPacket.EntityComment = FSheetSearch.__GetRowCellValueSTR(Row, FLD_NAME_DESC);
                sPacket.EntitySource = FSheetSearch.__GetRowCellValueSTR(Row, FLD_NAME_SOURCE);

                // The host receives a new packet that is not bound to any tree node.
                NotifyOnSelectedSchemaChange(this, sPacket);
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
            }
        }
        #endregion

        #region mc_NewEntityTable_Click(object sender, EventArgs e)
        /// <summary>
        /// Opens the table insert form under the selected node. The form adds its statements to
        /// FTransactionCollection, so nothing is saved until CommitTrans. The query type comes from
        /// the nearest system folder above, and Table is the default when that folder is a plain
        /// one.
        /// </summary>
        private void mc_NewEntityTable_Click(object sender, EventArgs e)
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null) return;

            frmInputEntity frm = null ;
            try
            {
                TreeListNode systemFolderNode = null;
                GetSystemFolderNode(SelectedNode, ref systemFolderNode);
                // Without a table, view or relation folder above, the form is not offered.
                if (systemFolderNode == null) return;

                // The casts need SchemaPacket tags on both nodes; the null checks above and below
                // cover only missing values.
                SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                SchemaPacket systemFolderNodePacket = (SchemaPacket)systemFolderNode.Tag;

                if (packet == null || systemFolderNodePacket == null) return;
                // ParentCode is the selected node's entity code, so the new table goes under that
                // node. The form adds its statements to the shared queue it is given.
                frm = new frmInputEntity(Global);
                frm.ParentCode = packet.EntityCode;
                frm.QueryDataCollection = FTransactionCollection;
                frm.SchemaCode = packet.SchemaCode;
                frm.ConnectionInfo = FConnectionInfo;

                if (systemFolderNodePacket.NodeTagType == enMetaType.SYSTEM_FOLDER_TABLE_NEW) frm.QueryType = enTableViewType.Table;
                else if (systemFolderNodePacket.NodeTagType == enMetaType.SYSTEM_FOLDER_CUBE) frm.QueryType = enTableViewType.View;
                else if (systemFolderNodePacket.NodeTagType == enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION) frm.QueryType = enTableViewType.Business_Relation;
                else frm.QueryType = enTableViewType.Table;

                // Cancel leaves the tree unchanged; any statements the form queued stay in the
                // queue.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // False is sent even though the form may have queued packets; the host keeps
                    // its own save state.
                    NotifyOnQueryCollectionStatusChange(this, false);
                    // Reloads the node so the new item appears; the reload shows only rows already
                    // on the server.
                    packet.ServerTryed = false;
                    // ServerTryed is cleared before fnGetSubNodes, which would otherwise return
                    // early without fetching.
                    SelectedNode.Tag = packet;
                    fnGetSubNodes(SelectedNode);
                }
                systemFolderNode = null;
                packet = null;
                systemFolderNodePacket = null;
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
            }
            finally
            {
                // The form is disposed in finally, so it is released whether it returned OK, was
                // cancelled or threw.
                if (frm != null) frm.Dispose();
                frm = null;
            }
        }
        #endregion
         #region mc_NewSingleTable_Click(object sender, EventArgs e)
        /// <summary>
        /// Opens the entity insert form under the selected node. DbmsCode is taken from the
        /// connection key. On OK the node is reloaded from the server.
        /// </summary>
        private void mc_NewSingleTable_Click(object sender, EventArgs e)
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null) return;

            frmInputEntity frm = null;
            try
            {
                TreeListNode systemFolderNode = null;
                GetSystemFolderNode(SelectedNode, ref systemFolderNode);
                // As in mc_NewEntityTable_Click, a table, view or relation folder must sit above
                // the node, although the folder's type is not used here.
                if (systemFolderNode == null) return;

                SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                SchemaPacket systemFolderNodePacket = (SchemaPacket)systemFolderNode.Tag;

                if (packet == null || systemFolderNodePacket == null) return;

                frm = new frmInputEntity(Global);

                frm.ParentCode = packet.EntityCode;
                frm.QueryDataCollection = FTransactionCollection;
                frm.SchemaCode = packet.SchemaCode;
                frm.ConnectionInfo = FConnectionInfo;
                // Unlike the entity table path, QueryType is not set here, so the form keeps its
                // own default.
                frm.DbmsCode = FConnectionInfo.Key;
                              
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    NotifyOnQueryCollectionStatusChange(this, false);
                    packet.ServerTryed = false;
                    SelectedNode.Tag = packet;
                    fnGetSubNodes(SelectedNode);
                }
                systemFolderNode = null;
                packet = null;
                systemFolderNodePacket = null;
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
            }
            finally
            {
                if (frm != null) frm.Dispose();
                frm = null ;
            }
        }
        #endregion
 
        private void mc_NewExtField_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Public so the host can trigger the same reload. RefreshData acts on the focused node,
        /// not on SelectedNode.
        /// </summary>
        public void mc_Refresh_Click(object sender, EventArgs e)
        {
            RefreshData();
        }
        #region mc_NewExtTable_Click(object sender, EventArgs e)
        /// <summary>
        /// Opens the extended table form under the selected node; it only needs some system folder
        /// above it.
        /// </summary>
        public void mc_NewExtTable_Click(object sender, EventArgs e)
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null) return;

            frmExtendTableInsert frm = null;
            try
            {
                TreeListNode tableFolderNode = null;
                GetSystemFolderNode(SelectedNode, ref tableFolderNode);

                // The folder found above only decides whether the form opens; its packet is not
                // passed on to the form.
                if (tableFolderNode == null) return;
                SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                SchemaPacket tableFolderNodePacket=((SchemaPacket)tableFolderNode.Tag);

                if (packet == null) return;
                frm = new frmExtendTableInsert(Global);

                frm.ParentCode = packet.EntityCode;
                frm.ConnectionInfo = FConnectionInfo;

                frm.QueryDataCollection = FTransactionCollection;
                frm.SchemaCode = packet.SchemaCode;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    NotifyOnQueryCollectionStatusChange(this, false);
                    packet.ServerTryed = false;
                    SelectedNode.Tag = packet;
                    fnGetSubNodes(SelectedNode);
                }
                tableFolderNode = null;
                packet = null;
                tableFolderNodePacket = null;
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
            }
            finally
            {
                if (frm != null) frm.Dispose();
                frm = null;
            }
        }
        #endregion
        #region mc_ModExtTable_Click(object sender, EventArgs e)
        /// <summary>
        /// Edits an existing extended table. The parent node's code is passed as ParentCode. On OK
        /// the parent is reloaded so the changed table is rebuilt.
        /// </summary>
        public void mc_ModExtTable_Click(object sender, EventArgs e)
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null) return;
            frmExtendTableInsert frm = null;
            try
            {
                SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                // ParentNode is read with no null check. The item is offered only for extended
                // table nodes, which are built under a parent by the reply handlers.
                SchemaPacket parentPacket = (SchemaPacket)SelectedNode.ParentNode.Tag;
                if (packet == null || parentPacket == null) return;
                frm = new frmExtendTableInsert(Global);
                
                frm.ParentCode = parentPacket.EntityCode;
                frm.ConnectionInfo = FConnectionInfo;
                frm.QueryDataCollection = FTransactionCollection;
                frm.SchemaCode = packet.SchemaCode;
                // Passing EntityCode is what sets this call apart from mc_NewExtTable_Click, which
                // opens the same form without it.
                frm.EntityCode = packet.EntityCode;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    NotifyOnQueryCollectionStatusChange(this, false);
                    parentPacket.ServerTryed = false;
                    SelectedNode.Tag = parentPacket;
                    // The parent is reloaded rather than the table, so the table node itself is
                    // rebuilt from the server.
                    fnGetSubNodes(SelectedNode.ParentNode);
                }
                
                packet = null;
                parentPacket = null;
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
            }
            finally
            {
                if (frm != null) frm.Dispose();
                frm = null;
            }
        }
        #endregion
        #region mc_ModExtTable2_Click(object sender, EventArgs e)
        /// <summary>
        /// Same edit started from a search row. The tree is not reloaded here.
        /// </summary>
        public void mc_ModExtTable2_Click(object sender, EventArgs e)
        {
            if (FSheetSearch.__CurrentRow == null) return;
        
            frmExtendTableInsert frm = null;
            try
            {                
                frm = new frmExtendTableInsert(Global);

                // The search row's hidden PARENT_ENTITY_CODE and SCHEMA_NAME take the place of the
                // tree parent and the node packet used by mc_ModExtTable_Click.
                frm.ParentCode = FSheetSearch.__CurrentRow["PARENT_ENTITY_CODE"].ToString();
                frm.ConnectionInfo = FConnectionInfo;
                frm.QueryDataCollection = FTransactionCollection;
                frm.SchemaCode = FSheetSearch.__CurrentRow[FLD_SCHEMA_NAME].ToString();
                frm.EntityCode = FSheetSearch.__CurrentRow[FLD_NAME_CODE].ToString();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    NotifyOnQueryCollectionStatusChange(this, false);
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
            }
            finally
            {
                if (frm != null) frm.Dispose();
                frm = null;
            }
        }
        #endregion
        /// <summary>
        /// Impact check for the selected tree node. With catalog version 1, schemas open the change
        /// history window without a modal wait. Objects and columns list the reports that use them,
        /// and folders do nothing. Otherwise the older form opens with the comment as name; folders
        /// and schemas return without showing it.
        /// </summary>
        private void mc_EffectCheck_Click(object sender, EventArgs e)
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null) return;
            if (Global.getServerOption("REPORT_CATALOG_VERSION") == "1")
            {
                try
                {
                    SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                    if (packet == null) return;

                    switch (packet.NodeTagType)
                    {
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CUBE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CHART_LINE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_VIEW:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                            Effect.frmMetaAttributeUseReports frm = new Effect.frmMetaAttributeUseReports(Global);
                            frm.EntityList = new BaseItemCollection();
                            frm.EntityList.Add(packet.EntityCode, packet.EntityLogicalName);
                            frm.EffectCheckCategory = Meta.UserControl.Effect.enEffectCheckCategory.Entity;
                            frm.ShowDialog(this);
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN:
                            Effect.frmMetaAttributeUseReports clcolumn = new Effect.frmMetaAttributeUseReports(Global);
                            clcolumn.EntityList = new BaseItemCollection();
                            clcolumn.EntityList.Add(packet.EntityCode, packet.EntityLogicalName);
                            clcolumn.EffectCheckCategory = Meta.UserControl.Effect.enEffectCheckCategory.Attribute;
                            clcolumn.ShowDialog(this);
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_SCHEMA:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                            break;
                        // The history window gets the packet's DBMSSID and SchemaCode plus the
                        // connection key. Show with an owner is modeless, so the window stays open
                        // while work continues in the tree.
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                            // 스키마 정보 이력조회기능 제공
                            new Effect.frmTableChangeMain(this.Global) { DBMS_SID = packet.DBMSSID, SCHEMA_NAME = packet.SchemaCode, CONN_CODE = FConnectionInfo.Key }.Show(this);
                            return;
                    }
                }
                catch (Exception ex)
                {
                    MsgBox.Error(ex, this);
                    Global.ExceptionHelper.Publish(ex);
                }
            }
            else
            {
                IxriRia.Meta.UserControl.Forms.frmEffectCheck frmEffectCheck = null;
                try
                {
                    SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                    if (packet == null) return;
                    frmEffectCheck = new IxriRia.Meta.UserControl.Forms.frmEffectCheck(Global);
                    switch (packet.NodeTagType)
                    {
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CUBE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CHART_LINE:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_VIEW:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:
                            frmEffectCheck.EntityCode = packet.EntityCode;
                            // The older form receives EntityComment as its display name, while the
                            // catalog path passes EntityLogicalName.
                            frmEffectCheck.EntityName = packet.EntityComment ;
                            frmEffectCheck.ColumnCode = null;
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN:
                            frmEffectCheck.ColumnCode = packet.EntityCode;
                            frmEffectCheck.EntityName =packet.EntityComment;
                            frmEffectCheck.EntityCode = packet.EntityCode;
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_SCHEMA:
                        case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                        case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                            return;
                    }
                    if (frmEffectCheck.ShowDialog(this) == DialogResult.OK)
                    {
                    }
                    frmEffectCheck = null;
                }
                catch (Exception ex)
                {
                    MsgBox.Error(ex, this);
                    Global.ExceptionHelper.Publish(ex);
                }
            }
        }

        #region mc_ColumnUpdate_Click(object sender, EventArgs e)
        /// <summary>
        /// Asks the server to refresh one object's column metadata right away, not through the
        /// batch. On success the node's children are reset to a placeholder and then fetched again.
        /// </summary>
        private void mc_ColumnUpdate_Click(object sender, EventArgs e)
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null)
            {
                return;
            }
            try
            {
                SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                if (packet == null) return;
            
                // Only an OK answer continues; any other answer leaves before the server is
                // contacted.
                if (!(MsgBox.Question(Global.ReourceHelper.GetString("MSG_CONFIRM_TABLE_COLUMN_UPDATE"), this) == DialogResult.OK)) return ;
                Global.ProgressBar.ShowProgressBar(this, null);
                Global.ProgressBar.SetProgressStatus("STATUS_COLUMN_UPDATE"); //컬럼정보 갱신 중 >>> "STATUS_COLUMN_UPDATE"
               
                // The server's ErrorMessage is read as soon as this call returns, and the reload
                // below starts right after.
                ReturnPacket rtnPacket = BizFactory.GetBizObject(Global).UpdateColumnInfo(Global, FConnectionInfo.Key, packet.SchemaCode, packet.EntitySource, packet.EntityCode,packet.NodeTagType, null, true);
                if (!string.IsNullOrEmpty(rtnPacket.ErrorMessage))
                {
                    Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), rtnPacket.ErrorMessage,this);
                    return;
                }


                // The placeholder replaces the current children before the reload, so old columns
                // are not left on screen while the new ones load.
                fnAppendLoadingNode(SelectedNode);
                SelectedNode.ExpandAll();

                // ServerTryed has to be false before fnGetSubNodes, or that method would return
                // early and keep the placeholder.
                packet.ServerTryed = false;
                SelectedNode.Tag = packet;

                fnGetSubNodes(SelectedNode);
                // The completion message appears once the reload request is sent; the new children
                // arrive later through the completion handler.
                Global.ProgressBar.HideProgressBar();
                MsgBox.Information(Global.ReourceHelper.GetString("MSG_PROCESS_COMPLETE"), this); // 처리가 완료되었습니다.
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
            }
        }
        #endregion
        #region mc_SchemaColumnUpdate_Click(object sender, EventArgs e)
        /// <summary>
        /// Same as the column update, but for every object in the schema identified by SID and
        /// schema code.
        /// </summary>
        private void mc_SchemaColumnUpdate_Click(object sender, EventArgs e)
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null)
            {
                return;
            }
            try
            {
                SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                if (packet == null) return;

                if (!(MsgBox.Question(Global.ReourceHelper.GetString("MSG_CONFIRM_SCHEMA_COLUMN_UPDATE"), this) == DialogResult.OK)) return;
                Global.ProgressBar.ShowProgressBar(this, null);
                Global.ProgressBar.SetProgressStatus("STATUS_COLUMN_UPDATE"); //컬럼정보 갱신 중 >>> "STATUS_COLUMN_UPDATE"

                // The schema-wide update is keyed by the packet's SID and schema code plus the
                // connection key.
                ReturnPacket rtnPacket = BizFactory.GetBizObject(Global).UpdateSchemaColumnInfo(Global, packet.DBMSSID, packet.SchemaCode, FConnectionInfo.Key);
                if (!string.IsNullOrEmpty(rtnPacket.ErrorMessage))
                {
                    Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), rtnPacket.ErrorMessage, this);
                    return;
                }


                fnAppendLoadingNode(SelectedNode);
                SelectedNode.ExpandAll();

                packet.ServerTryed = false;
                SelectedNode.Tag = packet;

                fnGetSubNodes(SelectedNode);
                Global.ProgressBar.HideProgressBar();
                MsgBox.Information(Global.ReourceHelper.GetString("MSG_PROCESS_COMPLETE"), this); // 처리가 완료되었습니다.
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
            }
        }
        #endregion
       
        #region mc_NewTable_Click(object sender, EventArgs e)
        /// <summary>
        /// Runs the same action as the entity table sub-item.
        /// </summary>
        public void mc_NewTable_Click(object sender, EventArgs e)
        {
            mc_NewEntityTable_Click(sender, e);
        }
        #endregion

        #region mc_NewSchema_Click(object sender, EventArgs e)
        /// <summary>
        /// Opens the schema insert form from the selected node, passing only the connection and the
        /// queue; on OK the node is reloaded.
        /// </summary>
        public void mc_NewSchema_Click(object sender, EventArgs e)
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null) return;
            frmPhysicalSchemaInsert frm = null;
            try
            {
                SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                if (packet == null) return;
                frm = new frmPhysicalSchemaInsert(Global);
                frm.ConnectionInfo = this.ConnectionInfo;
                frm.QueryDataCollection = FTransactionCollection;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    NotifyOnQueryCollectionStatusChange(this, false);
                    packet.ServerTryed = false;
                    SelectedNode.Tag = packet;
                    fnGetSubNodes(SelectedNode);
                }
                packet = null;
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
            }
            finally
            {
                if (frm != null) frm.Dispose();
                frm = null;
            }
        }
        #endregion
        #region mc_Delete_Click(object sender, EventArgs e)
        /// <summary>
        /// Queues deletes for the first selected node, or the focused node when nothing is
        /// selected, and removes it from the tree at once. The server rows stay until CommitTrans.
        /// Schemas and plain folders ask for confirmation first.
        /// </summary>
        public void mc_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                // A selected node takes priority over the focused one. A right click resets the
                // selection to the clicked node, so it decides the target.
                TreeListNode targetNode = FSheet.FocusedNode;

                if (FSheet.Selection.Count > 0)
                {
                    targetNode = FSheet.Selection[0];
                }

                if (targetNode == null) return;

                if (targetNode.Tag == null) return;
                if (!(targetNode.Tag is SchemaPacket)) return;

                SchemaPacket packet = (SchemaPacket)targetNode.Tag;
                if (packet == null) return;
                // Only schemas and plain folders ask first, because removing them also queues
                // deletes for their contents.
                if (packet.NodeTagType == enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA ||
                    packet.NodeTagType == enMetaType.SYSTEM_FOLDER)
                {
                    if (!(MsgBox.Question(
                            Global.ReourceHelper.GetString(
                                "MSG_SCHEMA_DELETE_QUESTION",
                                packet.EntityLogicalName), this) == DialogResult.OK))
                        return;
                }
                switch (packet.NodeTagType)
                { 
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_VIEW:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_LINK:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA:
                    case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_BUSINESS_RELATION:        
                        // Statements are queued before the node is removed, because
                        // fnDeleteSubNodes walks the node's loaded children in the tree.
                        fnDeleteSubNodes(targetNode);
                        NotifyOnQueryCollectionStatusChange(this, true);
                        FSheet.Nodes.Remove(targetNode);
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CUBE:
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_CHART_LINE:
                    // Cubes, chart lines and extended columns are neither queued nor removed.
                    case QueryBuilder.Diagram.Info.enMetaType.RUBRIC_TREE_NODE_TABLE_NEW_COLUMN:            
                        break;
                }
                packet = null;
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally 
            {
            }
        }
        #endregion

        #region fnDeleteSubNodes(TreeListNode node)
        /// <summary>
        /// Recursively queues delete statements into FTransactionCollection for a node and all of
        /// its loaded children. Nothing is sent to the server here; the statements run on
        /// CommitTrans. The connection root and plain columns queue nothing themselves, but their
        /// children are still walked. Only children currently in the tree are visited. Unexpanded
        /// branches hold just the loading placeholder, which has no Tag and is skipped.
        /// </summary>
        private void fnDeleteSubNodes(TreeListNode node)
        {
            SchemaPacket tblPacket = null;
            QueryDataPacket qPacket = null;
            try
            {
                if (node == null) return;
                if (node.Tag == null) return;

                if (node.Tag is SchemaPacket)
                {
                    tblPacket= (SchemaPacket)node.Tag;

                    // Every other type queues its own statements, then its children are walked
                    // below.
                    if (tblPacket.NodeTagType != enMetaType.SYSTEM_FOLDER_SCHEMA &&
                        tblPacket.NodeTagType != enMetaType.RUBRIC_TREE_NODE_TABLE_COLUMN)
                    {
                            // Schema code and SID are quoted before being spliced into the SQL
                            // literals below.
                            string schemaCode = fnSqlQuote(tblPacket.SchemaCode);
                            string dbmsSid = fnSqlQuote(tblPacket.DBMSSID);
                            // A schema is removed by set-based statements that match SCHEMA_NAME
                            // and DBMS_SID. Child rows go first: authorities, relations in both
                            // directions, attributes, then the objects themselves. Finally the
                            // schema's own object row is deleted by key.
                            if (tblPacket.NodeTagType == enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA)
                            {
                                // 권한 삭제
                                qPacket = new QueryDataPacket("all relation delete", WorkType.Query);
                                // Removes the shared authority rows that point at any object in
                                // the schema.
                                qPacket.TableName =
                                    @"DELETE FROM MTX_META_AUTHORITY " +
                                    @"WHERE AUTH_OBJECT_CODE IN " +
                                    @" (SELECT ENTITY_CODE FROM MTX_META_OBJECT " +
                                    @"  WHERE SCHEMA_NAME = '" + schemaCode + @"' " +
                                    @"    AND DBMS_SID    = '" + dbmsSid + @"' )" +
                                    @" AND AUTH_SUBJECT_CODE = '" + BIConstants.AUTHORITY_ALL_CODE + @"' ";
                                // These statements carry their SQL text in TableName under
                                // WorkType.Query. Each is appended as soon as it is built, which
                                // fixes the run order.
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                // 권한 삭제
                                qPacket = new QueryDataPacket("all relation delete", WorkType.Query);
                                // Same cleanup for authority rows that point at the columns of
                                // those objects.
                                qPacket.TableName =
                                    @"DELETE FROM MTX_META_AUTHORITY " +
                                    @"WHERE AUTH_OBJECT_CODE IN " +
                                    @" ( " +
                                    @"    SELECT  ATTR_CODE FROM MTX_META_ATTR WHERE ENTITY_CODE IN " +
                                    @"    ( " +
                                    @"      SELECT ENTITY_CODE FROM MTX_META_OBJECT " +
                                    @"      WHERE SCHEMA_NAME = '" + schemaCode + @"' " +
                                    @"        AND DBMS_SID    = '" + dbmsSid + @"' " +
                                    @"    ) " +
                                    @" ) " +
                                    @" AND AUTH_SUBJECT_CODE = '" + BIConstants.AUTHORITY_ALL_CODE + @"' ";
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                // 관계 삭제
                                qPacket = new QueryDataPacket("all relation delete", WorkType.Query);
                                // Relation rows are removed whether the schema's objects appear as
                                // child or as parent.
                                qPacket.TableName =
                                    @"DELETE FROM MTX_META_RELATION " +
                                    @"WHERE ENTITY_CODE IN " +
                                    @" (SELECT ENTITY_CODE FROM MTX_META_OBJECT " +
                                    @"  WHERE SCHEMA_NAME ='" + schemaCode + @"' " +
                                    @"   AND  DBMS_SID    ='" + dbmsSid + @"' " +
                                    @" ) " +
                                    @" OR  P_ENTITY_CODE IN " +
                                    @" (SELECT ENTITY_CODE FROM MTX_META_OBJECT " +
                                    @"  WHERE SCHEMA_NAME ='" + schemaCode + @"' " +
                                    @"   AND  DBMS_SID    ='" + dbmsSid + @"' " +
                                    @" ) ";
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                // 관계 삭제
                                qPacket = new QueryDataPacket("all relation delete", WorkType.Query);
                                // The same two-way relation cleanup for rows keyed by column
                                // codes.
                                qPacket.TableName =
                                    @"DELETE FROM MTX_META_RELATION " +
                                    @"WHERE ENTITY_CODE IN " +
                                    @" ( " +
                                    @"    SELECT  ATTR_CODE FROM MTX_META_ATTR WHERE ENTITY_CODE IN " +
                                    @"    ( " +
                                    @"      SELECT ENTITY_CODE FROM MTX_META_OBJECT " +
                                    @"      WHERE SCHEMA_NAME ='" + schemaCode + @"' " +
                                    @"        AND  DBMS_SID    ='" + dbmsSid + @"' " +
                                    @"    ) " +
                                    @" ) " +
                                    @" OR  P_ENTITY_CODE IN " +
                                    @" ( " +
                                    @"    SELECT  ATTR_CODE FROM MTX_META_ATTR WHERE ENTITY_CODE IN " +
                                    @"    ( " +
                                    @"      SELECT ENTITY_CODE FROM MTX_META_OBJECT " +
                                    @"      WHERE SCHEMA_NAME ='" + schemaCode + @"' " +
                                    @"        AND  DBMS_SID    ='" + dbmsSid + @"' " +
                                    @"    ) " +
                                    @" ) ";
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                // 칼럼 삭제
                                qPacket = new QueryDataPacket("Attribute delete", WorkType.Query);
                                // Attributes are removed before the objects, because this subquery
                                // finds them through the MTX_META_OBJECT rows that the next
                                // statement deletes.
                                qPacket.TableName =
                                    @" DELETE FROM MTX_META_ATTR WHERE ENTITY_CODE IN " +
                                    @" (SELECT ENTITY_CODE FROM MTX_META_OBJECT " +
                                    @"  WHERE SCHEMA_NAME ='" + schemaCode + @"' " +
                                    @"   AND  DBMS_SID    ='" + dbmsSid + @"'" +
                                    @")";
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                // 테이블 삭제
                                qPacket = new QueryDataPacket("MTX_META_OBJECT", WorkType.Query);
                                // The object rows go after every statement whose subquery reads
                                // them, so those subqueries still find their targets.
                                qPacket.TableName =
                                    @"DELETE FROM MTX_META_OBJECT " +
                                    @" WHERE SCHEMA_NAME ='" + schemaCode + @"' " +
                                    @"  AND DBMS_SID  ='" + dbmsSid + @"' ";
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                // The schema node's own object row may not match the
                                // SCHEMA_NAME/DBMS_SID filter above, so it is deleted by its key
                                // as well.
                                qPacket = new QueryDataPacket("MTX_META_OBJECT", WorkType.Delete);
                                // Deleted by key, like the single-object path, with the same key
                                // flag on ENTITY_CODE.
                                qPacket.Columns.Add(new ColumnItem("ENTITY_CODE", tblPacket.EntityCode, ColumnType.String, true));
                                FTransactionCollection.DataPcketCollection.Add(qPacket);
                            }
                            else
                            {
                                // For a single object, its shared authority row and its object row
                                // are removed by key.
                                qPacket = new QueryDataPacket("MTX_META_AUTHORITY", WorkType.Delete);
                                // AUTHORITY_ALL_CODE is the only subject matched, so authority
                                // rows for other subjects are not deleted by this statement.
                                qPacket.Columns.Add(new ColumnItem("AUTH_SUBJECT_CODE", BIConstants.AUTHORITY_ALL_CODE, ColumnType.String, true));
                                qPacket.Columns.Add(new ColumnItem("AUTH_OBJECT_CODE", tblPacket.EntityCode, ColumnType.String, true));
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                qPacket = new QueryDataPacket("MTX_META_OBJECT", WorkType.Delete);
                                qPacket.Columns.Add(new ColumnItem("ENTITY_CODE", tblPacket.EntityCode, ColumnType.String, true));
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                // Also removes every object that has this entity as relation
                                // parent, which covers folder contents that were never loaded into
                                // the tree.
                                qPacket = new QueryDataPacket("child delete", WorkType.Query);
                                // The child delete reads MTX_META_RELATION, so it has to run
                                // before any relation rows for this parent are removed.
                                qPacket.TableName = @" DELETE FROM MTX_META_OBJECT WHERE ENTITY_CODE IN (" +
                                  @"     SELECT ENTITY_CODE FROM MTX_META_RELATION" +
                                  @"    WHERE P_ENTITY_CODE = '" + fnSqlQuote(tblPacket.EntityCode) + @"' )  ";
                                FTransactionCollection.DataPcketCollection.Add(qPacket);

                                // Then its attribute rows are removed by entity code.
                                qPacket = new QueryDataPacket("MTX_META_ATTR", WorkType.Delete); //칼럼삭제
                                // Keyed by the entity's own code, so all of its attribute rows are
                                // removed.
                                qPacket.Columns.Add(new ColumnItem("ENTITY_CODE", tblPacket.EntityCode, ColumnType.String, true));
                                FTransactionCollection.DataPcketCollection.Add(qPacket);
                            }

                            // Raised once for each node that queues statements, so deleting a
                            // folder with loaded children notifies the host several times.
                            NotifyOnQueryCollectionStatusChange(this, true);
                    }
                    // Recursion covers only nodes present in the tree; the set-based deletes above
                    // cover what was never loaded.
                    foreach (TreeListNode subNode in node.Nodes)
                    {
                        // The walk is depth-first in tree order. A placeholder child has no Tag
                        // and returns at once.
                        fnDeleteSubNodes(subNode);
                    }
                    
                }

            }
            finally
            {
                qPacket = null;
                tblPacket = null;
            }
        }
        #endregion

        #region fnSqlQuote(string value)
        /// <summary>
        /// Doubles every single quote so a value can sit inside a SQL string literal; for example
        /// A'B becomes A''B. A null value stays null and concatenates as an empty string.
        /// </summary>
        private static string fnSqlQuote(string value)
        {
            if (value == null) return null;
            return value.Replace("'", "''");
        }
        #endregion
 
        #region mc_NewFolder_Click(object sender, EventArgs e)
        private void mc_NewFolder_Click(object sender, EventArgs e)
        {
            NewFolder();
        }
        #endregion

        #region mc_ViewData_Click(object sender, EventArgs e)
        private void mc_ViewData_Click(object sender, EventArgs e)
        {
            fnShowSchemaInfo(enObjectInfoViewType.Data);
        }
        #endregion
        #region mc_ViewColumn_Click(object sender, EventArgs e)
        private void mc_ViewColumn_Click(object sender, EventArgs e)
        {
            fnShowSchemaInfo(enObjectInfoViewType.Column);
        }
        #endregion
        #region mc_ViewAuth_Click(object sender, EventArgs e)
        private void mc_ViewAuth_Click(object sender, EventArgs e)
        {
            fnShowSchemaInfo(enObjectInfoViewType.Authority);
        }
        #endregion
        #region fnShowSchemaInfo(enObjectInfoViewType viewType)
        /// <summary>
        /// Asks the host to show details for the focused node. The connection root is never sent.
        /// </summary>
        private void fnShowSchemaInfo(enObjectInfoViewType viewType)
        {
            try
            {
                // The target is FSheet.FocusedNode, not SelectedNode.
                TreeListNode targetNode = FSheet.FocusedNode;
                if (targetNode == null) return;
                if (targetNode.Tag == null) return;
                if (!(targetNode.Tag is SchemaPacket)) return;

                SchemaPacket packet = (SchemaPacket)targetNode.Tag;

                if (packet.NodeTagType != enMetaType.SYSTEM_FOLDER_SCHEMA)
                {
                    // The node is passed as both after and before, so a cancel from the host
                    // refocuses that same node.
                    NotifyOnSelectedNodeChanged(targetNode, targetNode, viewType);
                }
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
        }
        #endregion

        #region CommitTrans()
        /// <summary>
        /// Sends the whole queued batch in one call. An empty queue returns false without
        /// contacting the server. On a server error the queue is still cleared and the host is
        /// asked to refresh, so edits that were shown but not saved are dropped.
        /// </summary>
        public bool CommitTrans()
        {
            // A new key is set on every call, even when there is nothing to send.
            FTransactionCollection.KeyTag = Global.CoreConnection.GetUniqueKey("KEY");

            if (FTransactionCollection.DataPcketCollection.Count < 1) return false;
            
            try
            {
                Global.ProgressBar.ShowProgressBar(this, null);
                Global.ProgressBar.EnableUserCancel = true;
                
                Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_SAVE"); //자료 저장 중 >>> "STATUS_COM_DATA_SAVE"

                // The whole queue goes in one call, and the returned packet reports failure
                // through ErrorMessage, which is checked next.
                ReturnPacket rtnPacket = BizFactory.GetBizObject(Global).ExecuteDataCollection(Global, FTransactionCollection);
                if (!string.IsNullOrEmpty(rtnPacket.ErrorMessage))
                {
                    Global.ProgressBar.HideProgressBar();
                    FTransactionCollection.DataPcketCollection.Clear();
                    MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), rtnPacket.ErrorMessage,this);
                    NotifyOnRefreshCall(this);
                    return false;
                }

                Global.ProgressBar.HideProgressBar();
                // The queue is cleared only after a successful call. An exception skips this line,
                // so the queue keeps its statements.
                FTransactionCollection.DataPcketCollection.Clear();

                NotifyOnStatusMessageChanged(this, Global.ReourceHelper.GetString("STATUS_SAVE_COMPLETE")); //저장 완료 >>> "STATUS_SAVE_COMPLETE"
                // False tells the host that nothing is left to save.
                NotifyOnQueryCollectionStatusChange(this, false);
                return true;
            }
            catch (Exception ex)
            {
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
                return false;
            }
            finally 
            {
                // User cancel is switched off on every path, including the early error return.
                Global.ProgressBar.EnableUserCancel = false;
            }
        }
        #endregion

        #region RollBackTrans()
        /// <summary>
        /// Drops queued statements without touching the tree, so the tree can show changes that
        /// will never be saved until it is refreshed.
        /// </summary>
        public void RollBackTrans()
        {
            if (FTransactionCollection != null &&
                FTransactionCollection.DataPcketCollection != null)
            {
                // The collection is cleared in place, so the forms that hold the same queue see it
                // empty too.
                FTransactionCollection.DataPcketCollection.Clear();
            }
        }
        #endregion

        #region Modified
        /// <summary>
        /// True whenever at least one statement is queued, including ones with WorkType.Unknown.
        /// </summary>
        public bool Modified
        {
            get
            {
                // Both the queue and its collection are checked, so this never throws when either
                // is missing.
                if (FTransactionCollection != null &&
                    FTransactionCollection.DataPcketCollection != null)
                {
                    return FTransactionCollection.DataPcketCollection.Count > 0;
                }
                return false;
            }
        }
        #endregion

        #region RefreshData()
        /// <summary>
        /// Forces a reload of the focused node by clearing ServerTryed before fetching.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                // A focused placeholder has no Tag and is ignored.
                if (FSheet.FocusedNode == null) return;
                if (FSheet.FocusedNode.Tag == null) return;
                if (FSheet.FocusedNode.Tag is SchemaPacket)
                {
                    ((SchemaPacket)FSheet.FocusedNode.Tag).ServerTryed = false;
                    fnGetSubNodes(FSheet.FocusedNode);
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally { }
        }
        #endregion

        #region IsFolderSelected()
        /// <summary>
        /// Reports whether SelectedNode is one of the four folder types; NewFolder uses it as its
        /// gate. The connection root, schemas, tables and columns all count as not folders.
        /// </summary>
        public bool IsFolderSelected()
        {

            if (SelectedNode == null) return false;
            if (SelectedNode.Tag == null) return false;

            // A direct cast, so the Tag has to be a SchemaPacket here.
            SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
            if (packet == null) return false;
            switch (packet.NodeTagType)
            {
                case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER:
                case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_TABLE_NEW:
                case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_CUBE:
                case QueryBuilder.Diagram.Info.enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION:
                    return true;
            }
            return false;
        }
        #endregion

        #region NewFolder()
        /// <summary>
        /// Opens the folder form only when the selected node is one of the four folder types, then
        /// reloads that folder.
        /// </summary>
        public void NewFolder()
        {
            if (SelectedNode == null) return;
            if (SelectedNode.Tag == null) return;
            frmFolderInsert frm = null;
            try
            {
                SchemaPacket packet = (SchemaPacket)SelectedNode.Tag;
                if (packet == null) return;

                if (!IsFolderSelected()) return;

                frm = new frmFolderInsert(Global);
                frm.ConnectionInfo = FConnectionInfo;
                frm.QueryDataCollection = FTransactionCollection;
                // The new folder is created under the selected folder's entity code and in the
                // same schema.
                frm.ParentCode = packet.EntityCode;
                frm.SchemaCode = packet.SchemaCode;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    NotifyOnQueryCollectionStatusChange(this, false);
                    packet.ServerTryed = false;
                    SelectedNode.Tag = packet;
                    fnGetSubNodes(SelectedNode);
                }
                packet = null;
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally 
            {
                if (frm != null) frm.Dispose();
                frm = null;
            }
        }
        #endregion

        #region fnCheckCollectionItemWorkFlag(QueryDataPacket packet)
        /// <summary>
        /// Merges a packet into the queue by its WORKFLAG ("N", "D" or "U"). A queued packet is
        /// voided by setting its WorkType to Unknown, never by removing it. Voided packets are
        /// skipped when matching. For "N", an earlier packet with the same ATTR_CODE is voided.
        /// </summary>
        private void fnCheckCollectionItemWorkFlag(QueryDataPacket packet)
        {
            QueryDataPacket pktChk;
            bool bFind;
            string sInsertType;

            // Columns are looked up by name and cast to ColumnItem, so the incoming packet and
            // every live queued packet it meets must carry WORKFLAG and the code column being
            // compared.
            if (((ColumnItem)packet.Columns["WORKFLAG"]).ColumnValue == "N")
            {
                foreach (BaseItem item in FTransactionCollection.DataPcketCollection)
                {
                    pktChk = (QueryDataPacket)item;
                    if (pktChk.WorkType != WorkType.Unknown)
                    {
                        // Only the first live match is voided, because the loop breaks right after
                        // it.
                        if (((ColumnItem)pktChk.Columns["ATTR_CODE"]).ColumnValue== ((ColumnItem)packet.Columns["ATTR_CODE"]).ColumnValue)
                        {
                            pktChk.WorkType = WorkType.Unknown;
                            break;
                        }
                    }
                }
                // The new insert is appended whether or not an earlier packet was voided. For
                // example, N for A followed by another N for A leaves one live N, at the end of
                // the queue.
                FTransactionCollection.DataPcketCollection.Add(packet);
            }
            // For "D": if the matching queued packet is an update, the delete is added after it.
            // Otherwise the matching packet is voided and no delete is added. If nothing matches,
            // the delete is added.
            if (((ColumnItem)packet.Columns["WORKFLAG"]).ColumnValue == "D")
            {
                // The three flag tests are separate ifs. A packet holds one WORKFLAG, and the U
                // case rewrites it to "N" only after the N test has already run, so each packet
                // goes through one case.
                bFind = false;
                sInsertType = "";
                foreach (BaseItem item in FTransactionCollection.DataPcketCollection)
                {
                    pktChk = (QueryDataPacket)item;
                    if (pktChk.WorkType != WorkType.Unknown)
                    {
                        if (((ColumnItem)pktChk.Columns["ENTITY_CODE"]).ColumnValue == ((ColumnItem)packet.Columns["ENTITY_CODE"]).ColumnValue)
                        {
                            bFind = true;
                            sInsertType = ((ColumnItem)pktChk.Columns["WORKFLAG"]).ColumnValue;
                            // For example, U then D on one entity keeps both, in that order. N
                            // then D voids the N and adds nothing, so that entity is never sent.
                            if (sInsertType == "U") FTransactionCollection.DataPcketCollection.Add(packet);
                            else  pktChk.WorkType = WorkType.Unknown; 
                            break;
                        }
                    }
                }
                if (!bFind)
                {
                    FTransactionCollection.DataPcketCollection.Add(packet);
                }
            }
            // For "U": the earlier matching packet is voided. If it was not an update, the new one
            // becomes "N", so an insert followed by an edit still inserts. For example N then U on
            // one entity gives one N.
            if (((ColumnItem)packet.Columns["WORKFLAG"]).ColumnValue == "U")
            {
                bFind = false;
                sInsertType = "";
                foreach (BaseItem item in FTransactionCollection.DataPcketCollection)
                {
                    pktChk = (QueryDataPacket)item;
                    if (pktChk.WorkType != WorkType.Unknown)
                    {
                        if (((ColumnItem)pktChk.Columns["ENTITY_CODE"]).ColumnValue == ((ColumnItem)packet.Columns["ENTITY_CODE"]).ColumnValue)
                        {
                            bFind = true;
                            sInsertType = ((ColumnItem)pktChk.Columns["WORKFLAG"]).ColumnValue;
                            if (sInsertType == "U")
                            {
                                pktChk.WorkType = WorkType.Unknown;
                                // U then U voids the first update and appends the second, so only
                                // the latest update stays live.
                                FTransactionCollection.DataPcketCollection.Add(packet);
                            }
                            else
                            {
                                // The earlier packet is voided and the new one is turned into an
                                // insert, so the entity is still created with the latest values.
                                pktChk.WorkType = WorkType.Unknown;
                                ((ColumnItem)packet.Columns["WORKFLAG"]).ColumnValue = "N";
                                FTransactionCollection.DataPcketCollection.Add(packet);
                            }
                            break;
                        }
                    }
                }
                if (!bFind)
                {
                    FTransactionCollection.DataPcketCollection.Add(packet);
                }
            }
        }
        #endregion

        #region GetSchemaNode(TreeListNode tNode, ref TreeListNode schemaNode)
        /// <summary>
        /// Walks up from tNode through its ancestors. It sets schemaNode to the first node whose
        /// packet is a schema node. If none is found, schemaNode keeps whatever value the caller
        /// passed in, so callers must preset it to null. Every node on the path must carry a
        /// SchemaPacket in Tag, or the cast throws.
        /// </summary>
        private void GetSchemaNode(TreeListNode tNode, ref TreeListNode schemaNode)
        {
            SchemaPacket sPacket = (SchemaPacket)tNode.Tag;
            // The node passed in is checked first, so a schema node passed in is its own result.
            if (sPacket.NodeTagType == enMetaType.RUBRIC_TREE_NODE_TABLE_SCHEMA)
            {
                schemaNode = tNode;
            }
            else if (tNode.ParentNode != null) GetSchemaNode(tNode.ParentNode, ref schemaNode);
        }
        #endregion

        #region GetSystemFolderNode(TreeListNode tNode, ref TreeListNode systemFolderNode)
        /// <summary>
        /// Walks up to the nearest table, view or business-relation system folder. A plain
        /// SYSTEM_FOLDER does not stop the walk; it keeps climbing past it. As with GetSchemaNode,
        /// schemaNode is left untouched when nothing matches, so callers preset it to null.
        /// </summary>
        private void GetSystemFolderNode(TreeListNode tNode, ref TreeListNode systemFolderNode)
        {
            SchemaPacket sPacket = (SchemaPacket)tNode.Tag;
            // A matching folder passed in is its own result. For a table under a plain folder
            // under the table folder, the walk passes the plain folder and stops at the table
            // folder.
            if (sPacket.NodeTagType == enMetaType.SYSTEM_FOLDER_BUSINESS_RELATION ||
                sPacket.NodeTagType == enMetaType.SYSTEM_FOLDER_TABLE_NEW ||
                sPacket.NodeTagType == enMetaType.SYSTEM_FOLDER_CUBE)
            {
                systemFolderNode = tNode;
            }
            else if (tNode.ParentNode != null) GetSystemFolderNode(tNode.ParentNode, ref systemFolderNode);
        }
        #endregion
        
        #region fnSetConnectionInfo()
        /// <summary>
        /// Replaces the whole tree with one root node for the current connection. The SID fills all
        /// three columns, and the node gets a loading placeholder, so the first expand asks the
        /// server for its schemas.
        /// </summary>
        private void fnSetConnectionInfo()
        {
            // Every node is removed before the new root is built, so the tree holds exactly one
            // root afterwards.
            FSheet.ClearNodes();
            // A parent index of -1 appends the node at root level.
            TreeListNode nd = FSheet.AppendNode(new object[] { FConnectionInfo.SID, FConnectionInfo.SID, FConnectionInfo.SID }, -1);
            // ImageIndex is set here as well, although _Sheet_GetSelectImage also returns
            // IMGIDX_DATABASE for this node type.
            nd.ImageIndex = IMGIDX_DATABASE;
            SchemaPacket packet = new SchemaPacket();
            packet.NodeTagType = enMetaType.SYSTEM_FOLDER_SCHEMA;
            packet.ServerTryed = false;
            packet.BindTarget = nd;
            // The connection key becomes DBMSCode, and the SID becomes both DBMSSID and
            // EntityCode. This packet is what the first expand passes to GetLogicalItemList.
            packet.DBMSCode = FConnectionInfo.Key;
            packet.DBMSSID = FConnectionInfo.SID;
            packet.EntityCode = FConnectionInfo.SID;
            packet.EntityComment = FConnectionInfo.Description;
            nd.Tag = packet;
            fnAppendLoadingNode(nd);
        }
        #endregion

        #region fnAppendLoadingNode(TreeListNode parent)
        /// <summary>
        /// Gives a node one dummy child so the tree draws an expand button before its real children
        /// are known. Any existing children are cleared first, so calling it on a loaded node
        /// throws its subtree away. The dummy row has no Tag, so the handlers that check Tag ignore
        /// it.
        /// </summary>
        private void fnAppendLoadingNode(TreeListNode parent)
        {
            if (parent == null) return;
            if (parent.HasChildren)
            {
                // Clearing first guarantees the placeholder is the only child, so a node reset by
                // the column updates shows just the loading row.
                parent.Nodes.Clear();
            }
            // The three values fill Code, Name and Desc. The dummy row carries no packet, so its
            // values are only displayed.
            TreeListNode nd = FSheet.AppendNode(new object[] { "*Loading*","Loading....", ""}, parent);
        }
        #endregion

        #region StatusMessageChanged_Delegate(object sender, string msg)
        public delegate void StatusMessageChanged_Delegate(object sender, string msg);
        public event StatusMessageChanged_Delegate OnStatusMessageChanged;
        /// <summary>
        /// Every event here is raised through Invoke on the control's thread, so handlers may touch
        /// UI even when the notify comes from a worker. Invoke needs the control handle to exist.
        /// </summary>
        private void NotifyOnStatusMessageChanged(object sender, string msg)
        {
            if (OnStatusMessageChanged != null){
					object[] notifyArgs=new object[2];
					notifyArgs[0]=sender;
					notifyArgs[1]=msg;
					// Invoke runs the handler on the control's thread and waits for it to finish,
					// so an exception thrown by the handler surfaces at this call.
					Invoke(OnStatusMessageChanged,notifyArgs);
				}
        }
        #endregion

        #region RecordSetBindEnd_Delegate(object sender, int RecordCount);
        /// <summary>
        /// Raised after the tree children for a reply are bound, carrying the number of reply rows.
        /// </summary>
        public delegate void RecordSetBindEnd_Delegate(object sender, int RecordCount);
        public event RecordSetBindEnd_Delegate OnRecordSetBindEnd;
        private void NotifyOnRecordSetBindEnd(object sender, int RecordCount)
        {
            if (OnRecordSetBindEnd != null)
            {
                object[] notifyArgs = new object[2];
                notifyArgs[0] = sender;
                notifyArgs[1] = RecordCount;
                Invoke(OnRecordSetBindEnd, notifyArgs);
            }
        }
        #endregion

        #region WebQueryStarted_Delegate(object sender, object tag);
        /// <summary>
        /// Raised after most tree fetches start, carrying the request's ReturnPacket as tag.
        /// </summary>
        public delegate void WebQueryStarted_Delegate(object sender, object tag);
        public event WebQueryStarted_Delegate OnWebQueryStarted;
        private void NotifyOnWebQueryStarted(object sender, object tag)
        {
            if (OnWebQueryStarted != null)
            {
                object[] notifyArgs = new object[2];
                notifyArgs[0] = sender;
                notifyArgs[1] = tag;
                Invoke(OnWebQueryStarted, notifyArgs);
            }
        }
        #endregion

        #region WebQueryCompleted_Delegate(object sender, object tag);
        /// <summary>
        /// Raised with each completion's tag while a tree request is pending, whether or not the
        /// completion matches it.
        /// </summary>
        public delegate void WebQueryCompleted_Delegate(object sender, object tag);
        public event WebQueryCompleted_Delegate OnWebQueryCompleted;
        private void NotifyOnWebQueryCompleted(object sender, object tag)
        {
            if (OnWebQueryCompleted != null)
            {
                object[] notifyArgs = new object[2];
                notifyArgs[0] = sender;
                notifyArgs[1] = tag;
                Invoke(OnWebQueryCompleted, notifyArgs);
            }
        }
        #endregion

        #region QueryCollectionStatusChange_Delegate(object sender, bool bNeedSave)
        /// <summary>
        /// bNeedSave is true after a change is queued, and false after a save or after an insert
        /// form closes with OK.
        /// </summary>
        public delegate void QueryCollectionStatusChange_Delegate(object sender, bool bNeedSave);
        public event QueryCollectionStatusChange_Delegate OnQueryCollectionStatusChange;
        private void NotifyOnQueryCollectionStatusChange(object sender, bool bNeedSave)
        {
            if (OnQueryCollectionStatusChange != null)
            {
                object[] notifyArgs = new object[2];
                notifyArgs[0] = sender;
                notifyArgs[1] = bNeedSave;
                Invoke(OnQueryCollectionStatusChange, notifyArgs);
            }
        }
        #endregion

        #region OnSelectedNodeChanged(sender, e)
        /// <summary>
        /// Carries the nodes and the view type in ShowObjectInfoEventArgs, and lets the host cancel
        /// through its Cancel field.
        /// </summary>
        public event EventHandler<ShowObjectInfoEventArgs> OnSelectedNodeChanged;
        /// <summary>
        /// Raised directly rather than through Invoke. If a handler sets Cancel, focus goes back to
        /// beforeNode; errors from that restore are ignored.
        /// </summary>
        private void NotifyOnSelectedNodeChanged(TreeListNode afterNode, TreeListNode beforeNode, enObjectInfoViewType t)
        {
            ShowObjectInfoEventArgs arg = new ShowObjectInfoEventArgs();
            arg.AfterNode = afterNode;
            arg.BeforeNode = beforeNode;
            arg.ViewType = t;
            arg.sender = this ;
            arg.Cancel = false;

            EventHandler<ShowObjectInfoEventArgs > objHANDLE = OnSelectedNodeChanged;
            if (objHANDLE != null)
            {
                // The handler runs synchronously, so Cancel is read only after it returns.
                objHANDLE(this, arg);
                try
                {
                    if (arg.Cancel)
                    {
                        FSheet.FocusedNode = beforeNode;
                        beforeNode.Selected = true;
                    }
                }
                catch { }
            }
        }
        #endregion

        #region OnSelectedSchemaChange_Delegate(object sender, SchemaPacket packet)
        /// <summary>
        /// Carries the packet built from a clicked search row.
        /// </summary>
        public delegate void OnSelectedSchemaChange_Delegate(object sender, SchemaPacket packet);
        public event OnSelectedSchemaChange_Delegate OnSelectedSchemaChange;
        private void NotifyOnSelectedSchemaChange(object sender, SchemaPacket packet)
        {
            if (OnSelectedSchemaChange != null)
            {
                object[] notifyArgs = new object[2];
                notifyArgs[0] = sender;
                notifyArgs[1] = packet;

                Invoke(OnSelectedSchemaChange, notifyArgs);
            }
        }
        #endregion

        #region MenuItemStatusChange_Delegate(object sender, enMenuType type, bool Show);
        /// <summary>
        /// Show tells the host whether a mirrored item is visible. Type All with false means hide
        /// every item.
        /// </summary>
        public delegate void MenuItemStatusChange_Delegate(object sender, enMenuType type, bool Show);
        public event MenuItemStatusChange_Delegate OnMenuItemStatusChange;
        private void NotifyOnMenuItemStatusChange(enMenuType type, bool Show)
        {
            if (OnMenuItemStatusChange != null)
            {
                object[] notifyArgs = new object[3];
                notifyArgs[0] = this;
                notifyArgs[1] = type;
                notifyArgs[2] = Show;
                Invoke(OnMenuItemStatusChange, notifyArgs);
            }
        }
        #endregion

        #region fnClearMenu()
        /// <summary>
        /// The host is also told to hide all its mirrored items.
        /// </summary>
        private void fnClearMenu()
        {
            // Items are hidden one by one. The search menu's items are handled separately in
            // popMenu2_Opening.
            mc_NewFolder.Visible = false;
            mc_NewSchema.Visible = false;
            mc_NewSingleTable.Visible = false;
            mc_Refresh.Visible = false;
            mc_NewExtTable.Visible = false;
            mc_NewExtField.Visible = false;
            mc_Delete.Visible = false;
            mc_ModExtTable.Visible = false;
            mc_EffectCheck.Visible = false;
            mc_UpdateExecute.Visible = false;
            mc_ColumnUpdate.Visible = false;
            mc_SchemaColumnUpdate.Visible = false;
            mc_ViewDetail.Visible = false;
            mc_ViewAuth.Visible = false;
            mc_ViewColumn.Visible = false;
            mc_ViewData.Visible = false;
            mc_NewTable.Visible = false;
            mc_AddTable.Visible = false;
            // One All notice replaces separate hide notices for each item.
            NotifyOnMenuItemStatusChange(enMenuType.All, false);
        }
        #endregion

        #region RefreshCall_Delegate(object sender)
        /// <summary>
        /// Raised after a failed save, so the host can reload the tree to match the server.
        /// </summary>
        public delegate void RefreshCall_Delegate(object sender);
        public event RefreshCall_Delegate OnRefreshCall;
        private void NotifyOnRefreshCall(object sender)
        {
            if (OnRefreshCall != null)
            {
                object[] notifyArgs = new object[1];
                notifyArgs[0] = sender;

                Invoke(OnRefreshCall, notifyArgs);
            }
        }
        #endregion

        #region InitializeComponent()
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.PanelControl pnlTree;
        private TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.TextEdit txtKeyWord;
        private System.Windows.Forms.ImageList imageList;
        private DevExpress.XtraTab.XtraTabControl FTabControl;
        private DevExpress.XtraTab.XtraTabPage FTabPageTree;
        private DevExpress.XtraTab.XtraTabPage FTabPageSearch;
        private PictureBox btnQuery;

        /// <summary>
        /// Disposes the designer container, which holds imageList, and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: a tab control holding a tree tab, which initColtrol fills,
        /// and a search tab. The search tab holds a two-row table with the keyword box and the
        /// search picture above pnlTree. The image list loads from resources with magenta as the
        /// transparent color, and its image order must match the IMGIDX constants.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputSchemaExplorer));
            this.pnlTree = new DevExpress.XtraEditors.PanelControl();
            this.FTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.FTabPageTree = new DevExpress.XtraTab.XtraTabPage();
            this.FTabPageSearch = new DevExpress.XtraTab.XtraTabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtKeyWord = new DevExpress.XtraEditors.TextEdit();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnQuery = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FTabControl)).BeginInit();
            this.FTabControl.SuspendLayout();
            this.FTabPageSearch.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtKeyWord.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnQuery)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTree
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pnlTree, 2);
            this.pnlTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTree.Location = new System.Drawing.Point(3, 30);
            this.pnlTree.Name = "pnlTree";
            this.pnlTree.Size = new System.Drawing.Size(540, 433);
            this.pnlTree.TabIndex = 0;
            // 
            // FTabControl
            // 
            this.FTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FTabControl.Location = new System.Drawing.Point(0, 0);
            this.FTabControl.Name = "FTabControl";
            this.FTabControl.SelectedTabPage = this.FTabPageTree;
            this.FTabControl.Size = new System.Drawing.Size(555, 498);
            this.FTabControl.TabIndex = 0;
            this.FTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.FTabPageTree,
            this.FTabPageSearch});
            this.FTabControl.Text = "xtraTabControl1";
            // 
            // FTabPageTree
            // 
            this.FTabPageTree.Name = "FTabPageTree";
            this.FTabPageTree.Size = new System.Drawing.Size(546, 466);
            this.FTabPageTree.Text = "Schema";
            // 
            // FTabPageSearch
            // 
            this.FTabPageSearch.Controls.Add(this.tableLayoutPanel1);
            this.FTabPageSearch.Name = "FTabPageSearch";
            this.FTabPageSearch.Size = new System.Drawing.Size(546, 466);
            this.FTabPageSearch.Text = "Search";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 23F));
            this.tableLayoutPanel1.Controls.Add(this.pnlTree, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtKeyWord, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnQuery, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(546, 466);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // txtKeyWord
            // 
            this.txtKeyWord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtKeyWord.Location = new System.Drawing.Point(3, 3);
            this.txtKeyWord.Name = "txtKeyWord";
            this.txtKeyWord.Size = new System.Drawing.Size(517, 21);
            this.txtKeyWord.TabIndex = 1;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "folder.png");
            this.imageList.Images.SetKeyName(1, "folder_open.png");
            this.imageList.Images.SetKeyName(2, "db_16.png");
            this.imageList.Images.SetKeyName(3, "table.png");
            this.imageList.Images.SetKeyName(4, "views.png");
            this.imageList.Images.SetKeyName(5, "synoms.png");
            this.imageList.Images.SetKeyName(6, "16_mNewMeta.png");
            this.imageList.Images.SetKeyName(7, "schema.png");
            this.imageList.Images.SetKeyName(8, "calculation_field.png");
            this.imageList.Images.SetKeyName(9, "Measure.png");
            this.imageList.Images.SetKeyName(10, "Dimension.png");
            this.imageList.Images.SetKeyName(11, "DimensionC.png");
            this.imageList.Images.SetKeyName(12, "MeasureC.png");

            //
            // btnQuery
            //
            this.btnQuery.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnQuery.Image = global::IxriRia.Meta.UserControl.Properties.Resources._16_search;
            this.btnQuery.Location = new System.Drawing.Point(526, 5);
            this.btnQuery.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(17, 19);
            this.btnQuery.TabIndex = 2;
            this.btnQuery.TabStop = false;
            // 
            // InputSchemaExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FTabControl);
            this.Name = "InputSchemaExplorer";
            this.Size = new System.Drawing.Size(555, 498);
            ((System.ComponentModel.ISupportInitialize)(this.pnlTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FTabControl)).EndInit();
            this.FTabControl.ResumeLayout(false);
            this.FTabPageSearch.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtKeyWord.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnQuery)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
