/*
 * Removes filter items whose linked cell values are empty from a copy of a layout, finds named
 * ranges, reads and sets pivot field items through Excel COM, runs datasets one by one, and
 * serializes range reads. Filter pruning takes two passes. GetRemoveFilterChilds walks the tree
 * recursively and collects the children to drop, grouped by parent. GetRemoveFilterLayoutHTML5
 * then detaches them. Last, RemoveMetaFilterOperatorItem removes FilterButton nodes left with no
 * children, starting from the first filter item that remains. The COM objects each method obtains
 * are released in its finally block, and errors are mostly logged instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Works on a deep clone, so the caller's layout is never changed. If an exception occurs,
        /// it is logged and the clone is returned in whatever state the removal had reached.
        /// </summary>
        MetaLayoutArgs GetRemoveFilterLayoutHTML5(MetaLayoutArgs arg)
        {
            var layout = arg.DeepClone();
            try
            {
                // Keyed by the parent item, with the children to detach from it as the value.
                // Collecting first and removing afterwards means no Childs collection is changed
                // while the recursive walk is still enumerating it.
                var items = new Dictionary<MetaItemBase, MetaItemCollection>();
                foreach (var i in layout.AllFilterItems)
                {
                    GetRemoveFilterChilds(i, items);
                }

                var removeitems = new MetaItemCollection();
                foreach (var i in items)
                {
                    // Each child is taken out of three places: its parent's Childs, FilterItems
                    // and AllFilterItems. Removing it from only one would leave it in the others.
                    foreach (var j in i.Value)
                    {
                        i.Key.Childs.Remove(j);
                        layout.FilterItems.Remove(j);
                        layout.AllFilterItems.Remove(j);
                    }
                }
                // Only the first remaining filter item is pruned of empty FilterButton groups, and
                // only when any filter item is left.
                if (0 < layout.AllFilterItems.Count)
                    RemoveMetaFilterOperatorItem(ref layout, layout.AllFilterItems[0]);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return layout;
        }

        /// <summary>
        /// Depth-first walk over item's subtree. FilterButton children are never queued themselves,
        /// but their subtrees are still visited. Each other child's AutoRemoveQueryLine is read and
        /// then reset to false, so the flag acts once on this layout copy.
        /// </summary>
        void GetRemoveFilterChilds(MetaItemBase item, Dictionary<MetaItemBase, MetaItemCollection> removeitems)
        {
            try
            {
                foreach (var i in item.Childs)
                {
                    if (i.Type != enMetaItemType.FilterButton)
                    {
                        bool autoRemove = i.AutoRemoveQueryLine;
                        i.AutoRemoveQueryLine = false;
                        if (autoRemove)
                        {
                            // Children with a BlankOrAll or BlankOrEqual operator, or a
                            // LayerFilter type, are always kept. The continue also skips the
                            // recursive call below, so their descendants are neither checked nor
                            // reset.
                            if ((i.Operator == enOperator.BlankOrAll || i.Operator == enOperator.BlankOrEqual)
                                    || (i.FilterType == enFilterType.LayerFilter)
                            )
                            {
                                continue;
                            }

                            // A range that is missing or blank yields the "" default, so it counts
                            // as empty. For example, an auto-remove child whose variable cell is
                            // blank is queued under its current parent.
                            string result = GetRangeValue(MetaItemBase.GetVariableName(i), "");

                            if (string.IsNullOrEmpty(result) )
                            {
                                // The parent's collection is created lazily on the first child
                                // queued for it.
                                if (removeitems.ContainsKey(item) == false)
                                    removeitems.Add(item, new MetaItemCollection());

                                removeitems[item].Add(i,false);
                            }
                        }
                    }
                    GetRemoveFilterChilds(i, removeitems);
                }
            }

            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Works bottom-up. Nested FilterButton children are pruned first, and any that end up with
        /// no children are dropped from both layout lists. They are removed from item.Childs only
        /// after the loop, so the collection is not changed while it is enumerated. Example: if
        /// step one removed the only child of a button, that button is dropped; if item is then
        /// empty, item is removed from the layout lists as well.
        /// </summary>
        void RemoveMetaFilterOperatorItem(ref MetaLayoutArgs layout, MetaItemBase item)
        {
            var removeitems = new MetaItemCollection();
            foreach (var i in item.Childs)
            {
                if (i.Type == enMetaItemType.FilterButton)
                {
                    if (0 < i.Childs.Count)
                        RemoveMetaFilterOperatorItem(ref layout, i);

                    if (i.Childs.Count <= 0)
                    {
                        layout.AllFilterItems.Remove(i);
                        layout.FilterItems.Remove(i);
                        removeitems.Add(i,false);
                    }
                }
            }

            foreach (var i in removeitems)
            {
                item.Childs.Remove(i);
            }

            // Here item is taken out of the layout lists only. The recursive caller takes it out
            // of its parent's Childs through its own removeitems list.
            if (item.Childs.Count <= 0)
            {
                layout.AllFilterItems.Remove(item);
                layout.FilterItems.Remove(item);
            }
        }


        #region BelveLiaViewModel 멤버

        /// <summary>
        /// The command is compared without regard to case. Only "back" and "sort" do anything, and
        /// both act on the active worksheet; any other command is ignored. The returned string is
        /// never assigned, so it is always empty.
        /// </summary>
        public string ExecuteCommand(string command, string param)
        {
            var result = "";
            try
            {
                if (command.ToLower() == "back")
                {
                    SheetViewModel.SheetBack((Excel.Worksheet)_xlapp.ActiveSheet);
                }
                else if (command.ToLower() == "sort")
                {
                    SheetViewModel.SheetSort((Excel.Worksheet)_xlapp.ActiveSheet, "B3");
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Lookup order: names on the active sheet, then names on the workbook, then, if rngName
        /// contains '!', the text is read as an address through Application.Range. Every failure is
        /// swallowed and gives null. The Names, Name and workbook COM objects are released here;
        /// the returned Range belongs to the caller.
        /// </summary>
        public Excel.Range GetNameRange(string rngName)
        {
            Excel.Workbook wb = this.ExcelApp.ActiveWorkbook;
            object ws = this.ExcelApp.ActiveSheet;
            Excel.Names rngnames = null;
            Excel.Name rngname = null;
            Excel.Range r = null;

            try
            {
                try
                {
                    // ActiveSheet is typed as object, so its Names and Item are reached by late
                    // binding through InvokeHelper. Names.Item throws when the name does not
                    // exist, and the empty catch turns that into a null rngname.
                    rngnames = (Excel.Names)InvokeHelper.GetPropertyValue(ws, "Names");
                    rngname = (Excel.Name)InvokeHelper.InvokeMethod(rngnames, "Item", rngName);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    if (rngnames != null) Marshal.ReleaseComObject(rngnames);
                }

                // The workbook-level names are searched only when the sheet-level lookup found
                // nothing or threw.
                if (rngname == null)
                {
                    try
                    {
                        rngnames = (Excel.Names)InvokeHelper.GetPropertyValue(wb, "Names");
                        rngname = (Excel.Name)InvokeHelper.InvokeMethod(rngnames, "Item", rngName);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (rngnames != null) Marshal.ReleaseComObject(rngnames);
                    }
                }

                if (rngname == null)
                {
                    // For example, "Sheet1!A1" is resolved as an address, while an unknown name
                    // with no '!' returns null.
                    if (0 <= rngName.IndexOf('!'))
                        r = (Excel.Range)InvokeHelper.GetPropertyValue(this._xlapp, "Range", rngName);
                }
                else
                {
                    if (rngname != null)
                    {
                        r = (Excel.Range)InvokeHelper.GetPropertyValue(rngname, "RefersToRange");
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (rngname != null) Marshal.ReleaseComObject(rngname);
                if (wb != null) Marshal.ReleaseComObject(wb);
            }

            return r;
        }

        #endregion

        #region PivotField

        public string GetPivotFieldItems(string fieldName, bool checkedValueOnly = false)
        {
            StringBuilder sb = new StringBuilder();
            Excel.PivotField pivotField = null;
            Excel.PivotItems pivotitems = null;
            Excel.PivotItem pivotitem = null;
            try
            {
                pivotField = BookViewModel.GetPivotField(this.ExcelApp.ActiveWorkbook, fieldName);
                if (pivotField != null)
                {
                    pivotitems = (Excel.PivotItems)pivotField.PivotItems(Type.Missing);
                    for (int i = 1; i <= pivotitems.Count; i++)
                    {
                        pivotitem = (Excel.PivotItem)pivotitems.Item(i);
                        if (checkedValueOnly)
                        {
                            if (pivotitem.Visible == false)
                            {
                                continue;
                            }
                        }

                        // The separator goes only between values, never before the first one.
                        if (0 < sb.Length)
                            sb.Append("<@r@>");

                        sb.Append(pivotitem.Value);
                    }
                }
            }
            catch (Exception ex) 
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                if (pivotField != null) Marshal.ReleaseComObject(pivotField);
                if (pivotitems != null) Marshal.ReleaseComObject(pivotitems);
                if (pivotitem != null) Marshal.ReleaseComObject(pivotitem);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses the same traversal as the string overload but appends to the caller's list. The
        /// list is not cleared first, so values add to whatever it already holds.
        /// </summary>
        public void GetPivotFieldItems(string fieldName, List<string> result, bool checkedValueOnly = false)
        {
            Excel.PivotField pivotField = null;
            Excel.PivotItems pivotitems = null;
            Excel.PivotItem pivotitem = null;
            try
            {
                pivotField = BookViewModel.GetPivotField(this.ExcelApp.ActiveWorkbook, fieldName);
                if (pivotField != null)
                {
                    pivotitems = (Excel.PivotItems)pivotField.PivotItems(Type.Missing); 
                    for (int i = 1; i <= pivotitems.Count; i++)
                    {
                        pivotitem = (Excel.PivotItem)pivotitems.Item(i);
                        if (checkedValueOnly)
                        {
                            if (pivotitem.Visible == false)
                            {
                                continue;
                            }
                        }
                        result.Add(pivotitem.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                if (pivotField != null) Marshal.ReleaseComObject(pivotField);
                if (pivotitems != null) Marshal.ReleaseComObject(pivotitems);
                if (pivotitem != null) Marshal.ReleaseComObject(pivotitem);
            }
        }

        public void SetPivotFieldItem(string fieldName, object value)
        {
            Excel.PivotField pivotField = null;
            Excel.PivotItems pivotitems = null;
            Excel.PivotItem pivotitem = null;
            bool setString = false;

            // The enabled state is taken before AppSetting(false, true), so that the finally block
            // knows whether to switch settings back on.
            bool isEnable = _isAppEnable;
            try
            {
                pivotField = BookViewModel.GetPivotField(this.ExcelApp.ActiveWorkbook, fieldName);
                this.AppSetting(false, true);
                if (pivotField != null)
                {
                    if (0 <= value.ToString().ToLower().IndexOf("<@e@>"))
                    {
                        setString = true;
                        value = "(All)";
                    }
                    Dictionary<string, string> setvalues = null;
                    // The test is 0 < IndexOf, so a ';' in the first position does not start list
                    // mode.
                    if (0 < value.ToString().IndexOf(";"))
                    {
                        setvalues = new Dictionary<string, string>();
                        var values = value.ToString().Split(';');
                        foreach (var i in values)
                            setvalues.Add(i, i);
                    }

                    pivotitems = (Excel.PivotItems)pivotField.PivotItems(Type.Missing); 
                    try
                    {
                        if (setvalues != null)
                        {
                            for (int i = 1; i <= pivotitems.Count; i++)
                            {
                                pivotitem = (Excel.PivotItem)pivotitems.Item(i);
                                if (setvalues.ContainsKey(pivotitem.Value))
                                    pivotitem.Visible = true; 
                                else
                                    pivotitem.Visible = false; 
                            }
                        }
                        else
                        {
                            // Item(value) throws for a value that is not an item of the field. The
                            // silent inner catch then skips the CurrentPage assignment, so an
                            // unknown value leaves the page unchanged. "(All)" is not looked up as
                            // an item.
                            if (setString == false)
                                pivotitem = (Excel.PivotItem)pivotitems.Item(value); 
                            pivotField.CurrentPage = value; 
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                // Settings are switched back on only if they were on at entry, so a caller that
                // had already switched them off keeps them off.
                if (isEnable)
                    this.AppSetting(true, true);

                if (pivotField != null) Marshal.ReleaseComObject(pivotField);
                if (pivotitems != null) Marshal.ReleaseComObject(pivotitems);
                if (pivotitem != null) Marshal.ReleaseComObject(pivotitem);
            }
        }
        #endregion

        #region ExecuteDataset
        
        /// <summary>
        /// Runs the entries in the order of the list, checking _isCancel before each one. A cancel
        /// raised during one entry stops the next entries from starting but does not stop the one
        /// that is running.
        /// </summary>
        public void ExecuteDataset(ExecuteArgs args)
        {
            var i = 0;
            foreach (var d in args.ExecuteList)
            {
                if (_isCancel)
                {
                    break;
                }
                 
                this.ExecuteDataset(args, d.Value);
                i++;
            }
        }
        
        public void Calculate()
        {
            try
            {
                // Application.Calculate recalculates every open workbook, not only the active one.
                // Failures are logged and not thrown.
                this.ExcelApp.Calculate();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #endregion

        #region Values
        public string GetRangeValue(string rngName, string defaultValue = "")
        {
            // All calls that share _getRangeLock run one at a time, so concurrent readers never
            // enter GetRangeValueImp together.
            lock (_getRangeLock)
            {
                return GetRangeValueImp(rngName, defaultValue);
            }
        }
        #endregion
    }
}
