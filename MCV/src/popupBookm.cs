/*
 * A Windows Forms window, centred on screen at construction, that hosts one ElementHost roughly
 * filling its 408 by 463 client area with no WPF child yet; Dispose releases the components
 * container when one exists.
 */
namespace MCV {
    public class popupBookm : System.Windows.Forms.Form {
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private System.ComponentModel.IContainer components = null;

        public popupBookm() {
            this.InitializeComponent();
            this.CenterToScreen();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Margin = new System.Windows.Forms.Padding(2);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(410, 466);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(408, 463);
            this.Controls.Add(this.elementHost1);
            this.Name = "popupBookm";
            this.Text = "popupBookm";
            this.ResumeLayout(false);
        }
    }
}
