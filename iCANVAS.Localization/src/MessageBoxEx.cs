/*
 * Shows message boxes and error dialogs whose text is localized through LocalizationHelper,
 * treating each message, title and caption argument as a resource key that falls back to itself.
 * Error codes are decoded by prefix: the first five characters choose the title key and, with
 * "_MSG" added, the message key. The first seven choose a category entry, and the whole code is
 * shown. The Error overloads use a plain MessageBox when there is no detail or exception and an
 * ErrorDialog with a detail pane otherwise. DialogOwnerWindow becomes that dialog's owner where
 * the code assigns it.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace iCANVAS.Localization
{
    /// <summary>
    /// WPF MessageBox Class.
    /// This class wraps WPF MessageBox.
    /// </summary>
    public static class MessageBoxEx
    {

        /// <summary>
        /// Example: code "ABCDE0199" looks up "ABCDE_MSG" for the text, falling back to message,
        /// and "ABCDE01" for the category, falling back to empty. It then fills the format as {0}
        /// text, {1} category and {2} full code. A code under seven characters returns message
        /// unchanged.
        /// </summary>
        public static string getErrorMessageFromCode(string errorCode, string message)
        {
            if (string.IsNullOrEmpty(errorCode)) return message;
            else if (errorCode.Length < 7) return message;

            // The built-in format applies only when the resource set lacks ERROR_MESSAGE_FMT. A
            // replacement may use indices 0 to 2; a higher index makes string.Format throw
            // FormatException.
            string format = LocalizationHelper.getString("ERROR_MESSAGE_FMT", "{0}\n\n구   분 : {1}\n오류 코드 : {2}");

            string msgCode = errorCode.Substring(0, 5) + "_MSG";

            return string.Format(format, LocalizationHelper.getString(msgCode, message),
                LocalizationHelper.getString(errorCode.Substring(0, 7), ""),
                errorCode);
        }

        /// <summary>
        /// Uses the same seven-character minimum as the message. The title key is the
        /// five-character prefix, falling back to the localized ERROR_TITLE.
        /// </summary>
        public static string getErrorTitleFromCode(string errorCode)
        {
            string defValue = LocalizationHelper.getString("ERROR_TITLE", "Error");

            if (string.IsNullOrEmpty(errorCode)) return defValue;
            else if (errorCode.Length < 7) return defValue;

            return LocalizationHelper.getString(errorCode.Substring(0, 5), defValue);

        }

        /// <summary>
        /// Without detail, the box shows the decoded message and returns true whatever the user
        /// clicks. With detail, the dialog receives the raw code and decodes it itself on load.
        /// </summary>
        public static bool? Error(string errorCode, string detail)
        {
            if (string.IsNullOrEmpty(detail))
            {
                string message = getErrorMessageFromCode(errorCode, "");
                string title = getErrorTitleFromCode(errorCode);
                MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);

                return true;
            }

            ErrorDialog dlg = new ErrorDialog();
            // These sizes are overwritten in ErrorDialog's Loaded handler, which sets the height
            // to 275 with detail or 185 without, and the width to at least 350.
            dlg.Width = 300;
            dlg.Height = 180;
            dlg.ErrorCode = errorCode;
            dlg.DetailMessage = detail;
            dlg.Owner = DialogOwnerWindow;

            return dlg.ShowDialog();
        }

        /// <summary>
        /// The detail is the exception's ToString text, which carries its type, message and stack
        /// trace. A null exception goes through the string overload with empty detail, so the plain
        /// message box is shown.
        /// </summary>
        public static bool? Error(string errorCode, Exception ex)
        {
            if (ex == null)
            {
                return Error(errorCode, "");
            }

            ErrorDialog dlg = new ErrorDialog();
            dlg.Width = 300;
            dlg.Height = 180;
            dlg.ErrorCode = errorCode;
            dlg.DetailMessage = ex.ToString();
            dlg.Owner = DialogOwnerWindow;

            return dlg.ShowDialog();
        }

        /// <summary>
        /// Static and shared by every caller, and read each time a dialog is built, so changing it
        /// affects only dialogs created afterwards.
        /// </summary>
        public static Window DialogOwnerWindow { get; set; }

        /// <summary>
        /// No error code is set, so the dialog keeps this already localized title and message
        /// instead of decoding them.
        /// </summary>
        public static bool? Error(string message, string title, Exception ex)
        {
            if (ex == null)
            {
                MessageBox.Show(LocalizationHelper.getString(message, message),
                    LocalizationHelper.getString(title, title),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                return true;
            }

            ErrorDialog dlg = new ErrorDialog();
            dlg.Width = 300;
            dlg.Height = 180;
            dlg.TitleText = LocalizationHelper.getString(title, title);
            dlg.ErrorMessage = LocalizationHelper.getString(message, message);
            dlg.DetailMessage = ex.ToString();

            return dlg.ShowDialog();
        }

        /// <summary>
        /// Works like the exception overload but takes a ready-made detail string; an empty or null
        /// detail shows the plain message box instead.
        /// </summary>
        public static bool? Error(string message, string title, string detail)
        {
            if (string.IsNullOrEmpty(detail))
            {
                MessageBox.Show(LocalizationHelper.getString(message, message),
                    LocalizationHelper.getString(title, title),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return true;
            }

            ErrorDialog dlg = new ErrorDialog();
            dlg.Width = 300;
            dlg.Height = 180;
            dlg.TitleText = LocalizationHelper.getString(title, title);
            dlg.ErrorMessage = LocalizationHelper.getString(message, message);
            dlg.DetailMessage = detail;
            dlg.Owner = DialogOwnerWindow;

            return dlg.ShowDialog();
        }

        /// <summary>
        /// Shows an OK box with no caption; the result is the button chosen.
        /// </summary>
        public static MessageBoxResult Show(string message)
        {
            return MessageBox.Show(
                  LocalizationHelper.getString(message, message));
        }

        public static MessageBoxResult Show(string message, string caption)
        {
            return MessageBox.Show(
                   LocalizationHelper.getString(message, message),
                   LocalizationHelper.getString(caption, caption)
                );
        }

        /// <summary>
        /// The Question helpers differ only in the buttons offered, and the caller reads the choice
        /// from the returned MessageBoxResult.
        /// </summary>
        public static MessageBoxResult QuestionOkCancel(string message, string title)
        {
            return MessageBox.Show(LocalizationHelper.getString(message, message),
                LocalizationHelper.getString(title, title),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Question);
        }

        public static MessageBoxResult QuestionYesNo(string message, string title)
        {
            return MessageBox.Show(LocalizationHelper.getString(message, message),
                LocalizationHelper.getString(title, title),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);
        }

        public static MessageBoxResult QuestionYesNoCancel(string message, string title)
        {
            return MessageBox.Show(LocalizationHelper.getString(message, message),
                LocalizationHelper.getString(title, title),
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question);
        }

        /// <summary>
        /// Information and Warning offer only an OK button, so their result carries no real choice.
        /// </summary>
        public static MessageBoxResult Information(string message, string title)
        {
            return MessageBox.Show(LocalizationHelper.getString(message, message),
                LocalizationHelper.getString(title, title),
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }

        public static MessageBoxResult Warning(string message, string title)
        {
            return MessageBox.Show(LocalizationHelper.getString(message, message),
                LocalizationHelper.getString(title, title),
                MessageBoxButton.OK,
                MessageBoxImage.Warning);
        }

    }
}
