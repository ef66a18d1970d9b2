/*
 * Describes one open report: its name (kept as the base item key), storage flags, location and
 * folder codes, and two collections, one of SheetInfo objects and one of SheetTypeInfo groups. A
 * COM workbook object can be attached. Dispose tears everything down: it disposes each sheet and
 * sheet-type entry, drops both collections, releases the workbook and forces a garbage collection.
 */
using System;
using IxriRia.Base;

namespace IxriRia.ComLib
{
    /// <summary>
    /// IReportInfo 的摘要说明。
    /// <para>
    /// 该类用于存放报表信息
    /// </para>
    /// <example>
    /// ReportInfo rpt = new ReportInfo("Orz.brt");
    /// </example>
    /// </summary>
    public class ReportInfo : KeyValueItem,IDisposable
    {
        private bool saved = false;
        private bool isZip = false;
        private bool active = false;
        /// <summary>
        /// Starts true and neither constructor changes it, so a new report counts as a template
        /// until a caller clears the flag.
        /// </summary>
        private bool isTemplate=true;

        private string path=null;
        private bool bCurropt=false;

        private int authorityNo = 0;

        private string resourceNo;
        private string folderCode;
        private string parentFolderCode;
        private string description = "";

        private object barCheckItem=null;
        private object reportNode = null;

        private ReportType reportTypeValue;
        private ReportLocationType reportLocationType;

        //记录sheet
        private KeyValueCollection dicSheetInfo = new KeyValueCollection();

        //记录sheetType
        private KeyValueCollection dicSheetTypeInfo = new KeyValueCollection();

        private string mWorkBookKeyName = string.Empty;
        private object mWorkBook = null;

        /// <summary>
        /// Leaves resourceNo, folderCode and parentFolderCode null and both enums at their default
        /// values, unlike the name constructor.
        /// </summary>
        public ReportInfo(){}
        public ReportInfo(string name):base(name){
            this.isZip = false;
            this.saved = false;
            this.active = false;
            // Key is set explicitly, so Name returns the passed name whatever the base constructor
            // does with it.
            base.Key = name;
            this.resourceNo = "";
            this.folderCode = "";
            // New reports start as local Work reports, with an empty resource number and folder
            // code.
            this.reportTypeValue = ReportType.Work;
            this.reportLocationType = ReportLocationType.Local;
        }
        /// <summary>
        /// After Dispose both collection properties return null, so callers must not iterate them
        /// again; a second call skips the released members because each field is nulled.
        /// </summary>
        public void Dispose()
        {
            //release handles
            if (this.dicSheetInfo != null)
            {
                // Every item is cast to SheetInfo; each sheet releases its own COM worksheet and
                // property object.
                foreach (SheetInfo si in this.dicSheetInfo)
                {
                    si.Dispose();
                }

                this.dicSheetInfo.Clear();
                this.dicSheetInfo = null;
            }

            if (this.dicSheetTypeInfo != null)
            {
                // Each SheetTypeInfo in turn disposes the sheets in its own collection.
                foreach (SheetTypeInfo si in this.dicSheetTypeInfo)
                {
                    si.Dispose();
                }

                this.dicSheetTypeInfo.Clear();
                this.dicSheetTypeInfo = null;
            }

            if (this.reportNode != null)
                this.reportNode = null;

            if (this.mWorkBook != null)
            {
                // The workbook must be a COM object, since ReleaseComObject throws
                // ArgumentException for any other type.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.mWorkBook);
                this.mWorkBook = null;
            }

            // Forces a garbage collection at the end of every Dispose call.
            GC.Collect();
        }

        /// <summary>
        /// Name reads and writes the base Key, so renaming a report changes its key too.
        /// </summary>
        public string Name
        {
            get { return base.Key; }
            set { base.Key = value; }
        }
        public bool Active
        {
            get { return this.active; }
            set { this.active = value; }
        }
        public bool Curropt
        {
            get { return this.bCurropt; }
            set { this.bCurropt = value; }
        }
        public ReportType ReportTypeValue
        {
            get { return this.reportTypeValue; }
            set { this.reportTypeValue = value; }
        }
        /// <summary>
        /// The setter swaps the whole collection; whatever collection is held at Dispose time is
        /// the one that gets disposed.
        /// </summary>
        public KeyValueCollection DicSheetInfo
        {
            get { return this.dicSheetInfo; }
            set { this.dicSheetInfo = value; }
        }
        public KeyValueCollection DicSheetTypeInfo
        {
            get { return this.dicSheetTypeInfo; }
            set { this.dicSheetTypeInfo = value; }
        }
        public bool IsTemplate
        {
            get { return this.isTemplate; }
            set { this.isTemplate = value; }
        }
        public bool Saved
        {
            get { return this.saved; }
            set { this.saved = value; }
        }
        public object ReportNode
        {
            get { return this.reportNode; }
            set { this.reportNode = value; }
        }
        
        public string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }
        public ReportLocationType ReportLocation
        {
            get { return this.reportLocationType; }
            set { this.reportLocationType = value; }
        }
        public string ResourceNo
        {
            get { return this.resourceNo; }
            set { this.resourceNo = value; }
        }
        public string FolderCode
        {
            get { return this.folderCode; }
            set { this.folderCode = value; }
        }
        public string ParentFolderCode
        {
            get { return this.parentFolderCode; }
            set { this.parentFolderCode = value; }
        }
        public bool IsZip
        {
            get { return this.isZip; }
            set { this.isZip = value; }
        }
        public int AuthorityNo
        {
            get { return this.authorityNo; }
            set { this.authorityNo = value; }
        }
        public object BarCheckItem
        {
            get { return this.barCheckItem; }
            set { this.barCheckItem = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Starts as an empty string; neither constructor sets it.
        /// </summary>
        public string UniqueWorkBookKey
        {
            get { return this.mWorkBookKeyName; }
            set { this.mWorkBookKeyName = value; }
        }

        public object WorkBook
        {
            get { return this.mWorkBook; }
            set { this.mWorkBook = value; }
        }
    }
}
