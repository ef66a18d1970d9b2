/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent, which loads
 * the layout and named elements defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    /// <summary>
    /// UICall.xaml 的交互逻辑
    /// </summary>
    public partial class UICall : UserControl
    {
        public UICall()
        {
            InitializeComponent();
        }
    }
}
