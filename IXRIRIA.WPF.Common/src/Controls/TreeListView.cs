using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// A tree whose items are TreeListViewItems (LevelToIndentConverter indents them by Level).
    /// </summary>
    public class TreeListView : TreeView
    {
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
