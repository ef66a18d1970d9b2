namespace QueryBuilder.Diagram.Core
{
    partial class frmJoinSetting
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmJoinSetting));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPageJoin = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxJoinList = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.btnNewLink = new System.Windows.Forms.Button();
            this.FJoinList = new System.Windows.Forms.DataGridView();
            this.colFromField = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperator = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colToField = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnJoinType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colImageDelete = new System.Windows.Forms.DataGridViewImageColumn();
            this.colJoinCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnFromCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnFromTableCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToTableCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxFrom = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.treeFromFields = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cboFromTable = new System.Windows.Forms.ComboBox();
            this.groupBoxTo = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.treeToFields = new System.Windows.Forms.TreeView();
            this.cboToTable = new System.Windows.Forms.ComboBox();
            this.cboInputOperator = new System.Windows.Forms.ComboBox();
            this.groupBoxJoinType = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.cboJoinType = new System.Windows.Forms.ComboBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.tabPageBase = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.labelTableName = new System.Windows.Forms.Label();
            this.labelAlias = new System.Windows.Forms.Label();
            this.labelDrivingWeight = new System.Windows.Forms.Label();
            this.tbxAlias = new System.Windows.Forms.TextBox();
            this.numberDrivingWeight = new System.Windows.Forms.NumericUpDown();
            this.lblTableName = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabPageJoin.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBoxJoinList.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FJoinList)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBoxFrom.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.groupBoxTo.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.groupBoxJoinType.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.tabPageBase.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberDrivingWeight)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(778, 581);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOk.Location = new System.Drawing.Point(603, 551);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Location = new System.Drawing.Point(688, 551);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 53);
            this.panel1.Controls.Add(this.tabMain);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(772, 545);
            this.panel1.TabIndex = 2;
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPageJoin);
            this.tabMain.Controls.Add(this.tabPageBase);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(772, 545);
            this.tabMain.TabIndex = 8;
            // 
            // tabPageJoin
            // 
            this.tabPageJoin.Controls.Add(this.tableLayoutPanel2);
            this.tabPageJoin.Location = new System.Drawing.Point(4, 22);
            this.tabPageJoin.Name = "tabPageJoin";
            this.tabPageJoin.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageJoin.Size = new System.Drawing.Size(764, 519);
            this.tabPageJoin.TabIndex = 1;
            this.tabPageJoin.Text = "Join";
            this.tabPageJoin.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.groupBoxJoinList, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(758, 513);
            this.tableLayoutPanel2.TabIndex = 7;
            // 
            // groupBoxJoinList
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.groupBoxJoinList, 4);
            this.groupBoxJoinList.Controls.Add(this.splitContainer1);
            this.groupBoxJoinList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxJoinList.Location = new System.Drawing.Point(3, 3);
            this.groupBoxJoinList.Name = "groupBoxJoinList";
            this.groupBoxJoinList.Size = new System.Drawing.Size(752, 507);
            this.groupBoxJoinList.TabIndex = 6;
            this.groupBoxJoinList.TabStop = false;
            this.groupBoxJoinList.Text = "Join List";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 17);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel6);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel3);
            this.splitContainer1.Size = new System.Drawing.Size(746, 487);
            this.splitContainer1.SplitterDistance = 223;
            this.splitContainer1.TabIndex = 6;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 3;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel6.Controls.Add(this.btnNewLink, 1, 1);
            this.tableLayoutPanel6.Controls.Add(this.FJoinList, 0, 0);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 2;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(746, 223);
            this.tableLayoutPanel6.TabIndex = 4;
            // 
            // btnNewLink
            // 
            this.btnNewLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNewLink.Location = new System.Drawing.Point(661, 198);
            this.btnNewLink.Margin = new System.Windows.Forms.Padding(0);
            this.btnNewLink.Name = "btnNewLink";
            this.btnNewLink.Size = new System.Drawing.Size(80, 25);
            this.btnNewLink.TabIndex = 5;
            this.btnNewLink.Text = "Add";
            this.btnNewLink.UseVisualStyleBackColor = true;
            this.btnNewLink.Click += new System.EventHandler(this.btnNewLink_Click);
            // 
            // FJoinList
            // 
            this.FJoinList.AllowUserToAddRows = false;
            this.FJoinList.AllowUserToDeleteRows = false;
            this.FJoinList.AllowUserToResizeRows = false;
            this.FJoinList.BackgroundColor = System.Drawing.Color.White;
            this.FJoinList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.FJoinList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFromField,
            this.colOperator,
            this.colToField,
            this.columnJoinType,
            this.colImageDelete,
            this.colJoinCode,
            this.columnFromCode,
            this.columnToCode,
            this.columnFromTableCode,
            this.columnToTableCode});
            this.tableLayoutPanel6.SetColumnSpan(this.FJoinList, 3);
            this.FJoinList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FJoinList.Location = new System.Drawing.Point(3, 3);
            this.FJoinList.Name = "FJoinList";
            this.FJoinList.RowHeadersVisible = false;
            this.FJoinList.RowTemplate.Height = 23;
            this.FJoinList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.FJoinList.Size = new System.Drawing.Size(740, 192);
            this.FJoinList.TabIndex = 3;
            // 
            // colFromField
            // 
            this.colFromField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colFromField.DataPropertyName = "FROM_NAME";
            this.colFromField.HeaderText = "From";
            this.colFromField.Name = "colFromField";
            this.colFromField.ReadOnly = true;
            this.colFromField.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colOperator
            // 
            this.colOperator.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colOperator.DataPropertyName = "OPERATOR_NAME";
            this.colOperator.HeaderText = "Operator";
            this.colOperator.Name = "colOperator";
            this.colOperator.ReadOnly = true;
            this.colOperator.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colOperator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colOperator.Width = 59;
            // 
            // colToField
            // 
            this.colToField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colToField.DataPropertyName = "TO_NAME";
            this.colToField.HeaderText = "To";
            this.colToField.Name = "colToField";
            this.colToField.ReadOnly = true;
            this.colToField.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // columnJoinType
            // 
            this.columnJoinType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.columnJoinType.DataPropertyName = "JOIN_TYPE";
            this.columnJoinType.HeaderText = "Join Type";
            this.columnJoinType.Name = "columnJoinType";
            this.columnJoinType.ReadOnly = true;
            // 
            // colImageDelete
            // 
            this.colImageDelete.DataPropertyName = "IMAGE";
            this.colImageDelete.HeaderText = "";
            this.colImageDelete.Name = "colImageDelete";
            this.colImageDelete.ReadOnly = true;
            this.colImageDelete.Width = 30;
            // 
            // colJoinCode
            // 
            this.colJoinCode.DataPropertyName = "JOIN_CODE";
            this.colJoinCode.HeaderText = "JoinCode";
            this.colJoinCode.Name = "colJoinCode";
            this.colJoinCode.Visible = false;
            // 
            // columnFromCode
            // 
            this.columnFromCode.DataPropertyName = "FROM_CODE";
            this.columnFromCode.HeaderText = "From Code";
            this.columnFromCode.Name = "columnFromCode";
            this.columnFromCode.Visible = false;
            // 
            // columnToCode
            // 
            this.columnToCode.DataPropertyName = "TO_CODE";
            this.columnToCode.HeaderText = "To Code";
            this.columnToCode.Name = "columnToCode";
            this.columnToCode.Visible = false;
            // 
            // columnFromTableCode
            // 
            this.columnFromTableCode.DataPropertyName = "FROM_TABLE_CODE";
            this.columnFromTableCode.HeaderText = "From Table Code";
            this.columnFromTableCode.Name = "columnFromTableCode";
            this.columnFromTableCode.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnFromTableCode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.columnFromTableCode.Visible = false;
            // 
            // columnToTableCode
            // 
            this.columnToTableCode.DataPropertyName = "TO_TABLE_CODE";
            this.columnToTableCode.HeaderText = "ToTableCode";
            this.columnToTableCode.Name = "columnToTableCode";
            this.columnToTableCode.Visible = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 5;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnUpdate, 3, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(746, 260);
            this.tableLayoutPanel3.TabIndex = 4;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel3.SetColumnSpan(this.tableLayoutPanel4, 5);
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.Controls.Add(this.groupBoxFrom, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.groupBoxTo, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.cboInputOperator, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.groupBoxJoinType, 1, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(740, 254);
            this.tableLayoutPanel4.TabIndex = 6;
            // 
            // groupBoxFrom
            // 
            this.groupBoxFrom.Controls.Add(this.tableLayoutPanel7);
            this.groupBoxFrom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFrom.Location = new System.Drawing.Point(3, 3);
            this.groupBoxFrom.Name = "groupBoxFrom";
            this.tableLayoutPanel4.SetRowSpan(this.groupBoxFrom, 3);
            this.groupBoxFrom.Size = new System.Drawing.Size(314, 248);
            this.groupBoxFrom.TabIndex = 0;
            this.groupBoxFrom.TabStop = false;
            this.groupBoxFrom.Text = "From";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 1;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel7.Controls.Add(this.treeFromFields, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.cboFromTable, 0, 0);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 2;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(308, 228);
            this.tableLayoutPanel7.TabIndex = 2;
            // 
            // treeFromFields
            // 
            this.treeFromFields.CheckBoxes = true;
            this.treeFromFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeFromFields.ImageIndex = 0;
            this.treeFromFields.ImageList = this.imageList1;
            this.treeFromFields.Location = new System.Drawing.Point(3, 28);
            this.treeFromFields.Name = "treeFromFields";
            this.treeFromFields.SelectedImageIndex = 0;
            this.treeFromFields.Size = new System.Drawing.Size(302, 197);
            this.treeFromFields.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.png");
            this.imageList1.Images.SetKeyName(1, "folder_open.png");
            this.imageList1.Images.SetKeyName(2, "Dimension.png");
            this.imageList1.Images.SetKeyName(3, "Measure.png");
            this.imageList1.Images.SetKeyName(4, "Period.png");
            this.imageList1.Images.SetKeyName(5, "Attribute.png");
            this.imageList1.Images.SetKeyName(6, "CheckMark_6909_24.bmp");
            // 
            // cboFromTable
            // 
            this.cboFromTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboFromTable.FormattingEnabled = true;
            this.cboFromTable.Location = new System.Drawing.Point(3, 3);
            this.cboFromTable.Name = "cboFromTable";
            this.cboFromTable.Size = new System.Drawing.Size(302, 20);
            this.cboFromTable.TabIndex = 2;
            // 
            // groupBoxTo
            // 
            this.groupBoxTo.Controls.Add(this.tableLayoutPanel5);
            this.groupBoxTo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxTo.Location = new System.Drawing.Point(423, 3);
            this.groupBoxTo.Name = "groupBoxTo";
            this.tableLayoutPanel4.SetRowSpan(this.groupBoxTo, 3);
            this.groupBoxTo.Size = new System.Drawing.Size(314, 248);
            this.groupBoxTo.TabIndex = 1;
            this.groupBoxTo.TabStop = false;
            this.groupBoxTo.Text = "To";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.treeToFields, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.cboToTable, 0, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(308, 228);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // treeToFields
            // 
            this.treeToFields.CheckBoxes = true;
            this.treeToFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeToFields.ImageIndex = 0;
            this.treeToFields.ImageList = this.imageList1;
            this.treeToFields.Location = new System.Drawing.Point(3, 28);
            this.treeToFields.Name = "treeToFields";
            this.treeToFields.SelectedImageIndex = 0;
            this.treeToFields.Size = new System.Drawing.Size(302, 197);
            this.treeToFields.TabIndex = 3;
            // 
            // cboToTable
            // 
            this.cboToTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboToTable.FormattingEnabled = true;
            this.cboToTable.Location = new System.Drawing.Point(3, 3);
            this.cboToTable.Name = "cboToTable";
            this.cboToTable.Size = new System.Drawing.Size(302, 20);
            this.cboToTable.TabIndex = 2;
            // 
            // cboInputOperator
            // 
            this.cboInputOperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboInputOperator.FormattingEnabled = true;
            this.cboInputOperator.Location = new System.Drawing.Point(323, 117);
            this.cboInputOperator.Name = "cboInputOperator";
            this.cboInputOperator.Size = new System.Drawing.Size(94, 20);
            this.cboInputOperator.TabIndex = 2;
            // 
            // groupBoxJoinType
            // 
            this.groupBoxJoinType.Controls.Add(this.tableLayoutPanel8);
            this.groupBoxJoinType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxJoinType.Location = new System.Drawing.Point(323, 3);
            this.groupBoxJoinType.Name = "groupBoxJoinType";
            this.groupBoxJoinType.Size = new System.Drawing.Size(94, 108);
            this.groupBoxJoinType.TabIndex = 4;
            this.groupBoxJoinType.TabStop = false;
            this.groupBoxJoinType.Text = "Join Type";
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.ColumnCount = 1;
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel8.Controls.Add(this.cboJoinType, 0, 0);
            this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel8.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 2;
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.Size = new System.Drawing.Size(88, 88);
            this.tableLayoutPanel8.TabIndex = 0;
            // 
            // cboJoinType
            // 
            this.cboJoinType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboJoinType.FormattingEnabled = true;
            this.cboJoinType.Items.AddRange(new object[] {
            "Inner",
            "LeftOuter",
            "RightOuter"});
            this.cboJoinType.Location = new System.Drawing.Point(3, 3);
            this.cboJoinType.Name = "cboJoinType";
            this.cboJoinType.Size = new System.Drawing.Size(82, 20);
            this.cboJoinType.TabIndex = 0;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnUpdate.Location = new System.Drawing.Point(661, 260);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(0);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(80, 1);
            this.btnUpdate.TabIndex = 7;
            this.btnUpdate.Text = "Modify";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // tabPageBase
            // 
            this.tabPageBase.Controls.Add(this.groupBox5);
            this.tabPageBase.Location = new System.Drawing.Point(4, 22);
            this.tabPageBase.Name = "tabPageBase";
            this.tabPageBase.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageBase.Size = new System.Drawing.Size(764, 519);
            this.tabPageBase.TabIndex = 0;
            this.tabPageBase.Text = "Base";
            this.tabPageBase.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.tableLayoutPanel9);
            this.groupBox5.Location = new System.Drawing.Point(6, 6);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(392, 227);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.ColumnCount = 2;
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel9.Controls.Add(this.labelTableName, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.labelAlias, 0, 1);
            this.tableLayoutPanel9.Controls.Add(this.labelDrivingWeight, 0, 2);
            this.tableLayoutPanel9.Controls.Add(this.tbxAlias, 1, 1);
            this.tableLayoutPanel9.Controls.Add(this.numberDrivingWeight, 1, 2);
            this.tableLayoutPanel9.Controls.Add(this.lblTableName, 1, 0);
            this.tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel9.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.RowCount = 4;
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel9.Size = new System.Drawing.Size(386, 207);
            this.tableLayoutPanel9.TabIndex = 0;
            // 
            // labelTableName
            // 
            this.labelTableName.AutoSize = true;
            this.labelTableName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTableName.Location = new System.Drawing.Point(3, 0);
            this.labelTableName.Name = "labelTableName";
            this.labelTableName.Size = new System.Drawing.Size(94, 25);
            this.labelTableName.TabIndex = 0;
            this.labelTableName.Text = "Name";
            this.labelTableName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelAlias
            // 
            this.labelAlias.AutoSize = true;
            this.labelAlias.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelAlias.Location = new System.Drawing.Point(3, 25);
            this.labelAlias.Name = "labelAlias";
            this.labelAlias.Size = new System.Drawing.Size(94, 25);
            this.labelAlias.TabIndex = 1;
            this.labelAlias.Text = "Alias";
            this.labelAlias.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelDrivingWeight
            // 
            this.labelDrivingWeight.AutoSize = true;
            this.labelDrivingWeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDrivingWeight.Location = new System.Drawing.Point(3, 50);
            this.labelDrivingWeight.Name = "labelDrivingWeight";
            this.labelDrivingWeight.Size = new System.Drawing.Size(94, 25);
            this.labelDrivingWeight.TabIndex = 2;
            this.labelDrivingWeight.Text = "Driving Weight";
            this.labelDrivingWeight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbxAlias
            // 
            this.tbxAlias.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxAlias.Location = new System.Drawing.Point(103, 28);
            this.tbxAlias.Name = "tbxAlias";
            this.tbxAlias.Size = new System.Drawing.Size(280, 21);
            this.tbxAlias.TabIndex = 3;
            // 
            // numberDrivingWeight
            // 
            this.numberDrivingWeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numberDrivingWeight.Location = new System.Drawing.Point(103, 53);
            this.numberDrivingWeight.Name = "numberDrivingWeight";
            this.numberDrivingWeight.Size = new System.Drawing.Size(280, 21);
            this.numberDrivingWeight.TabIndex = 4;
            // 
            // lblTableName
            // 
            this.lblTableName.AutoSize = true;
            this.lblTableName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTableName.Location = new System.Drawing.Point(103, 0);
            this.lblTableName.Name = "lblTableName";
            this.lblTableName.Size = new System.Drawing.Size(280, 25);
            this.lblTableName.TabIndex = 5;
            this.lblTableName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmJoinSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(778, 581);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmJoinSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Join Setting";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabPageJoin.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.groupBoxJoinList.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FJoinList)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.groupBoxFrom.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.groupBoxTo.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.groupBoxJoinType.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tabPageBase.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberDrivingWeight)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView FJoinList;
        private System.Windows.Forms.ComboBox cboToTable;
        private System.Windows.Forms.GroupBox groupBoxJoinList;
        private System.Windows.Forms.GroupBox groupBoxJoinType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabPageBase;
        private System.Windows.Forms.TabPage tabPageJoin;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button btnNewLink;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.GroupBox groupBoxFrom;
        private System.Windows.Forms.GroupBox groupBoxTo;
        private System.Windows.Forms.ComboBox cboInputOperator;
        private System.Windows.Forms.TreeView treeFromFields;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TreeView treeToFields;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.ComboBox cboFromTable;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.ComboBox cboJoinType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFromField;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOperator;
        private System.Windows.Forms.DataGridViewTextBoxColumn colToField;
        private System.Windows.Forms.DataGridViewImageColumn colImageDelete;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJoinCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnJoinType;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnFromCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnFromTableCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToTableCode;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.Label labelTableName;
        private System.Windows.Forms.Label labelAlias;
        private System.Windows.Forms.Label labelDrivingWeight;
        private System.Windows.Forms.TextBox tbxAlias;
        private System.Windows.Forms.NumericUpDown numberDrivingWeight;
        private System.Windows.Forms.Label lblTableName;
    }
}
