/*
 * Writes one control's metadata into a row of the control-info sheet, and lists the page (filter)
 * fields of every pivot table in a workbook. SetControlInfoValueV2 starts at an anchor cell
 * holding a semicolon-separated list of target names. It reaches the other columns through offsets
 * looked up in the headers dictionary by the numeric value of enControlInfoColumnV2. The static
 * KeepFormat and Property.SupportBlankValue settings decide which cells are overwritten and how
 * the default value is shaped. CopyControlFormat runs last, after all values for the row are in
 * place.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.MATRIX;
using Excel = Microsoft.Office.Interop.Excel;


namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class BookViewModel
    {
        /// <summary>
        /// rng is the anchor cell, and headers maps each column's enum value as a string to a
        /// column offset from it. The finally block releases rng, so callers must not use it after
        /// this call.
        /// </summary>
        static void SetControlInfoValueV2(Excel.Range rng, MetaControlItem ctlItem, Dictionary<string, object> headers, bool isUpdate = false)
        {
            Excel.Range rngInitial = null;
            Excel.Range ctlValueRange = null;
            string ctlValue = "";
            try
            {
                // A null cell is treated as an empty list, and "Sheet1;Sheet2" splits into two
                // names.
                string t = rng.Value2 == null ? "" : rng.Value2.ToString();
                string[] ts = t.Split(new char[] { ';' });
                bool existsInArray = false;
                foreach (string item in ts)
                {
                    // The comparison ignores case, so "sheet1" counts as already present when
                    // TargetName is "Sheet1".
                    if (string.Compare(item, ctlItem.TargetName, true) == 0)
                    {
                        existsInArray = true;
                        break;
                    }
                }
                if (!existsInArray)
                {
                    // Appends with a separator, so "A" plus target "B" gives "A;B". When
                    // TargetName is null or empty, the cell is cleared instead.
                    if (!string.IsNullOrEmpty(t))
                        t += ";";
                    t += ctlItem.TargetName;
                    if (string.IsNullOrEmpty(ctlItem.TargetName))
                        t = "";
                    rng.Value2 = t;
                }
                // A new row, or an update with KeepFormat off, overwrites every column. An update
                // with KeepFormat on only fills cells that are still empty.
                if (!isUpdate || !KeepFormat)
                {
                    // Every headers lookup except AlignDateTime requires the key. A missing key
                    // throws, and the row stays partly written up to that point.
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.ControlName).ToString()]].Value2 = ctlItem.Name;
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.Title).ToString()]].Value2 = ctlItem.Description;//标题
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.Left).ToString()]].Value2 = ctlItem.Left;
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.Top).ToString()]].Value2 = ctlItem.Top;
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.Width).ToString()]].Value2 = ctlItem.Width;
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.Height).ToString()]].Value2 = ctlItem.Height;
                    // The value cell is kept so the default value below can be written into it
                    // without looking it up again.
                    ctlValueRange = rng.Offset[0, headers[((int)enControlInfoColumnV2.ControlValue).ToString()]];
                    AddName(ctlItem.LinkedCell, ctlValueRange, false);
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.DataSource).ToString()]].Value2 = ctlItem.DataSource;
                    // RefreshType is written only for CheckBox, Toggle and RibbonToggle controls
                    // and is left alone for other types.
                    if (ctlItem.ControlType == enControlType.CheckBox || ctlItem.ControlType == enControlType.Toggle || ctlItem.ControlType == enControlType.RibbonToggle)
                        rng.Offset[0, headers[((int)enControlInfoColumnV2.RefreshType).ToString()]].Value2 = ctlItem.RefreshType.ToString();
                    // AlignDateTime is the only optional column, so it is checked before it is
                    // written.
                    if (headers.ContainsKey(((int)enControlInfoColumnV2.AlignDateTime).ToString()))
                    {
                        rng.Offset[0, headers[((int)enControlInfoColumnV2.AlignDateTime).ToString()]].Value2 = "Y";
                    }
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.AfterRefresh).ToString()]].Value2 = ctlItem.AfterRefresh;
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.RefContorls).ToString()]].Value2 = ctlItem.RefControls;
                }
                else
                {
                    // This path leaves Left, Top, Height, AfterRefresh, RefContorls and the
                    // LinkedCell name untouched, so ctlValueRange is still null afterwards.
                    if (rng.Offset[0, headers[((int)enControlInfoColumnV2.ControlName).ToString()]].Value2 == null)
                        rng.Offset[0, headers[((int)enControlInfoColumnV2.ControlName).ToString()]].Value2 = ctlItem.Name;
                    if (rng.Offset[0, headers[((int)enControlInfoColumnV2.Title).ToString()]].Value2 == null)
                        rng.Offset[0, headers[((int)enControlInfoColumnV2.Title).ToString()]].Value2 = ctlItem.Description;
                    if (rng.Offset[0, headers[((int)enControlInfoColumnV2.Width).ToString()]].Value2 == null)
                        rng.Offset[0, headers[((int)enControlInfoColumnV2.Width).ToString()]].Value2 = ctlItem.Width;
                    if (rng.Offset[0, headers[((int)enControlInfoColumnV2.DataSource).ToString()]].Value2 == null)
                        rng.Offset[0, headers[((int)enControlInfoColumnV2.DataSource).ToString()]].Value2 = ctlItem.DataSource;
                    if (rng.Offset[0, headers[((int)enControlInfoColumnV2.RefreshType).ToString()]].Value2 == null)
                    {
                        if (ctlItem.ControlType == enControlType.CheckBox || ctlItem.ControlType == enControlType.Toggle || ctlItem.ControlType == enControlType.RibbonToggle)
                            rng.Offset[0, headers[((int)enControlInfoColumnV2.RefreshType).ToString()]].Value2 = ctlItem.RefreshType.ToString();
                    }
                    if (headers.ContainsKey(((int)enControlInfoColumnV2.AlignDateTime).ToString()))
                    {
                        if (rng.Offset[0, headers[((int)enControlInfoColumnV2.AlignDateTime).ToString()]].Value2 == null)
                        {
                            rng.Offset[0, headers[((int)enControlInfoColumnV2.AlignDateTime).ToString()]].Value2 = "Y";
                        }
                    }
                }
                string defaultValue = ctlItem.DefaultValue;
                // Picture and StartButton defaults are never passed through SplitDistinctValue
                // with ";" and keep their raw text.
                if (ctlItem.ControlType != enControlType.Picture && ctlItem.ControlType != enControlType.StartButton)
                {
                    if (Property.SupportBlankValue)
                        defaultValue = SQLParsor.SplitDistinctValue(defaultValue, ";");
                }
                // The leading apostrophe makes Excel store the value as literal text, so "001"
                // stays "001" rather than becoming the number 1.
                ctlValue = "'" + defaultValue;
                rngInitial = rng.Offset[0, headers[((int)enControlInfoColumnV2.DefaultValue).ToString()]];
                // The default-value cell is named and filled only when the control has an
                // InitCell.
                if (!string.IsNullOrEmpty(ctlItem.InitCell))
                {
                    AddName(ctlItem.InitCell, rngInitial, false);
                    rngInitial.Value2 = ctlValue;
                }
                // An empty default leaves the existing control value as it is. A non-empty one
                // replaces it, and in the update path the cell is looked up here first.
                if (!String.IsNullOrEmpty(defaultValue))
                {
                    if (ctlValueRange == null)
                        ctlValueRange = rng.Offset[0, headers[((int)enControlInfoColumnV2.ControlValue).ToString()]];
                    if (ctlValueRange != null)
                    {
                        ctlValueRange.Value2 = ctlValue;
                    }
                }
                // The control type and select type are written as enum names on both paths,
                // whatever KeepFormat is set to.
                rng.Offset[0, headers[((int)enControlInfoColumnV2.ControlType).ToString()]].Value2 = ctlItem.ControlType.ToString();
                rng.Offset[0, headers[((int)enControlInfoColumnV2.ControlSelectType).ToString()]].Value2 = ctlItem.ControlSelectType.ToString();
                if (!string.IsNullOrEmpty(ctlItem.FormatString))
                    rng.Offset[0, headers[((int)enControlInfoColumnV2.Format).ToString()]].Value2 = ctlItem.FormatString.ToString();
                // Formatting is copied only after all values have been written, so it applies to
                // the finished row.
                CopyControlFormat(rng, headers);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so callers cannot tell whether the row was
                // fully written.
                MTXTrace.WriteLog(
                    "i-MATRIX.ExcelModule",
                    MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (rng != null)
                    Marshal.ReleaseComObject(rng);
            }
        }

        public static void CopyConditionSheet(Excel.Workbook source, Excel.Workbook target, string sheetName)
        {
            Excel.Worksheet sourceWs = null;
            Excel.Worksheet targetSheet = null;
        }

        /// <summary>
        /// Walks every worksheet, then each pivot table on it, then that table's page fields. It
        /// records the sheet name, table name and field name for each page field.
        /// </summary>
        public static List<ExcelPivotField> GetPivotFields(Excel.Workbook wbobj, Excel.XlPivotFieldOrientation position)
        {
            List<ExcelPivotField> result = new List<ExcelPivotField>();
            try
            {
                foreach (Excel.Worksheet eSheet in wbobj.Worksheets)
                {
                    // Calling PivotTables with no arguments returns the sheet's whole collection.
                    Excel.PivotTables pivotTables = eSheet.PivotTables() as Excel.PivotTables;
                    foreach (Excel.PivotTable item in pivotTables)
                    {
                        // Only page fields are read, that is the fields placed in the pivot
                        // table's filter area.
                        Excel.PivotFields pageFields = item.PageFields() as Excel.PivotFields;
                        foreach (Excel.PivotField field in pageFields)
                        {
                            ExcelPivotField excelPivotField = new ExcelPivotField(eSheet.Name, item.Name, field.Name);
                            result.Add(excelPivotField);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(
                    "i-MATRIX.ExcelModule",
                    MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            // If an exception interrupts the walk, the fields gathered before it are still
            // returned.
            return result;
        }
    }
}
