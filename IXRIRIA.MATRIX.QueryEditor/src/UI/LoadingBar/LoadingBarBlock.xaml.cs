/*
 * User control whose code-behind only loads its XAML markup in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace IXRIRIA.MATRIX.QueryEditor.UI.LoadingBar {
    public partial class LoadingBarBlock : UserControl {

        public LoadingBarBlock() {
            // InitializeComponent must run before any named element from the markup is used.
            InitializeComponent();
        }

    }
}
