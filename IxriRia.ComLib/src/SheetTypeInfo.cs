/*
 * Groups the sheets of one sheets type under a name key, and keeps an active flag, the selected
 * control-sheet index and an optional parent ReportInfo. Its Dispose disposes each contained
 * SheetInfo before dropping the collection.
 */
using System;
using IxriRia.Base;

namespace IxriRia.ComLib
{
    public class SheetTypeInfo : KeyValueItem, IDisposable
    {
        private SheetsType sheetsTypeValue;

        //属性
        private bool active = false;

        /// <summary>
        /// Starts at 0 and is stored as given.
        /// </summary>
        private int selectedControlSheetIndex = 0;

        /// <summary>
        /// Neither constructor sets this, and Dispose leaves it as is.
        /// </summary>
        private ReportInfo parentReportInfo = null;

        //记录sheet
        private KeyValueCollection dicSheetInfo = new KeyValueCollection();

        public SheetTypeInfo()
        {
            // The key becomes the enum member's name, matching the type stored on the next line.
            base.Key = SheetsType.WorkSheets.ToString();
            this.sheetsTypeValue = SheetsType.WorkSheets;
        }

        public SheetTypeInfo(string name,SheetsType sheetsTypeValue)
            : base(name)
        {
            base.Key = name;
            this.sheetsTypeValue = sheetsTypeValue;
        }

        /// <summary>
        /// Every item is cast to SheetInfo; after this call DicSheetInfo returns null, so a second
        /// call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.dicSheetInfo != null)
            {
                foreach (SheetInfo si in this.dicSheetInfo)
                {
                    si.Dispose();
                }

                this.dicSheetInfo.Clear();
                this.dicSheetInfo = null;
            }
        }

        public SheetsType SheetsTypeValue
        {
            get { return this.sheetsTypeValue; }
            set { this.sheetsTypeValue = value; }
        }

        public ReportInfo ParentReportInfo
        {
            get { return this.parentReportInfo; }
            set { this.parentReportInfo = value; }
        }

        public string Name
        {
            get { return base.Key; }
            set { base.Key = value; }
        }

        public KeyValueCollection DicSheetInfo
        {
            get { return this.dicSheetInfo; }
            set { this.dicSheetInfo = value; }
        }

        public bool Active
        {
            get { return this.active; }
            set { this.active = value; }
        }

        public int SelectedControlSheetIndex
        {
            get { return this.selectedControlSheetIndex; }
            set { this.selectedControlSheetIndex = value; }
        }
    }
}
