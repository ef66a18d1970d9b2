namespace QueryBuilderControl
{
    partial class UIMain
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMain));
            this.FsplitMain = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelSchema = new System.Windows.Forms.TableLayoutPanel();
            this.txtKeyword = new System.Windows.Forms.TextBox();
            this.btnFilter = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.treeSchemaSearchView = new System.Windows.Forms.TreeView();
            this.treeSchemaView = new System.Windows.Forms.TreeView();
            this.FSplitDiagram = new System.Windows.Forms.SplitContainer();
            this.tabTopBuilder = new System.Windows.Forms.TabControl();
            this.tabPageQueryBuilder = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlDiagram = new System.Windows.Forms.Panel();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.tabPageOutPut = new System.Windows.Forms.TabPage();
            this.FOutFields = new QueryBuilderControl.UIOutFields();
            this.tabPageSort = new System.Windows.Forms.TabPage();
            this.FSortSetting = new QueryBuilderControl.UISortSetting();
            this.tabPageGroupOF = new System.Windows.Forms.TabPage();
            this.FGroupBySetting = new QueryBuilderControl.UIGroupBySetting();
            this.tabPageOption = new System.Windows.Forms.TabPage();
            this.FOptionSetting = new QueryBuilderControl.UIOptionSetting();
            this.tabBottomOutput = new System.Windows.Forms.TabControl();
            this.tabPageQueryView = new System.Windows.Forms.TabPage();
            this.FQueryPreview = new QueryBuilderControl.UIQueryView();
            this.tabPageDataView = new System.Windows.Forms.TabPage();
            this.FDataView = new QueryBuilderControl.DataGridViewEx();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.FsplitMain.Panel1.SuspendLayout();
            this.FsplitMain.Panel2.SuspendLayout();
            this.FsplitMain.SuspendLayout();
            this.tableLayoutPanelSchema.SuspendLayout();
            this.panel1.SuspendLayout();
            this.FSplitDiagram.Panel1.SuspendLayout();
            this.FSplitDiagram.Panel2.SuspendLayout();
            this.FSplitDiagram.SuspendLayout();
            this.tabTopBuilder.SuspendLayout();
            this.tabPageQueryBuilder.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabPageOutPut.SuspendLayout();
            this.tabPageSort.SuspendLayout();
            this.tabPageGroupOF.SuspendLayout();
            this.tabPageOption.SuspendLayout();
            this.tabBottomOutput.SuspendLayout();
            this.tabPageQueryView.SuspendLayout();
            this.tabPageDataView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FDataView)).BeginInit();
            this.SuspendLayout();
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
            // FsplitMain
            // 
            this.FsplitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FsplitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.FsplitMain.Location = new System.Drawing.Point(0, 0);
            this.FsplitMain.Name = "FsplitMain";
            // 
            // FsplitMain.Panel1
            // 
            this.FsplitMain.Panel1.Controls.Add(this.tableLayoutPanelSchema);
            // 
            // FsplitMain.Panel2
            // 
            this.FsplitMain.Panel2.Controls.Add(this.FSplitDiagram);
            this.FsplitMain.Size = new System.Drawing.Size(932, 729);
            this.FsplitMain.SplitterDistance = 278;
            this.FsplitMain.TabIndex = 0;
            // 
            // tableLayoutPanelSchema
            // 
            this.tableLayoutPanelSchema.ColumnCount = 2;
            this.tableLayoutPanelSchema.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSchema.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanelSchema.Controls.Add(this.txtKeyword, 0, 0);
            this.tableLayoutPanelSchema.Controls.Add(this.btnFilter, 1, 0);
            this.tableLayoutPanelSchema.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanelSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSchema.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSchema.Name = "tableLayoutPanelSchema";
            this.tableLayoutPanelSchema.RowCount = 2;
            this.tableLayoutPanelSchema.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelSchema.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSchema.Size = new System.Drawing.Size(278, 729);
            this.tableLayoutPanelSchema.TabIndex = 0;
            // 
            // txtKeyword
            // 
            this.txtKeyword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtKeyword.Location = new System.Drawing.Point(1, 1);
            this.txtKeyword.Margin = new System.Windows.Forms.Padding(1);
            this.txtKeyword.Name = "txtKeyword";
            this.txtKeyword.Size = new System.Drawing.Size(196, 21);
            this.txtKeyword.TabIndex = 1;
            // 
            // btnFilter
            // 
            this.btnFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnFilter.Location = new System.Drawing.Point(199, 1);
            this.btnFilter.Margin = new System.Windows.Forms.Padding(1);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(78, 23);
            this.btnFilter.TabIndex = 2;
            this.btnFilter.Text = "Filter";
            this.btnFilter.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.tableLayoutPanelSchema.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.treeSchemaSearchView);
            this.panel1.Controls.Add(this.treeSchemaView);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(272, 698);
            this.panel1.TabIndex = 5;
            // 
            // treeSchemaSearchView
            // 
            this.treeSchemaSearchView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeSchemaSearchView.ImageIndex = 0;
            this.treeSchemaSearchView.ImageList = this.imageList1;
            this.treeSchemaSearchView.Location = new System.Drawing.Point(0, 0);
            this.treeSchemaSearchView.Name = "treeSchemaSearchView";
            this.treeSchemaSearchView.SelectedImageIndex = 0;
            this.treeSchemaSearchView.Size = new System.Drawing.Size(272, 698);
            this.treeSchemaSearchView.TabIndex = 4;
            // 
            // treeSchemaView
            // 
            this.treeSchemaView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeSchemaView.ImageIndex = 0;
            this.treeSchemaView.ImageList = this.imageList1;
            this.treeSchemaView.Location = new System.Drawing.Point(0, 0);
            this.treeSchemaView.Name = "treeSchemaView";
            this.treeSchemaView.SelectedImageIndex = 0;
            this.treeSchemaView.Size = new System.Drawing.Size(272, 698);
            this.treeSchemaView.TabIndex = 3;
            // 
            // FSplitDiagram
            // 
            this.FSplitDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FSplitDiagram.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.FSplitDiagram.Location = new System.Drawing.Point(0, 0);
            this.FSplitDiagram.Name = "FSplitDiagram";
            this.FSplitDiagram.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // FSplitDiagram.Panel1
            // 
            this.FSplitDiagram.Panel1.Controls.Add(this.tabTopBuilder);
            // 
            // FSplitDiagram.Panel2
            // 
            this.FSplitDiagram.Panel2.Controls.Add(this.tabBottomOutput);
            this.FSplitDiagram.Size = new System.Drawing.Size(650, 729);
            this.FSplitDiagram.SplitterDistance = 479;
            this.FSplitDiagram.TabIndex = 0;
            // 
            // tabTopBuilder
            // 
            this.tabTopBuilder.Controls.Add(this.tabPageQueryBuilder);
            this.tabTopBuilder.Controls.Add(this.tabPageOutPut);
            this.tabTopBuilder.Controls.Add(this.tabPageSort);
            this.tabTopBuilder.Controls.Add(this.tabPageGroupOF);
            this.tabTopBuilder.Controls.Add(this.tabPageOption);
            this.tabTopBuilder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabTopBuilder.Location = new System.Drawing.Point(0, 0);
            this.tabTopBuilder.Multiline = true;
            this.tabTopBuilder.Name = "tabTopBuilder";
            this.tabTopBuilder.SelectedIndex = 0;
            this.tabTopBuilder.Size = new System.Drawing.Size(650, 479);
            this.tabTopBuilder.TabIndex = 0;
            this.tabTopBuilder.SelectedIndexChanged += new System.EventHandler(this.tabTopBuilder_SelectedIndexChanged);
            // 
            // tabPageQueryBuilder
            // 
            this.tabPageQueryBuilder.Controls.Add(this.splitContainer1);
            this.tabPageQueryBuilder.Location = new System.Drawing.Point(4, 22);
            this.tabPageQueryBuilder.Name = "tabPageQueryBuilder";
            this.tabPageQueryBuilder.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageQueryBuilder.Size = new System.Drawing.Size(642, 453);
            this.tabPageQueryBuilder.TabIndex = 0;
            this.tabPageQueryBuilder.Text = "Diagram";
            this.tabPageQueryBuilder.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pnlDiagram);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid1);
            this.splitContainer1.Size = new System.Drawing.Size(636, 447);
            this.splitContainer1.SplitterDistance = 475;
            this.splitContainer1.TabIndex = 1;
            // 
            // pnlDiagram
            // 
            this.pnlDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDiagram.Location = new System.Drawing.Point(0, 0);
            this.pnlDiagram.Name = "pnlDiagram";
            this.pnlDiagram.Size = new System.Drawing.Size(475, 447);
            this.pnlDiagram.TabIndex = 0;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(157, 447);
            this.propertyGrid1.TabIndex = 0;
            // 
            // tabPageOutPut
            // 
            this.tabPageOutPut.Controls.Add(this.FOutFields);
            this.tabPageOutPut.Location = new System.Drawing.Point(4, 22);
            this.tabPageOutPut.Name = "tabPageOutPut";
            this.tabPageOutPut.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOutPut.Size = new System.Drawing.Size(642, 453);
            this.tabPageOutPut.TabIndex = 4;
            this.tabPageOutPut.Text = "Selection";
            this.tabPageOutPut.UseVisualStyleBackColor = true;
            // 
            // FOutFields
            // 
            this.FOutFields.DiagramControl = null;
            this.FOutFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FOutFields.Location = new System.Drawing.Point(3, 3);
            this.FOutFields.Name = "FOutFields";
            this.FOutFields.Size = new System.Drawing.Size(636, 447);
            this.FOutFields.TabIndex = 0;
            // 
            // tabPageSort
            // 
            this.tabPageSort.Controls.Add(this.FSortSetting);
            this.tabPageSort.Location = new System.Drawing.Point(4, 22);
            this.tabPageSort.Name = "tabPageSort";
            this.tabPageSort.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSort.Size = new System.Drawing.Size(642, 453);
            this.tabPageSort.TabIndex = 1;
            this.tabPageSort.Text = "Sorting";
            this.tabPageSort.UseVisualStyleBackColor = true;
            // 
            // FSortSetting
            // 
            this.FSortSetting.AllowDrop = true;
            this.FSortSetting.DiagramControl = null;
            this.FSortSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FSortSetting.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FSortSetting.Location = new System.Drawing.Point(3, 3);
            this.FSortSetting.Name = "FSortSetting";
            this.FSortSetting.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.FSortSetting.Size = new System.Drawing.Size(636, 447);
            this.FSortSetting.TabIndex = 0;
            // 
            // tabPageGroupOF
            // 
            this.tabPageGroupOF.Controls.Add(this.FGroupBySetting);
            this.tabPageGroupOF.Location = new System.Drawing.Point(4, 22);
            this.tabPageGroupOF.Name = "tabPageGroupOF";
            this.tabPageGroupOF.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGroupOF.Size = new System.Drawing.Size(642, 453);
            this.tabPageGroupOF.TabIndex = 2;
            this.tabPageGroupOF.Text = "Grouping";
            this.tabPageGroupOF.UseVisualStyleBackColor = true;
            // 
            // FGroupBySetting
            // 
            this.FGroupBySetting.DiagramControl = null;
            this.FGroupBySetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FGroupBySetting.Location = new System.Drawing.Point(3, 3);
            this.FGroupBySetting.Name = "FGroupBySetting";
            this.FGroupBySetting.Size = new System.Drawing.Size(636, 447);
            this.FGroupBySetting.TabIndex = 0;
            // 
            // tabPageOption
            // 
            this.tabPageOption.Controls.Add(this.FOptionSetting);
            this.tabPageOption.Location = new System.Drawing.Point(4, 22);
            this.tabPageOption.Name = "tabPageOption";
            this.tabPageOption.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOption.Size = new System.Drawing.Size(642, 453);
            this.tabPageOption.TabIndex = 3;
            this.tabPageOption.Text = "Option";
            this.tabPageOption.UseVisualStyleBackColor = true;
            // 
            // FOptionSetting
            // 
            this.FOptionSetting.DiagramControl = null;
            this.FOptionSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FOptionSetting.Location = new System.Drawing.Point(3, 3);
            this.FOptionSetting.Name = "FOptionSetting";
            this.FOptionSetting.Setting = null;
            this.FOptionSetting.Size = new System.Drawing.Size(636, 447);
            this.FOptionSetting.TabIndex = 0;
            // 
            // tabBottomOutput
            // 
            this.tabBottomOutput.Controls.Add(this.tabPageQueryView);
            this.tabBottomOutput.Controls.Add(this.tabPageDataView);
            this.tabBottomOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabBottomOutput.Location = new System.Drawing.Point(0, 0);
            this.tabBottomOutput.Name = "tabBottomOutput";
            this.tabBottomOutput.SelectedIndex = 0;
            this.tabBottomOutput.Size = new System.Drawing.Size(650, 246);
            this.tabBottomOutput.TabIndex = 0;
            this.tabBottomOutput.SelectedIndexChanged += new System.EventHandler(this.tabBottomOutput_SelectedIndexChanged);
            // 
            // tabPageQueryView
            // 
            this.tabPageQueryView.Controls.Add(this.FQueryPreview);
            this.tabPageQueryView.Location = new System.Drawing.Point(4, 22);
            this.tabPageQueryView.Name = "tabPageQueryView";
            this.tabPageQueryView.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageQueryView.Size = new System.Drawing.Size(642, 220);
            this.tabPageQueryView.TabIndex = 0;
            this.tabPageQueryView.Text = "SQL";
            this.tabPageQueryView.UseVisualStyleBackColor = true;
            // 
            // FQueryPreview
            // 
            this.FQueryPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FQueryPreview.Location = new System.Drawing.Point(3, 3);
            this.FQueryPreview.Name = "FQueryPreview";
            this.FQueryPreview.Size = new System.Drawing.Size(636, 214);
            this.FQueryPreview.SQL = "";
            this.FQueryPreview.TabIndex = 0;
            // 
            // tabPageDataView
            // 
            this.tabPageDataView.Controls.Add(this.FDataView);
            this.tabPageDataView.Location = new System.Drawing.Point(4, 22);
            this.tabPageDataView.Name = "tabPageDataView";
            this.tabPageDataView.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDataView.Size = new System.Drawing.Size(642, 220);
            this.tabPageDataView.TabIndex = 1;
            this.tabPageDataView.Text = "Data";
            this.tabPageDataView.UseVisualStyleBackColor = true;
            // 
            // FDataView
            // 
            this.FDataView.AllowUserToAddRows = false;
            this.FDataView.AllowUserToDeleteRows = false;
            this.FDataView.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.FDataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.FDataView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FDataView.GridColor = System.Drawing.SystemColors.Control;
            this.FDataView.Location = new System.Drawing.Point(3, 3);
            this.FDataView.Name = "FDataView";
            this.FDataView.RowHeadersVisible = false;
            this.FDataView.RowTemplate.Height = 23;
            this.FDataView.Size = new System.Drawing.Size(636, 214);
            this.FDataView.TabIndex = 0;
            // 
            // UIMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FsplitMain);
            this.Name = "UIMain";
            this.Size = new System.Drawing.Size(932, 729);
            this.FsplitMain.Panel1.ResumeLayout(false);
            this.FsplitMain.Panel2.ResumeLayout(false);
            this.FsplitMain.ResumeLayout(false);
            this.tableLayoutPanelSchema.ResumeLayout(false);
            this.tableLayoutPanelSchema.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.FSplitDiagram.Panel1.ResumeLayout(false);
            this.FSplitDiagram.Panel2.ResumeLayout(false);
            this.FSplitDiagram.ResumeLayout(false);
            this.tabTopBuilder.ResumeLayout(false);
            this.tabPageQueryBuilder.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabPageOutPut.ResumeLayout(false);
            this.tabPageSort.ResumeLayout(false);
            this.tabPageGroupOF.ResumeLayout(false);
            this.tabPageOption.ResumeLayout(false);
            this.tabBottomOutput.ResumeLayout(false);
            this.tabPageQueryView.ResumeLayout(false);
            this.tabPageDataView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FDataView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.SplitContainer FsplitMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSchema;
        private System.Windows.Forms.TextBox txtKeyword;
        private System.Windows.Forms.Button btnFilter;
        private System.Windows.Forms.TreeView treeSchemaView;
        private System.Windows.Forms.SplitContainer FSplitDiagram;
        private System.Windows.Forms.TabControl tabTopBuilder;
        private System.Windows.Forms.TabPage tabPageQueryBuilder;
        private System.Windows.Forms.TabPage tabPageSort;
        private System.Windows.Forms.TabPage tabPageGroupOF;
        private System.Windows.Forms.TabControl tabBottomOutput;
        private System.Windows.Forms.TabPage tabPageDataView;
        private System.Windows.Forms.TabPage tabPageQueryView;
        private UIQueryView FQueryView;
        private System.Windows.Forms.TreeView treeSchemaSearchView;
        private System.Windows.Forms.Panel panel1;
        private UIQueryView FQueryPreview;
        private System.Windows.Forms.Panel pnlDiagram;
        private UISortSetting FSortSetting;
        private System.Windows.Forms.ImageList imageList1;
        private UIGroupBySetting FGroupBySetting;
        private System.Windows.Forms.TabPage tabPageOption;
        private DataGridViewEx FDataView;
        private UIOptionSetting FOptionSetting;
        private System.Windows.Forms.TabPage tabPageOutPut;
        private UIOutFields FOutFields;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
    }
}
