/*
 * Writes query results and datasets into Excel sheets, and opens workbook files or streams in the
 * Excel application as BookModel entries in Model. The first WriteData clears the region around a
 * named target, runs the SQL through a data source, and writes the returned table from the
 * ExecuteCompleted handler; finalAction then releases COM objects and restores application
 * settings. The second WriteData registers a dataset reference and calls RefreshData, which checks
 * variables, runs ExecuteDataset with a completion action and can block until that action runs.
 * The OpenBook overloads open a book with fallbacks, then add it to Model with its XML properties.
 * The private WriteDataset wraps a SheetViewModel write with window, screen and pivot
 * housekeeping.
 */
using System;
using System.IO;
using System.Threading;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using Excel = Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX.QueryEditor;
namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// 이 기능은 READ 함수 기능을 대신한다.
        /// </summary>
        public void WriteData(string connectionCode, string sqlText, string targetAddress, enOutputType outputType)
        {
            // The sheet and book are captured at call time, and the completion handler writes into
            // this sheet even if another sheet is active when the result arrives.
            BookModel wb = this.Activebook;
            Excel.Worksheet shobj = (Excel.Worksheet)_xlapp.ActiveSheet;
            Excel.Range rngTarget = null;
            Excel.Range rngRegion = null;
            DatasetModel ds = null;
            DatasetRef dsref = null;
            StatusInfoArgs statusInfo = new StatusInfoArgs(this);

            statusInfo.SetStep(2);
            Action finalAction = null;
            // A pending cancel returns before any Excel setting is changed, so nothing needs to be
            // undone.
            if (this._isCancel) return;
            try
            {
                // These settings are switched back by finalAction with a first argument of true,
                // which is why the handler's finally and the outer catch both invoke it.
                AppSetting(false, true, false);

                // finalAction owns the cleanup for both paths: the completion handler calls it
                // after the write, and the outer catch calls it only when setup fails. It is
                // assigned before the target is resolved and cleared, so either path finds it set.
                finalAction = () =>
                {
                    // The sheet reference is disposed before the dataset, and each variable is set
                    // to null so a second invocation skips them.
                    if (dsref != null)
                    {
                        dsref.Dispose();
                        dsref = null;
                    }
                    if (ds != null)
                    {
                        ds.Dispose();
                        ds = null;
                    }
                    // ReleaseComObject drops the runtime wrappers for the region and the sheet
                    // captured at the start.
                    if (rngRegion != null)
                        Marshal.ReleaseComObject(rngRegion);
                    if (shobj != null)
                        Marshal.ReleaseComObject(shobj);
                    // The completion event is raised even after a failed write, because this runs
                    // from the handler's finally and from the outer catch.
                    RaiseOnRefreshDataComplete(wb.GetFileArgs());
                    AppSetting(true, true, false);
                };

                // CurrentRegion grows the target to the block of non-empty cells around it; for
                // example, a target at A1 inside filled cells A1:D20 yields A1:D20. That block is
                // cleared so rows from a longer earlier result do not remain.
                rngTarget = GetNameRange(targetAddress);
                rngRegion = rngTarget.CurrentRegion as Excel.Range;
                rngRegion.Clear();

                // The connection is fetched with an empty argument, and the real connection code
                // is passed to Execute below.
                DataSourceBase dbc = Property.GetConnection("");
                // The handler is attached before Execute is called, so a result raised during that
                // call still reaches it.
                dbc.ExecuteCompleted += new EventHandler<RequestArgs>((object s, RequestArgs e) =>
                {
                    try
                    {
                        // Moves the status to the write step once the query result is available.
                        statusInfo.Next(string.Format(LanguageManager.StatWriteData, "Query"), "");
                        ds = new DatasetModel();
                        ds.OutputType = outputType;
                        ds.SourceData = e.DataTable;
                        DataOutputProperty p = new DataOutputProperty();
                        p.OutputType = outputType;

                        // The reference binds the output to the captured sheet and target with the
                        // requested output type, and finalAction disposes it.
                        dsref = new DatasetRef(shobj, rngTarget, p);

                        SheetViewModel isvm = new SheetViewModel(_module, wb);
                        isvm.WriteDataset(ds, dsref);
                    }
                    catch (Exception ex)
                    {
                        // Write errors are only logged; the finally still restores settings and
                        // raises the completion event.
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                    }
                    finally
                    {
                        if (finalAction != null)
                        {
                            finalAction();
                        }
                    }
                });

                // The hash of the connection code and the SQL identifies this query in the log
                // line below and is passed to Execute.
                string queryHashCode = DataSourceBase.GetQueryHashCode(connectionCode, sqlText);

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug,
                    string.Format("WriteData Start QueryHashCode : [{0}] [{1}] [{2}]\n",
                    queryHashCode, connectionCode, sqlText));

                // Designer mode sends DesignerDataSet as the module type, and any other mode sends
                // ExcelIntegrate.
                enModuleType modType = enModuleType.ExcelIntegrate;
                if (Property.IsDesignerMode) modType = enModuleType.DesignerDataSet;
                // The result comes back through ExecuteCompleted, so the status step below can run
                // before the data has been written.
                dbc.Execute(connectionCode, sqlText,
                    this, 0, modType, enLogType.Query, queryHashCode);
                statusInfo.Next(string.Format(LanguageManager.StatExecuteData, "Query"), "");
            }
            catch (Exception ex)
            {
                // Failures before or inside Execute land here. If AppSetting itself threw,
                // finalAction is still null and no cleanup runs.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                if (finalAction != null)
                    finalAction();
            }

        }

        /// <summary>
        /// 이 기능은 주로 사용자 프로그램에서 사용
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="ds"></param>
        /// <param name="dsref"></param>
        public void WriteData(BookModel wb, DatasetModel ds, DatasetRef dsref, Action afterAction = null)
        {
            try
            {
                // The reference is added to the book before RefreshData runs, so the dataset has a
                // registered target when it executes.
                wb.DatasetRefs.AddReference(ds, dsref);
                RefreshData(wb, ds, afterAction);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown; if registration fails, RefreshData is not
                // called and afterAction never runs.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// 데이타를 다시 가져오는 기능
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="ds"></param>
        public void RefreshData(BookModel wb, DatasetModel ds, Action afterAction = null, bool isWait = false)
        {
            try
            {
                // ExecuteArgs carries the book, the dataset and a status object with the refresh
                // message to ExecuteDataset.
                ExecuteArgs e = new ExecuteArgs(wb, ds);
                e.StatusInfo = new StatusInfoArgs(this);
                e.StatusInfo.Message = LanguageManager.StatRefreshData;

                // Clears an earlier cancel so an old request cannot stop this refresh.
                this.IsCancel = false;

                AutoResetEvent evt = null;
                // With isWait set, the caller blocks on this event until action runs; without it,
                // RefreshData returns as soon as ExecuteDataset returns.
                if (isWait) evt = new AutoResetEvent(false);

                // action is the single completion path: it runs afterAction, raises the completion
                // event, then releases a waiting caller.
                Action action = () =>
                {
                    if (afterAction != null)
                    {
                        afterAction();
                    }
                    RaiseOnRefreshDataComplete(wb.GetFileArgs());
                    if (null != evt) evt.Set();
                };

                // The before event is raised ahead of the variable check, so listeners see it even
                // when the dataset is then skipped.
                RaiseOnBeforeRefreshData(wb.GetFileArgs());
                try
                {
                    DatasetCollection dsc = new DatasetCollection();
                    dsc.Add(ds.Code, ds);
                    // VarCheck receives a one-item collection keyed by the dataset code. When it
                    // returns false the dataset is not executed, but action still runs, and the
                    // early return skips WaitOne.
                    if (!VarCheck(dsc, wb))
                    {
                        action();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // An exception from the check is logged, and execution continues as if the
                    // check had passed.
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                }

                // ExecuteDataset gets action to call on completion; WaitOne has no timeout, so
                // with isWait the caller waits until that call happens.
                ExecuteDataset(e, ds, action);
                if (null != evt) evt.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Opens a workbook file in Excel and adds it to Model as a BookModel whose FullName comes
        /// from the book name rather than the opened path.
        /// </summary>
        private BookModel OpenBook(string filename, string name, string xmlText = "", bool isCache = false)
        {
            BookModel rv = null;
            Excel.Workbooks wbs = null;
            Excel.Workbook workbook = null;
            bool readOnly = true;
            try
            {
                // Designer mode opens the book writable; other modes use the ReadOnly property.
                if (this.Property.IsDesignerMode) readOnly = false;
                else
                {
                    readOnly = this.Property.ReadOnly;
                }

                wbs = ExcelApp.Workbooks;

                string caption = "";
                try
                {
                    // The caption is computed before Open, so the fallback open below still has
                    // it.
                    caption = Property.GetBookFullName(name);
                    workbook = (Excel.Workbook)wbs.Open(filename, false, readOnly);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                    // The fallback passes every remaining optional parameter as Missing and a
                    // final 1.
                    workbook = (Excel.Workbook)wbs.Open(filename, false, readOnly, System.Reflection.Missing.Value,
                            System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                            System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                            System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, 1);
                }

                // The last argument is the inverse of EnableShareApplication.
                rv = BookViewModel.AddBookModel(Model, workbook, xmlText, !this.Property.EnableShareApplication);
                rv.FullName = caption;

                // For opens that are not cached, when the caption path differs from the opened
                // file, any file at the caption path is deleted (File.Delete does nothing if none
                // exists). Designer mode then saves the workbook under that path.
                if (!isCache)
                {
                    if (rv.FullName != workbook.FullName)
                    {
                        System.IO.File.Delete(rv.FullName);
                        if (this.Property.IsDesignerMode) workbook.SaveAs(rv.FullName);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Only the Workbooks collection is released here; the workbook has been handed to
                // AddBookModel.
                if (wbs != null) Marshal.ReleaseComObject(wbs);
            }
            return rv;
        }

        /// <summary>
        /// Loads a book from a file or memory stream into Excel, retries the open with other
        /// extensions and a delayed second attempt, then adds it to Model with its XML properties
        /// and places the Excel window.
        /// </summary>
        private BookModel OpenBook(Stream bookStream, string name, bool IsLocalFile, string xmlText = "", bool bIsTemplate = false)
        {
            //Release Excel App
            GC.Collect();
            // Two collect-and-wait passes let finalizers of dropped COM wrappers run, and a second
            // pass collects what those finalizers freed.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            BookModel rv = null;
            Excel.Workbooks wbs = null;
            Excel.Workbook workbook = null;

            bool readOnly = true;
            try
            {

                MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", name, "#OpenBook_START#{0}", name);

                // Variables are reset before any book XML is deserialized below.
                Property.SetVariableInitialize();

                wbs = ExcelApp.Workbooks;

                string fullName = "";
                long fileSize = 0;
                try
                {
                    // Supplied XML builds rv first; AddBookModel replaces rv later.
                    if (!string.IsNullOrEmpty(xmlText))
                        rv = BookModel.DeSerialize(xmlText, Model);

                    // A FileStream already has a path, so it is closed to free the file for Excel
                    // and its name is used. Any other stream must be a MemoryStream, because it is
                    // written to a new temp file through that cast.
                    if (bookStream is FileStream)
                    {
                        fullName = (bookStream as FileStream).Name;
                        bookStream.Close();
                    }
                    else
                    {
                        fullName = Property.GetTempFilenameEx(name, Property.FileExt);
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("file path {0} {1}", wbs.Application.EnableEvents, fullName));
                        using (FileStream file = new FileStream(fullName, FileMode.Create, FileAccess.Write))
                        {
                            (bookStream as MemoryStream).WriteTo(file);
                        }
                    }

                    if (this.Property.IsDesignerMode) readOnly = false;
                    else
                    {
                        readOnly = this.Property.ReadOnly;
                    }
                    // openExcel is a closure so it can be run twice; it sets workbook and fileSize
                    // in the enclosing scope.
                    Action openExcel = () =>
                    {
                        try
                        {
                            if (this.Property.IsDesignerMode)
                            {
                                if (_xlapp.Visible == false) _xlapp.Visible = true;
                            }
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", name, "#wbs.Open_START#{0}", name);
                            try
                            {
                                // fileSize stays 0 when the file cannot be read.
                                fileSize = new FileInfo(fullName).Length;
                            }
                            catch(Exception ex) { MTXTrace.WriteLog("i-MATRIX.ExcelModule", ex); }
                            // A template is added as a new workbook based on the file instead of
                            // opening the file itself.
                            if (!bIsTemplate)
                                workbook = (Excel.Workbook)wbs.Open(fullName, false, readOnly);
                            else
                                workbook = (Excel.Workbook)wbs.Add(fullName);

                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", name, "#wbs.Open_END#{0}", name);
                            // A file opened read-only whose path contains the work path anywhere
                            // is deleted once Excel has opened it; files outside that path are
                            // kept.
                            if (readOnly && 0 <= fullName.IndexOf(Property.WorkPath))
                                File.Delete(fullName);
                        }
                        catch (Exception opex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, string.Format("workbooks.open fail {0}", opex.ToString()));
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", name, "#wbs.Open retry_START#{0}", name);
                            // Each extension is tried in turn by renaming the file, for example
                            // book.tmp to book.tmp.xlsb. If the open fails, the file is moved back
                            // and book.tmp.xlsm is tried next.
                            string[] checkExts = { ".xlsb", ".xlsm" };
                            string target = fullName;
                            string newname = "";
                            foreach (string ext in checkExts)
                            {
                                newname = fullName + ext;
                                if (newname != target)
                                {
                                    // Any file that already has the new name is removed first,
                                    // because File.Move fails when the destination exists.
                                    if (File.Exists(newname)) File.Delete(newname);
                                    File.Move(target, newname);
                                    target = newname;
                                }

                                try
                                {
                                    workbook = (Excel.Workbook)wbs.Open(newname, false, readOnly);
                                }
                                catch { File.Move(newname, fullName); target = fullName; }

                                if (null != workbook)
                                {
                                    break;
                                }
                            }
                            // If neither extension works, the original name is opened writable
                            // with every optional argument passed and a final 1.
                            if (null == workbook)
                                workbook = (Excel.Workbook)wbs.Open(fullName, false, false, System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                                    System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, 1);
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", name, "#wbs.Open retry_END#{0}", name);
                            // The first error is rethrown only when every attempt left workbook
                            // null; an exception from the last Open propagates instead.
                            if (null == workbook) throw opex;
                        }
                    };

                    // A failed open is tried once more after 300 ms; a second failure goes to the
                    // outer catch.
                    try
                    {
                        openExcel();
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(300);
                        openExcel();
                    }

                    if (null != workbook)
                    {
                        // Bitwise test of the TableStyle flag. When it is set, a named custom
                        // table style is deleted from the book through late-bound calls.
                        if (0 < (Property.DisableFeature & MatrixProperty.enDisableFeatureFlag.TableStyle))
                        {
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", name, "#TableStyles_START#{0}", name);
                            try
                            {
                                var go = InvokeHelper.GetPropertyValue(workbook, "TableStyles", null);
                                var i = InvokeHelper.InvokeMethod(go, "Item", "MtxPivotTableStyle1");
                                if (null != i)
                                    InvokeHelper.InvokeMethod(i, "Delete");
                            }
                            catch (Exception ta)
                            {
                                // If the deletion fails and Excel's caption is empty or cannot be
                                // read, the user is asked to restart; the open still continues.
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ta.ToString());
                                try
                                {
                                    string msg = _xlapp.Caption;
                                    if (string.IsNullOrEmpty(msg))
                                        ShowMessageBox(LanguageManager.msgMatrixRestart, "", System.Windows.MessageBoxButton.OK, 0, "");
                                }
                                catch
                                {
                                    ShowMessageBox(LanguageManager.msgMatrixRestart, "", System.Windows.MessageBoxButton.OK, 0, "");
                                }
                            }
                            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", name, "#TableStyles_END#{0}", name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                    throw ex;
                }
                if (null != rv) MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Normal, string.Format("#BOOK_XML_LOAD_START#ReportCode:{0},XMLLength:{1}", rv.Code, xmlText.Length));
                // Without supplied XML, the properties stored in the workbook are read and
                // deserialized, and whatever text is found goes to AddBookModel.
                if (string.IsNullOrEmpty(xmlText))
                {
                    xmlText = BookViewModel.GetBookProperty(workbook);
                    if (!string.IsNullOrEmpty(xmlText))
                        rv = BookModel.DeSerialize(xmlText, null);
                }
                // Local files are added with false as the last argument; other books use the
                // inverse of EnableShareApplication.
                if (IsLocalFile)
                    rv = BookViewModel.AddBookModel(Model, workbook, xmlText, false);
                else
                    rv = BookViewModel.AddBookModel(Model, workbook, xmlText, !this.Property.EnableShareApplication);
                // FullName is the FileStream's path, or the temp path the memory stream was
                // written to.
                rv.FullName = fullName;
                rv.Size = fileSize;
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Normal, string.Format("#BOOK_XML_LOAD_END#ReportCode:{0},XMLLength:{1}", rv.Code, xmlText.Length));
                // Outside designer mode, tab and heading visibility is applied and the Excel
                // window is moved over the owner rectangle. DoEvents then lets pending window
                // messages be handled before returning.
                if (!this.Property.IsDesignerMode)
                {
                    XLPositionHelper.PrepareOpen(Property, _xlapp);
                    BookViewModel.BookVisibleSetting(workbook, Property.DisplayWorkbookTabs, Property.DisplayHeadings);
                    WinAPI.MoveWindow(new IntPtr(HWndExcel), XLPositionHelper.OwnerRect.X, XLPositionHelper.OwnerRect.Y, XLPositionHelper.OwnerRect.Width, XLPositionHelper.OwnerRect.Height, true);
                    System.Windows.Forms.Application.DoEvents();
                }
                foreach (var item in this.Model.Books)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("book code {0} name {1}", item.Code, item.Name));
                }

                MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", name, "#OpenBook_END#{0}", name);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, e.ToString());
                throw e;
            }
            finally
            {
                // Only the Workbooks collection is released; the workbook stays with the returned
                // BookModel.
                if (wbs != null) Marshal.ReleaseComObject(wbs);
            }
            return rv;
        }

        public void WriteDataset(SheetWriteArgs args)
        {
            try
            {
                // Existing references for this dataset are looked up by the requested target.
                DatasetRefCollection refs = args.WorkBook.DatasetRefs.GetReference(args.Dataset);


                if (0 < refs.Count)
                {
                    DatasetRef rf = refs[args.DSRef.Target];
                    // When none matches, the loop leaves rf at the last reference; that reference
                    // takes the requested output type and replaces args.DSRef.
                    if (rf == null)
                    {
                        foreach (DatasetRef item in refs)
                        {
                            rf = item;
                        }

                        rf.OutputProperty.OutputType = args.DSRef.OutputProperty.OutputType;
                        args.DSRef = rf;
                    }
                }
                // The chosen reference is registered, the dataset is run through the module's view
                // model without a completion action, and a refresh action is recorded for the
                // active sheet.
                args.WorkBook.DatasetRefs.AddReference(args.Dataset, args.DSRef);
                ExecuteArgs e = new ExecuteArgs(args.WorkBook, args.Dataset);
                _module.ViewModel.ExecuteDataset(e, args.Dataset);
                SheetModel sb = _module.ViewModel.ActiveSheet;
                args.WorkBook.ActionModel.AddRefreshActionDataset(args.WorkBook, sb, args.Dataset);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                // Errors are logged and swallowed, so callers get no signal of failure.
                return;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Writes one dataset through SheetViewModel. It first makes sure Excel has a non-minimized
        /// window and screen updating is off, then restores settings and closes pivot recordsets in
        /// finally.
        /// </summary>
        private void WriteDataset(BookModel wb, DatasetModel ds, DatasetRef dsref)
        {
            // The setting state at entry decides whether AppSetting is toggled, so a caller that
            // already switched it off finds it still off after return.
            bool prevAppEnable = _isAppEnable;
            SheetViewModel svm = null;
            try
            {
                // Cancel, a missing target, or a target address that became Excel's #REF! error
                // skips the write; the finally block still runs.
                if (_isCancel || dsref.Target == null) return;
                if (dsref.TargetAddress == "#REF!") return;
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Normal, string.Format("WriteDataset Start BookName:{0},DSName:{1}:ScreenUpdating{2}",
                        wb.Name, ds.Name, ExcelApp.ScreenUpdating));

                Excel.Window win = ExcelApp.ActiveWindow as Excel.Window;
                // With no active window, designer mode sets Excel's window state directly, while
                // other modes ask the UI through a WindowSwitch command.
                if (win == null)
                {
                    if (this.Property.IsDesignerMode) ExcelApp.WindowState = Excel.XlWindowState.xlNormal;
                    else
                    {
                        RaiseOnUpdateUIState(new CommandArgs(enCommand.WindowSwitch, "normal",""));
                    }
                }
                else
                {
                    if (win.WindowState == Excel.XlWindowState.xlMinimized) win.WindowState = Excel.XlWindowState.xlNormal;
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("Window state {0} {1},{2},{3},{4}", win.WindowState, win.Left, win.Top, win.Width, win.Height));
                }


                if (prevAppEnable)
                    AppSetting(false, true, false);

                if (ExcelApp.ScreenUpdating)
                    ExcelApp.ScreenUpdating = false;
                if (this.Property.UseAddin)
                {
                    // Add-in mode also shows the wait cursor during the write.
                    _xlapp.Cursor = Excel.XlMousePointer.xlWait;
                    _xlapp.ScreenUpdating = false;
                }
                svm = new SheetViewModel(_module, wb);
                if (0 < (Property.EnableFeature & MatrixProperty.enEnableFeatureFlag.TotalCount))
                {
                    svm.WriteDataset(ds, dsref);
                }
                else
                {
                    svm.WriteDataset(ds, dsref);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
                // Unlike the public overload, errors are passed on through ExceptionHelper after
                // logging.
                ExceptionHelper.RaiseException(ex.Message, ex.ToString());
            }
            finally
            {
                // Restoring settings is wrapped so that a COM failure here does not stop the pivot
                // cleanup and the end log.
                try
                {
                    if (prevAppEnable)
                        AppSetting(true, true, false);
                    // Setting StatusBar to false hands the status bar back to Excel.
                    _xlapp.StatusBar = false;
                }
                catch { }

                // A pivot output has its recordset closed after every write attempt, whether it
                // succeeded or not.
                if (dsref.OutputProperty.OutputType == enOutputType.PivotTable)
                    SheetViewModel.ClosePivotRecordset(this.Property, SheetViewModel.GetPivotTableFromDatasetRef(dsref));

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Normal,
                        string.Format("WriteDataset End BookName:{0},DSName:{1}:ScreenUpdating:{2}",
                        wb.Name, ds.Name, ExcelApp.ScreenUpdating));
            }
        }

        /// <summary>
        /// With isReturn false, the escaped separator \; and the colon are swapped for the
        /// characters with codes 5 and 6; with isReturn true they are swapped back. On the way back
        /// the backslash is dropped, so a\;b:c becomes a, code 5, b, code 6, c, and then a;b:c.
        /// </summary>
        private string SetChar(string value, bool isReturn)
        {
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(@"\;", ((char)5).ToString());
                dic.Add(":", ((char)6).ToString());

                if (!isReturn)
                {
                    foreach (string key in dic.Keys)
                    {
                        // A null value passes through unchanged.
                        if (value != null)
                            value = value.Replace(key, dic[key]);
                    }
                }
                else
                {
                    foreach (string key in dic.Keys)
                    {
                        if (value != null)
                            value = value.Replace(dic[key], key.Replace("\\", ""));
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            return value;
        }

        /// <summary>
        /// Overload for callers that hold the workbook and layout as object; non-null arguments of
        /// other types make the casts throw InvalidCastException.
        /// </summary>
        public string BindSQLText(string sqlText, object bookObj, object metalayout, bool checkNotNullValue, bool bCheckVariableNull, bool isNVarchar)
        {
            return BindSQLText(sqlText, (Excel.Workbook)bookObj, (MetaLayoutArgs)metalayout, checkNotNullValue, bCheckVariableNull, isNVarchar);
        }
    }
}
