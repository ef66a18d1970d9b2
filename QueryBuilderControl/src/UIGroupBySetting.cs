/*
 * Edits the grouping and aggregate settings of the query document held by a DiagramControl.
 * Assigning DiagramControl calls ReadDocument, which rebuilds the left tree (each table with its
 * checked fields that are not sort columns) and the right grid (the document's checked group
 * columns with their aggregate), then mirrors the auto-grouping flag. Checking tree nodes,
 * clicking the grid's check cell, changing an aggregate, pressing Clear or turning on auto
 * grouping all change Document.GroupColumns, SortColumns or GroupFunction directly and then raise
 * OnChangeSetting. Every handler reads mDiagramControl.Document, so the control has to be assigned
 * before the user works with the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using QueryBuilder.Diagram.Info;
using QueryBuilder.Diagram.Core;





namespace QueryBuilderControl
{
    public partial class UIGroupBySetting : UserControl
    {
        /// <summary>
        /// The diagram whose Document is read and changed here; the setter also moves the
        /// OnFieldStateChange subscription from the old diagram to the new one.
        /// </summary>
        private DiagramControl mDiagramControl;
        /// <summary>
        /// Set on the first Load so localization runs once for each instance.
        /// </summary>
        private bool mLoaded = false;

        /// <summary>
        /// Handlers for the tree and grid are wired here rather than in InitializeComponent;
        /// turning on tree check boxes is what makes AfterCheck the single path through which group
        /// columns are added or removed from the tree.
        /// </summary>
        public UIGroupBySetting()
        {
            InitializeComponent();
            treeAvaliable.AfterCheck += new TreeViewEventHandler(treeAvaliable_AfterCheck);
            treeAvaliable.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeAvaliable_NodeMouseDoubleClick);

            treeAvaliable.CheckBoxes = true;


            this.GridSelected.CellValueChanged += new DataGridViewCellEventHandler(GridSelected_CellValueChanged );
            this.GridSelected.CellClick += new DataGridViewCellEventHandler(GridSelected_CellClick);


            this.Load += new System.EventHandler(UIGroupBySetting_Load); 
        }
        #region LOC
         /// <summary>
         /// Applies localized texts the first time Load fires; later Load events return at once.
         /// </summary>
         void UIGroupBySetting_Load(object sender, EventArgs e)
        {
            if (mLoaded) return;
            mLoaded = true;
            initLocalization();
         }
        /// <summary>
        /// Each caption is looked up in ResourceHelper by a key, with an English text passed
        /// alongside; only the visible group titles, check box, button and two column headers are
        /// replaced.
        /// </summary>
        private void initLocalization()
        {
            this.groupAvaliable.Text = ResourceHelper.getString("AvailableList", "Available");
            this.groupSelected.Text = ResourceHelper.getString("SelectedList", "Selected"); 
            this.chkDefaultGroupBy.Text = ResourceHelper.getString("AutoGrouping", "Auto Grouping");  
            this.btnClear.Text = ResourceHelper.getString("BTN_CLEAR", "Clear"); 


            this.grid_column_Name .HeaderText = ResourceHelper.getString("COM_LABEL_NAME", "Name");
            this.grid_column_GroupType.HeaderText = ResourceHelper.getString("Aggregate", "Aggregate");
        }
        #endregion
        #region Events
        /// <summary>
        /// A click in the column bound to CHECK removes that group column: it comes out of
        /// Document.GroupColumns, its row is dropped from the grid, the matching tree node is
        /// unchecked and listeners are notified. Clicks in other columns do nothing.
        /// </summary>
        void GridSelected_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewColumn column = GridSelected.Columns[e.ColumnIndex];
                if ("CHECK".Equals(column.DataPropertyName))
                {
                    DataRowView rowView = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;

                    // FILED_CODE is the hidden column holding the field code, the key used by
                    // GroupColumns and the tree nodes.
                    string tableCode = Convert.ToString(rowView["FILED_CODE"]);
                    if (mDiagramControl.Document.GroupColumns.Contains(tableCode))
                    {
                        this.mDiagramControl.Document.GroupColumns.RemoveKey(tableCode);
                       
                    }

                    GridSelected.Rows.RemoveAt(e.RowIndex);

                    // The tree is updated after the document, with AfterCheck detached inside
                    // updateTreeCheckState, so the removal is not repeated by the tree handler.
                    updateTreeCheckState(tableCode, false);

                    GridSelected.ClearSelection();

                    this.NofityOnChangeSetting();
                
                }
                

            }
            catch (Exception Err)
            {
                LogManager.WriteError("UIGroupBySetting.GridSelected_CellClick", Err);
            }
        }
        /// <summary>
        /// Sets the check state of every second-level node whose field code equals code, and
        /// unchecks every top-level table node on the way. AfterCheck is detached for the walk and
        /// restored in finally, so these programmatic changes do not change the document or rebuild
        /// the grid, and the handler is reattached even if a node cast or lookup throws.
        /// </summary>
        private void updateTreeCheckState(string code,bool check)
        {
            try
            {
                this.treeAvaliable .AfterCheck -=new TreeViewEventHandler(treeAvaliable_AfterCheck);
                foreach (SchemaNode nodeNote in treeAvaliable.Nodes)
                {
                    nodeNote.Checked = false;
                    foreach (SchemaNode nodeItem in nodeNote.Nodes)
                    {
                        if (nodeItem.Field.Code.Equals(code))
                        {
                            nodeItem.Checked = check;
                        }
                    }
                }
            
            }
            finally
            { 
            this.treeAvaliable .AfterCheck +=new TreeViewEventHandler(treeAvaliable_AfterCheck);
            }
        }
       
        /// <summary>
        /// Turns a tree check into a document change. Only Measure, MeasureCalc, Period and
        /// Dimension nodes may be checked; any other node, such as a table node, is unchecked at
        /// once. Unchecking removes the field's code from GroupColumns. Checking looks up the field
        /// by code across Document.Tables and adds the first match. Both paths end by rebuilding
        /// the grid and raising OnChangeSetting.
        /// </summary>
        void treeAvaliable_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                SchemaNode selectedNode = e.Node as SchemaNode;
                if (selectedNode == null) return;
                switch (selectedNode.Category)
                {
                    case enNodeType.Measure:
                    case enNodeType.MeasureCalc:
                    case enNodeType.Period:
                    case enNodeType.Dimension:
                        break;
                    default:
                        {
                            if (selectedNode.Checked)
                            {
                                // Unchecking here raises AfterCheck again; that second call also
                                // reaches this branch, finds Checked false and returns, so the
                                // loop stops after one extra call.
                                selectedNode.Checked = false;
                            }
                            return;
                        }
                }

                // Nodes without a field carry no code to group by, so nothing changes.
                if (selectedNode.Field == null) return;
                if (selectedNode.Checked == false )
                {
                    if (this.mDiagramControl.Document.GroupColumns.Contains(selectedNode.Field.Code))
                    {
                        this.mDiagramControl.Document.GroupColumns.RemoveKey(selectedNode.Field.Code);

                   
                    }

                }
                else
                {
                    bool find=false;
                    // The field stored in the document's table is added, not the node's own Field
                    // object; the search stops at the first field with a matching code, using find
                    // to leave the outer loop as well.
                    foreach (TableInfo tbItem in this.mDiagramControl.Document.Tables)
                    {
                        find = false;
                        foreach (TableFieldInfo cItem in tbItem.Fields)
                        {
                            if (selectedNode.Field.Code.Equals(cItem.Code))
                            {
                                // A grouped field is taken out of sorting: its OrderBy is reset
                                // and its code is removed from SortColumns, keeping a column from
                                // being both grouped and sorted.
                                cItem.OrderBy = enOrderBy.NoSort;
                                this.mDiagramControl.Document.GroupColumns.Add(cItem);

                                if (this.mDiagramControl.Document.SortColumns.Contains(cItem.Code))
                                {
                                    this.mDiagramControl.Document.SortColumns.RemoveKey(cItem.Code);

                                }


                            
                            
                                find = true;
                                break;
                            }
                        }
                        if (find)
                        {
                            break;
                        }
                    }
                
                
                }

                // Only the grid is rebuilt; rebuilding the tree here would replace the node whose
                // event is still being handled.
                this.readSelected();
               this.NofityOnChangeSetting();

             }
            catch (Exception Err)
            {
                QueryBuilder.Diagram.Core.LogManager.WriteError("UIGroupBySetting.treeAvaliable_AfterCheck", Err);
            }
       }
        /// <summary>
        /// Double-clicking a groupable field node flips its check state; the resulting AfterCheck
        /// does the document update, so this handler only toggles.
        /// </summary>
        void treeAvaliable_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                SchemaNode selectedNode = e.Node as SchemaNode;
                if (selectedNode == null) return;
                switch (selectedNode.Category)
                {
                    case enNodeType.Measure:
                    case enNodeType.MeasureCalc:
                    case enNodeType.Period:
                    case enNodeType.Dimension:
                        break;
                    default:
                        {
                            return;
                        }
                }

                if (selectedNode.Field == null) return;
                selectedNode.Checked = !selectedNode.Checked;



            }
            catch (Exception Err)
            {
                QueryBuilder.Diagram.Core.LogManager.WriteError("UIGroupBySetting.treeAvaliable_NodeMouseDoubleClick", Err);
            }
        }
        
        /// <summary>
        /// Applies an aggregate picked in the GROUP_TYPE combo column to the matching field in
        /// GroupColumns. The cell text is trimmed and upper-cased before matching, so "Sum" and "
        /// sum " both select Sum. Rows whose code is no longer in GroupColumns are ignored.
        /// </summary>
        void GridSelected_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {

            try
            {
                DataGridViewColumn column = GridSelected.Columns[e.ColumnIndex];
                if ("GROUP_TYPE".Equals(column.DataPropertyName))
                {
                    DataRowView rowView = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;

                    string summfunc = Convert.ToString(rowView["GROUP_TYPE"]).Trim().ToUpper();
                    string tableCode = Convert.ToString(rowView["FILED_CODE"]);
                    if (this.mDiagramControl.Document.GroupColumns.Contains(tableCode))
                    {
                        TableFieldInfo tbField = this.mDiagramControl.Document.GroupColumns[tableCode];


                        // Sum and Average are kept only for Measure and MeasureCalc fields; for
                        // any other type the function becomes Count and the cell is rewritten to
                        // Count. For example, choosing Average on a Dimension field leaves
                        // GroupFunction Count and the grid showing Count. Text matching none of
                        // the five cases leaves GroupFunction unchanged but still notifies.
                        switch (summfunc)
                        {
                            case "SUM":
                                if (tbField.DataType == enDataType.Measure || tbField.DataType == enDataType.MeasureCalc)
                                {
                                    tbField.GroupFunction = enGroupFunc.Sum;
                                }
                                else
                                {
                                    tbField.GroupFunction = enGroupFunc.Count;
                                    rowView["GROUP_TYPE"] = "Count";
                                }
                                break;
                            case "AVERAGE":
                                if (tbField.DataType == enDataType.Measure || tbField.DataType == enDataType.MeasureCalc)
                                {
                                    tbField.GroupFunction = enGroupFunc.Avg;
                                }
                                else
                                {
                                    tbField.GroupFunction = enGroupFunc.Count;
                                    rowView["GROUP_TYPE"] = "Count";
                                }
                                break;
                            case "COUNT":
                                tbField.GroupFunction = enGroupFunc.Count;
                                break;
                            case "MAX":
                                tbField.GroupFunction = enGroupFunc.Max;
                                break;
                            case "MIN":
                                tbField.GroupFunction = enGroupFunc.Min;
                                break;

                        }
                        this.NofityOnChangeSetting();
                    }


                }
            }
            catch (Exception Err)
            {
                LogManager.WriteError("UIGroupBySetting.GridSelected_CellValueChanged", Err);
            }
        
        }

        #endregion
        #region
        /// <summary>
        /// Setting the diagram detaches the handler from the previous one, reads the new document
        /// and then subscribes, so assigning the same diagram twice still leaves one subscription.
        /// Assigning null detaches and leaves the current tree and grid as they are.
        /// </summary>
        public DiagramControl DiagramControl
        {
            get { return mDiagramControl; }
            set 
            {
                if (mDiagramControl != null)
                {
                    mDiagramControl.OnFieldStateChange -= new EventHandler<TableFieldInfoStatusChangeEventArgs>(mDiagramControl_OnFieldStateChange);
                
                }
                mDiagramControl = value;
                if (mDiagramControl != null)
                {
                    this.ReadDocument();
                    mDiagramControl.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(mDiagramControl_OnFieldStateChange);
                
                }
            }
        }

        /// <summary>
        /// When auto grouping is on, each newly checked field of type Measure (MeasureCalc is not
        /// included) that is neither sorted nor already grouped gets Sum and is added to
        /// GroupColumns. The view is then rebuilt whether or not anything was added;
        /// OnChangeSetting is not raised from here.
        /// </summary>
        void mDiagramControl_OnFieldStateChange(object sender, TableFieldInfoStatusChangeEventArgs e)
        {
            try
            {
                if (this.chkDefaultGroupBy.Checked)
                {
                    foreach(TableFieldInfo field in e.TableFields) {
                        if (field.Checked)
                        {
                            if (this.mDiagramControl.Document.SortColumns.Contains(field.Code)) continue;
                            if (this.mDiagramControl.Document.GroupColumns.Contains(field.Code)) continue;


                            if (field.DataType == enDataType.Measure)
                            {
                                field.GroupFunction = enGroupFunc.Sum;
                                this.mDiagramControl.Document.GroupColumns.Add(field);

                            }
                        }
                    }
                    this.ReadDocument();
                }
            }
            catch (Exception Err)
            {
                LogManager.WriteError("UIGroupBySetting.mDiagramControl_OnFieldStateChange", Err);
            }
        
        }
        /// <summary>
        /// Order matters: both lists are rebuilt before the check box is set. Setting it to a new
        /// value raises CheckStateChanged, which when true may add measures and call ReadDocument
        /// again; on that second pass the value already matches, so no further event follows.
        /// </summary>
        public void ReadDocument()
        {
            readAvaliable();
            readSelected();
            this.chkDefaultGroupBy.Checked = this.mDiagramControl.Document.UseAutoGroupInSQL;
        }
        private const int IMG_FOLDER_CLOSE = 9;
        private const int IMG_FOLDER_OPEN = 10;

        /// <summary>
        /// Rebuilds the tree from scratch. A table label is its Name, with the Description appended
        /// in parentheses when present and different: Name ORDERS with Description Orders gives
        /// "ORDERS (Orders)". Dataview tables show as views and unknown types as tables. Under each
        /// table only checked fields that are not sort columns are listed, so a sort column can
        /// never be picked for grouping here.
        /// </summary>
        private void readAvaliable()
        {
            try
            {
                treeAvaliable.BeginUpdate();
                treeAvaliable.Nodes.Clear();

                SchemaNode schemaNode;

                SchemaNode nodeTable;

                string codeViewName = "";
                foreach (TableInfo t in this.mDiagramControl.Document.Tables)
                {
                    codeViewName = t.Name;
                    if (!string.IsNullOrEmpty(t.Description) && !t.Description.Equals(codeViewName))
                    {
                        codeViewName += string.Format(" ({0})", t.Description);
                    }
                    switch (t.TableType)
                    {
                        case enTableType.Table:
                            nodeTable = new SchemaNode(enNodeType.Table, t.Code, codeViewName, t);

                            break;
                        case enTableType.View:
                            nodeTable = new SchemaNode(enNodeType.View, t.Code, codeViewName, t);

                            break;
                        case enTableType.Synonym:
                            nodeTable = new SchemaNode(enNodeType.Synonym, t.Code, codeViewName, t);

                            break;
                        case enTableType.Dataview:
                            nodeTable = new SchemaNode(enNodeType.View, t.Code, codeViewName, t);

                            break;
                        case enTableType.Unknow:
                        default:
                            nodeTable = new SchemaNode(enNodeType.Table, t.Code, codeViewName, t);
                            break;
                    }
                    treeAvaliable.Nodes.Add(nodeTable);

                    foreach (TableFieldInfo tfi in t.Fields)
                    {
                        if (tfi.Checked)
                        {

                            if (this.mDiagramControl.Document.SortColumns.Contains(tfi.Code)) continue;

                            codeViewName = tfi.Name;
                            if (!string.IsNullOrEmpty(tfi.Description) && !tfi.Description.Equals(codeViewName))
                            {
                                codeViewName += string.Format(" ({0})", tfi.Description);
                            }
                            // Field data type decides the node type, and through it whether
                            // AfterCheck accepts checks; any type other than Period, Measure or
                            // MeasureCalc is treated as Dimension.
                            switch (tfi.DataType)
                            {
                                case enDataType.Period:
                                    schemaNode = new SchemaNode(enNodeType.Period, tfi.Code, codeViewName, tfi);
                                    break;
                                case enDataType.Measure:
                                    schemaNode = new SchemaNode(enNodeType.Measure, tfi.Code, codeViewName, tfi);
                                    break;
                                case enDataType.MeasureCalc:
                                    schemaNode = new SchemaNode(enNodeType.MeasureCalc, tfi.Code, codeViewName, tfi);
                                    break;
                                case enDataType.Dimension:
                                default:
                                    schemaNode = new SchemaNode(enNodeType.Dimension, tfi.Code, codeViewName, tfi);
                                    break;
                            }
                            // The check state is set before the node is added to the tree; a node
                            // outside a TreeView changes state without raising AfterCheck, so
                            // loading does not alter the document.
                            if (this.mDiagramControl.Document.GroupColumns.Contains(tfi.Code))
                            {
                                schemaNode.Checked = true;
                            }
                            else
                            {
                                schemaNode.Checked = false;
                            }
                            nodeTable.Nodes.Add(schemaNode);
                        }
                    }
                    // Tables left with no listed fields are removed so the tree shows only tables
                    // that have something to group; the rest are expanded.
                    if (nodeTable.Nodes.Count < 1)
                    {
                        treeAvaliable.Nodes.Remove(nodeTable);
                    }
                    else {
                        nodeTable.Expand();
                    }
                }

            }
            catch (Exception Err)
            {
                LogManager.WriteError("UIGroupBySetting.readAvaliable", Err);
            }
            finally
            {
                // EndUpdate runs in finally so the tree resumes drawing even when building fails
                // part way.
                treeAvaliable.EndUpdate();
            }
        }
        /// <summary>
        /// Rebuilds the grid from the checked fields in Document.GroupColumns. The DataTable column
        /// names match the DataPropertyName of the designer's columns, and AutoGenerateColumns is
        /// off, so only those five columns appear. The grid is rebound to a new view on every call,
        /// so any row edits not already written to the document are discarded.
        /// </summary>
        private void readSelected()
        {
            try
            {


                DataTable table = new DataTable();
                GridSelected.AutoGenerateColumns = false;

                table = new DataTable();
                table.Columns.Add("CHECK", typeof(bool));
                table.Columns.Add("IMAGE", typeof(Bitmap));
                table.Columns.Add("NAME", typeof(string));
                table.Columns.Add("FILED_CODE", typeof(string));
                table.Columns.Add("GROUP_TYPE", typeof(string));

                

               

                if (this.mDiagramControl.Document.GroupColumns != null)
                {
                    DataRow row;
                    foreach (TableFieldInfo  item in this.mDiagramControl.Document.GroupColumns)
                    {
                        if (item.Checked)
                        {

                        

                        row = table.NewRow();
                        row["CHECK"] = true;

                        // The name shown is "[table].[field]", each part preferring Description
                        // over Name: a parent with empty Description and Name ORDERS and a field
                        // described as Amount gives "[ORDERS].[Amount]".
                        row["NAME"] = string.Format("[{0}].[{1}]",string.IsNullOrEmpty (item.Parent.Description)?item.Parent.Name:item.Parent.Description,
                            string.IsNullOrEmpty(item.Description)?item.Name:item.Description );

                        row["FILED_CODE"] = item.Code;


                        // These strings are the items of the Aggregate combo column; a value
                        // outside that list would not be a valid choice in the cell. Any function
                        // not listed here shows as Sum.
                        switch (item.GroupFunction)
                        {
                            case enGroupFunc.Avg:
                                row["GROUP_TYPE"] = "Average";
                                break;
                            case enGroupFunc.Count:
                                row["GROUP_TYPE"] = "Count";
                                break;
                            case enGroupFunc.Min:
                                row["GROUP_TYPE"] = "Min";
                                break;
                            case enGroupFunc.Max:
                                row["GROUP_TYPE"] = "Max";
                                break;
                            case enGroupFunc.Sum:
                            default:
                                row["GROUP_TYPE"] = "Sum";
                                break;

                        }
                        // MeasureCalc falls to the default branch and shows the Dimension icon.
                        switch(item.DataType)
                        {
                           case enDataType.Period:
                              row["IMAGE"] = QueryBuilderControl.Properties.Resources.Period;
                           break;
                           case enDataType.Measure:
                              row["IMAGE"] =  QueryBuilderControl.Properties.Resources.Measure;
                           break;
                           case enDataType.Dimension:
                              default:
                              row["IMAGE"] = QueryBuilderControl.Properties.Resources.Dimension;
                           break;
                        }
                        
                        table.Rows.Add(row);
                        }
                    }
                }

                // ClearSelection keeps the first row from being highlighted after each rebind.
                GridSelected.DataSource = table.DefaultView;
                GridSelected.ClearSelection();

            }
            catch (Exception Err)
            {
                LogManager.WriteError("UIGroupBySetting.readSelected", Err);
            }
        }
        #endregion

        /// <summary>
        /// Checking the box turns on auto grouping in the document and adds every checked,
        /// unsorted, ungrouped Measure field with Sum; the view is rebuilt and listeners are
        /// notified only if at least one field was added. Unchecking only clears the document flag
        /// and keeps any group columns already added.
        /// </summary>
        private void chkDefaultGroupBy_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkDefaultGroupBy.Checked)
                {
                    bool aaa = false;
                    this.mDiagramControl.Document.UseAutoGroupInSQL = true;
                    foreach (TableInfo tb in this.mDiagramControl.Document.Tables)
                    {
                        foreach (TableFieldInfo fi in tb.Fields)
                        {
                            if (fi.Checked)
                            {

                                if (this.mDiagramControl.Document.SortColumns.Contains(fi.Code)) continue;
                                if (this.mDiagramControl.Document.GroupColumns.Contains(fi.Code)) continue;


                                if (fi.DataType == enDataType.Measure)
                                {
                                    fi.GroupFunction = enGroupFunc.Sum;
                                    this.mDiagramControl.Document.GroupColumns.Add(fi);
                                    aaa = true;
                                }
                            }
                        }
                    }

                    if (aaa)
                    {
                        this.ReadDocument();
                        this.NofityOnChangeSetting();
                     }

                }
                // Written on both paths so the document flag follows the box when it is unchecked
                // too.
                this.mDiagramControl.Document.UseAutoGroupInSQL = chkDefaultGroupBy.Checked ;
            }
            catch (Exception Err)
            {
                LogManager.WriteError("UIGroupBySetting.chkDefaultGroupBy_CheckStateChanged", Err);
            }
        }

        /// <summary>
        /// Empties GroupColumns entirely, leaving sort columns alone, then rebuilds the tree and
        /// grid and notifies listeners.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                this.mDiagramControl.Document.GroupColumns.Clear();

                this.ReadDocument();
                this.NofityOnChangeSetting();
            }
            catch (Exception Err)
            {
                QueryBuilder.Diagram.Core.LogManager.WriteError("UIGroupBySetting.btnClear_Click", Err);
            }
        }
        /// <summary>
        /// Raised after user edits that change the grouping; plain rebuilds through ReadDocument do
        /// not raise it.
        /// </summary>
        public event EventHandler<EventArgs> OnChangeSetting;
        /// <summary>
        /// With no subscribers the event is null and nothing is raised.
        /// </summary>
        private void NofityOnChangeSetting()
        {
            if (OnChangeSetting != null)
            {

                OnChangeSetting(this, new EventArgs());
            }
        }
       

        
    }
}
