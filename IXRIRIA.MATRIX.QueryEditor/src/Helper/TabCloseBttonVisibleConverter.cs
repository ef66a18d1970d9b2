/*
 * One-way binding converter that shows a tab's close button only when the bound value is true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public class TabCloseBttonVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            System.Windows.Visibility result = System.Windows.Visibility.Hidden;
            bool input = false;
            // Null or a non-bool value counts as false. Hidden keeps the button's layout space,
            // unlike Collapsed, so the tab header does not change size.
            if (value is bool)
                input = (bool)value;

            if (input)
                result = System.Windows.Visibility.Visible;
            else
                result = System.Windows.Visibility.Hidden;

            return result;
        }
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
