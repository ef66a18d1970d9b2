/*
 * Shows the checked fields of the DiagramControl's document as grid rows in output order, and
 * writes the user's edits back into the matching TableFieldInfo objects, found by each row's
 * hidden CODE value. ReadDocument builds a new DataTable from the document and binds the grid to
 * its sorted DefaultView. The cell-edit handler copies alias and filter text back to the fields.
 * The move buttons, or the arrow cells that call them, renumber SORT_NO for every row and copy it
 * into SelectOutOrder. Edits that reach a field, and every move, raise OnChangeSetting;
 * DiagramControl must be set before ReadDocument or any handler runs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;

namespace QueryBuilderControl {
    public partial class UIOutFields : UserControl {
        /// <summary>
        /// The document read and written here comes from this control; if it is null the handlers
        /// throw, and they catch and log the error.
        /// </summary>
        public DiagramControl DiagramControl { get; set; }
        /// <summary>
        /// Keeps localization to the first Load of this instance.
        /// </summary>
        private bool mLoaded = false;

        public UIOutFields() {
            InitializeComponent();
            // Both handlers decide what was clicked or edited from the column's DataPropertyName,
            // not its position.
            GridSelected.CellEndEdit += new DataGridViewCellEventHandler(GridSelected_CellEndEdit);
            GridSelected.CellClick += new DataGridViewCellEventHandler(GridSelected_CellClick);

            // for localization
            this.Load += UIOutFields_Load;
        }

        private void UIOutFields_Load(object sender, EventArgs e) {
            if (mLoaded) return;
            mLoaded = true;
            // Replaces the designer header texts with resource strings, each with an English
            // fallback.
            initLocalization();
        }

        private void initLocalization() {
            columnName.HeaderText = ResourceHelper.getString("COM_LABEL_NAME", "Name");
            columnAlias.HeaderText = ResourceHelper.getString("LANG_010", "Alias");
            columnFilter.HeaderText = ResourceHelper.getString("LANG_031", "Filter");
        }

        #region Events

        void GridSelected_CellClick(object sender, DataGridViewCellEventArgs e) {
            try {
                // Column-header clicks give a row index of -1 and row-header clicks a column index
                // of -1, so both are ignored.
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

                // The arrow image columns act as per-row buttons: with full-row selection, the
                // move handler reads the selected row, and the null arguments are not used there.
                if ("MOVE_UP".Equals(GridSelected.Columns[e.ColumnIndex].DataPropertyName)) {
                    btnMoveUp_Click(null, null);
                } else if ("MOVE_DOWN".Equals(GridSelected.Columns[e.ColumnIndex].DataPropertyName)) {
                    btnMoveDown_Click(null, null);
                }
            } catch (Exception ex) {
                LogManager.WriteError("UIOutFields.GridSelected_CellClick", ex);
            }
        }

        void GridSelected_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            try {
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

                // Only ALIAS and FILTER_TEXT are copied back; edits to other columns stay in the
                // grid only.
                if ("ALIAS".Equals(GridSelected.Columns[e.ColumnIndex].DataPropertyName)) {
                    DataRowView row = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;
                    if (row != null) {
                        // CODE ties the row to its field; if the document has no field with that
                        // code, the edit stays in the grid and OnChangeSetting is not raised.
                        string code = Convert.ToString(row["CODE"]);
                        TableFieldInfo fieldInfo = DiagramControl.Document.getTableFieldByCode(code);
                        if (fieldInfo != null) {
                            // Convert.ToString turns a cleared cell (DBNull) into an empty string,
                            // so the field gets "" rather than null.
                            fieldInfo.AliasCustom = Convert.ToString(row["ALIAS"]);
                            NofityOnChangeSetting();
                        }
                    }
                } else if ("FILTER_TEXT".Equals(GridSelected.Columns[e.ColumnIndex].DataPropertyName)) {
                    DataRowView row = GridSelected.Rows[e.RowIndex].DataBoundItem as DataRowView;
                    if (row != null) {
                        string code = Convert.ToString(row["CODE"]);
                        TableFieldInfo fieldInfo = DiagramControl.Document.getTableFieldByCode(code);
                        if (fieldInfo != null) {
                            fieldInfo.Filter = Convert.ToString(row["FILTER_TEXT"]);
                            NofityOnChangeSetting();
                        }
                    }
                }
            } catch (Exception ex) {
                LogManager.WriteError("UIOutFields.GridSelected_CellEndEdit", ex);
            }
        }

        #endregion

        public void ReadDocument() {
            try {
                DataTable dtSelected = new DataTable();

                // With AutoGenerateColumns off, only the designer columns show, each bound by its
                // DataPropertyName to a column of the same name added below.
                GridSelected.AutoGenerateColumns = false;

                dtSelected = new DataTable();
                dtSelected.Columns.Add("IMAGE", typeof(Bitmap));
                dtSelected.Columns.Add("NAME", typeof(String));
                dtSelected.Columns.Add("ALIAS", typeof(String));
                dtSelected.Columns.Add("FILTER_TEXT", typeof(String));
                dtSelected.Columns.Add("CODE", typeof(String));
                dtSelected.Columns.Add("SORT_NO", typeof(int));
                dtSelected.Columns.Add("MOVE_UP", typeof(Bitmap));
                dtSelected.Columns.Add("MOVE_DOWN", typeof(Bitmap));

                DataRow newSelectedRow;
                foreach (TableInfo tableInfo in DiagramControl.Document.Tables) {
                    foreach (TableFieldInfo fieldInfo in tableInfo.Fields) {
                        // Unchecked fields get no row.
                        if (fieldInfo.Checked) {
                            newSelectedRow = dtSelected.NewRow();
                            // The aggregate form is used only when the field is in GroupColumns
                            // and also has a group function. For example, a table with an empty
                            // Description and Name Orders, a field described as Amount, and a
                            // function member Sum give SUM([Orders].[Amount]) with the Measure
                            // icon.
                            if (DiagramControl.Document.GroupColumns.Contains(fieldInfo)
                                && fieldInfo.GroupFunction != enGroupFunc.None) {
                                newSelectedRow["NAME"] = String.Format("{2}([{0}].[{1}])",
                                    string.IsNullOrEmpty(fieldInfo.Parent.Description) ? fieldInfo.Parent.Name : fieldInfo.Parent.Description,
                                    string.IsNullOrEmpty(fieldInfo.Description) ? fieldInfo.Name : fieldInfo.Description,
                                    fieldInfo.GroupFunction.ToString().ToUpper());
                                newSelectedRow["IMAGE"] = QueryBuilderControl.Properties.Resources.Measure;
                            } else {
                                // Descriptions are preferred over names at both levels, giving for
                                // example [Orders].[Amount].
                                newSelectedRow["NAME"] = String.Format("[{0}].[{1}]",
                                    string.IsNullOrEmpty(fieldInfo.Parent.Description) ? fieldInfo.Parent.Name : fieldInfo.Parent.Description,
                                    string.IsNullOrEmpty(fieldInfo.Description) ? fieldInfo.Name : fieldInfo.Description);
                                // The icon follows the data type; any type other than Period or
                                // Measure gets the Dimension icon.
                                switch (fieldInfo.DataType) {
                                    case enDataType.Period:
                                        newSelectedRow["IMAGE"] = QueryBuilderControl.Properties.Resources.Period;
                                        break;
                                    case enDataType.Measure:
                                        newSelectedRow["IMAGE"] = QueryBuilderControl.Properties.Resources.Measure;
                                        break;
                                    case enDataType.Dimension:
                                    default:
                                        newSelectedRow["IMAGE"] = QueryBuilderControl.Properties.Resources.Dimension;
                                        break;
                                }
                            }
                            newSelectedRow["CODE"] = fieldInfo.Code;
                            newSelectedRow["ALIAS"] = fieldInfo.AliasCustom;
                            newSelectedRow["FILTER_TEXT"] = fieldInfo.Filter;
                            // SORT_NO starts as the stored SelectOutOrder; a move later renumbers
                            // every row 1..n.
                            newSelectedRow["SORT_NO"] = fieldInfo.SelectOutOrder;
                            newSelectedRow["MOVE_UP"] = QueryBuilderControl.Properties.Resources.arrow_up;
                            newSelectedRow["MOVE_DOWN"] = QueryBuilderControl.Properties.Resources.arrow_down;

                            dtSelected.Rows.Add(newSelectedRow);
                        }
                    }
                }

                // The grid binds to this sorted view, so a grid row index is the row's position in
                // SORT_NO order, which the move handlers rely on.
                dtSelected.DefaultView.Sort = " SORT_NO ASC ";
                GridSelected.DataSource = dtSelected.DefaultView;
                // No row is selected after loading, so the move buttons do nothing until the user
                // picks a row.
                GridSelected.ClearSelection();
            } catch (Exception ex) {
                // On failure the error is logged and the grid keeps its previous source.
                LogManager.WriteError("UIOutFields.ReadDocument", ex);
            }
        }

        private void btnMoveUp_Click(object sender, EventArgs e) {
            try {
                // A move needs a selected row and a DataView source, which ReadDocument provides;
                // otherwise nothing happens.
                if (GridSelected.SelectedRows.Count < 1) return;
                DataView dataView = GridSelected.DataSource as DataView;
                if (dataView == null) return;

                DataGridViewRow row = GridSelected.SelectedRows[0];
                int index = row.Index;
                // The top row cannot move up.
                if (index > 0) {
                    index--;

                    DataRowView selectedRow = row.DataBoundItem as DataRowView;
                    if (selectedRow == null) return;

                    // Renumbers every row 1..n in view order while swapping the selected row with
                    // the one above. With four rows and row 2 selected, index becomes 1: row 0
                    // gets 1; at row 1 the selected row gets 2 and row 1 gets 3; row 2 is skipped
                    // because it was just set; row 3 gets 4.
                    int idxTemp = -1;
                    // change sortorder
                    foreach (DataRowView dataRowView in dataView) {
                        idxTemp++;
                        if (idxTemp == index) {
                            selectedRow.BeginEdit();
                            selectedRow["SORT_NO"] = idxTemp + 1;
                            selectedRow.EndEdit();

                            dataRowView.BeginEdit();
                            dataRowView["SORT_NO"] = idxTemp + 2;
                            dataRowView.EndEdit();
                        } else if (idxTemp == row.Index) {
                            continue;
                        } else {
                            dataRowView.BeginEdit();
                            dataRowView["SORT_NO"] = idxTemp + 1;
                            dataRowView.EndEdit();
                        }
                    }

                    // apply sortorder
                    string code;
                    TableFieldInfo fieldInfo;
                    // Copies the new numbers into each field's SelectOutOrder; a row whose code is
                    // not found keeps its number in the grid only.
                    foreach (DataRowView dataRowView in dataView) {
                        code = Convert.ToString(dataRowView["CODE"]);
                        fieldInfo = DiagramControl.Document.getTableFieldByCode(code);
                        if (fieldInfo != null) {
                            fieldInfo.SelectOutOrder = Convert.ToInt32(dataRowView["SORT_NO"]);
                        }
                    }

                    // The selection follows the moved row, so repeated clicks keep moving the same
                    // field.
                    GridSelected.ClearSelection();
                    GridSelected.Rows[index].Selected = true;
                    NofityOnChangeSetting();
                }
            } catch (Exception ex) {
                LogManager.WriteError("UIOutFields.btnMoveUp_Click", ex);
            }
        }

        private void btnMoveDown_Click(object sender, EventArgs e) {
            try {
                if (GridSelected.SelectedRows.Count < 1) return;
                DataView dataView = GridSelected.DataSource as DataView;
                if (dataView == null) return;

                DataGridViewRow row = GridSelected.SelectedRows[0];
                int index = row.Index;
                // The bottom row cannot move down.
                if (index < GridSelected.Rows.Count - 1) {
                    index++;

                    DataRowView selectedRow = row.DataBoundItem as DataRowView;
                    if (selectedRow == null) return;

                    // The same renumbering, with the swap going downward. With four rows and row 1
                    // selected, index becomes 2: row 0 gets 1, the selected row 1 gets 3, row 2
                    // gets 2, and row 3 gets 4.
                    int idxTemp = -1;
                    // change sortorder
                    foreach (DataRowView dataRowView in dataView) {
                        idxTemp++;
                        if (idxTemp == row.Index) {
                            dataRowView.BeginEdit();
                            dataRowView["SORT_NO"] = idxTemp + 2;
                            dataRowView.EndEdit();
                        } else if (idxTemp == index) {
                            dataRowView.BeginEdit();
                            dataRowView["SORT_NO"] = idxTemp;
                            dataRowView.EndEdit();
                        } else {
                            dataRowView.BeginEdit();
                            dataRowView["SORT_NO"] = idxTemp + 1;
                            dataRowView.EndEdit();
                        }
                    }

                    // apply sortorder
                    string code;
                    TableFieldInfo fieldInfo;
                    foreach (DataRowView dataRowView in dataView) {
                        code = Convert.ToString(dataRowView["CODE"]);
                        fieldInfo = DiagramControl.Document.getTableFieldByCode(code);
                        if (fieldInfo != null) {
                            fieldInfo.SelectOutOrder = Convert.ToInt32(dataRowView["SORT_NO"]);
                        }
                    }

                    GridSelected.ClearSelection();
                    GridSelected.Rows[index].Selected = true;
                    NofityOnChangeSetting();
                }
            } catch (Exception ex) {
                LogManager.WriteError("UIOutFields.btnMoveDown_Click", ex);
            }
        }

        // 설정 변경되었음 알림 이벤트.
        public event EventHandler<EventArgs> OnChangeSetting;
        /// <summary>
        /// The event carries only this control as sender and empty arguments, with no detail of
        /// what changed; with no subscribers nothing happens.
        /// </summary>
        private void NofityOnChangeSetting() {
            if (OnChangeSetting != null) {
                OnChangeSetting(this, new EventArgs());
            }
        }
    }
}
