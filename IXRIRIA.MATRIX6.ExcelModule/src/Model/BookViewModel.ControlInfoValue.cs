/*
 * Writes one control's settings into one row of an Excel sheet, finding each column by adding an
 * offset from the header dictionary to the row's first cell. On a first write it fills the row's
 * columns from the control item. On an update it appends the control's target name to a
 * semicolon-separated list and only fills cells that are still empty. Both paths then write the
 * default value into the init cell, control type and selection type, and exceptions are logged
 * rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class BookViewModel
    {
        /// <summary>
        /// Each header key looked up must exist except CheckNotNull, which is checked first; a
        /// missing key throws, is caught and logged, and leaves the row partly written.
        /// </summary>
        private static void SetControlInfoValue(Microsoft.Office.Interop.Excel.Range rng, MetaControlItem ctlItem, Dictionary<string, object> headers, bool isUpdate = false)
        {
            Microsoft.Office.Interop.Excel.Range rngInit = null;
            Microsoft.Office.Interop.Excel.Range rngLinked = null;

            string sInitValue = "";
            try
            {
                if (isUpdate == false)
                {
                    rng.Value2 = ctlItem.TargetName;    //Target Object 이름.
                    // Type.Missing as the row offset keeps the same row, so only the column moves
                    // by the header's offset.
                    rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Name.ToString()]).Value2 = ctlItem.Name;
                    rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Description.ToString()]).Value2 = ctlItem.Description;
                    rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Width.ToString()]).Value2 = ctlItem.Width;
                    // The linked cell is kept so the default value below can be written into it
                    // without a second lookup.
                    rngLinked = rng.get_Offset(Type.Missing, headers[enControlInfoColumn.LinkedCell.ToString()]);
                    AddName(ctlItem.LinkedCell, rngLinked);
                    rng.get_Offset(Type.Missing, headers[enControlInfoColumn.DataSource.ToString()]).Value2 = ctlItem.DataSource;
                    // RefreshType is written only for Combo, List and SearchField controls; other
                    // types leave that cell as it was.
                    if (ctlItem.ControlType == enControlType.Combo || ctlItem.ControlType == enControlType.List || ctlItem.ControlType == enControlType.SearchField)
                        rng.get_Offset(Type.Missing, headers[enControlInfoColumn.RefreshType.ToString()]).Value2 = ctlItem.RefreshType.ToString();

                    // CheckNotNull is an optional column; when present it is set to "Y" whatever
                    // the control item holds.
                    if (headers.ContainsKey(enControlInfoColumn.CheckNotNull.ToString()) == true)
                        rng.get_Offset(Type.Missing, headers[enControlInfoColumn.CheckNotNull.ToString()]).Value2 = "Y";

                    rng.get_Offset(Type.Missing, headers[enControlInfoColumn.AfterRefresh.ToString()]).Value2 = ctlItem.AfterRefresh;
                    rng.get_Offset(Type.Missing, headers[enControlInfoColumn.RefControls.ToString()]).Value2 = ctlItem.RefControls;
                }
                else
                {
                    // The cell lists targets separated by ';'. With "A;B" and TargetName "b", the
                    // case-insensitive match leaves it unchanged; with "C" it becomes "A;B;C"; an
                    // empty cell becomes "C" with no leading separator.
                    String oldValue = (rng.Value2 == null) ? "" : rng.Value2.ToString();
                    String[] targetNames = oldValue.Split(';');
                    bool isFind = false;
                    foreach (String targetName in targetNames)
                    {
                        if (string.Compare(targetName, ctlItem.TargetName, true) == 0)
                        {
                            isFind = true;
                            break;
                        }
                    }

                    if (isFind == false)
                    {
                        if (string.IsNullOrEmpty(oldValue) == false)
                            oldValue += ";";

                        oldValue += ctlItem.TargetName;
                        rng.Value2 = oldValue;
                    }
                    // Update mode keeps existing values and only fills null cells; the linked
                    // cell's name, AfterRefresh and RefControls are not touched here.
                    if (rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Name.ToString()]).Value2 == null)
                    {
                        rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Name.ToString()]).Value2 = ctlItem.Name;
                    }
                    if (rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Description.ToString()]).Value2 == null)
                    {
                        rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Description.ToString()]).Value2 = ctlItem.Description;
                    }
                    if (rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Width.ToString()]).Value2 == null)
                    {
                        rng.get_Offset(Type.Missing, headers[enControlInfoColumn.Width.ToString()]).Value2 = ctlItem.Width;
                    }
                    if (rng.get_Offset(Type.Missing, headers[enControlInfoColumn.DataSource.ToString()]).Value2 == null)
                    {
                        rng.get_Offset(Type.Missing, headers[enControlInfoColumn.DataSource.ToString()]).Value2 = ctlItem.DataSource;
                    }
                    if (rng.get_Offset(Type.Missing, headers[enControlInfoColumn.RefreshType.ToString()]).Value2 == null)
                    {
                        if (ctlItem.ControlType == enControlType.Combo || ctlItem.ControlType == enControlType.List || ctlItem.ControlType == enControlType.SearchField)
                            rng.get_Offset(Type.Missing, headers[enControlInfoColumn.RefreshType.ToString()]).Value2 = ctlItem.RefreshType.ToString();
                    }

                    if (headers.ContainsKey(enControlInfoColumn.CheckNotNull.ToString()) == true)
                    {
                        if (rng.get_Offset(Type.Missing, headers[enControlInfoColumn.CheckNotNull.ToString()]).Value2 == null)
                            rng.get_Offset(Type.Missing, headers[enControlInfoColumn.CheckNotNull.ToString()]).Value2 = "Y";
                    }
                }

                // The leading apostrophe makes Excel store the default value as text; a null or
                // empty DefaultValue still yields "'", and the init cell is overwritten on every
                // call.
                sInitValue = String.Format("'{0}", ctlItem.DefaultValue);
                rngInit = rng.get_Offset(Type.Missing, headers[enControlInfoColumn.InitCell.ToString()]);
                AddName(ctlItem.InitCell, rngInit);
                rngInit.Value2 = sInitValue;

                if (string.IsNullOrEmpty(ctlItem.DefaultValue) == false)
                {
                    // In update mode rngLinked was never set, so the linked cell is looked up
                    // here.
                    if (rngLinked == null)
                        rngLinked = rng.get_Offset(Type.Missing, headers[enControlInfoColumn.LinkedCell.ToString()]);

                    if (rngLinked != null)
                        rngLinked.Value2 = sInitValue;
                }

                // Control type and selection type are written in both modes, replacing any earlier
                // values.
                rng.get_Offset(Type.Missing, headers[enControlInfoColumn.ControlType.ToString()]).Value2 = ctlItem.ControlType.ToString();
                rng.get_Offset(Type.Missing, headers[enControlInfoColumn.MultiSelect.ToString()]).Value2 = ctlItem.ControlSelectType.ToString();
                if (string.IsNullOrEmpty(ctlItem.FormatString) == false)
                    rng.get_Offset(Type.Missing, headers[enControlInfoColumn.FormatString.ToString()]).Value2 = ctlItem.FormatString.ToString();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                // The caller's range is released here, so the caller must not use it after this
                // call.
                if (rng != null) Marshal.ReleaseComObject(rng);
            }
        }
    }
}
