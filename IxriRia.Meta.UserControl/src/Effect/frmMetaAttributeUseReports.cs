/*
 * Popup window that, on first load, queries which reports use the items in EntityList, builds a
 * tree of folders and reports from the returned table, and shows the focused report in an embedded
 * META_REPORT_INFO panel. EntityList and EffectCheckCategory must be set before the form loads,
 * because the Load handler reads both to choose the query and build the title. BindingData first
 * creates folder nodes from the folder items that FolderHierarchyHelper returns for the rows'
 * folder codes, storing each node in the item's Tag. It then hangs report rows under those nodes
 * and adds a child for each DATA row. Report nodes keep their DataRowView in Tag, which drives the
 * icon, the detail panel and the context menu's Open item; Open starts the current executable with
 * server, encrypted user and report code arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Util;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace IxriRia.Meta.UserControl.Effect
{
    /// <summary>
    /// Shows the reports that use the selected metadata.
    /// </summary>
    public class frmMetaAttributeUseReports : BasePopWin
    {
        /// <summary>
        /// Detail panel created in initColtrols and docked into groupDetail; focus changes in the
        /// tree pass the report code to its Execute.
        /// </summary>
        private META_REPORT_INFO mMETA_REPORT_INFO;
        /// <summary>
        /// Makes the Load handler run the query and tree build once, even if Load fires again.
        /// </summary>
        private bool _loaded = false;
       
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        /// <summary>
        /// Tree of folder and report nodes; report and data-source nodes carry their DataRowView in
        /// Tag and folder nodes carry none, which is how the icon, menu and detail handlers tell
        /// them apart.
        /// </summary>
        private TreeList _Tree;
        /// <summary>
        /// Icons indexed 0 to 7 by _Tree_GetSelectImage; the keys set in InitializeComponent name
        /// each slot.
        /// </summary>
        private ImageList imageList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FTreeColumnName;
        /// <summary>
        /// Second node value, holding the folder id, report code or EXT_CODE; the column is not
        /// made visible.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn FTreeColumnCode;
        private SplitContainer splitContainer1;
        private DevExpress.XtraEditors.GroupControl groupDetail;
        private System.ComponentModel.IContainer components = null;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuExport;
        private DevExpress.XtraEditors.GroupControl grpReports;

        /// <summary>
        ///  the frmMetaAttributeUseReports class constructor.
        /// </summary>
        public frmMetaAttributeUseReports()
            : base()
        {
            // Builds the designer controls only; tree options, the extra event handlers, the Load
            // hook and the detail panel come from initColtrols, which only the BaseGlobal
            // constructor calls.
            InitializeComponent();
        }
        /// <summary>
        /// Context-menu item shown only for nodes whose row has MODULE_CODE "M0"; see
        /// contextMenuStrip1_Opening.
        /// </summary>
        private ToolStripMenuItem mnuOpen;

        /// <summary>
        /// the frmMetaAttributeUseReports class constructor.
        /// </summary>
        /// <param name="global">the IxriRia.Meta.Base.BaseGlobal</param>
        public frmMetaAttributeUseReports(BaseGlobal global)
            : base(global)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it configures _Tree and the menu created
            // there and needs Global for the detail panel.
            initColtrols();
        }
        /// <summary>
        /// Sets captions from the resource helper, including the form title that the Load handler
        /// later extends with entity names.
        /// </summary>
        public override void initLocalization()
        {            
            this.Text = Global.ReourceHelper.GetString("mEffectCheckReports");
            mnuExport.Text = Global.ReourceHelper.GetString("META_EFFECT_CHECK_BTN_EXPORT");
            this.grpReports.Text = Global.ReourceHelper.GetString("META_EFFECT_CHECK_GRP_REPORT");
            this.groupDetail.Text = Global.ReourceHelper.GetString("DETAIL_HEADER");
            mnuOpen.Text = Global.ReourceHelper.GetString("MNU_META_REPORT_OPEN");
            base.initLocalization();            
        }
        /// <summary>
        /// Makes the tree read-only and single-select with no column headers, grid lines, indicator
        /// or filtering, wires the handlers the designer does not, and creates the detail panel.
        /// </summary>
        public override void initColtrols()
        {
            base.initColtrols();

            this._Tree.OptionsBehavior.DragNodes = false;
            this._Tree.OptionsBehavior.AutoChangeParent = false;
            this._Tree.OptionsBehavior.ImmediateEditor = false;
            this._Tree.OptionsBehavior.KeepSelectedOnClick = true;
            this._Tree.OptionsBehavior.AllowExpandOnDblClick = false;
            this._Tree.OptionsSelection.MultiSelect = false;

            this._Tree.OptionsMenu.EnableColumnMenu = false;
            this._Tree.OptionsMenu.EnableFooterMenu = false;
            this._Tree.OptionsBehavior.Editable = false;

            this._Tree.OptionsView.ShowColumns = false;
            this._Tree.OptionsView.ShowButtons = true;
            this._Tree.OptionsView.ShowVertLines = false;
            this._Tree.OptionsView.ShowHorzLines = false;
            this._Tree.OptionsView.ShowIndicator = false;
            this._Tree.OptionsView.ShowSummaryFooter = false;        
            this._Tree.OptionsBehavior.EnableFiltering = false;
            
            // Icons are picked per node when drawn rather than stored, so folder icons follow the
            // expanded state.
            this._Tree.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(this._Tree_GetSelectImage);            
            // Right-click moves focus to the node under the cursor before the context menu opens,
            // so Opening and Open act on that node.
            this._Tree.MouseDown += new MouseEventHandler(_Tree_MouseDown);
            this.contextMenuStrip1.Opening += new CancelEventHandler(contextMenuStrip1_Opening);
            this.Load += new EventHandler(frmMetaAttributeUseReports_Load);
            // Created here rather than in InitializeComponent because it needs Global.
            mMETA_REPORT_INFO = new META_REPORT_INFO(Global);

            groupDetail.Controls.Add(mMETA_REPORT_INFO);
            mMETA_REPORT_INFO.Dock = DockStyle.Fill;
        }
        //展开菜单
        void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // With no focused node the whole menu is cancelled, so Export is also unavailable
            // then.
            if (this._Tree.FocusedNode == null)
            {
                e.Cancel = true;
                return;
            }

            // Open starts hidden and is shown only for a row with MODULE_CODE "M0"; folder nodes
            // have no row and keep it hidden.
            mnuOpen.Visible = false;
            DataRowView dr = this._Tree.FocusedNode.Tag as DataRowView;
            if (dr != null)
            {
                string moduleCode = Convert.ToString(dr["MODULE_CODE"]);
                if (moduleCode=="M0")
                {
                    mnuOpen.Visible = true;
                }
            }
        }
        void _Tree_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Hit-testing uses the click point in tree coordinates; a click on empty space
                // leaves the focus unchanged.
                TreeListHitInfo hitInfo = _Tree.CalcHitInfo(new Point(e.X, e.Y));
                if (hitInfo.Node != null)
                {
                    _Tree.FocusedNode = hitInfo.Node;
                }
            }
        }
        /// <summary>
        /// 选中的实体
        /// </summary>
        public BaseItemCollection EntityList
        {
            // Read by Load through Count and the first item's Name, so it must be set before the
            // form is shown.
            set { _EntityList = value; }
            get { return _EntityList; }
        }
        private BaseItemCollection _EntityList;
        private enEffectCheckCategory _EffectCheckCategory;
        /// <summary>
        /// Chooses which of the three MetaEffectHelper queries Load runs.
        /// </summary>
        public enEffectCheckCategory EffectCheckCategory
        {
            set { this._EffectCheckCategory = value; }
            get { return this._EffectCheckCategory; }
        }

        private void frmMetaAttributeUseReports_Load(object sender, EventArgs e)
        {
            if (_loaded) return;
            _loaded = true;
            // One item gives "[Name] " after the title; several give the first name plus the count
            // and a plus sign, e.g. three items whose first is A give "[A](3+)".
            if (EntityList.Count == 1)
            {
                this.Text = Global.ReourceHelper.GetString("mEffectCheckReports") + string.Format("[{0}] ", EntityList[0].Name);
            }
            else if (EntityList.Count > 1)
            {
                this.Text = Global.ReourceHelper.GetString("mEffectCheckReports") + string.Format("[{0}]({1}+)", EntityList[0].Name,EntityList.Count);               
            }            
            ReturnPacket rp=null;
            switch (EffectCheckCategory)
            {
                case enEffectCheckCategory.MetaReport:
                    // The MetaReport case rebuilds the title with only the first name and no
                    // count, replacing the title set above.
                    this.Text = Global.ReourceHelper.GetString("mEffectCheckReports") + "[" + EntityList[0].Name + "]";
                    rp = MetaEffectHelper.getMetaEffectCheckListMetaReport(Global, EntityList);
                    break;
                case enEffectCheckCategory.Entity:
                    rp = MetaEffectHelper.getMetaEffectCheckList(Global, EntityList);
                    break;
                case enEffectCheckCategory.Attribute:
                    rp = MetaEffectHelper.getMetaEffectCheckListByAttributes(Global, EntityList);
                    break;
            }
            // On a query error the message is shown and the tree is not rebound; otherwise the
            // returned table is bound.
            if (!String.IsNullOrEmpty(rp.ErrorMessage))
            {
                MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_QUERY"), rp.ErrorMessage, this);
            }
            else
            {
                BindingData(rp.ReturnDataTable);
            }
            rp.Dispose();
            rp = null;
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindingData(DataTable table)
        {
            try
            {
                // BeginUpdate here and EndUpdate in finally hold off repainting during the rebuild
                // and restore it even when building throws.
                _Tree.BeginUpdate();
                // Clearing removes the placeholder nodes added in InitializeComponent and any
                // earlier content.
                _Tree.Nodes.Clear();
                //get hierarchy folders instance
                FolderHierarchyHelper fh = FolderHierarchyHelper.getInstance();
                // Loads the folder list for Global into the shared helper before
                // getUsingAllFolders resolves folder codes against it.
                fh.getFolderList(Global);
                
                // First pass collects each distinct FOLDER_CODE once; further rows with the same
                // folder add nothing.
                BaseItemCollection usingFolders = new BaseItemCollection();
                string folderId;
                foreach (DataRowView row in table.DefaultView)
                {
                    folderId = row["FOLDER_CODE"].ToString();
                    if (!usingFolders.ContainsKey(folderId))
                    {
                        usingFolders.Add(folderId);
                    }
                }
                // The helper turns the codes into HierarchyFolderItem objects; the result replaces
                // the code list and is used below both to build folder nodes and to look up each
                // row's folder.
                usingFolders = fh.getUsingAllFolders(usingFolders);
                TreeListNode parentNode = null;
                foreach (HierarchyFolderItem item in usingFolders)
                {
                    // Only parentless items start a branch; makeSubFolders adds their descendants,
                    // so folder items get their node in Tag before any report is placed.
                    if (item.Parent==null)
                    {
                        parentNode = _Tree.AppendNode(new object[] { item.Name, item.Id }, -1);
                        item.Tag = parentNode;
                        if (item.Childrens != null)
                        {
                            makeSubFolders(item, parentNode);
                        }
                    }
                }

                // Keyed by REPORT_CODE, so a report appearing in several rows gets one node, and
                // later rows reuse it to attach data-source children.
                BaseItemCollection addedNodes = new BaseItemCollection();
                HierarchyFolderItem folderItem, tempItem, newItem;
                foreach (DataRowView row in table.DefaultView)
                {
                    folderId = Convert.ToString(row["FOLDER_CODE"]);
                    parentNode = null;
                    newItem = null;
                    // A row whose folder is not among usingFolders is placed at the root.
                    if (!usingFolders.ContainsKey(folderId))//在根目录下的
                    {
                        if (!addedNodes.ContainsKey(Convert.ToString(row["REPORT_CODE"])))//没有被添加过的
                        {
                            parentNode = _Tree.AppendNode(new object[] { Convert.ToString(row["REPORT_NAME"]), Convert.ToString(row["REPORT_CODE"]) }, -1);
                            parentNode.Tag = row;
                            newItem = new HierarchyFolderItem(Convert.ToString(row["REPORT_CODE"]), folderId, Convert.ToString(row["REPORT_NAME"]));
                            newItem.Tag = parentNode;
                            addedNodes.Add(newItem);
                        }
                        else
                        {
                            newItem = addedNodes[Convert.ToString(row["REPORT_CODE"])] as HierarchyFolderItem;
                        }
                    }
                    else
                    {
                        folderItem = usingFolders[folderId] as HierarchyFolderItem;
                        if (!addedNodes.ContainsKey(Convert.ToString(row["REPORT_CODE"])))//没有被添加过的
                        {
                            // The report node goes under the folder node stored in the folder
                            // item's Tag by the folder pass above.
                            parentNode = _Tree.AppendNode(new object[] { Convert.ToString(row["REPORT_NAME"]), Convert.ToString(row["REPORT_CODE"]) }, folderItem.Tag as TreeListNode);
                            parentNode.Tag = row;
                            newItem = new HierarchyFolderItem(Convert.ToString(row["REPORT_CODE"]), folderId, Convert.ToString(row["REPORT_NAME"]));
                            newItem.Tag = parentNode;
                            addedNodes.Add(newItem);
                        }
                        else
                        {
                            newItem = addedNodes[Convert.ToString(row["REPORT_CODE"])] as HierarchyFolderItem;
                        }

                    }

                    //特殊处理数据源
                    if (newItem != null && Convert.ToString(row["TYPE_CODE"])=="DATA")
                    {
                        // For a DATA row the report node, new or reused, gets a child named by
                        // EXT_NAME or "DataSource" when that is empty, with EXT_CODE as its second
                        // value; e.g. two DATA rows for report R give R two children.
                        parentNode = newItem.Tag as TreeListNode;
                        if (parentNode != null)
                        {
                            folderId = Convert.ToString(row["EXT_NAME"]);
                            if (string.IsNullOrEmpty(folderId)) folderId = "DataSource";
                            parentNode = _Tree.AppendNode(new object[] { folderId, Convert.ToString(row["EXT_CODE"]) }, parentNode);
                            // The child carries the row too, so as a leaf with a DATA row it gets
                            // icon 7 and is skipped by the detail panel.
                            parentNode.Tag = row;
                        }
                    }
                    
                    
                }
                
                // Expands every branch so nested reports show without clicking.
                _Tree.ExpandAll();
                
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                _Tree.EndUpdate();
            }
        }

        /// <summary>
        /// Depth-first recursion: each child folder gets a node under pNode, and that node is
        /// stored in the child's Tag for report placement in BindingData.
        /// </summary>
        private void makeSubFolders(HierarchyFolderItem pFolder, TreeListNode pNode)
        {
            // Stops at folders whose Childrens is null.
            if (pFolder == null || pFolder.Childrens == null) return; 
            HierarchyFolderItem item;
            TreeListNode curNode;            
            foreach (BaseItem subItem in pFolder.Childrens)
            {
                item = subItem as HierarchyFolderItem;
                curNode = _Tree.AppendNode(new object[] { item.Name, item.Id }, pNode);
                item.Tag = curNode;
                makeSubFolders(item, curNode);
            }
        }

        /// <summary>
        /// 根据节点类型设置图片
        /// </summary>
        private void _Tree_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {           
            // Nodes without a row are folders: index 1, keyed folder_open, when expanded, and
            // index 0, keyed folder, otherwise.
            if (e.Node.Tag == null)
            {
                if (e.Node.Expanded)
                {
                    e.NodeImageIndex = 1;
                }
                else
                {
                    e.NodeImageIndex = 0;
                }
            }
            else
            {
                DataRowView dr = e.Node.Tag as DataRowView;
                if (dr != null)
                {
                    #region //数据资源对象的图片处理
                    string moduleCode = Convert.ToString(dr["MODULE_CODE"]);
                    string typeCode = Convert.ToString(dr["TYPE_CODE"]);
                    // A DATA row on a leaf is a data-source child and uses index 7; a report node
                    // whose row is DATA but which has children falls through to its module code.
                    if (typeCode == "DATA" && !e.Node.HasChildren)
                    {
                        e.NodeImageIndex = 7;
                    }
                    else
                    {
                        // Module codes map to the slots keyed by the same names, with P0 sharing
                        // M0's slot; an unlisted code leaves the index the tree supplied.
                        switch (moduleCode)
                        {
                            case "SD": e.NodeImageIndex = 6; break;
                            case "MW": e.NodeImageIndex = 5; break;
                            case "MV": e.NodeImageIndex = 4; break;
                            case "P0":
                            case "M0": e.NodeImageIndex = 3; break;
                            case "D0": e.NodeImageIndex = 2; break;
                            case "DB": e.NodeImageIndex = 7; break;
                            default: break;
                        }
                    }
                    #endregion
                }
            }
        }

        private void _Tree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null && e.Node.Tag is DataRowView)
            {
                DataRowView dr = e.Node.Tag as DataRowView;
                if (dr != null)
                {
                    #region //明细框处理
                    string moduleCode = Convert.ToString(dr["MODULE_CODE"]);
                    string reportCode = Convert.ToString(dr["REPORT_CODE"]);
                    string typeCode = Convert.ToString(dr["TYPE_CODE"]);
                    // The caption changes before the module check, so data-source leaves and
                    // unlisted modules still rename the group without reloading the panel.
                    groupDetail.Text = Convert.ToString(dr["REPORT_NAME"]);
                    // Data-source leaves leave the panel showing the previously loaded report.
                    if (typeCode == "DATA" && !e.Node.HasChildren)
                    {
                    }
                    else
                    {
                        switch (moduleCode)
                        {
                            case "SD":
                            case "MW":
                            case "D0":
                                // SD, MW, D0 and MV all load with false; only M0 passes true.
                                mMETA_REPORT_INFO.Execute(reportCode,false);
                                break;
                            case "MV":
                                mMETA_REPORT_INFO.Execute(reportCode,false);
                                break;
                            case "M0":
                                try
                                {
                                    // The form is disabled while the M0 load runs, and finally
                                    // re-enables it even if Execute throws.
                                    this.Enabled = false;
                                    mMETA_REPORT_INFO.Execute(reportCode, true);
                                }
                                finally
                                {
                                    this.Enabled = true;
                                }                                
                                break;
                            default: break;
                        }
                    }
                    #endregion
                }
            }
        }

        //菜单:导出
        private void mnuExport_Click(object sender, EventArgs e)
        {
            // An empty tree shows a message and nothing is exported.
            if (_Tree.Nodes == null || _Tree.Nodes.Count == 0)
            {
                MsgBox.Information(Global.ReourceHelper.GetString("ValidateMessageSelectNone"), this);
                return;
            }
            _Tree.ExpandAll();

            SaveFileDialog sfd = new SaveFileDialog();
            try
            {
                sfd.Filter = "Excel (.xls)|*.xls";
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    String fileName = sfd.FileName;
                    // Appends .xls when the last three characters are not xls in any case; e.g.
                    // "report" becomes "report.xls" while "a.XLS" stays as typed.
                    if (fileName.Substring(fileName.Length - 3, 3).ToLower() != "xls") fileName += ".xls";
                    // An existing file is deleted first so the export writes a new file.
                    if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
                    _Tree.ExportToXls(fileName);
                    MsgBox.Information(Global.ReourceHelper.GetString("SaveComplete"), this);
                }
                sfd.Dispose();
            }
            catch (Exception y)
            {
                // Errors from the dialog, the delete or the export are shown to the user and
                // published through the exception helper.
                MsgBox.Error(y, this);
                Global.ExceptionHelper.Publish(y);
            }
            finally
            {
                sfd = null;
            }
        }

        //菜单：打开
        private void mnuOpen_Click(object sender, EventArgs e)
        {
            if (this._Tree.FocusedNode == null)
            {
                return;
            }

            DataRowView dr = this._Tree.FocusedNode.Tag as DataRowView;
            if (dr != null)
            {
                string moduleCode = Convert.ToString(dr["MODULE_CODE"]);
                string reportCode = Convert.ToString(dr["REPORT_CODE"]);
                // Only M0 rows start a process; other modules do nothing.
                if (moduleCode == "M0")
                {
                    // The user code goes through Utils.Encrypt before it is put on the command
                    // line.
                    string user = Utils.Encrypt(Global.UserInfo.User.code);
                    // Each value is escaped and then wrapped in quotes, giving -s "url" -u "user"
                    // -id "code".
                    string para = string.Format(@"-s ""{0}"" -u ""{1}"" -id ""{2}"" ",
                    EscapeArgument(Global.ServiceURL), EscapeArgument(user), EscapeArgument(reportCode));
                    // Removing .vshost points at the real executable instead of the Visual Studio
                    // hosting process when running under the debugger.
                    string exeFile = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName.Replace(".vshost", "");
                    // Path.Combine returns the second path unchanged when it is rooted, so the
                    // current directory matters only for a relative name.
                    exeFile = System.IO.Path.Combine(System.Environment.CurrentDirectory, exeFile);

                    // UseShellExecute false starts the executable directly rather than through the
                    // shell.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exeFile) { Arguments = para, UseShellExecute = false });
                }                  
            }
        }

        /// <summary>
        /// Escapes a value for use inside double quotes: each run of backslashes before a quote or
        /// the end is doubled and each quote becomes backslash-quote; e.g. a\"b becomes a\\\"b, and
        /// a trailing \ becomes \\ so the caller's closing quote stays a quote.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            // Null or empty is returned unchanged; the caller's format string still wraps it in
            // quotes.
            if (string.IsNullOrEmpty(value)) return value;
            return System.Text.RegularExpressions.Regex.Replace(value, @"(\\*)(""|$)",
                m => m.Groups[1].Value + m.Groups[1].Value + (m.Groups[2].Value.Length > 0 ? "\\\"" : ""));
        }

        /// <summary>
        /// Disposes the designer components container, which owns the context menu and image list,
        /// before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMetaAttributeUseReports));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grpReports = new DevExpress.XtraEditors.GroupControl();
            this._Tree = new DevExpress.XtraTreeList.TreeList();
            this.FTreeColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.FTreeColumnCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.groupDetail = new DevExpress.XtraEditors.GroupControl();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpReports)).BeginInit();
            this.grpReports.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Tree)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(966, 567);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 4);
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(8, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(950, 561);
            this.panel1.TabIndex = 4;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.grpReports);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupDetail);
            this.splitContainer1.Size = new System.Drawing.Size(950, 561);
            this.splitContainer1.SplitterDistance = 316;
            this.splitContainer1.TabIndex = 2;
            // 
            // grpReports
            // 
            this.grpReports.Controls.Add(this._Tree);
            this.grpReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpReports.Location = new System.Drawing.Point(0, 0);
            this.grpReports.Name = "grpReports";
            this.grpReports.Size = new System.Drawing.Size(316, 561);
            this.grpReports.TabIndex = 2;
            this.grpReports.Text = "groupControl1";
            // 
            // _Tree
            // 
            this._Tree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.FTreeColumnName,
            this.FTreeColumnCode});
            this._Tree.ContextMenuStrip = this.contextMenuStrip1;
            this._Tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Tree.Location = new System.Drawing.Point(2, 21);
            this._Tree.Name = "_Tree";
            this._Tree.BeginUnboundLoad();
            this._Tree.AppendNode(new object[] {
            null,
            null}, -1);
            this._Tree.AppendNode(new object[] {
            null,
            null}, 0);
            this._Tree.EndUnboundLoad();
            this._Tree.SelectImageList = this.imageList;
            this._Tree.Size = new System.Drawing.Size(312, 538);
            this._Tree.TabIndex = 1;
            this._Tree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this._Tree_FocusedNodeChanged);
            // 
            // FTreeColumnName
            // 
            this.FTreeColumnName.Caption = "Name";
            this.FTreeColumnName.FieldName = "NAME";
            this.FTreeColumnName.MinWidth = 55;
            this.FTreeColumnName.Name = "FTreeColumnName";
            this.FTreeColumnName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Object;
            this.FTreeColumnName.Visible = true;
            this.FTreeColumnName.VisibleIndex = 0;
            this.FTreeColumnName.Width = 128;
            // 
            // FTreeColumnCode
            // 
            this.FTreeColumnCode.Caption = "Code";
            this.FTreeColumnCode.FieldName = "CODE";
            this.FTreeColumnCode.Name = "FTreeColumnCode";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExport,
            this.mnuOpen});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 70);
            // 
            // mnuExport
            // 
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new System.Drawing.Size(152, 22);
            this.mnuExport.Text = "Export";
            this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "folder.png");
            this.imageList.Images.SetKeyName(1, "folder_open.png");
            this.imageList.Images.SetKeyName(2, "D0.png");
            this.imageList.Images.SetKeyName(3, "M0.png");
            this.imageList.Images.SetKeyName(4, "MV.png");
            this.imageList.Images.SetKeyName(5, "MW.png");
            this.imageList.Images.SetKeyName(6, "SD.png");
            this.imageList.Images.SetKeyName(7, "dbcon01.png");
            // 
            // groupDetail
            // 
            this.groupDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupDetail.Location = new System.Drawing.Point(0, 0);
            this.groupDetail.Name = "groupDetail";
            this.groupDetail.Size = new System.Drawing.Size(630, 561);
            this.groupDetail.TabIndex = 0;
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Size = new System.Drawing.Size(152, 22);
            this.mnuOpen.Text = "Open";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // frmMetaAttributeUseReports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(966, 567);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMetaAttributeUseReports";
            this.Text = "frmMetaAttributeUseReports";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpReports)).EndInit();
            this.grpReports.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._Tree)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupDetail)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
