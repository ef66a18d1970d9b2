using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using IXRIRIA.WPF.Common.Models;

namespace IXRIRIA.WPF.Common.Others
{
    /// <summary>
    /// Turns a favourite state (GridButtonImageType) into the icon the favourite button shows.
    /// </summary>
    public class FavoritelImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string icon;
            switch (value as string)
            {
                case GridButtonImageType.Favorite: icon = "favorite_16.png"; break;
                case GridButtonImageType.Delete: icon = "favorite_delete_16.png"; break;
                case GridButtonImageType.Normal: icon = "favorite_normal_16.png"; break;
                default: return null;
            }
            return new BitmapImage(new Uri("pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/" + icon));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
