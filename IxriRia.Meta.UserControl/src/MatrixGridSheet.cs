/*
 * Wraps a DevExpress GridControl in a user control that shows an in-memory DataTable and lets
 * callers build columns and rows, read and write cells by view row handle, and hear about left
 * clicks. The constructor runs the designer setup, then initControl swaps the designer's view for
 * a fresh GridView and binds a new DataTable. Every later member works through those two objects,
 * so they assume initControl has run. Row appends and removals go to the DataTable, and when the
 * auto-focus flag is on, each one then re-selects the focused row. Mouse-up on the view is turned
 * into data-cell or column-header events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
namespace IxriRia.Meta.UserControl
{
    public partial class MatrixGridSheet : BaseUserControl
    {
        /// <summary>
        /// When true, each append or remove of a row ends by making the focused row the only
        /// selected one.
        /// </summary>
        private bool _autoFocusAfterDataMidify = false;

        private DataTable _currentDataSource;
        private DevExpress.XtraGrid.Views.Grid.GridView _currentView;
        /// <summary>
        /// Setting this also rebinds the grid, so the field and row methods below then act on the
        /// new table.
        /// </summary>
        public DataTable __CurrentDataSource
        {
            get { return _currentDataSource; }
            set
            {
                _currentDataSource = value;
                GRIDMAIN.DataSource = value;
            }
        }
        /// <summary>
        /// Returns the view built in initControl, not the designer's gridView1, which initControl
        /// removes from the grid.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView __CurrentView
        {
            get
            {
                return _currentView;
            }
        }
        public DevExpress.XtraGrid.GridControl __CurrentControl
        {
            get
            {
                return GRIDMAIN;
            }
        }
        public bool __AutoFocusAfterDataMidify
        {
            get { return _autoFocusAfterDataMidify; }
            set { _autoFocusAfterDataMidify = value; }
        }
        /// <summary>
        /// True only when the last left-button mouse-up landed on a data cell while at least one
        /// row was selected and the column was found; any other left click resets it.
        /// </summary>
        public bool IsDataAreaMouseFocused
        {
            get { return _isDataAreaMouseFocused; }
        }

        public void __ClearFilter()
        {
            // Walks the view's columns, not the DataTable's, so only columns the grid has created
            // are touched.
            foreach (DevExpress.XtraGrid.Columns.GridColumn gCol in this._currentView.Columns)
            {
                gCol.ClearFilter();
            }
        }
        /// <summary>
        /// Affects only columns present in the view at call time; columns added later keep the
        /// default popup mode.
        /// </summary>
        public void __SetFilterCheckList()
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn gCol in this._currentView.Columns)
            {
                gCol.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            }
        }
        /// <summary>
        /// Clears both sides, the view's column objects and the bound table's schema, leaving an
        /// empty grid ready for new __AppendField calls.
        /// </summary>
        public void __ClearColumns()
        {
            this._currentView.Columns.Clear();
            this._currentDataSource.Columns.Clear();
        }
        public void __ClearRows()
        {
            this._currentDataSource.Rows.Clear();
        }

        /// <summary>
        /// The field name doubles as the caption, and the type is string.
        /// </summary>
        public DataColumn __AppendField(string fieldName)
        {
            return __AppendField(fieldName, fieldName, typeof(System.String));
        }
        public DataColumn __AppendField(string fieldName, Type t)
        {
            return __AppendField(fieldName, fieldName, t);
        }
        /// <summary>
        /// Adds an unnamed column first, then sets type, caption and name; a name already in the
        /// table makes the ColumnName assignment throw DuplicateNameException. Example:
        /// __AppendField("QTY", "Quantity", typeof(int)) gives an Int32 column named QTY, captioned
        /// Quantity.
        /// </summary>
        public DataColumn __AppendField(string fieldName, string caption, Type t)
        {
            DataColumn dColumn = this._currentDataSource.Columns.Add();
            dColumn.DataType = t;
            dColumn.Caption = caption;
            dColumn.ColumnName = fieldName;
            return dColumn;
        }

        /// <summary>
        /// A name not in the table makes Remove throw ArgumentException.
        /// </summary>
        public void __RemoveField(string fieldName)
        {
            this._currentDataSource.Columns.Remove(fieldName);
        }
        public void __RemoveField(DataColumn dColumn)
        {
            this._currentDataSource.Columns.Remove(dColumn);

        }
        /// <summary>
        /// The row takes the table's current schema but is not in the table until passed to
        /// __AppendRow.
        /// </summary>
        public DataRow __CreateNewRow()
        {
            return this._currentDataSource.NewRow();
        }

        /// <summary>
        /// Expects a detached row from __CreateNewRow; Rows.Add rejects a row that already belongs
        /// to the table.
        /// </summary>
        public void __AppendRow(DataRow drrow)
        {
            this._currentDataSource.Rows.Add(drrow);
            if (_autoFocusAfterDataMidify)
            {
                fnSetSelectionToFocusRow();
            }
        }
        /// <summary>
        /// Values map to columns by position; an array longer than the column count makes Rows.Add
        /// throw.
        /// </summary>
        public void __AppendRow(object[] arrow)
        {
            this._currentDataSource.Rows.Add(arrow);
            if (_autoFocusAfterDataMidify)
            {
                fnSetSelectionToFocusRow();
            }
        }
        /// <summary>
        /// A negative handle means no data row is focused, for example in an empty grid, so the
        /// selection is left alone. Otherwise the selection is cut down to the focused row; with
        /// AutoFocusNewRow on, after an append that is normally the new row.
        /// </summary>
        private void fnSetSelectionToFocusRow()
        {
            int rIdx = this._currentView.FocusedRowHandle;
            if (rIdx < 0) return;
            this._currentView.ClearSelection();
            this._currentView.SelectRange(rIdx, rIdx);
        }
        public void __RemoveRow(DataRow drRow)
        {
            // Ignoring null lets __RemoveRow() do nothing when no row is focused.
            if (drRow == null) return;
            this._currentDataSource.Rows.Remove(drRow);
            if (_autoFocusAfterDataMidify)
            {
                fnSetSelectionToFocusRow();
            }
        }

        /// <summary>
        /// idx is a position in the DataTable's Rows, not a view row handle; negatives are ignored,
        /// and an index past the end makes RemoveAt throw.
        /// </summary>
        public void __RemoveRow(int idx)
        {
            if (idx < 0) return;
            this._currentDataSource.Rows.RemoveAt(idx);
            if (_autoFocusAfterDataMidify)
            {
                fnSetSelectionToFocusRow();
            }
        }

        public void __RemoveRow()
        {
            // Binds to the DataRow overload, so this removes the focused row or does nothing when
            // __CurrentRow is null.
            __RemoveRow(__CurrentRow);
        }

        public DataRow __CurrentRow
        {
            get
            {
                // A negative focused handle gives null instead of reaching GetDataRow.
                if (__CurrentRowIndex < 0)
                    return null;
                else
                    return this._currentView.GetDataRow(__CurrentRowIndex);
            }
        }

        /// <summary>
        /// A view row handle, not a DataTable index; setting it moves focus in the grid.
        /// </summary>
        public int __CurrentRowIndex
        {
            get
            {
                return this._currentView.FocusedRowHandle;
            }
            set
            {
                this._currentView.FocusedRowHandle = value;
            }
        }
        public object __CurrentRowValue(string fieldName)
        {

            return this._currentView.GetFocusedRowCellValue(fieldName);
        }
        public object __CurrentRowCellValue
        {
            get
            {
                // Reads the cell where the focused row meets the focused column.
                return this._currentView.GetFocusedRowCellValue(_currentView.FocusedColumn);
            }
        }
        /// <summary>
        /// rowIdx is a view row handle; negatives give null.
        /// </summary>
        public DataRow __GetDataRow(int rowIdx)
        {
            if (rowIdx < 0)
                return null;
            else
            return this._currentView.GetDataRow(rowIdx);
        }
        public void __SetRowCellValue(int _Row, int _Col, object _value)
        {
            // _Col indexes the view's Columns collection, and _Row is a view row handle.
            this._currentView.SetRowCellValue(_Row, this._currentView.Columns[_Col], _value);
        }
        public void __SetRowCellValue(int _Row, string _sCol, object _value)
        {
            this._currentView.SetRowCellValue(_Row, this._currentView.Columns[_sCol], _value);
        }

        public object __GetRowCellValue(int _Row, int _Col)
        {
            return this._currentView.GetRowCellValue(_Row, this._currentView.Columns[_Col]);
        }
        public string __GetRowCellValueSTR(int _Row, int _Col)
        {
            // Convert.ToString gives an empty string for both null and DBNull, so empty cells come
            // back as text.
            return Convert.ToString(this._currentView.GetRowCellValue(_Row, this._currentView.Columns[_Col]));
        }
        public object __GetRowCellValue(int _Row, string _sCol)
        {
            return this._currentView.GetRowCellValue(_Row, this._currentView.Columns[_sCol]);
        }
        public string __GetRowCellValueSTR(int _Row, string sCol)
        {
            return Convert.ToString(this._currentView.GetRowCellValue(_Row, this._currentView.Columns[sCol]));
        }

    


        public MatrixGridSheet()
        {
            InitializeComponent();
            initControl();
        }
        /// <summary>
        /// Replaces the designer's view with a new GridView as the grid's only and main view, then
        /// binds a new empty DataTable. The options lock the layout: no sorting, filtering, column
        /// moving, row sizing or column menu, with multi-row selection and whole-row focus
        /// highlighting. Columns keep their own widths, and a horizontal scroll bar appears when
        /// needed.
        /// </summary>
        private void initControl()
        {
            _currentView = new DevExpress.XtraGrid.Views.Grid.GridView();

            this.GRIDMAIN.ViewCollection.Clear();
            this.GRIDMAIN.ViewCollection.Add(this._currentView);
            this.GRIDMAIN.MainView = this._currentView;
            _currentDataSource = new DataTable();
            GRIDMAIN.DataSource = _currentDataSource;

            this._currentView.OptionsView.ShowGroupPanel = false;
            this._currentView.OptionsView.ShowIndicator = false;
            this._currentView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this._currentView.OptionsSelection.MultiSelect = true;
            this._currentView.OptionsBehavior.SmartVertScrollBar = true;
            this._currentView.OptionsNavigation.AutoFocusNewRow = true;
            this._currentView.OptionsCustomization.AllowColumnMoving = false;
            this._currentView.OptionsCustomization.AllowRowSizing = false;
            this._currentView.OptionsCustomization.AllowSort = false;
            this._currentView.OptionsCustomization.AllowFilter = false;
            this._currentView.OptionsMenu.EnableColumnMenu = false;


            this._currentView.OptionsSelection.EnableAppearanceFocusedRow = true;
            this._currentView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this._currentView.OptionsSelection.EnableAppearanceFocusedCell = false;

            this._currentView.OptionsView.ColumnAutoWidth = false;
            this._currentView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;

            this._currentView.MouseUp += new MouseEventHandler(_currentView_MouseUp);
            this._currentView.KeyDown += new KeyEventHandler(_currentView_KeyDown);
        }

        /// <summary>
        /// Hit result of the most recent left-button mouse-up.
        /// </summary>
        DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = null;

        bool _isDataAreaMouseFocused = false;
        public event DataAreaClick_Delegate OnDataAreaClick;
        public delegate void DataAreaClick_Delegate(int Row, int Col);
        /// <summary>
        /// Invoke runs the handlers on the control's UI thread and blocks the caller until they
        /// return.
        /// </summary>
        private void NotifyOnOnDataAreaClick(int Row, int Col)
        {
            if (OnDataAreaClick != null)
                this.Invoke(OnDataAreaClick, new object[]{Row,Col});
        }
        public event ColumnHeaderClick_Delegate OnColumnHeaderClick;
        public delegate void ColumnHeaderClick_Delegate(int Col);
        private void NotifyOnColumnHeaderClick(int Col)
        {
            if (OnColumnHeaderClick != null)
                this.Invoke(OnColumnHeaderClick, new object[] { Col });
        }

        void _currentView_MouseUp(object sender, MouseEventArgs e)
        {
            // Other buttons return before the flag reset, leaving _isDataAreaMouseFocused
            // unchanged.
            if (e.Button != MouseButtons.Left) return;
            hitInfo = _currentView.CalcHitInfo(new Point(e.X, e.Y));

            // Reset on every left click so the flag describes only this click.
            _isDataAreaMouseFocused = false;

            int[] sls;
            int colIdx;
            if (hitInfo.HitTest == GridHitTest.RowCell)
            {
                // The reported row is the clicked row handle, even when several rows are
                // selected with MultiSelect on.
                sls = _currentView.GetSelectedRows();

  
                // IndexOf gives -1 for a column not in the view, which stops the event below.
                colIdx = _currentView.Columns.IndexOf(hitInfo.Column);
                if (sls.Length < 1) return;
                if (colIdx < 0) return;




                _isDataAreaMouseFocused = true;
                NotifyOnOnDataAreaClick(hitInfo.RowHandle, colIdx);
            }
            // A header click raises only the header event; the data-area flag stays false from the
            // reset above.
            if (hitInfo.HitTest == GridHitTest.Column)
            {
                colIdx = _currentView.Columns.IndexOf(hitInfo.Column);
                if (colIdx < 0) return;
                NotifyOnColumnHeaderClick (colIdx);
            }
        }
        void _currentView_KeyDown(object sender, KeyEventArgs e)
        {
 	       
        }

        private void fnExportExcel()
        {
        }
    }
}
