/*
 * Lays out form controls and records them as rows of an Excel control-info table.
 * CalcControlPosition reads margin and size settings into MetaControlItem's static defaults, then
 * places the items left to right and wraps to a new row when the next pair would pass the panel
 * width. GetControlInfoHeader maps each header text right of the "_basepoint_" cell to its column
 * offset; CreateControlInfo then lists the rows already below that cell and passes each control to
 * AddControl with that map. AddControl picks an existing or new row, inserting one for paired "to"
 * controls, and recurses for them; GetControlIndex finds existing rows by the name suffix. AddName
 * and GetName create, update and read workbook-level names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class BookViewModel
    {
        /// <summary>
        /// 컨트롤 위치를 계산하는 함수
        /// </summary>
        private static void CalcControlPosition(List<MetaControlItem> items, bool clearBefore)
        {
            // Fallback values used when the settings cannot be parsed; assignments made before a
            // parse failure still stay in force.
            int panelWidth = 1024;
            int left = 10;
            int top = 10;
            int width = MetaControlItem.DefaultWidth;
            try
            {
                // These calls overwrite the static MetaControlItem defaults, so the new sizes and
                // margins also apply to every later caller, not just to this layout pass.
                var controlMargin = Util.ParseParam(Property.ControlMargin);
                var controlSize = Util.ParseParam(Property.ControlSize);
                MetaControlItem.DefaultWidth = controlSize.GetValue("width", MetaControlItem.DefaultWidth);
                MetaControlItem.DefaultHeight = controlSize.GetValue("height", MetaControlItem.DefaultHeight);
                panelWidth = controlSize.GetValue("panelwidth", 1024);
                width = controlSize.GetValue("lablewidth", width);
                left = controlMargin.GetValue("left", left);
                top = controlMargin.GetValue("top", top);
                MetaControlItem.DefaultMarginLeft = controlMargin.GetValue("marginleft", MetaControlItem.DefaultMarginLeft);
                MetaControlItem.DefaultMarginTop = controlMargin.GetValue("margintop", MetaControlItem.DefaultMarginTop);
                MetaControlItem.DefaultMarginLabel = controlMargin.GetValue("marginlable", MetaControlItem.DefaultMarginLabel);
            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString()); }
            // xx and yy form the placement cursor; cls counts the wrapped rows, so the row top is
            // always top plus cls times (height + margin-top).
            int xx = left;
            int yy = top;
            int w = MetaControlItem.DefaultWidth;
            int h = MetaControlItem.DefaultHeight;
            int cls = 0;
            MetaControlItem old = null;
            for (int i = 0; i < items.Count; i++)
            {
                w = MetaControlItem.DefaultWidth;
                h = MetaControlItem.DefaultHeight;
                MetaControlItem item = items[i];
                // The cursor moves to the right edge of the previous control plus a gap (the label
                // gap after a label). For example, with old.Left 10, old.Width 100 and a left
                // margin of 5, xx becomes 115. A previous control with zero width leaves xx where
                // it was, so the next control takes the hidden one's spot.
                if (old != null && 0 < Convert.ToInt32(old.Width))
                {
                    xx = Convert.ToInt32(old.Left) + Convert.ToInt32(old.Width);
                    if (old.ControlType == enControlType.Label) xx += MetaControlItem.DefaultMarginLabel;
                    else xx += MetaControlItem.DefaultMarginLeft;
                }
                // The wrap test uses the width of this item plus the next one, so the last item is
                // never moved to a new row. For example, with xx 115, a pair width of 950 and a
                // panel width of 1024, the total 1065 exceeds 1024, so xx returns to left and yy
                // drops one row.
                if (i < items.Count - 1)
                {
                    int nw = xx + GetControlTotalWidth(item, items[i + 1]);
                    if (panelWidth < nw)
                    {
                        xx = left;
                        cls++;
                        yy = top + (cls * (MetaControlItem.DefaultHeight + MetaControlItem.DefaultMarginTop));
                    }
                }
                // File and folder pickers get two control widths plus a margin and the "to" label
                // width when they have a paired ToControl, and zero width otherwise. Labels take
                // the configured label width.
                if (item.ControlSelectType == enControlSelectType.FileOpenRef || item.ControlSelectType == enControlSelectType.PhysicalFileOpenRef || item.ControlSelectType == enControlSelectType.FileOpenDir || item.ControlSelectType == enControlSelectType.SingleFileOpenDir)
                {
                    if (item.ToControl != null) w = (MetaControlItem.DefaultWidth * 2) + MetaControlItem.DefaultMarginLeft + MetaControlItem.DefaultToLableWidth;
                    else w = 0;
                }
                else if (item.ControlType == enControlType.Label) w = width;
                // For items being updated without clearing, only values that are zero or negative
                // are filled in. Otherwise position and height are always overwritten, while a
                // positive existing width is kept.
                if (!clearBefore && item.IsUpdate)
                {
                    if (0 >= Convert.ToInt32(item.Left)) item.Left = Convert.ToString(xx);
                    if (0 >= Convert.ToInt32(item.Top)) item.Top = Convert.ToString(yy);
                    if (0 >= Convert.ToInt32(item.Width)) item.Width = Convert.ToString(w);
                    if (0 >= Convert.ToInt32(item.Height)) item.Height = Convert.ToString(h);
                }
                else
                {
                    item.Left = Convert.ToString(xx);
                    item.Top = Convert.ToString(yy);
                    if (0 >= Convert.ToInt32(item.Width)) item.Width = Convert.ToString(w);
                    item.Height = Convert.ToString(h);
                }
                // An item without a target name is given zero width so it is not shown on the
                // form, and the next item reuses its x position.
                if (string.IsNullOrEmpty(item.TargetName)) item.Width = Convert.ToString(0);//폼 표시여부 체크
                old = item;
            }
        }

        private static void GetControlInfoHeader(ref Microsoft.Office.Interop.Excel.Worksheet sh, ref Dictionary<string, object> headers)
        {
            Microsoft.Office.Interop.Excel.Range rng = null;
            Microsoft.Office.Interop.Excel.Range item = null;
            try
            {
                //basepoint에는 속성 정보 header가 제공됨.
                rng = sh.Range["_basepoint_"];
                // The caller's dictionary is replaced, so the caller gets a new map even if
                // reading stops early.
                headers = new Dictionary<string, object>();
                // The base cell's own header maps to Type.Missing, so passing that value as the
                // column offset reads the base column itself.
                headers.Add((string)rng.Value2, System.Type.Missing);
                int i = 1;
                while (true)
                {
                    item = rng.get_Offset(System.Type.Missing, i);
                    string value = Convert.ToString(item.Value2);
                    if (string.IsNullOrEmpty(value))
                    {
                        break;
                    }
                    // A duplicate header text makes Add throw; the exception is logged and only
                    // the headers read so far remain.
                    headers.Add(value, i);
                    i++;
                    Marshal.ReleaseComObject(item);
                    item = null;
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString()); }
            finally
            {
                if (rng != null) Marshal.ReleaseComObject(rng);
                // This releases the empty cell that ended the loop, or the cell being read when an
                // exception occurred.
                if (item != null) Marshal.ReleaseComObject(item);
            }
        }

        private static void CreateControlInfo(int ctlVersion, ref Microsoft.Office.Interop.Excel.Worksheet sh, List<MetaControlItem> controls, Dictionary<string, object> headers)
        {
            Microsoft.Office.Interop.Excel.Range rng = null;
            Microsoft.Office.Interop.Excel.Range item = null;
            Microsoft.Office.Interop.Excel.Workbook wbobj = null;
            Dictionary<string, Microsoft.Office.Interop.Excel.Range> ctlNames = null;
            try
            {
                // The parent workbook is needed so AddControl can look up defined names across the
                // whole book.
                wbobj = sh.Parent;
                //basepoint에는 속성 정보 header가 제공됨.
                rng = sh.Range["_basepoint_"];
                ctlNames = new Dictionary<string, Microsoft.Office.Interop.Excel.Range>();
                int i = 1;
                while (true)
                {
                    // Rows below the base cell are scanned until the ControlType column is empty.
                    // The ControlName column value is the key for each listed row.
                    item = rng.get_Offset(i);
                    string value = Convert.ToString(item.get_Offset(System.Type.Missing, headers[enControlInfoColumn.ControlType.ToString()]).Value2);
                    if (string.IsNullOrEmpty(value))
                    {
                        break;
                    }
                    var nRng = item.get_Offset(System.Type.Missing, headers[enControlInfoColumn.ControlName.ToString()]);
                    string cnm = Convert.ToString(nRng.Value);
                    // Only the first row found for a repeated control name is recorded.
                    if (!ctlNames.ContainsKey(cnm)) ctlNames.Add(cnm, item);
                    i++;
                }
                // After the scan, item is the first empty row under the table, and all row offsets
                // in AddControl are counted from it. Existing rows give negative offsets, and new
                // controls take offsets 0, 1, 2 through the shared idx.
                int idx = 0;
                foreach (MetaControlItem ctl in controls)
                {
                    // With KeepFormat set, controls already listed in the table are left
                    // untouched.
                    if (KeepFormat && ctlNames.ContainsKey(ctl.Name)) continue;
                    AddControl(ctlVersion, ref wbobj, ref sh, ref item, ref idx, ctl, headers, ctlNames);
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString()); }
            finally
            {
                if ( null != wbobj ) Marshal.ReleaseComObject(wbobj);
                if (rng != null) Marshal.ReleaseComObject(rng);
                if (item != null) Marshal.ReleaseComObject(item);
                if (null != ctlNames)
                {
                    foreach (var vr in ctlNames)
                    {
                        if (vr.Value != null) Marshal.ReleaseComObject(vr.Value);
                    }
                    ctlNames.Clear();
                }
            }
        }

        private static int GetControlIndex(MetaControlItem ctl, Dictionary<string, Microsoft.Office.Interop.Excel.Range> ctlNames)
        {
            int ret = -1;
            // The search looks for "vs_" first and uses "vn_" only when there is no "vs_". The
            // marker must come after at least one character, because a name that starts with it
            // gives -1.
            string ctlName = ctl.Name.ToLower();
            int first = ctlName.IndexOf("vs_");
            if (first < 0) first = ctlName.IndexOf("vn_");
            if (0 < first)
            {
                string v1 = ctl.Name.Substring(first);
                foreach (var vv in ctlNames)
                {
                    if (vv.Key.Length < v1.Length) continue;
                    // The suffix from the marker onward, in its original case, must match the end
                    // of a table key exactly. For example, "lbl_vs_Date" matches the key
                    // "ctl_vs_Date" by its suffix "vs_Date".
                    if (vv.Key.Substring(vv.Key.Length - v1.Length) == v1)
                    {
                        // Range-end controls take the first suffix match. Otherwise labels need a
                        // key starting with "lbl" and other controls need a key starting with
                        // "ctl_".
                        if (0 < ctl.VarialbeName.ToLower().IndexOf("_to"))
                        {
                            ret = vv.Value.Row;
                            break;
                        }
                        else
                        {
                            if (ctl.ControlType == enControlType.Label)
                            {
                                if (vv.Key.ToLower().Substring(0,3) == "lbl")
                                {
                                    ret = vv.Value.Row;
                                    break;
                                }
                            }
                            else
                            {
                                if (vv.Key.ToLower().Substring(0, 4) == "ctl_")
                                {
                                    ret = vv.Value.Row;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // The result is an absolute worksheet row, or -1 when nothing matched, so callers
            // subtract rngInfo.Row to get an offset.
            return ret;
        }

        private static void AddControl(int ctlVersion, ref Microsoft.Office.Interop.Excel.Workbook wbobj, ref Microsoft.Office.Interop.Excel.Worksheet sh, ref Microsoft.Office.Interop.Excel.Range rngInfo, ref int idx, MetaControlItem item, Dictionary<string, object> headers, Dictionary<string, Microsoft.Office.Interop.Excel.Range> ctlNames, bool insertRow = false)
        {
            Microsoft.Office.Interop.Excel.Range ctlRng = null;
            Microsoft.Office.Interop.Excel.Worksheet wShNm = null;
            int rngIdx = 0;
            bool isExists = false;
            bool otherBook = false;
            try
            {
                // Version 0 and 1 workbooks locate rows by the LinkedCell name or the control
                // name. Later versions use the variable name and the suffix match.
                if (ctlVersion <= 1) //무버전
                {
                    ctlRng = GetNameRange(wbobj, item.LinkedCell);
                    if (null == ctlRng)
                    {
                        if (ctlNames.ContainsKey(item.Name))
                        {
                            rngIdx = ctlNames[item.Name].Row - rngInfo.Row;
                            isExists = true;
                        }
                        else rngIdx = idx;
                    }
                    else
                    {
                        wShNm = ctlRng.Parent;
                        // A named cell on this sheet marks the control's existing row. A name that
                        // points to another sheet sets otherBook, so no row is written for this
                        // control.
                        if (wShNm.Name == sh.Name)
                        {
                            rngIdx = ctlRng.Row - rngInfo.Row;
                            isExists = true;
                        }
                        else
                        {
                            otherBook = true;
                        }
                    }
                }
                else
                {
                    ctlRng = GetNameRange(wbobj, item.VarialbeName);
                    if (null == ctlRng)
                    {
                        int tIdx = GetControlIndex(item, ctlNames);
                        if (tIdx < 0) rngIdx = idx;
                        else
                        {
                            // insertRow is cleared only in this branch and its twin below. In the
                            // version 0/1 path it keeps the value passed by the caller.
                            rngIdx = tIdx - rngInfo.Row;
                            isExists = true;
                            insertRow = false; //변수명이 있는 경우 VersionBookAdd에서 행을 추가해 주기 때문에 추가하면 안된다.
                        }
                    }
                    else
                    {
                        wShNm = ctlRng.Parent;
                        if (wShNm.Name == sh.Name)
                        {
                            int tIdx = GetControlIndex(item, ctlNames);
                            if (tIdx < 0) rngIdx = idx;
                            else
                            {
                                rngIdx = tIdx - rngInfo.Row;
                                isExists = true;
                                insertRow = false; //변수명이 있는 경우 VersionBookAdd에서 행을 추가해 주기 때문에 추가하면 안된다.
                            }
                        }
                        else
                        {
                            otherBook = true;
                        }
                    }
                }
                if (!otherBook)
                {
                    // Inserting at rngInfo shifts that range down one row, so offset -1 then
                    // points to the blank row just inserted. A paired control called with offset 0
                    // therefore lands right under its parent.
                    if (insertRow)
                    {
                        //새로운 행 입력 시 SetControlInfoValue 함수를 호출하면 변수별 값 정보를 먼저 입력하기 때문에 다음 Loop에서 기존 변수명을 기존행으로 인식하여 다음 미입력된 행에 입력하기 때문에 미리 행을 추가하고 빼서 보정해 준다.
                        rngInfo.EntireRow.Insert(Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftDown);
                        rngIdx--;
                    }
                    // Only version 1 uses the original writer; version 0 and all later versions
                    // use SetControlInfoValueV2.
                    if (ctlVersion == 1)
                        SetControlInfoValue(rngInfo.get_Offset(rngIdx), item, headers, isExists);
                    else
                    {
                        SetControlInfoValueV2(rngInfo.get_Offset(rngIdx), item, headers, isExists);
                    }
                    // idx advances only when a new row was used, so existing controls do not take
                    // up append slots.
                    if (!isExists) idx++;
                }
                //ImageSelect는 Edit와 Img로 분리.
                if (null != item.ToControl)
                {
                    // Paired "to" controls are written as separate rows, except for image selects
                    // and file or folder pickers. The recursion starts one row below the parent
                    // with its own counter, and any new rows it uses are added to idx.
                    if (item.ControlType != enControlType.ImageSelect && item.ControlSelectType != enControlSelectType.FileOpenRef && item.ControlSelectType != enControlSelectType.PhysicalFileOpenRef && item.ControlSelectType != enControlSelectType.FileOpenDir && item.ControlSelectType != enControlSelectType.SingleFileOpenDir)
                    {
                        Microsoft.Office.Interop.Excel.Range ctlRngInfo = rngInfo.get_Offset(rngIdx + 1);
                        int rngTIdx = 0;
                        AddControl(ctlVersion, ref wbobj, ref sh, ref ctlRngInfo, ref rngTIdx, item.ToControl, headers, ctlNames, true);
                        if (!isExists) idx += rngTIdx;
                        if (null != ctlRngInfo) Marshal.ReleaseComObject(ctlRngInfo);
                    }
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString()); }
            finally
            {
                if (null != ctlRng) Marshal.ReleaseComObject(ctlRng);
                if (null != wShNm) Marshal.ReleaseComObject(wShNm);
            }
        }

        public static string GetName(Microsoft.Office.Interop.Excel.Range rng, string defaultValue)
        {
            string nm = defaultValue;
            Microsoft.Office.Interop.Excel.Name biName = null;
            try
            {
                // Any exception while reading the range's name leaves the default value in place.
                biName = rng.Name;
                if (null != biName) nm = biName.Name;
            }
            catch { }
            finally { if (null != biName) Marshal.ReleaseComObject(biName); }
            return nm;
        }

        /// <summary>
        /// 이름을 입력하거나 갱신하는 방법, 참조가 가능도록 설정
        /// </summary>
        /// <param name="name"></param>
        /// <param name="rng"></param>
        public static void AddName(string name, Microsoft.Office.Interop.Excel.Range rng, bool isSheetLevel = false)
        {
            Microsoft.Office.Interop.Excel.Workbook wBook = null;
            Microsoft.Office.Interop.Excel.Worksheet wAddSh = null;
            Microsoft.Office.Interop.Excel.Name biName = null;
            string formula = "";
            try
            {
                wAddSh = rng.Parent;
                wBook = wAddSh.Parent;
                // The formula quotes the sheet name and uses the range's local address, for
                // example ='Sheet 1'!$B$3.
                formula = string.Format("='{0}'!{1}", wAddSh.Name, rng.get_AddressLocal());
                // With isSheetLevel set, the method only resolves the sheet and workbook and
                // defines no name.
                if (!isSheetLevel)
                {
                    try
                    {
                        // Names.Item throws when the name is absent; the empty catch leaves biName
                        // null, so the name is added instead of repointed.
                        biName = wBook.Names.Item(name);
                    }
                    catch { }
                    if (null == biName)
                    {
                        wBook.Names.Add(name, formula);
                    }
                    else
                    {
                        biName.RefersTo = formula;
                    }
                }

            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString()); }
            finally
            {
                if (biName != null) Marshal.ReleaseComObject(biName);
                if (wAddSh != null) Marshal.ReleaseComObject(wAddSh);
                if (wBook != null) Marshal.ReleaseComObject(wBook);
            }
        }
    }
}
