using System.Drawing;
using System.Windows.Forms;
using IxriRia.Meta.Util;

namespace IxriRia.Meta.Base
{
    /// <summary>
    /// The designer's progress window: the status text of a resource key, the current of total count, and a
    /// Cancel button (when the user may cancel) that sets Canceled and, with DirectCoreCancel, cancels the
    /// core requests at once.
    /// </summary>
    public class ProgressBar
    {
        private readonly BaseGlobal FGlobal;
        private Form FForm;
        private Label FStatus;
        private System.Windows.Forms.ProgressBar FBar;
        private Button FCancel;

        public ProgressBar(BaseGlobal global)
        {
            FGlobal = global;
        }

        public MatrixCoreLib.ConnectionClass CoreConnection { get; set; }
        public bool Canceled { get; private set; }
        public bool DirectCoreCancel { get; set; }

        public bool EnableUserCancel
        {
            get { return Window.Controls.Contains(FCancel) && FCancel.Enabled; }
            set { Window.Refresh(); FCancel.Enabled = value; }
        }

        private Form Window
        {
            get
            {
                if (FForm == null)
                {
                    FStatus = new Label { Location = new Point(12, 12), Size = new Size(316, 20) };
                    FBar = new System.Windows.Forms.ProgressBar { Location = new Point(12, 36), Size = new Size(316, 18) };
                    FCancel = new Button { Text = "Cancel", Location = new Point(253, 62), Enabled = false };
                    FCancel.Click += (s, e) =>
                    {
                        Canceled = true;
                        if (DirectCoreCancel && CoreConnection != null) CoreConnection.CancelAll();
                    };
                    FForm = new Form
                    {
                        Text = MsgBox.MSG_TITLE_INFO, ClientSize = new Size(340, 96), FormBorderStyle = FormBorderStyle.FixedDialog,
                        ControlBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen
                    };
                    FForm.Controls.AddRange(new Control[] { FStatus, FBar, FCancel });
                }
                return FForm;
            }
        }

        public void ShowProgressBar(object owner)
        {
            ShowProgressBar(owner, null);
        }

        public void ShowProgressBar(object owner, object tag)
        {
            Canceled = false;
            DirectCoreCancel = false;
            Window.Refresh();
            FCancel.Enabled = false;
            FBar.Style = ProgressBarStyle.Marquee;
            if (!FForm.Visible) FForm.Show(owner as IWin32Window);
        }

        public void HideProgressBar()
        {
            if (FForm != null) FForm.Hide();
        }

        /// <summary>Shows the text of a resource key (STATUS_*), formatted with the arguments given.</summary>
        public void SetProgressStatus(string key, params object[] args)
        {
            Window.Text = MsgBox.MSG_TITLE_INFO;
            string text = FGlobal.ReourceHelper.GetString(key, key);
            FStatus.Text = args.Length == 0 ? text : string.Format(text, args);
            Application.DoEvents();
        }

        public void SetCurrentOfTotal(int current, int total)
        {
            Window.Refresh();
            FBar.Style = ProgressBarStyle.Continuous;
            FBar.Maximum = total < 1 ? 1 : total;
            FBar.Value = current < 0 ? 0 : current > FBar.Maximum ? FBar.Maximum : current;
            Application.DoEvents();
        }
    }
}
