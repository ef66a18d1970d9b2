/*
 * Describes one sheet of a report: its names, connection identifiers, state flags and counters,
 * and a set of untyped references to the editors, grids and controls that show it. A sheet may
 * point back to its owning ReportInfo, its owning SheetTypeInfo, or both, depending on which
 * constructor built it. It can also hold a COM worksheet and a COM property object, which Dispose
 * releases. ReportInfo and SheetTypeInfo call Dispose on each sheet in their collections.
 */
using System;
using IxriRia.Base;
using System.Runtime.InteropServices;

namespace IxriRia.ComLib
{
    public class SheetInfo : KeyValueItem, IDisposable
    {
        /// <summary>
        /// Starts as a plain worksheet; SheetGridView likewise defaults to Sheet, and the visible
        /// control tab defaults to the design tab.
        /// </summary>
        private WorkSheetType workSheetType = WorkSheetType.WorkSheet;

        private object tag = null;

        private string sheetName;
        private string metaFileName;
        private string connectionID;
        private string sheetCodeName;
        private string connectionName;
        private string connectionIDQueryBuilder;
        private string connectionNameQueryBuilder;

        //属性
        private bool active=false;
        private bool isRefresh = false;

        private int index=0;
        /// <summary>
        /// Both cookies start at 0 and are only stored and returned here.
        /// </summary>
        private int executingGridCookie = 0;
        private int executingSheetCookie = 0;

        private SheetType sheetTypeValue;

        //属性
        private object grid = null;
        private object gridView = null;
        private object sqlEditor = null;
        private object metaEditor = null;
        private object sheetProperty = null;
        //控制体的属性属性
        private object controlSheetEditor = null;
        //自定义控制体的属性窗体指针
        private object controlSheetEditorEx = null;
        private object queryBuilder = null;
        private object sControl = null;
        private object sControlMeta = null;
        private object sControlDataBase = null;
        private object treeDataBase = null;
        private object gridMeta = null;

        private bool controlRefresh = false;
        /// <summary>
        /// Starts true, unlike the other flags, so a sheet counts as fully loaded until a caller
        /// sets it false.
        /// </summary>
        private bool controlLoadComplete = true;
        private ControlSheetVisibleTab controlSheetVisibleTab = ControlSheetVisibleTab.DesignTab;

        //报表对象
        private ReportInfo parentReportInfo = null;

        //工作簿对象
        private SheetTypeInfo parentSheetTypeInfo = null;

        private SheetGridViewType sheetGridView = SheetGridViewType.Sheet;

        /// <summary>
        /// Holds the COM worksheet released in Dispose; mUniqueWorkSheetKey starts as an empty
        /// string.
        /// </summary>
        private object mWorkSheet = null;
        private string mUniqueWorkSheetKey = string.Empty;

        /// <summary>
        /// Chains to the four-argument constructor with an empty name, the WorkSheet type and no
        /// parents.
        /// </summary>
        public SheetInfo()
            : this("", SheetType.WorkSheet, null, null)
        {
        }

        /// <summary>
        /// Both parent references stay null with this overload.
        /// </summary>
        public SheetInfo(string name, SheetType sheetTypeValue)
            : base(name)
        {
            // Key is set explicitly, so Name returns this name whatever the base constructor does
            // with it.
            base.Key = name;
            this.sheetTypeValue = sheetTypeValue;
        }

        /// <summary>
        /// Links only the owning report; ParentSheetTypeInfo stays null.
        /// </summary>
        public SheetInfo(string name, SheetType sheetTypeValue, ReportInfo parentReportInfo)
            : base(name)
        {
            base.Key = name;
            this.sheetTypeValue = sheetTypeValue;
            this.parentReportInfo = parentReportInfo;
        }

        /// <summary>
        /// Links only the owning sheet-type group; ParentReportInfo stays null.
        /// </summary>
        public SheetInfo(string name, SheetType sheetTypeValue,
            SheetTypeInfo parentSheetTypeInfo)
            : base(name)
        {
            base.Key = name;
            this.sheetTypeValue = sheetTypeValue;
            this.parentSheetTypeInfo = parentSheetTypeInfo;
        }

        /// <summary>
        /// Links both owners; either argument may be null, as the parameterless constructor passes.
        /// </summary>
        public SheetInfo(string name, SheetType sheetTypeValue, ReportInfo parentReportInfo, SheetTypeInfo parentSheetTypeInfo)
            : base(name)
        {
            base.Key = name;
            this.sheetTypeValue = sheetTypeValue;
            this.parentReportInfo = parentReportInfo;
            this.parentSheetTypeInfo = parentSheetTypeInfo;
        }

        /// <summary>
        /// Drops references to the query builder, controls, editors and both parents, and releases
        /// only the two COM objects. Grid, GridView, Tag and the remaining control and tree
        /// references keep their values. Because every released field is set to null, a second call
        /// finds nothing left to release.
        /// </summary>
        public void Dispose()
        {
            if (this.queryBuilder != null)
                this.queryBuilder = null;

            if (this.sControl != null)
                this.sControl = null;

            if (this.sqlEditor != null)
                this.sqlEditor = null;

            if (this.metaEditor != null)
                this.metaEditor = null;

            if (this.sheetProperty != null)
            {
                // Whatever was stored through SheetProperty must be a COM object, or
                // ReleaseComObject throws ArgumentException.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.sheetProperty);
                this.sheetProperty = null;
            }

            // Clearing the parent links removes the sheet's references back to its report and
            // sheet-type group; the owners still hold the sheet in their collections until they
            // clear them.
            if (this.parentReportInfo != null)
                this.parentReportInfo = null;

            if (this.controlSheetEditor != null)
                this.controlSheetEditor = null;

            if (this.controlSheetEditorEx != null)
                this.controlSheetEditorEx = null;

            if (this.parentSheetTypeInfo != null)
                this.parentSheetTypeInfo = null;

            if (this.mWorkSheet != null)
            {
                // The same rule applies here: WorkSheet must hold a COM object when Dispose runs.
                Marshal.ReleaseComObject(this.mWorkSheet);
                this.mWorkSheet = null;
            }
        }

        /// <summary>
        /// Assigning a new worksheet does not release the previous one; only the object held when
        /// Dispose runs is released.
        /// </summary>
        public object WorkSheet
        {
            get { return this.mWorkSheet; }
            set { this.mWorkSheet = value; }
        }

        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Name reads and writes the base Key, so renaming a sheet changes its key.
        /// </summary>
        public string Name
        {
            get { return base.Key; }
            set { base.Key = value; }
        }

        public string ConnectionID
        {
            get { return this.connectionID; }
            set { this.connectionID = value; }
        }

        public string ConnectionName
        {
            get { return this.connectionName; }
            set { this.connectionName = value; }
        }

        /// <summary>
        /// Kept separately from ConnectionID and ConnectionName; setting one pair leaves the other
        /// unchanged.
        /// </summary>
        public string ConnectionIDQueryBuilder
        {
            get { return this.connectionIDQueryBuilder; }
            set { this.connectionIDQueryBuilder = value; }
        }

        public string ConnectionNameQueryBuilder
        {
            get { return this.connectionNameQueryBuilder; }
            set { this.connectionNameQueryBuilder = value; }
        }

        /// <summary>
        /// SheetName is a separate field from Name, so changing one does not change the other.
        /// </summary>
        public string SheetName
        {
            get { return this.sheetName; }
            set { this.sheetName = value; }
        }

        public string SheetCodeName
        {
            get { return this.sheetCodeName; }
            set { this.sheetCodeName = value; }
        }

        public string MetaFileName
        {
            get { return this.metaFileName; }
            set { this.metaFileName = value; }
        }

        public bool Active
        {
            get { return this.active; }
            set { this.active = value; }
        }

        public bool IsRefresh
        {
            get { return this.isRefresh; }
            set { this.isRefresh = value; }
        }

        /// <summary>
        /// Starts at 0; nothing here keeps it in step with the sheet's position in any collection.
        /// </summary>
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public int ExecutingGridCookie
        {
            get { return this.executingGridCookie; }
            set { this.executingGridCookie = value; }
        }

        public int ExecutingSheetCookie
        {
            get { return this.executingSheetCookie; }
            set { this.executingSheetCookie = value; }
        }

        public SheetType SheetTypeValue
        {
            get { return this.sheetTypeValue; }
            set { this.sheetTypeValue = value; }
        }

        /// <summary>
        /// Null after Dispose, and null unless a constructor or this setter supplied it.
        /// </summary>
        public ReportInfo ParentReportInfo
        {
            get { return this.parentReportInfo; }
            set { this.parentReportInfo = value; }
        }

        public SheetTypeInfo ParentSheetTypeInfo
        {
            get { return this.parentSheetTypeInfo; }
            set { this.parentSheetTypeInfo = value; }
        }

        public SheetGridViewType SheetGridView
        {
            get { return this.sheetGridView; }
            set { this.sheetGridView = value; }
        }

        public WorkSheetType WorkSheetType
        {
            get { return this.workSheetType; }
            set { this.workSheetType = value; }
        }

        public object SControl
        {
            get { return this.sControl; }
            set { this.sControl = value; }
        }

        public object SControlDataBase
        {
            get { return this.sControlDataBase; }
            set { this.sControlDataBase = value; }
        }

        public object TreeDataBase
        {
            get { return this.treeDataBase; }
            set { this.treeDataBase = value; }
        }

        public object SControlMeta
        {
            get { return this.sControlMeta; }
            set { this.sControlMeta = value; }
        }

        public object SqlEditor
        {
            get { return this.sqlEditor; }
            set { this.sqlEditor = value; }
        }

        public object QueryBuilder
        {
            get { return this.queryBuilder; }
            set { this.queryBuilder = value; }
        }

        public object MetaEditor
        {
            get { return this.metaEditor; }
            set { this.metaEditor = value; }
        }

        public object GridMeta
        {
            get { return this.gridMeta; }
            set { this.gridMeta = value; }
        }

        public object Grid
        {
            get { return this.grid; }
            set { this.grid = value; }
        }

        public object GridView
        {
            get { return this.gridView; }
            set { this.gridView = value; }
        }

        /// <summary>
        /// Released as a COM object in Dispose, so only assign COM objects here.
        /// </summary>
        public object SheetProperty
        {
            get { return this.sheetProperty; }
            set { this.sheetProperty = value; }
        }

        public object ControlSheetEditor
        {
            get { return this.controlSheetEditor; }
            set { this.controlSheetEditor = value; }
        }

        /// <summary>
        /// Dispose only drops this reference; it calls no release on it.
        /// </summary>
        public object ControlSheetEditorEx
        {
            get { return this.controlSheetEditorEx; }
            set { this.controlSheetEditorEx = value; }
        }

        public bool ControlRefresh
        {
            get { return this.controlRefresh; }
            set { this.controlRefresh = value; }
        }

        public bool ControlLoadComplete
        {
            get { return this.controlLoadComplete; }
            set { this.controlLoadComplete = value; }
        }

        public ControlSheetVisibleTab ControlSheetVisibleTab
        {
            get { return this.controlSheetVisibleTab; }
            set { this.controlSheetVisibleTab = value; }
        }

        /// <summary>
        /// Starts as an empty string; no constructor sets it.
        /// </summary>
        public string UniqueWorkSheetKey
        {
            get { return this.mUniqueWorkSheetKey; }
            set { this.mUniqueWorkSheetKey = value; }
        }
    }
}
