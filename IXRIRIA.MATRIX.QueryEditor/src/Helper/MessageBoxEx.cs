/*
 * Shows a message box owned by the given window, or by the application's main window when none is
 * given, using the localized editor title. It runs through that window's dispatcher with a
 * synchronous Invoke, so the caller waits for the user's answer and gets the clicked button back.
 */
using IXRIRIA.MATRIX.MultiLanguagePack; 
using System;
using System.Windows;
using System.Windows.Threading;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public class MessageBoxEx
    {
        public static MessageBoxResult Show(string message, MessageBoxButton buttonType, Window owner = null)
        {
            MessageBoxResult result = MessageBoxResult.None;

            Window mainWindow = null;
            try
            {
                if (owner == null)
                    mainWindow = Application.Current.MainWindow;
                else
                    mainWindow = owner;

                // Invoke marshals the call onto the owner's UI thread, so callers on other threads
                // can use this too. Background priority lets higher-priority queued work run
                // first.
                mainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        switch (buttonType)
                        {
                            // OK-only boxes get a warning icon and the choice types get a question
                            // icon. An error while showing is dropped and leaves the result None.
                            case MessageBoxButton.OK:
                                result = MessageBox.Show(mainWindow, message, LanguageManager.qewindowTitle, buttonType, MessageBoxImage.Warning);
                                break;
                            case MessageBoxButton.OKCancel:
                            case MessageBoxButton.YesNoCancel:
                            case MessageBoxButton.YesNo:
                                result = MessageBox.Show(mainWindow, message, LanguageManager.qewindowTitle, buttonType, MessageBoxImage.Question);
                                break;
                        }
                    }
                    catch (Exception)
                    {
                       
                    }

                }), DispatcherPriority.Background);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }
    }
}
