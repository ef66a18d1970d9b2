/*
 * Reads, for one pivot-table value cell, the item label it falls under for a named pivot field,
 * and returns it as the activity's string result. The target cell comes from the Target argument;
 * if Target is empty, the active cell is used and stored back into Target. The cell lookup then
 * scans the cell's row items and column items for an item whose parent field has the requested
 * name.
 */
using System;
using System.Activities;
using System.ComponentModel;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    [Designer(typeof(XLPivotFieldValueDesigner))]
    public sealed class XLPivotFieldValue : XLActivityBase<string>
    {
        public InArgument<object> Target { get; set; }
        public InArgument<string> FieldName { get; set; }

        public XLPivotFieldValue()
        {
            DisplayName = LanguageManager.ActPivotFieldValue;
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }

        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                GetArguments(context);

                Range rngCell = null;
                // If Target is empty, the active cell is used and written back to Target. An
                // XLActiveCell is resolved to a range through its address; any other value is cast
                // straight to an Excel Range.
                object args = Target.Get(context);

                if (args == null)
                {
                    args = new XLActiveCell(_wfmodel.XLApp);
                    Target.Set(context, args);
                }

                if (args.GetType() == typeof(XLActiveCell)) rngCell = _wfmodel.Range(((XLActiveCell)args).Address);
                else rngCell = (Range)args;

                // If anything above throws, the error is logged and Result is left unset.
                Result.Set(context, GetPivotFieldValue(rngCell, FieldName.Get(context)));
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        /// <summary>
        /// Returns null when the cell is not a pivot value cell or no field matches. The empty
        /// catch exists because reading PivotCell on a cell outside a pivot table raises an error;
        /// pc then stays null and that case is logged.
        /// </summary>
        private string GetPivotFieldValue(Range rng, string fldname)
        {
            string result = null;
            PivotCell pc = null;

            try
            {
                try
                {
                    pc = rng.PivotCell;
                }
                catch { }

                if (pc == null) MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, "{0} is not pivot cell", new object[] { rng.get_Address() });
                else
                {
                    if (pc.PivotCellType == XlPivotCellType.xlPivotCellValue)
                    {
                        if (0 < pc.RowItems.Count)
                        {
                            // Field names are compared with case-sensitive equality. A value cell
                            // under row item "East" of field "Region" returns "East" when fldname
                            // is "Region".
                            foreach (PivotItem item in pc.RowItems)
                            {
                                if (item.Parent.Name == fldname)
                                {
                                    result = item.Value;
                                    break;
                                }
                            }
                        }

                        // Column items are searched after row items, so a match here replaces any
                        // row match.
                        if (0 < pc.ColumnItems.Count)
                        {
                            foreach (PivotItem item in pc.ColumnItems)
                            {
                                if (item.Parent.Name == fldname)
                                {
                                    result = item.Value;
                                    break;
                                }
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return result;
        }
    }
}
