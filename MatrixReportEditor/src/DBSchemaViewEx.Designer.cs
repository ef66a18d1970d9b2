namespace MatrixReportEditor
{
    partial class DBSchemaViewEx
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBSchemaViewEx));
                this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
                this.txtKeyword = new System.Windows.Forms.TextBox();
                this.panel1 = new System.Windows.Forms.Panel();
                this.treeSchemaView = new System.Windows.Forms.TreeView();
                this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
                this.mnuCreateScript = new System.Windows.Forms.ToolStripMenuItem();
                this.mnuSELECT = new System.Windows.Forms.ToolStripMenuItem();
                this.mnuINSERT = new System.Windows.Forms.ToolStripMenuItem();
                this.mnuUPDATE = new System.Windows.Forms.ToolStripMenuItem();
                this.mnuDELETE = new System.Windows.Forms.ToolStripMenuItem();
                this.serverScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.mnuSELECTScript = new System.Windows.Forms.ToolStripMenuItem();
                this.mnuINSERTScript = new System.Windows.Forms.ToolStripMenuItem();
                this.mnuUPDATEScript = new System.Windows.Forms.ToolStripMenuItem();
                this.mnuDELETEScript = new System.Windows.Forms.ToolStripMenuItem();
                this.imageList1 = new System.Windows.Forms.ImageList(this.components);
                this.treeSchemaSearchView = new System.Windows.Forms.TreeView();
                this.tableLayoutPanel1.SuspendLayout();
                this.panel1.SuspendLayout();
                this.contextMenuStrip1.SuspendLayout();
                this.SuspendLayout();
                // 
                // tableLayoutPanel1
                // 
                this.tableLayoutPanel1.ColumnCount = 1;
                this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
                this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
                this.tableLayoutPanel1.Controls.Add(this.txtKeyword, 0, 0);
                this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
                this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
                this.tableLayoutPanel1.Name = "tableLayoutPanel1";
                this.tableLayoutPanel1.RowCount = 2;
                this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
                this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
                this.tableLayoutPanel1.Size = new System.Drawing.Size(539, 572);
                this.tableLayoutPanel1.TabIndex = 0;
                // 
                // txtKeyword
                // 
                this.txtKeyword.Dock = System.Windows.Forms.DockStyle.Fill;
                this.txtKeyword.Location = new System.Drawing.Point(1, 1);
                this.txtKeyword.Margin = new System.Windows.Forms.Padding(1);
                this.txtKeyword.Name = "txtKeyword";
                this.txtKeyword.Size = new System.Drawing.Size(537, 21);
                this.txtKeyword.TabIndex = 2;
                // 
                // panel1
                // 
                this.panel1.Controls.Add(this.treeSchemaView);
                this.panel1.Controls.Add(this.treeSchemaSearchView);
                this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.panel1.Location = new System.Drawing.Point(0, 25);
                this.panel1.Margin = new System.Windows.Forms.Padding(0);
                this.panel1.Name = "panel1";
                this.panel1.Size = new System.Drawing.Size(539, 547);
                this.panel1.TabIndex = 0;
                // 
                // treeSchemaView
                // 
                this.treeSchemaView.ContextMenuStrip = this.contextMenuStrip1;
                this.treeSchemaView.Dock = System.Windows.Forms.DockStyle.Fill;
                this.treeSchemaView.ImageIndex = 0;
                this.treeSchemaView.ImageList = this.imageList1;
                this.treeSchemaView.Location = new System.Drawing.Point(0, 0);
                this.treeSchemaView.Name = "treeSchemaView";
                this.treeSchemaView.SelectedImageIndex = 0;
                this.treeSchemaView.Size = new System.Drawing.Size(539, 547);
                this.treeSchemaView.TabIndex = 6;
                // 
                // contextMenuStrip1
                // 
                this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuCreateScript,
                this.serverScriptToolStripMenuItem});
                this.contextMenuStrip1.Name = "contextMenuStrip1";
                this.contextMenuStrip1.Size = new System.Drawing.Size(181, 48);
                // 
                // mnuCreateScript
                // 
                this.mnuCreateScript.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuSELECT,
                this.mnuINSERT,
                this.mnuUPDATE,
                this.mnuDELETE});
                this.mnuCreateScript.Name = "mnuCreateScript";
                this.mnuCreateScript.Size = new System.Drawing.Size(180, 22);
                this.mnuCreateScript.Text = "Create SQL";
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
                // mnuUPDATE
                // 
                this.mnuUPDATE.Name = "mnuUPDATE";
                this.mnuUPDATE.Size = new System.Drawing.Size(118, 22);
                this.mnuUPDATE.Text = "UPDATE";
                this.mnuUPDATE.Click += new System.EventHandler(this.mnuUPDATE_Click);
                // 
                // mnuDELETE
                // 
                this.mnuDELETE.Name = "mnuDELETE";
                this.mnuDELETE.Size = new System.Drawing.Size(118, 22);
                this.mnuDELETE.Text = "DELETE";
                this.mnuDELETE.Click += new System.EventHandler(this.mnuDELETE_Click);
                // 
                // serverScriptToolStripMenuItem
                // 
                this.serverScriptToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuSELECTScript,
                this.mnuINSERTScript,
                this.mnuUPDATEScript,
                this.mnuDELETEScript});
                this.serverScriptToolStripMenuItem.Name = "serverScriptToolStripMenuItem";
                this.serverScriptToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
                this.serverScriptToolStripMenuItem.Text = "Create Server Script";
                // 
                // mnuSELECTScript
                // 
                this.mnuSELECTScript.Name = "mnuSELECTScript";
                this.mnuSELECTScript.Size = new System.Drawing.Size(118, 22);
                this.mnuSELECTScript.Text = "SELECT";
                this.mnuSELECTScript.Click += new System.EventHandler(this.mnuSELECTScript_Click);
                // 
                // mnuINSERTScript
                // 
                this.mnuINSERTScript.Name = "mnuINSERTScript";
                this.mnuINSERTScript.Size = new System.Drawing.Size(118, 22);
                this.mnuINSERTScript.Text = "INSERT";
                this.mnuINSERTScript.Click += new System.EventHandler(this.mnuINSERTScript_Click_1);
                // 
                // mnuUPDATEScript
                // 
                this.mnuUPDATEScript.Name = "mnuUPDATEScript";
                this.mnuUPDATEScript.Size = new System.Drawing.Size(118, 22);
                this.mnuUPDATEScript.Text = "UPDATE";
                this.mnuUPDATEScript.Click += new System.EventHandler(this.mnuUPDATEScript_Click);
                // 
                // mnuDELETEScript
                // 
                this.mnuDELETEScript.Name = "mnuDELETEScript";
                this.mnuDELETEScript.Size = new System.Drawing.Size(118, 22);
                this.mnuDELETEScript.Text = "DELETE";
                this.mnuDELETEScript.Click += new System.EventHandler(this.mnuDELETEScript_Click);
                // 
                // imageList1
                // 
                this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
                this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
                this.imageList1.Images.SetKeyName(0, "DataBase.png");
                this.imageList1.Images.SetKeyName(1, "Schema.png");
                this.imageList1.Images.SetKeyName(2, "table.png");
                this.imageList1.Images.SetKeyName(3, "views.png");
                this.imageList1.Images.SetKeyName(4, "synoms.png");
                this.imageList1.Images.SetKeyName(5, "Dimension.png");
                this.imageList1.Images.SetKeyName(6, "Measure.png");
                this.imageList1.Images.SetKeyName(7, "Period.png");
                this.imageList1.Images.SetKeyName(8, "Attribute.png");
                this.imageList1.Images.SetKeyName(9, "folder.png");
                this.imageList1.Images.SetKeyName(10, "folder_open.png");
                this.imageList1.Images.SetKeyName(11, "DimensionC.png");
                this.imageList1.Images.SetKeyName(12, "MeasureC.png");
                this.imageList1.Images.SetKeyName(13, "AttributeC.png");
                this.imageList1.Images.SetKeyName(14, "PeriodC.png");
                this.imageList1.Images.SetKeyName(15, "reflesh.png");
                this.imageList1.Images.SetKeyName(16, "keyfield.png");
                // 
                // treeSchemaSearchView
                // 
                this.treeSchemaSearchView.ContextMenuStrip = this.contextMenuStrip1;
                this.treeSchemaSearchView.Dock = System.Windows.Forms.DockStyle.Fill;
                this.treeSchemaSearchView.ImageIndex = 0;
                this.treeSchemaSearchView.ImageList = this.imageList1;
                this.treeSchemaSearchView.Location = new System.Drawing.Point(0, 0);
                this.treeSchemaSearchView.Name = "treeSchemaSearchView";
                this.treeSchemaSearchView.SelectedImageIndex = 0;
                this.treeSchemaSearchView.Size = new System.Drawing.Size(539, 547);
                this.treeSchemaSearchView.TabIndex = 5;
                // 
                // DBSchemaViewEx
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.tableLayoutPanel1);
                this.Name = "DBSchemaViewEx";
                this.Size = new System.Drawing.Size(539, 572);
                this.tableLayoutPanel1.ResumeLayout(false);
                this.tableLayoutPanel1.PerformLayout();
                this.panel1.ResumeLayout(false);
                this.contextMenuStrip1.ResumeLayout(false);
                this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txtKeyword;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TreeView treeSchemaView;
        private System.Windows.Forms.TreeView treeSchemaSearchView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuCreateScript;
        private System.Windows.Forms.ToolStripMenuItem mnuSELECT;
        private System.Windows.Forms.ToolStripMenuItem mnuINSERT;
        private System.Windows.Forms.ToolStripMenuItem mnuDELETE;
        private System.Windows.Forms.ToolStripMenuItem mnuUPDATE;
        private System.Windows.Forms.ToolStripMenuItem serverScriptToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuSELECTScript;
        private System.Windows.Forms.ToolStripMenuItem mnuINSERTScript;
        private System.Windows.Forms.ToolStripMenuItem mnuUPDATEScript;
        private System.Windows.Forms.ToolStripMenuItem mnuDELETEScript;
    }
}
