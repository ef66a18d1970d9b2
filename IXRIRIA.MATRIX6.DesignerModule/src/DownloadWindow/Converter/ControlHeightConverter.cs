/*
 * Maps a download window style to a height, 40 for save style and 0 for open style, giving back
 * either a GridLength or a double to suit the binding target.
 */
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using System;
using System.Windows;
using System.Windows.Data;

namespace IXRIRIA.MATRIX6.DesignerModule.DownloadWindow.Converter
{
    public class ControlHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int height = 0;
            // A null or non-style value counts as SaveStyle and so yields 40.
            DownloadWindowStyle dws = DownloadWindowStyle.SaveStyle;
            if (value is DownloadWindowStyle) dws = (DownloadWindowStyle)value;

            if(dws == DownloadWindowStyle.SaveStyle)
                height = 40;
            else if(dws == DownloadWindowStyle.OpenStyle)
                height = 0;
            // Returns a GridLength for a grid length target, otherwise a double.
            if (targetType == typeof(GridLength)) return new GridLength(height);
            // For any other target type the number is returned boxed as a double, such as 40.0 for
            // save style; a style that is neither listed value gives 0.0.
            return (double)height;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    
}
