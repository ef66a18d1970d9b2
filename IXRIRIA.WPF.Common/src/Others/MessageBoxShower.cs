/*
 * Shows a modal message box owned by the main window and titled with the product name from the
 * shared query manager. OK-only boxes get a warning icon, and boxes that ask for a choice get a
 * question icon.
 */
using System;
using System.Windows;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Others;

namespace IXRIRIA.WPF.Common.Others
{
    public class MessageBoxShower
    {
        public static MessageBoxResult ShowMessageBox(String message, MessageBoxButton buttonType)
        {
            MessageBoxResult mbResult = MessageBoxResult.None;
            try
            {
                switch (buttonType)
                {
                    case MessageBoxButton.OK:
                        mbResult = MessageBox.Show(Application.Current.MainWindow, message, QueryManagerStore.Instance.QueryManager.ProductName, buttonType, MessageBoxImage.Warning);
                        break;
                    case MessageBoxButton.OKCancel:
                    case MessageBoxButton.YesNoCancel:
                    case MessageBoxButton.YesNo:
                        mbResult = MessageBox.Show(Application.Current.MainWindow, message, QueryManagerStore.Instance.QueryManager.ProductName, buttonType, MessageBoxImage.Question);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while showing is logged, and the caller then gets None, the same
                // result as if no box had appeared.
                MTXTrace.WriteLog("MessageBoxShower_ShowMessageBox", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
            return mbResult;

        }
    }
}
