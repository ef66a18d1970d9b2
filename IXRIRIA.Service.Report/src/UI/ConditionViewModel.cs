/*
 * Adapts a report view model to the IControlHostView interface so that condition controls can read
 * and write workbook ranges, run macros, refresh data sources and query sheets and pivots. Almost
 * every member follows one pattern: call XLCultureHelper.SetXLCulture, forward the request by name
 * through late-bound InvokeMethod or GetPropertyValue calls, catch any exception, log it through
 * MTXTrace, and return a default value. Calls go either to _vm.XLModule or to the view model
 * object that XLViewModel fetches once and caches. The parameterless constructor leaves _vm null,
 * so members that dereference it then fail. Wrapped members only log; the rest throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MCV.MATRIX;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.Service.Report.UI
{
    #region ConditionViewModel
    /// 調件画面用ビューモデルとデザイナクラスとの間の抽象化クラス
    /// このクラスは、ビューモデルに対して、レポート実行時とデザイナモード時のインターフェイスを
    /// 抽象化して受け渡すために異なるデザイナ用ビューモデルからを置き換えが必要なメンバーのみを再定義します。
    public class ConditionViewModel : IControlHostView
    {
        /// 格納レポートレポートビューモデル
        protected Model.ReportViewModel _vm = null;
        /// 格納XLレポートビューモデル
        protected object _xlvm = null;

        /// デザイナモードかどうか
        public bool IsDesignerMode { get; }

        /// <summary>
        /// This property has no try block, so it throws if _vm or its module is missing.
        /// ShowConditionViewerScrollBar instead falls back to false.
        /// </summary>
        public bool HidePrevSheetConditionControl => _vm.XLModule.Property.HidePrevSheetConditionControl;

        /// <summary>
        /// The view model is fetched lazily through the module's "ViewModel" property and cached in
        /// _xlvm. If that property returns null, nothing is cached and the next access fetches it
        /// again.
        /// </summary>
        protected object XLViewModel
        {
            get
            {
                if (_xlvm == null)
                {
                    _xlvm = _vm.XLModule.GetPropertyValue("ViewModel");
                }
                return _xlvm;
            }
        }

        public int GetCalendarWeeklyDefineDay { get; }

        public bool IsRuntimeDesign { get; set; }

        public object propertyWindow { get; set; }

        public object propertyWPFWindow { get; set; }

        /// <summary>
        /// Any failure reading the module property, including a null _vm, yields false, so the
        /// scroll bar stays hidden.
        /// </summary>
        public bool ShowConditionViewerScrollBar
        {
            get
            {
                try
                {
                    return _vm.XLModule.Property.ShowConditionViewerScrollBar;
                }
                catch
                {
                    return false;
                }
            }
        }

        public ConditionViewModel()
        {

        }

        public ConditionViewModel(Model.ReportViewModel vm)
        {
            _vm = vm;
        }

        /// <summary>
        /// Reads one value per name, in the order given. If a read throws, the loop stops and the
        /// exception is logged. The returned list then holds only the values read before the
        /// failure, so it can be shorter than rangeNames.
        /// </summary>
        public List<IRangeValue> getRangeValues(List<string> rangeNames)
        {
            List<IRangeValue> result = new List<IRangeValue>();
            try
            {
                XLCultureHelper.SetXLCulture();
                foreach (var r in rangeNames)
                {
                    var v = (string)_vm.XLModule.InvokeMethod("GetRangeValue", r, r);
                    result.Add(new RangeValue(r, v));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return result;
        }

        /// <summary>
        /// Returns an empty string when the call throws. If the module itself returns null, null is
        /// passed through unchanged.
        /// </summary>
        public string getRangeValue(string rangeName)
        {
            string result = "";
            try
            {
                result = (string)_vm.XLModule.InvokeMethod("GetRangeValue", rangeName);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return result;
        }
        /// <summary>
        /// Delegates each item to setRangeValue and returns true regardless. A failed item is
        /// logged inside setRangeValue, and its false result is discarded here, so later items are
        /// still written.
        /// </summary>
        public bool setRangeValues(List<IRangeValue> rangeValues)
        {
            try
            {
                foreach (var rv in rangeValues)
                    setRangeValue(rv);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return true;
        }

        /// <summary>
        /// The wait parameter is not read in this body. The method returns false only when logging,
        /// the culture call or the module call throws.
        /// </summary>
        public bool setRangeValue(IRangeValue rv, System.Threading.AutoResetEvent wait = null)
        {
            try
            {
                XLCultureHelper.SetXLCulture();
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Trace, string.Format("SetRangeValue({0}→{1})", rv.Name, rv.Value));

                string v = rv.Value;
                // Prefixes a single quote so that Excel stores the value as literal text instead
                // of converting it. For example, "0123" becomes "'0123" and keeps its leading
                // zero. A value that already starts with a quote, such as "'abc", is left as is,
                // so it never gets a second quote. Null and empty values are passed through
                // unchanged.
                if (!string.IsNullOrEmpty(rv.Value) && rv.Value[0] != '\'')
                    v = string.Format("'{0}", v);

                _vm.XLModule.InvokeMethod("SetRangeValue", rv.Name, v);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
                return false;
            }
            finally
            {

            }
            return true;

        }


        /// <summary>
        /// Writes the value as a named variable through "SetVariable" rather than into a cell, with
        /// the third argument false. It returns true even when the call throws.
        /// </summary>
        public bool setControlValue(IRangeValue rangeValue)
        {
            try
            {
                XLCultureHelper.SetXLCulture();
                _vm.XLModule.InvokeMethod("SetVariable", rangeValue.Name, rangeValue.Value, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return true;
        }

        public void ShowQueryEditor()
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                _vm.XLModule.InvokeMethod("ShowQueryEditor");


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
        }

        /// <summary>
        /// The list is created before the try block and nothing is added to it, so callers always
        /// get an empty list.
        /// </summary>
        public List<IDataSource> getDataSourceList()
        {

            List<IDataSource> result = new List<IDataSource>();
            try
            {
                XLCultureHelper.SetXLCulture();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return result;
        }


        /// <summary>
        /// Always returns true, whether the macro ran, was skipped or failed. Errors surface only
        /// in the log.
        /// </summary>
        public bool MacroCall(string macroName, string controlName, string value)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                try
                {                    
                    XLPositionHelper.SetFocus((int)_vm.View.hWnd);
                    // While the module reports that it is running, the macro request is dropped
                    // and nothing is queued. Focus has already been set by this point.
                    if ((bool)_vm.XLModule.GetPropertyValue("IsRunning"))
                        return true;
                    // Any name that starts with "MX_EXPORT," is sent to the export branch,
                    // regardless of case. For example, "mx_export,Sheet1" selects case
                    // "MX_EXPORT". Every other name is matched in upper case against the built-in
                    // commands, and unmatched names fall through to the macro call.
                    switch (macroName.ToUpper().StartsWith("MX_EXPORT,") ? "MX_EXPORT" : macroName.ToUpper())
                    {
                        case "MX_REFRESH":
                            _vm.XLModule.InvokeMethod("RefreshData", "", "");

                            break;
                        case "MX_PRINT":
                            _vm.XLModule.InvokeMethod("PrintOut");
                            break;
                        case "MX_EXPORT":
                            // A name that reached this branch through the prefix test always has
                            // its comma at index 9, so the split path runs. An exact "MX_EXPORT"
                            // has no comma and exports a single workbook instead. The split uses
                            // the original casing. For "MX_EXPORT,a,b", ow_str is "a", and any
                            // later segments are ignored.
                            if (0 < macroName.IndexOf(","))
                            {
                                string[] s2 = macroName.Split(new string[] { "," }, StringSplitOptions.None);
                                macroName = s2[0];
                                string ow_str = s2[1];
                                _vm.XLModule.InvokeMethod("ExportFileEx", ExportFileFormat.MultiExcel, "", ow_str, false);
                            }
                            else
                            {
                                _vm.XLModule.InvokeMethod("ExportFile", ExportFileFormat.Excel, "");
                            }

                            break;
                        case "MX_METALAYOUT":
                            // The view model is flagged as running before the dataset window
                            // opens. The flag is not cleared in this method.
                            _vm.IsRunning = true;
                            _vm.XLModule.InvokeMethod("ShowDatasetWindow", false, enDataSourceType.MatrixReport);
                            break;
                        default:
                            // The macro call is tried first with the control name and value. If
                            // that throws, it is retried with the macro name alone.
                            try 
                            {
                                InvokeHelper.InvokeMethodEx(XLViewModel, "MacroCallEx", macroName, controlName, value); 
                            }
                            catch
                            {
                                InvokeHelper.InvokeMethod(XLViewModel, "MacroCallEx", macroName); 
                            }
                           
                            break;

                    }
                }
                catch
                {
                    // Reached when anything in the inner block throws, including SetFocus, the
                    // IsRunning cast or a built-in command. It makes one last one-argument macro
                    // call. In the export branch, macroName may already hold only the part before
                    // the comma.
                    try { InvokeHelper.InvokeMethod(XLViewModel, "MacroCallEx", macroName); }
                    catch (Exception ex2)
                    {
                        MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex2.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return true;
        }

        /// <summary>
        /// Looks up the dataset named ds.Name in the active book. It copies the dataset's
        /// connection code and the caller's data source type onto a new DataSource. Its SQL is
        /// replaced with the source SQL after BindSQLText has processed it against the workbook
        /// behind XLWindow. The result is handed to the callback with true and an empty message.
        /// The method returns true only if the dataset exists and the callback returns without
        /// throwing. Otherwise the callback is not invoked, or its exception is logged, and false
        /// is returned.
        /// </summary>
        public bool UpdateDataSource(IDataSource ds, object tag, DataSourceFillDelegate action)
        {
            bool result = false;
            try
            {
                XLCultureHelper.SetXLCulture();


                MCV.Model.DataSource ds2 = new MCV.Model.DataSource(ds.Name, ds.Description);

                object ds_object = null;
                object book = InvokeHelper.GetPropertyValue(XLViewModel, "Activebook");
                ds_object = InvokeHelper.InvokeMethod(book, "GetDataSet", ds.Name);
                if (ds_object != null)
                {
                    string bind_sql = (string)InvokeHelper.GetPropertyValue(ds_object, "SourceSQL");
                    string ConnectionCode = (string)InvokeHelper.GetPropertyValue(ds_object, "ConnectionCode");
                    bool IsNVarchar = (bool)InvokeHelper.GetPropertyValue(ds_object, "IsNVarchar");
                    
                    ds2.SQL = (string)InvokeHelper.InvokeMethod(XLViewModel, "BindSQLText", bind_sql, _vm.XLWindow.Parent, null, false, false, IsNVarchar);
                    ds2.ConnectionCode = ConnectionCode;
                    ds2.DataSourceType = ds.DataSourceType;
                    action(ds2, tag, true, String.Empty);
                    result = true;
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return result;
        }

        /// <summary>
        /// Performs the same lookup, binding and callback steps as UpdateDataSource, but reports
        /// nothing back. When no dataset matches the name, the callback is never called and the
        /// caller gets no signal.
        /// </summary>
        public void UpdateDataSourceDistinct(IDataSource ds, object tag, DataSourceFillDelegate action)
        {
            try
            {
                XLCultureHelper.SetXLCulture();

                MCV.Model.DataSource ds2 = new MCV.Model.DataSource(ds.Name, ds.Description);

                object ds_object = null;
                object book = InvokeHelper.GetPropertyValue(XLViewModel, "Activebook");
                ds_object = InvokeHelper.InvokeMethod(book, "GetDataSet", ds.Name);
                if (ds_object != null)
                {
                    string bind_sql = (string)InvokeHelper.GetPropertyValue(ds_object, "SourceSQL");
                    string ConnectionCode = (string)InvokeHelper.GetPropertyValue(ds_object, "ConnectionCode");
                    bool IsNVarchar = (bool)InvokeHelper.GetPropertyValue(ds_object, "IsNVarchar");

                    ds2.SQL = (string)InvokeHelper.InvokeMethod(XLViewModel, "BindSQLText", bind_sql, _vm.XLWindow.Parent, null, false, false, IsNVarchar);
                    ds2.ConnectionCode = ConnectionCode;
                    ds2.DataSourceType = ds.DataSourceType;

                    action(ds2, tag, true, String.Empty);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return;
        }


        public DataTable getListFillRange(string range)
        {
            DataTable dt = new DataTable();
            try
            {
                XLCultureHelper.SetXLCulture();

                string all = (string)_vm.XLModule.InvokeMethod("GetRangeValue", range);
                string[] rows = all.Split(new string[]
                           { "<@r@>" }, StringSplitOptions.None);

                foreach (string record in rows)
                {
                    string[] record_br = record.Split(new string[] { "<@c@>" }, StringSplitOptions.None);

                    // The column count is fixed by the first row. A later row with more cells
                    // makes Rows.Add throw an ArgumentException. That exception is logged, and the
                    // table is returned holding the rows added so far. Shorter rows leave their
                    // trailing columns null.
                    if (dt.Columns.Count <= 0)
                    {
                        for (int i = 0; i < record_br.Length; i++)
                        {
                            dt.Columns.Add(String.Format("col{0}", i + 1), typeof(string));
                        }
                    }
                    
                    dt.Rows.Add(record_br);
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return dt;

        }

        /// <summary>
        /// The result list is passed into the late-bound call, so items the callee adds to it end
        /// up in the returned list. It returns an empty list if the call throws.
        /// </summary>
        public List<string> getPivotFieldItems(string fieldName, bool checkedValue)
        {
            var result = new List<string>();
            try
            {
                XLCultureHelper.SetXLCulture();
                InvokeHelper.InvokeMethod(XLViewModel, "GetPivotFieldItems", fieldName, result, checkedValue);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return result;
        }

        public void setPivotFieldValue(string fieldName, string fieldValue)
        {
            try
            {
                XLCultureHelper.SetXLCulture();
                InvokeHelper.InvokeMethod(XLViewModel, "SetPivotFieldItem", fieldName, fieldValue);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
        }



        public void getExcelRange(enExcelRangeType type, string beforeRangeName, object tag, ExcelRangeSelectDelegate action)
        {

        }


        /// <summary>
        /// Reads sheet names directly from the Excel interop Workbook that is the parent of
        /// XLWindow, in the workbook's sheet order. If an error occurs partway through, the names
        /// collected before it are returned.
        /// </summary>
        public List<string> getWorkSheetNames()
        {
            List <string> result = new List<string>();
            try
            {
                XLCultureHelper.SetXLCulture();
                Microsoft.Office.Interop.Excel.Workbook wb = _vm.XLWindow.Parent;
                foreach (Microsoft.Office.Interop.Excel.Worksheet s in wb.Sheets)
                {
                    result.Add(s.Name);
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return result;
        }

        /// <summary>
        /// Returns null when the active sheet cannot be read, not an empty string.
        /// </summary>
        public string getActiveSheetName()
        {
            string result = null;
            try
            {
                XLCultureHelper.SetXLCulture();

                object ws = InvokeHelper.GetPropertyValue(XLViewModel, "ActiveSheet");
                result = (string)InvokeHelper.GetPropertyValue(ws, "Name");

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
            return result;
        }

        /// <summary>
        /// Activates the sheet by name through the module. The code argument is not passed on.
        /// </summary>
        public void setActiveWorkSheet(string code, string name)
        {
            try
            {
                XLCultureHelper.SetXLCulture();
                _vm.XLModule.InvokeMethod("ActivateSheet", name);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {

            }
        }

        /// <summary>
        /// Not wrapped in try, so any failure reaches the caller. The connection is requested with
        /// an empty key.
        /// </summary>
        public object getConnection()
        {
            return _vm.XLModule.Property.GetConnection("");
        }

        /// <summary>
        /// Handles only RefreshData and ShowConditionControl, and other command types do nothing.
        /// The value argument is not forwarded. For ShowConditionControl, focus is moved to Excel
        /// before the command is sent.
        /// </summary>
        void ExecuteCommand(enCommandType type, object value)
        {
            try
            {
                XLCultureHelper.SetXLCulture();
                switch (type)
                {
                    case enCommandType.RefreshData:
                        _vm.XLModule.InvokeMethod("ExecuteCommand", enCommandType.RefreshData.ToString(), "");
                        break;
                    case enCommandType.ShowConditionControl:
                        InvokeHelper.InvokeMethod(XLViewModel, "SetFocusToExcel");
                        _vm.XLModule.InvokeMethod("ExecuteCommand", enCommandType.ShowConditionControl.ToString(), "");
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// The command is skipped while the module reports that Excel is in an editing state.
        /// Exceptions from that check or from the command are logged and not rethrown.
        /// </summary>
        public void OnCommand(enCommandType type, object value)
        {
            try
            {
                bool isEditing = (bool)_vm.XLModule.InvokeMethod("CheckApplicationEditing_Ver6");
                if (isEditing)
                    return;
                ExecuteCommand(type, value);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        

        /// <summary>
        /// The members from here to the end return fixed values or do nothing, without contacting
        /// Excel. SetBorderStyle and IsReportCacheMode are the exceptions.
        /// </summary>
        public List<string> getExcelRangeNames()
        {
            return new List<string>();
        }

        public List<ExcelPivotField> getPivotFieldList()
        {
            return new List<ExcelPivotField>();
        }

        public string getBindSQL(string sql)
        {
            return "";
        }

        public List<string> getVariables()
        {
            // Returns null rather than an empty list, so callers must check for null before
            // enumerating.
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

        /// <summary>
        /// Returns true only while _vm.IsOpening is set and a cache item exists for the current
        /// book's code with UseCache enabled. Any exception, including one from reading the book's
        /// EnableCache property, makes it return false.
        /// </summary>
        public bool IsReportCacheMode()
        {
            var cache = false;

            try
            {
                object bookview = InvokeHelper.GetPropertyValue(XLViewModel, "Activebook");
                bool EnableCache = (bool)InvokeHelper.GetPropertyValue(bookview, "EnableCache");

                var item = _vm.GetReportCacheItem(_vm.Book.Code);

                if (_vm.IsOpening && item!=null && item.UseCache)
                    cache = true;
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return cache;
        }

        public void SheetNameChange()
        {
        }

        public bool IsViewerOpenning()
        {
            return false;
        }

        /// <summary>
        /// Not wrapped in try, so failures from the late-bound call or from resolving XLViewModel
        /// reach the caller. The call's return value is discarded.
        /// </summary>
        public void SetBorderStyle(string rngName)
        {
            _ = InvokeHelper.InvokeMethod(XLViewModel, "SetBorderStyle", rngName);
        }
    }
    #endregion ConditionViewModel
}
