/*
 * Code-behind for the schema browser panel: it forwards language, width, binding and search calls
 * to the SchemaPanelViewModel held in its resources, and itself handles only selection and pointer
 * events on the tree list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.ViewModels;
using IXRIRIA.WPF.Common.Views.SubForms;
using IXRIRIA.WPF.Common.Views;

namespace IXRIRIA.WPF.QueryEditor.Views
{
    /// <summary>
    /// SchemaPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SchemaPanel : UserControl, ILanguageControl
    {
        /// <summary>
        /// Column headers are set by index, so the gvcc collection must hold at least two columns
        /// and the dictionary must contain both keys.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as SchemaPanelViewModel).SetLanguage(langDict);

            (Resources["baseContextMenu"] as BaseContextMenu).SetLanguage(langDict);

            (Resources["gvcc"] as GridViewColumnCollection)[0].Header = langDict["qetxtSPColumn1"].ToString();
            (Resources["gvcc"] as GridViewColumnCollection)[1].Header = langDict["qetxtSPColumn2"].ToString();
        }

        public GridLength PanelLength
        {
            get { return (Resources["viewModel"] as SchemaPanelViewModel).PanelLength; }
            set { (Resources["viewModel"] as SchemaPanelViewModel).PanelLength = value; }
        }

        public Dictionary<string, SchemaInfo> SchemaInfoList
        {
            get { return (Resources["viewModel"] as SchemaPanelViewModel).SchemaInfoList; }
        }

        public SchemaPanel()
        {
            InitializeComponent();
        }

        public void BindSchemaPanel()
        {
            (Resources["viewModel"] as SchemaPanelViewModel).BindSchemaPanel();
        }

        public void ChangeShcemaPanelWidth(bool isExpand)
        {
            (Resources["viewModel"] as SchemaPanelViewModel).ChangeShcemaPanelWidth(this, isExpand);
        }

        private void ChangedSelectionItem(object sender, SelectionChangedEventArgs e)
        {
            // The shared table list is emptied on every selection change, including one that only
            // removes items; the view model is notified only when something was added.
            if (EditorManager.Instance.TableList != null)
                EditorManager.Instance.TableList.Clear();

            if (e.AddedItems.Count > 0)
                (Resources["viewModel"] as SchemaPanelViewModel).ChangedSelectionItem();
        }

        private void ClickOnSearchButton(object sender, RoutedEventArgs e)
        {
            // The button is disabled before the search is handed to the view model; this handler
            // never enables it again.
            btnSearch.IsEnabled = false;
            (Resources["viewModel"] as SchemaPanelViewModel).ClickOnSearchButton(tbSearchWord.Text);
        }

        private void RequestBringIntoViewInTreeListView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops the tree list from scrolling items into view on
            // its own when they are selected or focused.
            e.Handled = true;
        }

        /// <summary>
        /// A right-click first selects the item under the pointer; a handled release keeps the
        /// context menu from opening, which happens on empty space and on items EditorManager
        /// reports as having no attribute.
        /// </summary>
        private void TreeListViewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeListViewItem item =
                (e.OriginalSource as DependencyObject).GetVisualAncestor(typeof(TreeListViewItem)) as TreeListViewItem;
            if (item == null)
            {
                e.Handled = true;
                return;
            }
            item.IsSelected = true;

            if (!EditorManager.Instance.HasAttribute(item.Header as TreeListObject))
                e.Handled = true;
        }
    }
}
