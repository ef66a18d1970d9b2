/*
 * Moves or copies the source book's active worksheet into a target book, and brings along the
 * dataset output bindings on that sheet and, if asked, its conditions or control-viewer sheet. It
 * also asks the user for a cell range, and hosts a report inside the embedded Excel viewer.
 * MoveSheetCustom works in a fixed order: clone datasets, copy the sheet, rebind the clones to the
 * copy, copy conditions, delete the original when moving, then raise workbook activation.
 * HostReport subscribes a self-removing viewer event handler and starts a worker thread that posts
 * monitor requests and queries report info. It then processes those requests and passes the
 * viewer's window handle to the plugin.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Excel;
using AddinExpress.XL;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using DataModel = IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using IXRIRIA.MATRIX6.DesignerModule;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX.MultiLanguagePack;

using MCV.Controls;
using MCV.Model;
using Newtonsoft.Json;
using System.Web;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
#endregion

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Copies the active sheet before beforeSheet, or after the last sheet when beforeSheet is
        /// the move-to-end label. isCopySheet keeps the original sheet, and isCopyCondition also
        /// carries conditions or control-viewer content.
        /// </summary>
        private void MoveSheetCustom(BookModel target, string beforeSheet, bool isCopySheet, bool isCopyCondition)
        {
            // These are declared outside the try so the finally block can release whichever COM
            // sheet references were obtained, even if a later step throws.
            Worksheet sheetActive = null;
            Worksheet sheetBefore=null;
            Worksheet tempSheet=null;
            Worksheet sheetAfter = null;
            try
            {
                Workbook bookActive = source.BookObject;
                sheetActive = (Worksheet)bookActive.ActiveSheet;

                Workbook book = target.BookObject;
                sheetBefore = null;

                Dictionary<DatasetModel, DatasetRef> dicDatasets = null;
                // Datasets are cloned only when the books differ. Within one book dicDatasets
                // stays null and no references are rebuilt.
                if (source.Code != target.Code)
                {
                    dicDatasets = new Dictionary<DatasetModel, DatasetRef>();
                    foreach (KeyValuePair<string, DatasetModel> item in source.DataSets)
                    {
                        DatasetRef refTmp = source.DatasetRefs.GetRefrenceOne(item.Value);
                        if (refTmp != null && refTmp.OutputProperty.OutputType != OutputType.None)
                        {
                            // Only datasets that output to the sheet being moved are carried over.
                            // Datasets with no reference, or with OutputType None, are skipped
                            // above.
                            if (refTmp.TargetSheetName != sheetActive.Name)
                                continue;

                            // Any target entry under the same key is removed first, so the
                            // following Add does not collide with it.
                            if (target.DataSets.ContainsKey(item.Key))
                                target.DataSets.Remove(item.Key);
                            DatasetModel dsTmp = item.Value.Clone();
                            // Each clone is paired with the source reference so that its address
                            // and output property can be rebuilt once the copied sheet exists.
                            dicDatasets.Add(dsTmp, refTmp);
                            target.DataSets.Add(dsTmp.Code, dsTmp);
                        }
                    }
                }
                string sheetName = "";
                // sheetAfter holds the last sheet visited. If no name matches, it ends as the
                // book's final sheet, which is where move-to-end places the copy.
                foreach (Worksheet sheet in book.Sheets)
                {
                    sheetAfter = sheet;
                    sheetName = sheet.Name;
                    if (sheetName == beforeSheet)
                    {
                        sheetBefore = sheet;
                        break;
                    }
                }
                // If the named sheet is not found, the target's active sheet becomes the insertion
                // point.
                if (sheetBefore == null)
                {
                    sheetBefore = (Worksheet)book.ActiveSheet;
                }
                // For example, with target sheets A, B, C and beforeSheet "B", the copy lands
                // between A and B. With the move-to-end label it lands after C.
                if (beforeSheet == LanguageManager.lblMoveToEnd)
                {
                    sheetActive.Copy(Type.Missing, sheetAfter);
                }
                else
                {
                    sheetActive.Copy(sheetBefore, Type.Missing);
                }

                BookModel bookTo = this.Activebook;
                // Excel activates a newly copied sheet, so the application's active sheet here is
                // the copy.
                tempSheet = (Worksheet)_xlapp.ActiveSheet;
                if (dicDatasets != null)
                {
                    foreach (var ds in dicDatasets)
                    {
                        string targetAddress = ds.Value.TargetAddress;
                        // The sheet prefix is stripped so the address resolves on the copy. For
                        // example, "Sheet1!$B$3" becomes "$B$3", while an address without '!' is
                        // used unchanged.
                        int index = targetAddress.IndexOf('!');
                        if (index >= 0)
                            targetAddress = targetAddress.Substring(index + 1);
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.TraceData, string.Format("output address {0}", targetAddress));
                        Microsoft.Office.Interop.Excel.Range rng = tempSheet.get_Range(targetAddress, Type.Missing);
                        // The clone is bound to the copied sheet and range with its own copy of
                        // the output property, and is registered on the active book.
                        DatasetRef refNew = new DatasetRef((object)tempSheet, (object)rng, ds.Value.OutputProperty.Clone());
                        bookTo.DatasetRefs.AddReference(ds.Key, refNew);
                    }
                }

                if (isCopySheet && isCopyCondition)
                {
                    // Bit 64 of EnableFeature chooses the path. When it is clear, conditions are
                    // copied by BookViewModel. When it is set, the control-viewer sheet is
                    // serialized and re-added to the target.
                    if ((this.Property.EnableFeature & 64) == 0)
                    {
                        BookViewModel.CopyConditionSheet(bookActive, book, sheetActive.Name);
                    }
                    else
                    {
                        if (source.ControlViewer != null)
                        {
                            string srcSheetStr = source.ControlViewer.Document.ActiveSheet.Serialize();
                            // The target viewer is created if it is missing, so that its Document
                            // exists for AddWorkSheetByXML.
                            if (target.ControlViewer == null)
                            {
                                //Create CV Before Move Sheet For Ver.6
                                _cvm.CreateControlViewer(target);
                            }

                            WorkSheet srcWorksheet = WorkSheet.DeSerialize(srcSheetStr);
                            // Each control value gets the active sheet name as a prefix. For
                            // example, sheet "Sheet2" and value "Btn1" give "Sheet2_Btn1".
                            foreach (var item in srcWorksheet.Controls)
                            {
                                item.Value = string.Format("{0}_{1}", this.ActiveSheet.Name, item.Value);
                            }
                            srcWorksheet.Key = this.ActiveSheet.Code;
                            srcWorksheet.Value = this.ActiveSheet.Name;
                            target.ControlViewer.Document.AddWorkSheetByXML(srcWorksheet.Serialize());
                        }
                    }
                }

                // A move is a copy followed by deleting the original. Alerts are turned off so
                // Excel's delete prompt does not appear, and the previous setting is restored even
                // if Delete throws.
                if (!isCopySheet)
                {
                    bool prevAlerts = _xlapp.DisplayAlerts;
                    _xlapp.DisplayAlerts = false;
                    try
                    {
                        sheetActive.Delete();
                    }
                    finally
                    {
                        _xlapp.DisplayAlerts = prevAlerts;
                    }
                }
                // Reget ControlViewer
                RaiseOnWorkbookActivate(this.Activebook.GetFileArgs());
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, and steps already done, such as the
                // copied sheet or added datasets, stay in place.
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                // Each non-null sheet reference is released so Excel does not keep the COM objects
                // alive.
                if (sheetActive != null)
                    Marshal.ReleaseComObject(sheetActive);
                if (sheetBefore != null)
                    Marshal.ReleaseComObject(sheetBefore);
                if (tempSheet != null)
                    Marshal.ReleaseComObject(tempSheet);
                if (sheetAfter != null)
                    Marshal.ReleaseComObject(sheetAfter);
            }
        }

        /// <summary>
        /// Shows Excel's InputBox with type 8, which returns a Range. On cancel Excel returns
        /// false, so the as-cast gives null.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range InputRangeByUser(string beforeRangeName)
        {
            object selectedRangeName = Type.Missing;
            if (!string.IsNullOrEmpty(beforeRangeName))
                selectedRangeName = beforeRangeName;
            else
                selectedRangeName = "";

            // The Excel window is focused first so the input box opens over it.
            XLPositionHelper.SetFocus(HWndExcel);
            Microsoft.Office.Interop.Excel.Range rng = this.ExcelApp.InputBox(LanguageManager.lblOutputStartCell, LanguageManager.lblCellLocation, selectedRangeName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 8) as Microsoft.Office.Interop.Excel.Range;
            return rng;
        }

        #region Private Method for plugin
		/// <summary>
		/// Reads the viewer's window handle and stores it both globally and on the plugin. It then
		/// sends the Navigate command with the given xml and the report name.
		/// </summary>
		public void HostExternalCommand(PluginModel pmodel, string xml, HyperLinkAction ha)
		{
			Action<int> subShowOK = handle => {
				PluginModel.HostMsgHandle = pmodel.HostHandle = handle;
				pmodel.SendCommand("Navigate", xml, ha.ReportName);
			};

			// HWndExcel is read through a late-bound property get, and the result is cast to int.
			subShowOK((int)_xlviewer.GetType().InvokeMember("HWndExcel",
						    BindingFlags.Default | BindingFlags.GetProperty, null, _xlviewer, null));
		}
        /// <summary>
        /// Does nothing when the action has no report code. Otherwise it loads the report into the
        /// viewer, then positions it and optionally refreshes it once the open completes.
        /// </summary>
        public void HostReport(DesignerModule.Model.ActionPlan.HyperLinkAction ha)
        {
            EventHandler<XLModuleEventArgs> hosthandler = null;
            // The variable is assigned null first so the lambda can refer to itself when it
            // unsubscribes.
            hosthandler = (s, e) =>
            {
                string eventName = e.EventName;
                switch (eventName)
                {
                    case "OnOpenDocumentComplete":
                        // Each call subscribes its own handler, so it leaves once its report opened.
                        this._xlviewer.OnEvent -= hosthandler;
                        ShowProgress(false, "", "", true);
                        XLPositionHelper.SetFocus(this._xlviewer.HWndExcel);
                        // The viewer window is sized to the action's Left, Top, Width and Height.
                        WinAPI.MoveWindow(this._xlviewer.HWndExcel, ha.Left, ha.Top, ha.Width, ha.Height, false);
                        if (ha.IsRefresh)
                            this._xlviewer.InvokeMethod("RefreshData", new object[] { "", "", false}, false);
                        break;
                    default:
                        break;
                }
            };
            // evt starts unsignalled. The handler sets it in finally, so the worker's WaitOne
            // returns after success, failure or an exception.
            AutoResetEvent evt = new AutoResetEvent(false);
            EventHandler<RequestArgs> handler = (s, e) =>
            {
                try
                {
                    if (e.Status.Code == enErrorCode.Succeed)
                    {
                        // Only the first row is read. An empty table throws into the catch block,
                        // which hides the progress display.
                        string reportName = DataSourceBase.GetFieldValue(e.DataTable.Rows[0], "REPORT_NAME", "");
                        string reportDesc = DataSourceBase.GetFieldValue(e.DataTable.Rows[0], "REPORT_DESC", "");
                        string folderCode = DataSourceBase.GetFieldValue(e.DataTable.Rows[0], "FOLDER_CODE", "");
                        ShowProgress(true, "", "", true);
                        _xlviewer.InvokeMethod("Open", new object[] {
                            ha.ReportCode,
                            reportName,
                            reportDesc,
                            folderCode
                        }, false);

                    }
                    else
                    {
                        ShowProgress(false, "", "", true);
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                    ShowProgress(false, "", "", true);
                }
                finally
                {
                    evt.Set();
                }
            };
            // The early return comes before any subscription, so an empty code leaves no handler
            // attached to the viewer.
            if (string.IsNullOrEmpty(ha.ReportCode))
                return;
            ShowProgress(true, "", "", true);
            this._xlviewer.OnEvent += hosthandler;
            ReportService svc = (ReportService)ModuleMain._cmd.GetReportService();
            // The worker posts the folder and download setup, then waits for the report-info
            // reply, signalled through evt, before the open requests, so the requests run in order.
            Thread thrd = new Thread(delegate()
            {
                ModuleMain.Monitor.WaitAsyncRequest();

                ModuleMain.Monitor.PostAsyncRequest(PostType.ONLY_SET_FOLDER_TYPE, MatrixModel.enumMatrixModelSetPathType.ModelSetPath);
                ModuleMain.Monitor.PostAsyncRequest(PostType.GET_DOWNLOAD_REPORT_CA, ha.ReportCode);
                // The report-info reply reaches handler, which opens the report and sets evt.
                DataSourceBase conn = Property.GetConnection("");
                conn.ExecuteCompleted += handler;
                conn.Execute("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(ha.ReportCode), null, 0);
                evt.WaitOne();
                evt.Reset();
                ModuleMain.Monitor.PostAsyncRequest(PostType.SET_HOST_APP_MESSAGE_OPEN, true);
                ModuleMain.Monitor.PostAsyncRequest(PostType.DOWNLOAD_RPT_INFO_BY_RPTCODE, ha.ReportCode);
            });
            // As a background thread, the worker does not keep the process alive on exit.
            thrd.IsBackground = true;
            thrd.Start();
            // Queued requests are processed on the calling thread with the report service after
            // the worker has started.
            ModuleMain.Monitor.ProcessAsyncRequest(svc);
            // The plugin is pointed at the viewer's window with empty command xml.
            this.HostExternalCommand(ModuleMain.PluginModel, "",ha);

        }
        #endregion

        
    }
}
