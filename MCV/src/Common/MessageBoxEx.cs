using System.Windows;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace MCV.Common
{
    /// <summary>
    /// Message boxes of the condition viewer, titled with the product's message title unless a
    /// caption is given.
    /// </summary>
    public static class MessageBoxEx
    {
        public static MessageBoxResult Show(string message, string caption)
        {
            return MessageBox.Show(message, caption);
        }

        public static MessageBoxResult Error(string message)
        {
            return MessageBox.Show(message, LanguageManager.MessageTitile, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult Information(string message)
        {
            return MessageBox.Show(message, LanguageManager.MessageTitile, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult QuestionYesNo(string message)
        {
            return QuestionYesNo(message, LanguageManager.MessageTitile);
        }

        public static MessageBoxResult QuestionYesNo(string message, string caption)
        {
            return MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }
    }
}
