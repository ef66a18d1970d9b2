/*
 * Opens the active or a named report in the designer, adds controls to the active book, builds
 * charts for chart-type dataset outputs, and uploads files. EditReport copies the view model's
 * Property into a fresh MatrixProperty, sets designer flags and a version 6 template on that copy,
 * and passes it with a semicolon-joined book string to ConditionVM.CreateMATRIXDesigner.
 * CheckEditReport clears IsEditMode before calling EditReport(true), so one flagged refresh opens
 * the designer only once. AddControl and CreateChartObjects work only through the active book, and
 * both upload methods delegate to _module.XAPI.
 */
using System;
using System.Collections.Generic;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using AddinExpress.MSO;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// Excel Matrix Management Object
    /// </summary>
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// 리포트 파일을 Edit Mode로 엽니다.
        /// Code 정보 미 입력상태로 호출되면, 현재 Activebook 정보를 설정
        /// </summary>
        /// <param name="isEdit">Edit 여부</param>
        /// <param name="code">Code</param>
        /// <param name="name">Book Name</param>
        /// <param name="description">Description</param>
        /// <param name="foldercode">폴더위치</param>
        public void EditReport(bool isEdit, string code = "", string name = "", string description = "", string foldercode = "")
        {
            try
            {
                // When the version 6 editing check returns true, the method returns before
                // touching focus or building any designer property.
                if (this.CheckApplicationEditing_Ver6(true))
                {
                    return;
                }
                this.SetFocusToExcel();
                // The flags below are set on this copy, so these assignments leave the view
                // model's own Property unchanged.
                MatrixProperty matrixProperty = new MatrixProperty();
                MatrixProperty.CopyValue(Property, matrixProperty);
                matrixProperty.IsOpening = true;
                matrixProperty.IsDesignerMode = true;
                matrixProperty.EnableWorkbook = true;
                // The bitwise OR adds the pin-designer-bar bit and keeps any feature bits already
                // disabled in the copied value.
                matrixProperty.DisableFeature |= DesignerProperty.Feature.File_PinDesignerBar;

                matrixProperty.UseAddin = true;
                matrixProperty.UseDirectExcelKill = true;
                BookModel book = this.Activebook;
                // Only for version 6, the empty template file name inside TemplateURL is swapped.
                // The language test lowercases first, so "JP" and "jp" both pick the Japanese
                // template. A URL that does not contain the name is left as it is.
                if (matrixProperty.AppInfo.MatrixVersion == 6)
                {
                    if (matrixProperty.LanguageCode.ToLower() == "jp")
                        matrixProperty.TemplateURL =
                            matrixProperty.TemplateURL.Replace("i-MATRIX_Template_empty.mtz",
                                "i-MATRIX_Template_empty_v6_jp.mtz");
                    else
                        matrixProperty.TemplateURL =
                            matrixProperty.TemplateURL.Replace("i-MATRIX_Template_empty.mtz",
                                "i-MATRIX_Template_empty_V6.mtz");
                }

                string strBook = string.Empty;
                try
                {
                    // strBook stays empty when isEdit is false. Without a code it takes the active
                    // book's values, and with a code it takes the arguments, e.g.
                    // "R01;Sales;Monthly;F10". If reading the active book throws, for example when
                    // there is none, the inner catch swallows it and the designer is still opened
                    // with an empty string.
                    if (isEdit && string.IsNullOrEmpty(code))
                        strBook = string.Format("{0};{1};{2};{3}", book.Code, book.BookInfo.Name, book.Description,
                            book.FolderCode);
                    else if (isEdit && !string.IsNullOrEmpty(code))
                        strBook = string.Format("{0};{1};{2};{3}", code, name, description, foldercode);
                }

                catch
                {
                }
                // This call runs in every case that gets past the editing check, with isEdit
                // passed through.
                ConditionVM.CreateMATRIXDesigner(matrixProperty, strBook, isEdit);
            }
            catch (Exception ex)
            {
                // Exceptions are logged at Alarm level and not rethrown, so callers get no failure
                // signal.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Alarm, ex.ToString());
            }

        }

        /// <summary>
        /// 컨트롤을 추가합니다.
        /// Activebook이 있는 경우에만 추가됩니다.
        /// </summary>
        /// <param name="sheetName">sheet Name</param>
        /// <param name="ctlType">컨트롤 타입</param>
        /// <param name="ctlName">컨트롤 이름</param>
        /// <param name="initCell">초기값으로 사용할 셀위치</param>
        /// <param name="linkedCell">Linking 셀</param>
        /// <param name="left">Left</param>
        /// <param name="top">Top</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        public void AddControl(string sheetName, iMETA.enControlType ctlType, string ctlName, string initCell, string linkedCell, string left, string top, string width, string height)
        {
            try
            {
                BookModel book = this.Activebook;
                // Without an active book or its ControlViewer, the call does nothing and reports
                // nothing.
                if (book!= null && book.ControlViewer != null)
                {
                    List<MCV.Model.BaseControlModel> controlLists = new List<MCV.Model.BaseControlModel>();
                    MetaControlItem item = new MetaControlItem(); ;
                    item.ControlType = ctlType;
                    item.Name = ctlName;
                    item.InitCell = initCell;
                    item.LinkedCell = linkedCell;
                    item.Left = left;
                    item.Top = top;
                    item.Width = width;
                    item.Height = height;
                    // The single item is converted to the control model and sent as a one-element
                    // list.
                    controlLists.Add(MetaControlItem.ConvertBaseControlModel(item));

                    book.ControlViewer.AddConditionControls(sheetName, controlLists, "");
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Alarm, ex.ToString());
            }
        }
        /// <summary>
        /// After a refresh in version 6, a report opened for editing (IsEditMode) goes on to the designer, once.
        /// </summary>
        private void CheckEditReport()
        {
            if (!Property.IsEditMode) return;
            // The flag is cleared before EditReport runs, so a later refresh does not open the
            // designer again.
            Property.IsEditMode = false;
            EditReport(true);
        }

        /// <summary>
        /// Charts of the active book's chart outputs: each dataset written with the Chart output type gets a
        /// chart on its sheet, named after the dataset and drawn from the range its data was written to; a
        /// chart already there takes the new range.
        /// </summary>
        private void CreateChartObjects()
        {
            BookModel wb = this.Activebook;
            if (wb == null || wb.DatasetRefs == null) return;
            foreach (KeyValuePair<string, DatasetRefCollection> pair in wb.DatasetRefs.DatasetRefs)
            {
                foreach (DatasetRef dsref in pair.Value)
                {
                    // Datasets that are not chart outputs, or that have no written range address,
                    // are skipped.
                    if (dsref.OutputProperty.OutputType != enOutputType.Chart || string.IsNullOrEmpty(dsref.OutputRangeAddress)) continue;
                    try
                    {
                        Microsoft.Office.Interop.Excel.Range source = dsref.TargetSheet.get_Range(dsref.OutputRangeAddress);
                        object charts = InvokeHelper.InvokeMethod(dsref.TargetSheet, "ChartObjects");
                        object chartObject = null;
                        // Looking up a missing chart by dataset code throws. The empty catch turns
                        // that into null, which leads to a new chart being added.
                        try { chartObject = InvokeHelper.InvokeMethod(charts, "Item", dsref.DatasetCode); }
                        catch { }
                        if (chartObject == null)
                        {
                            // A new chart is left-aligned with the source range and placed 10
                            // points below its bottom edge. For example, Top 30 and Height 100
                            // give a top of 140, and the chart is 400 by 250. It is then named
                            // after the dataset code, so later runs find it by Item.
                            chartObject = InvokeHelper.InvokeMethod(charts, "Add", InvokeHelper.GetPropertyValue(source, "Left"),
                                System.Convert.ToDouble(InvokeHelper.GetPropertyValue(source, "Top")) + System.Convert.ToDouble(InvokeHelper.GetPropertyValue(source, "Height")) + 10, 400, 250);
                            InvokeHelper.SetPropertyValue(chartObject, "Name", dsref.DatasetCode);
                        }
                        // Both existing and new charts are rebound to the range the dataset was
                        // last written to.
                        InvokeHelper.InvokeMethod(InvokeHelper.GetPropertyValue(chartObject, "Chart"), "SetSourceData", source);
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged per dataset, and the loop goes on to the remaining
                        // datasets.
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                }
            }
        }

        public bool UploadFile(string filePath, string serverFolder = "", string serverFilename = "", bool deleteOnComplete = false)
        {
            // Returns the XAPI upload result unchanged, without any error details.
            return _module.XAPI.UploadFile(filePath, serverFolder, serverFilename, deleteOnComplete);
        }
        public IXRIRIA.MATRIX6.DesignerModule.Model.ResultArgs UploadFileEx(string filePath, string serverFolder = "", string serverFilename = "", bool deleteOnComplete = false)
        {
            ResultArgs result = new ResultArgs();
            bool uploadResult = _module.XAPI.UploadFile(filePath, serverFolder, serverFilename, deleteOnComplete);
            // A failed upload maps to ErrorCode 275 with XAPI's last error message. Success sets
            // ErrorCode 0 and leaves the message at its default.
            if ( !uploadResult )
            {
                result.ErrorCode = 275;
                result.ErrorMessage = _module.XAPI.LastErrorMessage;
            }
            else
            {
                result.ErrorCode = 0;
            }
            return result;
        }
    }
}
