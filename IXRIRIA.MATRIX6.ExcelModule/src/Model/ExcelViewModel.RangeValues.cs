/*
 * Reads and writes values of named Excel ranges through COM interop and also serves several
 * workbook queries: the SQL text and connection code of a dataset, activating a sheet, the active
 * sheet's name, and starting a macro. A name joined with ';' is split, and the value is split or
 * joined the same way, so one call can cover several ranges. Public writes are serialized on
 * _getRangeLock; the dataset SQL is bound while holding _xlapp. Range, worksheet and workbook COM
 * objects obtained here are released in finally blocks, and most failures are logged rather than
 * rethrown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;

using ex = Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using System.Windows;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Serializes writes on _getRangeLock. The recursive split in SetRangeValueImp runs inside
        /// this one lock and does not take it again.
        /// </summary>
        public void SetRangeValue(string rngName, object value)
        {
            lock (_getRangeLock)
            {
                SetRangeValueImp(rngName, value);
            }
        }

        /// <summary>
        /// Writes value into the range named rngName, or into several ranges when the name holds
        /// ';'. A null value or an unknown name leaves the workbook unchanged.
        /// </summary>
        private void SetRangeValueImp(string rngName, object value)
        {
            try
            {
                if (value != null)
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Trace, string.Format("SetRangeValue start {0} {1}", rngName, value.ToString()));
                else
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Trace, string.Format("SetRangeValue start {0} null", rngName));

            }
            catch { }
            // Only tracing happens before this check, so an empty name returns with nothing
            // written.
            if (string.IsNullOrEmpty(rngName)) return;
            try
            {
                string[] rngNames = rngName.Split(';');
                if (rngNames != null)
                {
                    // For a multi-name call, the value's text is split on ';' by position.
                    // Example: names "A;B;C" with value "1;2" write "1" to A, "2" to B and "" to
                    // C. A null value skips the multi-name write entirely.
                    if (1 < rngNames.Length)
                    {
                        if (value != null)
                        {
                            string[] values = value.ToString().Split(';');
                            for (int i = 0; i < rngNames.Length; i++)
                            {
                                string svalue = "";
                                if (i < values.Length)
                                    svalue = values[i];
                                SetRangeValueImp(rngNames[i], svalue);
                            }
                        }
                        // Returns so the joined name is never looked up as a single range below.
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            try
            {
                ex.Range rng = GetNameRange(rngName);
                // The calculation mode is read before the range check and is used only to decide
                // whether a string write triggers a recalculation.
                ex.XlCalculation cal = ExcelApp.Calculation;
                if (rng != null)
                {
                    if (value != null)
                    {
                        if (value.GetType() == typeof(string))
                        {
                            string exp = Convert.ToString(value);
                            if (string.IsNullOrEmpty(exp) == false)
                            {
                                // Excel keeps a leading apostrophe as a text marker and does not
                                // return it in Value2. It is stripped only for the comparison, so
                                // "'0123" matches a cell already showing 0123 and no rewrite
                                // happens.
                                if (exp[0] == '\'')
                                    exp = exp.Substring(1);
                            }

                            string val = Convert.ToString(rng.Value2);
                            if (val != exp)
                            {
                                // The original value, apostrophe included, is what gets written.
                                // The range is recalculated only in automatic mode, and only after
                                // a real change.
                                rng.Value2 = value;
                                if (cal == ex.XlCalculation.xlCalculationAutomatic)
                                    rng.Calculate();
                            }
                        }
                        else
                            rng.Value2 = value;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        private string GetRangeValueImp(string rngName, string defaultValue = "")
        {
            if (string.IsNullOrEmpty(rngName)) return "";
            string result = "";
            // The default is used only when it differs from the name itself. Otherwise the result
            // starts as empty.
            if (rngName != defaultValue)
                result = defaultValue;
            try
            {
                string[] rngNames = rngName.Split(';');
                if (rngNames != null)
                {
                    if (1 < rngNames.Length)
                    {
                        result = "";
                        foreach (string rng in rngNames)
                        {
                            // A separator is added only after a non-empty result. Example: parts
                            // reading "", "x" and "y" give "x;y", not ";x;y".
                            if (string.IsNullOrEmpty(result) == false)
                                result += ";";
                            // Each part goes through GetRangeValue with the same default, not
                            // directly back into this method.
                            result += GetRangeValue(rng, defaultValue);
                        }
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            ex.Range rng0 = null;
            try
            {
                rng0 = GetNameRange(rngName);
                if (rng0 != null)
                {
                    // A 2x2 range holding a, b, c and d returns "a<@c@>b<@r@>c<@c@>d". Each cell's
                    // COM object is released right after it is read.
                    if (1 < rng0.Count)
                    {
                        ex.Range rows = rng0.Rows;
                        ex.Range cols = rng0.Columns;
                        ex.Range rvalue = null;
                        try
                        {
                            result = "";
                            for (int r = 1; r <= rows.Count; r++)
                            {
                                string str = "";
                                for (int c = 1; c <= cols.Count; c++)
                                {
                                    if (1 < c)
                                        str += "<@c@>";
                                    rvalue = (ex.Range)rng0[r, c];
                                    str += Convert.ToString(rvalue.Value);
                                    // The cell COM object is released before the next cell is
                                    // fetched.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rvalue);
                                }
                                if (1 < r)
                                    result += "<@r@>";
                                result += str;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure partway through keeps whatever rows and cells were already
                            // appended. It is traced, and rows and cols are still released.
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Trace, ex.ToString());
                        }
                        finally
                        {
                            if (rows != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(rows);
                            if (cols != null)
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(cols);
                        }
                    }
                    else
                    {
                        if (rng0.Value != null)
                        {
                            // For dates, the displayed Text is used, so the cell's number format
                            // applies. Other values go through Convert.ToString.
                            if (rng0.Value.GetType() == typeof(System.DateTime))
                                result = rng0.Text;
                            else
                                result = Convert.ToString(rng0.Value);
                        }
                    }
                }
                else
                {
                    // A name that does not resolve to a range yields the default, even when the
                    // default equals the name.
                    result = defaultValue;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            finally
            {
                if (rng0 != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rng0);
            }
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Trace, string.Format("GetRangeVAlue [{0}]=[{1}]", rngName, result));

            // An empty result falls back to a variable keyed by ':' plus the name. Example:
            // "Total" looks up ":Total".
            if(string.IsNullOrEmpty(result))
            {
                string tx = string.Format(":{0}", rngName);
                if (Property.Variables != null)
                { 
                    if(Property.Variables.ContainsKey(tx))
                        result = Property.Variables[tx].Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the SQL of the active book's dataset dsCode after BindSQLText binds it,
        /// encrypted as text when isEncrypt is set. It returns "" if the dataset is not found.
        /// </summary>
        public string GetQuery(string dsCode, bool isEncrypt)
        {
            string result = "";
            CommonAction.TryCachAction(() =>
            {
                BookModel bm = this.Activebook;
                DatasetModel dm = bm.DataSets.GetDataSet(dsCode);
                if (dm != null)
                {
                    // Binding reads from the book object, so it is held under the _xlapp lock.
                    lock (_xlapp)
                    {
                        result = BindSQLText(dm.SourceSQL, bm.BookObject, dm.MetaLayout, false, false, dm.IsNVarchar);
                    }
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Trace, string.Format("GetQuery : [{0}]", result));
                    if (isEncrypt)
                        result = MTXEncoder.Encrypt(enEncodeType.Text, result);
                }
            }, "i-MATRIX.ExcelModule");
            return result;
        }

        /// <summary>
        /// Returns the connection code of the active book's dataset dsCode, or "" if no dataset
        /// matches.
        /// </summary>
        public string GetConnectionCode(string dsCode)
        {
            string result = "";
            CommonAction.TryCachAction(() =>
            {
                BookModel bm = this.Activebook;
                DatasetModel dm = bm.DataSets.GetDataSet(dsCode);
                if (dm != null)
                    result = dm.ConnectionCode;
            }, "i-MATRIX.ExcelModule");
            return result;
        }

        /// <summary>
        /// Activates the worksheet looked up by name through the application's Worksheets. A
        /// failure is logged with the sheet name only.
        /// </summary>
        public void ActivateSheet(string sheetName)
        {
            ex.Worksheet ws = null;
            try
            {
                ws = this.ExcelApp.Worksheets[sheetName];
                if (ws != null)
                    ws.Activate();
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, string.Format("Activatesheet fail sheet name {0}", sheetName));
            }
            finally
            {
                // The worksheet COM reference is released whether or not activation succeeded.
                if (ws != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ws);
            }
        }

        /// <summary>
        /// Returns the name of the active sheet. A set ConditionPreviewSheetName is returned first,
        /// without touching Excel.
        /// </summary>
        public string GetActivateSheetName()
        {
            string result = "";
            ex.Workbook wb = null;
            ex.Worksheet ws = null;
            try    
            {
                if (!string.IsNullOrEmpty(ConditionPreviewSheetName))
                    return ConditionPreviewSheetName;
                // When the application is shared, the active workbook is accepted only if its name
                // contains this model's Cookie text. Otherwise "" is returned.
                if (Property.EnableShareApplication)
                {
                    wb = ExcelApp.ActiveWorkbook;
                    if (wb != null)
                    {
                        if (wb.Name.Contains(Property.Cookie.ToString()) == false)
                            return result;
                    }
                }
                ws = (ex.Worksheet)this.ExcelApp.ActiveSheet;
                if (ws != null)
                    result = ws.Name;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            finally
            {
                // Both references are released in finally, which also runs on the early returns
                // above.
                if (ws != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ws);
                if (wb != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wb);
            }
            return result;
        }

        /// <summary>
        /// Starts MacroCall with up to thirty arguments on a new thread and returns at once,
        /// without waiting for the macro to finish.
        /// </summary>
        public object MacroCallEx(string macroName, object param1 = null, object param2 = null, object param3 = null, object param4 = null, object param5 = null, object param6 = null, object param7 = null, object param8 = null, object param9 = null, object param10 = null, object param11 = null, object param12 = null, object param13 = null, object param14 = null, object param15 = null, object param16 = null, object param17 = null, object param18 = null, object param19 = null, object param20 = null, object param21 = null, object param22 = null, object param23 = null, object param24 = null, object param25 = null, object param26 = null, object param27 = null, object param28 = null, object param29 = null, object param30 = null)
        {
            object result = null;
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                MacroCall(macroName, param1, param2, param3, param4, param5, param6, param7, param8, param9, param10, param11, param12, param13, param14, param15, param16, param17, param18, param19, param20, param21, param22, param23, param24, param25, param26, param27, param28, param29, param30);
            });
            thread.Start();
            return result;
        }
    }
}
