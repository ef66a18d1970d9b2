namespace IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane
{
    partial class ctlReportTreview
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Report1");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("판매현황");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("매출현황");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("공용폴더", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            this.trvReport = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // trvReport
            // 
            this.trvReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvReport.Location = new System.Drawing.Point(0, 0);
            this.trvReport.Name = "trvReport";
            treeNode1.Name = "Report1";
            treeNode1.Text = "Report1";
            treeNode2.Name = "노드2";
            treeNode2.Text = "판매현황";
            treeNode3.Name = "노드3";
            treeNode3.Text = "매출현황";
            treeNode4.Name = "노드0";
            treeNode4.Text = "공용폴더";
            this.trvReport.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode4});
            this.trvReport.Size = new System.Drawing.Size(397, 432);
            this.trvReport.TabIndex = 0;
            // 
            // ctlReportTreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trvReport);
            this.Name = "ctlReportTreview";
            this.Size = new System.Drawing.Size(397, 432);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView trvReport;
    }
}
