/*
 * Shows which reports are affected by one entity or column, and lets the user export either grid
 * to an .xls file. The BaseGlobal constructor does the setup: it builds the FSheet columns, places
 * a MetaUseReportList in the right-hand group and wires the click, load and export handlers. On
 * Load the form runs the effect-check query for the codes set through the properties and fills
 * each row's folder path on the client. It then binds the table to FSheet. Clicking a FSheet row
 * passes its report code to the report list, and clicking either grid makes that grid the export
 * target.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using IxriRia.Meta.Base;
using IxriRia.Meta.Util;
using System.Data;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Const;

namespace IxriRia.Meta.UserControl.Forms
{
	public class frmEffectCheck : BasePopWin
	{
		#region DATA SET COLUMN
		/// <summary>
		/// Column names of the table shown in FSheet; FOLDER_PATH is filled on the client in
		/// frmEffectCheck_Load, the others come from the server result, and REPORT_CODE is hidden
		/// but read when a row is clicked.
		/// </summary>
		private const string FOLDER_PATH = "FOLDER_PATH";
		private const string REPORT_CODE = "REPORT_CODE";
		private const string REPORT_NAME = "REPORT_NAME";
		private const string REPORT_DESC = "REPORT_DESC";
		private const string OWNER_CODE = "OWNER_CODE";
		private const string CREATE_DATE = "CREATE_DATE";
		#endregion

		#region CONTROLS
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private DevExpress.XtraEditors.SimpleButton btnExport;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblSelectedObject;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraEditors.GroupControl grpReport;
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
		private DevExpress.XtraEditors.GroupControl groupMeta;
		private MatrixGridSheet FSheet;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region MEMBERS
		private MetaUseReportList FmetaUseReportList = null;
		/// <summary>
		/// Grid last clicked by the user, either FSheet or the report list's sheet; export writes
		/// this grid and does nothing while it is null.
		/// </summary>
		private MatrixGridSheet FSelectSheet = null;
		/// <summary>
		/// Entity code, name and column code are set through the properties below and read once in
		/// frmEffectCheck_Load, so they must be assigned before the form is shown.
		/// </summary>
		private string FEntityCode = "";
		private string FEntityName = "";
		private string FColumnCode;
		#endregion

		#region Constructor
		/// <summary>
		/// Parameterless constructor only builds the designer layout; grid setup, the report list
		/// and all event handlers are wired only by the BaseGlobal constructor.
		/// </summary>
		public frmEffectCheck()
			:base()
		{
		
			InitializeComponent();
            
		}

		public frmEffectCheck(BaseGlobal global)
			:base(global)
		{
		

			InitializeComponent();
			initColtrols();
		}
		#endregion

		#region Localization
		public override void initLocalization()
		{
			this.Text = base.Global.ReourceHelper.GetString("FRM_TEXT_CHECKEFFECT");
			btnExport.Text = base.Global.ReourceHelper.GetString("META_EFFECT_CHECK_BTN_EXPORT");
			this.groupMeta.Text = base.Global.ReourceHelper.GetString("META_EFFECT_CHECK_GRP_META");
			this.grpReport.Text = base.Global.ReourceHelper.GetString("META_EFFECT_CHECK_GRP_REPORT");
			base.initLocalization();
		}
		#endregion

		#region Initialize Control that control has MatrixGridShee
		/// <summary>
		/// Defines six string fields on FSheet, then PopulateColumns creates grid columns from
		/// them, which the Columns[name] lookups below depend on; the BeginUpdate/EndUpdate pair
		/// batches all these changes.
		/// </summary>
		public override void initColtrols()
		{
			//--------------------------------------------------------------------------
			FSheet.__CurrentControl.BeginUpdate();
			FSheet.__AutoFocusAfterDataMidify = true;
			//--------------------------------------------------------------------------
			FSheet.__AppendField(FOLDER_PATH, typeof(string));
			FSheet.__AppendField(REPORT_CODE, typeof(string));
			FSheet.__AppendField(REPORT_NAME, typeof(string));
			FSheet.__AppendField(REPORT_DESC, typeof(string));
			FSheet.__AppendField(OWNER_CODE, typeof(string));
			FSheet.__AppendField(CREATE_DATE, typeof(string));
			//--------------------------------------------------------------------------
			FSheet.__CurrentView.OptionsView.ShowColumnHeaders = true;
			FSheet.__CurrentView.OptionsSelection.MultiSelect = false;
			//--------------------------------------------------------------------------
			FSheet.__CurrentView.PopulateColumns();           
			FSheet.__CurrentView.Columns[REPORT_CODE].Visible = false;           
			FSheet.__CurrentView.Columns[FOLDER_PATH].Width = 200;
			FSheet.__CurrentView.Columns[REPORT_NAME].Width = 150;
			FSheet.__CurrentView.Columns[REPORT_DESC].Width = 300;
			FSheet.__CurrentView.Columns[OWNER_CODE].Width = 100;
			FSheet.__CurrentView.Columns[CREATE_DATE].Width = 120;
			//--------------------------------------------------------------------------
			FSheet.__CurrentView.Columns[FOLDER_PATH].OptionsColumn.AllowEdit = false;
			FSheet.__CurrentView.Columns[REPORT_CODE].OptionsColumn.AllowEdit = false;
			FSheet.__CurrentView.Columns[REPORT_NAME].OptionsColumn.AllowEdit = false;
			FSheet.__CurrentView.Columns[REPORT_DESC].OptionsColumn.AllowEdit = false;
			FSheet.__CurrentView.Columns[OWNER_CODE].OptionsColumn.AllowEdit = false;
			FSheet.__CurrentView.Columns[CREATE_DATE].OptionsColumn.AllowEdit = false;
			//--------------------------------------------------------------------------
			FSheet.__CurrentView.Columns[FOLDER_PATH].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
			FSheet.__CurrentView.Columns[REPORT_NAME].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
			FSheet.__CurrentView.Columns[REPORT_DESC].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
			FSheet.__CurrentView.Columns[OWNER_CODE].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
			//--------------------------------------------------------------------------
			FSheet.__CurrentView.Columns[FOLDER_PATH].Caption = base.Global.ReourceHelper.GetString("META_EFFECT_REPORT_PATH");
			FSheet.__CurrentView.Columns[REPORT_CODE].Caption = base.Global.ReourceHelper.GetString("META_EFFECT_REPORT_CODE");
			FSheet.__CurrentView.Columns[REPORT_NAME].Caption = base.Global.ReourceHelper.GetString("META_EFFECT_REPORT_NAME");
			FSheet.__CurrentView.Columns[REPORT_DESC].Caption = base.Global.ReourceHelper.GetString("META_EFFECT_REPORT_COMMENT");
			FSheet.__CurrentView.Columns[OWNER_CODE].Caption = base.Global.ReourceHelper.GetString("META_EFFECT_REPORT_OWNER");
			FSheet.__CurrentView.Columns[CREATE_DATE].Caption = base.Global.ReourceHelper.GetString("META_EFFECT_REPORT_CREATED");
			//--------------------------------------------------------------------------
			FSheet.__CurrentView.OptionsCustomization.AllowSort = true;
			FSheet.__CurrentView.OptionsCustomization.AllowFilter = false;
			//--------------------------------------------------------------------------
			FSheet.__CurrentControl.EndUpdate();

			// The report list is built with BaseGlobal and fills the right-hand group; clicking
			// its grid makes it the export target.
			FmetaUseReportList = new MetaUseReportList(base.Global);
			this.grpReport.Controls.Add(FmetaUseReportList);
			FmetaUseReportList.Dock = DockStyle.Fill;
			FmetaUseReportList.Sheet.__CurrentView.Click += new EventHandler(Sheet_Click);

			base.initColtrols();
			this.Load += new EventHandler(frmEffectCheck_Load);
			FSheet.__CurrentView.Click += new EventHandler(FSheet_View_Click);
			btnExport.Click += new EventHandler(btnExport_Click);
		}
		#endregion
		void Sheet_Click(object sender, EventArgs e)
		{
			this.FSelectSheet = FmetaUseReportList.Sheet;
		}
		
		/// <summary>
		/// Makes FSheet the export target, then passes the focused row's hidden REPORT_CODE to the
		/// report list's MetaReportCode; a negative row index means no data row is focused and
		/// nothing more is done.
		/// </summary>
		void FSheet_View_Click(object sender, EventArgs e)
		{
			FSelectSheet = FSheet;

			if (FSheet.__CurrentRowIndex < 0)
				return;

			string reportId = FSheet.__GetRowCellValue(FSheet.__CurrentRowIndex, REPORT_CODE).ToString();

			// Assigns only when the code differs, so clicking the same row again leaves
			// MetaReportCode untouched.
			if (FmetaUseReportList.MetaReportCode != reportId)
				FmetaUseReportList.MetaReportCode = reportId;
		}

		#region Set Data
		/// <summary>
		/// Shows the selected entity in the header, runs the effect-check query for FEntityCode and
		/// ColumnCode under a cancellable progress bar and binds the result; on a server error the
		/// message is shown and no data is bound.
		/// </summary>
		private void frmEffectCheck_Load(object sender, EventArgs e)
		{
			lblSelectedObject.Text = string.Format("[{0}] {1}", FEntityCode, FEntityName);

			base.Global.ProgressBar.ShowProgressBar(this, null);
			base.Global.ProgressBar.DirectCoreCancel = true;
			base.Global.ProgressBar.EnableUserCancel = true;
			base.Global.ProgressBar.SetProgressStatus("STATUS_COM_DATA_EXECUTE");

			// The folder list is loaded before the query so each row's FOLDER_CODE can be turned
			// into a path below.
			FolderHierarchyHelper folderHelper = FolderHierarchyHelper.getInstance();
			folderHelper.getFolderList(base.Global);

			ReturnPacket packet = BizFactory.GetBizObject(Global).GetMetaEffectCheck(Global, FEntityCode, ColumnCode);

			if (!string.IsNullOrEmpty(packet.ErrorMessage))
			{
				base.Global.ProgressBar.HideProgressBar();

				MsgBox.Error(base.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), packet.ErrorMessage, this);
			}
			else
			{
				DataTable dataSource = packet.ReturnDataTable;

				// Rewrites FOLDER_PATH on every returned row from its FOLDER_CODE, passing " > "
				// as the separator; the server table must therefore contain both columns.
				for (int i = 0; i < dataSource.Rows.Count; i++)
				{
					dataSource.Rows[i][FOLDER_PATH] = folderHelper.getFolderPath(dataSource.Rows[i]["FOLDER_CODE"].ToString(), " > ");
				}

				FSheet.__CurrentDataSource = dataSource;
				packet.Dispose();
			}
			base.Global.ProgressBar.HideProgressBar();
		}
		#endregion

		#region Set Exception
		/// <summary>
		/// Exports the last clicked grid to an .xls file; nothing happens before either grid has
		/// been clicked, and an unbound or empty grid only shows a notice.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			if (FSelectSheet == null)
				return;

			if (getCurrentSheet().__CurrentDataSource == null || getCurrentSheet().__CurrentDataSource.Rows.Count == 0)
			{
				MsgBox.Information(base.Global.ReourceHelper.GetString("ValidateMessageSelectNone"), this);
				return;
			}

			SaveFileDialog dlg = new SaveFileDialog();
			try
			{
				dlg.Filter = "Excel (.xls)|*.xls";

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					string id = dlg.FileName;
					// Appends the extension when the chosen name does not end in xls, compared
					// case-insensitively: report becomes report.xls, while Data.XLS is kept.
					if (id.Substring(id.Length - 3, 3).ToLower() != "xls")
						id += ".xls";

					// An existing file at the path is deleted before ExportToXls writes the new
					// one.
					if (File.Exists(id))
						File.Delete(id);

					getCurrentSheet().__CurrentControl.ExportToXls(id);
					MsgBox.Information(base.Global.ReourceHelper.GetString("SaveComplete"), this);
				}
				dlg.Dispose();
			}
			catch (Exception se)
			{
				// Any failure in the dialog, file handling or export is shown to the user and
				// published through the exception helper.
				MsgBox.Error(se, this);

				base.Global.ExceptionHelper.Publish(se);
			}
			finally
			{
				dlg = null;
			}
		}
		#endregion
		/// <summary>
		/// Returns the clicked grid, falling back to FSheet while none has been clicked.
		/// </summary>
		MatrixGridSheet getCurrentSheet()
		{
			return (FSelectSheet == null) ? FSheet : FSelectSheet;
		}
		#region Properties
		public string EntityCode
		{
			get
			{
				return FEntityCode;
			}
			set
			{
				FEntityCode = value;
			}
		}

		public string ColumnCode
		{
			get
			{
				return FColumnCode;
			}
			set
			{
				FColumnCode = value;
			}
		}

		public string EntityName
		{
			get
			{
				return FEntityName;
			}
			set
			{
				FEntityName = value;
			}
		}
		#endregion

		#region Designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout: a header row with the entity label and export button, and below it the Meta
		/// group holding FSheet docked left, a splitter, and the Reports group filling the rest,
		/// which receives the report list at run time.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEffectCheck));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnExport = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new System.Windows.Forms.Label();
			this.lblSelectedObject = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.grpReport = new DevExpress.XtraEditors.GroupControl();
			this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
			this.groupMeta = new DevExpress.XtraEditors.GroupControl();
			this.FSheet = new MatrixGridSheet();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpReport)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupMeta)).BeginInit();
			this.groupMeta.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 6;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.tableLayoutPanel1.Controls.Add(this.btnExport, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.label1, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblSelectedObject, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(909, 425);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// btnExport
			// 
			this.btnExport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnExport.Location = new System.Drawing.Point(824, 0);
			this.btnExport.Margin = new System.Windows.Forms.Padding(0);
			this.btnExport.Name = "brnExport";
			this.btnExport.Size = new System.Drawing.Size(80, 25);
			this.btnExport.TabIndex = 1;
			this.btnExport.Text = "Export";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(8, 3);
			this.label1.Margin = new System.Windows.Forms.Padding(3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(1, 19);
			this.label1.TabIndex = 2;
			this.label1.Text = "Name : ";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSelectedObject
			// 
			this.lblSelectedObject.AutoSize = true;
			this.lblSelectedObject.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSelectedObject.Location = new System.Drawing.Point(8, 3);
			this.lblSelectedObject.Margin = new System.Windows.Forms.Padding(3);
			this.lblSelectedObject.Name = "lblSelectedObject";
			this.lblSelectedObject.Size = new System.Drawing.Size(693, 19);
			this.lblSelectedObject.TabIndex = 3;
			this.lblSelectedObject.Text = "선택 명";
			this.lblSelectedObject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.panel1, 4);
			this.panel1.Controls.Add(this.grpReport);
			this.panel1.Controls.Add(this.splitterControl1);
			this.panel1.Controls.Add(this.groupMeta);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(8, 28);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(893, 394);
			this.panel1.TabIndex = 4;
			// 
			// grpReport
			// 
			this.grpReport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpReport.Location = new System.Drawing.Point(540, 0);
			this.grpReport.Name = "grpReport";
			this.grpReport.Size = new System.Drawing.Size(353, 394);
			this.grpReport.TabIndex = 2;
			this.grpReport.Text = "Reports";
			// 
			// splitterControl1
			// 
			this.splitterControl1.Location = new System.Drawing.Point(534, 0);
			this.splitterControl1.Name = "splitterControl1";
			this.splitterControl1.Size = new System.Drawing.Size(6, 394);
			this.splitterControl1.TabIndex = 1;
			this.splitterControl1.TabStop = false;
			// 
			// groupMeta
			// 
			this.groupMeta.Controls.Add(this.FSheet);
			this.groupMeta.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupMeta.Location = new System.Drawing.Point(0, 0);
			this.groupMeta.Name = "groupMeta";
			this.groupMeta.Size = new System.Drawing.Size(534, 394);
			this.groupMeta.TabIndex = 0;
			this.groupMeta.Text = "Meta";
			// 
			// FSheet
			// 
			this.FSheet.__AutoFocusAfterDataMidify = false;
			this.FSheet.__CurrentRowIndex = int.MinValue;
			this.FSheet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FSheet.Global = null;
			this.FSheet.Location = new System.Drawing.Point(2, 21);
			this.FSheet.Name = "FSheet";
			this.FSheet.Size = new System.Drawing.Size(530, 371);
			this.FSheet.TabIndex = 0;
			// 
			// frmEffectCheck
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(909, 425);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmEffectCheck";
			this.Text = "frmEffectCheck";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grpReport)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupMeta)).EndInit();
			this.groupMeta.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
