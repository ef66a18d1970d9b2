/*
 * Converts a download file state into a boolean for a progress bar binding: true while preparing
 * or in the Prepare state, false in the other listed states. It groups states the same way as
 * ControlVisibleConverter, giving true exactly where that converter collapses.
 */
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System;
using System.Windows.Data;

namespace IXRIRIA.MATRIX6.DesignerModule.DownloadWindow.Converter
{
    public class ProgressbarStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isEnable = true;
            DownloadFileState fs = DownloadFileState.Preparing;
            // A null or non-state value keeps the Preparing default and so yields true.
            if (value is DownloadFileState) fs = (DownloadFileState)value;

            switch (fs)
            {
                case DownloadFileState.Preparing:
                case DownloadFileState.Prepare:
                    isEnable = true;
                    break;

                case DownloadFileState.Downloading:
                case DownloadFileState.PrepareCompleted:
                case DownloadFileState.DownloadCompleted:
                    isEnable = false;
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
