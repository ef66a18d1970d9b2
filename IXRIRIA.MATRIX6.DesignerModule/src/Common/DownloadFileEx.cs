/*
 * Downloads a report file over a server connection and then opens or saves it locally. Download
 * turns the JSON argument into a request URL, content type, body, file name and extension. It then
 * shows a DownloadWindow and wires the window's open, save and cancel events. The open and save
 * handlers create a FileStream, hook the connection's status and completion events, and start
 * DownloadFile. DownloadStatusChange and DownloadComplete push those events onto the window's
 * dispatcher, and DownloadComplete closes the stream and the window. The locals filePath, fileName
 * and fStream are shared by all of these closures, so each handler sees values set by the ones
 * that ran before it.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Web;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public class DownloadFileEx
    {
        /// <summary>
        /// Returns the path the user confirmed. It returns an empty string if the dialog is
        /// cancelled or throws, and an exception is logged rather than rethrown.
        /// </summary>
        private static String ShowSaveDialog(string orgFileName, string orgFileExt)
        {
            String filePath = String.Empty;
            try
            {
                SaveFileDialog dlgF = new SaveFileDialog();
                dlgF.Title = LanguageManager.lblButtonSave;
                dlgF.FileName = orgFileName;

                // The filter shows only files with the requested extension. For example, ".xls",
                // ".xlsx" and ".xlsb" share one label, and an empty extension allows every file.
                switch (orgFileExt)
                {
                    case ".csv":
                        dlgF.Filter = String.Format("CSV File | *{0}", orgFileExt);
                        break;
                    case ".txt":
                        dlgF.Filter = String.Format("Text File | *{0}", orgFileExt);
                        break;
                    case ".xlsx":
                    case ".xlsb":
                    case ".xls":
                        dlgF.Filter = String.Format("Excel File | *{0}", orgFileExt);
                        break;
                    case ".ppt":
                    case ".pptx":
                        dlgF.Filter = String.Format("PowerPoint File | *{0}", orgFileExt);
                        break;
                    case ".mtsd":
                        dlgF.Filter = String.Format("i-AUD Report File | *{0}", orgFileExt);
                        break;
                    case ".mtv":
                    case ".mtvx":
                        dlgF.Filter = String.Format("i-META View File | *{0}", orgFileExt);
                        break;
                    case "":
                        dlgF.Filter = String.Format("All Files|*.*");
                        break;
                    default:
                        // Builds the label from the extension itself. For example, ".pdf" becomes
                        // ".PDF", Remove(0, 1) drops the dot, and the filter reads "PDF File |
                        // *.pdf".
                        dlgF.Filter = String.Format("{0} File | *{1}", orgFileExt.ToUpper().Remove(0, 1), orgFileExt);
                        break;
                }

                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // confirmation.
                if (dlgF.ShowDialog() == true)
                {
                    filePath = dlgF.FileName;
                    return filePath;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, String.Format("DownloadFile::ShowSaveDialog Fail : {0}", ex.ToString()));
            }
            return filePath;
        }
        /// <summary>
        /// Null property or owner and a null or empty argument are each logged before returning
        /// false. Any download type other than Export or LocalSaveAs is rejected without a log
        /// entry.
        /// </summary>
        private static bool CheckInputValue(MatrixProperty _property, string _arg, Window _owner, DownloadType _dlType)
        {
            if (_property == null)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, String.Format("DownloadReport::CheckInputValue::_property Parameter Null"));
                return false;
            }
            if (String.IsNullOrEmpty(_arg))
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, String.Format("DownloadReport::CheckInputValue::_arg Parameter Null"));
                return false;
            }
            if (_owner == null)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, String.Format("DownloadReport::CheckInputValue::_owner Parameter Null"));
                return false;
            }

            switch (_dlType)
            {
                case DownloadType.Export:
                case DownloadType.LocalSaveAs:
                    break;
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Runs on the caller's thread and blocks in the window's ShowDialog until DownloadComplete
        /// or the user closes the window. Failed validation, a null deserialization result or an
        /// empty file name return quietly after logging. Other exceptions are logged and rethrown.
        /// </summary>
        public static void Download(MatrixProperty _property, string _arg, Window _owner, DownloadType _dlType)
        {
            String postData = String.Empty;
            String requestURL = String.Empty;
            String requestContentType = String.Empty;
            String baseURL = String.Empty;
            String filePath = String.Empty;
            String fileName = String.Empty;
            String orgFileName = String.Empty;
            String orgFileExt = String.Empty;
            String TempFilePath = Path.Combine(_property.WorkPath, "_TEMP_");

            AUDExportReportArgs arg_export = null;
            AUDSaveAsReportArgs arg_saveAs = null;
            CommonUI.DownloadWindow dlWin = null;
            DataSourceBase dlConn = null;

            // Created later by whichever of the open or save handlers runs, then passed to
            // DownloadComplete, which closes it.
            FileStream fStream = null;
            // The window starts in save style unless an export request supplies its own style
            // through downloadflag.
            DownloadWindowStyle orgDlwinStyle = DownloadWindowStyle.SaveStyle;

            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, String.Format("DownloadReport Strart _arg : {0}", _arg));

            try
            {
                if (!CheckInputValue(_property, _arg, _owner, _dlType))
                    return;

                baseURL = _property.BaseURL;
                switch (_dlType)
                {
                    case DownloadType.Export:
                        arg_export = JsonConvert.DeserializeObject<AUDExportReportArgs>(_arg);

                        if (arg_export == null)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, String.Format("DownloadReport::Download::Export::JsonConvert.DeserializeObject Return Null"));
                            return;
                        }
                        // The extension comes from the requested file name. For example,
                        // "sales.xlsx" gives ".xlsx", which later picks the save-dialog filter and
                        // the open behaviour.
                        orgFileName = arg_export.newname;
                        orgFileExt = Path.GetExtension(orgFileName);
                        orgDlwinStyle = (DownloadWindowStyle)arg_export.downloadflag;
                        requestURL = String.Format("{0}/webquery/export.jsp", baseURL);
                        requestContentType = "application/x-www-form-urlencoded";
                        // The body is url-encoded form data, and only the file name goes through
                        // UrlEncode.
                        postData = String.Format("flag={0}&resourceno={1}&newname={2}&reportcode={3}&modulecode={4}",
                                arg_export.flag,
                                arg_export.resourceno,
                                HttpUtility.UrlEncode(orgFileName),
                                arg_export.reportcode,
                                arg_export.modulecode);
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, String.Format("DownloadReport Export flag : {0}, resourceno : {1}, HttpUtility.UrlEncode(orgFileName) : {2}, arg_export.newname : {3}, arg_export.reportcode : {4}, arg_export.modulecode : {5}",
                                arg_export.flag, arg_export.resourceno, HttpUtility.UrlEncode(orgFileName), arg_export.newname, arg_export.reportcode, arg_export.modulecode));
                        break;
                    case DownloadType.LocalSaveAs:
                        string urlHeader = string.Empty;

                        arg_saveAs = JsonConvert.DeserializeObject<AUDSaveAsReportArgs>(_arg);

                        if (arg_saveAs == null)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, String.Format("DownloadReport::Download::LocalSaveAs::JsonConvert.DeserializeObject Return Null"));
                            return;
                        }

                        Uri uri = new Uri(baseURL);
                        if (string.Compare(uri.AbsolutePath, "/") != 0) urlHeader = uri.AbsoluteUri.Replace(uri.AbsolutePath, "/");
                        else urlHeader = baseURL;

                        requestURL = string.Format("{0}{1}", urlHeader, arg_saveAs.url);
                        // These four fields make up the whole multipart body sent with the save-as
                        // request.
                        Dictionary<string, string> dicSaveAs = new Dictionary<string, string>(10);
                        dicSaveAs.Add("cname", arg_saveAs.cname);
                        dicSaveAs.Add("mode", arg_saveAs.mode);
                        dicSaveAs.Add("saveName", arg_saveAs.saveName);
                        dicSaveAs.Add("inputxml", arg_saveAs.inputxml);

                        MultipartFormBuilder mform = new MultipartFormBuilder();

                        if (dicSaveAs != null)
                            mform.CopyFileds(dicSaveAs);

                        // The content type comes from the same builder that produced the stream,
                        // so the header matches the body read into postData.
                        requestContentType = mform.ContentType;
                        StreamReader reader = new StreamReader(mform.GetStream());
                        postData = reader.ReadToEnd();


                        orgFileName = arg_saveAs.saveName;
                        // The mode is compared in lower case. "metaview" and "metaviewx" get their
                        // own extensions, and any other mode falls back to ".mtsd".
                        switch (arg_saveAs.mode.ToLower())
                        {
                            case "metaview":
                                orgFileExt = ".mtv";
                                break;
                            case "metaviewx":
                                orgFileExt = ".mtvx";
                                break;
                            default:
                                orgFileExt = ".mtsd";
                                break;
                        }
                        break;
                }

                // Special characters in the name are replaced with "_" before it is used as a file
                // name. If nothing is left, the method stops before any window is shown.
                fileName = StringUtil.ReplaceSpecialCharacters(orgFileName, "_");
                if (String.IsNullOrEmpty(fileName))
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Information, String.Format("DownloadReport::Download::fileName Parameter Null"));
                    return;
                }

                dlConn = _property.GetConnection(String.Empty);
                dlWin = new CommonUI.DownloadWindow(orgDlwinStyle);

                dlWin.Owner = _owner;
                dlWin.FileName = fileName;
                dlWin.FileExt = orgFileExt;

                // The start location is derived from the request URL.
                dlWin.FileStartLocation = dlWin.GetStartLocation(requestURL);

                dlWin.DownloadOpen += delegate()
                {
                    // Downloads that are opened go into a "_TEMP_" folder under the work path. The
                    // folder is created on first use.
                    if (!Directory.Exists(TempFilePath))
                    {
                        Directory.CreateDirectory(TempFilePath);
                    }
                    else if (File.Exists(Path.Combine(TempFilePath, dlWin.FileName)))
                    {
                        // Only an existing folder can hold a file with the same name. In that case
                        // a timestamp is appended to the sanitized name, so "report.xlsx" becomes
                        // "report_" plus the time as yyyy-MM-dd HH_mm_ss plus ".xlsx".
                        String fileNameWithouExt = Path.GetFileNameWithoutExtension(fileName) + "_" + DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss");
                        string removeFileName = fileNameWithouExt + orgFileExt;
                        dlWin.FileName = removeFileName;
                    }

                    filePath = Path.Combine(TempFilePath, dlWin.FileName);
                    // FileMode.Create truncates any file already at this path.
                    fStream = new FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    dlWin.FilePath = filePath;
                    // Open style tells DownloadComplete to launch the file instead of showing a
                    // completion message.
                    dlWin.WinStyle = DownloadWindowStyle.OpenStyle;

                    // The lambdas capture the fStream variable rather than its value, so
                    // DownloadComplete receives whatever stream the variable holds when the event
                    // fires.
                    dlConn.StatusChanged += delegate(object s, StatusEventArgs args)
                    {
                        DownloadStatusChange(args, dlWin);
                    };

                    dlConn.ExecuteCompleted += delegate(object s, RequestArgs args)
                    {
                        DownloadComplete(args, dlWin, fStream);
                    };

                    // The response is written into fStream. Progress and completion arrive through
                    // the two handlers above.
                    dlConn.DownloadFile(requestURL, postData, fStream, null, requestContentType);
                };

                dlWin.DownloadSave += delegate()
                {
                    // If the user cancels the dialog, the handler returns without starting a
                    // download and the window stays open.
                    filePath = DownloadFileEx.ShowSaveDialog(fileName, orgFileExt);
                    if (String.IsNullOrEmpty(filePath))
                        return;

                    // This updates the shared fileName, which the open handler also reads when it
                    // builds a timestamped name.
                    fileName = Path.GetFileName(filePath);
                    fStream = new FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    dlWin.FilePath = filePath;
                    dlWin.WinStyle = DownloadWindowStyle.SaveStyle;

                    dlConn.StatusChanged += delegate(object s, StatusEventArgs args)
                    {
                        DownloadStatusChange(args, dlWin);
                    };

                    dlConn.ExecuteCompleted += delegate(object s, RequestArgs args)
                    {
                        DownloadComplete(args, dlWin, fStream);
                    };

                    dlConn.DownloadFile(requestURL, postData, fStream, null, requestContentType);
                };

                dlWin.DownloadCancel += delegate()
                {
                    // The connection is cancelled. DownloadComplete then sees IsCanceled and only
                    // closes the window.
                    dlConn.Cancel();
                };

                dlWin.ShowDialog();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, String.Format("DownloadReport::Download Fail : {0}", ex.ToString()));
                throw ex;
            }
        }

        /// <summary>
        /// Maps a connection status string onto the window's state and progress. Only Preparing,
        /// PrepareCompleted and Downloading change anything, and any other status leaves the window
        /// as it is.
        /// </summary>
        private static void DownloadStatusChange(StatusEventArgs args, CommonUI.DownloadWindow dlWin)
        {
            try
            {
                DownloadFileState dlState = DownloadFileState.Prepare;
                // TryParse overwrites the initial Prepare value even when parsing fails; in that
                // case the result is the enum's zero value.
                Enum.TryParse<DownloadFileState>(args.Status, out dlState);

                // Dispatcher.Invoke runs the update on the window's UI thread and blocks the
                // caller until it is done.
                dlWin.Dispatcher.Invoke(new Action(delegate()
                {
                    switch (dlState)
                    {
                        case DownloadFileState.Preparing:
                            dlWin.DownloadState = dlState;
                            break;
                        case DownloadFileState.PrepareCompleted:
                            dlWin.DownloadState = dlState;
                            // The total size is taken from ReceiveBytes once preparation
                            // completes. Later progress values are shown against this size.
                            dlWin.FileSize = args.ReceiveBytes;
                            break;
                        case DownloadFileState.Downloading:
                            System.Threading.ManualResetEvent waitHandle = new System.Threading.ManualResetEvent(false);
                            // The event is never set, so this always waits the full 1 ms on the UI
                            // thread before each progress update.
                            waitHandle.WaitOne(1);
                            dlWin.DownloadState = dlState;
                            dlWin.ProgressValue = args.Progress;
                            break;
                    }
                }));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception,
                        String.Format("DownloadReport::DownloadStatusChange::_owner.Dispatcher.Invoke Fail : {0}", ex.ToString()));
                // Unlike DownloadComplete, this rethrows after logging, so the exception reaches
                // the connection that raised StatusChanged.
                throw ex;
            }
        }

        /// <summary>
        /// Acts only on the DownloadCompleted status, and any exception is logged, not rethrown.
        /// The stream is closed before anything else so the file is complete on disk. Then, on the
        /// UI thread, a download that was not cancelled shows a message in save style or launches
        /// the file in open style. The window is closed in every case.
        /// </summary>
        private static void DownloadComplete(RequestArgs args, CommonUI.DownloadWindow dlWin, FileStream fStream)
        {
            try
            {
                DownloadFileState dlState = DownloadFileState.Prepare;
                Enum.TryParse<DownloadFileState>(args.Status.Status, out dlState);

                if (dlState == DownloadFileState.DownloadCompleted)
                {
                    if (fStream != null) fStream.Close();

                    dlWin.Dispatcher.Invoke(new Action(delegate()
                    {
                        if (!args.Status.IsCanceled)
                        {
                            dlWin.DownloadState = dlState;

                            // WinStyle was set by whichever handler started the download:
                            // SaveStyle from the save dialog, OpenStyle from the temp-folder path.
                            if (dlWin.WinStyle == DownloadWindowStyle.SaveStyle)
                            {
                                String completeMessage = String.Format("'{0}'\r\n{1}", dlWin.FileName, LanguageManager.msgDownloadComplete);
                                MessageBox.Show(dlWin.Owner, completeMessage, dlWin.WindowTitleString, MessageBoxButton.OK, MessageBoxImage.None);
                            }
                            else if (dlWin.WinStyle == DownloadWindowStyle.OpenStyle)
                            {
                                // For HTML files, this starts the file, waits a full 60 seconds on
                                // an event that is never set, and then looks up the browser tab by
                                // file name. Other files are started through their shell
                                // association.
                                Action fileOpenThread = delegate()
                                {
                                    try
                                    {
                                        Process p = null;
                                        switch (dlWin.FileExt)
                                        {
                                            case ".htm":
                                            case ".html":
                                                Process.Start(dlWin.FilePath);
                                                string defaultBrowserProcess = DesignerModule.Util.HelperUtil.GetDefaultBrowserProcessName();
                                                // With no default browser process name found, the
                                                // tab lookup is skipped.
                                                if (String.IsNullOrEmpty(defaultBrowserProcess))
                                                    return;

                                                System.Threading.ManualResetEvent waitHandle = new System.Threading.ManualResetEvent(false);
                                                waitHandle.WaitOne(60000);
                                                p = DesignerModule.Util.HelperUtil.FindBrowserTabForName(defaultBrowserProcess, dlWin.FileName);

                                                break;
                                            default:
                                                p = Process.Start(dlWin.FilePath);
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception,
                                                String.Format("DownloadReport::DownloadComplete::dlWin.Dispatcher.Invoke::fileOpenThread : {0}", ex.ToString()));
                                    }
                                };

                                // The launch and the 60-second wait run on a separate thread so
                                // the dispatcher is not held while they happen.
                                Thread t = new Thread(new ThreadStart(fileOpenThread));
                                t.Start();
                            }
                            // The flag is set before Close. A cancelled download closes the window
                            // without setting it.
                            dlWin.IsDownloadCompleted = true;
                        }
                        dlWin.Close();
                    }));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, String.Format("DownloadReport::DownloadComplete Fail : {0}", ex.ToString()));
            }
        }
    }
}
