/*
 * Converts a download file state into a boolean for a button's enabled binding: false while
 * preparing or downloading, true in the other listed states.
 */
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System;
using System.Windows.Data;

namespace IXRIRIA.MATRIX6.DesignerModule.DownloadWindow.Converter
{
    public class ButtonEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isEnable = true;
            DownloadFileState fs = DownloadFileState.Preparing;
            // A null or non-state value keeps the Preparing default, so the button is disabled.
            if (value is DownloadFileState) fs = (DownloadFileState)value; 

            switch (fs)
            {
                case DownloadFileState.Preparing:
                case DownloadFileState.Downloading:
                    isEnable = false;
                    break;

                case DownloadFileState.Prepare:
                case DownloadFileState.PrepareCompleted:
                case DownloadFileState.DownloadCompleted:
                    isEnable = true;
                    break;

                // A state not listed above keeps the initial true.
                default: break;
            }

            return isEnable;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; binding a value back throws.
            throw new NotSupportedException();
        }
    }
}
