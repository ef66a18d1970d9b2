namespace MatrixReportEditor
{
    partial class APIViewer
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(APIViewer));
            this.FTreeObjectView = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.FKeyWord = new System.Windows.Forms.TextBox();
            this.FDetailView = new System.Windows.Forms.RichTextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // FTreeObjectView
            // 
            this.FTreeObjectView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FTreeObjectView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FTreeObjectView.ImageIndex = 0;
            this.FTreeObjectView.ImageList = this.imageList1;
            this.FTreeObjectView.Location = new System.Drawing.Point(0, 25);
            this.FTreeObjectView.Margin = new System.Windows.Forms.Padding(0);
            this.FTreeObjectView.Name = "FTreeObjectView";
            this.FTreeObjectView.SelectedImageIndex = 0;
            this.FTreeObjectView.Size = new System.Drawing.Size(904, 348);
            this.FTreeObjectView.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Class_5893_24.bmp");
            this.imageList1.Images.SetKeyName(1, "Method-Friend_638_24.bmp");
            this.imageList1.Images.SetKeyName(2, "Property-Friend_503_24.bmp");
            this.imageList1.Images.SetKeyName(3, "Event-Friend_596_24.bmp");
            this.imageList1.Images.SetKeyName(4, "Enum_582_24.bmp");
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.FDetailView);
            this.splitContainer2.Size = new System.Drawing.Size(904, 746);
            this.splitContainer2.SplitterDistance = 373;
            this.splitContainer2.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.FTreeObjectView, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.FKeyWord, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(904, 373);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // FKeyWord
            // 
            this.FKeyWord.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FKeyWord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FKeyWord.Location = new System.Drawing.Point(3, 3);
            this.FKeyWord.Name = "FKeyWord";
            this.FKeyWord.Size = new System.Drawing.Size(898, 21);
            this.FKeyWord.TabIndex = 1;
            // 
            // FDetailView
            // 
            this.FDetailView.BackColor = System.Drawing.SystemColors.Control;
            this.FDetailView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FDetailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FDetailView.Location = new System.Drawing.Point(0, 0);
            this.FDetailView.Margin = new System.Windows.Forms.Padding(0);
            this.FDetailView.Name = "FDetailView";
            this.FDetailView.Size = new System.Drawing.Size(904, 369);
            this.FDetailView.TabIndex = 0;
            this.FDetailView.Text = "";
            // 
            // timer1
            // 
            this.timer1.Interval = 300;
            // 
            // APIViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer2);
            this.Name = "APIViewer";
            this.Size = new System.Drawing.Size(904, 746);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TreeView FTreeObjectView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TextBox FKeyWord;
        private System.Windows.Forms.RichTextBox FDetailView;
        private System.Windows.Forms.Timer timer1;
    }
}
