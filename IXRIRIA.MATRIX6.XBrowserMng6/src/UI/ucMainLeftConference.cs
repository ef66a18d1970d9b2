using System;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// The left area of a conference (skin "cs/"): the tree of the conference item (UCLeftContainer.InitLeftConferenceTree);
    /// a selected report or page opens in the window.
    /// </summary>
    public partial class ucMainLeftConference : LeftControlBase
    {
        private readonly TreeView _tree = new TreeView { BorderThickness = new Thickness(0) };

        public ucMainLeftConference()
        {
            Content = _tree;
            _tree.SelectedItemChanged += Tree_SelectedItemChanged;
        }

        public void InitTreeControl(ShellItem item)
        {
            _tree.Items.Clear();
            if (item != null) _tree.Items.Add(CreateNode(item));
        }

        private static TreeViewItem CreateNode(ShellItem item)
        {
            TreeViewItem node = new TreeViewItem { Header = item.Name, Tag = item, IsExpanded = true };
            if (item.Childs != null)
                foreach (ShellItem child in item.Childs)
                    node.Items.Add(CreateNode(child));
            return node;
        }

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                TreeViewItem node = e.NewValue as TreeViewItem;
                WidgetModel model = DataContext as WidgetModel;
                ShellItem item = node == null ? null : node.Tag as ShellItem;
                if (item != null && model != null && item.ItemType != enResourceType.resFolder)
                    model._vm.ActiveWindow.OpenFileItem(item);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
