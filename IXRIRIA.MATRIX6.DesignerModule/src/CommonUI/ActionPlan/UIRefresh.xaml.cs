/*
 * Code-behind for another WPF user control with no logic of its own; constructing it just loads
 * the XAML-defined layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    /// <summary>
    /// UIRefresh.xaml 的交互逻辑
    /// </summary>
    public partial class UIRefresh : UserControl
    {
        public UIRefresh()
        {
            InitializeComponent();
        }
    }
}
