/*
 * Serves as the Find menu's front for a FindViewModel stored in the resources under "viewModel".
 * It forwards language and status-refresh calls to that view model. Its only keyboard shortcut is
 * Ctrl+F, attached to the element that EditorManager picks for the window.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;

using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.ViewModels;


namespace IXRIRIA.WPF.QueryEditor.Views.Menus
{
    /// <summary>
    /// FindMenuItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FindMenuItem : MenuItem ,ILanguageControl, IKeyGestureControl, IStatusRefreshControl
    {
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as FindViewModel).SetLanguage(langDict);
        }

        public void BindingKeyGesture()
        {
            BindingKeyGesture(Application.Current.MainWindow);
        }

        public void BindingKeyGesture(Window window)
        {

            UIElement keyEventTarget = EditorManager.Instance.GetKeyEventTarget(window);

            // Ctrl+F is also bound by EditMenuItem, to its own SearchEditorCommand. When both
            // menus bind to the same target, that element holds two bindings for this gesture.
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as FindViewModel).SearchEditorCommand, new KeyGesture(Key.F, ModifierKeys.Control)));
        }

        public void RefreshToolBarStatus()
        {
            (Resources["viewModel"] as FindViewModel).RefreshCommandStatus();
        }

        public FindMenuItem()
        {
            InitializeComponent();
        }

        private void PreviewMouseDownOnMenuItem(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
