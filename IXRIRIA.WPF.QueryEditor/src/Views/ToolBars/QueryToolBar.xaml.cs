/*
 * Query toolbar backed by a QueryViewModel in its resources, registered with
 * PartnerViewModelManager when constructed. Language and status calls go to that view model, while
 * the tree-diagram button acts on the edit toolbar's view model instead.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.ViewModels;

namespace IXRIRIA.WPF.QueryEditor.Views.ToolBars
{
    /// <summary>
    /// QueryToolBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QueryToolBar : ToolBar, ILanguageControl, IStatusRefreshControl
    {
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as QueryViewModel).SetLanguage(langDict);
        }

        public void RefreshToolBarStatus()
        {
            (Resources["viewModel"] as QueryViewModel).RefreshCommandStatus();
        }

        public QueryToolBar()
        {
            InitializeComponent();

            // Registered right after InitializeComponent, since the resource exists only once the
            // XAML has loaded.
            PartnerViewModelManager.Instance.AddViewModelList(Resources["viewModel"] as QueryViewModel);
        }

        /// <summary>
        /// Collapses the template's overflow part and zeroes the main border's margin, each only if
        /// present.
        /// </summary>
        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;
            FrameworkElement overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
                overflowGrid.Visibility = Visibility.Collapsed;

            FrameworkElement mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
                mainPanelBorder.Margin = new Thickness(0);
        }

        /// <summary>
        /// Runs the tree-diagram command of the edit toolbar's EditViewModel, reached through
        /// EditorManager's main frame, so both toolbars share one command; the main frame must
        /// exist when the button is clicked.
        /// </summary>
        private void ClickTreeDiagramToolBar(object sender, RoutedEventArgs e)
        {
            (EditorManager.Instance.MainFrame.menuToolBar.tbEdit.Resources["viewModel"] as EditViewModel).TreeDiagramEditorCommand.Execute(null);
        }
    }
}
