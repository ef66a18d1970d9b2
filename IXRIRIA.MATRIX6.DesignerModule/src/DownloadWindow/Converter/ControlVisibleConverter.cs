/*
 * Converts a download file state into a Visibility: collapsed while preparing or in the Prepare
 * state, visible in the other listed states. The local is named isEnable but holds a Visibility
 * value.
 */
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System;
using System.Windows;
using System.Windows.Data;

namespace IXRIRIA.MATRIX6.DesignerModule.DownloadWindow.Converter
{
    public class ControlVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility isEnable = Visibility.Visible;
            DownloadFileState fs = DownloadFileState.Preparing;
            // A null or non-state value keeps the Preparing default and so collapses the control.
            if (value is DownloadFileState) fs = (DownloadFileState)value;

            switch (fs)
            {
                case DownloadFileState.Preparing: 
                case DownloadFileState.Prepare:
                    isEnable = Visibility.Collapsed;
                    break;

                case DownloadFileState.Downloading:
                case DownloadFileState.PrepareCompleted:
                case DownloadFileState.DownloadCompleted:
                    isEnable = Visibility.Visible;
                    break;

                // A state not listed above stays Visible.
                default: break;
            }

            return isEnable;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
   
}
