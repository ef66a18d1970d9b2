/*
 * WPF value converters that bindings use to turn an enDataType or enOutputType value, or a
 * selected SimpleDataset, into an icon, a Visibility or an enabled flag. Each converter stands
 * alone and shares no state. DatasetIconConverter renders resource bitmaps into PNG-backed images,
 * while the rest pass through or compare enum values.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IXRIRIA.MATRIX.QueryEditor.Properties;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{

    public class DatasetIconConverter : IValueConverter
    {
        private ImageSource BitmapToImageSource(Bitmap bitmap)
        {
            // The bitmap is encoded as PNG into a memory stream and loaded with OnLoad caching,
            // which reads the whole stream during EndInit. Any failure returns null instead of
            // throwing.
            BitmapImage bitmapimage = null;
            try
            {
                MemoryStream stream = new MemoryStream();
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = stream;
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();
            }
            catch { }
            return bitmapimage;
        }

        public object Convert(object o, Type type, object parameter, CultureInfo culture)
        {
            ImageSource imageSource = null;

            // o must be a boxed enDataType. Only Dataset and KDSCard get an icon; every other
            // value returns null.
            switch ((enDataType)o)
            {
                case enDataType.Dataset:
                    imageSource = BitmapToImageSource(Resources.icon_ds);
					break;

				case enDataType.KDSCard:
                    imageSource = BitmapToImageSource(Resources.imeta_16);
                    break;
            }

            return imageSource;
        }

        /// <summary>
        /// Icons cannot be mapped back, so a two-way binding on this converter throws.
        /// </summary>
        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class DSRefOutputTypeConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Passes the value through as an int in both directions, so the value must unbox to
			// int.
			int type = 0;
			type = (int)value;
			return type;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int type = 0;
			type = (int)value;
			return type;
		}
	}

    public class DSRefOutputLocationVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            enOutputType type = (enOutputType)value;
            // Every output type except Table shows the element. Hidden, unlike Collapsed, still
            // reserves its layout space.
            if (type != enOutputType.Table ) return System.Windows.Visibility.Visible;
            else return System.Windows.Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack applies the same mapping as Convert to the incoming value.
            enOutputType type = (enOutputType)value;
            if (type != enOutputType.Table) return System.Windows.Visibility.Visible;
            else return System.Windows.Visibility.Hidden;
        }
    }

	public class ToolbarEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, and a SimpleDataset of any other data type, leave the result false.
            bool isDataset = false;
            if (value != null) {
                // A non-null value that is not a SimpleDataset makes ds null and leaves the toolbar
                // disabled.
                SimpleDataset ds = value as SimpleDataset;
                if (ds != null && ds.DataType == enDataType.Dataset)
                {
                    isDataset = true;
                }
            }
            return isDataset;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack reports true for any non-null value, whatever its type.
            bool isConnection = false;
            if (value != null) isConnection = true;
            return isConnection;
        }
    }

    public class SpliterVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Windows.Visibility visibleState = System.Windows.Visibility.Visible;
            // A null or non-SimpleDataset value hides the element, as do KDSCard and Client
            // datasets; every other data type shows it.
            SimpleDataset ds = value as SimpleDataset;

            if (ds != null){
                enDataType dt= ds.DataType;
                if((dt == enDataType.KDSCard) || (dt == enDataType.Client)) visibleState = System.Windows.Visibility.Hidden;
            }
            else
            {
                visibleState = System.Windows.Visibility.Hidden;
            }

            return visibleState;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class DataOnlyVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a boxed enDataType. Only Dataset is visible, and ConvertBack repeats
            // this same mapping.
            enDataType dt = (enDataType)value;
            if(dt == enDataType.Dataset) return System.Windows.Visibility.Visible;
            else return System.Windows.Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            enDataType dt = (enDataType)value;
            if (dt == enDataType.Dataset) return System.Windows.Visibility.Visible;
            else return System.Windows.Visibility.Hidden;
        }
    }
}
