/*
 * Hosts a detail window that shows attribute rows in a sortable grid and hands most of its work to
 * the view model kept in the window resources under "viewModel". The string properties,
 * InitGridView, the Escape binding and SetLanguage all read that one resource, so it must be
 * loaded before any of them runs. Clicking a column header sorts the grid's default collection
 * view and moves an arrow template onto that header. Double-clicking a cell's text inserts that
 * text into the editor through EditorManager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Data;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.ViewModels;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Others;
using System.Windows.Data;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.Common.Views.SubForms;
using IXRIRIA.WPF.QueryEditor.Managers;

namespace IXRIRIA.WPF.QueryEditor.Views.SubForms
{
    public partial class AttributeDetailViewWindow : Window, ILanguageControl
    {
        /// <summary>
        /// Header from the last sort click, or null before the first; used to toggle direction and
        /// to clear the old header's arrow.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        /// <summary>
        /// Direction of the last sort; it is only read when the same header is clicked again.
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        public AttributeDetailViewWindow()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, because the binding reads the view model from the
            // window resources.
            this.BindingKeyGesture();
        }
     
        #region public string MenuHeaderText 속성
        public string MenuHeaderText
        {
            get
            {
                return (this.Resources["viewModel"] as AttributeDetailViewViewModel).MenuHeaderText;
            }
            set
            {
                (this.Resources["viewModel"] as AttributeDetailViewViewModel).MenuHeaderText = value;
            }
        }
        #endregion

        #region public string TableInfoText 속성
        public string TableInfoText
        {
            get
            {
                return (this.Resources["viewModel"] as AttributeDetailViewViewModel).TableInfoText;
            }
            set
            {
                (this.Resources["viewModel"] as AttributeDetailViewViewModel).TableInfoText = value;
            }
        }
        #endregion

        #region public string SearchButton 속성
        public string SearchButton
        {
            get
            {
                return (this.Resources["viewModel"] as AttributeDetailViewViewModel).SearchButton;
            }
            set
            {
                (this.Resources["viewModel"] as AttributeDetailViewViewModel).SearchButton = value;
            }
        }
        #endregion

        #region public string SearchWordText 속성
        public string SearchWordText
        {
            get
            {
                return (this.Resources["viewModel"] as AttributeDetailViewViewModel).SearchWordText;
            }
            set
            {
                (this.Resources["viewModel"] as AttributeDetailViewViewModel).SearchWordText = value;
            }
        }
        #endregion

        #region 키 바인딩
        public void BindingKeyGesture()
        {
            KeyBinding kbClose = new KeyBinding((this.Resources["viewModel"] as AttributeDetailViewViewModel).CloseEditorCommand, new KeyGesture(Key.Escape));
            // The window itself is passed as the command parameter, so the close command receives
            // the window to act on.
            kbClose.CommandParameter = this;

            this.InputBindings.Add(kbClose);
        }
        #endregion

        #region InitGridView 관련 이벤트 처리
        /// <summary>
        /// Passes resultGridView to the view model, which fills it from the table; any exception is
        /// logged rather than thrown to the caller.
        /// </summary>
        public void InitGridView(string[] columnVisualNames, DataTable totalAttrInfo)
        {
            try
            {
                (this.Resources["viewModel"] as AttributeDetailViewViewModel).InitGridView(resultGridView, columnVisualNames, totalAttrInfo);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("AttributeDetailViewWindow_InitGridView", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion

        #region SetDataGridView 관련 이벤트 처리
        /// <summary>
        /// The header text is used as the sort property path, so rows are only ordered when that
        /// text names a field of the bound items.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(resultGridView.ItemsSource);

            // Clearing first keeps at most one sort key, so each header click replaces the
            // previous ordering instead of adding to it.
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);

            dataView.SortDescriptions.Add(sd);
            // Re-applies the new sort description to the rows now shown.
            dataView.Refresh();
        }
        #endregion
        #region SearchWordText 관련 처리

        public void SetSearchWordTextWidth(double value)
        {
            // Adds the delta to column 1's current width and stores the result in pixels: a width
            // of 200 and a value of 50 give 250, and a negative value narrows the column.
            this.gMain.ColumnDefinitions[1].Width = new GridLength(this.gMain.ColumnDefinitions[1].Width.Value + value);
        }
        #endregion

        #region TotalListView 관련 이벤트 처리
        public void MouseDoubleClickOnListView(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicks whose source is a Run are ignored. Otherwise text is inserted only when
                // the source is a TextBlock inside a row presenter, so clicks on headers or empty
                // space do nothing.
                if (!(e.OriginalSource is System.Windows.Documents.Run))
                {
                    GridViewRowPresenter rowPresenter = (e.OriginalSource as DependencyObject).GetVisualAncestor<GridViewRowPresenter>();
                    if (rowPresenter != null)
                        if (e.OriginalSource is TextBlock) EditorManager.Instance.InsertText((e.OriginalSource as TextBlock).Text);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("AttributeDetailViewWindow_MouseDoubleClickOnListView", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion

        #region 컬럼 헤더 정렬 관련 이벤트 처리
        private void resultGridView_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction;

            if (headerClicked != null)
            {
                // Padding headers fill the space to the right of the last column and have no
                // column to sort.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    // A new header always starts ascending; clicking the same header again flips
                    // the direction, e.g. A then A then A gives ascending, descending, ascending.
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }

                    string header = headerClicked.Column.Header as string;
                    Sort(header, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Only one header shows an arrow; the one clicked before loses its template
                    // when a different column is sorted.
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }
        #endregion
        #region SetLanguage 관련 이벤트 처리
        /// <summary>
        /// Updates both the view model texts and the context menu kept in the window resources.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (this.Resources["viewModel"] as AttributeDetailViewViewModel).SetLanguage(langDict);
            (this.Resources["baseContextMenu"] as BaseContextMenu).SetLanguage(langDict);
        }
        #endregion
    }
}
