/*
 * ListBoxItem for the navigation bar; the string constructor shows the given name as the item's
 * content.
 */
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    public class NavigationBarItem : ListBoxItem
    {
        public NavigationBarItem()
        {
        }

        public NavigationBarItem(string name)
        {
            this.Content = name;
        }
    }
}
