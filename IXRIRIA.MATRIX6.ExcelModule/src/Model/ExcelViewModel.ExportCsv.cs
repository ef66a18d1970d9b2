/*
 * Exports one dataset of the active workbook to a CSV file through a server round trip, and can
 * open the file once it has downloaded. ExportFileCSV settles whether the result is opened or
 * saved, finds the dataset by name or from the active sheet, and for META sources can first ask a
 * meta service to rebuild the SQL. exportAction picks the target path and sends the export
 * request. The connection's ExecuteCompleted handler then runs twice: once with tag "export" to
 * start the download, and once with tag "download" to finish. finalAction and exceptionAction are
 * shared by every exit path, and ExportFileEx sends other formats through CaptureCondition or
 * straight to ExportFileExExcute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;


using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;



namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        #region FileExport

        /// <summary>
        /// CSV로 내보내기
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dsName"></param>
        public void ExportFileCSV(string fileName, string dsName, bool isRaiseOnExportComplete = true)
        {
            // The lambdas below capture these locals along with the fileName parameter, so a later
            // change to fileName inside exportAction is the path that finalAction opens and the
            // download handler writes.
            BookModel wb = this.Activebook;
            Excel.Worksheet xlsWorksheet = null;
            ExecuteArgs args = null;
            // Recalculation stays off for the whole export. finalAction turns it back on at every
            // exit, except the cancel at the open-or-save prompt and the no-dataset case, which
            // restore it themselves.
            this.AppSetting(false, true);
            // When true, the finished file is written under the work path and launched with
            // ShellExecute instead of being saved where the user chooses.
            bool isOpen = false;

            try
            {
                this.AppSetting(false, true);

                // The literal "open" is compared case-insensitively, so "OPEN" or "Open" also
                // selects the open-after-export path.
                if (String.Compare(fileName, "open", true) == 0) isOpen = true;
                else
                {
                    // A caller that suppresses the completion event and passes no file name gets
                    // an Open/Save/Cancel prompt. Choosing Save leaves fileName empty, which later
                    // brings up a save dialog.
                    if (isRaiseOnExportComplete == false && string.IsNullOrEmpty(fileName))
                    {
                        MessageBoxManager.Cancel = LanguageManager.lblCancel.Trim();
                        MessageBoxManager.Yes = LanguageManager.lblButtonOpen.Trim();
                        MessageBoxManager.No = LanguageManager.lblButtonSave.Trim();
                        // The custom button captions apply only between Register and Unregister,
                        // so they affect just this one message box.
                        MessageBoxManager.Register();
                        WinAPI.MessageBoxResult result = this.ShowMessageBox(LanguageManager.msgOpenOrSave, "", MessageBoxButton.YesNoCancel, 0, "");
                        MessageBoxManager.Unregister();
                        if (result == WinAPI.MessageBoxResult.Cancel) { this.AppSetting(true, true); return; }
                        if (result == WinAPI.MessageBoxResult.Yes) isOpen = true;
                    }
                }

                // Shared by every path that ends after the request is set up: success, a cancelled
                // save dialog and every error. args is still null if exportAction never ran, and
                // then no refresh-complete event is raised.
                Action finalAction = () =>
                {
                    this.AppSetting(true, true);

                    if (args != null)
                    {
                        args.StatusInfo.IsShowProgress = false;
                        RaiseOnRefreshDataComplete(args);
                    }

                    if (isOpen) WinAPI.ShellExecute(IntPtr.Zero, "open", fileName, null, null, WinAPI.ShowCommands.SW_SHOW);
                };

                // Every failure ends here, so the user sees the error and the settings are still
                // restored through finalAction.
                Action<Exception> exceptionAction = (System.Exception ex) =>
                    {
                        this.ShowMessageBox(string.Format("{0}\n{1}", LanguageManager.SaveError, ex.Message), "", MessageBoxButton.OK, 0, "");
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                        finalAction();
                    };

                try
                {
                    // The active sheet is taken only for the dataset lookup below, which runs
                    // before this method returns and the outer finally releases the COM object.
                    xlsWorksheet = (Excel.Worksheet)_xlapp.ActiveSheet;
                    DatasetModel ds = wb.DataSets.GetDataSet(dsName);

                    //선택된 것이 없다면 xlsworksheet 에 적용되어있는 데이터셋 검색
                    if (ds == null)
                    {
                        // The first reference on the active sheet whose output type is not Cell
                        // decides the dataset, and both loops stop as soon as one is found.
                        foreach (KeyValuePair<string, DatasetRefCollection> pair in wb.DatasetRefs.DatasetRefs)
                        {
                            foreach (DatasetRef datasetref in pair.Value)
                            {
                                if (datasetref.OutputProperty.OutputType != enOutputType.Cell)
                                {
                                    if (datasetref.TargetSheetName == xlsWorksheet.Name) ds = wb.DataSets[datasetref.DatasetCode];
                                }
                                if (ds != null) break;
                            }
                            if (ds != null) break;
                        }
                    }

                    Action exportAction = () =>
                    {
                        try
                        {
                            // args is created before any dialog can cancel, so even a cancelled
                            // save leads finalAction to raise RaiseOnRefreshDataComplete.
                            args = new ExecuteArgs(wb, ds);
                            args.StatusInfo = new StatusInfoArgs(this);

                            string templateLayout = "";
                            if (ds.MetaLayout != null) templateLayout = ds.MetaLayout.GetExportTemplate();

                            DataSourceBase conn = Property.GetConnection(Property.ExportURL);
                            // The connection stays in _conns while a request is pending. Each
                            // callback removes it first, and it is added again when the download
                            // request goes out.
                            _conns.Add(conn);

                            // This stream is shared by the two handler phases: it is created in
                            // the "export" phase and closed in the "download" phase or on an
                            // error.
                            System.IO.FileStream stm = null;
                            conn.ExecuteCompleted += (s, e) =>
                                {
                                    try
                                    {
                                        _conns.Remove(conn);

                                        // A failed status is turned into an exception so that the
                                        // catch below closes any open stream and reports through
                                        // exceptionAction.
                                        if (e.Status.Code != enErrorCode.Success) throw new System.Exception(e.Status.ErrorMessage);

                                        if (e.Tag == "export")
                                        {
                                            // On the open path the unique subfolder under the work
                                            // path does not exist yet, so it is created here
                                            // before the stream is opened.
                                            string folderName = Path.GetDirectoryName(fileName);
                                            if (!Directory.Exists(folderName)) Directory.CreateDirectory(folderName);
                                            // The server's export response is added as the query
                                            // string of the download URL.
                                            string url = string.Format("{0}?{1}", Property.DownloadURL, e.ResponseData);
                                            // FileMode.Create truncates an existing file.
                                            // Overwrite was already confirmed or chosen in the
                                            // save dialogs.
                                            stm = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
                                            conn.DownloadFile(url, stm, "download");
                                            _conns.Add(conn);
                                        }
                                        else if (e.Tag == "download")
                                        {
                                            // The file must be closed before the completion event
                                            // and before finalAction, which may launch it.
                                            stm.Close();

                                            if (isRaiseOnExportComplete)
                                            {
                                                MatrixFileArgs mf = new MatrixFileArgs();
                                                mf.Code = wb.Code;
                                                mf.Name = fileName;
                                                RaiseOnExportFileComplete(mf);
                                            }

                                            finalAction();
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        if (stm != null) stm.Close();
                                        exceptionAction(ex);
                                    }
                                    finally
                                    {

                                    }
                                };

                            QueryItem item = new QueryItem(_formatProvider);
                            item.DatasetName = ds.Name;
                            item.ConnectionCode = ds.ConnectionCode;

                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFORMATION, string.Format("SourceSQL : {0}", ds.SourceSQL));

                            bool IsFlag = true;

                            // The SQL is bound with the workbook and layout at the moment of
                            // export. On the META path, SourceSQL may just have been replaced by
                            // the meta service's result.
                            ds.BindSQL = BindSQLText(ds.SourceSQL, args.Book.BookObject, ds.MetaLayout, IsFlag, false, ds.IsNVarchar);
                            item.SQLText = ds.BindSQL;
                            
                            if (Property.IsDesignerMode) conn.IsDebugMode = true;

                            // A limit of zero or less leaves the connection's own byte limit
                            // unchanged.
                            if (0 < Property.LimitBytes) { conn.LimitBytes = Property.LimitBytes; }

                            item.QueryStartTime = DateTime.Now;

                            if (isOpen)
                            {
                                // The timestamp uses underscores instead of colons because Windows
                                // file names cannot contain ':'. A book exported at 14:05:09 gets
                                // a name ending in "_2024-01-31 14_05_09"-style text.
                                string wbName = string.Format("{0}_{1}", BookCollection.ReplaceBookName(Property.GetBookName(wb.Name), Property.FileExt), DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss"));
                                // A fresh unique folder per export keeps repeated opens of the
                                // same book from writing to one path.
                                fileName = string.Format("{0}\\{1}\\{2}.csv", Property.WorkPath, MTXEncoder.GetUniqueKey("EXP"), wbName);
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(fileName))
                                {
                                    string filter = "CSV File (*.csv)|*.csv";
                                    // The Windows Forms dialog is used when
                                    // Property.AppInfo.Version is 15 or more. Below that, Excel's
                                    // own Save As dialog is used.
                                    if (15 <= Property.AppInfo.Version)
                                    {
                                        SaveFileDialog dlgSave = new SaveFileDialog();
                                        //해당 bookmodel 에서 컨테이너 이름을 가져옴.
                                        dlgSave.FileName = wb.Name;
                                        dlgSave.Filter = filter;
                                        dlgSave.FilterIndex = 1;
                                        dlgSave.RestoreDirectory = true;
                                        if (this.IsNew == false)
                                        {
                                            //페이지가 로드되고 로드가 안되어 있을때 버튼에서 호출할때 생성되지 않은 컨테이너 이름을 가져오지 못해 이렇게 함.  
                                            dlgSave.FileName = wb.Name;
                                        }
                                        // Cancelling ends the export without any request:
                                        // finalAction restores settings and, with fileName still
                                        // empty, opens nothing.
                                        if (dlgSave.ShowDialog() != DialogResult.OK)
                                        {
                                            finalAction();
                                            return;
                                        }
                                        fileName = dlgSave.FileName;
                                    }
                                    else
                                    {
                                        string initFileName = "";
                                        initFileName = wb.Name;
                                        // Excel's prompt repeats until the user picks a file that
                                        // does not exist or confirms overwriting one that does.
                                        while (true)
                                        {
                                            //사용자가 파일 중간에 폴더 이름을 고치고 이름 재정의 하는 상황을 예외처리함(매트릭스5.5 에는 없던 부분)
                                            object dlgResult = ExcelApp.GetSaveAsFilename(initFileName, filter.Replace('|', ','), 1);
                                            // GetSaveAsFilename returns the boolean False when the
                                            // user cancels, and a path string otherwise.
                                            if (dlgResult.GetType() == typeof(bool))
                                            {
                                                finalAction();
                                                return;
                                            }
                                            else
                                                fileName = (string)dlgResult;

                                            if (File.Exists(fileName) && ShowMessageBox(string.Format(LanguageManager.msgOverwrite, fileName), "", MessageBoxButton.YesNo, 0, "") == WinAPI.MessageBoxResult.Yes)
                                                break;
                                            else if (File.Exists(fileName) == false)
                                                break;
                                        }
                                    }
                                }
                            }

                            args.StatusInfo.Message = LanguageManager.lblStatDownload;
                            args.StatusInfo.IsShowProgress = true;
                            args.StatusInfo.Detail = string.Format(LanguageManager.StatExecuteData, ds.Name);
                            UpdateProgress(args.StatusInfo);

                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("Exportu Start MATRIX;ServerURL:{0};ConnCode:{1};BindSQL:{2}", Property.ServerURL, ds.ConnectionCode, ds.BindSQL));

                            // The result arrives only through the ExecuteCompleted handler above.
                            // Tag "export" starts the download and tag "download" finishes it.
                            conn.ExportFile(ds.ConnectionCode, ds.BindSQL, "export", fileName, enCacheOption.SAVE, templateLayout);
                        }
                        catch (System.Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                            exceptionAction(ex);
                        }
                        finally
                        {

                        }
                    };

                    if (ds != null)
                    {
                        // The dispatcher of the calling thread is captured so that the
                        // meta-service callback can run exportAction back on that thread.
                        System.Windows.Threading.Dispatcher curDis = System.Windows.Threading.Dispatcher.CurrentDispatcher;

                        if (ds.SourceType == enDataSourceType.META && !string.IsNullOrEmpty(Property.METAServiceURL) && Property.DisableMetaServer == false)
                        {
                            DataSourceBase conn = Property.GetConnection("");
                            conn.ExecuteCompleted += (s, e) =>
                                {
                                    try
                                    {
                                        // A nonzero code is only logged. The export still runs
                                        // with the dataset's existing SourceSQL.
                                        if (e.Status.Code == 0)
                                        {
                                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("MakeMetaSQL End SQL:{0}", e.SyntaxError.SQLText));
                                            // An empty SQL text from the service leaves SourceSQL
                                            // and the meta layout unchanged.
                                            if (string.IsNullOrEmpty(e.SyntaxError.SQLText) == false)
                                            {
                                                ds.SourceSQL = ds.MetaLayout.ChangeExtendVariables(e.SyntaxError.SQLText);
                                                ds.MetaLayout.GetSQLServiceResponse(e.ResponseData);
                                            }
                                        }
                                        else
                                        {
                                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, string.Format("MakeMetaSQL Error Code:{0},Message:{1}", e.Status.Code, e.Status.ErrorMessage));
                                        }

                                        // Invoke blocks until exportAction has finished on the
                                        // captured dispatcher, so an exception thrown there
                                        // reaches the catch below.
                                        curDis.Invoke(exportAction);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                                        exceptionAction(ex);
                                    }
                                    finally
                                    {

                                    }
                                };

                            // The export waits for this request. Only its ExecuteCompleted handler
                            // goes on to call exportAction.
                            conn.MakeMetaSQL(Property.METAServiceURL, ds.MetaLayout.Serialize(true), ds.MetaLayout.DistinctRecord, "", true, 0, this);
                        }
                        else
                        {
                            // The current thread's own dispatcher is used here, so exportAction
                            // runs before this branch returns.
                            curDis.Invoke(exportAction);
                        }
                    }
                    else
                    {
                        // Without a dataset, no request is sent; this message is shown and the
                        // application settings are restored here.
                        ShowMessageBox(LanguageManager.msgNoDataset, "", MessageBoxButton.OK, 0, "");
                        // Neither finalAction nor exceptionAction runs in this branch, so the
                        // settings are restored directly.
                        this.AppSetting(true, true);
                    }
                }
                catch (System.Exception ex)
                {
                    exceptionAction(ex);
                }
            }
            finally
            {
                // This runs when the method returns, which can be before the asynchronous export
                // finishes, but the worksheet is only used for the lookup above.
                if (xlsWorksheet != null) Marshal.ReleaseComObject(xlsWorksheet);
            }
        }

        /// <summary>
        /// Excel / Pdf / Image로 내보내기 (for Ver. 5.8)
        /// </summary>
        /// <param name="fileFormat"></param>
        /// <param name="fileName"></param>
        /// <param name="dsName"></param>
        public void ExportFileEx(ExportFileFormat fileFormat, string fileName, string dsName = "", bool isRaiseOnExportComplete = true, bool isScheduler = false)
        {
            //설정에 따라 이미지캡쳐 사용여부
            if (Property.DisableControlImage == false)
                CaptureCondition("ExportFileExExcute", (int)fileFormat, fileName, dsName, isRaiseOnExportComplete, isScheduler);
            else
                ExportFileExExcute(fileFormat, fileName, dsName, isRaiseOnExportComplete, isScheduler);
        }

        #endregion

    }
}
