/*
 * Collects the tables and columns that a schema update changed and saves them as one effect-check
 * work record. A caller builds the control, runs SetGlobal to wire the tree and localize its
 * texts, sets DBMS_SID and SCHEMA_NAME, then feeds table nodes through AppendNode, which stores a
 * cloned TableNode in each new node's Tag. Filter, Delete and the context menu commands work on
 * the top-level table nodes of that list. btnSave_Click walks every table and builds one packet
 * collection: a work header, then either deletion packets and DELETED detail rows, or the table's
 * own queued packets with UPDATED and per-column detail rows. WORK_NO ties later saves to the
 * first work record, and OnSaveCompleted reports a successful send.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using IxriRia.Meta.Base;

using IxriRia.Meta.Util;
using DevExpress.XtraTreeList.Nodes;
using IxriRia.Meta.Biz;
using QueryBuilder.Diagram.Info;

namespace IxriRia.Meta.UserControl.Effect {
	/// <summary>
	/// Panel of tables and columns changed by a schema update. Top-level nodes are tables and their
	/// children are columns; each node's Tag holds a TableNode.
	/// </summary>
	public class EffectCheckListSave : BaseUserControl {
        /// <summary>
        /// Compared with TableNode.Status and used as the value of the row format conditions, so a
        /// text that differs here loses both the strike-out row style and the DELETED branch of the
        /// save.
        /// </summary>
        private const string STATUS_DELETE = "Deleted";
        /// <summary>
        /// Must match the Status text of new columns. It is the value of the second row format
        /// condition (blue rows) and selects the CREATED status code for column detail rows in the
        /// save.
        /// </summary>
        private const string STATUS_CREATED = "Created";

        private DevExpress.XtraTreeList.TreeList FTreeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FTreeColumnName;
        /// <summary>
        /// Holds each node's Status text. Both row format conditions compare this column against
        /// STATUS_DELETE and STATUS_CREATED.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn FColumnStatus;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuExport;
        private System.Windows.Forms.ToolStripMenuItem mnuExpandAll;
        private System.Windows.Forms.ToolStripMenuItem mnuCollapseAll;
        private System.Windows.Forms.ToolStripMenuItem mc_EffectCheck;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton btnSearch;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.TextEdit txtKeyWord;
        private GroupBox grpTableList;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lblWorkName;
        private DevExpress.XtraEditors.TextEdit tbxWorkName;
        private DevExpress.XtraEditors.SimpleButton btnEffectCheckAll;
        private ToolStripMenuItem mc_Delete;
        private DevExpress.XtraEditors.SimpleButton btnViewList;

        /// <summary>
        /// Disposing components releases contextMenuStrip1 and imageList1, which were created with
        /// that container, before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        /// <summary>
        /// Designer layout. The first format condition draws a whole row red with strike-out when
        /// Status equals STATUS_DELETE, and the second draws it blue when Status equals
        /// STATUS_CREATED. Rows 0 and 1 of tableLayoutPanel1 have zero height, so the filter box
        /// and its buttons form the only row above the tree. initControls later replaces the texts
        /// set here for every button and menu item except btnSave.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EffectCheckListSave));
            this.FColumnStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.FTreeList = new DevExpress.XtraTreeList.TreeList();
            this.FTreeColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mc_EffectCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.mc_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnSearch = new DevExpress.XtraEditors.SimpleButton();
            this.txtKeyWord = new DevExpress.XtraEditors.TextEdit();
            this.btnEffectCheckAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.grpTableList = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnViewList = new DevExpress.XtraEditors.SimpleButton();
            this.lblWorkName = new System.Windows.Forms.Label();
            this.tbxWorkName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.FTreeList)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtKeyWord.Properties)).BeginInit();
            this.grpTableList.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbxWorkName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // FColumnStatus
            // 
            this.FColumnStatus.Caption = "Status";
            this.FColumnStatus.FieldName = "Status";
            this.FColumnStatus.Name = "FColumnStatus";
            this.FColumnStatus.OptionsColumn.AllowEdit = false;
            this.FColumnStatus.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.FColumnStatus.Visible = true;
            this.FColumnStatus.VisibleIndex = 1;
            // 
            // FTreeList
            // 
            this.FTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.FTreeColumnName,
            this.FColumnStatus});
            this.tableLayoutPanel1.SetColumnSpan(this.FTreeList, 5);
            this.FTreeList.ContextMenuStrip = this.contextMenuStrip1;
            this.FTreeList.DataMember = "Code";
            this.FTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            styleFormatCondition1.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            styleFormatCondition1.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Strikeout);
            styleFormatCondition1.Appearance.Options.UseBackColor = true;
            styleFormatCondition1.Appearance.Options.UseFont = true;
            styleFormatCondition1.ApplyToRow = true;
            styleFormatCondition1.Column = this.FColumnStatus;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition1.Value1 = STATUS_DELETE;
            styleFormatCondition2.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            styleFormatCondition2.Appearance.Options.UseBackColor = true;
            styleFormatCondition2.ApplyToRow = true;
            styleFormatCondition2.Column = this.FColumnStatus;
            styleFormatCondition2.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition2.Value1 = STATUS_CREATED;
            this.FTreeList.FormatConditions.AddRange(new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition[] {
            styleFormatCondition1,
            styleFormatCondition2});
            this.FTreeList.KeyFieldName = "Code";
            this.FTreeList.Location = new System.Drawing.Point(3, 29);
            this.FTreeList.Name = "FTreeList";
            this.FTreeList.ParentFieldName = "ParentCode";
            this.FTreeList.SelectImageList = this.imageList1;
            this.FTreeList.Size = new System.Drawing.Size(864, 499);
            this.FTreeList.TabIndex = 2;
            // 
            // FTreeColumnName
            // 
            this.FTreeColumnName.Caption = "Name";
            this.FTreeColumnName.FieldName = "NodeText";
            this.FTreeColumnName.MinWidth = 55;
            this.FTreeColumnName.Name = "FTreeColumnName";
            this.FTreeColumnName.OptionsColumn.AllowEdit = false;
            this.FTreeColumnName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.FTreeColumnName.Visible = true;
            this.FTreeColumnName.VisibleIndex = 0;
            this.FTreeColumnName.Width = 128;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExport,
            this.mnuExpandAll,
            this.mnuCollapseAll,
            this.mc_EffectCheck,
            this.mc_Delete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(142, 114);
            // 
            // mnuExport
            // 
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new System.Drawing.Size(141, 22);
            this.mnuExport.Text = "Export";
            this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // mnuExpandAll
            // 
            this.mnuExpandAll.Name = "mnuExpandAll";
            this.mnuExpandAll.Size = new System.Drawing.Size(141, 22);
            this.mnuExpandAll.Text = "Expand All";
            this.mnuExpandAll.Click += new System.EventHandler(this.mnuExpandAll_Click);
            // 
            // mnuCollapseAll
            // 
            this.mnuCollapseAll.Name = "mnuCollapseAll";
            this.mnuCollapseAll.Size = new System.Drawing.Size(141, 22);
            this.mnuCollapseAll.Text = "Collapse All";
            this.mnuCollapseAll.Click += new System.EventHandler(this.mnuCollapseAll_Click);
            // 
            // mc_EffectCheck
            // 
            this.mc_EffectCheck.Name = "mc_EffectCheck";
            this.mc_EffectCheck.Size = new System.Drawing.Size(141, 22);
            this.mc_EffectCheck.Text = "Effect Check";
            this.mc_EffectCheck.Click += new System.EventHandler(this.mc_EffectCheck_Click);
            // 
            // mc_Delete
            // 
            this.mc_Delete.Name = "mc_Delete";
            this.mc_Delete.Size = new System.Drawing.Size(141, 22);
            this.mc_Delete.Text = "Delete";
            this.mc_Delete.Click += new System.EventHandler(this.mc_Delete_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "folder.png");
            this.imageList1.Images.SetKeyName(1, "folder_open.png");
            this.imageList1.Images.SetKeyName(2, "db_16.png");
            this.imageList1.Images.SetKeyName(3, "table.png");
            this.imageList1.Images.SetKeyName(4, "views.png");
            this.imageList1.Images.SetKeyName(5, "synoms.png");
            this.imageList1.Images.SetKeyName(6, "schema.png");
            this.imageList1.Images.SetKeyName(7, "calculation_field.png");
            this.imageList1.Images.SetKeyName(8, "Measure.png");
            this.imageList1.Images.SetKeyName(9, "Dimension.png");
            this.imageList1.Images.SetKeyName(10, "DimensionC.png");
            this.imageList1.Images.SetKeyName(11, "MeasureC.png");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Controls.Add(this.btnSearch, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.FTreeList, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtKeyWord, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnEffectCheckAll, 4, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 18);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(875, 531);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // btnSearch
            // 
            this.btnSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSearch.Image = global::IxriRia.Meta.UserControl.Properties.Resources.Filter;
            this.btnSearch.Location = new System.Drawing.Point(660, 1);
            this.btnSearch.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(85, 25);
            this.btnSearch.TabIndex = 5;
            this.btnSearch.Text = "Filter";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtKeyWord
            // 
            this.txtKeyWord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtKeyWord.Location = new System.Drawing.Point(2, 2);
            this.txtKeyWord.Margin = new System.Windows.Forms.Padding(2);
            this.txtKeyWord.Name = "txtKeyWord";
            this.txtKeyWord.Size = new System.Drawing.Size(656, 21);
            this.txtKeyWord.TabIndex = 8;
            this.txtKeyWord.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtKeyWord_KeyDown);
            // 
            // btnEffectCheckAll
            // 
            this.btnEffectCheckAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnEffectCheckAll.Location = new System.Drawing.Point(750, 1);
            this.btnEffectCheckAll.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.btnEffectCheckAll.Name = "btnEffectCheckAll";
            this.btnEffectCheckAll.Size = new System.Drawing.Size(120, 25);
            this.btnEffectCheckAll.TabIndex = 9;
            this.btnEffectCheckAll.Text = "관련 보고서 보기";
            this.btnEffectCheckAll.Click += new System.EventHandler(this.btnEffectCheckAll_Click);
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSave.Location = new System.Drawing.Point(677, 1);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 24);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "저장";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // grpTableList
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.grpTableList, 8);
            this.grpTableList.Controls.Add(this.tableLayoutPanel1);
            this.grpTableList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpTableList.Location = new System.Drawing.Point(3, 28);
            this.grpTableList.Name = "grpTableList";
            this.grpTableList.Size = new System.Drawing.Size(881, 552);
            this.grpTableList.TabIndex = 4;
            this.grpTableList.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 8;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel2.Controls.Add(this.btnViewList, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this.grpTableList, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnSave, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblWorkName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tbxWorkName, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(887, 583);
            this.tableLayoutPanel2.TabIndex = 9;
            // 
            // btnViewList
            // 
            this.btnViewList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnViewList.Location = new System.Drawing.Point(782, 1);
            this.btnViewList.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.btnViewList.Name = "btnViewList";
            this.btnViewList.Size = new System.Drawing.Size(100, 24);
            this.btnViewList.TabIndex = 9;
            this.btnViewList.Text = "변경 이력 보기";
            this.btnViewList.Click += new System.EventHandler(this.btnViewList_Click);
            // 
            // lblWorkName
            // 
            this.lblWorkName.AutoSize = true;
            this.lblWorkName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWorkName.Location = new System.Drawing.Point(3, 0);
            this.lblWorkName.Name = "lblWorkName";
            this.lblWorkName.Size = new System.Drawing.Size(74, 25);
            this.lblWorkName.TabIndex = 7;
            this.lblWorkName.Text = "작업명 : ";
            this.lblWorkName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxWorkName
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.tbxWorkName, 2);
            this.tbxWorkName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxWorkName.Location = new System.Drawing.Point(83, 3);
            this.tbxWorkName.Name = "tbxWorkName";
            this.tbxWorkName.Size = new System.Drawing.Size(586, 21);
            this.tbxWorkName.TabIndex = 8;
            // 
            // EffectCheckListSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "EffectCheckListSave";
            this.Size = new System.Drawing.Size(887, 583);
            ((System.ComponentModel.ISupportInitialize)(this.FTreeList)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtKeyWord.Properties)).EndInit();
            this.grpTableList.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbxWorkName.Properties)).EndInit();
            this.ResumeLayout(false);

		}
        /// <summary>
        /// Owner of contextMenuStrip1 and imageList1; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Neither constructor runs initControls, so the image and right-click handlers are not
		/// attached and Save is not disabled until SetGlobal is called.
		/// </summary>
		public EffectCheckListSave() {
			InitializeComponent();
		}
		/// <summary>
		/// Passes the global object to the base control, but SetGlobal is still needed to attach
		/// the tree handlers and localize the texts.
		/// </summary>
		public EffectCheckListSave(BaseGlobal bg)
			: base(bg) {
			InitializeComponent();
		}
		/// <summary>
		/// Each call replaces Global, clears every listed node and subscribes GetSelectImage and
		/// MouseDown again.
		/// </summary>
		public void SetGlobal(BaseGlobal gb) {
			
			this.Global = gb;

			initControls();
		}

        /// <summary>
        /// Puts the tree into a read-only, single-selection mode with no dragging, no double-click
        /// expansion, no column or footer menus and no built-in filtering. Filtering is done by
        /// Filter. Texts are then read from Global.ReourceHelper, so Global must already be set.
        /// </summary>
        private void initControls() {

            FTreeList.OptionsBehavior.DragNodes = false;
            FTreeList.OptionsBehavior.AllowExpandOnDblClick = false;
            FTreeList.OptionsSelection.MultiSelect = false;

            // column head menu
            FTreeList.OptionsMenu.EnableColumnMenu = false;
            FTreeList.OptionsMenu.EnableFooterMenu = false;

            // Column headers are hidden, so the name and status columns are told apart only by row
            // colour and strike-out.
            FTreeList.OptionsView.ShowColumns = false;

            FTreeList.OptionsView.ShowButtons = true;
            FTreeList.OptionsView.ShowVertLines = false;
            FTreeList.OptionsView.ShowHorzLines = false;
            FTreeList.OptionsView.ShowIndicator = false;
            FTreeList.OptionsView.ShowSummaryFooter = false;

            FTreeList.OptionsBehavior.EnableFiltering = false;

            // Images come from FTreeList_GetSelectImage according to each node's MetaType.
            FTreeList.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(FTreeList_GetSelectImage);

            FTreeList.MouseDown += new MouseEventHandler(FTreeList_MouseDown);

            // The list starts empty. Save stays disabled until AppendNode adds something.
            FTreeList.Nodes.Clear();

            //menu & button Localization

            mnuExport.Text = Global.ReourceHelper.GetString("META_EFFECT_CHECK_BTN_EXPORT");
            // The same resource key serves both mc_EffectCheck and btnEffectCheckAll, so both show
            // the same text.
            mnuExpandAll.Text = Global.ReourceHelper.GetString("mnuExpandAll");
            mnuCollapseAll.Text = Global.ReourceHelper.GetString("mnuCollapsedAll");
            mc_EffectCheck.Text = Global.ReourceHelper.GetString("mEffectCheckReports");
            mc_Delete.Text=Global.ReourceHelper.GetString("SCHEMA_EXP_mc_Delete");
            btnEffectCheckAll.Text = Global.ReourceHelper.GetString("mEffectCheckReports");
            btnSearch.Text = Global.ReourceHelper.GetString("ButtonFilterEx");
            lblWorkName.Text = Global.ReourceHelper.GetString("LBL_MEMO")+" : ";
            btnViewList.Text = Global.ReourceHelper.GetString("VIEW_HISTORY");

            // 상태 갱신
            btnSave.Enabled = false;
        }

        /// <summary>
        /// A right click moves focus to the node under the cursor, because the context menu
        /// commands act on FocusedNode rather than on the node that was clicked.
        /// </summary>
        private void FTreeList_MouseDown(object sender, MouseEventArgs e) {

            // Only the right button moves focus. A right click on empty space leaves the
            // previously focused node in place, and the menu then acts on that node.
            if (e.Button == MouseButtons.Right) {
                DevExpress.XtraTreeList.TreeListHitInfo hitInfo = FTreeList.CalcHitInfo(new Point(e.X, e.Y));
                if (hitInfo.Node != null) {
                    FTreeList.FocusedNode = hitInfo.Node;
                }
            }
        }
        /// <summary>
        /// Image indexes follow the key order of imageList1: 3 table, 4 views, 5 synoms, 8 Measure,
        /// 9 Dimension. ENTITY_PART and unlisted types keep the default image.
        /// </summary>
        private void FTreeList_GetSelectImage(object sender, DevExpress.XtraTreeList.GetSelectImageEventArgs e) {

            // Nodes whose Tag is null or holds something other than a TableNode keep the tree's
            // default image.
            if (e.Node.Tag == null) return;

            TableNode tn = e.Node.Tag as TableNode;
            if (tn == null) return;

            // MetaType values without a case here also keep the default image.
            switch (tn.MetaType) {
                case enMetaType.ENTITY:
                    e.NodeImageIndex = 3;
                    break;
                case enMetaType.VIEW:
                case enMetaType.VIEWPART:
                    e.NodeImageIndex = 4;
                    break;
                case enMetaType.SYNONOM:
                case enMetaType.LINKTABLE:
                    e.NodeImageIndex = 5;
                    break;
                case enMetaType.ROWAUTHGROUP:
                    // Every data type other than Measuter gets image 9.
                    if (tn.DataType == enDataType.Measuter) {
                        e.NodeImageIndex = 8;
                    } else if (tn.DataType == enDataType.Dimension) {
                        e.NodeImageIndex = 9;
                    } else {
                        e.NodeImageIndex = 9;
                    }
                    break;
                case enMetaType.ENTITY_PART:
                    break;
            }
        }

        /// <summary>
        /// Written into a new work header, used in the default work name, and passed on to the
        /// history window.
        /// </summary>
        public string DBMS_SID { get; set; }
        /// <summary>
        /// Written alongside DBMS_SID into a new work header and the default work name, and passed
        /// to the history window.
        /// </summary>
        public string SCHEMA_NAME { get; set; }
        /// <summary>
        /// Empty means no work record exists yet. The first save creates one and stores its key
        /// here, so later saves update the same record.
        /// </summary>
        public string WORK_NO { get; set; }

        /// <summary>
        /// Copies a table node and its direct column children into the list. Deeper levels are not
        /// copied.
        /// </summary>
        public void AppendNode(TreeListNode nd) {

            // Any exception here is caught and dropped without a message. Nodes appended before
            // the exception stay in the list.
            try {

                // Save is enabled before the duplicate check, so it stays enabled even when the
                // node is skipped.
                btnSave.Enabled = true;

                FTreeList.BeginUpdate();

                // Node 추가
                TreeListNode nd0;

                TableNode tn =  nd.Tag as TableNode;
                // When nd.Tag is not a TableNode nothing is appended, though Save has already been
                // enabled.
                if (tn != null) {
                    TableNode tn0;
                    TreeListNode n0;
                    // A table is identified by Code and compared only with top-level nodes. Adding
                    // a table that is already listed changes nothing; the early return still
                    // reaches EndUpdate in finally.
                    for (int i = FTreeList.Nodes.Count - 1; i >= 0;i-- ) {
                        n0 = FTreeList.Nodes[i];
                        tn0 = n0.Tag as TableNode;
                        if (tn0 != null) {

                            if (tn0.Code == tn.Code) {
                                return;
                            }
                        }
                    }

                    // The value array follows column order (Name, Status), and -1 appends at root
                    // level.
                    nd0 = FTreeList.AppendNode(new object[] { tn.NodeText, tn.Status }, -1);

                    // The save reads Code, Name, Status and QueryDataCollection from this stored
                    // object, not from the TableNode of the source tree.
                    nd0.Tag = tn.Clone();

                    TreeListNode nd1, ndCh;
                    TableNode tn1;
                    // Child nodes keep their source order. Children whose Tag is not a TableNode
                    // are skipped.
                    for (int i = 0; i < nd.Nodes.Count; i++) {

                        nd1 = nd.Nodes[i];
                        tn1 = nd1.Tag as TableNode;

                        if (tn1 != null) {
                            ndCh = FTreeList.AppendNode(new object[] { tn1.NodeText, tn1.Status }, nd0);
                            ndCh.Tag = tn1.Clone();
                        }
                    }

                    // Opens the new table so its column rows are visible straight away.
                    nd0.Expanded = true;
                }

            } catch (Exception) {
            } finally {
                // The finally balances BeginUpdate on every path, including the duplicate return
                // and a caught exception.
                FTreeList.EndUpdate();
            }
        }

        // Context
        private void mnuExport_Click(object sender, EventArgs e) {

            DevExpress.XtraTreeList.TreeList t = FTreeList;
            // An empty list shows a message instead of opening the save dialog.
            if (t.Nodes == null || t.Nodes.Count == 0) {
                IxriRia.Meta.Util.MsgBox.Information(Global.ReourceHelper.GetString("ValidateMessageSelectNone"), this);
                return;
            }
            // Every node is expanded before export so that column rows are written together with
            // their tables.
            t.ExpandAll();

            SaveFileDialog sfd = new SaveFileDialog();
            try {
                sfd.Filter = "Excel (.xls)|*.xls";
                if (sfd.ShowDialog(this) == DialogResult.OK) {
                    string fn = sfd.FileName;
                    // Only the last three characters are checked, case-insensitively: "changes"
                    // becomes "changes.xls" and "Changes.XLS" is kept.
                    if (fn.Substring(fn.Length - 3, 3).ToLower() != "xls") fn += ".xls";
                    // An existing file of that name is removed before ExportToXls writes it.
                    if (System.IO.File.Exists(fn)) System.IO.File.Delete(fn);
                    // ExportToXls writes the tree, and the whole tree was expanded just above.
                    // Filter only changes Visible on table nodes.
                    t.ExportToXls(fn);
                    IxriRia.Meta.Util.MsgBox.Information(Global.ReourceHelper.GetString("SaveComplete"), this);
                }
                sfd.Dispose();
            } catch (Exception ex) {
                // Failures in the dialog, the file delete or the export are shown to the user and
                // also published through ExceptionHelper.
                IxriRia.Meta.Util.MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            } finally {
                sfd = null;
            }
        }
        /// <summary>
        /// Only changes what is shown; the list contents and what Save writes stay the same.
        /// </summary>
        private void mnuCollapseAll_Click(object sender, EventArgs e) {
            FTreeList.CollapseAll();
        }
        private void mnuExpandAll_Click(object sender, EventArgs e) {
            FTreeList.ExpandAll();
        }
        /// <summary>
        /// Tables, views and similar types open the report dialog by entity, and columns and
        /// row-auth groups open it by attribute. The remaining types open nothing.
        /// </summary>
        private void mc_EffectCheck_Click(object sender, EventArgs e) {

            // Works on the focused node, which MouseDown sets on a right click. It can be a table
            // or one of its column nodes.
            frmMetaAttributeUseReports fm = null;

            try {

                if (FTreeList.FocusedNode == null) return;
                TableNode tn = FTreeList.FocusedNode.Tag as TableNode;
                if (tn == null) return;

                // The dialog is created before the MetaType switch, so it is also created for
                // types that show nothing.
                fm = new frmMetaAttributeUseReports(Global);

                switch (tn.MetaType) {

                    case enMetaType.ENTITY:
                    case enMetaType.ENTITY_PART:
                    case enMetaType.VIEW:
                    case enMetaType.VIEWPART:
                    case enMetaType.TREE:
                    case enMetaType.LINKTABLE:
                    case enMetaType.CATEGORY:
                    case enMetaType.SYNONOM:

                        // The dialog gets a one-entry list built from the focused node's Code and
                        // Name.
                        fm.EntityList = new BaseItemCollection();
                        fm.EntityList.Add(tn.Code, tn.Name);
                        fm.EffectCheckCategory = enEffectCheckCategory.Entity;
                        fm.ShowDialog(this);
                        break;

                    case enMetaType.ATTR:
                    case enMetaType.ROWAUTHGROUP:
                        fm.EntityList = new BaseItemCollection();
                        fm.EntityList.Add(tn.Code, tn.Name);
                        fm.EffectCheckCategory = enEffectCheckCategory.Attribute;
                        fm.ShowDialog(this);
                        break;

                    // These types and any MetaType missing from the switch fall through without
                    // opening the dialog.
                    case enMetaType.UNKNOWN:
                    case enMetaType.CALCULATIONFIELD:
                    case enMetaType.MEASURECALC:
                    case enMetaType.SUMMARYFIELD:
                    case enMetaType.DATAFORMAT:
                    case enMetaType.R3PROGRAM:
                        break;
                }

            } catch (Exception ex) {
                IxriRia.Meta.Util.MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
        }
        /// <summary>
        /// Removal affects only this list. The removed table is left out of the next save, and
        /// detail rows already saved for it under the same work are not deleted.
        /// </summary>
        private void mc_Delete_Click(object sender, EventArgs e) {

            try {

                // With no focused node the method returns before BeginUpdate.
                if (FTreeList.FocusedNode == null) return;

                TreeListNode nd = FTreeList.FocusedNode;
                // Delete always removes a whole table: on a column node it removes the parent
                // table with all its columns.
                if (nd.ParentNode != null) {
                    nd = nd.ParentNode;
                }
                FTreeList.BeginUpdate();
                FTreeList.Nodes.Remove(nd);
                // Save stays enabled only while at least one table remains.
                btnSave.Enabled = FTreeList.Nodes.Count > 0;

            } catch (Exception) { 
            }

            // Runs after the catch, so a failed removal still balances BeginUpdate. The earlier
            // return exits before BeginUpdate, so there is nothing to balance then.
            FTreeList.EndUpdate();
        }
        /// <summary>
        /// Enter runs the same filter as the Filter button.
        /// </summary>
        private void txtKeyWord_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                Filter();
            }
        }

        private void btnSearch_Click(object sender, System.EventArgs e) {
            Filter();
        }

        /// <summary>
        /// Hides or shows whole tables only, and column rows follow their parent. A blank or
        /// whitespace keyword shows every table. Otherwise the match is a case-insensitive
        /// substring, so "cust" matches "TB_CUSTOMER". The keyword is not trimmed for matching.
        /// </summary>
        private void Filter() {

            // Only top-level nodes are checked. Column rows are never matched by name, so a
            // keyword that matches only a column name hides its table.
            DevExpress.XtraTreeList.TreeList t = FTreeList;

            try {

                t.BeginUpdate();

                TableNode tn;
                TreeListNode nd;

                for (int i = t.Nodes.Count - 1; i >= 0; i--) {

                    nd = t.Nodes[i];
                    tn = nd.Tag as TableNode;

                    if (tn != null) {
                        // The emptiness check trims, but the match below uses the untrimmed text.
                        // " cust" therefore matches only names that contain a space before CUST.
                        if (string.IsNullOrEmpty(txtKeyWord.Text.Trim())) {
                            nd.Visible = true;
                        } else {

                            if (tn.NodeText.ToUpper().IndexOf(txtKeyWord.Text.ToUpper()) >= 0) {
                                nd.Visible = true;
                            } else {
                                nd.Visible = false;
                            }
                        }
                    }
                }

                // Focus is cleared so that context menu commands cannot act on a table the filter
                // has just hidden.
                t.FocusedNode = null;

            } catch (Exception) {
            }

            // Runs after the catch, so an exception inside the loop still balances BeginUpdate.
            t.EndUpdate();
        }


        /// <summary>
        /// Builds one packet collection (work header, then per-table packets) and sends it in a
        /// single ExecuteDataCollection call. Hidden tables are saved too, because the filter only
        /// changes Visible.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) {

            // An empty list turns Save off and returns before the progress bar is shown.
            if (FTreeList.Nodes.Count == 0) {
                btnSave.Enabled = false;
                return;
            }
            // The progress bar is hidden on the success path and in the catch below.
            Global.ProgressBar.ShowProgressBar(this, null);

            QueryDataPacket dp = null;

            // DataLoader의 Schema Object Update
            QueryDataCollectionPacket col = new QueryDataCollectionPacket();
            col.KeyTag = Global.CoreConnection.GetUniqueKey("KEY"); // 표시용

            // Work Name
            if (string.IsNullOrEmpty(tbxWorkName.Text)) {
                // Example: DBMS_SID "ORCL" and SCHEMA_NAME "SALES" give "Schema Update
                // [ORCL.SALES]".
                tbxWorkName.Text =  "Schema Update [" + DBMS_SID + "." + SCHEMA_NAME + "]";
            }

            // Effect 작업 추가
            string prevWorkNo = WORK_NO;
            // An empty WORK_NO chooses a WRITE of the full header, and a set WORK_NO chooses an
            // UPDATE of the same work code.
            if (string.IsNullOrEmpty(WORK_NO)) {

                // The key is stored before the send and restored if the save fails, so the next
                // save takes the WRITE branch again.
                WORK_NO = Global.CoreConnection.GetUniqueKey("WK");

                // The header packet is added first, ahead of all detail packets of the collection.
                dp = new QueryDataPacket("MTX_META_EFFECT_WORK", WorkType.WRITE);

                dp.Columns.Add(new ColumnItem("WORK_CODE", WORK_NO, ColumnType.STRING, true));
                dp.Columns.Add(new ColumnItem("WORK_NAME", tbxWorkName.Text, ColumnType.STRING, false));
                dp.Columns.Add(new ColumnItem("DBMS_SID", this.DBMS_SID, ColumnType.STRING, false));
                dp.Columns.Add(new ColumnItem("SCHEMA_NAME", this.SCHEMA_NAME, ColumnType.STRING, false));
                dp.Columns.Add(new ColumnItem("CREATE_CODE", Global.UserInfo.User.code, ColumnType.STRING, false));
                // CREATE_DATE takes its text from the BizObject's GetSysDateText, not from the
                // local clock.
                dp.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.DATETIME, false));

                col.DataPcketCollection.Add(dp);

            } else {

                // An update rewrites only the name and creator fields; DBMS_SID and SCHEMA_NAME
                // keep their first-saved values.
                dp = new QueryDataPacket("MTX_META_EFFECT_WORK", WorkType.UPDATE);

                dp.Columns.Add(new ColumnItem("WORK_CODE", WORK_NO, ColumnType.STRING, true));
                dp.Columns.Add(new ColumnItem("WORK_NAME", tbxWorkName.Text, ColumnType.STRING, false));
                dp.Columns.Add(new ColumnItem("CREATE_CODE", Global.UserInfo.User.code, ColumnType.STRING, false));
                dp.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.DATETIME, false));

                col.DataPcketCollection.Add(dp);
            }


            // Taken after WORK_NO has been set, so every detail packet below carries the same work
            // code as the header.
            string strWorkNo = WORK_NO;

            DevExpress.XtraTreeList.TreeList t = FTreeList;

            try {

                t.BeginUpdate();

                TableNode tn, tn1;
                TreeListNode n0, n1;

                // Tables are processed in list order, and every table's packets follow the ones of
                // the table before it in the collection.
                for (int i = 0; i < t.Nodes.Count; i++) {

                    n0 = t.Nodes[i];
                    tn = n0.Tag as TableNode;

                    // Top-level nodes without a TableNode are skipped and add no packets.
                    if (tn != null) {

                        // For a deleted table the order matters. Row-auth rows are removed through
                        // subqueries on MTX_META_AUTHORITY, so they must run before those
                        // authority rows are deleted. The column-level subqueries read ATTR_CODE
                        // from MTX_META_ATTR, so MTX_META_ATTR is deleted last.
                        if (tn.Status == STATUS_DELETE) {

                            // 오브젝트 삭제
                            dp = new QueryDataPacket("MTX_META_OBJECT", WorkType.DELETE);
                            // The object row and its relation rows are removed by ENTITY_CODE
                            // before any authority cleanup.
                            dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                            col.DataPcketCollection.Add(dp);

                            // 오브젝트 삭제
                            dp = new QueryDataPacket("MTX_META_RELATION", WorkType.DELETE);
                            dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                            col.DataPcketCollection.Add(dp);

                            // Authority Delete 
                            dp = new QueryDataPacket(col.DataPcketCollection.GetUniqueKey("AUTH DELETE"), WorkType.PROCEDURE);
                            // The code is inserted as an SQL literal with single quotes doubled,
                            // so O'X becomes 'O''X'. Procedure packets are named through
                            // GetUniqueKey instead of a fixed name because each deleted table adds
                            // three of them.
                            dp.TableName = " DELETE FROM MTX_META_ROWAUTH " +
                                           "  WHERE    ROWAUTH_CODE IN ( " +
                                           "            SELECT ROWAUTH_CODE FROM MTX_META_AUTHORITY " +
                                           "            WHERE AUTH_OBJECT_CODE  =  '" + tn.Code.Replace("'", "''") + "'" +
                                           "      ) ";
                            col.DataPcketCollection.Add(dp);

                            // Runs after the first procedure, whose subquery still needs these
                            // MTX_META_AUTHORITY rows to find the row-auth codes.
                            dp = new QueryDataPacket("MTX_META_AUTHORITY", WorkType.DELETE);
                            dp.Columns.Add(new ColumnItem("AUTH_OBJECT_CODE", tn.Code, ColumnType.STRING, true));
                            col.DataPcketCollection.Add(dp);

                            // Authority Delete 
                            dp = new QueryDataPacket(col.DataPcketCollection.GetUniqueKey("AUTH DELETE"), WorkType.PROCEDURE);
                            // Removes row-auth rows that belong to authorities granted on this
                            // table's columns.
                            dp.TableName = " DELETE FROM MTX_META_ROWAUTH " +
                                           "  WHERE    ROWAUTH_CODE IN ( " +
                                           "            SELECT ROWAUTH_CODE FROM MTX_META_AUTHORITY " +
                                           "            WHERE AUTH_OBJECT_CODE IN ( " +
                                           "                           SELECT ATTR_CODE FROM  MTX_META_ATTR " +
                                           "                           WHERE ENTITY_CODE = '" + tn.Code.Replace("'", "''") + "'" +
                                           "              )" +
                                           "       ) ";
                            col.DataPcketCollection.Add(dp);

                            // Authority Delete 
                            dp = new QueryDataPacket(col.DataPcketCollection.GetUniqueKey("AUTH DELETE"), WorkType.PROCEDURE);
                            dp.TableName = " DELETE FROM MTX_META_AUTHORITY " +
                                           "  WHERE  AUTH_OBJECT_CODE   IN ( " +
                                           "       SELECT ATTR_CODE FROM  MTX_META_ATTR " +
                                           "       WHERE ENTITY_CODE = '" + tn.Code.Replace("'", "''") + "'" +
                                           "  ) ";
                            col.DataPcketCollection.Add(dp);

                            dp = new QueryDataPacket("MTX_META_ATTR", WorkType.DELETE);
                            dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                            col.DataPcketCollection.Add(dp);

                            // Work Delete (Entity)
                            dp = new QueryDataPacket("MTX_META_EFFECT_WORK_DETAIL", WorkType.DELETE);
                            // Detail rows of this work and table are removed before new ones are
                            // written, so saving the same work again replaces its rows instead of
                            // adding to them.
                            dp.Columns.Add(new ColumnItem("WORK_CODE", strWorkNo, ColumnType.STRING, true));
                            dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                            col.DataPcketCollection.Add(dp);

                            // Work Insert (Entity+*+Deleted )
                            dp = new QueryDataPacket("MTX_META_EFFECT_WORK_DETAIL", WorkType.WRITE);
                            dp.Columns.Add(new ColumnItem("WORK_CODE", strWorkNo, ColumnType.STRING, true));
                            dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                            // "*" in ATTR_CODE marks the table-level row, as opposed to the
                            // per-column rows below.
                            dp.Columns.Add(new ColumnItem("ATTR_CODE", "*", ColumnType.STRING, true));
                            // The stored code is the upper-case literal DELETED, not the
                            // STATUS_DELETE display text.
                            dp.Columns.Add(new ColumnItem("STATUS_CODE", "DELETED", ColumnType.STRING, true));
                            dp.Columns.Add(new ColumnItem("OBJECT_NAME", tn.Name, ColumnType.STRING, true));
                            col.DataPcketCollection.Add(dp);

                            // Attribute Insert
                            for (int c = 0; c < n0.Nodes.Count; c++) {

                                n1 = n0.Nodes[c];
                                tn1 = n1.Tag as TableNode;

                                if (tn1 != null) {

                                    // Work Insert (Attribute+*+Deleted )
                                    dp = new QueryDataPacket("MTX_META_EFFECT_WORK_DETAIL", WorkType.WRITE);
                                    dp.Columns.Add(new ColumnItem("WORK_CODE", strWorkNo, ColumnType.STRING, true));
                                    dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                                    dp.Columns.Add(new ColumnItem("ATTR_CODE", tn1.Code, ColumnType.STRING, true));
                                    dp.Columns.Add(new ColumnItem("STATUS_CODE", "DELETED", ColumnType.STRING, true));
                                    dp.Columns.Add(new ColumnItem("OBJECT_NAME", tn1.Name, ColumnType.STRING, true));
                                    // OBJECT_INFO stores the column's DataType as the text that
                                    // ToString gives for it.
                                    dp.Columns.Add(new ColumnItem("OBJECT_INFO", tn1.DataType.ToString(), ColumnType.STRING, true));
                                    col.DataPcketCollection.Add(dp);
                                }
                            }

                        } else {

                            // 기존 Entity 정보 삭제
                            dp = new QueryDataPacket("MTX_META_EFFECT_WORK_DETAIL", WorkType.DELETE);
                            // Any table Status other than STATUS_DELETE lands here, including
                            // STATUS_CREATED, and the table-level row is recorded as UPDATED.
                            dp.Columns.Add(new ColumnItem("WORK_CODE", strWorkNo, ColumnType.STRING, true));
                            dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                            col.DataPcketCollection.Add(dp);

                            // Work Insert (Entity, * )
                            dp = new QueryDataPacket("MTX_META_EFFECT_WORK_DETAIL", WorkType.WRITE);
                            dp.Columns.Add(new ColumnItem("WORK_CODE", strWorkNo, ColumnType.STRING, true));
                            dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                            dp.Columns.Add(new ColumnItem("ATTR_CODE", "*", ColumnType.STRING, true));
                            dp.Columns.Add(new ColumnItem("OBJECT_NAME", tn.Name, ColumnType.STRING, true));
                            dp.Columns.Add(new ColumnItem("STATUS_CODE", "UPDATED", ColumnType.STRING, true));
                            col.DataPcketCollection.Add(dp);

                            // 하부 Query
                            foreach (QueryDataPacket dpp in tn.QueryDataCollection.DataPcketCollection) {
                                col.DataPcketCollection.Add(dpp);
                            }
                                    
                            // Attribute Insert
                            for (int c = 0; c < n0.Nodes.Count; c++) {

                                n1 = n0.Nodes[c];
                                tn1 = n1.Tag as TableNode;

                                if (tn1 != null) {

                                    dp = new QueryDataPacket("MTX_META_EFFECT_WORK_DETAIL", WorkType.WRITE);

                                    dp.Columns.Add(new ColumnItem("WORK_CODE", strWorkNo, ColumnType.STRING, true));
                                    dp.Columns.Add(new ColumnItem("ENTITY_CODE", tn.Code, ColumnType.STRING, true));
                                    dp.Columns.Add(new ColumnItem("ATTR_CODE", tn1.Code, ColumnType.STRING, true));
                                    dp.Columns.Add(new ColumnItem("OBJECT_NAME", tn1.Name, ColumnType.STRING, true));
                                    dp.Columns.Add(new ColumnItem("OBJECT_INFO", tn1.DataType.ToString(), ColumnType.STRING, true));

                                    // "Created" is saved as CREATED and "Deleted" as DELETED. Any
                                    // other status is saved as an empty string.
                                    if(tn1.Status == STATUS_CREATED)
                                        dp.Columns.Add(new ColumnItem("STATUS_CODE", "CREATED", ColumnType.STRING, true));
                                    else if (tn1.Status == STATUS_DELETE )
                                        dp.Columns.Add(new ColumnItem("STATUS_CODE", "DELETED", ColumnType.STRING, true));
                                    else 
                                        dp.Columns.Add(new ColumnItem("STATUS_CODE", "", ColumnType.STRING, true));

                                    col.DataPcketCollection.Add(dp);

                                }
                            }
                        }
                    }
                }

                // The whole collection goes in one ExecuteDataCollection call. A non-empty
                // ErrorMessage in the returned packet marks the save as failed.
                BizObject bo = BizFactory.GetBizObject(Global);
                ReturnPacket rp = bo.ExecuteDataCollection(Global, col);

                // The progress bar is hidden before either message box, and again in the catch, so
                // it never stays open behind a dialog.
                Global.ProgressBar.HideProgressBar();
                if (!string.IsNullOrEmpty(rp.ErrorMessage)) {
                    WORK_NO = prevWorkNo;
                    IxriRia.Meta.Util.MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), rp.ErrorMessage, this);
                } else {

                    // On success WORK_NO keeps the new key, so the next save takes the UPDATE
                    // branch. Save stays enabled.
                    IxriRia.Meta.Util.MsgBox.Information(Global.ReourceHelper.GetString("MSG_PROCESS_COMPLETE"), this);

                    // Save 완료
                    if (OnSaveCompleted != null) OnSaveCompleted(this, new EventArgs());
                }

            } catch (Exception ex) {
                // Also runs when building the packets throws, so WORK_NO returns to its value from
                // before this save.
                WORK_NO = prevWorkNo;
                Global.ProgressBar.HideProgressBar();
                IxriRia.Meta.Util.MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), ex.ToString(), this);
            }

            // EndUpdate sits outside the try so it runs after a failed send as well. The
            // empty-list return above exits before BeginUpdate.
            t.EndUpdate();

        }

        /// <summary>
        /// Raised only after a send whose ErrorMessage is empty, with this control as sender and a
        /// new EventArgs. It is not raised on failure.
        /// </summary>
        public event EventHandler<EventArgs> OnSaveCompleted;


        /// <summary>
        /// Opens the report dialog for every listed table, including tables the filter has hidden.
        /// Nothing opens when no node holds a TableNode.
        /// </summary>
        private void btnEffectCheckAll_Click(object sender, EventArgs e) {


            frmMetaAttributeUseReports fm = null;
            
            try {

                TableNode tn = null;
                BaseItemCollection entityList = new BaseItemCollection();

                // Every top-level node is read, including tables the filter hid. Column nodes are
                // not read.
                foreach (TreeListNode n0 in FTreeList.Nodes) {

                    tn = n0.Tag as TableNode;

                    if (tn == null) {
                        continue;
                    }

                    // Each entry pairs the table's Code with its Name, in list order.
                    entityList.Add(tn.Code, tn.Name);
                }

                // With an empty collection no dialog is created.
                if (entityList.Count > 0) {
                    fm = new frmMetaAttributeUseReports(Global);
                    fm.EntityList = entityList;
                    fm.EffectCheckCategory = enEffectCheckCategory.Entity;
                    fm.ShowDialog(this);
                }
            } catch (Exception ex) {
                IxriRia.Meta.Util.MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
        }

        private void btnViewList_Click(object sender, EventArgs e) {

            // Each click opens another modeless history window owned by this control. It gets the
            // same DBMS_SID and SCHEMA_NAME that the save writes.
            SchemaUpdateList fm = new SchemaUpdateList(Global);

            fm.SCHEMA_NAME = this.SCHEMA_NAME;
            fm.DBMS_SID = this.DBMS_SID;

            fm.Show(this);
        }
	}
}
