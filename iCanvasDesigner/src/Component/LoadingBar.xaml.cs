using System.Windows;
using System.Windows.Controls;

namespace iCanvasDesigner.Component
{
    /// <summary>
    /// LoadingBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoadingBar : UserControl
    {
        
        public LoadingBar()
        {
            // Loads the layout from LoadingBar.xaml; without it the control stays empty.
            InitializeComponent();
        }
    }
}
