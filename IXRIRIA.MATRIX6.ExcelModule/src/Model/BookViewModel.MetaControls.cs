/*
 * Creates the Excel parameter controls for a dataset's filter conditions, along with the per-item
 * lookup datasets and workbook names that those controls rely on. SetFilterConditionControl reads
 * the dataset's meta layout and gets each qualifying filter's lookup dataset through
 * CreateMetaControlDataset, which is stored in the book under "{dataset code}_{hash of item
 * code}". It then builds MetaControlItem descriptions with optional label and "To" companions,
 * lays them out and converts them to BaseControlModel entries. CreateMetaControlDataset reduces
 * the layout to one item and fills its SQL either from the item's encoded LOV SQL or by waiting on
 * the meta service. GetControlRange reserves linked and initial-value cells on sheet P1,
 * CopyControlFormat pastes template formatting onto a row, and RemoveMetaControlDataset drops a
 * parent dataset's lookup datasets, with every method logging exceptions to the trace instead of
 * rethrowing them.
 */
using MCV;
using System;
using System.Collections.Generic;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Linq;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System.Text.RegularExpressions;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System.ComponentModel;
using System.Data.SqlTypes;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using Microsoft.Office.Interop.Excel;
using MCV.Model;

using System.Threading;
using IXRIRIA.ZENRELIO.Core.Data;


namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Web;
    using IXRIRIA.MATRIX6.DesignerModule.Util;    

    public partial class BookViewModel
    {

        /// <summary>
        /// Gives the control-info row at rng the formatting and data validation of a template row
        /// chosen by that row's Format and UseFormat values; headers maps column names to column
        /// offsets from rng. The worksheet must define the names C_TmpType and _tmppoint_,
        /// otherwise the lookup throws and the error is only logged.
        /// </summary>
        private static void CopyControlFormat(Microsoft.Office.Interop.Excel.Range rng, Dictionary<string, object> headers)
        {
            Microsoft.Office.Interop.Excel.Worksheet shtmp = null;
            Microsoft.Office.Interop.Excel.Range rngType = null;
            Microsoft.Office.Interop.Excel.Range rngPoint = null;
            try
            {                
                shtmp = (Microsoft.Office.Interop.Excel.Worksheet)rng.Parent;
                rngType = shtmp.Range["C_TmpType"];
                rngPoint = shtmp.Range["_tmppoint_"];
                // The control's Format and UseFormat values go into the C_TmpType cells, whether
                // the template sheet is visible or hidden, and the offset below is read from them.
                rngType.Value = rng.Offset[0, headers[enControlInfoColumnV2.Format.ToString()]].Value;
                rngType.Offset[0, 1].Value = rng.Offset[0, headers[enControlInfoColumnV2.UseFormat.ToString()]].Value;
                // The cell two columns right of C_TmpType is read as the template row offset once
                // Format and UseFormat are written; Convert.ToInt16 turns a blank cell into 0 and
                // throws for values above 32767.
                int offsetRow = Convert.ToInt16(rngType.Offset[0, 2].Value);
                // Takes the cell offsetRow rows below _tmppoint_, keeps its row count and widens
                // it to the numeric value of enControlInfoColumnV2.Location columns, e.g. an
                // offset of 3 copies the row three below the marker.
                rngPoint.Offset[offsetRow].Resize[Type.Missing, (int)enControlInfoColumnV2.Location].Copy();
                // Formats are pasted first and validation second from the same copy, so the row
                // gets both without its values being overwritten.
                rng.PasteSpecial(XlPasteType.xlPasteFormats);
                rng.PasteSpecial(XlPasteType.xlPasteValidation);                
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, exp.ToString());
            }
            finally
            {
                // Only the worksheet is released; a failure before the cast leaves shtmp null and
                // skips the release.
                if (shtmp != null)
                {
                    Marshal.ReleaseComObject(shtmp);
                }
            }
        }

        private static void RemoveMetaControlDataset(BookModel wb, DatasetModel ds)
        {
            DatasetCollection m_RemoveItems = new DatasetCollection();
            try
            {
                // Lookup datasets are coded "{ds.Code}_{hash}" and To datasets add "_TO", so this
                // key finds both; IndexOf matches it anywhere in a key, not only at the start,
                // e.g. code "DS1" matches "DS1_123" and "DS1_123_TO".
                string key = string.Format("{0}_", ds.Code);


                foreach (var it in wb.DataSets)
                {
                    if (it.Key.IndexOf(key) < 0) continue;

                    m_RemoveItems.Add(it.Key, it.Value);
                }
                // Keys are collected first and removed in this separate pass, so wb.DataSets is
                // not changed while it is being enumerated.
                foreach (var it in m_RemoveItems)
                {
                    wb.DataSets.Remove(it.Key);
                }
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, exp.ToString());
            }
        }

        /// <summary>
        /// Builds a dataset that returns the values of a single meta item, used as a control's
        /// lookup source. It clones the parent layout and reduces it to the item, an optional label
        /// column and the cascading parent filters, then serializes it and fills SourceSQL. It
        /// returns null if a step fails before the dataset object exists, and a partly filled
        /// dataset if a later step fails.
        /// </summary>
        private static DatasetModel CreateMetaControlDataset(DatasetModel ds, MetaItemBase item)
        {

            DatasetModel dsitem = null;
            try
            {

                AutoResetEvent evt = new AutoResetEvent(false);
                MetaLayoutArgs metalayout = null;
                // For a multi-layout dataset the view at item.ViewIndex is cloned; if ViewIndex is
                // out of range, metalayout stays null, ClearLayout throws, and the outer catch
                // logs it and returns null.
                if (ds.MetaLayout.MetaViewType == enMetaViewType.MultiLayout)
                {
                    try
                    {
                        if (item.ViewIndex < ds.MetaLayout.Views.Count)
                            metalayout = ds.MetaLayout.Views[item.ViewIndex].DeepClone();
                    }
                    catch (Exception exp)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, exp.ToString());
                    }
                }
                else
                    metalayout = ds.MetaLayout.DeepClone();

                // Working on a deep clone leaves ds.MetaLayout untouched; after clearing, the item
                // is added as a row item.
                metalayout.ClearLayout();
                metalayout.RowItems.Add(item, false);

                // When bit 8192 of Global.Property.EnableFeature is set, the layout becomes a
                // single select on this item, and an empty Description is filled from CaptionDesc,
                // or from Name if that is empty too. This writes to the item passed in, so the
                // caller's filter item changes as well.
                if ((Global.Property.EnableFeature & 8192) > 0)
                {
                    if (string.IsNullOrEmpty(item.Description))
                    {
                        string description = "";
                        if (!string.IsNullOrEmpty(item.CaptionDesc))
                            description = item.CaptionDesc;
                        else
                            description = item.Name;
                        item.Description = description;
                    }
                    metalayout.SelectType = enSelectType.Single;
                    metalayout.SingleItems.Add(item, false);
                }
                
                if (!string.IsNullOrEmpty(item.LabelField))
                {
                    MetaItemBase label_item = item.DeepClone();

                    // The label column is a clone of the item that points at LabelField; its code
                    // is "ITM" followed by the item object's hash code.
                    label_item.Code = "ITM" + item.GetHashCode().ToString();
                    label_item.MetaitemCode = item.LabelField;
                    label_item.SourceCode = item.LabelField;
                    // The last dot-separated part becomes the column name, e.g. LabelField
                    // "SALES.REGION_NAME" gives ColumnName "REGION_NAME" and Description
                    // "SALES.REGION_NAME"; a value without a dot is used whole.
                    string[] temp = item.LabelField.ToString().Split('.');
                    if (temp[temp.Length - 1] != null)
                    {
                        label_item.Description = item.LabelField.ToString();
                        label_item.ColumnName = temp[temp.Length - 1];
                    }
                    else
                    {
                        label_item.ColumnName = item.LabelField.ToString();
                        label_item.Description = item.LabelField.ToString();
                    }

                    if (!(label_item == null))
                        metalayout.RowItems.Add(label_item, false);
                }

                if (!string.IsNullOrEmpty(item.GroupCode))
                {
                    try
                    {
                        MetaItemBase cascadingItem = item;
                        MetaItemBase parentItem = null;
                        Stack<MetaItemBase> fil = new Stack<MetaItemBase>();

                        // 역순으로 반환
                        while (true)
                        {
                            // Each step follows ParentCode into ds.MetaLayout.FilterItems and
                            // stops at a missing parent or at a Group-type item, which is not
                            // pushed. For A with parent B, and B with parent C of type Group, only
                            // B is pushed and parentItem ends as B.
                            if (ds.MetaLayout.FilterItems.ContainsKey(cascadingItem.ParentCode))
                            {
                                cascadingItem = ds.MetaLayout.FilterItems[cascadingItem.ParentCode];
                                if (cascadingItem.Type == enMetaItemType.Group)
                                    cascadingItem = null;
                            }
                            else
                            {
                                cascadingItem = null;
                            }

                            if (cascadingItem == null) break;

                            parentItem = cascadingItem;

                            fil.Push(cascadingItem);
                        }


                        // 제일 끝 자식 필터에서 상단으로 참조하여 필터 재구성
                        foreach (var itlayout in fil)
                        {
                            // Enumerating the stack yields the topmost ancestor first. Each clone
                            // loses its children and takes that ancestor's ParentCode, so all
                            // copied filters share one parent. With no parent filter the stack is
                            // empty and nothing is added.
                            MetaItemBase newitemlayout = itlayout.DeepClone();
                            MetaLayoutArgs.RemoveAllChilds(newitemlayout);
                            newitemlayout.ParentCode = parentItem.ParentCode;                            

                            metalayout.AddFilterItem(newitemlayout);
                        }
                    }
                    catch (Exception exp)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, exp.ToString());
                    }

                }


                metalayout.DistinctRecord = false; //  lov, 조건 만족하는 데이터 중 중복ALL , lov 고유 값
                dsitem = new DatasetModel();
                dsitem.ConnectionCode = ds.ConnectionCode;
                dsitem.SourceType = enDataSourceType.MetaLayout;
                if (item.Category == enMetaItemCategory.DateRange)
                    metalayout.IncludeAttribute = true ;                
                metalayout.IncludeAttribute = true;//LOV Preview 시 No attribute 옵션 제외

                // The serialized layout is the dataset's definition; on the meta-server path it is
                // deserialized back into dsitem.MetaLayout and sent to the service to produce SQL.
                dsitem.SourceXML = metalayout.Serialize(true); //set 데이터셋 
                // SetFilterConditionControl looks up this code before creating a dataset, and
                // RemoveMetaControlDataset matches its "{ds.Code}_" prefix; both rely on
                // string.GetHashCode giving the same value for the same code within the running
                // process.
                dsitem.Code = string.Format("{0}_{1}", ds.Code, item.Code.GetHashCode());
                dsitem.Name = string.Format("{0}_{1}", ds.Name, item.Name);



                //SQL TAG
                if (!string.IsNullOrEmpty(item.LOV_SQL))
                {
                    // A stored LOV_SQL takes precedence over the meta service: it is
                    // Base64-decoded by MTXEncoder, then HTML-decoded, so entities such as "&lt;"
                    // become "<" in the SQL.
                    dsitem.SourceSQL = MTXEncoder.Decrypt(enEncodeType.Base64, item.LOV_SQL);
                    if (!string.IsNullOrEmpty(dsitem.SourceSQL))
                    {
                        dsitem.SourceSQL = HttpUtility.HtmlDecode(dsitem.SourceSQL);
                    }

                }
                else
                {
                    // Without LOV_SQL and with the meta server disabled, the dataset keeps only
                    // SourceXML and SourceSQL stays unset.
                    if (!Property.DisableMetaServer)
                    {
                        dsitem.MetaLayout = MetaLayoutArgs.Deserialize(dsitem.SourceXML);
                        DataSourceBase conn = Property.GetConnection("");
                        // The handler is attached before MakeMetaSQL is called, so a completion
                        // raised during that call is still handled; it copies the generated SQL
                        // text only when the status code is 0.
                        conn.ExecuteCompleted += (s, e) =>
                        {
                            try
                            {
                                if (e.Status.Code == 0)
                                {
                                    dsitem.SourceSQL = e.SyntaxError.SQLText;
                                }
                            }
                            catch (Exception exp)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, exp.ToString());
                            }
                            finally
                            {
                                // Setting the event in finally releases the WaitOne below even
                                // when reading the result throws.
                                evt.Set();
                            }
                        };
                        conn.MakeMetaSQL(Property.METAServiceURL, dsitem.SourceXML, false, "", true, 0, dsitem);
                        // Blocks with no timeout until the handler runs, which makes this method
                        // synchronous; the completion must be raised during MakeMetaSQL or on
                        // another thread.
                        evt.WaitOne();
                    }

                }
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, exp.ToString());
            }
            // Returns dsitem whatever stage was reached, so callers can get a dataset whose
            // SourceSQL is unset.
            return dsitem;
        }



       /// <summary>
       /// Makes sure the workbook names ctlItem.LinkedCell and ctlItem.InitCell exist on sheet P1.
       /// When LinkedCell is not yet a name, it scans down from _basepoint_ for a free row, writes
       /// the control name there and names the next two cells to the right as the linked and
       /// initial-value cells, writing DefaultValue into the second. An existing LinkedCell name
       /// leaves the sheet untouched.
       /// </summary>
       private static void GetControlRange(ref Microsoft.Office.Interop.Excel.Workbook wbobj, MetaControlItem ctlItem)
        {
            Microsoft.Office.Interop.Excel.Worksheet shParam = null;            
            Microsoft.Office.Interop.Excel.Range rngt = null;
            Microsoft.Office.Interop.Excel.Range nm = null;            
            Microsoft.Office.Interop.Excel.Range rng = null;
            Microsoft.Office.Interop.Excel.Range rngName = null;
            Microsoft.Office.Interop.Excel.Range rngdefvalue = null;

            try
            {                
                // Indexing Sheets with a missing sheet name throws rather than returning null;
                // either way the error is logged and nothing is created.
                shParam = (Microsoft.Office.Interop.Excel.Worksheet)wbobj.Sheets["P1"];

                if (shParam == null)
                    throw new Exception("shParam is null");

                
                nm = GetNameRange(wbobj, ctlItem.LinkedCell);

                if (nm == null)
                {
                    rngt = shParam.Range["_basepoint_"];
                    int count = 1;

                    // rngt is never reassigned, so the scan ends only at break or an exception;
                    // rows are tested downward, with count 1 being the cell directly below
                    // _basepoint_.
                    while (rngt != null)
                    {
                        rng = rngt.Offset[count, 0];
                        // A row is free when its first cell is empty and the cell to its right has
                        // no name; a row with an empty first cell but a named neighbour is
                        // skipped.
                        if (string.IsNullOrEmpty(rng.Value2))
                        {
                            rngName = rng.Offset[0, 1];

                            object rangeName = null;
                            try
                            {
                                // Range.Name throws when the cell has no defined name, so the
                                // empty catch leaves rangeName null to mark the cell as unnamed.
                                rangeName = rngName.Name;
                            }
                            catch
                            {
                            }

                            if (rangeName == null)
                            {
                                // The name refers to the neighbour cell by absolute A1 address,
                                // e.g. with _basepoint_ at A1 and count 1 it names B2 as
                                // ='P1'!$B$2, and A2 then receives the control name so later scans
                                // treat the row as used.
                                wbobj.Names.Add(ctlItem.LinkedCell, string.Format("='{0}'!{1}", shParam.Name, rngName.get_AddressLocal(Type.Missing, Type.Missing,
                                        XlReferenceStyle.xlA1, Type.Missing, Type.Missing)), Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                                // The break leaves rngName on the newly named cell, which the code
                                // after the loop needs.
                                rng.Value = ctlItem.Name;
                                break;
                            }
                            Marshal.ReleaseComObject(rangeName);
                        }

                        if (rng != null)                        
                        {
                            Marshal.ReleaseComObject(rng);
                            rng = null;
                        }
                        
                        if (rngName != null)
                        {
                            Marshal.ReleaseComObject(rngName);
                            rngName = null;
                        }
                            

                        count++;
                    }



                    // The cell to the right of the linked cell, C2 in the example above, becomes
                    // the initial-value cell; it gets the InitCell name only if that name does not
                    // exist yet.
                    rngdefvalue = rngName.Offset[0, 1];

                    if (GetNameRange(wbobj, ctlItem.InitCell) == null)
                        wbobj.Names.Add(ctlItem.InitCell, string.Format("='{0}'!{1}", shParam.Name,
                               rngdefvalue.get_AddressLocal(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing)), Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                    // An empty DefaultValue leaves whatever the cell already holds.
                    if (!string.IsNullOrEmpty(ctlItem.DefaultValue))
                        rngdefvalue.Value2 = ctlItem.DefaultValue;                    
                }
            }

            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, exp.ToString());

            }
            finally
            {                
                if (shParam != null) Marshal.ReleaseComObject(shParam);
                if (rng != null) Marshal.ReleaseComObject(rng);
                if (rngdefvalue != null) Marshal.ReleaseComObject(rngdefvalue);
                if (rngName != null) Marshal.ReleaseComObject(rngName);
                if (nm != null) Marshal.ReleaseComObject(nm);
            }

        }


        /// <summary>
        /// Builds the filter-prompt controls for ds on the active sheet and returns them as
        /// BaseControlModel entries, adding the datasets that list-type controls need to wb along
        /// the way. Screen updating and events are off during the work and restored afterwards.
        /// </summary>
        public static List<BaseControlModel> SetFilterConditionControl(BookModel wb, DatasetModel ds, bool clearBefore)
        {
            List<BaseControlModel> ctls = new List<BaseControlModel>();
            bool updatingStatus = false;
            bool enableEventState = false;

            // With clearBefore false nothing is done and an empty list is returned; the true value
            // is also passed on to CalcControlPosition.
            if (!clearBefore) return ctls;


            Workbook book = wb.BookObject;
            Microsoft.Office.Interop.Excel.Worksheet shP1 = null;


            List<MetaControlItem> ctlItems = new List<MetaControlItem>();
            
            
            

            try
            {
                // The current settings are saved before they are switched off, so finally can
                // restore them.
                updatingStatus = book.Application.ScreenUpdating;
                enableEventState = book.Application.EnableEvents;



                book.Application.ScreenUpdating = false;
                book.Application.EnableEvents = false;

                if (book == null)
                    throw new Exception("SetFilterCondtrol book is null");

                if (ds.MetaLayout == null)
                    throw new Exception("SetFilterCondtrol metalayout is null");

                // The active sheet becomes the target, and its name is used as TargetName for
                // every control and To control.
                shP1 = book.ActiveSheet;
                Dictionary<string, MetaItemBase> variables = new Dictionary<string, MetaItemBase>();
                // Variables are indexed by VariableName and the first occurrence is kept; a filter
                // whose variable name, prefixed with ':', is found here gets no control.
                foreach (MetaItemBase v in ds.MetaLayout.VariableItems)
                {
                    if (v.Type == enMetaItemType.Variable && v.Category == enMetaItemCategory.Variable)
                    {
                        if (!variables.ContainsKey(v.VariableName)) variables.Add(v.VariableName, v);
                    }

                }



                // 필터에 해당하는 아이템 컨트롤 생성

                //MultiLayout의 경우 Filter element이름이 중복됨.
                Dictionary<string, MetaItemBase> filters = new Dictionary<string, MetaItemBase>();
                foreach (MetaItemBase filterItem in ds.MetaLayout.FilterItems)
                {
                    if (filters.ContainsKey(filterItem.VariableName)) continue;
                    filters.Add(filterItem.VariableName, filterItem);
                }

                foreach (var filter in filters)
                {                    

                    MetaItemBase Item1 = filter.Value;                    
                    // Together with the next check, only filters with FilterType NoneFilter and a
                    // PromptType other than None produce controls.
                    if (Item1.FilterType != enFilterType.NoneFilter && Item1.PromptType != enPromptType.None)
                    {
                        continue;
                    }
                    if (Item1.PromptType == enPromptType.None)
                    {
                        continue;
                    }

                    DatasetModel dt = null;

                    if (Item1.PromptType == enPromptType.Display || Item1.PromptType == enPromptType.Select)
                    {
                        // MXITEM 경우 LOV SQL을 실행하여 값만 셋팅함.
                        if (Item1.Operator != enOperator.MX_ITEM)
                        {
                            // This uses the same key format as CreateMetaControlDataset's dataset
                            // code, so an existing lookup dataset in wb is reused instead of
                            // rebuilt; MX_ITEM operators get no dataset.
                            string strKey = string.Format("{0}_{1}", ds.Code, Item1.Code.GetHashCode());

                            if (!wb.DataSets.ContainsKey(strKey))
                            {
                                dt = CreateMetaControlDataset(ds, Item1);
                                wb.AddDataset(dt);
                            }
                            else
                                dt = wb.DataSets[strKey];
                        }
                    }




                    string sName = MetaItemBase.GetVariableName(Item1);

                    string sNameTo = sName + "_TO";


                    // e.g. sName "REGION" is skipped when a variable ":REGION" exists; any lookup
                    // dataset for it has already been added to wb above.
                    if (variables.ContainsKey(":" + sName))
                    {
                        continue;
                    }



                    MetaControlItem ctlItem = null;

                    ctlItem = MetaControlItem.GetControlItemV2(ds, Item1);

                    // Name and TargetName from GetControlItemV2 are replaced here; a control whose
                    // IsCreateControl is not true gets an empty TargetName.
                    ctlItem.Name = sName;

                    ctlItem.TargetName = shP1.Name;

                    if (dt != null)
                        ctlItem.DataSource = dt.Name;

                    if (ctlItem.IsCreateControl != true)
                        ctlItem.TargetName = "";


                    // These five control types get a TextBox label control placed just before them
                    // in ctlItems, named "LBL" plus the control name and sharing its variable
                    // name.
                    if (ctlItem.ControlType == enControlType.CheckBox ||
                        ctlItem.ControlType == enControlType.DateRange ||
                        ctlItem.ControlType == enControlType.ListBox ||
                        ctlItem.ControlType == enControlType.RadioGroup ||
                        ctlItem.ControlType == enControlType.ComboBox)
                    {
                        MetaControlItem ctlItemLabel = new MetaControlItem();
                        ctlItemLabel.Name = "LBL" + ctlItem.Name;
                        ctlItemLabel.ControlType = enControlType.TextBox;
                        ctlItemLabel.TargetName = ctlItem.TargetName;
                        ctlItemLabel.Description = ctlItem.Description;
                        ctlItemLabel.VarialbeName = sName;
                        ctlItems.Add(ctlItemLabel);
                    }

                    ctlItems.Add(ctlItem);


                    ////////////////////////////////////////////////////////////////////////////////////
                    /// To Control
                    /// 
                    List<string> Tmptest = new List<string>();
                    // The first default-value token becomes the control's own default and a second
                    // one configures the To control. With SupportBlankValue off, a plain split on
                    // ';' is used, e.g. "A;:B_VAR" gives "A" and ":B_VAR"; a null DefaultValue
                    // makes Split throw, and the method then returns an empty list.
                    if (Property.SupportBlankValue == false)
                    {


                        foreach (string DefaultValueparsing in ctlItem.DefaultValue.Split(';'))
                        {

                            Tmptest.Add(DefaultValueparsing);
                        }


                    }
                    else
                    {
                        // Tmptest[0] below needs ParseQueryValues to return at least one value.
                        Tmptest = SQLParsor.ParseQueryValues(ctlItem.DefaultValue);
                    }


                    if (ctlItem.ToControl != null)
                    {


                        string ToName = shP1.Name;
                        string ToDataSource = "";
                        string sDependVarname = "";
                        string sNameTo2 = "";
                        // Period controls and the TextBoxList, ListBox and TextBoxPlain_2 select
                        // types skip this block. Their To control gets no data source, no
                        // dependent variable and the name sName + "_TO", and their DefaultValue
                        // keeps all its tokens.
                        if (ctlItem.ControlType != enControlType.Period && ctlItem.ControlSelectType != enControlSelectType.Period &&
                            ctlItem.ControlSelectType != enControlSelectType.TextBoxList && 
                            ctlItem.ControlSelectType != enControlSelectType.ListBox &&
                            (ctlItem.ControlSelectType != enControlSelectType.TextBoxPlain_2))
                        {
                            DatasetModel dtTo = null;
                            if (Item1.PromptType == enPromptType.Display || Item1.PromptType == enPromptType.Select)
                            {
                                // The To control always gets a newly built dataset with "_TO"
                                // appended to its code, name and description; it is added only
                                // when wb has no dataset with that code yet.
                                dtTo = CreateMetaControlDataset(ds, Item1);

                                if (dtTo != null)
                                {
                                    dtTo.Code = dtTo.Code + "_TO";
                                    dtTo.Name = dtTo.Name + "_TO";
                                    dtTo.Description = dtTo.Description + "_TO";

                                    if (!wb.DataSets.ContainsKey(dtTo.Code))
                                        wb.AddDataset(dtTo);
                                }
                            }



                            ToName = shP1.Name;

                            if (dtTo != null) ToDataSource = dtTo.Name;

                            // A second token names the To control's dependent variable. When it
                            // starts with ':', it is resolved through GetVariableName and also
                            // becomes the To control's name; otherwise it is passed on as written
                            // and the name stays sName + "_TO".
                            if (Tmptest.Count > 1)
                            {


                                sDependVarname = Tmptest[1];
                                if (string.IsNullOrEmpty(Tmptest[1]) == false)
                                {


                                    // :변수명 형태 검사.
                                    if (Tmptest[1][0] == ':')
                                    {

                                        sDependVarname = MetaItemBase.GetVariableName(Tmptest[1]);
                                        sNameTo = sDependVarname;
                                    }

                                }
                            }

                            // The control keeps only the first token as its default, e.g.
                            // "A;:B_VAR" leaves "A".
                            ctlItem.DefaultValue = Tmptest[0];

                        }

                        sNameTo2 = sNameTo;

                        SetToControl(ctlItem.ToControl, ToName, ToDataSource, sDependVarname, sNameTo2);

                    }

                }

                //컨트롤 배치 및 리사이즈 계산
                Dictionary<string, MetaControlItem> ItemParsing = new Dictionary<string, MetaControlItem>();
                foreach (var it in ctlItems)
                {
                    MetaControlItem item = it;

                    // Walks each control and its chain of ToControl links, resetting IsUpdate to
                    // false on every one that has a variable name before positioning.
                    while (item != null)
                    {


                        if (string.IsNullOrEmpty(item.VarialbeName) == false)
                        {

                            if (ItemParsing.ContainsKey(item.VarialbeName) == false)
                            {
                                ItemParsing.Add(item.VarialbeName, item);
                            }
                            item.IsUpdate = false;
                        }
                        item = item.ToControl;
                    }
                }




                //필터를 순회하면서 거슬러 올라가면서 역순으로 호출, ToCotrol 있으면 배치
                List<MetaControlItem> CalcControl = new List<MetaControlItem>();
                // GetToControls fills CalcControl from each control in ctlItems order, and
                // CalcControlPosition then lays them all out in one call.
                foreach (var it in ctlItems)
                {
                    GetToControls(it, CalcControl);
                }


                CalcControlPosition(CalcControl, clearBefore);


                // Events and screen updating are switched off again so the conversion below runs
                // with them off, whatever the placement step left.
                book.Application.EnableEvents = false;
                book.Application.ScreenUpdating = false;


                // Items are passed to ConvertBaseControlModel in ctlItems order, so each label
                // comes just before its control.
                foreach (var item in ctlItems)
                {
                    MetaControlItem.ConvertBaseControlModel(ctls, item);

                }
                return ctls;
            }
            catch (Exception exp)
            {
                // The list is returned as filled so far, which is empty unless the failure
                // happened during the conversion loop.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, exp.ToString());
            }
            finally
            {
                // The saved settings are restored only where they differ, inside a catch-all so
                // restoring cannot throw out of finally.
                if (shP1 != null) Marshal.ReleaseComObject(shP1);

                try
                {
                    if (book.Application.ScreenUpdating != updatingStatus)
                        book.Application.ScreenUpdating = updatingStatus;
                    if (book.Application.EnableEvents != enableEventState)
                        book.Application.EnableEvents = enableEventState;
                }
                catch { }
            }
            return ctls;
        }




    }

}
