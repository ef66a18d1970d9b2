/*
 * ListBox subclass for the left navigation menu that uses its own default style.
 */
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// 左侧按钮导航菜单
    /// </summary>
    public class NavigationBar : ListBox
    {        

        static NavigationBar()
        {
            // Makes WPF look up the default template in theme resources keyed by NavigationBar
            // instead of reusing the ListBox style.
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationBar), new System.Windows.FrameworkPropertyMetadata(typeof(NavigationBar)));
        }
    }
}
