/*
 * Static helpers for Excel workbooks, driven through COM interop. They collect defined names and
 * filter them by prefix, and merge named ranges into one Range. They also insert or remove a
 * captured condition picture at the top of a sheet, reconcile a BookModel's SheetModel list with
 * the workbook's worksheets, and force Excel to refresh used ranges. GetNames produces the name
 * dictionary that GetSpecialNames filters, and its result is the kind of name list GetNameRange
 * turns into a union range. The removal path of PrepareAddCondition relies on the shape name and
 * freeze-pane address that its add path wrote through the ref parameters. Exceptions are mostly
 * logged and swallowed rather than rethrown, and several methods free the COM objects they obtain
 * with Marshal.ReleaseComObject in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.ExcelModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.DesignerModule.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class BookViewModel
    {
        /// <summary>
        /// Whether a rebuild of the condition controls keeps the controls already on the sheet.
        /// </summary>
        private static bool KeepFormat;

        /// <summary>
        /// The session's property (Global.Property).
        /// </summary>
        private static MatrixProperty Property
        {
            get { return Global.Property; }
        }

        /// <summary>
        /// 해당 Excel의 Name들을 구해옴
        /// </summary>
        /// <param name="shobj"></param>
        /// <param name="currentSheetOnly"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetNames(ref Worksheet shobj, bool currentSheetOnly = true)
        {
            // Sheet-scoped names from shobj.Names are added first, then workbook names. Keys are
            // unique, so when two entries share a Name, the first one added keeps its NameLocal
            // and later ones are dropped. Any exception ends the scan, and the names gathered so
            // far are returned.
            Dictionary<string, string> tempNames = new Dictionary<string, string>();
            try
            {

                // The worksheet's Parent is cast to Workbook to reach the workbook-level Names
                // collection.
                Workbook wbobj = (Workbook)shobj.Parent;

                foreach (Name item in shobj.Names)
                {
                    if (!tempNames.ContainsKey(item.Name))
                        tempNames.Add(item.Name, item.NameLocal);
                }
                foreach (Name name in wbobj.Names)
                {

                    // Names whose RefersTo holds "#NAME?" are skipped. For the rest, a name that
                    // is not a range is skipped when currentSheetOnly is set.
                    if (name.RefersTo.ToString().IndexOf("#NAME?") < 0)
                    {
                        if (currentSheetOnly)
                        {
                            // RefersToRange throws for names that refer to constants or formulas
                            // rather than cells, so those land in the catch and are skipped. When
                            // currentSheetOnly is false, every workbook name without "#NAME?" is
                            // added.
                            try
                            {
                                if (name.RefersToRange.Parent != shobj)
                                    continue;
                            }
                            catch (System.Exception)
                            {
                                continue;
                            }
                        }
                        if (!tempNames.ContainsKey(name.Name))
                            tempNames.Add(name.Name, name.NameLocal);
                    }
                }


            }
            catch (System.Exception noNames)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, noNames.ToString());
            }
            return tempNames;
        }
        /// <summary>
        /// Defined Name 리스트를 구함
        /// </summary>
        /// <param name="names">Worksheet Name</param>
        /// <param name="type"> _v_, _d_ 유형 </param>
        /// <returns></returns>
        public static List<string> GetSpecialNames(Dictionary<string, string> names, enSpecialName type)
        {
            // A name is kept when its key, with digit runs stripped and lowered, starts with the
            // short prefix or long form chosen by type. Example: "_V_12Total" becomes "_v_total"
            // and matches Value, and "Export_Clear3" becomes "export_clear" and matches Delete.
            List<string> retNmaes = new List<string>();
            try
            {
                foreach (KeyValuePair<string, string> item in names)
                {
                    string strValue = "";
                    string strCleanValue = "";
                    // An enSpecialName value other than these three cases leaves both prefixes
                    // empty. Every string starts with the empty string, so every name is then
                    // added.
                    switch (type)
                    {
                        case enSpecialName.Value:
                            strValue = "_v_";
                            strCleanValue = "EXPORT_VALUE";
                            break;
                        case enSpecialName.Delete:
                            strValue = "_d_";
                            strCleanValue = "EXPORT_CLEAR";
                            break;
                        case enSpecialName.Condition:
                            strValue = "_c_";
                            strCleanValue = "_c_";
                            break;
                    }
                    // Removing runs of one or two digits lets numbered copies such as "_c_1" or
                    // "_c_12" reduce to the bare prefix. Longer runs are removed in pieces, so
                    // "_v_123" also becomes "_v_".
                    string v = (Regex.Replace(item.Key, "[0-9]{1,2}", "")).ToLower();
                    if (v.StartsWith(strValue.ToLower()) || v.StartsWith(strCleanValue.ToLower()))
                        retNmaes.Add(item.Key);

                    //_c_ 항목도 Value로 처리
                    if (type == enSpecialName.Value)
                    {
                        // Only a name that is exactly "_c_" once digits are removed qualifies
                        // here: "_c_1" does, "_c_x" does not. Neither starts with a Value prefix,
                        // so no name is added twice.
                        if (string.Compare(v, "_c_") == 0)
                            retNmaes.Add(item.Key);
                    }

                }
            }
            catch (System.Exception specialNameError)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, specialNameError.ToString());
            }
            return retNmaes;
        }

        /// <summary>
        /// Name Range 리스트를 구함
        /// </summary>
        /// <param name="shobj"></param>
        /// <param name="names"></param>
        /// <returns></returns>
        public static void GetNameRange(Microsoft.Office.Interop.Excel.Worksheet shobj, List<string> names, ref Microsoft.Office.Interop.Excel.Range rng)
        {
            // rng is both input and output. When it already holds a range, the named ranges are
            // unioned onto it; otherwise the first name seeds it. Example: names ["A","B"] with
            // rng null give Range["A"], then Union(Range["A"], Range["B"]). A name that does not
            // resolve on shobj throws and stops the loop, leaving rng as built so far. An empty
            // list leaves rng unchanged.
            Microsoft.Office.Interop.Excel.Application app = null;
            try
            {
                app = shobj.Application;
                foreach (string item in names)
                {
                    if (rng == null)
                        rng = shobj.Range[item];
                    else
                        rng = app.Union(rng, shobj.Range[item]);
                }
            }
            catch (System.Exception rangeError)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, rangeError.ToString());
            }
            finally
            {
                // Only the Application reference taken from shobj is released here; rng goes back
                // to the caller.
                if (app != null)
                    Marshal.ReleaseComObject(app);
            }
        }

        /// <summary>
        /// Shape 객체 삭제
        /// </summary>
        /// <param name="shape"></param>
        private static void ShapeDelete(ref Shape shape)
        {
            // A null shape is ignored. Up to ten rounds are made: each tries Delete, and on
            // failure waits 100 ms and tries once more. A round that still fails waits 50 ms
            // before the next. The first successful Delete ends the loop.
            if (shape != null)
            {
                int tryCount = 0;
                while (tryCount < 10)
                {
                    try
                    {
                        try
                        {
                            shape.Delete();
                        }
                        catch
                        {
                            System.Threading.Thread.Sleep(100);
                            shape.Delete();
                        }
                        break;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                    tryCount++;
                }
                // The COM reference is released and the caller's variable set to null whether or
                // not any Delete succeeded, so the caller must not use the shape afterwards.
                Marshal.ReleaseComObject(shape);
                shape = null;
            }
        }
        /// <summary>
        /// Sheet 조건추가시 삽입할 Creanshot를 Clipboard에 Copy함
        /// </summary>
        /// <param name="shobj">엑셀 Worksheet</param>
        /// <param name="property">Sheet Property, 캡쳐된 이미지 크기를 조정, 조건추가이후 워크시트 잠금해제를 위한 워크시트 보호상태 확인</param>
        /// <param name="isAddCondition">조건추가 상태면 true</param>
        /// <param name="freezePaneAddress">Freeze Panel을 검색해서 row,column 기준 최하단 Row에 캡쳐된 이미지를 추가하기 위함</param>
        /// <param name="strPicName">엑셀 Shape로 이미지 삽입시 사용한 shape 이름을 반환하기위함</param>
        /// <param name="captureHandle">캡쳐대상창</param>
        public static void PrepareAddCondition(ExcelViewModel vm, Microsoft.Office.Interop.Excel.Worksheet shobj, MatrixProperty property, bool isAddCondition, ref string freezePaneAddress, ref string strPicName, int captureHandle = 0, byte[] image = null)
        {
            // With isAddCondition true, the method inserts a row at the template row, places an
            // image of the condition area on the clipboard and pastes it there as a named shape.
            // With false, it deletes that shape, the print-title text box and the template row,
            // then restores freeze panes.
            Microsoft.Office.Interop.Excel.Range rngTeampateRow = null;
            Microsoft.Office.Interop.Excel.Application excelApplication = null;
            Microsoft.Office.Interop.Excel.Shapes excelShapes = null;
            Microsoft.Office.Interop.Excel.Shape excelShape = null;
            Microsoft.Office.Interop.Excel.Window window = null;
            bool applicationEventPrevious = false;
            try
            {
                if (shobj == null)
                    return;
                if (property.DisableControlImage)
                    return;
                // Nothing is done without a capture window handle, nor on a removal call when no
                // picture name was recorded.
                if (captureHandle == 0)
                    return;
                if (!isAddCondition && string.IsNullOrEmpty(strPicName))
                    return;
                WinAPI.Win32Rect mPosition = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect(new IntPtr(captureHandle), ref mPosition);

                int x = 0;
                int y = 0;
                // The whole window rectangle is the capture area by default. An empty rectangle
                // means there is nothing to capture, so the method returns before touching Excel.
                int width = mPosition.Width;
                int height = mPosition.Height;
                if (width == 0 && height == 0)
                    return;
                // Outside designer mode, the capture is a strip ConditionHeight pixels tall lying
                // just above the Excel window, as wide as that window, in captureHandle's client
                // coordinates. Example: if the Excel window's top-left maps to client point (10,
                // 200) and ConditionHeight is 40, the region is x 10, y 160, height 40.
                if (!property.IsDesignerMode)
                {
                    WinAPI.Win32Rect vmPosition = new WinAPI.Win32Rect();
                    WinAPI.GetWindowRect(new IntPtr(vm.HWndExcel), ref vmPosition);
                    WinAPI.Win32Point capturePoint = new WinAPI.Win32Point(vmPosition.Left, vmPosition.Top);
                    WinAPI.ScreenToClient(new IntPtr(captureHandle), ref capturePoint);
                    x = capturePoint.X;
                    y = capturePoint.Y - property.ConditionHeight;
                    height = property.ConditionHeight;
                    width = vmPosition.Width;
                }

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("captureHandle {0}, ConditionHeight {1}, strPicName {2}, isAddCondition {3}, freezePaneAddress {4}",
                   captureHandle, property.ConditionHeight, strPicName, isAddCondition, freezePaneAddress));


                //멀티엑셀 작업중 Addin Data변경에 의한 Excel Update 체크를 위함
                excelApplication = shobj.Application;
                // Events are switched off for the sheet edits below, and the saved value is put
                // back in the finally block.
                applicationEventPrevious = excelApplication.EnableEvents;
                excelApplication.EnableEvents = false;
                window = excelApplication.ActiveWindow;


                //열이 숨겨져 있어도 템플릿 처리될 수 있도록 한행으로 재처리
                if (!string.IsNullOrEmpty(shobj.PageSetup.PrintArea))
                    rngTeampateRow = shobj.Range[shobj.PageSetup.PrintArea].Rows[1];
                else
                    rngTeampateRow = shobj.Rows[1];
                if (isAddCondition)
                {
                    // The address recorded in freezePaneAddress is what the removal path selects
                    // before freezing again. It stays unchanged when the window was not frozen.
                    if (window.FreezePanes == true)
                    {
                        try
                        {
                            //freeze pane은 무조건 lock된 상태에서만 적용되므로 해지해줌
                            window.ScrollRow = 1;
                            window.ScrollColumn = 1;
                            Microsoft.Office.Interop.Excel.Range rng1 = excelApplication.Cells[window.ScrollRow, window.ScrollColumn];
                            freezePaneAddress = rng1.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                            window.FreezePanes = false;
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, string.Format("Freezepane unlock fail {0}", ex.ToString()));
                        }
                    }

                    // addHeight is the row height in points: ConditionHeight pixels times the
                    // GetDPBelveLia factor, divided by pixels per point. Example: ConditionHeight
                    // 40, factor 1.0 and 96/72 pixels per point give 30 points. A PrintTitleHeight
                    // of 20 pixels adds 15 points plus 1, for 46.
                    double rowHeight = property.ConditionHeight * ScreenInfo.GetDPBelveLia();
                    double addHeight = rowHeight / WinAPI.PixelsPerPointY();
                    double titleHeight = 0;
                    if (!string.IsNullOrEmpty(property.PrintTitle))
                    {
                        titleHeight = property.PrintTitleHeight / WinAPI.PixelsPerPointY();
                        addHeight = addHeight + titleHeight + 1;
                    }

                    // DisableFeature is a bit mask. When the Condition_Add bit is set, no row is
                    // inserted and the picture is pasted onto the existing template row.
                    if ((property.DisableFeature & (int)enDisableFeature.Condition_Add) == 0)
                    {
                        rngTeampateRow.EntireRow.Insert(Microsoft.Office.Interop.Excel.XlDirection.xlDown, Type.Missing);
                        // After the insert, the template range has moved down with its cells, so
                        // an Offset of -1 row reaches the newly inserted row.
                        rngTeampateRow = rngTeampateRow.Offset[-1, Type.Missing];
                        rngTeampateRow.RowHeight = addHeight;

                        //Print Area Setting
                        if (!string.IsNullOrEmpty(shobj.PageSetup.PrintArea))
                        {
                            Microsoft.Office.Interop.Excel.Range rngPrintArea = shobj.Range[shobj.PageSetup.PrintArea];
                            //print area size change
                            if (rngPrintArea.Rows.Count != shobj.Rows.Count)
                            {
                                rngPrintArea = rngPrintArea.Offset[-1, 0].Resize[rngPrintArea.Rows.Count + 1, rngPrintArea.Columns.Count];
                                shobj.PageSetup.PrintArea = rngPrintArea.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                            }
                        }
                    }
                    //print title add
                    if (!string.IsNullOrEmpty(property.PrintTitle))
                        SheetViewModel.AddTextBox(shobj, titleHeight, "iMTXPrintTitle", property.PrintTitle);
                    //캡쳐 이미지 내보내기
                    if (image != null)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "Condition Capture Mode : Element");
                        vm.CopyToClipboard(image);
                    }
                    else
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "Condition Capture Mode : WinAPI");
                        WinAPI.CaptureRegion(new IntPtr(captureHandle), x, y, width, height, true); 
                    }

                    //paste수행, printarea 내에서 수행됨
                    //5회까지 Retry
                    int tryCount = 0;
                    // Up to five paste attempts are made, 200 ms apart. If all of them throw, the
                    // code still goes on to work with whatever Selection Excel reports.
                    while (tryCount < 5)
                    {
                        try
                        {
                            shobj.Paste(rngTeampateRow,Type.Missing);
                            break;
                        }
                        catch (Exception)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("Condition Capture Paste Retry[{0}]", tryCount));
                            System.Threading.Thread.Sleep(200);
                        }
                        tryCount++;
                    }

                    // The pasted picture is Excel's Selection, so it is named and moved through
                    // late-bound property calls. Its name is "iMTXCondition_" plus TickCount
                    // modulo 500, and it is returned in strPicName. Example: a tick count of
                    // 1234567 gives "iMTXCondition_67".
                    object shapeConditoin = excelApplication.Selection;
                    if (shapeConditoin != null)
                    {
                        strPicName = string.Format("{0}_{1}", "iMTXCondition", Environment.TickCount % 500);
                        InvokeHelper.SetPropertyValue(shapeConditoin, "Name", strPicName);
                        try
                        {
                            // Top is set to titleHeight points, which puts the picture below the
                            // title text box's height, or at 0 when no title is set.
                            InvokeHelper.SetPropertyValue(shapeConditoin, "Top", titleHeight);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, string.Format("Condition top change : {0}", ex.ToString()));
                        }
                        Marshal.ReleaseComObject(shapeConditoin);
                    }
                    window.ScrollRow = 1;
                }
                else
                {
                    excelShapes = shobj.Shapes;
                    // Item throws for a missing shape. The shape is then null, and ShapeDelete
                    // does nothing.
                    try { excelShape = excelShapes.Item(strPicName); }
                    catch (System.Exception) {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "condition shape is nothing");
                        excelShape = null;                       
                    }
                    ShapeDelete(ref excelShape);
                    try { excelShape = excelShapes.Item("iMTXPrintTitle"); }
                    catch { }
                    ShapeDelete(ref excelShape);
                    // DisableFeature must have the same Condition_Add bit as in the add call,
                    // since the add path inserted a row only when that bit was clear.
                    if (rngTeampateRow != null)
                    {
                        if ((property.DisableFeature & (int)enDisableFeature.Condition_Add) == 0)
                        {
                            rngTeampateRow.EntireRow.Delete(Type.Missing);
                        }
                    }

                    // Freeze panes are restored by selecting the recorded cell and freezing at it.
                    // An empty address means the sheet was not frozen when the condition was
                    // added.
                    if (!string.IsNullOrEmpty(freezePaneAddress))
                    {
                        try
                        {
                            //lock되어 있으면 FreezPane이 활성화되지 않음
                            shobj.Range[freezePaneAddress, Type.Missing].Select();
                            window.FreezePanes = true;
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, string.Format("Freezepane unlock fail {0}", ex.ToString()));
                        }
                    }
                    window.ScrollRow = 1;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
            finally
            {
                // References are released in reverse order of acquisition. EnableEvents is
                // restored before the Application reference itself is released.
                if (excelShape != null) Marshal.ReleaseComObject(excelShape);
                if (excelShapes != null) Marshal.ReleaseComObject(excelShapes);
                if (rngTeampateRow != null) Marshal.ReleaseComObject(rngTeampateRow);
                if (window != null) Marshal.ReleaseComObject(window);
                if (excelApplication != null)
                {
                    excelApplication.EnableEvents = applicationEventPrevious;
                    Marshal.ReleaseComObject(excelApplication);
                }
            }
        }

        /// <summary>
        /// Excel Sheet와 WorkFlow의 Sheet들을 동기화시킴
        /// </summary>
        /// <param name="wb"></param>
        public static void SyncSheetObjects(BookModel wb)
        {
            // Works as mark and sweep. Every SheetModel is first marked unsynced. Each worksheet
            // that wb.Sheets maps to a model marks that model synced and copies in its current
            // name and parent. Models still unsynced are then removed, and worksheets with no
            // model are left alone.
            Sheets excelSheets = null;
            Workbook workbook = null;
            try
            {
                workbook = wb.BookObject;
                foreach (SheetModel rSheet in wb.Sheets)
                    rSheet.Synced = false;

                excelSheets = workbook.Worksheets;
                for (int iCount = 1; iCount <= excelSheets.Count; iCount++)
                {
                    Worksheet xlRow = (Worksheet)excelSheets[iCount];
                    // A null result is treated as a worksheet with no model.
                    SheetModel rSheet = wb.Sheets[xlRow];
                    if (rSheet != null)
                    {
                        rSheet.Name = xlRow.Name;
                        rSheet.Parent = wb;
                        rSheet.Synced = true;
                    }
                }
                // Removals go through a separate list because wb.Sheets is being enumerated.
                // Exceptions are swallowed without logging, and one thrown before this point
                // leaves the collection unpruned.
                List<SheetModel> removeRows = new List<SheetModel>();
                foreach (SheetModel rSheet in wb.Sheets)
                {
                    if (rSheet.Synced == false)
                        removeRows.Add(rSheet);
                }
                foreach (SheetModel rSheet in removeRows)
                    wb.Sheets.Remove(rSheet);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (excelSheets != null)
                    Marshal.ReleaseComObject(excelSheets);
            }
        }
        /// <summary>
        /// 엑셀 파일에 Indirect 잘못된 이상현상으로 실제 Sheet에 포함되지 않은 Used range count가 이상할 경우가 발생,
        /// 강제로 UsedRange 쿼리를 발생시켜 Excel 의 Used range count를 update 시킴
        /// </summary>
        public static void UpdateUsedRange(Workbook wbobj)
        {
            Microsoft.Office.Interop.Excel.Range usedRange = null;
            try
            {
                // For each sheet of type xlWorksheet, the UsedRange is fetched and its row count
                // read only to make Excel evaluate the range. The range and the sheet are released
                // within the same iteration.
                foreach (Worksheet shobj in wbobj.Worksheets)
                {
                    if (shobj.Type == XlSheetType.xlWorksheet)
                    {
                        usedRange = shobj.UsedRange;
                        int xlRows = usedRange.Rows.Count;
                    }
                    if (usedRange != null)
                    {
                        Marshal.ReleaseComObject(usedRange);
                        usedRange = null;
                    }
                    if (shobj != null)
                        Marshal.ReleaseComObject(shobj);
                }
            }
            catch (System.Exception sheetEWror)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, sheetEWror.ToString());
            }
            finally
            {
                // Frees a UsedRange fetched just before an exception skipped the in-loop release.
                if (usedRange != null)
                    Marshal.ReleaseComObject(usedRange);
            }
        }
    }
}
