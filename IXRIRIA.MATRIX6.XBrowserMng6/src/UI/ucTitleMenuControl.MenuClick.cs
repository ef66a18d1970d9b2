using System.Windows;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    public partial class ucTitleMenuControl
    {
        /// <summary>A title menu button or view option: its Tag is the command the report's add-in runs.</summary>
        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            string command = ((FrameworkElement)sender).Tag as string;
            if (model != null && !string.IsNullOrEmpty(command))
                model._vm.ActiveWindow.MenuControl(command);
        }
    }
}
