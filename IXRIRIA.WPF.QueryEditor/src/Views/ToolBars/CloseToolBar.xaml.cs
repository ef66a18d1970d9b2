/*
 * Close toolbar whose language text comes from a FileViewModel in its resources; on load it strips
 * the standard toolbar's overflow area and border margin.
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
    /// CloseToolBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CloseToolBar : ToolBar, ILanguageControl
    {
        public CloseToolBar()
        {
            InitializeComponent();
        }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as FileViewModel).SetLanguage(langDict);
        }

        /// <summary>
        /// Looks up OverflowGrid and MainPanelBorder, two parts of the ToolBar control template, by
        /// name; each is adjusted only if the current template has it.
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
