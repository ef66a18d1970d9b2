/*
 * Turns a tree level into a left margin of 19 units per level, so level 2 gives a left margin of
 * 38.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace IXRIRIA.WPF.Common.Others
{
    public class LevelToIndentConverter : IValueConverter
    {        
        private const double indetSize = 19;

        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // o must be a boxed int, because the unboxing cast throws for any other type.
            return new Thickness((int)o * LevelToIndentConverter.indetSize, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
