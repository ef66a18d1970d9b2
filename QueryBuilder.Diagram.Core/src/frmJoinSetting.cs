/*
 * Provides a dialog for editing the joins of one table in a diagram. On load it fills the combos
 * and the join grid, then builds the From field tree. Rows of the grid live in a local DataTable:
 * clicking a row copies it into the editors, and editing the trees, operator or join type writes
 * back into the selected row through updateLinkItem. The flag mBeginUpdated is shared by all
 * handlers so that copying a row into the editors does not write it straight back. Only OK turns
 * the table's added, modified and deleted rows into AddLink and RemoveLink calls on the diagram;
 * Cancel leaves the diagram as it was.
 */
using QueryBuilder.Diagram.Info;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using QueryBuilder.Diagram.Core.Properties;

namespace QueryBuilder.Diagram.Core {
    public partial class frmJoinSetting : Form {
        /// <summary>
        /// True while FJoinList_CellClick pushes a grid row into the trees and combos; every
        /// handler that would call updateLinkItem checks it first, so the programmatic changes are
        /// not copied back into the row being read.
        /// </summary>
        private bool mBeginUpdated = false;
        /// <summary>
        /// Guards the load sequence so the combos, grid and From tree are built only once per form
        /// instance.
        /// </summary>
        private bool mIsLoaded = false;
        /// <summary>
        /// The table whose links are edited; its fields fill the From tree and it is the only entry
        /// of the From combo. Must be set before the form loads.
        /// </summary>
        public TableInfo Table { get; set; }
        /// <summary>
        /// Supplies the document's tables and field lookup, and performs the actual AddLink and
        /// RemoveLink calls when OK is pressed. Must be set before the form loads.
        /// </summary>
        public DiagramControl Diagram { get; set; }

        public frmJoinSetting() {
            InitializeComponent();

            this.Load += new EventHandler(frmJoinSetting_Load);

            this.FJoinList.CellClick += new DataGridViewCellEventHandler(FJoinList_CellClick);
            this.cboToTable.SelectedIndexChanged += new EventHandler(cboToTable_SelectedIndexChanged);
            this.treeFromFields.AfterCheck += new TreeViewEventHandler(treeFromFields_AfterCheck);
            // Both trees share one AfterCheck handler, which works on whichever tree raised the
            // event through its sender.
            this.treeToFields.AfterCheck += new TreeViewEventHandler(treeFromFields_AfterCheck);

            this.cboJoinType.SelectedIndexChanged += new EventHandler(cboJoinType_SelectedIndexChanged);
            this.cboInputOperator.SelectedIndexChanged += new EventHandler(cboInputOperator_SelectedIndexChanged);
        }

        /// <summary>
        /// Writes the new operator into the selected row and enables the SQL editor only for the
        /// "SQL" operator, because only that operator uses the free expression in tbxExpression.
        /// </summary>
        private void cboInputOperator_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.mBeginUpdated) return;
            this.updateLinkItem();

            if (this.cboInputOperator.Text == "SQL") {
                this.btnEditSQL.Enabled = true;
            }
            else {
                this.btnEditSQL.Enabled = false;
            }
        }

        private void cboJoinType_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.mBeginUpdated) return;
            this.updateLinkItem();
        }

        /// <summary>
        /// Keeps at most one top-level node checked per tree and then stores the checked fields
        /// into the selected row. The handler detaches itself from both trees first, so the
        /// unchecks it makes below do not re-enter it.
        /// </summary>
        private void treeFromFields_AfterCheck(object sender, TreeViewEventArgs e) {
            try {
                if (this.mBeginUpdated) return;
                this.treeFromFields.AfterCheck -= new TreeViewEventHandler(treeFromFields_AfterCheck);
                this.treeToFields.AfterCheck -= new TreeViewEventHandler(treeFromFields_AfterCheck);

                // make sure only one item will be checked in same tree.
                if (e.Node.Checked == false) return;

                TreeView tv = sender as TreeView;
                if (tv != null) {
                    foreach (FieldNode f in tv.Nodes) {
                        if (f != e.Node && f.Checked) {
                            f.Checked = false;
                        }
                    }
                }
                this.updateLinkItem();
            }
            catch { }
            finally {
                // Reattaching is skipped while mBeginUpdated is set, since in that case the early
                // return happened before the handler was detached.
                if (this.mBeginUpdated == false) {
                    this.treeFromFields.AfterCheck += new TreeViewEventHandler(treeFromFields_AfterCheck);
                    this.treeToFields.AfterCheck += new TreeViewEventHandler(treeFromFields_AfterCheck);
                }
            }
        }

        /// <summary>
        /// Rebuilds the To tree for the newly chosen table with nothing checked;
        /// FJoinList_CellClick calls initToTree again afterwards to check the row's field.
        /// </summary>
        private void cboToTable_SelectedIndexChanged(object sender, EventArgs e) {
            this.initToTree("");
        }

        /// <summary>
        /// A click on the image column deletes that row; a click on any other cell loads the row
        /// into the trees and combos so it can be edited.
        /// </summary>
        private void FJoinList_CellClick(object sender, DataGridViewCellEventArgs e) {
            try {
                if (e.ColumnIndex < 0 || e.RowIndex < 0) return;

                if ("IMAGE".Equals(this.FJoinList.Columns[e.ColumnIndex].DataPropertyName)) {
                    // Removing through the bound grid marks a loaded row as Deleted in the
                    // DataTable, which updateLinkList later reads; a row added in this session
                    // simply disappears.
                    this.FJoinList.Rows.RemoveAt(e.RowIndex);
                    return;
                }

                // Set before any editor changes, so the combo and tree events raised below do not
                // call updateLinkItem and overwrite the row with half-loaded values.
                this.mBeginUpdated = true;
                DataGridViewRow row = this.FJoinList.Rows[e.RowIndex];
                DataRowView item = row.DataBoundItem as DataRowView;
                if (item != null) {
                    string code = item["FROM_CODE"].ToString();
                    foreach (FieldNode node in this.treeFromFields.Nodes) {
                        if (code.Equals(node.Field.Code)) {
                            node.Checked = true;
                            this.treeFromFields.SelectedNode = node;
                        }
                        else if (node.Checked) {
                            node.Checked = false;
                        }
                    }

                    // Finds the To combo entry whose CODE matches the row's target table; the last
                    // match wins, and when none matches the current selection is kept.
                    int j = 0;
                    int idx = -1;
                    code = item["TO_TABLE_CODE"].ToString();
                    foreach (object obj in this.cboToTable.Items) {
                        if (obj is System.Data.DataRowView) {
                            System.Data.DataRowView o = obj as DataRowView;
                            if (code.Equals(o["CODE"].ToString())) {
                                idx = j;
                            }
                        }
                        j++;
                    }

                    if (idx >= 0) {
                        // Changing the index raises cboToTable_SelectedIndexChanged, which
                        // rebuilds the To tree empty; the field is checked later by
                        // initToTree(code).
                        this.cboToTable.SelectedIndex = idx;
                    }

                    code = item["OPERATOR_NAME"].ToString();
                    j = 0; idx = -1;
                    foreach (object obj in this.cboInputOperator.Items) {
                        if (obj is System.Data.DataRowView) {
                            System.Data.DataRowView o = obj as DataRowView;
                            if (code.Equals(o["CODE"].ToString())) {
                                idx = j;
                            }
                        }
                        j++;
                    }
                    if (idx >= 0) {
                        this.cboInputOperator.SelectedIndex = idx;
                    }

                    code = item["OPERATOR_NAME"].ToString();
                    j = 0; idx = -1;
                    foreach (object obj in this.cboInputOperator.Items) {
                        if (obj is System.Data.DataRowView) {
                            System.Data.DataRowView o = obj as DataRowView;
                            if (code.Equals(o["CODE"].ToString())) {
                                idx = j;
                            }
                        }
                        j++;
                    }
                    if (idx >= 0) {
                        this.cboInputOperator.SelectedIndex = idx;
                    }

                    // The code compared here is the row's OPERATOR_NAME; only "SQL" rows show
                    // their stored expression and allow editing it.
                    if (code == "SQL") {
                        this.tbxExpression.Text = item["SQL"] == null ? "" : item["SQL"].ToString();
                        this.btnEditSQL.Enabled = true;
                    }
                    else {
                        this.tbxExpression.Text = "";
                        this.btnEditSQL.Enabled = false;
                    }

                    // The indices 0, 1 and 2 match the order in which initCombo adds Inner,
                    // LeftOuter and RightOuter; an unknown value leaves the join type combo as it
                    // is.
                    code = item["JOIN_TYPE"].ToString();
                    if (code.Equals(enJoinType.Inner.ToString())) {
                        this.cboJoinType.SelectedIndex = 0;
                    }
                    else if (code.Equals(enJoinType.LeftOuter.ToString())) {
                        this.cboJoinType.SelectedIndex = 1;
                    }
                    else if (code.Equals(enJoinType.RightOuter.ToString())) {
                        this.cboJoinType.SelectedIndex = 2;
                    }

                    code = item["TO_CODE"].ToString();
                    // Runs last so that it rebuilds the To tree for the table selected above and
                    // checks the row's target field, replacing the empty tree built by the combo
                    // event.
                    this.initToTree(code);
                }
            }
            catch { }
            finally {
                // Cleared even when loading fails, otherwise all later edits would be ignored.
                this.mBeginUpdated = false;
            }
        }

        /// <summary>
        /// The order matters: initCombo reads Table and Diagram, and initFromTree looks at the grid
        /// selection, so the grid must be filled first. Errors are logged rather than shown.
        /// </summary>
        private void frmJoinSetting_Load(object sender, System.EventArgs e) {
            try {
                if (!this.mIsLoaded) {
                    this.initLocalization();
                    this.initCombo();
                    this.initDataGrid();
                    this.initFromTree();
                    this.mIsLoaded = true;
                }
            }
            catch (Exception ex) { LogManager.WriteError("frmJoinSetting.Form_Load", ex); }
        }

        /// <summary>
        /// Resolves the To combo's selected entry to a table of the document by its CODE column;
        /// returns null when nothing is selected or the code is no longer in the document.
        /// </summary>
        private TableInfo getToTable() {
            if (this.cboToTable.SelectedItem == null) return null;
            else if (this.cboToTable.SelectedItem is System.Data.DataRowView) {
                DataRowView drv = this.cboToTable.SelectedItem as DataRowView;
                string code = drv["CODE"].ToString();
                if (Diagram.Document.Tables.Contains(code)) {
                    return Diagram.Document.Tables[code];
                }
            }
            return null;
        }

        /// <summary>
        /// Each caption falls back to the second argument when no resource text is found for the
        /// key.
        /// </summary>
        private void initLocalization() {
            this.Text = ResourceHelper.getString("Contraint", "Join Settings");
            groupBoxJoinList.Text = ResourceHelper.getString("TabConstraintList", "Join List");
            btnNewLink.Text = ResourceHelper.getString("LANG_018", "Add");
            groupBoxFrom.Text = ResourceHelper.getString("LANG_026", "Table (From)");
            groupBoxTo.Text = ResourceHelper.getString("LANG_028", "Table (To)");
            groupBoxJoinType.Text = ResourceHelper.getString("LANG_007", "Join Type");

            colFromField.HeaderText = ResourceHelper.getString("LANG_021", "From");
            colOperator.HeaderText = ResourceHelper.getString("LANG_015", "Operator");
            colToField.HeaderText = ResourceHelper.getString("LANG_022", "To");
            columnJoinType.HeaderText = ResourceHelper.getString("LANG_017", "Join Type");

            btnEditSQL.Text = ResourceHelper.getString("LANG_014", "Edit");
            btnOk.Text = ResourceHelper.getString("LANG_032", "OK");
            btnCancel.Text = ResourceHelper.getString("LANG_019", "Cancel");
        }

        /// <summary>
        /// Fills all four combos from small DataTables with a CODE column. Setting DataSource and
        /// SelectedIndex raises the SelectedIndexChanged handlers, but the grid is not bound yet,
        /// so updateLinkItem finds no selected row and does nothing, while the To combo builds its
        /// tree.
        /// </summary>
        private void initCombo() {
            DataRow row;
            DataTable table;

            table = new DataTable();
            table.Columns.Add("CODE", typeof(string));
            table.Columns.Add("NAME", typeof(string));
            row = table.NewRow();
            row["CODE"] = this.Table.Code;
            // The display name is the description unless it is null or blank, in which case the
            // table name is used; a description of "  " shows the name.
            row["NAME"] = this.Table.Description == null ? this.Table.Name : 
                string.IsNullOrEmpty(this.Table.Description.Trim()) ? this.Table.Name : this.Table.Description ;
            table.Rows.Add(row);
            this.cboFromTable.DisplayMember = "NAME";
            this.cboFromTable.DataSource = table.DefaultView;
            if (this.cboFromTable.Items.Count > 0) this.cboFromTable.SelectedIndex = 0;

            table = new DataTable();
            table.Columns.Add("CODE", typeof(string));
            table.Columns.Add("NAME", typeof(string));
            foreach (TableInfo o in this.Diagram.Document.Tables) {
                // The current table is excluded by reference, so the To combo lists every other
                // table of the document.
                if (object.ReferenceEquals(o, this.Table)) continue;

                row = table.NewRow();
                row["CODE"] = o.Code;
                row["NAME"] = o.Description == null ? o.Name :
                    string.IsNullOrEmpty(o.Description.Trim()) ? o.Name : o.Description;
                table.Rows.Add(row);
            }
            this.cboToTable.DisplayMember = "NAME";
            this.cboToTable.DataSource = table.DefaultView;
            if (this.cboToTable.Items.Count > 0) this.cboToTable.SelectedIndex = 0;

            table = new DataTable();
            table.Columns.Add("CODE", typeof(string));
            // Operators are stored by CODE, which is also what the grid's OPERATOR_NAME column
            // holds, so FJoinList_CellClick can match them by text.
            table.Rows.Add(new object[] { "=" });
            table.Rows.Add(new object[] { ">" });
            table.Rows.Add(new object[] { "<" });
            table.Rows.Add(new object[] { ">=" });
            table.Rows.Add(new object[] { "<=" });
            table.Rows.Add(new object[] { "<>" });
            table.Rows.Add(new object[] { "SQL" });
            this.cboInputOperator.ValueMember = "CODE";
            this.cboInputOperator.DisplayMember = "CODE";
            this.cboInputOperator.DataSource = table.DefaultView;
            if (this.cboInputOperator.Items.Count > 0) this.cboInputOperator.SelectedIndex = 0;

            table = new DataTable();
            table.Columns.Add("CODE", typeof(string));
            // Join types are stored as the enum names so updateLinkList can turn them back with
            // Enum.Parse.
            table.Rows.Add(new object[] { enJoinType.Inner.ToString() });
            table.Rows.Add(new object[] { enJoinType.LeftOuter.ToString() });
            table.Rows.Add(new object[] { enJoinType.RightOuter.ToString() });
            this.cboJoinType.ValueMember = "CODE";
            this.cboJoinType.DisplayMember = "CODE";
            this.cboJoinType.DataSource = table.DefaultView;
            if (this.cboJoinType.Items.Count > 0) this.cboJoinType.SelectedIndex = 0;
        }
        
        /// <summary>
        /// Builds the grid table from the links stored on Table, always seen from this table's
        /// side: FROM_* is a field of Table and TO_* the field of the other table. Column names
        /// match the DataPropertyName of the grid columns.
        /// </summary>
        private void initDataGrid() {
            DataTable table = new DataTable();
            table.Columns.Add("OPERATOR_NAME", typeof(string));
            table.Columns.Add("FROM_CODE", typeof(string));
            table.Columns.Add("TO_CODE", typeof(string));
            table.Columns.Add("FROM_NAME", typeof(string));
            table.Columns.Add("TO_NAME", typeof(string));
            table.Columns.Add("JOIN_CODE", typeof(string));
            table.Columns.Add("JOIN_TYPE", typeof(string));
            table.Columns.Add("FROM_TABLE_CODE", typeof(string));
            table.Columns.Add("TO_TABLE_CODE", typeof(string));
            table.Columns.Add("SQL", typeof(string));
            table.Columns.Add("IMAGE", typeof(System.Drawing.Bitmap));

            DataRow row;
            TableFieldInfo f0;
            TableFieldInfo f1;

            foreach (LinkInfo link in this.Table.Links) {
                row = table.NewRow();
                f0 = null; f1 = null;
                // The link already starts at this table, so its operator and join type are shown
                // unchanged.
                if (this.Table.Code.Equals(link.FromTableCode)) {
                    if (this.Table.Fields.Contains(link.FromFieldCode)) {
                        f0 = this.Table.Fields[link.FromFieldCode];
                    }

                    f1 = this.Diagram.Document.getTableFieldByCode(link.ToFieldCode);
                    row["OPERATOR_NAME"] = link.Operator;
                    row["JOIN_TYPE"] = link.JoinType.ToString();
                }
                else {
                    // The link starts at the other table, so both sides are swapped and the
                    // operator and join type are mirrored to keep the meaning. For example a
                    // stored B.x < A.y, seen from A, shows as A.y > B.x.
                    if (this.Table.Fields.Contains(link.ToFieldCode)) {
                        f0 = this.Table.Fields[link.ToFieldCode];
                    }
                    f1 = this.Diagram.Document.getTableFieldByCode(link.FromFieldCode);

                    switch (link.Operator) {
                        case "<":
                            row["OPERATOR_NAME"] = ">"; break;
                        case ">":
                            row["OPERATOR_NAME"] = "<"; break;
                        case ">=":
                            row["OPERATOR_NAME"] = "<="; break;
                        case "<=":
                            row["OPERATOR_NAME"] = ">="; break;
                        case "<>":
                            row["OPERATOR_NAME"] = "<>"; break;
                        case "SQL":
                            row["OPERATOR_NAME"] = "SQL"; break;
                        case "=":
                            row["OPERATOR_NAME"] = link.Operator; break;
                        default: row["OPERATOR_NAME"] = link.Operator; break;
                    }

                    switch (link.JoinType) {
                        case enJoinType.Inner:
                            row["JOIN_TYPE"] = enJoinType.Inner.ToString();
                            break;
                        case enJoinType.LeftOuter:
                            // A left outer join from the other table becomes a right outer join
                            // when read from this table, and the other way round.
                            row["JOIN_TYPE"] = enJoinType.RightOuter.ToString();
                            break;
                        case enJoinType.RightOuter:
                            row["JOIN_TYPE"] = enJoinType.LeftOuter.ToString();
                            break;
                    }
                }
                // Links whose fields cannot be resolved are not shown.
                if (f0 == null || f1 == null) continue;

                row["FROM_CODE"] = f0.Code;
                row["TO_CODE"] = f1.Code;
                // Names show as "[table].[field description]", e.g. "[Orders].[Customer Id]".
                row["FROM_NAME"] = string.Format("[{0}].[{1}]", f0.Parent.Name, f0.Description);
                row["TO_NAME"] = string.Format("[{0}].[{1}]", f1.Parent.Name, f1.Description);
                row["FROM_TABLE_CODE"] = f0.Parent.Code;
                row["TO_TABLE_CODE"] = f1.Parent.Code;
                row["JOIN_CODE"] = link.Code;
                row["IMAGE"] = Resources.deleteButton_16;
                row["SQL"] = link.SQL;
                table.Rows.Add(row);
            }
            // Marks all loaded rows Unchanged, so GetChanges in updateLinkList later returns only
            // the rows the user added, changed or deleted.
            table.AcceptChanges();
            this.FJoinList.DataSource = table.DefaultView;
            this.FJoinList.ClearSelection();
        }

        /// <summary>
        /// Fills the From tree with every field of Table and checks the one whose code equals
        /// FROM_CODE of the selected grid row; with no row selected, no node is checked.
        /// </summary>
        private void initFromTree() {
            try {
                this.treeFromFields.BeginUpdate();
                this.treeFromFields.Nodes.Clear();
                FieldNode node = null;
                string code = "";
                if (this.FJoinList.SelectedRows.Count > 0) {
                    DataGridViewRow row = this.FJoinList.Rows[this.FJoinList.SelectedRows[0].Index];
                    DataRowView item = row.DataBoundItem as DataRowView;
                    if (item != null) {
                        code = item["FROM_CODE"].ToString();
                    }
                }

                foreach (TableFieldInfo f in this.Table.Fields) {
                    node = new FieldNode(f);
                    node.Checked = f.Code.Equals(code);
                    this.treeFromFields.Nodes.Add(node);
                }
            }
            finally {
                this.treeFromFields.EndUpdate();
            }
        }

        /// <summary>
        /// Fills the To tree with the fields of the table chosen in the To combo and checks and
        /// selects the field whose code equals the given code; an empty code checks nothing and no
        /// selected table leaves the tree empty.
        /// </summary>
        private void initToTree(string code) {
            try {
                if (code == null) code = "";
                TableInfo to = this.getToTable();

                this.treeToFields.BeginUpdate();
                this.treeToFields.Nodes.Clear();

                if (to != null) {
                    FieldNode nodeSelected = null;
                    FieldNode node = null;
                    foreach (TableFieldInfo f in to.Fields) {
                        node = new FieldNode(f);
                        if (f.Code.Equals(code)) {
                            node.Checked = true;
                            nodeSelected = node;
                        }
                        this.treeToFields.Nodes.Add(node);
                    }

                    if (nodeSelected != null) {
                        this.treeToFields.SelectedNode = nodeSelected;
                    }
                }
            }
            finally {
                this.treeToFields.EndUpdate();
            }
        }

        /// <summary>
        /// Appends an empty link row using "=" and the current join type, selects it so that later
        /// tree and combo edits go into it through updateLinkItem, and clears both trees. The
        /// unchecks do not write into the row because the AfterCheck handler returns for unchecked
        /// nodes.
        /// </summary>
        private void btnNewLink_Click(object sender, EventArgs e) {
            try {
                DataView view = this.FJoinList.DataSource as DataView;
                if (view != null) {
                    DataRow row = view.Table.NewRow();
                    row["FROM_CODE"] = "";
                    row["TO_CODE"] = "";
                    row["FROM_NAME"] = "";
                    row["TO_NAME"] = "";
                    row["OPERATOR_NAME"] = "=";
                    row["JOIN_TYPE"] = this.cboJoinType.Text;
                    row["FROM_TABLE_CODE"] = "";
                    row["TO_TABLE_CODE"] = "";
                    row["SQL"] = "";
                    row["IMAGE"] = Resources.deleteButton_16;

                    this.tbxExpression.Text = "";
                    this.btnEditSQL.Enabled = false;
                    view.Table.Rows.Add(row);
                    this.FJoinList.ClearSelection();
                    this.FJoinList.Rows[this.FJoinList.Rows.Count - 1].Selected = true;
                    foreach (FieldNode node in this.treeFromFields.Nodes) {
                        if (node.Checked) {
                            node.Checked = false;
                        }
                    }

                    foreach (FieldNode node in this.treeToFields.Nodes) {
                        if (node.Checked) {
                            node.Checked = false;
                        }
                    }
                }
            }
            catch (Exception x) { LogManager.WriteError("frmJoinSetting.btnNewLink_Click", x); }
        }

        /// <summary>
        /// Copies the editors into the selected grid row: the first checked node of each tree gives
        /// the From and To fields, and the combos give the operator and join type. A tree with
        /// nothing checked blanks that side of the row.
        /// </summary>
        private void updateLinkItem() {
            try {
                if (this.mBeginUpdated) return;
                if (this.FJoinList.SelectedRows.Count < 1) return;

                DataRowView view = this.FJoinList.Rows[this.FJoinList.SelectedRows[0].Index]
                    .DataBoundItem as DataRowView;
                if (view != null) {
                    TableFieldInfo f0 = null;
                    TableFieldInfo f1 = null;
                    foreach (FieldNode node in this.treeFromFields.Nodes) {
                        if (node.Checked) {
                            f0 = node.Field;
                            break;
                        }
                    }

                    foreach (FieldNode node in this.treeToFields.Nodes) {
                        if (node.Checked) {
                            f1 = node.Field;
                            break;
                        }
                    }

                    DataView dataV = this.FJoinList.DataSource as DataView;
                    if (dataV == null) return;

                    view.BeginEdit();
                    view["FROM_CODE"] = f0 != null ? f0.Code : "";
                    view["TO_CODE"] = f1 != null ? f1.Code : "";
                    view["FROM_NAME"] = f0 != null ? string.Format("[{0}].[{1}]", f0.Parent.Name, f0.Description) : "";
                    view["TO_NAME"] = f1 != null ? string.Format("[{0}].[{1}]", f1.Parent.Name, f1.Description) : "";
                    view["FROM_TABLE_CODE"] = f0 != null ? f0.Parent.Code : "";
                    view["TO_TABLE_CODE"] = f1 != null ? f1.Parent.Code : "";
                    view["OPERATOR_NAME"] = this.cboInputOperator.Text;
                    view["JOIN_TYPE"] = this.cboJoinType.Text;
                    view.EndEdit();
                    
                    // Applies the chosen join type to every row aimed at the same target table, so
                    // all joins to one table share a join type; choosing LeftOuter for a row to
                    // Customers also changes the other rows whose TO_TABLE_CODE is Customers.
                    if (dataV != null && f1 != null) {
                        foreach (DataRowView v in dataV) {
                            if (f1.Parent.Code.Equals(v["TO_TABLE_CODE"].ToString())) {
                                v.BeginEdit();
                                v["JOIN_TYPE"] = this.cboJoinType.Text;
                                v.EndEdit();
                            }
                        }
                    }

                    // The expression is stored for every operator; it holds only what
                    // tbxExpression currently shows.
                    view["SQL"] = this.tbxExpression.Text;
                }
            }
            catch (Exception e) { LogManager.WriteError("frmJoinSetting.btnUpdate_Click", e); }
        }

        /// <summary>
        /// Turns the grid's pending changes into diagram changes: added rows become new links,
        /// deleted rows remove their link, and modified rows remove the old link and add a new one
        /// from the row's current values. The diagram shapes are refreshed once at the end.
        /// </summary>
        private void updateLinkList() {
            try {
                DataView view = this.FJoinList.DataSource as DataView;
                if (view == null) return;

                DataTable table = view.Table;
                #region ** Update Data **
                LinkInfo link;
                TableInfo to;
                string code;
                DataTable changes = table.GetChanges();

                if (changes != null) {
                    TableFieldInfo f0, f1;
                    enJoinType joinType;
                    foreach (DataRow row in changes.Rows) {
                        switch (row.RowState) {
                            case DataRowState.Added:
                                // New links are always created from the From field, a field of
                                // this table, to the To field, so a link loaded in mirrored form
                                // is saved from this table's side.
                                f0 = this.Diagram.Document.getTableFieldByCode(row["FROM_CODE"].ToString());
                                f1 = this.Diagram.Document.getTableFieldByCode(row["TO_CODE"].ToString());
                                // A row whose JOIN_TYPE is not an enum name throws here; the outer
                                // catch logs it and the remaining rows are not processed.
                                joinType = (enJoinType)Enum.Parse(typeof(enJoinType),
                                    row["JOIN_TYPE"].ToString());
                                if (f0 != null && f1 != null) {
                                    link = this.Diagram.AddLink(f0, f1, joinType, true, false);
                                    if (link != null) {
                                        link.Operator = row["OPERATOR_NAME"].ToString();
                                        link.SQL = row["SQL"] == null ? "" : row["SQL"].ToString();
                                    }
                                }
                                break;
                            case DataRowState.Detached:
                            case DataRowState.Deleted:
                                // A deleted row's current values can no longer be read, so the
                                // link code comes from the original version.
                                code = row["JOIN_CODE", DataRowVersion.Original].ToString();
                                if (this.Table.Links.Contains(code)) {
                                    link = this.Table.Links[code];
                                    // When this table is the link's target, the copy stored on the
                                    // target table under the same code is used when present.
                                    if (link.ToTableCode == this.Table.Code) {
                                        if (Diagram.Document.Tables.Contains(link.ToTableCode)) {
                                            to = Diagram.Document.Tables[link.ToTableCode];
                                            if (to.Links.Contains(code)) {
                                                link = to.Links[code];
                                            }
                                        }
                                    }
                                    this.Diagram.RemoveLink(this.Table, link);
                                }
                                break;
                            case DataRowState.Modified:
                                code = row["JOIN_CODE"].ToString();
                                if (this.Table.Links.Contains(code)) {
                                    link = this.Table.Links[code];
                                    if (link.ToTableCode == this.Table.Code) {
                                        if (Diagram.Document.Tables.Contains(link.ToTableCode)) {
                                            to = Diagram.Document.Tables[link.ToTableCode];
                                            if (to.Links.Contains(code)) {
                                                link = to.Links[code];
                                            }
                                        }
                                    }
                                    this.Diagram.RemoveLink(this.Table, link);
                                }

                                f0 = this.Diagram.Document.getTableFieldByCode(row["FROM_CODE"].ToString());
                                f1 = this.Diagram.Document.getTableFieldByCode(row["TO_CODE"].ToString());
                                joinType = (enJoinType)Enum.Parse(typeof(enJoinType),
                                    row["JOIN_TYPE"].ToString());
                                if (f0 != null && f1 != null) {
                                    link = this.Diagram.AddLink(f0, f1, joinType, true, false);
                                    if (link != null) {
                                        link.Operator = row["OPERATOR_NAME"].ToString();
                                        link.SQL = row["SQL"] == null ? "" : row["SQL"].ToString();
                                    }
                                }
                                break;
                        }
                    }
                    this.Table.Shape.UpdateLinks();
                }
                #endregion
            }
            catch (Exception e) { LogManager.WriteError("frmJoinSetting.updateLinkList", e); }
        }

        /// <summary>
        /// Applies the grid's changes to the diagram before closing with OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e) {
            this.updateLinkList();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Closes without applying anything; the grid edits live only in the form's own DataTable.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Opens the SQL editor for the selected row with this table and the chosen To table; a
        /// confirmed result is shown in tbxExpression and written into the row. It returns quietly
        /// when no row is selected or the To table cannot be resolved.
        /// </summary>
        private void btnEditSQL_Click(object sender, EventArgs e) {
            try {
                if(this.FJoinList.SelectedRows.Count < 1) return;

                DataRowView view = this.FJoinList.Rows[this.FJoinList.SelectedRows[0].Index]
                    .DataBoundItem as DataRowView;
                if (view != null) {
                    frmJoinSQL dlg = new frmJoinSQL();
                    dlg.FromTable = this.Table;
                    dlg.SQL = view["SQL"] == null ? "" : view["SQL"].ToString();

                    // The To combo has no ValueMember, so SelectedValue is the selected
                    // DataRowView itself.
                    DataRowView drv = this.cboToTable.SelectedValue as DataRowView;
                    if (drv == null) return;

                    string code = drv["CODE"].ToString();
                    if (Diagram.Document.Tables.Contains(code)) {
                        dlg.ToTable = Diagram.Document.Tables[code];
                    }
                    if (dlg.ToTable == null) return;

                    if (dlg.ShowDialog(this) == DialogResult.OK) {
                        this.tbxExpression.Text = dlg.SQL;                        
                        this.updateLinkItem();
                    }
                }
            }
            catch (Exception){ }
        }
    }
}
