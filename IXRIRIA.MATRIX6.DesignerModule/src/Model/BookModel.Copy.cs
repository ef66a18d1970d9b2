using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>A macro an event runs: its text, and whether the event runs it.</summary>
    public class MacroEventOption
    {
        public bool UseEvent { get; set; }
        public string Macro { get; set; }
    }

    /// <summary>The macros a sheet launches (the add-in's refresh runs AfterRefreshValueMacro once the condition values are set).</summary>
    public class LaunchMacroOption
    {
        public MacroEventOption AfterRefreshValueMacro { get; set; } = new MacroEventOption();
    }

    public partial class SheetModel
    {
        public LaunchMacroOption LaunchMacroOption { get; set; } = new LaunchMacroOption();
    }

    /// <summary>The book's macro and the copying of a template's sheets into this book (011's sheet copy).</summary>
    public partial class BookModel
    {
        /// <summary>The book's C# macro, run after each dataset of a refresh.</summary>
        public MacroEventOption VBAMacro { get; set; }

        /// <summary>Per target book name, the sheets copied from this book into it, by the copy's name.</summary>
        public Dictionary<string, Dictionary<string, SheetModel>> CopySheetOnBook { get; } = new Dictionary<string, Dictionary<string, SheetModel>>();

        /// <summary>
        /// Copies every worksheet of the book at fileName into this book, before the sheet named beforeSheet
        /// (at the end when there is none), and returns the copies' models by name. A book that is not open
        /// yet is opened read-only for the copy and closed again.
        /// </summary>
        public Dictionary<string, SheetModel> OpenTemplateBook(string fileName, string beforeSheet)
        {
            var copies = new Dictionary<string, SheetModel>();
            Workbook template = null;
            foreach (Workbook open in Application.Workbooks)
                if (string.Equals(open.FullName, fileName, System.StringComparison.OrdinalIgnoreCase)) template = open;
            bool opened = template == null;
            if (opened) template = Application.Workbooks.Open(fileName, ReadOnly: true);
            try
            {
                Sheets targetSheets = BookObject.Worksheets;
                foreach (Worksheet source in template.Worksheets)
                {
                    Worksheet before = null;
                    foreach (Worksheet sh in targetSheets)
                        if (sh.Name == beforeSheet) before = sh;
                    Worksheet copy;
                    if (before != null)
                    {
                        source.Copy(Before: before);
                        copy = (Worksheet)targetSheets[before.Index - 1];
                    }
                    else
                    {
                        source.Copy(After: targetSheets[targetSheets.Count]);
                        copy = (Worksheet)targetSheets[targetSheets.Count];
                    }
                    copies[copy.Name] = GetSheet(copy);
                }
            }
            finally
            {
                if (opened) template.Close(false);
            }
            return copies;
        }

        /// <summary>A copied sheet keeps the condition pane of its template only when isCopyCondition is set.</summary>
        public void CopyCondition(SheetModel sheet, bool isCopyCondition)
        {
            if (isCopyCondition) return;
            sheet.ConditionSheetCode = null;
            sheet.ConditionSheetObject = null;
        }
    }
}
