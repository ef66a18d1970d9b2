/*
 * Seeds a schedule's condition controls with starting values taken from the active workbook.
 * SetConditionForSchedule wraps the workbook in a book model and creates the condition view model
 * once, keeping it in _cvm for reuse. It then loads the condition XML into the control viewer,
 * reads the XML back, and hands it to SetInitCellToLinkedCell. That method deserializes the
 * controls and copies each control's init-cell value into its linked cell and into the control's
 * own value. When the caller flags the XML as coming from the C1 control, date pickers are
 * reformatted through FormatDateString; the method then recalculates Excel and returns the
 * reserialized XML.
 */
using System;
using System.Windows;
using System.Linq;
using System.Runtime.CompilerServices;
using AddinExpress.MSO;
using AddinExpress.XL;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.WindowsAPICodePack.Dialogs;
using Excel = Microsoft.Office.Interop.Excel;
using MahApps.Metro.Controls;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    #region Wrapped Class : Office Application
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        public void SetConditionForSchedule()
        {
            // The control viewer and the round-tripped condition XML are both stored on this book
            // object, so later steps read them from here rather than from locals.
            BookModel book = new BookModel(ExcelApp.ActiveWorkbook, _module.Model);

            // When there is no condition info, nothing further happens: no viewer is created and
            // no cell is written.
            string conditionInfo = GetConditionInfo(false);
            if (!string.IsNullOrEmpty(conditionInfo))
            {
                // ConditionViewModelFactory를 이용해서 ConditionViewModelBase 생성
                if (_cvm == null)
                    _cvm = ConditionViewModelFactory.GetConditionViewModel(_module, this);

                // ConditionControlViewer
                _cvm.CreateControlViewer(book);

                //xml을 c1 lc에 load
                book.ControlViewer.LoadC1Sheet(conditionInfo);

                //c1 lc로 부터 xml 추출
                book.ConditionInfoXML = book.ControlViewer.getDocumentXML();
                // The XML returned by SetInitCellToLinkedCell is discarded here; only its cell
                // writes and recalculation matter to this caller.
                if (book.ConditionInfoXML != null)
                {
                    //default 값(initcell)을 link cell에 setting
                    SetInitCellToLinkedCell(book.ConditionInfoXML, true);
                }
            }
        }

        /// <summary>
        /// ConditionControl 의 Init Cell 값을 Linked Cell 로 값 세팅
        /// </summary>
        /// <param name="xml">Condition XML String</param>
        /// <param name="isC1Control">c1 control일 경우 date type 값을 picker format 으로 변환</param>
        public string SetInitCellToLinkedCell(string xml, bool isC1Control = false)
        {
            // The input XML is returned unchanged if deserialization gives no document or if
            // anything throws before serialization.
            string retVal = xml;

            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("SetInitCellToLinkedCell Start Calculation : {0}", ExcelApp.Calculation.ToString()));
                MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", Activebook.Code, @"#SetInitCellToLinkedCell_START#{0}", Activebook.Code);

                MCV.Model.Document doc = MCV.Model.Document.DeSerialize(xml);
                if (doc != null && doc.AllControls != null)
                {
                    foreach (MCV.Model.BaseControlModel model in doc.AllControls)
                    {
                        // Only controls that have both an init cell and a linked cell are touched;
                        // every other control passes through unchanged into the reserialized XML.
                        if (model is MCV.Model.IInitCellSupport && model is MCV.Model.ILinkedCellSupport)
                        {
                            string initCell = (model as MCV.Model.IInitCellSupport).InitCell;
                            string linkedCell = (model as MCV.Model.ILinkedCellSupport).LinkedCell;

                            string initCellValue = GetRangeValue(initCell, initCell);

                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                                            string.Format("[{0}] -> [{1}] value[{2}]", initCell, linkedCell, initCellValue));

                            if ((model is MCV.Controls.DatePickerBaseModel) && (isC1Control))
                            {
                                #region [작업내역:G1-25-530470]
                                string dataFormat = string.Empty;
                                string parsedValue = string.Empty;
                                // Drops a leading apostrophe, Excel's text-entry prefix, so the
                                // date parser sees the bare date. For example, "'2025-11-19"
                                // becomes "2025-11-19", while an empty value stays empty.
                                string value = !string.IsNullOrEmpty(initCellValue) && initCellValue[0].Equals('\'') ? initCellValue.Substring(1) : initCellValue;
                                string controlType = "";

                                //single date 처리
                                if (model is MCV.Controls.DatePickerModel || model is MCV.Controls.MDatePickerModel)
                                {
                                    // DataFormat is preferred, and ViewFormat is used only when
                                    // DataFormat is null or empty; the between-date branch below
                                    // follows the same rule.
                                    if (model is MCV.Controls.DatePickerModel)
                                    {
                                        controlType = "DatePickerModel";
                                        dataFormat = (model as MCV.Controls.DatePickerModel).DataFormat;
                                        if (string.IsNullOrEmpty(dataFormat))
                                            dataFormat = (model as MCV.Controls.DatePickerModel).ViewFormat;

                                    }
                                    else
                                    {
                                        controlType = "MDatePickerModel";
                                        dataFormat = (model as MCV.Controls.MDatePickerModel).DataFormat;
                                        if (string.IsNullOrEmpty(dataFormat))
                                            dataFormat = (model as MCV.Controls.MDatePickerModel).ViewFormat;

                                    }
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                                           string.Format("ControlType:{0} value:{1} format:{2}", controlType, value, dataFormat));

                                    parsedValue = FormatDateString(value, dataFormat);

                                    // The leading apostrophe makes Excel keep the result as text
                                    // instead of converting it to a date serial. For example, with
                                    // format yyyyMMdd the linked cell gets "'20251119", and the
                                    // control value gets the same prefixed string.
                                    parsedValue = parsedValue.Insert(0, "'");

                                    SetRangeValue(linkedCell, parsedValue);

                                    model.ControlValue = parsedValue;

                                }
                                //from ~ to 처리
                                else if (model is MCV.Controls.DatePickerBetweenModel || model is MCV.Controls.MDatePickerBetweenModel)
                                {
                                    if (model is MCV.Controls.DatePickerBetweenModel )
                                    {
                                        controlType = "DatePickerBetweenModel";
                                        dataFormat = (model as MCV.Controls.DatePickerBetweenModel).DataFormat;
                                        if (string.IsNullOrEmpty(dataFormat))
                                            dataFormat = (model as MCV.Controls.DatePickerBetweenModel).ViewFormat;

                                    }
                                    else
                                    {
                                        controlType = "MDatePickerBetweenModel";
                                        dataFormat = (model as MCV.Controls.MDatePickerBetweenModel).DataFormat;
                                        if (string.IsNullOrEmpty(dataFormat))
                                            dataFormat = (model as MCV.Controls.MDatePickerBetweenModel).ViewFormat;
                                    }
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                                          string.Format("ControlType:{0} value:{1} format:{2}", controlType, value, dataFormat));

                                    // Range values are written only when the init value contains a
                                    // ';' separator. Otherwise the linked cell and control value
                                    // are left as they were. For example, "2025-01-01;2025-01-31"
                                    // with yyyyMMdd becomes "'20250101;20250131", and any parts
                                    // after the second are ignored.
                                    if (initCellValue.Contains(";"))
                                    {
                                        string from = string.Empty;
                                        string to = string.Empty;

                                        from = FormatDateString(value.Split(';')[0], dataFormat);
                                        to = FormatDateString(value.Split(';')[1], dataFormat);

                                        parsedValue = string.Join(";", new string[] { from, to });

                                        parsedValue = parsedValue.Insert(0, "'");

                                        SetRangeValue(linkedCell, parsedValue);

                                        model.ControlValue = parsedValue;
                                    }

                                }
                                #endregion

                            }
                            else
                            {
                                // For non-date controls, or when the C1 flag is off, the raw value
                                // is copied as read. An empty init value leaves the linked cell
                                // and control value untouched.
                                if (!string.IsNullOrEmpty(initCellValue))
                                {
                                    SetRangeValue(linkedCell, initCellValue);
                                    model.ControlValue = initCellValue;
                                }
                                
                            }
                        }
                    }
                    
                    // Serializing afterwards carries the updated ControlValue of each touched
                    // control into the returned XML.
                    retVal = doc.Serialize();
                }

                /// Cell Cell 계산을 수동으로 변환 (Epic:27946)
                ExcelApp.Calculate();

                // This log line is reached only after recalculation has run over all linked-cell
                // writes; it pairs with the start entries at the top for timing.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "SetInitCellToLinkedCell End");
                MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", Activebook.Code, @"#SetInitCellToLinkedCell_END#{0}", Activebook.Code);

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. Cells written before the failure keep their
                // new values, and retVal still holds the original XML.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }


            return retVal;
        }

        /// <summary>
        /// 날짜 string의 포멧 변경 (ex: '2025-11-19' -> '20251119' with Picker Format)
        /// </summary>
        private string FormatDateString(string value, string format)
        {
            // If both parse attempts fail, the input string comes back as it was.
            string parsedValue = value;

            try
            {
                try
                {
                    // In .NET format strings, lower-case "mm" means minutes, so it is turned into
                    // "MM" (months). This way a format such as "yyyy-mm-dd" produces the month.
                    format = format.Replace("mm", "MM");
                    // DateTime.Parse uses the current culture and accepts separated forms such as
                    // "2025-11-19"; compact strings like "20251119" usually fail here and fall
                    // through to the catch below.
                    parsedValue = DateTime.Parse(value).ToString(format);
                }
                catch
                {
                    // The fallback reads the compact yyyyMMdd form. For example, "20251119" with
                    // format "yyyy-MM-dd" gives "2025-11-19".
                    parsedValue = DateTime.ParseExact(value, "yyyyMMdd", null).ToString(format);
                }
            }

            catch (Exception e)
            {
                // Reached when the fallback parse also fails; the error is logged together with
                // the value and format, and the caller still receives the unconverted value.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,
                                    string.Format("Date Parse Error value:[{0}] foramt:[{1}] {2}", value, format, e.ToString()));
            }

            return parsedValue;
        }
    }

    #endregion

}
