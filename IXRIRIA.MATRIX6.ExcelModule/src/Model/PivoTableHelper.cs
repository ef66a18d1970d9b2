/*
 * Builds dictionaries that describe an Excel pivot table's fields, grouped by orientation (row,
 * column, page, data) plus calculated fields, and links each field to a meta item from an optional
 * MetaLayoutArgs to get its language code and multilingual caption. The constructor and AddFields
 * both call GetPivotFieldsInfo, which throws away and rebuilds every dictionary from the live
 * pivot table. SetLanguage later reads those dictionaries and writes captions back onto the live
 * PivotField objects. Errors go to MTXTrace instead of being thrown, and COM field objects fetched
 * during the scans are released with Marshal.ReleaseComObject.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{

    /// <summary>
    /// Holds a snapshot of one pivot field's Excel names plus the meta-derived LangCaption and
    /// LanguageCode; PivoTableHelper keys every dictionary of these by SourceName.
    /// </summary>
    public class PivotFieldInfo
    {
        public string Name { get; set; }
        public string SourceName { get; set; }
        public string Caption { get; set; }

        /// <summary>
        /// 필드의 다국어 Caption
        /// </summary>
        public string LangCaption { get; set; }
        /// <summary>
        /// 화면표시언어 코드
        /// </summary>
        public string LanguageCode { get; set; }

        /// <summary>
        /// LangCaption and LanguageCode start as null here and are filled by GetPivotFieldsInfo
        /// only when a meta item matches or the fallback without a meta layout applies.
        /// </summary>
        public PivotFieldInfo(string sourceName, string name, string caption)
        {
            this.SourceName = sourceName;
            this.Name = name;
            this.Caption = caption;
        }
    }

    /// <summary>
    /// Each scan replaces the dictionaries wholesale, so after AddFields callers should read the
    /// properties again instead of keeping earlier dictionary references.
    /// </summary>
    public class PivoTableHelper : IDisposable
    {
        //사각핏에서 셀선택 피벗타입 일때 쿼리 옵션 피벗 상태 출력되도록 
        private MetaLayoutArgs _metaLayout { get; set; }

        /// <summary>
        /// 해당 피벗에서 사용중인 메타 필드
        /// </summary>
        public Dictionary<string, PivotFieldInfo> PivotFields { get; set; }
        /// <summary>
        /// 사용 중인 필터필드
        /// </summary>
        public Dictionary<string, PivotFieldInfo> PageItems { get; set; }
        /// <summary>
        /// 사용 중인 행필드
        /// </summary>
        public Dictionary<string, PivotFieldInfo> RowItems { get; set; }
        /// <summary>
        ///  사용 중인 열필드
        /// </summary>
        public Dictionary<string, PivotFieldInfo> ColumnItems { get; set; }
        /// <summary>
        /// 사용 중인 데이터필드
        /// </summary>
        public Dictionary<string, PivotFieldInfo> DataItems { get; set; }
        /// <summary>
        /// 사용 중인 계산필드
        /// </summary>
        public Dictionary<string, PivotFieldInfo> CalcFields { get; set; }
        /// <summary>
        /// 피벗 오브젝트
        /// </summary>
        public Excel.PivotTable PivotObject { get; set; }

        /// <summary>
        /// True exactly when a non-null MetaLayoutArgs was passed in; when false, fields with no
        /// meta match use their SourceName as LanguageCode, so SetLanguage looks them up in the
        /// language table by source name.
        /// </summary>
        public bool IsMetaPivot
        {
            get
            {
                bool Ret = false;
                if (_metaLayout != null)
                    Ret = true;
                return Ret;
            }
        }

        /// <summary>
        /// Gathers the non-data meta items into one collection keyed by Code, then scans the pivot.
        /// If the meta scan throws, GetPivotFieldsInfo is never reached and the field dictionaries
        /// stay null.
        /// </summary>
        public PivoTableHelper(Excel.PivotTable pt, MetaLayoutArgs metaLayout)
        {
            try
            {
                PivotObject = pt;
                _metaLayout = metaLayout;

                MetaItemCollection mflds = new MetaItemCollection();
                if (_metaLayout != null)
                {
                    // SelectedItemsAll is read before SelectedItems, so an item found in both is
                    // taken from SelectedItemsAll; DATA_ITEM entries are skipped in both passes.
                    foreach (MetaItemBase item in _metaLayout.SelectedItemsAll)
                    {
                        if (item.Type == enMetaItemType.DATA_ITEM)
                        {
                            continue;
                        }

                        if (mflds.ContainsKey(item.Code) == false)
                            mflds.Add(item, false);
                    }
                    foreach (MetaItemBase item in _metaLayout.SelectedItems)
                    {
                        if (item.Type == enMetaItemType.DATA_ITEM)
                        {
                            continue;
                        }

                        if (mflds.ContainsKey(item.Code) == false)
                            mflds.Add(item, false);
                    }
                }

                // With no layout the collection is empty, so no field gets a meta match and the
                // source-name fallback applies to every field.
                GetPivotFieldsInfo(pt, mflds);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
            }
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Applies captions to row, column, page and data fields in that order, each from the
        /// dictionary built by the last scan. With existOnly true, meta LangCaption values are
        /// skipped and only language-table entries change captions. Errors while fetching the field
        /// collections here are not caught.
        /// </summary>
        public void SetLanguage(Excel.PivotTable pt, Dictionary<string, string> languageTable, bool existOnly = false)
        {
            SetPivotFieldLanguage(pt.get_RowFields(System.Reflection.Missing.Value), RowItems, languageTable, existOnly);
            SetPivotFieldLanguage(pt.get_ColumnFields(System.Reflection.Missing.Value), ColumnItems, languageTable, existOnly);
            SetPivotFieldLanguage(pt.get_PageFields(System.Reflection.Missing.Value), PageItems, languageTable, existOnly);
            SetPivotFieldLanguage(pt.get_DataFields(System.Reflection.Missing.Value), DataItems, languageTable, existOnly);
        }

        //필드를 추가할 때 현재 OLAP 캡션으로 바뀌는 현상 있을 수 있으니 일단 메타 캡션으로 바꾼 후 추가하고 다시 Caption 다국어 설정
        public void AddFields(Excel.PivotTable pt, object rows, object cols, object pages)
        {
            // Each requested name that is a key in PivotFields (a source name) is replaced by that
            // field's current Caption, and unknown names pass through as they are. For example,
            // rows {"[Product].[Category]"} with a PivotFields entry whose Caption is "Category"
            // becomes {"Category"}.
            List<string> toList = new List<string>();
            List<string> llList = new List<string>();
            List<string> plList = new List<string>();
            try
            {
                SetPivotArrayToList(rows, this.PivotFields, toList);
                SetPivotArrayToList(cols, this.PivotFields, llList);
                SetPivotArrayToList(pages, this.PivotFields, plList);

                // A list replaces its argument only when it is non-empty; otherwise the original
                // value, such as Missing.Value, goes to Excel unchanged.
                if (0 < toList.Count)
                    rows = CreateArray(toList);
                if (0 < llList.Count)
                    cols = CreateArray(llList);
                if (0 < plList.Count)
                    pages = CreateArray(plList);

                //AddFields
                pt.AddFields(rows, cols, pages, System.Reflection.Missing.Value);

                // Rescans with setCaption true so matched fields are renamed to their meta
                // CaptionDesc after the add. This pass uses SelectedItems, which, unlike the
                // constructor's collection, still includes DATA_ITEM entries.
                GetPivotFieldsInfo(pt, _metaLayout != null ? _metaLayout.SelectedItems : new MetaItemCollection(), true);
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
            }
        }
        /// <summary>
        /// Missing.Value leaves the list untouched; any other value must be an Array of strings, or
        /// the casts throw and AddFields logs the error.
        /// </summary>
        private static void SetPivotArrayToList(object array, Dictionary<string, PivotFieldInfo> pinfos, List<string> list)
        {
            if (array != System.Reflection.Missing.Value)
            {
                foreach (var item in (Array)array)
                {
                    if (pinfos.ContainsKey((string)item))
                    {
                        list.Add(pinfos[(string)item].Caption);
                    }
                    else
                        list.Add((string)item);
                }
            }
        }
        /// <summary>
        /// Copies the strings into a string-typed Array for the Excel call. Returns null for an
        /// empty list, because the copy loop then never runs; AddFields calls it only with
        /// non-empty lists.
        /// </summary>
        public static Array CreateArray(List<string> items)
        {
            Array array = null;
            if (0 < items.Count)
            {
                array = Array.CreateInstance(typeof(string), items.Count);
            }
            for (int i = 0; i < items.Count; i++)
                array.SetValue(items[i], i);
            return array;
        }

        //피벗필드에 다국어 캡션 설정
        private void SetPivotFieldLanguage(Excel.PivotFields pflds, Dictionary<string, PivotFieldInfo> mflds, Dictionary<string, string> languageTable, bool existOnly)
        {
            // For each tracked field, the live PivotField is looked up first by its stored Caption
            // and by SourceName only if that lookup throws. A failure on one field is logged and
            // the loop moves on to the next.
            try
            {
                Excel.PivotField item = null;
                foreach (var fld in mflds)
                {
                    try
                    {

                        try
                        {
                            item = pflds.Item(fld.Value.Caption);
                        }
                        catch (Exception err)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("Caption:{0},LangCaption:{1},LangCode:{2},error:{3}", fld.Value.Caption, fld.Value.LangCaption, fld.Value.LanguageCode, err.ToString()));
                            item = pflds.Item(fld.Value.SourceName);
                        }


                        if (item == null)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("pivot item is null Caption:{0},LangCaption:{1},LangCode:{2}", fld.Value.Caption, fld.Value.LangCaption, fld.Value.LanguageCode));

                            continue;
                        }

                        if (existOnly == false)
                        {
                            // The meta LangCaption is applied only when it is non-empty and
                            // differs from the stored Caption.
                            if (string.IsNullOrEmpty(fld.Value.LangCaption) == false && fld.Value.LangCaption != fld.Value.Caption)
                                item.Caption = fld.Value.LangCaption;
                        }
                        if (string.IsNullOrEmpty(fld.Value.LanguageCode))
                        {
                            continue;
                        }

                        // The language-table entry is written after LangCaption, so it wins:
                        // LangCaption "Revenue" with LanguageCode "SALES_AMT" and a table
                        // {"SALES_AMT": "Umsatz"} ends with Caption "Umsatz". A code that is not
                        // in the table leaves the caption as set above.
                        if (languageTable.ContainsKey(fld.Value.LanguageCode))
                        {
                            if (item.Caption != languageTable[fld.Value.LanguageCode])
                                item.Caption = languageTable[fld.Value.LanguageCode];
                        }


                    }
                    catch (Exception err)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, string.Format("pivot language set err itemname:{0}, langcode:{1}, error:{2}",fld.Value.Name, fld.Value.LanguageCode, err.ToString()));
                    }
                }
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
            }
        }

        /// <summary>
        /// Replaces all six dictionaries, then walks every pivot field by 1-based index, files it
        /// under its orientation, matches it to a meta item by SourceName and, when setCaption is
        /// true, renames it in Excel. Data fields and calculated fields are handled after the main
        /// loop. The dictionaries are assigned before the try, so they exist even if fetching
        /// PivotFields fails.
        /// </summary>
        private void GetPivotFieldsInfo(Excel.PivotTable pt, MetaItemCollection mflds, bool setCaption = false)
        {
            PivotFields = new Dictionary<string, PivotFieldInfo>();
            PageItems = new Dictionary<string, PivotFieldInfo>();
            RowItems = new Dictionary<string, PivotFieldInfo>();
            ColumnItems = new Dictionary<string, PivotFieldInfo>();
            DataItems = new Dictionary<string, PivotFieldInfo>();
            CalcFields = new Dictionary<string, PivotFieldInfo>();
            Excel.PivotField item = null;
            Excel.PivotFields pflds = pt.PivotFields(System.Reflection.Missing.Value);
            Excel.CalculatedFields calcFlds = null;
            try
            {
                MetaItemBase mitem;
                for (int index = 1; index <= pflds.Count; index++)
                {
                    item = pflds.Item(index);
                    try
                    {
                        if (item != null)
                        {
                            bool bAnotherOrientation = false;
                            //mx 필드와 연동시킬 필드 객체 생성
                            PivotFieldInfo fldInfo = new PivotFieldInfo(item.SourceName, item.Name, item.Caption);
                            Dictionary<string, PivotFieldInfo> orientationList = null;
                            //필드의 orientation에 따라 분류
                            switch (item.Orientation)
                            {
                                case Excel.XlPivotFieldOrientation.xlRowField:
                                    orientationList = RowItems;
                                    break;
                                case Excel.XlPivotFieldOrientation.xlColumnField:
                                    orientationList = ColumnItems;
                                    break;
                                case Excel.XlPivotFieldOrientation.xlPageField:
                                    orientationList = PageItems;
                                    break;
                                case Excel.XlPivotFieldOrientation.xlDataField:
                                    orientationList = DataItems;
                                    break;
                                // Any other orientation, such as a hidden field, gets no
                                // orientation dictionary and is kept only in PivotFields.
                                default:
                                    orientationList = null;
                                    bAnotherOrientation = true;
                                    break;
                            }
                            //mx 항목과 이름 매칭

                            mitem = mflds.GetItemFromDescription(fldInfo.SourceName);
                            if (mitem != null)
                            {
                                fldInfo.LanguageCode = mitem.LanguageCode;
                                fldInfo.LangCaption = mitem.CaptionDesc;
                                // Fields with no row, column, page or data orientation are renamed
                                // to their SourceName; placed fields get the meta CaptionDesc.
                                if (setCaption)
                                {
                                    if (bAnotherOrientation)
                                        item.Caption = fldInfo.SourceName;
                                    else
                                        item.Caption = mitem.CaptionDesc;
                                }
                            }
                            else
                            {
                                //엑셀에서 항목 추가된 경우
                                if (this.IsMetaPivot == false)
                                {
                                    // Without a meta layout the source name doubles as the
                                    // language code, so the language table can be keyed by source
                                    // names.
                                    fldInfo.LanguageCode = fldInfo.SourceName;
                                }
                            }
                            // Keys are SourceName, and the first field with a given SourceName
                            // wins; later duplicates are dropped without notice.
                            if (PivotFields.ContainsKey(fldInfo.SourceName) == false)
                                PivotFields.Add(fldInfo.SourceName, fldInfo);
                            //mx 속성에 따른 필드 추가
                            if (orientationList != null)
                            {
                                if (orientationList.ContainsKey(fldInfo.SourceName) == false)
                                    orientationList.Add(fldInfo.SourceName, fldInfo);
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
                    }
                    finally
                    {
                        // Each field is released as soon as it is processed, and item is set to
                        // null so the outer finally does not release it a second time.
                        if (item != null)
                        {
                            Marshal.ReleaseComObject(item);
                            item = null;
                        }
                    }
                }
                //DataItems, RowItems, ColumnItems, PageItems추가와 동일한 처리
                MetaItemCollection mflds2 = null;
                if (_metaLayout != null)
                    mflds2 = _metaLayout.SelectedItems;
                // mflds2 is null exactly when there is no meta layout, and the overload below uses
                // that to decide on the SourceName fallback.
                GetPivotFieldsInfo(pt.get_DataFields(System.Reflection.Missing.Value), mflds2, this.DataItems);

                calcFlds = pt.CalculatedFields();
                for (int index = 1; index <= calcFlds.Count; index++)
                {
                    item = calcFlds.Item(index);
                    PivotFieldInfo fldInfo = new PivotFieldInfo(item.SourceName, item.Name, item.Caption);
                    // Calculated fields are keyed by Name, and Dictionary.Add throws on a repeated
                    // Name; the outer catch then logs it and the remaining calculated fields are
                    // skipped.
                    CalcFields.Add(fldInfo.Name, fldInfo);
                    //계산된 항목이 사용 중이고, mx 항목과 매칭
                    if (DataItems.ContainsKey(item.SourceName))
                    {
                        PivotFieldInfo itemInfo = DataItems[item.SourceName];
                        if (string.IsNullOrEmpty(itemInfo.LanguageCode))
                            itemInfo.LanguageCode = item.SourceName;
                    }
                }
            }
            catch (Exception err)
            {

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
            }
            finally
            {
                // Releases whatever item the loops last held, along with the calculated field
                // collection.
                if (item != null)
                    Marshal.ReleaseComObject(item);
                if (calcFlds != null)
                    Marshal.ReleaseComObject(calcFlds);
            }
        }
        /// <summary>
        /// Adds every field of the given collection to PivotFields and to items, keyed by
        /// SourceName with the first entry winning. When mflds is given, a match supplies
        /// LanguageCode and LangCaption and a miss leaves them null; when mflds is null the
        /// SourceName fallback applies, which from the call above happens only without a meta
        /// layout.
        /// </summary>
        private void GetPivotFieldsInfo(Excel.PivotFields flds, MetaItemCollection mflds, Dictionary<string, PivotFieldInfo> items)
        {
            Excel.PivotField fld = null;
            try
            {
                for (int index = 1; index <= flds.Count; index++)
                {
                    fld = flds.Item(index);
                    try
                    {
                        if (fld != null)
                        {
                            PivotFieldInfo fldInfo = new PivotFieldInfo(fld.SourceName, fld.Name, fld.Caption);
                            if (mflds != null)
                            {
                                MetaItemBase mitem = mflds.GetItemFromDescription(fldInfo.SourceName);
                                if (mitem != null)
                                {
                                    fldInfo.LanguageCode = mitem.LanguageCode;
                                    fldInfo.LangCaption = mitem.CaptionDesc;
                                }
                            }
                            else
                            {
                                //엑셀에서 항목 추가된 경우
                                if (this.IsMetaPivot == false)
                                {
                                    fldInfo.LanguageCode = fldInfo.SourceName;
                                }
                            }
                            //PivotFields, items에 추가
                            if (PivotFields.ContainsKey(fldInfo.SourceName) == false)
                                PivotFields.Add(fldInfo.SourceName, fldInfo);
                            // A data field already placed in DataItems by the main scan under the
                            // same SourceName is kept and not replaced.
                            if (items.ContainsKey(fldInfo.SourceName) == false)
                                items.Add(fldInfo.SourceName, fldInfo);
                        }
                    }
                    catch (Exception err)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
                    }
                    finally
                    {
                        // Released after every iteration and set to null so the outer finally
                        // releases only a field left over from an exception.
                        if (fld != null)
                        {
                            Marshal.ReleaseComObject(fld);
                            fld = null;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.EXCEPTION, err.ToString());
            }
            finally
            {
                if (fld != null)
                    Marshal.ReleaseComObject(fld);
            }
        }
    }
}
