/*
 * Edit toolbar backed by an EditViewModel in its resources, which the constructor registers with
 * PartnerViewModelManager. Language, status refresh and tree-diagram state are read from or
 * forwarded to that view model, and RefreshToolBarStatusForUnRedo has an event-handler signature
 * so editor undo/redo events can call it directly.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.ViewModels;
using System;

namespace IXRIRIA.WPF.QueryEditor.Views.ToolBars
{
    /// <summary>
    /// EditToolBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EditToolBar : ToolBar, ILanguageControl, IStatusRefreshControl
    {
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as EditViewModel).SetLanguage(langDict);
        }

        public void RefreshToolBarStatus()
        {
            (Resources["viewModel"] as EditViewModel).RefreshCommandStatus();
        }

        public EditToolBar()
        {
            InitializeComponent();
            // Registration happens once per toolbar instance, right after InitializeComponent has
            // created the resource.
            PartnerViewModelManager.Instance.AddViewModelList(Resources["viewModel"] as EditViewModel);
        }

        public bool IsCheckTreeDiagram
        {
            get { return (Resources["viewModel"] as EditViewModel).IsCheckTreeDiagram; }
        }

        /// <summary>
        /// Same template trimming as the other toolbars: hides the overflow part and removes the
        /// border margin when those parts exist.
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
        /// The sender and event arguments are ignored; the call is forwarded to the view model's
        /// undo/redo refresh.
        /// </summary>
        public void RefreshToolBarStatusForUnRedo(object sender, EventArgs e)
        {
            (Resources["viewModel"] as EditViewModel).RefreshToolBarStatusForUnRedo();
        }
    }
}
