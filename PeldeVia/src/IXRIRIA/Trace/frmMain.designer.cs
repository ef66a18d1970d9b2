namespace IXRIRIA.Trace
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClear = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.captureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEnviroment = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPerformance = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSQL = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuError = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMatrixCore = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStop = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCheckSystem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.txtDetailView = new System.Windows.Forms.RichTextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.btnServerLogRefresh = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.treeServerLogList = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuSaveLogFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteLogFile = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tbxServerLogContent = new System.Windows.Forms.RichTextBox();
            this.numberLimitRows = new System.Windows.Forms.NumericUpDown();
            this.tbxServiceURL = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRefreshLogFile = new System.Windows.Forms.Button();
            this.lblCurrentLogFile = new System.Windows.Forms.Label();
            this.lstvOutput = new IXRIRIA.Trace.ListViewNF();
            this.hSEQ = new System.Windows.Forms.ColumnHeader();
            this.hTime = new System.Windows.Forms.ColumnHeader();
            this.hModule = new System.Windows.Forms.ColumnHeader();
            this.hType = new System.Windows.Forms.ColumnHeader();
            this.hInfo = new System.Windows.Forms.ColumnHeader();
            this.hElapsed = new System.Windows.Forms.ColumnHeader();
            this.mnuMain.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberLimitRows)).BeginInit();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.captureToolStripMenuItem,
            this.mnuStop,
            this.mnuCheckSystem});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(974, 24);
            this.mnuMain.TabIndex = 0;
            this.mnuMain.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpen,
            this.mnuClear,
            this.mnuSaveAs,
            this.mnuExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Size = new System.Drawing.Size(112, 22);
            this.mnuOpen.Text = "&Open";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // mnuClear
            // 
            this.mnuClear.Name = "mnuClear";
            this.mnuClear.Size = new System.Drawing.Size(112, 22);
            this.mnuClear.Text = "Clear";
            this.mnuClear.Click += new System.EventHandler(this.mnuClear_Click);
            // 
            // mnuSaveAs
            // 
            this.mnuSaveAs.Name = "mnuSaveAs";
            this.mnuSaveAs.Size = new System.Drawing.Size(112, 22);
            this.mnuSaveAs.Text = "Save&As";
            this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(112, 22);
            this.mnuExit.Text = "&Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // captureToolStripMenuItem
            // 
            this.captureToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEnviroment,
            this.mnuPerformance,
            this.mnuSQL,
            this.mnuError,
            this.mnuDebug,
            this.mnuMatrixCore});
            this.captureToolStripMenuItem.Name = "captureToolStripMenuItem";
            this.captureToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
            this.captureToolStripMenuItem.Text = "Filter";
            // 
            // mnuEnviroment
            // 
            this.mnuEnviroment.Checked = true;
            this.mnuEnviroment.CheckOnClick = true;
            this.mnuEnviroment.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuEnviroment.Name = "mnuEnviroment";
            this.mnuEnviroment.Size = new System.Drawing.Size(142, 22);
            this.mnuEnviroment.Text = "Environment";
            // 
            // mnuPerformance
            // 
            this.mnuPerformance.Checked = true;
            this.mnuPerformance.CheckOnClick = true;
            this.mnuPerformance.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuPerformance.Name = "mnuPerformance";
            this.mnuPerformance.Size = new System.Drawing.Size(142, 22);
            this.mnuPerformance.Text = "Performance";
            // 
            // mnuSQL
            // 
            this.mnuSQL.Checked = true;
            this.mnuSQL.CheckOnClick = true;
            this.mnuSQL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuSQL.Name = "mnuSQL";
            this.mnuSQL.Size = new System.Drawing.Size(142, 22);
            this.mnuSQL.Text = "SQL";
            // 
            // mnuError
            // 
            this.mnuError.Checked = true;
            this.mnuError.CheckOnClick = true;
            this.mnuError.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuError.Name = "mnuError";
            this.mnuError.Size = new System.Drawing.Size(142, 22);
            this.mnuError.Text = "Error";
            // 
            // mnuDebug
            // 
            this.mnuDebug.Checked = true;
            this.mnuDebug.CheckOnClick = true;
            this.mnuDebug.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuDebug.Name = "mnuDebug";
            this.mnuDebug.Size = new System.Drawing.Size(142, 22);
            this.mnuDebug.Text = "Debug";
            // 
            // mnuMatrixCore
            // 
            this.mnuMatrixCore.Checked = true;
            this.mnuMatrixCore.CheckOnClick = true;
            this.mnuMatrixCore.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuMatrixCore.Name = "mnuMatrixCore";
            this.mnuMatrixCore.Size = new System.Drawing.Size(142, 22);
            this.mnuMatrixCore.Text = "MatrixCore";
            // 
            // mnuStop
            // 
            this.mnuStop.Name = "mnuStop";
            this.mnuStop.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Control)));
            this.mnuStop.Size = new System.Drawing.Size(44, 20);
            this.mnuStop.Text = "Stop";
            this.mnuStop.Click += new System.EventHandler(this.mnuStop_Click);
            // 
            // mnuCheckSystem
            // 
            this.mnuCheckSystem.Name = "mnuCheckSystem";
            this.mnuCheckSystem.Size = new System.Drawing.Size(93, 20);
            this.mnuCheckSystem.Text = "System check";
            this.mnuCheckSystem.Click += new System.EventHandler(this.mnuCheckSystem_Click);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPage1);
            this.tabMain.Controls.Add(this.tabPage2);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 24);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(974, 376);
            this.tabMain.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.splitContainer1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(966, 350);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Client";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lstvOutput);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.txtDetailView);
            this.splitContainer1.Size = new System.Drawing.Size(960, 344);
            this.splitContainer1.SplitterDistance = 567;
            this.splitContainer1.TabIndex = 2;
            // 
            // txtDetailView
            // 
            this.txtDetailView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDetailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDetailView.Location = new System.Drawing.Point(0, 0);
            this.txtDetailView.Name = "txtDetailView";
            this.txtDetailView.Size = new System.Drawing.Size(389, 344);
            this.txtDetailView.TabIndex = 0;
            this.txtDetailView.Text = "";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tableLayoutPanel3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(966, 350);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Server";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 9;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.btnServerLogRefresh, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.splitContainer2, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.numberLimitRows, 4, 0);
            this.tableLayoutPanel3.Controls.Add(this.tbxServiceURL, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.label1, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnRefreshLogFile, 6, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblCurrentLogFile, 7, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(960, 344);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // btnServerLogRefresh
            // 
            this.btnServerLogRefresh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnServerLogRefresh.Location = new System.Drawing.Point(250, 0);
            this.btnServerLogRefresh.Margin = new System.Windows.Forms.Padding(0);
            this.btnServerLogRefresh.Name = "btnServerLogRefresh";
            this.btnServerLogRefresh.Size = new System.Drawing.Size(80, 23);
            this.btnServerLogRefresh.TabIndex = 1;
            this.btnServerLogRefresh.Text = "Load files";
            this.btnServerLogRefresh.UseVisualStyleBackColor = true;
            this.btnServerLogRefresh.Click += new System.EventHandler(this.btnServerLogRefresh_Click);
            // 
            // splitContainer2
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.splitContainer2, 9);
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(3, 26);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.treeServerLogList);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tbxServerLogContent);
            this.splitContainer2.Size = new System.Drawing.Size(954, 315);
            this.splitContainer2.SplitterDistance = 175;
            this.splitContainer2.TabIndex = 0;
            // 
            // treeServerLogList
            // 
            this.treeServerLogList.ContextMenuStrip = this.contextMenuStrip1;
            this.treeServerLogList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeServerLogList.ImageIndex = 0;
            this.treeServerLogList.ImageList = this.imageList1;
            this.treeServerLogList.Location = new System.Drawing.Point(0, 0);
            this.treeServerLogList.Name = "treeServerLogList";
            this.treeServerLogList.SelectedImageIndex = 0;
            this.treeServerLogList.Size = new System.Drawing.Size(175, 315);
            this.treeServerLogList.TabIndex = 2;
            this.treeServerLogList.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeServerLogList_AfterCollapse);
            this.treeServerLogList.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeServerLogList_AfterExpand);
            this.treeServerLogList.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeServerLogList_NodeMouseDoubleClick);
            this.treeServerLogList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeServerLogList_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSaveLogFile,
            this.mnuDeleteLogFile});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(109, 48);
            // 
            // mnuSaveLogFile
            // 
            this.mnuSaveLogFile.Name = "mnuSaveLogFile";
            this.mnuSaveLogFile.Size = new System.Drawing.Size(108, 22);
            this.mnuSaveLogFile.Text = "Save";
            this.mnuSaveLogFile.Click += new System.EventHandler(this.mnuSaveLogFile_Click);
            // 
            // mnuDeleteLogFile
            // 
            this.mnuDeleteLogFile.Name = "mnuDeleteLogFile";
            this.mnuDeleteLogFile.Size = new System.Drawing.Size(108, 22);
            this.mnuDeleteLogFile.Text = "Delete";
            this.mnuDeleteLogFile.Click += new System.EventHandler(this.mnuDeleteLogFile_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.png");
            this.imageList1.Images.SetKeyName(1, "folder_open.png");
            this.imageList1.Images.SetKeyName(2, "16_mNewMeta.png");
            this.imageList1.Images.SetKeyName(3, "16_preview.png");
            // 
            // tbxServerLogContent
            // 
            this.tbxServerLogContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxServerLogContent.Location = new System.Drawing.Point(0, 0);
            this.tbxServerLogContent.Name = "tbxServerLogContent";
            this.tbxServerLogContent.Size = new System.Drawing.Size(775, 315);
            this.tbxServerLogContent.TabIndex = 0;
            this.tbxServerLogContent.Text = "";
            // 
            // numberLimitRows
            // 
            this.numberLimitRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numberLimitRows.Location = new System.Drawing.Point(438, 3);
            this.numberLimitRows.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numberLimitRows.Name = "numberLimitRows";
            this.numberLimitRows.Size = new System.Drawing.Size(94, 21);
            this.numberLimitRows.TabIndex = 1;
            // 
            // tbxServiceURL
            // 
            this.tbxServiceURL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxServiceURL.Location = new System.Drawing.Point(0, 0);
            this.tbxServiceURL.Margin = new System.Windows.Forms.Padding(0);
            this.tbxServiceURL.Name = "tbxServiceURL";
            this.tbxServiceURL.Size = new System.Drawing.Size(250, 21);
            this.tbxServiceURL.TabIndex = 0;
            this.tbxServiceURL.Text = "http://127.0.0.1:9090/matrix";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(338, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "limit last rows";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnRefreshLogFile
            // 
            this.btnRefreshLogFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRefreshLogFile.Location = new System.Drawing.Point(555, 0);
            this.btnRefreshLogFile.Margin = new System.Windows.Forms.Padding(0);
            this.btnRefreshLogFile.Name = "btnRefreshLogFile";
            this.btnRefreshLogFile.Size = new System.Drawing.Size(80, 23);
            this.btnRefreshLogFile.TabIndex = 3;
            this.btnRefreshLogFile.Text = "Reload";
            this.btnRefreshLogFile.UseVisualStyleBackColor = true;
            this.btnRefreshLogFile.Click += new System.EventHandler(this.btnRefreshLogFile_Click);
            // 
            // lblCurrentLogFile
            // 
            this.lblCurrentLogFile.AutoSize = true;
            this.tableLayoutPanel3.SetColumnSpan(this.lblCurrentLogFile, 2);
            this.lblCurrentLogFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCurrentLogFile.Location = new System.Drawing.Point(638, 0);
            this.lblCurrentLogFile.Name = "lblCurrentLogFile";
            this.lblCurrentLogFile.Size = new System.Drawing.Size(319, 23);
            this.lblCurrentLogFile.TabIndex = 4;
            this.lblCurrentLogFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lstvOutput
            // 
            this.lstvOutput.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lstvOutput.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hSEQ,
            this.hTime,
            this.hModule,
            this.hType,
            this.hInfo,
            this.hElapsed});
            this.lstvOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstvOutput.FullRowSelect = true;
            this.lstvOutput.HotTracking = true;
            this.lstvOutput.HoverSelection = true;
            this.lstvOutput.Location = new System.Drawing.Point(0, 0);
            this.lstvOutput.Name = "lstvOutput";
            this.lstvOutput.Size = new System.Drawing.Size(567, 344);
            this.lstvOutput.TabIndex = 1;
            this.lstvOutput.UseCompatibleStateImageBehavior = false;
            this.lstvOutput.View = System.Windows.Forms.View.Details;
            this.lstvOutput.SelectedIndexChanged += new System.EventHandler(this.lstvOutput_SelectedIndexChanged);
            this.lstvOutput.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstvOutput_MouseClick);
            this.lstvOutput.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstvOutput_MouseDoubleClick);
            this.lstvOutput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstvOutput_KeyDown);
            // 
            // hSEQ
            // 
            this.hSEQ.Text = "#";
            this.hSEQ.Width = 26;
            // 
            // hTime
            // 
            this.hTime.Text = "Time(Sec)";
            this.hTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hTime.Width = 77;
            // 
            // hModule
            // 
            this.hModule.Text = "Module";
            this.hModule.Width = 95;
            // 
            // hType
            // 
            this.hType.Text = "Type";
            this.hType.Width = 46;
            // 
            // hInfo
            // 
            this.hInfo.Text = "Info";
            this.hInfo.Width = 616;
            // 
            // hElapsed
            // 
            this.hElapsed.Text = "Elapsed(Sec)";
            this.hElapsed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hElapsed.Width = 97;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(974, 400);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.mnuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.Text = "MATRIX Log Monitoring";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numberLimitRows)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private ListViewNF lstvOutput;
        private System.Windows.Forms.ColumnHeader hSEQ;
        private System.Windows.Forms.ColumnHeader hTime;
        private System.Windows.Forms.ColumnHeader hType;
        private System.Windows.Forms.ColumnHeader hInfo;
        private System.Windows.Forms.ToolStripMenuItem captureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuEnviroment;
        private System.Windows.Forms.ToolStripMenuItem mnuPerformance;
        private System.Windows.Forms.ToolStripMenuItem mnuError;
        private System.Windows.Forms.ToolStripMenuItem mnuDebug;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
        private System.Windows.Forms.ColumnHeader hElapsed;
        private System.Windows.Forms.ColumnHeader hModule;
        private System.Windows.Forms.ToolStripMenuItem mnuSQL;
        private System.Windows.Forms.ToolStripMenuItem mnuClear;
        private System.Windows.Forms.ToolStripMenuItem mnuStop;
        private System.Windows.Forms.ToolStripMenuItem mnuMatrixCore;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.RichTextBox txtDetailView;
        private System.Windows.Forms.ToolStripMenuItem mnuOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuCheckSystem;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TextBox tbxServiceURL;
        private System.Windows.Forms.Button btnServerLogRefresh;
        private System.Windows.Forms.TreeView treeServerLogList;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.RichTextBox tbxServerLogContent;
        private System.Windows.Forms.NumericUpDown numberLimitRows;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button btnRefreshLogFile;
        private System.Windows.Forms.Label lblCurrentLogFile;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveLogFile;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteLogFile;
    }
}
