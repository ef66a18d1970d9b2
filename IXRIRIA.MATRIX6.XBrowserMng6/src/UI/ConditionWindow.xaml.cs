/*
 * Code-behind for a WPF window whose constructor only loads its XAML-defined content.
 */
using System.Windows;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// ConditionWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ConditionWindow : Window
    {
        public ConditionWindow()
        {
            InitializeComponent();
        }
    }
}
