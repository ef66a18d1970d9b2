/*
 * Serves as the File menu's front for a FileViewModel that is stored in the resources under
 * "viewModel". Language updates, status refreshes and the New, database-connect and save actions
 * are forwarded to that view model. BindingKeyGesture adds a single Ctrl+N shortcut to the element
 * that EditorManager returns for the given window, or for the main window when none is given.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.ViewModels;

using IXRIRIA.WPF.Common.Models;

using System.Windows.Interop;
using IXRIRIA.WPF.Common.Interfaces;


namespace IXRIRIA.WPF.QueryEditor.Views.Menus
{
    /// <summary>
    /// FileMenuItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FileMenuItem : MenuItem ,ILanguageControl, IKeyGestureControl, IStatusRefreshControl
    {
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as FileViewModel).SetLanguage(langDict);
        }

        public void BindingKeyGesture()
        {
            BindingKeyGesture(Application.Current.MainWindow);
        }

        public void BindingKeyGesture(Window window)
        {

            UIElement keyEventTarget = EditorManager.Instance.GetKeyEventTarget(window);

            // Appends the binding on each call, so repeated calls leave duplicate Ctrl+N bindings
            // on the target.
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as FileViewModel).NewEditorCommand, new KeyGesture(Key.N, ModifierKeys.Control)));
        }

        public void RefreshToolBarStatus()
        {
            (Resources["viewModel"] as FileViewModel).RefreshCommandStatus();
        }

        public FileMenuItem()
        {
            InitializeComponent();

        }

        public void NewEditor()
        {
            (Resources["viewModel"] as FileViewModel).NewEditor();
        }

        /// <summary>
        /// The public name differs from the view model method it calls, DBConnectEditor.
        /// </summary>
        public void DBConnect()
        {
            (Resources["viewModel"] as FileViewModel).DBConnectEditor();
        }

        public void SaveEditor()
        {
            (Resources["viewModel"] as FileViewModel).SaveEditor();
        }

        private void PreviewMouseDownOnMenuItem(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
