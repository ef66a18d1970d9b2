namespace QueryBuilderControl
{
	partial class UISortSetting
	{
		/// <summary> 
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		/// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISortSetting));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupAvaliable = new System.Windows.Forms.GroupBox();
            this.treeAvaliable = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupSelected = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.GridSelected = new QueryBuilderControl.DataGridViewEx();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnMoveUp = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnMoveDown = new System.Windows.Forms.DataGridViewImageColumn();
            this.grid_column_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grid_column_Sort = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupAvaliable.SuspendLayout();
            this.groupSelected.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridSelected)).BeginInit();
            this.SuspendLayout();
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
            this.splitContainer1.Size = new System.Drawing.Size(775, 557);
            this.splitContainer1.SplitterDistance = 296;
            this.splitContainer1.TabIndex = 2;
            // 
            // groupAvaliable
            // 
            this.groupAvaliable.Controls.Add(this.treeAvaliable);
            this.groupAvaliable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupAvaliable.Location = new System.Drawing.Point(0, 0);
            this.groupAvaliable.Name = "groupAvaliable";
            this.groupAvaliable.Size = new System.Drawing.Size(296, 557);
            this.groupAvaliable.TabIndex = 1;
            this.groupAvaliable.TabStop = false;
            this.groupAvaliable.Text = "Avaliable";
            // 
            // treeAvaliable
            // 
            this.treeAvaliable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeAvaliable.ImageIndex = 0;
            this.treeAvaliable.ImageList = this.imageList1;
            this.treeAvaliable.Location = new System.Drawing.Point(3, 17);
            this.treeAvaliable.Name = "treeAvaliable";
            this.treeAvaliable.SelectedImageIndex = 0;
            this.treeAvaliable.Size = new System.Drawing.Size(290, 537);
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
            // groupSelected
            // 
            this.groupSelected.Controls.Add(this.tableLayoutPanel1);
            this.groupSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupSelected.Location = new System.Drawing.Point(0, 0);
            this.groupSelected.Name = "groupSelected";
            this.groupSelected.Size = new System.Drawing.Size(475, 557);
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
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Controls.Add(this.GridSelected, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnClear, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnMoveUp, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnMoveDown, 5, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(469, 537);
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
            this.columnMoveUp,
            this.columnMoveDown,
            this.grid_column_Name,
            this.dataGridViewTextBoxColumn2,
            this.grid_column_Sort});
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
            this.GridSelected.Size = new System.Drawing.Size(469, 512);
            this.GridSelected.TabIndex = 1;
            // 
            // btnClear
            // 
            this.btnClear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnClear.Location = new System.Drawing.Point(259, 512);
            this.btnClear.Margin = new System.Windows.Forms.Padding(0);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(70, 25);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMoveUp.Location = new System.Drawing.Point(359, 512);
            this.btnMoveUp.Margin = new System.Windows.Forms.Padding(0);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(50, 25);
            this.btnMoveUp.TabIndex = 3;
            this.btnMoveUp.Text = "▲";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMoveDown.Location = new System.Drawing.Point(414, 512);
            this.btnMoveDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(50, 25);
            this.btnMoveDown.TabIndex = 4;
            this.btnMoveDown.Text = "▼";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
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
            // columnMoveUp
            // 
            this.columnMoveUp.DataPropertyName = "MOVE_UP";
            this.columnMoveUp.HeaderText = "";
            this.columnMoveUp.Name = "columnMoveUp";
            this.columnMoveUp.Width = 25;
            // 
            // columnMoveDown
            // 
            this.columnMoveDown.DataPropertyName = "MOVE_DOWN";
            this.columnMoveDown.HeaderText = "";
            this.columnMoveDown.Name = "columnMoveDown";
            this.columnMoveDown.Width = 25;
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
            // grid_column_Sort
            // 
            this.grid_column_Sort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.grid_column_Sort.DataPropertyName = "SORT_TYPE";
            this.grid_column_Sort.HeaderText = "Sort";
            this.grid_column_Sort.Name = "grid_column_Sort";
            this.grid_column_Sort.ReadOnly = true;
            this.grid_column_Sort.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.grid_column_Sort.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // UISortSetting
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "UISortSetting";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(775, 557);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupAvaliable.ResumeLayout(false);
            this.groupSelected.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GridSelected)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.GroupBox groupAvaliable;
		private System.Windows.Forms.GroupBox groupSelected;
		private DataGridViewEx GridSelected;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.TreeView treeAvaliable;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
		private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
		private System.Windows.Forms.DataGridViewImageColumn columnMoveUp;
		private System.Windows.Forms.DataGridViewImageColumn columnMoveDown;
		private System.Windows.Forms.DataGridViewTextBoxColumn grid_column_Name;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn grid_column_Sort;
	}
}
