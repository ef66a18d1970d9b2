/*
 * Opens a report workbook in the hosted Excel instance from a local path, from a cached copy of a
 * repository report, or by downloading it from the repository, and then prepares the opened book
 * for use. Open first runs guard checks and may close the active book. It then builds two closures
 * that share its locals. openAction turns the stream into a BookModel, unzipping a book plus an
 * optional XML part when the package has one or two entries. finalAction releases the streams,
 * applies display and cache settings, refreshes load-time datasets, runs auto-open macros and
 * raises the completion events. Each open path calls finalAction after openAction, also on
 * failure, because finalAction is where a missing book is reported; in scheduler mode the calling
 * thread blocks until finalAction signals it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Excel = Microsoft.Office.Interop.Excel;
using office = Microsoft.Office.Core;

using AddinExpress.XL;
using System.Windows.Forms;


using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Util;

using IXRIRIA.MATRIX6.WorkFlowCore;
using IXRIRIA.MATRIX6.WorkFlowCore.Model;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Cache;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;


namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {

        #region < Method ... >

        /// <summary>
        /// An updateDate equal to DateTime.MaxValue skips every report-cache lookup. IsTemplate
        /// skips both same-code and same-name checks and gives the book a newly generated code.
        /// useWorkbookPopup makes the name-clash branch run instead of the branch that closes the
        /// active book whenever any workbook is open.
        /// </summary>
        public void Open(String code, String name, String description, String folderCode, DateTime updateDate, bool useWorkbookPopup = false, bool IsTemplate = false)
        {
            // In designer mode, reaching the workbook limit ends the call at once with empty file
            // arguments, so listeners still receive a completion event.
            if (Property.IsDesignerMode && IsLimitSettingWorkbooks())
            {
                RaiseOnOpenDocumentComplete(new MatrixFileArgs());
                return;
            }

            long prevTick = 0;
            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#REPORT_OPEN_START#ReportCode:{0},ReportName:{1},ReportDescription:{2},FolderCode:{3}", code, name, description, folderCode);

            // If the designer already holds a book with this code, that book is focused and the
            // user is warned instead of a second copy being opened; the existing book's arguments
            // are reported as the result.
            if (Property.IsDesignerMode)
            {
                foreach (var item in this.Model.Books)
                {
                    if (item.Code == code && !IsTemplate)
                    {
                        SetFocusToExcel();
                        Global.ShowMessageBox(LanguageManager.WarnExistFileOpen, "", MessageBoxButton.OK, HWndExcel);
                        RaiseOnOpenDocumentComplete(item.GetFileArgs());
                        return;
                    }
                }
            }

            AutoResetEvent openevt = null;
            // These three exits return silently. No completion event is raised, and nothing blocks
            // because openevt is still null.
            if (IsRunning) return;
            if (string.IsNullOrEmpty(code)) return;

            if (Property.IsShowExcelMenu) return;
            bool isLocal = false;
            // isLocal selects the path below: local files are read straight from disk and others
            // are downloaded. A usable cache entry later switches a remote report to local as
            // well.
            if (DesignerModule.Model.BookModel.IsLocalFile(code)) isLocal = true;
            if (string.IsNullOrEmpty(name)) name = code;

            // These locals are captured by the closures below. The values openAction sets, such as
            // wb and the streams, are the ones finalAction and the connection handler see.
            BookModel wb = null;
            Excel.Workbooks books = null;
            bool isCache = false;
            string reportCode = "";
            Action finalAction = null;
            Action openAction = null;
            try
            {
                if (ExcelApp.ActiveWindow != null && ExcelApp.ActiveWindow.WindowState == Excel.XlWindowState.xlMinimized)
                    ExcelApp.ActiveWindow.WindowState = Excel.XlWindowState.xlNormal;

                // Per-call state is reset here because openAction writes errors into _status, and
                // finalAction reads them back when no book was produced.
                _isCancel = false;
                _beforeClose = false;
                _status.Clear();

                // When separate workbooks are disabled, any open workbook marks the active book
                // for closing, so the new report replaces it.
                if (!Property.EnableWorkbook && !useWorkbookPopup)
                {
                    books = ExcelApp.Workbooks;
                    if (0 < books.Count) _beforeClose = true;
                }
                else
                {
                    // Otherwise only a name clash forces a close. Property.GetBookName(name) with
                    // Property.FileExt gives the name that is compared, and templates skip this
                    // check.
                    if (!IsTemplate)
                    {
                        string bookName = Property.GetBookName(name);
                        if (this.Model.Books.ContainBookName(bookName, Property.FileExt))
                        {
                            if (Property.IsDesignerMode)
                            {
                                // Answering OK keeps the existing book and reports the active book
                                // as the result; any other answer falls through to closing the
                                // clashing book. Outside designer mode the clashing book is closed
                                // without asking.
                                if (ShowMessageBox(string.Format(LanguageManager.WarnExistFileOpen, name), LanguageManager.MessageTitile, MessageBoxButton.OK, WinAPI.MessageBoxResult.None, "") == WinAPI.MessageBoxResult.OK)

                                {
                                    RaiseOnOpenDocumentComplete(Activebook.GetFileArgs());
                                    return;
                                }
                                else
                                    _beforeClose = true;
                            }
                            else
                            {
                                _beforeClose = true;
                            }
                        }
                    }
                }

                // openevt makes the WaitOne in the outer finally hold the calling thread until
                // finalAction sets it. A scheduler therefore sees Open return only after the book
                // is ready or the open has failed.
                if (Property.IsSchedulerMode)
                    openevt = new AutoResetEvent(false);

                Property.IsOpening = true;

                StatusInfoArgs sarg = new StatusInfoArgs(string.Format("{0} {1}", LanguageManager.lblStatOpen, LanguageManager.lblWait), name);
                sarg.IsShowProgress = true;
                sarg.HwndOwner = _xlapp.Hwnd;
                UpdateProgress(sarg);

                // Errors from hiding the pivot field list are ignored so they cannot stop the
                // open.
                try
                {
                    if (_xlapp.ActiveWorkbook != null)
                        _xlapp.ActiveWorkbook.ShowPivotTableFieldList = false;
                }
                catch { }

                AppSetting(false, true, false);

                if (_module.IsEnableEvent())
                    ExcelApp.EnableEvents = true;

                // _closeBookCode starts as the active book's code. In designer mode with more than
                // one book, the book whose name clashes is closed instead, because the name check
                // matched that one.
                if (_beforeClose)
                {
                    _closeBookCode = Activebook.Code;

                    if (Property.IsDesignerMode)
                    {
                        if (1 < Model.Books.Count)
                        {
                            string bookName = Property.GetBookName(name);
                            var cbook = Model.Books.GetBookContainBookName(bookName, Property.FileExt);
                            if (cbook != null) _closeBookCode = cbook.Code;
                        }

                        // Designer mode closes the book immediately and clears the pending-close
                        // flag, so no delayed close follows.
                        ExcelApp.Visible = false;
                        Close(_closeBookCode, false, true);
                        _beforeClose = false;
                    }
                    else
                    {
                        bool closeDelay = false;
                        //sdi 버전이면서 활성Book의 이름과 limb요청 리포트명이 다를경우만 delay close 하도록
                        if (Property.AppInfo.IsSDIVersion())
                            closeDelay = true;

                        if ((string.Compare(Path.GetFileNameWithoutExtension(Activebook.Name), name, true) == 0) ||
                            Activebook.Code == code)
                            closeDelay = false;
                        // In the delayed case the old book is remembered in _closeBook, and
                        // openAction closes it with CloseBook only after the new book has opened.
                        // Reopening the same report (same file name ignoring case and extension,
                        // or same code) always closes immediately.
                        if (closeDelay)
                        {
                            _closeBook = Activebook;
                            Close(_closeBookCode, false, false);
                        }
                        else
                        {
                            Close(_closeBookCode, false, true);
                            _closeBookCode = "";
                            _beforeClose = false;
                        }
                    }
                }

                // Shared closure state. citem is the cache entry found for this code and date, and
                // stm is the raw downloaded or local stream. bookStream and xmlStream are the
                // unzipped parts, loadds holds the datasets refreshed after opening, and shobj is
                // the active sheet COM object.
                ReportCacheItem citem = null;
                Stream stm = null;
                Stream bookStream = null;
                Stream xmlStream = null;
                DatasetCollection loadds = new DatasetCollection();
                object shobj = null;

                #region Action

                // finalAction never rethrows. Its finally always releases shobj and sets openevt,
                // so a scheduler caller is released even when opening fails.
                finalAction = () =>
                {

                    try
                    {
                        MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#finalAction_START#{0}", code);
                        if (stm != null)
                        {
                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#Delete_TempFile_START#{0}", code);
                            try
                            {
                                // The temp file is deleted only for a downloaded FileStream whose
                                // package was unzipped (bookStream set). Files handed to OpenBook
                                // directly, cache copies and local files stay on disk, and delete
                                // errors are ignored so the stream is still closed.
                                if (!isCache && !isLocal && (stm is FileStream) && bookStream != null)
                                {
                                    File.Delete(((FileStream)stm).Name);
                                }
                            }
                            catch { }

                            stm.Close();
                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#Delete_TempFile_END#{0}", code);
                        }

                        if (bookStream != null) bookStream.Close();
                        if (xmlStream != null) xmlStream.Close();

                        if (wb != null)
                        {
                            wb.IsTemplateFile = IsTemplate;

                            Excel.Workbook nbook = wb.BookObject;
                            var book_name = nbook.Name;

                            shobj = nbook.ActiveSheet;
                            var sheet_name = (string)InvokeHelper.GetPropertyValue(shobj, "Name");

                            var arg = wb.GetFileArgs();
                            arg.ExcelWindowCaption = book_name;

                            // A cached open used a temp copy whose path replaced code, so the
                            // event carries the report code stored with the cache entry instead.
                            if (isCache)
                            {
                                arg.Code = reportCode;
                                wb.EnableCache = true;
                            }
                            else
                            {
                                wb.EnableCache = false;
                            }

                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#RaiseOnLoadFileComplete_START#{0}", code);
                            RaiseOnLoadFileComplete(arg);
                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#RaiseOnLoadFileComplete_END#{0}", code);

                            MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.DEBUG, string.Format("Openbook {0} {1}", book_name, sheet_name));

                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#BookVisibleSetting_START#:{0}", code);

                            // Designer mode always shows workbook tabs and headings; the viewer
                            // takes both from its settings.
                            if (Property.IsDesignerMode)
                                BookViewModel.BookVisibleSetting(wb.BookObject, Property.IsDesignerMode, Property.IsDesignerMode);
                            else
                            {
                                BookViewModel.BookVisibleSetting(wb.BookObject, Property.DisplayWorkbookTabs, Property.DisplayHeadings);
                            }

                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#BookVisibleSetting_END#:{0}", code);

                            if (6 <= Property.AppInfo.MatrixVersion && !Property.IsDesignerMode)
                            {
                                ExcelApp.DisplayFormulaBar = Property.DisplayFormulaBar;
                                ExcelApp.DisplayStatusBar = Property.DisplayStatusBar;
                            }

                            // A workbook name "_cacheoption_" overrides the cache flags: any value
                            // other than NotUse enables caching. A missing name means NotUse.
                            Excel.Range cacheopt = GetNameRange("_cacheoption_");
                            if (cacheopt != null)
                            {
                                wb.CacheOption = Convert.ToInt32(cacheopt.Value);
                                if (wb.CacheOption != (int)enCacheOption.NotUse) wb.EnableCache = true;
                                else wb.EnableCache = false;
                            }
                            else
                            {
                                wb.CacheOption = (int)enCacheOption.NotUse;
                            }

                            // For remote AutoRefresh books, the cache list is reloaded and citem
                            // is refreshed for this code and date; citem later feeds BookInfo. The
                            // progress text is reset to the open message only in the other cases.
                            if (!isLocal && (int)enCacheOption.AutoRefresh == wb.CacheOption)
                            {
                                MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#CACHE_CHECK_START#{0}", code);
                                if (updateDate != DateTime.MaxValue)
                                {
                                    _reportCache.LoadCaches(false);
                                    citem = _reportCache.GetCache(code, updateDate);
                                    bool shouldRefresh = false;
                                    if (citem != null)
                                    {
                                        if (!File.Exists(citem.PhysicalPath)) shouldRefresh = true;
                                    }
                                    else shouldRefresh = true;

                                    MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#CACHE_CHECK_END#{0}", code);
                                }
                            }
                            else sarg.Detail = LanguageManager.lblStatOpen;

                            UpdateProgress(sarg);

                            try
                            {
                                // Without caching, datasets flagged LoadRefresh are executed now.
                                // ExecuteDataset reports completion through the callback, and
                                // WaitOne blocks this thread until it fires. The sheet that was
                                // active before the refresh is then activated again, and errors
                                // are logged without stopping the open.
                                if (!wb.EnableCache)
                                {
                                    AutoResetEvent evt = new AutoResetEvent(false);
                                    Action aa = () => { evt.Set(); };
                                    foreach (var item in wb.DataSets)
                                    {
                                        if (item.Value.LoadRefresh)
                                            loadds.Add(item.Key, item.Value);
                                    }

                                    if (0 < loadds.Count)
                                    {
                                        MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#load refresh_START#{0}", code);
                                        ExecuteDataset(new ExecuteArgs(wb, loadds, aa));
                                        evt.WaitOne();
                                        if (shobj != null) InvokeHelper.InvokeMethod(shobj, "Activate", new object[] { });
                                        MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#load refresh_END#{0}", code);
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                            }

                            try
                            {
                                MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#AUTO_OPEN_MACRO_START#{0}", code);
                                // Auto_Open macros do not run when a workbook is opened through
                                // automation, so they are started explicitly here. A macro error
                                // is logged and does not stop the open.
                                nbook.RunAutoMacros(Excel.XlRunAutoMacro.xlAutoOpen);
                                MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#AUTO_OPEN_MACRO_END#{0}", code);
                            }
                            catch (Exception rex)
                            {
                                MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.ERROR, rex.ToString());
                            }
                            MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.DEBUG, string.Format("loadds.Count {0}", loadds.Count));
                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#OPEN_DOCUMENT_COMPLETE_START#ReportCode:{0},ReportName:{1},ReportDescription:{2},FolderCode:{3}", code, name, description, folderCode);

                            // For a cached open, code holds the temp file path. reportCode is set
                            // only by the cache lookup, which also sets isLocal, so this restores
                            // the real report code.
                            wb.Code = code;
                            if (isLocal && !string.IsNullOrEmpty(reportCode))
                            {
                                wb.Code = reportCode;
                            }

                            if (wb.BookInfo == null) wb.BookInfo = new MCV.Model.BookInfoModel();
                            wb.BookInfo.Name = wb.Name;
                            wb.BookInfo.ReportCode = wb.Code;
                            // With a cache entry, BookInfo copies the entry's flag, elapsed ticks
                            // and last refresh date, and an expired entry in use falls back to
                            // Property.UseReportCache. Without an entry, both flags take
                            // Property.UseReportCache. For example, ElapsedTime 50000000 becomes a
                            // 5-second TimeSpan.
                            if (citem != null)
                            {
                                wb.BookInfo.IsEnableCache = citem.UseCache;
                                wb.BookInfo.ElapseTime = new TimeSpan(citem.ElapsedTime);
                                wb.BookInfo.UpdateDate = citem.LastRefreshDate;
                                if (citem.IsCacheExpired && citem.UseCache)
                                {
                                    wb.EnableCache = Property.UseReportCache;
                                }
                            }
                            else
                            {
                                wb.EnableCache = Property.UseReportCache;
                                wb.BookInfo.IsEnableCache = Property.UseReportCache;
                            }

                            // The workbook's cache option decides BookInfo.IsEnableCache last. Any
                            // option other than NotUse sets it; NotUse clears it only when the
                            // "_cacheoption_" name exists, and otherwise the value chosen above
                            // stays.
                            if (wb.CacheOption != (int)enCacheOption.NotUse)
                                wb.BookInfo.IsEnableCache = true;
                            else
                            {
                                if (cacheopt != null)
                                    wb.BookInfo.IsEnableCache = false;
                            }


                            CreateCondition(wb);

                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#OPEN_DOCUMENT_COMPLETE_END#ReportCode:{0},ReportName:{1},ReportDescription:{2},FolderCode:{3}", code, name, description, folderCode);
                        }
                        else
                        {
                            // No book was produced, so completion is raised with the error code
                            // and message openAction stored in _status and then shown to the user.
                            // A failure before openAction recorded anything leaves whatever
                            // _status held after the Clear at the start.
                            var fargs = new MatrixFileArgs();
                            fargs.Code = code;
                            fargs.ErrorCode = _status.ErrorCode;
                            fargs.ErrorMessage = _status.ErrorMessage;

                            RaiseOnOpenDocumentComplete(fargs);
                            ShowMessageBox(LanguageManager.OpenError, fargs.ErrorMessage, MessageBoxButton.OK, WinAPI.MessageBoxResult.None, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                    finally
                    {
                        // Releasing shobj in finally drops the sheet COM reference even when a
                        // post-open step throws.
                        if (shobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shobj);

                        if (openevt != null)
                            openevt.Set();

                        MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#finalAction_END#{0}", code);
                        MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#REPORT_OPEN_END#ReportCode:{0},ReportName:{1},ReportDescription:{2},FolderCode:{3}", code, name, description, folderCode);
                    }
                };

                // openAction runs on the caller's thread, a new thread or inside the connection's
                // completion handler, depending on version and source. It records the error in
                // _status and rethrows, so the enclosing catch logs it and finalAction reports it.
                openAction = () =>
                {
                    try
                    {
                        string xmlstr = "";
                        Dictionary<string, Stream> dic = null;

                        if (isCache)
                        {
                            sarg.Detail = LanguageManager.lblStatOpen;
                            UpdateProgress(sarg);
                            // For a cached open the stream is opened here on the temp copy; the
                            // local branch skips opening it when isCache is set.
                            stm = new FileStream(code, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        }

                        // Rewinds to the start because a freshly written download stream is
                        // positioned at its end.
                        stm.Seek(0, SeekOrigin.Begin);
                        var fileSize = stm.Length;

                        // The entry count chooses the format. One entry means the sole entry is
                        // the book, and two mean a book plus an .xml part. Zero or more than two
                        // (for example three entries) sends the whole stream to OpenBook
                        // unchanged.
                        var totalEntry = MTXEncoder.ZipEntryCount(stm);

                        if (2 < totalEntry || totalEntry <= 0)
                        {
                            sarg.Detail = LanguageManager.lblStatOpen;
                            UpdateProgress(sarg);
                            wb = OpenBook(stm, name, isLocal, xmlstr, IsTemplate);
                        }
                        else
                        {

                            MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.INFO, string.Format("#UNZIP_START#ReportCode:{0},FileSize:{1}", code, fileSize));
                            sarg.Detail = LanguageManager.lblStatUnzip;
                            UpdateProgress(sarg);

                            long totalUnZipSize = 0;
                            if (totalEntry == 1)
                            {
                                MTXEncoder.UnzipStream(stm, out dic);
                                bookStream = dic.ElementAt(0).Value;
                                totalUnZipSize += bookStream.Length;
                            }
                            else if (totalEntry == 2)
                            {
                                MTXEncoder.UnzipStream(stm, out dic);
                                foreach (KeyValuePair<string, Stream> file in dic)
                                {
                                    totalUnZipSize += file.Value.Length;
                                    MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.DEBUG, string.Format("EntryName {0}", file.Key));
                                    // With two entries, the one whose extension equals ".xml"
                                    // becomes xmlStream and the other becomes the book; the XML
                                    // text is passed to OpenBook as xmlstr.
                                    if (Path.GetExtension(file.Key).CompareTo(".xml") == 0)
                                        xmlStream = file.Value;
                                    else
                                        bookStream = file.Value;
                                }

                                MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.INFO, string.Format("#UNZIP_END#ReportCode:{0},Unzip FileSize:{1}", code, totalUnZipSize));

                                if (xmlStream != null)
                                {
                                    StreamReader reader = new StreamReader(xmlStream);
                                    xmlstr = reader.ReadToEnd();
                                }
                                MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.DEBUG, string.Format("Book XML {0}", xmlstr));
                            }

                            sarg.Detail = LanguageManager.lblStatOpen;
                            UpdateProgress(sarg);
                            wb = OpenBook(bookStream, name, isLocal, xmlstr, IsTemplate);
                        }
                        try
                        {
                            // Every unzipped stream is closed once OpenBook has returned.
                            // bookStream keeps its reference, which finalAction uses to tell that
                            // the package was unzipped.
                            if (dic != null)
                            {
                                foreach (KeyValuePair<string, Stream> file in dic)
                                {
                                    file.Value.Close();
                                    file.Value.Dispose();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                        }

                        // Second half of the delayed close: the previous book is closed only now
                        // that the new one is open.
                        if (_closeBook != null)
                        {
                            CloseBook(_closeBook, false);
                            _closeBook = null;
                        }

                        if (wb != null)
                        {

                            // A cached book switches Excel to manual calculation before the
                            // parameters are written.
                            if (isCache)
                                ExcelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationManual;

                            // A template gets a fresh "REP" key and is registered as a new report.
                            // Because code itself is replaced, later log lines and finalAction's
                            // wb.Code use the new key.
                            if (IsTemplate)
                                code = MTXEncoder.GetUniqueKey("REP");

                            wb.Code = code;
                            wb.Name = name;
                            wb.Description = description;
                            wb.FolderCode = folderCode;
                            wb.UpdateDate = updateDate;

                            // The literal string "null" from the caller is treated as no folder.
                            if (!string.IsNullOrEmpty(wb.FolderCode) && wb.FolderCode == "null") wb.FolderCode = "";

                            // FixParam and then each global variable are written into named ranges
                            // before the recalculation below. A failing variable write ends the
                            // rest of the loop but not the open.
                            if (!string.IsNullOrEmpty(Property.FixParam))
                                BookViewModel.SetNameRangeValue(wb, Property.FixParam);

                            try
                            {
                                MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#SetGlobalParam_START#{0}", code);

                                foreach (var item in _module.Property.Variables)
                                {
                                    SetRangeValue(MetaItemBase.GetVariableName(item.Value.Name), item.Value.Value);
                                }

                                MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#SetGlobalParam_END#{0}", code);
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                            }
                        }

                        try
                        {
                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#Calculate_START#{0}", code);
                            // Recalculation runs even when no book was opened; errors are ignored.
                            _xlapp.Calculate();
                            MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#Calculate_END#{0}", code);
                        }
                        catch
                        {
                        }

                        MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.DEBUG, string.Format("Book open End {0}", wb != null ? wb.Code : code));
                    }
                    catch (Exception ex)
                    {
                        // ErrorCode is the exception object's hash code, so it differs per
                        // occurrence rather than per failure type.
                        _status.ErrorCode = ex.GetHashCode();
                        _status.ErrorMessage = ex.Message;
                        MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                        throw ex;
                    }
                    finally
                    {
                    }
                };

                #endregion

                // Cache pre-check: an entry that is enabled, unexpired and whose file exists is
                // copied to a temp file named after the report. From then on the open is local and
                // cached: code holds the temp path and reportCode keeps the entry's code.
                if (updateDate != DateTime.MaxValue)
                {
                    _reportCache.LoadCaches(true);
                    citem = _reportCache.GetCache(code, updateDate);
                    if (citem != null)
                    {
                        if (citem.UseCache && !citem.IsCacheExpired)
                        {
                            if (File.Exists(citem.PhysicalPath))
                            {
                                isCache = true;
                                isLocal = true;
                                string cpath = Property.GetTempFilenameEx(name, Property.FileExt);
                                File.Copy(citem.PhysicalPath, cpath);
                                code = cpath;
                                reportCode = citem.Code;
                            }
                        }
                    }
                }

                // Local and cached opens read the book from disk inside actOpen. actOpen always
                // ends with finalAction and puts the cache entry's code on the active book when
                // one was found.
                if (isLocal)
                {
                    Action actOpen = () =>
                    {
                        try
                        {
                            if (!isCache)
                                stm = new FileStream(code, FileMode.Open, FileAccess.Read);

                            if (openAction != null) openAction();
                            Global.SendRepositoryLog(Property, enLogType.ReportOpenRequest, code, name, description);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog(DesignerModule.Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                            Global.SendRepositoryLog(Property, enLogType.ReportOpenError, code, "", ex.ToString());
                        }
                        finally
                        {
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

                            // citem is set whenever GetCache found an entry, even an expired or
                            // unused one, so the active book takes that entry's code in those
                            // cases too.
                            if (citem != null)
                            {
                                Activebook.Code = citem.Code;
                            }
                        }
                    };

                    // Version 6 and above open synchronously. Older versions open on a new thread,
                    // and Open returns before the book is ready unless openevt makes it wait in
                    // scheduler mode.
                    if (6 <= Property.AppInfo.MatrixVersion)
                        actOpen();
                    else
                    {
                        Thread thread = new Thread(() => { actOpen(); });
                        thread.Start();
                    }
                }
                else
                {
                    // For remote opens with version 6 or later, evt is created and the calling
                    // thread waits, then runs openAction and finalAction itself. Older versions
                    // run both inside the ExecuteCompleted handler.
                    AutoResetEvent evt = null;
                    bool downloadResult = false;
                    if (6 <= Property.AppInfo.MatrixVersion)
                    {
                        evt = new AutoResetEvent(false);
                    }

                    int retryCnt = 0;
                    bool isRetry = false;
                    DataSourceBase conn = Property.GetConnection("");
                    // actDownload can run twice, for the first try and one retry. Each run closes
                    // the previous stream and starts a fresh one, in memory or in a temp file
                    // depending on Property.EnableMemoryStream. The prefix differs between
                    // designer and viewer and is passed to Property.GetDownoadURLEx.
                    Action actDownload = () =>
                    {
                        MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#FILE_DOWNLOAD_START#ReportCode:{0}", code);
                        if (stm != null) stm.Close();
                        if (Property.EnableMemoryStream)
                            stm = new MemoryStream();
                        else
                            stm = new FileStream(Property.GetTempFilenameEx(name, Property.FileExt), FileMode.OpenOrCreate, FileAccess.ReadWrite);

                        var prefix = "V0";
                        if (Property.IsDesignerMode)
                            prefix = "D0";

                        conn.DownloadFile(Property.GetDownoadURLEx(code, prefix, enLogType.ReportOpenRequest, name, description), stm);

                    };

                    conn.ExecuteCompleted += (s, e) =>
                    {
                        try
                        {
                            Property.MAFVersion = conn.RepositoryInfo.MAFVersion;
                            isRetry = false;
                            // A failed status gets one retry. The first failure makes retryCnt 1
                            // and calls actDownload again with isRetry set, which skips
                            // finalAction and evt.Set for that round. A second failure makes
                            // retryCnt 2 and throws; the throw is logged and leaves downloadResult
                            // false, so no book is opened.
                            if (e.Status.Code != 0)
                            {
                                retryCnt++;
                                if (retryCnt <= 1)
                                {
                                    isRetry = true;
                                    actDownload();
                                    return;
                                }
                                else throw new Exception(e.Status.ErrorMessage);
                            }
                            else
                            {
                                if (e.RequestType == enRequestType.DownloadFile)
                                {
                                    // Elapsed milliseconds count from prevTick, which is set once
                                    // before the first download, so after a retry the figure
                                    // includes the failed attempt.
                                    long elapsedTime = Environment.TickCount - prevTick;
                                    MTXTrace.WritePerfLog(ConstantsExcelModule.ModuleName, code, "#FILE_DOWNLOAD_END#ReportCode:{0},FileSize:{1},ElapsedTime:{2}", code, stm.Length, elapsedTime);

                                    downloadResult = true;
                                    // Older versions open the book here, on the handler's thread.
                                    if (evt == null && openAction != null) openAction();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog(DesignerModule.Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                        finally
                        {
                            try
                            {
                                // In the older-version flow, finalAction runs here once per final
                                // outcome, success or failure; in the version 6 flow the waiting
                                // thread calls it instead.
                                if (evt == null && finalAction != null)
                                {
                                    if (!isRetry) finalAction();
                                }
                            }
                            catch
                            {
                            }

                            // Releases the waiting thread only after the last attempt, never
                            // between the first try and the retry.
                            if (evt != null && !isRetry) evt.Set();
                        }
                    };

                    sarg.Detail = LanguageManager.lblStatDownload;
                    UpdateProgress(sarg);

                    // prevTick is taken here, just before the first download, as the start of the
                    // elapsed-time measurement.
                    prevTick = Environment.TickCount;
                    actDownload();

                    if (evt != null)
                    {
                        evt.WaitOne();
                        // After the wait, openAction runs only for a successful download.
                        // finalAction always runs and reports the error when wb stayed null.
                        if (downloadResult) openAction();
                        if (finalAction != null) finalAction();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure before or outside the closures still runs finalAction for cleanup and
                // error reporting. If finalAction was not built yet, openevt is set directly so
                // the wait below cannot block forever.
                MTXTrace.WriteLog(DesignerModule.Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                if (finalAction != null) finalAction();
                else if (openevt != null) openevt.Set();
            }
            finally
            {
                // The Workbooks collection is obtained only in the single-workbook branch, and its
                // COM reference is released here.
                if (books != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(books);
                // In scheduler mode this blocks until finalAction or the catch above sets openevt;
                // with older versions that happens when the worker thread finishes.
                if (openevt != null) openevt.WaitOne();
            }
        }

        #endregion
    }
}
