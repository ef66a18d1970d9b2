using System;
using System.Threading;
using System.Windows.Forms;

namespace IXRIRIA.Service.Core.UI
{
    /// <summary>
    /// A hidden form with a UI thread of its own: its window is made on that thread, which runs a message loop
    /// until the form is closed, so work handed to BeginInvoke runs there while the caller's thread stays free.
    /// </summary>
    public class frmUIThread : Form
    {
        public frmUIThread()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Size = new System.Drawing.Size(1, 1);
            // Set before the window exists, as its users set them: changing them later would remake the window on their thread.
            this.ShowInTaskbar = false;
            this.Opacity = 0;

            var created = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                this.CreateHandle();
                created.Set();
                Application.Run();
            });
            thread.Name = "frmUIThread";
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            created.WaitOne();
        }

        protected override void SetVisibleCore(bool value)
        {
            if (this.InvokeRequired) this.Invoke(new Action(() => base.SetVisibleCore(value)));
            else base.SetVisibleCore(value);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Application.ExitThread();
        }
    }
}
