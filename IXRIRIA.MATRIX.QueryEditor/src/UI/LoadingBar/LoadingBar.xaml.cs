/*
 * User control with no code of its own; the constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX.QueryEditor.UI.LoadingBar {
    public partial class LoadingBar : UserControl {

        public LoadingBar() {
            InitializeComponent();
        }

    }
}
