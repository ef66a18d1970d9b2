using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// An item of a TreeListView; Level is its depth in the tree (0 at the root).
    /// </summary>
    public class TreeListViewItem : TreeViewItem
    {
        public int Level
        {
            get
            {
                TreeListViewItem parent = ItemsControl.ItemsControlFromItemContainer(this) as TreeListViewItem;
                return parent == null ? 0 : parent.Level + 1;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }
}
