using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    /// <summary>
    /// Refresh and location move are enabled once the dataset has an output location in the sheet.
    /// </summary>
    public class DatasetContextMenuEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// "Change database" is shown for query datasets (a meta dataset has no connection of its own).
    /// </summary>
    public class DatasetContextMenuVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is enDataType && (enDataType)value == enDataType.Query ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// "Data only" is shown for datasets written as a query table.
    /// </summary>
    public class DataOnlyContextMenuVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is enOutputType && (enOutputType)value == enOutputType.Query ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
