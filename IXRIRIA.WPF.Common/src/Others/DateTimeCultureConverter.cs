using System;
using System.Globalization;
using System.Windows.Data;

namespace IXRIRIA.WPF.Common.Others
{
    /// <summary>
    /// Shows a stored date text (written in en-US, as QueryHistoryManager does) in the UI culture's general date format; text that is no date stays as it is.
    /// </summary>
    public class DateTimeCultureConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            string text = value as string;
            if (text != null && DateTime.TryParse(text, new CultureInfo("en-US"), DateTimeStyles.None, out date))
                return date.ToString("G", CultureInfo.CurrentCulture);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
