namespace IxriRia.Meta.UserControl
{
    partial class frmFolderInsert
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を破棄しない場合は false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFolderInsert));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.chkAllAuthority = new DevExpress.XtraEditors.CheckEdit();
            this.lblValidatemsg = new DevExpress.XtraEditors.LabelControl();
            this.lblMsg = new DevExpress.XtraEditors.LabelControl();
            this.txtFolderName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllAuthority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFolderName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(195, 93);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(101, 93);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.chkAllAuthority);
            this.panelControl2.Controls.Add(this.btnOK);
            this.panelControl2.Controls.Add(this.btnCancel);
            this.panelControl2.Controls.Add(this.lblValidatemsg);
            this.panelControl2.Controls.Add(this.lblMsg);
            this.panelControl2.Controls.Add(this.txtFolderName);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl2.Location = new System.Drawing.Point(0, 0);
            this.panelControl2.Margin = new System.Windows.Forms.Padding(0);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(287, 146);
            this.panelControl2.TabIndex = 1;
            // 
            // chkAllAuthority
            // 
            this.chkAllAuthority.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chkAllAuthority.Location = new System.Drawing.Point(2, 125);
            this.chkAllAuthority.Name = "chkAllAuthority";
            this.chkAllAuthority.Properties.Caption = "전사권한 자동부여";
            this.chkAllAuthority.Size = new System.Drawing.Size(283, 19);
            this.chkAllAuthority.TabIndex = 4;
            this.chkAllAuthority.Visible = false;
            // 
            // lblValidatemsg
            // 
            this.lblValidatemsg.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lblValidatemsg.Appearance.Options.UseForeColor = true;
            this.lblValidatemsg.Location = new System.Drawing.Point(263, 52);
            this.lblValidatemsg.Name = "lblValidatemsg";
            this.lblValidatemsg.Size = new System.Drawing.Size(7, 14);
            this.lblValidatemsg.TabIndex = 2;
            this.lblValidatemsg.Text = "*";
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new System.Drawing.Point(17, 25);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(70, 14);
            this.lblMsg.TabIndex = 1;
            this.lblMsg.Text = "labelControl1";
            // 
            // txtFolderName
            // 
            this.txtFolderName.Location = new System.Drawing.Point(12, 49);
            this.txtFolderName.Name = "txtFolderName";
            this.txtFolderName.Size = new System.Drawing.Size(245, 21);
            this.txtFolderName.TabIndex = 0;
            // 
            // frmFolderInsert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(287, 146);
            this.Controls.Add(this.panelControl2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmFolderInsert";
            this.ShowInTaskbar = false;
            this.Text = "frmFolderInsert";
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllAuthority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFolderName.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.TextEdit txtFolderName;
        private DevExpress.XtraEditors.LabelControl lblMsg;
        private DevExpress.XtraEditors.LabelControl lblValidatemsg;
        private DevExpress.XtraEditors.CheckEdit chkAllAuthority;


    }
}
