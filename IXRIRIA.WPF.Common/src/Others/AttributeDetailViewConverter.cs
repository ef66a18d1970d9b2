/*
 * Replaces the text flag in one column of a bound DataView with a row icon. Rows whose flag parses
 * as true get the key icon, and all other rows get the plain attribute icon.
 */
using System;
using System.Data;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Managers;

namespace IXRIRIA.WPF.Common.Others
{
    public class AttributeDetailViewConverter : IValueConverter
    {
        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            DataView dv = o as DataView;
            // The flag column is the second entry of the shared column-name list. o must be a
            // DataView, because dv.Table is read without a check.
            string isPK = DatabaseManager.ATTRIBUTE_DETAIL_COLUMN_NAMES[1];
            foreach (DataRow row in dv.Table.Rows)
            {
                // A cell that already holds an icon is left as it is; any other cell must hold
                // text that parses as a boolean.
                if (row[isPK] is BitmapImage)
                    continue;
                if (Boolean.Parse(row[isPK].ToString()))
                    row[isPK] = new BitmapImage(new Uri("pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/pk_attribute_16.png"));
                else
                    row[isPK] = new BitmapImage(new Uri("pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/attribute_16.png"));
            }
            // Rows are changed in place in the underlying table and the same view is returned, so
            // a later pass skips rows already turned into icons.
            return o;
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
