/*
 * A WinForms control with two tabs that shows the columns and sample rows of the table picked in a
 * diagram. A diagram selection change sets TableInfo, which fills the columns grid. If that table
 * has no fields yet, or the data tab is open, the control asks the DataLoader for them. The
 * loader's end events are matched back to this control through a TableInfoTag and bound to the
 * grids. Loaded rows are kept in a cache of up to ten tables so that selecting a table again skips
 * the load. Clicking a column row hands that field to the property explorer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using QueryBuilder.Diagram.Core;
using IxriRia.Diagram.DataLoader;
using QueryBuilder.Diagram.Info;
using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Base;
using IxriRia.Meta.Util;
using IxriRia.Meta.UserControl;
using IxriRia.Meta.Biz;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using MatrixCoreLib;
using QB.Diagramming.Core; 

namespace IxriRia.Meta.UserControl
{
    public partial class MatrixObjectInfoExplorer : BaseUserControl
    {
        #region declaring let it be . haha
        /// <summary>
        /// Designer dispose: the components container is disposed only on an explicit Dispose
        /// (disposing true), not from the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageColumns = new DevExpress.XtraTab.XtraTabPage();
            this.tabPageData = new DevExpress.XtraTab.XtraTabPage();
            this._SheetColumns = new IxriRia.Meta.UserControl.MatrixGridSheet();
            this._SheetData = new IxriRia.Meta.UserControl.MatrixGridSheet();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageColumns.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.SuspendLayout();

            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.tabPageColumns;
            this.tabControl.Size = new System.Drawing.Size(578, 216);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageColumns,
            this.tabPageData});
            // 
            // tabPageColumns
            // 
            this.tabPageColumns.Controls.Add(this._SheetColumns);
            this.tabPageColumns.Name = "tabPageColumns";
            this.tabPageColumns.Size = new System.Drawing.Size(569, 184);
            this.tabPageColumns.Text = "columns";
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this._SheetData);
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.Size = new System.Drawing.Size(569, 184);
            this.tabPageData.Text = "Data";
            // 
            // _SheetColumns
            // 
            this._SheetColumns.__AutoFocusAfterDataMidify = false;
            this._SheetColumns.__CurrentRowIndex = int.MinValue;
 
            this._SheetColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SheetColumns.Location = new System.Drawing.Point(0, 0);
            this._SheetColumns.Name = "_SheetColumns";

            this._SheetColumns.Size = new System.Drawing.Size(569, 184);
            this._SheetColumns.TabIndex = 0;

            // 
            // _SheetData 

            // 
            this._SheetData.__AutoFocusAfterDataMidify = false;
            this._SheetData.__CurrentRowIndex = int.MinValue;
 
            this._SheetData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SheetData.Location = new System.Drawing.Point(0, 0);
            this._SheetData.Name = "_SheetData";

            this._SheetData.Size = new System.Drawing.Size(569, 184);
            this._SheetData.TabIndex = 0;
            // 
            // ObjectInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ObjectInfo";
            this.Size = new System.Drawing.Size(578, 216); 
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageColumns.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
        
        #region Feild Define

        /// <summary>
        /// Field names of the columns grid, used both to build its columns and to read cells back;
        /// FLD_CODE holds the lookup key into TableInfo.Fields.
        /// </summary>
        private const string FLD_CODE = "Code";
        private const string FLD_NAME = "Name";
        private const string FLD_TYPE = "Type";
        private const string FLD_NULL = "Null";
        private const string FLD_LENG = "Length";
        private const string FLD_DESC = "Desc";
        private XtraTabControl tabControl; 
        private XtraTabPage tabPageColumns;
        private XtraTabPage tabPageData; 
        private MatrixGridSheet _SheetColumns;
        private MatrixGridSheet _SheetData; 

        private SchemaPacket FSchemaPacket;
        private TableInfo FTableInfo;
        /// <summary>
        /// Holds a DataTable (a cached or already converted result), an ADODB.Recordset straight
        /// from the loader, or null.
        /// </summary>
        private object FDataRecordSet;

        private IContainer components = null;
        
        /// <summary>
        /// The connection whose Key selects the DBMS type for data loads and whose Name goes into
        /// each ColumnEntity.
        /// </summary>
        public ConnectionInfo FConnectioninfo = null;
        private PropertieExplorer FPropertieExplorer = null;
        private DiagramControl mDiagramControl;

        /// <summary>
        /// Cache of loaded rows per table, oldest first and trimmed to ten entries; the capacity of
        /// 11 fits the brief moment after an add and before the trim.
        /// </summary>
        private List<TableInfoTag> mStoredDataSetList = new List<TableInfoTag>(11);
        #endregion
        #region Propertie Define
        /// <summary>
        /// 获取是否列选项卡被选择
        /// </summary>
        public bool IsColumnTabSelected
        {
            // Chooses the branch of a selection change: the columns tab only needs field info,
            // while any other tab also needs the rows.
            get
            {
                return this.tabControl.SelectedTabPage == this.tabPageColumns;
            }
        }
        public SchemaPacket SchemaPacket
        {
            get
            {
                return FSchemaPacket;
            }
            set
            {
                FSchemaPacket = value;
            }
        }
        public TableInfo TableInfo
        {
            get
            {
                return FTableInfo;
            }
            set
            {
                // Assigning rebinds the columns grid at once, so every assignment of this
                // property, including repeats, redraws the grid.
                FTableInfo = value;
                fnBindColumnInfoSheet();
            }
        }

        public object DataRecordSet
        {
            get
            {
                return FDataRecordSet;
            }
            set
            {
                // Assigning rebinds the data grid at once; null shows an empty table.
                FDataRecordSet = value;
                fnBindDataInfoSheet();
            }
        }
        public ConnectionInfo ConnectionInfo
        {
            get
            {
                return FConnectioninfo;
            }
            set
            {
                FConnectioninfo = value;
            }
        }

        private IxriRia.Diagram.DataLoader.DataLoader FDataLoader = null;
        /// <summary>
        /// The connection's loader (the host hands in the DataLoaderItem's): the columns and sample rows of a
        /// table come back through its events.
        /// </summary>
        public IxriRia.Diagram.DataLoader.DataLoader DataLoader
        {
            set
            {
                // The handlers are removed from the old loader before the new one is hooked, so
                // results are not received twice or from a loader no longer in use; null just
                // detaches, which disposal relies on.
                if (FDataLoader != null)
                {
                    FDataLoader.OnGetDataInfoEnd -= new EventHandler<SchemaArgs>(DataLoader_OnGetDataInfoEnd);
                    FDataLoader.OnGetTableFieldInfoEnd -= new EventHandler<SchemaArgs>(DataLoader_OnGetTableFieldInfoEnd);
                }
                FDataLoader = value;
                if (value != null)
                {
                    FDataLoader.OnGetDataInfoEnd += new EventHandler<SchemaArgs>(DataLoader_OnGetDataInfoEnd);
                    FDataLoader.OnGetTableFieldInfoEnd += new EventHandler<SchemaArgs>(DataLoader_OnGetTableFieldInfoEnd);
                }
            }
        }

        /// <summary>
        /// Shows DataRecordSet on the data tab: a cached table as it is, a recordset row by row, null as empty.
        /// </summary>
        private void fnBindDataInfoSheet()
        {
            DataTable table = FDataRecordSet as DataTable;
            ADODB.Recordset rs = FDataRecordSet as ADODB.Recordset;
            if (table == null)
            {
                table = new DataTable();
                if (rs != null)
                {
                    // DataColumnCollection.Add(name) creates string columns, so every recordset
                    // value is shown as text, and two fields with the same name would make Add
                    // throw.
                    foreach (ADODB.Field field in rs.Fields)
                        table.Columns.Add(field.Name);
                    // The recordset is rewound first so that all rows are copied even if its
                    // cursor was moved before.
                    for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
                    {
                        DataRow row = table.NewRow();
                        foreach (ADODB.Field field in rs.Fields)
                            row[field.Name] = field.Value;
                        table.Rows.Add(row);
                    }
                }
            }
            // PopulateColumns rebuilds the grid columns from the new table, because each table has
            // its own schema.
            _SheetData.__CurrentDataSource = table;
            _SheetData.__CurrentView.PopulateColumns();
        }

        public PropertieExplorer PropertieExplorer
        {
            set
            {
                FPropertieExplorer = value;
            }
        }
        /// <summary>
        /// Does nothing when no property explorer was handed in.
        /// </summary>
        private void fnPropertieBind(IBaseEntity entity)
        {
            if (FPropertieExplorer == null) return;

            FPropertieExplorer.SetPropertieProvider(entity);
        }

        public DiagramControl DiagramControl
        {
            set
            {
                // Same detach-then-attach order as the DataLoader setter; null only unsubscribes.
                if (mDiagramControl != null)
                {
                    mDiagramControl.OnSelectionChanged -= new EventHandler<DiagramTableSelectionChangeEventArgs>(mDiagramControl_OnSelectionChanged);
                }
                mDiagramControl = value;
                if (value != null)
                {
                    mDiagramControl.OnSelectionChanged += new EventHandler<DiagramTableSelectionChangeEventArgs>(mDiagramControl_OnSelectionChanged);
                }
            }
        }
        void DataLoader_OnGetTableFieldInfoEnd(object sender, SchemaArgs e)
        {
            // Loader events reach every subscriber, so only results tagged with this control's own
            // TableInfoTag are taken.
            if (e.tag != null && e.tag is TableInfoTag
                && (e.tag as TableInfoTag).Explorer == this)
            {
                TableInfo = e.paramTag as TableInfo;
            }
        }

        void DataLoader_OnGetDataInfoEnd(object sender, SchemaArgs e)
        {
            // Same ownership filter as for field info; the tag ties the result to the table it was
            // requested for.
            if (e.tag != null && e.tag is TableInfoTag
                && (e.tag as TableInfoTag).Explorer == this)
            {
                TableInfoTag tag = e.tag as TableInfoTag;
                // Rows are bound only if the user is still on the requested table; a late result
                // for a table left in the meantime is not shown, and its tag keeps DataList null.
                if (TableInfo == tag.TableInfo)
                {
                    DataRecordSet = e.paramTag;
                    // The cached rows are a copy of the DataTable just built from the result, so
                    // later grid changes don't alter the cache.
                    tag.DataList = _SheetData.__CurrentDataSource.Copy();
                }

                // Tables are matched by Code; an existing entry only gets rows if it has none, so
                // the first rows stored win and no duplicate entry is added.
                foreach (TableInfoTag t in mStoredDataSetList)
                {
                    if (t.TableInfo.Code == tag.TableInfo.Code)
                    {
                        //数据已存储过。
                        if (t.DataList == null) t.DataList = tag.DataList;
                        return;
                    }
                }
                mStoredDataSetList.Add(tag);
                // Example: with ten entries an eleventh add gives Count 11, index 0 (the oldest)
                // is removed, and ten remain.
                if (mStoredDataSetList.Count > 10)
                {
                    mStoredDataSetList.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Links one loader request to the explorer that made it and the table it concerns, then
        /// serves as the cache entry holding that table's rows in DataList.
        /// </summary>
        internal class TableInfoTag
        {
            private TableInfo mTableInfo;
            private MatrixObjectInfoExplorer mExp;
            private DataTable mDataList;

            public TableInfoTag(MatrixObjectInfoExplorer exp, TableInfo tinfo)
            {
                Explorer = exp;
                TableInfo = tinfo;
            }

            public TableInfo TableInfo
            {
                get { return mTableInfo; }
                set { mTableInfo = value; }
            }

            public MatrixObjectInfoExplorer Explorer
            {
                get { return mExp; }
                set { mExp = value; }
            }

            public DataTable DataList
            {
                get { return mDataList; }
                set { mDataList = value; }
            }
        }

        /// <summary>
        /// Runs on each diagram selection; any exception here is discarded, so a failed load leaves
        /// the grids as they were without a message.
        /// </summary>
        void mDiagramControl_OnSelectionChanged(object sender, DiagramTableSelectionChangeEventArgs e)
        {
            try
            {
                // While the control is hidden, selections are ignored and the last table stays
                // shown.
                if (Visible)
                {
                    // Reference comparison: reselecting the same TableInfo instance triggers
                    // neither rebinding nor loading.
                    if (this.TableInfo == e.Table.Info) return;
                    TableInfo = e.Table.Info;

                    TableInfoTag tag = new TableInfoTag(this, e.Table.Info);
                    if (IsColumnTabSelected)
                    {
                        // Key fields or fields already present mean the columns can be shown
                        // directly; otherwise the loader fetches them and
                        // DataLoader_OnGetTableFieldInfoEnd sets TableInfo when they arrive.
                        if (e.Table.Info.KeyFields != null && e.Table.Info.KeyFields.Count > 0
                            || e.Table.Info.Fields != null && e.Table.Info.Fields.Count > 0)
                        {
                            TableInfo = e.Table.Info;
                        }
                        else
                            FDataLoader.GetTableFieldInfo(e.Table.Info, tag);
                    }
                    else
                    {
                        if (e.Table.Info.KeyFields != null && e.Table.Info.KeyFields.Count > 0
                            || e.Table.Info.Fields != null && e.Table.Info.Fields.Count > 0)
                        {
                            TableInfo = e.Table.Info;
                        }
                        else
                        {
                            FTableInfo = e.Table.Info;
                        }

                        // A cached DataTable is bound directly and no load request is made.
                        foreach (TableInfoTag t in mStoredDataSetList)
                        {
                            if (t.TableInfo.Code == tag.TableInfo.Code && t.DataList != null)
                            {
                                // A cache entry with no rows is passed over, so a load is started.
                                DataRecordSet = t.DataList;
                                return;
                            }
                        }

                        // The DBMS type comes from the connection key and the row limit from
                        // configuration, so each data load is capped at QueryMaxRowCount rows.
                        enDBType DBmsType = Global.getDBMSType(ConnectionInfo.Key);
                        FDataLoader.GetDataInfo(e.Table.Info, tag, Global.ConfigHelper.QueryMaxRowCount, DBmsType);
                        // The data grid is emptied so rows of the previous table are not shown
                        // while the new ones load.
                        DataRecordSet = null; 
                    }
                }
            }
            catch (Exception)
            {
            }
        }     

        #endregion
        /// <summary>
        /// Builds the layout only; without initColtrol the grids have no columns, captions or event
        /// hooks.
        /// </summary>
        public MatrixObjectInfoExplorer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The working constructor: layout first, then initColtrol, which needs the sheets created
        /// by InitializeComponent.
        /// </summary>
        public MatrixObjectInfoExplorer(BaseGlobal gb)
            : base(gb)
        {
            InitializeComponent();
            initColtrol();
        }


        /// <summary>
        /// Clears references when the control is disposed; the exceptions thrown here are
        /// swallowed.
        /// </summary>
        private void MatrixObjectInfoExplorer_Disposed(object sender, EventArgs e)
        {
            try
            {
                if (FTableInfo != null)
                    FTableInfo = null;

                if (FSchemaPacket != null)
                    FSchemaPacket = null;

                if (FDataRecordSet != null)
                {
                    // Only a raw recordset is a COM object and needs releasing; a DataTable is
                    // left to the garbage collector.
                    if (!(FDataRecordSet is DataTable))
                        Marshal.ReleaseComObject(FDataRecordSet);
                    FDataRecordSet = null;
                }

                this.FConnectioninfo = null;
                this.FPropertieExplorer = null;

                // Going through the setters unsubscribes the diagram and loader handlers.
                this.DiagramControl = null;
                this.DataLoader = null;
                this.mStoredDataSetList = null;
            }
            catch
            {
            }

        }
        /// <summary>
        /// Sets up both grids and the event hooks; called once, from the BaseGlobal constructor.
        /// </summary>
        private void initColtrol()
        {
            //columns
            _SheetColumns.__CurrentControl.BeginUpdate();
            _SheetColumns.__AutoFocusAfterDataMidify = true;
            _SheetColumns.__CurrentView.OptionsView.ShowColumnHeaders = true;
            _SheetColumns.__CurrentView.OptionsSelection.MultiSelect = false;
            _SheetColumns.__CurrentView.OptionsCustomization.AllowSort = true;
            _SheetColumns.__CurrentView.OptionsView.ColumnAutoWidth = false;
            _SheetColumns.__CurrentView.HorzScrollVisibility = ScrollVisibility.Auto;

            // Field order must match the object array in fnBindColumnInfoSheet: Code, Name, Type,
            // Null, Length, Desc.
            _SheetColumns.__AppendField(FLD_CODE, typeof(string));
            _SheetColumns.__AppendField(FLD_NAME, typeof(string));
            _SheetColumns.__AppendField(FLD_TYPE, typeof(string));
            _SheetColumns.__AppendField(FLD_NULL, typeof(bool));
            _SheetColumns.__AppendField(FLD_LENG, typeof(double));
            _SheetColumns.__AppendField(FLD_DESC, typeof(string));

            _SheetColumns.__CurrentView.PopulateColumns();

            // Code is hidden but kept, because a click reads it to find the field.
            _SheetColumns.__CurrentView.Columns[FLD_CODE].Visible = false;
            _SheetColumns.__CurrentView.Columns[FLD_NAME].Visible = true;
            _SheetColumns.__CurrentView.Columns[FLD_TYPE].Visible = true;
            _SheetColumns.__CurrentView.Columns[FLD_NULL].Visible = true;
            _SheetColumns.__CurrentView.Columns[FLD_LENG].Visible = true;
            _SheetColumns.__CurrentView.Columns[FLD_DESC].Visible = true;

            _SheetColumns.__CurrentView.Columns[FLD_NAME].Width = 100;
            _SheetColumns.__CurrentView.Columns[FLD_TYPE].Width = 120;
            _SheetColumns.__CurrentView.Columns[FLD_NULL].Width = 100;
            _SheetColumns.__CurrentView.Columns[FLD_LENG].Width = 100;
            _SheetColumns.__CurrentView.Columns[FLD_DESC].Width = 300;

            _SheetColumns.__CurrentView.Columns[FLD_NAME].OptionsColumn.AllowEdit = false;
            _SheetColumns.__CurrentView.Columns[FLD_TYPE].OptionsColumn.AllowEdit = false;
            _SheetColumns.__CurrentView.Columns[FLD_NULL].OptionsColumn.AllowEdit = false;
            _SheetColumns.__CurrentView.Columns[FLD_LENG].OptionsColumn.AllowEdit = false;
            _SheetColumns.__CurrentView.Columns[FLD_DESC].OptionsColumn.AllowEdit = false;

            _SheetColumns.__CurrentView.Columns[FLD_NAME].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _SheetColumns.__CurrentView.Columns[FLD_TYPE].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _SheetColumns.__CurrentView.Columns[FLD_NULL].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _SheetColumns.__CurrentView.Columns[FLD_LENG].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _SheetColumns.__CurrentView.Columns[FLD_DESC].AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            _SheetColumns.__CurrentView.Columns[FLD_NAME].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            _SheetColumns.__CurrentView.Columns[FLD_TYPE].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            _SheetColumns.__CurrentView.Columns[FLD_NULL].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _SheetColumns.__CurrentView.Columns[FLD_LENG].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            _SheetColumns.__CurrentView.Columns[FLD_DESC].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;

            _SheetColumns.__CurrentView.Columns[FLD_NAME].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            _SheetColumns.__CurrentView.Columns[FLD_TYPE].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            _SheetColumns.__CurrentView.Columns[FLD_NULL].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            // Length uses a plain value list filter while the text and bool columns use checked
            // lists.
            _SheetColumns.__CurrentView.Columns[FLD_LENG].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.List;
            _SheetColumns.__CurrentView.Columns[FLD_DESC].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;

            // Captions come from the resource helper by key, so the headers follow the UI
            // language.
            _SheetColumns.__CurrentView.Columns[FLD_NAME].Caption = Global.ReourceHelper.GetString("OBJECT_INFO_FLD_NAME");
            _SheetColumns.__CurrentView.Columns[FLD_TYPE].Caption = Global.ReourceHelper.GetString("OBJECT_INFO_FLD_TYPE");
            _SheetColumns.__CurrentView.Columns[FLD_NULL].Caption = Global.ReourceHelper.GetString("OBJECT_INFO_FLD_NULL");
            _SheetColumns.__CurrentView.Columns[FLD_LENG].Caption = Global.ReourceHelper.GetString("OBJECT_INFO_FLD_LENG");
            _SheetColumns.__CurrentView.Columns[FLD_DESC].Caption = Global.ReourceHelper.GetString("OBJECT_INFO_FLD_DESC");


            _SheetColumns.__CurrentView.OptionsCustomization.AllowSort = true;
            // Set after the per-column filter modes, this turns filtering off for the whole
            // columns view.
            _SheetColumns.__CurrentView.OptionsCustomization.AllowFilter = false;

            _SheetColumns.__CurrentControl.EndUpdate();

            //data
            _SheetData.__CurrentControl.BeginUpdate();
            _SheetData.__AutoFocusAfterDataMidify = true;
            _SheetData.__CurrentView.OptionsView.ShowColumnHeaders = true;
            _SheetData.__CurrentView.OptionsSelection.MultiSelect = true;
            _SheetData.__CurrentView.OptionsCustomization.AllowSort = true;
            this._SheetData.__CurrentView.OptionsCustomization.AllowColumnResizing = true;

            // Read-only grid that makes its columns from each bound table, with several rows
            // selectable at once.
            this._SheetData.__CurrentView.OptionsBehavior.AutoPopulateColumns = true;
            this._SheetData.__CurrentView.OptionsBehavior.Editable = false;
            _SheetData.__CurrentView.HorzScrollVisibility = ScrollVisibility.Auto;
            _SheetData.__CurrentView.OptionsCustomization.AllowRowSizing = false;
            _SheetData.__CurrentView.OptionsView.ColumnAutoWidth = false;
            _SheetData.__CurrentView.OptionsCustomization.AllowSort = true;
            _SheetData.__CurrentView.OptionsCustomization.AllowFilter = false;

            _SheetData.__CurrentControl.EndUpdate();

            this.tabPageColumns.Text = Global.ReourceHelper.GetString("OBJECT_INFO_TAB_COLUMN");
            this.tabPageData.Text = Global.ReourceHelper.GetString("OBJECT_INFO_TAB_DATA");

            // The Disposed hook is what runs the cleanup in MatrixObjectInfoExplorer_Disposed.
            this.tabControl.SelectedPageChanged += new TabPageChangedEventHandler(tabControl_SelectedPageChanged);
            this._SheetColumns.OnDataAreaClick += new MatrixGridSheet.DataAreaClick_Delegate(_SheetColumns_OnDataAreaClick);
            this.Disposed += new EventHandler(MatrixObjectInfoExplorer_Disposed);
        }
        /// <summary>
        /// Shows the clicked column's properties; errors are shown to the user and published.
        /// </summary>
        private void _SheetColumns_OnDataAreaClick(int Row, int Col)
        {
            string columnCode = "";

            try
            {
                // An empty code (no value in that cell) means nothing is sent to the property
                // explorer.
                columnCode = _SheetColumns.__GetRowCellValueSTR(Row, FLD_CODE);

                if (!string.IsNullOrEmpty(columnCode))
                {
                    // Looks up the field by its code in the current table and wraps it with the
                    // connection name.
                    fnPropertieBind(new ColumnEntity(FTableInfo.Fields[columnCode], FConnectioninfo.Name));
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                columnCode = null;
            }
        }

        private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            NotifyOnTabChange();
        }
        /// <summary>
        /// Null only clears the rows and raises no event; otherwise all rows are replaced inside
        /// one BeginUpdate/EndUpdate batch.
        /// </summary>
        private void fnBindColumnInfoSheet()
        {
            if (FTableInfo == null)
            {
                _SheetColumns.__ClearRows();
            }
            else
            {
                this._SheetColumns.__CurrentControl.BeginUpdate();
                _SheetColumns.__ClearRows();
                // One grid row per field, in the order of TableInfo.Fields.
                foreach (TableFieldInfo column in FTableInfo.Fields)
                {
                    _SheetColumns.__AppendRow(new object[]{
                                                            column.Code,
                                                            column.Name,
                                                            column.DataTypeDesc,
                                                            column.Nullable,
                                                            column.Length,
                                                            column.Description
                                                          });
                }
                this._SheetColumns.__CurrentControl.EndUpdate();
                // Reports the field count, e.g. a table with 12 fields raises the event with 12.
                NotifyOnRecordSetBindEnd(this, FTableInfo.Fields.Count);
            }
        }

        /// <summary>
        /// Empties both tabs: the rows of the columns grid, and the columns of the data grid.
        /// </summary>
        public void ClearControl()
        {
            _SheetColumns.__ClearRows();
            _SheetData.__ClearColumns();

        }


        public delegate void RecordSetBindEnd_Delegate(object sender, int RecordCount);
        public event RecordSetBindEnd_Delegate OnRecordSetBindEnd;
        /// <summary>
        /// Control.Invoke runs the subscribers on the thread that owns the control's handle and
        /// waits for them to finish.
        /// </summary>
        private void NotifyOnRecordSetBindEnd(object sender, int RecordCount)
        {
            if (OnRecordSetBindEnd != null)
                this.Invoke(OnRecordSetBindEnd, sender, RecordCount);
        }

        public delegate void OnTabChange_Delegate();
        public event OnTabChange_Delegate OnTabChange;
        /// <summary>
        /// Raised on each tab switch, invoked on the control's thread in the same way.
        /// </summary>
        private void NotifyOnTabChange()
        {
            if (OnTabChange != null)
                this.Invoke(OnTabChange);
        }
    }
}
