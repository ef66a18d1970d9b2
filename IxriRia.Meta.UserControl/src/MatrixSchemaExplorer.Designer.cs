using IxriRia.Meta.Const;

namespace IxriRia.Meta.UserControl
{
    partial class MatrixSchemaExplorer
    {
        /// <summary> 
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        

        #region 구성 요소 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatrixSchemaExplorer));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTree = new DevExpress.XtraEditors.PanelControl();
            this.txtKeyWord = new DevExpress.XtraEditors.TextEdit();
            this.btnQuery = new System.Windows.Forms.PictureBox();
            this.FTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.FTabPageSchema = new DevExpress.XtraTab.XtraTabPage();
            this.FTabPageSearch = new DevExpress.XtraTab.XtraTabPage();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bm_Refresh = new DevExpress.XtraBars.BarButtonItem();
            this.bm_NewCalcTable = new DevExpress.XtraBars.BarButtonItem();
            this.bm_ModCalcTable = new DevExpress.XtraBars.BarButtonItem();
            this.bm_DelCalcTable = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKeyWord.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FTabControl)).BeginInit();
            this.FTabControl.SuspendLayout();
            this.FTabPageSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "folder.png");
            this.imageList.Images.SetKeyName(1, "folder_open.png");
            this.imageList.Images.SetKeyName(2, "db_16.png");
            this.imageList.Images.SetKeyName(3, "table.png");
            this.imageList.Images.SetKeyName(4, "views.png");
            this.imageList.Images.SetKeyName(5, "synoms.png");
            this.imageList.Images.SetKeyName(6, "16_mNewMeta.png");
            this.imageList.Images.SetKeyName(7, "schema.png");
            this.imageList.Images.SetKeyName(8, "calculation_field.png");
            this.imageList.Images.SetKeyName(9, "reflesh.png");
            this.imageList.Images.SetKeyName(10, "modify_calculation_field.png");
            this.imageList.Images.SetKeyName(11, "addcalculation.png");
            this.imageList.Images.SetKeyName(12, "delete_calculation_field.png");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.Controls.Add(this.pnlTree, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtKeyWord, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnQuery, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(492, 468);
            this.toolTipController1.SetSuperTip(this.tableLayoutPanel1, null);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnlTree
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pnlTree, 2);
            this.pnlTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTree.Location = new System.Drawing.Point(3, 30);
            this.pnlTree.Name = "pnlTree";
            this.pnlTree.Size = new System.Drawing.Size(486, 435);
            this.toolTipController1.SetSuperTip(this.pnlTree, null);
            this.pnlTree.TabIndex = 0;
            // 
            // txtKeyWord
            // 
            this.txtKeyWord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtKeyWord.Location = new System.Drawing.Point(3, 3);
            this.txtKeyWord.Name = "txtKeyWord";
            this.txtKeyWord.Size = new System.Drawing.Size(463, 21);
            this.txtKeyWord.TabIndex = 1;
            // 
            // btnQuery
            // 
            this.btnQuery.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnQuery.Image = global::IxriRia.Meta.UserControl.Properties.Resources._16_search;
            this.btnQuery.Location = new System.Drawing.Point(472, 5);
            this.btnQuery.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(20, 22);
            this.toolTipController1.SetSuperTip(this.btnQuery, null);
            this.btnQuery.TabIndex = 2;
            this.btnQuery.TabStop = false;
            // 
            // FTabControl
            // 
            this.FTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FTabControl.Location = new System.Drawing.Point(0, 26);
            this.FTabControl.Name = "FTabControl";
            this.FTabControl.SelectedTabPage = this.FTabPageSchema;
            this.FTabControl.Size = new System.Drawing.Size(501, 500);
            this.FTabControl.TabIndex = 1;
            this.FTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.FTabPageSchema,
            this.FTabPageSearch});
            this.FTabControl.Text = "Search";
            this.FTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.FTabControl_SelectedPageChanged);
            // 
            // FTabPageSchema
            // 
            this.FTabPageSchema.Name = "FTabPageSchema";
            this.FTabPageSchema.Size = new System.Drawing.Size(492, 468);
            this.FTabPageSchema.Text = "Schema";
            // 
            // FTabPageSearch
            // 
            this.FTabPageSearch.Controls.Add(this.tableLayoutPanel1);
            this.FTabPageSearch.Name = "FTabPageSearch";
            this.FTabPageSearch.Size = new System.Drawing.Size(492, 468);
            this.FTabPageSearch.Text = "Schema";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageList;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bm_Refresh,
            this.bm_NewCalcTable,
            this.bm_ModCalcTable,
            this.bm_DelCalcTable});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 4;
            this.barManager1.UseAltKeyForMenu = false;
            this.barManager1.UseF10KeyForMenu = false;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_Refresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_NewCalcTable),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_ModCalcTable),
            new DevExpress.XtraBars.LinkPersistInfo(this.bm_DelCalcTable)});
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.RotateWhenVertical = false;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // bm_Refresh
            // 
            this.bm_Refresh.Caption = "bm_Refresh";
            this.bm_Refresh.Id = 0;
            this.bm_Refresh.ImageIndex = 9;
            this.bm_Refresh.Name = "bm_Refresh";
            this.bm_Refresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bm_Refresh_ItemClick);
            // 
            // bm_NewCalcTable
            // 
            this.bm_NewCalcTable.Caption = "bm_NewCalcTable";
            this.bm_NewCalcTable.Id = 1;
            this.bm_NewCalcTable.ImageIndex = 11;
            this.bm_NewCalcTable.Name = "bm_NewCalcTable";
            this.bm_NewCalcTable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bm_NewCalcTable_ItemClick);
            // 
            // bm_ModCalcTable
            // 
            this.bm_ModCalcTable.Caption = "bm_ModCalcTable";
            this.bm_ModCalcTable.Id = 2;
            this.bm_ModCalcTable.ImageIndex = 10;
            this.bm_ModCalcTable.Name = "bm_ModCalcTable";
            this.bm_ModCalcTable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bm_ModCalcTable_ItemClick);
            // 
            // bm_DelCalcTable
            // 
            this.bm_DelCalcTable.Caption = "bm_DelCalcTable";
            this.bm_DelCalcTable.Id = 3;
            this.bm_DelCalcTable.ImageIndex = 12;
            this.bm_DelCalcTable.Name = "bm_DelCalcTable";
            this.bm_DelCalcTable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bm_DelCalcTable_ItemClick);
            // 
            // barDockControlTop
            // 
            this.toolTipController1.SetSuperTip(this.barDockControlTop, null);
            // 
            // barDockControlBottom
            // 
            this.toolTipController1.SetSuperTip(this.barDockControlBottom, null);
            // 
            // barDockControlLeft
            // 
            this.toolTipController1.SetSuperTip(this.barDockControlLeft, null);
            // 
            // barDockControlRight
            // 
            this.toolTipController1.SetSuperTip(this.barDockControlRight, null);
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 3000;
            this.toolTipController1.Rounded = true;
            this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // MatrixSchemaExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FTabControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MatrixSchemaExplorer";
            this.Size = new System.Drawing.Size(501, 526);
            this.toolTipController1.SetSuperTip(this, null);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKeyWord.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FTabControl)).EndInit();
            this.FTabControl.ResumeLayout(false);
            this.FTabPageSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

    }

        #endregion

    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private DevExpress.XtraEditors.PanelControl pnlTree;
    private DevExpress.XtraEditors.TextEdit txtKeyWord;
    private DevExpress.XtraTab.XtraTabControl FTabControl;
    private DevExpress.XtraTab.XtraTabPage FTabPageSchema;
    private DevExpress.XtraTab.XtraTabPage FTabPageSearch;
    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.Bar bar2;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.BarButtonItem bm_Refresh;
    private DevExpress.XtraBars.BarButtonItem bm_NewCalcTable;
    private DevExpress.XtraBars.BarButtonItem bm_ModCalcTable;
    private DevExpress.XtraBars.BarButtonItem bm_DelCalcTable;
        private System.Windows.Forms.PictureBox btnQuery;
        private DevExpress.Utils.ToolTipController toolTipController1;

    }

}
