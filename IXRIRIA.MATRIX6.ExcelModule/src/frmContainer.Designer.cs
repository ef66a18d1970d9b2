namespace IXRIRIA.MATRIX6.ExcelModule
{
    partial class frmContainer
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContainer));
            this.elHost = new System.Windows.Forms.Integration.ElementHost();
            this.wbrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // elHost
            // 
            this.elHost.BackColor = System.Drawing.Color.White;
            this.elHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elHost.Location = new System.Drawing.Point(0, 0);
            this.elHost.Name = "elHost";
            this.elHost.Size = new System.Drawing.Size(533, 493);
            this.elHost.TabIndex = 0;
            this.elHost.Text = "elementHost1";
            this.elHost.Child = null;
            // 
            // wbrowser
            // 
            this.wbrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbrowser.Location = new System.Drawing.Point(0, 0);
            this.wbrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbrowser.Name = "wbrowser";
            this.wbrowser.ScrollBarsEnabled = false;
            this.wbrowser.Size = new System.Drawing.Size(533, 493);
            this.wbrowser.TabIndex = 1;
            this.wbrowser.Visible = false;
            // 
            // frmContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(533, 493);
            this.Controls.Add(this.wbrowser);
            this.Controls.Add(this.elHost);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmContainer";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.frmContainer_Activated);
            this.Deactivate += new System.EventHandler(this.frmContainer_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmContainer_FormClosed);
            this.Shown += new System.EventHandler(this.frmContainer_Shown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Integration.ElementHost elHost;
        private System.Windows.Forms.WebBrowser wbrowser;
    }
}
