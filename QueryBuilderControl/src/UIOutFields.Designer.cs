namespace QueryBuilderControl {
    partial class UIOutFields {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.GridSelected = new QueryBuilderControl.DataGridViewEx();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnMoveUp = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnMoveDown = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnAlias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSortNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridSelected)).BeginInit();
            this.SuspendLayout();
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
            this.tableLayoutPanel1.Controls.Add(this.btnMoveUp, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnMoveDown, 5, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(924, 493);
            this.tableLayoutPanel1.TabIndex = 3;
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
            this.dataGridViewImageColumn1,
            this.columnMoveUp,
            this.columnMoveDown,
            this.columnName,
            this.columnAlias,
            this.columnFilter,
            this.dataGridViewTextBoxColumn2,
            this.columnSortNo});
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
            this.GridSelected.Size = new System.Drawing.Size(924, 468);
            this.GridSelected.TabIndex = 1;
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMoveUp.Location = new System.Drawing.Point(814, 468);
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
            this.btnMoveDown.Location = new System.Drawing.Point(869, 468);
            this.btnMoveDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(50, 25);
            this.btnMoveDown.TabIndex = 4;
            this.btnMoveDown.Text = "▼";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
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
            // columnName
            // 
            this.columnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnName.DataPropertyName = "NAME";
            this.columnName.HeaderText = "Name";
            this.columnName.Name = "columnName";
            this.columnName.ReadOnly = true;
            this.columnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.columnName.Width = 45;
            // 
            // columnAlias
            // 
            this.columnAlias.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnAlias.DataPropertyName = "ALIAS";
            this.columnAlias.FillWeight = 10F;
            this.columnAlias.HeaderText = "Alias";
            this.columnAlias.Name = "columnAlias";
            this.columnAlias.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnFilter
            // 
            this.columnFilter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnFilter.DataPropertyName = "FILTER_TEXT";
            this.columnFilter.FillWeight = 10F;
            this.columnFilter.HeaderText = "Filter";
            this.columnFilter.Name = "columnFilter";
            this.columnFilter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "CODE";
            this.dataGridViewTextBoxColumn2.HeaderText = "FILED_CODE";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Visible = false;
            // 
            // columnSortNo
            // 
            this.columnSortNo.DataPropertyName = "SORT_NO";
            this.columnSortNo.HeaderText = "Sort";
            this.columnSortNo.Name = "columnSortNo";
            this.columnSortNo.Visible = false;
            // 
            // UIOutFields
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UIOutFields";
            this.Size = new System.Drawing.Size(924, 493);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GridSelected)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DataGridViewEx GridSelected;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewImageColumn columnMoveUp;
        private System.Windows.Forms.DataGridViewImageColumn columnMoveDown;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnAlias;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnSortNo;
    }
}
