/*
 * Dialog for one diagram table: it shows the table's name, edits its alias and its filter text,
 * and lists, adds, edits and deletes the links that join this table to the others. The constructor
 * stores the shape, the diagram control and the table collection. initSetting then fills the
 * editors from them, and settingCaption sets the localized labels. The join grid is always written
 * from this table's side, with direction and outer-join type mirrored for links stored the other
 * way round; fnSelectLinkInfo copies the selected row back into the join type, operator, partner
 * table and field lists. Adding, editing and deleting go straight to the diagram through
 * diagramControl, and tableShape.UpdateLinks plus bindLinkInfos then rebuild the grid; only
 * Criteria and the alias wait for OK.
 */
namespace QueryBuilder.Diagram.Core
{
    using QueryBuilder.Diagram.Info;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTab;
    using QB.Diagramming.Core;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog whose OK and Cancel buttons set DialogResult before closing. Join changes made here
    /// reach the diagram at once, so closing with Cancel does not take them back.
    /// </summary>
    public class FormTableProperty : XtraForm
    {
        private XtraTabControl tabControl;
        private XtraTabPage tabContraint;
        /// <summary>
        /// Shows the shape's Title; the designer disables it, so the name cannot be changed on this
        /// form.
        /// </summary>
        private TextEdit txtTableName;
        private LabelControl lblTableName;
        private XtraTabPage tabConstraintList;
        private SimpleButton btnOk;
        private GroupControl grpConstraintList;
        private GridControl grdContraintList;
        /// <summary>
        /// Join grid view: one row per link of the edited table, bound to a DataTable built from
        /// mJoinColumns. initSetting switches sorting off so that row handles follow the SORT_KEY
        /// order.
        /// </summary>
        private GridView grdViewContraintList;
        private XtraTabPage tabWhere;
        private SplitContainerControl splitCtrl;
        private GroupControl grpColumnList;
        private GridControl grdColumnList;
        /// <summary>
        /// Column grid view for the filter tab: one row per non-bool field, with Code hidden and
        /// the name and description columns titled from resource strings.
        /// </summary>
        private GridView grdViewColumnList;
        private GroupControl grpWhere;
        /// <summary>
        /// Operator choices for the filter text; each item's value equals its text, and unlike the
        /// join operator list it also offers BETWEEN.
        /// </summary>
        private ImageComboBoxEdit cboWhere;
        private SimpleButton btnOr;
        private SimpleButton btnAnd;
        private SimpleButton btnWhere;
        private SimpleButton btnCancel;
        /// <summary>
        /// Filter text, loaded from Criteria and written back to Criteria by OK when the filter tab
        /// is shown.
        /// </summary>
        private MemoEdit txtWhere;
        /// <summary>
        /// Alias box; each edit is checked against the aliases of the other tables.
        /// </summary>
        private TextEdit txtTableAlias;
        private LabelControl lblTableAlias;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel2;
        private GroupControl grpKeyProperty;
        private LabelControl lblOperator;
        private ImageComboBoxEdit cboJoinType;
        private LabelControl lblJoinType;
        private SimpleButton btnContraintReg;
        private GroupControl grpPrimaryKeyTable;
        /// <summary>
        /// Holds TableFieldInfo objects of the edited table; the primary-key side of every link
        /// this form adds is picked here.
        /// </summary>
        private ListBoxControl listPrimaryKeyField;
        private SimpleButton btnPrimaryKeySearch;
        private TextEdit txtPrimaryKeyField;
        private GroupControl grpForeignKeyTable;
        /// <summary>
        /// Holds the TableInfo of every table except the edited one; its selection decides which
        /// fields listForeginKeyField shows.
        /// </summary>
        private ComboBoxEdit cbxForeignKeyTables;
        private ListBoxControl listForeginKeyField;
        private SimpleButton btnForeignKeySearch;
        private TextEdit txtForeignKeyField;
        private SimpleButton btnContraintListDelete;
        private SimpleButton btnNewLink;
        private TableLayoutPanel tableLayoutPanel4;
        /// <summary>
        /// Join operator; its designer items carry their own text as value, so EditValue is the
        /// operator string written to a link.
        /// </summary>
        private ImageComboBoxEdit cboKeyOperator;

        #region Member
        private IContainer components = null;
        /// <summary>
        /// Column names of the join DataTable. CODE must stay first, because fnSelectLinkInfo reads
        /// the link code by column index 0; every other column is reached by name.
        /// </summary>
        private string[] mJoinColumns = {
                                            "CODE", 
                                            "FROM_TABLE_NAME", 
                                            "FROM_FIELD_NAME", 
                                            "TO_TABLE_NAME", 
                                            "TO_FIELD_NAME", 
                                            "JOIN_TYPE", 
                                            "FROM_TABLE_CODE", 
                                            "FROM_FIELD_CODE", 
                                            "TO_TABLE_CODE", 
                                            "TO_FIELD_CODE", 
                                            "SORT_KEY"
                                        };
        /// <summary>
        /// The shape being edited; its Info is the TableInfo whose Criteria, AliasCustom and Links
        /// this form reads and writes.
        /// </summary>
        private QueryBuilder.Diagram.Info.TableShape tableShape;
        /// <summary>
        /// Supplies resource strings, AddLink, and the controller whose undo manager records link
        /// removals.
        /// </summary>
        private DiagramControl diagramControl;
        /// <summary>
        /// All tables of the diagram; tables[code] finds the edited table, and both alias checks
        /// scan every entry.
        /// </summary>
        private QueryBuilder.Diagram.Info.InfoCollectionBase<QueryBuilder.Diagram.Info.TableInfo> tables;
        /// <summary>
        /// Set by fnSelectLinkInfo to the link whose values were last loaded into the editors.
        /// </summary>
        private QueryBuilder.Diagram.Info.LinkInfo currentLinkInfo = null;
        #endregion

        /// <summary>
        /// isWhereTab decides whether the filter tab is shown and, through btnOk_Click, whether
        /// Criteria is saved.
        /// </summary>
        public FormTableProperty(DiagramControl diagramControl, QueryBuilder.Diagram.Info.TableShape tableShape, InfoCollectionBase<TableInfo> tables, bool isWhereTab)
        {
            // Runs first, since everything after it works on the controls it creates.
            InitializeComponent();

            // The three references are stored before initSetting, which reads them; setting the
            // alias text inside initSetting already raises txtTableAlias_EditValueChanged, which
            // scans tables.
            this.tables = tables;
            this.tableShape = tableShape;
            this.diagramControl = diagramControl;

            tabWhere.PageVisible = isWhereTab;

            initSetting();
            // Called after initSetting, so the resource captions replace the designer texts; the
            // grid column captions are set inside initSetting itself.
            settingCaption();
            txtForeignKeyField.KeyUp += new KeyEventHandler(txtForeignKeyField_KeyUp);
            txtPrimaryKeyField.KeyUp += new KeyEventHandler(txtPrimaryKeyField_KeyUp);
            this.Disposed += new EventHandler(FormTableProperty_Disposed);
        }

        /// <summary>
        /// Releases the designer container when there is one, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Member

        /// <summary>
        /// Enter in the primary-key search box runs the same filter as its Filter button. The click
        /// handler does not read its sender or args, so null is passed for both, and Handled marks
        /// the key as consumed.
        /// </summary>
        private void txtPrimaryKeyField_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnPrimaryKeySearch_Click(null, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same as the primary-key box, for the foreign-key search box and its button.
        /// </summary>
        private void txtForeignKeyField_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnForeignKeySearch_Click(null, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drops the form's references to the shape, the diagram control and the table list after
        /// disposal; the objects themselves are not disposed here.
        /// </summary>
        private void FormTableProperty_Disposed(object sender, EventArgs e)
        {
            if (tableShape != null)
            {
                tableShape = null;
            }
            if (diagramControl != null)
            {
                diagramControl = null;
            }
            tables = null;
        }

        /// <summary>
        /// Fills every tab from tableShape and tables. Append and Delete start disabled, and the
        /// fnSelectLinkInfo call at the end enables them from the grid selection. bindLinkInfos
        /// builds the same join-row layout, so a change to the columns or to the mirroring has to
        /// be made in both places.
        /// </summary>
        public void initSetting()
        {
            btnContraintReg.Enabled = false;
            btnContraintListDelete.Enabled = false;

            txtTableName.Text = tableShape.Title;
            txtWhere.Text = tableShape.Info.Criteria;
            // Writing the alias text raises txtTableAlias_EditValueChanged, which may clear it at
            // once if another table already uses the same alias.
            txtTableAlias.Text = tableShape.Info.AliasCustom;

            // The primary-key list starts with all fields, the same result as a search with an
            // empty box.
            foreach (TableFieldInfo tableField in tableShape.Info.Fields)
            {
                listPrimaryKeyField.Items.Add(tableField);
            }

            // Only the table whose Code matches the edited shape builds the join grid and the
            // column list; each other table goes into the partner combo.
            foreach (TableInfo t in tables)
            {
                if (tableShape.Info.Code == t.Code)
                {
                    DataTable dt = new DataTable("ContraintList");

                    for (int i = 0; i < mJoinColumns.Length; i++)
                    {
                        dt.Columns.Add(mJoinColumns[i], typeof(string));
                    }

                    foreach (LinkInfo link in t.Links)
                    {
                        DataRow dr = dt.NewRow();
                        // A link is stored once with a From and a To end. Rows are always written
                        // from this table's side: when this table is the To end, the From and To
                        // columns are swapped so FROM_* always names this table.
                        if (t.Code == link.From.Parent.Code)
                        {
                            dr["CODE"] = link.Code;
                            dr["FROM_TABLE_NAME"] = link.From.Parent.ToString();
                            dr["FROM_FIELD_NAME"] = link.From.ToString();
                            dr["TO_TABLE_NAME"] = link.To.Parent.ToString();
                            dr["TO_FIELD_NAME"] = link.To.ToString();
                            // Convert.ToString of the enum gives its name, such as "leftOuter",
                            // which is the same text the mirrored branch writes.
                            dr["JOIN_TYPE"] = Convert.ToString(link.JoinType);
                            dr["FROM_TABLE_CODE"] = link.From.Parent.Code;
                            dr["FROM_FIELD_CODE"] = link.From.Code;
                            dr["TO_TABLE_CODE"] = link.To.Parent.Code;
                            dr["TO_FIELD_CODE"] = link.To.Code;
                            // SORT_KEY is the other table's code and field code joined by '|', for
                            // example "T02|F07", so rows for the same partner table sit together.
                            dr["SORT_KEY"] = link.To.Parent.Code + "|" + link.To.Code;
                        }
                        else
                        {
                          // Mirrored row: this table is the link's To end, so the To end is
                          // written into the FROM_* columns.
                          dr["CODE"] = link.Code;
                          dr["FROM_TABLE_NAME"] = link.To.Parent.ToString();
                          dr["FROM_FIELD_NAME"] = link.To.ToString();
                          dr["TO_TABLE_NAME"] = link.From.Parent.ToString();
                          dr["TO_FIELD_NAME"] = link.From.ToString();
                          // The sides are swapped, so an outer join type is mirrored with them.
                          // Any enJoinType value outside these three cases leaves JOIN_TYPE
                          // empty.
                          switch (link.JoinType)
                          {
                                case QueryBuilder.Diagram.Info.enJoinType.inner:
                                    dr["JOIN_TYPE"] = "inner"; break;
                                case QueryBuilder.Diagram.Info.enJoinType.rightOuter:
                                  dr["JOIN_TYPE"] = "leftOuter"; break;
                                case QueryBuilder.Diagram.Info.enJoinType.leftOuter:
                                  dr["JOIN_TYPE"] = "rightOuter"; break;
                            }
                          dr["FROM_TABLE_CODE"] = link.To.Parent.Code;
                          dr["FROM_FIELD_CODE"] = link.To.Code;
                          dr["TO_TABLE_CODE"] = link.From.Parent.Code;
                          dr["TO_FIELD_CODE"] = link.From.Code;
                          dr["SORT_KEY"] = link.From.Parent.Code + "|" + link.From.Code;
                        }
                            // Each link of the table adds exactly one row, whichever end this
                            // table is.
                            dt.Rows.Add(dr);
                        }

                    // The sort is set on the DefaultView, and the grid is bound to the table,
                    // which presents that same default view.
                    DataView dv = dt.DefaultView;
                    // Sorting is a plain string compare on SORT_KEY, so "T02|F07" sorts after
                    // "T02|F03" and before "T10|F01".
                    dv.Sort = "SORT_KEY ASC";

                    // Binding the DataTable lets the view create one column per table column,
                    // which the Columns["..."] lookups below depend on.
                    grdContraintList.DataSource = dt;

                    // FROM is always this table, so its columns are captioned as the primary-key
                    // side and the partner's as the foreign-key side, matching the two field lists
                    // below.
                    grdViewContraintList.Columns["FROM_TABLE_NAME"].Caption = diagramControl.getResourceString("LANG_026", "Table(P.K)");
                    grdViewContraintList.Columns["FROM_FIELD_NAME"].Caption = diagramControl.getResourceString("LANG_021", "Field(P.K)");
                    grdViewContraintList.Columns["TO_TABLE_NAME"].Caption = diagramControl.getResourceString("LANG_028", "Table(F.K)");
                    grdViewContraintList.Columns["TO_FIELD_NAME"].Caption = diagramControl.getResourceString("LANG_022", "Field(F.K)");
                    grdViewContraintList.Columns["JOIN_TYPE"].Caption = diagramControl.getResourceString("LANG_007", "Join Type");

                    // The code columns stay in the row data for fnSelectLinkInfo, fnEditLinkInfo
                    // and the delete and edit handlers, but the user does not see them.
                    grdViewContraintList.Columns["CODE"].Visible = false;
                    grdViewContraintList.Columns["FROM_TABLE_CODE"].Visible = false;
                    grdViewContraintList.Columns["FROM_FIELD_CODE"].Visible = false;
                    grdViewContraintList.Columns["TO_TABLE_CODE"].Visible = false;
                    grdViewContraintList.Columns["TO_FIELD_CODE"].Visible = false;
                    grdViewContraintList.Columns["SORT_KEY"].Visible = false;

                    // Column widths are fitted only here; bindLinkInfos does not call this again
                    // when it rebinds.
                    grdViewContraintList.BestFitColumns();

                    //컬럼 리스트
                    DataTable dt2 = new DataTable("ColumnList");

                    // The two visible column names come from resource strings, so later code
                    // reaches them by index (0 = Code, 1 = name, 2 = description) rather than by
                    // name.
                    DataColumn[] columns = new DataColumn[3];
                    // Type.GetType("System.String") resolves to the same type as typeof(string).
                    columns[0] = new DataColumn("Code", Type.GetType("System.String"));
                    string colName1 = diagramControl.getResourceString("LANG_023", "Column Name");
                    columns[1] = new DataColumn(colName1, Type.GetType("System.String"));
                    string colName2 = diagramControl.getResourceString("LANG_012", "Description");
                    columns[2] = new DataColumn(colName2, Type.GetType("System.String"));

                    dt2.Columns.AddRange(columns);

                    // Fields come from the TableInfo found in tables, while the primary-key list
                    // above uses tableShape.Info.Fields; both are tied together by the same Code.
                    foreach (TableFieldInfo col in t.Fields)
                    {
                        // Fields of type bools are left out of the filter column list.
                        if (col.DataType != QueryBuilder.Diagram.Info.enDataType.bools)
                        {
                            DataRow dr = dt2.NewRow();
                            // The index writes follow the column order set above: code, name,
                            // description.
                            dr[0] = col.Code;
                            dr[1] = col.Name;
                            dr[2] = col.Description;
                            dt2.Rows.Add(dr);
                        }  
                    }

                    grdColumnList.DataSource = dt2;
                    // Column 0 holds Code and is hidden; the double-click handler inserts column
                    // 1, the name.
                    grdViewColumnList.Columns[0].Visible = false;
                    grdViewColumnList.BestFitColumns();
                    // The DataTable is disposed after it has been bound to the grid. The grid
                    // keeps its own reference to it, so its rows stay reachable.
                    if (columns != null)
                    {
                        for (int i = 0; i < columns.Length; i++)
                        {
                            columns[i].Dispose();
                            columns[i] = null;
                        }
                        columns = null;
                    }
                    if (dt2 != null)
                    {
                        
                        dt2.Dispose();
                        dt2 = null;
                    }
                }
                else
                {
                    // Every other table becomes a choice for the foreign-key side. The current
                    // table is never in this list.
                    cbxForeignKeyTables.Properties.Items.Add(t);
                }
            }
            // Index 0 selects the first other table. Setting it fires SelectedValueChanged, which
            // fills the foreign-key field list.
            cbxForeignKeyTables.SelectedIndex = 0;

            // Each join type item has its enum name as both text and value, so Enum.Parse can read
            // the value back.
            foreach (string name in Enum.GetNames(typeof(QueryBuilder.Diagram.Info.enJoinType)))
            {
                cboJoinType.Properties.Items.Add(new ImageComboBoxItem(name, name));
            }

            //sort column select
            foreach (GridColumn col in grdViewContraintList.Columns)
            {
                // Sorting is turned off so that grid row handles follow the DataView order.
                // fnSelectLinkInfo relies on that order when it walks rows by index.
                col.OptionsColumn.AllowSort = DefaultBoolean.False;
                // Filtering is switched off as well, so the user cannot hide rows of the join
                // grid.
                col.OptionsFilter.AllowFilter = false;
            }

            //filter clumn select
            foreach (GridColumn col in grdViewColumnList.Columns)
            {
                // The column grid keeps sorting, since the double-click reads its row through the
                // selected handle rather than by position.
                col.OptionsFilter.AllowFilter = false;
            }

            // Index 0 is the first name from Enum.GetNames, which lists names in order of their
            // values; the fnSelectLinkInfo call below replaces it when a join row is selected.
            cboJoinType.SelectedIndex = 0;
            // Called after the grid and the combos are filled, because it reads both of them.
            fnSelectLinkInfo();


        }

        /// <summary>
        /// Sets every user-visible caption from resource strings, passing English text with each
        /// key. A key is reused where the meaning repeats, as with LANG_018 on both Append buttons
        /// and LANG_031 on both search buttons.
        /// </summary>
        private void settingCaption()
        {
            this.Text = diagramControl.getResourceString("Properties", "Property");
            tabContraint.Text = diagramControl.getResourceString("LANG_008", "Base");
            tabConstraintList.Text = diagramControl.getResourceString("LANG_005", "Join List");
            tabWhere.Text = diagramControl.getResourceString("TableWhere", "Filter Conditions");

            btnContraintReg.Text = diagramControl.getResourceString("LANG_018", "Append");
            btnNewLink.Text = diagramControl.getResourceString("LANG_013", "Edit");
            btnContraintListDelete.Text = diagramControl.getResourceString("LANG_011", "Delete");
            btnPrimaryKeySearch.Text = diagramControl.getResourceString("LANG_031", "Filter");
            btnForeignKeySearch.Text = diagramControl.getResourceString("LANG_031", "Filter");
            btnOk.Text = diagramControl.getResourceString("LANG_032", "OK");
            btnCancel.Text = diagramControl.getResourceString("LANG_019", "Cancel");
            btnWhere.Text = diagramControl.getResourceString("LANG_018", "Append");

            grpConstraintList.Text = diagramControl.getResourceString("LANG_005", "Join List");
            grpWhere.Text = diagramControl.getResourceString("TableWhere", "Filter Conditions");
            grpKeyProperty.Text = diagramControl.getResourceString("LANG_006", "Join Property");
            grpPrimaryKeyTable.Text = diagramControl.getResourceString("LANG_027", "Primary Key Table");
            grpForeignKeyTable.Text = diagramControl.getResourceString("LANG_029", "Foreign key Table");
            grpColumnList.Text = diagramControl.getResourceString("LANG_020", "Column List");

            lblTableName.Text = diagramControl.getResourceString("LANG_024", "Table name");
            lblTableAlias.Text = diagramControl.getResourceString("LANG_010", "Table alias");
            lblJoinType.Text = diagramControl.getResourceString("LANG_007", "Join Type") + " ";
            lblOperator.Text = diagramControl.getResourceString("LANG_015", "Operator");

        }

        #endregion

        #region Event

        /// <summary>
        /// Runs whenever the partner table changes, including when initSetting or fnSelectLinkInfo
        /// sets it. The search text is cleared so the refilled list is unfiltered; when EditValue
        /// is not a TableInfo, for example after text was typed, the list stays empty.
        /// </summary>
        private void cbxForeignKeyTables_SelectedValueChanged(object sender, EventArgs e)
        {
            listForeginKeyField.Items.Clear();
            txtForeignKeyField.Text = "";

            if ((cbxForeignKeyTables.EditValue) is TableInfo)
            {
                TableInfo ti = (cbxForeignKeyTables.EditValue) as TableInfo;
                foreach (TableFieldInfo tableField in ti.Fields)
                {
                    listForeginKeyField.Items.Add(tableField);
                }
            }
        }

        /// <summary>
        /// Rebuilds the primary-key list from the edited table's fields. Clearing the list drops
        /// its selection, so after a search Append and Edit do nothing until a field is picked
        /// again.
        /// </summary>
        private void btnPrimaryKeySearch_Click(object sender, EventArgs e)
        {
            listPrimaryKeyField.Items.Clear();

            foreach (TableFieldInfo tableField in tableShape.Info.Fields)
            {
                // An empty search box or "*" lists every field. Any other text is matched as a
                // case-insensitive substring of the field name.
                if (txtPrimaryKeyField.Text.Length == 0 || txtPrimaryKeyField.Text == "*")
                    listPrimaryKeyField.Items.Add(tableField);
                else
                {
                    // Example: the text "cust" matches a field named "CustomerId", because both
                    // sides are lower-cased before IndexOf.
                    if (tableField.Name.ToLowerInvariant().IndexOf(txtPrimaryKeyField.Text.ToLowerInvariant()) >= 0)
                        listPrimaryKeyField.Items.Add(tableField);
                }
            }
        }

        /// <summary>
        /// Filters the fields of the table chosen in the partner combo with the same empty, "*" and
        /// substring rules as the primary-key search; with no TableInfo chosen the list stays
        /// empty.
        /// </summary>
        private void btnForeignKeySearch_Click(object sender, EventArgs e)
        {
            listForeginKeyField.Items.Clear();

            if ((cbxForeignKeyTables.EditValue) is TableInfo)
            {
                TableInfo ti = (cbxForeignKeyTables.EditValue) as TableInfo;
                foreach (TableFieldInfo tableField in ti.Fields)
                {
                    if (txtForeignKeyField.Text.Length == 0 || txtForeignKeyField.Text == "*")
                        listForeginKeyField.Items.Add(tableField);
                    else
                    {
                        if (tableField.Name.ToLowerInvariant().IndexOf(txtForeignKeyField.Text.ToLowerInvariant()) >= 0)
                            listForeginKeyField.Items.Add(tableField);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a link between the field picked on each side with the chosen join type. The link
        /// goes into the diagram at once rather than waiting for OK.
        /// </summary>
        private void btnContraintReg_Click(object sender, EventArgs e)
        {
            // Without a field selected in both lists, the click does nothing and shows no message.
            if (listPrimaryKeyField.SelectedItem is QueryBuilder.Diagram.Info.TableFieldInfo && listForeginKeyField.SelectedItem is QueryBuilder.Diagram.Info.TableFieldInfo)
            {
                string joinType = Convert.ToString(cboJoinType.EditValue);
                
                // EditValue holds an enum name taken from Enum.GetNames, so Parse succeeds. An
                // empty value would make Parse throw.
                QueryBuilder.Diagram.Info.enJoinType type = ((QueryBuilder.Diagram.Info.enJoinType)Enum.Parse(typeof(QueryBuilder.Diagram.Info.enJoinType), joinType));
                QueryBuilder.Diagram.Info.TableFieldInfo primaryKeyField = listPrimaryKeyField.SelectedItem as QueryBuilder.Diagram.Info.TableFieldInfo;
                QueryBuilder.Diagram.Info.TableFieldInfo foreignKeyField = listForeginKeyField.SelectedItem as QueryBuilder.Diagram.Info.TableFieldInfo;

                // A null result means the same link already exists; in that case the other branch
                // shows a message.
                QueryBuilder.Diagram.Info.LinkInfo linkInfo = diagramControl.AddLink(primaryKeyField, foreignKeyField, type, true);
                if (linkInfo != null)
                {
                    // tableShape.UpdateLinks runs first, then bindLinkInfos rebuilds the grid from
                    // the table's Links; the same pair follows every link change on this form.
                    tableShape.UpdateLinks();
                    bindLinkInfos();
                    fnMakeContraintList();
                    // Focuses the grid row whose TO_FIELD_CODE matches the new link's foreign-key
                    // field, then loads that row into the editors.
                    fnSelectLinkInfo(foreignKeyField);
                    XtraMessageBox.Show(diagramControl.getResourceString("MSG_001", "Registration successfully completed."), "MATRIX", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    XtraMessageBox.Show(diagramControl.getResourceString("SamLinkInfo", "The same Link information is already registered."), "MATRIX", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Deletes the link behind the first selected join row. The reload at the end runs whether
        /// or not a link was found.
        /// </summary>
        private void btnContraintListDelete_Click(object sender, EventArgs e)
        {
            // GetSelectedRows returns row handles; an empty array means no row is selected, and
            // only the reload at the end runs.
            if (grdViewContraintList.GetSelectedRows().Length > 0)
            {
                // Only the first selected row is used. The link is matched by its CODE column in
                // the table's own Links collection.
                string linkCode = Convert.ToString(grdViewContraintList.GetDataRow(grdViewContraintList.GetSelectedRows()[0])["CODE"]);
                
				// The link is searched in the edited table's entry of tables, which holds the same
				// Links the grid rows were built from.
				for (int i = 0; i < tables[tableShape.Info.Code].Links.Count; i++)
                {
                    QueryBuilder.Diagram.Info.LinkInfo link = tables[tableShape.Info.Code].Links[i];
                    
					if (link.Code.Equals(linkCode))
                    {
                        // The delete is registered with the undo manager and then run through
                        // Redo, so both the action and its undo use the same command.
                        TableCommand command = new TableCommand(diagramControl.Controller, QueryBuilder.Diagram.Info.enCommandType.Remove, new object[] { link.Connection }, Point.Empty);
                        diagramControl.Controller.UndoManager.AddUndoCommand(command); 
                        command.Redo();
                         
                        tableShape.UpdateLinks();
                        bindLinkInfos();
                        
                        // The loop stops at the first match, because removing the link changes
                        // Links.Count.
                        break;
                    }
                }
            }

            fnMakeContraintList();
            fnSelectLinkInfo();
        }

        /// <summary>
        /// Appends " AND " at the end of the filter text, not at the caret, with a space on each
        /// side so it does not run into the term before it.
        /// </summary>
        private void btnAnd_Click(object sender, EventArgs e)
        {
            txtWhere.Text += " AND ";
        }

        /// <summary>
        /// Same as AND, for " OR ".
        /// </summary>
        private void btnOr_Click(object sender, EventArgs e)
        {
            txtWhere.Text += " OR ";
        }

        /// <summary>
        /// Appends the chosen operator with no spaces, for example "[TB01.Amount]" followed by
        /// "&gt;=" gives "[TB01.Amount]&gt;=". With nothing chosen, EditValue converts to an empty
        /// string and the text stays the same.
        /// </summary>
        private void btnWhere_Click(object sender, EventArgs e)
        {
            txtWhere.Text += Convert.ToString(cboWhere.EditValue);
        }

        /// <summary>
        /// Appends the first selected row's name at the end of the filter text. The grid uses cell
        /// selection and the row is read through its handle, so grid sorting does not change which
        /// field is inserted.
        /// </summary>
        private void grdColumnList_DoubleClick(object sender, EventArgs e)
        {
            // Report-type tables insert the bare column name, for example "[Amount]". Other tables
            // qualify it with the physical code, for example "[TB01.Amount]". Column index 1 is
            // the name column.
            if(tableShape.Info.Type == enMetaType.Reports)
                txtWhere.Text += string.Format("[{0}]", grdViewColumnList.GetDataRow(grdViewColumnList.GetSelectedRows()[0])[1]);
            else
                txtWhere.Text += string.Format("[{0}.{1}]", tableShape.Info.PhysicalCode, grdViewColumnList.GetDataRow(grdViewColumnList.GetSelectedRows()[0])[1]);
        }

        /// <summary>
        /// Runs on each edit of the alias box. A non-empty alias is compared with every other
        /// table's AliasCustom, and then either the quote-free text is written back or, on a clash,
        /// the box and the stored alias are cleared. Any exception in the check is caught and
        /// ignored without a message.
        /// </summary>
        private void txtTableAlias_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // IsNullOrEmpty is used rather than a null check. Per the existing note, an empty
                // text caused an error when characters were deleted.
                if (!(string.IsNullOrEmpty(txtTableAlias.Text))) //null하고 비교하면 txtTableAlias.Text의 값이 '' 일때 한글자 이상을 지우면 오류가 난다.
                {
                    // Double quotes are stripped. Writing Text back raises EditValueChanged again,
                    // but the second pass finds no quote and the same text.
                    string alias = txtTableAlias.Text.Replace("\"", "");
                    bool isFind = false;

                    foreach (TableInfo info in tables)
                    {
                        // The test is exact and case-sensitive, so "a" and "A" count as different
                        // aliases. The edited table's own entry, matched by Code, never counts as
                        // a clash.
                        if (alias == info.AliasCustom && tableShape.Info.Code != info.Code)
                        {
                            isFind = true;
                            break;
                        }
                    }

                    // A clash with another table's alias clears both the box and the stored alias.
                    if (isFind)
                        txtTableAlias.Text = tableShape.Info.AliasCustom = "";
                    else
                        txtTableAlias.Text = alias;
                }                
            }
            catch
            { }
        }

        /// <summary>
        /// Saves the filter text and the alias to tableShape.Info and closes with OK, unless
        /// another table already has the alias.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Runs only when the button has focus. This ignores Enter handled through AcceptButton
            // while another control, such as a search box, has focus.
            if (btnOk.Focused != true) return;

            // Criteria is written only when the filter tab is shown, so with a hidden tab the
            // stored criteria keeps its value.
            if (tabWhere.PageVisible)
                tableShape.Info.Criteria = txtWhere.Text;

            bool isFind = false;
            // The alias is cleared first and restored only if it is unique, so a clashing alias is
            // never kept.
            tableShape.Info.AliasCustom = "";
            // An empty box leaves the alias cleared.
            if (txtTableAlias.Text.Length > 0)
            {
                string alias = txtTableAlias.Text.Replace("\"", "");

                foreach (TableInfo info in tables)
                {
                    // Same uniqueness test as txtTableAlias_EditValueChanged, applied to the
                    // quote-free text.
                    if (alias == info.AliasCustom && tableShape.Info.Code != info.Code)
                    {
                        isFind = true;
                        break;
                    }
                }

                if (!isFind)
                    tableShape.Info.AliasCustom = alias;
            }

            if (isFind)
            {
                // On a clash the form stays open with focus on the alias box, and the stored alias
                // is left empty.
                txtTableAlias.Focus();
                XtraMessageBox.Show(diagramControl.getResourceString("SamTableAlias", "The same Table Alias is in use.\nPlease try again."), "MATRIX", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // DialogResult is set before Close, so the caller sees OK.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Closes with Cancel. Links added, edited or deleted earlier stay in the diagram, and an
        /// alias that the edit handler cleared on a clash stays cleared; only Criteria and the
        /// final alias go unsaved.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Selection changes and clicks both reload the editors from the selected row, so clicking
        /// the current row again discards any join type, operator and field choices not yet
        /// applied.
        /// </summary>
        private void grdViewContraintList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            fnSelectLinkInfo();
        }

        private void grdViewContraintList_Click(object sender, EventArgs e)
        {
            fnSelectLinkInfo();
        }

        /// <summary>
        /// Passing a null field leaves the grid focus where it is and only reloads from the current
        /// selection.
        /// </summary>
        private void fnSelectLinkInfo()
        {
            fnSelectLinkInfo(null);
        }

        /// <summary>
        /// Optionally focuses the row for a given field, then sets Append and Delete and copies the
        /// selected row's link into the editors as seen from this table's side.
        /// </summary>
        private void fnSelectLinkInfo(QueryBuilder.Diagram.Info.TableFieldInfo toInfo)
        {
            if (toInfo != null)
            {
                // Rows are walked by handle from 0 to RowCount - 1, and the first row whose
                // TO_FIELD_CODE equals the field's code is focused.
                for (int i = 0; i < grdViewContraintList.RowCount; i++)
                {
                    if (Convert.ToString(grdViewContraintList.GetDataRow(i)["TO_FIELD_CODE"]) == toInfo.Code)
                    {
                        grdViewContraintList.FocusedRowHandle = i;
                        break;
                    }
                }
            }

            // Append stays enabled in both cases; only Delete depends on a row being selected.
            if (grdViewContraintList.SelectedRowsCount < 1)
            {
                btnContraintReg.Enabled = true;
                btnContraintListDelete.Enabled = false;
            }
            else
            {
                btnContraintReg.Enabled = true;
                btnContraintListDelete.Enabled = true;

                // Column 0 is CODE, so the link is found by its code.
                string linkcode = Convert.ToString(grdViewContraintList.GetDataRow(grdViewContraintList.GetSelectedRows()[0])[0]);
                // The link is looked up in the edited table's entry of tables, where the grid rows
                // came from.
                foreach (LinkInfo linFo in tables[tableShape.Info.Code].Links)
                {
                    if (linFo.Code.Equals(linkcode))
                    {
                        currentLinkInfo = linFo;
                        // Pre-filled from this table's side: this table's field goes into the
                        // primary-key list and the partner's field into the foreign-key list.
                        if (tableShape.Info.Code == linFo.FromTableCode)
                        {
                            // This table is the From end, so the operator and join type are shown
                            // as stored.
                            cboKeyOperator.EditValue = linFo.Operator;
                            // The "g" format gives the enum name, which is the value each
                            // join-type item carries.
                            cboJoinType.EditValue = linFo.JoinType.ToString("g");
                            foreach (TableInfo tableinfo in cbxForeignKeyTables.Properties.Items)
                            {
                                if (tableinfo.Code.Equals(linFo.ToTableCode))
                                {
                                    // Setting the partner table refills listForeginKeyField
                                    // through SelectedValueChanged, so the field search below runs
                                    // on the new list.
                                    cbxForeignKeyTables.EditValue = tableinfo;
                                    break;
                                }
                            }
                            // The partner's field is matched by code in the list that was just
                            // refilled; when no field matches, no selection is set.
                            foreach (TableFieldInfo tableField in listForeginKeyField.Items)
                            {
                                if (tableField.Code.Equals(linFo.ToFieldCode))
                                {
                                    listForeginKeyField.SelectedItem = tableField;
                                    break;
                                }
                            }

                            // This table's field is the From end in this branch.
                            foreach (TableFieldInfo tableField in listPrimaryKeyField.Items)
                            {
                                if (tableField.Code.Equals(linFo.FromFieldCode))
                                {
                                    listPrimaryKeyField.SelectedItem = tableField;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // When this table is the link's To side, the stored operator is
                            // mirrored so it reads from this table's point of view; for example a
                            // stored ">=" is shown as "<=". "<>", which holds both, reads the same
                            // from either side and is shown as stored.
                            string oper = linFo.Operator;

                            // ">" becomes "<" and "<" becomes ">". Operators with neither sign,
                            // such as "=", "!=", "IN" and "LIKE", pass both tests unchanged.
                            if (!(linFo.Operator.IndexOf('>') < 0) && linFo.Operator.IndexOf('<') < 0)
                                oper = oper.Replace('>', '<');
                            else if (!(linFo.Operator.IndexOf('<') < 0) && linFo.Operator.IndexOf('>') < 0)
                                oper = oper.Replace('<', '>');

                            cboKeyOperator.EditValue = oper;

                            // The outer join is mirrored the same way, so that Edit, which adds
                            // the link from this table, keeps the outer side.
                            switch (linFo.JoinType)
                            {
                                case QueryBuilder.Diagram.Info.enJoinType.inner:
                                    cboJoinType.EditValue = "inner"; break;
                                case QueryBuilder.Diagram.Info.enJoinType.rightOuter:
                                    cboJoinType.EditValue = "leftOuter"; break;
                                case QueryBuilder.Diagram.Info.enJoinType.leftOuter:
                                    cboJoinType.EditValue = "rightOuter"; break;
                            }
                            // The partner is the link's From table in this branch, and its field
                            // is the From field; this table's own field is the To field.
                            foreach (TableInfo tableinfo in cbxForeignKeyTables.Properties.Items)
                            {
                                if (tableinfo.Code.Equals(linFo.FromTableCode))
                                {
                                    cbxForeignKeyTables.EditValue = tableinfo;
                                    break;
                                }
                            }
                            foreach (TableFieldInfo tableField in listForeginKeyField.Items)
                            {
                                if (tableField.Code.Equals(linFo.FromFieldCode))
                                {
                                    listForeginKeyField.SelectedItem = tableField;
                                    break;
                                }
                            }

                            foreach (TableFieldInfo tableField in listPrimaryKeyField.Items)
                            {
                                if (tableField.Code.Equals(linFo.ToFieldCode))
                                {
                                    listPrimaryKeyField.SelectedItem = tableField;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the chosen join type and operator to the existing links between the row's two
        /// tables instead of creating a new link. It needs a selected row and a field in both
        /// lists, and any exception is caught and ignored without a message.
        /// </summary>
        private void fnEditLinkInfo()
        {
            try
            {
                if (grdViewContraintList.GetSelectedRows().Length < 1) return;
                if (listPrimaryKeyField.SelectedItem is QueryBuilder.Diagram.Info.TableFieldInfo && listForeginKeyField.SelectedItem is QueryBuilder.Diagram.Info.TableFieldInfo)
                {
                    string joinType = Convert.ToString(cboJoinType.EditValue);
                    QueryBuilder.Diagram.Info.TableFieldInfo primaryKeyField = listPrimaryKeyField.SelectedItem as QueryBuilder.Diagram.Info.TableFieldInfo;
                    QueryBuilder.Diagram.Info.TableFieldInfo foreignKeyField = listForeginKeyField.SelectedItem as QueryBuilder.Diagram.Info.TableFieldInfo;
                    // The row's codes are already written from this table's side, so fromTableCode
                    // is the edited table and toTableCode is the partner.
                    string fromTableCode = Convert.ToString(grdViewContraintList.GetDataRow(grdViewContraintList.GetSelectedRows()[0])["FROM_TABLE_CODE"]);
                    string toTableCode = Convert.ToString(grdViewContraintList.GetDataRow(grdViewContraintList.GetSelectedRows()[0])["TO_TABLE_CODE"]);

                    enJoinType type = ((QueryBuilder.Diagram.Info.enJoinType)Enum.Parse(typeof(QueryBuilder.Diagram.Info.enJoinType), joinType));

                    // Walks tableShape.Info.Links, the edited table's own link collection.
                    for (int i = 0; i < tableShape.Info.Links.Count; i++)
                    {
                        QueryBuilder.Diagram.Info.LinkInfo linkInfo = tableShape.Info.Links[i];
                        // Every link between the two tables, in either direction, takes the new
                        // join type.
                        if ((linkInfo.FromTableCode == fromTableCode && linkInfo.ToTableCode == toTableCode)
                            || (linkInfo.FromTableCode == toTableCode && linkInfo.ToTableCode == fromTableCode))
                        {
                            // Example: the row reads A to B and leftOuter is chosen. A link stored
                            // From A To B gets leftOuter, one stored From B To A gets rightOuter,
                            // and inner is set the same way on both.
                            switch (type)
                            {
                                case QueryBuilder.Diagram.Info.enJoinType.inner:
                                    linkInfo.JoinType = type;
                                    break;
                                case QueryBuilder.Diagram.Info.enJoinType.rightOuter:
                                    // Outer join direction is relative to the row's FROM table. A
                                    // link stored the other way round gets the opposite outer
                                    // type, so the join means the same thing.
                                    if (linkInfo.FromTableCode == fromTableCode)
                                        linkInfo.JoinType = QueryBuilder.Diagram.Info.enJoinType.rightOuter;
                                    else
                                        linkInfo.JoinType = QueryBuilder.Diagram.Info.enJoinType.leftOuter;
                                    break;
                                case QueryBuilder.Diagram.Info.enJoinType.leftOuter:
                                    if (linkInfo.FromTableCode == fromTableCode)
                                        linkInfo.JoinType = QueryBuilder.Diagram.Info.enJoinType.leftOuter;
                                    else
                                        linkInfo.JoinType = QueryBuilder.Diagram.Info.enJoinType.rightOuter;
                                    break;
                            }
                            // The operator is changed only on links that use the selected
                            // foreign-key field on either end.
                            if (linkInfo.ToFieldCode == foreignKeyField.Code ||
                                linkInfo.FromFieldCode == foreignKeyField.Code)
                            {
                                        // The cast takes the operator text as it is; a null
                                        // EditValue gives a null operator.
                                        linkInfo.Operator = (string)cboKeyOperator.EditValue;
                            }
                        }
                    }

                    tableShape.UpdateLinks();
                    bindLinkInfos();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Rebuilds the join grid from the edited table's Links with the same row layout and
        /// mirroring as initSetting, binding a new DataTable each time.
        /// </summary>
        private void bindLinkInfos()
        {
            // The focused row handle is kept so that focus stays on the same row position after
            // rebinding. Positions can shift when rows are added or removed.
            int focusedRowHandle = grdViewContraintList.FocusedRowHandle;
            
            // Only the table whose Code equals the edited shape's is used; every other table is
            // skipped.
            foreach (TableInfo t in tables)
            {
                if (tableShape.Info.Code == t.Code)
                {
                    DataTable dt = new DataTable("ContraintList");

                    for (int i = 0; i < mJoinColumns.Length; i++)
                    {
                        dt.Columns.Add(mJoinColumns[i], typeof(string));
                    }

                    // Indexed loop over Links; each link yields one row, as in initSetting.
                    for (int i = 0; i < t.Links.Count; i++)
                    {
                        LinkInfo link = t.Links[i];
                        DataRow dr = dt.NewRow();

                        if (t.Code == link.From.Parent.Code)
                        {
                            dr["CODE"] = link.Code;
                            dr["FROM_TABLE_NAME"] = link.From.Parent.ToString();
                            dr["FROM_FIELD_NAME"] = link.From.ToString();
                            dr["TO_TABLE_NAME"] = link.To.Parent.ToString();
                            dr["TO_FIELD_NAME"] = link.To.ToString();
                            dr["JOIN_TYPE"] = Convert.ToString(link.JoinType);

                            dr["FROM_TABLE_CODE"] = link.From.Parent.Code;
                            dr["FROM_FIELD_CODE"] = link.From.Code;
                            dr["TO_TABLE_CODE"] = link.To.Parent.Code;
                            dr["TO_FIELD_CODE"] = link.To.Code;
                            dr["SORT_KEY"] = link.To.Parent.Code + "|" + link.To.Code;
                        }
                        else
                        {
                            dr["CODE"] = link.Code;
                            dr["FROM_TABLE_NAME"] = link.To.Parent.ToString();
                            dr["FROM_FIELD_NAME"] = link.To.ToString();
                            dr["TO_TABLE_NAME"] = link.From.Parent.ToString();
                            dr["TO_FIELD_NAME"] = link.From.ToString();
                            switch (link.JoinType)
                            {
                                case QueryBuilder.Diagram.Info.enJoinType.inner:
                                    dr["JOIN_TYPE"] = "inner"; break;
                                case QueryBuilder.Diagram.Info.enJoinType.rightOuter:
                                    dr["JOIN_TYPE"] = "leftOuter"; break;
                                case QueryBuilder.Diagram.Info.enJoinType.leftOuter:
                                    dr["JOIN_TYPE"] = "rightOuter"; break;
                            }
                            dr["FROM_TABLE_CODE"] = link.To.Parent.Code;
                            dr["FROM_FIELD_CODE"] = link.To.Code;
                            dr["TO_TABLE_CODE"] = link.From.Parent.Code;
                            dr["TO_FIELD_CODE"] = link.From.Code;
                            dr["SORT_KEY"] = link.From.Parent.Code + "|" + link.From.Code;
                        }

                        dt.Rows.Add(dr);
                    }

                    DataView dv = dt.DefaultView;
                    dv.Sort = "SORT_KEY ASC";

                    // Binding replaces the previous DataTable; the column captions, hidden columns
                    // and column options from initSetting are not set again here.
                    grdContraintList.DataSource = dt;
                }
            }

            // A negative handle means no row was focused, so focus is left as it is.
            if (focusedRowHandle >= 0) grdViewContraintList.FocusedRowHandle = focusedRowHandle;
        }

        /// <summary>
        /// Needs a selected join row. The join type is parsed before anything is removed, so a
        /// value that cannot be parsed throws before the diagram changes.
        /// </summary>
        private void btnNewLink_Click(object sender, EventArgs e)
        {
            // Without a field selected in both lists there is nothing to rebuild, so the old link
            // is left as it is.
            if (grdViewContraintList.GetSelectedRows().Length < 1 || !(listPrimaryKeyField.SelectedItem is QueryBuilder.Diagram.Info.TableFieldInfo && listForeginKeyField.SelectedItem is QueryBuilder.Diagram.Info.TableFieldInfo)) return;
            string joinType = Convert.ToString(cboJoinType.EditValue);
            QueryBuilder.Diagram.Info.enJoinType type = ((QueryBuilder.Diagram.Info.enJoinType)Enum.Parse(typeof(QueryBuilder.Diagram.Info.enJoinType), joinType));

            // Edit is done as delete plus add: the old link is removed with an undoable command,
            // then a new one is built from the current editors; if AddLink refuses the new one,
            // the removal is undone.
            string LinkCode = Convert.ToString(grdViewContraintList.GetDataRow(grdViewContraintList.GetSelectedRows()[0])["CODE"]);

            #region 지우기
            // The link to remove is matched by the row's CODE in this table's Links; if none
            // matches, nothing is removed and the add below still runs.
            for (int i = 0; i < tables[tableShape.Info.Code].Links.Count; i++)
            {
                QueryBuilder.Diagram.Info.LinkInfo link = tables[tableShape.Info.Code].Links[i];

                if (link.Code.Equals(LinkCode))
                {
                    TableCommand command = new TableCommand(diagramControl.Controller, QueryBuilder.Diagram.Info.enCommandType.Remove, new object[] { link.Connection }, Point.Empty);
                    diagramControl.Controller.UndoManager.AddUndoCommand(command);
                    command.Redo();

                    tableShape.UpdateLinks();
                    bindLinkInfos();

                    break;
                }
            }

            #endregion

            #region 추가
            // The selections are checked again. bindLinkInfos rebuilt only the grid, so the two
            // field lists still hold the choices made before the removal.
            if (listPrimaryKeyField.SelectedItem is QueryBuilder.Diagram.Info.TableFieldInfo && listForeginKeyField.SelectedItem is QueryBuilder.Diagram.Info.TableFieldInfo)
            {
                QueryBuilder.Diagram.Info.TableFieldInfo primaryKeyField = listPrimaryKeyField.SelectedItem as QueryBuilder.Diagram.Info.TableFieldInfo;
                QueryBuilder.Diagram.Info.TableFieldInfo foreignKeyField = listForeginKeyField.SelectedItem as QueryBuilder.Diagram.Info.TableFieldInfo;

                // The extra false argument is passed only on this edit path.
                QueryBuilder.Diagram.Info.LinkInfo info = diagramControl.AddLink(primaryKeyField, foreignKeyField, type, true, false);

                if (info != null)
                {
                    // The operator is copied only when one is selected, so otherwise the new link
                    // keeps AddLink's operator.
                    if (cboKeyOperator.EditValue != null)
                    {
                        info.Operator = (string)cboKeyOperator.EditValue;
                    }
                    tableShape.UpdateLinks();
                    bindLinkInfos();
                    fnMakeContraintList();
                    // The new link's row is focused through its foreign-key field, and
                    // fnSelectLinkInfo reloads the editors from that row.
                    fnSelectLinkInfo(foreignKeyField);
                }
                else
                {
                    diagramControl.Controller.UndoManager.Undo();
                    tableShape.UpdateLinks();
                    bindLinkInfos();
                    XtraMessageBox.Show(diagramControl.getResourceString("SamLinkInfo", "The same Link information is already registered."), "MATRIX", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            #endregion 
        }

        private void fnMakeContraintList()
        {
        }
        #endregion


        #region Component Designer generated code

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTableProperty));
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabContraint = new DevExpress.XtraTab.XtraTabPage();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.lblTableName = new DevExpress.XtraEditors.LabelControl();
            this.txtTableAlias = new DevExpress.XtraEditors.TextEdit();
            this.lblTableAlias = new DevExpress.XtraEditors.LabelControl();
            this.txtTableName = new DevExpress.XtraEditors.TextEdit();
            this.tabConstraintList = new DevExpress.XtraTab.XtraTabPage();
            this.grpConstraintList = new DevExpress.XtraEditors.GroupControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.grpKeyProperty = new DevExpress.XtraEditors.GroupControl();
            this.cboKeyOperator = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.btnNewLink = new DevExpress.XtraEditors.SimpleButton();
            this.btnContraintListDelete = new DevExpress.XtraEditors.SimpleButton();
            this.lblOperator = new DevExpress.XtraEditors.LabelControl();
            this.cboJoinType = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.lblJoinType = new DevExpress.XtraEditors.LabelControl();
            this.btnContraintReg = new DevExpress.XtraEditors.SimpleButton();
            this.grdContraintList = new DevExpress.XtraGrid.GridControl();
            this.grdViewContraintList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grpPrimaryKeyTable = new DevExpress.XtraEditors.GroupControl();
            this.listPrimaryKeyField = new DevExpress.XtraEditors.ListBoxControl();
            this.btnPrimaryKeySearch = new DevExpress.XtraEditors.SimpleButton();
            this.txtPrimaryKeyField = new DevExpress.XtraEditors.TextEdit();
            this.grpForeignKeyTable = new DevExpress.XtraEditors.GroupControl();
            this.cbxForeignKeyTables = new DevExpress.XtraEditors.ComboBoxEdit();
            this.listForeginKeyField = new DevExpress.XtraEditors.ListBoxControl();
            this.btnForeignKeySearch = new DevExpress.XtraEditors.SimpleButton();
            this.txtForeignKeyField = new DevExpress.XtraEditors.TextEdit();
            this.tabWhere = new DevExpress.XtraTab.XtraTabPage();
            this.splitCtrl = new DevExpress.XtraEditors.SplitContainerControl();
            this.grpColumnList = new DevExpress.XtraEditors.GroupControl();
            this.grdColumnList = new DevExpress.XtraGrid.GridControl();
            this.grdViewColumnList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grpWhere = new DevExpress.XtraEditors.GroupControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.txtWhere = new DevExpress.XtraEditors.MemoEdit();
            this.btnWhere = new DevExpress.XtraEditors.SimpleButton();
            this.btnAnd = new DevExpress.XtraEditors.SimpleButton();
            this.cboWhere = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.btnOr = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabContraint.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTableAlias.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTableName.Properties)).BeginInit();
            this.tabConstraintList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpConstraintList)).BeginInit();
            this.grpConstraintList.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpKeyProperty)).BeginInit();
            this.grpKeyProperty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboKeyOperator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboJoinType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdContraintList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdViewContraintList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPrimaryKeyTable)).BeginInit();
            this.grpPrimaryKeyTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listPrimaryKeyField)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrimaryKeyField.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpForeignKeyTable)).BeginInit();
            this.grpForeignKeyTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbxForeignKeyTables.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listForeginKeyField)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtForeignKeyField.Properties)).BeginInit();
            this.tabWhere.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitCtrl)).BeginInit();
            this.splitCtrl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpColumnList)).BeginInit();
            this.grpColumnList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdColumnList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdViewColumnList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpWhere)).BeginInit();
            this.grpWhere.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtWhere.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboWhere.Properties)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.tabControl, 4);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.tabContraint;
            this.tabControl.Size = new System.Drawing.Size(697, 476);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabContraint,
            this.tabConstraintList,
            this.tabWhere});
            // 
            // tabContraint
            // 
            this.tabContraint.Controls.Add(this.tableLayoutPanel4);
            this.tabContraint.Name = "tabContraint";
            this.tabContraint.Size = new System.Drawing.Size(688, 444);
            this.tabContraint.Text = "Base";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.lblTableName, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.txtTableAlias, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.lblTableAlias, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.txtTableName, 1, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(688, 444);
            this.tableLayoutPanel4.TabIndex = 4;
            // 
            // lblTableName
            // 
            this.lblTableName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTableName.Location = new System.Drawing.Point(3, 3);
            this.lblTableName.Name = "lblTableName";
            this.lblTableName.Size = new System.Drawing.Size(65, 14);
            this.lblTableName.TabIndex = 0;
            this.lblTableName.Text = "Table Name";
            // 
            // txtTableAlias
            // 
            this.txtTableAlias.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTableAlias.Location = new System.Drawing.Point(123, 28);
            this.txtTableAlias.Name = "txtTableAlias";
            this.txtTableAlias.Size = new System.Drawing.Size(562, 21);
            this.txtTableAlias.TabIndex = 3;
            this.txtTableAlias.EditValueChanged += new System.EventHandler(this.txtTableAlias_EditValueChanged);
            // 
            // lblTableAlias
            // 
            this.lblTableAlias.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTableAlias.Location = new System.Drawing.Point(3, 28);
            this.lblTableAlias.Name = "lblTableAlias";
            this.lblTableAlias.Size = new System.Drawing.Size(57, 14);
            this.lblTableAlias.TabIndex = 2;
            this.lblTableAlias.Text = "Table Alias";
            // 
            // txtTableName
            // 
            this.txtTableName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTableName.Enabled = false;
            this.txtTableName.Location = new System.Drawing.Point(123, 3);
            this.txtTableName.Name = "txtTableName";
            this.txtTableName.Size = new System.Drawing.Size(562, 21);
            this.txtTableName.TabIndex = 1;
            // 
            // tabConstraintList
            // 
            this.tabConstraintList.Controls.Add(this.grpConstraintList);
            this.tabConstraintList.Name = "tabConstraintList";
            this.tabConstraintList.Size = new System.Drawing.Size(688, 444);
            this.tabConstraintList.Text = "Constraint List";
            // 
            // grpConstraintList
            // 
            this.grpConstraintList.Controls.Add(this.tableLayoutPanel1);
            this.grpConstraintList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpConstraintList.Location = new System.Drawing.Point(0, 0);
            this.grpConstraintList.Name = "grpConstraintList";
            this.grpConstraintList.Size = new System.Drawing.Size(688, 444);
            this.grpConstraintList.TabIndex = 0;
            this.grpConstraintList.Text = "Contraint List";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 302F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 384F));
            this.tableLayoutPanel1.Controls.Add(this.grpKeyProperty, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.grdContraintList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.grpPrimaryKeyTable, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.grpForeignKeyTable, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 21);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 221F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(684, 421);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // grpKeyProperty
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.grpKeyProperty, 2);
            this.grpKeyProperty.Controls.Add(this.cboKeyOperator);
            this.grpKeyProperty.Controls.Add(this.btnNewLink);
            this.grpKeyProperty.Controls.Add(this.btnContraintListDelete);
            this.grpKeyProperty.Controls.Add(this.lblOperator);
            this.grpKeyProperty.Controls.Add(this.cboJoinType);
            this.grpKeyProperty.Controls.Add(this.lblJoinType);
            this.grpKeyProperty.Controls.Add(this.btnContraintReg);
            this.grpKeyProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpKeyProperty.Location = new System.Drawing.Point(3, 139);
            this.grpKeyProperty.Name = "grpKeyProperty";
            this.grpKeyProperty.Size = new System.Drawing.Size(680, 58);
            this.grpKeyProperty.TabIndex = 7;
            this.grpKeyProperty.Text = "Constraint Property";
            // 
            // cboKeyOperator
            // 
            this.cboKeyOperator.Location = new System.Drawing.Point(307, 28);
            this.cboKeyOperator.Name = "cboKeyOperator";
            this.cboKeyOperator.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboKeyOperator.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("=", "=", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(">", ">", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(">=", ">=", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("<", "<", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("<=", "<=", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("<>", "<>", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("!=", "!=", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("IN", "IN", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("LIKE", "LIKE", -1)});
            this.cboKeyOperator.Size = new System.Drawing.Size(79, 21);
            this.cboKeyOperator.TabIndex = 14;
            // 
            // btnNewLink
            // 
            this.btnNewLink.Location = new System.Drawing.Point(475, 25);
            this.btnNewLink.Name = "btnNewLink";
            this.btnNewLink.Size = new System.Drawing.Size(75, 24);
            this.btnNewLink.TabIndex = 13;
            this.btnNewLink.Text = "Edit";
            this.btnNewLink.Click += new System.EventHandler(this.btnNewLink_Click);
            // 
            // btnContraintListDelete
            // 
            this.btnContraintListDelete.Location = new System.Drawing.Point(556, 25);
            this.btnContraintListDelete.Name = "btnContraintListDelete";
            this.btnContraintListDelete.Size = new System.Drawing.Size(75, 24);
            this.btnContraintListDelete.TabIndex = 11;
            this.btnContraintListDelete.Text = "Delete";
            this.btnContraintListDelete.Click += new System.EventHandler(this.btnContraintListDelete_Click);
            // 
            // lblOperator
            // 
            this.lblOperator.Location = new System.Drawing.Point(230, 31);
            this.lblOperator.Name = "lblOperator";
            this.lblOperator.Size = new System.Drawing.Size(49, 14);
            this.lblOperator.TabIndex = 10;
            this.lblOperator.Text = "Operator";
            // 
            // cboJoinType
            // 
            this.cboJoinType.Location = new System.Drawing.Point(90, 28);
            this.cboJoinType.Name = "cboJoinType";
            this.cboJoinType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboJoinType.Size = new System.Drawing.Size(133, 21);
            this.cboJoinType.TabIndex = 8;
            // 
            // lblJoinType
            // 
            this.lblJoinType.Location = new System.Drawing.Point(5, 31);
            this.lblJoinType.Name = "lblJoinType";
            this.lblJoinType.Size = new System.Drawing.Size(53, 14);
            this.lblJoinType.TabIndex = 7;
            this.lblJoinType.Text = "Join Type";
            // 
            // btnContraintReg
            // 
            this.btnContraintReg.Location = new System.Drawing.Point(395, 25);
            this.btnContraintReg.Name = "btnContraintReg";
            this.btnContraintReg.Size = new System.Drawing.Size(75, 24);
            this.btnContraintReg.TabIndex = 2;
            this.btnContraintReg.Text = "Append";
            this.btnContraintReg.Click += new System.EventHandler(this.btnContraintReg_Click);
            // 
            // grdContraintList
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.grdContraintList, 2);
            this.grdContraintList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdContraintList.Location = new System.Drawing.Point(3, 3);
            this.grdContraintList.MainView = this.grdViewContraintList;
            this.grdContraintList.Name = "grdContraintList";
            this.grdContraintList.Size = new System.Drawing.Size(680, 130);
            this.grdContraintList.TabIndex = 0;
            this.grdContraintList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grdViewContraintList});
            // 
            // grdViewContraintList
            // 
            this.grdViewContraintList.GridControl = this.grdContraintList;
            this.grdViewContraintList.Name = "grdViewContraintList";
            this.grdViewContraintList.OptionsBehavior.Editable = false;
            this.grdViewContraintList.OptionsCustomization.AllowColumnMoving = false;
            this.grdViewContraintList.OptionsCustomization.AllowGroup = false;
            this.grdViewContraintList.OptionsView.ColumnAutoWidth = false;
            this.grdViewContraintList.OptionsView.ShowGroupPanel = false;
            this.grdViewContraintList.OptionsView.ShowIndicator = false;
            this.grdViewContraintList.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.grdViewContraintList_SelectionChanged);
            this.grdViewContraintList.Click += new System.EventHandler(this.grdViewContraintList_Click);
            // 
            // grpPrimaryKeyTable
            // 
            this.grpPrimaryKeyTable.Controls.Add(this.listPrimaryKeyField);
            this.grpPrimaryKeyTable.Controls.Add(this.btnPrimaryKeySearch);
            this.grpPrimaryKeyTable.Controls.Add(this.txtPrimaryKeyField);
            this.grpPrimaryKeyTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPrimaryKeyTable.Location = new System.Drawing.Point(3, 203);
            this.grpPrimaryKeyTable.Name = "grpPrimaryKeyTable";
            this.grpPrimaryKeyTable.Size = new System.Drawing.Size(296, 215);
            this.grpPrimaryKeyTable.TabIndex = 8;
            this.grpPrimaryKeyTable.Text = "Primary Key Table";
            // 
            // listPrimaryKeyField
            // 
            this.listPrimaryKeyField.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listPrimaryKeyField.Location = new System.Drawing.Point(2, 53);
            this.listPrimaryKeyField.Name = "listPrimaryKeyField";
            this.listPrimaryKeyField.Size = new System.Drawing.Size(292, 160);
            this.listPrimaryKeyField.TabIndex = 2;
            // 
            // btnPrimaryKeySearch
            // 
            this.btnPrimaryKeySearch.Location = new System.Drawing.Point(212, 23);
            this.btnPrimaryKeySearch.Name = "btnPrimaryKeySearch";
            this.btnPrimaryKeySearch.Size = new System.Drawing.Size(75, 24);
            this.btnPrimaryKeySearch.TabIndex = 1;
            this.btnPrimaryKeySearch.Text = "검색";
            this.btnPrimaryKeySearch.Click += new System.EventHandler(this.btnPrimaryKeySearch_Click);
            // 
            // txtPrimaryKeyField
            // 
            this.txtPrimaryKeyField.Location = new System.Drawing.Point(5, 24);
            this.txtPrimaryKeyField.Name = "txtPrimaryKeyField";
            this.txtPrimaryKeyField.Size = new System.Drawing.Size(201, 21);
            this.txtPrimaryKeyField.TabIndex = 0;
            // 
            // grpForeignKeyTable
            // 
            this.grpForeignKeyTable.Controls.Add(this.cbxForeignKeyTables);
            this.grpForeignKeyTable.Controls.Add(this.listForeginKeyField);
            this.grpForeignKeyTable.Controls.Add(this.btnForeignKeySearch);
            this.grpForeignKeyTable.Controls.Add(this.txtForeignKeyField);
            this.grpForeignKeyTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpForeignKeyTable.Location = new System.Drawing.Point(305, 203);
            this.grpForeignKeyTable.Name = "grpForeignKeyTable";
            this.grpForeignKeyTable.Size = new System.Drawing.Size(378, 215);
            this.grpForeignKeyTable.TabIndex = 9;
            this.grpForeignKeyTable.Text = "Foreign Key Table";
            // 
            // cbxForeignKeyTables
            // 
            this.cbxForeignKeyTables.Location = new System.Drawing.Point(5, 26);
            this.cbxForeignKeyTables.Name = "cbxForeignKeyTables";
            this.cbxForeignKeyTables.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxForeignKeyTables.Size = new System.Drawing.Size(338, 21);
            this.cbxForeignKeyTables.TabIndex = 5;
            this.cbxForeignKeyTables.SelectedValueChanged += new System.EventHandler(this.cbxForeignKeyTables_SelectedValueChanged);
            // 
            // listForeginKeyField
            // 
            this.listForeginKeyField.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listForeginKeyField.Location = new System.Drawing.Point(2, 82);
            this.listForeginKeyField.Name = "listForeginKeyField";
            this.listForeginKeyField.Size = new System.Drawing.Size(374, 131);
            this.listForeginKeyField.TabIndex = 4;
            // 
            // btnForeignKeySearch
            // 
            this.btnForeignKeySearch.Location = new System.Drawing.Point(268, 52);
            this.btnForeignKeySearch.Name = "btnForeignKeySearch";
            this.btnForeignKeySearch.Size = new System.Drawing.Size(75, 24);
            this.btnForeignKeySearch.TabIndex = 3;
            this.btnForeignKeySearch.Text = "Search";
            this.btnForeignKeySearch.Click += new System.EventHandler(this.btnForeignKeySearch_Click);
            // 
            // txtForeignKeyField
            // 
            this.txtForeignKeyField.Location = new System.Drawing.Point(5, 53);
            this.txtForeignKeyField.Name = "txtForeignKeyField";
            this.txtForeignKeyField.Size = new System.Drawing.Size(257, 21);
            this.txtForeignKeyField.TabIndex = 2;
            // 
            // tabWhere
            // 
            this.tabWhere.Controls.Add(this.splitCtrl);
            this.tabWhere.Name = "tabWhere";
            this.tabWhere.Size = new System.Drawing.Size(688, 444);
            this.tabWhere.Text = "Filter Condition";
            // 
            // splitCtrl
            // 
            this.splitCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitCtrl.Location = new System.Drawing.Point(0, 0);
            this.splitCtrl.Name = "splitCtrl";
            // 
            // splitCtrl.Panel1
            // 
            this.splitCtrl.Panel1.Controls.Add(this.grpColumnList);
            this.splitCtrl.Panel1.Text = "Panel1";
            // 
            // splitCtrl.Panel2
            // 
            this.splitCtrl.Panel2.Controls.Add(this.grpWhere);
            this.splitCtrl.Panel2.Text = "Panel2";
            this.splitCtrl.Size = new System.Drawing.Size(688, 444);
            this.splitCtrl.SplitterPosition = 264;
            this.splitCtrl.TabIndex = 0;
            this.splitCtrl.Text = "splitContainerControl1";
            // 
            // grpColumnList
            // 
            this.grpColumnList.Controls.Add(this.grdColumnList);
            this.grpColumnList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpColumnList.Location = new System.Drawing.Point(0, 0);
            this.grpColumnList.Name = "grpColumnList";
            this.grpColumnList.Size = new System.Drawing.Size(260, 440);
            this.grpColumnList.TabIndex = 1;
            this.grpColumnList.Text = "Column List";
            // 
            // grdColumnList
            // 
            this.grdColumnList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdColumnList.Location = new System.Drawing.Point(2, 21);
            this.grdColumnList.MainView = this.grdViewColumnList;
            this.grdColumnList.Name = "grdColumnList";
            this.grdColumnList.Size = new System.Drawing.Size(256, 417);
            this.grdColumnList.TabIndex = 1;
            this.grdColumnList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grdViewColumnList});
            this.grdColumnList.DoubleClick += new System.EventHandler(this.grdColumnList_DoubleClick);
            // 
            // grdViewColumnList
            // 
            this.grdViewColumnList.GridControl = this.grdColumnList;
            this.grdViewColumnList.Name = "grdViewColumnList";
            this.grdViewColumnList.OptionsBehavior.Editable = false;
            this.grdViewColumnList.OptionsCustomization.AllowColumnMoving = false;
            this.grdViewColumnList.OptionsCustomization.AllowGroup = false;
            this.grdViewColumnList.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.grdViewColumnList.OptionsView.ColumnAutoWidth = false;
            this.grdViewColumnList.OptionsView.ShowGroupPanel = false;
            // 
            // grpWhere
            // 
            this.grpWhere.Controls.Add(this.tableLayoutPanel2);
            this.grpWhere.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpWhere.Location = new System.Drawing.Point(0, 0);
            this.grpWhere.Name = "grpWhere";
            this.grpWhere.Size = new System.Drawing.Size(414, 440);
            this.grpWhere.TabIndex = 0;
            this.grpWhere.Text = "Filter condition";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel2.Controls.Add(this.txtWhere, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnWhere, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnAnd, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.cboWhere, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnOr, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(2, 21);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(410, 417);
            this.tableLayoutPanel2.TabIndex = 5;
            // 
            // txtWhere
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.txtWhere, 4);
            this.txtWhere.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtWhere.Location = new System.Drawing.Point(3, 33);
            this.txtWhere.Name = "txtWhere";
            this.txtWhere.Size = new System.Drawing.Size(404, 381);
            this.txtWhere.TabIndex = 4;
            // 
            // btnWhere
            // 
            this.btnWhere.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnWhere.Location = new System.Drawing.Point(343, 3);
            this.btnWhere.Name = "btnWhere";
            this.btnWhere.Size = new System.Drawing.Size(64, 24);
            this.btnWhere.TabIndex = 3;
            this.btnWhere.Text = "Append";
            this.btnWhere.Click += new System.EventHandler(this.btnWhere_Click);
            // 
            // btnAnd
            // 
            this.btnAnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAnd.Location = new System.Drawing.Point(3, 3);
            this.btnAnd.Name = "btnAnd";
            this.btnAnd.Size = new System.Drawing.Size(64, 24);
            this.btnAnd.TabIndex = 0;
            this.btnAnd.Text = "AND";
            this.btnAnd.Click += new System.EventHandler(this.btnAnd_Click);
            // 
            // cboWhere
            // 
            this.cboWhere.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboWhere.Location = new System.Drawing.Point(143, 3);
            this.cboWhere.Name = "cboWhere";
            this.cboWhere.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboWhere.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("=", "=", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(">", ">", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("<", "<", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(">=", ">=", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("<=", "<=", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("<>", "<>", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("!=", "!=", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("IN", "IN", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("LIKE", "LIKE", -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("BETWEEN", "BETWEEN", -1)});
            this.cboWhere.Size = new System.Drawing.Size(194, 21);
            this.cboWhere.TabIndex = 2;
            // 
            // btnOr
            // 
            this.btnOr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOr.Location = new System.Drawing.Point(73, 3);
            this.btnOr.Name = "btnOr";
            this.btnOr.Size = new System.Drawing.Size(64, 24);
            this.btnOr.TabIndex = 1;
            this.btnOr.Text = "OR";
            this.btnOr.Click += new System.EventHandler(this.btnOr_Click);
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOk.Location = new System.Drawing.Point(505, 485);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(74, 24);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Location = new System.Drawing.Point(585, 485);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.tableLayoutPanel3.Controls.Add(this.tabControl, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnCancel, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.btnOk, 1, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(703, 512);
            this.tableLayoutPanel3.TabIndex = 3;
            // 
            // FormTableProperty
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(703, 512);
            this.Controls.Add(this.tableLayoutPanel3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTableProperty";
            this.ShowIcon = false;
            this.Text = "information";
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabContraint.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTableAlias.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTableName.Properties)).EndInit();
            this.tabConstraintList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpConstraintList)).EndInit();
            this.grpConstraintList.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpKeyProperty)).EndInit();
            this.grpKeyProperty.ResumeLayout(false);
            this.grpKeyProperty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboKeyOperator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboJoinType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdContraintList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdViewContraintList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPrimaryKeyTable)).EndInit();
            this.grpPrimaryKeyTable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listPrimaryKeyField)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrimaryKeyField.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpForeignKeyTable)).EndInit();
            this.grpForeignKeyTable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbxForeignKeyTables.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listForeginKeyField)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtForeignKeyField.Properties)).EndInit();
            this.tabWhere.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitCtrl)).EndInit();
            this.splitCtrl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpColumnList)).EndInit();
            this.grpColumnList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdColumnList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdViewColumnList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpWhere)).EndInit();
            this.grpWhere.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtWhere.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboWhere.Properties)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
