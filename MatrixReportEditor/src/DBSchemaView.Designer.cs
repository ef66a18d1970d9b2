namespace MatrixReportEditor
{
    partial class DBSchemaView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Node1");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Node2");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Node3");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Node4");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Node0", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4});
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBSchemaView));
            this.FTree = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuInsertScript = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCreateScript = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSELECT = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuINSERT = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDELETE = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUPDATE = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.FKeyWord = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // FTree
            // 
            this.FTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FTree.ContextMenuStrip = this.contextMenuStrip1;
            this.FTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FTree.ImageIndex = 0;
            this.FTree.ImageList = this.imageList1;
            this.FTree.Location = new System.Drawing.Point(3, 28);
            this.FTree.Name = "FTree";
            treeNode1.Name = "Node1";
            treeNode1.Text = "Node1";
            treeNode2.Name = "Node2";
            treeNode2.Text = "Node2";
            treeNode3.Name = "Node3";
            treeNode3.Text = "Node3";
            treeNode4.Name = "Node4";
            treeNode4.Text = "Node4";
            treeNode5.Name = "Node0";
            treeNode5.Text = "Node0";
            this.FTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode5});
            this.FTree.SelectedImageIndex = 0;
            this.FTree.Size = new System.Drawing.Size(639, 475);
            this.FTree.TabIndex = 2;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuInsertScript,
            this.mnuCreateScript});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(150, 48);
            // 
            // mnuInsertScript
            // 
            this.mnuInsertScript.Name = "mnuInsertScript";
            this.mnuInsertScript.Size = new System.Drawing.Size(149, 22);
            this.mnuInsertScript.Text = "send to editor";
            this.mnuInsertScript.Click += new System.EventHandler(this.mnuInsertScript_Click);
            // 
            // mnuCreateScript
            // 
            this.mnuCreateScript.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSELECT,
            this.mnuINSERT,
            this.mnuDELETE,
            this.mnuUPDATE});
            this.mnuCreateScript.Name = "mnuCreateScript";
            this.mnuCreateScript.Size = new System.Drawing.Size(149, 22);
            this.mnuCreateScript.Text = "create script";
            // 
            // mnuSELECT
            // 
            this.mnuSELECT.Name = "mnuSELECT";
            this.mnuSELECT.Size = new System.Drawing.Size(118, 22);
            this.mnuSELECT.Text = "SELECT";
            this.mnuSELECT.Click += new System.EventHandler(this.mnuSELECT_Click);
            // 
            // mnuINSERT
            // 
            this.mnuINSERT.Name = "mnuINSERT";
            this.mnuINSERT.Size = new System.Drawing.Size(118, 22);
            this.mnuINSERT.Text = "INSERT";
            this.mnuINSERT.Click += new System.EventHandler(this.mnuINSERT_Click);
            // 
            // mnuDELETE
            // 
            this.mnuDELETE.Name = "mnuDELETE";
            this.mnuDELETE.Size = new System.Drawing.Size(118, 22);
            this.mnuDELETE.Text = "DELETE";
            this.mnuDELETE.Click += new System.EventHandler(this.mnuDELETE_Click);
            // 
            // mnuUPDATE
            // 
            this.mnuUPDATE.Name = "mnuUPDATE";
            this.mnuUPDATE.Size = new System.Drawing.Size(118, 22);
            this.mnuUPDATE.Text = "UPDATE";
            this.mnuUPDATE.Click += new System.EventHandler(this.mnuUPDATE_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.png");
            this.imageList1.Images.SetKeyName(1, "folder_open.png");
            this.imageList1.Images.SetKeyName(2, "16_mSchemaW.png");
            this.imageList1.Images.SetKeyName(3, "synoms.png");
            this.imageList1.Images.SetKeyName(4, "table.png");
            this.imageList1.Images.SetKeyName(5, "views.png");
            this.imageList1.Images.SetKeyName(6, "m_field.png");
            this.imageList1.Images.SetKeyName(7, "n_field.png");
            this.imageList1.Images.SetKeyName(8, "dbcon01.png");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.FTree, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.FKeyWord, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(645, 506);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // FKeyWord
            // 
            this.FKeyWord.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FKeyWord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FKeyWord.Location = new System.Drawing.Point(3, 3);
            this.FKeyWord.Name = "FKeyWord";
            this.FKeyWord.Size = new System.Drawing.Size(639, 21);
            this.FKeyWord.TabIndex = 3;
            // 
            // DBSchemaView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DBSchemaView";
            this.Size = new System.Drawing.Size(645, 506);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView FTree;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox FKeyWord;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuInsertScript;
        private System.Windows.Forms.ToolStripMenuItem mnuCreateScript;
        private System.Windows.Forms.ToolStripMenuItem mnuINSERT;
        private System.Windows.Forms.ToolStripMenuItem mnuDELETE;
        private System.Windows.Forms.ToolStripMenuItem mnuUPDATE;
        private System.Windows.Forms.ToolStripMenuItem mnuSELECT;
    }
}
