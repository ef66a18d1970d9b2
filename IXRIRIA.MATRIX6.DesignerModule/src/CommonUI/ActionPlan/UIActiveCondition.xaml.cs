/*
 * Supplies a WPF value converter that negates a bool in both directions, so XAML can bind a
 * property to the opposite of a flag, alongside the code-behind of a user control whose
 * constructor only loads its XAML layout.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using System.Windows.Controls.Primitives;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    public class NotBoolenConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            // Unboxing needs a boxed bool, so a null or non-bool value throws instead of
            // converting.
            bool binaryValue = (bool)value;
            return !binaryValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            bool binaryValue = (bool)value;
            return !binaryValue;
        }
    }

    /// <summary>
    /// UIActiveCondition.xaml 的交互逻辑
    /// </summary>
    public partial class UIActiveCondition : UserControl
    {
        public UIActiveCondition()
        {
            InitializeComponent();
        }

        private void chkIsShow_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
