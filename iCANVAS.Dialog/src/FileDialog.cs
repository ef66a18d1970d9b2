using System;
using System.Windows;

namespace iCANVAS.Dialog
{
    /// <summary>
    /// Entry point of the repository file dialog: sets the dialog type and filter in
    /// DialogSetting, shows Main as a modal window at its saved size, and returns the chosen file,
    /// or null when the user cancels.
    /// </summary>
    public static class FileDialog
    {
        public static FileDialogResult ShowOpenFileDialog(string filter)
        {
            return ShowFileDialog(enDialogType.Open, filter, ResourceManager.getLanguage("OpenDialogHeader", "Open"), null);
        }

        public static FileDialogResult ShowSaveFileDialog(string filter)
        {
            return ShowFileDialog(enDialogType.Save, filter, ResourceManager.getLanguage("SaveDialogHeader", "Save"), null);
        }

        public static FileDialogResult ShowSaveAsFileDialog(string filter)
        {
            return ShowFileDialog(enDialogType.Save, filter, ResourceManager.getLanguage("SaveAsDialogHeader", "Save As"), null);
        }

        public static FileDialogResult ShowNewFileDialog(string filter, double width, double height, bool topmost, string title)
        {
            if (string.IsNullOrEmpty(title)) title = ResourceManager.getLanguage("NewDialogHeader", "New");
            return ShowFileDialog(enDialogType.New, filter, title, (Main dlg) =>
            {
                dlg.Width = width;
                dlg.Height = height;
                dlg.Topmost = topmost;
            });
        }

        private static FileDialogResult ShowFileDialog(enDialogType type, string filter, string title, Action<Main> setup)
        {
            DialogSetting.DialogType = type;
            DialogSetting.Filter = filter;

            Main dlg = new Main();
            dlg.Title = title;
            try
            {
                System.Drawing.Rectangle rect = DialogSetting.GetDialogWindowSize();
                if (rect.Width > 0)
                {
                    dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                    dlg.Left = rect.X;
                    dlg.Top = rect.Y;
                    dlg.Width = rect.Width;
                    dlg.Height = rect.Height;
                }
                if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                    dlg.Owner = Application.Current.MainWindow;
                setWindowIcon(dlg);
                if (setup != null) setup(dlg);

                return dlg.ShowDialog() == true ? dlg.DialogResultInfo : null;
            }
            finally
            {
                dlg.Dispose();
            }
        }

        /// <summary>
        /// Gives a dialog window the icon of its owner, or of the application's main window.
        /// </summary>
        public static void setWindowIcon(Window win)
        {
            Window owner = win.Owner;
            if (owner == null && Application.Current != null) owner = Application.Current.MainWindow;
            if (owner != null && owner != win && owner.Icon != null) win.Icon = owner.Icon;
        }
    }
}
