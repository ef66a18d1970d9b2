/*
 * Collects query variable values from the user before data is fetched, and exports the active
 * workbook to the report server. VarCheck rebuilds the shared _parameters collection from each
 * dataset's SQL, prefills a parameter dialog with earlier values, then keeps the new values or
 * restores the old ones. VarSettingWindowSourceInitialized sets the owner of that dialog and
 * centres it. ExportServerEx saves the workbook as a zipped or binary package and uploads it, then
 * runs a chain of server calls through the connection's ExecuteCompleted event, keyed by tag. A
 * shared cleanup action closes the stream, restores application settings and signals the event
 * that the calling thread waits on. The remaining members read and replace dataset definitions and
 * handle backup files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;
using IXRIRIA.MATRIX.QueryEditor.UI.Forms;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using IXRIRIA.MATRIX6.ExcelModule.Properties;
using AddinExpress.MSO;
using IXRIRIA.MATRIX.MultiLanguagePack;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Reports whether the most recent SQL binding left at least one query parameter in
        /// _parameters; VarCheck uses it to decide whether the dialog is needed at all.
        /// </summary>
        private bool CheckVariable()
        {
            bool flag = false;
            int rw = 0;
            rw = _parameters.Count();
            if (rw > 0) flag = true;
            return flag;
        }

        /// <summary>
        /// Runs when the parameter dialog's native window exists, because a window handle is needed
        /// before the owner can be set. The owner is the add-in container, the active window in SDI
        /// Excel, or the Excel main window; outside designer mode XLPositionHelper.HWndOwner
        /// replaces all three.
        /// </summary>
        public void VarSettingWindowSourceInitialized(object sender, EventArgs e)
        {
            int hwnd = 0;
            if (Property.UseAddin && Property.UseAddinDesigner && _container != null)
            {
                hwnd = (int)_container.Handle;
            }
            else
            {
                if (Property.AppInfo.IsSDIVersion())
                {
                    hwnd = (int)InvokeHelper.GetPropertyValue(_module.ExcelApp.ActiveWindow, "Hwnd");
                }
                else
                {
                    hwnd = _module.ExcelApp.Hwnd;
                }
            }
            if (!Property.IsDesignerMode) hwnd = XLPositionHelper.HWndOwner; 
            WindowInteropHelper wndHelper = new WindowInteropHelper(_varWindow);
            // An index of -8 is the Win32 GWL_HWNDPARENT slot, so this makes the chosen window the
            // owner of the dialog, which keeps it above that window.
            WinAPI.SetWindowLong(wndHelper.Handle, -8, (uint)hwnd);
            WinAPI.Win32Rect wrect = new WinAPI.Win32Rect();
            WinAPI.GetWindowRect((IntPtr)hwnd, ref wrect);
            // Centres the dialog on the owner's rectangle, e.g. owner Left 100 and Width 1000 with
            // a dialog 400 wide gives 100 + (1000 - 400) / 2 = 400; newright holds the matching
            // top coordinate.
            var newleft = wrect.Left + (wrect.Width - (int)_varWindow.Width) / 2;
            var newright = wrect.Top + (wrect.Height - (int)_varWindow.Height) / 2;
            _varWindow.Left = newleft;
            _varWindow.Top = newright;
            // Outside designer mode the owner is a different window, so Topmost keeps the dialog
            // from being hidden behind Excel.
            if (!Property.IsDesignerMode) _varWindow.Topmost = true; 
        }

        /// <summary>
        /// Returns false only when the user cancels the dialog, so callers can abort the run; it
        /// returns true when the feature bit is off, no parameters are found, or the user confirms.
        /// </summary>
        public bool VarCheck(DatasetCollection dataset, BookModel wb)
        {
            // Takes a snapshot of the current parameters before the clear so that earlier entries
            // can prefill the dialog and be restored on cancel.
            KeyValueCollection OldInitValue = new KeyValueCollection();
            foreach (KeyValueItem item in _parameters)
            {
                OldInitValue.Add(item);
            }
            _parameters.Clear();
            // Parameters are prompted for only when bit 16384 of EnableFeature is set; otherwise
            // _parameters stays empty after the clear.
            if ((Property.EnableFeature & 16384) > 0)
            {
                foreach (var item in dataset)
                {
                    // Each dataset's source SQL is passed to BindSQLText for the given book, and
                    // _parameters is checked for entries afterwards.
                    BindSQLText(item.Value.SourceSQL, wb.BookObject, item.Value.MetaLayout, false, true, item.Value.IsNVarchar);
                }
                if (CheckVariable())
                {
                    ObservableCollection<Variable> qVars = new ObservableCollection<Variable>();
                    foreach (QueryParamItem item in _parameters)
                    {
                        string tmpValue;
                        if (item.IsNumber)
                        {
                            tmpValue = item.Value;
                            // A freshly bound number that is empty or "0" is treated as unset and
                            // falls back to the previous value, e.g. current "0" with a previous
                            // "25" prefills 25, and with no previous entry the field starts blank.
                            if (string.IsNullOrEmpty(tmpValue) || tmpValue == "0")
                            {
                                if (OldInitValue.ContainsKey(item.Key))
                                {
                                    if (string.IsNullOrEmpty(OldInitValue[item.Key].Value))
                                        tmpValue = "";
                                    else
                                        tmpValue = OldInitValue[item.Key].Value;
                                    
                                }
                                else
                                {
                                    tmpValue = "";
                                }
                            }
                            // A blank number becomes a Variable with no initial value; otherwise
                            // the text is parsed with Convert.ToInt64, which throws
                            // FormatException for text like "1.5", and nothing here catches it.
                            if (string.IsNullOrEmpty(tmpValue))
                                qVars.Add(new Variable(item.Key, VariableType.Number));
                            else
                                qVars.Add(new Variable(item.Key, VariableType.Number, Convert.ToInt64(tmpValue)));
                        }
                        else
                        {
                            // Text parameters ignore the newly bound value and take only the
                            // previous entry, or an empty string when there is none.
                            if (OldInitValue.ContainsKey(item.Key))
                            {
                                if (string.IsNullOrEmpty(OldInitValue[item.Key].Value))
                                    tmpValue = "";
                                else
                                    tmpValue = OldInitValue[item.Key].Value;
                            }
                            else
                            {
                                tmpValue = "";
                            }
                            qVars.Add(new Variable(item.Key, VariableType.Char, tmpValue));
                        }
                    }
                    _varWindow = new ParamSettingWindow(qVars);

                    // ShowDialog returns a nullable bool, and .Value treats true as confirmation.
                    // Only names still present in _parameters are written back, with numbers
                    // stored as their string form.
                    if (_varWindow.ShowDialog().Value)
                    {
                        foreach (Variable item in qVars)
                        {
                            if (_parameters.ContainsKey(item.Name))
                            {
                                if (item.Type == VariableType.Number)
                                    _parameters[item.Name].Value = Convert.ToString(item.InitValue);
                                else
                                    _parameters[item.Name].Value = (string)item.InitValue;
                            }
                        }
                    }
                    else
                    {
                        // On cancel, every parameter that existed before is reset to its old
                        // value. Parameters that are new in this run keep whatever BindSQLText
                        // gave them.
                        foreach (Variable item in qVars)
                        {
                            if (_parameters.ContainsKey(item.Name) && OldInitValue.ContainsKey(item.Name))
                            {
                                _parameters[item.Name].Value = OldInitValue[item.Name].Value;
                            }
                        }
                        return false;
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// Exports the active workbook under reportCode and then uploads it to folderPath as
        /// fileName. It returns at once if an export is already running or no workbook is active.
        /// The method blocks until the asynchronous server chain has run its cleanup, unless it
        /// returns before the upload is started.
        /// </summary>
        public void ExportServerEx(string fileName, string folderPath, string reportCode, string reportName, string reportDescription, string folderCode)
        {
            string xmlfile = "";
            string bookfile = "";
            string tmpfile = "";
            string mtzFile = "";
            bool isLocal = false;
            string fullName = "";

            try
            {
                _module.XAPI.ClearErrorInfo();
                // IsRunning is tested and set under a lock on this instance, so that two
                // concurrent calls cannot both pass the check.
                Monitor.Enter(this);
                if (IsRunning) return;
                IsRunning = true;
            }
            finally
            {
                Monitor.Exit(this);
            }

            AutoResetEvent evt = null;
            FileStream stm = null;

            // finalAction is the single cleanup path. It is called by the local branch, by the
            // property step's finally, and by both catch blocks, so every way the export can end
            // restores settings and releases the waiting thread.
            Action finalAction = null;


            Workbook wbook = null;
            try
            {
                wbook = ExcelApp.ActiveWorkbook;
                if (wbook == null) return;
                fullName = wbook.FullName;
                // Application settings are changed for the duration of the export, and finalAction
                // reverts them with AppSetting(true, true).
                AppSetting(false, true);
                finalAction = () =>
                {
                    try
                    {
                        // The upload stream is closed before any file deletion, because an open
                        // handle on the package would make File.Delete fail.
                        if (stm != null)
                        {
                            stm.Close();
                            stm.Dispose();
                        }

                        CommonAction.Retry(() =>
                        {
                            if (!string.IsNullOrEmpty(tmpfile))
                            {
                                File.Delete(tmpfile);
                                if (!isLocal) File.Delete(bookfile);
                                File.Delete(xmlfile);
                            }
                        });

                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                    finally
                    {
                        // In finally, so that Excel settings are restored and evt is signalled
                        // even when closing or deleting throws; otherwise the caller's WaitOne
                        // would never return.
                        AppSetting(true, true);
                        if (evt != null) evt.Set();
                    }
                };


                var deletelist = new List<string>();

                BookModel wb = Model.GetBook(wbook, true);
                // The report name is stored without its file extension, and the same stripping is
                // applied again when the upload record is built.
                reportName = Property.GetBookNameWithoutExtention(reportName);

                wb.Code = reportCode;
                wb.Name = reportName;
                wb.Description = string.IsNullOrEmpty(reportDescription) ? "" : reportDescription;
                wb.FolderCode = folderCode;
                wb.IsTemplateFile = false;

                // Sheet objects and the used range are refreshed before serialization so that the
                // saved metadata matches the workbook's current contents.
                BookViewModel.SyncSheetObjects(wb);
                BookViewModel.UpdateUsedRange(wbook);

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("Property.SaveFileExt : {0}", Property.SaveFileExt));
                // With no extension or ".mtz", the model XML and the saved Excel file are zipped
                // into one package. Any other extension stores the serialized model as a workbook
                // property and uploads the saved book itself.
                if (string.IsNullOrEmpty(Property.SaveFileExt) || Property.SaveFileExt == ".mtz")
                {
                    xmlfile = Model.Property.GetTempFilenameEx(wb.Name, ".xml");
                    using (TextWriter tw = new StreamWriter(xmlfile))
                    {
                        tw.Write(wb.Serialize());
                        tw.Close();
                    }

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("Property.SaveFileExt : {0}", Property.SaveFileExt));

                    mtzFile = string.Format("{0}{1}", wb.Code, ".mtz");

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("mtzfile : {0}", mtzFile));

                    //이전파일이 존재하면 삭제
                    if (File.Exists(wb.BookObject.FullName)) File.Delete(wb.BookObject.FullName);

                    var xlfile = BookViewModel.SaveExcelBook(wb, isLocal, true);

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("xlfile : {0}", xlfile));

                    deletelist.Add(xmlfile);
                    deletelist.Add(xlfile);

                    // isLocal is never set to true in this method, so a temporary ".mtz" path
                    // built from the book name is used for the package.
                    if (isLocal)
                        bookfile = wb.Code;
                    else
                        bookfile = Property.GetTempFilenameEx(wb.Name, ".mtz");


                    MTXEncoder.ZipFiles(deletelist, bookfile);
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("bookfile : {0}", bookfile));



                }
                else
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, "binary file format ");

                    BookViewModel.SetBookProperty(wbook, wb.Serialize());

                    mtzFile = string.Format("{0}{1}", wb.Code, ".mtzb");

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("mtzfile : {0}", mtzFile));

                    bookfile = BookViewModel.SaveExcelBook(wb, isLocal, false);

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("bookfile : {0}", bookfile));
                }
                // A backup copy of the package is made only when bit 256 of EnableFeature is set
                // and the UseBackUp setting is on.
                if ((Property.EnableFeature & 256) > 0 && Settings.Default.UseBackUp)
                    MakeBackupFile(Path.GetDirectoryName(wb.FullName), bookfile, GetBackupDirectory());

                // The local path finishes synchronously: it cleans up, raises the saved event, and
                // returns before evt is created, so the finally does not wait.
                if (isLocal)
                {
                    if (finalAction != null) finalAction();
                    RaiseOnWorkbookSaved(wb.GetFileArgs());
                    return;
                }

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("fileopen start : {0}", bookfile));
                DataSourceBase conn = Property.GetConnection("");

                // FileShare.ReadWrite lets the package be opened even if another handle to it is
                // still open.
                stm = new FileStream(bookfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                // The length is read now because the stream is closed by cleanup, and the value is
                // needed later as FileSize in the report record.
                long filelength = stm.Length;
                FileUploadTag uploadtag = new FileUploadTag();

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.BIZ_LOG, string.Format("fileopen end : {0}", bookfile));
                // Each server call finishes in this handler, and its tag selects the next step:
                // "upload" sends the report record DML tagged "dml", "dml" sends the property SQL
                // tagged "property", and "property" may send a "language" call, raises the saved
                // event and runs cleanup. A completion tagged "language" matches no branch.
                conn.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        conn.NewSqlType = string.Empty;
                        if (e.Tag.ToString() == "upload")
                        {
                            // An upload error is logged and passed to
                            // ExceptionHelper.RaiseException, and the report record is built only
                            // after a successful upload.
                            if (e.Status.Code != enErrorCode.errNone)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,
                                            string.Format("Upload fail Message : {0}", e.Status.ErrorMessage));
                                ExceptionHelper.RaiseException(LanguageManager.SaveError, e.Status.ErrorMessage);
                            }
                            else
                            {
                                uploadtag.UserCode = Property.UserCode;
                                uploadtag.ReportCode = reportCode;
                                uploadtag.ReportName = Property.GetBookNameWithoutExtention(reportName);
                                uploadtag.SaveReportName = fileName;
                                uploadtag.ReportDesc = reportDescription;
                                uploadtag.ModuleCode = string.Format("'{0}'", "D0");
                                uploadtag.FileSize = filelength;
                                uploadtag.FolderCode = folderCode;
                                uploadtag.FolderName = folderPath;

                                // If a report row already exists for reportCode, the save SQL is
                                // built as an update rather than an insert.
                                bool execResult = _module.XAPI.IsExistRecord("MTXRPTY",
                                                                             ReservedSQLHelper.GetReportInfoSQL(
                                                                                 reportCode));
                                if (execResult) //update
                                {
                                    uploadtag.IsUpdate = true;
                                }
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INF_REL,
                                            string.Format("=====> IsExistRecord Return : {0}", uploadtag.IsUpdate));
                                string strSrc = "";

                                // Collects each distinct non-empty meta layout code once, joined
                                // by ";". For example, datasets using A, B and A again give "A;B",
                                // so the server loads each layout once.
                                Dictionary<string, string> lstMetalayout = new Dictionary<string, string>();

                                // Server에 로딩시 같은 MetaLayout을 여러번 로딩하던 문제점 개선
                                foreach (KeyValuePair<string, DatasetModel> p in wb.DataSets)
                                {
                                    if (p.Value.MetaLayout != null)
                                    {
                                        if (!string.IsNullOrEmpty(p.Value.MetaLayout.MetaCode))
                                        {
                                            if (!lstMetalayout.ContainsKey(p.Value.MetaLayout.MetaCode))
                                            {
                                                if (!string.IsNullOrEmpty(strSrc))
                                                    strSrc += ";";
                                                strSrc += p.Value.MetaLayout.MetaCode;
                                                lstMetalayout.Add(p.Value.MetaLayout.MetaCode, p.Value.MetaLayout.MetaCode);
                                            }
                                        }
                                    }
                                }

                                uploadtag.SourceCode = strSrc;

                                conn.ExecuteDML("MTXRPTY",
                                                ReservedSQLHelper.GetReportSaveSQL(
                                                    (enDBType)(int)Property.RepositoryDBType, uploadtag), "dml");
                            }
                        }
                        else if (e.Tag.ToString() == "dml")
                        {
                            // The property SQL is issued only when the dml step succeeded. A
                            // failed report-save step throws, and the catch below runs finalAction.
                            if (e.Status.Code != enErrorCode.errNone)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,
                                            string.Format("Upload DML fail Message : {0}", e.Status.ErrorMessage));
                                ExceptionHelper.RaiseException(LanguageManager.SaveError, e.Status.ErrorMessage);
                            }

                            conn.ExecuteDML("MTXRPTY", wb.GetReportPropertySQL((enDBType)(int)Property.RepositoryDBType), "property");
                        }
                        else if (e.Tag.ToString() == "property")
                        {
                            try
                            {
                                // The language set is sent only when a language service URL is
                                // configured, and it is sent before the property step's own status
                                // is checked.
                                if (!string.IsNullOrEmpty(Property.LanguageServiceURL))
                                {
                                    conn.ExecuteDML("MTXRPTY",
                                       ReservedSQLHelper.GetReportLanguageSetSQL(Property.GetConnection(""),
                                           wb.Code,
                                           Property.GetBookNameWithoutExtention(wb.Name),
                                           Property.LanguageCode), "language");
                                }

                                // A property failure does not throw. It sets LastErrorMessage,
                                // shows the server message, and still raises the saved event, with
                                // ErrorMessage filled in so that listeners can tell the save
                                // failed.
                                if (e.Status.Code != enErrorCode.errNone)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,
                                                string.Format("Property DML fail Message : {0}", e.Status.ErrorMessage));
                                    _module.XAPI.LastErrorMessage = LanguageManager.SaveError;
                                    ShowMessageBox(LanguageManager.SaveError, e.Status.ErrorMessage, System.Windows.MessageBoxButton.OK, 0);
                                    MatrixFileArgs mfargs = wb.GetFileArgs();
                                    mfargs.ErrorMessage = e.Status.ErrorMessage;
                                    RaiseOnWorkbookSaved(mfargs);
                                }
                                else
                                {
                                    RaiseOnWorkbookSaved(wb.GetFileArgs());
                                }
                            }
                            catch (Exception exProperty)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, exProperty.Message);
                            }
                            finally
                            {
                                // Cleanup runs here once the property step is handled, whether it
                                // succeeded or failed, and any error from cleanup itself is
                                // swallowed so the handler cannot throw.
                                try
                                {
                                    if (finalAction != null)
                                    {
                                        finalAction();
                                    }

                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the chain, including a failed upload or DML step, ends
                        // the export here: it is logged, shown to the user, and followed by
                        // cleanup, which releases the waiting caller.
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, string.Format("Upload fail {0} {1} {2}", ex.Message, ex.Source, ex.ToString()));
                        _module.XAPI.LastErrorMessage = LanguageManager.SaveError;
                        ShowMessageBox(LanguageManager.SaveError, ex.ToString(), System.Windows.MessageBoxButton.OK, 0);
                        try
                        {
                            if (finalAction != null)
                            {
                                finalAction();
                            }

                        }
                        catch
                        {

                        }
                    }
                };


                // evt is created only just before the upload starts, so the finally waits only
                // once the asynchronous chain is running. If UploadFile throws synchronously, the
                // outer catch runs finalAction, which signals evt, so WaitOne still returns.
                evt = new AutoResetEvent(false);
                conn.UploadFile(folderPath, fileName, stm, "upload");

            }
            catch (Exception ex)
            {
                ShowMessageBox(ex.Message, ex.ToString(), System.Windows.MessageBoxButton.OK, 0);
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                if (finalAction != null) finalAction();

            }
            finally
            {
                // The workbook COM reference is released before waiting. WaitOne then holds the
                // caller until finalAction signals the event at the end of the server chain.
                if (wbook != null) Marshal.ReleaseComObject(wbook);
                if (evt != null) evt.WaitOne();
            }
        }

        public void MakeMTXSQL()
        {
        }
        /// <summary>
        /// Setting Saved to false marks the workbook as having unsaved changes in Excel, and any
        /// COM error is logged instead of being thrown.
        /// </summary>
        public void CreateBackFile(BookModel wb)
        {
            Workbook wbook = null;
            try
            {
                wbook = wb.BookObject;
                wbook.Saved = false;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        /// <summary>
        /// Deletes the book's backup file by its recorded name; failures such as an invalid path or
        /// a locked file are only logged.
        /// </summary>
        public void RemoveBackupFile(BookModel wb)
        {
            try
            {
                File.Delete(wb.BackupFileName);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        public string SaveAsPreviewFile()
        {
            return "";

        }

        /// <summary>
        /// Replaces the active book's dataset definitions with those in xmlText, then refreshes the
        /// dataset list and the menu bar state. Any failure, including a malformed xmlText, is
        /// logged and leaves the book as it was up to the failing step.
        /// </summary>
        public void SetDataSets(string xmlText, string bookCode)
        {
            BookModel wb = null;
            try
            {
                wb = Activebook;
                IXRIRIA.MATRIX6.DesignerModule.Model.DatasetCollection source = IXRIRIA.MATRIX6.DesignerModule.Model.DatasetCollection.Deserialize(xmlText);
                foreach (KeyValuePair<string, DatasetModel> item in source)
                {
                    if (!wb.DataSets.ContainsKey(item.Value.Code))
                    {
                        bool deleteResult = false;
                        DatasetRefCollection refCollect = wb.DatasetRefs.GetReference(item.Value);
                        if (refCollect.Count <= 0) deleteResult = true;
                    }
                }

                // The book model applies the XML only after the parse above has succeeded; the
                // list and menu bar are refreshed afterwards so they show the new datasets.
                wb.SetDataSets(xmlText);
                BookViewModel.UpdateDatasetList(wb);

                _module.EnableMenubar(wb);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Serializes the dataset definitions of the active workbook. With a non-empty bookCode no
        /// book is looked up, so the call returns an empty string, and any exception also yields an
        /// empty string.
        /// </summary>
        public string GetDataSets(string bookCode)
        {
            string result = "";
            try
            {
                BookModel wb = null;

                if (string.IsNullOrEmpty(bookCode))
                {
                    wb = Model.Books[ExcelApp.ActiveWorkbook];
                }
                result = wb.DataSets.Serialize();
            }
            catch (Exception)
            {

            }
            return result;
        }
    }
}
