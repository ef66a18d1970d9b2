using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Progress form of the view model (a marquee bar while a long task runs).
    /// </summary>
    public class frmProgress : Form
    {
        public frmProgress()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Width = 300;
            Height = 60;
            Controls.Add(new ProgressBar { Dock = DockStyle.Fill, Style = ProgressBarStyle.Marquee });
        }
    }
}
