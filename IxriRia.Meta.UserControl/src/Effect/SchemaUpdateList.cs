/*
 * A popup window that loads the change history of a schema and shows it as a three-level tree of
 * work reports, tables and columns, with a keyword filter on column names, Excel export, expand
 * and collapse, and an effect-check report for the focused node. initColtrols hooks the Load
 * handler. On load, MetaEffectHelper.getEffectWorkList is queried with DBMS_SID and SCHEMA_NAME,
 * so both must be set before the window loads. BindingTree turns the returned rows into nodes and
 * puts a WorkItemNode in each node's Tag. The image lookup, the filter and the effect-check menu
 * all read that Tag.
 */
namespace IxriRia.Meta.UserControl.Effect
{
    using IxriRia.Meta.Base;
    using IxriRia.Meta.Biz;
    using IxriRia.Meta.UserControl.Properties;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Data;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.StyleFormatConditions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class SchemaUpdateList : BasePopWin
    {
        /// <summary>
        /// Backing fields for DBMS_SID and SCHEMA_NAME. They are read only when the Load handler
        /// runs its query.
        /// </summary>
        private string dbmsSid;
        private string schemaName;
        private const string STATUS_DELETE = "Deleted";
        private const string STATUS_CREATED = "Created";
        private IContainer components;
        private SimpleButton btnExport;
        private SimpleButton btnFilter;
        private TreeList FTreeList;
        private TreeListColumn FTreeColumnName;
        private TreeListColumn FColumnStatus;
        private GroupBox grpTableList;
        private TableLayoutPanel tableLayoutPanel1;
        private TextEdit txtKeyWord;
        private ImageList imageList1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuExport;
        private ToolStripMenuItem mnuExpandAll;
        private ToolStripMenuItem mnuCollapseAll;
        private ToolStripMenuItem mc_EffectCheck;

        /// <summary>
        /// Builds the designer layout only. It never calls initColtrols, so the tree handlers and
        /// the Load handler stay unwired and no data is loaded.
        /// </summary>
        public SchemaUpdateList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs initColtrols after the layout is built, which wires the tree events and hooks the
        /// Load handler that fills the tree.
        /// </summary>
        public SchemaUpdateList(BaseGlobal global) : base(global)
        {
            this.InitializeComponent();
            this.initColtrols();
        }

        /// <summary>
        /// Each row of the table's default view yields up to three nodes. One shared dictionary
        /// finds existing parents: work nodes are keyed by WORK_CODE and table nodes by WORK_CODE
        /// followed by ENTITY_CODE. Example: rows (W1,E1,*), (W1,E1,A1) and (W1,E2,A2) give one
        /// work node W1 with table nodes E1 and E2, and column A1 under E1 and A2 under E2.
        /// </summary>
        private void BindingTree(DataTable table)
        {
            TreeList fTreeList = this.FTreeList;
            try
            {
                // BeginUpdate suspends redraws while nodes are added. The matching EndUpdate in
                // the finally block runs even when binding fails.
                fTreeList.BeginUpdate();
                fTreeList.Nodes.Clear();
                TreeListNode workNode = null;
                TreeListNode tableNode = null;
                TreeListNode columnNode = null;
                Dictionary<string, TreeListNode> nodesByKey = new Dictionary<string, TreeListNode>();
                // DefaultView is read rather than the rows, so any sort or row filter set on the
                // view decides the order of the nodes.
                foreach (DataRowView view in table.DefaultView)
                {
                    object[] cells;
                    WorkItemNode tag = new WorkItemNode(enWorkItemNodeType.WorkReport, view);
                    if (!nodesByKey.ContainsKey(tag.WORK_CODE))
                    {
                        tag = new WorkItemNode(enWorkItemNodeType.WorkReport, view);
                        // A work node shows its name in the Name column and the creator code and
                        // creation date, joined by a slash, in the Status column.
                        cells = new object[] { tag.WORK_NAME, tag.CREATE_CODE + "/" + tag.CREATE_DATE };
                        workNode = fTreeList.AppendNode(cells, -1);
                        workNode.Tag = tag;
                        nodesByKey.Add(tag.WORK_CODE, workNode);
                    }
                    else
                    {
                        workNode = nodesByKey[tag.WORK_CODE];
                    }
                    tag = new WorkItemNode(enWorkItemNodeType.Table, view);
                    if (!nodesByKey.ContainsKey(tag.WORK_CODE + tag.ENTITY_CODE))
                    {
                        tag = new WorkItemNode(enWorkItemNodeType.Table, view);
                        cells = new object[] { tag.OBJECT_NAME, tag.STATUS_CODE };
                        tableNode = fTreeList.AppendNode(cells, workNode);
                        tableNode.Tag = tag;
                        nodesByKey.Add(tag.WORK_CODE + tag.ENTITY_CODE, tableNode);
                    }
                    else
                    {
                        tableNode = nodesByKey[tag.WORK_CODE + tag.ENTITY_CODE];
                    }
                    // An ATTR_CODE of "*" marks a row that describes the table itself. It only
                    // rewrites the table node's Name cell and adds no column node. Any other value
                    // adds a column child under the table.
                    if ("*".Equals(tag.ATTR_CODE))
                    {
                        tableNode.SetValue("Name", tag.OBJECT_NAME);
                    }
                    else
                    {
                        tag = new WorkItemNode(enWorkItemNodeType.Column, view);
                        cells = new object[] { tag.OBJECT_NAME, tag.STATUS_CODE };
                        columnNode = fTreeList.AppendNode(cells, tableNode);
                        columnNode.Tag = tag;
                    }
                }
                // A keyword already typed is applied again, so a reload keeps the same view
                // filtered.
                if (!string.IsNullOrEmpty(this.txtKeyWord.Text))
                {
                    this.Filter();
                }
            }
            catch (Exception exception)
            {
                // On failure the error is logged, published and shown. The nodes added before the
                // failure stay in the tree.
                base.Global.Logger.WriteLog("BindingTree()", "", exception);
                base.Global.ExceptionHelper.Publish(exception);
                IxriRia.Meta.Util.MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_DATALOADER"), exception.ToString(), this);
            }
            finally
            {
                fTreeList.EndUpdate();
            }
        }

        /// <summary>
        /// An empty tree only shows a message. Otherwise every node is expanded, the user picks a
        /// target file, and the tree is written there as Excel.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            TreeList fTreeList = this.FTreeList;
            if ((fTreeList.Nodes == null) || (fTreeList.Nodes.Count <= 0))
            {
                IxriRia.Meta.Util.MsgBox.Information(base.Global.ReourceHelper.GetString("ValidateMessageSelectNone"), this);
            }
            else
            {
                fTreeList.ExpandAll();
                SaveFileDialog dialog = new SaveFileDialog();
                try
                {
                    dialog.Filter = "Excel (.xls)|*.xls";
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        string fileName = dialog.FileName;
                        // The last three characters are compared case-insensitively. "report.XLS"
                        // is kept as typed, while "report" becomes "report.xls" and "a.txt"
                        // becomes "a.txt.xls".
                        if (fileName.Substring(fileName.Length - 3, 3).ToLower() != "xls")
                        {
                            fileName = fileName + ".xls";
                        }
                        // An existing file at the chosen path is deleted before the export writes
                        // a new one.
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        fTreeList.ExportToXls(fileName);
                        IxriRia.Meta.Util.MsgBox.Information(base.Global.ReourceHelper.GetString("SaveComplete"), this);
                    }
                    dialog.Dispose();
                }
                catch (Exception exception)
                {
                    IxriRia.Meta.Util.MsgBox.Error(exception, this);
                    base.Global.ExceptionHelper.Publish(exception);
                    return;
                }
                finally
                {
                    dialog = null;
                }
            }
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            this.Filter();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Maps the Tag's node type to an index in imageList1. Table nodes get 3 (table.png).
        /// Column nodes get 8 (Measure.png) when OBJECT_INFO is "number" and 9 (Dimension.png)
        /// otherwise. Work report nodes set the node's own ImageIndex to 1 (folder_open.png) when
        /// expanded and 0 (folder.png) when collapsed. Nodes without a WorkItemNode tag are left
        /// unchanged.
        /// </summary>
        private void FTreeList_GetSelectImage(object sender, GetStateImageEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                WorkItemNode tag = e.Node.Tag as WorkItemNode;
                if (tag != null)
                {
                    switch (tag.WorkItemNodeType)
                    {
                        case enWorkItemNodeType.Table:
                            e.NodeImageIndex = 3;
                            return;

                        case enWorkItemNodeType.Column:
                            if (tag.OBJECT_INFO != "number")
                            {
                                e.NodeImageIndex = 9;
                                return;
                            }
                            e.NodeImageIndex = 8;
                            return;

                        case enWorkItemNodeType.WorkReport:
                            if (e.Node.Expanded)
                            {
                                e.Node.ImageIndex = 1;
                                return;
                            }
                            e.Node.ImageIndex = 0;
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// A right click moves focus to the node under the cursor, so the context menu actions act
        /// on the node that was clicked rather than the one focused before.
        /// </summary>
        private void FTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeListHitInfo info = this.FTreeList.CalcHitInfo(new Point(e.X, e.Y));
                if (info.Node != null)
                {
                    this.FTreeList.FocusedNode = info.Node;
                }
            }
        }

        /// <summary>
        /// Walks work, table and column nodes from last to first. With a keyword, a column is
        /// visible when its OBJECT_NAME contains the keyword, ignoring case. A table is visible
        /// only if one of its columns matches, and a work node only if one of its tables is
        /// visible. Example: the keyword "amt" shows column TOTAL_AMT together with its table and
        /// work report. A table whose own name contains "amt" but has no matching column is hidden,
        /// and so is a table with no columns. Without a keyword every node is shown again.
        /// </summary>
        private void Filter()
        {
            TreeList fTreeList = this.FTreeList;
            try
            {
                WorkItemNode tag;
                fTreeList.BeginUpdate();
                // The text is trimmed and lowercased before matching, so input made only of spaces
                // counts as no keyword.
                string keyword = this.txtKeyWord.Text.Trim().ToLower();
                bool hasKeyword = !string.IsNullOrEmpty(keyword);
                for (int i = fTreeList.Nodes.Count - 1; i >= 0; i--)
                {
                    TreeListNode workNode = fTreeList.Nodes[i];
                    workNode.Visible = true;
                    bool anyTableVisible = false;
                    for (int j = workNode.Nodes.Count - 1; j >= 0; j--)
                    {
                        TreeListNode tableNode = workNode.Nodes[j];
                        tag = tableNode.Tag as WorkItemNode;
                        tableNode.Visible = true;
                        bool anyColumnMatches = false;
                        if (hasKeyword)
                        {
                            for (int k = tableNode.Nodes.Count - 1; k >= 0; k--)
                            {
                                TreeListNode columnNode = tableNode.Nodes[k];
                                tag = columnNode.Tag as WorkItemNode;
                                if (tag.OBJECT_NAME.ToLower().IndexOf(keyword) >= 0)
                                {
                                    columnNode.Visible = true;
                                    anyColumnMatches = true;
                                    anyTableVisible = true;
                                }
                                else
                                {
                                    columnNode.Visible = false;
                                }
                            }
                            tableNode.Visible = anyColumnMatches;
                            continue;
                        }
                        tableNode.Visible = true;
                        for (int m = tableNode.Nodes.Count - 1; m >= 0; m--)
                        {
                            TreeListNode columnNode = tableNode.Nodes[m];
                            columnNode.Visible = true;
                        }
                        anyTableVisible = true;
                    }
                    workNode.Visible = anyTableVisible;
                }
                // Focus is cleared so that it cannot stay on a node the filter just hid.
                fTreeList.FocusedNode = null;
            }
            catch (Exception)
            {
            }
            fTreeList.EndUpdate();
        }

        /// <summary>
        /// Hides column headers, lines and the indicator, turns off built-in filtering and
        /// double-click expand, and wires the image lookup and the right-click focus. The Load
        /// handler is hooked here, and the data query depends on it.
        /// </summary>
        public override void initColtrols()
        {
            base.initColtrols();
            this.FTreeList.OptionsBehavior.AllowExpandOnDblClick = false;
            this.FTreeList.OptionsSelection.MultiSelect = false;
            this.FTreeList.OptionsMenu.EnableColumnMenu = false;
            this.FTreeList.OptionsMenu.EnableFooterMenu = false;
            this.FTreeList.OptionsView.ShowColumns = false;
            this.FTreeList.OptionsView.ShowButtons = true;
            this.FTreeList.OptionsView.ShowVertLines = false;
            this.FTreeList.OptionsView.ShowHorzLines = false;
            this.FTreeList.OptionsView.ShowIndicator = false;
            this.FTreeList.OptionsView.ShowSummaryFooter = false;
            this.FTreeList.OptionsBehavior.EnableFiltering = false;
            this.FTreeList.GetSelectImage += new GetSelectImageEventHandler(this.FTreeList_GetSelectImage);
            this.FTreeList.MouseDown += new MouseEventHandler(this.FTreeList_MouseDown);
            this.FTreeList.Nodes.Clear();
            base.Load += new EventHandler(this.SchemaUpdateList_Load);
        }

        /// <summary>
        /// Designer layout. It also adds two row format conditions on the Status column: a row
        /// whose value equals "DELETED" gets a red background and a struck-out font, and one equal
        /// to "CREATED" gets a blue background. A table or column row is coloured only when its
        /// STATUS_CODE matches one of these strings exactly.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            StyleFormatCondition condition = new StyleFormatCondition();
            StyleFormatCondition condition2 = new StyleFormatCondition();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(SchemaUpdateList));
            this.FColumnStatus = new TreeListColumn();
            this.grpTableList = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.btnFilter = new SimpleButton();
            this.FTreeList = new TreeList();
            this.FTreeColumnName = new TreeListColumn();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.mnuExport = new ToolStripMenuItem();
            this.mnuExpandAll = new ToolStripMenuItem();
            this.mnuCollapseAll = new ToolStripMenuItem();
            this.mc_EffectCheck = new ToolStripMenuItem();
            this.imageList1 = new ImageList(this.components);
            this.txtKeyWord = new TextEdit();
            this.btnExport = new SimpleButton();
            this.grpTableList.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.FTreeList).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)this.txtKeyWord.Properties).BeginInit();
            base.SuspendLayout();
            this.FColumnStatus.Caption = "Status";
            this.FColumnStatus.FieldName = "Status";
            this.FColumnStatus.Name = "FColumnStatus";
            this.FColumnStatus.OptionsColumn.AllowEdit = false;
            this.FColumnStatus.UnboundType = UnboundColumnType.String;
            this.FColumnStatus.Visible = true;
            this.FColumnStatus.VisibleIndex = 1;
            this.grpTableList.Controls.Add(this.tableLayoutPanel1);
            this.grpTableList.Dock = DockStyle.Fill;
            this.grpTableList.Location = new Point(0, 0);
            this.grpTableList.Name = "grpTableList";
            this.grpTableList.Size = new Size(0x38e, 0x2df);
            this.grpTableList.TabIndex = 5;
            this.grpTableList.TabStop = false;
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 85f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5f));
            this.tableLayoutPanel1.Controls.Add(this.btnFilter, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.FTreeList, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtKeyWord, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnExport, 4, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 0x12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Size = new Size(0x388, 0x2ca);
            this.tableLayoutPanel1.TabIndex = 3;
            this.btnFilter.Dock = DockStyle.Fill;
            this.btnFilter.Image = Resources.Filter;
            this.btnFilter.Location = new Point(0x2b1, 1);
            this.btnFilter.Margin = new Padding(0, 1, 0, 0);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new Size(0x55, 0x19);
            this.btnFilter.TabIndex = 5;
            this.btnFilter.Text = "Filter";
            this.btnFilter.Click += new EventHandler(this.btnFilter_Click);
            TreeListColumn[] columns = new TreeListColumn[] { this.FTreeColumnName, this.FColumnStatus };
            this.FTreeList.Columns.AddRange(columns);
            this.tableLayoutPanel1.SetColumnSpan(this.FTreeList, 5);
            this.FTreeList.ContextMenuStrip = this.contextMenuStrip1;
            this.FTreeList.DataMember = "Code";
            this.FTreeList.Dock = DockStyle.Fill;
            condition.Appearance.BackColor = Color.FromArgb(0xff, 0x80, 0x80);
            condition.Appearance.Font = new Font("Tahoma", 9f, FontStyle.Strikeout);
            condition.Appearance.Options.UseBackColor = true;
            condition.Appearance.Options.UseFont = true;
            condition.ApplyToRow = true;
            condition.Column = this.FColumnStatus;
            condition.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            condition.Value1 = "DELETED";
            condition2.Appearance.BackColor = Color.FromArgb(0x80, 0x80, 0xff);
            condition2.Appearance.Options.UseBackColor = true;
            condition2.ApplyToRow = true;
            condition2.Column = this.FColumnStatus;
            condition2.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            condition2.Value1 = "CREATED";
            StyleFormatCondition[] conditionArray = new StyleFormatCondition[] { condition, condition2 };
            this.FTreeList.FormatConditions.AddRange(conditionArray);
            this.FTreeList.KeyFieldName = "Code";
            this.FTreeList.Location = new Point(3, 0x1d);
            this.FTreeList.Name = "FTreeList";
            this.FTreeList.ParentFieldName = "ParentCode";
            this.FTreeList.SelectImageList = this.imageList1;
            this.FTreeList.Size = new Size(0x37d, 682);
            this.FTreeList.TabIndex = 2;
            this.FTreeColumnName.Caption = "Name";
            this.FTreeColumnName.FieldName = "Name";
            this.FTreeColumnName.MinWidth = 0x37;
            this.FTreeColumnName.Name = "FTreeColumnName";
            this.FTreeColumnName.OptionsColumn.AllowEdit = false;
            this.FTreeColumnName.UnboundType = UnboundColumnType.String;
            this.FTreeColumnName.Visible = true;
            this.FTreeColumnName.VisibleIndex = 0;
            this.FTreeColumnName.Width = 0x80;
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.mnuExport, this.mnuExpandAll, this.mnuCollapseAll, this.mc_EffectCheck });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(0x8e, 0x5c);
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new Size(0x8d, 0x16);
            this.mnuExport.Text = "Export";
            this.mnuExport.Click += new EventHandler(this.mnuExport_Click);
            this.mnuExpandAll.Name = "mnuExpandAll";
            this.mnuExpandAll.Size = new Size(0x8d, 0x16);
            this.mnuExpandAll.Text = "Expand All";
            this.mnuExpandAll.Click += new EventHandler(this.mnuExpandAll_Click);
            this.mnuCollapseAll.Name = "mnuCollapseAll";
            this.mnuCollapseAll.Size = new Size(0x8d, 0x16);
            this.mnuCollapseAll.Text = "Collapse All";
            this.mnuCollapseAll.Click += new EventHandler(this.mnuCollapseAll_Click);
            this.mc_EffectCheck.Name = "mc_EffectCheck";
            this.mc_EffectCheck.Size = new Size(0x8d, 0x16);
            this.mc_EffectCheck.Text = "Effect Check";
            this.mc_EffectCheck.Click += new EventHandler(this.mc_EffectCheck_Click);
            this.imageList1.ImageStream = (ImageListStreamer) manager.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Magenta;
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
            this.txtKeyWord.Dock = DockStyle.Fill;
            this.txtKeyWord.Location = new Point(2, 2);
            this.txtKeyWord.Margin = new Padding(2);
            this.txtKeyWord.Name = "txtKeyWord";
            this.txtKeyWord.Size = new Size(0x2ad, 0x15);
            this.txtKeyWord.TabIndex = 8;
            this.txtKeyWord.KeyDown += new KeyEventHandler(this.txtKeyWord_KeyDown);
            this.btnExport.Dock = DockStyle.Fill;
            this.btnExport.Location = new Point(0x30b, 1);
            this.btnExport.Margin = new Padding(0, 1, 0, 0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(120, 0x19);
            this.btnExport.TabIndex = 9;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            base.AutoScaleDimensions = new SizeF(7f, 14f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x38e, 0x2df);
            base.Controls.Add(this.grpTableList);
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.Name = "SchemaUpdateList";
            this.Text = "수정 이력 보기";
            this.grpTableList.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.FTreeList).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)this.txtKeyWord.Properties).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the designer captions with resource strings before the base localization runs.
        /// The Export button and the Export menu item share the same key.
        /// </summary>
        public override void initLocalization()
        {
            this.Text = base.Global.ReourceHelper.GetString("VIEW_HISTORY");
            this.btnExport.Text = base.Global.ReourceHelper.GetString("META_EFFECT_CHECK_BTN_EXPORT");
            this.btnFilter.Text = base.Global.ReourceHelper.GetString("ButtonFilterEx");
            this.mnuExport.Text = base.Global.ReourceHelper.GetString("META_EFFECT_CHECK_BTN_EXPORT");
            this.mnuExpandAll.Text = base.Global.ReourceHelper.GetString("mnuExpandAll");
            this.mnuCollapseAll.Text = base.Global.ReourceHelper.GetString("mnuCollapsedAll");
            this.mc_EffectCheck.Text = base.Global.ReourceHelper.GetString("mEffectCheckReports");
            base.initLocalization();
        }

        /// <summary>
        /// Opens the effect-check report for the focused node and does nothing when no node is
        /// focused or its Tag is not a WorkItemNode. A table node sends one entity, its ENTITY_CODE
        /// with OBJECT_NAME. A column node sends one attribute, its ATTR_CODE with OBJECT_NAME. A
        /// work report node sends every child table as an entity.
        /// </summary>
        private void mc_EffectCheck_Click(object sender, EventArgs e)
        {
            frmMetaAttributeUseReports reports = null;
            try
            {
                if (this.FTreeList.FocusedNode != null)
                {
                    WorkItemNode tag = this.FTreeList.FocusedNode.Tag as WorkItemNode;
                    if (tag != null)
                    {
                        reports = new frmMetaAttributeUseReports(base.Global);
                        switch (tag.WorkItemNodeType)
                        {
                            case enWorkItemNodeType.Table:
                                reports.EntityList = new BaseItemCollection();
                                reports.EntityList.Add(tag.ENTITY_CODE, tag.OBJECT_NAME);
                                reports.EffectCheckCategory = enEffectCheckCategory.Entity;
                                reports.ShowDialog(this);
                                return;

                            case enWorkItemNodeType.Column:
                                reports.EntityList = new BaseItemCollection();
                                reports.EntityList.Add(tag.ATTR_CODE, tag.OBJECT_NAME);
                                reports.EffectCheckCategory = enEffectCheckCategory.Attribute;
                                reports.ShowDialog(this);
                                return;

                            case enWorkItemNodeType.WorkReport:
                            {
                                reports.EntityList = new BaseItemCollection();
                                for (int i = 0; i < this.FTreeList.FocusedNode.Nodes.Count; i++)
                                {
                                    tag = this.FTreeList.FocusedNode.Nodes[i].Tag as WorkItemNode;
                                    // For work report children the ENTITY_CODE serves as both the
                                    // key and the displayed text of each list entry.
                                    reports.EntityList.Add(tag.ENTITY_CODE, tag.ENTITY_CODE);
                                }
                                reports.EffectCheckCategory = enEffectCheckCategory.Entity;
                                reports.ShowDialog(this);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                IxriRia.Meta.Util.MsgBox.Error(exception, this);
                base.Global.ExceptionHelper.Publish(exception);
            }
        }

        private void mnuCollapseAll_Click(object sender, EventArgs e)
        {
            this.FTreeList.CollapseAll();
        }

        private void mnuExport_Click(object sender, EventArgs e)
        {
            // The menu item reuses the button handler, so both follow the same empty-tree check
            // and file handling.
            this.btnExport_Click(sender, e);
        }

        private void mnuExpandAll_Click(object sender, EventArgs e)
        {
            this.FTreeList.ExpandAll();
        }

        /// <summary>
        /// Shows the progress bar, then queries the work list using DBMS_SID and SCHEMA_NAME. An
        /// error message in the packet is shown to the user; otherwise the returned table is bound
        /// to the tree. The progress bar is hidden on every path, including a failed query, and the
        /// packet is disposed afterwards.
        /// </summary>
        private void SchemaUpdateList_Load(object sender, EventArgs e)
        {
            ReturnPacket packet = null;
            try
            {
                base.Global.ProgressBar.ShowProgressBar(this, null);
                packet = MetaEffectHelper.getEffectWorkList(base.Global, this.DBMS_SID, this.SCHEMA_NAME);
                if (!string.IsNullOrEmpty(packet.ErrorMessage))
                {
                    base.Global.ProgressBar.HideProgressBar();
                    IxriRia.Meta.Util.MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_QUERY"), packet.ErrorMessage, this);
                }
                else
                {
                    this.BindingTree(packet.ReturnDataTable);
                }
                base.Global.ProgressBar.HideProgressBar();
            }
            catch
            {
                base.Global.ProgressBar.HideProgressBar();
            }
            if (packet != null)
            {
                packet.Dispose();
            }
            packet = null;
        }

        /// <summary>
        /// The DBMS SID passed to the work-list query. It must be set before the window loads.
        /// </summary>
        public string DBMS_SID
        {
            get => 
                this.dbmsSid;
            set => 
                this.dbmsSid = value;
        }

        /// <summary>
        /// The schema name passed to the work-list query. It must be set before the window loads.
        /// </summary>
        public string SCHEMA_NAME
        {
            get => 
                this.schemaName;
            set => 
                this.schemaName = value;
        }

        /// <summary>
        /// Pressing Enter in the keyword box filters the tree, the same as clicking the Filter
        /// button.
        /// </summary>
        private void txtKeyWord_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Filter();
            }
        }
    }
}
