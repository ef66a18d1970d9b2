/*
 * Code-behind for a WPF user control that adds no behavior beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using IXRIRIA.MATRIX6.DesignerModule;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    /// <summary>
    /// UICallFunction.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UICallFunction : UserControl
    {
        public UICallFunction()
        {
            // Loads the XAML content, so named elements stay unset until this call runs.
            InitializeComponent();
        }
    }
}
