/*
 * Splash window that only binds the given progress view model as its DataContext, so its content
 * comes from bindings to that model.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.Progress
{
    /// <summary>
    /// SplashWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SplashWindow : Window
    {
        #region private member
        private ProgressWindowViewModel _viewModel = null;
        #endregion

        public SplashWindow(ProgressWindowViewModel viewModel)
        {
            InitializeComponent();

            _viewModel = viewModel;
            this.DataContext = _viewModel;
        }
    }
}
