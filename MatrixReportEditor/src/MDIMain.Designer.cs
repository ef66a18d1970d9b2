namespace MatrixReportEditor {
	partial class MDIMain {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIMain));
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Matrix Server", 8, 8);
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("i-OLAP Server", 8, 8);
			System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Matrix Server", 1, 1);
			System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("i-OLAP Server", 1, 1);
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNew = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNewDataSource = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNewServerScript = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.closeAllDocumentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCut = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRedo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSearch = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuFormatToJScript = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFormatToSQL = new System.Windows.Forms.ToolStripMenuItem();
			this.toolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExcelToJsonHelper = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuOption = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsNew = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsNewDataSource = new System.Windows.Forms.ToolStripMenuItem();
			this.tsNewServerScript = new System.Windows.Forms.ToolStripMenuItem();
			this.tsOpen = new System.Windows.Forms.ToolStripButton();
			this.tsSave = new System.Windows.Forms.ToolStripButton();
			this.tsSaveAs = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsCopy = new System.Windows.Forms.ToolStripButton();
			this.tsCut = new System.Windows.Forms.ToolStripButton();
			this.tsPaste = new System.Windows.Forms.ToolStripButton();
			this.tsDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsUndo = new System.Windows.Forms.ToolStripButton();
			this.tsRedo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsIndent = new System.Windows.Forms.ToolStripButton();
			this.tsUnDent = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tsComment = new System.Windows.Forms.ToolStripButton();
			this.tsUnComment = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tsSearch = new System.Windows.Forms.ToolStripButton();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.txtStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.FStatusUSER = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusVersion = new System.Windows.Forms.ToolStripStatusLabel();
			this.FStatusMessage = new System.Windows.Forms.ToolStripStatusLabel();
			this.mnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuNewBusiness = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteBusiness = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCopyDataSource = new System.Windows.Forms.ToolStripMenuItem();
			this.templateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.usePrepareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.procudureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRename = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mnuTab = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuTabClose = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAPIDoc = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.appendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabResources = new System.Windows.Forms.TabControl();
			this.tpSources = new System.Windows.Forms.TabPage();
			this.FSIDE_BAR = new System.Windows.Forms.Panel();
			this.FEventListView = new MatrixReportEditor.EventListView();
			this.FSchemaView = new MatrixReportEditor.UIDBSchemaView();
			this.splitterSources = new System.Windows.Forms.Splitter();
			this.tableReportTree = new System.Windows.Forms.TableLayoutPanel();
			this.FReportTree = new MatrixReportEditor.ReportTreeView();
			this.tbxReportTreeKeyWord = new System.Windows.Forms.TextBox();
			this.tpAPIDoc = new System.Windows.Forms.TabPage();
			this.FAPIViewClient = new MatrixReportEditor.APIViewer();
			this.FAPIViewServer = new MatrixReportEditor.APIViewer();
			this.tpServerLogViewer = new System.Windows.Forms.TabPage();
			this.logFileListView1 = new MatrixReportEditor.LogFileListView();
			this.FTabView = new MatrixReportEditor.ReportTabView();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.mainMenu.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.mnuTree.SuspendLayout();
			this.mnuTab.SuspendLayout();
			this.mnuAPIDoc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabResources.SuspendLayout();
			this.tpSources.SuspendLayout();
			this.FSIDE_BAR.SuspendLayout();
			this.tableReportTree.SuspendLayout();
			this.tpAPIDoc.SuspendLayout();
			this.tpServerLogViewer.SuspendLayout();
			this.FTabView.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.toolToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Size = new System.Drawing.Size(1002, 24);
			this.mainMenu.TabIndex = 1;
			this.mainMenu.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNew,
            this.mnuOpen,
            this.mnuSave,
            this.mnuSaveAs,
            this.closeAllDocumentsToolStripMenuItem,
            this.mnuExit});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Alt)));
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// mnuNew
			// 
			this.mnuNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewDataSource,
            this.mnuNewServerScript});
			this.mnuNew.Image = global::MatrixReportEditor.Resource._16_mNewMeta;
			this.mnuNew.Name = "mnuNew";
			this.mnuNew.Size = new System.Drawing.Size(146, 22);
			this.mnuNew.Text = "&New";
			// 
			// mnuNewDataSource
			// 
			this.mnuNewDataSource.Image = global::MatrixReportEditor.Resource.dbcon01;
			this.mnuNewDataSource.Name = "mnuNewDataSource";
			this.mnuNewDataSource.Size = new System.Drawing.Size(142, 22);
			this.mnuNewDataSource.Text = "Data Source";
			this.mnuNewDataSource.Click += new System.EventHandler(this.mnuNewDataSource_Click);
			// 
			// mnuNewServerScript
			// 
			this.mnuNewServerScript.Image = global::MatrixReportEditor.Resource._16_ShareMeta;
			this.mnuNewServerScript.Name = "mnuNewServerScript";
			this.mnuNewServerScript.Size = new System.Drawing.Size(142, 22);
			this.mnuNewServerScript.Text = "Server Script";
			this.mnuNewServerScript.Click += new System.EventHandler(this.mnuNewServerScript_Click);
			// 
			// mnuOpen
			// 
			this.mnuOpen.Image = global::MatrixReportEditor.Resource.folder;
			this.mnuOpen.Name = "mnuOpen";
			this.mnuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.mnuOpen.Size = new System.Drawing.Size(146, 22);
			this.mnuOpen.Text = "&Open";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			// 
			// mnuSave
			// 
			this.mnuSave.Image = global::MatrixReportEditor.Resource.saveHS;
			this.mnuSave.Name = "mnuSave";
			this.mnuSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.mnuSave.Size = new System.Drawing.Size(146, 22);
			this.mnuSave.Text = "&Save";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			// 
			// mnuSaveAs
			// 
			this.mnuSaveAs.Image = global::MatrixReportEditor.Resource.saveas;
			this.mnuSaveAs.Name = "mnuSaveAs";
			this.mnuSaveAs.Size = new System.Drawing.Size(146, 22);
			this.mnuSaveAs.Text = "Save As";
			this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
			// 
			// closeAllDocumentsToolStripMenuItem
			// 
			this.closeAllDocumentsToolStripMenuItem.Name = "closeAllDocumentsToolStripMenuItem";
			this.closeAllDocumentsToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.closeAllDocumentsToolStripMenuItem.Text = "Close All";
			this.closeAllDocumentsToolStripMenuItem.Click += new System.EventHandler(this.closeAllDocumentsToolStripMenuItem_Click);
			// 
			// mnuExit
			// 
			this.mnuExit.Image = global::MatrixReportEditor.Resource.ClosWin;
			this.mnuExit.Name = "mnuExit";
			this.mnuExit.Size = new System.Drawing.Size(146, 22);
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopy,
            this.mnuCut,
            this.mnuPaste,
            this.mnuDelete,
            this.toolStripMenuItem1,
            this.mnuUndo,
            this.mnuRedo,
            this.toolStripMenuItem2,
            this.mnuSearch,
            this.toolStripMenuItem3,
            this.mnuFormatToJScript,
            this.mnuFormatToSQL});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "&Edit";
			// 
			// mnuCopy
			// 
			this.mnuCopy.Image = global::MatrixReportEditor.Resource.copy;
			this.mnuCopy.Name = "mnuCopy";
			this.mnuCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.mnuCopy.Size = new System.Drawing.Size(186, 22);
			this.mnuCopy.Text = "Copy";
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuCut
			// 
			this.mnuCut.Image = global::MatrixReportEditor.Resource.cut;
			this.mnuCut.Name = "mnuCut";
			this.mnuCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
			this.mnuCut.Size = new System.Drawing.Size(186, 22);
			this.mnuCut.Text = "Cut";
			this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Image = global::MatrixReportEditor.Resource.PasteHS;
			this.mnuPaste.Name = "mnuPaste";
			this.mnuPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.mnuPaste.Size = new System.Drawing.Size(186, 22);
			this.mnuPaste.Text = "Paste";
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Image = global::MatrixReportEditor.Resource.DeleteHS;
			this.mnuDelete.Name = "mnuDelete";
			this.mnuDelete.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
			this.mnuDelete.Size = new System.Drawing.Size(186, 22);
			this.mnuDelete.Text = "Delete";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(183, 6);
			// 
			// mnuUndo
			// 
			this.mnuUndo.Image = global::MatrixReportEditor.Resource.Undo;
			this.mnuUndo.Name = "mnuUndo";
			this.mnuUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.mnuUndo.Size = new System.Drawing.Size(186, 22);
			this.mnuUndo.Text = "Undo";
			this.mnuUndo.Click += new System.EventHandler(this.mnuUndo_Click);
			// 
			// mnuRedo
			// 
			this.mnuRedo.Image = global::MatrixReportEditor.Resource.Redo;
			this.mnuRedo.Name = "mnuRedo";
			this.mnuRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
			this.mnuRedo.Size = new System.Drawing.Size(186, 22);
			this.mnuRedo.Text = "Redo";
			this.mnuRedo.Click += new System.EventHandler(this.mnuRedo_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(183, 6);
			// 
			// mnuSearch
			// 
			this.mnuSearch.Image = global::MatrixReportEditor.Resource.search;
			this.mnuSearch.Name = "mnuSearch";
			this.mnuSearch.Size = new System.Drawing.Size(186, 22);
			this.mnuSearch.Text = "Search";
			this.mnuSearch.Click += new System.EventHandler(this.mnuSearch_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(183, 6);
			// 
			// mnuFormatToJScript
			// 
			this.mnuFormatToJScript.Name = "mnuFormatToJScript";
			this.mnuFormatToJScript.Size = new System.Drawing.Size(186, 22);
			this.mnuFormatToJScript.Text = "Format To JavaScript";
			this.mnuFormatToJScript.Click += new System.EventHandler(this.mnuFormatToJScript_Click);
			// 
			// mnuFormatToSQL
			// 
			this.mnuFormatToSQL.Name = "mnuFormatToSQL";
			this.mnuFormatToSQL.Size = new System.Drawing.Size(186, 22);
			this.mnuFormatToSQL.Text = "Format To SQL";
			this.mnuFormatToSQL.Click += new System.EventHandler(this.mnuFormatToSQL_Click);
			// 
			// toolToolStripMenuItem
			// 
			this.toolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExcelToJsonHelper,
            this.toolStripMenuItem4,
            this.mnuOption});
			this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
			this.toolToolStripMenuItem.Size = new System.Drawing.Size(42, 20);
			this.toolToolStripMenuItem.Text = "Tool";
			// 
			// mnuExcelToJsonHelper
			// 
			this.mnuExcelToJsonHelper.Name = "mnuExcelToJsonHelper";
			this.mnuExcelToJsonHelper.Size = new System.Drawing.Size(182, 22);
			this.mnuExcelToJsonHelper.Text = "Excel to Json Helper";
			this.mnuExcelToJsonHelper.Click += new System.EventHandler(this.mnuExcelToJsonHelper_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(179, 6);
			// 
			// mnuOption
			// 
			this.mnuOption.Name = "mnuOption";
			this.mnuOption.Size = new System.Drawing.Size(182, 22);
			this.mnuOption.Text = "Options";
			this.mnuOption.Click += new System.EventHandler(this.mnuOption_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelp});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "Help";
			this.helpToolStripMenuItem.Visible = false;
			// 
			// mnuHelp
			// 
			this.mnuHelp.Image = global::MatrixReportEditor.Resource.Help;
			this.mnuHelp.Name = "mnuHelp";
			this.mnuHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.mnuHelp.Size = new System.Drawing.Size(119, 22);
			this.mnuHelp.Text = "&Help";
			this.mnuHelp.Visible = false;
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsNew,
            this.tsOpen,
            this.tsSave,
            this.tsSaveAs,
            this.toolStripSeparator1,
            this.tsCopy,
            this.tsCut,
            this.tsPaste,
            this.tsDelete,
            this.toolStripSeparator2,
            this.tsUndo,
            this.tsRedo,
            this.toolStripSeparator3,
            this.tsIndent,
            this.tsUnDent,
            this.toolStripSeparator4,
            this.tsComment,
            this.tsUnComment,
            this.toolStripSeparator5,
            this.tsSearch});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(1002, 25);
			this.toolStrip1.TabIndex = 2;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsNew
			// 
			this.tsNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsNewDataSource,
            this.tsNewServerScript});
			this.tsNew.Image = global::MatrixReportEditor.Resource._16_mNewMeta;
			this.tsNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsNew.Name = "tsNew";
			this.tsNew.Size = new System.Drawing.Size(29, 22);
			this.tsNew.Text = "New";
			// 
			// tsNewDataSource
			// 
			this.tsNewDataSource.Image = global::MatrixReportEditor.Resource.dbcon01;
			this.tsNewDataSource.Name = "tsNewDataSource";
			this.tsNewDataSource.Size = new System.Drawing.Size(142, 22);
			this.tsNewDataSource.Text = "Data Source";
			this.tsNewDataSource.Click += new System.EventHandler(this.tsNewDataSource_Click);
			// 
			// tsNewServerScript
			// 
			this.tsNewServerScript.Image = global::MatrixReportEditor.Resource._16_ShareMeta;
			this.tsNewServerScript.Name = "tsNewServerScript";
			this.tsNewServerScript.Size = new System.Drawing.Size(142, 22);
			this.tsNewServerScript.Text = "Server Script";
			this.tsNewServerScript.Click += new System.EventHandler(this.tsNewServerScript_Click);
			// 
			// tsOpen
			// 
			this.tsOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsOpen.Image = global::MatrixReportEditor.Resource.folder;
			this.tsOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsOpen.Name = "tsOpen";
			this.tsOpen.Size = new System.Drawing.Size(23, 22);
			this.tsOpen.Text = "toolStripButton1";
			this.tsOpen.ToolTipText = "Open";
			this.tsOpen.Click += new System.EventHandler(this.tsOpen_Click);
			// 
			// tsSave
			// 
			this.tsSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsSave.Image = global::MatrixReportEditor.Resource.saveHS;
			this.tsSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsSave.Name = "tsSave";
			this.tsSave.Size = new System.Drawing.Size(23, 22);
			this.tsSave.Text = "toolStripButton2";
			this.tsSave.ToolTipText = "Save";
			this.tsSave.Click += new System.EventHandler(this.tsSave_Click);
			// 
			// tsSaveAs
			// 
			this.tsSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsSaveAs.Image = global::MatrixReportEditor.Resource.saveas;
			this.tsSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsSaveAs.Name = "tsSaveAs";
			this.tsSaveAs.Size = new System.Drawing.Size(23, 22);
			this.tsSaveAs.Text = "toolStripButton3";
			this.tsSaveAs.ToolTipText = "SaveAs";
			this.tsSaveAs.Click += new System.EventHandler(this.tsSaveAs_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsCopy
			// 
			this.tsCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsCopy.Image = global::MatrixReportEditor.Resource.copy;
			this.tsCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsCopy.Name = "tsCopy";
			this.tsCopy.Size = new System.Drawing.Size(23, 22);
			this.tsCopy.Text = "toolStripButton5";
			this.tsCopy.ToolTipText = "Copy";
			this.tsCopy.Click += new System.EventHandler(this.tsCopy_Click);
			// 
			// tsCut
			// 
			this.tsCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsCut.Image = global::MatrixReportEditor.Resource.cut;
			this.tsCut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsCut.Name = "tsCut";
			this.tsCut.Size = new System.Drawing.Size(23, 22);
			this.tsCut.Text = "toolStripButton4";
			this.tsCut.ToolTipText = "Cut";
			this.tsCut.Click += new System.EventHandler(this.tsCut_Click);
			// 
			// tsPaste
			// 
			this.tsPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsPaste.Image = global::MatrixReportEditor.Resource.PasteHS;
			this.tsPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsPaste.Name = "tsPaste";
			this.tsPaste.Size = new System.Drawing.Size(23, 22);
			this.tsPaste.Text = "toolStripButton6";
			this.tsPaste.ToolTipText = "Paste";
			this.tsPaste.Click += new System.EventHandler(this.tsPaste_Click);
			// 
			// tsDelete
			// 
			this.tsDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsDelete.Image = global::MatrixReportEditor.Resource.DeleteHS;
			this.tsDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsDelete.Name = "tsDelete";
			this.tsDelete.Size = new System.Drawing.Size(23, 22);
			this.tsDelete.Text = "toolStripButton7";
			this.tsDelete.ToolTipText = "Delete";
			this.tsDelete.Click += new System.EventHandler(this.tsDelete_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsUndo
			// 
			this.tsUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsUndo.Image = global::MatrixReportEditor.Resource.Undo;
			this.tsUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsUndo.Name = "tsUndo";
			this.tsUndo.Size = new System.Drawing.Size(23, 22);
			this.tsUndo.Text = "toolStripButton8";
			this.tsUndo.ToolTipText = "Undo";
			this.tsUndo.Click += new System.EventHandler(this.tsUndo_Click);
			// 
			// tsRedo
			// 
			this.tsRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsRedo.Image = global::MatrixReportEditor.Resource.Redo;
			this.tsRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsRedo.Name = "tsRedo";
			this.tsRedo.Size = new System.Drawing.Size(23, 22);
			this.tsRedo.Text = "toolStripButton9";
			this.tsRedo.ToolTipText = "Redo";
			this.tsRedo.Click += new System.EventHandler(this.tsRedo_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// tsIndent
			// 
			this.tsIndent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsIndent.Image = global::MatrixReportEditor.Resource.IndentHS;
			this.tsIndent.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsIndent.Name = "tsIndent";
			this.tsIndent.Size = new System.Drawing.Size(23, 22);
			this.tsIndent.Text = "toolStripButton10";
			this.tsIndent.ToolTipText = "Indent";
			this.tsIndent.Click += new System.EventHandler(this.tsIndent_Click);
			// 
			// tsUnDent
			// 
			this.tsUnDent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsUnDent.Image = global::MatrixReportEditor.Resource.OutdentHS;
			this.tsUnDent.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsUnDent.Name = "tsUnDent";
			this.tsUnDent.Size = new System.Drawing.Size(23, 22);
			this.tsUnDent.Text = "toolStripButton11";
			this.tsUnDent.ToolTipText = "Outdent";
			this.tsUnDent.Click += new System.EventHandler(this.tsUnDent_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// tsComment
			// 
			this.tsComment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsComment.Image = global::MatrixReportEditor.Resource.pillars;
			this.tsComment.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsComment.Name = "tsComment";
			this.tsComment.Size = new System.Drawing.Size(23, 22);
			this.tsComment.Text = "toolStripButton12";
			this.tsComment.ToolTipText = "Lines Comment";
			this.tsComment.Click += new System.EventHandler(this.tsComment_Click);
			// 
			// tsUnComment
			// 
			this.tsUnComment.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsUnComment.Image = global::MatrixReportEditor.Resource.pillars_del;
			this.tsUnComment.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsUnComment.Name = "tsUnComment";
			this.tsUnComment.Size = new System.Drawing.Size(23, 22);
			this.tsUnComment.Text = "toolStripButton13";
			this.tsUnComment.ToolTipText = "Lines Uncomment";
			this.tsUnComment.Click += new System.EventHandler(this.tsUnComment_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// tsSearch
			// 
			this.tsSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsSearch.Image = global::MatrixReportEditor.Resource.search;
			this.tsSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsSearch.Name = "tsSearch";
			this.tsSearch.Size = new System.Drawing.Size(23, 22);
			this.tsSearch.Text = "toolStripButton14";
			this.tsSearch.ToolTipText = "Search";
			this.tsSearch.Click += new System.EventHandler(this.tsSearch_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.txtStatus,
            this.FStatusUSER,
            this.statusVersion,
            this.FStatusMessage});
			this.statusStrip1.Location = new System.Drawing.Point(0, 700);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(1002, 22);
			this.statusStrip1.TabIndex = 4;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// txtStatus
			// 
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.Size = new System.Drawing.Size(0, 17);
			// 
			// FStatusUSER
			// 
			this.FStatusUSER.Name = "FStatusUSER";
			this.FStatusUSER.Size = new System.Drawing.Size(0, 17);
			// 
			// statusVersion
			// 
			this.statusVersion.Name = "statusVersion";
			this.statusVersion.Size = new System.Drawing.Size(47, 17);
			this.statusVersion.Text = "Version";
			// 
			// FStatusMessage
			// 
			this.FStatusMessage.Name = "FStatusMessage";
			this.FStatusMessage.Size = new System.Drawing.Size(47, 17);
			this.FStatusMessage.Text = "[Ready]";
			// 
			// mnuTree
			// 
			this.mnuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewBusiness,
            this.mnuDeleteBusiness,
            this.mnuCopyDataSource,
            this.templateToolStripMenuItem,
            this.mnuRename});
			this.mnuTree.Name = "mnuTree";
			this.mnuTree.Size = new System.Drawing.Size(124, 114);
			this.mnuTree.Opening += new System.ComponentModel.CancelEventHandler(this.mnuTree_Opening);
			// 
			// mnuNewBusiness
			// 
			this.mnuNewBusiness.Name = "mnuNewBusiness";
			this.mnuNewBusiness.Size = new System.Drawing.Size(123, 22);
			this.mnuNewBusiness.Text = "New";
			this.mnuNewBusiness.Click += new System.EventHandler(this.mnuNewBusiness_Click);
			// 
			// mnuDeleteBusiness
			// 
			this.mnuDeleteBusiness.Name = "mnuDeleteBusiness";
			this.mnuDeleteBusiness.Size = new System.Drawing.Size(123, 22);
			this.mnuDeleteBusiness.Text = "Delete";
			this.mnuDeleteBusiness.Click += new System.EventHandler(this.mnuDeleteBusiness_Click);
			// 
			// mnuCopyDataSource
			// 
			this.mnuCopyDataSource.Name = "mnuCopyDataSource";
			this.mnuCopyDataSource.Size = new System.Drawing.Size(123, 22);
			this.mnuCopyDataSource.Text = "Copy";
			this.mnuCopyDataSource.Click += new System.EventHandler(this.mnuCopyDataSource_Click);
			// 
			// templateToolStripMenuItem
			// 
			this.templateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveDataToolStripMenuItem,
            this.usePrepareToolStripMenuItem,
            this.procudureToolStripMenuItem});
			this.templateToolStripMenuItem.Name = "templateToolStripMenuItem";
			this.templateToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
			this.templateToolStripMenuItem.Text = "Template";
			// 
			// saveDataToolStripMenuItem
			// 
			this.saveDataToolStripMenuItem.Name = "saveDataToolStripMenuItem";
			this.saveDataToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.saveDataToolStripMenuItem.Text = "SaveData";
			this.saveDataToolStripMenuItem.Click += new System.EventHandler(this.saveDataToolStripMenuItem_Click);
			// 
			// usePrepareToolStripMenuItem
			// 
			this.usePrepareToolStripMenuItem.Name = "usePrepareToolStripMenuItem";
			this.usePrepareToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.usePrepareToolStripMenuItem.Text = "PreparedStatement";
			this.usePrepareToolStripMenuItem.Click += new System.EventHandler(this.usePrepareToolStripMenuItem_Click);
			// 
			// procudureToolStripMenuItem
			// 
			this.procudureToolStripMenuItem.Name = "procudureToolStripMenuItem";
			this.procudureToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.procudureToolStripMenuItem.Text = "Procedure call";
			this.procudureToolStripMenuItem.Click += new System.EventHandler(this.procudureToolStripMenuItem_Click);
			// 
			// mnuRename
			// 
			this.mnuRename.Name = "mnuRename";
			this.mnuRename.Size = new System.Drawing.Size(123, 22);
			this.mnuRename.Text = "Rename";
			this.mnuRename.Click += new System.EventHandler(this.mnuRename_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "16_mFile.png");
			this.imageList1.Images.SetKeyName(1, "folder.png");
			this.imageList1.Images.SetKeyName(2, "folder_open.png");
			this.imageList1.Images.SetKeyName(3, "16_ShareMeta.png");
			this.imageList1.Images.SetKeyName(4, "dbcon01.png");
			this.imageList1.Images.SetKeyName(5, "126_Edit_16x16_72.png");
			this.imageList1.Images.SetKeyName(6, "file.png");
			this.imageList1.Images.SetKeyName(7, "Server_5720.png");
			this.imageList1.Images.SetKeyName(8, "Button.png");
			this.imageList1.Images.SetKeyName(9, "CChartView.png");
			this.imageList1.Images.SetKeyName(10, "CheckBox.png");
			this.imageList1.Images.SetKeyName(11, "ComboBox.png");
			this.imageList1.Images.SetKeyName(12, "CustomControl.png");
			this.imageList1.Images.SetKeyName(13, "DatePicker.png");
			this.imageList1.Images.SetKeyName(14, "Form.png");
			this.imageList1.Images.SetKeyName(15, "Image.png");
			this.imageList1.Images.SetKeyName(16, "MatrixBrowser.png");
			this.imageList1.Images.SetKeyName(17, "MatrixCubeGrid.png");
			this.imageList1.Images.SetKeyName(18, "MatrixDataGrid.png");
			this.imageList1.Images.SetKeyName(19, "MatrixGauge.png");
			this.imageList1.Images.SetKeyName(20, "MatrixGroupControl.png");
			this.imageList1.Images.SetKeyName(21, "MatrixTextBox.png");
			this.imageList1.Images.SetKeyName(22, "MatrixTreeComboBox.png");
			this.imageList1.Images.SetKeyName(23, "RadioButton.png");
			this.imageList1.Images.SetKeyName(24, "TextBlock.png");
			this.imageList1.Images.SetKeyName(25, "MatrixBrowser.png");
			this.imageList1.Images.SetKeyName(26, "MatrixSpreadSheet.png");
			this.imageList1.Images.SetKeyName(27, "variable.png");
			// 
			// mnuTab
			// 
			this.mnuTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTabClose});
			this.mnuTab.Name = "mnuTab";
			this.mnuTab.Size = new System.Drawing.Size(104, 26);
			// 
			// mnuTabClose
			// 
			this.mnuTabClose.Name = "mnuTabClose";
			this.mnuTabClose.Size = new System.Drawing.Size(103, 22);
			this.mnuTabClose.Text = "Close";
			this.mnuTabClose.Click += new System.EventHandler(this.mnuTabClose_Click);
			// 
			// mnuAPIDoc
			// 
			this.mnuAPIDoc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.appendToolStripMenuItem});
			this.mnuAPIDoc.Name = "mnuAPIDoc";
			this.mnuAPIDoc.Size = new System.Drawing.Size(117, 26);
			// 
			// appendToolStripMenuItem
			// 
			this.appendToolStripMenuItem.Name = "appendToolStripMenuItem";
			this.appendToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.appendToolStripMenuItem.Text = "Append";
			this.appendToolStripMenuItem.Click += new System.EventHandler(this.appendToolStripMenuItem_Click);
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "folder.png");
			this.imageList2.Images.SetKeyName(1, "folder_open.png");
			this.imageList2.Images.SetKeyName(2, "16_mNewMeta.png");
			this.imageList2.Images.SetKeyName(3, "16_preview.png");
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 49);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.tabResources);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.FTabView);
			this.splitContainer1.Size = new System.Drawing.Size(1002, 651);
			this.splitContainer1.SplitterDistance = 259;
			this.splitContainer1.TabIndex = 5;
			// 
			// tabResources
			// 
			this.tabResources.Alignment = System.Windows.Forms.TabAlignment.Left;
			this.tabResources.Controls.Add(this.tpSources);
			this.tabResources.Controls.Add(this.tpAPIDoc);
			this.tabResources.Controls.Add(this.tpServerLogViewer);
			this.tabResources.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabResources.Location = new System.Drawing.Point(0, 0);
			this.tabResources.Multiline = true;
			this.tabResources.Name = "tabResources";
			this.tabResources.SelectedIndex = 0;
			this.tabResources.Size = new System.Drawing.Size(259, 651);
			this.tabResources.TabIndex = 2;
			this.tabResources.SelectedIndexChanged += new System.EventHandler(this.tabResources_SelectedIndexChanged);
			// 
			// tpSources
			// 
			this.tpSources.Controls.Add(this.FSIDE_BAR);
			this.tpSources.Controls.Add(this.splitterSources);
			this.tpSources.Controls.Add(this.tableReportTree);
			this.tpSources.Location = new System.Drawing.Point(22, 4);
			this.tpSources.Name = "tpSources";
			this.tpSources.Padding = new System.Windows.Forms.Padding(3);
			this.tpSources.Size = new System.Drawing.Size(233, 643);
			this.tpSources.TabIndex = 0;
			this.tpSources.Text = "Sources";
			this.tpSources.UseVisualStyleBackColor = true;
			// 
			// FSIDE_BAR
			// 
			this.FSIDE_BAR.Controls.Add(this.FEventListView);
			this.FSIDE_BAR.Controls.Add(this.FSchemaView);
			this.FSIDE_BAR.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FSIDE_BAR.Location = new System.Drawing.Point(3, 306);
			this.FSIDE_BAR.Name = "FSIDE_BAR";
			this.FSIDE_BAR.Size = new System.Drawing.Size(227, 334);
			this.FSIDE_BAR.TabIndex = 2;
			// 
			// FEventListView
			// 
			this.FEventListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FEventListView.Location = new System.Drawing.Point(0, 0);
			this.FEventListView.Name = "FEventListView";
			this.FEventListView.Size = new System.Drawing.Size(227, 334);
			this.FEventListView.TabIndex = 0;
			// 
			// FSchemaView
			// 
			this.FSchemaView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FSchemaView.Location = new System.Drawing.Point(0, 0);
			this.FSchemaView.Name = "FSchemaView";
			this.FSchemaView.Size = new System.Drawing.Size(227, 334);
			this.FSchemaView.TabIndex = 3;
			// 
			// splitterSources
			// 
			this.splitterSources.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterSources.Location = new System.Drawing.Point(3, 303);
			this.splitterSources.Name = "splitterSources";
			this.splitterSources.Size = new System.Drawing.Size(227, 3);
			this.splitterSources.TabIndex = 1;
			this.splitterSources.TabStop = false;
			// 
			// tableReportTree
			// 
			this.tableReportTree.ColumnCount = 1;
			this.tableReportTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableReportTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableReportTree.Controls.Add(this.FReportTree, 0, 1);
			this.tableReportTree.Controls.Add(this.tbxReportTreeKeyWord, 0, 0);
			this.tableReportTree.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableReportTree.Location = new System.Drawing.Point(3, 3);
			this.tableReportTree.Name = "tableReportTree";
			this.tableReportTree.RowCount = 2;
			this.tableReportTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.tableReportTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableReportTree.Size = new System.Drawing.Size(227, 300);
			this.tableReportTree.TabIndex = 0;
			// 
			// FReportTree
			// 
			this.FReportTree.AllowDrop = true;
			this.FReportTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.FReportTree.ContextMenuStrip = this.mnuTree;
			this.FReportTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FReportTree.ImageIndex = 0;
			this.FReportTree.ImageList = this.imageList1;
			this.FReportTree.LabelEdit = true;
			this.FReportTree.Location = new System.Drawing.Point(3, 28);
			this.FReportTree.Name = "FReportTree";
			this.FReportTree.SelectedImageIndex = 0;
			this.FReportTree.Size = new System.Drawing.Size(221, 269);
			this.FReportTree.TabIndex = 0;
			this.FReportTree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.FReportTree_AfterLabelEdit);
			// 
			// tbxReportTreeKeyWord
			// 
			this.tbxReportTreeKeyWord.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbxReportTreeKeyWord.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbxReportTreeKeyWord.Location = new System.Drawing.Point(3, 3);
			this.tbxReportTreeKeyWord.Name = "tbxReportTreeKeyWord";
			this.tbxReportTreeKeyWord.Size = new System.Drawing.Size(221, 21);
			this.tbxReportTreeKeyWord.TabIndex = 1;
			this.tbxReportTreeKeyWord.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbxReportTreeKeyWord_KeyUp);
			// 
			// tpAPIDoc
			// 
			this.tpAPIDoc.Controls.Add(this.FAPIViewClient);
			this.tpAPIDoc.Controls.Add(this.FAPIViewServer);
			this.tpAPIDoc.Location = new System.Drawing.Point(22, 4);
			this.tpAPIDoc.Name = "tpAPIDoc";
			this.tpAPIDoc.Padding = new System.Windows.Forms.Padding(3);
			this.tpAPIDoc.Size = new System.Drawing.Size(233, 643);
			this.tpAPIDoc.TabIndex = 1;
			this.tpAPIDoc.Text = "API Document";
			this.tpAPIDoc.UseVisualStyleBackColor = true;
			// 
			// FAPIViewClient
			// 
			this.FAPIViewClient.ContextMenuStrip = this.mnuAPIDoc;
			this.FAPIViewClient.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FAPIViewClient.Location = new System.Drawing.Point(3, 3);
			this.FAPIViewClient.Name = "FAPIViewClient";
			this.FAPIViewClient.Size = new System.Drawing.Size(227, 637);
			this.FAPIViewClient.TabIndex = 1;
			// 
			// FAPIViewServer
			// 
			this.FAPIViewServer.ContextMenuStrip = this.mnuAPIDoc;
			this.FAPIViewServer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FAPIViewServer.Location = new System.Drawing.Point(3, 3);
			this.FAPIViewServer.Name = "FAPIViewServer";
			this.FAPIViewServer.Size = new System.Drawing.Size(227, 637);
			this.FAPIViewServer.TabIndex = 2;
			// 
			// tpServerLogViewer
			// 
			this.tpServerLogViewer.Controls.Add(this.logFileListView1);
			this.tpServerLogViewer.Location = new System.Drawing.Point(22, 4);
			this.tpServerLogViewer.Name = "tpServerLogViewer";
			this.tpServerLogViewer.Padding = new System.Windows.Forms.Padding(3);
			this.tpServerLogViewer.Size = new System.Drawing.Size(233, 643);
			this.tpServerLogViewer.TabIndex = 2;
			this.tpServerLogViewer.Text = "View Logs";
			this.tpServerLogViewer.UseVisualStyleBackColor = true;
			// 
			// logFileListView1
			// 
			this.logFileListView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.logFileListView1.ImageIndex = 0;
			this.logFileListView1.ImageList = this.imageList2;
			this.logFileListView1.Location = new System.Drawing.Point(3, 3);
			this.logFileListView1.Name = "logFileListView1";
			treeNode1.ImageIndex = 8;
			treeNode1.Name = "Matrix";
			treeNode1.SelectedImageIndex = 8;
			treeNode1.Text = "Matrix Server";
			treeNode2.ImageIndex = 8;
			treeNode2.Name = "OLAP";
			treeNode2.SelectedImageIndex = 8;
			treeNode2.Text = "i-OLAP Server";
			treeNode3.ImageIndex = 1;
			treeNode3.Name = "Matrix";
			treeNode3.SelectedImageIndex = 1;
			treeNode3.Text = "Matrix Server";
			treeNode4.ImageIndex = 1;
			treeNode4.Name = "OLAP";
			treeNode4.SelectedImageIndex = 1;
			treeNode4.Text = "i-OLAP Server";
			this.logFileListView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4});
			this.logFileListView1.SelectedImageIndex = 0;
			this.logFileListView1.ServiceURL = null;
			this.logFileListView1.Size = new System.Drawing.Size(227, 637);
			this.logFileListView1.TabIndex = 0;
			// 
			// FTabView
			// 
			this.FTabView.ContextMenuStrip = this.mnuTab;
			this.FTabView.Controls.Add(this.tabPage2);
			this.FTabView.DataLoader = null;
			this.FTabView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FTabView.EventListView = null;
			this.FTabView.ImageList = this.imageList1;
			this.FTabView.Location = new System.Drawing.Point(0, 0);
			this.FTabView.Name = "FTabView";
			this.FTabView.SelectedIndex = 0;
			this.FTabView.ServiceURL = null;
			this.FTabView.Size = new System.Drawing.Size(739, 651);
			this.FTabView.TabIndex = 0;
			// 
			// tabPage2
			// 
			this.tabPage2.Location = new System.Drawing.Point(4, 23);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(731, 624);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "dd";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// MDIMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.HighlightText;
			this.ClientSize = new System.Drawing.Size(1002, 722);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.mainMenu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.mainMenu;
			this.Name = "MDIMain";
			this.Text = "i-CANVAS";
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.mnuTree.ResumeLayout(false);
			this.mnuTab.ResumeLayout(false);
			this.mnuAPIDoc.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.tabResources.ResumeLayout(false);
			this.tpSources.ResumeLayout(false);
			this.FSIDE_BAR.ResumeLayout(false);
			this.tableReportTree.ResumeLayout(false);
			this.tableReportTree.PerformLayout();
			this.tpAPIDoc.ResumeLayout(false);
			this.tpServerLogViewer.ResumeLayout(false);
			this.FTabView.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuNew;
		private System.Windows.Forms.ToolStripMenuItem mnuOpen;
		private System.Windows.Forms.ToolStripMenuItem mnuSave;
		private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
		private System.Windows.Forms.ToolStripMenuItem mnuExit;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuCut;
		private System.Windows.Forms.ToolStripMenuItem mnuCopy;
		private System.Windows.Forms.ToolStripMenuItem mnuPaste;
		private System.Windows.Forms.ToolStripMenuItem mnuDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mnuUndo;
		private System.Windows.Forms.ToolStripMenuItem mnuRedo;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsOpen;
		private System.Windows.Forms.ToolStripButton tsSave;
		private System.Windows.Forms.ToolStripButton tsSaveAs;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsCut;
		private System.Windows.Forms.ToolStripButton tsCopy;
		private System.Windows.Forms.ToolStripButton tsPaste;
		private System.Windows.Forms.ToolStripButton tsDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tsUndo;
		private System.Windows.Forms.ToolStripButton tsRedo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton tsIndent;
		private System.Windows.Forms.ToolStripButton tsUnDent;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton tsComment;
		private System.Windows.Forms.ToolStripButton tsUnComment;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton tsSearch;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuHelp;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem mnuSearch;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel txtStatus;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private ReportTreeView FReportTree;
		private ReportTabView FTabView;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ImageList imageList1;
		private EventListView FEventListView;
		private System.Windows.Forms.ContextMenuStrip mnuTree;
		private System.Windows.Forms.ContextMenuStrip mnuTab;
		private System.Windows.Forms.ToolStripMenuItem mnuTabClose;
		private System.Windows.Forms.ToolStripMenuItem mnuNewBusiness;
		private System.Windows.Forms.ToolStripMenuItem mnuDeleteBusiness;
		private System.Windows.Forms.TabControl tabResources;
		private System.Windows.Forms.TabPage tpSources;
		private System.Windows.Forms.TabPage tpAPIDoc;
		private APIViewer FAPIViewServer;
		private APIViewer FAPIViewClient;
		private System.Windows.Forms.ToolStripStatusLabel FStatusUSER;
		private System.Windows.Forms.ToolStripStatusLabel FStatusMessage;
		private System.Windows.Forms.ContextMenuStrip mnuAPIDoc;
		private System.Windows.Forms.ToolStripMenuItem appendToolStripMenuItem;
		private System.Windows.Forms.Splitter splitterSources;
		private System.Windows.Forms.ToolStripMenuItem mnuNewDataSource;
		private System.Windows.Forms.ToolStripMenuItem mnuNewServerScript;
		private System.Windows.Forms.ToolStripDropDownButton tsNew;
		private System.Windows.Forms.ToolStripMenuItem tsNewDataSource;
		private System.Windows.Forms.ToolStripMenuItem tsNewServerScript;
		private UIDBSchemaView FSchemaView;
		private System.Windows.Forms.Panel FSIDE_BAR;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem mnuFormatToJScript;
		private System.Windows.Forms.ToolStripMenuItem mnuFormatToSQL;
		private System.Windows.Forms.ToolStripMenuItem templateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveDataToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem usePrepareToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem procudureToolStripMenuItem;
		private System.Windows.Forms.TabPage tpServerLogViewer;
		private LogFileListView logFileListView1;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.ToolStripMenuItem closeAllDocumentsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuCopyDataSource;
		private System.Windows.Forms.ToolStripMenuItem mnuRename;
		private System.Windows.Forms.ToolStripMenuItem toolToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuOption;
		private System.Windows.Forms.ToolStripStatusLabel statusVersion;
		private System.Windows.Forms.ToolStripMenuItem mnuExcelToJsonHelper;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.TableLayoutPanel tableReportTree;
		private System.Windows.Forms.TextBox tbxReportTreeKeyWord;


	}
}
