// Stand-in for the DevExpress WinForms controls: called members only, built on the nearest WinForms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum FormatConditionEnum { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

    /// <summary>A grid: a DataGridView bound to its DataSource, shown and worked through its MainView.</summary>
    public class GridControl : DataGridView
    {
        private BaseView mainView;

        public GridControl()
        {
            ViewCollection = new List<BaseView>();
            RepositoryItems = new List<RepositoryItem>();
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public List<BaseView> ViewCollection { get; private set; }
        public List<RepositoryItem> RepositoryItems { get; private set; }

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) value.GridControl = this; }
        }

        public void BeginUpdate() { SuspendLayout(); }
        public void EndUpdate() { ResumeLayout(); Invalidate(); }

        /// <summary>Writes the visible columns and rows, as shown, to an Excel file.</summary>
        public void ExportToXls(string filePath)
        {
            var columns = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var rows = Rows.Cast<DataGridViewRow>().Select(r => (IList<string>)columns.Select(c => Convert.ToString(r.Cells[c.Index].FormattedValue)).ToList());
            DevExpress.Export.XlsExport.Write(filePath, columns.Select(c => c.HeaderText).ToList(), rows);
        }

        /// <summary>A column edited by an image combo box shows the description of the item whose value the cell holds.</summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
            GridColumn column = Columns[e.ColumnIndex].Tag as GridColumn;
            RepositoryItemImageComboBox combo = column == null ? null : column.ColumnEdit as RepositoryItemImageComboBox;
            if (combo == null) return;
            int i = combo.Items.IndexOfValue(e.Value);
            if (i < 0) return;
            e.Value = combo.Items[i].Description;
            e.FormattingApplied = true;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FilterPopupMode { Default, List, CheckedList }

    /// <summary>A column of a grid view, kept on (and in the Tag of) a DataGridView column.</summary>
    public class GridColumn
    {
        internal GridColumn(DataGridViewColumn column)
        {
            Column = column;
            column.Tag = this;
            OptionsColumn = new OptionsColumn(column);
            OptionsFilter = new OptionsColumnFilter();
            AppearanceHeader = new AppearanceObject();
            AppearanceHeader.Changed += () => column.HeaderCell.Style.Alignment = ToAlignment(AppearanceHeader.TextOptions.HAlignment);
            AppearanceCell = new AppearanceObject();
            AppearanceCell.Changed += () => column.DefaultCellStyle.Alignment = ToAlignment(AppearanceCell.TextOptions.HAlignment);
        }

        internal static GridColumn Of(DataGridViewColumn column) { return column.Tag as GridColumn ?? new GridColumn(column); }

        internal DataGridViewColumn Column { get; private set; }
        public string Caption { get { return Column.HeaderText; } set { Column.HeaderText = value; } }
        public string FieldName { get { return Column.DataPropertyName; } }
        public string Name { get { return Column.Name; } set { Column.Name = value; } }
        /// <summary>The header image, from the view's Images, and its place in the header.</summary>
        public int ImageIndex { get; set; } = -1;
        public StringAlignment ImageAlignment { get; set; }
        public bool Visible { get { return Column.Visible; } set { Column.Visible = value; } }
        public int Width { get { return Column.Width; } set { Column.Width = value; } }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public OptionsColumnFilter OptionsFilter { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }

        /// <summary>The plain grid filters no rows, so no column holds a filter to clear.</summary>
        public void ClearFilter() { }

        private static DataGridViewContentAlignment ToAlignment(HorzAlignment alignment)
        {
            return alignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
                : alignment == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
        }
    }

    public class OptionsColumn
    {
        private readonly DataGridViewColumn column;
        internal OptionsColumn(DataGridViewColumn column) { this.column = column; }
        public bool AllowEdit { get { return !column.ReadOnly; } set { column.ReadOnly = !value; } }
        private DefaultBoolean allowSort = DefaultBoolean.Default;
        /// <summary>False keeps the column unsorted; otherwise the view's AllowSort decides.</summary>
        public DefaultBoolean AllowSort
        {
            get { return allowSort; }
            set { allowSort = value; GridControl grid = column.DataGridView as GridControl; if (grid != null && grid.MainView is GridView view) view.Apply(); }
        }
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    /// <summary>The columns of a view, in the order of the grid's columns.</summary>
    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly BaseView view;
        internal GridColumnCollection(BaseView view) { this.view = view; }

        private IEnumerable<DataGridViewColumn> Source
        {
            get { return view.GridControl == null ? Enumerable.Empty<DataGridViewColumn>() : view.GridControl.Columns.Cast<DataGridViewColumn>(); }
        }

        public GridColumn this[int index] { get { return GridColumn.Of(Source.ElementAt(index)); } }
        /// <summary>The column bound to the field; null when there is none.</summary>
        public GridColumn this[string fieldName]
        {
            get { DataGridViewColumn c = Source.FirstOrDefault(x => x.DataPropertyName == fieldName || x.Name == fieldName); return c == null ? null : GridColumn.Of(c); }
        }
        public int IndexOf(GridColumn column) { return column == null ? -1 : Source.ToList().IndexOf(column.Column); }
        public void Clear() { if (view.GridControl != null) view.GridControl.Columns.Clear(); }
        public IEnumerator<GridColumn> GetEnumerator() { return Source.Select(GridColumn.Of).ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Never, Always, Auto }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    /// <summary>A way of showing a grid's data; the grid shows its MainView.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                if (gridControl != null) Detach(gridControl);
                gridControl = value;
                if (value != null) { Attach(value); if (value.MainView != this && value.MainView == null) value.MainView = this; }
            }
        }

        internal virtual void Attach(GridControl grid) { }
        internal virtual void Detach(GridControl grid) { }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        internal CellValueChangedEventArgs(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    public enum GridMultiSelectMode { RowSelect, CellSelect }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    /// <summary>
    /// Rows and columns of the grid's DataGridView. A row handle is the index of a grid row; an invalid
    /// handle is int.MinValue. Options are applied to the grid whenever one is set.
    /// </summary>
    public class GridView : BaseView
    {
        private const int InvalidRowHandle = int.MinValue;
        private ScrollVisibility horzScrollVisibility = ScrollVisibility.Auto;
        private DrawFocusRectStyle focusRectStyle = DrawFocusRectStyle.RowFocus;
        private IBindingList boundList;
        private int pendingFocus = -1;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsBehavior = new GridOptionsBehavior(Apply);
            OptionsCustomization = new GridOptionsCustomization(Apply);
            OptionsMenu = new GridOptionsMenu();
            OptionsNavigation = new GridOptionsNavigation();
            OptionsSelection = new GridOptionsSelection(Apply);
            OptionsView = new GridOptionsView(Apply);
        }

        public GridColumnCollection Columns { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public GridOptionsNavigation OptionsNavigation { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public ImageList Images { get; set; }
        public ScrollVisibility HorzScrollVisibility { get { return horzScrollVisibility; } set { horzScrollVisibility = value; Apply(); } }
        public DrawFocusRectStyle FocusRectStyle { get { return focusRectStyle; } set { focusRectStyle = value; Apply(); } }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event KeyEventHandler KeyDown;
        public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CellValueChangedEventHandler CellValueChanged;

        public int RowCount { get { return GridControl == null ? 0 : GridControl.Rows.Count; } }

        public int FocusedRowHandle
        {
            get
            {
                if (pendingFocus >= 0 && IsValidRow(pendingFocus)) FocusedRowHandle = pendingFocus;
                return GridControl == null || GridControl.CurrentCell == null ? InvalidRowHandle : GridControl.CurrentCell.RowIndex;
            }
            set
            {
                pendingFocus = -1;
                if (GridControl == null) return;
                if (!IsValidRow(value)) { GridControl.CurrentCell = null; return; }
                DataGridViewCell cell = GridControl.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null) GridControl.CurrentCell = cell;
            }
        }

        public GridColumn FocusedColumn
        {
            get { return GridControl == null || GridControl.CurrentCell == null ? null : GridColumn.Of(GridControl.Columns[GridControl.CurrentCell.ColumnIndex]); }
        }

        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

        /// <summary>The handles of the selected rows, in order; without multi-select, the focused row.</summary>
        public int[] GetSelectedRows()
        {
            if (GridControl == null) return new int[0];
            int[] rows = GridControl.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex)
                .Concat(GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)).Distinct().OrderBy(i => i).ToArray();
            if (rows.Length == 0 && !OptionsSelection.MultiSelect && IsValidRow(FocusedRowHandle)) rows = new[] { FocusedRowHandle };
            return rows;
        }

        public void SelectRange(int startRowHandle, int endRowHandle)
        {
            if (GridControl == null) return;
            for (int i = Math.Min(startRowHandle, endRowHandle); i <= Math.Max(startRowHandle, endRowHandle); i++)
                if (IsValidRow(i)) GridControl.Rows[i].Selected = true;
        }

        public void ClearSelection() { if (GridControl != null) GridControl.ClearSelection(); }

        public DataRow GetDataRow(int rowHandle)
        {
            if (!IsValidRow(rowHandle)) return null;
            DataRowView view = GridControl.Rows[rowHandle].DataBoundItem as DataRowView;
            return view == null ? null : view.Row;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            return IsValidRow(rowHandle) && column != null ? GridControl.Rows[rowHandle].Cells[column.Column.Index].Value : null;
        }

        private object GetRowCellValue(int rowHandle, string fieldName) { return GetRowCellValue(rowHandle, Columns[fieldName]); }
        public object GetFocusedRowCellValue(GridColumn column) { return GetRowCellValue(FocusedRowHandle, column); }
        public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(FocusedRowHandle, fieldName); }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (!IsValidRow(rowHandle) || column == null) return;
            var args = new CellValueChangedEventArgs(rowHandle, column);
            CellValueChanging?.Invoke(this, args);
            GridControl.Rows[rowHandle].Cells[column.Column.Index].Value = value ?? DBNull.Value;
            CellValueChanged?.Invoke(this, args);
        }

        /// <summary>Deletes the data row shown in the row.</summary>
        public void DeleteRow(int rowHandle)
        {
            if (!IsValidRow(rowHandle)) return;
            DataRowView view = GridControl.Rows[rowHandle].DataBoundItem as DataRowView;
            if (view != null) view.Delete(); else GridControl.Rows.RemoveAt(rowHandle);
        }

        /// <summary>Creates a column for each field of the data source.</summary>
        public void PopulateColumns()
        {
            if (GridControl == null) return;
            object source = GridControl.DataSource;
            GridControl.Columns.Clear();
            GridControl.AutoGenerateColumns = true;
            GridControl.DataSource = null;
            GridControl.DataSource = source;
            Apply();
        }

        public void BestFitColumns() { if (GridControl != null) GridControl.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells); }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo();
            if (GridControl == null) return info;
            DataGridView.HitTestInfo hit = GridControl.HitTest(pt.X, pt.Y);
            if (hit.ColumnIndex >= 0) info.Column = GridColumn.Of(GridControl.Columns[hit.ColumnIndex]);
            info.RowHandle = hit.RowIndex;
            if (hit.Type == DataGridViewHitTestType.Cell) info.HitTest = GridHitTest.RowCell;
            else if (hit.Type == DataGridViewHitTestType.ColumnHeader) info.HitTest = GridHitTest.Column;
            return info;
        }

        private bool IsValidRow(int rowHandle) { return GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count; }

        internal override void Attach(GridControl grid)
        {
            grid.Click += Grid_Click;
            grid.DoubleClick += Grid_DoubleClick;
            grid.MouseDown += Grid_MouseDown;
            grid.MouseUp += Grid_MouseUp;
            grid.KeyDown += Grid_KeyDown;
            grid.SelectionChanged += Grid_SelectionChanged;
            grid.DataBindingComplete += Grid_DataBindingComplete;
            grid.DataSourceChanged += Grid_DataSourceChanged;
            Grid_DataSourceChanged(grid, EventArgs.Empty);
            Apply();
        }

        internal override void Detach(GridControl grid)
        {
            grid.Click -= Grid_Click;
            grid.DoubleClick -= Grid_DoubleClick;
            grid.MouseDown -= Grid_MouseDown;
            grid.MouseUp -= Grid_MouseUp;
            grid.KeyDown -= Grid_KeyDown;
            grid.SelectionChanged -= Grid_SelectionChanged;
            grid.DataBindingComplete -= Grid_DataBindingComplete;
            grid.DataSourceChanged -= Grid_DataSourceChanged;
            Grid_DataSourceChanged(null, EventArgs.Empty);
        }

        private bool IsMain(object grid) { return ((GridControl)grid).MainView == this; }
        private void Grid_Click(object sender, EventArgs e) { if (IsMain(sender)) Click?.Invoke(this, e); }
        private void Grid_DoubleClick(object sender, EventArgs e) { if (IsMain(sender)) DoubleClick?.Invoke(this, e); }
        private void Grid_MouseDown(object sender, MouseEventArgs e) { if (IsMain(sender)) MouseDown?.Invoke(this, e); }
        private void Grid_MouseUp(object sender, MouseEventArgs e) { if (IsMain(sender)) MouseUp?.Invoke(this, e); }
        private void Grid_KeyDown(object sender, KeyEventArgs e) { if (IsMain(sender)) KeyDown?.Invoke(this, e); }
        private void Grid_SelectionChanged(object sender, EventArgs e) { if (IsMain(sender)) SelectionChanged?.Invoke(this, new DevExpress.Data.SelectionChangedEventArgs()); }
        private void Grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e) { if (IsMain(sender)) Apply(); }

        /// <summary>Follows the list the grid is bound to (a DataTable's default view).</summary>
        private void Grid_DataSourceChanged(object sender, EventArgs e)
        {
            if (boundList != null) boundList.ListChanged -= BoundList_ListChanged;
            object source = sender == null ? null : ((GridControl)sender).DataSource;
            boundList = source is IListSource listSource ? listSource.GetList() as IBindingList : source as IBindingList;
            if (boundList != null) boundList.ListChanged += BoundList_ListChanged;
        }

        /// <summary>With AutoFocusNewRow, a row added to the data takes the focus once the grid shows it.</summary>
        private void BoundList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemAdded || !OptionsNavigation.AutoFocusNewRow || GridControl == null || GridControl.MainView != this) return;
            pendingFocus = e.NewIndex;
            if (IsValidRow(pendingFocus)) FocusedRowHandle = pendingFocus;
        }

        internal void Apply()
        {
            GridControl grid = GridControl;
            if (grid == null || grid.MainView != this) return;
            grid.ReadOnly = !OptionsBehavior.Editable;
            grid.AutoGenerateColumns = OptionsBehavior.AutoPopulateColumns;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect || FocusRectStyle == DrawFocusRectStyle.CellFocus
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
            grid.AllowUserToResizeRows = OptionsCustomization.AllowRowSizing;
            foreach (DataGridViewColumn column in grid.Columns)
                column.SortMode = OptionsCustomization.AllowSort && GridColumn.Of(column).OptionsColumn.AllowSort != DefaultBoolean.False
                    ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            grid.ScrollBars = HorzScrollVisibility == ScrollVisibility.Never ? ScrollBars.Vertical : ScrollBars.Both;
        }
    }

    /// <summary>Options that re-apply the view to its grid when one is set.</summary>
    public abstract class GridOptions
    {
        private readonly Action changed;
        protected GridOptions(Action changed) { this.changed = changed; }
        protected void Set<T>(ref T field, T value) { field = value; changed?.Invoke(); }
    }

    public class GridOptionsBehavior : GridOptions
    {
        private bool editable = true;
        internal GridOptionsBehavior(Action changed) : base(changed) { }
        public bool Editable { get { return editable; } set { Set(ref editable, value); } }
        public bool SmartVertScrollBar { get; set; }
        private bool autoPopulateColumns = true;
        public bool AutoPopulateColumns { get { return autoPopulateColumns; } set { Set(ref autoPopulateColumns, value); } }
    }

    public class GridOptionsCustomization : GridOptions
    {
        private bool allowColumnMoving = true, allowColumnResizing = true, allowRowSizing, allowSort = true;
        internal GridOptionsCustomization(Action changed) : base(changed) { }
        public bool AllowColumnMoving { get { return allowColumnMoving; } set { Set(ref allowColumnMoving, value); } }
        public bool AllowColumnResizing { get { return allowColumnResizing; } set { Set(ref allowColumnResizing, value); } }
        public bool AllowRowSizing { get { return allowRowSizing; } set { Set(ref allowRowSizing, value); } }
        public bool AllowSort { get { return allowSort; } set { Set(ref allowSort, value); } }
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
    }

    public class GridOptionsSelection : GridOptions
    {
        private bool multiSelect;
        private GridMultiSelectMode multiSelectMode;
        internal GridOptionsSelection(Action changed) : base(changed) { }
        public bool MultiSelect { get { return multiSelect; } set { Set(ref multiSelect, value); } }
        public GridMultiSelectMode MultiSelectMode { get { return multiSelectMode; } set { Set(ref multiSelectMode, value); } }
        public bool EnableAppearanceFocusedCell { get; set; }
        public bool EnableAppearanceFocusedRow { get; set; }
    }

    public class GridOptionsView : GridOptions
    {
        private bool showIndicator = true, showColumnHeaders = true, columnAutoWidth = true;
        internal GridOptionsView(Action changed) : base(changed) { }
        public bool ShowIndicator { get { return showIndicator; } set { Set(ref showIndicator, value); } }
        public bool ShowColumnHeaders { get { return showColumnHeaders; } set { Set(ref showColumnHeaders, value); } }
        public bool ColumnAutoWidth { get { return columnAutoWidth; } set { Set(ref columnAutoWidth, value); } }
        public bool ShowGroupPanel { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, RowCell, Column }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }
        public GridColumn Column { get; internal set; }
        public int RowHandle { get; internal set; }
    }
}
