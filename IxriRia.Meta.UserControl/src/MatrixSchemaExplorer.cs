/*
 * Windows Forms control that shows one database connection as a tree that loads on demand, with a
 * keyword search grid on the same loader; the user can add table-like items from either view to a
 * diagram by double-click or drag. When ConnectionInfo receives a key, the control builds a flat
 * Code/Name/Desc/ParentCode table, gets a loader from the global object, subscribes to its
 * completion events, and adds a root node with a placeholder child. Expanding or focusing a node
 * calls fnGetSubNodes, which either asks the loader asynchronously (t0, t8) or binds children
 * already held in the table (folder types). The loader handlers append rows and packets, and
 * fnBindSubNodes then turns the rows whose ParentCode matches into child nodes. The tree, the
 * source table and the packet collection are shared state that must change together, and every
 * request carries PacketKey so the shared handlers act only on this explorer's packets.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Util;
using IxriRia.Meta.Localize;
using IxriRia.Meta.Const;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using IxriRia.Diagram.DataLoader;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System.Drawing;
using IxriRia.Meta.Doc;
using System.Data;
using MatrixCoreLib;
using QB.Diagramming.Core;
using System.ComponentModel;

namespace IxriRia.Meta.UserControl
{
    public partial class MatrixSchemaExplorer : BaseUserControl
    {
        /// <summary>
        /// Indexes into imageList, which is both the tree's SelectImageList and the search combo
        /// box's SmallImages, so each value has to point at the matching picture in that one list.
        /// </summary>
        private const Int32 IMGIDX_FOLDER_CLOSE     = 0;
        private const Int32 IMGIDX_FOLDER_OPEN      = 1;
        private const Int32 IMGIDX_DATABASE         = 2;
        private const Int32 IMGIDX_TABLES           = 3;
        private const Int32 IMGIDX_VIEWS            = 4;
        private const Int32 IMGIDX_SYNOM            = 5;
        private const Int32 IMGIDX_FIELD            = 6;
        private const Int32 IMGIDX_SCHEMA           = 7;
        private const Int32 IMGIDX_CALC_TABLE       = 8;

        /// <summary>
        /// Field names of the search grid; CODE is hidden but is the key used to find a row's
        /// packet when the row is double-clicked.
        /// </summary>
        private const String FLD_NAME_TYPE          = "TYPE_NO";
        private const String FLD_NAME_CODE          = "CODE";
        private const String FLD_NAME_NAME          = "NAME";
        private const String FLD_NAME_DESC          = "DESCRIPTION";

        /// <summary>
        /// The schema tree is built in initColtrol and placed on the schema tab; its four columns
        /// carry the same field names as the source table.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList FSheet;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FColumnCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FColumnParentCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FColumnName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FColumnDesc;

        /// <summary>
        /// Packets of loaded tree items keyed by code; fnBindSubNodes pairs each source-table row
        /// with its packet through this collection, and refresh empties it.
        /// </summary>
        private IxriRia.Meta.Base.BaseItemCollection FSchmaPacketCollection = null;
        /// <summary>
        /// Null until a connection with a key is set; the loader handlers and the
        /// add-extension-table action append rows to it, and refresh clears them.
        /// </summary>
        private System.Data.DataTable FSheetSourceDataTable = null;

        private IxriRia.Meta.Const.SchemaExplorerType FSchemaType;

        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox sheetImageComboBox = null;

        /// <summary>
        /// Request packet of the most recent search; its unique key decides which search reply is
        /// shown.
        /// </summary>
        private ReturnPacket FSearchPacket = null;
        /// <summary>
        /// Packets of the rows now in the search grid, keyed by code and replaced with every
        /// accepted search reply.
        /// </summary>
        private BaseItemCollection FSearchSchmaPacketCollection = null;
        private MatrixGridSheet FSheetSearch;
        /// <summary>
        /// Hit info recorded by MouseDown over a table-like node; MouseMove starts a drag from it,
        /// and each new press clears it first.
        /// </summary>
        private TreeListHitInfo FDragStartHitInfo = null;

        /// <summary>
        /// Optional detail panel; once it is set, its tab changes can make this explorer load the
        /// children of the node the panel shows.
        /// </summary>
        private MatrixObjectInfoExplorer FObjectInfoExplorer = null;

        /// <summary>
        /// TableInfo list of the latest accepted search reply, replaced on each one.
        /// </summary>
        private InfoCollectionBase<TableInfo> mSearchTableInfos = null;

        /// <summary>
        /// Builds only what InitializeComponent creates; the tree, search grid, event handlers and
        /// captions are set up only by the overload that takes a BaseGlobal.
        /// </summary>
        public MatrixSchemaExplorer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// gb is required here because initColtrol and initSearchControl read captions through
        /// base.Global.ReourceHelper while building the columns.
        /// </summary>
        public MatrixSchemaExplorer(BaseGlobal gb)
            : base(gb)
        {
            InitializeComponent();

            initColtrol();

            initLocalization();

        }

        /// <summary>
        /// Diagram that receives tables from double-click and drag; while it is null, both
        /// double-click handlers and the drag code return without doing anything.
        /// </summary>
        QueryBuilder.Diagram.Core.DiagramControl FCurrentDiagramControl = null;
        public DiagramControl CurrentDiagramControl
        {
            get { return FCurrentDiagramControl; }
            set { FCurrentDiagramControl = value; }
        }

        /// <summary>
        /// Starts as the empty ConnectionInfo made in initColtrol, and later holds whatever the
        /// setter receives, including null.
        /// </summary>
        IxriRia.Meta.Doc.ConnectionInfo FConnectionInfo = null;
        public ConnectionInfo ConnectionInfo
        {
            get { return FConnectionInfo; }
            set
            {
                FConnectionInfo = value;
                // Setting a connection with a key builds the source table, the loader and the root
                // node; null or an empty key only stores the value.
                if (value != null && !string.IsNullOrEmpty(value.Key))
                   fnSetConnectionInfo();
            }
        }

        public IxriRia.Meta.Const.SchemaExplorerType SchemaType
        {
            get { return FSchemaType; }
            set { FSchemaType = value; }
        }

        /// <summary>
        /// Defaults to the empty string; fnGetSubNodes copies it onto each packet before a request,
        /// and the loader handlers compare against it.
        /// </summary>
        private string FPacketKey = "";
        public string PacketKey
        {
            get { return FPacketKey; }
            set { FPacketKey = value; }
        }




        /// <summary>
        /// The value must not be null, because the setter subscribes to its OnTabChange at once;
        /// the Disposed handler removes that subscription.
        /// </summary>
        public MatrixObjectInfoExplorer ObjectInfoExplorer
        {
            set
            {
                FObjectInfoExplorer = value;

                FObjectInfoExplorer.OnTabChange += new MatrixObjectInfoExplorer.OnTabChange_Delegate(objectInfoExplorer_OnTabChange);
            }
        }

        private void objectInfoExplorer_OnTabChange()
        {
            // Responds only when the info panel shows a packet from this explorer.
            if (FObjectInfoExplorer.SchemaPacket == null) return;
            if (FObjectInfoExplorer.SchemaPacket.PacketKey != PacketKey) return;

            // BindTarget is the tree node the packet was bound to; fnGetSubNodes returns at once
            // for a null node and does nothing for nodes whose ServerTryed is already true.
            TreeListNode rootNode = FObjectInfoExplorer.SchemaPacket.BindTarget as TreeListNode;

            // If the tab just shown has no data yet, the node's children are requested to fill it.
            if (!FObjectInfoExplorer.IsColumnTabSelected)
            {

                if (FObjectInfoExplorer.DataRecordSet == null)
                    fnGetSubNodes(rootNode);
            }
            else
            {
                if ((FObjectInfoExplorer.TableInfo == null))
                   fnGetSubNodes(rootNode);
            }

        }

        /// <summary>
        /// Optional property panel; fnPropertieBind does nothing while it is null.
        /// </summary>
        private PropertieExplorer FPropertieExplorer = null;
        public PropertieExplorer PropertieExplorer
        {
            set
            {
                FPropertieExplorer = value;
            }
        }

        /// <summary>
        /// Passes the entity built for the focused node to the property panel, which shows its
        /// properties.
        /// </summary>
        private void fnPropertieBind(IBaseEntity entity)
        {
            if (FPropertieExplorer == null) return;

            FPropertieExplorer.SetPropertieProvider(entity);
        }



        /// <summary>
        /// Exposes the tree to subclasses, which can also override the protected virtual loader
        /// handlers and fnGetSubNodes.
        /// </summary>
        protected DevExpress.XtraTreeList.TreeList TreeSheet
        {
            get { return FSheet; }
        }

        /// <summary>
        /// Created in fnSetConnectionInfo; every load, search and extension-table change goes
        /// through its DataLoader, so those paths throw if no connection has been set yet.
        /// </summary>
        protected IxriRia.Meta.Base.DataLoaderItem FDataLoaderItem = null;
        public IxriRia.Meta.Base.DataLoaderItem DataLoaderItem
        {
            get { return FDataLoaderItem; }
            set { FDataLoaderItem = value; }

        }

        /// <summary>
        /// Sets tab captions and toolbar tooltips from resource keys; during construction it runs
        /// once at the end of initColtrol and again in the constructor, and each run sets the same
        /// texts.
        /// </summary>
        private void initLocalization()
        {
            FTabPageSchema.Text = base.Global.ReourceHelper.GetString("SCHEMA_TAB_LABEL_SCHEMA");
            FTabPageSearch.Text = base.Global.ReourceHelper.GetString("SCHEMA_TAB_LABEL_SEARCH");

            // Each toolbar button gets a tooltip title and a description from a pair of resource
            // keys.
            UIUtility.CreateBarButtonItemTooltip(base.Global, bm_Refresh, "SCHEMA_REFRESH", "SCHEMA_REFRESH_DESC");
            UIUtility.CreateBarButtonItemTooltip(base.Global, bm_NewCalcTable, "SCHEMA_ADD_EXT_TABLE", "SCHEMA_ADD_EXT_TABLE_DESC");
            UIUtility.CreateBarButtonItemTooltip(base.Global, bm_ModCalcTable, "SCHEMA_MOD_EXT_TABLE", "SCHEMA_MOD_EXT_TABLE_DESC");
            UIUtility.CreateBarButtonItemTooltip(base.Global, bm_DelCalcTable, "SCHEMA_DEL_EXT_TABLE", "SCHEMA_DEL_EXT_TABLE_DESC");
        }

        /// <summary>
        /// Builds the tree in code: four columns whose FieldNames match the source table, read-only
        /// single selection with no reparenting, and handlers for images, expand, focus, mouse and
        /// F5; it then builds the search grid.
        /// </summary>
        private void initColtrol()
        {
            // An empty ConnectionInfo is kept until the setter receives one with a key; until then
            // no loader and no root node exist.
            FConnectionInfo = new ConnectionInfo();
            FSchmaPacketCollection = new BaseItemCollection();

            FSheet = new TreeList();
            
            FColumnCode = new TreeListColumn();
            FColumnName = new TreeListColumn();
            FColumnDesc = new TreeListColumn();
            FColumnParentCode = new TreeListColumn();

            // Column order is Code, Name, Desc, ParentCode, and every AppendNode call in this
            // class passes its values in that same order.
            FSheet.Columns.AddRange(new TreeListColumn[] { FColumnCode, FColumnName, FColumnDesc, FColumnParentCode });

            FSheet.Dock = DockStyle.Fill;

            // Code and ParentCode stay hidden; they hold the keys that link nodes, and only Name
            // and Desc are shown.
            FColumnCode.Caption = "Code";
            FColumnCode.FieldName = "Code";
            FColumnCode.Visible = false;

            FColumnName.Caption = base.Global.ReourceHelper.GetString("COM_LABEL_NAME"); 
            FColumnName.FieldName = "Name";
            FColumnName.Visible = true;
            
            FColumnName.OptionsColumn.AllowMove = false;
            FColumnDesc.OptionsColumn.AllowMove = false;

            FColumnDesc.Caption = base.Global.ReourceHelper.GetString("COM_LABEL_DESC");
            FColumnDesc.FieldName = "Desc";
            FColumnDesc.Visible = true;
            
            FColumnParentCode.Caption = "parentCode";
            FColumnParentCode.FieldName = "ParentCode";
            FColumnParentCode.Visible = false;

            // Nodes cannot be dragged inside the tree, so a node's parent changes only through
            // code; dragging out to the diagram is handled by the mouse events.
            FSheet.OptionsBehavior.DragNodes = false;
            FSheet.OptionsBehavior.AutoChangeParent = false;

            FSheet.OptionsBehavior.ImmediateEditor = false;
            FSheet.OptionsBehavior.KeepSelectedOnClick = true;
            // Double-click does not expand a node, so _Sheet_MouseDoubleClick can use the
            // double-click to add the item to the diagram.
            FSheet.OptionsBehavior.AllowExpandOnDblClick = false;
            FSheet.OptionsSelection.MultiSelect = false;
            FSheet.OptionsMenu.EnableColumnMenu = false;
            FSheet.OptionsMenu.EnableFooterMenu = false;
            // The tree is read-only; new and changed extension tables go through the dialogs
            // opened from the toolbar.
            FSheet.OptionsBehavior.Editable = false; 
            FSheet.OptionsView.ShowColumns = true;
            FSheet.OptionsView.ShowButtons = true;
            FSheet.OptionsView.ShowVertLines = false;
            FSheet.OptionsView.ShowHorzLines = false;
            FSheet.OptionsView.ShowIndicator = false;
            FSheet.OptionsView.ShowSummaryFooter = false;

            FSheet.OptionsBehavior.EnableFiltering = true;

            FSheet.ToolTipController = toolTipController1;

            // Tooltip text is computed per node while the pointer hovers, in
            // toolTipController1_GetActiveObjectInfo.
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(toolTipController1_GetActiveObjectInfo);

            // GetSelectImage picks its indexes from this list.
            FSheet.SelectImageList = imageList;

            FTabPageSchema.Controls.Add(FSheet);

            FSheet.GetSelectImage += new GetSelectImageEventHandler(_Sheet_GetSelectImage);
            FSheet.AfterExpand += new NodeEventHandler(_Sheet_AfterExpand);
            FSheet.FocusedNodeChanged += new FocusedNodeChangedEventHandler(_Sheet_FocusedNodeChanged);

            this.txtKeyWord.KeyDown += new KeyEventHandler(txtKeyWord_KeyDown);
            this.btnQuery.Click += new EventHandler(btnQuery_Click);

            this.Disposed += new EventHandler(MatrixSchemaExplorer_Disposed);

            FSheet.MouseDown += new MouseEventHandler(_Sheet_MouseDown);
            FSheet.MouseMove += new MouseEventHandler(_Sheet_MouseMove);
            FSheet.MouseDoubleClick += new MouseEventHandler(_Sheet_MouseDoubleClick);

            FSheet.KeyDown += new KeyEventHandler(FSheet_KeyDown);

            initSearchControl();

            initLocalization();
        }

        /// <summary>
        /// Supplies the hover tooltip for tree nodes and sends the same text to the diagram status
        /// target; any exception is swallowed, so hovering never shows an error box.
        /// </summary>
        void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            try
            {
                if (e.SelectedControl is DevExpress.XtraTreeList.TreeList)
                {
                    DevExpress.XtraTreeList.TreeList tt = (DevExpress.XtraTreeList.TreeList)e.SelectedControl;
                    DevExpress.XtraTreeList.TreeListHitInfo hitInfo = tt.CalcHitInfo(e.ControlMousePosition);
                    // Placeholder nodes carry no Tag, so they get neither a tooltip nor status
                    // text.
                    if (hitInfo.Node != null && hitInfo.Node.Tag is IxriRia.Meta.Biz.SchemaPacket)
                    {
                        IxriRia.Meta.Biz.SchemaPacket SchemaPacket = hitInfo.Node.Tag as IxriRia.Meta.Biz.SchemaPacket;
                        if (SchemaPacket != null)
                        {
                            object cellInfo = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(hitInfo.Node, hitInfo.Column, null);
                            
                            // Tooltip shows "[logical name] comment" and the same text is sent to
                            // the diagram status bar.
                            string TooltipString = string.Format("[{0}] {1}", SchemaPacket.EntityLogicalName, SchemaPacket.EntityComment);
                            e.Info = new DevExpress.Utils.ToolTipControlInfo(cellInfo, TooltipString);

                            QB.Diagramming.Core.Selection.RaiseOnStatusTargetChanged(null, SchemaPacket.EntityLogicalName, SchemaPacket.EntityComment, new Point(0, 0));
                        }

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// F5 in the tree runs the same refresh as the toolbar Refresh button.
        /// </summary>
        void FSheet_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.F5)
            {
                fnRefreshDataLoader();
            }
        }


        /// <summary>
        /// Builds the search grid with four fields: TYPE_NO is shown as a picture through an image
        /// combo box, CODE is hidden as the lookup key, and NAME and DESC are shown; all columns
        /// are read-only and sortable.
        /// </summary>
        private void initSearchControl()
        {
            FSheetSearch = new MatrixGridSheet();
            
            // This BeginUpdate is paired with the EndUpdate at the end of the method, so the
            // layout is applied once after all column settings.
            FSheetSearch.__CurrentControl.BeginUpdate();
            FSheetSearch.__AutoFocusAfterDataMidify = true;
            FSheetSearch.__CurrentView.OptionsView.ShowColumnHeaders = true;
            FSheetSearch.__CurrentView.OptionsSelection.MultiSelect = false;
            FSheetSearch.__CurrentView.OptionsCustomization.AllowSort = true;
            FSheetSearch.__CurrentView.OptionsView.ColumnAutoWidth = false;
            FSheetSearch.__CurrentView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            // The field order here sets the value order that DataLoader_OnGetSearchTableInfoEnd
            // passes to __AppendRow: type, code, name, description.
            FSheetSearch.__AppendField(MatrixSchemaExplorer.FLD_NAME_TYPE);
            FSheetSearch.__AppendField(MatrixSchemaExplorer.FLD_NAME_CODE);
            FSheetSearch.__AppendField(MatrixSchemaExplorer.FLD_NAME_NAME);
            FSheetSearch.__AppendField(MatrixSchemaExplorer.FLD_NAME_DESC);
             
            // PopulateColumns creates one grid column per appended field; every Columns[...]
            // lookup below depends on it having run first.
            FSheetSearch.__CurrentView.PopulateColumns(); 
             
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_TYPE].Visible = true;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_CODE].Visible = false;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_NAME].Visible = true;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_DESC].Visible = true;

            // Widths are fixed because ColumnAutoWidth is off and the horizontal scrollbar appears
            // when needed; TYPE_NO is kept narrow for its icon.
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_TYPE].Width = 35;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_CODE].Width = 150;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_NAME].Width = 150;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_DESC].Width = 150;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_TYPE].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_CODE].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_NAME].OptionsColumn.AllowEdit = false;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_DESC].OptionsColumn.AllowEdit = false;

            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_TYPE].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_CODE].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_NAME].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_DESC].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_TYPE].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_CODE].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_NAME].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_DESC].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_TYPE].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_CODE].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_NAME].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_DESC].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            
            // TYPE_NO has no caption because its cells show only a centred picture, and CODE is
            // hidden in any case.
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_TYPE].Caption = "";
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_CODE].Caption = "";
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_NAME].Caption = base.Global.ReourceHelper.GetString("COM_LABEL_NAME");
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_DESC].Caption = base.Global.ReourceHelper.GetString("COM_LABEL_DESC");

            FSheetSearch.__CurrentView.OptionsCustomization.AllowSort = true;
            FSheetSearch.__CurrentView.OptionsCustomization.AllowFilter = false;
            
            
            // The editor turns the number stored in TYPE_NO into a centred picture; the item
            // descriptions are fixed English words, not resource strings.
            sheetImageComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            sheetImageComboBox.SmallImages = imageList;
            sheetImageComboBox.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            // Values are the numbers written by the search handler into the type column; each maps
            // to an image index.
            sheetImageComboBox.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Table", "1", MatrixSchemaExplorer.IMGIDX_TABLES),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("View", "2", MatrixSchemaExplorer.IMGIDX_VIEWS),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Synom", "3", MatrixSchemaExplorer.IMGIDX_SYNOM),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Extend Table", "6", MatrixSchemaExplorer.IMGIDX_CALC_TABLE),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Extend Column", "7", MatrixSchemaExplorer.IMGIDX_FIELD),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Schema", "8", MatrixSchemaExplorer.IMGIDX_SCHEMA),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Folder", "9", MatrixSchemaExplorer.IMGIDX_FOLDER_CLOSE),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Column", "10", MatrixSchemaExplorer.IMGIDX_FIELD),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Table Folder", "11", MatrixSchemaExplorer.IMGIDX_FOLDER_CLOSE),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("View Folder", "12", MatrixSchemaExplorer.IMGIDX_FOLDER_CLOSE),
                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Synom Folder", "13", MatrixSchemaExplorer.IMGIDX_FOLDER_CLOSE)});
            
            FSheetSearch.__CurrentControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { sheetImageComboBox });
            // The image combo box is the only repository item, so index 0 is that editor.
            FSheetSearch.__CurrentView.Columns[MatrixSchemaExplorer.FLD_NAME_TYPE].ColumnEdit = FSheetSearch.__CurrentControl.RepositoryItems[0];
            
            FSheetSearch.__CurrentControl.EndUpdate();

            FSheetSearch.Dock = DockStyle.Fill;
            pnlTree.Controls.Add(FSheetSearch);
            // Double-clicking a row adds its table to the diagram through
            // FSheetSearch_DoubleClick.
            FSheetSearch.__CurrentView.DoubleClick += new EventHandler(FSheetSearch_DoubleClick);

            FSheetSearch.OnDataAreaClick += new MatrixGridSheet.DataAreaClick_Delegate(FSheetSearch_OnDataAreaClick);
        }

        /// <summary>
        /// Detaches from the loader and the info panel, disposes the tree and its columns, and
        /// clears every reference this control holds.
        /// </summary>
        void MatrixSchemaExplorer_Disposed(object sender, EventArgs e)
        {
            try
            {
                // Handlers are removed from the loader, which can outlive this control, so it does
                // not call back into a disposed tree.
                if(FDataLoaderItem != null  &&
                 FDataLoaderItem.DataLoader != null)
               {
                  // Each removal builds a new delegate to the same method, which still removes the
                  // earlier subscription because delegates compare equal by target and method.
                  FDataLoaderItem.DataLoader.OnGetSchemaError -= new EventHandler<SchemaArgs>(loader_OnGetSchemaError);
                   FDataLoaderItem.DataLoader.OnGetSchemaInfoEnd -= new EventHandler<SchemaArgs>(loader_OnGetSchemaInfoEnd);
                   FDataLoaderItem.DataLoader.OnGetTableInfoEnd -= new EventHandler<SchemaArgs>(loader_OnGetTableInfoEnd);
                   FDataLoaderItem.DataLoader.OnGetSearchTableInfoEnd -= new EventHandler<SchemaArgs>(DataLoader_OnGetSearchTableInfoEnd);
                   if (FObjectInfoExplorer != null)
                       FObjectInfoExplorer.OnTabChange -= new MatrixObjectInfoExplorer.OnTabChange_Delegate(objectInfoExplorer_OnTabChange);
            }

                // The tree and its columns are created in initColtrol, so this handler disposes
                // them itself before clearing the fields.
                if (FSheet != null)
                    FSheet.Dispose();
                FSheet = null;
                
                if (FColumnCode != null)
                    FColumnCode.Dispose();
                FColumnCode = null;

                if (FColumnParentCode != null)
                    FColumnParentCode.Dispose();
                FColumnParentCode = null;

                if (FColumnName != null)
                    FColumnName.Dispose();
                FColumnName = null;

                if (FColumnDesc != null)
                    FColumnDesc.Dispose();
                FColumnDesc = null;
                FSheetSearch = null;

                FSchmaPacketCollection = null;

                FSheetSourceDataTable = null;

                FConnectionInfo = null;
                FDataLoaderItem = null;

                sheetImageComboBox = null;

                FSearchPacket = null;

                FSearchSchmaPacketCollection = null;

                FDragStartHitInfo = null;

                FCurrentDiagramControl = null;

                FObjectInfoExplorer = null;

                FPropertieExplorer = null;

            }
            finally
            {

            }
        }

        /// <summary>
        /// Runs when the loader has fetched the schema list for a t0 request. It adds one packet
        /// and one source row per schema, binds the root's children and reports the count; the
        /// progress bar is hidden on both success and error.
        /// </summary>
        protected virtual void loader_OnGetSchemaInfoEnd(object sender, SchemaArgs e)
        {
            // Tags of any other type belong to other request kinds and are ignored without a
            // message.
            if (e.tag == null) return;
            if (!(e.tag is IxriRia.Meta.Biz.SchemaPacket)) return;
            try
            {
                IxriRia.Meta.Biz.SchemaPacket packet = (IxriRia.Meta.Biz.SchemaPacket)e.tag;
                // Loader events are shared by every explorer on the same loader; packets tagged
                // with another PacketKey belong to another explorer and are ignored.
                if (packet.PacketKey != FPacketKey) return;

                // BindTarget was set to the expanded node in fnGetSubNodes, and the schema nodes
                // are attached under that node.
                TreeListNode node = (TreeListNode)packet.BindTarget;

                IxriRia.Diagram.DataLoader.DataLoader loader = sender as IxriRia.Diagram.DataLoader.DataLoader;

                // If sender is not a DataLoader, loader is null, and the loop throws into the
                // catch below, which shows the loader error and publishes the exception.
                foreach (SchemaInfo item in loader.Schemas)
                {
                    IxriRia.Meta.Biz.SchemaPacket SchemaPacket = new IxriRia.Meta.Biz.SchemaPacket();
                    SchemaPacket.NodeTagType = item.Type;
                    SchemaPacket.ServerTryed = false;
                    SchemaPacket.SchemaInfo = item;
                    SchemaPacket.DBMSSID = FConnectionInfo.SID;
                    SchemaPacket.DBMSCode = FConnectionInfo.Key;
                    SchemaPacket.EntityCode = item.Code;
                    SchemaPacket.EntityComment = item.Description;
                    SchemaPacket.EntityLogicalName = item.Name;
                    SchemaPacket.EntitySource = item.PhysicalCode;
                    SchemaPacket.ParetnEntityCode = item.ParentCode;

                    // The row's Name column receives the code, but fnBindSubNodes displays the
                    // packet's EntityLogicalName, so the row's Name is not what the tree shows.
                    FSheetSourceDataTable.Rows.Add(new Object[] { item.Code, item.Code, item.Description, item.ParentCode });

                    SchemaPacketItem spItem = new SchemaPacketItem(item.Code, item.Code);
                    spItem.SchemaPacket = SchemaPacket;
                    // A code already in the collection keeps its first packet, and the row added
                    // above is paired with that packet when the node is bound.
                    if (!FSchmaPacketCollection.ContainsKey(spItem.Id))
                        FSchmaPacketCollection.Add(spItem);
                }

                fnBindSubNodes(node);
                // The reported count is the total number of schemas the loader holds, not the
                // number of nodes added.
                NotifyOnRecordSetBindEnd(this, loader.Schemas.Count);

                base.Global.ProgressBar.HideProgressBar();
            }
            catch (Exception ex)
            {
                base.Global.ProgressBar.HideProgressBar();
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
        }

        /// <summary>
        /// Runs when the loader has fetched the items of one t8 schema; paramTag carries the
        /// SchemaInfo whose TableInfos are read. This handler has no try/catch, so an exception
        /// here goes back to the code that raised the event.
        /// </summary>
        protected virtual void loader_OnGetTableInfoEnd(object sender, SchemaArgs e)
        {
            if (e.tag == null) return;
            if (!(e.tag is IxriRia.Meta.Biz.SchemaPacket)) return;

            // paramTag is expected to be the SchemaInfo that fnGetSubNodes passed to GetTableInfo;
            // the loop below reads its TableInfos.
            SchemaInfo parentSchemaInfo = e.paramTag as SchemaInfo;

            IxriRia.Meta.Biz.SchemaPacket packet = (IxriRia.Meta.Biz.SchemaPacket)e.tag;
            // Same PacketKey filter as the schema handler, so only requests started by this
            // explorer are bound here.
            if (packet.PacketKey != FPacketKey) return;

            TreeListNode node = packet.BindTarget as TreeListNode;

            foreach (TableInfo item in parentSchemaInfo.TableInfos)
            {
                IxriRia.Meta.Biz.SchemaPacket SchemaPacket = new IxriRia.Meta.Biz.SchemaPacket();
    
                // For t0 items the alias is used as code, tree key and node type lookup instead of
                // Code, but the packet collection below is still keyed by Code.
                if (item.Type == enMetaType.t0)
                {
                    // NodeTagType comes from the TableInfos entry found by the alias, so the node
                    // takes the type of the item the alias names; for example, an alias that names
                    // a t1 item makes this node t1.
                    SchemaPacket.NodeTagType = parentSchemaInfo.TableInfos[item.Alias].Type;
                    SchemaPacket.EntityCode = item.Alias;
                    SchemaPacket.ServerTryed = false;
                    SchemaPacket.SchemaInfo = item;
                    SchemaPacket.DBMSSID = FConnectionInfo.SID;
                    SchemaPacket.DBMSCode = FConnectionInfo.Key;
                    SchemaPacket.EntityComment = item.Description;
                    SchemaPacket.EntityLogicalName = item.Name;
                    SchemaPacket.EntitySource = item.PhysicalCode;
                    SchemaPacket.ParetnEntityCode = item.ParentCode;
                    FSheetSourceDataTable.Rows.Add(new Object[] { item.Alias, item.Alias, item.Description, item.ParentCode });    
                }
                else
                {
                    SchemaPacket.NodeTagType = item.Type;
                    SchemaPacket.ServerTryed = false;
                    SchemaPacket.SchemaInfo = item;
                    SchemaPacket.DBMSSID = FConnectionInfo.SID;
                    SchemaPacket.DBMSCode = FConnectionInfo.Key;
                    SchemaPacket.EntityCode = item.Code;
                    SchemaPacket.EntityComment = item.Description;
                    SchemaPacket.EntityLogicalName = item.Name;
                    SchemaPacket.EntitySource = item.PhysicalCode;
                    SchemaPacket.ParetnEntityCode = item.ParentCode;
                    FSheetSourceDataTable.Rows.Add(new Object[] { item.Code, item.Code, item.Description, item.ParentCode });    
                }

                SchemaPacketItem spItem = new SchemaPacketItem(item.Code, item.Code);
                spItem.SchemaPacket = SchemaPacket;
                // The first packet for a code wins; a later item with the same code leaves the
                // stored packet unchanged.
                if (!FSchmaPacketCollection.ContainsKey(spItem.Id))
                    FSchmaPacketCollection.Add(spItem);
            }

             // Binding runs once, after every item has been added, so all children are appended in
             // a single unbound-load pass.
             fnBindSubNodes(node);

            // Reports how many items the schema holds, which can differ from the number of nodes
            // actually bound.
            NotifyOnRecordSetBindEnd(this, parentSchemaInfo.TableInfos.Count);

            base.Global.ProgressBar.HideProgressBar(); 
        }

        /// <summary>
        /// Reports a loader failure for this explorer's request; the ServerTryed flag that
        /// fnGetSubNodes set before the request is not reset here.
        /// </summary>
        protected virtual void loader_OnGetSchemaError(object sender, SchemaArgs e)
        {
            if (e.tag == null) return;
            if (!(e.tag is IxriRia.Meta.Biz.SchemaPacket)) return;

            IxriRia.Meta.Biz.SchemaPacket packet = (IxriRia.Meta.Biz.SchemaPacket)e.tag;
            if (packet.PacketKey != FPacketKey) return;

            base.Global.ProgressBar.HideProgressBar();
            MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), e.ErrorMessage, this);
        }

        /// <summary>
        /// Rebuilds a node's children from the flat source table: it selects the rows whose
        /// ParentCode equals the node's EntityCode, pairs each row with its packet, appends a tree
        /// node, links packet and node both ways, and gives container types a placeholder. For
        /// example, rows (S1, parent C1) and (S2, parent C1) under a root with code C1 give two
        /// children.
        /// </summary>
        private void fnBindSubNodes(TreeListNode node)
        {
            DataRow[] rows = null;
            IxriRia.Meta.Biz.SchemaPacket spn = null;

            try
            {
                // The node's Tag is expected to be a SchemaPacket; every caller passes a node that
                // carries one.
                spn = node.Tag as IxriRia.Meta.Biz.SchemaPacket;

                FSheet.BeginUnboundLoad();
                // Clearing first removes the "Loading...." placeholder and any earlier children,
                // so rebinding a node never duplicates rows.
                node.Nodes.Clear();
                
                // Children are found by ParentCode in the flat source table; single quotes are
                // doubled so a code containing a quote does not break the DataTable filter
                // expression.
                rows = FSheetSourceDataTable.Select(string.Format("[ParentCode] = '{0}' ", (spn.EntityCode ?? "").Replace("'", "''")));

                TreeListNode ttn = null;
                
                for(int i = 0; i < rows.Length; i++)
                {
                    // Rows are matched to packets by Code; a row whose code has no packet in the
                    // collection is skipped.
                    SchemaPacketItem spItem = (SchemaPacketItem)FSchmaPacketCollection[rows[i]["Code"].ToString()];

                    if(spItem != null)
                    {
                        // The display text starts as the packet's logical name and may be replaced
                        // for t8 nodes below.
                        var dississs = spItem.SchemaPacket.EntityLogicalName;

                        // t8 nodes show the linked schema name with the code in brackets when a
                        // meta link row has a TO_SCHEMA_NAME, e.g. "SALES (S01)".
                        if (spItem.SchemaPacket.NodeTagType == enMetaType.t8)
                        {
                            // A null row or an empty TO_SCHEMA_NAME keeps the logical name as the
                            // display text.
                            DataRow dr = Global.getMetaLinkRow(spItem.SchemaPacket.EntityCode);
                            
                            if (dr != null)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(dr["TO_SCHEMA_NAME"])))
                                {
                                    dississs = string.Format("{0} ({1})", Convert.ToString(dr["TO_SCHEMA_NAME"]), spItem.SchemaPacket.EntityCode);
                                }
                            }
                        }

                        // The ParentCode cell holds the packet's parent code, while the tree's
                        // hierarchy comes from the node argument.
                        ttn = FSheet.AppendNode(new Object[] { spItem.SchemaPacket.EntityCode, dississs, spItem.SchemaPacket.EntityComment, spItem.SchemaPacket.ParetnEntityCode }, node);
                        // Reset so the new child fetches its own children the first time it is
                        // expanded or focused.
                        spItem.SchemaPacket.ServerTryed = false;
                        // BindTarget lets later loader replies, the info panel and the placeholder
                        // code find this node from its packet.
                        spItem.SchemaPacket.BindTarget = ttn;
                        ttn.Tag = spItem.SchemaPacket;
                        
                        // Only container types get a placeholder child, which makes the tree show
                        // an expand button before anything is loaded.
                        switch (spItem.SchemaPacket.NodeTagType)
                        {
                            case QueryBuilder.Diagram.Info.enMetaType.t8:
                            case QueryBuilder.Diagram.Info.enMetaType.t9:
                            case QueryBuilder.Diagram.Info.enMetaType.t11:
                            case QueryBuilder.Diagram.Info.enMetaType.t12:
                            case QueryBuilder.Diagram.Info.enMetaType.t13:
                                // fnAppendLoadingNode attaches under the BindTarget set just
                                // above, so this call must come after that assignment.
                                fnAppendLoadingNode(spItem);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                // EndUnboundLoad runs in finally so the tree is never left in load mode after an
                // error.
                FSheet.EndUnboundLoad();
                rows = null;
                spn = null;
            }
        }

        /// <summary>
        /// Picks each node's icon from its packet type; placeholder nodes have no Tag and return
        /// early, and types without a case here keep the tree's default image.
        /// </summary>
        private void _Sheet_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            if (e.Node.Tag == null) return;
            try
            {
                IxriRia.Meta.Biz.SchemaPacket SchemaPacket = (IxriRia.Meta.Biz.SchemaPacket)e.Node.Tag;
                if (SchemaPacket == null) return;    

                switch (SchemaPacket.NodeTagType)
                {
                    case enMetaType.t0:
                        e.NodeImageIndex = IMGIDX_DATABASE;
                        break;
                    case enMetaType.t8:
                        e.NodeImageIndex = IMGIDX_SCHEMA;
                        break;
                    case enMetaType.t3:
                    case enMetaType.t33:
                        e.NodeImageIndex = IMGIDX_SYNOM;
                        break;
                    case enMetaType.t1:
                        e.NodeImageIndex = IMGIDX_TABLES;
                        break;
                    case enMetaType.t2:
                        e.NodeImageIndex = IMGIDX_VIEWS;
                        break;
                    case enMetaType.t9:
                    case enMetaType.t11:
                    case enMetaType.t12:
                    case enMetaType.t13:
                        // Folder icons follow the expanded state.
                        e.NodeImageIndex = e.Node.Expanded ? IMGIDX_FOLDER_OPEN : IMGIDX_FOLDER_CLOSE;
                        break;
                    case enMetaType.t6:
                        e.NodeImageIndex = IMGIDX_CALC_TABLE;
                        break;
                    case enMetaType.t4:
                        break;
                    case enMetaType.t5:
                        break;
                    case enMetaType.t7:
                        break;
                    case enMetaType.t10:
                        break;
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
        }

        /// <summary>
        /// Updates the toolbar on every focus change, then binds the property panel to an entity
        /// built from the focused node's packet.
        /// </summary>
        private void _Sheet_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // The toolbar is updated before the null checks, so moving focus to no node still
            // disables the extension-table buttons on the schema tab.
            fnMenuEnableHandling();

            if (e.Node == null) return;
            if (e.Node.Tag == null) return;

            if (!(e.Node.Tag is IxriRia.Meta.Biz.SchemaPacket)) return;

            IxriRia.Meta.Biz.SchemaPacket spn = (IxriRia.Meta.Biz.SchemaPacket)e.Node.Tag;

            switch (spn.NodeTagType)
            {
                // Each node type binds its own entity in the property panel; table-like nodes also
                // request their sub nodes.
                case enMetaType.t0:
                    // The t0 entity is built from the packet's names and the connection name,
                    // because the root packet made in fnSetConnectionInfo has no SchemaInfo.
                    fnPropertieBind(new DataBaseEntity(spn.EntityLogicalName, spn.EntityComment, FConnectionInfo.Name));
                    break;
                case enMetaType.t8:
                    fnPropertieBind(new SchemaEntity((SchemaInfo)spn.SchemaInfo, FConnectionInfo.Name));
                    break;
                case enMetaType.t1:
                case enMetaType.t2:
                case enMetaType.t3:
                case enMetaType.t5:
                case enMetaType.t6:
                case enMetaType.t33:
                    fnPropertieBind(new TableEntity((TableInfo)spn.SchemaInfo, FConnectionInfo.Name));
                    // fnGetSubNodes starts no load for t1, t2, t3, t33, t5 or t6, so for these
                    // types this call only stamps the PacketKey on the packet.
                    fnGetSubNodes(e.Node);
                    break;
                case enMetaType.t9:
                case enMetaType.t11:
                case enMetaType.t12:
                case enMetaType.t13:

                    // Folder nodes come from the table load, so their SchemaInfo is cast to
                    // TableInfo here.
                    fnPropertieBind(new FolderEntity((TableInfo)spn.SchemaInfo, FConnectionInfo.Name));
                    break;
                case enMetaType.t4:
                    break;
                case enMetaType.t7:
                    break;
                case enMetaType.t10:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Expanding a node is the main trigger for loading; fnGetSubNodes skips nodes already
        /// tried, so expanding a node again sends nothing.
        /// </summary>
        protected virtual void _Sheet_AfterExpand(object sender, NodeEventArgs e)
        {
            fnGetSubNodes(e.Node);
        }

        /// <summary>
        /// Starts loading a node's children according to its packet type. t0 and t8 ask the loader
        /// and return before any children exist, folder types bind from the local table at once,
        /// and other types only get the key stamp; exceptions are shown but not published.
        /// </summary>
        protected virtual void fnGetSubNodes(TreeListNode node)
        {
            // A null node or a null Tag, as on a placeholder, returns before any key is stamped.
            if (node == null) return;
            if (node.Tag == null) return;
            try
            {
                IxriRia.Meta.Biz.SchemaPacket packet;
                if (!(node.Tag is IxriRia.Meta.Biz.SchemaPacket)) return;
                packet = (IxriRia.Meta.Biz.SchemaPacket)node.Tag;
                // The packet is stamped with this explorer's key before the request, so the
                // completion handlers accept only their own replies.
                packet.PacketKey = FPacketKey;

                // ServerTryed makes loading happen once per node; refresh resets it on the root to
                // allow a new load.
                if (packet.ServerTryed) return;

                switch (packet.NodeTagType)
                {
                    case enMetaType.t0:
                        // ServerTryed is set before the call, so expanding the node again while
                        // the request is running does not send a second one.
                        packet.ServerTryed = true;
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.t0;
                        node.Tag = packet;

                        // Asynchronous: children appear in loader_OnGetSchemaInfoEnd, which reads
                        // the target node from BindTarget.
                        FDataLoaderItem.DataLoader.GetSchemaInfo(packet);
                        
                        break;
                    // t3, t33, t1 and t2 load nothing here; fnBindSubNodes gives them no
                    // placeholder, so they also show no expand button.
                    case enMetaType.t3:
                    case enMetaType.t33:
                        break;
                    case enMetaType.t1:
                        break;
                    case enMetaType.t2:
                        break;
                    case enMetaType.t13:
                        packet.ServerTryed = true;
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.t13;
                        node.Tag = packet;
                        // Folder children are already in the source table from the schema load, so
                        // they are bound locally without a server call.
                        fnBindSubNodes(node);
                        break;
                    // t11, t12 and t9 follow the same local binding as t13.
                    case enMetaType.t11:
                        packet.ServerTryed = true;
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.t11;
                        node.Tag = packet;
                        fnBindSubNodes(node);
                        break;
                    case enMetaType.t12:
                        packet.ServerTryed = true;
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.t12;
                        node.Tag = packet;
                        fnBindSubNodes(node);
                        break;
                    case enMetaType.t9:
                        packet.ServerTryed = true;
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.t9;
                        node.Tag = packet;
                        fnBindSubNodes(node);
                        break;
                    // A t8 packet's SchemaInfo is cast to SchemaInfo and passed to GetTableInfo
                    // with enTableType.Schema; the packet itself returns as the event's tag.
                    case enMetaType.t8:
                        packet.ServerTryed = true;
                        packet.BindTarget = node;
                        packet.NodeTagType = enMetaType.t8;
                        node.Tag = packet;
                        // Asynchronous: children appear in loader_OnGetTableInfoEnd with the
                        // schema passed back as paramTag.
                        FDataLoaderItem.DataLoader.GetTableInfo((SchemaInfo)packet.SchemaInfo, enTableType.Schema, packet);
                        break;
                    case enMetaType.t4:
                        break;
                    case enMetaType.t7:
                        break;
                    case enMetaType.t10:
                        break;
                }

            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), ex.Message, this);
            }
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            fnSearchSchema();
        }

        /// <summary>
        /// Enter in the keyword box runs the same search as the query button.
        /// </summary>
        private void txtKeyWord_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) fnSearchSchema();
        }


        /// <summary>
        /// Checks the keyword, replaces FSearchPacket with a new uniquely keyed packet and sends
        /// the search to the loader; results arrive in DataLoader_OnGetSearchTableInfoEnd. A blank
        /// or whitespace-only keyword shows a message and puts focus back in the box.
        /// </summary>
        private void fnSearchSchema()
        {
            try
            {
                // Leading and trailing spaces are removed before the empty check and before the
                // keyword is sent.
                string keyWord = txtKeyWord.Text.Trim();
                if (string.IsNullOrEmpty(keyWord))
                {
                    MsgBox.Information(base.Global.ReourceHelper.GetString("MSG_SEARCH_KEYWORD_MUST_INPUT"), this);
                    txtKeyWord.Select();
                    return;
                }

                // Each search gets a unique key so only its own reply is shown.
                FSearchPacket = new ReturnPacket();
                FSearchPacket.PacketUniqueKey = base.Global.CoreConnection.GetUniqueKey("XS");
                // RequestType and ReturnType describe the request; the reply's items are read from
                // loader.SearchTableInfos, not from this packet.
                FSearchPacket.RequestType = enRequestType.RT_COM_058_SEARCH;
                FSearchPacket.ReturnType = ReturnValueType.enDataSet;
                
                // FDataLoaderItem exists only after a connection is set; before that this line
                // throws, and the catch shows the loader error.
                FDataLoaderItem.DataLoader.GetSearchTableInfo(keyWord, FSearchPacket);

            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
            finally { }
        }

        /// <summary>
        /// Fills the search grid with the table-like items of the latest search reply and rebuilds
        /// the code-keyed packet collection used on double-click.
        /// </summary>
        private void DataLoader_OnGetSearchTableInfoEnd(object sender, SchemaArgs e)
        {
            IxriRia.Diagram.DataLoader.DataLoader loader = null;
            
            try
            {
                // ErrorCode is checked before the tag and key checks, so an error reply is
                // reported even when it does not carry this explorer's search packet.
                if (e.ErrorCode != 0)
                {
                    MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), e.ErrorMessage, this);
                    return;
                }

                // A null tag, a tag that is not a ReturnPacket, or no search sent yet all drop the
                // reply without a message.
                if (e.tag == null) return;
                if (!(e.tag is ReturnPacket)) return;
                if (FSearchPacket == null) return;
                // Only the reply to the latest search is shown; replies to earlier searches carry
                // an older unique key and are dropped.
                if (FSearchPacket.PacketUniqueKey != ((ReturnPacket)e.tag).PacketUniqueKey) return;
                
                loader = sender as IxriRia.Diagram.DataLoader.DataLoader;

                FSearchSchmaPacketCollection = new BaseItemCollection();

                FSheetSearch.__CurrentControl.BeginUpdate();
                FSheetSearch.__ClearRows();

                mSearchTableInfos = new InfoCollectionBase<TableInfo>();
                // Every item goes into mSearchTableInfos, including the types skipped from the
                // grid below.
                foreach (TableInfo item in loader.SearchTableInfos)
                {
                    mSearchTableInfos.Add(item);

                    IxriRia.Meta.Biz.SchemaPacket SchemaPacket = new IxriRia.Meta.Biz.SchemaPacket();
                    SchemaPacket.NodeTagType = item.Type;
                    // Search packets are marked as tried, unlike tree packets, which start with
                    // ServerTryed false.
                    SchemaPacket.ServerTryed = true;
                    SchemaPacket.SchemaInfo = item;
                    SchemaPacket.DBMSSID = FConnectionInfo.SID;
                    SchemaPacket.DBMSCode = FConnectionInfo.Key;
                    SchemaPacket.EntityCode = item.Code;
                    SchemaPacket.EntityComment = item.Description;
                    SchemaPacket.EntityLogicalName = item.Name;
                    SchemaPacket.EntitySource = item.PhysicalCode;
                    SchemaPacket.ParetnEntityCode = item.ParentCode;

                    // This value is what the TYPE_NO cell stores: t1 gives 1, t2 gives 2, t3 gives
                    // 3 and t6 gives 6, while t4, t5 and types with no case keep the default of 1.
                    int vImageIndex = 1;
                    switch (SchemaPacket.NodeTagType)
                    {
                        case QueryBuilder.Diagram.Info.enMetaType.t1:
                            vImageIndex = 1;
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.t2:
                            vImageIndex = 2;
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.t3:
                            vImageIndex = 3;
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.t6:
                            vImageIndex = 6;
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.t7:
                        case QueryBuilder.Diagram.Info.enMetaType.t8:
                        case QueryBuilder.Diagram.Info.enMetaType.t9:
                        case QueryBuilder.Diagram.Info.enMetaType.t10:
                        case QueryBuilder.Diagram.Info.enMetaType.t11:
                        case QueryBuilder.Diagram.Info.enMetaType.t12:
                        case QueryBuilder.Diagram.Info.enMetaType.t13:
                            // Schemas, folders and columns are left out of search results, so only
                            // table-like rows can be double-clicked onto the diagram.
                            continue;
                        case QueryBuilder.Diagram.Info.enMetaType.t33:
                            // The type column stores this number and the image combo box maps it
                            // by value; 33 has no item in that box.
                            vImageIndex = 33;
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.t4:
                            break;
                        case QueryBuilder.Diagram.Info.enMetaType.t5:
                            break;
                    }
                    FSheetSearch.__AppendRow(new Object[] { vImageIndex, item.Code, item.Name, item.Description });

                    SchemaPacketItem spItem = new SchemaPacketItem(item.Code, item.Code);
                    spItem.SchemaPacket = SchemaPacket;
                    // Add is unchecked here; the collection is rebuilt for each search result.
                    FSearchSchmaPacketCollection.Add(spItem);
                }

                // After a non-empty result the first row becomes current; an empty result leaves
                // the row index as the grid sets it.
                if (FSheetSearch.__CurrentDataSource.Rows.Count > 0)
                {
                    FSheetSearch.__CurrentRowIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                FSheetSearch.__CurrentControl.EndUpdate();
            }
        }

        void FSheetSearch_OnDataAreaClick(int Row, int Col)
        {
            
        }

        /// <summary>
        /// Adds the current search row's table to the diagram at a free starting point; rows whose
        /// type is not table-like add nothing.
        /// </summary>
        void FSheetSearch_DoubleClick(object sender, EventArgs e)
        {
            IxriRia.Meta.Biz.SchemaPacket drp = null;
            try
            {
                // Without a diagram the double-click does nothing, and neither the starting point
                // nor the magnification is touched.
                if (FCurrentDiagramControl == null) return;

                if (FSheetSearch.__CurrentView.RowCount < 1) return;

                if (FSheetSearch.__CurrentRowIndex < 0) return;

                    string entityCode = FSheetSearch.__GetRowCellValueSTR(FSheetSearch.__CurrentRowIndex, FLD_NAME_CODE);
                    if (string.IsNullOrEmpty(entityCode)) return;

                    // Search rows are looked up by the hidden CODE column, so the key used here
                    // must match the code given to SchemaPacketItem.
                    drp = ((SchemaPacketItem)FSearchSchmaPacketCollection[entityCode]).SchemaPacket;

                    // The starting point and the saved magnification are read before magnification
                    // is forced to 100, so restoring msfS puts back the zoom the user had.
                    Point addPoint = FCurrentDiagramControl.GetStartingPoint();
                    SizeF msfS = FCurrentDiagramControl.Magnification;
                    // Magnification is forced to 100 before the point is computed and restored
                    // only after AddTable; for node types that do not add a table it stays at 100.
                    FCurrentDiagramControl.Magnification = new SizeF(100, 100);
                    getAddPoint(ref addPoint);


                    switch (drp.NodeTagType)
                    {
                        case enMetaType.t1:
                        case enMetaType.t2:
                        case enMetaType.t3:
                        case enMetaType.t5:
                        case enMetaType.t6:
                        case enMetaType.t33:
                            FCurrentDiagramControl.AddTable(drp.SchemaInfo as TableInfo, addPoint);
                            FCurrentDiagramControl.Magnification = msfS;
                            break;
                        case enMetaType.t4:
                            break;
                    }
            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                drp = null;    
            }
            
        }

        /// <summary>
        /// Works only on FSheet.Nodes[0] and does nothing when the tree has no node; the three
        /// extension-table buttons stay disabled until a focus change enables them again.
        /// </summary>
        private void fnRefreshDataLoader()
        {
            try
            {
                if (FSheet.Nodes.Count > 0)
                {
                    // The buttons are disabled because the nodes they act on are about to be
                    // deleted.
                    bm_NewCalcTable.Enabled = false;
                    bm_ModCalcTable.Enabled = false;
                    bm_DelCalcTable.Enabled = false;

                    // Removes every child of the root, then re-adds one placeholder, so the root
                    // shows an expand button and reloads on the next expand.
                    while (FSheet.Nodes[0].HasChildren)
                    {
                        FSheet.DeleteNode(FSheet.Nodes[0].Nodes[0]);
                    }

                    ((IxriRia.Meta.Biz.SchemaPacket)FSheet.Nodes[0].Tag).ServerTryed = false;
                                        
                    // The item's id is the root packet's DBMSCode, which is the connection key and
                    // the root's own code, so the placeholder's ParentCode cell equals the root
                    // key.
                    SchemaPacketItem spi = new SchemaPacketItem(((IxriRia.Meta.Biz.SchemaPacket)FSheet.Nodes[0].Tag).DBMSCode, ((IxriRia.Meta.Biz.SchemaPacket)FSheet.Nodes[0].Tag).DBMSCode);
                    spi.SchemaPacket = (IxriRia.Meta.Biz.SchemaPacket)FSheet.Nodes[0].Tag;
                    // fnAppendLoadingNode attaches under BindTarget, so BindTarget is pointed at
                    // the root before the call.
                    spi.SchemaPacket.BindTarget = FSheet.Nodes[0];
                    fnAppendLoadingNode(spi);    
                    
                    // Loader cache, source table and packet collection are emptied together so no
                    // stale packets survive to be rebound.
                    FDataLoaderItem.DataLoader.ClearData();
                    FSheetSourceDataTable.Rows.Clear();
                    FSchmaPacketCollection.Clear();

                    // Collapsing lets the next expand raise AfterExpand and start a fresh load.
                    FSheet.Nodes[0].Expanded = false;
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
        }

        /// <summary>
        /// Flat store of every loaded item, keyed by Code and linked through ParentCode; the
        /// columns match the tree's field names.
        /// </summary>
        private void fnMakeSheetSourceTable()
        {
            // A new table replaces any earlier one, so each connection starts with no rows.
            FSheetSourceDataTable = new DataTable();
            FSheetSourceDataTable.Columns.Add("Code", typeof(string));
            FSheetSourceDataTable.Columns.Add("Name", typeof(string));
            FSheetSourceDataTable.Columns.Add("Desc", typeof(string));
            FSheetSourceDataTable.Columns.Add("ParentCode", typeof(string));
        }

        /// <summary>
        /// Sets up one connection: a fresh source table, a loader item from the global object, the
        /// loader event subscriptions, and the root node with its packet and placeholder. If the
        /// loader cannot be created, an error is shown and no root node is added.
        /// </summary>
        private void fnSetConnectionInfo()
        {
            // The table is rebuilt before the loader is checked, so even a failed setup drops the
            // rows of an earlier connection.
            fnMakeSheetSourceTable();

            FDataLoaderItem = base.Global.CreateDataLoaderItem(FConnectionInfo.Key, FConnectionInfo.SID);
            
          if (FDataLoaderItem == null)
          {
             MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), "DataLoader Error:" + FConnectionInfo.Key, this);
             return;
          }

            
            // All four subscriptions are removed in MatrixSchemaExplorer_Disposed through the same
            // handler methods.
            FDataLoaderItem.DataLoader.OnGetSchemaError += new EventHandler<SchemaArgs>(loader_OnGetSchemaError);
            FDataLoaderItem.DataLoader.OnGetSchemaInfoEnd += new EventHandler<SchemaArgs>(loader_OnGetSchemaInfoEnd);
            FDataLoaderItem.DataLoader.OnGetTableInfoEnd += new EventHandler<SchemaArgs>(loader_OnGetTableInfoEnd);

            FDataLoaderItem.DataLoader.OnGetSearchTableInfoEnd += new EventHandler<SchemaArgs>(DataLoader_OnGetSearchTableInfoEnd);

            // The root node's ParentCode is set to its own key, while its source row uses
            // "DEFAULT", so the root is never returned as a child of itself.
            TreeListNode node = FSheet.AppendNode(new object[] { FConnectionInfo.Key, FConnectionInfo.Name, FConnectionInfo.Description, FConnectionInfo.Key }, -1);
            // GetSelectImage also chooses IMGIDX_DATABASE for the t0 root, so this index and the
            // select image agree.
            node.ImageIndex = IMGIDX_DATABASE;
            
            FSheetSourceDataTable.Rows.Add(new Object[] { FConnectionInfo.Key, FConnectionInfo.Name, FConnectionInfo.Description, "DEFAULT" });

            SchemaPacketItem spItem = new SchemaPacketItem(FConnectionInfo.Key, FConnectionInfo.Key);
   
      IxriRia.Meta.Biz.SchemaPacket vpk;
            // The root packet gets no SchemaInfo; the t0 branches elsewhere read only its names
            // and codes.
            vpk = new IxriRia.Meta.Biz.SchemaPacket();
            vpk.NodeTagType = enMetaType.t0;
            vpk.ServerTryed = false;
            vpk.DBMSSID = FConnectionInfo.SID;
            vpk.DBMSCode = FConnectionInfo.Key;
            // EntityCode is the connection key, so only schemas whose ParentCode equals that key
            // are found when the root's children are bound.
            vpk.EntityCode = FConnectionInfo.Key;
            vpk.EntityComment = FConnectionInfo.Description;
            vpk.EntityLogicalName = FConnectionInfo.Name;
            vpk.BindTarget = node;
            node.Tag = vpk;
            
            spItem.SchemaPacket = vpk;
            
            
            // If the connection key is already in the collection, the earlier packet stays and
            // this one is not stored.
            if (!FSchmaPacketCollection.ContainsKey(spItem.Id))
                FSchmaPacketCollection.Add(spItem);

            // The placeholder makes the root expandable, with the connection key in its ParentCode
            // cell.
            fnAppendLoadingNode(spItem);

            // Expanding the root triggers AfterExpand, which starts the first schema load.
            FSheet.ExpandAll();
        }

        /// <summary>
        /// The item's packet must already have a TreeListNode as BindTarget; the placeholder is
        /// appended under it, with the item's Id in the ParentCode cell.
        /// </summary>
        private void fnAppendLoadingNode(SchemaPacketItem packetItem)
        {
            // Placeholder row with a unique code and "Loading...." text; it carries no Tag and is
            // removed when the parent's children are bound.
            TreeListNode node = FSheet.AppendNode(new Object[] { base.Global.CoreConnection.GetUniqueKey("LOD"), "Loading....", "Loading....", packetItem.Id }, (TreeListNode)packetItem.SchemaPacket.BindTarget);
        }

        /// <summary>
        /// Adds the double-clicked table-like node to the diagram at a free point; clicks away from
        /// nodes, on placeholders or on other types add nothing, and nothing happens without a
        /// diagram.
        /// </summary>
        private void _Sheet_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hhi = null;
            IxriRia.Meta.Biz.SchemaPacket drp = null;

            try
            {
                if (FCurrentDiagramControl == null) return;

                hhi = FSheet.CalcHitInfo(new Point(e.X, e.Y));
                if (hhi.Node != null)
                {
                    // Placeholder nodes have no Tag and are ignored here.
                    if (hhi.Node.Tag == null ||
                        !(hhi.Node.Tag is IxriRia.Meta.Biz.SchemaPacket)) return;

                    // Both values are read before magnification is forced to 100, so msfS holds
                    // the user's zoom when it is restored.
                    Point addPoint = FCurrentDiagramControl.GetStartingPoint();
                    SizeF msfS = FCurrentDiagramControl.Magnification;
                    // Same sequence as the search grid: force 100 percent, offset the point, and
                    // restore the saved magnification only on the branch that adds a table.
                    FCurrentDiagramControl.Magnification = new SizeF(100, 100);
                    getAddPoint(ref addPoint);


                    drp = (IxriRia.Meta.Biz.SchemaPacket)hhi.Node.Tag;

                    switch (drp.NodeTagType)
                    {
                        case enMetaType.t1:
                        case enMetaType.t2:
                        case enMetaType.t3:
                        case enMetaType.t5:
                        case enMetaType.t6:
                        case enMetaType.t33:
                            FCurrentDiagramControl.AddTable(drp.SchemaInfo as TableInfo, addPoint);
                            FCurrentDiagramControl.Magnification = msfS;
                            break;
                        case enMetaType.t4:
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                IxriRia.Meta.Util.MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                drp = null;
                hhi = null;
            }
        }

        /// <summary>
        /// Compares the candidate point with the converted position of each table in the diagram's
        /// document; because the callers have just set magnification to 100, the scale factor is 1
        /// at the time of the call.
        /// </summary>
        private bool getAddPoint(ref Point addPoint)
        {
            foreach (TableInfo table in FCurrentDiagramControl.Document.Tables)
            {
                // Converts a table's diagram rectangle into the same screen space as
                // GetStartingPoint: add the scroll offset plus 16, then scale by magnification
                // percent. Example: Left 100, scroll X -20, magnification 100 gives X = 96; at
                // magnification 50 it gives 48.
                Point p = Point.Round(new PointF(
                  (table.Shape.Rectangle.Left + FCurrentDiagramControl.AutoScrollPosition.X + 16)
                *   FCurrentDiagramControl.Magnification.Width / 100
                , (table.Shape.Rectangle.Top + FCurrentDiagramControl.AutoScrollPosition.Y + 16)
                *   FCurrentDiagramControl.Magnification.Height / 100));
                // A new table that would land exactly on an existing one is shifted 10 pixels
                // right and down, and the whole list is checked again, so a run of stacked tables
                // moves the point 10 pixels per collision.
                if (addPoint == p)
                {
                    addPoint = Point.Round(new PointF(p.X + 10, p.Y + 10));
                    // With tables at converted positions (96,96) and (106,106) and a candidate of
                    // (96,96), the first hit gives (106,106), and the recursive check then gives
                    // (116,116).
                    if (getAddPoint(ref addPoint)) return true;
                }
            }

            // The result is always true; callers use only the adjusted point.
            return true;
        }

        /// <summary>
        /// Starts a drag-and-drop of the recorded node's SchemaInfo once the pointer has moved far
        /// enough with the left button down; any other move does nothing.
        /// </summary>
        private void _Sheet_MouseMove(object sender, MouseEventArgs e)
        {
            if (FCurrentDiagramControl == null) return;


            try
            {
                // A drag starts only from a cell whose mouse down was recorded on a table-like
                // node with no modifier keys.
                if (e.Button == MouseButtons.Left && FDragStartHitInfo != null && FDragStartHitInfo.HitInfoType == HitInfoType.Cell)
                {
                    Size dragSize = SystemInformation.DragSize;

                    // With a 4x4 drag size and a press at (50,20), the rectangle covers x 48 to 51
                    // and y 18 to 21, so a move to (53,20) starts the drag.
                    Rectangle dragRect = new Rectangle(new Point(FDragStartHitInfo.MousePoint.X - dragSize.Width / 2, FDragStartHitInfo.MousePoint.Y - dragSize.Height / 2), dragSize);

                    // The drag begins once the pointer leaves the system drag rectangle centred on
                    // the press point.
                    if (!dragRect.Contains(new Point(e.X, e.Y)))
                    {
                        // The hit info holds the node from the mouse press, so the drag uses that
                        // node even when the pointer is now over another one.
                        if (FDragStartHitInfo.Node.Tag != null)
                        {
                            IxriRia.Meta.Biz.SchemaPacket vpk;
                            // MouseDown records hit info only when the Tag is a SchemaPacket, so
                            // this cast matches what was checked there.
                            vpk = (IxriRia.Meta.Biz.SchemaPacket)FDragStartHitInfo.Node.Tag;
                            // The dragged data is the node's SchemaInfo, which the diagram
                            // receives on drop.
                            FSheet.DoDragDrop(vpk.SchemaInfo, DragDropEffects.All);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }

        }
            
        /// <summary>
        /// Records where a drag may start, only for left presses without modifier keys on
        /// table-like nodes while a diagram is attached.
        /// </summary>
        private void _Sheet_MouseDown(object sender, MouseEventArgs e)
        {
            // Cleared on every press so a press on another node or type cannot start an old drag.
            FDragStartHitInfo = null;
            // Without a diagram, no drag start is ever recorded.
            if (FCurrentDiagramControl == null) return;
            
            TreeListHitInfo hhi = null;
            IxriRia.Meta.Biz.SchemaPacket drp = null;
            
            try
            {
                hhi = FSheet.CalcHitInfo(new Point(e.X, e.Y));
                if (hhi.Node != null)
                {
                    if (hhi.Node.Tag == null || 
                        !(hhi.Node.Tag is IxriRia.Meta.Biz.SchemaPacket)) return;
                    drp = hhi.Node.Tag as IxriRia.Meta.Biz.SchemaPacket;


                    switch (drp.NodeTagType)
                    {
                        case enMetaType.t1:
                        case enMetaType.t2:
                        case enMetaType.t3:
                        case enMetaType.t5:
                        case enMetaType.t6:
                        case enMetaType.t33:
                            // Right-button presses and presses with Ctrl, Shift or Alt leave
                            // FDragStartHitInfo null, so no drag follows.
                            if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.None)
                                FDragStartHitInfo = ((TreeList)sender).CalcHitInfo(new Point(e.X, e.Y));
                            break;
                        case enMetaType.t4:
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
                base.Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                drp = null;
                hhi = null;
            }
        }

        /// <summary>
        /// Raised after a set of children has been bound, with the number of items the loader
        /// returned for that request.
        /// </summary>
        public event RecordSetBindEnd_Delegate OnRecordSetBindEnd;
        public delegate void RecordSetBindEnd_Delegate(object sender, int RecordCount);

        /// <summary>
        /// Invoke blocks until the handlers have run on the control's thread, and it requires the
        /// control's window handle to exist.
        /// </summary>
        private void NotifyOnRecordSetBindEnd(object sender, int RecordCount)
        {
            if (OnRecordSetBindEnd != null)
            {
                Object[] args = new Object[] { sender, RecordCount };
                // Invoke marshals the event to the UI thread, since loader callbacks may arrive on
                // another thread.
                this.Invoke(OnRecordSetBindEnd, args);
            }
        }

        /// <summary>
        /// Sets the toolbar buttons from the selected tab and the focused node; on the schema tab
        /// Refresh keeps its current state, while the three extension-table buttons start disabled
        /// and are enabled by the node's type.
        /// </summary>
        private void fnMenuEnableHandling()
        {
            // On the search tab only Refresh is available; the extension-table buttons work on the
            // schema tree.
            if (FTabControl.SelectedTabPage != FTabPageSchema)
            {
                bm_Refresh.Enabled = true;
                bm_NewCalcTable.Enabled = false;
                bm_ModCalcTable.Enabled = false;
                bm_DelCalcTable.Enabled = false;
            }
            else
            {
                bm_NewCalcTable.Enabled = false;
                bm_ModCalcTable.Enabled = false;
                bm_DelCalcTable.Enabled = false;

                TreeListNode fn = FSheet.FocusedNode;
                if (fn == null) return;
                if (fn.Tag == null) return;

                IxriRia.Meta.Biz.SchemaPacket vpk = fn.Tag as IxriRia.Meta.Biz.SchemaPacket;

                switch (vpk.NodeTagType)
                {
                    // New extension tables may be added under t9 and t11 folder nodes; only t6
                    // nodes can be modified or deleted.
                    case QueryBuilder.Diagram.Info.enMetaType.t9:
                    case QueryBuilder.Diagram.Info.enMetaType.t11:
                        bm_NewCalcTable.Enabled = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.t6:
                        bm_ModCalcTable.Enabled = true;
                        bm_DelCalcTable.Enabled = true;
                        break;
                    case QueryBuilder.Diagram.Info.enMetaType.t10:
                        break;
                }
            }
        }

        /// <summary>
        /// Switching tabs applies the button rules again, because the search tab disables the
        /// extension-table buttons.
        /// </summary>
        private void FTabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            fnMenuEnableHandling();

        }

        /// <summary>
        /// Same refresh as F5 in the tree.
        /// </summary>
        private void bm_Refresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            fnRefreshDataLoader();
        }

        /// <summary>
        /// Opens the extension-table dialog for the focused folder; on OK it registers a new t6
        /// TableInfo with the loader and adds it under that folder in both the tree and the source
        /// table.
        /// </summary>
        private void bm_NewCalcTable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeListNode fn = FSheet.FocusedNode;
            if (fn == null) return;
            if (fn.Tag == null) return;
            if (!(fn.Tag is IxriRia.Meta.Biz.SchemaPacket)) return;
            IxriRia.Meta.Biz.SchemaPacket spn = fn.Tag as IxriRia.Meta.Biz.SchemaPacket;

            frmExtendTableInsert vfrm = null;
            QueryDataCollectionPacket qdc;
            String vCode = "";
            TreeListNode vpn = null;


            
            try
            {
                vpn = fn;
                // Walks up to the nearest t8 ancestor to find the schema's physical code; without
                // one the action is cancelled.
                for (; vpn != null;)
                {
                    if (vpn.Tag is IxriRia.Meta.Biz.SchemaPacket)
                    {
                        if (((IxriRia.Meta.Biz.SchemaPacket)vpn.Tag).NodeTagType == QueryBuilder.Diagram.Info.enMetaType.t8)
                        {
                            vCode = ((SchemaInfo)((IxriRia.Meta.Biz.SchemaPacket)vpn.Tag).SchemaInfo).PhysicalCode;
                            break;
                        }
                    }

                    vpn = vpn.ParentNode;
                }
                
                // With no t8 ancestor, or one whose physical code is empty, the action stops
                // before the dialog opens.
                if (string.IsNullOrEmpty(vCode)) return;

                // ParentCode is the focused folder's code, and SchemaCode is the physical code
                // found above.
                vfrm = new frmExtendTableInsert(base.Global);
                vfrm.ParentCode = spn.EntityCode;
                vfrm.ConnectionInfo = FConnectionInfo;

                qdc = new QueryDataCollectionPacket();
                // Each dialog gets a fresh QueryDataCollectionPacket with its own unique KeyTag.
                qdc.KeyTag = base.Global.CoreConnection.GetUniqueKey("KEY");

                vfrm.QueryDataCollection = qdc;
                vfrm.SchemaCode = vCode;

                // Only an OK result creates anything; the new table's code, name, description and
                // source are read back from the dialog's properties.
                if (vfrm.ShowDialog(this) == DialogResult.OK)
                {
                    TableInfo ei = new TableInfo();
                    ei.Code = vfrm.EntityCode;
                    ei.Description = vfrm.Description;
                    ei.Name = vfrm.EntityName;
                    ei.Owner = vCode;
                    // The schema is looked up by "SID.physicalCode"; when it is missing the new
                    // table gets an empty ParentCode.
                    ei.Parent = DataLoaderItem.DataLoader.Schemas[spn.DBMSSID + "." + vCode];
                    // With DBMSSID S1 and physical code P1 the key is S1.P1, and the Code of the
                    // schema found under that key becomes the new table's ParentCode.
                    if (ei.Parent != null)
                        ei.ParentCode = DataLoaderItem.DataLoader.Schemas[spn.DBMSSID + "." + vCode].Code;
                    else
                        ei.ParentCode = "";
                    ei.PhysicalCode = vfrm.EntitySource;
                    ei.TableType = enTableType.Table;
                    // t6 is the type that the modify and delete handlers require, so the new node
                    // can later be edited or removed.
                    ei.Type = QueryBuilder.Diagram.Info.enMetaType.t6;

                    DataLoaderItem.DataLoader.AddTable(ei);

                    IxriRia.Meta.Biz.SchemaPacket vpk;
                    vpk = new IxriRia.Meta.Biz.SchemaPacket();
                    vpk.NodeTagType = ei.Type;
                    vpk.ServerTryed = false;
                    vpk.SchemaInfo = ei;
                    vpk.DBMSSID = FConnectionInfo.SID;
                    vpk.DBMSCode = FConnectionInfo.Key;
                    vpk.EntityCode = ei.Code;
                    vpk.EntityComment = ei.Description;
                    vpk.EntityLogicalName = ei.Name;
                    vpk.EntitySource = ei.PhysicalCode;
                    vpk.ParetnEntityCode = ei.ParentCode;
                    // The new node is appended directly under the focused folder and also added to
                    // the source table, so a later rebind of that folder includes it.
                    TreeListNode vn = FSheet.AppendNode(new Object[] { vpk.EntityCode, vpk.EntityLogicalName, vpk.EntityComment, vpk.ParetnEntityCode }, fn);
                    vn.Tag = vpk;
                    // IMGIDX_CALC_TABLE is the same index GetSelectImage returns for t6 nodes.
                    vn.ImageIndex = IMGIDX_CALC_TABLE;

                    // As in the loader handlers, the Name column receives the code.
                    FSheetSourceDataTable.Rows.Add(new Object[] { ei.Code, ei.Code, ei.Description, ei.ParentCode });
                }
            }
            catch (Exception ex)
            {
                base.Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
            finally
            {
                vpn = null;
                fn = null;
                spn = null;
                // The dialog is disposed in finally whether or not it was shown or accepted.
                if (vfrm != null)
                    vfrm.Dispose();
                vfrm = null; 
            }
        }

        /// <summary>
        /// Opens the same dialog for a focused t6 node, with that node's code set as EntityCode;
        /// the schema code is found by the same walk up to the nearest t8 ancestor as in the add
        /// handler.
        /// </summary>
        private void bm_ModCalcTable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeListNode fn = FSheet.FocusedNode;
            if (fn == null) return;
            if (fn.Tag == null) return;
            if (!(fn.Tag is IxriRia.Meta.Biz.SchemaPacket)) return;
            IxriRia.Meta.Biz.SchemaPacket spn = fn.Tag as IxriRia.Meta.Biz.SchemaPacket;
            if (spn == null) return; 

            frmExtendTableInsert vfrm = null;
            QueryDataCollectionPacket qdc;
            String vCode = "";
            TreeListNode vpn = null;

            try
            {
                // Only t6 nodes go on; this guard is inside the try, so the finally still clears
                // the locals.
                if (spn.NodeTagType != QueryBuilder.Diagram.Info.enMetaType.t6) return;

                vpn = fn;
                for (; vpn != null; )
                {
                    if (vpn.Tag is IxriRia.Meta.Biz.SchemaPacket)
                    {
                        if (((IxriRia.Meta.Biz.SchemaPacket)vpn.Tag).NodeTagType == QueryBuilder.Diagram.Info.enMetaType.t8)
                        {
                            vCode = ((SchemaInfo)((IxriRia.Meta.Biz.SchemaPacket)vpn.Tag).SchemaInfo).PhysicalCode;
                            break;
                        }
                    }

                    vpn = vpn.ParentNode;
                }

                if (string.IsNullOrEmpty(vCode)) return;

                vfrm = new frmExtendTableInsert(base.Global);
                // The parent code comes from the node's parent, which for a t6 node is its folder.
                vfrm.ParentCode = (fn.ParentNode.Tag as IxriRia.Meta.Biz.SchemaPacket).EntityCode;
                vfrm.ConnectionInfo = FConnectionInfo;

                qdc = new QueryDataCollectionPacket();
                qdc.KeyTag = base.Global.CoreConnection.GetUniqueKey("KEY");

                vfrm.QueryDataCollection = qdc;
                vfrm.SchemaCode = vCode;
                vfrm.EntityCode = spn.EntityCode;

                // The dialog result is not read and the tree is not updated after a modification.
                vfrm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                base.Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
            finally
            {
                vpn = null;
                fn = null;
                spn = null;
                if (vfrm != null)
                    vfrm.Dispose();
                vfrm = null;
            }
        }

        /// <summary>
        /// For a focused t6 node, deletes the table on the server first; only if that succeeds is
        /// it removed from the loader, from the diagram when one is attached, and from the tree.
        /// </summary>
        private void bm_DelCalcTable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeListNode fn = FSheet.FocusedNode;
            if (fn == null) return;
            if (fn.Tag == null) return;
            if (!(fn.Tag is IxriRia.Meta.Biz.SchemaPacket)) return;
            IxriRia.Meta.Biz.SchemaPacket spn = fn.Tag as IxriRia.Meta.Biz.SchemaPacket;
            if (spn == null || spn.NodeTagType != QueryBuilder.Diagram.Info.enMetaType.t6) return;

            if (spn != null)
                if (!string.IsNullOrEmpty(spn.EntityCode))
                    if (fnDeleteExtendTableCommit(spn.EntityCode))
                    {
                        // Removal order is loader first, then the diagram, then the tree node.
                        DataLoaderItem.DataLoader.RemoveTable(spn.SchemaInfo as TableInfo);
                        if (FCurrentDiagramControl != null)
                            FCurrentDiagramControl.RemoveTable(spn.SchemaInfo as TableInfo);
                        FSheet.DeleteNode(fn);    
                    }
            spn = null;
            fn = null;
        }


        /// <summary>
        /// Deletes one extension table through the business object inside a batch transaction, and
        /// returns true only when no exception occurs and the reply has no ErrorMessage.
        /// </summary>
        private bool fnDeleteExtendTableCommit(string entityCode)
        {
            CoreBatchExecuter batExec = null;

            try
            {
                batExec = new CoreBatchExecuter(base.Global);
                batExec.BeginTrans();

                // The progress bar is hidden on every exit path and once more in finally.
                base.Global.ProgressBar.ShowProgressBar(this, null);

                ReturnPacket returnPack = IxriRia.Meta.Biz.BizFactory.GetBizObject(base.Global).DeleteExtentionTable(base.Global, entityCode);
                // The delete runs through a batch executor inside a transaction that EndTrans
                // closes in finally on every path.
                batExec.Execute(returnPack, true);

                // A non-empty ErrorMessage from the server counts as failure even when no
                // exception is thrown.
                if (!string.IsNullOrEmpty(returnPack.ErrorMessage))
                {
                    base.Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), returnPack.ErrorMessage, this);
                    return false;
                }
                
                base.Global.ProgressBar.HideProgressBar();
                return true;
            }
            catch (Exception ex)
            {
                // The exception is published and shown, and returning false stops the caller from
                // removing anything locally.
                base.Global.ProgressBar.HideProgressBar();
                base.Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
                return false;
            }
            finally
            {
                base.Global.ProgressBar.HideProgressBar();
                batExec.EndTrans();
                batExec = null;
            }
        }
    }
}
