/*
 * Loading panel whose displayed message can be read or changed from code.
 */
using System.Windows.Controls;

namespace IXRIRIA.MATRIX.QueryEditor.UI.LoadingBar {
    /// <summary>
    /// Interaction logic for LookupQueryLoadingPanel.xaml
    /// </summary>
    public partial class LookupQueryLoadingPanel : UserControl {

        /// <summary>
        /// Passes straight through to tboxLoadingMessage.Text, so the control keeps no separate
        /// copy of the message.
        /// </summary>
        public string LoadingMessage {
            get { return tboxLoadingMessage.Text; }
            set { tboxLoadingMessage.Text = value; }
        }

        public LookupQueryLoadingPanel() {
            InitializeComponent();
        }

    }
}
