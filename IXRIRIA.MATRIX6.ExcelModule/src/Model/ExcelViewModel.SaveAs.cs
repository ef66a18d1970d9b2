/*
 * Saves the active Excel workbook under a new name, either to a local file or to the repository
 * server. SaveAs blocks re-entry with IsRunning, checks write privilege (server only) and the new
 * name, then either hands off to SaveAsStream for an in-memory upload or exports the book to a
 * file and uploads it. After the server upload, a chain of ExecuteCompleted callbacks keyed by
 * request tag writes the report row, its properties and SQL metadata. A shared finalAction closure
 * closes the stream, restores the application and, in scheduler mode, signals the event SaveAs
 * waits on before returning.
 */
namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    using System;
    using System.IO;
    using System.Data;
    using System.Threading;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using IXRIRIA.ZENRELIO.Core;
    using IXRIRIA.ZENRELIO.Core.Data;
    using IXRIRIA.ZENRELIO.Core.Util;

    using IXRIRIA.MATRIX.MultiLanguagePack;

    using IXRIRIA.MATRIX6.DesignerModule.Cache;
    using IXRIRIA.MATRIX6.DesignerModule.Common;
    using IXRIRIA.MATRIX6.DesignerModule.Model;
    using IXRIRIA.MATRIX6.DesignerModule.Util;
    using IXRIRIA.MATRIX6.DesignerModule.Interface;

    using IXRIRIA.MATRIX6.ExcelModule.Common;
    
    using Excel = Microsoft.Office.Interop.Excel;
    using IXRIRIA.MATRIX6.ExcelModule.Properties;

    public partial class ExcelViewModel
	{
        #region Implements

        public virtual void SaveAs(string code, string name, string description, string folderCode)
        {
            // These locals are declared before the first try because the cleanup closure, the
            // catch blocks and the finally all read them, including values assigned much later.
            string xmlfile = "";
            string bookfile = "";
            string tmpfile = "";
            string mtzfile = "";
            string schname = "";
            bool isLocal = false;
            string bookname = "";

            try
            {
                _module.XAPI.ClearErrorInfo();
                // IsRunning is read and set under the lock so that two calls cannot both pass the
                // check; the return on the next line still releases the lock through the finally.
                Monitor.Enter(this);
                if (IsRunning) return;
                IsRunning = true;
                // Excel stops taking user input for the duration of the save; each early return
                // below sets Interactive back to true or calls AppSetting(true, true, false).
                _module.ExcelApp.Interactive = false;
            }
            finally
            {
                Monitor.Exit(this);
            }

            AutoResetEvent evt = null;

            try
            {
                if (Activebook.Code != code)
                    WorkbookActivate(code);

                // A book with no datasets needs the user's confirmation to be saved; scheduler
                // mode skips this check, so no dialog blocks an unattended run.
                if (Activebook.DataSets.Count == 0 && !Property.IsSchedulerMode)
                {
                    if (this.ShowMessageBox(LanguageManager.SaveErrorDataSet0, "",
                        System.Windows.MessageBoxButton.YesNo) == WinAPI.MessageBoxResult.No)
                    {
                        IsRunning = false;
                        _module.ExcelApp.Interactive = true;
                        return;
                    }
                }

                if (BookModel.IsLocalFile(code)) isLocal = true;

                if (isLocal)
                {
                    // For a local book the new name replaces the file part of the old path. For
                    // example, code "C:\rpt\a.xlsx" with name "b.xlsx" becomes "C:\rpt\b.xlsx",
                    // and schname becomes "b.xlsx". With no backslash after index 0, schname is
                    // the whole path.
                    code = Path.Combine(Path.GetDirectoryName(code), name);
                    int li = code.LastIndexOf('\\');
                    if (0 < li) schname = code.Substring(li + 1);
                    else schname = code;
                }
                else
                {
                    name = Property.GetBookNameWithoutExtention(name);
                    int authNo = 0;
                    // Service R050 returns authority rows for the user and report, and their
                    // AUTHORITY_NO values are OR-ed together. The callback runs when the request
                    // completes, and WaitOne gives it at most 10 seconds. A timeout or exception
                    // leaves whatever was gathered, possibly 0.
                    try
                    {
                        AutoResetEvent aevt = new AutoResetEvent(false);
                        DataSourceBase conn = Property.GetConnection("");
                        conn.StreamOption = (int)enStreamOption.None;
                        conn.ExecuteCompleted += new EventHandler<RequestArgs>(delegate (object s, RequestArgs e)
                        {
                            if (e.Status.Code == enErrorCode.Success)
                            {
                                foreach (DataRow dr in e.DataTable.Rows)
                                {
                                    authNo |= (int)DataSourceBase.GetFieldValue(dr, "AUTHORITY_NO", 0);
                                }
                            }
                            aevt.Set();
                        });
                        conn.ExecuteService("R050", this, conn.RepositoryDBType
                            , Property.UserCode, code, "", "", "", "", "", "", "");
                        aevt.WaitOne(10000);
                    }
                    catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString()); }
                    // The check runs only when some authority was returned, and bit 2 is required.
                    // For example, rows with 1 and 4 give 5, 5 & 2 = 0, and the save is refused.
                    // Rows with 1 and 2 give 3, which passes. With authNo 0 the save goes ahead.
                    if (authNo > 0)
                    {
                        if ((authNo & 2) <= 0)
                            ExceptionHelper.RaiseException(LanguageManager.InsufficientPrivilege, LanguageManager.SaveError);
                    }
                    schname = name;
                }

                string errorMessage = "";
                if (BookModel.IsInValidFilename(schname)) errorMessage = LanguageManager.InvalidFileName;
                // The duplicate check ignores the active book's own name, case-insensitively. When
                // both checks fail, the "already opened" message overwrites the invalid-name one.
                if (string.Compare(Activebook.Name, schname, true) != 0 && this.Model.Books.ContainName(schname))
                    errorMessage = LanguageManager.msgFileNameOpened;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    ShowMessageBox(errorMessage, "", System.Windows.MessageBoxButton.OK);
                    IsRunning = false;
                    _module.ExcelApp.Interactive = true;
                    return;
                }

                // Server saves on Excel versions above 12 with EnableMemoryStream take the
                // in-memory path, and the file-based export below is not reached.
                if (!isLocal && Property.EnableMemoryStream && 12 < Property.AppInfo.Version)
                {
                    SaveAsStream(code, name, description, folderCode);
                    return;
                }

            }
            catch (Exception ex) 
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                // The privilege failure raised above is recognised by its message text and shown
                // to the user; other exceptions here are only logged.
                if (ex.Message == LanguageManager.InsufficientPrivilege)
                    ShowMessageBox(ex.Message, "", System.Windows.MessageBoxButton.OK);
                AppSetting(true, true, false);
                return;
            }

            // stm is assigned only later in the server branch. finalAction captures the variable,
            // not its current value, so it closes whichever stream is open when it runs.
            FileStream stm = null;
            Action finalAction = null;

            Excel.Workbook book = null;
            try
            {
                book = ExcelApp.ActiveWorkbook;
                if (book == null) return;

                bookname = book.FullName;
                AppSetting(false, true, false);

                // finalAction is the single cleanup step. It runs on the local path, on an
                // exception, or when the server callback chain ends.
                finalAction = new Action(delegate
                {
                    try
                    {
                        if (stm != null)
                        {
                            stm.Close();
                            stm.Dispose();
                        }
                        CommonAction.Retry(new CommonAction.Action(delegate()
                        {
                            if (!string.IsNullOrEmpty(tmpfile))
                            {
                                File.Delete(tmpfile);
                                if (!isLocal) File.Delete(bookfile);
                                File.Delete(xmlfile);
                            }
                        }));
                    }
                    catch (Exception ex) 
                    { 
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                    finally
                    {
                        // These calls sit in finally so the application is restored and the
                        // scheduler wait at the end is released even when closing or deleting
                        // throws.
                        AppSetting(true, true, false);
                        if (evt != null)
                            evt.Set();
                    }
                });

                List<string> files = new List<string>();
                // The BookModel for the Excel workbook takes the new code, name, description and
                // folder. The name is stripped of its extension again here because the local
                // branch kept it.
                BookModel wb = this.Model.GetBook(book, true);
                name = Property.GetBookNameWithoutExtention(name);
                wb.Code = code;
                wb.Name = name;
                wb.Description = string.IsNullOrEmpty(description) ? "" : description;
                wb.FolderCode = folderCode;
                wb.IsTemplateFile = false;
                BookViewModel.SyncSheetObjects(wb);
                BookViewModel.UpdateUsedRange(book);

                // The export repeats while the output file is missing or empty, with at most 6
                // attempts. Attempt 0 always runs. Each failed check increments exportNo, and when
                // exportNo reaches 5 the test 5 < 5 stops the loop. A good file stops it without
                // incrementing.
                int maxExportNo = 5;
                int exportNo = 0;
                do
                {
                    if (0 < exportNo)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Normal,
                            string.Format("SaveAs Retry : {0}", exportNo));
                        Thread.Sleep(100);
                    }

                    // With no SaveFileExt or ".mtz", the book's serialized configuration goes to a
                    // temporary XML file and is zipped together with the saved workbook. Otherwise
                    // the configuration is stored as a workbook property, and the saved workbook
                    // itself becomes the .mtzb file.
                    if (string.IsNullOrEmpty(Property.SaveFileExt) || Property.SaveFileExt == ".mtz")
                    {
                        xmlfile = this.Model.Property.GetTempFilenameEx(wb.Name, ".xml");
                        using (TextWriter txw = new StreamWriter(xmlfile))
                        {
                            txw.Write(wb.Serialize());
                            txw.Close();
                        }

                        mtzfile = string.Format("{0}{1}", wb.Code, ".mtz");
                        string xlsfile = BookViewModel.SaveExcelBook(wb, isLocal, true);
                        files.Add(xmlfile);
                        files.Add(xlsfile);

                        // A local save writes the zip straight to the path built from the new
                        // name; a server save writes it to a temporary file for upload.
                        if (isLocal)
                            bookfile = wb.Code;
                        else
                            bookfile = Property.GetTempFilenameEx(wb.Name, ".mtz");
                        MTXEncoder.ZipFiles(files, bookfile, null);
                    }
                    else
                    {
                        BookViewModel.SetBookProperty(book, wb.Serialize());
                        mtzfile = string.Format("{0}{1}", wb.Code, ".mtzb");
                        bookfile = BookViewModel.SaveExcelBook(wb, isLocal, false);
                    }

                } while ((!File.Exists(bookfile) || new FileInfo(bookfile).Length == 0) && exportNo++ < maxExportNo);

                // The saved workbook is checked first, and the exported book file only when the
                // workbook is empty. A zero-length file, or a FileInfo.Length failure such as a
                // missing file, ends the save with SaveError0Byte.
                try
                {
                    FileInfo fi = new FileInfo(wb.FullName);
                    if (fi.Length == 0)
                    {
                        fi = new FileInfo(bookfile);
                        if (fi.Length == 0) throw new Exception();
                    }
                }
                catch
                {
                    ExceptionHelper.RaiseException(LanguageManager.SaveError0Byte, "");
                    return;
                }

                // A backup is made only when bit 256 of EnableFeature is set and UseBackUp is on.
                // For example, EnableFeature 260 gives 260 & 256 = 256, so a backup is made.
                if (0 < (Property.EnableFeature & 256) && Settings.Default.UseBackUp)
                    MakeBackupFile(Path.GetDirectoryName(wb.FullName), bookfile, GetBackupDirectory());

                // A local save is complete once the file is written, so cleanup and the saved
                // event happen here without any server call.
                if (isLocal)
                {
                    if (finalAction != null) finalAction();
                    RaiseOnWorkbookSaved(wb.GetFileArgs());
                    return;
                }

                #region Server

                DataSourceBase conn = Property.GetConnection("");
                // The exported file is opened read-only but shareable, and its length is captured
                // now for the FileSize recorded with the report row.
                stm = new FileStream(bookfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                long filelength = stm.Length;
                FileUploadTag uploadtag = new FileUploadTag();

                // The handler advances the save one step per completion, matched by tag. "upload"
                // sends the report row DML tagged "dml"; "dml" sends the property DML tagged
                // "property"; "property" sends the language and SQL statements. A failed upload or
                // dml completion ends the save with the error in the saved event.
                conn.ExecuteCompleted += new EventHandler<RequestArgs>(delegate(object s, RequestArgs e)
                {
                    var saveEnded = false;
                    try
                    {
                        conn.NewSqlType = string.Empty;
                        if (e.Tag.ToString() == "upload")
                        {
                            if (e.Status.Code != enErrorCode.Success)
                            {
                                saveEnded = true;
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error,
                                    string.Format("Upload fail Message : {0}", e.Status.ErrorMessage));
                                MatrixFileArgs mfargs = wb.GetFileArgs();
                                mfargs.ErrorMessage = e.Status.ErrorMessage;
                                RaiseOnWorkbookSaved(mfargs);
                            }
                            else
                            {
                                uploadtag.UserCode = Property.UserCode;
                                uploadtag.ReportCode = wb.Code;
                                uploadtag.ReportName = Property.GetBookNameWithoutExtention(wb.Name);
                                uploadtag.SaveReportName = mtzfile;
                                uploadtag.ReportDesc = wb.Description;
                                uploadtag.ModuleCode = string.Format("'{0}'", "D0");
                                uploadtag.FileSize = filelength;
                                uploadtag.FolderCode = wb.FolderCode;

                                // IsUpdate is set when MTXRPTY already has a row for this report
                                // code, and it is passed into the generated save SQL.
                                bool exist = _module.XAPI.IsExistRecord("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(wb.Code));
                                if (exist) { uploadtag.IsUpdate = true; }
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Normal,
                                    string.Format("=====> IsExistRecord Return : {0}", uploadtag.IsUpdate));

                                // Distinct, non-empty MetaCodes of the datasets are joined with
                                // ';', and the dictionary serves only as a seen-set. For example,
                                // datasets with A, B and A give "A;B".
                                string sourceCodes = "";
                                Dictionary<string, string> _MetaLayoutcodes = new Dictionary<string, string>();
                                foreach (KeyValuePair<string, DatasetModel> kvp in wb.DataSets)
                                {
                                    if (kvp.Value.MetaLayout != null)
                                    {
                                        // Check Meta체크
                                        if (!string.IsNullOrEmpty(kvp.Value.MetaLayout.MetaCode))
                                        { 
                                            if(!_MetaLayoutcodes.ContainsKey(kvp.Value.MetaLayout.MetaCode))
                                            {
                                                if (!string.IsNullOrEmpty(sourceCodes)) sourceCodes += ";";
                                                sourceCodes += kvp.Value.MetaLayout.MetaCode;

                                                _MetaLayoutcodes.Add(kvp.Value.MetaLayout.MetaCode, kvp.Value.MetaLayout.MetaCode);
                                            }
                                            
                                        }
                                    }
                                }
                                uploadtag.SourceCode = sourceCodes;
                                
                                conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportSaveSQL(
                                    (enDBType)Property.RepositoryDBType, uploadtag), "dml");
                            }
                        }
                        else if (e.Tag.ToString() == "dml")
                        {
                            if (e.Status.Code != enErrorCode.Success)
                            {
                                saveEnded = true;
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error,
                                    string.Format("Upload DML fail Message : {0}", e.Status.ErrorMessage));
                                MatrixFileArgs mfargs = wb.GetFileArgs();
                                mfargs.ErrorMessage = e.Status.ErrorMessage;
                                RaiseOnWorkbookSaved(mfargs);
                            }
                            else
                                conn.ExecuteDML("MTXRPTY", wb.GetReportPropertySQL((enDBType)Property.RepositoryDBType), "property");

                        }
                        else if (e.Tag.ToString() == "property")
                        {
                            // The "property" completion ends the save. The "language" and "sql"
                            // requests sent here come back with tags that match no branch, so
                            // saveEnded stays false for them and finalAction does not run again.
                            saveEnded = true;
                            try
                            {
                                if (!string.IsNullOrEmpty(Property.LanguageServiceURL))
                                {
                                    conn.ExecuteDML("MTXRPTY",
                                        ReservedSQLHelper.GetReportLanguageSetSQL(Property.GetConnection(""),
                                        wb.Code,
                                        Property.GetBookNameWithoutExtention(wb.Name),
                                        Property.LanguageCode), "language");
                                }

                                // The existence check is repeated because the report row was
                                // written by the earlier "dml" step, so IsUpdate now reflects the
                                // row as it stands.
                                bool exist = _module.XAPI.IsExistRecord("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(wb.Code));
                                if (exist) { uploadtag.IsUpdate = true; }
                                else { uploadtag.IsUpdate = false; }

                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Normal,
                                    string.Format("=====> MTX_SQL Table IsExistRecord Return : {0}", uploadtag.IsUpdate));

                                // The connection is switched to structured SQL before the
                                // serialized BookModel is converted to an MTXSQLModel and sent as
                                // one DML text.
                                conn.IsNewSqlType = DataSourceBase.enSqlType.Structed;
                                string jsonStr = wb.Serialize();
                                MTXSQLModel newmodel = MTXSQLModel.DeSerialize(jsonStr, Property, uploadtag);
                                string sqlText = newmodel.Serialize();
                                conn.ExecuteDML("MTXRPTY", sqlText, "sql");

                                if (e.Status.Code != enErrorCode.Success)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error,
                                        string.Format("SQLText DML fail Message : {0}", e.Status.ErrorMessage));
                                    RaiseOnWorkbookSaved(wb.GetFileArgs());
                                }
                                else
                                    RaiseOnWorkbookSaved(wb.GetFileArgs());
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception inside the handler ends the save, records SaveError as the
                        // last error and shows it with the full exception text.
                        saveEnded = true;
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error,
                                    string.Format("Upload fail {0} {1} {2}", ex.Message, ex.Source, ex.ToString()));
                        _module.XAPI.LastErrorMessage = LanguageManager.SaveError;
                        ShowMessageBox(LanguageManager.SaveError, ex.ToString(), System.Windows.MessageBoxButton.OK);
                    }
                    finally
                    {
                        // finalAction runs only for the completion that ends the save.
                        try
                        {
                            if (finalAction != null && saveEnded)
                            {
                                finalAction();
                            }
                        }
                        catch { }
                    }
                });

                // In scheduler mode the event is created before the upload starts, so the finally
                // at the end blocks until finalAction signals that the callback chain has
                // finished.
                if (Property.IsSchedulerMode) evt = new AutoResetEvent(false);
                // The upload completion arrives in the ExecuteCompleted handler above as the
                // "upload" step.
                conn.UploadFile(wb.FolderCode, mtzfile, stm, "upload");

                try
                {
                    // After the caches are reloaded, this report's cached physical file and its
                    // cache entry are removed. A failure here is only logged and does not affect
                    // the upload.
                    ReportCache.LoadCaches(true);                    
                    ReportCacheItem cache = _reportCache.GetCache(wb.Code, wb.UpdateDate);
                    File.Delete(cache.PhysicalPath);
                    _reportCache.RemoveCache(wb.Code);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                }

                #endregion

            }
            catch (Exception ex)
            {
                // On failure the user sees the message, and the saved event carries the workbook
                // path, the exported file path and the exception message, for example "[WorkBook :
                // C:\a.xlsx]\n[SaveBook : C:\t.mtz]\n[Exception : ...]".
                this.ShowMessageBox(ex.Message, ex.ToString(), System.Windows.MessageBoxButton.OK);
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());

                if (book != null)
                {
                    BookModel wb = this.Model.GetBook(book, true);
                    MatrixFileArgs margs = wb.GetFileArgs();
                    margs.ErrorMessage = string.Format("[WorkBook : {0}]\n[SaveBook : {1}]\n[Exception : {2}]", wb.FullName, bookfile, ex.Message);
                    RaiseOnWorkbookSaved(margs);
                }

                if (finalAction != null) finalAction();
            }
            finally
            {
                // The COM reference from ExcelApp.ActiveWorkbook is released here on every path
                // that reached the second try. The callbacks use the BookModel, not this
                // reference.
                if (book != null) Marshal.ReleaseComObject(book);
                if (!isLocal)
                    IXRIRIA.MATRIX6.DesignerModule.Util.Global.SendRepositoryLog(Property, enLogType.MATRIX6_INFO_SAVE_AS_MTX, code, "SERVER_SAVE_AS_MTX", name);
                // Outside scheduler mode evt is null and the method returns at once; the server
                // steps then finish in the callbacks.
                if (evt != null) evt.WaitOne();
            }
        }

        /// <summary>
        /// SaveAs to the repository through memory (EnableMemoryStream): the book's configuration and the
        /// workbook are packed as the .mtz in a memory stream and uploaded; then the report row and its
        /// properties are written as SaveAs writes them.
        /// </summary>
        private void SaveAsStream(string code, string name, string description, string folderCode)
        {
            MemoryStream stm = null;
            try
            {
                AppSetting(false, true, false);
                BookModel wb = this.Model.GetBook(ExcelApp.ActiveWorkbook, true);
                wb.Code = code;
                wb.Name = name;
                wb.Description = string.IsNullOrEmpty(description) ? "" : description;
                wb.FolderCode = folderCode;
                wb.IsTemplateFile = false;
                BookViewModel.SyncSheetObjects(wb);
                // The workbook is saved to a temporary file, read fully into memory and deleted
                // after zipping. The archive gets the same two entries as the file-based .mtz: the
                // serialized configuration as name.xml and the workbook file.
                string xlsfile = BookViewModel.SaveExcelBook(wb, false, true);
                var streams = new Dictionary<string, Stream>
                {
                    { wb.Name + ".xml", new MemoryStream(System.Text.Encoding.UTF8.GetBytes(wb.Serialize())) },
                    { Path.GetFileName(xlsfile), new MemoryStream(File.ReadAllBytes(xlsfile)) }
                };
                MTXEncoder.ZipStreams(streams, out stm);
                File.Delete(xlsfile);
                // Rewinding makes the upload read the whole archive from the start, wherever
                // zipping left the position.
                stm.Position = 0;

                FileUploadTag uploadtag = new FileUploadTag
                {
                    UserCode = Property.UserCode, ReportCode = wb.Code, ReportName = name, SaveReportName = code + ".mtz",
                    ReportDesc = wb.Description, ModuleCode = "'D0'", FileSize = stm.Length, FolderCode = wb.FolderCode
                };
                DataSourceBase conn = Property.GetConnection("");
                // Success on "upload" sends the report row DML, and success on "dml" sends the
                // property DML; each returns to wait for the next completion. The "property"
                // completion, any failure, or any other tag falls through to dispose the stream,
                // restore the application and raise the saved event, with the error message set
                // when the step failed.
                conn.ExecuteCompleted += new EventHandler<RequestArgs>(delegate (object s, RequestArgs e)
                {
                    MatrixFileArgs margs = wb.GetFileArgs();
                    if (e.Status.Code == enErrorCode.Success && e.Tag.ToString() == "upload")
                    {
                        uploadtag.IsUpdate = _module.XAPI.IsExistRecord("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(wb.Code));
                        conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportSaveSQL((enDBType)Property.RepositoryDBType, uploadtag), "dml");
                        return;
                    }
                    if (e.Status.Code == enErrorCode.Success && e.Tag.ToString() == "dml")
                    {
                        conn.ExecuteDML("MTXRPTY", wb.GetReportPropertySQL((enDBType)Property.RepositoryDBType), "property");
                        return;
                    }
                    if (e.Status.Code != enErrorCode.Success) margs.ErrorMessage = e.Status.ErrorMessage;
                    stm.Dispose();
                    AppSetting(true, true, false);
                    RaiseOnWorkbookSaved(margs);
                });
                conn.UploadFile(wb.FolderCode, uploadtag.SaveReportName, stm, "upload");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                if (stm != null) stm.Dispose();
                AppSetting(true, true, false);
            }
        }

        #endregion

    }
}
