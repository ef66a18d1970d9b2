/*
 * Shows only the first line of a value, the text before the first CRLF. Text without a CRLF, or
 * with only bare LF breaks, passes through whole.
 */
using System;
using System.Windows.Data;

namespace IXRIRIA.WPF.Common.Others
{
    public class LineBreakConverter : IValueConverter
    {
        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("\r\n");
            return r.Split(o.ToString())[0];
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
