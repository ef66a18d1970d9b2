/*
 * Provides a borderless WinForms form, kept off the taskbar, that is laid translucently over a WPF
 * window to cover it. The constructor shows it once at zero opacity and then hides it, so the
 * native form exists before ShowWindow is first called. ShowWindow converts the WPF window's
 * device-independent bounds to device pixels and raises the opacity to 0.15, and HideWindow
 * reverses that.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.DesignerModule.Progress
{
    public class DisableWindow : Form
    {
        private IContainer components = null;

        public DisableWindow()
        {
            this.InitializeComponent();
            this.Opacity = 0;
            // Show creates the native window; setting Visible to false right after keeps it off
            // screen until ShowWindow.
            this.Show();
            this.Visible = false;
        }

        public void ShowWindow(System.Windows.Window win)
        {
            this.Opacity = 0;
            // Factors of 1 leave the coordinates unchanged when the window has no presentation
            // source yet.
            double scaleX = 1, scaleY = 1;
            var source = System.Windows.PresentationSource.FromVisual(win);
            if (source != null && source.CompositionTarget != null)
            {
                var toDevice = source.CompositionTarget.TransformToDevice;
                // At 150% display scaling M11 is 1.5, so Left 100 and Width 800 become 150 and
                // 1200 device pixels.
                scaleX = toDevice.M11;
                scaleY = toDevice.M22;
            }
            this.Left = (int)(win.Left * scaleX);
            this.Top = (int)(win.Top * scaleY);
            this.Width = (int)(win.Width * scaleX);
            this.Height = (int)(win.Height * scaleY);
            // Opacity stays at 0 while the bounds change and is raised only once they are set.
            this.Opacity = 0.15;
            this.Visible = true;
        }

        public void HideWindow()
        {
            this.Opacity = 0;
            this.Visible = false;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams baseParams = base.CreateParams;

                // The tool window style also keeps the form out of the Alt+Tab list.
                baseParams.ExStyle |= 0x80;    // WS_EX_TOOLWINDOW


                return baseParams;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // DisableWindow
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 224);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DisableWindow";
            this.Opacity = 0.15;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "BackEmptyWindow";
            this.TransparencyKey = System.Drawing.Color.DimGray;
            this.ResumeLayout(false);
        }
    }
}
