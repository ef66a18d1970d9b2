using System.Globalization;

using MCV.Common;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.PortalPage
{
    partial class popupBookMark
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
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Debug, string.Format("InstalledUICulture : {0}", CultureInfo.InstalledUICulture.Name));
            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Debug, string.Format("InvariantCulture : {0}", CultureInfo.InvariantCulture.Name));
            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Debug, string.Format("CurrentUICulture : {0}", CultureInfo.CurrentUICulture.Name));
            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Debug, string.Format("CurrentCulture : {0}", CultureInfo.CurrentCulture.Name));
            if (CultureInfo.InstalledUICulture.Name == "ja-JP")
            {
                this.webBrowser1.Size = new System.Drawing.Size(574, 490);
            }
            else
            {
                this.webBrowser1.Size = new System.Drawing.Size(493, 460);
            }
            this.webBrowser1.TabIndex = 0;
            // 
            // popupBookMark
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            if (CultureInfo.InstalledUICulture.Name == "ja-JP")
            {
                this.ClientSize = new System.Drawing.Size(574, 490);
            }
            else
            {
                this.ClientSize = new System.Drawing.Size(493, 460);
            }
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "popupBookMark";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "BookMark";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.WebBrowser webBrowser1;
    }
}
