/*
 * Shows the items of a MetaFieldDocument as a read-only tree in which only Measure items can be
 * picked, by double-click. The BaseGlobal constructor builds the TreeList and wires its events.
 * Callers then set MetaFieldDocument, and optionally Field to hide one item, and call
 * BindDocument. fnSetDocument copies the items into a parent/child DataTable, lets fnSetSubNodes
 * build the subtree under the "*ROOT*" code recursively, and appends any leftover rows at top
 * level; calculation-field rows never become nodes. The icon, tooltip and double-click handlers
 * all read the MetaFieldItem kept in each node's Tag.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using QueryBuilder.Diagram.Info;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Util;
using IxriRia.Meta.Localize;
using System.Drawing;
using DevExpress.Utils;
using System.Runtime.CompilerServices;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Innovator BI Analysis
    /// UIFieldSelector
    /// </summary>
    public partial class UIFieldSelector : BaseUserControl
    {

        /// <summary>
        /// Builds only the designer components, the image list and the tooltip controller. The
        /// tree, its columns and the event wiring are created only by the BaseGlobal constructor,
        /// so BindDocument needs an instance built that way.
        /// </summary>
        public UIFieldSelector()
        {
            InitializeComponent();
        }

        public UIFieldSelector(BaseGlobal gb) : base(gb)
        {
            InitializeComponent();
            // initColtrol must follow InitializeComponent because it hands imageList and
            // toolTipController1 to the new tree, and both fields are null until
            // InitializeComponent creates them.
            initColtrol();
            initLocalization();
        }
        #region Member Variable Definition

        /// <summary>
        /// Source of the items shown in the tree. initColtrol replaces it with a new document, and
        /// the Disposed handler sets it to null.
        /// </summary>
        private MetaFieldDocument myMetaFieldDocument;

        public MetaFieldDocument MetaFieldDocument
        {
            get { return myMetaFieldDocument; }
            set { myMetaFieldDocument = value; }
        }

        /// <summary>
        /// Item to leave out of the tree: fnSetDocument skips any collection item whose Id equals
        /// this Id. When it is null, nothing is skipped.
        /// </summary>
        private MetaFieldItemEntity myField;
        public MetaFieldItemEntity Field
        {
            get { return myField; }
            set { myField = value; }
        }
        /// <summary>
        /// A double-click on a Measure node sets this before OnNodeMouseClicked is raised. A
        /// double-click on any other node clears it to null.
        /// </summary>
        private MetaFieldItem mySelectedField;
        public MetaFieldItem SelectedField
        {
            get { return mySelectedField; }
            set { mySelectedField = value; }
        }
        #endregion

        #region Init Controls
        private void initLocalization()
        {
        }

        private void initColtrol()
        {
            FSheet = new TreeList();
            FColumnCode = new TreeListColumn();
            FColumnName = new TreeListColumn();

            // The columns are added in the order Code, Name. The two-element value arrays passed
            // to AppendNode therefore fill Code with the item Id and Name with the display text.
            FSheet.Columns.AddRange(new[] { FColumnCode, FColumnName });
            FSheet.Dock = DockStyle.Fill;

            FColumnCode.Caption = "Code";
            FColumnCode.FieldName = "Code";
            // Only Name is shown; Code carries the item Id alongside it.
            FColumnCode.Visible = false;
            FColumnName.Caption = "Name";
            FColumnName.FieldName = "Name";
            FColumnName.Visible = true;

            // Make the TreeList read-only.
            FSheet.OptionsBehavior.DragNodes = false;
            FSheet.OptionsBehavior.AutoChangeParent = false;
            FSheet.OptionsBehavior.ImmediateEditor = false;
            FSheet.OptionsBehavior.KeepSelectedOnClick = true;
            // With this off, a double-click does not toggle expansion and is left to
            // _Sheet_MouseDoubleClick, which picks a measure.
            FSheet.OptionsBehavior.AllowExpandOnDblClick = false;
            FSheet.OptionsMenu.EnableColumnMenu = false;
            FSheet.OptionsMenu.EnableFooterMenu = false;
            FSheet.OptionsBehavior.Editable = false;

            // Column headers, grid lines and the row indicator are hidden, so the control shows as
            // a plain tree.
            FSheet.OptionsView.ShowColumns = false;
            FSheet.OptionsView.ShowButtons = true;
            FSheet.OptionsView.ShowVertLines = false;
            FSheet.OptionsView.ShowHorzLines = false;
            FSheet.OptionsView.ShowIndicator = false;
            FSheet.OptionsSelection.MultiSelect = false;

            Controls.Add(FSheet);

            // GetActiveObjectInfo on this shared controller, wired below, supplies the tooltip
            // text for each cell.
            FSheet.ToolTipController = this.toolTipController1;

            //SetImageIndex
            FSheet.SelectImageList = imageList;
            // fnSetDocument treats a null or empty item collection as nothing to show and leaves
            // the tree cleared.
            MetaFieldDocument = new IxriRia.Meta.Doc.MetaFieldDocument();

            //Event
            FSheet.GetSelectImage += new GetSelectImageEventHandler(_Sheet_GetSelectImage);
            FSheet.MouseDoubleClick += _Sheet_MouseDoubleClick;
            toolTipController1.GetActiveObjectInfo += toolTipController1_GetActiveObjectInfo;
            // Cleanup of the tree, its columns and the document reference is hooked to Disposed,
            // not to the designer Dispose override.
            Disposed += UIFieldSelector_Disposed;

        }
        private void UIFieldSelector_Disposed(object sender, EventArgs e)
        {
            try
            {
                // Each field is null-checked before Dispose and then set to null.
                if (FSheet != null) FSheet.Dispose();
                FSheet = null;

                if (FColumnCode != null) FColumnCode.Dispose();
                FColumnCode = null;

                if (FColumnName != null) FColumnName.Dispose();
                FColumnName = null;

                MetaFieldDocument = null;
            }
            finally
            {
            }
        }
        private void _Sheet_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Hit-tests the pointer position. A double-click on empty space gives a null node and
            // is ignored.
            TreeListHitInfo hit = FSheet.CalcHitInfo(new Point(e.X, e.Y));
            TreeListNode node = hit.Node;

            if (node != null)
            {
                // Cleared first, so a double-click on a folder or other non-Measure node leaves
                // SelectedField null and raises no event.
                SelectedField = null;
                // Both tree builders store the MetaFieldItem in each node's Tag, and this cast
                // relies on that.
                MetaFieldItem fieldItem = (MetaFieldItem)node.Tag;
                if (fieldItem.FIeldType == enMetaFieldType.Measure)
                {
                    SelectedField = fieldItem;
                    // Subscribers read SelectedField in their handler to get the chosen measure.
                    if (OnNodeMouseClicked != null) OnNodeMouseClicked(this, new EventArgs());
                }
            }
        }


        
        /// <summary>
        /// Raised only by _Sheet_MouseDoubleClick, and only after SelectedField has been set to a
        /// Measure item.
        /// </summary>
        public event EventHandler<EventArgs> OnNodeMouseClicked;


        #endregion

        #region Handle Events
        /// <summary>
        /// Chooses a node's icon each time the tree asks, from its field type, category and, for
        /// measures, data type. Field types without a matching case leave e.NodeImageIndex as it
        /// was passed in.
        /// </summary>
        private void _Sheet_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            // Nodes without a Tag keep the default icon.
            if (e.Node.Tag == null) return;
            try
            {
                MetaFieldItem item = (MetaFieldItem)e.Node.Tag;
                if (item == null) return;

                switch (item.FIeldType)
                {
                    case enMetaFieldType.CalculationField:
                        if (item.Category == enMetaFieldCategory.DimensionArea) e.NodeImageIndex = IMGIDX_CALC_DIMENSION;
                        else if (item.Category == enMetaFieldCategory.MeasureArea) e.NodeImageIndex = IMGIDX_CALC_MEASURE;
                        else if (item.Category == enMetaFieldCategory.PeriodArea) e.NodeImageIndex = IMGIDX_ITEM_PERIOD;
                        else if (item.Category == enMetaFieldCategory.AttributeArea) e.NodeImageIndex = IMGIDX_ITEM_ATTRIBUTE;
                        else if (item.Category == enMetaFieldCategory.HierarchyArea_Hierarchy_Group) e.NodeImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
                        break;
                    case enMetaFieldType.Measure:
                        // Date-typed measures get indexes 0 and 1 in Dimension and Measure areas
                        // instead of 4 and 5. Period, Attribute and hierarchy-group areas get the
                        // same icons either way. For example, a MeasureArea item of type xsdDate
                        // gets 1, and a non-date one gets 5.
                        if (item.DataType == enDataType.xsdDate)
                        {
                            if (item.Category == enMetaFieldCategory.DimensionArea) e.NodeImageIndex = IMGIDX_CALC_DIMENSION;
                            else if (item.Category == enMetaFieldCategory.MeasureArea) e.NodeImageIndex = IMGIDX_CALC_MEASURE;
                            else if (item.Category == enMetaFieldCategory.PeriodArea) e.NodeImageIndex = IMGIDX_ITEM_PERIOD;
                            else if (item.Category == enMetaFieldCategory.AttributeArea) e.NodeImageIndex = IMGIDX_ITEM_ATTRIBUTE;
                            else if (item.Category == enMetaFieldCategory.HierarchyArea_Hierarchy_Group) e.NodeImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
                        }
                        else
                        {
                            if (item.Category == enMetaFieldCategory.DimensionArea) e.NodeImageIndex = IMGIDX_ITEM_DIMENSION;
                            else if (item.Category == enMetaFieldCategory.MeasureArea) e.NodeImageIndex = IMGIDX_ITEM_MEASURE;
                            else if (item.Category == enMetaFieldCategory.PeriodArea) e.NodeImageIndex = IMGIDX_ITEM_PERIOD;
                            else if (item.Category == enMetaFieldCategory.AttributeArea) e.NodeImageIndex = IMGIDX_ITEM_ATTRIBUTE;
                            else if (item.Category == enMetaFieldCategory.HierarchyArea_Hierarchy_Group) e.NodeImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
                        }

                        break;
                    case enMetaFieldType.Folder:
                        // Reads Expanded at draw time: open folder (3) when expanded, closed (2)
                        // when not. After the CollapseAll in fnSetDocument, folders start out
                        // closed.
                        e.NodeImageIndex = e.Node.Expanded ? IMGIDX_FOLDER_OPEN : IMGIDX_FOLDER_CLOSE;
                        break;
                    case enMetaFieldType.HierarchyArea_Hierarchy:
                        // DimensionArea gives index 0; any other category gives 1.
                        e.NodeImageIndex = item.Category == enMetaFieldCategory.DimensionArea ? IMGIDX_CALC_DIMENSION : IMGIDX_CALC_MEASURE;
                        break;
                }

            }
            catch (Exception ex)
            {
                // The error is shown to the user and published through the global exception
                // helper, not rethrown.
                MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
                Global.ExceptionHelper.Publish(ex);
            }

        }

        private void fnSetSelectedImage(TreeListNode node)
        {
            if (node.Tag == null) return;
            try
            {
                MetaFieldItem item = (MetaFieldItem)node.Tag;
                if (item == null) return;

                switch (item.FIeldType)
                {
                    case enMetaFieldType.CalculationField:
                        if (item.Category == enMetaFieldCategory.DimensionArea) node.ImageIndex = IMGIDX_CALC_DIMENSION;
                        else if (item.Category == enMetaFieldCategory.MeasureArea) node.ImageIndex = IMGIDX_CALC_MEASURE;
                        else if (item.Category == enMetaFieldCategory.PeriodArea) node.ImageIndex = IMGIDX_ITEM_PERIOD;
                        else if (item.Category == enMetaFieldCategory.AttributeArea) node.ImageIndex = IMGIDX_ITEM_ATTRIBUTE;
                        else if (item.Category == enMetaFieldCategory.HierarchyArea_Hierarchy_Group) node.ImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
                        break;
                    case enMetaFieldType.Measure:
                        if (item.Category == enMetaFieldCategory.DimensionArea) node.ImageIndex = IMGIDX_ITEM_DIMENSION;
                        else if (item.Category == enMetaFieldCategory.MeasureArea) node.ImageIndex = IMGIDX_ITEM_MEASURE;
                        else if (item.Category == enMetaFieldCategory.PeriodArea) node.ImageIndex = IMGIDX_ITEM_PERIOD;
                        else if (item.Category == enMetaFieldCategory.AttributeArea) node.ImageIndex = IMGIDX_ITEM_ATTRIBUTE;
                        else if (item.Category == enMetaFieldCategory.HierarchyArea_Hierarchy_Group) node.ImageIndex = IMGIDX_ITEM_HIERARCHY_GROUP;
                        break;
                    case enMetaFieldType.Folder:
                        node.ImageIndex = node.Expanded ? IMGIDX_FOLDER_OPEN : IMGIDX_FOLDER_CLOSE;
                        break;
                    case enMetaFieldType.HierarchyArea_Hierarchy:
                        node.ImageIndex = item.Category == enMetaFieldCategory.DimensionArea ? IMGIDX_CALC_DIMENSION : IMGIDX_CALC_MEASURE;
                        break;
                }

            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
            }

        }   
        #endregion

        #region Method

        /// <summary>
        /// ShowTooltip
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e) {
            // Only TreeList controls are handled. For any other control e.Info stays unset and no
            // tip appears.
            if (!(e.SelectedControl is TreeList)) return;

            TreeList tree = (TreeList)e.SelectedControl;
            TreeListHitInfo info = tree.CalcHitInfo(e.ControlMousePosition);

            // Tips appear only over cells of Measure or CalculationField nodes. Folder and
            // hierarchy nodes, and points outside cells, get none.
            if (info.HitInfoType == HitInfoType.Cell) {
                if (info.Node.Tag is MetaFieldItem) {
                    if (((MetaFieldItem)info.Node.Tag).FIeldType == enMetaFieldType.Measure || ((MetaFieldItem)info.Node.Tag).FIeldType == enMetaFieldType.CalculationField) {
                        // This object identifies the hovered cell, so the controller can tell when
                        // the pointer moves to another cell.
                        object hoveredObject = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(info.Node, info.Column, null);
                        string sctText = "";
                        // An item with a null or empty TableName shows its Formula and
                        // Description. An item with a TableName shows its Id and Name.
                        if (string.IsNullOrEmpty(((MetaFieldItem)info.Node.Tag).TableName)) {
                            sctText = string.Format("Formula : {0} \nDescription : {1}",  ((MetaFieldItem)info.Node.Tag).Formula, ((MetaFieldItem)info.Node.Tag).Description);
                        } else {
                            sctText = string.Format("Id : {0} \nName : {1}", ((MetaFieldItem)info.Node.Tag).Id, ((MetaFieldItem)info.Node.Tag).Name);
                        }
                        e.Info = new ToolTipControlInfo(hoveredObject, sctText);
                    }
                }
            }
        }
        #endregion

        #region Mehod Handler

        /// <summary>
        /// Rebuilds the whole tree in two passes. The first pass places every row reachable from
        /// CODE_ROOT in its proper nesting. The second pass appends whatever is left as flat
        /// top-level nodes.
        /// </summary>
        private void fnSetDocument()
        {
            DataTable dtSource = null;
            try
            {
                // Clearing before the empty check means a missing or empty collection leaves an
                // empty tree rather than stale nodes.
                FSheet.Nodes.Clear();

                if (MetaFieldDocument.MetaFieldCollection == null ||
                    MetaFieldDocument.MetaFieldCollection.Count < 1)
                    return;

                // Per item the table holds CODE (Id), PCODE (parent Id) and CALC_FLD ("Y" for
                // calculation fields, else "N"). fnSetSubNodes queries children by PCODE and marks
                // placed items by removing their rows.
                dtSource = new DataTable();

                dtSource.Columns.Add("CODE", typeof(string));
                dtSource.Columns.Add("PCODE", typeof(string));
                dtSource.Columns.Add("CALC_FLD", typeof(string));

                foreach (MetaFieldItem item in MetaFieldDocument.MetaFieldCollection)
                {
                    // The excluded item gets no row. Its children are therefore never reached
                    // through it and come out at top level in the second pass.
                    if (Field != null && item.Id == Field.Id) continue;

                    dtSource.Rows.Add(
                        item.Id,
                        item.ParentID,
                        (item.FIeldType == enMetaFieldType.CalculationField) ? "Y" : "N"
                    );
                }

                // Pairs with the EndUnboundLoad in the finally block.
                FSheet.BeginUnboundLoad();

                //최상위 노드만 따로 작업( PCODE가 없는 컬럼 )
                fnSetSubNodes(null, dtSource, CODE_ROOT);
                //나머지 노드 설정

                string CODE = "";
                // Walks the rows fnSetSubNodes did not remove: skipped calculation rows and rows
                // whose parent chain never reaches CODE_ROOT, including a null ParentID, which
                // never matches the Select filter. Example: A (parent *ROOT*), B (parent A), C
                // (parent Q, with no item Q) and calculation D (parent A). The first pass gives A
                // > B; here C becomes a top-level node and D is skipped again.
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    CODE = dtSource.Rows[i]["CODE"].ToString();

                    // Rows whose Id lookup returns no MetaFieldItem are skipped.
                    MetaFieldItem item = MetaFieldDocument.MetaFieldCollection[CODE] as MetaFieldItem;
                    if (item == null) continue;
                    if (dtSource.Rows[i]["CALC_FLD"].ToString() == "Y")
                    {
                        continue;
                    }

                    // Leftover rows are appended without a parent, so a leftover folder's leftover
                    // children appear beside it rather than under it. The display text is
                    // Description when that is non-empty, otherwise Name.
                    TreeListNode node = FSheet.AppendNode(new object[] { item.Id, string.IsNullOrEmpty(item.Description)  ? item.Name : item.Description }, null);
                    node.Tag = item;

                    switch (item.FIeldType)
                    {
                        case enMetaFieldType.CalculationField:
                            node.SelectImageIndex = node.ImageIndex =
                                item.Category == enMetaFieldCategory.DimensionArea ? IMGIDX_CALC_DIMENSION : IMGIDX_CALC_MEASURE;
                            break;
                        // MeasureArea gives stored index 5, and every other category gives 4.
                        case enMetaFieldType.Measure:
                            node.SelectImageIndex = node.ImageIndex =
                                item.Category == enMetaFieldCategory.MeasureArea ? IMGIDX_ITEM_MEASURE : IMGIDX_ITEM_DIMENSION;
                            break;
                        // Folders are stored open and expanded here, but the CollapseAll below
                        // collapses them again.
                        case enMetaFieldType.Folder:
                            node.ImageIndex = IMGIDX_FOLDER_OPEN;
                            node.Expanded = true;
                            break;
                        case enMetaFieldType.HierarchyArea_Hierarchy:
                            node.SelectImageIndex = node.ImageIndex =
                                item.Category == enMetaFieldCategory.DimensionArea ? IMGIDX_CALC_DIMENSION : IMGIDX_CALC_MEASURE;
                            break;
                    }
                }

                dtSource.Dispose();
                dtSource = null;
                // Runs after both passes, so the tree always starts fully collapsed.
                FSheet.CollapseAll();
            }
            catch (Exception ex)
            {
                // Errors are published and shown, not rethrown. The finally block still ends the
                // unbound load.
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_NORMAL"), ex.Message, this);
            }
            finally
            {
                dtSource = null;
                FSheet.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Appends under ParentNode (null means top level) every non-calculation row whose PCODE
        /// equals pid, depth first. Each placed row is removed from dtSource, so the second pass in
        /// fnSetDocument does not append it again.
        /// </summary>
        private void fnSetSubNodes(TreeListNode ParentNode, DataTable dtSource, string pid)
        {
            string CODE = "";
            // Single quotes are doubled so the id stays inside the filter literal; for example,
            // pid a'b becomes [PCODE] = 'a''b'. A null pid is compared as an empty string.
            DataRow[] rows = dtSource.Select("[PCODE] = '" + (pid ?? string.Empty).Replace("'", "''") + "'  ");

            for (int i = 0; i < rows.Length; i++)
            {
                CODE = rows[i]["CODE"].ToString();

                // Unlike the second pass, there is no null check on the looked-up item.
                MetaFieldItem item = MetaFieldDocument.MetaFieldCollection[CODE] as MetaFieldItem;
                // Calculation rows are skipped before the removal below, so they stay in dtSource
                // and their children are never visited from here.
                if(rows[i]["CALC_FLD"].ToString() =="Y")
                {
                    continue;
                }
                TreeListNode node = FSheet.AppendNode(new object[] { item.Id, string.IsNullOrEmpty(item.Description) ? item.Name :  item.Description }, ParentNode);
                node.Tag = item;

                //노이미지 설정
                switch (item.FIeldType)
                {
                    case enMetaFieldType.CalculationField:
                        node.SelectImageIndex = node.ImageIndex =
                            item.Category == enMetaFieldCategory.DimensionArea ? IMGIDX_CALC_MEASURE : IMGIDX_CALC_DIMENSION;
                        break;
                    case enMetaFieldType.Measure:
                        node.SelectImageIndex = node.ImageIndex =
                            item.Category == enMetaFieldCategory.MeasureArea ? IMGIDX_ITEM_MEASURE : IMGIDX_ITEM_DIMENSION;
                        break;
                    case enMetaFieldType.Folder:
                        node.ImageIndex = IMGIDX_FOLDER_OPEN;
                        node.Expanded = true;
                        break;
                    case enMetaFieldType.HierarchyArea_Hierarchy:
                        node.SelectImageIndex = node.ImageIndex =
                            item.Category == enMetaFieldCategory.DimensionArea ? IMGIDX_CALC_MEASURE : IMGIDX_CALC_DIMENSION;
                        break;
                }

                // Removing the row from the table does not change the rows array, which Select
                // built before the loop.
                dtSource.Rows.Remove(rows[i]);

                // Recursing with this row's CODE appends its children under the new node, so the
                // recursion depth matches the nesting depth.
                fnSetSubNodes(node, dtSource, CODE);
            }
            rows = null;
        }

        #endregion

        #region Method bind data
        /// <summary>
        /// Document Item Binding Method
        /// </summary>
        public void BindDocument()
        {
            // BeginUpdate suppresses repainting while fnSetDocument rebuilds the nodes. The
            // finally block keeps it paired with EndUpdate.
            FSheet.BeginUpdate();

            try
            {
                fnSetDocument();
            }
            finally
            {
                FSheet.EndUpdate();
            }
        }

        #endregion

    }
}
