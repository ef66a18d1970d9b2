namespace QueryBuilderControl
{
    partial class UIGroupBySetting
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIGroupBySetting));
            this.treeAvaliable = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupAvaliable = new System.Windows.Forms.GroupBox();
            this.groupSelected = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.GridSelected = new DataGridViewEx();
            this.btnClear = new System.Windows.Forms.Button();
            this.chkDefaultGroupBy = new System.Windows.Forms.CheckBox();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.grid_column_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grid_column_GroupType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupAvaliable.SuspendLayout();
            this.groupSelected.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridSelected)).BeginInit();
            this.SuspendLayout();
            // 
            // treeAvaliable
            // 
            this.treeAvaliable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeAvaliable.ImageIndex = 0;
            this.treeAvaliable.ImageList = this.imageList1;
            this.treeAvaliable.Location = new System.Drawing.Point(3, 17);
            this.treeAvaliable.Name = "treeAvaliable";
            this.treeAvaliable.SelectedImageIndex = 0;
            this.treeAvaliable.Size = new System.Drawing.Size(314, 547);
            this.treeAvaliable.TabIndex = 5;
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
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupAvaliable);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupSelected);
            this.splitContainer1.Size = new System.Drawing.Size(845, 567);
            this.splitContainer1.SplitterDistance = 320;
            this.splitContainer1.TabIndex = 3;
            // 
            // groupAvaliable
            // 
            this.groupAvaliable.Controls.Add(this.treeAvaliable);
            this.groupAvaliable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupAvaliable.Location = new System.Drawing.Point(0, 0);
            this.groupAvaliable.Name = "groupAvaliable";
            this.groupAvaliable.Size = new System.Drawing.Size(320, 567);
            this.groupAvaliable.TabIndex = 1;
            this.groupAvaliable.TabStop = false;
            this.groupAvaliable.Text = "Avaliable";
            // 
            // groupSelected
            // 
            this.groupSelected.Controls.Add(this.tableLayoutPanel1);
            this.groupSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupSelected.Location = new System.Drawing.Point(0, 0);
            this.groupSelected.Name = "groupSelected";
            this.groupSelected.Size = new System.Drawing.Size(521, 567);
            this.groupSelected.TabIndex = 2;
            this.groupSelected.TabStop = false;
            this.groupSelected.Text = "Selected";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Controls.Add(this.GridSelected, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnClear, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkDefaultGroupBy, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(515, 547);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // GridSelected
            // 
            this.GridSelected.AllowDrop = true;
            this.GridSelected.AllowUserToAddRows = false;
            this.GridSelected.AllowUserToDeleteRows = false;
            this.GridSelected.AllowUserToResizeColumns = false;
            this.GridSelected.AllowUserToResizeRows = false;
            this.GridSelected.BackgroundColor = System.Drawing.Color.White;
            this.GridSelected.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.GridSelected.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridSelected.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.dataGridViewImageColumn1,
            this.grid_column_Name,
            this.dataGridViewTextBoxColumn2,
            this.grid_column_GroupType});
            this.tableLayoutPanel1.SetColumnSpan(this.GridSelected, 7);
            this.GridSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridSelected.GridColor = System.Drawing.Color.Silver;
            this.GridSelected.Location = new System.Drawing.Point(0, 0);
            this.GridSelected.Margin = new System.Windows.Forms.Padding(0);
            this.GridSelected.MultiSelect = false;
            this.GridSelected.Name = "GridSelected";
            this.GridSelected.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.GridSelected.RowHeadersVisible = false;
            this.GridSelected.RowTemplate.Height = 23;
            this.GridSelected.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridSelected.Size = new System.Drawing.Size(515, 522);
            this.GridSelected.TabIndex = 1;
            // 
            // btnClear
            // 
            this.btnClear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnClear.Location = new System.Drawing.Point(440, 522);
            this.btnClear.Margin = new System.Windows.Forms.Padding(0);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(70, 25);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // chkDefaultGroupBy
            // 
            this.chkDefaultGroupBy.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.chkDefaultGroupBy, 4);
            this.chkDefaultGroupBy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkDefaultGroupBy.Location = new System.Drawing.Point(3, 525);
            this.chkDefaultGroupBy.Name = "chkDefaultGroupBy";
            this.chkDefaultGroupBy.Size = new System.Drawing.Size(429, 19);
            this.chkDefaultGroupBy.TabIndex = 3;
            this.chkDefaultGroupBy.Text = "Auto Grouping";
            this.chkDefaultGroupBy.UseVisualStyleBackColor = true;
            this.chkDefaultGroupBy.CheckStateChanged += new System.EventHandler(this.chkDefaultGroupBy_CheckStateChanged);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.DataPropertyName = "CHECK";
            this.dataGridViewCheckBoxColumn1.HeaderText = "";
            this.dataGridViewCheckBoxColumn1.MinimumWidth = 20;
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.ReadOnly = true;
            this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewCheckBoxColumn1.Width = 20;
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.DataPropertyName = "IMAGE";
            this.dataGridViewImageColumn1.FillWeight = 16F;
            this.dataGridViewImageColumn1.HeaderText = " ";
            this.dataGridViewImageColumn1.MinimumWidth = 20;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewImageColumn1.Width = 20;
            // 
            // grid_column_Name
            // 
            this.grid_column_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.grid_column_Name.DataPropertyName = "NAME";
            this.grid_column_Name.HeaderText = "Name";
            this.grid_column_Name.Name = "grid_column_Name";
            this.grid_column_Name.ReadOnly = true;
            this.grid_column_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "FILED_CODE";
            this.dataGridViewTextBoxColumn2.HeaderText = "FILED_CODE";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Visible = false;
            // 
            // grid_column_GroupType
            // 
            this.grid_column_GroupType.DataPropertyName = "GROUP_TYPE";
            this.grid_column_GroupType.HeaderText = "Aggregate";
            this.grid_column_GroupType.Items.AddRange(new object[] {
            "Sum",
            "Average",
            "Count",
            "Max",
            "Min"});
            this.grid_column_GroupType.Name = "grid_column_GroupType";
            // 
            // UIGroupBySetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "UIGroupBySetting";
            this.Size = new System.Drawing.Size(845, 567);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupAvaliable.ResumeLayout(false);
            this.groupSelected.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridSelected)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeAvaliable;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupAvaliable;
        private System.Windows.Forms.GroupBox groupSelected;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DataGridViewEx GridSelected;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.CheckBox chkDefaultGroupBy;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn grid_column_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewComboBoxColumn grid_column_GroupType;
    }
}
