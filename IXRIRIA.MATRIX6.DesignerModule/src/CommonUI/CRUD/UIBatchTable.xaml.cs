/*
 * Hosts a WPF editor for one table-type batch step, where each grid row is a TableModel describing
 * a column: its name, comments, key or null rule, data type, linked cell and placement setting.
 * The constructor shares the row collection with the Execute object, so adding, deleting,
 * importing and pasting rows change that Execute's TableList directly. The Loaded handler
 * localizes the headers, fills the DML combo and syncs it to the stored type. Choosing a DML type
 * switches between the linked-cell columns and the condition columns. A TablePicker dialog calls
 * back into SetDBTable to rebuild the rows from database column metadata, and Ctrl+V pastes
 * tab-separated clipboard text across the selected cells.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;
using System.Collections.ObjectModel;
using System.Collections;
using System.Data;
using Newtonsoft.Json;
using System.Windows.Input;


namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    /// <summary>
    /// UIBatchTable.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UIBatchTable : UserControl, IBatchUI
    {
        /// <summary>
        /// Row models bound to MainDataGrid. After construction this is the same collection
        /// instance as ExecuteInfo.TableList, so edits here need no copy-back.
        /// </summary>
        ObservableCollection<TableModel> TableList = new ObservableCollection<TableModel>();
        /// <summary>
        /// Context-menu entries. item_Click routes on their Name values ("menuInsert" and
        /// "menuDelete"), so renaming them breaks that dispatch.
        /// </summary>
        MenuItem AddItem = new MenuItem();
        MenuItem DelItem = new MenuItem();
        /// <summary>
        /// Callback shape handed to TablePicker. SetDBTable matches it and receives the selected
        /// table's column metadata.
        /// </summary>
        public delegate void evtSetDBTable(System.Data.DataTable table, string connectionCode, string tableName);

        #region [Instance] Execute
        /// <summary>
        /// Always returns null. This control writes its edits into ExecuteInfo as they happen
        /// instead of building a new Execute.
        /// </summary>
        public Execute UpdateExecute()
        {
            return null;
        }

        /// <summary>
        /// 작업 객체
        /// </summary>
        public Execute ExecuteInfo { get; set; }
        #endregion [Instance] Execute

        #region [private] [Boolean] _loaded

        /// <summary>
        /// Guards UIBatchStep_Loaded so its setup runs once. WPF raises Loaded again each time the
        /// control is re-attached to the visual tree, and the DataGrid LayoutUpdated handler would
        /// otherwise be attached again.
        /// </summary>
        private bool _loaded = false;
        #endregion [private] [Boolean] _loaded

        #region [Boolean] layoutflag

        /// <summary>
        /// Set once MainDataGrid_LayoutUpdated has switched the two columns to star sizing, so the
        /// width change is applied only one time.
        /// </summary>
        private bool layoutflag = false;
        #endregion [Boolean] layoutflag

        /// <summary>
        /// Window
        /// </summary>
        public WinCRUDMain WinMain { get; set; }

        #region [Constructor] UIBatchTable

        /// <summary>
        /// Parameterless constructor for the designer or XAML. It only builds the visual tree and
        /// leaves ExecuteInfo and WinMain null.
        /// </summary>
        public UIBatchTable()
        {
            InitializeComponent();
        }
        /// <summary>
        ///  UIBatchTable 생성자
        /// </summary>
        public UIBatchTable(Execute executeInfo, WinCRUDMain winMain)
        {
            try
            {
                InitializeComponent();
                // Reads executeInfo.Name before the null check below, so the caller must pass a
                // non-null Execute.
                FExecuteName.Text = executeInfo.Name;


                ExecuteInfo = executeInfo;
                // Attached after the initial Text assignment, so filling in the existing name does
                // not call SetName.
                FExecuteName.TextChanged += FExecuteName_TextChanged;

                if (ExecuteInfo == null)
                {
                    ExecuteInfo = new Execute();
                    ExecuteInfo.ExecutionType = enExecutionType.Table;
                }

                btnSearchTable.Click += btnSearchTable_Click;

                Loaded += UIBatchStep_Loaded;

                mContextMenu.Items.Clear();
                AddItem.Name = "menuInsert";
                AddItem.Header = LanguageManager.lblAdd;
                AddItem.Click += item_Click;
                mContextMenu.Items.Add(AddItem);
                DelItem.Name = "menuDelete";
                DelItem.Header = LanguageManager.Menu_Delete;
                DelItem.Click += item_Click;
                mContextMenu.Items.Add(DelItem);
                // An empty or missing list on the Execute is replaced by this control's own
                // collection. An existing list is adopted instead and bound to the grid, so both
                // sides share one collection either way. In the empty case DataContext is set
                // later by AddDataRow or SetDBTable.
                if(executeInfo.TableList == null || executeInfo.TableList.Count == 0) executeInfo.TableList = TableList;
                else
                {
                    TableList = executeInfo.TableList;
                    MainDataGrid.DataContext = TableList;
                }

                WinMain = winMain;
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }

        #endregion [Constructor] UIBatchTable

        #region Control event [UIBatchStep] [Loaded]
        private void UIBatchStep_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_loaded)
                {
                    return;
                }
                _loaded = true;
                // A null TableName is shown as an empty text box.
                FTableName.Text = ExecuteInfo.TableName == null ? "" : ExecuteInfo.TableName;
                // maxSize 0 makes GetEnumValues stop at the first enum integer with no name.
                FDMLType.ItemsSource = GetEnumValues(typeof(enDMLType), 0);

                for (int i = 0; i < FDMLType.Items.Count; i++)
                {
                    // GetEnumValues shows DeleteInsert as "Delete/Insert", so the stored value is
                    // converted the same way before it is compared to the combo items. If nothing
                    // matches, no item is selected.
                    var temp = ExecuteInfo.DMLType.ToString() == "DeleteInsert" ? "Delete/Insert" : ExecuteInfo.DMLType.ToString();
                    if (FDMLType.Items[i].ToString() == temp)
                    {
                        FDMLType.SelectedIndex = i;
                        break;
                    }
                }

                txtTableName.Text = LanguageManager.lblTableName;
                txtExcuteType.Text = LanguageManager.lblExecuteType;
                colName.Header = LanguageManager.lblName;
                colDescription.Header = LanguageManager.lblDescription;
                colKeyType.Header = "Key "+LanguageManager.lblWriteType;
                colDataType.Header = LanguageManager.lblData + " " + LanguageManager.lblWriteType;
                colCondition.Header = LanguageManager.lblCondition;
                colConditionValue.Header = LanguageManager.lblCondition + " " + LanguageManager.lblValue;
                colLinkCell.Header = LanguageManager.lblLinkedCell;
                colRefType.Header = LanguageManager.lblCellType;


                // Attached here rather than in the constructor, so the column-width switch only
                // runs once the control has loaded.
                MainDataGrid.LayoutUpdated += MainDataGrid_LayoutUpdated;

            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion Control event [UIBatchStep] [Loaded]
        #region private void item_Click(object sender, RoutedEventArgs e)
        private void item_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = sender as MenuItem;
                if (item == null) return;
                // Any other menu item name is ignored.
                switch (item.Name)
                {
                    case "menuInsert":
                        AddDataRow();
                        break;
                    case "menuDelete":
                        DeleteRow();
                        break;
                }

            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion
        #region private void DeleteRow()
        private void DeleteRow()
        {
            try
            {
                MessageBoxResult ret = System.Windows.MessageBox.Show(LanguageManager.msgRemoveDataset, LanguageManager.Menu_Delete, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (ret == MessageBoxResult.Yes)
                {
                    // Collects rows from both SelectedCells (cell selection mode) and
                    // SelectedItems (row selection mode). A row can appear more than once, or as
                    // null when the cell's item is not a TableModel. ObservableCollection.Remove
                    // returns false and changes nothing for items no longer in the list, so
                    // repeats do no harm.
                    ObservableCollection<TableModel> list = new ObservableCollection<TableModel>();
                    foreach (DataGridCellInfo cell in MainDataGrid.SelectedCells)
                    {
                        TableModel tag = cell.Item as TableModel;
                        list.Add(tag);
                    }
                    foreach (var item in MainDataGrid.SelectedItems)
                    {
                        TableModel temp = item as TableModel;
                        list.Add(temp);
                    }
                    // Removing from TableList while enumerating the grid's selection could change
                    // that selection. Collecting first and removing afterwards avoids this.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        TableList.Remove(list[i]);
                    }


                }
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion
        #region private void AddDataRow()
        private void AddDataRow()
        {
            try
            {
                // New rows start with an empty type string. The grid is rebound so the first added
                // row appears even when the constructor left DataContext unset.
                TableModel item = new TableModel("");
                TableList.Add(item);
                MainDataGrid.DataContext = TableList;
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion

        #region GetEnumValues
        /// <summary>
        /// Walks enum integer values upward from 0 and collects the names that exist, showing
        /// DeleteInsert as "Delete/Insert". With maxSize 0 it stops at the first unnamed integer,
        /// so values after a gap are skipped. With maxSize above 0 it skips gaps and stops at the
        /// first unnamed integer at or past maxSize. Example: for names at 0, 1 and 3 with maxSize
        /// 5, it checks 0 through 5 and returns three names. Returns null if an exception is
        /// logged.
        /// </summary>
        public List<string> GetEnumValues(Type type, int maxSize = 0)
        {
            try
            {
                var list = new List<string>();
                int count = 0;
                while (true)
                {
                    string name = Enum.GetName(type, count);

                    if (!string.IsNullOrEmpty(name))
                    {
                        if(name == "DeleteInsert") list.Add("Delete/Insert");
                        else list.Add(name);
                    }
                    else
                    {
                        if (maxSize > 0)
                        {
                            if (count >= maxSize)
                                break;
                        }
                        else
                            break;
                    }
                    count++;

                }

                return list;
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
                return null;
            }
        }


        #endregion

        #region Control event [btnSearchTable] [Click]
        private void btnSearchTable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Modal picker seeded with the current Execute and table name. On a choice it
                // calls SetDBTable through the delegate, so the grid is rebuilt before ShowDialog
                // returns.
                var picker = new TablePicker(ExecuteInfo);
                picker.TableName = ExecuteInfo.TableName;

                picker.SetDBTable = SetDBTable;
                picker.Owner = WinMain;
                picker.WinMain = WinMain;
                picker.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                picker.ShowDialog();
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion Control event [btnSearchTable] [Click]
        #region Control event [SetDBTable]
        /// <summary>
        /// Expects rows with ATTR_TYPE, ATTR_NAME, ATTR_COMMENTS, ATTR_KEY_YESNO and ATTR_ISNULL
        /// columns. Existing rows are cleared first, and the clear also reaches
        /// ExecuteInfo.TableList because the collection is shared. If a row fails partway, the
        /// exception is logged, the rows added so far stay, and the connection code and table name
        /// are not updated.
        /// </summary>
        public void SetDBTable(System.Data.DataTable table, string connectionCode, string tableName)
        {
            try
            {
                TableList.Clear();
                foreach (System.Data.DataRow item in table.Rows)
                {
                    TableModel tableModel = new TableModel(item["ATTR_TYPE"].ToString());

                    tableModel.ATTR_NAME = item["ATTR_NAME"].ToString();
                    tableModel.ATTR_COMMENTS = item["ATTR_COMMENTS"].ToString();
                    tableModel.ATTR_KEY_YESNO = item["ATTR_KEY_YESNO"].ToString();

                    // Key flag "y" (any case) means Primary. Otherwise ATTR_ISNULL "n" means
                    // NotNull, and anything else, including a missing flag, means NullAble. The
                    // three-way result reuses ATTR_KEY_YESNO to hold the enKeyType name.
                    if (tableModel.ATTR_KEY_YESNO != null && tableModel.ATTR_KEY_YESNO.ToLower().Equals("y"))
                        tableModel.ATTR_KEY_YESNO = enKeyType.Primary.ToString();
                    else
                    {
                        // A hard cast, so a non-string ATTR_ISNULL value (DBNull for example)
                        // throws and is handled by the catch below.
                        var attrIsNull = (string)item["ATTR_ISNULL"];
                        if (attrIsNull != null && attrIsNull.ToLower().Equals("n"))
                            tableModel.ATTR_KEY_YESNO = enKeyType.NotNull.ToString();
                        else tableModel.ATTR_KEY_YESNO = enKeyType.NullAble.ToString();
                    }
                    // Replaces the raw database type passed to the constructor with the enDataType
                    // name produced by the mapping below.
                    tableModel.ATTR_TYPE = getDataTypeFromMetaAttributes(item["ATTR_TYPE"].ToString()).ToString();
                    TableList.Add(tableModel);
                }

                // The connection and table are recorded on ExecuteInfo only after every row
                // converts, so later execution uses the table that was picked.
                MainDataGrid.DataContext = TableList;
                ExecuteInfo.ConnectionCode = connectionCode;
                ExecuteInfo.TableName = tableName;
                FTableName.Text = tableName;
                MainDataGrid.Focus();
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion Control event [SetDBTable]

        /// <summary>
        /// Maps a database type name by case-insensitive substring, checked in order: "date" or
        /// "time" gives DateTimeNow, then "char" gives String, then "clob" gives CLOB, and
        /// everything else gives Numeric. Examples: "VARCHAR2" gives String, "TIMESTAMP" gives
        /// DateTimeNow, "NUMBER" gives Numeric. A null typeName fails on ToLower, is logged, and
        /// gives String.
        /// </summary>
        public enDataType getDataTypeFromMetaAttributes(string typeName)
        {
            try
            {
                typeName = typeName.ToLower();

                if (typeName.IndexOf("date") >= 0 || typeName.IndexOf("time") >= 0) return enDataType.DateTimeNow;
                else if (typeName.IndexOf("char") >= 0) return enDataType.String;
                else if (typeName.IndexOf("clob") >= 0) return enDataType.CLOB;
                else return enDataType.Numeric;
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
                return enDataType.String;
            }
        }
        #region Control event [FExecuteName] [TextChanged]
        private void FExecuteName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Detached while the name is pushed into ExecuteInfo, so a text change raised
                // during SetName cannot re-enter this handler. The finally block reattaches it
                // even when SetName throws, and any such exception is discarded without logging.
                FExecuteName.TextChanged -= FExecuteName_TextChanged;
                string name = FExecuteName.Text;


                ExecuteInfo.SetName(name);
            }
            catch (Exception)
            {
            }
            finally
            {
                FExecuteName.TextChanged += FExecuteName_TextChanged;
            }
        }
        #endregion Control event [FExecuteName] [TextChanged]

        #region public

        #region [Instance] [public void SetActivate

        /// <summary>
        /// 활성화
        /// </summary>
        /// <param name="active"></param>
        public void SetActivate(bool active)
        {
            try
            {
                // The Activated flag is stored on the shared Execute. The control is Collapsed
                // rather than Hidden when inactive, so it takes no layout space.
                ExecuteInfo.Activated = active;
                if (active)
                {
                    Visibility = Visibility.Visible;
                }
                else
                {
                    Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion [Instance] [public void SetActivate
        #endregion

        #region private void MainDataGrid_LayoutUpdated(object sender, EventArgs e)
        private void MainDataGrid_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                // One-shot: once the grid has a real width and colName still measures 120, the
                // linked-cell and condition-value columns switch to star sizing and share the
                // remaining width. layoutflag stops this from running on every later layout pass.
                if (MainDataGrid.ActualWidth > 0 && !layoutflag && colName.ActualWidth == 120)
                {
                    colLinkCell.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    colConditionValue.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    layoutflag = true;
                }
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion
        #region private void FDMLType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        private void FDMLType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection, such as while the items are being replaced, leaves DMLType
                // unchanged.
                if(FDMLType.SelectedValue == null) return;             
                // "Delete/Insert" is the display form of DeleteInsert and cannot be parsed
                // directly. Other items are parsed by name, ignoring case.
                if(FDMLType.SelectedValue.ToString() == "Delete/Insert") ExecuteInfo.DMLType = enDMLType.DeleteInsert;
                else ExecuteInfo.DMLType = (enDMLType)Enum.Parse(typeof(enDMLType), FDMLType.SelectedValue.ToString(), true);
                // Delete steps show the condition columns and hide the reference-type and
                // linked-cell columns. Every other DML type shows the reverse set.
                if (ExecuteInfo.DMLType == enDMLType.Delete)
                {
                    colRefType.Visibility = Visibility.Collapsed;
                    colLinkCell.Visibility = Visibility.Collapsed;
                    colCondition.Visibility = Visibility.Visible;
                    colConditionValue.Visibility = Visibility.Visible;
                }
                else
                {
                    colRefType.Visibility = Visibility.Visible;
                    colLinkCell.Visibility = Visibility.Visible;
                    colCondition.Visibility = Visibility.Collapsed;
                    colConditionValue.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion

        #region private void MainDataGrid_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        private void MainDataGrid_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Forces cell selection, so the paste and single-cell checks elsewhere work on
                // individual cells.
                MainDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;

                var depObj = (DependencyObject)e.OriginalSource;

                // Climbs the visual tree from the clicked element, which may be a text block
                // inside the cell template, until it reaches the containing DataGridCell. Clicks
                // outside any cell, such as on a header, reach null and return.
                while (depObj != null && !(depObj is System.Windows.Controls.DataGridCell))
                {
                    depObj = System.Windows.Media.VisualTreeHelper.GetParent(depObj);
                }

                if (depObj == null) return;
                if (depObj is System.Windows.Controls.DataGridCell)
                {
                    var cell = depObj as System.Windows.Controls.DataGridCell;

                    cell.Focus();
                    while (depObj != null && !(depObj is System.Windows.Controls.DataGridRow))
                    {
                        depObj = System.Windows.Media.VisualTreeHelper.GetParent(depObj);
                    }
                    return;
                }
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion

        #region public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        /// <summary>
        /// Returns only rows whose containers currently exist. Rows virtualized out of view give no
        /// container and are skipped. When the grid has no ItemsSource it yields a single null
        /// instead of an empty sequence.
        /// </summary>
        public IEnumerable<System.Windows.Controls.DataGridRow> GetDataGridRows(System.Windows.Controls.DataGrid grid)
        {
            var itemsSource = grid.ItemsSource;
            if (null == itemsSource)
            {
                yield return null;
                yield break;
            }
            foreach (var item in itemsSource)
            {
                var row = grid.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.DataGridRow;
                if (null != row) yield return row;
            }
        }
        #endregion

        #region private void cboLinkCell_Loaded(object sender, RoutedEventArgs e)
        /// <summary>
        /// Attached on every Loaded of the linked-cell combo. When exactly one cell is selected,
        /// the dropdown opens at once so one click goes straight to choosing.
        /// </summary>
        private void cboLinkCell_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var cb = sender as ComboBox;
                cb.SelectionChanged += MultiSelectCombo_SelectionChanged;
                if (MainDataGrid.SelectedCells.Count == 1) cb.IsDropDownOpen = true;
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion

        #region private void MultiSelectCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        private void MultiSelectCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var cmb = sender as ComboBox;
                if (cmb != null)
                {
                    // The combo's Tag carries the row's TableModel. Without it the selection is
                    // ignored.
                    var tag = cmb.Tag as TableModel;
                    if (tag != null)
                    {
                        // Index 0 is custom input: the placement setting is cleared and the row is
                        // marked UserInput. Index 1 is linked-cell mode: a row leaving UserInput
                        // defaults to Bottom placement.
                        if (cmb.SelectedIndex == 0)
                        {
                            tag.ATTR_USESETTING = "";
                            tag.enAttr_USERSETTING = DirectionType.UserInput;
                        }
                        else if (cmb.SelectedIndex == 1)
                        {
                            if (tag.enAttr_USERSETTING == DirectionType.UserInput) tag.enAttr_USERSETTING = DirectionType.Bottom;

                            // Unless UIBatchPlanItem.CRUD_CLOSE_FLAG is set, the main window is
                            // asked to pick the linked cell. It gets the whole TableList and the
                            // current row.
                            if (!UIBatchPlanItem.CRUD_CLOSE_FLAG)
                            {
                                var arg = new OnLinkedCellCellEventArgs();
                                arg.TableList = TableList;
                                arg.CurrntTableModel = tag;
                                WinMain.GetLinkedCell(arg);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion

        #region private void cboUseSetting_Loaded(object sender, RoutedEventArgs e)
        private void cboUseSetting_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var cb = sender as ComboBox;

                cb.SelectionChanged += UserSettingComgoBox_SelectionChanged;
                // The dropdown opens only when the combo's Visibility equals this control's own
                // Visibility and exactly one cell is selected.
                if (cb.Visibility == Visibility && MainDataGrid.SelectedCells.Count == 1) cb.IsDropDownOpen = true;
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion

        #region private void UserSettingComgoBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        private void UserSettingComgoBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var cmb = sender as ComboBox;
                if (cmb != null)
                {
                    var tag = cmb.Tag as TableModel;
                    if (tag != null)
                    {
                        // Index 0 means Right, 1 means Bottom, 2 means Data. Any other index
                        // leaves the setting unchanged.
                        if (cmb.SelectedIndex == 0)
                        {
                            tag.enAttr_USERSETTING = DirectionType.Right;
                        }
                        else if (cmb.SelectedIndex == 1)
                        {
                            tag.enAttr_USERSETTING = DirectionType.Bottom;
                        }
                        else if (cmb.SelectedIndex == 2)
                        {
                            tag.enAttr_USERSETTING = DirectionType.Data;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion

        #region private void MainDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        private void MainDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                // Row headers are 1-based. Rows at odd zero-based indices get the gray background.
                // Example: index 1 gets header "2", (2 - 1) % 2 = 1, so it is shaded, while index
                // 0 stays white.
                e.Row.Header = (e.Row.GetIndex() + 1).ToString();
                if ((int.Parse(e.Row.Header.ToString()) - 1) % 2 != 0)
                {
                    e.Row.Background = new System.Windows.Media.SolidColorBrush(ConverterColor.ConvertStringToColor("#f1f1f1"));
                }
                else
                {
                    e.Row.Background = System.Windows.Media.Brushes.White;
                }
            }
            catch (Exception exception)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exception.ToString());
            }
        }
        #endregion
        #region private DataTable GetClipboard()
        /// <summary>
        /// Parses Unicode clipboard text as a grid: lines split on CRLF and cells on tabs. Trailing
        /// line breaks are trimmed first so they do not add an empty row. The first line sets the
        /// column count, and longer lines are cut to that count. With no text, an empty table is
        /// returned, and the caller treats it as nothing to paste.
        /// </summary>
        private DataTable GetClipboard()
        {
            string[] colsep = { "\t" };
            string[] lineSep = { "\r\n" };

            object data = System.Windows.Clipboard.GetData(System.Windows.DataFormats.UnicodeText);
            if (data == null) return new System.Data.DataTable();
            string txt = data.ToString().TrimEnd('\r', '\n');
            string[] lines = txt.Split(lineSep, StringSplitOptions.None);
            DataTable tbl = new System.Data.DataTable();
            if (lines.Length > 0)
            {
                string[] colList = lines[0].Split(colsep, StringSplitOptions.None);
                foreach (var item in colList)
                    tbl.Columns.Add();
            }

            foreach (string line in lines)
            {
                string[] cells = line.Split(colsep, StringSplitOptions.None);
                tbl.Rows.Add(cells.Take(tbl.Columns.Count).ToArray());
            }
            return tbl;
        }
        #endregion
        #region private void MainDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        /// <summary>
        /// Only Ctrl+V is handled, and every other key passes through untouched. tableRow is the
        /// last row index and tableCol the last visible column index; both are upper bounds for the
        /// paste area.
        /// </summary>
        private void MainDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;
            int tableRow = TableList.Count-1;
            int tableCol = grid.Columns.Where(x => x.Visibility == Visibility.Visible).Count()-1;

            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                DataTable tabelClip = GetClipboard();
                if (tabelClip.Rows.Count == 0 || grid.SelectedCells.Count == 0) return;

                // Selection bounds are taken from the first and last selected cells. Their columns
                // come from DisplayIndex, and their rows from each item's position in TableList.
                int seletedRow = 0; int selectCol                    = grid.SelectedCells.First().Column.DisplayIndex;
                int seletedEndRow = 0; int selectEndCol              = grid.SelectedCells.Last().Column.DisplayIndex;

                for (int i = 0; i < TableList.Count; i++)
                {
                    if (TableList[i] == grid.SelectedCells.First().Item)
                    {
                        seletedRow = i;
                    }
                    else if (TableList[i] == grid.SelectedCells.Last().Item)
                    {
                        seletedEndRow = i;
                    }
                }

                int r = seletedRow; int colIdx      = selectCol;
                int endRow = 0; int endCol          = 0;
                

                // The paste area runs from the first selected cell to whichever ends later, the
                // clipboard block or the selection, but never past the last row or column.
                // Example: a 2-row clip, selection rows 3 to 7 and 10 rows gives 3 + 2 - 1 = 4,
                // which is below 9 but not past 7, so endRow is 7.
                if (tableRow > seletedRow + tabelClip.Rows.Count-1)
                {
                    if (seletedRow + tabelClip.Rows.Count-1 > seletedEndRow) endRow = seletedRow + tabelClip.Rows.Count-1;
                    else endRow = seletedEndRow;
                }
                else endRow = tableRow;

                if (tableCol > selectCol + tabelClip.Columns.Count -1)
                {
                    if (selectCol + tabelClip.Columns.Count-1 > selectEndCol) endCol = selectCol + tabelClip.Columns.Count-1;
                    else endCol = selectEndCol;
                }
                else endCol = tableCol;

                int n = 0;
                // Clipboard rows (n) and columns (c) wrap back to 0 when used up, so a selection
                // larger than the clip is tiled with repeats. In the example above, rows 3 to 7
                // receive clip rows 0, 1, 0, 1, 0.
                for (int i = seletedRow; i <= endRow; i++)
                {
                    TableModel model = TableList[i];
                    DataRow dataRow = tabelClip.Rows[n];

                    
                    int c = 0;
                    for (int j = colIdx; j <= endCol; j++)
                    {                        
                        // The target field is chosen by display index: 0 name, 1 comments, 2 key
                        // type, 3 data type, 4 linked cell, 5 placement setting. Reordering the
                        // grid's columns changes which field a pasted value lands in. Indices
                        // above 5 are skipped, but c still advances.
                        switch(j)
                        {
                            case 0:
                                model.ATTR_NAME = dataRow[c].ToString();
                                break;
                            case 1:
                                model.ATTR_COMMENTS = dataRow[c].ToString();
                                break;
                            case 2:
                                model.ATTR_KEY_YESNO = dataRow[c].ToString();
                                break;
                            case 3:
                                model.ATTR_TYPE = dataRow[c].ToString();
                                break;
                            case 4:
                                model.ATTR_LINKCELL = dataRow[c].ToString();

                                // Pasting the localized "custom" label switches the row to user
                                // input, as the linked-cell combo's index 0 does. Any other value
                                // moves a UserInput row to Bottom.
                                if(model.ATTR_LINKCELL == LanguageManager.lblCustom)
                                {
                                    model.ATTR_USESETTING = "";
                                    model.enAttr_USERSETTING = DirectionType.UserInput;
                                }
                                else
                                {
                                    if (model.enAttr_USERSETTING == DirectionType.UserInput) model.enAttr_USERSETTING= DirectionType.Bottom;
                                }
                                break;
                            case 5:
                                model.ATTR_USESETTING = dataRow[c].ToString();
                                // The localized Bottom, Right and Data labels map to their
                                // placement. Any other text is kept as the setting but turns the
                                // row into a custom user-input row.
                                if (dataRow[c].ToString() == LanguageManager.lblBottom) model.enAttr_USERSETTING = DirectionType.Bottom;
                                else if (dataRow[c].ToString() == LanguageManager.lblRight) model.enAttr_USERSETTING = DirectionType.Right;
                                else if (dataRow[c].ToString() == LanguageManager.lblData) model.enAttr_USERSETTING = DirectionType.Data;
                                else
                                {
                                    model.ATTR_LINKCELL = LanguageManager.lblCustom;
                                    model.enAttr_USERSETTING = DirectionType.UserInput;
                                }
                                break;
                        }
                        c++;
                        if (tabelClip.Columns.Count == c) c=0;
                    }
                    n++;
                    if (tabelClip.Rows.Count == n) n = 0;
                }

            }
        }
        #endregion

        #region private void TxtCustom_Loaded(object sender, RoutedEventArgs e)
        private void TxtCustom_Loaded(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // Focuses the custom text box only when its Visibility equals this control's and
            // exactly one cell is selected, so loading many rows does not move focus.
            if (tb.Visibility == this.Visibility) if (MainDataGrid.SelectedCells.Count == 1) tb.Focus();
        }
        #endregion
        #region private void DataGridCell_OnGotFocus(object sender, RoutedEventArgs e)
        private void DataGridCell_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Entering a cell opens edit mode at once while at most one cell is selected, giving
            // single-click editing. Multi-cell selection is left alone so paste and delete can act
            // on it.
            if (MainDataGrid.SelectedCells.Count < 2)
            {
                DataGridCell cell = sender as DataGridCell;
                cell.IsEditing = true;
            }
        }
        #endregion
    }
}
