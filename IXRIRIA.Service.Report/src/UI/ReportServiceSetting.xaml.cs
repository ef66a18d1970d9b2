/*
 * WPF user control whose code-behind only loads the layout declared in its XAML markup.
 */
using System.Windows.Controls;

namespace IXRIRIA.Service.Report.UI
{
    /// <summary>
    /// ReportServiceSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class ReportServiceSetting : UserControl
    {
        public ReportServiceSetting()
        {
            // Without this call the XAML-declared elements are never created and the control stays
            // empty.
            this.InitializeComponent();
        }
    }
}
