/*
 * Reads a condition table from an Excel worksheet and turns it into one delimited string.
 * GetConditionInfo takes the active workbook, or the last open one. It finds a sheet named "C1" or
 * "CInfo" and reads the rows below the "_basepoint_" cell, using that cell's row as column names.
 * Each cell becomes "name<@c@>value<@r@>" and each kept row ends with "<@n@>". When the sheet also
 * defines "_rngBackStyle_", a version 2 format adds font, fill, border and table colour entries.
 * Errors are logged and swallowed, so the caller gets whatever rows were finished.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Runtime.InteropServices;
using System.Windows;
using System.Reflection;
using System.Timers;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// VIEWMODEL  Excel
    /// </summary>
    public partial class ExcelViewModel : IXRIRIA.MATRIX6.DesignerModule.Interface.BelveLiaViewModel, IDisposable
    {
        #region [i.N.T.E.R.F.A.C.E.(P.U.B.L.I.C)]

        /// <summary>
        /// GetConditionInfo
        /// </summary>
        /// <param name="initToLink">defaultvalue</param>
        /// <returns>condition info</returns>
        public string GetConditionInfo(Boolean initToLink = false)
        {
            // Holds only completed rows; it is returned on every path, including after a caught
            // exception.
            StringBuilder rtn = new StringBuilder();
            Microsoft.Office.Interop.Excel.Workbook workbook = null;
            Microsoft.Office.Interop.Excel.Worksheet worksheet = null;
            Microsoft.Office.Interop.Excel.Sheets worksheets = null;
            // Stays 1 unless the sheet-level name "_rngBackStyle_" resolves to a range, which
            // alone switches the output to version 2.
            int iVersion = 1;

            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "GetConditionInfo start");

                workbook = this.ExcelApp.ActiveWorkbook;

                // With sharing enabled, an active workbook whose name lacks the Cookie text gives
                // an empty result; with no active workbook this check is bypassed.
                if (this.Property.EnableShareApplication)
                {
                    if (workbook != null)
                    {
                        if (false == workbook.Name.Contains(Property.Cookie.ToString()))
                        {
                            return rtn.ToString();
                        }
                    }
                }

                if (workbook == null)
                {
                    // Excel collections are 1-based, so index Count is the last open workbook;
                    // with none open the lookup fails and the outer catch leaves the result empty.
                    workbook = this.ExcelApp.Workbooks[this.ExcelApp.Workbooks.Count];
                }

                if (workbook != null)
                {
                    worksheets = workbook.Worksheets;
                    // The sheet indexer throws when the name is missing, so the empty catch turns
                    // a miss into null and lets the "CInfo" fallback run.
                    try { worksheet = (Microsoft.Office.Interop.Excel.Worksheet)worksheets["C1"]; }
                    catch { }
                    if (worksheet == null)
                    {
                        try { worksheet = (Microsoft.Office.Interop.Excel.Worksheet)worksheets["CInfo"]; }
                        catch { }
                    }

                    if (worksheet == null) throw new Exception(String.Format("Nof found connectioninfo sheet {0}\n", this.Activebook.FullName));

                    #region BASEADRESS
                    Range baseAddress = worksheet.Range["_basepoint_"];
                    if (baseAddress == null) throw new Exception(String.Format("Nof found basepoint {0}\n", this.Activebook.FullName));
                    Range rangeBackStyle = null;
                    Microsoft.Office.Interop.Excel.Name _rngBackStyle_ = null;
                    try
                    {
                        // The Name wrapper is released in the finally block, but the range it
                        // refers to is kept, because every kept row reads its fill later.
                        _rngBackStyle_ = worksheet.Names.Item("_rngBackStyle_", Type.Missing, Type.Missing);
                        if (_rngBackStyle_ != null) rangeBackStyle = _rngBackStyle_.RefersToRange;
                    }
                    catch { }
                    finally
                    {
                        if (_rngBackStyle_ != null) Marshal.ReleaseComObject(_rngBackStyle_);
                    }
                    if (rangeBackStyle != null) iVersion = 2;

                    #endregion

                    #region  DATASIZE
                    // Size is used only as a coordinate pair: Width holds the base column and
                    // Height the base row.
                    Size pos = new Size(baseAddress.Column, baseAddress.Row);
                    Range RangeEnd = baseAddress.End[XlDirection.xlToRight];

                    const int iRowOffset = 60000;
                    Range RowEnd = baseAddress.Offset[iRowOffset];
                    // Jumps 60000 rows below the base cell and moves up to the last non-empty cell
                    // in the base column, so blank cells inside the table don't cut it short.
                    RowEnd = baseAddress.Offset[iRowOffset].End[XlDirection.xlUp];
                    // A table whose last entry lies past row 10000 is rejected; the exception is
                    // logged and the result stays empty.
                    if (10000 < RowEnd.Row) throw new Exception(String.Format("out of range Conditioninfo sheet {0}\n", this.Activebook.FullName));
                    // Counts the contiguous header cells to the right of the base. For example, a
                    // base at C5 with headers through G5 gives 7 - 3 + 1 = 5 columns.
                    int iCellLength = baseAddress.End[XlDirection.xlToRight].Column - baseAddress.Column + 1;


                    // An end row above the base row means there are no data rows, so an empty
                    // string is returned.
                    if (RowEnd.Row < pos.Height) return rtn.ToString();
                    // For example, a base in row 5 and a last entry in row 12 give a Height of 7,
                    // so offsets 1..7 read rows 6 to 12.
                    Size data = new Size(iCellLength, RowEnd.Row - pos.Height);
                    #endregion
                   
                    #region Value Setting
                    Boolean stop = false;
                    // Starts at 1 so that offset 0, the header row, is not read as data.
                    for (int height = 1; height <= data.Height; height++)
                    {
                        StringBuilder columninfo = new StringBuilder();
                        stop = false;
                        String sDBLinkValue = "";
                        for (int width = 0; width < data.Width; width++)
                        {
                            // With the row offset omitted, pitch is the header cell of this
                            // column, and its text is the column key.
                            Microsoft.Office.Interop.Excel.Range pitch = baseAddress.Offset[Type.Missing, width];
                            Microsoft.Office.Interop.Excel.Range target = baseAddress.Offset[height, width];
                            String column = Convert.ToString(pitch.Value2);
                            String value = Convert.ToString(target.Value2);

                            // Formula cells yield their address and other cells go through
                            // GetName. The result is remembered for the DefaultValue column, which
                            // must lie to the right of Auto in the same row; otherwise it sees an
                            // empty string.
                            if (column == DesignerModule.Model.iMETA.enControlInfoColumn.Auto.ToString())
                            {
                                if (Convert.ToBoolean(target.HasFormula) == true)
                                {
                                    value = IXRIRIA.MATRIX6.DesignerModule.Model.ExcelSheetViewModel.GetAddress(target);
                                }
                                else
                                {
                                    value = BookViewModel.GetName(target, value);
                                }

                                sDBLinkValue = value;
                            }
                            else if (column == DesignerModule.Model.iMETA.enControlInfoColumn.DefaultValue.ToString())
                            {
                                value = BookViewModel.GetName(target, value);

                                // With initToLink set, the default is replaced by the current
                                // value of the range named in the Auto column.
                                if (initToLink == true)
                                {
                                    value = sDBLinkValue;
                                    value = GetRangeValue(sDBLinkValue, sDBLinkValue);
                                }
                            }
                            else if (column == DesignerModule.Model.iMETA.enControlInfoColumn.ConditionName.ToString())
                            {
                                // An empty ConditionName drops the whole row, because break ends
                                // the column loop and stop keeps the entries already built out of
                                // rtn.
                                if (String.IsNullOrEmpty(value))
                                {
                                    stop = true;
                                    break;
                                }
                            }
                            // In version 1 every column is written exactly as read.
                            if (2 > iVersion) {
                                columninfo.AppendFormat("{0}<@c@>{1}<@r@>", column, value);
                            }
                            //version2
                            else if (column == DesignerModule.Model.iMETA.enControlInfoColumnV2.XlStyle.ToString())
                            {
                                // Besides its own value, XlStyle adds a CellStyleValues entry
                                // built from the data cell. It looks like
                                // "FontName=..;FontSize=..;FontBold=..;FontItalic=..;FontColor=..;BackColor=..;BorderStyle={left|top|right|bottom|".
                                columninfo.AppendFormat("{0}<@c@>{1}<@r@>", column, value);
                                try {
                                    column = DesignerModule.Model.iMETA.enControlInfoColumnV2.CellStyleValues.ToString();
                                    Font cellfara = target.Font;
                                    StringBuilder cellstyle = new StringBuilder();
                                    cellstyle.AppendFormat("FontName={0};", cellfara.Name);
                                    cellstyle.AppendFormat("FontSize={0};", cellfara.Size);
                                    cellstyle.AppendFormat("FontBold={0};", cellfara.Bold);
                                    cellstyle.AppendFormat("FontItalic={0};", cellfara.Italic);
                                    cellstyle.AppendFormat("FontColor={0};", Common.Utils.GetColorString(cellfara));
                                    // A pattern of none means the cell has no fill, so
                                    // "Transparent" is written instead of a colour.
                                    if ((Microsoft.Office.Interop.Excel.XlPattern)target.Interior.Pattern != Microsoft.Office.Interop.Excel.XlPattern.xlPatternNone)
                                        cellstyle.AppendFormat("BackColor={0};", Common.Utils.GetColorString(target.Interior));
                                    else 
                                        cellstyle.AppendFormat("BackColor={0};", "Transparent");
                                    cellstyle.Append("BorderStyle={");
                                    cellstyle.AppendFormat("{0}|", Common.Utils.GetExcelBorderStyle(target.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeLeft]));
                                    cellstyle.AppendFormat("{0}|", Common.Utils.GetExcelBorderStyle(target.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeTop]));
                                    cellstyle.AppendFormat("{0}|", Common.Utils.GetExcelBorderStyle(target.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeRight]));
                                    cellstyle.AppendFormat("{0}|", Common.Utils.GetExcelBorderStyle(target.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeBottom]));
                                    columninfo.AppendFormat("{0}<@c@>{1}<@r@>", column, cellstyle.ToString());
                                }
                                catch (Exception ex)
                                {
                                    // A failure while reading the style leaves out only the
                                    // CellStyleValues entry; the XlStyle value is already written
                                    // and the row goes on.
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                                }
                            }
                            else if (column == DesignerModule.Model.iMETA.enControlInfoColumnV2.DefaultType.ToString())
                            {
                                // The header key is renamed by the first test that matches; the
                                // value is unchanged. A value containing "|" or ";" becomes
                                // DefValueString, a resolvable name becomes DefValueRange, a pivot
                                // field becomes DefValuePivot, and anything else becomes DBLink.
                                // For example, "A|B" becomes DefValueString, while an empty value
                                // goes straight to the pivot lookup.
                                if (!string.IsNullOrEmpty(value) && (0 <= value.IndexOf("|") || 0 <= value.IndexOf(";"))) {
                                    column = DesignerModule.Model.iMETA.enControlInfoColumn.DefValueString.ToString();
                                }
                                else if (!string.IsNullOrEmpty(value) && null != GetNameRange(value)) {
                                    column = DesignerModule.Model.iMETA.enControlInfoColumn.DefValueRange.ToString();
                                }
                                else if (null != BookViewModel.GetPivotField(workbook, value)){
                                    column = DesignerModule.Model.iMETA.enControlInfoColumnV2.DefValuePivot.ToString();
                                }
                                else {
                                    column = DesignerModule.Model.iMETA.enControlInfoColumn.DBLink.ToString();
                                }
                                columninfo.AppendFormat("{0}<@c@>{1}<@r@>", column, value);
                            }
                            else
                            {
                                // Every other column is written unchanged in version 2 as well.
                                columninfo.AppendFormat("{0}<@c@>{1}<@r@>", column, value);
                            }
                            
                            // Each cell creates two new COM range wrappers, so they are released
                            // on every pass rather than once after the loop.
                            Marshal.ReleaseComObject(pitch);
                            Marshal.ReleaseComObject(target);
                        
                        }


                        if (!stop)
                        {
                            // The fill of the "_rngBackStyle_" range is added to every kept row as
                            // TableCellStyle, falling back to "Transparent" when there is no fill
                            // pattern.
                            if (rangeBackStyle != null)
                            {
                                String column = DesignerModule.Model.iMETA.enControlInfoColumnV2.TableCellStyle.ToString();
                                String value =  "Transparent";
                                if ((Microsoft.Office.Interop.Excel.XlPattern)rangeBackStyle.Interior.Pattern != Microsoft.Office.Interop.Excel.XlPattern.xlPatternNone)
                                    value = Common.Utils.GetColorString(rangeBackStyle.Interior);
                                columninfo.AppendFormat("{0}<@c@>{1}<@r@>", column, value);
                            }
                            // In version 2 each row, not just the whole result, is prefixed with
                            // "Version<@c@>2<@r@>".
                            if (2 <= iVersion && 0 < columninfo.Length) {
                                 rtn.AppendFormat("Version<@c@>{0}<@r@>{1}", iVersion, columninfo.ToString());
                            }
                            else {
                                rtn.Append(columninfo.ToString());
                            }
                            // Each kept row ends with the row separator, the last one included,
                            // for example "ConditionName<@c@>Date<@r@>...<@r@><@n@>".
                            rtn.Append("<@n@>");
                        }
                    }

                    #endregion

                    // The ranges that span the whole table are released once, after every row has
                    // been read.
                    Marshal.ReleaseComObject(RangeEnd);
                    Marshal.ReleaseComObject(RowEnd);
                    Marshal.ReleaseComObject(baseAddress);
                    if (rangeBackStyle != null) Marshal.ReleaseComObject(rangeBackStyle);
                }
                else
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, "activeworkbook is null");
                }

            }

            catch (Exception ex)
            {
                // Errors are logged at DEBUG level and not rethrown, so callers cannot tell a
                // failure from an empty table.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, ex.ToString());
            }
            finally
            {
                // Runs on every exit, including the early returns, so the workbook, sheet and
                // sheets wrappers are always released.
                if (workbook != null) Marshal.ReleaseComObject(workbook);
                if (worksheet != null) Marshal.ReleaseComObject(worksheet);
                if (worksheets != null) Marshal.ReleaseComObject(worksheets);
            }
           

            // The full serialized result is logged before it is returned.
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, String.Format("GetConditionInfo end result [{0}]", rtn));
            return rtn.ToString();
        }
        #endregion
    }
}
