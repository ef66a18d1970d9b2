using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    /// <summary>The designer's message boxes (WPF) with the information icon and an OK button.</summary>
    public static class MessageBox
    {
        /// <summary>Shows message; topMost puts the box on the default desktop above other windows.</summary>
        public static MessageBoxResult ShowInformation(string message, string caption = "", bool topMost = false, MessageBoxOptions options = MessageBoxOptions.None)
        {
            if (topMost) options |= MessageBoxOptions.DefaultDesktopOnly;
            return System.Windows.MessageBox.Show(message, caption ?? "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, options);
        }
    }
}
