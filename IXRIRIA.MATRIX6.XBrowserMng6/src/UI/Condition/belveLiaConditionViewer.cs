/*
 * Connects the MCV condition viewer host contract to an Excel-backed report module. Many members
 * forward by name to _cvm.XLModule.InvokeMethod, or use InvokeHelper to call into the module's
 * "ViewModel" object, which _vm caches. The usual pattern is to call XLCultureHelper.SetXLCulture,
 * make the call, log any exception through MTXTrace and return a default value, so callers seldom
 * see exceptions. _cvm and _wnd come from the constructor and are shared by every member. The
 * workbook, SQL binding and connection are reached through _wnd.SelectMainContent rather than
 * _cvm.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI.Condition
{
    /// <summary>
    ///  조회조건 비쥬얼(MCViewer)
    /// </summary>
    public class belveLiaConditionViewer : MCV.MATRIX.IControlHostView
    {
        #region Properties

        protected ContentControlViewModel _cvm;
        protected ViewerWindow _wnd;

        protected object _xlvm = null;
        /// <summary>
        /// Reads the module's "ViewModel" property on first use and caches it in _xlvm. If that
        /// read yields null, the property is read again on the next access.
        /// </summary>
        protected object _vm
        {
            get
            {
                if(_xlvm == null)
                {
                    _xlvm = _cvm.XLModule.GetPropertyValue("ViewModel");
                }
                return _xlvm;
            }
        }

        #region Implementation of MCV.MATRIX.IControlHostView

        public bool IsDesignerMode => false;

        // The viewer settings of the open report's property, as the designer module's (010) condition viewer reads them.
        public bool IsRuntimeDesign { get; set; }
        public object propertyWindow { get; set; }
        public object propertyWPFWindow { get; set; }
        /// <summary>
        /// These three settings are read from the module's Property object on every access, so they
        /// follow the report that is currently loaded.
        /// </summary>
        public bool ShowConditionViewerScrollBar => _cvm.XLModule.Property.ShowConditionViewerScrollBar;
        public bool HidePrevSheetConditionControl => _cvm.XLModule.Property.HidePrevSheetConditionControl;
        public int GetCalendarWeeklyDefineDay => _cvm.XLModule.Property.CalendarWeeklyDefineDay;

        /// <summary>
        /// Forwards the range name to the module's SetBorderStyle. A failure is only logged.
        /// </summary>
        public void SetBorderStyle(string rngName)
        {
            try
            {
                _cvm.XLModule.InvokeMethod("SetBorderStyle", new object[] { rngName }, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #endregion
        #endregion

        #region Public Methods

        /// <summary>
        /// Leaves _cvm and _wnd null. Members that use them then fail inside their try blocks and
        /// return their defaults, except getConnection, which lets the exception through.
        /// </summary>
        public belveLiaConditionViewer()
        {
        }
        public belveLiaConditionViewer(ContentControlViewModel cvm, ViewerWindow wnd)
        {
            _cvm = cvm;
            _wnd = wnd;
        }

        /// <summary>
        /// Passes each name twice, as both arguments of GetRangeValue. If one call throws, the loop
        /// stops and the values collected so far are returned.
        /// </summary>
        public List<MCV.MATRIX.IRangeValue> getRangeValues(List<string> rangeNames)
        {
            List<MCV.MATRIX.IRangeValue> ret = new List<MCV.MATRIX.IRangeValue>();

            try
            {
                XLCultureHelper.SetXLCulture();
                foreach (string fieldName in rangeNames)
                {
                    string value = (string)_cvm.XLModule.InvokeMethod("GetRangeValue", new object[] { fieldName, fieldName }, false);
                    ret.Add(new MCV.MATRIX.RangeValue(fieldName, value));
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Returns "" when the call throws. A null result from the module is passed through
        /// unchanged.
        /// </summary>
        public string getRangeValue(string rangeName)
        {
            string ret = "";

            try
            {
                ret = (string)_cvm.XLModule.InvokeMethod("GetRangeValue", new object[] { rangeName }, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return ret;

        }

        /// <summary>
        /// The result of each setRangeValue call is ignored, so this returns true even when some
        /// items failed. Only a null list reaches the outer catch.
        /// </summary>
        public bool setRangeValues(List<MCV.MATRIX.IRangeValue> rangeValues)
        {
            try
            {
                foreach (MCV.MATRIX.IRangeValue rv in rangeValues)
                    setRangeValue(rv);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// Logs the assignment, then writes the value as Excel text by prefixing an apostrophe. For
        /// example, "2024" becomes "'2024", while "'abc", "" and null are passed unchanged. Returns
        /// false only when an exception is caught, and wait is never used.
        /// </summary>
        public bool setRangeValue(MCV.MATRIX.IRangeValue rv, AutoResetEvent wait = null)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Info, string.Format("SetRangeValue({0}→{1})", rv.Name, rv.Value));

                string value = rv.Value;
                if (!string.IsNullOrEmpty(rv.Value) && rv.Value[0] != '\'')
                    value = string.Format("'{0}", value);

                _cvm.XLModule.InvokeMethod("SetRangeValue", new object[] { rv.Name, value }, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets a variable through SetVariable, passing false as the third argument, and returns
        /// true whether or not the call succeeded.
        /// </summary>
        public bool setControlValue(MCV.MATRIX.IRangeValue rangeValue)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                _cvm.XLModule.InvokeMethod("SetVariable", new object[] { rangeValue.Name, rangeValue.Value, false }, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return true;
        }

        public void ShowQueryEditor()
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                _cvm.XLModule.InvokeMethod("ShowQueryEditor", new object[] { }, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public List<MCV.MATRIX.IDataSource> getDataSourceList()
        {
            List<MCV.MATRIX.IDataSource> ret = new List<MCV.MATRIX.IDataSource>();
            try
            {
                XLCultureHelper.SetXLCulture();
                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Focuses the viewer window first and does nothing while the module reports IsRunning. The
        /// method always returns true.
        /// </summary>
        public bool MacroCall(string macroName, string controlName, string value)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                try
                {
                    XLPositionHelper.SetFocus((int)_wnd.hWnd);
                    if ((bool)_cvm.XLModule.GetPropertyValue("IsRunning")) return true;

                    // Matching ignores case. Any name that begins with "MX_EXPORT," is matched as
                    // MX_EXPORT, and every other name is matched by its whole upper-cased text.
                    switch (macroName.ToUpper().StartsWith("MX_EXPORT,") ? "MX_EXPORT" : macroName.ToUpper())
                    {
                        case "MX_REFRESH":
                            _cvm.XLModule.InvokeMethod("RefreshData", new object[] { "", "" }, false);
                            break;

                        case "MX_PRINT":
                            _cvm.XLModule.InvokeMethod("PrintOut", null, false);
                            break;

                        case "MX_EXPORT":
                            // Taking "MX_EXPORT,report1" as an example, the comma is at index 9,
                            // so "report1" goes to ExportFileEx. Text after a second comma is
                            // dropped. Plain "MX_EXPORT" has no comma, so IndexOf returns -1 and
                            // ExportFile is used instead.
                            if (0 < macroName.IndexOf(","))
                            {
                                var p = macroName.Split(new string[] { "," }, StringSplitOptions.None);
                                macroName = p[0];
                                var f = p[1];
                                _cvm.XLModule.InvokeMethod("ExportFileEx", new object[] { ExportFileFormat.XLSX, "", f, false }, false);
                                break;
                            }
                            _cvm.XLModule.InvokeMethod("ExportFile", new object[] { ExportFileFormat.XLSX, "" }, false);
                            break;

                        case "MX_METALAYOUT":
                            // Marks the model as running before the dataset window opens, so a
                            // MacroCall made during that time returns at the IsRunning check.
                            _cvm.Model.IsRunning = true;
                            _cvm.XLModule.InvokeMethod("ShowDatasetWindow", new object[] { false, enDataSourceType.SP }, false);
                            break;

                        default:
                            // Tries the three-argument MacroCallEx through InvokeMethodEx first.
                            // If that throws, it retries with the macro name alone.
                            try
                            {
                                InvokeHelper.InvokeMethodEx(_vm, "MacroCallEx", new object[] { macroName, controlName, value });
                            }
                            catch
                            {
                                InvokeHelper.InvokeMethod(_vm, "MacroCallEx", new object[] { macroName });
                            }
                            break;
                    }
                }
                catch
                {
                    // Any exception from the focus call, the IsRunning read or a built-in macro
                    // also falls back to calling MacroCallEx with the macro name alone.
                    try
                    {
                        InvokeHelper.InvokeMethod(_vm, "MacroCallEx", new object[] { macroName });
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// Looks up the dataset with the same name in the view model's Activebook. BindSQLText
        /// binds its SourceSQL against the selected content's workbook, the connection code is
        /// copied, and the result is passed to action with success true. If no dataset is found,
        /// action is not called and the method returns false.
        /// </summary>
        public bool UpdateDataSource(MCV.MATRIX.IDataSource ds, object tag, MCV.MATRIX.DataSourceFillDelegate action)
        {
            bool ret = false;

            try
            {
                XLCultureHelper.SetXLCulture();

                var newDs = new MCV.Model.DataSource(ds.Name, ds.Description);

                var vm = _vm;
                object dataset = null;

                var activebook = InvokeHelper.GetPropertyValue(vm, "Activebook");
                dataset = InvokeHelper.InvokeMethod(activebook, "GetDataSet", new object[] { ds.Name });

                if (dataset != null)
                {
                    string sourceSQL = (string)InvokeHelper.GetPropertyValue(dataset, "SourceSQL");
                    string connectionCode = (string)InvokeHelper.GetPropertyValue(dataset, "ConnectionCode");

                    newDs.SQL = (string)InvokeHelper.InvokeMethod(vm, "BindSQLText", new object[] { sourceSQL, _wnd.SelectMainContent.ViewModel.XLWindow.Parent, null, false, false });
                    newDs.ConnectionCode = connectionCode;

                    newDs.DataSourceType = ds.DataSourceType;

                    action(newDs, tag, true, string.Empty);
                    // This is set only after action returns, so an exception thrown inside the
                    // callback also yields false.
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Follows the same steps as UpdateDataSource but reports nothing to the caller. Action is
        /// called only when the dataset exists.
        /// </summary>
        public void UpdateDataSourceDistinct(MCV.MATRIX.IDataSource ds, object tag, MCV.MATRIX.DataSourceFillDelegate action)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                var newDs = new MCV.Model.DataSource(ds.Name, ds.Description);
                var vm = _vm;
                object dataset = null;
                var activebook = InvokeHelper.GetPropertyValue(vm, "Activebook");
                dataset = InvokeHelper.InvokeMethod(activebook, "GetDataSet", new object[] { ds.Name });

                if (dataset != null)
                {
                    string sourceSQL = (string)InvokeHelper.GetPropertyValue(dataset, "SourceSQL");
                    string connectionCode = (string)InvokeHelper.GetPropertyValue(dataset, "ConnectionCode");

                    newDs.SQL = (string)InvokeHelper.InvokeMethod(vm, "BindSQLText", new object[] { sourceSQL, _wnd.SelectMainContent.ViewModel.XLWindow.Parent, null, false, false });
                    newDs.ConnectionCode = connectionCode;
                    newDs.DataSourceType = ds.DataSourceType;

                    action(newDs, tag, true, string.Empty);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public System.Data.DataTable getListFillRange(string range)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            try
            {
                XLCultureHelper.SetXLCulture();

                string rangevalue = (string)_cvm.XLModule.InvokeMethod("GetRangeValue", new object[] { range }, false);

                string[] rows = rangevalue.Split(new string[] { "<@r@>" }, StringSplitOptions.None);
                // 데이터테이블 컬럼 갯수는 기본이 될 첫로우의 컬럼갯수로 만들어야함.
                // 컬럼생성후 {0}, {1}, ... 컬럼명은 의미없어지나 바뀔 가능성이 없으므로 컬럼index로 구하는걸로 적용
                foreach (string r in rows)
                {
                    string[] col = r.Split(new string[] { "<@c@>" }, StringSplitOptions.None);

                    if (dt.Columns.Count <= 0)
                    {
                        for(int i = 0; i < col.Length; i++)
                        {
                            dt.Columns.Add(string.Format("col{0}", i + 1), typeof(string));
                        }
                    }
                    // A row with fewer cells leaves its last columns null. A row with more cells
                    // than the first row throws, which ends the loop, and the table is returned
                    // with the rows added so far.
                    dt.Rows.Add(col);
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return dt;
        }

        /// <summary>
        /// The list itself is passed to GetPivotFieldItems and returned afterwards, so it holds
        /// only what that call added. If the call throws, the list is returned as it stands.
        /// </summary>
        public List<string> getPivotFieldItems(string fieldName, bool checkedValue)
        {
            List<string> ret = new List<string>();
            try
            {
                XLCultureHelper.SetXLCulture();

                InvokeHelper.InvokeMethod(_vm, "GetPivotFieldItems", new object[] { fieldName, ret, checkedValue });
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return ret;
        }

        public void setPivotFieldValue(string fieldName, string fieldValue)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                InvokeHelper.InvokeMethod(_vm, "SetPivotFieldItem", new object[] { fieldName, fieldValue });
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void getExcelRange(MCV.MATRIX.enExcelRangeType type, string beforeRangeName, object tag, MCV.MATRIX.ExcelRangeSelectDelegate action)
        {
        }

        /// <summary>
        /// Reads sheet names straight from the Excel Interop workbook of the selected main content.
        /// On failure the names gathered so far are returned.
        /// </summary>
        public List<string> getWorkSheetNames()
        {
            List<string> lst = new List<string>();
            try
            {
                XLCultureHelper.SetXLCulture();

                Workbook wb = _wnd.SelectMainContent.ViewModel.XLWindow.Parent;

                foreach (Worksheet sheet in wb.Sheets)
                {
                    lst.Add(sheet.Name);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return lst;
        }

        /// <summary>
        /// Returns null when the active sheet or its name cannot be read.
        /// </summary>
        public string getActiveSheetName()
        {
            string name = null;

            try
            {
                XLCultureHelper.SetXLCulture();

                var vm = _vm;
                var activeSheet = InvokeHelper.GetPropertyValue(vm, "ActiveSheet");
                name = (string)InvokeHelper.GetPropertyValue(activeSheet, "Name");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return name;
        }

        /// <summary>
        /// Only the sheet name is passed to ActivateSheet.
        /// </summary>
        public void setActiveWorkSheet(string code, string name)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                _cvm.XLModule.InvokeMethod("ActivateSheet", new object[] { name }, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }


        /// <summary>
        /// Has no try block, so failures reach the caller. The connection comes from the selected
        /// main content's module, not from _cvm.
        /// </summary>
        public object getConnection()
        {
            return _wnd.SelectMainContent.ViewModel.XLModule.Property.GetConnection("");
        }

        /// <summary>
        /// Handles only Refresh and Print, and any other command type does nothing. Before printing
        /// it moves focus to Excel through the view model.
        /// </summary>
        private void ExecuteCommand(MCV.MATRIX.enCommandType type, object value)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                switch (type)
                {
                    case MCV.MATRIX.enCommandType.Refresh: _cvm.XLModule.InvokeMethod("ExecuteCommand", new object[] { MCV.MATRIX.enCommandType.Refresh.ToString(), "" }, false); break;
                    case MCV.MATRIX.enCommandType.Print:
                        //3043371: 조회조건 Excel창에서 인쇄버튼 클릭시 크래킹
                        InvokeHelper.InvokeMethod(_vm, "SetFocusToExcel", new object[] { });   
                        _cvm.XLModule.InvokeMethod("ExecuteCommand", new object[] { MCV.MATRIX.enCommandType.Print.ToString(), "" }, false); break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Drops the command without notice while CheckApplicationEditing_Ver6 returns true. A null
        /// result fails the bool cast and is logged.
        /// </summary>
        public void OnCommand(MCV.MATRIX.enCommandType type, object value)
        {
            try
            {
                var isEditing = _cvm.XLModule.InvokeMethod("CheckApplicationEditing_Ver6", null, false);
                if ((bool)isEditing)
                    return;

                ExecuteCommand(type, value);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public List<string> getExcelRangeNames()
        {
            List<string> rngs = new List<string>();

            return rngs;
        }
        public List<MCV.MATRIX.ExcelPivotField> getPivotFieldList()
        {
            List<MCV.MATRIX.ExcelPivotField> rng = new List<MCV.MATRIX.ExcelPivotField>();

            return rng;
        }
        public string getBindSQL(string sql)
        {
            return "";
        }
        public List<string> getVariables()
        {

            return null;
        }
        public object getApplication()
        {
            return null;
        }
        public void ShowPropertyWindow(bool isShow)
        {

        }

        public void setControlSize(double size)
        {

        }

        public void EnableAllMenu(bool bEnable)
        {

        }

        //184966 캐시 모드 동작 조건 : Dataset2의 EnableCache 옵션이 체크되어 있는 경우
        public bool IsReportCacheMode()
        {
            // Returns true only while the model is opening and the active book's EnableCache is
            // true. Any failure reading either value gives false.
            try
            {
                var activebook = InvokeHelper.GetPropertyValue(_vm, "Activebook");
                var enableCache = (bool)InvokeHelper.GetPropertyValue(activebook, "EnableCache");

                return _cvm.Model.IsOpening && enableCache ? true : false;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                return false;
            }
        }

        public void SheetNameChange()
        {

        }

        /// <summary>
        /// Reports the model's IsOpening flag directly, with no exception handling.
        /// </summary>
        public bool IsViewerOpenning()
        {
            return _cvm.Model.IsOpening;
        }
        #endregion
    }
}
