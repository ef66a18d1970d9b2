/*
 * File toolbar that forwards language changes and command status refreshes to the FileViewModel in
 * its resources, and trims the toolbar template on load.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.ViewModels;

namespace IXRIRIA.WPF.QueryEditor.Views.ToolBars
{
    /// <summary>
    /// FileToolBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FileToolBar : ToolBar, ILanguageControl, IStatusRefreshControl
    {
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as FileViewModel).SetLanguage(langDict);
        }

        /// <summary>
        /// Reached through IStatusRefreshControl, for example when the tray-level
        /// QueryEditorMenuToolBar refreshes every toolbar.
        /// </summary>
        public void RefreshToolBarStatus()
        {
            (Resources["viewModel"] as FileViewModel).RefreshCommandStatus();
        }

        public FileToolBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OverflowGrid and MainPanelBorder are parts of the ToolBar control template; a missing
        /// part is skipped, and found ones are collapsed or given zero margin.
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
    }
}
