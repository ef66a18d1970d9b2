/*
 * Implements IControlHostView so that a condition-view control can read and change workbook state
 * through the ExcelViewModel it is given. Most methods wrap view-model calls between
 * XLCultureHelper.SetXLCulture and RestoreCulture. They log exceptions with MTXTrace and return a
 * fallback such as an empty list, false or an empty string instead of throwing. Cell values and
 * variables travel as strings, and values written back get an apostrophe prefix. Dataset
 * definitions become MCV DataSource objects whose SQL is bound against the active book before a
 * caller-supplied fill delegate receives them. Menu commands run after a 500 ms DispatcherTimer
 * delay, and macro names go either to built-in refresh, print, export and layout actions or to the
 * view model.
 */
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using component = IXRIRIA.MATRIX6.ExcelModule.Model;
using excel = Microsoft.Office.Interop.Excel;
using mdl = IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using MCV;
using MCV.MATRIX;
using MCV.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.ExcelModule.UI.Condition
{
	public class belveLiaConditionViewer : IControlHostView
	{
		/// <summary>
		/// Every member except the parameterless constructor and the auto-properties reads this
		/// view model, so an instance built with the parameterless constructor throws
		/// NullReferenceException from those members; the members with a catch block log that
		/// exception instead.
		/// </summary>
		private ExcelViewModel _vm;
		/// <summary>
		/// Used only by the refresh command in ExecuteCommand; MacroCall refreshes through
		/// _vm.Module instead.
		/// </summary>
		private AddinModule _module;
		public int GetCalendarWeeklyDefineDay { get { return _vm.Property.CalendarWeeklyDefineDay; } }
		public bool HidePrevSheetConditionControl
		{
			get
			{
				// An enum value other than Default, Show or Hide matches no branch and leaves this
				// at false.
				bool bHideSheetControl = false;
				try
				{
					// Default takes the value from the global property. Show maps to false and Hide
					// maps to true, and the getter returns these values as they stand. If reading
					// the setting throws, false is returned.
					if (_vm.Activebook.HidePrevSheetConditionControl == enControlSheetState.Default)
						bHideSheetControl = _vm.Property.HidePrevSheetConditionControl;
					else if (_vm.Activebook.HidePrevSheetConditionControl == enControlSheetState.Show)
						bHideSheetControl = false;
					else if (_vm.Activebook.HidePrevSheetConditionControl == enControlSheetState.Hide)
						bHideSheetControl = true;
				}
				catch
				{
				}
				return bHideSheetControl;
			}
		}
		public bool IsDesignerMode { get { return _vm.Property.IsDesignerMode; } }
		public bool ShowConditionViewerScrollBar { get { return _vm.Property.ShowConditionViewerScrollBar; } }
		public bool IsRuntimeDesign{ get; set; }

		public object propertyWindow { get; set; }
		public object propertyWPFWindow { get; set; }

		public belveLiaConditionViewer ()
		{
		}
		public belveLiaConditionViewer(AddinModule module, component::ExcelViewModel vm)
		{
			_module = module;
			_vm = vm;
		}

		/// <summary>
		/// Returns only the names (dictionary keys) of the view model's variables, in the
		/// dictionary's enumeration order; if reading fails, an empty list is returned.
		/// </summary>
		public List<String> getVariables()
		{
			List<String> result = new List<string>();
			try{
				Dictionary<string,string> variables = _vm.GetVariables();
				foreach(string name in variables.Keys){
					result.Add(name);
				}
				return result;
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
				return result;
			}
		}

		/// <summary>
		/// The culture is switched once for the whole loop rather than per range. If one read
		/// throws, the loop stops and the values read before it are still returned, in request
		/// order.
		/// </summary>
		public List<IRangeValue> getRangeValues(List<string> rangeNames)
		{
			List<IRangeValue> result = new List<IRangeValue> ();
			try
			{
                XLCultureHelper.SetXLCulture();

				foreach(string rg in rangeNames) {
					// The range name is passed as both arguments here, whereas getListFillRange
					// passes an empty string as the second argument.
					String value = _vm.GetRangeValue(rg, rg);
					result.Add(new MCV.MATRIX.RangeValue(rg, value));
				}
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
            finally{
                XLCultureHelper.RestoreCulture();
            }
			return result;
		}

		/// <summary>
		/// Returns an empty string, not null, when the read throws.
		/// </summary>
		public string getRangeValue (string rangeName)
		{
            string result = "";
            try
            {
                result = _vm.GetRangeValue(rangeName, rangeName);
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
            }
            finally
            {
                XLCultureHelper.RestoreCulture();
            }
            return result;
		}
		/// <summary>
		/// Each item goes through setRangeValue, which catches its own exceptions and returns
		/// false; that result is not checked here, so one failed write does not stop the rest and
		/// the method returns true in every case.
		/// </summary>
		public bool setRangeValues (List<IRangeValue> rangeValues)
		{
			try{
				foreach(IRangeValue rv in rangeValues)
					setRangeValue(rv);
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
			finally{
			}
			return true;
		}
            
        /// <summary>
        /// This method sets the Excel culture and restores it afterwards. The wait argument is not used.
        /// </summary>
        public bool setRangeValue (IRangeValue rv, System.Threading.AutoResetEvent wait = null)
		{
            try
            {
                XLCultureHelper.SetXLCulture();
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.AppStatus, string.Format("SetRangeValue({0}→{1})", rv.Name, rv.Value));

                // In Excel an apostrophe prefix marks a cell entry as text. For example, "001" is
                // written as "'001" so it is not read as the number 1, while "'abc" is left as is.
                // Null and empty values are passed through without a prefix.
                string newValue = rv.Value;
                if (!string.IsNullOrEmpty(rv.Value))
                    if (rv.Value[0] != '\'')
                        newValue = string.Format("{0}{1}","'",newValue);

                _vm.SetRangeValue(rv.Name, newValue);
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
                return false;
            }
            finally
            {
                XLCultureHelper.RestoreCulture();
            }
            return true;
        }

		/// <summary>
		/// Sets a view-model variable rather than a cell; the third argument is passed as false.
		/// This method returns true even when the call throws.
		/// </summary>
		public bool setControlValue (IRangeValue rangeValue)
		{
            try
            {
                XLCultureHelper.SetXLCulture();
                _vm.Property.SetVariable(rangeValue.Name, rangeValue.Value, false);
            }
            catch
            (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
            }
            finally
            {
                XLCultureHelper.RestoreCulture();
            }
            return true;
		}
            
        /// <summary>
        /// Re-shows the condition view for the active book, passing false; the size argument is not
        /// read.
        /// </summary>
        public void setControlSize (double size)
		{
            try
            {
                XLCultureHelper.SetXLCulture();
                _vm.ShowConditionView(_vm.Activebook, false);
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
            }
            finally
            {
                XLCultureHelper.RestoreCulture();
            }
		}
        
        public void ShowQueryEditor ()
		{
			_vm.ShowQueryEditor (null);
		}
        
        /// <summary>
        /// Builds one DataSource per dataset in the active book, carrying its code, name,
        /// connection code and source SQL unbound. EuroLogik sources map to the eurologik type and
        /// every other source type maps to database. On an exception, the entries built so far are
        /// returned.
        /// </summary>
        public List<IDataSource> getDataSourceList ()
        {
            List<IDataSource> result = new List<IDataSource>();
            try
            {
                XLCultureHelper.SetXLCulture();
                foreach (KeyValuePair<string, mdl::DatasetModel> v in _vm.Activebook.DataSets)
                {
                    DataSource ds = new MCV.Model.DataSource(v.Value.Code, v.Value.Name);
                    ds.ConnectionCode = v.Value.ConnectionCode;
                    ds.SQL = v.Value.SourceSQL;
                    if (v.Value.SourceType == mdl::enDataSourceType.EuroLogik)
                        ds.DataSourceType = MCV.Model.enDataSourceType.eurologik;
                    else
                        ds.DataSourceType = MCV.Model.enDataSourceType.database;

                    result.Add(ds);
                }
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
            }
            finally
            {
                XLCultureHelper.RestoreCulture();
            }
            return result;
        }

        //ControlHost에 정의된 MACRO를 실행합니다.
        //MACROCALL MX_REFRESH, MX_PRINT, MX_EXPORT
        public bool MacroCall (string macroName, string controlName, string value)
        {
            // Every path returns true, so callers cannot tell from the result whether the macro
            // ran.
            try
            {
                XLCultureHelper.SetXLCulture();
                try
                {
                    // While the view model reports a run in progress, the macro is skipped but
                    // still reported as handled.
                    if (_vm.Property.IsRunning)
                        return true;

                    // The switch key is upper-cased, so "mx_print" matches MX_PRINT. Any name
                    // starting with "MX_EXPORT," collapses to MX_EXPORT so its option can be
                    // parsed below, and macroName itself keeps its original casing for that split.
                    switch (macroName.ToUpper().StartsWith("MX_EXPORT,") ? "MX_EXPORT" : macroName.ToUpper())
                    {
                        case "MX_REFRESH":
                            _vm.Module.RefreshData("", "", false);
                            break;
                        case "MX_PRINT":
                            _vm.Module.PrintOut();
                            break;
                        case "MX_EXPORT":
                            //export 옵션 처리
                            if (0 < macroName.IndexOf(","))
                            {
                                // Example: "MX_EXPORT,report1" splits into "MX_EXPORT" and
                                // "report1", and "report1" is passed to ExportFileEx with the PDF
                                // format; any text after a second comma is dropped.
                                string[] arr = macroName.Split(new string[] { "," }, StringSplitOptions.None);
                                macroName = arr[0];
                                string p2 = arr[1];
                                _vm.Module.ExportFileEx(ExportFileFormat.PDF, string.Empty, p2, false, false);
                            }
                            else
                            {
                                // A bare MX_EXPORT, with no comma, exports as XLSX with an empty
                                // second argument.
                                _vm.Module.ExportFile(ExportFileFormat.XLSX, "");
                            }
                            break;
                        case "MX_METALAYOUT":
                            _vm.Module.ShowDatasetWindow(false, mdl::enDataSourceType.MetaLayout);
                            break;
                        default:
                            // Names not handled above are passed to the view model together with
                            // the control name and value.
                            _vm.MacroCallEx(macroName, controlName, value);
                            break;
                    }
                }
                catch
                {
                    // If any branch above throws, the macro is retried through the one-argument
                    // MacroCallEx. By then macroName may already have been shortened to the part
                    // before the comma by the export branch.
                    try
                    {
                        _vm.MacroCallEx(macroName);
                    }
                    catch (System.Exception exp)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
                    }
                }
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
            }
            finally
            {
                XLCultureHelper.RestoreCulture();
            }
            return true;
        }

		//참조 DataSource 를 갱신 합니다.
		public bool UpdateDataSource (IDataSource ds, object tag, DataSourceFillDelegate action)
		{
            // Finds the named dataset, binds its SQL to the active workbook, and hands the result
            // to the fill delegate synchronously. Returns true only when the dataset was found and
            // the delegate returned without throwing.
            bool result = false;
            try
            {
                XLCultureHelper.SetXLCulture();
                MCV.Model.DataSource dataSource = new MCV.Model.DataSource(ds.Name, ds.Description);
                DatasetModel v = null;
                // An exact key match in DataSets is tried first; otherwise GetDataSet is asked to
                // resolve the name. If neither finds a dataset, the delegate is not called and
                // false is returned.
                if (_vm.Activebook.DataSets.ContainsKey(ds.Name))
                {
                    v = _vm.Activebook.DataSets[ds.Name];
                }
                else
                {
                    v = _vm.Activebook.DataSets.GetDataSet(ds.Name);
                }
                if (v != null)
                {
                    dataSource.SQL = _vm.BindSQLText(v.SourceSQL, _vm.Activebook.BookObject, null, false, false, v.IsNVarchar);
                    dataSource.ConnectionCode = v.ConnectionCode;

                    // The type comes from the caller's IDataSource, not from the stored dataset
                    // model.
                    dataSource.DataSourceType = ds.DataSourceType;
                    
                    action(dataSource, tag, true, string.Empty);
                    result = true;
                }
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
            }
            finally
            {
                XLCultureHelper.RestoreCulture();
            }
            return result;
        }

        /// <summary>
        /// Follows the same lookup, binding and delegate call as UpdateDataSource, but returns
        /// nothing, so a missing dataset is silent to the caller.
        /// </summary>
        public void UpdateDataSourceDistinct(IDataSource ds, object tag, DataSourceFillDelegate action)
        {
            try
            {
                XLCultureHelper.SetXLCulture();
                MCV.Model.DataSource dataSource = new MCV.Model.DataSource(ds.Name, ds.Description);
                DatasetModel v = null;
                if (_vm.Activebook.DataSets.ContainsKey(ds.Name))
                {
                    v = _vm.Activebook.DataSets[ds.Name];
                }
                else
                {
                    v = _vm.Activebook.DataSets.GetDataSet(ds.Name);
                }
                if (v != null)
                {
                    dataSource.SQL = _vm.BindSQLText(v.SourceSQL, _vm.Activebook.BookObject, null, false, false, v.IsNVarchar);
                    dataSource.ConnectionCode = v.ConnectionCode;

                    dataSource.DataSourceType = ds.DataSourceType;

                    action(dataSource, tag, true, string.Empty);
                }
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
            }
            finally
            {
                XLCultureHelper.RestoreCulture();
            }
        }

		public DataTable getListFillRange(string range)
		{
			DataTable result = new DataTable();
			try
			{
                XLCultureHelper.SetXLCulture();
				string val = _vm.GetRangeValue(range, "");
				string[] rows = val.Split(new string[]{"<@r@>"}, StringSplitOptions.None);
				foreach(string r in rows)
				{
					string[] cols = r.Split(new string[]{"<@c@>"}, StringSplitOptions.None);
					// Columns are created only from the first row's cell count. A later row with
					// fewer cells leaves the remaining columns unset, while a row with more cells
					// makes Rows.Add throw; the rows added before it are kept and returned.
					if(result.Columns.Count <= 0)
					{
						for(int i=0; i<cols.Length; i++)
						{
							result.Columns.Add(string.Format("col{0}", i+1), typeof(string));
						}
					}
					result.Rows.Add(cols);
				}
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
			finally
			{
				XLCultureHelper.RestoreCulture();
			}
			return result;
			
		}

		/// <summary>
		/// The view model fills the list passed in, so on an exception the caller gets whatever was
		/// added before it.
		/// </summary>
		public List<string> getPivotFieldItems(string fieldName,bool checkedValue)
		{
			List<string> result = new List<string>();
			try
			{
                XLCultureHelper.SetXLCulture();
				_vm.GetPivotFieldItems(fieldName, result,checkedValue);
			}
			catch(Exception exp){
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
			}
			finally
			{
                XLCultureHelper.RestoreCulture();
			}
			return result;
		}

		public void setPivotFieldValue(string fieldName, string fieldValue)
		{
			try
			{
                XLCultureHelper.SetXLCulture();
				_vm.SetPivotFieldItem(fieldName, fieldValue);
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
			finally
			{
				XLCultureHelper.RestoreCulture();
			}
		}

        public void ShowPropertyWindow(bool isShow)
        {
            return;

        }

        private int ShowPropertyWindow(bool isShow, int left)
        {
            int WIDTH = 0;
            try
            {
                dynamic propertyElm = propertyWindow;

                if (!isShow)
                    WIDTH = propertyElm.Left;
 
                propertyElm.Left = left;
            
                if (!isShow)
                    _vm.ExcelApp.Interactive = !isShow;
                else
                    _vm.ExcelApp.Interactive = isShow;

            }
            catch (Exception)
            {
            }
            return WIDTH;
      }

		//RepeatMode , SingleMode로 화면 지정 영역을 설정합니다.
		public void getExcelRange (enExcelRangeType type, string beforeRangeName, object tag, ExcelRangeSelectDelegate action)
		{
			string address = "";
			try
			{
                XLCultureHelper.SetXLCulture();
                // The condition designer is hidden while the user picks a range and is shown again
                // afterwards, but only if it was open to begin with.
                bool isDesigner = _vm.IsConditionDesigner;
                if (isDesigner)
                    _vm.ShowConditionDesigner(false);

				address = _vm.GetRefAddress(type, beforeRangeName);
				// The callback runs only for a non-empty address; a null or empty address from
				// GetRefAddress means no callback at all.
				if(!string.IsNullOrEmpty(address))
					action(tag, address);

                if (isDesigner)
                    _vm.ShowConditionDesigner(true);
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
			finally
			{
				XLCultureHelper.RestoreCulture();
			}
		}

		public List<string> getWorkSheetNames ()
		{
			List<string> result = new List<string> ();
			try
			{
                XLCultureHelper.SetXLCulture();
				foreach (SheetModel sm in _vm.Activebook.Sheets) {
					result.Add (sm.Name);
				}
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
			finally
			{
				XLCultureHelper.RestoreCulture();
			}
			return result;
		}

		public string getActiveSheetName()
		{
			// Stays null if the active sheet cannot be read, unlike getRangeValue, which falls
			// back to an empty string.
			string result=null;

			try
			{
                XLCultureHelper.SetXLCulture();
				result = _vm.ActiveSheet.Name;
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString());
			}
			finally
			{
                XLCultureHelper.RestoreCulture();
			}
			return result;
		}

		public void setActiveWorkSheet(string code, string name)
		{
			try
			{
                XLCultureHelper.SetXLCulture();
				// Activation uses the sheet name; the code argument is not passed on.
				_vm.ActivateSheet(name);
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
			finally
			{
                XLCultureHelper.RestoreCulture();
			}
		}

		public object getConnection ()
		{
			return _vm.Property.GetConnection ("");
		}

		/// <summary>
		/// Runs a menu command on the UI thread after OnCommand's delay. For the edit-report and
		/// window display toggles, value must be a boxed bool. A wrong type is swallowed silently
		/// for the display toggles, while for edit-report the outer catch logs it.
		/// </summary>
		private void ExecuteCommand (enCommandType type, object value)
		{
			try{
                XLCultureHelper.SetXLCulture();

				BookModel book = _vm.Activebook;

				switch (type) {
				case enCommandType.miEditReport:

					_vm.EditReport ((bool)value, "", "", "", "");

					break;
				case enCommandType.miPrint:

					_vm.PrintOut ();

					break;
				case enCommandType.miRefresh:

					// Refresh goes through the add-in module passed to the constructor, not
					// through _vm.Module.
					_module.RefreshData ("", "", false);

					break;
				case enCommandType.miExport:

					_vm.ExportFileEx (ExportFileFormat.XLSX, string.Empty,"",false,false);

					break;
				case enCommandType.miHeader:
					try
					{
						_vm.ExcelApp.ActiveWindow.DisplayHeadings = (bool)value;
					}
					catch (Exception){
					}
					break;
				case enCommandType.miSheetName:
					try
					{
						_vm.ExcelApp.ActiveWindow.DisplayWorkbookTabs = (bool)value;
					}
					catch (Exception){
					}
					break;
				case enCommandType.miStatusBar:
					try
					{
						_vm.ExcelApp.DisplayStatusBar = (bool)value;
					}
					catch (Exception){
					}
					break;
				case enCommandType.miFormlaBar:
					try
					{
						_vm.ExcelApp.DisplayFormulaBar = (bool)value;
					}
					catch (Exception){
					}
					break;
				case enCommandType.miFreezePanes:
					try
					{
						_vm.ExcelApp.ActiveWindow.FreezePanes = (bool)value;
					}
					catch (Exception){
					}
					break;
				case enCommandType.miPivotFieldSetting:
					break;
				case enCommandType.miViewSave:
					_vm.ExecuteCommand(enCommandType.miViewSave.ToString(), "");
					break;
				case enCommandType.miMultiLanguage:
					// Excel is given focus before the multi-language command is forwarded by name.
					_vm.SetFocusToExcel();
					_vm.ExecuteCommand(enCommandType.miMultiLanguage.ToString(),"");
					break;
				}
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
		}


		public void OnCommand (enCommandType type, object value)
		{
			try
			{
                // If the view model reports that Excel is still editing, the command is dropped,
                // not queued.
                if (_vm.CheckApplicationEditing_Ver6(false))
                    return;
				// Each call creates its own one-shot timer. The Tick handler stops it first, so
				// the command runs exactly once, about 500 ms later, on the dispatcher thread that
				// created the timer.
				System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
				timer.Tick += (s, a) =>
				{
					timer.Stop();
					timer = null;
					ExecuteCommand(type, value);
				};
				timer.Interval = TimeSpan.FromMilliseconds(500);
				timer.Start();				
			}
			catch(Exception exp){
				MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ErrorTrace, exp.ToString ());
			}
		}

		public List<string> getExcelRangeNames ()
		{
			// Collects the active sheet's names through BookViewModel.GetNames and returns their
			// values. Any value containing "_basepoint_" is skipped. Unlike most methods here,
			// this one has no try/catch, so failures reach the caller.
			excel.Worksheet sheetObject = _vm.ActiveSheet.SheetObject;
			Dictionary<string,string> names = BookViewModel.GetNames (ref sheetObject, false);

			List<string> result = new List<string> ();
			foreach (KeyValuePair<string,string> name in names) {
				if (0 <= name.Value.IndexOf ("_basepoint_"))
					continue;
					result.Add (name.Value);
			}

			return result;
		}

		public List<ExcelPivotField> getPivotFieldList ()
		{
			return new List<ExcelPivotField> ();
		}

		public object getApplication ()
		{
			return _vm.ExcelApp;
		}

		public string getBindSQL (string sql)
		{
			return null;
		}

		public void EnableAllMenu (bool bEnable)
		{
			_vm.Module.EnableAllMenu (bEnable);

		}
        
		/// <summary>
		/// Returns true only while the view model is opening and the active book has caching
		/// enabled; in every other combination it returns false.
		/// </summary>
		public bool IsReportCacheMode()
		{
			BookModel book = _vm.Activebook;
			//조회조건 dataset load 중
			bool isOpening = _vm.Property.IsOpening;
			//report에서 cache 설정이 되었는가?
			bool isReportCache = book.EnableCache;

			if (isOpening && isReportCache)
			{
				//reportCache를 사용해야 한다.
				return true;
	}
			return false;
		}

		/// <summary>
		/// sheet name change to excel
		/// </summary>
		public void SheetNameChange() {
			// The caller enum value is passed to the module as an int.
			_vm.Module.SheetNameChange((int)enCaller.APP_SHEET_CHANGE_EVENT);
		}
        
        public bool IsViewerOpenning()
        {
            return false;
        }

		public void SetBorderStyle(string rngName)
		{
			_vm.SetBorderStyle(rngName);
		}
	}
}
