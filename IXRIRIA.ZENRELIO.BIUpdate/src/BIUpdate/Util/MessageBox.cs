using System.Windows;

namespace IXRIRIA.ZENRELIO.BIUpdate.Util
{
    /// <summary>
    /// The updater's message boxes; the details text follows the caption lblDetails.
    /// </summary>
    public static class MessageBox
    {
        public static string lblDetails = "Details";

        public static void ShowWarning(string message, string details)
        {
            if (!string.IsNullOrEmpty(details))
                message = string.Format("{0}\r\n\r\n{1}:\r\n{2}", message, lblDetails, details);
            System.Windows.MessageBox.Show(message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowQuestion(Window owner, string title, string message, bool defaultYes, MessageBoxOptions options)
        {
            MessageBoxResult defaultResult = defaultYes ? MessageBoxResult.Yes : MessageBoxResult.No;
            if (owner == null)
                return System.Windows.MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question, defaultResult, options);
            return System.Windows.MessageBox.Show(owner, message, title, MessageBoxButton.YesNo, MessageBoxImage.Question, defaultResult, options);
        }
    }
}
