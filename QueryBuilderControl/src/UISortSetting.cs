/*
 * Lets the user choose which fields of the diagram document sort the query and in what order and
 * direction. The left tree lists each table with its checked fields that are not grouping columns;
 * ticking a field appends it to Document.SortColumns as ascending and drops it from GroupColumns.
 * The right grid shows SortColumns in order and lets the user untick a field, flip its direction
 * or move it. Every handler edits the shared Document.SortColumns, rebuilds the grid or both views
 * from it, and then raises OnChangeSetting. DiagramControl must be assigned before ReadDocument or
 * any handler runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using System.Collections.Generic;

namespace QueryBuilderControl
{
    public partial class UISortSetting : UserControl
    {
		/// <summary>
		/// Set on the first Load so the resource captions are applied only once even if Load is
		/// raised again.
		/// </summary>
		private bool mLoaded = false;

        /// <summary>
        /// These match the image list keys at positions 9 and 10 set up in the designer.
        /// </summary>
        private const int IMG_FOLDER_CLOSE = 9;
        private const int IMG_FOLDER_OPEN = 10;

        /// <summary>
        /// Supplies the Document whose Tables, GroupColumns and SortColumns are read and written;
        /// no member checks it for null.
        /// </summary>
        private DiagramControl mDiagramControl;
        public DiagramControl DiagramControl
        {
            get { return mDiagramControl; }
            set { mDiagramControl = value; }
        }

        #region Define Event

        /// <summary>
        /// Raised after each change the user makes to the sort columns; ReadDocument alone does not
        /// raise it.
        /// </summary>
        public event EventHandler<EventArgs> OnChangeSetting;

        #endregion

        #region Event

        public UISortSetting()
        {
            InitializeComponent();

            // The designer wires only the button clicks, so the tree and grid handlers are
            // attached here. CheckBoxes gives table nodes a box too, which
            // treeAvaliable_AfterCheck then refuses.
            treeAvaliable.AfterCheck += new TreeViewEventHandler(treeAvaliable_AfterCheck);
            treeAvaliable.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeAvaliable_NodeMouseDoubleClick);
            treeAvaliable.CheckBoxes = true;
            GridSelected.CellClick += new DataGridViewCellEventHandler(GridSelected_CellClick);

			Load += new EventHandler(UISortSetting_Load);
        }

		private void UISortSetting_Load(object sender, EventArgs e)
		{
			if (mLoaded) return;
			mLoaded = true;

			// Replaces the designer captions with strings looked up by key from ResourceHelper.
			initLocalization();
		}

		private void initLocalization()
		{
			groupAvaliable.Text = ResourceHelper.getString("AvailableList", "Available");
			groupSelected.Text = ResourceHelper.getString("SelectedList", "Selected");

			grid_column_Name.HeaderText = ResourceHelper.getString("COM_LABEL_NAME", "Name");
			grid_column_Sort.HeaderText = ResourceHelper.getString("SortType", "Sort type");

			btnClear.Text = ResourceHelper.getString("BTN_CLEAR", "Clear");
		}

        /// <summary>
        /// Dispatches on the clicked column's DataPropertyName, so the handler does not depend on
        /// column positions. Header clicks arrive with index -1 and are ignored. Exceptions here
        /// are swallowed without logging, unlike the other handlers.
        /// </summary>
        void GridSelected_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex < 0 || e.RowIndex < 0)
                    return;

                DataGridViewColumn col = GridSelected.Columns[e.ColumnIndex];

                if ("CHECK".Equals(col.DataPropertyName))
                {
                    // The row's hidden FILED_CODE value is the key used into SortColumns and the
                    // tree.
                    DataRowView row = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;
                    string code = Convert.ToString(row["FILED_CODE"]);

                    // Clicking the read-only check cell unselects the field: it leaves
                    // SortColumns, its grid row goes without a rebuild, and its tree box is
                    // unticked with AfterCheck detached so the removal is not run a second time.
                    if (mDiagramControl.Document.SortColumns.Contains(code))
                    {
                        mDiagramControl.Document.SortColumns.RemoveKey(code);
                        GridSelected.Rows.RemoveAt(e.RowIndex);

                        updateTreeCheckState(code, false);
                    }
					// Leaves no row selected, so the move buttons do nothing until the user picks
					// a row again. The change event is raised even when the code was not in
					// SortColumns.
					GridSelected.ClearSelection();

                    NofityOnChangeSetting();
                }
                else if ("SORT_TYPE".Equals(col.DataPropertyName))
                {
                    DataRowView row = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;
                    string code = Convert.ToString(row["FILED_CODE"]);

                    // Flips the direction: Asc becomes Desc and any other value becomes Asc. Both
                    // the field and the bound row are updated, so the cell text changes without
                    // rebuilding the grid.
                    if (mDiagramControl.Document.SortColumns.Contains(code))
                    {
                        TableFieldInfo field = mDiagramControl.Document.SortColumns[code];
                        if(field != null)
                        {
                            if(field.OrderBy == enOrderBy.Asc)
                            {
                                field.OrderBy = enOrderBy.Desc;
                                row["SORT_TYPE"] = "DESC";
                            }
                            else
                            {
                                field.OrderBy = enOrderBy.Asc;
                                row["SORT_TYPE"] = "ASC";
                            }

                            NofityOnChangeSetting();
                        }
                    }
                }
                else if ("MOVE_UP".Equals(col.DataPropertyName))
                {
                    // The arrow cells reuse the button handlers, which act on the selected row;
                    // with FullRowSelect that is the row just clicked.
                    btnMoveUp_Click(null, null);
                }
                else if ("MOVE_DOWN".Equals(col.DataPropertyName))
                {
                    btnMoveDown_Click(null, null);
                }
            }
            catch { }
        }

        /// <summary>
        /// Ticks or unticks the field node whose Field.Code equals code, searching only table nodes
        /// and their direct children. Every table node is also unticked, and other field nodes keep
        /// their state.
        /// </summary>
        private void updateTreeCheckState(string code, bool check)
        {
            try
            {
                // Detached so these programmatic check changes do not re-enter
                // treeAvaliable_AfterCheck and edit SortColumns; the finally block reattaches it
                // even if the loop throws.
                treeAvaliable.AfterCheck -= new TreeViewEventHandler(treeAvaliable_AfterCheck);

                foreach (SchemaNode n in this.treeAvaliable.Nodes)
                {
                    n.Checked = false;

                    foreach (SchemaNode c in n.Nodes)
                    {
                        if (c.Field.Code.Equals(code))
                        {
                            c.Checked = check;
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
        /// Keeps SortColumns in step with the user's ticks in the tree, then rebuilds only the grid
        /// and raises the change event.
        /// </summary>
        private void treeAvaliable_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                SchemaNode node = e.Node as SchemaNode;
                if (node == null)
                    return;

                enNodeType category = node.Category;
                if (category == enNodeType.Table ||
                    category == enNodeType.View ||
                    category == enNodeType.Synonym)
                {
                    // Table, view and synonym nodes cannot stay ticked. Unticking raises
                    // AfterCheck again, and that second call returns here at once because the node
                    // is now unchecked.
                    if (node.Checked)
                    {
                        node.Checked = false;
                    }
                    return;
                }

                if (node.Field == null)
                    return;

                // An unticked field is removed from SortColumns if it is there; a tick appends it
                // at the end.
                if (!node.Checked)
                {
                    if (mDiagramControl.Document.SortColumns.Contains(node.Field.Code))
                    {
                        mDiagramControl.Document.SortColumns.RemoveKey(node.Field.Code);
                    }
                }
                else
                {

                    // The field is looked up again in the document by code. If none is found
                    // nothing is added, but the grid is still rebuilt and the event raised.
                    TableFieldInfo field = mDiagramControl.Document.getTableFieldByCode(node.Field.Code);

                    if (field != null)
                    {
                        // New sort fields always start ascending, whatever OrderBy held before.
                        field.OrderBy = enOrderBy.Asc;
                        mDiagramControl.Document.SortColumns.Add(field);

                        // Keeps a field from being both a grouping and a sorting column.
                        if (mDiagramControl.Document.GroupColumns.Contains(field.Code))
                        {
                            mDiagramControl.Document.GroupColumns.RemoveKey(field.Code);
                        }
                    }
                }

                readSelected();
                NofityOnChangeSetting();
            }
            catch (Exception eEx)
            {
                LogManager.WriteError("UISortSetting.treeAvaliable_AfterCheck", eEx);
            }
        }

        /// <summary>
        /// A double click on a field node flips its tick, which raises AfterCheck and so runs the
        /// same add or remove path as clicking the box. Table, view and synonym nodes are left
        /// alone.
        /// </summary>
        private void treeAvaliable_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                SchemaNode node = e.Node as SchemaNode;
                if (node == null)
                    return;

                enNodeType category = node.Category;
                if (category == enNodeType.Table ||
                    category == enNodeType.View ||
                    category == enNodeType.Synonym)
                {
                    return;
                }

                if (node.Field == null)
                    return;

                node.Checked = !node.Checked;
            }
            catch (Exception eEx)
            {
                LogManager.WriteError("UISortSetting.treeAvaliable_NodeMouseDoubleClick", eEx);
            }
        }


        /// <summary>
        /// Empties the sort list and rebuilds both the tree and the grid so every field box shows
        /// unticked.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                mDiagramControl.Document.SortColumns.Clear();
                this.ReadDocument();
                NofityOnChangeSetting();
            }
            catch (Exception eEx)
            {
                LogManager.WriteError("UISortSetting.btnClearClick", eEx);
            }
        }

        /// <summary>
        /// Moves the selected field one place up by rebuilding SortColumns as a new collection.
        /// Returns on no selection or on the first row.
        /// </summary>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (GridSelected.SelectedRows.Count < 1)
                    return;

                DataGridViewRow row = GridSelected.SelectedRows[0];

                int rowIndex = row.Index;
                if (rowIndex <= 0)
                    return;

                rowIndex--;

                DataRowView rowItem = row.DataBoundItem as DataRowView;
                if (rowItem == null)
                    return;

                string code = Convert.ToString(rowItem["FILED_CODE"]);

                // The moved field is taken from SortColumns by the code stored in the grid row.
                TableFieldInfo moveField = mDiagramControl.Document.SortColumns[code];
                int idx = -1;
                InfoCollectionBase<TableFieldInfo> columns = new InfoCollectionBase<TableFieldInfo>();
                // The moved field is dropped where it stands and reinserted before the field at
                // the target index. For example, with [A,B,C] and C selected on row 2, rowIndex
                // becomes 1 and the result is [A,C,B]. Only checked fields have grid rows, so
                // only they are counted.
                foreach (TableFieldInfo field in mDiagramControl.Document.SortColumns)
                {
                    if (field.Checked)
                        idx++;
                    if (code.Equals(field.Code))
                    {
                        continue;
                    }
                    else if (idx < rowIndex)
                    {
                        columns.Add(field);
                    }
                    else if (idx == rowIndex && field.Checked)
                    {
                        columns.Add(moveField);
                        columns.Add(field);
                    }
                    else
                    {
                        columns.Add(field);
                    }
                }

                // The document gets the rebuilt collection, then both views are rebuilt from it.
                mDiagramControl.Document.SortColumns = columns;
                this.ReadDocument();

                // Selection is set after the rebuild because readSelected binds a new data source
                // and clears selection; rowIndex is now the moved field's position, so it stays
                // selected for repeated clicks.
                GridSelected.ClearSelection();
                GridSelected.Rows[rowIndex].Selected = true;
                NofityOnChangeSetting();
            }
            catch (Exception eEx)
            {
                LogManager.WriteError("UISortSetting.btnMoveUpClick", eEx);
            }
        }

        /// <summary>
        /// Mirror of btnMoveUp_Click: returns on no selection or on the last row, and here the
        /// moved field is inserted after the field at the target index.
        /// </summary>
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (GridSelected.SelectedRows.Count < 1)
                    return;

                DataGridViewRow row = GridSelected.SelectedRows[0];

                int rowIndex = row.Index;
                if (rowIndex >= GridSelected.Rows.Count - 1)
                    return;

                rowIndex++;

                DataRowView rowItem = row.DataBoundItem as DataRowView;
                if (rowItem == null)
                    return;

                string code = Convert.ToString(rowItem["FILED_CODE"]);

                TableFieldInfo moveField = mDiagramControl.Document.SortColumns[code];
                int idx = -1;
                InfoCollectionBase<TableFieldInfo> columns = new InfoCollectionBase<TableFieldInfo>();
                // Example with an unchecked field u: SortColumns [A,u,B,C], A selected on row 0,
                // rowIndex 1. A is skipped, u (idx 0) is added, B (idx 1, checked) is added then
                // A, C is added, giving [u,B,A,C]. The grid shows B,A,C with A on row 1.
                foreach (TableFieldInfo field in mDiagramControl.Document.SortColumns)
                {
                    if (field.Checked)
                        idx++;
                    if (code.Equals(field.Code))
                    {
                        continue;
                    }
                    else if (idx < rowIndex)
                    {
                        columns.Add(field);
                    }
                    else if (idx == rowIndex && field.Checked)
                    {
                        columns.Add(field);
                        columns.Add(moveField);
                    }
                    else
                    {
                        columns.Add(field);
                    }
                }

                mDiagramControl.Document.SortColumns = columns;
                this.ReadDocument();

                GridSelected.ClearSelection();
                GridSelected.Rows[rowIndex].Selected = true;
                NofityOnChangeSetting();
            }
            catch (Exception eEx)
            {
                LogManager.WriteError("UISortSetting.btnMoveDown_Click", eEx);
            }
        }

        /// <summary>
        /// With no subscribers the event is simply not raised.
        /// </summary>
        private void NofityOnChangeSetting()
        {
            if (OnChangeSetting != null)
            {
                OnChangeSetting(this, new EventArgs());
            }
        }

        #endregion

        #region Read

        /// <summary>
        /// Rebuilds both views from the document. Nothing in this control refreshes them when the
        /// document changes elsewhere, so callers run this after setting DiagramControl and after
        /// such changes.
        /// </summary>
        public void ReadDocument()
        {
            this.readAvaliable();
            this.readSelected();
        }

        /// <summary>
        /// Fills the tree with one node per table and, under it, a node for each field that is
        /// checked and not a grouping column. Tables left with no field nodes are removed; the rest
        /// are expanded.
        /// </summary>
        private void readAvaliable()
        {
            try
            {
                // Painting is suspended while the tree is rebuilt, and EndUpdate in the finally
                // block resumes it even if reading fails.
                this.treeAvaliable.BeginUpdate();
                treeAvaliable.Nodes.Clear();

                SchemaNode n3, n4;

                string text = "";

                foreach (TableInfo table in mDiagramControl.Document.Tables)
                {
					text = table.Name;
					// The description is appended only when present and different from the name;
					// for example name ORD with description Orders gives "ORD (Orders)".
					if (!string.IsNullOrEmpty(table.Description) && !table.Description.Equals(text))	{
						text += string.Format(" ({0})", table.Description);	
					}

                    switch (table.TableType)
                    {
                        case enTableType.Table:
                            n3 = new SchemaNode(enNodeType.Table, table.Code, text, table);
                            break;
                        case enTableType.View:
                            n3 = new SchemaNode(enNodeType.View, table.Code, text, table);
                            break;
                        case enTableType.Synonym:
                            n3 = new SchemaNode(enNodeType.Synonym, table.Code, text, table);
                            break;
                        // Query tables show as view nodes, and unknown types as table nodes.
                        case enTableType.Query:
                            n3 = new SchemaNode(enNodeType.View, table.Code, text, table);
                            break;
                        default:
                            n3 = new SchemaNode(enNodeType.Table, table.Code, text, table);
                            break;
                    }

                    treeAvaliable.Nodes.Add(n3);

                    foreach (TableFieldInfo field in table.Fields)
                    {
                        if (!field.Checked)
                            continue;
                        else if(mDiagramControl.Document.GroupColumns.Contains(field.Code))
                            continue;

						text = field.Name;
						if (!string.IsNullOrEmpty(field.Description) && !field.Description.Equals(text))
						{
							text += string.Format(" ({0})", field.Description);
						}

                        // MeasureCalc gets its own node type here; any data type not listed is
                        // shown as a dimension.
                        switch (field.DataType)
                        {
                            case enDataType.Period:
                                n4 = new SchemaNode(enNodeType.Period, field.Code, text, field);
                                break;
                            case enDataType.Measure:
                                n4 = new SchemaNode(enNodeType.Measure, field.Code, text, field);
                                break;
                            case enDataType.MeasureCalc:
                                n4 = new SchemaNode(enNodeType.MeasureCalc, field.Code, text, field);
                                break;
                            case enDataType.Dimension:
                            default:
                                n4 = new SchemaNode(enNodeType.Dimension, field.Code, text, field);
                                break;
                        }

                        // The box is set before the node is added to its table node, so it is not
                        // yet in the tree and AfterCheck does not run for it.
                        if (mDiagramControl.Document.SortColumns.Contains(field.Code))
                        {
                            n4.Checked = true;
                        }
                        else
                        {
                            n4.Checked = false;
                        }

                        n3.Nodes.Add(n4);
                    }

                    if (n3.Nodes.Count < 1)
                        treeAvaliable.Nodes.Remove(n3);
                    else
                        n3.Expand();
                }
            }
            catch (Exception eEx)
            {
                LogManager.WriteError("UISortSetting.readAValiable", eEx);
            }
            finally
            {
                this.treeAvaliable.EndUpdate();
            }
        }

        /// <summary>
        /// Binds the grid to a new table built from SortColumns on each call. Only checked fields
        /// get a row, in collection order, which is why the move handlers count checked fields to
        /// map grid rows back to positions in the collection.
        /// </summary>
        private void readSelected()
        {
            try
            {
                DataTable dt = new DataTable();

                // Only the designer's columns are shown; FILED_CODE is bound to a hidden column so
                // handlers can read the field code back from a row.
                GridSelected.AutoGenerateColumns = false;

                dt = new DataTable();
                dt.Columns.Add("CHECK", typeof(bool));
                dt.Columns.Add("IMAGE", typeof(Bitmap));
                dt.Columns.Add("NAME", typeof(string));
                dt.Columns.Add("FILED_CODE", typeof(string));
                dt.Columns.Add("SORT_TYPE", typeof(string));
                dt.Columns.Add("MOVE_UP", typeof(Bitmap));
                dt.Columns.Add("MOVE_DOWN", typeof(Bitmap));

                if (mDiagramControl.Document.SortColumns != null)
                {
                    DataRow dr;
                    foreach (TableFieldInfo field in mDiagramControl.Document.SortColumns)
                    {
                        if (!field.Checked)
                            continue;

                        dr = dt.NewRow();
                        dr["CHECK"] = true;
                        // Shown as [table].[field], each part preferring its description and
                        // falling back to the name when the description is empty; for example
                        // table ORD with no description and field description Amount gives
                        // "[ORD].[Amount]".
                        dr["NAME"] = string.Format("[{0}].[{1}]",
                            (string.IsNullOrEmpty(field.Parent.Description) ? field.Parent.Name : field.Parent.Description),
                            (string.IsNullOrEmpty(field.Description) ? field.Name : field.Description)
                            );
                        dr["FILED_CODE"] = field.Code;
                        // Any direction other than Asc is shown as DESC, matching the toggle in
                        // GridSelected_CellClick.
                        dr["SORT_TYPE"] = field.OrderBy == enOrderBy.Asc ? "ASC" : "DESC";

                        // MeasureCalc and any other unlisted type fall to the dimension image.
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

                        dr["MOVE_UP"] = Properties.Resources.arrow_up;
                        dr["MOVE_DOWN"] = Properties.Resources.arrow_down;

                        dt.Rows.Add(dr);
                    }
                }

                // Nothing is selected after a rebuild, so callers that need a selection must set
                // it afterwards.
                GridSelected.DataSource = dt.DefaultView;
                GridSelected.ClearSelection();
            }
            catch (Exception eEx)
            {
                LogManager.WriteError("UISortSetting.readSelected", eEx);
            }
        }

        #endregion

    }
}
