/*
 * Keeps the document's group-by settings and two views of them in step: a tree of the checked
 * fields that can be grouped, and a grid of the current group columns with an aggregate chosen per
 * row. The DiagramControl setter attaches the control to a diagram, fills both views through
 * ReadDocument and listens for field check changes. User actions change the document's
 * GroupColumns and SortColumns first, then rebuild the views and raise OnChangeSetting. The tree,
 * the grid and the "Auto Grouping" check box all read and write the same Document, so each handler
 * assumes DiagramControl has been set before the user acts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QueryBuilder.Diagram.Info;
using System.Data;
using System.Drawing;

using QueryBuilder.Diagram.Core;

namespace QueryBuilderControl
{
    public partial class UIGroupBySetting : UserControl
    {
        private DiagramControl mDiagramControl;
        public DiagramControl DiagramControl
        {
            // Unlike the setter, reading this property has no side effects.
            get { return mDiagramControl; }
            set
            {
                // Detach from the old control first, so a replaced diagram no longer drives this
                // control; removing a freshly built delegate works because delegates compare by
                // target and method.
                if (mDiagramControl != null)
                {
                    mDiagramControl.OnFieldStateChange -= new EventHandler<TableFieldInfoStatusChangeEventArgs>(mDiagramControl_OnFieldStateChange);
                }
                mDiagramControl = value;
                if (mDiagramControl != null)
                {
                    // Both views are filled from the new document before the event is attached, so
                    // the first field change sees a tree and grid that already exist.
                    ReadDocument();
                    mDiagramControl.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(mDiagramControl_OnFieldStateChange);
                }
            }
        }

        /// <summary>
        /// Runs when fields are checked or unchecked on the diagram. Only while auto grouping is on
        /// does it add each newly checked Measure field, with Sum, to the group columns. Fields
        /// already used for sorting or grouping are skipped. Both views are then rebuilt, even when
        /// nothing was added; OnChangeSetting is not raised here.
        /// </summary>
        void mDiagramControl_OnFieldStateChange(object sender, TableFieldInfoStatusChangeEventArgs e)
        {
            try
            {
                if (chkDefaultGroupBy.Checked)
                {
                    foreach (TableFieldInfo field in e.TableFields)
                    {
                        if (field.Checked)
                        {
                            if (mDiagramControl.Document.SortColumns.Contains(field.Code))
                                continue;
                            if (mDiagramControl.Document.GroupColumns.Contains(field.Code))
                                continue;
                            // Only the plain Measure type is added; a MeasureCalc field is left
                            // for the user to add by hand.
                            if (field.DataType == enDataType.Measure)
                            {
                                field.GroupFunction = enGroupFunc.Sum;
                                mDiagramControl.Document.GroupColumns.Add(field);
                            }
                        }
                    }
                    ReadDocument();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.mDiagramControl_OnFieldStateChange", ex);
            }
        }

        /// <summary>
        /// Rebuilds the tree, then the grid, then the check box. Setting the check box can raise
        /// chkDefaultGroupBy_CheckStateChanged when its state differs from the document flag.
        /// </summary>
        public void ReadDocument()
        {
            readAvaliable();
            readSelected();
            chkDefaultGroupBy.Checked = mDiagramControl.Document.UseAutoGroupInSQL;
        }

        /// <summary>
        /// Fills the tree with one node per table that has checked fields not used for sorting.
        /// BeginUpdate and the EndUpdate in finally keep the tree from repainting on each node, and
        /// EndUpdate still runs if the loop throws.
        /// </summary>
        private void readAvaliable()
        {
            try
            {
                treeAvaliable.BeginUpdate();
                treeAvaliable.Nodes.Clear();
                SchemaNode tableNode;
                SchemaNode fieldNode;

                String display = "";

                foreach (TableInfo table in mDiagramControl.Document.Tables)
                {
                    // A description that is set and differs from the name is added in brackets:
                    // name SALES with description Sales shows as "SALES (Sales)", while
                    // description SALES shows only "SALES".
                    display = table.Name;
                    if (!string.IsNullOrEmpty(table.Description))
                    {
                        if (!table.Description.Equals(display))
                            display += string.Format(" ({0})", table.Description);
                    }
                    switch (table.TableType)
                    {
                        case enTableType.TABLE:
                            tableNode = new SchemaNode(enNodeType.Table, table.Code, display, table); break;
                        case enTableType.VIEW:
                            tableNode = new SchemaNode(enNodeType.View, table.Code, display, table); break;
                        case enTableType.SYNONYM:
                            tableNode = new SchemaNode(enNodeType.Synonym, table.Code, display, table); break;
                        // A function is shown with the View node type, and MDV or any other type
                        // with the Table node type.
                        case enTableType.FUNCTION:
                            tableNode = new SchemaNode(enNodeType.View, table.Code, display, table); break;
                        case enTableType.MDV:
                        default:
                            tableNode = new SchemaNode(enNodeType.Table, table.Code, display, table); break;
                    }
                    // The table node goes into the tree before its fields are known; it is taken
                    // out again below if no field qualifies.
                    treeAvaliable.Nodes.Add(tableNode);

                    foreach (TableFieldInfo field in table.Fields)
                    {
                        if (field.Checked)
                        {
                            // A field used for sorting is left out of the tree, because checking
                            // it here would move it from the sort columns to the group columns.
                            if (mDiagramControl.Document.SortColumns.Contains(field.Code)) continue;

                            display = field.Name;
                            if (!string.IsNullOrEmpty(field.Description))
                            {
                                if (!field.Description.Equals(display))
                                    display += string.Format(" ({0})", field.Description);
                            }

                            switch (field.DataType)
                            {
                                case enDataType.Period:
                                    fieldNode = new SchemaNode(enNodeType.Period, field.Code, display, field); break;
                                case enDataType.Measure:
                                    fieldNode = new SchemaNode(enNodeType.Measure, field.Code, display, field); break;
                                case enDataType.MeasureCalc:
                                    fieldNode = new SchemaNode(enNodeType.MeasureCalc, field.Code, display, field); break;
                                case enDataType.Dimension:
                                default:
                                    fieldNode = new SchemaNode(enNodeType.Dimension, field.Code, display, field); break;
                            }

                            // The check mark shows whether the field is already a group column,
                            // matched by field code.
                            if (mDiagramControl.Document.GroupColumns.Contains(field.Code))
                            {
                                fieldNode.Checked = true;
                            }
                            else
                            {
                                fieldNode.Checked = false;
                            }

                            tableNode.Nodes.Add(fieldNode);

                        }
                    }

                    // A table without visible fields is removed so only groupable tables remain;
                    // the others are expanded so their fields show at once.
                    if (tableNode.Nodes.Count < 1)
                    {
                        treeAvaliable.Nodes.Remove(tableNode);
                    }
                    else
                    {
                        tableNode.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.readAvaliable", ex);
            }
            finally
            {
                treeAvaliable.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the grid from the document's group columns. The column names of the DataTable
        /// match the DataPropertyName of each grid column, and AutoGenerateColumns is off, so only
        /// the designed columns appear.
        /// </summary>
        private void readSelected()
        {
            try
            {
                DataTable dt = new DataTable();
                GridSelected.AutoGenerateColumns = false;

                dt = new DataTable();
                dt.Columns.Add("CHECK", typeof(Boolean));
                dt.Columns.Add("IMAGE", typeof(System.Drawing.Bitmap));
                dt.Columns.Add("NAME", typeof(String));
                dt.Columns.Add("FILED_CODE", typeof(String));
                dt.Columns.Add("GROUP_TYPE", typeof(String));

                if (mDiagramControl.Document.GroupColumns != null)
                {

                    DataRow dr;
                    foreach (TableFieldInfo field in mDiagramControl.Document.GroupColumns)
                    {
                        // A group column whose field is no longer checked on the diagram stays in
                        // the document but is not listed.
                        if (field.Checked)
                        {

                            dr = dt.NewRow();

                            dr["CHECK"] = true;
                            // The display name uses descriptions where set, otherwise names:
                            // parent Name ORDERS with no description and field Name AMT with
                            // description Amount gives "[ORDERS].[Amount]".
                            dr["NAME"] = string.Format("[{0}].[{1}]", (string.IsNullOrEmpty(field.Parent.Description)) ? field.Parent.Name : field.Parent.Description, (string.IsNullOrEmpty(field.Description)) ? field.Name : field.Description);
                            dr["FILED_CODE"] = field.Code;
                            // The texts written here must match the items of the Aggregate combo
                            // column, or the grid cannot show the value. Any function not listed
                            // shows as Sum.
                            switch (field.GroupFunction)
                            {
                                case enGroupFunc.Average:
                                    dr["GROUP_TYPE"] = "Average";
                                    break;
                                case enGroupFunc.Count:
                                    dr["GROUP_TYPE"] = "Count";
                                    break;
                                case enGroupFunc.Min:
                                    dr["GROUP_TYPE"] = "Min";
                                    break;
                                case enGroupFunc.Max:
                                    dr["GROUP_TYPE"] = "Max";
                                    break;
                                case enGroupFunc.Sum:
                                default:
                                    dr["GROUP_TYPE"] = "Sum";
                                    break;
                            }

                            // A MeasureCalc field falls to the default branch and shows the
                            // Dimension image.
                            switch (field.DataType)
                            {
                                case enDataType.Period:
                                    dr["IMAGE"] = Properties.Resources.Period;
                                    break;
                                case enDataType.Measure:
                                    dr["IMAGE"] = Properties.Resources.Measure;
                                    break;
                                case enDataType.Dimension:
                                default:
                                    dr["IMAGE"] = Properties.Resources.Dimension;
                                    break;
                            }
                            dt.Rows.Add(dr);

                        }
                    }
                }

                // Binding through the DefaultView replaces whatever rows the grid showed before;
                // ClearSelection leaves no row highlighted after the rebuild.
                GridSelected.DataSource = dt.DefaultView;
                GridSelected.ClearSelection();
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.readSelected", ex);
            }
        }
        /// <summary>
        /// Indexes into the image list, where index 9 is folder.png and 10 is folder_open.png.
        /// </summary>
        private const int IMG_FOLDER_CLOSE = 9;
        private const int IMG_FOLDER_OPEN = 10;

        /// <summary>
        /// Set on the first Load so the localized texts are applied once.
        /// </summary>
        private bool mLoaded = false;
        public UIGroupBySetting()
        {
            InitializeComponent();
            treeAvaliable.AfterCheck += new TreeViewEventHandler(treeAvaliable_AfterCheck);
            treeAvaliable.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeAvaliable_NodeMouseDoubleClick);
            // Check boxes are enabled after AfterCheck is attached; clicking a box then runs
            // treeAvaliable_AfterCheck.
            treeAvaliable.CheckBoxes = true;
            GridSelected.CellValueChanged += new DataGridViewCellEventHandler(GridSelected_CellValueChanged);
            GridSelected.CellClick += new DataGridViewCellEventHandler(GridSelected_CellClick);

            this.Load += new EventHandler(UIGroupBySetting_Load);

        }

        void UIGroupBySetting_Load(object sender, EventArgs e)
        {
            if (mLoaded) return;
            mLoaded = true;

            // Replaces the designer's fixed captions with resource strings, using the given
            // English text as the fallback.
            initLocalization();
        }

        private void initLocalization()
        {
            this.groupAvaliable.Text = ResourceHelper.getString("AvailableList", "Available");
            this.groupSelected.Text = ResourceHelper.getString("SelectedList", "Selected");
            this.chkDefaultGroupBy.Text = ResourceHelper.getString("AutoGrouping", "Auto Grouping");

            this.btnClear.Text = ResourceHelper.getString("BTN_CLEAR", "Clear");

            grid_column_Name.HeaderText = ResourceHelper.getString("COM_LABEL_NAME", "Name");
            grid_column_GroupType.HeaderText = ResourceHelper.getString("Aggregate", "Aggregate");
        }

        /// <summary>
        /// A click in the check column removes that row's field from the group columns at once; the
        /// check never changes in the grid itself because the column is read-only. The row, the
        /// tree mark and the listeners are then updated to match. Any exception, for example from
        /// an index that does not point at a row, is logged, not thrown.
        /// </summary>
        void GridSelected_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                var column = GridSelected.Columns[e.ColumnIndex];
                if ("CHECK".Equals(column.DataPropertyName))
                {
                    var dr = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;
                    var code = Convert.ToString(dr["FILED_CODE"]);


                    if (mDiagramControl.Document.GroupColumns.Contains(code))
                    {
                        mDiagramControl.Document.GroupColumns.RemoveKey(code);
                    }

                    // The row is taken out of the grid directly rather than rebuilt through
                    // readSelected, so the grid's remaining order stays unchanged.
                    GridSelected.Rows.RemoveAt(e.RowIndex);

                    updateTreeCheckState(code, false);

                    GridSelected.ClearSelection();

                    NofityOnChangeSetting();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.GridSelected_CellClick", ex);
            }
        }

        /// <summary>
        /// Sets the tree mark of every field node with the given code and clears the mark on each
        /// table node. AfterCheck is detached meanwhile so these changes do not re-enter
        /// treeAvaliable_AfterCheck and edit the document again; finally restores it even if a node
        /// has no Field.
        /// </summary>
        private void updateTreeCheckState(String code, bool check)
        {
            try
            {
                treeAvaliable.AfterCheck -= new TreeViewEventHandler(treeAvaliable_AfterCheck);

                foreach (SchemaNode tableNode in treeAvaliable.Nodes)
                {
                    tableNode.Checked = false;
                    foreach (SchemaNode fieldNode in tableNode.Nodes)
                    {
                        if (fieldNode.Field.Code.Equals(code))
                        {
                            fieldNode.Checked = check;
                        }
                    }
                }
            }
            finally
            {
                treeAvaliable.AfterCheck += new TreeViewEventHandler(treeAvaliable_AfterCheck);
            }
        }

        /// <summary>
        /// Keeps the document in step with the tree marks. Table, view and synonym nodes are never
        /// allowed to stay checked; field nodes add or remove their field as a group column, then
        /// the grid is rebuilt and listeners are told.
        /// </summary>
        void treeAvaliable_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                SchemaNode selectedNode = e.Node as SchemaNode;
                if (selectedNode == null) return;

                switch (selectedNode.Category)
                {
                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:
                        if (selectedNode.Checked)
                        {
                            // Unchecking here raises AfterCheck again with Checked false, and that
                            // second call also ends at the return below.
                            selectedNode.Checked = false;
                        }

                        return;
                    default:
                        if (selectedNode.Field == null) return;
                        if (!selectedNode.Checked)
                        {
                            if (mDiagramControl.Document.GroupColumns.Contains(selectedNode.Field.Code))
                            {
                                mDiagramControl.Document.GroupColumns.RemoveKey(selectedNode.Field.Code);
                            }
                        }
                        else
                        {
                            // Finds the first field in any table with the node's code; hasAdd
                            // stops the outer loop once one was added, so the field is added at
                            // most once.
                            Boolean hasAdd = false;
                            foreach (TableInfo table in mDiagramControl.Document.Tables)
                            {
                                hasAdd = false;
                                foreach (TableFieldInfo field in table.Fields)
                                {
                                    if (selectedNode.Field.Code.Equals(field.Code))
                                    {
                                        // A field cannot both group and sort here: its sort order
                                        // is reset and it is removed from the sort columns.
                                        field.OrderBy = enOrderBy.None;
                                        mDiagramControl.Document.GroupColumns.Add(field);


                                        if (mDiagramControl.Document.SortColumns.Contains(field.Code))
                                        {
                                            mDiagramControl.Document.SortColumns.RemoveKey(field.Code);
                                        }
                                        hasAdd = true;
                                        break;
                                    }
                                }
                                if (hasAdd)
                                {
                                    break;
                                }
                            }
                        }
                        readSelected();
                        NofityOnChangeSetting();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.treeAvaliable_AfterCheck", ex);
            }
        }

        /// <summary>
        /// Double-clicking a field node flips its mark, and the AfterCheck that follows does the
        /// document update; double-clicks on table, view or synonym nodes do nothing.
        /// </summary>
        private void treeAvaliable_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                SchemaNode selectedNode = e.Node as SchemaNode;
                if (selectedNode == null) return;

                switch (selectedNode.Category)
                {
                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:
                        return;
                    default:
                        if (selectedNode.Field == null) return;
                        selectedNode.Checked = !selectedNode.Checked;
                        break;
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.treeAvaliable_NodeMouseDoubleClick", ex);
            }
        }

        /// <summary>
        /// Writes the aggregate chosen in the grid back to the field with the same code. The combo
        /// text is trimmed and upper-cased before matching, so "Sum" matches "SUM". Sum and Average
        /// apply only to Measure and MeasureCalc fields; for any other type both become Count, and
        /// the row is set to "Count" so the grid shows what was stored. Choosing Average on a
        /// Dimension field therefore stores and shows Count.
        /// </summary>
        void GridSelected_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewColumn column = GridSelected.Columns[e.ColumnIndex];
                if ("GROUP_TYPE".Equals(column.DataPropertyName))
                {

                    var dr = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;
                    String code;
                    String s = Convert.ToString(dr["GROUP_TYPE"]).Trim().ToUpper();
                    code = Convert.ToString(dr["FILED_CODE"]);


                    if (mDiagramControl.Document.GroupColumns.Contains(code))
                    {
                        TableFieldInfo field = mDiagramControl.Document.GroupColumns[code];
                        switch (s)
                        {
                            case "SUM":
                                if (field.DataType == QueryBuilder.Diagram.Info.enDataType.Measure || field.DataType == QueryBuilder.Diagram.Info.enDataType.MeasureCalc)
                                {
                                    field.GroupFunction = enGroupFunc.Sum;
                                }
                                else
                                {
                                    field.GroupFunction = enGroupFunc.Count;
                                    dr["GROUP_TYPE"] = "Count";
                                }
                                break;
                            case "AVERAGE":
                                if (field.DataType == QueryBuilder.Diagram.Info.enDataType.Measure || field.DataType == QueryBuilder.Diagram.Info.enDataType.MeasureCalc)
                                {
                                    field.GroupFunction = enGroupFunc.Average;
                                }
                                else
                                {
                                    field.GroupFunction = enGroupFunc.Count;
                                    dr["GROUP_TYPE"] = "Count";
                                }
                                break;
                            case "COUNT":
                                field.GroupFunction = enGroupFunc.Count;
                                break;
                            case "MAX":
                                field.GroupFunction = enGroupFunc.Max;
                                break;
                            case "MIN":
                                field.GroupFunction = enGroupFunc.Min;
                                break;
                            // An unknown text leaves the field's function unchanged, yet listeners
                            // are still notified.
                            default:
                                break;
                        }
                        NofityOnChangeSetting();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.GridSelected_CellValueChanged", ex);
            }
        }

        /// <summary>
        /// Turning auto grouping on adds every checked Measure field that is neither sorted nor
        /// grouped yet, with Sum. Only when something was added are the flag, both views and the
        /// listeners updated inside the branch. The final line then stores the check box state in
        /// every case, so turning it off clears the flag but keeps the group columns already added.
        /// </summary>
        private void chkDefaultGroupBy_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkDefaultGroupBy.Checked)
                {
                    var hasAdd = false;
                    foreach (TableInfo table in mDiagramControl.Document.Tables)
                    {
                        foreach (TableFieldInfo field in table.Fields)
                        {
                            if (field.Checked)
                            {

                                if (mDiagramControl.Document.SortColumns.Contains(field.Code)) continue;

                                if (mDiagramControl.Document.GroupColumns.Contains(field.Code)) continue;

                                if (field.DataType == enDataType.Measure)
                                {
                                    field.GroupFunction = enGroupFunc.Sum;
                                    mDiagramControl.Document.GroupColumns.Add(field);
                                    hasAdd = true;
                                }
                            }
                        }
                    }

                    if (hasAdd)
                    {
                        mDiagramControl.Document.UseAutoGroupInSQL = true;
                        // ReadDocument sets the check box to the flag, which was just set to true,
                        // so its state does not change again.
                        ReadDocument();
                        NofityOnChangeSetting();
                    }
                }
                mDiagramControl.Document.UseAutoGroupInSQL = chkDefaultGroupBy.Checked;
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.chkDefaultGroupBy_CheckStateChanged", ex);
            }
        }

        /// <summary>
        /// Drops every group column, then rebuilds the tree, grid and check box from the document
        /// and notifies listeners.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                mDiagramControl.Document.GroupColumns.Clear();
                ReadDocument();
                NofityOnChangeSetting();
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIGroupBySetting.btnClear_Click", ex);
            }
        }

        /// <summary>
        /// Raised after each user change to the group-by settings, with empty event data; loading
        /// the views through ReadDocument does not raise it.
        /// </summary>
        public event EventHandler<EventArgs> OnChangeSetting;
        private void NofityOnChangeSetting()
        {
            if (OnChangeSetting != null)
            {
                OnChangeSetting(this, new EventArgs());
            }
        }
    }
}
