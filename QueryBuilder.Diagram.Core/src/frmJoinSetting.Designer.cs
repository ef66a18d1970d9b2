namespace QueryBuilder.Diagram.Core {
    partial class frmJoinSetting {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmJoinSetting));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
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
            this.columnLinkSQL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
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
            this.groupBoxJoinType = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.cboJoinType = new System.Windows.Forms.ComboBox();
            this.cboInputOperator = new System.Windows.Forms.ComboBox();
            this.grpExpression = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tbxExpression = new System.Windows.Forms.RichTextBox();
            this.btnEditSQL = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBoxJoinList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FJoinList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBoxFrom.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.groupBoxTo.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.groupBoxJoinType.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.grpExpression.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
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
            this.tableLayoutPanel1.Size = new System.Drawing.Size(859, 678);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOk.Location = new System.Drawing.Point(684, 648);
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
            this.btnCancel.Location = new System.Drawing.Point(769, 648);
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
            this.panel1.Controls.Add(this.groupBoxJoinList);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(853, 642);
            this.panel1.TabIndex = 2;
            // 
            // groupBoxJoinList
            // 
            this.groupBoxJoinList.Controls.Add(this.splitContainer1);
            this.groupBoxJoinList.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.groupBoxJoinList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxJoinList.Location = new System.Drawing.Point(0, 0);
            this.groupBoxJoinList.Name = "groupBoxJoinList";
            this.groupBoxJoinList.Size = new System.Drawing.Size(853, 642);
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
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel6);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(847, 622);
            this.splitContainer1.SplitterDistance = 197;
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
            this.tableLayoutPanel6.Size = new System.Drawing.Size(847, 197);
            this.tableLayoutPanel6.TabIndex = 4;
            // 
            // btnNewLink
            // 
            this.btnNewLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNewLink.Location = new System.Drawing.Point(762, 172);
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
            this.columnToTableCode,
            this.columnLinkSQL});
            this.tableLayoutPanel6.SetColumnSpan(this.FJoinList, 3);
            this.FJoinList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FJoinList.Location = new System.Drawing.Point(3, 3);
            this.FJoinList.Name = "FJoinList";
            this.FJoinList.RowHeadersVisible = false;
            this.FJoinList.RowTemplate.Height = 23;
            this.FJoinList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.FJoinList.Size = new System.Drawing.Size(841, 166);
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
            // columnLinkSQL
            // 
            this.columnLinkSQL.DataPropertyName = "SQL";
            this.columnLinkSQL.HeaderText = "SQL";
            this.columnLinkSQL.Name = "columnLinkSQL";
            this.columnLinkSQL.Visible = false;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.tableLayoutPanel4);
            this.splitContainer2.Panel2.Controls.Add(this.grpExpression);
            this.splitContainer2.Size = new System.Drawing.Size(847, 421);
            this.splitContainer2.SplitterDistance = 264;
            this.splitContainer2.TabIndex = 0;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.Controls.Add(this.groupBoxFrom, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.groupBoxTo, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.groupBoxJoinType, 1, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 264F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 264F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(847, 264);
            this.tableLayoutPanel4.TabIndex = 6;
            // 
            // groupBoxFrom
            // 
            this.groupBoxFrom.Controls.Add(this.tableLayoutPanel7);
            this.groupBoxFrom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFrom.Location = new System.Drawing.Point(3, 3);
            this.groupBoxFrom.Name = "groupBoxFrom";
            this.groupBoxFrom.Size = new System.Drawing.Size(367, 258);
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
            this.tableLayoutPanel7.Size = new System.Drawing.Size(361, 238);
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
            this.treeFromFields.Size = new System.Drawing.Size(355, 207);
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
            this.cboFromTable.Size = new System.Drawing.Size(355, 20);
            this.cboFromTable.TabIndex = 2;
            // 
            // groupBoxTo
            // 
            this.groupBoxTo.Controls.Add(this.tableLayoutPanel5);
            this.groupBoxTo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxTo.Location = new System.Drawing.Point(476, 3);
            this.groupBoxTo.Name = "groupBoxTo";
            this.groupBoxTo.Size = new System.Drawing.Size(368, 258);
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
            this.tableLayoutPanel5.Size = new System.Drawing.Size(362, 238);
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
            this.treeToFields.Size = new System.Drawing.Size(356, 207);
            this.treeToFields.TabIndex = 3;
            // 
            // cboToTable
            // 
            this.cboToTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboToTable.FormattingEnabled = true;
            this.cboToTable.Location = new System.Drawing.Point(3, 3);
            this.cboToTable.Name = "cboToTable";
            this.cboToTable.Size = new System.Drawing.Size(356, 20);
            this.cboToTable.TabIndex = 2;
            // 
            // groupBoxJoinType
            // 
            this.groupBoxJoinType.Controls.Add(this.tableLayoutPanel8);
            this.groupBoxJoinType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxJoinType.Location = new System.Drawing.Point(376, 3);
            this.groupBoxJoinType.Name = "groupBoxJoinType";
            this.groupBoxJoinType.Size = new System.Drawing.Size(94, 258);
            this.groupBoxJoinType.TabIndex = 4;
            this.groupBoxJoinType.TabStop = false;
            this.groupBoxJoinType.Text = "Join Type";
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.ColumnCount = 1;
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.Controls.Add(this.cboJoinType, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.cboInputOperator, 0, 2);
            this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel8.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 4;
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.Size = new System.Drawing.Size(88, 238);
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
            // cboInputOperator
            // 
            this.cboInputOperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboInputOperator.FormattingEnabled = true;
            this.cboInputOperator.Location = new System.Drawing.Point(3, 33);
            this.cboInputOperator.Name = "cboInputOperator";
            this.cboInputOperator.Size = new System.Drawing.Size(82, 20);
            this.cboInputOperator.TabIndex = 2;
            // 
            // grpExpression
            // 
            this.grpExpression.Controls.Add(this.tableLayoutPanel2);
            this.grpExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpExpression.Location = new System.Drawing.Point(0, 0);
            this.grpExpression.Name = "grpExpression";
            this.grpExpression.Size = new System.Drawing.Size(847, 153);
            this.grpExpression.TabIndex = 0;
            this.grpExpression.TabStop = false;
            this.grpExpression.Text = "SQL";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.Controls.Add(this.tbxExpression, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnEditSQL, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(841, 133);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // tbxExpression
            // 
            this.tbxExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxExpression.Location = new System.Drawing.Point(3, 3);
            this.tbxExpression.Name = "tbxExpression";
            this.tbxExpression.ReadOnly = true;
            this.tableLayoutPanel2.SetRowSpan(this.tbxExpression, 2);
            this.tbxExpression.Size = new System.Drawing.Size(755, 127);
            this.tbxExpression.TabIndex = 0;
            this.tbxExpression.Text = "";
            // 
            // btnEditSQL
            // 
            this.btnEditSQL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnEditSQL.Enabled = false;
            this.btnEditSQL.Location = new System.Drawing.Point(761, 0);
            this.btnEditSQL.Margin = new System.Windows.Forms.Padding(0);
            this.btnEditSQL.Name = "btnEditSQL";
            this.btnEditSQL.Size = new System.Drawing.Size(80, 25);
            this.btnEditSQL.TabIndex = 1;
            this.btnEditSQL.Text = "Edit";
            this.btnEditSQL.UseVisualStyleBackColor = true;
            this.btnEditSQL.Click += new System.EventHandler(this.btnEditSQL_Click);
            // 
            // frmJoinSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(859, 678);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmJoinSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Join Setting";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBoxJoinList.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FJoinList)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.groupBoxFrom.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.groupBoxTo.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.groupBoxJoinType.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.grpExpression.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView FJoinList;
        private System.Windows.Forms.ComboBox cboToTable;
        private System.Windows.Forms.GroupBox groupBoxJoinList;
        private System.Windows.Forms.GroupBox groupBoxJoinType;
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
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.ComboBox cboFromTable;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.ComboBox cboJoinType;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox grpExpression;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.RichTextBox tbxExpression;
        private System.Windows.Forms.Button btnEditSQL;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFromField;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOperator;
        private System.Windows.Forms.DataGridViewTextBoxColumn colToField;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnJoinType;
        private System.Windows.Forms.DataGridViewImageColumn colImageDelete;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJoinCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnFromCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnFromTableCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToTableCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnLinkSQL;
    }
}
