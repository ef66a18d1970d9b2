/*
 * Edits the joins of one diagram table in a modal dialog, along with the table's alias and driving
 * weight. On Load, the caller-set Table and Diagram fill the combos, the From field tree and a
 * DataTable of the table's links bound to FJoinList. Links where this table is the target side are
 * turned around, so every row reads from this table outward. Clicking a row copies its values into
 * the trees and combos under the mBeginUpdated flag; checking a field or changing the operator or
 * join type writes back into the selected row through btnUpdate_Click. Nothing touches the diagram
 * until OK, when updateLinkList replays the DataTable's added, deleted and modified rows as
 * RemoveLink and AddLink calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
    public partial class frmJoinSetting : Form
    {
        /// <summary>
        /// True only while FJoinList_CellClick pushes a row's values into the trees and combos.
        /// Every write-back handler returns early while it is set, so loading a row never rewrites
        /// that row.
        /// </summary>
        private bool mBeginUpdated = false;
        /// <summary>
        /// Set once Load has finished its setup, so a later Load on the same instance does not
        /// rebuild the grid and drop rows that have not been applied yet.
        /// </summary>
        private bool mIsLoaded = false;

        /// <summary>
        /// The table whose joins are edited. It must be set before the form loads, since Load reads
        /// its name, fields and links.
        /// </summary>
        public TableInfo Table { get; set; }
        /// <summary>
        /// Supplies the document used for table and field lookups and for the AddLink and
        /// RemoveLink calls. It is also required before Load.
        /// </summary>
        public DiagramControl Diagram { get; set; }

        public frmJoinSetting()
        {
            this.InitializeComponent();

            // These handlers are attached after InitializeComponent, so nothing the designer sets
            // fires them. Both trees share one AfterCheck handler, so the From and To trees follow
            // the same single-check rule.
            this.Load += new EventHandler(frmJoinSetting_Load);
            this.FJoinList.CellClick += new DataGridViewCellEventHandler(FJoinList_CellClick);
            this.cboToTable.SelectedIndexChanged += new EventHandler(cboToTable_SelectedIndexChanged);
            this.treeFromFields.AfterCheck += new TreeViewEventHandler(treeFromFields_AfterCheck);
            this.treeToFields.AfterCheck += new TreeViewEventHandler(treeFromFields_AfterCheck);
            this.cboJoinType.SelectedIndexChanged += new EventHandler(cboJoinType_SelectedIndexChanged);
            this.cboInputOperator.SelectedIndexChanged += new EventHandler(cboInputOperator_SelectedIndexChanged);
        }

        private void cboInputOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.mBeginUpdated)
                return;
            // A new operator choice is written into the selected row at once. btnUpdate_Click does
            // nothing when no row is selected or when a side has no checked field.
            this.btnUpdate_Click(null, null);
        }
        private void cboJoinType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.mBeginUpdated)
                return;
            // The same applies to the join type, which btnUpdate_Click also copies to every row
            // that joins the same target table.
            this.btnUpdate_Click(null, null);
        }

        /// <summary>
        /// Makes each field tree behave like a single-choice list, then writes the checked pair
        /// back into the selected row.
        /// </summary>
        private void treeFromFields_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (this.mBeginUpdated)
                    return;

                // The handlers are detached first because unchecking the other nodes below raises
                // AfterCheck again, and each of those events would otherwise re-enter this method.
                // The finally block attaches them again.
                this.treeFromFields.AfterCheck -= new TreeViewEventHandler(treeFromFields_AfterCheck);
                this.treeToFields.AfterCheck -= new TreeViewEventHandler(treeFromFields_AfterCheck);

                // Unchecking a node only clears it; the row keeps its old field until another node
                // is checked.
                if (e.Node.Checked == false)
                    return;

                TreeView tree = sender as TreeView;

                if (tree != null)
                {
                    // Only top-level nodes are scanned, which covers every node that initFromTree
                    // and initToTree add.
                    foreach (FieldNode node in tree.Nodes)
                    {
                        if (node != e.Node && node.Checked == true)
                            node.Checked = false;
                    }
                }

                // At this point only the clicked node is checked among the sender tree's top-level
                // nodes.
                this.btnUpdate_Click(null, null);
            }
            catch
            { }
            finally
            {
                // When the early mBeginUpdated return was taken, the handlers were never detached,
                // so attaching them here would subscribe them twice.
                if (this.mBeginUpdated == false)
                {
                    this.treeFromFields.AfterCheck += new TreeViewEventHandler(treeFromFields_AfterCheck);
                    this.treeToFields.AfterCheck += new TreeViewEventHandler(treeFromFields_AfterCheck);
                }
            }
        }

        private void cboToTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change of target table rebuilds the To tree with nothing checked. This also runs
            // when initCombo binds the combo and when a row click selects that row's target table.
            this.initToTree("");
        }

        private void FJoinList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks report -1 for the row or column and are ignored.
                if (e.ColumnIndex < 0 || e.RowIndex < 0)
                    return;
                if ("IMAGE".Equals(this.FJoinList.Columns[e.ColumnIndex].DataPropertyName))
                {
                    // Clicking the delete image column removes the row through the bound DataView.
                    // A row loaded from the links stays in the DataTable as Deleted for
                    // updateLinkList, while a row added in this dialog simply disappears.
                    this.FJoinList.Rows.RemoveAt(e.RowIndex);
                    return;
                }
                // Raised before any control is touched, so the AfterCheck and SelectedIndexChanged
                // handlers fired below do not call btnUpdate_Click and overwrite the row being
                // loaded.
                this.mBeginUpdated = true;


                DataGridViewRow row = this.FJoinList.Rows[e.RowIndex];
                DataRowView drv = row.DataBoundItem as DataRowView;
                if (drv != null)
                {
                    string valueCode = drv["FROM_CODE"].ToString();
                    // Checks and selects the From field whose code matches the row's FROM_CODE,
                    // and unchecks every other field.
                    foreach (FieldNode node in this.treeFromFields.Nodes)
                    {
                        if (valueCode.Equals(node.Field.Code))
                        {
                            node.Checked = true;
                            this.treeFromFields.SelectedNode = node;
                        }
                        else
                        {
                            if (node.Checked)
                                node.Checked = false;
                        }
                    }
                    int index = 0;
                    int selectIndex = -1;

                    // Finds the To combo entry whose CODE is the row's target table. If none
                    // matches, the combo keeps its current table.
                    valueCode = drv["TO_TABLE_CODE"].ToString();
                    foreach (Object item in this.cboToTable.Items)
                    {
                        if (item is DataRowView)
                        {
                            DataRowView drv2 = item as DataRowView;
                            if (valueCode.Equals(drv2["CODE"].ToString()))
                            {
                                selectIndex = index;
                            }
                        }
                        index++;
                    }
                    if (selectIndex >= 0)
                    {
                        // Changing the index fires cboToTable_SelectedIndexChanged, which rebuilds
                        // the To tree with nothing checked. The initToTree call at the end
                        // rebuilds it again with the row's field checked.
                        this.cboToTable.SelectedIndex = selectIndex;
                    }

                    // Selects the operator whose CODE equals the stored text. For example, a row
                    // holding ">=" selects index 3 from initCombo's order =, >, <, >=, <=.
                    valueCode = drv["OPERATOR_NAME"].ToString();
                    index = 0;
                    selectIndex = -1;
                    foreach (Object item in this.cboInputOperator.Items)
                    {
                        if (item is DataRowView)
                        {
                            DataRowView drv2 = item as DataRowView;
                            if (valueCode.Equals(drv2["CODE"].ToString()))
                            {
                                selectIndex = index;
                            }
                        }
                        index++;
                    }
                    if (selectIndex >= 0)
                    {
                        this.cboInputOperator.SelectedIndex = selectIndex;
                    }
                    valueCode = drv["OPERATOR_NAME"].ToString();
                    index = 0;
                    selectIndex = -1;
                    foreach (Object item in this.cboInputOperator.Items)
                    {
                        if (item is DataRowView)
                        {
                            DataRowView drv2 = item as DataRowView;
                            if (valueCode.Equals(drv2["CODE"].ToString()))
                            {
                                selectIndex = index;
                            }
                        }
                        index++;
                    }
                    if (selectIndex >= 0)
                    {
                        this.cboInputOperator.SelectedIndex = selectIndex;
                    }
                    valueCode = drv["JOIN_TYPE"].ToString();
                    // The indices 0, 1 and 2 rely on initCombo adding Inner, LeftOuter and
                    // RightOuter in that order. An unmatched value leaves the join type combo as
                    // it was.
                    if (valueCode.Equals(enJoinType.Inner.ToString()))
                    {
                        this.cboJoinType.SelectedIndex = 0;
                    }
                    else if (valueCode.Equals(enJoinType.LeftOuter.ToString()))
                    {
                        this.cboJoinType.SelectedIndex = 1;
                    }
                    else if (valueCode.Equals(enJoinType.RightOuter.ToString()))
                    {
                        this.cboJoinType.SelectedIndex = 2;
                    }
                    valueCode = drv["TO_CODE"].ToString();
                    // Runs last so the tree lists the target table chosen above, with the row's
                    // TO_CODE field checked.
                    initToTree(valueCode);
                }
            }
            catch
            { }
            finally
            {
                // Cleared even when a lookup throws, so later user edits still reach the row.
                this.mBeginUpdated = false;
            }

        }

        private void frmJoinSetting_Load(object sender, EventArgs e)
        {
            try
            {
                if (this.mIsLoaded == false)
                {
                    // Localized texts are set first, then the combos. Binding cboToTable already
                    // fills the To tree. Binding the operator and join type combos fires their
                    // handlers, which do nothing yet because the grid has no selected row.
                    this.initLocalization();
                    this.initCombo();
                    this.initDataGrid();
                    // initFromTree reads the grid's selection, which initDataGrid has just
                    // cleared, so no From field starts checked.
                    this.initFromTree();
                    this.lblTableName.Text = this.Table.Name;
                    this.tbxAlias.Text = this.Table.AliasCustom;
                    // The NumericUpDown keeps its default range of 0 to 100, so a weight outside
                    // that range throws. The catch logs it, and mIsLoaded stays false.
                    this.numberDrivingWeight.Value = this.Table.DrivingWeight;
                    this.mIsLoaded = true;
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged; the form still shows with whatever setup had finished.
                LogManager.WriteError("frmJoinSetting.Form_Load", ex);
            }
        }

        /// <summary>
        /// Maps the To combo selection to a document table by its CODE column. Returns null when
        /// nothing is selected, when the item is not a DataRowView, or when the code is not in the
        /// document.
        /// </summary>
        private TableInfo getToTable()
        {
            if (this.cboToTable.SelectedItem == null)
                return null;
            if (this.cboToTable.SelectedItem is DataRowView)
            {
                DataRowView drv = this.cboToTable.SelectedItem as DataRowView;
                String code = drv["CODE"].ToString();
                if (this.Diagram.Document.Tables.Contains(code))
                {
                    return this.Diagram.Document.Tables[code];
                }
            }
            return null;
        }


        #region init~

        /// <summary>
        /// Replaces the texts set in the designer with ResourceHelper lookups; it is called once
        /// from Load.
        /// </summary>
        private void initLocalization()
        {
            // Form
            this.Text = ResourceHelper.getString("Contraint", "Join Settings");

            this.tabPageJoin.Text = ResourceHelper.getString("TabContraint", "Joins");
            this.groupBoxJoinList.Text = ResourceHelper.getString("TabConstraintList", "Join List");
            this.btnNewLink.Text = ResourceHelper.getString("LANG_018", "Add");

            this.groupBoxFrom.Text = ResourceHelper.getString("LANG_026", "Table (From)");
            this.groupBoxTo.Text = ResourceHelper.getString("LANG_028", "Table (To)");
            this.groupBoxJoinType.Text = ResourceHelper.getString("LANG_007", "Join Type");

            this.tabPageBase.Text = ResourceHelper.getString("LANG_008", "Basic Information");

            this.labelTableName.Text = ResourceHelper.getString("LANG_024", "Table Name");
            this.labelAlias.Text = ResourceHelper.getString("LANG_010", "Alias");
            this.labelDrivingWeight.Text = ResourceHelper.getString("DrivingWeight", "Driving Weight");

            this.colFromField.HeaderText = ResourceHelper.getString("LANG_021", "From");
            this.colOperator.HeaderText = ResourceHelper.getString("LANG_022", "To");
            this.colToField.HeaderText = ResourceHelper.getString("LANG_015", "Operator");
            this.columnJoinType.HeaderText = ResourceHelper.getString("LANG_017", "Join Type");

            this.btnOk.Text = ResourceHelper.getString("LANG_032", "OK");
            this.btnCancel.Text = ResourceHelper.getString("LANG_019", "Cancel");
        }

        /// <summary>
        /// Binds four combos to small DataTables through their DefaultView, so each item is a
        /// DataRowView whose CODE column the other methods read.
        /// </summary>
        private void initCombo()
        {
            // from table
            DataTable table = new DataTable();
            table.Columns.Add("CODE", typeof(System.String));
            table.Columns.Add("NAME", typeof(System.String));

            // The From side offers only the edited table itself.
            table.Rows.Add(this.Table.Code, this.Table.Description);

            this.cboFromTable.DisplayMember = "NAME";
            this.cboFromTable.DataSource = table.DefaultView;
            if (this.cboFromTable.Items.Count > 0)
                this.cboFromTable.SelectedIndex = 0;

            // to Table
            table = new DataTable();
            table.Columns.Add("CODE", typeof(System.String));
            table.Columns.Add("NAME", typeof(System.String));

            foreach (TableInfo ti in this.Diagram.Document.Tables)
            {
                // Every other document table is a possible target; the edited table is skipped by
                // reference.
                if (this.Table == ti)
                    continue;
                table.Rows.Add(ti.Code, ti.Description);
            }
            this.cboToTable.DisplayMember = "NAME";
            // Binding fires SelectedIndexChanged, so the To tree is filled here with the fields of
            // the first listed table.
            this.cboToTable.DataSource = table.DefaultView;
            if (this.cboToTable.Items.Count > 0)
                this.cboToTable.SelectedIndex = 0;

            table = new DataTable();
            table.Columns.Add("CODE", typeof(System.String));
            table.Rows.Add("=");
            table.Rows.Add(">");
            table.Rows.Add("<");
            table.Rows.Add(">=");
            table.Rows.Add("<=");

            // CODE is both the value and the display member, so the combo's Text is the operator
            // string that btnUpdate_Click stores into rows.
            this.cboInputOperator.ValueMember = "CODE";
            this.cboInputOperator.DisplayMember = "CODE";
            this.cboInputOperator.DataSource = table.DefaultView;
            if (this.cboInputOperator.Items.Count > 0)
                this.cboInputOperator.SelectedIndex = 0;

            table = new DataTable();
            table.Columns.Add("CODE", typeof(System.String));
            // This row order fixes the indices 0 to 2 that FJoinList_CellClick selects by.
            table.Rows.Add(enJoinType.Inner.ToString());
            table.Rows.Add(enJoinType.LeftOuter.ToString());
            table.Rows.Add(enJoinType.RightOuter.ToString());

            this.cboJoinType.ValueMember = "CODE";
            this.cboJoinType.DisplayMember = "CODE";
            this.cboJoinType.DataSource = table.DefaultView;
            if (this.cboJoinType.Items.Count > 0)
                this.cboJoinType.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds the grid's DataTable. Its column names match the DataPropertyName values of the
        /// designer columns, and JOIN_CODE ties each row to its LinkInfo.
        /// </summary>
        private void initDataGrid()
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("OPERATOR_NAME", typeof(System.String));
            dataTable.Columns.Add("FROM_CODE", typeof(System.String));
            dataTable.Columns.Add("TO_CODE", typeof(System.String));
            dataTable.Columns.Add("FROM_NAME", typeof(System.String));
            dataTable.Columns.Add("TO_NAME", typeof(System.String));
            dataTable.Columns.Add("JOIN_CODE", typeof(System.String));
            dataTable.Columns.Add("JOIN_TYPE", typeof(System.String));
            dataTable.Columns.Add("FROM_TABLE_CODE", typeof(System.String));
            dataTable.Columns.Add("TO_TABLE_CODE", typeof(System.String));
            dataTable.Columns.Add("IMAGE", typeof(System.Drawing.Bitmap));

            DataRow dataRow = null;
            TableFieldInfo tparam1 = null, tparam2 = null;
            LinkInfo oldLink = null;

            foreach (LinkInfo sLinkInfo in this.Table.Links)
            {
                dataRow = dataTable.NewRow();

                tparam1 = null;
                tparam2 = null;

                // Links stored from this table are shown as they are.
                if (this.Table.Code.Equals(sLinkInfo.FromTableCode))
                {
                    // From Field
                    if (this.Table.Fields.Contains(sLinkInfo.FromFieldCode))
                    {
                        tparam1 = this.Table.Fields[sLinkInfo.FromFieldCode];
                    }
                    tparam2 = this.Diagram.Document.getTableFieldByCode(sLinkInfo.ToFieldCode);

                    dataRow["OPERATOR_NAME"] = sLinkInfo.Operator;
                    dataRow["JOIN_TYPE"] = sLinkInfo.JoinType.ToString();
                }
                else
                {
                    // Links stored from the other table are turned around, so this table's field
                    // always sits in the From column.
                    if (this.Table.Fields.Contains(sLinkInfo.ToFieldCode))
                    {
                        tparam1 = this.Table.Fields[sLinkInfo.ToFieldCode];
                    }
                    // To Field
                    tparam2 = this.Diagram.Document.getTableFieldByCode(sLinkInfo.FromFieldCode);

                    // Swapping sides mirrors the comparison: a stored B.x < A.y, viewed from A,
                    // becomes A.y > B.x. Equality and unknown operators are kept as they are.
                    switch (sLinkInfo.Operator)
                    {
                        case "=":
                            dataRow["OPERATOR_NAME"] = sLinkInfo.Operator;
                            break;
                        case "<":
                            dataRow["OPERATOR_NAME"] = ">";
                            break;
                        case ">":
                            dataRow["OPERATOR_NAME"] = "<";
                            break;
                        case ">=":
                            dataRow["OPERATOR_NAME"] = "<=";
                            break;
                        case "<=":
                            dataRow["OPERATOR_NAME"] = ">=";
                            break;
                        default:
                            dataRow["OPERATOR_NAME"] = sLinkInfo.Operator;
                            break;
                    }
                    // In the same way, a LeftOuter join seen from the other side becomes a
                    // RightOuter join, and the reverse; Inner is unchanged.
                    switch (sLinkInfo.JoinType)
                    {
                        case enJoinType.Inner:
                            dataRow["JOIN_TYPE"] = enJoinType.Inner.ToString();
                            break;
                        case enJoinType.LeftOuter:
                            dataRow["JOIN_TYPE"] = enJoinType.RightOuter.ToString();
                            break;
                        case enJoinType.RightOuter:
                            dataRow["JOIN_TYPE"] = enJoinType.LeftOuter.ToString();
                            break;
                    }
                }
                // A link whose field can't be found on either side is left out of the grid; its
                // prepared row is never added.
                if (tparam1 == null || tparam2 == null)
                    continue;

                dataRow["FROM_CODE"] = tparam1.Code;
                dataRow["TO_CODE"] = tparam2.Code;
                // Names are shown as [table].[field description].
                dataRow["FROM_NAME"] = string.Format("[{0}].[{1}]", tparam1.Parent.Name, tparam1.Description);
                dataRow["TO_NAME"] = string.Format("[{0}].[{1}]", tparam2.Parent.Name, tparam2.Description);
                dataRow["FROM_TABLE_CODE"] = tparam1.Parent.Code;
                dataRow["TO_TABLE_CODE"] = tparam2.Parent.Code;
                dataRow["JOIN_CODE"] = sLinkInfo.Code;
                dataRow["IMAGE"] = QueryBuilder.Diagram.Core.Properties.Resources.deleteButton_16;

                oldLink = sLinkInfo;
                dataTable.Rows.Add(dataRow);
            }
            // Marks every loaded row Unchanged, so GetChanges in updateLinkList later returns only
            // what the user did in this dialog.
            dataTable.AcceptChanges();
            this.FJoinList.DataSource = dataTable.DefaultView;
            // No row starts selected, so btnUpdate_Click has nothing to write until the user
            // clicks one.
            this.FJoinList.ClearSelection();
        }

        /// <summary>
        /// Lists every field of the edited table and checks the one named by the selected row's
        /// FROM_CODE, if a row is selected.
        /// </summary>
        private void initFromTree()
        {
            try
            {
                // Redraw is suspended while nodes are rebuilt. EndUpdate sits in the finally
                // block, so a failure can't leave the tree frozen.
                this.treeFromFields.BeginUpdate();
                this.treeFromFields.Nodes.Clear();
                FieldNode node = null;

                String fromCode = "";
                if (this.FJoinList.SelectedRows.Count > 0)
                {
                    DataGridViewRow row = this.FJoinList.Rows[this.FJoinList.SelectedRows[0].Index];
                    DataRowView drv = row.DataBoundItem as DataRowView;
                    if (drv != null)
                    {
                        fromCode = drv["FROM_CODE"].ToString();
                    }
                }

                foreach (TableFieldInfo field in this.Table.Fields)
                {
                    node = new FieldNode(field);
                    // Checked is set before the node joins the tree, so AfterCheck does not fire
                    // for it.
                    node.Checked = field.Code.Equals(fromCode);
                    this.treeFromFields.Nodes.Add(node);
                }
            }
            finally
            {
                this.treeFromFields.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the To tree from the table chosen in cboToTable, checking and selecting the
        /// field whose code equals code. An empty code checks nothing, and a missing target table
        /// leaves the tree empty.
        /// </summary>
        private void initToTree(string code)
        {
            try
            {
                // Null is treated as empty.
                if (code == null)
                    code = "";

                TableInfo ti = this.getToTable();

                this.treeToFields.BeginUpdate();
                this.treeToFields.Nodes.Clear();
                if (ti != null)
                {
                    FieldNode nodeSelect = null;
                    FieldNode node = null;
                    foreach (TableFieldInfo field in ti.Fields)
                    {
                        node = new FieldNode(field);
                        if (field.Code.Equals(code))
                        {
                            node.Checked = true;
                            nodeSelect = node;
                        }
                        this.treeToFields.Nodes.Add(node);
                    }
                    if (nodeSelect != null)
                    {
                        this.treeToFields.SelectedNode = nodeSelect;
                    }
                }
            }
            finally
            {
                this.treeToFields.EndUpdate();
            }
        }

        #endregion init~

        #region button~

        /// <summary>
        /// Appends an empty join row and selects it, so the next field checks fill it in.
        /// </summary>
        private void btnNewLink_Click(object sender, EventArgs e)
        {
            try
            {
                DataView dataView = this.FJoinList.DataSource as DataView;

                if (dataView != null)
                {
                    DataRow dr = dataView.Table.NewRow();
                    dr["FROM_CODE"] = "";
                    dr["TO_CODE"] = "";
                    dr["FROM_NAME"] = "";
                    dr["TO_NAME"] = "";
                    dr["OPERATOR_NAME"] = "=";
                    // The row takes the join type currently shown, before the combo is reset
                    // below.
                    dr["JOIN_TYPE"] = this.cboJoinType.Text;
                    dr["FROM_TABLE_CODE"] = "";
                    dr["TO_TABLE_CODE"] = "";
                    dr["IMAGE"] = QueryBuilder.Diagram.Core.Properties.Resources.deleteButton_16;
                    dataView.Table.Rows.Add(dr);

                    this.FJoinList.ClearSelection();
                    // Selecting the last grid row makes it the row that btnUpdate_Click writes
                    // into.
                    this.FJoinList.Rows[this.FJoinList.Rows.Count - 1].Selected = true;

                    FieldNode fieldNode = null;
                    // Clearing both trees raises AfterCheck for each unchecked node, but that
                    // handler returns on an unchecked node, so the new row is not written.
                    foreach (Object iNode in this.treeFromFields.Nodes)
                    {
                        fieldNode = (FieldNode)iNode;
                        if (fieldNode.Checked)
                            fieldNode.Checked = false;
                    }

                    foreach (Object iNode in this.treeToFields.Nodes)
                    {
                        fieldNode = (FieldNode)iNode;
                        if (fieldNode.Checked)
                            fieldNode.Checked = false;
                    }
                    // Resetting the combos can fire their handlers; with no checked fields,
                    // btnUpdate_Click returns without writing.
                    if (this.cboInputOperator.Items.Count > 0)
                        this.cboInputOperator.SelectedIndex = 0;
                    if (this.cboJoinType.Items.Count > 0)
                        this.cboJoinType.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("frmJoinSetting.btnNewLink_Click", ex);
            }
        }

        /// <summary>
        /// Writes the checked From and To fields, the operator and the join type into the selected
        /// row. It is called by the Modify button and by every field check and combo change.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Guards direct calls as well as the calls from the event handlers.
                if (this.mBeginUpdated == true)
                    return;
                if (this.FJoinList.SelectedRows.Count < 1)
                    return;

                DataRowView drv = this.FJoinList.Rows[this.FJoinList.SelectedRows[0].Index].DataBoundItem as DataRowView;

                if (drv != null)
                {
                    DataRowView tDrv;
                    TableFieldInfo tParam1 = null, tParam2 = null;
                    FieldNode fieldNode = null;
                    // Takes the first checked node in each tree; the AfterCheck handler keeps at
                    // most one top-level node checked.
                    foreach (Object iNode in this.treeFromFields.Nodes)
                    {
                        fieldNode = (FieldNode)iNode;
                        if (fieldNode.Checked)
                        {
                            tParam1 = fieldNode.Field;
                            break;
                        }
                    }
                    foreach (Object iNode in this.treeToFields.Nodes)
                    {
                        fieldNode = (FieldNode)iNode;
                        if (fieldNode.Checked)
                        {
                            tParam2 = fieldNode.Field;
                            break;
                        }
                    }

                    // Both sides are required; a half-filled row stays as it was.
                    if (tParam1 == null || tParam2 == null)
                        return;

                    // 존재하는 Join이 있으면 삭제 및 추가
                    DataView dv = this.FJoinList.DataSource as DataView;
                    if (dv != null)
                    {
                        // Walks from the bottom so RemoveAt doesn't shift rows still to be
                        // visited. The selected row's index is read again on each pass because
                        // deleting a row above it moves it up.
                        int rcnt = this.FJoinList.Rows.Count - 1;
                        while (rcnt >= 0)
                        {
                            if (rcnt == this.FJoinList.SelectedRows[0].Index)
                            {
                                rcnt--;
                                continue;
                            }
                            tDrv = this.FJoinList.Rows[rcnt].DataBoundItem as DataRowView;
                            // Any other row that joins the same From field to the same To field is
                            // removed, so each field pair appears at most once.
                            if (tParam1.Code.Equals(tDrv["FROM_CODE"].ToString()) && tParam2.Code.Equals(tDrv["TO_CODE"].ToString()))
                            {
                                this.FJoinList.Rows.RemoveAt(rcnt);
                            }
                            rcnt--;
                        }
                    }

                    LinkInfo tLink = new LinkInfo(tParam1, tParam2, enJoinType.Inner, false);

                    // BeginEdit and EndEdit make these assignments a single edit of the row,
                    // leaving it Modified, or still Added, for GetChanges.
                    drv.BeginEdit();
                    drv["FROM_CODE"] = tParam1.Code;
                    drv["TO_CODE"] = tParam2.Code;
                    drv["FROM_NAME"] = string.Format("[{0}].[{1}]", tParam1.Parent.Name, tParam1.Description);
                    drv["TO_NAME"] = string.Format("[{0}].[{1}]", tParam2.Parent.Name, tParam2.Description);
                    drv["FROM_TABLE_CODE"] = tParam1.Parent.Code;
                    drv["TO_TABLE_CODE"] = tParam2.Parent.Code;
                    drv["OPERATOR_NAME"] = this.cboInputOperator.Text;
                    drv["JOIN_TYPE"] = this.cboJoinType.Text;
                    drv.EndEdit();

                    if (dv != null)
                    {
                        foreach (DataRowView sDrv in dv)
                        {
                            // Every row that joins the same target table gets the chosen join
                            // type. For example, making one join to table B LeftOuter turns every
                            // join to B into LeftOuter.
                            if (tParam2.Parent.Code.Equals(sDrv["TO_TABLE_CODE"].ToString()))
                            {
                                sDrv.BeginEdit();
                                sDrv["JOIN_TYPE"] = this.cboJoinType.Text;
                                sDrv.EndEdit();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("frmJoinSetting.btnUpdate_Click", ex);
            }
        }

        /// <summary>
        /// Applies the grid's pending changes to the diagram, then stores the alias and driving
        /// weight. It is called only from btnOk_Click.
        /// </summary>
        private void updateLinkList()
        {
            try
            {
                DataView dataView = this.FJoinList.DataSource as DataView;
                if (dataView == null)
                    return;
                DataTable dataTable = dataView.Table;




                TableFieldInfo fromField;
                TableFieldInfo toField;
                enJoinType joinType;
                LinkInfo linkInfo;
                TableInfo toTable;
                string linkCode;

                // GetChanges returns a copy holding only Added, Modified and Deleted rows, or null
                // when nothing changed.
                DataTable changedTable = dataTable.GetChanges();

                if (changedTable != null)
                {
                    foreach (DataRow row in changedTable.Rows)
                    {
                        switch (row.RowState)
                        {
                            case DataRowState.Added:
                                fromField = this.Diagram.Document.getTableFieldByCode(row["FROM_CODE"].ToString());
                                toField = this.Diagram.Document.getTableFieldByCode(row["TO_CODE"].ToString());
                                // Enum.Parse throws on text that is not an enJoinType name. Any
                                // exception ends the method in the catch, skipping the remaining
                                // rows, UpdateLinks, and the alias and weight writes.
                                joinType = (enJoinType)Enum.Parse(typeof(enJoinType), row["JOIN_TYPE"].ToString());
                                // If either field lookup returns null, the row creates no link.
                                if (fromField != null && toField != null)
                                {
                                    linkInfo = this.Diagram.AddLink(fromField, toField, joinType, true, false);
                                    if (linkInfo != null)
                                    {
                                        // The operator is set on the new link after AddLink
                                        // returns.
                                        linkInfo.Operator = row["OPERATOR_NAME"].ToString();
                                    }
                                }
                                break;
                            case DataRowState.Deleted:
                            case DataRowState.Detached:
                                // A deleted row has no Current version, so its link code is read
                                // from the Original version.
                                linkCode = row["JOIN_CODE", DataRowVersion.Original].ToString();
                                if (this.Table.Links.Contains(linkCode))
                                {
                                    linkInfo = this.Table.Links[linkCode];
                                    if (linkInfo.ToTableCode == this.Table.Code)
                                    {
                                        if (this.Diagram.Document.Tables.Contains(linkInfo.ToTableCode))
                                        {
                                            toTable = this.Diagram.Document.Tables[linkInfo.ToTableCode];
                                            if (toTable.Links.Contains(linkCode))
                                            {
                                                linkInfo = toTable.Links[linkCode];
                                            }
                                        }
                                    }
                                    // RemoveLink receives this table and the link found under the
                                    // row's JOIN_CODE. A code that is no longer in this table's
                                    // links is skipped.
                                    this.Diagram.RemoveLink(this.Table, linkInfo);
                                }

                                break;
                            // A modified row is applied as a removal of its old link followed by a
                            // fresh AddLink built from the row's current values.
                            case DataRowState.Modified:
                                linkCode = row["JOIN_CODE"].ToString();
                                if (this.Table.Links.Contains(linkCode))
                                {
                                    linkInfo = this.Table.Links[linkCode];
                                    if (linkInfo.ToTableCode == this.Table.Code)
                                    {
                                        if (this.Diagram.Document.Tables.Contains(linkInfo.ToTableCode))
                                        {
                                            toTable = this.Diagram.Document.Tables[linkInfo.ToTableCode];
                                            if (toTable.Links.Contains(linkCode))
                                            {
                                                linkInfo = toTable.Links[linkCode];
                                            }
                                        }
                                    }
                                    this.Diagram.RemoveLink(this.Table, linkInfo);
                                }

                                // The new link is always built with this table's field as From,
                                // which matches the turned-around operator and join type shown in
                                // the grid.
                                fromField = this.Diagram.Document.getTableFieldByCode(row["FROM_CODE"].ToString());
                                toField = this.Diagram.Document.getTableFieldByCode(row["TO_CODE"].ToString());
                                joinType = (enJoinType)Enum.Parse(typeof(enJoinType), row["JOIN_TYPE"].ToString());
                                if (fromField != null && toField != null)
                                {
                                    linkInfo = this.Diagram.AddLink(fromField, toField, joinType, true, false);
                                    if (linkInfo != null)
                                    {
                                        linkInfo.Operator = row["OPERATOR_NAME"].ToString();
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    // The table's shape is asked to refresh its links only when some row changed.
                    this.Table.Shape.UpdateLinks();
                }
                // The alias and weight are saved on every OK, whether or not they changed.
                this.Table.AliasCustom = this.tbxAlias.Text;
                this.Table.DrivingWeight = (int)this.numberDrivingWeight.Value;
            }
            catch (Exception ex)
            {
                LogManager.WriteError("frmJoinSetting.updateLinkList", ex);
            }
        }

        #endregion button~

        #region Ok/Cancel Event

        /// <summary>
        /// 확인 버튼 이벤트
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The diagram is changed only here; until then every edit lives in the grid's
            // DataTable. Setting DialogResult afterwards closes the dialog when it is shown
            // modally.
            this.updateLinkList();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 취소 버튼 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing has been applied at this point, so closing discards all grid edits as well
            // as the alias and weight fields.
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion Ok/Cancel Event
    }
}
