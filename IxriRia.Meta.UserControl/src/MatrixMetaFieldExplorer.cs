/*
 * Shows a document's meta fields (diagram table columns, calculation measures, folders and
 * hierarchy groups) as a tree of MetaFieldItem nodes, and keeps that tree, the MetaFieldDocument
 * collection and the query diagram in step. fnSetDocument builds the tree from MetaFieldCollection
 * by following each item's ParentID down from the root code. fnGetDocument walks the tree back
 * into the collection, rewriting ParentID and IsGroupChild from node positions. Diagram callbacks
 * add a node when a column is checked and remove nodes when a column is unchecked or a table is
 * removed. Tree edits such as drag, move, copy and delete change nodes and report through
 * OnDocumentModifyed. FPopUpSelectedNode, set by a mouse click, is the target of the context-menu
 * actions, while FIsBusy and FIsDigramUpdating mute focus and diagram callbacks during reloads and
 * deletions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using IxriRia.Meta.Util;
using QB.Diagramming.Core;
using Document = IxriRia.Meta.Doc.Document;

namespace IxriRia.Meta.UserControl
{
	/// <summary>
	/// User control that hosts the field tree FSheet, a toolbar, a search row and a context menu.
	/// Most of its behavior hangs off handlers wired in initColtrol, in InitializeComponent and in
	/// the CurrentDiagramControl setter.
	/// </summary>
	public class MatrixMetaFieldExplorer : BaseUserControl
	{
		/// <summary>
		/// Event signatures for the host. Each Notify method raises them through Control.Invoke, so
		/// subscribers run synchronously on the thread that owns this control's handle.
		/// </summary>
		public delegate void OnMetaFieldDoubleClick_Delegate(MetaFieldItem item);

		public delegate void OnCreateMetaCalculationClick_Delegate(MatrixMetaFieldExplorer sender, TreeListNode node);

		public delegate void OnModifyMetaCalculationClick_Delegate(MatrixMetaFieldExplorer sender, TreeListNode node, MetaFieldItem item);

		public delegate void OnDocumentModifyed_Delegate(object sender);

		/// <summary>
		/// Parent id given to top-level items. The code also writes the same literal directly in
		/// several methods, so changing the root code means changing those sites as well.
		/// </summary>
		private const string CODE_ROOT = "*ROOT*";

		/// <summary>
		/// Indexes into imageList. Their values must stay in line with the order of the SetKeyName
		/// entries in InitializeComponent, because nodes store only the number.
		/// </summary>
		private const int IMGIDX_ROOT_MEASURE = 0;

		private const int IMGIDX_ROOT_DIMENSION = 1;

		private const int IMGIDX_FOLDER_CLOSE = 2;

		private const int IMGIDX_FOLDER_OPEN = 3;

		private const int IMGIDX_ITEM_DIMENSION = 4;

		private const int IMGIDX_ITEM_MEASURE = 5;

		private const int IMGIDX_ITEM_CALC = 6;

		private const int IMGIDX_ITEM_PERIOD = 11;

		private const int IMGIDX_ITEM_ATTRIBUTE = 12;

		private const int IMGIDX_ITEM_HIERARCHY_GROUP = 17;

		private const int IMGIDX_MOVE_TOP = 13;

		private const int IMGIDX_MOVE_UP = 14;

		private const int IMGIDX_MOVE_DOWN = 15;

		private const int IMGIDX_ITEM_COPY = 16;

		/// <summary>
		/// The tree is built in initColtrol, not in InitializeComponent, so it exists only when the
		/// BaseGlobal constructor was used.
		/// </summary>
		private TreeList FSheet;

		private TreeListColumn FColumnCode;

		private TreeListColumn FColumnName;

		/// <summary>
		/// Field collection keyed by MetaFieldItem.Id. initColtrol starts it empty; a host normally
		/// replaces it through MetaFieldDocument before calling BindDocument.
		/// </summary>
		private MetaFieldDocument FMetaFieldDocument = null;

		/// <summary>
		/// Node under the last mouse click in UseMainWindow style. It is null when the click hit
		/// empty space, and it is the target of folder delete, calculation edit, child sort and
		/// hierarchy group creation.
		/// </summary>
		private TreeListNode FPopUpSelectedNode = null;

		/// <summary>
		/// Parent of the node at the moment a drag starts, recorded by _Sheet_BeforeDragNode and
		/// cleared on dispose.
		/// </summary>
		private TreeListNode FDragBeforeParentNode = null;

		/// <summary>
		/// UseMainWindow turns on the toolbar, editing, dragging, the Delete key and the context
		/// menu; the other styles give a read-only tree.
		/// </summary>
		private enMatrixMetaFieldExplorerStyle FMatrixMetaFieldExplorerStyle = enMatrixMetaFieldExplorerStyle.UseMainWindow;

		/// <summary>
		/// Id set by FocusNode. FSheet_NodeCellStyle paints matching nodes red and bold until focus
		/// moves to a node with another id.
		/// </summary>
		private string _FocusNodeCode;

		private DiagramControl FCurrentDiagramControl = null;

		private ImageList imageList;

		/// <summary>
		/// While true, _Sheet_FocusedNodeChanged does nothing, so rebuilding the tree does not
		/// rebind the property explorer for every node appended.
		/// </summary>
		private bool FIsBusy = false;

		/// <summary>
		/// Set only inside NotifyOnDocumentModifyed, and only when the event has a subscriber; the
		/// host clears it through Modifyed.
		/// </summary>
		private bool FModifyed = false;

		/// <summary>
		/// Raised by the delete handlers while they uncheck diagram fields, so that any field-state
		/// callback arriving meanwhile is ignored instead of adding or deleting nodes in the tree
		/// being edited.
		/// </summary>
		private bool FIsDigramUpdating = false;

		private Document FDocument = null;

		private ConnectionInfo FConnectioninfo = null;

		private PropertieExplorer FPropertieExplorer = null;

		private ContextMenuStrip contextMenuStrip;

		private ToolStripMenuItem mc_FolderDelete;

		private ToolStripMenuItem mc_FolderNew;

		private ToolStripMenuItem mc_CalcFieldNew;

		private ToolStripMenuItem mc_CalcFieldModify;

		private ToolStripMenuItem mc_CalcFieldDelete;

		private BarManager barManager1;

		private Bar barMainMenu;

		private BarButtonItem bm_NewFolder;

		private BarButtonItem bm_NewCalcField;

		private BarButtonItem bm_Refresh;

		private BarDockControl barDockControlTop;

		private BarDockControl barDockControlBottom;

		private BarDockControl barDockControlLeft;

		private BarDockControl barDockControlRight;

		private BarStaticItem bm_Status;

		private BarButtonItem bm_DeleteNode;

		private ToolStripMenuItem mc_MoveTop;

		private ToolStripMenuItem mc_MoveUp;

		private ToolStripMenuItem mc_MoveDown;

		private ToolStripMenuItem mc_FieldCopy;

		private BarButtonItem bm_moveTop;

		private BarButtonItem bm_moveUp;

		private BarButtonItem bm_moveDown;

		private BarButtonItem bm_fieldCopy;

		private BarButtonItem bm_CreateHierarchyGroup;

		private ToolStripMenuItem mc_ChildSort;

		private ToolStripMenuItem mc_ChildSortAsc;

		private ToolStripMenuItem mc_ChildSortDesc;

		private BarEditItem barSearchItem;

		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

		private TableLayoutPanel table;

		private Panel pannelMain;

		private TextBox tbxSearch;

		private SimpleButton btnSearch;

		private DevExpress.Utils.ToolTipController toolTipController1;

		private IContainer components = null;

		private ToolStripMenuItem mnuExport;

		public MetaFieldDocument MetaFieldDocument
		{
			get
			{
				return FMetaFieldDocument;
			}
			set
			{
				FMetaFieldDocument = value;
			}
		}

		public Document Document
		{
			get
			{
				return FDocument;
			}
			set
			{
				FDocument = value;
			}
		}

		public enMatrixMetaFieldExplorerStyle MatrixMetaFieldExplorerStyle
		{
			get
			{
				return FMatrixMetaFieldExplorerStyle;
			}
			set
			{
				FMatrixMetaFieldExplorerStyle = value;
				// The toolbar is shown only in UseMainWindow style, so setting the style also sets
				// bar visibility.
				barMainMenu.Visible = value == enMatrixMetaFieldExplorerStyle.UseMainWindow;
			}
		}

		public DiagramControl CurrentDiagramControl
		{
			get
			{
				return FCurrentDiagramControl;
			}
			set
			{
				// The value must not be null. Handlers are added on every assignment, and the
				// Disposed handler removes them only from the control held at that time, so assign
				// each diagram control once.
				FCurrentDiagramControl = value;
				FCurrentDiagramControl.OnFieldStateChange += _currentDiagramControl_OnFieldStateChange;
				FCurrentDiagramControl.OnFieldDoubleClick += FCurrentDiagramControl_OnFieldDoubleClick;
				FCurrentDiagramControl.OnEntityRemoved += _currentDiagramControl_OnEntityRemoved;
				FCurrentDiagramControl.OnPropertieObjectChange += FCurrentDiagramControl_OnPropertieObjectChange;
				FCurrentDiagramControl.OnSelectionChanged += FCurrentDiagramControl_OnSelectionChanged;
			}
		}

		private void FCurrentDiagramControl_OnFieldDoubleClick(object sender, FieldDoubleClickEventArgs e)
		{
			// Only checked fields have a tree node to find. FocusNode is asked for all matches, so
			// copies whose Formula points at this code are walked too, and the last match ends up
			// selected.
			if (e.Field.Checked)
			{
				this.FocusNode(e.Field.Code, true);
			}
		}

		public ConnectionInfo ConnectionInfo
		{
			get
			{
				return FConnectioninfo;
			}
			set
			{
				FConnectioninfo = value;
			}
		}

		public PropertieExplorer PropertieExplorer
		{
			set
			{
				FPropertieExplorer = value;
			}
		}

		public event OnMetaFieldDoubleClick_Delegate OnMetaFieldDoubleClick;

		public event OnCreateMetaCalculationClick_Delegate OnCreateMetaCalculationClick;

		public event OnModifyMetaCalculationClick_Delegate OnModifyMetaCalculationClick;

		public event OnDocumentModifyed_Delegate OnDocumentModifyed;

		/// <summary>
		/// Builds one MetaFieldItemEntity per selected node that carries a MetaFieldItem and hands
		/// the list to the property explorer; the current selection, not the argument, decides what
		/// is shown.
		/// </summary>
		private void fnPropertieBind(IBaseEntity entity)
		{
			if (FPropertieExplorer != null)
			{
				List<IBaseEntity> list = new List<IBaseEntity>();
				for (int i = 0; i < FSheet.Selection.Count; i++)
				{
					TreeListNode treeListNode = FSheet.Selection[i];
					if (treeListNode != null && treeListNode.Tag != null && treeListNode.Tag is MetaFieldItem)
					{
						list.Add(new MetaFieldItemEntity(FSheet.Selection[i], MetaFieldDocument));
					}
				}
				FPropertieExplorer.SetPropertieProvider(list);
			}
		}

		private void NotifyOnMetaFieldDoubleClick(MetaFieldItem item)
		{
			// A null check on the event guards the Invoke call; without a subscriber nothing
			// happens.
			if (this.OnMetaFieldDoubleClick != null)
			{
				object[] args = new object[1]
				{
					item
				};
				Invoke(this.OnMetaFieldDoubleClick, args);
			}
		}

		private void NotifyOnCreateMetaCalculationClick(TreeListNode node)
		{
			if (this.OnCreateMetaCalculationClick != null)
			{
				object[] args = new object[2]
				{
					this,
					node
				};
				Invoke(this.OnCreateMetaCalculationClick, args);
			}
		}

		private void NotifyOnModifyMetaCalculationClick(TreeListNode node, MetaFieldItem item)
		{
			if (this.OnModifyMetaCalculationClick != null)
			{
				object[] args = new object[3]
				{
					this,
					node,
					item
				};
				Invoke(this.OnModifyMetaCalculationClick, args);
			}
		}

		/// <summary>
		/// Marks the control as modified and tells the host.
		/// </summary>
		private void NotifyOnDocumentModifyed()
		{
			if (this.OnDocumentModifyed != null)
			{
				object[] args = new object[1]
				{
					this
				};
				// The flag is set just before the host is called, so a subscriber that reads
				// Modifyed already sees true.
				FModifyed = true;
				Invoke(this.OnDocumentModifyed, args);
			}
		}

		public bool Modifyed
		{
			get
			{
				return FModifyed;
			}
			set
			{
				FModifyed = value;
			}
		}

		public bool IsBusy
		{
			get
			{
				return FIsBusy;
			}
			set
			{
				FIsBusy = value;
			}
		}

		/// <summary>
		/// Constructor for designers: it builds only the designer controls, so FSheet, its handlers
		/// and the localized texts do not exist on this path.
		/// </summary>
		public MatrixMetaFieldExplorer()
		{
			InitializeComponent();
		}

		public MatrixMetaFieldExplorer(BaseGlobal gb)
			: base(gb)
		{
			// InitializeComponent must come first, because initColtrol places the tree into
			// pannelMain and uses imageList, toolTipController1 and the menu items it creates.
			InitializeComponent();
			initColtrol();
			initLocalization();

			// The configured font is applied to the context menu only; the tree keeps its own
			// font.
			Font fnt = gb.ConfigHelper.getFont();
			if (fnt != null)
			{
				this.contextMenuStrip.Font = fnt;				
			}
		}

		/// <summary>
		/// Replaces the design-time menu texts and toolbar tooltips with resource strings looked up
		/// by key through the global resource helper.
		/// </summary>
		private void initLocalization()
		{
			mc_FolderNew.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_FOLDER_NEW");
			mc_FolderDelete.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_FOLDER_DELETE");
			mc_CalcFieldDelete.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_CALCFLD_DELETE");
			mc_CalcFieldModify.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_CALCFLD_EDIT");
			mc_CalcFieldNew.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_CALCFLD_NEW");
			mc_ChildSort.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_ChildSort");
			mc_ChildSortAsc.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_ChildSortAsc");
			mc_ChildSortDesc.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_ChildSortDesc");
			mc_MoveTop.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_MOVE_TOP");
			mc_MoveUp.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_MOVE_UP");
			mc_MoveDown.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_MOVE_DOWN");
			mc_FieldCopy.Text = base.Global.ReourceHelper.GetString("MatrixMetaField_FIELD_COPY");
			this.mnuExport.Text = base.Global.ReourceHelper.GetString("META_EFFECT_CHECK_BTN_EXPORT");

			this.btnSearch.Text = base.Global.ReourceHelper.GetString("ButtonSearch");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_NewFolder, "META_FLD_NEW_FOLDER", "META_FLD_NEW_FOLDER_DESC");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_NewCalcField, "META_FLD_ADD_CALC_FLD", "META_FLD_ADD_CALC_FLD_DESC");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_Refresh, "META_FLD_REFRESH", "META_FLD_REFRESH_DESC");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_DeleteNode, "META_FLD_DELETE", "META_FLD_DELETE_DESC");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_moveTop, "META_FLD_MOVETOP", "META_FLD_MOVETOP_DESC");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_moveUp, "META_FLD_MOVEUP", "META_FLD_MOVEUP_DESC");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_moveDown, "META_FLD_MOVEDOWN", "META_FLD_MOVEDOWN_DESC");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_fieldCopy, "META_FLD_COPY", "META_FLD_COPY_DESC");
			UIUtility.CreateBarButtonItemTooltip(Global, this.bm_CreateHierarchyGroup, "META_FLD_ADD_HIERARCHY", "META_FLD_ADD_HIERARCHY_DESC");
		}

		/// <summary>
		/// Creates the tree in code and wires all tree, menu and toolbar handlers, except those
		/// that InitializeComponent already wires.
		/// </summary>
		private void initColtrol()
		{
			FSheet = new TreeList();
			FColumnCode = new TreeListColumn();
			FColumnName = new TreeListColumn();
			// Nodes are unbound: AppendNode passes {Id, text} by column position, so the hidden
			// first column holds the Id and the visible second column holds the displayed text.
			FSheet.Columns.AddRange(new TreeListColumn[2]
			{
				FColumnCode,
				FColumnName
			});
			FSheet.Dock = DockStyle.Fill;
			FColumnCode.Caption = "Code";
			FColumnCode.FieldName = "Code";
			FColumnCode.Visible = false;
			FColumnName.Caption = "Name";
			FColumnName.FieldName = "Description";
			FColumnName.Visible = true;
			// Dragging is on here, but _Sheet_FocusedNodeChanged switches it and Editable off
			// again for styles other than UseMainWindow.
			FSheet.OptionsBehavior.DragNodes = true;
			FSheet.OptionsBehavior.AutoChangeParent = false;
			FSheet.OptionsBehavior.ImmediateEditor = false;
			FSheet.OptionsBehavior.KeepSelectedOnClick = true;
			FSheet.OptionsBehavior.AllowExpandOnDblClick = false;
			FSheet.OptionsMenu.EnableColumnMenu = false;
			FSheet.OptionsMenu.EnableFooterMenu = false;
			FSheet.OptionsBehavior.Editable = false;
			FSheet.OptionsView.ShowColumns = false;
			FSheet.OptionsView.ShowButtons = true;
			FSheet.OptionsView.ShowVertLines = false;
			FSheet.OptionsView.ShowHorzLines = false;
			FSheet.OptionsView.ShowIndicator = false;
			// Several nodes can be selected at once; copy, move, drag and delete all work on
			// FSheet.Selection rather than on the focused node alone.
			FSheet.OptionsSelection.MultiSelect = true;
			FSheet.OptionsSelection.InvertSelection = true;
			this.pannelMain.Controls.Add(FSheet);
			FSheet.ToolTipController = toolTipController1;
			FSheet.SelectImageList = imageList;
			// Starts with an empty collection so handlers that read MetaFieldCollection work
			// before a host assigns a document.
			MetaFieldDocument = new MetaFieldDocument();
			FSheet.CellValueChanged += FSheet_CellValueChanged;
			FSheet.FocusedNodeChanged += _Sheet_FocusedNodeChanged;
			FSheet.GetSelectImage += _Sheet_GetSelectImage;
			FSheet.AfterDragNode += _Sheet_AfterDragNode;
			FSheet.BeforeDragNode += _Sheet_BeforeDragNode;
			FSheet.MouseClick += _Sheet_MouseClick;
			FSheet.SelectionChanged += FSheet_SelectionChanged;
			FSheet.MouseDoubleClick += _Sheet_MouseDoubleClick;
			FSheet.KeyDown += FSheet_KeyDown;
			FSheet.KeyPress += FSheet_KeyPress;
			FSheet.KeyUp += FSheet_KeyUp;
			FSheet.NodeCellStyle += FSheet_NodeCellStyle;
			toolTipController1.GetActiveObjectInfo += toolTipController1_GetActiveObjectInfo;
			mc_CalcFieldDelete.Click += mc_CalcFieldDelete_Click;
			mc_CalcFieldModify.Click += mc_CalcFieldModify_Click;
			mc_CalcFieldNew.Click += mc_CalcFieldNew_Click;
			mc_FolderDelete.Click += mc_FolderDelete_Click;
			mc_FolderNew.Click += mc_FolderNew_Click;
			mc_MoveTop.Click += mc_MoveTop_Click;
			mc_MoveUp.Click += mc_MoveUp_Click;
			mc_MoveDown.Click += mc_MoveDown_Click;
			mc_FieldCopy.Click += mc_FieldCopy_Click;
			mc_ChildSortAsc.Click += mc_ChildSortAsc_Click;
			mc_ChildSortDesc.Click += mc_ChildSortDesc_Click;
			bm_NewFolder.ItemClick += bm_NewFolder_ItemClick;
			bm_NewCalcField.ItemClick += bm_NewCalcField_ItemClick;
			bm_Refresh.ItemClick += bm_Refresh_ItemClick;
			bm_DeleteNode.ItemClick += bm_DeleteNode_ItemClick;
			bm_moveTop.ItemClick += bm_moveTop_ItemClick;
			bm_moveUp.ItemClick += bm_moveUp_ItemClick;
			bm_moveDown.ItemClick += bm_moveDown_ItemClick;
			bm_fieldCopy.ItemClick += bm_fieldCopy_ItemClick;
			bm_CreateHierarchyGroup.ItemClick += bm_CreateHierarchyGroup_ItemClick;
			// Move and copy buttons stay hidden until _Sheet_MouseClick picks a node type that
			// allows them.
			bm_moveTop.Visibility = BarItemVisibility.Never;
			bm_moveUp.Visibility = BarItemVisibility.Never;
			bm_moveDown.Visibility = BarItemVisibility.Never;
			bm_fieldCopy.Visibility = BarItemVisibility.Never;
			Disposed += MatrixMetaFieldExplorer_Disposed;
			FSheet.DragOver += FSheet_DragOver;
		}

		/// <summary>
		/// Styling is decided per cell on every paint from the item's current state, so changing
		/// Hidden or _FocusNodeCode takes effect on the next redraw.
		/// </summary>
		private void FSheet_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			if (e.Node.Tag is MetaFieldItem)
			{
				MetaFieldItem metaFieldItem = e.Node.Tag as MetaFieldItem;
				if (metaFieldItem.Hidden)
				{
					e.Appearance.ForeColor = Color.DarkGray;
					e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
				}
				// The focus highlight is applied after the hidden style, so a hidden field that is
				// also focused is painted red and bold.
				if (this._FocusNodeCode != null)
				{
					// Matching on Formula as well as Id also highlights copies, because copyNode
					// gives a copied table field the original's Id as its Formula.
					if (metaFieldItem.Id == this._FocusNodeCode || metaFieldItem.Formula == this._FocusNodeCode)
					{
						e.Appearance.ForeColor = Color.Red;
						e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
					}
				}
			}
		}

		/// <summary>
		/// Same list building as fnPropertieBind: every selected node that carries a MetaFieldItem
		/// becomes a MetaFieldItemEntity for the property explorer, and other nodes are skipped.
		/// </summary>
		private void FSheet_SelectionChanged(object sender, EventArgs e)
		{
			if (this.FPropertieExplorer != null)
			{
				List<IBaseEntity> list = new List<IBaseEntity>();
				for (int i = 0; i < FSheet.Selection.Count; i++)
				{
					TreeListNode treeListNode = FSheet.Selection[i];
					if (treeListNode != null && treeListNode.Tag != null && treeListNode.Tag is MetaFieldItem)
					{
						list.Add(new MetaFieldItemEntity(FSheet.Selection[i], MetaFieldDocument));
					}
				}
				this.FPropertieExplorer.SetPropertieProvider(list);
			}
		}

		/// <summary>
		/// Decides whether the node under the cursor may take the dragged selection;
		/// _Sheet_AfterDragNode later decides where the nodes really go.
		/// </summary>
		private void FSheet_DragOver(object sender, DragEventArgs e)
		{
			// DragEventArgs gives screen coordinates, so they are converted to the tree's client
			// area before the hit test.
			Point point = FSheet.PointToClient(new Point(e.X, e.Y));
			TreeListHitTest viewInfo = FSheet.ViewInfo.GetHitTest(point);
			TreeListNode node = viewInfo.Node;
			if (node == null || FSheet.Selection.Count < 1)
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			MetaFieldItem metaFieldItem = node.Tag as MetaFieldItem;
			// Folders accept any drop. Field targets are checked below, and every other type falls
			// through to Move at the end.
			switch (metaFieldItem.FIeldType)
			{
				case enMetaFieldType.Folder:
				case enMetaFieldType.IndividualFolder:
					e.Effect = DragDropEffects.Move;
					return;
				// For a field target, walk from the target up through its ancestors, including the
				// target itself, to learn whether it lies in a hierarchy group.
				case enMetaFieldType.SysField:
				case enMetaFieldType.CalculationMeasure:
					{
						TreeListNode treeListNode = node;
						bool inHierarchyGroup = false;
						while (treeListNode != null)
						{
							if ((treeListNode.Tag as MetaFieldItem).Category == enMetaFieldCategory.HIERARCHY_GROUP)
							{
								inHierarchyGroup = true;
								break;
							}
							treeListNode = treeListNode.ParentNode;
						}
						// Inside a group only one dragged node is allowed; it must not itself be a
						// group, must be a SysField or CalculationMeasure, and the target must be
						// a leaf, because a group holds a single chain of fields.
						if (inHierarchyGroup)
						{
							if (FSheet.Selection.Count > 1)
							{
								e.Effect = DragDropEffects.None;
								return;
							}
							TreeListNode draggedNode = FSheet.Selection[0];
							MetaFieldItem draggedItem = draggedNode.Tag as MetaFieldItem;
							if (draggedItem.Category == enMetaFieldCategory.HIERARCHY_GROUP)
							{
								e.Effect = DragDropEffects.None;
								return;
							}
							if (node.HasChildren)
							{
								e.Effect = DragDropEffects.None;
								return;
							}
							if (draggedItem.FIeldType != enMetaFieldType.SysField && draggedItem.FIeldType != enMetaFieldType.CalculationMeasure)
							{
								e.Effect = DragDropEffects.None;
								return;
							}
						}
						else if (metaFieldItem.FIeldType == enMetaFieldType.CalculationMeasure)
						{
							// Outside a group a calculation measure cannot take a drop, while a
							// plain SysField target falls through to Move and has its drop
							// redirected by fnGetMoveAbleParent.
							e.Effect = DragDropEffects.None;
							return;
						}
						break;
					}
			}
			e.Effect = DragDropEffects.Move;
		}

		private void FSheet_KeyDown(object sender, KeyEventArgs e)
		{
			// The Delete key works only in UseMainWindow style and runs the same path as the
			// toolbar delete button, including its confirmation.
			Keys keyCode = e.KeyCode;
			if (keyCode == Keys.Delete && FMatrixMetaFieldExplorerStyle == enMatrixMetaFieldExplorerStyle.UseMainWindow)
			{
				bm_DeleteNode_ItemClick(null, null);
			}
		}

		private void FSheet_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		private void FSheet_KeyUp(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Releases the tree built in initColtrol, which is not in the components container, and
		/// detaches this control from the diagram's events.
		/// </summary>
		private void MatrixMetaFieldExplorer_Disposed(object sender, EventArgs e)
		{
			try
			{
				if (FSheet != null)
				{
					FSheet.Dispose();
				}
				FSheet = null;
				if (FColumnCode != null)
				{
					FColumnCode.Dispose();
				}
				FColumnCode = null;
				if (FColumnName != null)
				{
					FColumnName.Dispose();
				}
				FColumnName = null;
				FMetaFieldDocument = null;
				Document = null;
				FPopUpSelectedNode = null;
				FDragBeforeParentNode = null;
				if (FCurrentDiagramControl != null)
				{
					FCurrentDiagramControl.OnFieldStateChange -= _currentDiagramControl_OnFieldStateChange;
					FCurrentDiagramControl.OnEntityRemoved -= _currentDiagramControl_OnEntityRemoved;
					FCurrentDiagramControl.OnPropertieObjectChange -= FCurrentDiagramControl_OnPropertieObjectChange;
					FCurrentDiagramControl.OnFieldDoubleClick -= FCurrentDiagramControl_OnFieldDoubleClick;
				}
				FCurrentDiagramControl = null;
			}
			finally
			{
			}
		}

		private void _currentDiagramControl_OnFieldStateChange(object sender, TableFieldInfoStatusChangeEventArgs arg)
		{
			MetaFieldItem metaFieldItem = null;
			// Tree-driven deletes uncheck diagram fields themselves; skipping here keeps the
			// callbacks from acting on nodes that are already being removed.
			if (FIsDigramUpdating)
			{
				return;
			}
			try
			{
				// Each field in the event is either added (checked) or removed (unchecked) on its
				// own, so one callback can carry a mix of both.
				foreach (TableFieldInfo item in arg.TableFields)
				{
					if (item.Checked)
					{
						metaFieldItem = new MetaFieldItem();
						metaFieldItem.Id = item.Code;
						// A checked field whose code is already in the collection is skipped, so
						// checking it again never creates a second node.
						if (FMetaFieldDocument.MetaFieldCollection.ContainsKey(metaFieldItem.Id))
						{
							continue;
						}
						metaFieldItem.Name = item.Name;

						// The tree text follows the diagram's display order: the column name when
						// it shows physical columns, otherwise the field description.
						if (item.Shape.DisplayOrder == enDisplayOrder.AsPhysicalColumns)
						{
							metaFieldItem.Description = item.Name;
						}
						else
						{
							metaFieldItem.Description = item.Description;
						}
						metaFieldItem.FIeldType = enMetaFieldType.SysField;
						// Formula fields keep their code as Formula and count as calculations;
						// table columns store the physical column code. The tooltip and diagram
						// selection read Formula later.
						if (item.DataType == enDataType.SysFormula)
						{
							metaFieldItem.Formula = item.Code;
							metaFieldItem.DiagramFieldType = enDiagramFieldType.Calculation;
						}
						else
						{
							metaFieldItem.Formula = item.PhysicalCode;
							metaFieldItem.DiagramFieldType = enDiagramFieldType.Table;
						}
						metaFieldItem.DataType = item.DataType;
						// Only numeric fields become measures; every other data type is treated as
						// a dimension.
						if (item.DataType == enDataType.Number)
						{
							metaFieldItem.Category = enMetaFieldCategory.MEASURE;
						}
						else
						{
							metaFieldItem.Category = enMetaFieldCategory.DIMENSION;
						}
						metaFieldItem.ParentID = null;
						metaFieldItem.TableName = item.Parent.Name;
						// With automatic folders off, a field checked while a user folder has
						// focus goes into that folder, and focus and selection return to the
						// folder so further checks land there too.
						if (FSheet.FocusedNode != null && !Global.ConfigHelper.AutoCreateFolder)
						{
							TreeListNode focusedNode = FSheet.FocusedNode;
							MetaFieldItem focusedItem = FSheet.FocusedNode.Tag as MetaFieldItem;
							if (focusedItem != null && focusedItem.FIeldType == enMetaFieldType.IndividualFolder)
							{
								metaFieldItem.ParentID = focusedItem.Id;
								this.AppendNormalNode(metaFieldItem, FSheet.FocusedNode);
								FSheet.FocusedNode = focusedNode;
								if (!focusedNode.Expanded)
								{
									focusedNode.ExpandAll();
								}
								focusedNode.Selected = true;
							}
						}
						// ParentID still null means no focused folder took the field.
						// fnCreateTableFolder gives the table's folder when AutoCreateFolder is
						// on, and null otherwise, in which case AppendNormalNode puts the node at
						// the root.
						if (metaFieldItem.ParentID == null)
						{
							if (item.DataType == enDataType.Number)
							{
								metaFieldItem.ParentID = "*ROOT*";
								AppendNormalNode(metaFieldItem, fnCreateTableFolder(sender, item));																
							}
							else
							{
								metaFieldItem.ParentID = "*ROOT*";
								AppendNormalNode(metaFieldItem, fnCreateTableFolder(sender, item));
							}
						}

						// The item joins the collection only after its node exists; the collection
						// key is the diagram field code.
						FMetaFieldDocument.MetaFieldCollection.Add(metaFieldItem);
					}
					else
					{
                        // Nodes whose Id or Formula equals the field code are deleted;
                        // fnFindDelete matches only on its first argument, so both branches
                        // compare against item.Code.
                        if (item.DataType == enDataType.SysFormula)
						{
							fnFindDelete(item.Code, item.Code, true);
						}
						else
						{
							fnFindDelete(item.Code, item.PhysicalCode, true);
						}
						FMetaFieldDocument.MetaFieldCollection.RemoveKey(item.Code);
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
				metaFieldItem = null;
			}
		}

		/// <summary>
		/// Walks the root nodes from last to first so deleting a node does not shift the indexes
		/// still to be visited, then descends into each remaining node through fnFindSubDelete.
		/// </summary>
		private void fnFindDelete(string code, string physiCalCode, bool IsFieldDelete)
		{
			TreeListNode treeListNode = null;
			MetaFieldItem metaFieldItem = null;
			for (int i = FSheet.Nodes.Count -1; i >= 0; i--)
			{
				treeListNode = FSheet.Nodes[i];
				metaFieldItem = (treeListNode.Tag as MetaFieldItem);
				// Field mode deletes SysField and CalculationMeasure nodes whose Id or Formula
				// equals code. Folder mode looks for the automatic table folder, which
				// fnCreateTableFolder marks with the table code in Formula.
				if (IsFieldDelete)
				{
					if (metaFieldItem.FIeldType == enMetaFieldType.SysField || metaFieldItem.FIeldType == enMetaFieldType.CalculationMeasure)
					{
						if (metaFieldItem.Id == code || metaFieldItem.Formula == code)
						{
							FSheet.DeleteNode(treeListNode);
						}
					}
				}
				else
				{
					if (metaFieldItem.FIeldType == enMetaFieldType.IndividualFolder)
					{
						if (metaFieldItem.Formula == code)
						{
							// Children of a removed folder are kept: each is moved to the folder's
							// parent (the root when that is null) before the folder is deleted.
							// Example: folder T holding A and B under the root leaves A and B at
							// the root.
							while (treeListNode.HasChildren)
							{
								FSheet.MoveNode(treeListNode.Nodes[0], treeListNode.ParentNode);
							}
							FSheet.DeleteNode(treeListNode);							
						}
					}
				}
				if (treeListNode.HasChildren)
				{
					fnFindSubDelete(treeListNode, code, physiCalCode, IsFieldDelete);					
				}
			}
		}

		/// <summary>
		/// Same matching rules as fnFindDelete one level down, iterating backwards for the same
		/// index reason; children of a removed folder move to parentNode.
		/// </summary>
		private void fnFindSubDelete(TreeListNode parentNode, string code, string physiCalCode, bool IsFieldDelete)
		{
			TreeListNode treeListNode = null;
			MetaFieldItem metaFieldItem = null;
			for (int i = parentNode.Nodes.Count - 1; i >= 0; i--)
			{
				treeListNode = parentNode.Nodes[i];
				metaFieldItem = (treeListNode.Tag as MetaFieldItem);
				if (IsFieldDelete)
				{
					if (metaFieldItem.FIeldType == enMetaFieldType.SysField || metaFieldItem.FIeldType == enMetaFieldType.CalculationMeasure)
					{
						if (metaFieldItem.Id == code || metaFieldItem.Formula == code)
						{
							FSheet.DeleteNode(treeListNode);
						}
					}
				}
				else
				{
					if (metaFieldItem.FIeldType == enMetaFieldType.IndividualFolder)
					{
						if (metaFieldItem.Formula == code)
						{
							while (treeListNode.HasChildren)
							{
								FSheet.MoveNode(treeListNode.Nodes[0],parentNode);
							}
							FSheet.DeleteNode(treeListNode);							
						}
					}
				}
				if (parentNode.HasChildren)
				{
					fnFindSubDelete(treeListNode, code, physiCalCode, IsFieldDelete);
				}
			}
		}

		/// <summary>
		/// When a table leaves the diagram, all of its fields leave the tree. Its automatic folder
		/// is removed as well when AutoCreateFolder is on.
		/// </summary>
		/// <summary>Whether a checked column of the diagram's tables has this code.</summary>
		private bool fnDiagramHasField(string code)
		{
			// Scans every table of the diagram document, so FCurrentDiagramControl must be set;
			// only checked columns count.
			foreach (TableInfo table in FCurrentDiagramControl.Document.Tables)
				foreach (TableFieldInfo field in table.Fields)
					if (field.Checked && field.Code == code) return true;
			return false;
		}

		private void _currentDiagramControl_OnEntityRemoved(object sender, EntityEventArgs e)
		{
			try
			{
				// Only table shapes carry fields; removing links or other entities leaves the tree
				// alone.
				TableShape tableShape = e.Entity as TableShape;
				if (tableShape == null)
				{
					return;
				}
				foreach (TableFieldInfo item in (e.Entity as TableShape).Info.Fields)
				{
					fnFindDelete(item.Code, item.PhysicalCode, true);
				}
				// The folder lookup uses the table code, which is the value fnCreateTableFolder
				// stored in the folder's Formula. Its fields were deleted just above, so the
				// folder is normally empty by now.
				if (base.Global.ConfigHelper.AutoCreateFolder)
				{
					fnFindDelete(tableShape.Info.Code, tableShape.Info.PhysicalCode, false);
				}
			}
			catch (Exception ex)
			{
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"), ex.Message, this);
				base.Global.ExceptionHelper.Publish(ex);
			}
		}

		/// <summary>
		/// Routes whatever the diagram selected to the property explorer; any exception, including
		/// a missing explorer, is dropped here without a message.
		/// </summary>
		private void FCurrentDiagramControl_OnPropertieObjectChange(object sender, object selectedObject)
		{
			try
			{
				// No selection in the diagram shows the document itself.
				if (selectedObject == null)
				{
					if (this.FDocument != null)
					{
						FPropertieExplorer.SelectedObject = new DocumentEntity(Global, Document);
					}
				}
				else if (selectedObject.GetType().Name.Equals("LinkInfoPropertie[]"))
				{
					List<LinkInfoPropertieEx> list = new List<LinkInfoPropertieEx>();
					LinkInfoPropertie linkInfoPropertie = null;
					object[] selectedObjects = (object[])selectedObject;
					foreach (object item in selectedObjects)
					{
						linkInfoPropertie = (item as LinkInfoPropertie);
						if (linkInfoPropertie != null)
						{
							list.Add(new LinkInfoPropertieEx(linkInfoPropertie));
						}
					}
					this.FPropertieExplorer.SelectedObjects = list.ToArray();
				}
				else if (selectedObject is LinkInfoPropertie)
				{
					this.FPropertieExplorer.SelectedObject = new LinkInfoPropertieEx(selectedObject as LinkInfoPropertie);
				}
				else
				{
					this.FPropertieExplorer.SelectedObject = selectedObject;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The property explorer must be set before the diagram raises selection changes, since it
		/// is used without a null check.
		/// </summary>
		private void FCurrentDiagramControl_OnSelectionChanged(object sender, DiagramTableSelectionChangeEventArgs e)
		{
			this.FPropertieExplorer.SelectedObject = new TableInfoPropertie(e.Table.Info);
		}

		private void _Sheet_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Double-clicks on empty space are ignored; any node hit must carry a MetaFieldItem
			// tag, because the cast below throws otherwise.
			TreeListHitInfo treeListHitInfo = FSheet.CalcHitInfo(new Point(e.X, e.Y));
			TreeListNode node = treeListHitInfo.Node;
			if (node == null)
			{
				return;
			}
			MetaFieldItem metaFieldItem = (MetaFieldItem)node.Tag;
			NotifyOnMetaFieldDoubleClick(metaFieldItem);
			// Only real table fields are selected in the diagram, using both the field code and
			// the stored Formula.
			if (FMatrixMetaFieldExplorerStyle == enMatrixMetaFieldExplorerStyle.UseMainWindow && metaFieldItem.FIeldType == enMetaFieldType.SysField)
			{
				FCurrentDiagramControl.SelectTableField(metaFieldItem.Id, metaFieldItem.Formula);
			}
		}

		private void _Sheet_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
		{
			if (e.Node == null)
			{
				e.CanDrag = false;
				return;
			}
			// The parent is kept before the tree moves the node.
			FDragBeforeParentNode = e.Node.ParentNode;
			TreeListNode node = e.Node;
			MetaFieldItem metaFieldItem = node.Tag as MetaFieldItem;
			// A plain field that has children cannot be dragged, while a hierarchy group (also a
			// SysField) can be dragged together with its chain.
			if (metaFieldItem.FIeldType == enMetaFieldType.SysField && metaFieldItem.Category != enMetaFieldCategory.HIERARCHY_GROUP && node.HasChildren)
			{
				e.CanDrag = false;
			}
		}

		/// <summary>
		/// Removes a node and all of its descendants from the tree selection, walking the subtree
		/// breadth-first with a queue.
		/// </summary>
		private void fnRemoveSelection(TreeListNode nd)
		{
			if (FSheet.Selection.Contains(nd))
			{
				FSheet.Selection.Remove(nd);
			}

			Queue<TreeListNode> expandedItems
				= new Queue<TreeListNode>();

			expandedItems.Enqueue(nd);
			while (expandedItems.Count > 0)
			{
				TreeListNode currentItem = expandedItems.Dequeue();

				foreach (TreeListNode subItem in currentItem.Nodes)
				{
					expandedItems.Enqueue(subItem);

					if (FSheet.Selection.Contains(subItem))
					{
						FSheet.Selection.Remove(subItem);
					}
				}
			}
		}

		/// <summary>
		/// Chooses the node that should receive dragged nodes dropped on parentNode, and sets
		/// isHierarChy when the drop lands in a hierarchy group's chain.
		/// </summary>
		private TreeListNode fnGetMoveAbleParent(TreeListNode sourcNode, TreeListNode parentNode, ref bool isHierarChy)
		{
			MetaFieldItem metaFieldItem = parentNode.Tag as MetaFieldItem;
			MetaFieldItem sourceItem = sourcNode.Tag as MetaFieldItem;
			TreeListNode treeListNode = null;
			switch (metaFieldItem.FIeldType)
			{
				case enMetaFieldType.Folder:
				case enMetaFieldType.IndividualFolder:
					return parentNode;
				case enMetaFieldType.SysField:
				case enMetaFieldType.CalculationMeasure:
					// A folder dropped on a field goes to the nearest folder above that field (the
					// field itself cannot hold folders); with no folder above, control falls
					// through to the checks below.
					if (sourceItem.FIeldType != enMetaFieldType.SysField && sourceItem.FIeldType != enMetaFieldType.CalculationMeasure)
					{
						for (treeListNode = parentNode; treeListNode != null; treeListNode = treeListNode.ParentNode)
						{
							if ((treeListNode.Tag as MetaFieldItem).FIeldType == enMetaFieldType.IndividualFolder || (treeListNode.Tag as MetaFieldItem).FIeldType == enMetaFieldType.Folder)
							{
								return treeListNode;
							}
						}
					}
					// Dropping on a group appends to the deepest node of its first-child chain.
					// Example: group G holds A, which holds B; the dropped node is placed under B,
					// extending the chain.
					if (metaFieldItem.Category == enMetaFieldCategory.HIERARCHY_GROUP)
					{
						for (treeListNode = parentNode; treeListNode.HasChildren; treeListNode = treeListNode.Nodes[0])
						{
						}
						isHierarChy = true;
						return treeListNode;
					}
					TreeListNode hierarchyParent = null;
					treeListNode = parentNode;
					bool hasHierarchyParent = false;
					while (treeListNode != null)
					{
						if ((treeListNode.Tag as MetaFieldItem).Category == enMetaFieldCategory.HIERARCHY_GROUP)
						{
							hasHierarchyParent = true;
							hierarchyParent = treeListNode;
							break;
						}
						treeListNode = treeListNode.ParentNode;
					}
					// Outside any group the nearest folder ancestor is used; null means the drop
					// goes back to the root level.
					if (!hasHierarchyParent)
					{
						treeListNode = parentNode;
						while (treeListNode != null)
						{
							if ((treeListNode.Tag as MetaFieldItem).FIeldType == enMetaFieldType.IndividualFolder || (treeListNode.Tag as MetaFieldItem).FIeldType == enMetaFieldType.Folder)
							{
								return treeListNode;
							}
							treeListNode = treeListNode.ParentNode;
						}
						return treeListNode;
					}
					// Inside a group the drop again goes to the bottom of the group's first-child
					// chain, whatever node of the chain was the target.
					isHierarChy = true;
					for (; hierarchyParent.HasChildren; hierarchyParent = hierarchyParent.Nodes[0])
					{
					}
					return hierarchyParent;
				default:
					return parentNode;
			}
		}

		/// <summary>
		/// Runs after the tree has performed its own drop; the code takes e.Node's new parent as
		/// the drop target and then re-places every selected node by this control's rules.
		/// </summary>
		private void _Sheet_AfterDragNode(object sender, NodeEventArgs e)
		{
			MetaFieldItem metaFieldItem = null;
			TreeListNode treeListNode;
			TreeListNode node;
			int nextIndex = 0;
			TreeListNode currentNode;
			List<TreeListNode> list;
			List<TreeListNode> movedNodes;
			try
			{
				if (e.Node.ParentNode == null)
				{
					return;
				}
				if (!(e.Node.ParentNode.Tag is MetaFieldItem))
				{
					return;
				}
				metaFieldItem = e.Node.ParentNode.Tag as MetaFieldItem;
				node = e.Node.ParentNode;
				// Grandparent of the target, needed when a drop on a field must place nodes beside
				// that field instead of under it.
				treeListNode = ((e.Node.ParentNode.ParentNode == null) ? null : e.Node.ParentNode.ParentNode);
				list = new List<TreeListNode>();
				// The selection is copied and cleared, because MoveNode calls below would
				// otherwise act on a selection that changes as nodes move.
				for (int i = 0; i < FSheet.Selection.Count; i++)
				{
					list.Add(FSheet.Selection[i]);
				}
				FSheet.Selection.Clear();
				// A field target cannot hold children, so the search for ancestors to exclude
				// starts at its parent; for a folder it starts at the target itself.
				if (metaFieldItem.FIeldType == enMetaFieldType.SysField || metaFieldItem.FIeldType == enMetaFieldType.CalculationMeasure)
				{
					currentNode = treeListNode;
				}
				else
				{
					currentNode = node;
				}
				// Removes the target (or its parent) and all of their ancestors from the nodes to
				// move, so a node is never moved into its own subtree.
				while (currentNode != null)
				{
					if (list.Contains(currentNode))
					{
						list.Remove(currentNode);
					}
					currentNode = currentNode.ParentNode;
				}
				for (int i = 0; i < list.Count; i++)
				{
					currentNode = list[i];
					if (currentNode.ParentNode != null && list.Contains(currentNode.ParentNode) && currentNode.HasChildren)
					{
						fnRemoveSelection(currentNode);
					}
				}
				movedNodes = new List<TreeListNode>();
				for (int i = 0; i < list.Count; i++)
				{
					movedNodes.Add(list[i]);
				}
				// The receiving node comes from fnGetMoveAbleParent; the loop stops at the first
				// node whose drop lands in a hierarchy chain, otherwise the last node's result is
				// used.
				bool isHierarChy = false;
				TreeListNode moveAble = null;
				foreach (TreeListNode item in movedNodes)
				{
					moveAble = fnGetMoveAbleParent(item, node, ref isHierarChy);
					if (isHierarChy)
					{
						break;
					}
				}
				// No receiving node and the target is a root node: every moved node goes to the
				// root.
				if (moveAble == null && treeListNode == null)
				{
					for (int i = 0; i < movedNodes.Count; i++)
					{
						FSheet.MoveNode(movedNodes[i], null);
					}
					node = null;
				}
				else if (moveAble == treeListNode)
				{
					// Dropping beside a field: the moved nodes plus all siblings after the target
					// are detached and appended again in order. Example: P has [X, T, Y, Z], S
					// dropped on T gives [S, Y, Z] and P ends as [X, T, S, Y, Z].
					nextIndex = -1;
					if (treeListNode != null)
					{
						for (int i = 0; i < treeListNode.Nodes.Count; i++)
						{
							if (treeListNode.Nodes[i] == node)
							{
								nextIndex = i + 1;
								break;
							}
						}
						if (nextIndex >= 0)
						{
							for (int i = nextIndex; i < treeListNode.Nodes.Count; i++)
							{
								if (!movedNodes.Contains(treeListNode.Nodes[i]))
								{
									movedNodes.Add(treeListNode.Nodes[i]);
								}
							}
						}
					}
					for (int i = 0; i < movedNodes.Count; i++)
					{
						FSheet.MoveNode(movedNodes[i], null);
					}
					for (int i = 0; i < movedNodes.Count; i++)
					{
						FSheet.MoveNode(movedNodes[i], treeListNode);
					}
				}
				else
				{
					// Otherwise the nodes are appended at the end of the receiving folder or chain
					// node.
					for (int i = 0; i < movedNodes.Count; i++)
					{
						FSheet.MoveNode(movedNodes[i], moveAble);
					}
				}
				// ParentID values under the drop target are recomputed from node positions (the
				// whole tree when node is null).
				fnChildrenPropertieChange(node);
				NotifyOnDocumentModifyed();
				if (movedNodes != null && movedNodes.Count > 0)
				{
					FSheet.FocusedNode = movedNodes[0];
				}
				FSheet.Selection.Clear();
			}
			catch (Exception ex)
			{
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
				base.Global.ExceptionHelper.Publish(ex);
			}
			finally
			{
				treeListNode = null;
				node = null;
				list = null;
				movedNodes = null;
				metaFieldItem = null;
			}
		}

		private void xxxxx_Sheet_AfterDragNode(object sender, NodeEventArgs e)
		{
			MetaFieldItem metaFieldItem = null;
			TreeListNode node;
			TreeListNode treeListNode;
			int nextIndex = 0;
			bool alreadySelected = false;
			ArrayList arrayList;
			try
			{
				FSheet.BeginUpdate();
				if (e.Node.ParentNode == null)
				{
					return;
				}
				if (!(e.Node.ParentNode.Tag is MetaFieldItem))
				{
					return;
				}
				metaFieldItem = (e.Node.ParentNode.Tag as MetaFieldItem);
				arrayList = new ArrayList();
				for (int i = 0; i < FSheet.Selection.Count; i++)
				{
					arrayList.Add(FSheet.Selection[i]);
				}
				node = e.Node.ParentNode;
				treeListNode = e.Node.ParentNode.ParentNode;
				switch (metaFieldItem.FIeldType)
				{
					case enMetaFieldType.SysField:
					case enMetaFieldType.CalculationMeasure:
						{
							nextIndex = -1;
							for (int i = 0; i < treeListNode.Nodes.Count; i++)
							{
								if (treeListNode.Nodes[i] == node)
								{
									nextIndex = i + 1;
									break;
								}
							}
							if (nextIndex >= 0)
							{
								for (int i = nextIndex; i < treeListNode.Nodes.Count; i++)
								{
									alreadySelected = false;
									for (int j = 0; j < arrayList.Count; j++)
									{
										if (treeListNode.Nodes[i] == (TreeListNode)arrayList[j])
										{
											alreadySelected = true;
											break;
										}
									}
									if (!alreadySelected)
									{
										arrayList.Add(treeListNode.Nodes[i]);
									}
								}
							}
							for (int i = 0; i < arrayList.Count; i++)
							{
								FSheet.MoveNode(arrayList[i] as TreeListNode, null);
								if (arrayList[i] as TreeListNode != treeListNode)
								{
									FSheet.MoveNode(arrayList[i] as TreeListNode, treeListNode);
								}
							}
							fnChildrenPropertieChange(treeListNode);
							NotifyOnDocumentModifyed();
							break;
						}
					case enMetaFieldType.Folder:
					case enMetaFieldType.IndividualFolder:
						for (int i = 0; i < arrayList.Count; i++)
						{
							FSheet.MoveNode(arrayList[i] as TreeListNode, node);
						}
						fnChildrenPropertieChange(node);
						NotifyOnDocumentModifyed();
						break;
				}
			}
			catch (Exception ex)
			{
				FSheet.EndUpdate();
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
				base.Global.ExceptionHelper.Publish(ex);
			}
			finally
			{
				treeListNode = null;
				node = null;
				arrayList = null;
				FSheet.EndUpdate();
				metaFieldItem = null;
			}
		}

		/// <summary>
		/// Rewrites ParentID for a node and its whole subtree from current tree positions: root
		/// nodes get the root code and others get their parent's Id. A null argument walks every
		/// root.
		/// </summary>
		private void fnChildrenPropertieChange(TreeListNode tNode)
		{
			if (tNode == null)
			{
				for (int i = 0; i < FSheet.Nodes.Count; i++)
				{
					fnChildrenPropertieChange(FSheet.Nodes[i]);
				}
				return;
			}
			if (tNode.ParentNode == null)
			{
				((MetaFieldItem)tNode.Tag).ParentID = "*ROOT*";
			}
			else
			{
				((MetaFieldItem)tNode.Tag).ParentID = ((MetaFieldItem)tNode.ParentNode.Tag).Id;
			}
			for (int i = 0; i < tNode.Nodes.Count; i++)
			{
				fnChildrenPropertieChange(tNode.Nodes[i]);
			}
		}

		/// <summary>
		/// Picks each node's icon at draw time from FIeldType and Category, so this overrides the
		/// ImageIndex stored when the node was created.
		/// </summary>
		private void _Sheet_GetSelectImage(object sender, GetSelectImageEventArgs e)
		{
			if (e.Node.Tag == null)
			{
				return;
			}
			try
			{
				MetaFieldItem metaFieldItem = (MetaFieldItem)e.Node.Tag;

				if (metaFieldItem == null)
					return ;

				switch (metaFieldItem.FIeldType)
				{
					case enMetaFieldType.CalculationMeasure:
						if (metaFieldItem.Category == enMetaFieldCategory.DIMENSION)
						{
							e.NodeImageIndex = IMGIDX_ROOT_DIMENSION;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.MEASURE)
						{
							e.NodeImageIndex = IMGIDX_ROOT_MEASURE;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.TIME_PERIOD)
						{
							e.NodeImageIndex = IMGIDX_ITEM_PERIOD;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.ATTRIBUTE)
						{
							e.NodeImageIndex = IMGIDX_ITEM_ATTRIBUTE;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.HIERARCHY_GROUP)
						{
							e.NodeImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
						}
						break;
					// Formula-based system fields share the calculation icons; table columns use
					// the plain dimension, measure, period, attribute or group icons.
					case enMetaFieldType.SysField:
						if (metaFieldItem.DataType == enDataType.SysFormula)
						{
							if (metaFieldItem.Category == enMetaFieldCategory.DIMENSION)
							{
								e.NodeImageIndex = IMGIDX_ROOT_DIMENSION;
							}
							else if (metaFieldItem.Category == enMetaFieldCategory.MEASURE)
							{
								e.NodeImageIndex = IMGIDX_ROOT_MEASURE;
							}
							else if (metaFieldItem.Category == enMetaFieldCategory.TIME_PERIOD)
							{
								e.NodeImageIndex = IMGIDX_ITEM_PERIOD;
							}
							else if (metaFieldItem.Category == enMetaFieldCategory.ATTRIBUTE)
							{
								e.NodeImageIndex = IMGIDX_ITEM_ATTRIBUTE;
							}
							else if (metaFieldItem.Category == enMetaFieldCategory.HIERARCHY_GROUP)
							{
								e.NodeImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
							}
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.DIMENSION)
						{
							e.NodeImageIndex = IMGIDX_ITEM_DIMENSION;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.MEASURE)
						{
							e.NodeImageIndex = IMGIDX_ITEM_MEASURE;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.TIME_PERIOD)
						{
							e.NodeImageIndex = IMGIDX_ITEM_PERIOD;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.ATTRIBUTE)
						{
							e.NodeImageIndex = IMGIDX_ITEM_ATTRIBUTE;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.HIERARCHY_GROUP)
						{
							e.NodeImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
						}
						break;
					// User folders show an open or closed icon that follows their expanded state
					// on every redraw.
					case enMetaFieldType.IndividualFolder:
						e.NodeImageIndex = (e.Node.Expanded ? IMGIDX_FOLDER_OPEN : IMGIDX_FOLDER_CLOSE);
						break;
					case enMetaFieldType.Folder:
						e.NodeImageIndex = ((metaFieldItem.Category == enMetaFieldCategory.DIMENSION) ? IMGIDX_ROOT_DIMENSION : IMGIDX_ROOT_MEASURE);
						break;
				}
			}
			catch (Exception ex)
			{
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
				base.Global.ExceptionHelper.Publish(ex);
			}
		}

		private void fnSetSelectedImage(TreeListNode node)
		{
			if (node.Tag == null)
			{
				return;
			}
			try
			{
				MetaFieldItem metaFieldItem = (MetaFieldItem)node.Tag;
				if (metaFieldItem == null)
				{
					return;
				}
				switch (metaFieldItem.FIeldType)
				{
					case enMetaFieldType.CalculationMeasure:
						if (metaFieldItem.Category == enMetaFieldCategory.DIMENSION)
						{
							node.ImageIndex = IMGIDX_ROOT_DIMENSION;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.MEASURE)
						{
							node.ImageIndex = IMGIDX_ROOT_MEASURE;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.TIME_PERIOD)
						{
							node.ImageIndex = IMGIDX_ITEM_PERIOD;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.ATTRIBUTE)
						{
							node.ImageIndex = IMGIDX_ITEM_ATTRIBUTE;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.HIERARCHY_GROUP)
						{
							node.ImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
						}
						break;
					case enMetaFieldType.SysField:
						if (metaFieldItem.Category == enMetaFieldCategory.DIMENSION)
						{
							node.ImageIndex = IMGIDX_ITEM_DIMENSION;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.MEASURE)
						{
							node.ImageIndex = IMGIDX_ITEM_MEASURE;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.TIME_PERIOD)
						{
							node.ImageIndex = IMGIDX_ITEM_PERIOD;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.ATTRIBUTE)
						{
							node.ImageIndex = IMGIDX_ITEM_ATTRIBUTE;
						}
						else if (metaFieldItem.Category == enMetaFieldCategory.HIERARCHY_GROUP)
						{
							node.ImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
						}
						break;
					case enMetaFieldType.IndividualFolder:
						node.ImageIndex = (node.Expanded ? IMGIDX_FOLDER_OPEN : IMGIDX_FOLDER_CLOSE);
						break;
					case enMetaFieldType.Folder:
						node.ImageIndex = ((metaFieldItem.Category == enMetaFieldCategory.DIMENSION) ? IMGIDX_ROOT_DIMENSION : IMGIDX_ROOT_MEASURE);
						break;
				}
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Binds the newly focused item to the property explorer, sets editing and dragging by
		/// style, and shows the item's Formula in the status bar.
		/// </summary>
		private void _Sheet_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			MetaFieldItem metaFieldItem = null;
			if (FIsBusy)
			{
				return;
			}
			try
			{
				if (e.Node == null)
				{
					return;
				}
				if (e.Node.Tag == null)
				{
					return;
				}
				if (!(e.Node.Tag is MetaFieldItem))
				{
					return;
				}
				metaFieldItem = (MetaFieldItem)e.Node.Tag;
				// Moving focus to any other item ends the red highlight set by FocusNode.
				if (metaFieldItem.Id != _FocusNodeCode)
				{
					_FocusNodeCode = null;
				}
				if (FMatrixMetaFieldExplorerStyle == enMatrixMetaFieldExplorerStyle.UseMainWindow)
				{
					FSheet.OptionsBehavior.DragNodes = true;
					if (FSheet.FocusedNode == null || FSheet.FocusedNode.Tag == null)
					{
						return;
					}
					if (FSheet.FocusedNode.Tag is MetaFieldItem)
					{
						FSheet.OptionsBehavior.Editable = true;
						fnPropertieBind(new MetaFieldItemEntity(e.Node, MetaFieldDocument));
					}
				}
				else
				{
					FSheet.OptionsBehavior.DragNodes = false;
					FSheet.OptionsBehavior.Editable = false;
				}
				// The status text is cleared first, so items without a Formula leave it empty; the
				// hint always carries the full formula text.
				bm_Status.Caption = "";
				if (metaFieldItem != null)
				{
					if (metaFieldItem.Formula != null)
					{
						int lineBreak = metaFieldItem.Formula.IndexOf("\n");
						// Example: "SUM(A)\n+1" gives the caption "SUM(A)". lineBreak is 0 when the text
						// starts with a newline, so that formula is shown whole.
						if (lineBreak > 0)
						{
							bm_Status.Caption = metaFieldItem.Formula.Substring(0, lineBreak);
						}
						else
						{
							bm_Status.Caption = metaFieldItem.Formula;
						}
						bm_Status.Hint = metaFieldItem.Formula;
					}
				}
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
			finally
			{
				metaFieldItem = null;
			}
		}

		/// <summary>
		/// Only active in UseMainWindow style. Records the clicked node for the menu actions, sets
		/// toolbar and menu visibility for its type, and shows the context menu on a right click.
		/// </summary>
		private void _Sheet_MouseClick(object sender, MouseEventArgs e)
		{
			try
			{
				if (FMatrixMetaFieldExplorerStyle != enMatrixMetaFieldExplorerStyle.UseMainWindow)
				{
					return;
				}
				FPopUpSelectedNode = null;
				TreeListHitInfo treeListHitInfo = FSheet.CalcHitInfo(new Point(e.X, e.Y));
				TreeListNode node = treeListHitInfo.Node;
				// Delete and the new-item buttons are reset to available on every click; the
				// branches below narrow them down.
				bm_DeleteNode.Visibility = BarItemVisibility.Always;
				bm_NewCalcField.Enabled = true;
				bm_NewFolder.Enabled = true;
				if (node != null)
				{
					fnPropertieBind(new MetaFieldItemEntity(node, MetaFieldDocument));
					MetaFieldItem metaFieldItem = (MetaFieldItem)node.Tag;
					// A click with nothing selected also focuses and selects the node, so menu
					// actions that read the selection have a target.
					if (FSheet.Selection.Count == 0)
					{
						FSheet.FocusedNode = node;
						node.Selected = true;
					}
					FPopUpSelectedNode = node;
					if (metaFieldItem.FIeldType == enMetaFieldType.Folder)
					{
						mc_FolderNew.Visible = true;
						mc_FolderDelete.Visible = false;
						mc_CalcFieldDelete.Visible = false;
						mc_CalcFieldModify.Visible = false;
						mc_CalcFieldNew.Visible = true;
						mc_MoveTop.Visible = false;
						mc_MoveUp.Visible = false;
						mc_MoveDown.Visible = false;
						mc_FieldCopy.Visible = false;
						mc_ChildSort.Visible = false;
						bm_moveTop.Visibility = BarItemVisibility.Never;
						bm_moveUp.Visibility = BarItemVisibility.Never;
						bm_moveDown.Visibility = BarItemVisibility.Never;
						bm_fieldCopy.Visibility = BarItemVisibility.Never;
						if (e.Button == MouseButtons.Right)
						{
							contextMenuStrip.Show(this, new Point(e.Location.X, e.Location.Y));
						}
					}
					else if (metaFieldItem.FIeldType == enMetaFieldType.IndividualFolder)
					{
						mc_FolderNew.Visible = true;
						mc_FolderDelete.Visible = true;
						mc_CalcFieldDelete.Visible = false;
						mc_CalcFieldModify.Visible = false;
						mc_CalcFieldNew.Visible = true;
						mc_MoveTop.Visible = true;
						mc_MoveUp.Visible = true;
						mc_MoveDown.Visible = true;
						mc_ChildSort.Visible = true;
						bm_moveTop.Visibility = BarItemVisibility.Always;
						bm_moveUp.Visibility = BarItemVisibility.Always;
						bm_moveDown.Visibility = BarItemVisibility.Always;
						mc_FieldCopy.Visible = true;
						bm_fieldCopy.Visibility = BarItemVisibility.Always;
						if (e.Button == MouseButtons.Right)
						{
							contextMenuStrip.Show(this, new Point(e.Location.X, e.Location.Y));
						}
					}
					else if (metaFieldItem.FIeldType == enMetaFieldType.CalculationMeasure)
					{
						mc_FolderNew.Visible = true;
						mc_FolderDelete.Visible = false;
						mc_CalcFieldDelete.Visible = true;
						mc_CalcFieldModify.Visible = true;
						mc_CalcFieldNew.Visible = false;
						mc_MoveTop.Visible = true;
						mc_MoveUp.Visible = true;
						mc_MoveDown.Visible = true;
						mc_FieldCopy.Visible = false;
						mc_ChildSort.Visible = false;
						bm_moveTop.Visibility = BarItemVisibility.Always;
						bm_moveUp.Visibility = BarItemVisibility.Always;
						bm_moveDown.Visibility = BarItemVisibility.Always;
						bm_fieldCopy.Visibility = BarItemVisibility.Never;
						if (e.Button == MouseButtons.Right)
						{
							contextMenuStrip.Show(this, new Point(e.Location.X, e.Location.Y));
						}
					}
					else if (metaFieldItem.FIeldType == enMetaFieldType.SysField)
					{
						mc_FolderNew.Visible = false;
						mc_FolderDelete.Visible = false;
						mc_CalcFieldDelete.Visible = false;
						mc_CalcFieldModify.Visible = false;
						mc_CalcFieldNew.Visible = false;
						mc_MoveTop.Visible = true;
						mc_MoveUp.Visible = true;
						mc_MoveDown.Visible = true;
						// Hierarchy groups cannot be copied from the menu, while plain system
						// fields can.
						mc_FieldCopy.Visible = metaFieldItem.Category != enMetaFieldCategory.HIERARCHY_GROUP;
						mc_ChildSort.Visible = false;
						bm_moveTop.Visibility = BarItemVisibility.Always;
						bm_moveUp.Visibility = BarItemVisibility.Always;
						bm_moveDown.Visibility = BarItemVisibility.Always;
						if (mc_FieldCopy.Visible)
						{
							bm_fieldCopy.Visibility = BarItemVisibility.Always;
						}
						else
						{
							bm_fieldCopy.Visibility = BarItemVisibility.Never;
						}
						bool inHierarchyGroup = false;
						TreeListNode treeListNode = node;
						// The clicked node itself being a group does not count as inside a group,
						// so a group can still be moved; only fields below a group lose move and
						// copy, which keeps the chain intact.
						if ((treeListNode.Tag as MetaFieldItem).Category == enMetaFieldCategory.HIERARCHY_GROUP)
						{
							inHierarchyGroup = false;
						}
						else
						{
							while (treeListNode != null)
							{
								if ((treeListNode.Tag as MetaFieldItem).Category == enMetaFieldCategory.HIERARCHY_GROUP)
								{
									inHierarchyGroup = true;
									break;
								}
								treeListNode = treeListNode.ParentNode;
							}
						}
						if (inHierarchyGroup)
						{
							mc_MoveTop.Visible = false;
							mc_MoveUp.Visible = false;
							mc_MoveDown.Visible = false;
							mc_FieldCopy.Visible = false;
							bm_moveTop.Visibility = BarItemVisibility.Never;
							bm_moveUp.Visibility = BarItemVisibility.Never;
							bm_moveDown.Visibility = BarItemVisibility.Never;
							bm_fieldCopy.Visibility = BarItemVisibility.Never;
						}
						// A field that heads a chain cannot be deleted from the toolbar.
						bm_DeleteNode.Visibility = ((node.HasChildren) ? BarItemVisibility.Never : BarItemVisibility.Always);
						if (e.Button == MouseButtons.Right)
						{
							contextMenuStrip.Show(this, new Point(e.Location.X, e.Location.Y));
						}
					}
				}
				else
				{
					// Clicking empty space clears the selection so the menu then offers only
					// new-item actions.
					FSheet.Selection.Clear();
					mc_FolderNew.Visible = true;
					mc_FolderDelete.Visible = false;
					mc_CalcFieldDelete.Visible = false;
					mc_CalcFieldModify.Visible = false;
					mc_CalcFieldNew.Visible = true;
					mc_MoveTop.Visible = false;
					mc_MoveUp.Visible = false;
					mc_MoveDown.Visible = false;
					mc_ChildSort.Visible = false;
					bm_moveTop.Visibility = BarItemVisibility.Never;
					bm_moveUp.Visibility = BarItemVisibility.Never;
					bm_moveDown.Visibility = BarItemVisibility.Never;
					bm_fieldCopy.Visibility = BarItemVisibility.Never;
					if (e.Button == MouseButtons.Right)
					{
						contextMenuStrip.Show(this, new Point(e.Location.X, e.Location.Y));
					}
				}
				// Copy on the toolbar finally follows the selection alone, replacing the per-type
				// choice made above.
				if (FSheet.Selection.Count > 0)
				{
					bm_fieldCopy.Visibility = BarItemVisibility.Always;
				}
				else
				{
					bm_fieldCopy.Visibility = BarItemVisibility.Never;
				}
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		private void FSheet_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (e.Node.Tag == null)
			{
				return;
			}
			try
			{
				if (e.Node.Tag is MetaFieldItem)
				{
					// An edited name that is empty or blank becomes "Field", and the value is
					// written both to Description and to the visible column.
					string description = e.Value.ToString();
					if (string.IsNullOrEmpty(description.Trim()))
					{
						description = "Field";
					}
					((MetaFieldItem)e.Node.Tag).Description = description;
					e.Node.SetValue(FColumnName, description);
					NotifyOnDocumentModifyed();
				}
			}
			catch (Exception ex)
			{
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
				base.Global.ExceptionHelper.Publish(ex);
			}
		}

		/// <summary>
		/// Adds a user folder at the root with a fresh key from the core connection and a name made
		/// unique against the collection.
		/// </summary>
		private void mc_FolderNew_Click(object sender, EventArgs e)
		{
			try
			{
				MetaFieldItem metaFieldItem = new MetaFieldItem();
				metaFieldItem.Category = enMetaFieldCategory.DIMENSION;
				metaFieldItem.FIeldType = enMetaFieldType.IndividualFolder;
				metaFieldItem.Id = base.Global.CoreConnection.GetUniqueKey("FLD");
				metaFieldItem.Name = (metaFieldItem.Description = fnGetNewUniqueName(base.Global.ReourceHelper.GetString("MatrixMetaField_FOLDER_HEADER")));
				metaFieldItem.ParentID = "*ROOT*";
				// The folder is only added to the tree; it enters MetaFieldCollection when
				// fnGetDocument rebuilds the collection from the nodes.
				TreeListNode treeListNode = FSheet.AppendNode(new object[2]
				{
					metaFieldItem.Id,
					metaFieldItem.Name
				}, -1);
				treeListNode.Tag = metaFieldItem;
				treeListNode.ImageIndex = IMGIDX_FOLDER_CLOSE;
				metaFieldItem = null;
				FSheet.OptionsBehavior.Editable = true;
				NotifyOnDocumentModifyed();
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Deletes the clicked folder and everything below it after confirmation, unchecking the
		/// diagram fields it held.
		/// </summary>
		private void mc_FolderDelete_Click(object sender, EventArgs e)
		{
			if (FPopUpSelectedNode == null)
			{
				return;
			}

			MetaFieldItem metaFieldItem = null;
			try
			{
				if (MsgBox.Question(base.Global.ReourceHelper.GetString("MatrixMetaField_MSG_DELETE"), this) == DialogResult.Cancel)
				{
					return;
				}
				FIsDigramUpdating = true;
				List<TreeListNode> list = new List<TreeListNode>();
				// getSelectedNodes collects every descendant that carries a MetaFieldItem, deepest
				// first, and the folder is added last, so children are removed before their
				// parent.
				if (FPopUpSelectedNode.HasChildren)
				{
					getSelectedNodes(FPopUpSelectedNode, list);
				}
				list.Add(FPopUpSelectedNode);
				FSheet.BeginUpdate();
				foreach (TreeListNode item in list)
				{
					metaFieldItem = item.Tag as MetaFieldItem;

					if (metaFieldItem != null)
					{
						switch (metaFieldItem.FIeldType)
						{
							case enMetaFieldType.SysField:
							case enMetaFieldType.CalculationMeasure:
								// Fields are unchecked in the diagram while FIsDigramUpdating is
								// set, so the resulting state change does not come back into this
								// tree.
								FCurrentDiagramControl.SetFieldUnCheck(metaFieldItem.Id);
								break;
							case enMetaFieldType.IndividualFolder:
								break;
						}
						FMetaFieldDocument.MetaFieldCollection.RemoveKey(metaFieldItem.Id);
						FSheet.DeleteNode(item) ;
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Batch update and diagram muting end even when a deletion throws; the exception
				// itself is discarded.
				FSheet.EndUpdate();
				FIsDigramUpdating = false;
			}
			NotifyOnDocumentModifyed();
		}

		private void mc_CalcFieldNew_Click(object sender, EventArgs e)
		{
			if (FMatrixMetaFieldExplorerStyle != enMatrixMetaFieldExplorerStyle.UseMainWindow)
			{
				return;
			}

			// A node already removed from the tree (TreeList is null) is not passed to the host;
			// null then means no target folder.
			if (FPopUpSelectedNode != null && FPopUpSelectedNode.TreeList == null)
				FPopUpSelectedNode = null;

			NotifyOnCreateMetaCalculationClick(FPopUpSelectedNode);
		}

		private void mc_CalcFieldModify_Click(object sender, EventArgs e)
		{
			if (FMatrixMetaFieldExplorerStyle != enMatrixMetaFieldExplorerStyle.UseMainWindow)
			{
				return;
			}

			if (FPopUpSelectedNode == null)
			{
				return;
			}
			MetaFieldItem metaFieldItem = (MetaFieldItem)FPopUpSelectedNode.Tag;
			if (metaFieldItem != null)
			{
				NotifyOnModifyMetaCalculationClick(FPopUpSelectedNode, metaFieldItem);
			}
		}

		/// <summary>
		/// Deletes a single calculation node after confirmation; nodes with children are left
		/// alone, and the diagram is not touched.
		/// </summary>
		private void mc_CalcFieldDelete_Click(object sender, EventArgs e)
		{
			try
			{
				if (FPopUpSelectedNode == null)
				{
					return;
				}
				if (FPopUpSelectedNode.HasChildren)
				{
					return;
				}
				MetaFieldItem metaFieldItem = (MetaFieldItem)FPopUpSelectedNode.Tag;
				if (metaFieldItem != null)
				{
					if (MsgBox.Question(base.Global.ReourceHelper.GetString("MatrixMetaField_MSG_DELETE"), this) == DialogResult.Cancel)
					{
						return;
					}
					if (FMetaFieldDocument.MetaFieldCollection.ContainsKey(metaFieldItem.Id))
					{
						FMetaFieldDocument.MetaFieldCollection.RemoveKey(metaFieldItem.Id);
					}
					FSheet.DeleteNode(FPopUpSelectedNode);
					NotifyOnDocumentModifyed();
				}
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Copies the top-most selected nodes to the root with new ids; the copies become the new
		/// selection and the first one gets focus.
		/// </summary>
		private void mc_FieldCopy_Click(object sender, EventArgs e)
		{
			try
			{
				if (FSheet.Selection.Count < 1)
				{
					return;
				}
				List<TreeListNode> nodes = new List<TreeListNode>();
				// The selected nodes are gathered from the whole tree, children before parents.
				getSelectedNodes(FSheet.Nodes, nodes);
				TreeListNode treeListNode = null;
				MetaFieldItem metaFieldItem = null;
				List<TreeListNode> list = new List<TreeListNode>();
				// Only nodes whose parent is not selected are copied directly, so a selected
				// folder and a selected child inside it are copied once, through the folder.
				foreach (TreeListNode item in nodes)
				{
					TreeListNode sourceNode = item;
					if (sourceNode.ParentNode != null)
					{
						if (!sourceNode.ParentNode.Selected)
						{
							list.Add(sourceNode);
						}
					}
					else
					{
						list.Add(sourceNode);
					}
				}
				FSheet.BeginUpdate();
				FSheet.Selection.Clear();
				foreach (TreeListNode topNode in list)
				{
					TreeListNode sourceNode = topNode;
					treeListNode = copyNode(sourceNode.Tag as MetaFieldItem, sourceNode, null);
					FSheet.Selection.Add(treeListNode);
					if (!sourceNode.HasChildren)
					{
						continue;
					}
					// Plain fields are copied without their children; folders and hierarchy groups
					// are copied with their whole subtree.
					if ((sourceNode.Tag as MetaFieldItem).FIeldType == enMetaFieldType.SysField || (sourceNode.Tag as MetaFieldItem).FIeldType == enMetaFieldType.CalculationMeasure)
					{
						if ((sourceNode.Tag as MetaFieldItem).Category == enMetaFieldCategory.HIERARCHY_GROUP)
						{
							copyRecuricive(sourceNode, treeListNode);
						}
					}
					else
					{
						copyRecuricive(sourceNode, treeListNode);
					}
				}
				if (FSheet.Selection.Count > 0)
				{
					FSheet.FocusedNode = FSheet.Selection[0];
				}
				FSheet.EndUpdate();
				NotifyOnDocumentModifyed();
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Depth-first copy of every child of parent under copyParent, keeping the structure and
		/// adding each copy to the selection.
		/// </summary>
		private void copyRecuricive(TreeListNode parent, TreeListNode copyParent)
		{
			MetaFieldItem metaFieldItem;
			foreach (TreeListNode node in parent.Nodes)
			{
				TreeListNode sourceNode = node;
				metaFieldItem = (sourceNode.Tag as MetaFieldItem);
				if (metaFieldItem != null)
				{
					TreeListNode treeListNode = copyNode(metaFieldItem, sourceNode, copyParent);
					FSheet.Selection.Add(treeListNode);
					if (sourceNode.HasChildren)
					{
						copyRecuricive(sourceNode, treeListNode);
					}
				}
			}
		}

		/// <summary>
		/// Clones the item, gives it a new key, appends it under parentNode (the root when null)
		/// and reuses the source icon.
		/// </summary>
		private TreeListNode copyNode(MetaFieldItem source, TreeListNode sourceNode, TreeListNode parentNode)
		{
			MetaFieldItem metaFieldItem = source.Clone();
			metaFieldItem.Id = base.Global.CoreConnection.GetUniqueKey("FLD");
			// A formula field keeps its formula. A table field's copy points at the original
			// field: its Formula becomes the source Id when the diagram has that code checked,
			// otherwise keeps the source Formula when that code is checked, so the copy is found
			// and removed with the original.
			if (source.FIeldType == enMetaFieldType.SysField)
			{
				if (source.DataType == enDataType.SysFormula)
				{
					metaFieldItem.Formula = source.Formula;
				}
				else
				{
					if (fnDiagramHasField(source.Id))
					{
						metaFieldItem.Formula = source.Id;
					}
					else if (fnDiagramHasField(source.Formula))
					{
						metaFieldItem.Formula = source.Formula;
					}
				}
			}
			else
			{
				// Folders and calculation measures get an empty Formula, so a copied automatic
				// folder is no longer found by the table-code lookups in fnFindNode and
				// fnFindDelete.
				metaFieldItem.Formula = "";
			}
			TreeListNode treeListNode = FSheet.AppendNode(new object[2]
			{
				metaFieldItem.Id,
				metaFieldItem.Description
			}, parentNode);
			treeListNode.Tag = metaFieldItem;
			treeListNode.ImageIndex = sourceNode.ImageIndex;
			return treeListNode;
		}

		/// <summary>
		/// Post-order walk: a node's selected descendants are listed before the node itself.
		/// Example: selected root R with selected child A gives [A, R].
		/// </summary>
		private void getSelectedNodes(TreeListNodes nodeList, List<TreeListNode> nodes)
		{
			if (nodeList == null)
			{
				return;
			}
			foreach (TreeListNode node in nodeList)
			{
				TreeListNode treeListNode = node;
				if (treeListNode.HasChildren)
				{
					getSelectedNodes(treeListNode.Nodes, nodes);
				}
				if (treeListNode.Selected)
				{
					nodes.Add(treeListNode);
				}
			}
		}

		/// <summary>
		/// Moves each top-most selected node one place down among its siblings, using a temporary
		/// root node as a holding parent.
		/// </summary>
		private void mc_MoveDown_Click(object sender, EventArgs e)
		{
			try
			{
				if (FSheet.Selection.Count < 0)
				{
					return;
				}
				List<TreeListNode> nodes = new List<TreeListNode>();
				getSelectedNodes(FSheet.Nodes, nodes);
				List<TreeListNode> list = new List<TreeListNode>();
				foreach (TreeListNode item in nodes)
				{
					TreeListNode treeListNode = item;
					if (treeListNode.ParentNode != null)
					{
						if (!treeListNode.ParentNode.Selected)
						{
							list.Add(treeListNode);
						}
					}
					else
					{
						list.Add(treeListNode);
					}
				}
				FSheet.BeginUpdate();
				// Reordering relies on MoveNode appending at the end of the destination's
				// children: nodes are parked under this temporary node and then appended back in
				// the wanted order.
				TreeListNode holderNode = FSheet.AppendNode(new object[2]
				{
					"dummy",
					"jummy"
				}, null);
				TreeListNode parentNode = null;
				List<TreeListNode> movedNodes = new List<TreeListNode>();
				List<TreeListNode> siblings = new List<TreeListNode>();
				// Nodes are handled last to first so neighbours move together. Example: B and C
				// selected in [A, B, C, D] give [A, B, D, C] and then [A, D, B, C].
				for (int index = list.Count - 1; index >= 0; index--)
				{
					TreeListNode treeListNode = list[index];
					movedNodes = new List<TreeListNode>();
					siblings = new List<TreeListNode>();
					if (treeListNode.ParentNode != null)
					{
						foreach (TreeListNode node in treeListNode.ParentNode.Nodes)
						{
							siblings.Add(node);
						}
						parentNode = treeListNode.ParentNode;
					}
					else
					{
						foreach (TreeListNode rootNode in FSheet.Nodes)
						{
							siblings.Add(rootNode);
						}
						parentNode = null;
					}
					int nodeIndex = siblings.IndexOf(treeListNode);
					for (int i = 0; i < siblings.Count; i++)
					{
						// The node and every sibling after it are parked. Example: [A, B, C, D]
						// moving B parks [B, C, D], which becomes [C, B, D], and the parent ends
						// as [A, C, B, D]; a last child is reattached unchanged.
						if (i >= nodeIndex)
						{
							FSheet.MoveNode(siblings[i], holderNode);
							movedNodes.Add(siblings[i]);
						}
					}
					movedNodes.Remove(treeListNode);
					if (movedNodes.Count > 1)
					{
						movedNodes.Insert(1, treeListNode);
					}
					else
					{
						movedNodes.Add(treeListNode);
					}
					foreach (TreeListNode movedNode in movedNodes)
					{
						FSheet.MoveNode(movedNode, parentNode);
					}
				}
				// ParentID is not touched by moving; fnGetDocument recomputes it from positions.
				FSheet.DeleteNode(holderNode);
				FSheet.EndUpdate();
				NotifyOnDocumentModifyed();
			}
			catch (Exception ex)
			{
				FSheet.EndUpdate();
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Moves each top-most selected node one place up among its siblings, with the same
		/// holding-node technique as mc_MoveDown_Click.
		/// </summary>
		private void mc_MoveUp_Click(object sender, EventArgs e)
		{
			try
			{
				if (FSheet.Selection.Count < 0)
				{
					return;
				}
				List<TreeListNode> list = new List<TreeListNode>();
				getSelectedNodes(FSheet.Nodes, list);
				List<TreeListNode> topNodes = new List<TreeListNode>();
				foreach (TreeListNode item in list)
				{
					TreeListNode treeListNode = item;
					if (treeListNode.ParentNode != null)
					{
						if (!treeListNode.ParentNode.Selected)
						{
							topNodes.Add(treeListNode);
						}
					}
					else
					{
						topNodes.Add(treeListNode);
					}
				}
				FSheet.BeginUpdate();
				TreeListNode holderNode = FSheet.AppendNode(new object[2]
				{
					"dummy",
					"jummy"
				}, null);
				TreeListNode parentNode = null;
				List<TreeListNode> movedNodes = new List<TreeListNode>();
				List<TreeListNode> siblings = new List<TreeListNode>();
				// Nodes are handled in document order. Example: B and C selected in [A, B, C, D]
				// give [B, A, C, D] and then [B, C, A, D].
				foreach (TreeListNode topNode in topNodes)
				{
					TreeListNode treeListNode = topNode;
					movedNodes = new List<TreeListNode>();
					siblings = new List<TreeListNode>();
					if (treeListNode.ParentNode != null)
					{
						foreach (TreeListNode node in treeListNode.ParentNode.Nodes)
						{
							siblings.Add(node);
						}
						parentNode = treeListNode.ParentNode;
					}
					else
					{
						foreach (TreeListNode rootNode in FSheet.Nodes)
						{
							siblings.Add(rootNode);
						}
						parentNode = null;
					}
					int nodeIndex = siblings.IndexOf(treeListNode);
					for (int i = 0; i < siblings.Count; i++)
					{
						// The previous sibling onward is parked, then the node is appended first
						// and the rest after it. Example: moving C in [A, B, C, D] parks B, C, D
						// and gives [A, C, B, D]; for a first child the index is -1, so all are
						// parked and the order stays.
						if (i >= nodeIndex - 1)
						{
							FSheet.MoveNode(siblings[i], holderNode);
							movedNodes.Add(siblings[i]);
						}
					}
					FSheet.MoveNode(treeListNode, parentNode);
					movedNodes.Remove(treeListNode);
					foreach (TreeListNode movedNode in movedNodes)
					{
						FSheet.MoveNode(movedNode, parentNode);
					}
				}
				FSheet.DeleteNode(holderNode);
				FSheet.EndUpdate();
				NotifyOnDocumentModifyed();
			}
			catch (Exception ex)
			{
				FSheet.EndUpdate();
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Raises each selected node one level, to its grandparent's children, where it is appended
		/// at the end. Selected root nodes are not in topNodes and stay where they are.
		/// </summary>
		private void mc_MoveTop_Click(object sender, EventArgs e)
		{
			try
			{
				if (FSheet.Selection.Count < 1)
				{
					return;
				}
				List<TreeListNode> list = new List<TreeListNode>();
				getSelectedNodes(FSheet.Nodes, list);
				List<TreeListNode> topNodes = new List<TreeListNode>();
				foreach (TreeListNode item in list)
				{
					TreeListNode treeListNode = item;
					if (treeListNode.ParentNode != null)
					{
						if (!treeListNode.ParentNode.Selected)
						{
							topNodes.Add(treeListNode);
						}
					}
				}
				FSheet.BeginUpdate();
				foreach (TreeListNode topNode in topNodes)
				{
					TreeListNode treeListNode = topNode;
					if (treeListNode.ParentNode != null)
					{
						// When the parent is a root node its ParentNode is null, and MoveNode with
						// null places the node at the root.
						FSheet.MoveNode(treeListNode, treeListNode.ParentNode.ParentNode);
					}
					else
					{
						FSheet.MoveNode(treeListNode, null);
					}
				}
				FSheet.EndUpdate();
				NotifyOnDocumentModifyed();
			}
			catch (Exception ex)
			{
				FSheet.EndUpdate();
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Reorders the clicked node's children by Name, largest first, with an exchange sort, then
		/// reattaches them through a holding node in that order.
		/// </summary>
		private void mc_ChildSortDesc_Click(object sender, EventArgs e)
		{
			try
			{
				if (FPopUpSelectedNode == null)
				{
					return;
				}
				if (!FPopUpSelectedNode.HasChildren)
				{
					return;
				}
				FSheet.BeginUpdate();
				List<TreeListNode> list = new List<TreeListNode>();
				for (int i = 0; i < FPopUpSelectedNode.Nodes.Count; i++)
				{
					list.Add(FPopUpSelectedNode.Nodes[i]);
				}
				for (int i = 0; i < list.Count - 1; i++)
				{
					for (int j = i + 1; j < list.Count; j++)
					{
						TreeListNode treeListNode = list[i];
						MetaFieldItem metaFieldItem = treeListNode.Tag as MetaFieldItem;
						if (metaFieldItem == null)
						{
							break;
						}
						TreeListNode otherNode = list[j];
						MetaFieldItem otherItem = otherNode.Tag as MetaFieldItem;
						if (otherItem == null)
						{
							break;
						}
						// string.CompareTo compares by the current culture; a child whose tag is
						// not a MetaFieldItem ends the inner pass early and keeps its place
						// relative to the rest.
						if (metaFieldItem.Name.CompareTo(otherItem.Name) < 0)
						{
							TreeListNode value = list[i];
							list[i] = list[j];
							list[j] = value;
						}
					}
				}
				TreeListNode holderNode = FSheet.AppendNode(new object[2]
				{
					"dummy",
					"dummy"
				}, null);
				for (int i = 0; i < list.Count; i++)
				{
					FSheet.MoveNode(list[i], holderNode);
				}
				for (int i = 0; i < list.Count; i++)
				{
					FSheet.MoveNode(list[i], FPopUpSelectedNode);
				}
				FSheet.DeleteNode(holderNode);
				FSheet.EndUpdate();
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Reorders the clicked node's children by Name, smallest first, in the same way as the
		/// descending sort.
		/// </summary>
		private void mc_ChildSortAsc_Click(object sender, EventArgs e)
		{
			try
			{
				if (FPopUpSelectedNode == null)
				{
					return;
				}
				if (!FPopUpSelectedNode.HasChildren)
				{
					return;
				}
				FSheet.BeginUpdate();
				List<TreeListNode> list = new List<TreeListNode>();
				for (int i = 0; i < FPopUpSelectedNode.Nodes.Count; i++)
				{
					list.Add(FPopUpSelectedNode.Nodes[i]);
				}
				for (int i = 0; i < list.Count - 1; i++)
				{
					for (int j = i + 1; j < list.Count; j++)
					{
						TreeListNode treeListNode = list[i];
						MetaFieldItem metaFieldItem = treeListNode.Tag as MetaFieldItem;
						if (metaFieldItem == null)
						{
							break;
						}
						TreeListNode otherNode = list[j];
						MetaFieldItem otherItem = otherNode.Tag as MetaFieldItem;
						if (otherItem == null)
						{
							break;
						}
						// Example: names [C, A, B] swap to [A, C, B] on the first pass and to [A,
						// B, C] on the second.
						if (metaFieldItem.Name.CompareTo(otherItem.Name) > 0)
						{
							TreeListNode value = list[i];
							list[i] = list[j];
							list[j] = value;
						}
					}
				}
				TreeListNode holderNode = FSheet.AppendNode(new object[2]
				{
					"dummy",
					"dummy"
				}, null);
				for (int i = 0; i < list.Count; i++)
				{
					FSheet.MoveNode(list[i], holderNode);
				}
				for (int i = 0; i < list.Count; i++)
				{
					FSheet.MoveNode(list[i], FPopUpSelectedNode);
				}
				FSheet.DeleteNode(holderNode);
				FSheet.EndUpdate();
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Supplies a tooltip for field and calculation cells and reports the hovered item's
		/// Formula and Description through Selection.RaiseOnStatusTargetChanged.
		/// </summary>
		private void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl is TreeList)
			{
				TreeList treeList = (TreeList)e.SelectedControl;
				TreeListHitInfo treeListHitInfo = treeList.CalcHitInfo(e.ControlMousePosition);
				if (treeListHitInfo.HitInfoType == HitInfoType.Cell)
				{
					if (treeListHitInfo.Node.Tag is MetaFieldItem)
					{
						if (((MetaFieldItem)treeListHitInfo.Node.Tag).FIeldType == enMetaFieldType.SysField ||
						  ((MetaFieldItem)treeListHitInfo.Node.Tag).FIeldType == enMetaFieldType.CalculationMeasure)
						{
							object o = new TreeListCellToolTipInfo(treeListHitInfo.Node, treeListHitInfo.Column, null);
							string info = "";
							// The label reads "Formula" when the item has no table name and
							// "Table" otherwise; in both cases the value shown is the item's
							// Formula.
							if (string.IsNullOrEmpty(((MetaFieldItem)treeListHitInfo.Node.Tag).TableName))
							{
								info = string.Format("Formula : {0} \nDescription : {1}", ((MetaFieldItem)treeListHitInfo.Node.Tag).Formula, ((MetaFieldItem)treeListHitInfo.Node.Tag).Description);
							    Selection.RaiseOnStatusTargetChanged(this, ((MetaFieldItem)treeListHitInfo.Node.Tag).Formula, ((MetaFieldItem)treeListHitInfo.Node.Tag).Description, new Point());
							}
							else
							{
								info = string.Format("Table : {0} \nDescription : {1}", ((MetaFieldItem)treeListHitInfo.Node.Tag).Formula, ((MetaFieldItem)treeListHitInfo.Node.Tag).Description);
							    Selection.RaiseOnStatusTargetChanged(this, ((MetaFieldItem)treeListHitInfo.Node.Tag).Formula, ((MetaFieldItem)treeListHitInfo.Node.Tag).Description, new Point());
							}
							e.Info = new DevExpress.Utils.ToolTipControlInfo(o, info);
						}
					}
				}
			}
		}

		/// <summary>
		/// Round-trips the tree through the collection: fnGetDocument rewrites ParentID from
		/// positions, then fnSetDocument rebuilds and collapses the tree from that data.
		/// </summary>
		private void bm_Refresh_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (FMatrixMetaFieldExplorerStyle != enMatrixMetaFieldExplorerStyle.UseMainWindow)
			{
				return;
			}
			FIsBusy = true;
			try
			{
				fnGetDocument();
				fnSetDocument(string.Empty);
			}
			catch (Exception ex)
			{
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
				base.Global.ExceptionHelper.Publish(ex);
			}
			finally
			{
				FIsBusy = false;
			}
		}

		private void bm_NewCalcField_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (FMatrixMetaFieldExplorerStyle != enMatrixMetaFieldExplorerStyle.UseMainWindow)
			{
				return;
			}
			mc_CalcFieldNew_Click(null, null);
		}

		private void bm_NewFolder_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (FMatrixMetaFieldExplorerStyle != enMatrixMetaFieldExplorerStyle.UseMainWindow)
			{
				return;
			}
			mc_FolderNew_Click(null, null);
		}

		/// <summary>
		/// Deletes every selected node and its descendants after confirmation, unchecking diagram
		/// fields and removing collection keys as it goes.
		/// </summary>
		private void bm_DeleteNode_ItemClick(object sender, ItemClickEventArgs e)
		{
			MetaFieldItem metaFieldItem = null;
			try
			{
				if (FSheet.Selection.Count < 1)
					return;

				if (MsgBox.Question(base.Global.ReourceHelper.GetString("MatrixMetaField_MSG_DELETE"), this) == DialogResult.Cancel)
				{
					return;
				}
				FIsDigramUpdating = true;
				List<TreeListNode> list = new List<TreeListNode>();
				// Each selected node brings all of its descendants, deepest first, so children are
				// deleted before the node that holds them.
				foreach (object itemn in FSheet.Selection)
				{
					TreeListNode nd = (TreeListNode)itemn;

					if (nd.HasChildren)
					{
						getSelectedNodes(nd, list);
					}
					list.Add(nd);
				}
				FSheet.BeginUpdate();
				foreach (TreeListNode alltree in list)
				{
					TreeListNode deletedNode = alltree;
					metaFieldItem = (deletedNode.Tag as MetaFieldItem);

					if (metaFieldItem != null)
					{
						switch (metaFieldItem.FIeldType)
						{
							case enMetaFieldType.CalculationMeasure:
							case enMetaFieldType.SysField:
								FCurrentDiagramControl.SetFieldUnCheck(metaFieldItem.Id);
								break;
							case enMetaFieldType.IndividualFolder:
								break;
						}
						FMetaFieldDocument.MetaFieldCollection.RemoveKey(metaFieldItem.Id);
						FSheet.DeleteNode(deletedNode);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				FSheet.EndUpdate();
				FIsDigramUpdating = false;
				NotifyOnDocumentModifyed();
			}
		}

		/// <summary>
		/// Despite its name this overload ignores selection: it collects every descendant that
		/// carries a MetaFieldItem, with deeper nodes before their parents.
		/// </summary>
		private void getSelectedNodes(TreeListNode parent, List<TreeListNode> items)
		{
			if (parent.HasChildren)
			{
				foreach (TreeListNode treeListNode in parent.Nodes)
				{
					if (treeListNode.HasChildren)
					{
						getSelectedNodes(treeListNode, items);
					}
					if (treeListNode.Tag is MetaFieldItem)
					{
						items.Add(treeListNode);
					}
				}
			}
		}

		private void bm_DeleteNode_ItemClickxx(object sender, ItemClickEventArgs e)
		{
			if (FSheet.FocusedNode == null)
			{
				return;
			}
			MetaFieldItem metaFieldItem = null;
			try
			{
				FIsDigramUpdating = true;
				if (FSheet.FocusedNode.Tag is MetaFieldItem)
				{
					metaFieldItem = (FSheet.FocusedNode.Tag as MetaFieldItem);
					FPopUpSelectedNode = FSheet.FocusedNode;
					switch (metaFieldItem.FIeldType)
					{
						case enMetaFieldType.SysField:
							FCurrentDiagramControl.SetFieldUnCheck(metaFieldItem.Id);
							if (FMetaFieldDocument.MetaFieldCollection.ContainsKey(metaFieldItem.Id))
							{
								FMetaFieldDocument.MetaFieldCollection.RemoveKey(metaFieldItem.Id);
							}
							FSheet.DeleteNode(FSheet.FocusedNode);
							NotifyOnDocumentModifyed();
							if (FSheet.FocusedNode != null)
							{
								FSheet.FocusedNode.Selected = true;
								FSheet.Selection.Clear();
								FSheet.Selection.Add(FSheet.FocusedNode);
							}
							break;
						case enMetaFieldType.CalculationMeasure:
							mc_CalcFieldDelete_Click(null, null);
							if (FSheet.FocusedNode != null)
							{
								FSheet.FocusedNode.Selected = true;
								FSheet.Selection.Clear();
								FSheet.Selection.Add(FSheet.FocusedNode);
							}
							break;
						case enMetaFieldType.IndividualFolder:
							mc_FolderDelete_Click(null, null);
							if (FSheet.FocusedNode != null)
							{
								FSheet.FocusedNode.Selected = true;
								FSheet.Selection.Clear();
								FSheet.Selection.Add(FSheet.FocusedNode);
							}
							break;
					}
				}
			}
			finally
			{
				FIsDigramUpdating = false;
			}
		}

		/// <summary>
		/// Creates a hierarchy group at the clicked node, or at the root when nothing was clicked.
		/// </summary>
		private void bm_CreateHierarchyGroup_ItemClick(object sender, ItemClickEventArgs e)
		{
			AppendHierarchyGroupNode(FPopUpSelectedNode);
		}

		private void bm_fieldCopy_ItemClick(object sender, ItemClickEventArgs e)
		{
			mc_FieldCopy_Click(null, null);
		}

		private void bm_moveDown_ItemClick(object sender, ItemClickEventArgs e)
		{
			mc_MoveDown_Click(null, null);
		}

		private void bm_moveUp_ItemClick(object sender, ItemClickEventArgs e)
		{
			mc_MoveUp_Click(null, null);
		}

		private void bm_moveTop_ItemClick(object sender, ItemClickEventArgs e)
		{
			mc_MoveTop_Click(null, null);
		}

		/// <summary>
		/// Rebuilds the tree from MetaFieldCollection. Items are placed by ParentID starting from
		/// the root code, so an item whose parent chain does not reach the root is not shown.
		/// </summary>
		private void fnSetDocument(string removeField)
		{
			DataTable dataTable = null;
			try
			{
				FSheet.Nodes.Clear();
				if (FMetaFieldDocument.MetaFieldCollection == null || FMetaFieldDocument.MetaFieldCollection.Count < 1)
				{
					return;
				}
				dataTable = new DataTable();
				dataTable.Columns.Add("CODE", typeof(string));
				dataTable.Columns.Add("PCODE", typeof(string));
				dataTable.Columns.Add("CALC_FLD", typeof(string));
				foreach (MetaFieldItem item in FMetaFieldDocument.MetaFieldCollection)
				{
					// One row per item holding its id and parent id; fnSetSubNodes queries these
					// rows to find each node's children.
					dataTable.Rows.Add(item.Id, item.ParentID, (item.FIeldType == enMetaFieldType.CalculationMeasure) ? "Y" : "N");
				}
				FSheet.BeginUnboundLoad();
				fnSetSubNodes(null, dataTable, "*ROOT*", removeField);
				dataTable.Dispose();
				dataTable = null;
				// Collapsing comes after the load, so folders expanded while appending end up
				// collapsed.
				FSheet.CollapseAll();
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
			finally
			{
				dataTable = null;
				FSheet.EndUnboundLoad();
			}
		}

		private void fnSetSubNodes(TreeListNode ParentNode, DataTable dtSource, string pid, string removeField)
		{
			string code = "";
			// Single quotes in the parent id are doubled for the DataTable filter syntax. Example:
			// O'K becomes [PCODE] = 'O''K'.
			DataRow[] childRows = dtSource.Select("[PCODE] = '" + pid.Replace("'", "''") + "'  ");
			for (int i = 0; i < childRows.Length; i++)
			{
				code = childRows[i]["CODE"].ToString();
				MetaFieldItem metaFieldItem = FMetaFieldDocument.MetaFieldCollection[code] as MetaFieldItem;
				// Outside the main window the named field, and with it its whole subtree, is left
				// out of the tree.
				if (FMatrixMetaFieldExplorerStyle != enMatrixMetaFieldExplorerStyle.UseMainWindow && code == removeField)
				{
					continue;
				}
				// The visible text is Description, or Name when Description is empty.
				TreeListNode treeListNode = FSheet.AppendNode(new object[2]
				{
					metaFieldItem.Id,
					string.IsNullOrEmpty(metaFieldItem.Description) ? metaFieldItem.Name : metaFieldItem.Description
				}, ParentNode);
				treeListNode.Tag = metaFieldItem;
				switch (metaFieldItem.FIeldType)
				{
					case enMetaFieldType.CalculationMeasure:
						treeListNode.ImageIndex = ((metaFieldItem.Category == enMetaFieldCategory.DIMENSION) ? IMGIDX_ROOT_DIMENSION : IMGIDX_ROOT_MEASURE);
						break;
					case enMetaFieldType.SysField:
						treeListNode.ImageIndex = ((metaFieldItem.Category == enMetaFieldCategory.MEASURE) ? IMGIDX_ITEM_MEASURE : IMGIDX_ITEM_DIMENSION);
						break;
					case enMetaFieldType.IndividualFolder:
						treeListNode.ImageIndex = IMGIDX_FOLDER_OPEN;
						treeListNode.Expanded = true;
						break;
					case enMetaFieldType.Folder:
						treeListNode.ImageIndex = ((metaFieldItem.Category == enMetaFieldCategory.DIMENSION) ? IMGIDX_ROOT_DIMENSION : IMGIDX_ROOT_MEASURE);
						break;
				}
				fnSetSubNodes(treeListNode, dtSource, code, removeField);
			}
			childRows = null;
		}

		/// <summary>
		/// Rebuilds MetaFieldCollection from the tree, setting each item's ParentID and
		/// IsGroupChild from where its node sits.
		/// </summary>
		private void fnGetDocument()
		{
			if (FMetaFieldDocument == null)
			{
				FMetaFieldDocument = new MetaFieldDocument();
			}
			FMetaFieldDocument.MetaFieldCollection.Clear();
			foreach (TreeListNode treeListNode in FSheet.Nodes)
			{
				MetaFieldItem metaFieldItem = (MetaFieldItem)treeListNode.Tag;
				metaFieldItem.IsGroupChild = false;
				metaFieldItem.ParentID = "*ROOT*";
				// Folder-type items are not stored, but their children are still walked; ids
				// already present are added only once.
				if (metaFieldItem.FIeldType != enMetaFieldType.Folder && !FMetaFieldDocument.MetaFieldCollection.ContainsKey(metaFieldItem.Id))
				{
					FMetaFieldDocument.MetaFieldCollection.Add(metaFieldItem);
				}
				if (treeListNode.HasChildren)
				{
					fnGetSubNodes(treeListNode);
				}
			}
		}

		/// <summary>
		/// Children get their parent's Id as ParentID, and IsGroupChild is true when that parent is
		/// a SysField such as a hierarchy group.
		/// </summary>
		private void fnGetSubNodes(TreeListNode pNd)
		{
			foreach (TreeListNode treeListNode in pNd.Nodes)
			{
				MetaFieldItem metaFieldItem = (MetaFieldItem)treeListNode.Tag;
				if (metaFieldItem.FIeldType != enMetaFieldType.Folder)
				{
					metaFieldItem.ParentID = ((MetaFieldItem)pNd.Tag).Id;
					if ((pNd.Tag as MetaFieldItem).FIeldType == enMetaFieldType.SysField)
					{
						metaFieldItem.IsGroupChild = true;
					}
					else
					{
						metaFieldItem.IsGroupChild = false;
					}
					if (!FMetaFieldDocument.MetaFieldCollection.ContainsKey(metaFieldItem.Id))
					{
						FMetaFieldDocument.MetaFieldCollection.Add(metaFieldItem);
					}
				}
				if (treeListNode.HasChildren)
				{
					fnGetSubNodes(treeListNode);
				}
			}
		}

		/// <summary>
		/// Loads the tree from the collection with FIsBusy set and painting batched, so focus
		/// changes during the load are ignored.
		/// </summary>
		public void BindDocument()
		{
			FIsBusy = true;
			FSheet.BeginUpdate();
			try
			{
				fnSetDocument(string.Empty);
			}
			finally
			{
				FSheet.EndUpdate();
				FIsBusy = false;
			}
		}

		/// <summary>
		/// Same as BindDocument, but outside the main window the item with this id and its subtree
		/// are omitted.
		/// </summary>
		public void BindDocument(string removeField)
		{
			FIsBusy = true;
			FSheet.BeginUpdate();
			try
			{
				fnSetDocument(removeField);
			}
			finally
			{
				FSheet.EndUpdate();
				FIsBusy = false;
			}
		}

		/// <summary>
		/// Writes the tree back into MetaFieldCollection; folders, copies and moves exist only in
		/// the tree until this runs.
		/// </summary>
		public void MakeDocumet()
		{
			FIsBusy = true;
			FSheet.BeginUpdate();
			try
			{
				fnGetDocument();
			}
			finally
			{
				FSheet.EndUpdate();
				FIsBusy = false;
			}
		}

		/// <summary>
		/// Returns header when no item in the collection has that Name, otherwise header followed
		/// by 1, 2 and so on. Example: if H and H1 are taken, the result is H2.
		/// </summary>
		private string fnGetNewUniqueName(string header)
		{
			int suffix = 1;
			string uniqueName = header;
			bool nameTaken = false;
			while (true)
			{
				nameTaken = false;
				for (int i = 0; i < FMetaFieldDocument.MetaFieldCollection.Count; i++)
				{
					if ((FMetaFieldDocument.MetaFieldCollection[i] as MetaFieldItem).Name == uniqueName)
					{
						nameTaken = true;
						break;
					}
				}
				if (!nameTaken)
				{
					break;
				}
				uniqueName = header + suffix;
				suffix++;
			}
			return uniqueName;
		}

		/// <summary>
		/// Adds a calculation as a measure; its ParentID is set to the root even when it is placed
		/// in a folder, until fnGetDocument corrects it from the tree.
		/// </summary>
		public void AppendCalculationNode(MetaFieldItem newItem, TreeListNode parentNode)
		{
			try
			{
				newItem.Category = enMetaFieldCategory.MEASURE;
				newItem.FIeldType = enMetaFieldType.CalculationMeasure;
				newItem.ParentID = "*ROOT*";
				// An empty Id gets a key generated by the collection.
				if (string.IsNullOrEmpty(newItem.Id))
				{
					newItem.Id = FMetaFieldDocument.MetaFieldCollection.GetUniqueKey("FIELD");
				}
				FMetaFieldDocument.MetaFieldCollection.Add(newItem);
				AppendNormalNode(newItem, parentNode);
				FSheet.OptionsBehavior.Editable = true;
				NotifyOnDocumentModifyed();
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
			}
		}

		/// <summary>
		/// Adds a hierarchy group (a SysField with HIERARCHY_GROUP category) named "Field Group",
		/// then makes it the only selection and the focused node. It returns null after showing an
		/// error.
		/// </summary>
		public TreeListNode AppendHierarchyGroupNode(TreeListNode parentNode)
		{
			try
			{
				// A parent node that was already removed from the tree is treated as no parent.
				if (parentNode != null && parentNode.TreeList == null)
				{
					parentNode = null;
				}
				MetaFieldItem metaFieldItem = new MetaFieldItem();
				metaFieldItem.Id = base.Global.CoreConnection.GetUniqueKey("FLD");
				metaFieldItem.Name = (metaFieldItem.Description = "Field Group");
				metaFieldItem.Category = enMetaFieldCategory.HIERARCHY_GROUP;
				metaFieldItem.FIeldType = enMetaFieldType.SysField;
				if (parentNode != null)
					metaFieldItem.ParentID = (parentNode.Tag as MetaFieldItem).Id;
				else
					metaFieldItem.ParentID = "*ROOT*";

				FMetaFieldDocument.MetaFieldCollection.Add(metaFieldItem);
				TreeListNode treeListNode = AppendNormalNode(metaFieldItem, parentNode);
				FSheet.Selection.Clear();
				FSheet.Selection.Add(treeListNode);
				FSheet.FocusedNode = treeListNode;
				NotifyOnDocumentModifyed();
				return treeListNode;
			}
			catch (Exception ex)
			{
				base.Global.ExceptionHelper.Publish(ex);
				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
				return null;
			}
		}

		/// <summary>
		/// Appends a node for newItem: under parentNode only when that is a user folder, otherwise
		/// at the root. A removed parent is treated as absent.
		/// </summary>
		public TreeListNode AppendNormalNode(MetaFieldItem newItem, TreeListNode parentNode)
		{
			TreeListNode treeListNode = null;
			if (parentNode != null && parentNode.TreeList == null)
			{
				parentNode = null;
			}
			if (parentNode == null)
			{
				treeListNode = FSheet.AppendNode(new object[2]
				{
					newItem.Id,
					newItem.Description
				}, -1);
			}
			else
			{
				MetaFieldItem metaFieldItem = parentNode.Tag as MetaFieldItem;
				if (metaFieldItem.FIeldType == enMetaFieldType.IndividualFolder)
				{
					treeListNode = FSheet.AppendNode(new object[2]
					{
						newItem.Id,
						newItem.Description
					}, parentNode);
				}
				else
				{
					treeListNode = FSheet.AppendNode(new object[2]
					{
						newItem.Id,
						newItem.Description
					}, -1);
				}
			}
			treeListNode.Tag = newItem;
			// With automatic folders, a duplicate Description among siblings gets a numeric
			// suffix. Example: siblings Amount and Amount1 turn a new Amount into Amount1, which
			// collides, and then Amount2.
			if (base.Global.ConfigHelper.AutoCreateFolder)
			{
				if (treeListNode.ParentNode != null)
				{
					string baseDescription = newItem.Description;
					int suffix = 0;
					bool duplicateFound = true;
					while (duplicateFound)
					{
						duplicateFound = false;
						for (int i = 0; i < treeListNode.ParentNode.Nodes.Count; i++)
						{
							if (treeListNode.ParentNode.Nodes[i] != treeListNode)
							{
								MetaFieldItem siblingItem = treeListNode.ParentNode.Nodes[i].Tag as MetaFieldItem;
								if (siblingItem.Description == newItem.Description)
								{
									suffix++;
									newItem.Description = baseDescription + suffix;
									treeListNode.Tag = newItem;
									treeListNode.SetValue("Name", newItem.Description);
									duplicateFound = true;
									break;
								}
							}
						}
					}
				}
			}
			// Initial icon by type; _Sheet_GetSelectImage may pick another at draw time.
			switch (newItem.FIeldType)
			{
				case enMetaFieldType.CalculationMeasure:
					treeListNode.ImageIndex = ((newItem.Category == enMetaFieldCategory.DIMENSION) ? IMGIDX_ROOT_DIMENSION : IMGIDX_ROOT_MEASURE);
					break;
				case enMetaFieldType.SysField:
					treeListNode.ImageIndex = ((newItem.Category == enMetaFieldCategory.MEASURE) ? IMGIDX_ITEM_MEASURE : IMGIDX_ITEM_DIMENSION);
					break;
				case enMetaFieldType.IndividualFolder:
					treeListNode.ImageIndex = IMGIDX_FOLDER_OPEN;
					treeListNode.Expanded = true;
					break;
				case enMetaFieldType.Folder:
					treeListNode.ImageIndex = ((newItem.Category == enMetaFieldCategory.DIMENSION) ? IMGIDX_ROOT_DIMENSION : IMGIDX_ROOT_MEASURE);
					break;
			}
			return treeListNode;
		}

		private string fnGetUniqueFieldDescription(string newName)
		{
			int suffix = 0;
			bool IsUnique = true;
			string uniqueDescription = newName;
			fnCheckGetUniqueName(ref IsUnique, uniqueDescription);
			if (!IsUnique)
			{
				while (!IsUnique)
				{
					suffix++;
					uniqueDescription = newName + suffix;
					fnCheckGetUniqueName(ref IsUnique, uniqueDescription);
				}
			}
			return uniqueDescription;
		}

		private void fnCheckGetUniqueName(ref bool IsUnique, string newName)
		{
			IsUnique = true;
			foreach (TreeListNode treeListNode in FSheet.Nodes)
			{
				MetaFieldItem metaFieldItem = (MetaFieldItem)treeListNode.Tag;
				if (metaFieldItem.FIeldType != enMetaFieldType.Folder && metaFieldItem.Description.Trim().ToLower() == newName.Trim().ToLower() && !treeListNode.Focused)
				{
					IsUnique = false;
					break;
				}
				if (treeListNode.HasChildren)
				{
					fnCheckGetUniqueNameSubNodes(treeListNode, ref IsUnique, newName);
				}
			}
		}

		private void fnCheckGetUniqueNameSubNodes(TreeListNode pNd, ref bool IsUnique, string newName)
		{
			foreach (TreeListNode treeListNode in pNd.Nodes)
			{
				MetaFieldItem metaFieldItem = (MetaFieldItem)treeListNode.Tag;
				if (metaFieldItem.FIeldType != enMetaFieldType.Folder && Convert.ToString(treeListNode.GetValue("Name")).Trim().ToLower() == newName && !treeListNode.Focused)
				{
					IsUnique = false;
					break;
				}
				if (treeListNode.HasChildren)
				{
					fnCheckGetUniqueNameSubNodes(treeListNode, ref IsUnique, newName);
				}
			}
		}

		private void fnCheckGetUniqueNameByParentNode(ref bool IsUnique, string newName, TreeListNode nParent, TreeListNode nNode)
		{
			IsUnique = true;
			foreach (TreeListNode treeListNode in nParent.Nodes)
			{
				MetaFieldItem metaFieldItem = (MetaFieldItem)treeListNode.Tag;
				if (metaFieldItem.FIeldType != enMetaFieldType.Folder && treeListNode != nNode && metaFieldItem.Description.Trim().ToLower() == newName.Trim().ToLower())
				{
					IsUnique = false;
					break;
				}
			}
		}

		private string fnGetUniqueFieldDescriptionByParentNode(string newName, TreeListNode nParent, TreeListNode nNode)
		{
			int suffix = 0;
			bool duplicateFound = true;
			string uniqueDescription = newName;
			while (duplicateFound)
			{
				duplicateFound = false;
				for (int i = 0; i < nParent.Nodes.Count; i++)
				{
					if (nParent.Nodes[i] != nNode && (nParent.Nodes[i].Tag as MetaFieldItem).Description == uniqueDescription)
					{
						suffix++;
						uniqueDescription = newName + suffix;
						duplicateFound = true;
						break;
					}
				}
			}
			return uniqueDescription;
		}

		/// <summary>
		/// Returns the automatic folder for a checked field's table, creating it at the root if
		/// none exists; returns null when AutoCreateFolder is off.
		/// </summary>
		private TreeListNode fnCreateTableFolder(object sender, TableFieldInfo fieldInfo)
		{
			TreeListNode treeListNode = null;
			if (fieldInfo.Checked)
			{
				if (!base.Global.ConfigHelper.AutoCreateFolder)
				{
					return null;
				}
				// The folder is found by Formula equal to the table code, the same key
				// fnFindDelete uses when the table leaves the diagram.
				fnFindNode(fieldInfo.Parent.Code, null, ref treeListNode);
				if (treeListNode == null)
				{
					MetaFieldItem metaFieldItem = new MetaFieldItem();
					metaFieldItem.Category = enMetaFieldCategory.DIMENSION;
					metaFieldItem.FIeldType = enMetaFieldType.IndividualFolder;
					metaFieldItem.Id = base.Global.CoreConnection.GetUniqueKey("FLD");
					// The folder's Name is made unique against the collection, while Description
					// keeps the table's description, or its name when the description is blank.
					if (string.IsNullOrEmpty(fieldInfo.Parent.Description.Trim()))
					{
						metaFieldItem.Name = fnGetNewUniqueName(fieldInfo.Parent.Name);
						metaFieldItem.Description = fieldInfo.Parent.Name;
					}
					else
					{
						metaFieldItem.Name = fnGetNewUniqueName(fieldInfo.Parent.Description);
						metaFieldItem.Description = fieldInfo.Parent.Description;
					}
					metaFieldItem.Formula = fieldInfo.Parent.Code;
					metaFieldItem.ParentID = "*ROOT*";
					// Like folders made from the menu, this folder is only in the tree until
					// fnGetDocument stores it.
					treeListNode = FSheet.AppendNode(new object[2]
					{
						metaFieldItem.Id,
						metaFieldItem.Name
					}, -1);
					treeListNode.Tag = metaFieldItem;
					treeListNode.ImageIndex = IMGIDX_FOLDER_CLOSE;
					metaFieldItem = null;
				}
			}
			return treeListNode;
		}

		/// <summary>
		/// Depth-first search for a node whose Formula equals PhyCalCode; when several nodes match,
		/// a match found later in the walk replaces an earlier one.
		/// </summary>
		private void fnFindNode(string PhyCalCode, TreeListNode parent, ref TreeListNode findedNode)
		{
			if (parent == null)
			{
				for (int i = 0; i < FSheet.Nodes.Count; i++)
				{
					if (FSheet.Nodes[i].Tag != null && FSheet.Nodes[i].Tag is MetaFieldItem && (FSheet.Nodes[i].Tag as MetaFieldItem).Formula == PhyCalCode)
					{
						findedNode = FSheet.Nodes[i];
						break;
					}
					if (FSheet.Nodes[i].HasChildren)
					{
						fnFindNode(PhyCalCode, FSheet.Nodes[i], ref findedNode);
					}
				}
				return;
			}
			for (int i = 0; i < parent.Nodes.Count; i++)
			{
				if (parent.Nodes[i].Tag != null && parent.Nodes[i].Tag is MetaFieldItem && (parent.Nodes[i].Tag as MetaFieldItem).Formula == PhyCalCode)
				{
					findedNode = parent.Nodes[i];
					break;
				}
				if (parent.Nodes[i].HasChildren)
				{
					fnFindNode(PhyCalCode, parent.Nodes[i], ref findedNode);
				}
			}
		}

		/// <summary>
		/// Runs when the menu opens, after _Sheet_MouseClick, so the visibility set here replaces
		/// the one set on the click; the menu opens only when the clicked node is part of the
		/// selection.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			try
			{
				if (!FSheet.Selection.Contains(FPopUpSelectedNode))
				{
					e.Cancel = true;
					return;
				}
				if (FSheet.Selection.Count == 0)
				{
					mc_FolderNew.Visible = true;
					mc_FolderDelete.Visible = false;
					mc_CalcFieldDelete.Visible = false;
					mc_CalcFieldModify.Visible = false;
					mc_CalcFieldNew.Visible = true;
					mc_MoveTop.Visible = false;
					mc_MoveUp.Visible = false;
					mc_MoveDown.Visible = false;
					mc_ChildSort.Visible = false;
					mnuExport.Visible = true;
				}
				else if (FSheet.Selection.Count == 1)
				{
					MetaFieldItem metaFieldItem = FSheet.Selection[0].Tag as MetaFieldItem;
					switch (metaFieldItem.FIeldType)
					{
						case enMetaFieldType.Folder:
							mc_FolderNew.Visible = true;
							mc_FolderDelete.Visible = false;
							mc_CalcFieldDelete.Visible = false;
							mc_CalcFieldModify.Visible = false;
							mc_CalcFieldNew.Visible = true;
							mc_MoveTop.Visible = false;
							mc_MoveUp.Visible = false;
							mc_MoveDown.Visible = false;
							mc_FieldCopy.Visible = false;
							mc_ChildSort.Visible = false;
							mnuExport.Visible = true;
							break;
						case enMetaFieldType.IndividualFolder:
							mc_FolderNew.Visible = true;
							mc_FolderDelete.Visible = true;
							mc_CalcFieldDelete.Visible = false;
							mc_CalcFieldModify.Visible = false;
							mc_CalcFieldNew.Visible = true;
							mc_MoveTop.Visible = true;
							mc_MoveUp.Visible = true;
							mc_MoveDown.Visible = true;
							mc_FieldCopy.Visible = true;
							mc_ChildSort.Visible = true;
							mnuExport.Visible = true;
							break;
						case enMetaFieldType.CalculationMeasure:
							mc_FolderNew.Visible = false;
							mc_FolderDelete.Visible = false;
							mc_CalcFieldDelete.Visible = true;
							mc_CalcFieldModify.Visible = true;
							mc_CalcFieldNew.Visible = false;
							mc_MoveTop.Visible = true;
							mc_MoveUp.Visible = true;
							mc_MoveDown.Visible = true;
							mc_FieldCopy.Visible = true;
							mc_ChildSort.Visible = false;
							mnuExport.Visible = true;
							break;
						case enMetaFieldType.SysField:
							mc_FolderNew.Visible = true;
							mc_FolderDelete.Visible = false;
							mc_CalcFieldDelete.Visible = false;
							mc_CalcFieldModify.Visible = false;
							mc_CalcFieldNew.Visible = true;
							mc_MoveTop.Visible = true;
							mc_MoveUp.Visible = true;
							mc_MoveDown.Visible = true;
							mc_FieldCopy.Visible = true;
							mc_ChildSort.Visible = false;
							mnuExport.Visible = true;
							break;
					}
				}
				else
				{
					mc_FolderNew.Visible = true;
					mc_FolderDelete.Visible = false;
					mc_CalcFieldDelete.Visible = false;
					mc_CalcFieldModify.Visible = false;
					mc_CalcFieldNew.Visible = true;
					mc_MoveTop.Visible = true;
					mc_MoveUp.Visible = true;
					mc_MoveDown.Visible = true;
					mc_FieldCopy.Visible = true;
					mc_ChildSort.Visible = false;
					mnuExport.Visible = true;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Search runs on the button or on Enter in the search box.
		/// </summary>
		private void btnSearch_Click(object sender, EventArgs e)
		{
			Filter();
		}

		private void tbxSearch_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				Filter();
			}
		}

		/// <summary>
		/// Shows or hides leaf nodes by a case-insensitive substring match; nodes with children are
		/// never hidden, so a folder without matches stays visible but empty.
		/// </summary>
		private void Filter()
		{
			string keyword = tbxSearch.Text.ToLower().Trim();
			foreach (TreeListNode node in FSheet.Nodes)
			{
				TreeListNode treeListNode = node;
				MetaFieldItem metaFieldItem = treeListNode.Tag as MetaFieldItem;
				if (metaFieldItem == null)
				{
					continue;
				}
				if (!treeListNode.HasChildren)
				{
					// Root leaves match on Name or Description only, while deeper leaves in
					// SubFilter also match on Formula; an empty keyword shows every leaf.
					if ((metaFieldItem.Name != null && metaFieldItem.Name.ToLower().IndexOf(keyword) >= 0) || (metaFieldItem.Description != null && metaFieldItem.Description.ToLower().IndexOf(keyword) >= 0) || string.IsNullOrEmpty(keyword))
					{
						treeListNode.Visible = true;
					}
					else
					{
						treeListNode.Visible = false;
					}
				}
				else
				{
					SubFilter(treeListNode);
				}
			}
		}

		private void SubFilter(TreeListNode parent)
		{
			string keyword = tbxSearch.Text.ToLower().Trim();
			foreach (TreeListNode treeListNode in parent.Nodes)
			{
				MetaFieldItem metaFieldItem = treeListNode.Tag as MetaFieldItem;
				if (metaFieldItem == null)
				{
					continue;
				}
				if (!treeListNode.HasChildren)
				{
					if ((metaFieldItem.Formula != null && metaFieldItem.Formula.ToLower().IndexOf(keyword) >= 0) || (metaFieldItem.Name != null && metaFieldItem.Name.ToLower().IndexOf(keyword) >= 0) || (metaFieldItem.Description != null && metaFieldItem.Description.ToLower().IndexOf(keyword) >= 0) || string.IsNullOrEmpty(keyword))
					{
						treeListNode.Visible = true;
					}
					else
					{
						treeListNode.Visible = false;
					}
				}
				else
				{
					SubFilter(treeListNode);
				}
			}
		}

		/// <summary>
		/// Stores the id for highlighting, then selects and focuses each node with that Id after
		/// expanding its ancestors; with findAllNodes the walk continues, so the last match keeps
		/// focus.
		/// </summary>
		public void FocusNode(string id, bool findAllNodes)
		{
			_FocusNodeCode = id;
			foreach (TreeListNode node in FSheet.Nodes)
			{
				TreeListNode treeListNode = node;
				MetaFieldItem metaFieldItem = treeListNode.Tag as MetaFieldItem;
				if (metaFieldItem != null && metaFieldItem.Id == id)
				{
					treeListNode.Selected = true;
					for (TreeListNode parentNode = treeListNode.ParentNode; parentNode != null; parentNode = parentNode.ParentNode)
					{
						parentNode.Expanded = true;
					}
					FSheet.Selection.Clear();
					FSheet.Selection.Add(treeListNode);
					FSheet.FocusedNode = treeListNode;
					if (!findAllNodes)
					{
						break;
					}
				}
				if (treeListNode.HasChildren)
				{
					subFocusNode(id, treeListNode, findAllNodes);
				}
			}
		}

		private void subFocusNode(string id, TreeListNode parent, bool findAllNodes)
		{
			// Same as FocusNode below the root level; it also gives the tree keyboard focus with
			// Select.
			foreach (TreeListNode node in parent.Nodes)
			{
				TreeListNode treeListNode = node;
				MetaFieldItem metaFieldItem = treeListNode.Tag as MetaFieldItem;
				if (metaFieldItem != null && metaFieldItem.Id == id)
				{
					treeListNode.Selected = true;
					for (TreeListNode parentNode = treeListNode.ParentNode; parentNode != null; parentNode = parentNode.ParentNode)
					{
						parentNode.Expanded = true;
					}
					FSheet.Selection.Clear();
					FSheet.Selection.Add(treeListNode);
					FSheet.SetFocusedNode(treeListNode);
					FSheet.Select();
					if (!findAllNodes)
					{
						break;
					}
				}
				if (treeListNode.HasChildren)
				{
					subFocusNode(id, treeListNode, findAllNodes);
				}
			}
		}

		/// <summary>
		/// Exports the tree to an Excel file chosen by the user; an empty tree shows a message
		/// instead.
		/// </summary>
		private void mnuExport_Click(object sender, EventArgs e)
		{

			if (this.FSheet.Nodes == null || this.FSheet.Nodes.Count == 0)
			{
				MsgBox.Information(Global.ReourceHelper.GetString("ValidateMessageSelectNone"), this);
				return;
			}
			// Every node is expanded first so collapsed branches are written as well.
			FSheet.ExpandAll();
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			try
			{
				saveFileDialog.Filter = "Excel (.xls)|*.xls";
				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					string fileName = saveFileDialog.FileName;
					// The extension is added when missing, and an existing file is deleted before
					// export. Example: fields becomes fields.xls.
					if (fileName.Substring(fileName.Length - 3, 3).ToLower() != "xls")
					{
						fileName += ".xls";
					}
					if (File.Exists(fileName))
					{
						File.Delete(fileName);
					}
					FSheet.ExportToXls(fileName);
					MsgBox.Information(Global.ReourceHelper.GetString("SaveComplete"), this);
				}
				saveFileDialog.Dispose();
			}
			catch (Exception ex)
			{
				MsgBox.Error(ex, this);
				Global.ExceptionHelper.Publish(ex);
			}
			finally
			{
				saveFileDialog = null;
			}
		}

		/// <summary>
		/// The components container holds the image list, menu, bar manager and tooltip controller;
		/// the tree itself is released in MatrixMetaFieldExplorer_Disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menus, toolbar, search row and image list; the image slots named here line up
		/// with the IMGIDX_ constants, and pannelMain is the cell that initColtrol fills with the
		/// tree.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatrixMetaFieldExplorer));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mc_FolderNew = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_FolderDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_CalcFieldNew = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_CalcFieldModify = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_CalcFieldDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_MoveTop = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_MoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_MoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_FieldCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_ChildSort = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_ChildSortAsc = new System.Windows.Forms.ToolStripMenuItem();
			this.mc_ChildSortDesc = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.barMainMenu = new DevExpress.XtraBars.Bar();
			this.bm_NewFolder = new DevExpress.XtraBars.BarButtonItem();
			this.bm_NewCalcField = new DevExpress.XtraBars.BarButtonItem();
			this.bm_Refresh = new DevExpress.XtraBars.BarButtonItem();
			this.bm_DeleteNode = new DevExpress.XtraBars.BarButtonItem();
			this.bm_moveTop = new DevExpress.XtraBars.BarButtonItem();
			this.bm_moveUp = new DevExpress.XtraBars.BarButtonItem();
			this.bm_moveDown = new DevExpress.XtraBars.BarButtonItem();
			this.bm_fieldCopy = new DevExpress.XtraBars.BarButtonItem();
			this.bm_CreateHierarchyGroup = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.bm_Status = new DevExpress.XtraBars.BarStaticItem();
			this.barSearchItem = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.table = new System.Windows.Forms.TableLayoutPanel();
			this.btnSearch = new DevExpress.XtraEditors.SimpleButton();
			this.pannelMain = new System.Windows.Forms.Panel();
			this.tbxSearch = new System.Windows.Forms.TextBox();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.table.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList.Images.SetKeyName(0, "calcmeasure.png");
			this.imageList.Images.SetKeyName(1, "calcdimension.png");
			this.imageList.Images.SetKeyName(2, "folder.png");
			this.imageList.Images.SetKeyName(3, "folder_open.png");
			this.imageList.Images.SetKeyName(4, "dimension.png");
			this.imageList.Images.SetKeyName(5, "n_field.png");
			this.imageList.Images.SetKeyName(6, "calculation_field.png");
			this.imageList.Images.SetKeyName(7, "addfolder.png");
			this.imageList.Images.SetKeyName(8, "addcalculation.png");
			this.imageList.Images.SetKeyName(9, "reflesh.png");
			this.imageList.Images.SetKeyName(10, "mDelete_16.png");
			this.imageList.Images.SetKeyName(11, "Period_field.png");
			this.imageList.Images.SetKeyName(12, "properties.png");
			this.imageList.Images.SetKeyName(13, "meta_btn_01.png");
			this.imageList.Images.SetKeyName(14, "meta_btn_02.png");
			this.imageList.Images.SetKeyName(15, "meta_btn_03.png");
			this.imageList.Images.SetKeyName(16, "copy.png");
			this.imageList.Images.SetKeyName(17, "group02.png");
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mc_FolderNew,
            this.mc_FolderDelete,
            this.mc_CalcFieldNew,
            this.mc_CalcFieldModify,
            this.mc_CalcFieldDelete,
            this.mc_MoveTop,
            this.mc_MoveUp,
            this.mc_MoveDown,
            this.mc_FieldCopy,
            this.mc_ChildSort,
            this.mnuExport});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(204, 246);
			this.toolTipController1.SetSuperTip(this.contextMenuStrip, null);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// mc_FolderNew
			// 
			this.mc_FolderNew.Image = global::IxriRia.Meta.UserControl.Properties.Resources.addfolder;
			this.mc_FolderNew.Name = "mc_FolderNew";
			this.mc_FolderNew.Size = new System.Drawing.Size(203, 22);
			this.mc_FolderNew.Text = "New Folder";
			// 
			// mc_FolderDelete
			// 
			this.mc_FolderDelete.Image = ((System.Drawing.Image)(resources.GetObject("mc_FolderDelete.Image")));
			this.mc_FolderDelete.Name = "mc_FolderDelete";
			this.mc_FolderDelete.Size = new System.Drawing.Size(203, 22);
			this.mc_FolderDelete.Text = "Delete Folder";
			// 
			// mc_CalcFieldNew
			// 
			this.mc_CalcFieldNew.Image = global::IxriRia.Meta.UserControl.Properties.Resources.addcalculation;
			this.mc_CalcFieldNew.Name = "mc_CalcFieldNew";
			this.mc_CalcFieldNew.Size = new System.Drawing.Size(203, 22);
			this.mc_CalcFieldNew.Text = "New Calculation field";
			// 
			// mc_CalcFieldModify
			// 
			this.mc_CalcFieldModify.Image = global::IxriRia.Meta.UserControl.Properties.Resources.modify_calculation_field;
			this.mc_CalcFieldModify.Name = "mc_CalcFieldModify";
			this.mc_CalcFieldModify.Size = new System.Drawing.Size(203, 22);
			this.mc_CalcFieldModify.Text = "Modify Calculation field";
			// 
			// mc_CalcFieldDelete
			// 
			this.mc_CalcFieldDelete.Image = global::IxriRia.Meta.UserControl.Properties.Resources.delete_calculation_field;
			this.mc_CalcFieldDelete.Name = "mc_CalcFieldDelete";
			this.mc_CalcFieldDelete.Size = new System.Drawing.Size(203, 22);
			this.mc_CalcFieldDelete.Text = "Delete Calculation field";
			// 
			// mc_MoveTop
			// 
			this.mc_MoveTop.Image = global::IxriRia.Meta.UserControl.Properties.Resources.meta_btn_011;
			this.mc_MoveTop.Name = "mc_MoveTop";
			this.mc_MoveTop.Size = new System.Drawing.Size(203, 22);
			this.mc_MoveTop.Text = "Move Top";
			// 
			// mc_MoveUp
			// 
			this.mc_MoveUp.Image = global::IxriRia.Meta.UserControl.Properties.Resources.meta_btn_02;
			this.mc_MoveUp.Name = "mc_MoveUp";
			this.mc_MoveUp.Size = new System.Drawing.Size(203, 22);
			this.mc_MoveUp.Text = "Move Up";
			// 
			// mc_MoveDown
			// 
			this.mc_MoveDown.Image = global::IxriRia.Meta.UserControl.Properties.Resources.meta_btn_03;
			this.mc_MoveDown.Name = "mc_MoveDown";
			this.mc_MoveDown.Size = new System.Drawing.Size(203, 22);
			this.mc_MoveDown.Text = "Move Down";
			// 
			// mc_FieldCopy
			// 
			this.mc_FieldCopy.Image = global::IxriRia.Meta.UserControl.Properties.Resources.copy;
			this.mc_FieldCopy.Name = "mc_FieldCopy";
			this.mc_FieldCopy.Size = new System.Drawing.Size(203, 22);
			this.mc_FieldCopy.Text = "Copy";
			// 
			// mc_ChildSort
			// 
			this.mc_ChildSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mc_ChildSortAsc,
            this.mc_ChildSortDesc});
			this.mc_ChildSort.Name = "mc_ChildSort";
			this.mc_ChildSort.Size = new System.Drawing.Size(203, 22);
			this.mc_ChildSort.Text = "Sort Childrens";
			// 
			// mc_ChildSortAsc
			// 
			this.mc_ChildSortAsc.Name = "mc_ChildSortAsc";
			this.mc_ChildSortAsc.Size = new System.Drawing.Size(137, 22);
			this.mc_ChildSortAsc.Text = "Ascending";
			// 
			// mc_ChildSortDesc
			// 
			this.mc_ChildSortDesc.Name = "mc_ChildSortDesc";
			this.mc_ChildSortDesc.Size = new System.Drawing.Size(137, 22);
			this.mc_ChildSortDesc.Text = "Descending";
			// 
			// mnuExport
			// 
			this.mnuExport.Name = "mnuExport";
			this.mnuExport.Size = new System.Drawing.Size(203, 22);
			this.mnuExport.Text = "Export";
			this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
			// 
			// barManager1
			// 
			this.barManager1.AllowCustomization = false;
			this.barManager1.AllowMoveBarOnToolbar = false;
			this.barManager1.AllowQuickCustomization = false;
			this.barManager1.AllowShowToolbarsPopup = false;
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMainMenu});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Images = this.imageList;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bm_NewFolder,
            this.bm_NewCalcField,
            this.bm_Refresh,
            this.bm_Status,
            this.bm_DeleteNode,
            this.bm_moveTop,
            this.bm_moveUp,
            this.bm_moveDown,
            this.bm_fieldCopy,
            this.bm_CreateHierarchyGroup,
            this.barSearchItem});
			this.barManager1.MainMenu = this.barMainMenu;
			this.barManager1.MaxItemId = 11;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
			this.barManager1.UseAltKeyForMenu = false;
			this.barManager1.UseF10KeyForMenu = false;
			// 
			// barMainMenu
			// 
			this.barMainMenu.BarName = "Main menu";
			this.barMainMenu.DockCol = 0;
			this.barMainMenu.DockRow = 0;
			this.barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_NewFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_NewCalcField),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_Refresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_DeleteNode),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_moveTop),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_moveUp),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_moveDown),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_fieldCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_CreateHierarchyGroup)});
			this.barMainMenu.OptionsBar.AllowQuickCustomization = false;
			this.barMainMenu.OptionsBar.DrawDragBorder = false;
			this.barMainMenu.OptionsBar.UseWholeRow = true;
			this.barMainMenu.Text = "Main menu";
			// 
			// bm_NewFolder
			// 
			this.bm_NewFolder.Id = 0;
			this.bm_NewFolder.ImageIndex = 7;
			this.bm_NewFolder.Name = "bm_NewFolder";
			// 
			// bm_NewCalcField
			// 
			this.bm_NewCalcField.Caption = "nField";
			this.bm_NewCalcField.Id = 1;
			this.bm_NewCalcField.ImageIndex = 8;
			this.bm_NewCalcField.Name = "bm_NewCalcField";
			// 
			// bm_Refresh
			// 
			this.bm_Refresh.Caption = "refresh";
			this.bm_Refresh.Id = 2;
			this.bm_Refresh.ImageIndex = 9;
			this.bm_Refresh.Name = "bm_Refresh";
			// 
			// bm_DeleteNode
			// 
			this.bm_DeleteNode.Caption = "bm_Delete";
			this.bm_DeleteNode.Id = 4;
			this.bm_DeleteNode.ImageIndex = 10;
			this.bm_DeleteNode.Name = "bm_DeleteNode";
			// 
			// bm_moveTop
			// 
			this.bm_moveTop.Caption = "moveTop";
			this.bm_moveTop.Id = 5;
			this.bm_moveTop.ImageIndex = 13;
			this.bm_moveTop.Name = "bm_moveTop";
			// 
			// bm_moveUp
			// 
			this.bm_moveUp.Caption = "moveUp";
			this.bm_moveUp.Id = 6;
			this.bm_moveUp.ImageIndex = 14;
			this.bm_moveUp.Name = "bm_moveUp";
			// 
			// bm_moveDown
			// 
			this.bm_moveDown.Caption = "moveDown";
			this.bm_moveDown.Id = 7;
			this.bm_moveDown.ImageIndex = 15;
			this.bm_moveDown.Name = "bm_moveDown";
			// 
			// bm_fieldCopy
			// 
			this.bm_fieldCopy.Caption = "copy";
			this.bm_fieldCopy.Id = 8;
			this.bm_fieldCopy.ImageIndex = 16;
			this.bm_fieldCopy.Name = "bm_fieldCopy";
			// 
			// bm_CreateHierarchyGroup
			// 
			this.bm_CreateHierarchyGroup.Caption = "Create HierarchyGroup";
			this.bm_CreateHierarchyGroup.Id = 9;
			this.bm_CreateHierarchyGroup.ImageIndex = 17;
			this.bm_CreateHierarchyGroup.Name = "bm_CreateHierarchyGroup";
			// 
			// barDockControlTop
			// 
			this.toolTipController1.SetSuperTip(this.barDockControlTop, null);
			// 
			// barDockControlBottom
			// 
			this.toolTipController1.SetSuperTip(this.barDockControlBottom, null);
			// 
			// barDockControlLeft
			// 
			this.toolTipController1.SetSuperTip(this.barDockControlLeft, null);
			// 
			// barDockControlRight
			// 
			this.toolTipController1.SetSuperTip(this.barDockControlRight, null);
			// 
			// bm_Status
			// 
			this.bm_Status.Id = 3;
			this.bm_Status.Name = "bm_Status";
			this.bm_Status.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barSearchItem
			// 
			this.barSearchItem.Edit = this.repositoryItemTextEdit1;
			this.barSearchItem.Id = 10;
			this.barSearchItem.Name = "barSearchItem";
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// table
			// 
			this.table.ColumnCount = 2;
			this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.table.Controls.Add(this.btnSearch, 1, 0);
			this.table.Controls.Add(this.pannelMain, 0, 1);
			this.table.Controls.Add(this.tbxSearch, 0, 0);
			this.table.Dock = System.Windows.Forms.DockStyle.Fill;
			this.table.Location = new System.Drawing.Point(0, 26);
			this.table.Name = "table";
			this.table.RowCount = 2;
			this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.table.Size = new System.Drawing.Size(512, 366);
			this.toolTipController1.SetSuperTip(this.table, null);
			this.table.TabIndex = 5;
			// 
			// btnSearch
			// 
			this.btnSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnSearch.Image = global::IxriRia.Meta.UserControl.Properties.Resources._16_search;
			this.btnSearch.Location = new System.Drawing.Point(432, 0);
			this.btnSearch.Margin = new System.Windows.Forms.Padding(0);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(80, 25);
			this.btnSearch.TabIndex = 4;
			this.btnSearch.Text = "Search";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// pannelMain
			// 
			this.table.SetColumnSpan(this.pannelMain, 2);
			this.pannelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pannelMain.Location = new System.Drawing.Point(0, 25);
			this.pannelMain.Margin = new System.Windows.Forms.Padding(0);
			this.pannelMain.Name = "pannelMain";
			this.pannelMain.Size = new System.Drawing.Size(512, 341);
			this.toolTipController1.SetSuperTip(this.pannelMain, null);
			this.pannelMain.TabIndex = 0;
			// 
			// tbxSearch
			// 
			this.tbxSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbxSearch.Location = new System.Drawing.Point(1, 1);
			this.tbxSearch.Margin = new System.Windows.Forms.Padding(1);
			this.tbxSearch.Name = "tbxSearch";
			this.tbxSearch.Size = new System.Drawing.Size(430, 22);
			this.toolTipController1.SetSuperTip(this.tbxSearch, null);
			this.tbxSearch.TabIndex = 1;
			this.tbxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxSearch_KeyDown);
			// 
			// toolTipController1
			// 
			this.toolTipController1.AutoPopDelay = 3000;
			this.toolTipController1.Rounded = true;
			this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
			// 
			// MatrixMetaFieldExplorer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.table);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "MatrixMetaFieldExplorer";
			this.Size = new System.Drawing.Size(512, 392);
			this.toolTipController1.SetSuperTip(this, null);
			this.contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.table.ResumeLayout(false);
			this.table.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
