/*
 * Saves the active workbook's XML part to a report repository through a chain of asynchronous
 * server calls, and prepares dataset SQL through a meta service. SaveToRepository and both
 * UploadFile overloads follow the same shape. Each packs the XML file next to the book file into a
 * temporary file and measures it. Each then subscribes one ExecuteCompleted handler that
 * dispatches on the completion tag ("upload", then "dml", then "property") and issues the next
 * request from inside that handler. Temporary files are deleted by a cleanup action or by a
 * finally block, and the caller's finalAction is invoked from the completion handlers.
 * AutoResetEvent waits turn single callbacks (the permission lookup, meta SQL and login) into
 * blocking steps.
 */
using ADEXP = AddinExpress.XL;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using AddinExpress.XL;
using System.Reflection;

using System.Threading;

using System.Windows.Interop;
using System.Windows;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;


namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    using System;
    using Microsoft.Win32;
    using IXRIRIA.ZENRELIO.Core.Data;
    using IXRIRIA.ZENRELIO.Core;
    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.MATRIX6.ExcelModule.Common;
    using IXRIRIA.MATRIX.QueryEditor;
    using iCANVAS.Dialog;


    /// <summary>
    /// Excel View Model
    /// </summary>
    public partial class ExcelViewModel : IXRIRIA.MATRIX6.DesignerModule.Interface.BelveLiaViewModel, System.IDisposable
    {
        #region Save to Repository with Permission Check
        /// <summary>
        /// Checks save permission when a workbook code is set, packs the XML file into a .mtz
        /// archive under the working temp directory, then sends a file-exists select. The
        /// completions that follow that select drive the upload, the report-row DML and the
        /// property DML. The book path comes from wb.FileName, and fileName is not read.
        /// finalAction runs on the denied path and from the completion that ends the chain.
        /// </summary>
        private void SaveToRepository(string fileName, bool close, Action finalAction)
        {
            // Permission is checked only for a workbook that has a current code. With an empty
            // code the method goes straight to packing and uploading.
            if (string.IsNullOrEmpty(this._module.XAPI.CurrentWorkbookCode) == false)
            {
                using (var conn = this.Property.GetConnection(this.Property.AuthServiceURL))
                {
                    // When the workbook has no parent code, the lookup uses the literal "%%"
                    // folder value, which also appears in the denial message.
                    string folderID = "%%";
                    if (string.IsNullOrEmpty(wb._ParentCode) == false)
                    {
                        folderID = wb._ParentCode;
                    }

                    // authNo accumulates the permission bits. It stays 0 if the lookup fails,
                    // times out or throws, and 0 means the save is denied.
                    int authNo = 0;

                    try
                    {
                        AutoResetEvent aevt = new AutoResetEvent(false);
                        // The handler ORs AUTHORITY_NO (0 when the field is absent) from every
                        // returned row, so rows holding 1 and 4 give 5. It signals aevt whether or
                        // not the call succeeded, so a failed call releases the wait with authNo
                        // still 0.
                        conn.ExecuteDataTableCompleted += (s, e) =>
                        {
                            if (e.Status.Code == enErrorCode.Success)
                            {
                                foreach (DataRow dr in e.DataTable.Rows)
                                {
                                    authNo = authNo | DataSourceBase.GetFieldValue(dr, "AUTHORITY_NO", 0);
                                }
                            }
                            aevt.Set();
                        };

                        conn.GetAuthRTApplication("", this.Property.LoginName, folderID);

                        // Waits at most 10 seconds and ignores the return value. A reply that has
                        // not arrived by then counts the same as no permission.
                        aevt.WaitOne(TimeSpan.FromSeconds(10));
                    }
                    catch (Exception exx)
                    {
                        // An exception from the lookup is only logged. authNo is still 0, so the
                        // save is refused below.
                        MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, exx.ToString());
                    }

                    if (authNo == 0)
                    {
                        // On denial the settings are applied with the close flag and the user is
                        // warned. The saved event and finalAction still run, so listeners see the
                        // save end, and the method then returns without uploading.
                        AppSetting(close, close, false);

                        this.ShowMessageBox(
                            LanguageManager.PermissionDeniedSaveTitle,
                            string.Format(LanguageManager.PermissionDeniedSaveMessage,
                                this.Property.LoginName, folderID),
                            MessageBoxButton.OK, MessageBoxImage.Warning);

                        // The saved event carries plain file arguments with no error message set.
                        this.RaiseOnWorkbookSaved(this.wb.GetFileArgs());

                        if (finalAction != null)
                        {
                            finalAction();
                        }

                        return;
                    }
                }
            }

            // retryCounter keeps its value across the goto below because it is declared before the
            // label. Everything declared after the label is recomputed on each retry.
            var retryCounter = 0;
        tryagain:
            var reportid = this.wb.Code;

            // The archive path is the temp directory followed directly by the report code and
            // ".mtz", so WorkingDirectoryTemp must end with a path separator.
            var tmpfile = string.Format("{0}{1}.mtz", MTXEnv.WorkingDirectoryTemp, reportid);
            var mtzfile = this.wb.GetServerFileName(true);
            var bookfile = this.wb.FileName;
            // Any path containing "http" in any letter case counts as a server path, so
            // "C:\http_out\Book1.xlsx" counts too. For server paths the cleanup also deletes the
            // book file.
            var isLocal = bookfile.ToLower().Contains("http") == false;
            // The XML file takes the book's name with an .xml extension ("C:\work\Book1.xlsx"
            // gives "C:\work\Book1.xml") and is the only file added to the archive.
            var xmlfile = System.IO.Path.ChangeExtension(bookfile, "xml");
            // stm is captured by closeAction. It is already closed when packing succeeds and is
            // closed again there.
            FileStream stm = null;
            AutoResetEvent evt = null;

            try
            {
                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("Save TEMP:[{0}] Book:[{1}] XML:[{2}]", tmpfile, bookfile, xmlfile));
                // FileMode.Create overwrites any earlier archive of the same name, and the new
                // archive holds only the XML file.
                var zip = new MTR.Compression.ZipFile();
                stm = new FileStream(tmpfile, FileMode.Create, FileAccess.Write);
                zip.CreateZip(stm);
                zip.AddFile(xmlfile);
                zip.Close();
                stm.Close();
                stm.Dispose();
            }
            catch (System.IO.IOException ioex)
            {
                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ioex.ToString());
                // Only this one HRESULT is retried. Attempts 1, 2 and 3 sleep 1, 2 and 3 seconds
                // (6 seconds in all) before jumping back, and a fourth failure shows the error and
                // returns without uploading. Any other IOException is logged and the method
                // carries on.
                if ((uint)System.Runtime.InteropServices.Marshal.GetHRForException(ioex) == 0x80070020)
                {
                    // The half-written stream is disposed before retrying, so the next
                    // FileMode.Create can open the same path.
                    if (stm != null) stm.Dispose();
                    retryCounter++;
                    if (retryCounter <= 3)
                    {
                        System.Threading.Thread.Sleep(1000 * retryCounter);
                        goto tryagain;
                    }
                    else
                    {
                        this.ShowMessageBox(LanguageManager.SaveError, ioex.ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                // Non-IO errors are only logged, and the upload continues with whatever file
                // exists.
                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }

            // closeAction releases the stream and, through CommonAction.Retry, deletes the temp
            // archive, the XML file and, for server paths, the book file. Its finally block then
            // resets the application settings, so a failed delete is logged but does not stop the
            // reset.
            Action closeAction = () =>
            {
                try
                {
                    if (stm != null)
                    {
                        stm.Close();
                        stm.Dispose();
                    }

                    CommonAction.Retry(() =>
                    {
                        if (string.IsNullOrEmpty(tmpfile) == false)
                        {
                            File.Delete(tmpfile);
                            if (isLocal == false) File.Delete(bookfile);
                            File.Delete(xmlfile);
                        }
                    });
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                }
                finally
                {
                    AppSetting(true, true, false);
                    if (evt != null) evt.Set();
                }
            };

            wb.Code = reportid;
            long filelength = 0;

            // If packing produced no archive, the size is taken from the workbook file instead.
            // filelength is the byte count later sent as FileSize. A missing workbook file throws
            // here, outside any try.
            var tmpfileArray = System.IO.File.Exists(tmpfile) ? System.IO.File.ReadAllBytes(tmpfile) : System.IO.File.ReadAllBytes(this.wb.FileName);
            filelength = tmpfileArray.LongCount();

            MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Info, string.Format("Upload File:[{0}] Size:[{1}] ", wb.FileName, filelength));

            // This connection lives only for the using block. The completion handler below
            // captures it and issues the later DML steps on it.
            using (var conn = this.Property.GetConnection(this.DesignerProperties.ExportMTZToServerURL, this.DesignerProperties.ExportMTZToServerT1))
            {
                // For a proxy connection, logging goes to the resources directory and version
                // comparison is switched on before any request is sent.
                if (conn is XLRTProxy)
                {
                    XLRTProxy proxy = conn as XLRTProxy;
                    proxy.LoggingPath = MTXEnv.ResourcesDirectory;
                    proxy.EnableVersionCompare = true;
                }

                // One tag object is shared by every completion, so IsUpdate set in the "upload"
                // step is still present when the "property" step builds the SQL model.
                var uploadtag = new FileUploadTag();

                // One handler serves every completion on this connection. "upload" issues the
                // report-row DML tagged "dml", "dml" issues the property DML tagged "property",
                // and "property" issues the optional "language" DML and the "sql" DML. Completions
                // tagged "language" or "sql" match no branch and leave saveEnded false.
                conn.ExecuteCompleted += (s, e) =>
                {
                    // saveEnded is set by a failing step, by reaching the "property" step, or by
                    // an exception in any step.
                    var saveEnded = false;
                    try
                    {
                        // NewSqlType is cleared at the start of every completion, before any
                        // follow-up request is issued.
                        conn.NewSqlType = string.Empty;

                        if (e.Tag.ToString() == "upload")
                        {
                            if (e.Status.Code != enErrorCode.Success)
                            {
                                saveEnded = true;
                                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Upload fail Message : {0}", e.Status.ErrorMessage));

                                // The failure arguments carry the server's error message to the
                                // saved event, and no further request is sent.
                                var args = this.wb.GetFileArgs() as MatrixFileArgs;
                                args.ErrorMessage = e.Status.ErrorMessage;
                                RaiseOnWorkbookSaved(args);
                            }
                            else
                            {
                                // The tag collects what the report-save SQL needs. The report name
                                // drops its extension, and ModuleCode is wrapped in single quotes,
                                // so module code X becomes 'X'.
                                uploadtag.UserCode = this.Property.UserCode;
                                uploadtag.ReportCode = wb.Code;
                                uploadtag.ReportName = this.Property.GetBookNameWithoutExtention(wb.Name);
                                uploadtag.SaveReportName = mtzfile;
                                uploadtag.ReportDesc = wb.Description;
                                uploadtag.ModuleCode = string.Format("'{0}'", Define.ModuleCode);
                                uploadtag.FileSize = filelength;
                                uploadtag.FolderCode = wb.FolderCode;

                                // IsUpdate is only ever set to true here. It stays false when the
                                // report info query finds no record.
                                if (this._module.XAPI.IsExistRecord("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(wb.Code)) == true)
                                {
                                    uploadtag.IsUpdate = true;
                                }

                                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("=====> IsExistRecord Return : {0}", uploadtag.IsUpdate));

                                var sourceCode = "";
                                var metaCodes = new Dictionary<string, string>();
                                // SourceCode lists the distinct meta codes of all datasets in
                                // dataset order, joined by ";". Meta codes A, B, A and an empty
                                // one give "A;B". The dictionary serves only as a set of codes
                                // already seen.
                                foreach (var item in wb.DataSets)
                                {
                                    if (item.Value.MetaLayout != null && string.IsNullOrEmpty(item.Value.MetaLayout.MetaCode) == false)
                                    {
                                        if (metaCodes.ContainsKey(item.Value.MetaLayout.MetaCode) == false)
                                        {
                                            if (string.IsNullOrEmpty(sourceCode) == false) sourceCode += ";";
                                            sourceCode += item.Value.MetaLayout.MetaCode;
                                            metaCodes.Add(item.Value.MetaLayout.MetaCode, item.Value.MetaLayout.MetaCode);
                                        }
                                    }
                                }
                                uploadtag.SourceCode = sourceCode;

                                conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportSaveSQL((enDBType)this.Property.RepositoryDBType, uploadtag), "dml");
                            }
                        }
                        else if (e.Tag.ToString() == "dml")
                        {
                            // The property DML is issued only when the previous step succeeded.
                            if (e.Status.Code != enErrorCode.Success)
                            {
                                saveEnded = true;
                                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Upload DML fail Message : {0}", e.Status.ErrorMessage));

                                var args = this.wb.GetFileArgs() as MatrixFileArgs;
                                args.ErrorMessage = e.Status.ErrorMessage;
                                RaiseOnWorkbookSaved(args);
                            }
                            else
                            {
                                conn.ExecuteDML("MTXRPTY", wb.GetReportPropertySQL((enDBType)this.Property.RepositoryDBType), "property");
                            }
                        }
                        else if (e.Tag.ToString() == "property")
                        {
                            // Reaching "property" ends the chain for finalAction, even though the
                            // language and SQL DML issued below complete later.
                            saveEnded = true;
                            try
                            {
                                if (!string.IsNullOrEmpty(Property.LanguageServiceURL))
                                {
                                    // The language DML is sent only when a language service URL is
                                    // configured. No branch handles its "language" completion.
                                    conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportLanguageSetSQL(this.Property.GetConnection(""), wb.Code, this.Property.GetBookNameWithoutExtention(wb.Name), Property.LanguageCode), "language");
                                }

                                // The existence check is repeated with CoreHelper's query, and
                                // IsUpdate is now set both ways. The SQL model therefore gets a
                                // fresh value rather than the one set in the "upload" step.
                                if (this._module.XAPI.IsExistRecord("MTXRPTY", CoreHelper.GetReportInfoSQL(wb.Code)) == true)
                                {
                                    uploadtag.IsUpdate = true;
                                }
                                else
                                {
                                    uploadtag.IsUpdate = false;
                                }

                                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("=====> MTX_SQL Table IsExistRecord Return : {0}", uploadtag.IsUpdate));
                                // The SQL type is reset to Default before the serialized SQL DML
                                // is sent.
                                conn.IsNewSqlType = DataSourceBase.enSqlType.Default;

                                // The workbook is serialized to JSON, rebuilt as an MTXSQLModel
                                // with the properties and the upload tag, then serialized again to
                                // get the DML text.
                                var json = this.wb.Serialize();
                                var dml = MTXSQLModel.DeSerialize(json, Property, uploadtag).Serialize();

                                conn.ExecuteDML("MTXRPTY", dml, "sql");
                                // e is still the "property" completion here. Both branches raise
                                // the saved event with plain file arguments, and only the log line
                                // differs.
                                if (e.Status.Code != enErrorCode.Success)
                                {
                                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("SQLText DML fail Message : {0}", e.Status.ErrorMessage));

                                    RaiseOnWorkbookSaved(this.wb.GetFileArgs());
                                }
                                else
                                {
                                    RaiseOnWorkbookSaved(this.wb.GetFileArgs());
                                }
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in any step ends the chain, records the save error as the
                        // last error message and shows the full exception text.
                        saveEnded = true;
                        MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Upload fail {0} {1} {2}", ex.Message, ex.Source, ex.ToString()));
                        _module.XAPI.LastErrorMessage = LanguageManager.SaveError;

                        this.ShowMessageBox(LanguageManager.SaveError, ex.ToString(), MessageBoxButton.OK, MessageBoxImage.None, "");
                    }
                    finally
                    {
                        // finally runs after every tagged completion, but finalAction runs only
                        // for the completion that ends the save. Its exceptions are swallowed.
                        try
                        {
                            if (finalAction != null && saveEnded)
                            {
                                finalAction();
                            }
                        }
                        catch
                        {
                        }
                    }
                };

                // Settings are applied with the close flag before the request goes out.
                // closeAction later resets them with true, true, false.
                AppSetting(close, close, false);

                // The data source name follows the path type: "XLRT" for a local book and
                // "XLRTProxy" for a server path.
                conn.DataSourceName = isLocal ? "XLRT" : "XLRTProxy";
                // The select that starts the exchange checks for a file with this code and the
                // workbook name, which is passed with its extension.
                string sqltext = ReservedSQLHelper.GetFileExistSQL((enDBType)this.Property.RepositoryDBType, this.wb.Code, wb.Name);
                conn.ExecuteSelect(IXRIRIA.ZENRELIO.Core.Data.DataSourceBase.enMetaSvrType.None, "", conn.NewSqlType, 100, 0, sqltext, 0, this);
            }

            // closeAction runs after the using block has been left. It deletes the temporary files
            // and resets the settings before the method returns.
            closeAction();
        }
        #endregion

        #region ISQLHelper

        /// <summary>
        /// Rewrites each dataset's SourceSQL through the meta service, one dataset at a time, while
        /// holding a lock on _xlapp. For each dataset the thread blocks until that dataset's reply
        /// arrives.
        /// </summary>
        private void DelegateDatasets(System.Action afterAction, string afterMacro, bool refreshBind, MatrixDatasets datasets, params string[] dsgroups)
        {


            #region Parse SQLQuery
            {
                foreach (var ds in datasets)
                {
                    AutoResetEvent sqlEvt = null;
                    // The Monitor lock on _xlapp is taken before the connection is made and
                    // released in finally. Other code locking the same object waits while a
                    // dataset's meta SQL is fetched.
                    System.Threading.Monitor.Enter(this._xlapp);
                    try
                    {
                        var conn = Property.GetConnection("");
                        // On success with non-empty SQL text, SourceSQL becomes that text after
                        // ChangeExtendVariables, and the response data is handed to the meta
                        // layout. Errors are logged and leave SourceSQL unchanged. The event is
                        // set in every case so the wait below ends.
                        conn.ExecuteCompleted += (s, e) =>
                        {
                            try
                            {
                                if (e.Status.Code == enErrorCode.Success)
                                {
                                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Info, string.Format("MakeMetaSQL End SQL:{0}", e.SyntaxError.SQLText));

                                    if (string.IsNullOrEmpty(e.SyntaxError.SQLText) == false)
                                    {
                                        ds.Value.SourceSQL = ds.Value.MetaLayout.ChangeExtendVariables(e.SyntaxError.SQLText);
                                        ds.Value.MetaLayout.GetSQLServiceResponse(e.ResponseData);
                                    }
                                }
                                else
                                {
                                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("MakeMetaSQL Error Code:{0},Message:{1}", e.Status.Code, e.Status.ErrorMessage));
                                }
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                            }
                            sqlEvt.Set();
                        };

                        // Meta SQL is requested only for datasets that have a meta layout, and
                        // only while the meta server is enabled; other datasets keep their
                        // SourceSQL. The wait has no timeout, so the thread blocks until the
                        // completion arrives.
                        if (ds.Value.MetaLayout != null && Property.DisableMetaServer == false)
                        {
                            sqlEvt = new AutoResetEvent(false);
                            conn.MakeMetaSQL(Property.METAServiceURL, ds.Value.MetaLayout.Serialize(true), ds.Value.MetaLayout.DistinctRecord, "", true, 0, this);
                            sqlEvt.WaitOne();
                        }

                        // Binding runs after the rewrite, so it sees the SQL returned by the meta
                        // service whenever there was one.
                        var boundSQL = BindSQLText(ds.Value.SourceSQL, this.wb.BookObject, ds.Value.MetaLayout, true, false, ds.Value.IsNVarchar);
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(this._xlapp);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Returns false only when VarCheck reports a problem. In that case the refresh-complete
        /// event is raised with statusInfo's error message and code -101. If VarCheck throws, the
        /// exception is logged and the method returns true.
        /// </summary>
        private bool UpdateVariableData(System.Action afterAction, string afterMacro, bool refreshBind, MatrixDatasets alldatasets, params string[] dsgroups)
        {

            try
            {

                if (VarCheck(alldatasets, this.wb) == false)
                {
                    var args = this.wb.GetFileArgs() as MatrixFileArgs;
                    args.ErrorMessage = statusInfo.ErrorMessage;
                    args.ErrorCode = -101;
                    RaiseOnRefreshDataComplete(args);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }


            return true;

        }

        #endregion

        #region IxlApplicationEvents_ACRFileSaveEventHandler 

        /// <summary>
        /// Handles the save event raised on the Excel application. Arg1 is unboxed as the close
        /// flag, so a non-bool argument throws InvalidCastException. The save runs with a no-op
        /// final action, and Cancel is left unchanged.
        /// </summary>
        void IxlApplicationEvents_ACRFileSaveEventHandler(object sender, object Arg1, ref bool Cancel)
        {
            var close = (bool)Arg1;

            SaveToRepository(this.wb.FileName, close, () => { });
        }

        #endregion

        #region Private Methods for SaveToServer

        /// <summary>
        /// Packs the XML file into a temp file and requests the attach path. It then logs in, and
        /// inside the login callback it uploads the file over HTTP. One tagged handler deals with
        /// the upload and report-row DML completions.
        /// </summary>
        private void UploadFile(string fileName, string serializeText, bool close, Action finalAction)
        {
            var bookfile = fileName;

            var xmlfile = System.IO.Path.ChangeExtension(bookfile, "xml");

            // GetTempFileName creates an empty file, so the ReadAllBytes below always finds a
            // file. If zipping failed, the length is 0.
            var tmpfile = Path.GetTempFileName();

            var mtzfile = this.wb.GetServerFileName(true);

            try
            {
                // A packing error is only logged, and the method continues with the temp file as
                // it stands.
                using (var stm = new FileStream(tmpfile, FileMode.Create, FileAccess.Write))
                {
                    var zip = new MTR.Compression.ZipFile();
                    zip.CreateZip(stm);
                    zip.AddFile(xmlfile);
                    zip.Close();
                    stm.Close();
                    stm.Dispose();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }

            long filelength = 0;

            var tmpfileArray = File.ReadAllBytes(tmpfile);
            filelength = tmpfileArray.LongCount();

            var folderName = this.wb._OpenedFolderCode;
            var fileName1 = Path.GetFileNameWithoutExtension(bookfile);
            var result = "";

            var evt = new AutoResetEvent(false);

            var conn1 = this.Property.GetConnection(this.Property.WebURL);
            // The attach-path completion joins the opened folder code and the book name without
            // extension, so folder F01 and Book1.xlsx give "F01/Book1". It then signals evt.
            conn1.ExecuteCompleted += (s, e) =>
            {
                try
                {
                    result = string.Format("{0}/{1}", folderName, fileName1);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                }
                finally
                {
                    evt.Set();
                }
            };
            conn1.GetAttachFilePath(this.Property.GetAPIReserveSQLSyntax(APIReserveResource.Aexport), folderName, fileName1);

            // evt2 gates the login callback: the callback blocks on it until the last line of this
            // method sets it.
            var evt2 = new AutoResetEvent(false);

            {
                this.Property.LogIn((s1, e1) =>
                {
                    try
                    {
                        evt2.WaitOne();
                        var sessionID = e1.Result.SessionID;
                        var apiURL = "";
                        {
                            // ODBC repositories use the bare upload command. Other types add an
                            // enc parameter made of the encoded word followed by "._utf8_",
                            // because the format items are {1}.{0}.
                            if (this.Property.RepositoryDBType == RepositoryDBType.ODBC)
                            {
                                apiURL = "XLWeb.asp?cmd=upload";
                            }
                            else
                            {
                                apiURL = string.Format("XLWeb.asp?cmd=upload&enc={1}.{0}", "_utf8_", Encryption.StringToBase64("Upload", Encoding.UTF8));
                            }
                        }
                        var conn = this.Property.GetConnection(this.Property.WebURL);
                        // Trailing slashes are trimmed from the base URL so that exactly one slash
                        // joins it to the relative command. APIClient then turns the result into
                        // the API URI.
                        conn.APIPath = APIClient.GetAPIServerUri(conn.DataSourceURL.TrimEnd('/') + "/" + apiURL).ToString();

                        if (conn is XLRTProxy)
                        {
                            XLRTProxy proxy = conn as XLRTProxy;
                            proxy.LoggingPath = MTXEnv.ResourcesDirectory;
                            proxy.EnableVersionCompare = true;
                        }

                        var uploadtag = new FileUploadTag();

                        // After a successful upload the report-row DML tagged "dml" follows, and
                        // after a successful "dml" the saved event is raised. Failures are passed
                        // to ExceptionHelper.RaiseException, and any exception is shown in a
                        // message box and logged.
                        conn.ExecuteCompleted += (s, e) =>
                        {
                            try
                            {
                                if (e.Tag.ToString() == "upload")
                                {
                                    if (e.Status.Code != enErrorCode.Success)
                                    {
                                        ExceptionHelper.RaiseException(LanguageManager.SaveError, e.Status.ErrorMessage);
                                    }
                                    else
                                    {
                                        uploadtag.UserCode = this.Property.UserCode;
                                        uploadtag.ReportCode = wb.Code;
                                        uploadtag.ReportName = wb.Name;
                                        uploadtag.SaveReportName = mtzfile;
                                        uploadtag.ReportDesc = wb.Description;
                                        uploadtag.ModuleCode = string.Format("'{0}'", Define.ModuleCode);
                                        uploadtag.FileSize = filelength;
                                        uploadtag.FolderCode = wb.FolderCode;

                                        if (this._module.XAPI.IsExistRecord("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(wb.Code)) == true)
                                        {
                                            uploadtag.IsUpdate = true;
                                        }

                                        MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("=====> IsExistRecord Return : {0}", uploadtag.IsUpdate));

                                        var sourceCode = "";
                                        var metaCodes = new Dictionary<string, string>();
                                        foreach (var item in wb.DataSets)
                                        {
                                            // As in the other save paths, a null or empty meta
                                            // code is skipped here.
                                            if (item.Value.MetaLayout != null && string.IsNullOrEmpty(item.Value.MetaLayout.MetaCode) == false)
                                            {
                                                if (metaCodes.ContainsKey(item.Value.MetaLayout.MetaCode) == false)
                                                {
                                                    if (string.IsNullOrEmpty(sourceCode) == false) sourceCode += ";";
                                                    sourceCode += item.Value.MetaLayout.MetaCode;
                                                    metaCodes.Add(item.Value.MetaLayout.MetaCode, item.Value.MetaLayout.MetaCode);
                                                }
                                            }
                                        }
                                        uploadtag.SourceCode = sourceCode;

                                        conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportSaveSQL((enDBType)this.Property.RepositoryDBType, uploadtag), "dml");
                                    }
                                }
                                else if (e.Tag.ToString() == "dml")
                                {
                                    if (e.Status.Code != enErrorCode.Success)
                                    {
                                        ExceptionHelper.RaiseException(LanguageManager.SaveError, e.Status.ErrorMessage);
                                    }
                                    else
                                    {
                                        RaiseOnWorkbookSaved(this.wb.GetFileArgs());
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                this.ShowMessageBox(LanguageManager.SaveError, ex.ToString(), MessageBoxButton.OK, MessageBoxImage.None, "");
                                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("{0} {1} {2}", ex.Message, ex.Source, ex.ToString()));
                            }
                            finally
                            {
                                // This finally runs after every completion the handler sees. For a
                                // successful save, the deletes and finalAction therefore run after
                                // "upload" and again after "dml".
                                try
                                {
                                    // The files are deleted once the upload has answered, not
                                    // before the login callback has read and sent them. The local
                                    // book file is deleted whatever the path type.
                                    Common.CommonAction.Retry(() =>
                                    {
                                        if (string.IsNullOrEmpty(tmpfile) == false)
                                        {
                                            File.Delete(tmpfile);
                                            File.Delete(bookfile);
                                            File.Delete(xmlfile);
                                        }
                                    });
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

                        var serverFileName = mtzfile;
                        var serverXmlFileName = System.IO.Path.ChangeExtension(serverFileName, ".xml");

                        // The tag is filled before the upload and sent as request parameters. The
                        // "upload" branch fills it again before the report-row DML.
                        uploadtag.UserCode = this.Property.UserCode;

                        uploadtag.ReportCode = wb.Code;
                        uploadtag.ReportName = wb.Name;
                        uploadtag.SaveReportName = serverFileName;
                        uploadtag.ReportDesc = wb.Description;
                        uploadtag.ModuleCode = string.Format("'{0}'", Define.ModuleCode);
                        uploadtag.FileSize = filelength;
                        uploadtag.FolderCode = wb.FolderCode;

                        // A workbook of the reference-source type is saved as a report linked to
                        // its parent. When a parent code exists, the report goes to the parent's
                        // folder instead of its own.
                        if (wb.ReportType == nameof(REFERENCE_SOURCE_FILE_TYPE).ToRESOURCEString_ORIGIN())
                        {
                            uploadtag.ReportType = nameof(REFERENCE_SOURCE_FILE_TYPE).ToRESOURCEString();

                            uploadtag.RelationSourceCode = wb.ParentReportCode;
                            uploadtag.RelationType = RELATION_TYPE.LINKED.ToString();

                            if (string.IsNullOrEmpty(wb.ParentReportCode) == false)
                            {
                                uploadtag.FolderCode = this._module.XAPI.GetFolderCode(wb.ParentReportCode);
                            }
                        }

                        conn.AddParameterInfos(uploadtag.ToParameters());

                        // The active workbook window, if there is one, is hidden before the upload
                        // starts.
                        if (ActiveWorkbookHelper.GetActiveWorkbookWindow() != null) ActiveWorkbookHelper.GetActiveWorkbookWindow().Visible = false;

                        var formParameters = new Dictionary<string, string>();
                        var fileKey = "F0";
                        // filesize is the temp archive's length as an Int32. Convert.ToInt32
                        // throws OverflowException above int.MaxValue, and the outer catch logs
                        // it. The form and option dictionaries are sent empty, with file key "F0"
                        // and block 0.
                        var fileBytes = File.ReadAllBytes(tmpfile);
                        var filesize = Convert.ToInt32(fileBytes.LongLength);
                        var block = 0;
                        var options = new Dictionary<string, string>();
                        conn.ExecuteHttpUpload(formParameters, APIClient.RequestFileHandler, options, fileKey, serverFileName, xmlfile, filesize, block, sessionID);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                    }
                });
            }

            // Setting evt2 here releases the login callback, whenever it is invoked, to build and
            // send the upload.
            evt2.Set();
        }



        #endregion

        #region Private Methods for SaveToDesigner

        /// <summary>
        /// Saves on the designer path. The XML file is packed with PackHelper, the XML file is
        /// deleted, the temp file is opened as a workbook, and a file-exists select starts the
        /// chain of upload, report-row DML and property DML. The report fields come from the codes,
        /// names and folder passed in, not from the workbook's own fields.
        /// </summary>
        private void UploadFile(string folderCode, string reportCode, string reportName, string fileName, string serializeText, string reportDescription, string folderPath, bool close, Action finalAction)
        {
            var isLocal = fileName.ToLower().Contains("http") == false;

            var bookfile = fileName;

            var xmlfile = System.IO.Path.ChangeExtension(bookfile, "xml");

            var tmpfile = Path.GetTempFileName();

            FileStream stm = null;

            AutoResetEvent evt = null;

            // Without the XML file nothing is packed or uploaded, and the method logs and returns.
            if (File.Exists(xmlfile) == false)
            {
                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Not FIND XML :: Save TEMP:[{0}] Book:[{1}] XML:[{2}]", tmpfile, bookfile, xmlfile));

                return;
            }

            MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("Save 001 TEMP:[{0}] Book:[{1}] XML:[{2}]", tmpfile, bookfile, xmlfile));

            // CreatePartition runs once, before the label, so retries repeat only the delete. Its
            // result is the path whose size is measured below.
            var workCopyPath = PackHelper.CreatePartition(tmpfile, xmlfile);
        tryagain:
            var xmlPart = new FileInfo(xmlfile);
            try
            {

                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("Save 003 TEMP:[{0}] Book:[{1}] XML:[{2}]", tmpfile, bookfile, xmlfile));
                File.Delete(xmlPart.FullName);
            }
            catch (IOException ex)
            {
                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Save 004 TEMP:[{0}] Book:[{1}] XML:[{2}] {3}", tmpfile, bookfile, xmlfile, ex.ToString()));

                // For this HRESULT the delete is retried at once, with no delay and no limit,
                // until it succeeds or fails another way. Other IOExceptions are logged and the
                // method continues with the XML file still in place.
                if ((uint)System.Runtime.InteropServices.Marshal.GetHRForException(ex) == 0x80070020)
                {

                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("Save 005 TEMP:[{0}] Book:[{1}] XML:[{2}]", tmpfile, bookfile, xmlfile));


                    goto tryagain;
                }
            }

            MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("Save 007 TEMP:[{0}] Book:[{1}] XML:[{2}] WordCopyPath:[{3}]", tmpfile, bookfile, xmlfile, workCopyPath));

            long filelength = 0;

            // With no work-copy path, the size comes from the temp file if it exists and otherwise
            // from fileName itself. Otherwise it comes from the work copy.
            if (workCopyPath == null || string.IsNullOrEmpty(workCopyPath))
            {
                var tmpfileArray = File.Exists(tmpfile) ? File.ReadAllBytes(tmpfile) : File.ReadAllBytes(fileName);
                filelength = tmpfileArray.LongCount();

                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("Save 009 TEMP:[{0}] Book:[{1}] XML:[{2}] filelength:[{3}]", tmpfile, bookfile, xmlfile, filelength));
            }
            else
            {
                var tmpfileArray = File.ReadAllBytes(workCopyPath);

                filelength = tmpfileArray.LongCount();

                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("Save 011 TEMP:[{0}] Book:[{1}] XML:[{2}] filelength:[{3}]", tmpfile, bookfile, xmlfile, filelength));
            }

            // Same cleanup as in SaveToRepository: the temp file, the XML file and, for server
            // paths, the book file are deleted, and then the settings are reset.
            Action closeAction = () =>
            {
                try
                {
                    if (stm != null)
                    {
                        stm.Close();
                        stm.Dispose();
                    }

                    CommonAction.Retry(() =>
                    {
                        if (string.IsNullOrEmpty(tmpfile) == false)
                        {
                            File.Delete(tmpfile);
                            if (isLocal == false) File.Delete(bookfile);

                            File.Delete(xmlfile);
                        }
                    });
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                }
                finally
                {
                    AppSetting(true, true, false);
                    if (evt != null) evt.Set();
                }
            };

            // This overload reads the export URL and T1 value from Property, where
            // SaveToRepository reads them from DesignerProperties.
            var conn = this.Property.GetConnection(this.Property.ExportMTZToServerURL, this.Property.ExportMTZToServerT1);

            if (conn is XLRTProxy)
            {
                XLRTProxy proxy = conn as XLRTProxy;

                proxy.LoggingPath = MTXEnv.ResourcesDirectory;

                proxy.EnableVersionCompare = true;
            }

            var uploadtag = new FileUploadTag();

            // Same tag dispatch as in SaveToRepository, except that failures go to
            // ExceptionHelper.RaiseException. The outer catch also runs finalAction, and the
            // "property" step runs finalAction in its own finally.
            conn.ExecuteCompleted += (s, e) =>
            {
                try
                {
                    conn.NewSqlType = string.Empty;

                    if (e.Tag.ToString() == "upload")
                    {
                        if (e.Status.Code != enErrorCode.Success)
                        {
                            MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Upload fail Message : {0}", e.Status.ErrorMessage));
                            ExceptionHelper.RaiseException(LanguageManager.SaveError, e.Status.ErrorMessage);
                        }
                        else
                        {
                            uploadtag.UserCode = this.Property.UserCode;

                            // The tag uses the passed report code, the report name without
                            // extension and fileName itself as the saved name, with the folder
                            // path as FolderName.
                            uploadtag.ReportCode = reportCode;
                            uploadtag.ReportName = this.Property.GetBookNameWithoutExtention(reportName);

                            uploadtag.SaveReportName = fileName;

                            uploadtag.ReportDesc = reportDescription;
                            uploadtag.ModuleCode = string.Format("'{0}'", Define.ModuleCode);
                            uploadtag.FileSize = filelength;
                            uploadtag.FolderCode = folderCode;
                            uploadtag.FolderName = folderPath;

                            if (this._module.XAPI.IsExistRecord("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(reportCode)) == true)
                            {
                                uploadtag.IsUpdate = true;
                            }

                            MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Debug, string.Format("=====> IsExistRecord Return : {0}", uploadtag.IsUpdate));

                            var sourceCode = "";
                            var metaCodes = new Dictionary<string, string>();
                            foreach (var item in wb.DataSets)
                            {
                                if (item.Value.MetaLayout != null && string.IsNullOrEmpty(item.Value.MetaLayout.MetaCode) == false)
                                {
                                    if (metaCodes.ContainsKey(item.Value.MetaLayout.MetaCode) == false)
                                    {
                                        if (string.IsNullOrEmpty(sourceCode) == false) sourceCode += ";";
                                        sourceCode += item.Value.MetaLayout.MetaCode;
                                        metaCodes.Add(item.Value.MetaLayout.MetaCode, item.Value.MetaLayout.MetaCode);
                                    }
                                }
                            }
                            uploadtag.SourceCode = sourceCode;

                            conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportSaveSQL((enDBType)this.Property.RepositoryDBType, uploadtag), "dml");
                        }
                    }
                    else if (e.Tag.ToString() == "dml")
                    {
                        // As in SaveToRepository, the property DML is issued only when the "dml"
                        // step succeeded.
                        if (e.Status.Code != enErrorCode.Success)
                        {
                            MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Upload DML fail Message : {0}", e.Status.ErrorMessage));
                            ExceptionHelper.RaiseException(LanguageManager.SaveError, e.Status.ErrorMessage);
                        }

                        conn.ExecuteDML("MTXRPTY", wb.GetReportPropertySQL((enDBType)this.Property.RepositoryDBType), "property");
                    }
                    else if (e.Tag.ToString() == "property")
                    {
                        try
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(Property.LanguageServiceURL))
                                {
                                    conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportLanguageSetSQL(this.Property.GetConnection(""), wb.Code, this.Property.GetBookNameWithoutExtention(wb.Name), Property.LanguageCode), "language");
                                }

                                // The status checked is that of the "property" completion. On
                                // failure the last error is recorded, the server message is shown,
                                // and the saved event is raised with that message.
                                if (e.Status.Code != enErrorCode.Success)
                                {
                                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Property DML fail Message : {0}", e.Status.ErrorMessage));
                                    _module.XAPI.LastErrorMessage = LanguageManager.SaveError;
                                    this.ShowMessageBox(LanguageManager.SaveError, e.Status.ErrorMessage, MessageBoxButton.OK, MessageBoxImage.None, "");

                                    var args = this.wb.GetFileArgs() as MatrixFileArgs;
                                    args.ErrorMessage = e.Status.ErrorMessage;
                                    RaiseOnWorkbookSaved(args);
                                }
                                else
                                {
                                    RaiseOnWorkbookSaved(this.wb.GetFileArgs());
                                }
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, ex.Message);
                            }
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
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any step is logged, recorded as the last error and shown
                    // to the user, and finalAction still runs.
                    MTXTrace.WriteLog(Define.ModuleName, MTXTrace.enDebugType.Error, string.Format("Upload fail {0} {1} {2}", ex.Message, ex.Source, ex.ToString()));

                    _module.XAPI.LastErrorMessage = LanguageManager.SaveError;

                    this.ShowMessageBox(LanguageManager.SaveError, ex.ToString(), MessageBoxButton.OK, MessageBoxImage.None, "");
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

            // The temp file is opened as a workbook before the exchange starts.
            var fileinfo = new FileInfo(tmpfile);
            this.ADXslVba.Workbooks.Open(fileinfo.FullName, true, Type.Missing, Type.Missing);

            // The file-exists query uses the passed report code and the report name without
            // extension.
            string sqltext = CoreHelper.GetFileExistSQL((enDBType)this.Property.RepositoryDBType, reportCode, this.Property.GetBookNameWithoutExtention(reportName));

            conn.DataSourceName = isLocal ? "XLRT" : "XLRTProxy";

            conn.ExecuteSelect(IXRIRIA.ZENRELIO.Core.Data.DataSourceBase.enMetaSvrType.None, "", conn.NewSqlType, 100, 0, sqltext, 0, this);

            // closeAction runs right after the select is issued. It deletes the temp and XML files
            // and resets the settings.
            closeAction();
        }
        #endregion
    }
}
