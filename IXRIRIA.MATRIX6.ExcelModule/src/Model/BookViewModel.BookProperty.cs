using System;
using System.IO;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// The book's configuration (its BookModel XML) kept inside the workbook: custom document properties
    /// ConstantsDesignerModule.BookPropertyName + index, in pieces a document property can hold, and
    /// ConstantsDesignerModule.BookPropertyCnt with the number of pieces.
    /// </summary>
    public partial class BookViewModel
    {
        /// <summary>The longest text one custom document property holds.</summary>
        private const int BookPropertyPieceLength = 255;
        private const int msoPropertyTypeString = 4;

        /// <summary>The configuration XML stored in the workbook, or "" when it has none.</summary>
        public static string GetBookProperty(Workbook wbobj)
        {
            if (wbobj == null) return "";
            dynamic props = wbobj.CustomDocumentProperties;
            int count = 0;
            try
            {
                count = Convert.ToInt32(props[ConstantsDesignerModule.BookPropertyCnt].Value);
            }
            catch (Exception)
            {
                return "";
            }
            var text = new System.Text.StringBuilder();
            for (int i = 0; i < count; i++)
                text.Append((string)props[ConstantsDesignerModule.BookPropertyName + i].Value);
            return text.ToString();
        }

        /// <summary>Stores the configuration XML in the workbook, replacing what it held.</summary>
        public static void SetBookProperty(Workbook wbobj, string config)
        {
            RemoveBookProperty(wbobj);
            dynamic props = wbobj.CustomDocumentProperties;
            int count = 0;
            for (int pos = 0; pos < config.Length; pos += BookPropertyPieceLength, count++)
                props.Add(ConstantsDesignerModule.BookPropertyName + count, false, msoPropertyTypeString,
                    config.Substring(pos, Math.Min(BookPropertyPieceLength, config.Length - pos)));
            props.Add(ConstantsDesignerModule.BookPropertyCnt, false, msoPropertyTypeString, count.ToString());
        }

        /// <summary>Removes the stored configuration from the workbook (a copy handed on without it).</summary>
        public static void RemoveBookProperty(Workbook wbobj)
        {
            if (wbobj == null) return;
            dynamic props = wbobj.CustomDocumentProperties;
            for (int i = props.Count; i >= 1; i--)
            {
                string name = props[i].Name;
                if (name == ConstantsDesignerModule.BookPropertyCnt || name.StartsWith(ConstantsDesignerModule.BookPropertyName))
                    props[i].Delete();
            }
        }

        /// <summary>Removes the stored configuration from the book's workbook; tempPath is the session's temp folder
        /// the book was saved through.</summary>
        public static void RemoveBookProperty(BookModel wb, string tempPath)
        {
            if (wb != null) RemoveBookProperty(wb.BookObject);
        }

        /// <summary>
        /// The book model of an opened workbook: read from its configuration XML (a plain model when there is none),
        /// bound to the workbook and put in the session's books in place of an earlier model of it. singleBook: the
        /// application holds this book alone (no shared application), so the models of other workbooks leave the list.
        /// </summary>
        public static BookModel AddBookModel(MatrixModel model, Workbook wbobj, string xmlText, bool singleBook = false)
        {
            BookModel wb;
            if (string.IsNullOrEmpty(xmlText))
                wb = new BookModel(wbobj, model);
            else
            {
                wb = BookModel.DeSerialize(xmlText, model);
                wb.BookObject = wbobj;
                if (string.IsNullOrEmpty(wb.FullName)) wb.FullName = wbobj.FullName;
            }
            if (singleBook)
                model.Books.RemoveAll(b => b.BookObject != wbobj);
            model.Books.RemoveAll(b => b.BookObject == wbobj);
            model.Books.Add(wb);
            return wb;
        }

        /// <summary>
        /// Saves a copy of the book's workbook and gives its path: the workbook part of a .mtz package (packagePart)
        /// in the temp folder, or the whole report (.mtzb, configuration inside): at the report's own path for a
        /// local save, else in the temp folder for the upload.
        /// </summary>
        public static string SaveExcelBook(BookModel wb, bool isLocal, bool packagePart)
        {
            string file;
            if (isLocal && !packagePart)
                file = wb.Code;
            else
                file = Property.GetTempFilename(Path.GetFileNameWithoutExtension(wb.Name), packagePart ? ".xlsx" : ".mtzb");
            if (File.Exists(file)) File.Delete(file);
            wb.BookObject.SaveCopyAs(file);
            return file;
        }

        /// <summary>Shows or hides the sheet tabs and the row/column headings in the workbook's windows.</summary>
        public static void BookVisibleSetting(Workbook wbobj, bool displayWorkbookTabs, bool displayHeadings)
        {
            if (wbobj == null) return;
            foreach (Window wnd in wbobj.Windows)
            {
                wnd.DisplayWorkbookTabs = displayWorkbookTabs;
                wnd.DisplayHeadings = displayHeadings;
            }
        }

        /// <summary>True when the book carries a condition (its condition XML or condition info).</summary>
        public static bool IsExistCondition(ExcelViewModel vm, BookModel wb, MatrixProperty property)
        {
            return wb != null && (!string.IsNullOrEmpty(wb.ConditionInfoXML) || !string.IsNullOrEmpty(wb.ConditionInfo));
        }

        /// <summary>
        /// Writes fixed parameters ("name=value;name=value") into the workbook's named ranges of those names;
        /// names the workbook lacks are skipped.
        /// </summary>
        public static void SetNameRangeValue(BookModel wb, string fixParam)
        {
            foreach (string pair in fixParam.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0) continue;
                try
                {
                    wb.BookObject.Names.Item(pair.Substring(0, eq).Trim()).RefersToRange.Value2 = pair.Substring(eq + 1);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.Error, ex.Message);
                }
            }
        }

        /// <summary>The range a workbook-level name refers to; null when the workbook has no such name.</summary>
        public static Range GetNameRange(Workbook wbobj, string name)
        {
            try
            {
                return wbobj.Names.Item(name).RefersToRange;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>After the book's datasets were replaced: their reference (output) information is taken from the book again.</summary>
        public static void UpdateDatasetList(BookModel wb)
        {
            UpdateDatasetRefInfo(wb, wb.DataSets);
        }
    }
}
