/*
 * Maps a file extension string from a binding to an icon image: text, CSV and Excel extensions get
 * their own packaged icons, and every other value gets a generic file image. The conversion is
 * one-way, and ConvertBack throws.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IXRIRIA.MATRIX6.DesignerModule.DownloadFile.Converter
{
    public class FileImageConverter : IValueConverter
    {
        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            ImageSource isConvertionResult = null;

            try
            {
                // The value must be a string or null. Null falls to the default icon, while a
                // non-string value causes a cast exception that is logged and yields a null image.
                // Matching is case-sensitive, so ".XLSX" gets the generic image.
                switch((string)o)
                {
                    case ".txt":
                        isConvertionResult = new BitmapImage(new Uri(@"pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/text_doc.ico"));
                        break;
                    case ".csv":
                        isConvertionResult = new BitmapImage(new Uri(@"pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/excel_csv.ico"));
                        break;
                    case ".xlsx":
                    case ".xlsb":
                    case ".xls":
                        isConvertionResult = new BitmapImage(new Uri(@"pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/excel.ico"));
                        break;
                    default:
                        // ".mtsd" and any other unlisted extension end up here.
                        isConvertionResult = new BitmapImage(new Uri(@"pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/etcfile.png"));
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, $"DownloadFile::FileImageConverter Fail : {ex.ToString()}");
            }

            return isConvertionResult;
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
