/*
 * Runs a WPF panel that lists the view model's DatasetItems in a ListView, where each row's name
 * is shown in a TextBox whose Tag holds the dataset's Code. On Loaded it takes the view model from
 * DataContext, puts a name filter and a Name sort on the collection's default view, and adds a
 * context menu to the row style. Menu items carry command strings in their Tag, and MenuItemClick
 * sends each one either to a local add, copy, remove, rename or reconnect routine or to the view
 * model's DatasetContextMenuClickedCallback. Renaming switches a row TextBox between read-only and
 * edit looks, and RenameDatasetValidate checks the new name for duplicates and banned characters
 * when the selection changes, the list is clicked or Return is pressed. Selecting a query dataset
 * brings its editor tab forward, and every handler reads ViewModel, so they all depend on Loaded
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.ComponentModel;

using IXRIRIA.MATRIX.QueryEditor.ViewModels;

using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using SimpleDatasetModel = IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using IXRIRIA.MATRIX.QueryEditor.UI.Forms;
using IXRIRIA.MATRIX.QueryEditor.Helper;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.QueryEditor.Control;

namespace IXRIRIA.MATRIX.QueryEditor.UI.Panels
{
    /// <summary>
    /// DatasetPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DatasetPanel : UserControl
    {
        /// <summary>
        /// limitation of Dataset Count 
        /// </summary>
        private const int limitDatasetCount = 100;
        /// <summary>
        /// Prefix handed to SimpleDataset.MakeDatasetName when a new query dataset needs an
        /// automatic name.
        /// </summary>
        private const string DEFAULT_QUERY_DATASET_NAME = "DS";
        /// <summary>
        /// Taken from DataContext in DatasetPanel_Loaded; until then it is null and every handler
        /// that reads it fails into its catch block.
        /// </summary>
        public QueryEditorMainFrameViewModel ViewModel { get; set; }
        /// <summary>
        /// Set by RenameDatasetValidate to the opposite of its result, so it is true while a typed
        /// name has failed validation and false after a name is accepted.
        /// </summary>
        public bool IsInputDatasetName { get; set; }
        /// <summary>
        /// AddDataset reads this when it checks the list size before adding.
        /// </summary>
        public int LimitDatasetCount { get { return limitDatasetCount; } }
        public DatasetPanel()
        {
            // Builds the XAML tree, which creates the fields DSListView and tbSearchWord used by
            // the handlers below.
            InitializeComponent();
            IsInputDatasetName = false;
        }

        /// <summary>
        /// Runs once the panel is in the tree, when DataContext is available, so this is where the
        /// list view gets its filter, sort and context menu.
        /// </summary>
        private void DatasetPanel_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ViewModel = this.DataContext as QueryEditorMainFrameViewModel;

                // GetDefaultView returns the same view object for the same collection, so the
                // filter and sort set here are the ones the header click and AddDataset see later.
                ICollectionView dataView = CollectionViewSource.GetDefaultView(ViewModel.DatasetItems);
                // Connects the search box text to the view's Filter, so typing in tbSearchWord
                // hides rows whose Name does not match.
                TextSearchFilter(dataView, tbSearchWord);



                // The list starts sorted by Name ascending, and ListViewColumnClicked later flips
                // this same description.
                string info = "Name";
                SortDescription dsName = new SortDescription(info, ListSortDirection.Ascending);
                dataView.SortDescriptions.Clear();
                dataView.SortDescriptions.Add(dsName);
                dataView.Refresh();
                // Marks that the current order is the default one and not the result of a header
                // click.
                userSortClick = false;
                // The context menu is added to this style in code, and if FindName returns no
                // Style the rows get no context menu at all.
                Style itemContainerStyle = this.FindName("ListViewItemContainerStyle") as Style;
                if (itemContainerStyle != null)
                    SetContextMenu(itemContainerStyle);
                // Column widths depend on the repository language code, so this has to run after
                // ViewModel is set.
                ResizePanel_Language();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::DatasetPanel_Loaded::{0}", ex.ToString()));
            }

        }

        /// <summary>
        /// When the selection moves away from a row, the name TextBox of that row is validated and
        /// turned back to read-only, so a rename ends as soon as the user picks another row. After
        /// that, a query dataset brings its editor tab forward and a meta dataset turns off the
        /// editor's add-tab button.
        /// </summary>
        private void DSListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            try
            {
                if (ViewModel.SelectedDataset != null)
                    MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Debugging,
                        String.Format("DatasetPanel::DSListViewSelectionChanged::IN CurrentDatasetName={0}", ViewModel.SelectedDataset.Name));

                // Only the first removed item is used, because the list selects one dataset at a
                // time.
                SimpleDataset removedDataset = null;

                if (e.RemovedItems != null && e.RemovedItems.Count != 0)
                {
                    // If the old item is not a SimpleDataset, or its TextBox is not found below,
                    // the method returns early and the tab sync further down is skipped for this
                    // change.
                    removedDataset = e.RemovedItems[0] as SimpleDataset;

                    if (removedDataset == null)
                        return;

                    // The TextBox is found by the old dataset's Code, because each row TextBox
                    // keeps that Code in its Tag.
                    TextBox tbName = this.FindVisualChild<TextBox>(DSListView, removedDataset.Code);

                    if (tbName == null)
                        return;

                    // Validation may restore BeforeName into the TextBox or show a warning, and
                    // its result is not used to block the change of selection.
                    bool result = RenameDatasetValidate(tbName);

                    // Forces read-only whatever validation returned, so the old row never stays
                    // editable after being deselected.
                    TextBoxEditModeEnable(tbName, false);
                }

                // Always true here; query datasets pass it to EnableAddTab as is and meta datasets
                // pass its negation, which is false.
                bool isEnabled = true;

                if (ViewModel.SelectedDataset != null)
                {
                    // For a query dataset, the tab whose DataContext dataset has the same Code
                    // (case-insensitive) becomes the selected tab.
                    if (ViewModel.SelectedDataset.DataType == SimpleDatasetModel.enDataType.Query)
                    {
                        foreach (QueryEditorTabItem tabItem in ViewModel.TabItems)
                        {
                            SimpleDataset tabDataset = tabItem.DataContext as SimpleDataset;
                            if (tabDataset != null)
                                if (string.Compare(ViewModel.SelectedDataset.Code, tabDataset.Code, true) == 0)
                                {
                                    // If that tab is already selected the loop stops without
                                    // assigning again, so SelectedTab is set only when it actually
                                    // changes.
                                    if (ViewModel.SelectedTab != null)
                                        if (ViewModel.SelectedTab.Equals(tabItem))
                                        {

                                            break;
                                        }

                                    ViewModel.SelectedTab = tabItem;
                                    break;
                                }
                        }
                        // The schema panel is reset on every query selection, whether or not a
                        // matching tab was found.
                        ViewModel.SchemaPanel.ResetSchemaPanel();
                        ViewModel.EditorPanel.EnableAddTab(isEnabled);
                    }
                    // A meta dataset cannot be edited in a query tab, so the add-tab button is
                    // turned off for it.
                    if(ViewModel.SelectedDataset.DataType == SimpleDatasetModel.enDataType.Meta)
                    {
                        ViewModel.EditorPanel.EnableAddTab(!isEnabled);
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::DSListViewSelectionChanged::{0}", ex.ToString()));
            }


        }

        /// <summary>
        /// Dispatches on the Tag string given to each MenuItem in SetContextMenu, so a new menu
        /// command needs the same string in both places. New meta, refresh and move go straight to
        /// the view model callback, and the other commands are handled in this class.
        /// </summary>
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            try
            {
                FrameworkElement fe = sender as FrameworkElement;
                // A menu item with no Tag, such as the Add parent item, throws here and the catch
                // logs it.
                switch (fe.Tag.ToString())
                {

                    case "cmdNewQuery":
                        AddDataset(SimpleDatasetModel.enDataType.Query);
                        break;
                    case "cmdNewMeta":
                        ViewModel.DatasetContextMenuClickedCallback("cmdNewMeta", null);
                        break;
                    case "cmdDelete":
                        RemoveDataset();
                        break;
                    case "cmdCopy":
                        CopyDataset();
                        break;
                    case "cmdRename":
                        // Rename only switches the selected row's TextBox into edit mode, and the
                        // new name is checked later by RenameDatasetValidate.
                        TextBoxEditModeEnable(true);

                        break;
                    case "cmdRefresh":
                        ViewModel.DatasetContextMenuClickedCallback("cmdRefresh", ViewModel.SelectedDataset);
                        break;
                    case "cmdMove":
                        ViewModel.DatasetContextMenuClickedCallback("cmdMove", ViewModel.SelectedDataset);
                        break;
                    case "cmdReconnect":
                        // Passing true makes ConnectDB ask for confirmation before it replaces the
                        // current connection.
                        ConnectDB(true);
                        break;
                    case "cmdDataOnly":
                        DataOnlyCheck(sender, ViewModel.SelectedDataset);
                        break;
                    case "cmdFieldProperty":
                        ShowFieldPropertyWindow(ViewModel.SelectedDataset);
                        break;

                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::MenuItemClick::{0}", ex.ToString()));
            }

        }

        /// <summary>
        /// Flips DataOnly on the dataset and sets the menu check mark to match, so the two stay in
        /// step even though the menu's IsChecked is also bound TwoWay to DataOnly.
        /// </summary>
        private void DataOnlyCheck(object sender, SimpleDataset dataset)
        {
            try
            {
                // Example: DataOnly true leads to unchecked and false, and DataOnly false leads to
                // checked and true. Any exception, such as a null dataset, is dropped without
                // logging.
                if (dataset.DataOnly)
                {
                    (sender as MenuItem).IsChecked = false;
                    dataset.DataOnly = false;
                }
                else
                {
                    (sender as MenuItem).IsChecked = true;
                    dataset.DataOnly = true;
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// A mouse press anywhere in the list runs validation on the selected row's TextBox, which
        /// ends an open rename with either the new or the restored name.
        /// </summary>
        private void DSListView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox currentTextBox = null;
            try
            {
                currentTextBox = FindCurrentTextBox();
                if (currentTextBox == null)
                    return;

                // FindCurrentTextBox returns null when nothing is selected, and the return above
                // then skips validation.
                RenameDatasetValidate(currentTextBox);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::DSListView_MouseDown::{0}", ex.ToString()));
            }
        }


        /// <summary>
        /// 헤더 클릭시 컬럼별 정렬
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private bool userSortClick = false;
        /// <summary>
        /// Toggles the Name sort between ascending and descending when the header whose text equals
        /// ViewModel.DatasetListColumnName is clicked, and ignores clicks on any other header.
        /// </summary>
        private void ListViewColumnClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                GridViewColumnHeader column = (e.OriginalSource as GridViewColumnHeader);

                if (column == null)
                    return;
                // The padding header fills the space to the right of the last column and has no
                // Column, so it is ignored before Column.Header is read.
                if (column.Role == GridViewColumnHeaderRole.Padding)
                    return;

                // Sorting is chosen by the header text, compared without case to the column name
                // from the view model, so other columns do not sort.
                string sortBy = column.Column.Header.ToString();



                if (string.Compare(sortBy, ViewModel.DatasetListColumnName, true) != 0)
                    return;

                // The same default view that Loaded sorted and filtered, so the filter stays on
                // while the order changes.
                ICollectionView dataView = CollectionViewSource.GetDefaultView(ViewModel.DatasetItems);

                if (dataView != null)
                {
                    string info = "Name";
                    SortDescription dsName = new SortDescription(info, ListSortDirection.Ascending);

                    // SortDescription is a value type that compares by property and direction, so
                    // Contains finds the ascending Name sort only when it is the current order.
                    // Example: after Loaded the order is ascending, so the first click makes it
                    // descending; on the next click Contains finds no ascending entry and the
                    // order goes back to ascending.
                    if (dataView.SortDescriptions.Contains(dsName))
                    {

                        if (dsName.Direction == ListSortDirection.Ascending)
                            dsName.Direction = ListSortDirection.Descending;
                        else
                            dsName.Direction = ListSortDirection.Ascending;
                    }

                    // Clearing before adding keeps exactly one sort description on the view.
                    dataView.SortDescriptions.Clear();
                    dataView.SortDescriptions.Add(dsName);
                    dataView.Refresh();
                    userSortClick = true;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::ListViewColumnClicked::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Double-clicking a row opens the selected dataset in EditDataset, either in a query tab
        /// or in the meta editor through the view model.
        /// </summary>
        private void ListViewItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                EditDataset();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::ListViewItemDoubleClick::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// F2 puts the selected row's name into edit mode and Return validates it, so Return is
        /// what commits a typed name from the keyboard.
        /// </summary>
        private void ListViewItemPreviewKeyDown(object sender, KeyboardEventArgs e)
        {
            try
            {
                // Keyboard.IsKeyDown reads the current key state and not the event's key, so the
                // check depends on the key still being held when the preview event fires.
                if (Keyboard.IsKeyDown(Key.F2))
                {
                    TextBoxEditModeEnable(true);
                }
                else if (Keyboard.IsKeyDown(Key.Return))
                {
                    // FindCurrentTextBox can return null here, and RenameDatasetValidate then
                    // fails into its catch while its finally block logs a second error.
                    TextBox tbName = FindCurrentTextBox();
                    bool result = RenameDatasetValidate(tbName);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::ListViewItemPreviewKeyDown::{0}", ex.ToString()));
               
            }
        }

        /// <summary>
        /// Clicking the name text selects that row's dataset in the view model by matching the
        /// TextBox Tag against each dataset's Code, without case.
        /// </summary>
        private void ListViewItemTextPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TextBox selectedTextBox = sender as TextBox;

                foreach (SimpleDataset item in ViewModel.DatasetItems)
                {
                    // Only the first dataset whose Code matches is selected, then the loop stops.
                    if (string.Compare(item.Code, selectedTextBox.Tag.ToString(), true) == 0)
                    {
                        ViewModel.SelectedDataset = item;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::ListViewItemTextPreviewMouseLeftButtonUp::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Writes the chosen output type into the selected dataset, so OutputTypeComboBoxClick must
        /// already have made this row's dataset the selected one.
        /// </summary>
        private void OutputTypeComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox outputtypeComboBox = e.Source as ComboBox;
                ComboBoxItem selectedItem = outputtypeComboBox.SelectedItem as ComboBoxItem;
                if (selectedItem.Content != null)
                {
                    // The ComboBoxItem Tag holds the enum value as a number, and Convert.ToInt32
                    // turns it into an int before the cast to enOutputType.
                    ViewModel.SelectedDataset.OutputType = (SimpleDatasetModel.enOutputType)Convert.ToInt32(selectedItem.Tag);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::OutputTypeComboBoxSelectionChanged::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Selects the dataset behind the clicked combo box, so the SelectionChanged handler above
        /// writes the output type to that row and not to a row selected earlier.
        /// </summary>
        private void OutputTypeComboBoxClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ViewModel.SelectedDataset = (sender as ComboBox).DataContext as SimpleDataset;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::OutputTypeComboBoxClick::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Selects the dataset of the clicked row's button, then hands it to the view model to
        /// choose where its output goes in the cells.
        /// </summary>
        private void RefCellLocationClicked(object sender, RoutedEventArgs e)
        {
            SimpleDataset currentDataset = null;
            try
            {
                ViewModel.SelectedDataset = (sender as Button).DataContext as SimpleDataset;
                currentDataset = ViewModel.SelectedDataset;

                // A dataset with no query text gets a message and goes no further, so
                // RefCellLocationClickedCallback only ever sees datasets with a QueryString.
                if (string.IsNullOrEmpty(currentDataset.QueryString))
                {
                    MessageBoxEx.Show(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.qeisNotQuery, MessageBoxButton.OK, ViewModel.Owner);
                    return;
                }

                // Passed by ref, so the callback can assign a different object to the local
                // variable, which this method does not read afterwards.
                ViewModel.RefCellLocationClickedCallback(ref currentDataset);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::RefCellLocationClicked::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Puts a name filter on the view and refreshes it whenever the search box text changes.
        /// The filter lambda and the TextChanged handler share the local filterText, so each
        /// keystroke changes what the filter sees without building a new filter.
        /// </summary>
        private void TextSearchFilter(ICollectionView filteredView, TextBox textBox)
        {
            // Captured by both lambdas below, and it starts empty so every row shows until the
            // user types.
            String filterText = String.Empty;

            try
            {
                filteredView.Filter = delegate(Object obj)
                {
                    // An empty search text lets every row through.
                    if (String.IsNullOrEmpty(filterText))
                        return true;

                    SimpleDataset renderItem = obj as SimpleDataset;
                    String targetString = renderItem.Name;

                    // A dataset with an empty name is hidden whenever any search text is entered.
                    if (String.IsNullOrEmpty(targetString)) { return false; }

                    int index = 0;
                    String[] strSearchWords = filterText.Split(' ');
                    foreach (String word in strSearchWords)
                    {
                        index = targetString.IndexOf(word, 0, System.StringComparison.InvariantCultureIgnoreCase);
                    }
                    return (index > -1);
                };
                // Each keystroke copies the text into filterText and calls Refresh, which runs the
                // filter again for every row.
                textBox.TextChanged += (o, e) =>
                {
                    filterText = textBox.Text;
                    filteredView.Refresh();
                };
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds one ContextMenu in code and adds it to the row style through a Setter. Rows that
        /// use the style show this menu, whose items use bindings on the dataset properties
        /// OutputLocation, DataType, OutputType and DataOnly.
        /// </summary>
        private void SetContextMenu(Style style)
        {
            try
            {
                // Refresh and move both use this binding, so their enabled state follows the
                // dataset's OutputLocation through the converter.
                Binding dependentBinding = new Binding("OutputLocation");
                dependentBinding.Converter = new DatasetContextMenuEnableConverter();

                Binding dataTypeEnableBinding = new Binding("DataType");
                dataTypeEnableBinding.Converter = new DatasetContextMenuVisibleConverter();

                Binding outputTypeEnableBinding = new Binding("OutputType");
                outputTypeEnableBinding.Converter = new DataOnlyContextMenuVisibleConverter();

                // TwoWay lets the check mark write back into DataOnly as well as show it.
                Binding dataOnlyBinding = new Binding("DataOnly");
                dataOnlyBinding.Mode = BindingMode.TwoWay;




                // Each command item carries a Tag string that MenuItemClick switches on, and all
                // of them share that one handler.
                MenuItem newQueryMenu = new MenuItem();
                newQueryMenu.Header = ViewModel.NewQuery;
                newQueryMenu.Tag = "cmdNewQuery";
                newQueryMenu.Click += MenuItemClick;

                MenuItem newMetaMenu = new MenuItem();
                newMetaMenu.Header = ViewModel.NewMeta;
                newMetaMenu.Tag = "cmdNewMeta";
                newMetaMenu.Click += MenuItemClick;

                // The Add item is only a parent for new query and new meta and has no Tag or Click
                // handler.
                MenuItem addMenu = new MenuItem();
                addMenu.Header = ViewModel.ContextMenuStringAdd;
                addMenu.Items.Add(newQueryMenu);
                addMenu.Items.Add(newMetaMenu);

                MenuItem deleteMenu = new MenuItem();
                deleteMenu.Header = ViewModel.ContextMenuStringDelete;
                deleteMenu.Tag = "cmdDelete";
                deleteMenu.Click += MenuItemClick;

                MenuItem copyMenu = new MenuItem();
                copyMenu.Header = ViewModel.ContextMenuStringCopy;
                copyMenu.Tag = "cmdCopy";
                copyMenu.Click += MenuItemClick;

                MenuItem renameMenu = new MenuItem();
                renameMenu.Header = ViewModel.ContextMenuStringRename;
                renameMenu.Tag = "cmdRename";
                renameMenu.Click += MenuItemClick;

                MenuItem refreshDataMenu = new MenuItem();
                refreshDataMenu.Header = ViewModel.ContextMenuStringRefresh;
                refreshDataMenu.Tag = "cmdRefresh";
                refreshDataMenu.Click += MenuItemClick;
                // The converter's result on OutputLocation decides whether refresh is enabled, and
                // CtxMenu_Opened sets IsEnabled again each time the menu opens.
                refreshDataMenu.SetBinding(MenuItem.IsEnabledProperty, dependentBinding);

                MenuItem outputLocationMoveMenu = new MenuItem();
                outputLocationMoveMenu.Header = ViewModel.ContextMenuStringLocationMove;
                outputLocationMoveMenu.Tag = "cmdMove";
                outputLocationMoveMenu.Click += MenuItemClick;
                outputLocationMoveMenu.SetBinding(MenuItem.IsEnabledProperty, dependentBinding);

                MenuItem changeDatabaseMenu = new MenuItem();
                changeDatabaseMenu.Header = ViewModel.ContextMenuStringChangeDB;
                changeDatabaseMenu.Tag = "cmdReconnect";
                changeDatabaseMenu.Click += MenuItemClick;
                // Change database is shown or hidden from DataType through its converter, not
                // enabled or disabled.
                changeDatabaseMenu.SetBinding(MenuItem.VisibilityProperty, dataTypeEnableBinding);

                MenuItem dataOnlyMenu = new MenuItem();
                dataOnlyMenu.Header = ViewModel.ContextMenuStringDataOnly;
                dataOnlyMenu.Tag = "cmdDataOnly";
                dataOnlyMenu.Click += MenuItemClick;
                dataOnlyMenu.SetBinding(MenuItem.VisibilityProperty, outputTypeEnableBinding);
                // Visibility follows the output type through the converter and the check mark
                // follows DataOnly.
                dataOnlyMenu.SetBinding(MenuItem.IsCheckedProperty, dataOnlyBinding);

                MenuItem fieldPropertyMenu = new MenuItem();
                fieldPropertyMenu.Header = ViewModel.ContextMenuStringFieldProperty;
                fieldPropertyMenu.Tag = "cmdFieldProperty";
                fieldPropertyMenu.Click += MenuItemClick;

                // The order of these Add calls fixes the item indexes that CtxMenu_Opened reads:
                // refresh is at index 4 and location move is at index 5.
                ContextMenu cm = new ContextMenu();
                cm.Items.Add(addMenu);
                cm.Items.Add(deleteMenu);
                cm.Items.Add(copyMenu);
                cm.Items.Add(renameMenu);
                cm.Items.Add(refreshDataMenu);
                cm.Items.Add(outputLocationMoveMenu);
                cm.Items.Add(changeDatabaseMenu);
                cm.Items.Add(dataOnlyMenu);
                cm.Items.Add(fieldPropertyMenu);
                // Enabled states are worked out again for the selected dataset every time the menu
                // opens.
                cm.Opened += new RoutedEventHandler(CtxMenu_Opened);

                Setter contextSetter = new Setter();
                contextSetter.Property = ContextMenuProperty;
                contextSetter.Value = cm;

                // The menu becomes the ContextMenu value for every item that uses this style.
                style.Setters.Add(contextSetter);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::SetContextMenu::{0}", ex.ToString()));
            }
        }


        /// <summary>
        /// Runs each time the context menu opens and sets which items can be used from the view
        /// model's selected dataset, reading the items by their position in the menu.
        /// </summary>
        private void CtxMenu_Opened(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a DataContext there is no view model to read the selected dataset from.
                if (this.DataContext == null)
                    return;

                SimpleDataset ds = ((QueryEditorMainFrameViewModel)this.DataContext).SelectedDataset;

                // These indexes match the Add order in SetContextMenu, so adding or moving a menu
                // item there changes what these lines pick up.
                UIElement refreshDataMenu = (UIElement)((ContextMenu)sender).Items[4];
                UIElement outputLocationMoveMenu = (UIElement)((ContextMenu)sender).Items[5];
                UIElement dataOnlyMenu = null;

                if (((ContextMenu)sender).Items.Count >= 9)
                    dataOnlyMenu = (UIElement)((ContextMenu)sender).Items[8];

                // Refresh and move are turned off for a table output or a dataset with no output
                // location. Example: OutputType Query with OutputLocation set enables both, while
                // the same dataset with an empty OutputLocation disables both.
                if (ds != null && (ds.OutputType == SimpleDatasetModel.enOutputType.Table || string.IsNullOrEmpty(ds.OutputLocation)))
                {
                    refreshDataMenu.IsEnabled = false;
                    outputLocationMoveMenu.IsEnabled = false;
                }
                else {
                    refreshDataMenu.IsEnabled = true;
                    outputLocationMoveMenu.IsEnabled = true;
                }

                // The item is enabled only when both the output type and the data type are Query.
                if (dataOnlyMenu != null && ds != null && ds.OutputType == SimpleDatasetModel.enOutputType.Query && ds.DataType == SimpleDatasetModel.enDataType.Query)
                {
                    dataOnlyMenu.IsEnabled = true;
                }
                else
                {
                    dataOnlyMenu.IsEnabled = false;
                }


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::SetContextMenu::{0}", ex.ToString()));
            }

        }

        /// <summary>
        /// Returns false when the name contains an at sign or a comma and true otherwise. Example:
        /// "DS,1" gives false and "DS_1" gives true. A null name throws inside the try, and the
        /// result stays true.
        /// </summary>
        private bool CheckDatasetNameRule(string name)
        {
            bool result = true;

            try
            {
                if (name.Contains("@"))
                    result = false;
                else if (name.Contains(","))
                    result = false;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::CheckDatasetNameRule::{0}", ex.ToString()));
            }

            return result;
        }

        /// <summary>
        /// Holds the TextBox text from the moment an edit begins, and RenameDatasetValidate puts it
        /// back when the new text is empty or already in use.
        /// </summary>
        public String BeforeName = null;

        /// <summary>
        /// Finds the selected row's TextBox, stores its current text as BeforeName, and then
        /// switches its edit mode. It returns the TextBox, or null when no dataset is selected or
        /// its TextBox is not found.
        /// </summary>
        private TextBox TextBoxEditModeEnable(bool bEditMode = false)
        {
            TextBox selectedTextBox = null;
            try
            {
                selectedTextBox = FindCurrentTextBox();
                if (selectedTextBox == null)
                    return null;

                // Saved before the switch so BeforeName holds the name from before any typing.
                BeforeName = selectedTextBox.Text;

                TextBoxEditModeEnable(selectedTextBox, bEditMode);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::TextBoxEditModeEnable(bool bEditMode = false)::{0}", ex.ToString()));
            }
            return selectedTextBox;
        }

        /// <summary>
        /// Switches one TextBox between an editable look (focused, white background, visible caret,
        /// whole text selected) and a read-only look that hides caret, background and selection so
        /// it reads like a label.
        /// </summary>
        private void TextBoxEditModeEnable(TextBox selectedTextBox, bool bEditMode = false)
        {
            try
            {
                // IsReadOnly is set first, and the branch below tests that new value to choose
                // which look to apply.
                selectedTextBox.IsReadOnly = !bEditMode;
                if (!selectedTextBox.IsReadOnly)
                {
                    selectedTextBox.Focus();
                    selectedTextBox.Background = Brushes.White;
                    selectedTextBox.CaretBrush = Brushes.Black;
                    // The caret goes to the end of the text, then SelectAll selects the whole name
                    // so typing replaces it.
                    selectedTextBox.CaretIndex = selectedTextBox.Text.Length;
                    selectedTextBox.Cursor = Cursors.IBeam;
                    selectedTextBox.SelectionBrush = (Brush)new BrushConverter().ConvertFrom("#1E90FF");
                    selectedTextBox.SelectAll();
                }
                else
                {
                    // Transparent brushes hide the caret and selection highlight so a read-only
                    // name does not look editable.
                    selectedTextBox.Background = Brushes.Transparent;
                    selectedTextBox.CaretBrush = Brushes.Transparent;
                    selectedTextBox.Cursor = Cursors.Arrow;
                    selectedTextBox.SelectionBrush = Brushes.Transparent;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::TextBoxEditModeEnable(TextBox selectedTextBox, bool bEditMode = false)::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Searches the visual tree below obj depth first for an element of type childItem whose
        /// Tag matches dsCode without case, and returns the first one found or null. Children of a
        /// childItem that does not match are not searched.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj, string dsCode) where childItem : DependencyObject
        {
            childItem child = default(childItem);
            try
            {
                // Children are read again for each parent as the search goes down, so rows that
                // have not been built yet are not found.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    // 하위 개체를 검색합니다.
                    DependencyObject dObject = VisualTreeHelper.GetChild(obj, i);

                    // 하위 개체가 원하는 개체인지 검색합니다.
                    if (dObject != null && dObject is childItem)
                    {

                        // The match casts to TextBox to read its Tag, so the method is meant to be
                        // called with childItem set to TextBox, as every call in this class does.
                        TextBox tb = dObject as System.Windows.Controls.TextBox;

                        // Each row TextBox keeps its dataset Code in Tag, so this comparison finds
                        // the row that belongs to one dataset.
                        if (string.Compare(tb.Tag.ToString(), dsCode, true) == 0)
                        {
                            //원하는 개체가 검색되었으므로 값을 반환합니다.
                            child = (childItem)(object)dObject;
                            break;
                        }
                    }
                    else
                    {
                        //만약 하위 개체가 원하는 개체와 다르다면
                        //자신의 하위 개체를 다시 검색합니다.
                        childItem childOfChild = FindVisualChild<childItem>(dObject, dsCode);

                        if (childOfChild != null)
                        {
                            //원하는 개체가 검색되었으므로 값을 반환합니다.
                            child = childOfChild;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::FindVisualChild::{0}", ex.ToString()));
            }
            // Returns null if nothing matched or if an exception was logged before a match was
            // found.
            return child;
        }

        /// <summary>
        /// Returns the name TextBox of the selected dataset's row, or null when nothing is selected
        /// or that row's TextBox is not in the visual tree.
        /// </summary>
        private TextBox FindCurrentTextBox()
        {
            TextBox currentTextBox = null;
            SimpleDataset currentDataset = null;
            try
            {
                currentDataset = ViewModel.SelectedDataset;
                if (currentDataset == null)
                    return null;

                // The search starts at the list view itself, so only TextBoxes inside the dataset
                // list can match.
                currentTextBox = this.FindVisualChild<TextBox>(DSListView, currentDataset.Code);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::FindCurrentTextBox::{0}", ex.ToString()));
            }
            return currentTextBox;
        }

        /// <summary>
        /// Creates a dataset of the given type, copying its connection from the selected dataset
        /// or, if that has no DBMSName, from a connect dialog. It registers a schema model for the
        /// connection's code if none exists, then selects the new dataset and adds it to the list.
        /// </summary>
        public void AddDataset(SimpleDatasetModel.enDataType enType)
        {
            string name = string.Empty;
            string dbmsCode = string.Empty;
            string dbmsAlias = string.Empty;
            string dbmsSid = string.Empty;
            string dbmsUid = string.Empty;
            string dbmsOid = string.Empty;
            IXRIRIA.ZENRELIO.Core.enDBType dbmsType = ZENRELIO.Core.enDBType.MSSQL;

            ICollectionView dataView = CollectionViewSource.GetDefaultView(ViewModel.DatasetItems);

            try
            {
                // The check is strictly greater than. Example: with 101 datasets a limit message
                // appears and nothing is added, but with exactly 100 the add goes ahead.
                if (ViewModel.DatasetItems.Count > LimitDatasetCount)
                {
                    MessageBoxEx.Show(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.msgDataSetLimit, MessageBoxButton.OK, ViewModel.Owner);
                    return;
                }
                // A selected dataset with a DBMSName lends its connection to the new one, so the
                // dialog only opens when there is nothing to copy from.
                if (ViewModel.SelectedDataset == null || string.IsNullOrEmpty(ViewModel.SelectedDataset.DBMSName))
                {
                    DBConnectWindow newDb = new DBConnectWindow(ViewModel.DBRepositoryProperty, ViewModel.OrgPath) { Owner = ViewModel.Owner };
                    var retOpen = newDb.ShowDialog();

                    // Cancelling the dialog clears the query tab selection and creates no dataset.
                    if (retOpen == false)
                    {
                        ViewModel.EditorPanel.QueryTab.SelectedIndex = -1;
                        return;
                    }

                    dbmsCode = newDb.DBMS_CODE;
                    dbmsAlias = newDb.DBMS_ALIAS_NAME;
                    dbmsSid = newDb.DBMS_SID;
                    dbmsUid = newDb.DBMS_UID;
                    dbmsOid = newDb.DBMS_OID;
                    dbmsType = newDb.DBMS_TYPE;
                }
                else
                {
                    // The connection fields are copied value by value from the selected dataset,
                    // with DBMSType stored as an int and cast back to enDBType.
                    dbmsCode = ViewModel.SelectedDataset.DBMSCode;
                    dbmsAlias = ViewModel.SelectedDataset.DBMSName;
                    dbmsSid = ViewModel.SelectedDataset.DBMSSID;
                    dbmsUid = ViewModel.SelectedDataset.DBMSUID;
                    dbmsOid = ViewModel.SelectedDataset.DBMSOID;
                    dbmsType = (IXRIRIA.ZENRELIO.Core.enDBType)ViewModel.SelectedDataset.DBMSType;
                }

                // Each DBMS code gets one SchemaModel, so datasets on the same connection share
                // it, and an empty code is never registered.
                if (!ViewModel.SchemaModels.ContainsKey(dbmsCode) && !string.IsNullOrEmpty(dbmsCode))
                    ViewModel.SchemaModels.Add(dbmsCode, new ViewModels.Model.SchemaModel(dbmsCode));

                // Only query datasets get an automatic name built from the prefix, so a meta
                // dataset starts with an empty name.
                if (enType == SimpleDatasetModel.enDataType.Query)
                    name = SimpleDataset.MakeDatasetName(DEFAULT_QUERY_DATASET_NAME, ViewModel.DatasetItems);

                // RepoProperty is the same repository property object the view model holds and is
                // not copied.
                SimpleDataset newDataset = new SimpleDataset();
                newDataset.DataType = enType;
                newDataset.Name = name;
                newDataset.DBMSCode = dbmsCode;
                newDataset.DBMSName = dbmsAlias;
                newDataset.DBMSSID = dbmsSid;
                newDataset.DBMSUID = dbmsUid;
                newDataset.DBMSOID = dbmsOid;
                newDataset.DBMSType = (int)dbmsType;
                newDataset.RepoProperty = ViewModel.DBRepositoryProperty;
                
                // The new dataset is made the selected one before it is added to the list.
                ViewModel.SelectedDataset = newDataset;
                ViewModel.DatasetItems.Add(newDataset);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::AddDataset::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Opens the selected dataset for editing: a meta dataset goes to the view model callback
        /// under the "cmdNewMeta" command together with the dataset, and a query dataset gets an
        /// editor tab. Nothing happens when there is no selection or the name is empty.
        /// </summary>
        private void EditDataset()
        {
            try
            {
                if (ViewModel.SelectedDataset == null || string.IsNullOrEmpty(ViewModel.SelectedDataset.Name))
                    return;

                SimpleDataset selectedDs = ViewModel.SelectedDataset;
                if (selectedDs.DataType == IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel.enDataType.Meta)
                {
                    ViewModel.DatasetContextMenuClickedCallback("cmdNewMeta", selectedDs);
                }
                else if (selectedDs.DataType == IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel.enDataType.Query)
                {
                    // EditorPanel.AddTab is given the dataset itself, which SelectionChanged later
                    // matches to its tab by Code.
                    ViewModel.EditorPanel.AddTab(selectedDs);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::EditDataset::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Tells the view model about the removal first and then takes the dataset out of the list,
        /// so the callback runs while the dataset is still listed and selected.
        /// </summary>
        private void RemoveDataset()
        {
            try
            {
                // If the callback throws, the catch logs it and the dataset stays in the list.
                ViewModel.DatasetContextMenuClickedCallback("cmdRemove", ViewModel.SelectedDataset);
                ViewModel.DatasetItems.Remove(ViewModel.SelectedDataset);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::RemoveDataset::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Copies the selected dataset: a query dataset is cloned through the SimpleDataset copy
        /// constructor under a new unique name and added to the list, and a meta dataset goes to
        /// the view model under "cmdCopyMeta".
        /// </summary>
        private void CopyDataset()
        {
            try
            {
                // The name is made from the selected dataset's name together with the current
                // list, and MakeDatasetName receives the list so the result can differ from
                // existing names.
                string autoName = SimpleDataset.MakeDatasetName(ViewModel.SelectedDataset.Name, ViewModel.DatasetItems);
                SimpleDataset selectedDataset = ViewModel.SelectedDataset;
                if (selectedDataset.DataType == SimpleDatasetModel.enDataType.Query)
                {
                    // The copy is added but not selected, so the selection stays on the source
                    // dataset.
                    SimpleDataset newDataset = new SimpleDataset(ViewModel.SelectedDataset);
                    newDataset.Name = autoName;

                    ViewModel.DatasetItems.Add(newDataset);
                }
                else if (selectedDataset.DataType == SimpleDatasetModel.enDataType.Meta)
                {
                    ViewModel.DatasetContextMenuClickedCallback("cmdCopyMeta", selectedDataset);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::CopyDataset::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Checks the text typed into a row TextBox and returns true only if it is not another
        /// dataset's name and has no banned characters. An empty entry is first replaced by
        /// BeforeName, and a duplicate also puts BeforeName back. In the finally block the TextBox
        /// stays editable whenever the result is false.
        /// </summary>
        private bool RenameDatasetValidate(TextBox textBox)
        {
            bool result = false;
            bool isSameName = false;
            bool isFVTL = false;
            try
            {
                // An empty entry takes back the name from before the edit and is then checked like
                // any other name.
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    textBox.Text = BeforeName;
                }
                // 동일 이름 검사
                foreach (SimpleDataset ds in ViewModel.DatasetItems)
                {
                    // Names are compared without case, and a match on the same Code is the row
                    // itself and not a duplicate. Example: typing "ds1" while another dataset is
                    // named "DS1" counts as a duplicate, but keeping a row's own name does not.
                    if (string.Compare(ds.Name, textBox.Text, true) == 0)
                    {
                        if (string.Compare(ds.Code, textBox.Tag.ToString(), true) != 0)
                        {
                            MessageBoxEx.Show(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.msgDatasetNameAlready, MessageBoxButton.OK, ViewModel.Owner);
                            isSameName = true;

                            textBox.Text = BeforeName;

                            IsInputDatasetName = false;
                            break;
                        }
                    }
                }

                // 특수문자 unsupport
                if (!isSameName)
                {
                    // The character rule is checked only when no duplicate was found, so each
                    // failed attempt shows at most one message.
                    isFVTL = CheckDatasetNameRule(textBox.Text);
                    if (!isFVTL)
                    {
                        MessageBoxEx.Show(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.msgDatasetNameRuleWarning, MessageBoxButton.OK, ViewModel.Owner);
                    }
                }

                // The result is true only when both checks pass, and IsInputDatasetName is then
                // set to its opposite. Example: a duplicate name gives result false and leaves
                // IsInputDatasetName true.
                if (!isSameName)
                {
                    if (isFVTL)
                        result = true;
                }
                // 이름 적용완료 및 편집모드 종료
                IsInputDatasetName = !result;


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::RenameDatasetValidate::{0}", ex.ToString()));
            }
            finally
            {
                // Runs even after an exception, leaving the TextBox editable when the name was not
                // accepted and read-only when it was.
                TextBoxEditModeEnable(textBox, !result);
            }

            return result;
        }

        /// <summary>
        /// 데이터 베이스 연결
        /// </summary>
        private void ConnectDB(bool bReconnect = false)
        {
            try
            {
                // A reconnect first asks the user, with the current DBMS name in the message, and
                // answering No leaves the dataset unchanged.
                if (bReconnect)
                {
                    string notiMsg = string.Format(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.qealreadyDBConnection, ViewModel.SelectedDataset.DBMSName);
                    if(MessageBoxEx.Show(notiMsg, MessageBoxButton.YesNo, ViewModel.Owner) == MessageBoxResult.No)
                        return;
                }



                // The dialog is modal, and only an OK result changes the dataset, so cancelling
                // keeps the old connection.
                DBConnectWindow sqlEditWindow = new DBConnectWindow(ViewModel.DBRepositoryProperty, ViewModel.OrgPath) { Owner = ViewModel.Owner };
                var ret = sqlEditWindow.ShowDialog();

                // The chosen connection's code, alias, SID, UID, OID and type overwrite the
                // selected dataset's fields one by one.
                if (ret == true)
                {
                    ViewModel.SelectedDataset.DBMSCode = sqlEditWindow.DBMS_CODE;
                    ViewModel.SelectedDataset.DBMSName = sqlEditWindow.DBMS_ALIAS_NAME;
                    ViewModel.SelectedDataset.DBMSSID = sqlEditWindow.DBMS_SID;
                    ViewModel.SelectedDataset.DBMSUID = sqlEditWindow.DBMS_UID;
                    ViewModel.SelectedDataset.DBMSOID = sqlEditWindow.DBMS_OID;
                    ViewModel.SelectedDataset.DBMSType = (int)sqlEditWindow.DBMS_TYPE;

                    // As in AddDataset, a SchemaModel is added once per non-empty DBMS code.
                    if (!ViewModel.SchemaModels.ContainsKey(ViewModel.SelectedDataset.DBMSCode) &&
                        !string.IsNullOrEmpty(ViewModel.SelectedDataset.DBMSCode))
                        ViewModel.SchemaModels.Add(ViewModel.SelectedDataset.DBMSCode, new ViewModels.Model.SchemaModel(ViewModel.SelectedDataset.DBMSCode));

                    // The schema panel is reset so it reflects the dataset's new connection.
                    ViewModel.SchemaPanel.ResetSchemaPanel();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::ConnectDB::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Sets the widths of the first three list columns from the repository language code, using
        /// one set for "ko" (any case) and another set for every other code.
        /// </summary>
        private void ResizePanel_Language()
        {
            try
            {
                // Example: "ko" gives widths 80, 82 and 145, and any other code gives 80, 127 and
                // 155.
                if (string.Compare(ViewModel.DBRepositoryProperty.LanguageCode, "ko", true) == 0)
                {
                    (DSListView.View as GridView).Columns[0].Width = 80;
                    (DSListView.View as GridView).Columns[1].Width = 82;
                    (DSListView.View as GridView).Columns[2].Width = 145;
                }
                else
                {
                    (DSListView.View as GridView).Columns[0].Width = 80;
                    (DSListView.View as GridView).Columns[1].Width = 127;
                    (DSListView.View as GridView).Columns[2].Width = 155;

                }


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                   String.Format("DatasetPanel::ResizePanel_Language::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Opens the field property dialog for the given dataset as a modal window owned by the
        /// main window, and returns after it closes.
        /// </summary>
        private void ShowFieldPropertyWindow(SimpleDataset dataSet)
        {
            try
            {
                FieldPropertyWindow fieldPropertyWindow = new FieldPropertyWindow(dataSet, this.ViewModel) { Owner = ViewModel.Owner };
                fieldPropertyWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(IXRIRIA.MATRIX.QueryEditor.Common.Constant.MODULE_NAME, MTXTrace.enDebugType.Error,
                    String.Format("DatasetPanel::MenuItemClick::{0}", ex.ToString()));
            }
        }

        private void DSListView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

    }
}
