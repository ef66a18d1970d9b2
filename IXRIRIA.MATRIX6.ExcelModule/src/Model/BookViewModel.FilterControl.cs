/*
 * Keeps a workbook's dataset output addresses in step with its stored references, reads pivot and
 * condition-sheet details from Excel through COM, and rebuilds the filter control definitions of a
 * dataset on the condition sheet "C1". UpdateDatasetRefInfo copies reference settings onto each
 * dataset and calls GetOutputAddress, which turns a reference's target into the full list or pivot
 * range address and caches it on the reference. SetFilterControl reads the condition layout
 * version with GetConditionVersion and builds MetaControlItem chains linked by ToControl.
 * SetToControl sets up range-end controls, and GetToControls flattens the chains for positioning
 * before old control rows are removed and new ones written. Excel COM objects obtained here are
 * released in finally blocks, and ScreenUpdating, EnableEvents and sheet visibility are restored
 * after the edit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;

using Microsoft.Office.Interop.Excel;

using IXRIRIA.ZENRELIO.Core.Util;
using Office = Microsoft.Office.Core;

using Application = Microsoft.Office.Interop.Excel.Application;
using Excel = Microsoft.Office.Interop.Excel;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class BookViewModel
    {
        /// <summary>
        /// 참조된 데이터셋에 Workbook에 설정된 Reference 정보를 갱신한다.
        /// </summary>
        /// <param name="wb">워크북 객체</param>
        public static void UpdateDatasetRefInfo(BookModel wb, DatasetCollection datasets)
        {
            // A null book or collection makes this a no-op; datasets that have no reference in the
            // book keep their current output settings.
            if (wb == null || datasets == null) return;
            foreach (var item in datasets)
            {
                // Only datasets for which the book's reference collection returns a reference are
                // refreshed; all the assignments below depend on it.
                DatasetRef dsRef = wb.DatasetRefs.GetRefrenceOne(item.Value);
                if (dsRef != null)
                {
                    // DataOnly takes the reference's DisplayHeader flag as is.
                    item.Value.DataOnly = dsRef.OutputProperty.DisplayHeader;
                    item.Value.OutputType = dsRef.OutputProperty.OutputType;

                    // Data output has no range to show, so the address field holds the
                    // language-pack label lblSetOutput instead of a cell address.
                    if (item.Value.OutputType == enOutputType.Data)
                        item.Value.OutputAddress = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblSetOutput;
                    else if (item.Value.OutputType == enOutputType.List)
                    {
                        // For multi-source list datasets the range is resolved only once
                        // OutPutRangeClicked is set; until then the label text is shown.
                        if (item.Value.SourceType == enDataSourceType.Multiple)
                        {
                            if (item.Value.OutPutRangeClicked)
                                item.Value.OutputAddress = GetOutputAddress(wb, item.Value, dsRef);
                            else
                                item.Value.OutputAddress = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblSetOutput;
                        }
                        else
                        {
                            // When neither the dataset nor the reference has an address yet, the
                            // address stays null instead of being looked up in Excel. This applies
                            // to single-source lists and to all output types other than Data and
                            // List.
                            if (String.IsNullOrEmpty(item.Value.OutputAddress) && String.IsNullOrEmpty(dsRef.OutputRangeAddress))
                                item.Value.OutputAddress = null;
                            else
                                item.Value.OutputAddress = GetOutputAddress(wb, item.Value, dsRef);
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(item.Value.OutputAddress) && String.IsNullOrEmpty(dsRef.OutputRangeAddress))
                            item.Value.OutputAddress = null;
                        else
                            item.Value.OutputAddress = GetOutputAddress(wb, item.Value, dsRef);
                    }
                    // The reference is attached to the dataset only after its address fields have
                    // been filled.
                    item.Value.DSRef = dsRef;                    
                }
            }
        }

        /// <summary>
        /// OutputInformation에 기반하여, Worksheet 상에서 Target 이름을 얻어오거나 있으면 해당 영역 이름을 리턴한다.
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="ds"></param>
        /// <param name="dsref"></param>
        /// <returns></returns>
        public static string GetOutputAddress(BookModel wb, DatasetModel ds, DatasetRef dsref)
        {
            // Errors are logged and not rethrown. A failure before an address is set therefore
            // returns this empty string.
            string address = "";
            Excel.Application excelApp = null;
            Excel.Range oRange = null;
            Excel.Range rngFirst = null;
            Excel.PivotTable pivotObj = null;

            // The parameter checks throw inside the try, so a null book or reference is logged by
            // the catch below and the caller gets an empty string.
            try
            {
                if (wb == null)
                {
                    throw new Exception("Invalidate parameter GetOutputAddress.BookModel");
                }
                if (dsref == null)
                {
                    throw new Exception("Invalidate parameter GetOutputAddress.DatasetRef");
                }

                // Logging has its own try because reading dsref.OutputProperty can throw; a
                // failure here must not stop the address lookup.
                try
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info,
                        string.Format("GetOutputAddress Start Code={0},DataSetCode={1},TargetSheetName={2},TargetAddress={3},OutputType={4}"
                        , dsref.Code, dsref.DatasetCode, dsref.TargetSheetName, dsref.TargetAddress, dsref.OutputProperty.OutputType));
                }
                catch
                {
                    ;
                }

                

                Excel.Workbook wbObj = wb.BookObject;
                excelApp = wbObj.Application;

                // A target that Excel already reports as "#REF!" is returned unchanged, with no
                // range lookup.
                if (dsref.TargetAddress == "#REF!")
                {
                    address = dsref.TargetAddress;
                }
                else
                {
                    string strAddress = dsref.TargetAddress;
                    // The stored target address is resolved through the application. An address
                    // Excel cannot parse throws into the outer catch.
                    oRange = excelApp.get_Range(strAddress);

                    // Only Pivot and List outputs compute a full range. Any other type leaves
                    // rngFirst null and falls back to the stored target address.
                    switch (dsref.OutputProperty.OutputType)
                    {
                        case enOutputType.Pivot:

                            // The pivot is found from the reference itself, not from oRange; a
                            // missing pivot leaves rngFirst null.
                            pivotObj = SheetViewModel.GetPivotTableFromDatasetRef(dsref);
                            if (pivotObj != null)
                            {
                                SheetViewModel.GetPivotTableRange(pivotObj, ref rngFirst);                               
                            }
                            break;
                        case enOutputType.List:
                            Object oMissing = null;
                            Object borderWeight = null;
                            // oMissing and borderWeight only satisfy the ref parameters of
                            // GetListOutputRange; their values are not used here.
                            SheetViewModel.GetListOutputRange(oRange, ref rngFirst, ref oMissing, ref borderWeight);
                            break;
                    }

                    if (rngFirst != null)
                    {
                        // get_Address with these arguments gives an absolute A1 address, e.g.
                        // "$A$1:$D$10", which GetAddress combines with the target sheet name.
                        address = SheetViewModel.GetAddress(dsref.TargetSheetName, rngFirst.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing));
                        // The computed range is cached on the reference; UpdateDatasetRefInfo
                        // tests OutputRangeAddress for emptiness on later calls.
                        dsref.OutputRangeAddress = address;
                    }
                    else
                        address = strAddress;
                }
            }
            catch (Exception ex)
            {
                // The reference fields are logged in their own try, since dsref may be the null
                // that caused the exception.
                try
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error,
                        string.Format("Code={0},DataSetCode={1},TargetSheetName={2},TargetAddress={3},OutputType={4}"
                        , dsref.Code, dsref.DatasetCode, dsref.TargetSheetName, dsref.TargetAddress, dsref.OutputProperty.OutputType));
                }
                catch
                {
                    ;
                }

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                // Only the pivot and the two ranges obtained in this method are released; the
                // workbook and application references are left as they are.
                if (pivotObj != null)
                    Marshal.ReleaseComObject(pivotObj);
                if (rngFirst != null)
                    Marshal.ReleaseComObject(rngFirst);                
                if (oRange != null)
                    Marshal.ReleaseComObject(oRange);
            }

            return address;
        }
        /// <summary>
        /// Conditon 버전 체크
        /// </summary>
        /// <param name="shobj"></param>
        /// <returns></returns>
        public static int GetConditionVersion(Excel.Worksheet shobj)
        {
            // Version 1 is the default. It is returned whenever the sheet has no such name or the
            // lookup throws.
            int retval = 1;
            Excel.Name existName = null;
            try
            {
                // The layout counts as version 2 when the sheet's Names collection holds
                // "_rngBackStyle_". Names.Item throws for a missing name, and the empty catch
                // below turns that into version 1.
                existName = shobj.Names.Item("_rngBackStyle_", Type.Missing, Type.Missing);
                if (existName != null)
                    retval = 2;
            }
            catch (Exception)
            {

            }
            finally
            {
                if (existName != null)
                    Marshal.ReleaseComObject(existName);
            }
            return retval;
        }
        /// <summary>
        /// Puts the captions of the current language on the fields of the book's pivot outputs: the language
        /// codes of each pivot's fields (from its dataset's meta layout) are read from the language service and
        /// set as captions. Fields with no translation keep their caption.
        /// </summary>
        public static void SetLanguage(BookModel wb, MatrixProperty property, MatrixModel model)
        {
            if (wb == null || wb.DatasetRefs == null) return;
            foreach (KeyValuePair<string, DatasetRefCollection> pair in wb.DatasetRefs.DatasetRefs)
            {
                foreach (DatasetRef dsref in pair.Value)
                {
                    // Only pivot outputs are handled, and references whose pivot table cannot be
                    // found are skipped.
                    if (dsref.OutputProperty.OutputType != enOutputType.Pivot) continue;
                    PivotTable pt = SheetViewModel.GetPivotTableFromDatasetRef(dsref);
                    if (pt == null) continue;
                    DatasetModel ds;
                    // TryGetValue leaves ds null when the book has no dataset for this code, so
                    // the helper is then built without a meta layout.
                    wb.DataSets.TryGetValue(dsref.DatasetCode, out ds);
                    PivoTableHelper helper = new PivoTableHelper(pt, ds == null ? null : ds.MetaLayout);
                    var languageTable = new Dictionary<string, string>();
                    foreach (PivotFieldInfo field in helper.PivotFields.Values)
                        if (!string.IsNullOrEmpty(field.LanguageCode)) languageTable[field.LanguageCode] = field.Caption;
                    // The same table is filled through the language lookup with the property's
                    // service URL and language code, and is then applied to the pivot.
                    MetaLayoutArgs.GetLanguageCode(property.LanguageServiceURL, property.LanguageCode, languageTable, true);
                    helper.SetLanguage(pt, languageTable);
                    helper.Dispose();
                }
            }
        }

        /// <summary>
        /// Resolves a name of the form "sheet!pivot!field", e.g. "Sheet1!PivotTable1!Region" gives
        /// sheet Sheet1, pivot PivotTable1, field Region. It returns null for an empty name, for
        /// any other number of '!' parts, or when an Excel lookup throws, which is logged.
        /// </summary>
        public static PivotField GetPivotField(Excel.Workbook wbobj, string name)
        {
            PivotField pfObj = null;
            Excel.Worksheet sheetObj = null;
            Excel.PivotTable pivotObj = null;

            try
            {
                //PivotFieldInfo 관련 데이터가 있을때만 
                if (!String.IsNullOrEmpty(name))
                {
                    string[] array = name.Split('!');
                    //PivotFieldInfo 관련 데이터가 정상적이어 갯수가 맞을때
                    if (array.Length == 3)
                    {
                        sheetObj = wbobj.Sheets[array[0]];
                        pivotObj = sheetObj.PivotTables(array[1]);
                        pfObj = pivotObj.PivotFields(array[2]);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return pfObj;
        }
        /// <summary>
        /// Rebuilds the filter controls of a dataset from its meta layout on the "C1" condition
        /// sheet. It returns true when at least one control was built or RemoveControlInfo reports
        /// a change, and false on any logged error.
        /// </summary>
        public static bool SetFilterControl(BookModel wb, DatasetModel ds, bool clearBefore)
        {
            var retval = false;
            bool bUpdate = false;
            bool bEvents = false;

            Excel.XlSheetVisibility beforeVisibility = XlSheetVisibility.xlSheetHidden;

            // With clearBefore false nothing is changed and false is returned at once.
            if (clearBefore == false)
                return retval;

            // The static KeepFormat is set from clearBefore before any Excel work starts.
            KeepFormat = !clearBefore;

            Workbook book = wb.BookObject;
            Excel.Worksheet targetWorksheet = null;
            Excel.Worksheet condSheet = null;
            int condVersion = 1;
            List<MetaControlItem> addItems = new List<MetaControlItem>();
            
            try
            {
                // Both application settings are saved so the finally block can restore them.
                // Turning events off keeps workbook event handlers from reacting to the sheet
                // edits made here.
                bUpdate = book.Application.ScreenUpdating;
                bEvents = book.Application.EnableEvents;

                book.Application.ScreenUpdating = false;
                book.Application.EnableEvents = false;

                if (book == null)
                    throw new Exception("SetFilterCondtrol book is null");

                if (ds.MetaLayout == null)
                    throw new Exception("SetFilterCondtrol metalayout is null");

                targetWorksheet = book.ActiveSheet;
                // A book without a sheet named "C1" throws here; the error is logged and the
                // method returns false.
                condSheet = book.Sheets["C1"];

                // The original visibility is restored in finally; the sheet is shown only for the
                // duration of the edit.
                beforeVisibility = condSheet.Visible;
                if (condSheet.Visible != Excel.XlSheetVisibility.xlSheetVisible)
                {
                    condSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                }

                //condition 작성 버전 체크하여 버전에 따라 처리(기존버전)
                condVersion = GetConditionVersion(condSheet);

                Dictionary<string, object> dicHeader = null;
                // The header dictionary read from the condition sheet is passed to both the remove
                // step and the create step below.
                GetControlInfoHeader(ref condSheet, ref dicHeader);

                if (clearBefore)
                {
                    // Meta control datasets that belong to ds are removed before new ones are
                    // added.
                    RemoveMetaControlDataset(wb, ds);
                }

                //메타필터 내에 Filter 정보를 가지고 있는 항목(1:변수 선택, 2:공백, 3:Null)
                //Filter 정보를 가지고 있는 구성요소 : FilterType 필드

                //메타 변수를 키로 사용하여 MetaItemBase 목록을 유지
                Dictionary<string, MetaItemBase> metaVariables = new Dictionary<string, MetaItemBase>();
                // Variable-type filter items, keyed by variable name with the first occurrence
                // kept. A filter whose ":"-prefixed variable appears here gets no control below.
                foreach (MetaItemBase item in ds.MetaLayout.VariableItems)
                {
                    if (item.Type == enMetaItemType.Filter && item.Category == enMetaItemCategory.Variable)
                    {
                         if (metaVariables.ContainsKey(item.VariableName) == false)
                            metaVariables.Add(item.VariableName, item);
                    }
                }

                Dictionary<string, MetaItemBase> dicFilters = new Dictionary<string, MetaItemBase>();
                // Filter items are de-duplicated by VariableName with the first kept, so two
                // filter items on the same variable produce one control.
                foreach (MetaItemBase item in ds.MetaLayout.FilterItems)
                {
                    if (dicFilters.ContainsKey(item.VariableName) == false)
                        dicFilters.Add(item.VariableName, item);
                }
                foreach (var item in dicFilters)
                {
                    MetaItemBase metaItem = item.Value;

                    // Only dictionary filters or dictionary prompts produce controls; every other
                    // filter item is skipped.
                    if (metaItem.FilterType == enFilterType.Dictionary || metaItem.PromptType == enPromptType.Dictionary)
                    {
                        string variableName = MetaItemBase.GetVariableName(metaItem);
                        // Name of the range-end variable, e.g. "DEPT" gives "DEPT_TO".
                        string variableTo = variableName + "_TO";

                        DatasetModel dsMeta = null;
                        if (metaItem.PromptType == enPromptType.Single || metaItem.PromptType == enPromptType.Multiple)
                        {  
                            if (metaItem.Operator != enOperator.Null)
                            {
                                // The existence check uses the dataset code plus the hash of the
                                // item code, e.g. "DS1" and 12345 give "DS1_12345". When the
                                // dataset already exists, dsMeta stays null and the control's
                                // DataSource is not set below.
                                string dsCode = String.Format("{0}_{1}", ds.Code, metaItem.Code.GetHashCode());
                                if (wb.DataSets.ContainsKey(dsCode) == false)
                                {
                                    dsMeta = CreateMetaControlDataset(ds, metaItem);
                                    wb.AddDataset(dsMeta);
                                }
                            }
                        }

                        //변수기본값-----------------------------
                        if (metaVariables.ContainsKey(":" + variableName))
                        {
                            continue;
                        }

                        //새로운 컨트롤 정보 생성------------------
                        MetaControlItem infoItem = null;
                        // The condition layout version decides which builder creates the control
                        // item.
                        if (condVersion == 1)
                            infoItem = MetaControlItem.GetControlItem(ds, metaItem);
                        else
                            infoItem = MetaControlItem.GetControlItemV2(ds, metaItem);
                        // The control is linked to its variable name and placed on the sheet that
                        // was active when the call began.
                        infoItem.LinkedCell = variableName;
                        infoItem.TargetName = targetWorksheet.Name;
                        if (dsMeta != null)
                            infoItem.DataSource = dsMeta.Name;

                        //Label 생성 추가
                        if (1 < condVersion)
                        {
                            if (infoItem.IsCreateControl == false)
                                infoItem.TargetName = "";

                            if (infoItem.ControlType == enControlType.TextBox ||
                                infoItem.ControlType == enControlType.ComboBox ||
                                infoItem.ControlType == enControlType.MultiComboBox ||
                                infoItem.ControlType == enControlType.Calendar ||
                                infoItem.ControlType == enControlType.CheckBox)
                            {
                                MetaControlItem itemLabel = new MetaControlItem();
                                itemLabel.Name = "LBL" + infoItem.Name;
                                itemLabel.ControlType = enControlType.Label;
                                itemLabel.TargetName = infoItem.TargetName;
                                itemLabel.Description = infoItem.Description;

                                itemLabel.VarialbeName = variableName;
                                addItems.Add(itemLabel);
                            }
                        }
                        //연결정보 넣기
                        addItems.Add(infoItem);

                        List<string> values = new List<string>();
                        // The default value is split into from/to parts. With SupportBlankValue
                        // off it is a plain split on ';', e.g. "10;20" gives ["10","20"];
                        // otherwise the SQL value parser decides the parts.
                        if (Property.SupportBlankValue == false)
                        {
                            string[] splits = infoItem.DefaultValue.Split(';');
                            foreach (string item2 in splits)
                                values.Add(item2);
                        }
                        else
                        {
                            values = IXRIRIA.MATRIX6.DesignerModule.Common.SQLParsor.ParseQueryValues(infoItem.DefaultValue);
                        }

                        // A ToControl marks a range input; the second control is set up from the
                        // second default value and the "_TO" variable.
                        if (infoItem.ToControl != null)
                        {
                            string dsName = targetWorksheet.Name;
                            string dsDefault = "";
                            string dsLink = "";
                            string linkedCell = variableTo;

                            //Button 유형인 경우 추가 정보 입력 X
                            if (infoItem.ControlType != enControlType.Button && infoItem.ControlSelectType != enControlSelectType.Button && infoItem.ControlSelectType != enControlSelectType.Button2 && infoItem.ControlSelectType != enControlSelectType.ButtonModal && infoItem.ControlSelectType != enControlSelectType.ButtonPicker)
                            {
                                DatasetModel dsToTypeData = null;
                                //시작일 ~ 종료일 기본값 처리---------------------------------------------------------
                                if (metaItem.PromptType == enPromptType.Single || metaItem.PromptType == enPromptType.Multiple)
                                {
                                    // A separate range-end dataset is built by appending "_TO" to
                                    // the code, name and description, and it is added only if the
                                    // book lacks that code.
                                    dsToTypeData = CreateMetaControlDataset(ds, metaItem);
                                    if (dsToTypeData != null)
                                    {
                                        dsToTypeData.Code = dsToTypeData.Code + "_TO";
                                        dsToTypeData.Name = dsToTypeData.Name + "_TO";
                                        dsToTypeData.Description = dsToTypeData.Description + "_TO";
                                        if (wb.DataSets.ContainsKey(dsToTypeData.Code) == false)
                                            wb.AddDataset(dsToTypeData);
                                    }
                                }
                                dsName = targetWorksheet.Name;
                                if (dsToTypeData != null)
                                    dsDefault = dsToTypeData.Name;

                                // The second value becomes the to-control's default, e.g. "10;20"
                                // gives it "20". A value starting with ':', such as ":END", names
                                // a variable, and the name from GetVariableName becomes both its
                                // default and its linked cell.
                                if (1 < values.Count)
                                {
                                    dsLink = values[1];
                                    if (string.IsNullOrEmpty(values[1]) == false)
                                    {
                                        if (values[1][0] == ':')
                                        {
                                            dsLink = MetaItemBase.GetVariableName(values[1]);
                                            variableTo = dsLink;
                                        }
                                    }
                                }
                                // The from-control keeps only the first value of the default.
                                infoItem.DefaultValue = values[0];
                            }
                            linkedCell = variableTo;

                            SetToControl(infoItem.ToControl, dsName, dsDefault, dsLink, linkedCell);
                        }
                        // Reaching this point for any filter makes the method report success.
                        retval = true;
                    }
                }

                //메타변수 기본값 처리
                //들어온 정보를 매핑관계로 다시 그룹화
                Dictionary<string, MetaControlItem> mappingInfo = new Dictionary<string, MetaControlItem>();
                // Each chain is walked through ToControl. Version 2 keys the mapping by
                // VarialbeName and sets IsUpdate only when the book name resolves to a range on
                // the condition sheet. Version 1 keys it by LinkedCell. The first item wins for a
                // duplicate key.
                foreach (MetaControlItem item in addItems)
                {
                    MetaControlItem targetItem = item;
                    while (targetItem != null)
                    {
                        if (1 < condVersion)
                        {
                            if (string.IsNullOrEmpty(targetItem.VarialbeName) == false)
                            {
                                if (mappingInfo.ContainsKey(targetItem.VarialbeName) == false)
                                    mappingInfo.Add(targetItem.VarialbeName, targetItem);

                                targetItem.IsUpdate = false;
                                Excel.Range findRange = GetNameRange(book, targetItem.VarialbeName);
                                if (findRange != null)
                                {
                                    Excel.Worksheet parentSheet = findRange.Parent;
                                    if (parentSheet.Name == condSheet.Name)
                                        targetItem.IsUpdate = true;
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(targetItem.LinkedCell) == false && mappingInfo.ContainsKey(targetItem.LinkedCell) == false)
                                mappingInfo.Add(targetItem.LinkedCell, targetItem);
                        }

                        targetItem = targetItem.ToControl;
                    }
                }

                //PivotControl 에 ChangePosition 같이 위치가 필요한 매핑이름으로 위치파악하기 때문에 여기서 일괄적으로 위치 업데이트 처리.
                if (1 < condVersion)
                {
                    //뷰모델에 생성될 최종 정보들의 1차원 정보로 변경
                    List<MetaControlItem> mappingInfo2 = new List<MetaControlItem>();
                    // Each item is followed by its whole ToControl chain, so labels, controls and
                    // range-end controls reach CalcControlPosition in creation order.
                    foreach (MetaControlItem item in addItems)
                        GetToControls(item, mappingInfo2);

                    CalcControlPosition(mappingInfo2, clearBefore);
                }

                // The mapping lets the remove step match existing rows. Its result counts as
                // success when no new control was built.
                bool control = SheetViewModel.RemoveControlInfo(condVersion, ref condSheet, ds, dicHeader, mappingInfo);
                
                // Both flags are switched off again right before the new rows are written,
                // whatever the remove step left them as.
                book.Application.EnableEvents = false;
                book.Application.ScreenUpdating = false;

                CreateControlInfo(condVersion, ref condSheet, addItems, dicHeader);

                if (retval == false)
                    retval = control;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                // The sheets are released and the condition sheet's visibility restored even after
                // a logged error.
                if (targetWorksheet != null)
                    Marshal.ReleaseComObject(targetWorksheet);

                if (condSheet != null)
                {
                    condSheet.Visible = beforeVisibility;
                    Marshal.ReleaseComObject(condSheet);
                }

                try
                {
                    // Each flag is written back only when it differs, and errors while restoring
                    // are ignored.
                    if (book.Application.ScreenUpdating != bUpdate)
                        book.Application.ScreenUpdating = bUpdate;
                    if (book.Application.EnableEvents != bEvents)
                        book.Application.EnableEvents = bEvents;
                }
                catch
                {
                }
            }


            return retval;
        }

        /// <summary>
        /// For a Label that has a ToControl, the call recurses into the input control and sets only
        /// the label's VarialbeName. Any other control gets the data source (when non-empty), the
        /// default, and linkedCell as LinkedCell, VarialbeName and Name, e.g. "DEPT_TO".
        /// </summary>
        private static void SetToControl(MetaControlItem item, string sheetName, string dsName, string defaultValue, string linkedCell)
        {
            // A control not created on the sheet gets an empty target name, and the recursion
            // passes that empty name on.
            if (item.IsCreateControl == false)
                sheetName = "";
            item.TargetName = sheetName;
            if (item.ControlType == enControlType.Label && item.ToControl != null)
            {
                SetToControl(item.ToControl, sheetName, dsName, defaultValue, linkedCell);
                item.VarialbeName = linkedCell;
            }
            else
            {
                if (!String.IsNullOrEmpty(dsName))
                    item.DataSource = dsName;

                item.DefaultValue = defaultValue;
                item.LinkedCell = linkedCell;
                item.VarialbeName = linkedCell;
                item.Name = item.VarialbeName;
            }
        }

        /// <summary>
        /// Appends the item and then each successor along ToControl, so one chain keeps its order
        /// in the list.
        /// </summary>
        private static void GetToControls(MetaControlItem item, List<MetaControlItem> items)
        {
            items.Add(item);
            if (item.ToControl != null)
                GetToControls(item.ToControl, items);
        }

        /// <summary>
        /// Sums DefaultWidth plus a margin for each control visited. A Label adds
        /// DefaultMarginLabel and moves to nextItem; other controls add DefaultMarginLeft and move
        /// to item.ToControl. For example, a non-label item whose ToControl is a non-label gives 2
        /// × (DefaultWidth + DefaultMarginLeft), and a non-label without ToControl gives one width
        /// plus margin.
        /// </summary>
        private static int GetControlTotalWidth(MetaControlItem item, MetaControlItem nextItem)
        {
            int targetWidth = 0;

            try
            {
                MetaControlItem targetItem = item;
                while (targetItem != null)
                {
                    targetWidth += MetaControlItem.DefaultWidth;
                    if (targetItem.ControlType == enControlType.Label)
                    {
                        targetWidth += MetaControlItem.DefaultMarginLabel;
                        if (targetItem == nextItem)
                            break;
                        targetItem = nextItem;
                    }
                    else
                    {
                        targetWidth += MetaControlItem.DefaultMarginLeft;
                        if (targetItem == item.ToControl)
                            break;
                        targetItem = item.ToControl;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, and the width summed so far is returned.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return targetWidth;
        }
    }

}
