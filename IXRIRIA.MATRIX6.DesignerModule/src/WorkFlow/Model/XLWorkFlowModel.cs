/*
 * Connects the designer's workflow activities to the running Excel application. The constructor
 * reads the module, property set and Excel application from a view model by property name, reads
 * an API object from that module, and registers itself as the static current instance. Static
 * helpers then read that instance to list visible worksheets, execute plans, datasets, condition
 * sheets and controls for the designer. SetProperties declares named workflow arguments, and
 * GetRuntimeArgs supplies values under the same names. Address-picking helpers move the main
 * window off-screen, show Excel's range InputBox, and write the chosen address back into a
 * workflow model item. The static members rely on CurrentInstance, MainWindow and ExcelApp, so a
 * model must be constructed before they are used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Interop;

using System.Activities;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.Services;
using System.Activities.Presentation.View;
using System.Activities.Presentation.Hosting;
using System.Windows;

using Microsoft.Office.Interop.Excel;
using MCV.Model;
using MCV.Collection;

using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;
using IXRIRIA.ZENRELIO.Core;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model
{
    /// <summary>
    /// Only one instance is tracked: each construction overwrites _instance, MainWindow and the
    /// Excel application, so the static helpers act on the most recently built model.
    /// </summary>
    public class XLWorkFlowModel
    {
        public const string RefreshButtonSettingID = "SW_REFRESH_BTN";

        /// <summary>
        /// Shared by every instance and by the static ExcelApp property; XLApp, ActiveSheet, Range
        /// and StatusBar all read this one field.
        /// </summary>
        private static Microsoft.Office.Interop.Excel.Application _xlapp = null;
        private static XLWorkFlowModel _instance;

        /// <summary>
        /// Held as object and read by property name through InvokeHelper; the ViewModel property
        /// casts it to BelveLiaViewModel on each read.
        /// </summary>
        private Object _vm = null;
        
        /// <summary>
        /// The view model's "Module" object; GetPropertyValue, GetPropertyValueEx, SetProperty and
        /// InvokeMethod all forward to it by name.
        /// </summary>
        private Object _xlmodule = null;
        /// <summary>
        /// Read from the module during construction, so it can only be set after _xlmodule is.
        /// </summary>
        private Object _xapi = null;
        
        private BookModel _wb;
        private MatrixProperty _property;

        public bool SSOTokenOpen { get; set; }
        /// <summary>
        /// Null until SetReportVariables is first called, which replaces it with a new list each
        /// time.
        /// </summary>
        public List<string> ReportVariables { get; set; }
        /// <summary>
        /// Set by each constructor and used by GetXLRange to move the window aside and restore it
        /// around the range picker.
        /// </summary>
        public static System.Windows.Window MainWindow { get; set; }
        
        public static Microsoft.Office.Interop.Excel.Application ExcelApp
        {
            get { return _xlapp; }
            set { _xlapp = value; }
        }

        public BookModel Book
        {
            get { return _wb; }
        }
        
        public MatrixProperty Property
        {
            get { return _property; }
        }

        public static XLWorkFlowModel CurrentInstance
        {
            get { return _instance; }
        }
        
        public Microsoft.Office.Interop.Excel.Application XLApp
        {
            get { return _xlapp; }
        }
        
        public Microsoft.Office.Interop.Excel.Worksheet ActiveSheet
        {
            get
            {
                return _xlapp.ActiveSheet;
            }
        }

        public Microsoft.Office.Interop.Excel.Range Range(string address)
        {
            // An address without a sheet name is resolved by Excel against the active sheet.
            return _xlapp.Range[address];
        }
        
        public string StatusBar
        {
            get
            {
                // When the bar shows Excel's default text, the property holds false, which
                // Convert.ToString turns into "False".
                return Convert.ToString(_xlapp.StatusBar);
            }
            set
            {
                // Excel takes false to give the bar back to its own messages, so null or empty
                // text restores the default instead of showing a blank bar.
                if (string.IsNullOrEmpty(value))
                    _xlapp.StatusBar = false;
                else
                    _xlapp.StatusBar = value;
            }
        }
        
        public BelveLiaViewModel ViewModel
        {
            get
            {
                return (BelveLiaViewModel)_vm;
            }
        }

        public Object XAPI
        {
            get
            {
                return _xapi;
            }
        }

        public static IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionPlanModel CurrentActionPlanModel { get; set; }

        public XLWorkFlowModel(System.Windows.Window wndMain, Object vm, BookModel wb)
        {
            // All setup sits in one try: a failing lookup is logged and the fields after it keep
            // their previous or null values. _instance is assigned before the property set, Excel
            // application and API object are read, so the model is registered even if those reads
            // fail.
            try
            {
                MainWindow = wndMain;
                _vm = vm;

                // Must be read before the "XAPI" lookup below, because GetPropertyValue reads from
                // _xlmodule.
                _xlmodule = InvokeHelper.GetPropertyValue(_vm, "Module");
                _wb = wb;
                _instance = this;
                _property = (IXRIRIA.MATRIX6.DesignerModule.Model.MatrixProperty)InvokeHelper.GetPropertyValue(_vm, "Property");
                _xlapp = (Microsoft.Office.Interop.Excel.Application)InvokeHelper.GetPropertyValue(_vm, "ExcelApp");
                _xapi = GetPropertyValue("XAPI");
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        /// <summary>
        /// The keys match the argument names that SetProperties declares, so a builder prepared
        /// there can be run with this dictionary as its inputs. Each call creates new active-cell,
        /// active-sheet and language objects.
        /// </summary>
        public Dictionary<string, object> GetRuntimeArgs()
        {
            Dictionary<string, object> pairs = new Dictionary<string, object>()
            {
                { "app", this },
                { "env", Property },
                { "ActiveCell", new XLActiveCell(XLApp) },
                { "ActiveSheet", new XLActiveSheet(XLApp) },
                { "Strings", new LanguageManager() }
            };

            return pairs;
        }

        /// <summary>
        /// Adds each argument only when it is missing, so calling it again on a prepared builder
        /// keeps existing arguments. "Strings" is the exception: it is replaced whenever its type
        /// is not InArgument&lt;LanguageManager&gt;. Any error is logged and the builder is left as
        /// far as it got.
        /// </summary>
        public static void SetProperties(ActivityBuilder ab)
        {
            try
            {
                if (!ab.Properties.Contains("app"))
                    ab.Properties.Add(new DynamicActivityProperty { Name = "app", Type = typeof(InArgument<XLWorkFlowModel>) });

                if (!ab.Properties.Contains("env"))
                    ab.Properties.Add(new DynamicActivityProperty { Name = "env", Type = typeof(InArgument<BelveLiaProperty>) });

                if (!ab.Properties.Contains("ActiveCell"))
                    ab.Properties.Add(new DynamicActivityProperty { Name = "ActiveCell", Type = typeof(InArgument<XLActiveCell>) });

                if (!ab.Properties.Contains("ActiveSheet"))
                    ab.Properties.Add(new DynamicActivityProperty { Name = "ActiveSheet", Type = typeof(InArgument<XLActiveSheet>) });
                                
                if (!ab.Properties.Contains("Strings") || ab.Properties["Strings"].Type != typeof(InArgument<LanguageManager>))
                {
                    // Removing an absent key just returns false, so this one path covers both the
                    // missing and the wrong-type case.
                    ab.Properties.Remove("Strings");
                    ab.Properties.Add(new DynamicActivityProperty { Name = "Strings", Type = typeof(InArgument<LanguageManager>)});
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        /// <summary>
        /// Lists only sheets of worksheet type that are visible, which leaves out hidden and very
        /// hidden sheets, in workbook order. With no book an empty list is returned. This method
        /// has no try, so errors reach the caller.
        /// </summary>
        public static List<string> GetSheets()
        {
            List<string> Sheets = new List<string>();
            BookModel wb = CurrentInstance.Book;
            if (wb != null && wb.BookObject != null)
            {
                foreach (Worksheet sheet in wb.BookObject.Worksheets)
                {
                    if (sheet.Type == XlSheetType.xlWorksheet && sheet.Visible == XlSheetVisibility.xlSheetVisible)
                        Sheets.Add(sheet.Name);
                }
            }

            return Sheets;
        }

        /// <summary>
        /// Names follow ExecuteList order and duplicates are kept; on an exception the names
        /// gathered so far are returned.
        /// </summary>
        public static List<string> GetPlans()
        {
            List<string> Plans = new List<string>();
                        
            try
            {
                BookModel wb = CurrentInstance.Book;
                if (wb != null && wb.ExecutePlanListModel != null)
                {
                    if (wb.ExecutePlanListModel.ExecuteList != null)
                    {
                        foreach (ExecutePlan plan in wb.ExecutePlanListModel.ExecuteList)
                        {
                            Plans.Add(plan.Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, e.ToString());
            }

            return Plans;
        }

        /// <summary>
        /// Returns null rather than an empty collection when no book is loaded.
        /// </summary>
        public static DatasetCollection GetDataSets()
        {
            DatasetCollection Datasets = null;

            if (CurrentInstance.Book != null)
                Datasets = CurrentInstance.Book.DataSets;

            return Datasets;
        }

        /// <summary>
        /// Returns null if SetReportVariables has never run.
        /// </summary>
        public static List<string> GetReportVariables()
        {
            return CurrentInstance.ReportVariables;
        }

        /// <summary>
        /// Returns null when there is no book or control viewer, or when reading the sheets throws.
        /// </summary>
        public static KeyValueCollection GetConditionSheets()
        {
            KeyValueCollection keyvals = null;

            try
            {
                if (CurrentInstance.Book != null && CurrentInstance.Book.ControlViewer != null)
                {
                    keyvals = CurrentInstance.Book.ControlViewer.Document.WorkSheets;
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return keyvals;
        }

        /// <summary>
        /// Returns an empty list for a null or empty sheet name or a missing book or viewer. If
        /// reading throws part-way, the controls already copied are still returned.
        /// </summary>
        public static List<BaseControlModel> GetConditionControls(string sheetName)
        {
            List<BaseControlModel> controls = new List<BaseControlModel>();

            try {
                if (string.IsNullOrEmpty(sheetName) == false)
                {
                    if (CurrentInstance.Book != null && CurrentInstance.Book.ControlViewer != null)
                    {
                        WorkSheet sheet = CurrentInstance.Book.ControlViewer.Document.getWorkSheet(sheetName);
                        foreach (BaseControlModel ctrl in sheet.Controls)
                        {
                            controls.Add(ctrl);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return controls;
        }
                
        /// <summary>
        /// Resets ReportVariables on the current instance, then runs the "R600" service with the
        /// given code and appends each returned row's PARAM_NAME from the completion handler. The
        /// caller gets that same list object, so rows added whenever ExecuteCompleted fires show up
        /// in it. On a failed status the message is logged and the list stays as it was.
        /// </summary>
        public List<string> SetReportVariables(string code)
        {
            CurrentInstance.ReportVariables = new List<string>();
            try
            {
                var connection = Property.GetConnection("");
                connection.ExecuteCompleted += (s, e) =>
                {
                    if (e.Status.Code == enErrorCode.SUCCESS)
                    {
                        foreach (DataRow row in e.DataTable.Rows)
                        {
                            CurrentInstance.ReportVariables.Add(DataSourceBase.GetFieldValue(row, "PARAM_NAME", ""));
                        }
                    }
                    else
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.Status.ErrorMessage);
                    }
                };

                // The handler is attached before this call so that a completion raised during the
                // call is still handled.
                connection.ExecuteService("R600", this, (enDBType)Property.RepositoryDBType, code, "", "", "", "", "", "", "", "");
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
          
            return CurrentInstance.ReportVariables;
        }
        
        public object GetPropertyValue(string name)
        {
            return InvokeHelper.GetPropertyValue(_xlmodule, name);
        }

        public object GetPropertyValueEx(string name)
        {
            return InvokeHelperEx.GetPropertyValue(_xlmodule, name);
        }

        /// <summary>
        /// Sets the value through the module's own SetPropertyValue method; failures are logged and
        /// not passed on.
        /// </summary>
        public void SetProperty(string name, object value)
        {
            try
            {
                InvokeHelper.InvokeMethod(_xlmodule, "SetPropertyValue", new object[] { name, value });
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }
       
        /// <summary>
        /// Returns null both when the method returns null and when it throws, so callers cannot
        /// tell the two apart.
        /// </summary>
        public Object InvokeMethod(string name, object[] param, bool helthCheck = false)
        {
            Object ret = null;
            try
            {
                ret = InvokeHelper.InvokeMethod(_xlmodule, name, param);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return ret;
        }
        
        /// <summary>
        /// Reads the named property's text, offers it as the default in Excel's range picker, and
        /// writes the picked address back in the same shape. An InArgument&lt;string&gt; gets a new
        /// literal and a plain string is set directly. Other property types get an empty default
        /// and are not written. An empty result leaves the property unchanged.
        /// </summary>
        public static string GetAddressToModelItem(ModelItem model, string attribute, GetCellArgs.enGetAddressType addressType = GetCellArgs.enGetAddressType.typeRange)
        {
            string address = "";

            try
            {
                ModelProperty property = model.Properties.FirstOrDefault((ModelProperty p) => p.Name == attribute);
                string value = "";
                // If no property has that name, property is null and this line throws; the catch
                // below logs it.
                if (property.PropertyType == typeof(InArgument<string>))
                {
                    InArgument<string> arg = (InArgument<string>)property.ComputedValue;
                    if (arg != null)
                        value = arg.Expression.ToString();
                }
                else if (property.PropertyType == typeof(string))
                {
                    value = (string)property.ComputedValue;
                }

                value = GetXLAddress(value, addressType);
                if (string.IsNullOrEmpty(value) == false)
                {
                    if (property.PropertyType == typeof(InArgument<string>))
                        property.SetValue(new InArgument<string> { Expression = new System.Activities.Expressions.Literal<string>(value) });
                    else if (property.PropertyType == typeof(string))
                        property.SetValue(value);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            finally
            {
            }
            return address;
        }

        /// <summary>
        /// Same flow as GetAddressToModelItem but on the argument itself; a null argument gets an
        /// empty default and is never written.
        /// </summary>
        public static void GetAddressToInArgument(InArgument<string> arg)
        {
            string value = "";
            if (arg != null)
                value = arg.Expression.ToString();

            value = GetXLAddress(value, GetCellArgs.enGetAddressType.typeRange);
            if (arg != null && string.IsNullOrEmpty(value) == false)
                arg.Expression = new System.Activities.Expressions.Literal<string>(value);
        }

        /// <summary>
        /// Asks the user to pick a cell, with no default. If the cell lies in a pivot field, that
        /// field's name is used. Otherwise the name is empty, and the property is overwritten with
        /// an empty literal.
        /// </summary>
        public static string GetPivotFieldNameToModelItem(ModelItem model, string propertyName)
        {
            string name = "";

            try
            {
                ModelProperty property = model.Properties.FirstOrDefault((ModelProperty p) => p.Name == propertyName);

                InArgument<string> arg = (InArgument<string>)property.ComputedValue;
                Microsoft.Office.Interop.Excel.Range range = GetXLRange("", LanguageManager.lblSelectPivotField, GetCellArgs.enGetAddressType.typeRange);

                PivotField pivotField = null;
                try
                {
                    // Reading PivotField on a cell outside a pivot table raises a COM error in
                    // Excel, so the error is swallowed and read as "no field".
                    pivotField = range.PivotField;
                }
                catch { }
                
                if (pivotField != null)
                    name = range.PivotField.Name;
                
                property.SetValue(new InArgument<string> { Expression = new System.Activities.Expressions.Literal<string>(name) });
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return name;
        }

        /// <summary>
        /// Returns null when no property of that name exists.
        /// </summary>
        public static object GetModelItemProperty(ModelItem model, string name)
        {
            object value = null;
            ModelProperty member = model.Properties.FirstOrDefault((ModelProperty p) => p.Name == name);
            if (member != null)
                value = member.ComputedValue;
            return value;
        }

        public static string GetXLAddress(string defaultvalue, GetCellArgs.enGetAddressType addressType = GetCellArgs.enGetAddressType.typeRange)
        {
            // Starts from the caller's value, so if converting the picked range throws, the
            // original text is returned.
            string address = defaultvalue;
            try
            {
                Microsoft.Office.Interop.Excel.Range range = GetXLRange(defaultvalue, LanguageManager.lblCellLocation, addressType);
                address = ExcelSheetViewModel.GetAddress(range);
                
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return address;
        }

        /// <summary>
        /// Returns null when the box is cancelled, because Excel then returns false and the "as"
        /// cast yields null. In row/column mode that null makes range.EntireRow throw, and the
        /// inner catch ends the loop with range still null.
        /// </summary>
        private static Microsoft.Office.Interop.Excel.Range GetXLRange(string defaultvalue, string title, GetCellArgs.enGetAddressType addressType = GetCellArgs.enGetAddressType.typeRange)
        {
            Microsoft.Office.Interop.Excel.Range range = null;
            try
            {
                // Left has no visible effect on a maximized window, so it is set to Normal before
                // being moved and maximized again afterwards.
                System.Windows.WindowState state = MainWindow.WindowState;
                if (state == WindowState.Maximized) MainWindow.WindowState = WindowState.Normal;

                double left = MainWindow.Left;
                try
                {
                    // Moving the main window far off-screen and forcing Excel forward lets the
                    // user see and click the sheet while the box is open.
                    MainWindow.Left = -10000;
                    WinAPI.ForceWindowIntoForeground(ExcelApp.Hwnd, false);

                    while (true)
                    {
                        // Type 8 makes Excel's InputBox accept only a cell reference and return it
                        // as a Range.
                        range = ExcelApp.InputBox(LanguageManager.lblOutputStartCell, title, defaultvalue, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 8) as Microsoft.Office.Interop.Excel.Range;
                        // Only row/column mode can loop. Selecting row 3 gives "$3:$3" for both
                        // the range and its entire row, so it is accepted. Selecting B3 gives
                        // "$B$3" against "$3:$3" and "$B:$B", so a message is shown and the box
                        // opens again.
                        if (addressType == GetCellArgs.enGetAddressType.typeRowColumn)
                        {
                            if ((range.EntireRow.Address == range.Address) || (range.EntireColumn.Address == range.Address))
                                break;
                            else
                                CurrentInstance.ViewModel.ShowMessageBox(LanguageManager.msgSelectRowColumn);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
                }

                // Runs after the inner catch, so the window gets its position and state back even
                // when the picker fails.
                MainWindow.Left = left;
                if (state == WindowState.Maximized) MainWindow.WindowState = state;

                // Gives focus back to the main window after Excel was forced to the front.
                WinAPI.ForceWindowIntoForeground((int)new WindowInteropHelper(MainWindow).Handle, false);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return range;
        }
    }
}
