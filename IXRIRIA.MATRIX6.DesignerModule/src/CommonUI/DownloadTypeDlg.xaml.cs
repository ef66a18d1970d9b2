/*
 * Code-behind for a WPF dialog that asks how to download. The caller sets WindowStyle to hide one
 * of the two buttons, shows the dialog, then reads DownloadType after either button closes it with
 * a true result. The window title is replaced from the caption resources on load.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Controls;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using iCANVAS.Dialog;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Forms.Integration;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI
{
    /// <summary>
    /// DownloadTypeDlg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DownloadTypeDlg : Window
    {
        /// <summary>
        /// Write-only. OpenStyle hides the save-locally button, and any other value, including
        /// SaveStyle, hides the open button.
        /// </summary>
        public DownloadWindowStyle WindowStyle
        {
            set
            {
                if (value == DownloadWindowStyle.OpenStyle)
                {
                    btnSaveLocal.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnOpen.Visibility = Visibility.Collapsed;
                }
            }
        }

        public DownloadType DownloadType { get; set; }
        

        public DownloadTypeDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both buttons share this handler and are told apart by control name. Any sender closes
        /// the dialog with DialogResult true, and an unrecognised name leaves DownloadType
        /// unchanged.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (null != btn)
            {
                switch (btn.Name)
                {
                    case "btnOpen":
                        DownloadType = Common.DownloadType.Export;
                        break;
                    case "btnSaveLocal":
                        DownloadType = Common.DownloadType.LocalSaveAs;
                        break;
                }
            }
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CaptionManager capman = CaptionManager.Instance;

            Title = capman.GetXmlCaption("title_download", Title);
        }
    }
}
