/*
 * Serves as the Query menu's front for a QueryViewModel held in the resources under "viewModel".
 * The constructor loads the resource and registers the view model with PartnerViewModelManager,
 * and the ViewModel property exposes it directly. Language, status-refresh and the list,
 * attribute-detail and data-preview actions are forwarded to it. BindingKeyGesture maps F5, F4 and
 * Ctrl+S onto three of its commands at the element that EditorManager chooses for a window.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Managers;

using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.ViewModels;

using IXRIRIA.WPF.QueryEditor.Views.SubForms;

namespace IXRIRIA.WPF.QueryEditor.Views.Menus
{
    /// <summary>
    /// QueryMenuItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QueryMenuItem : MenuItem ,ILanguageControl, IKeyGestureControl, IStatusRefreshControl
    {
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as QueryViewModel).SetLanguage(langDict);
            
        }

        public void BindingKeyGesture()
        {
            BindingKeyGesture(Application.Current.MainWindow);
        }

        public void BindingKeyGesture(Window window)
        {

            UIElement keyEventTarget = EditorManager.Instance.GetKeyEventTarget(window);

            // F5 and F4 carry no modifier, so the bare key press on the target triggers the
            // command.
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as QueryViewModel).DataPrevEditorCommand, new KeyGesture(Key.F5)));

            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as QueryViewModel).AttributeDetailViewEditorCommand, new KeyGesture(Key.F4)));

            // Ctrl+S is bound to ListplayEditorCommand here.
            keyEventTarget.InputBindings.Add(new KeyBinding((Resources["viewModel"] as QueryViewModel).ListplayEditorCommand, new KeyGesture(Key.S, ModifierKeys.Control)));
        }

        public void RefreshToolBarStatus()
        {
            (Resources["viewModel"] as QueryViewModel).RefreshCommandStatus();
        }

        /// <summary>
        /// Returns null rather than throwing when the resource is missing or not a QueryViewModel,
        /// so callers must check the result.
        /// </summary>
        public QueryViewModel ViewModel
        {
            get
            {
                return Resources["viewModel"] as QueryViewModel;
            }
        }


        public QueryMenuItem()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the resource exists; it registers the view model
            // for lookup through PartnerViewModelManager.
            PartnerViewModelManager.Instance.AddViewModelList((Resources["viewModel"] as QueryViewModel));

        }

        /// <summary>
        /// Passes the flag through unchanged; callers that omit it get true.
        /// </summary>
        public void ListplayEditor(bool bShowMessgeBox = true)
        {
            (Resources["viewModel"] as QueryViewModel).ListplayEditor(bShowMessgeBox);
        }
        
        public void AttributeDetailViewEditor()
        {
            (Resources["viewModel"] as QueryViewModel).AttributeDetailViewEditor();
        }

        public void DataPrevEditor()
        {
            (Resources["viewModel"] as QueryViewModel).DataPrevEditor();
        }

        private void PreviewMouseDownOnMenuItem(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
