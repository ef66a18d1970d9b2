/*
 * Chooses an icon image for a file extension string, such as ".xlsx", by loading one of this
 * assembly's packed resource images. The extension must include its leading dot and match a case
 * exactly. For example, ".XLSX" or "xlsx" both fall to the generic image. A new BitmapImage is
 * created on every call, with no caching between calls.
 */
using System;
using System.Windows.Data;

namespace IXRIRIA.MATRIX6.DesignerModule.DownloadWindow.Converter
{
    public class FileImageConverter : IValueConverter
    {
        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Media.ImageSource icoImage = null;

            try
            {
                // A null value reaches the default case and gets the generic image. A non-string
                // value makes this cast throw, which the catch below turns into a logged error and
                // a null result.
                switch ((string)o)
                {
                    case ".txt":
                        icoImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/text_doc.ico"));
                        break;
                    case ".csv":
                        icoImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/excel_csv.ico"));
                        break;
                    case ".xlsx":
                    case ".xlsb":
                    case ".xls":
                        icoImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/excel.ico"));
                        break;
                    case ".ppt":
                    case ".pptx":
                        icoImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/powerpoint.ico"));
                        break;
                    // Any extension not listed, including an empty string, shows the generic file
                    // image.
                    default:
                        icoImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/etcfile.png"));
                        break;
                }
            }
            catch (Exception ex)
            {
                // If loading fails, the error is logged and icoImage stays null, so the binding
                // gets no image instead of an exception.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, string.Format("DownloadFile::FileImageConverter Fail : {0}", ex.ToString()));
            }
            return icoImage;
        }

        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
