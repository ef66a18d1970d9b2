/*
 * Holds the open report as an iCANVAS Document and an API.DocumentModel, records its location in
 * FileInfo and its dirty state in IsModified, and runs open, new, save, save-as and close behind
 * save prompts. Local .mtsd files are read and written directly. Other locations go through
 * WebServiceClient, whose callbacks OpenReport_CallBack and SaveReport_CallBack finish the work
 * and raise OnDocumentOpend and OnDocumentSaved. Saving needs an OnDocumentSaveReady handler to
 * supply the XML, and DocumentOpenEventArgs turns XML text into a Document. The class also writes
 * timestamped backups, prunes old ones and loads the client and server API descriptions.
 */
using iCANVAS.Dialog;
using iCANVAS.Localization;
using iCANVAS.Module.ReportModel;
using iCANVAS.Module.WebService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using iCanvasDesigner.Component.Tree;
using System.Windows.Controls;
using iCanvasDesigner.Models.API;
using iCANVAS.Common;
using iCANVAS.Module.Data;
using Path = System.IO.Path;

namespace iCanvasDesigner.Models
{
    public class DesignerModel
    {
        /// <summary>
        /// Shared client for report download, report save, API file and log requests; each request
        /// passes its callback in WebServiceClientArgs.
        /// </summary>
        WebServiceClient mWebService;
        API.DocumentModel mDocument;
        public DesignerModel()
        {
            mWebService = new WebServiceClient();
            Document = new API.DocumentModel();
            iCANVASDocument = new Document();

            // Both API documents are bound to the same DocumentModel. Their end-of-deserialize
            // events are re-raised as OnClientAPILoaded and OnServerAPILoaded when those events
            // have subscribers.
            ClientAPI = new APIDocument();
            ClientAPI.DocumentModel = Document;
            ClientAPI.OnDeSerializeXMLEnd += (sender, e) => { if (OnClientAPILoaded != null) OnClientAPILoaded(sender, e); };
            ServerAPI = new APIDocumentServer();
            ServerAPI.DocumentModel = Document;
            ServerAPI.OnDeSerializeXMLEnd += (sender, e) => { if (OnServerAPILoaded != null) OnServerAPILoaded(sender, e); };

            // Creating or deleting an element in the model marks the document modified.
            Document.OnCreateElement += new EventHandler<DocumentElementEventArgs>(Document_OnCreateElement);
            Document.OnDeleteElement += new EventHandler<DocumentElementEventArgs>(Document_OnDeleteElement);

            FileInfo = new FileDialogResult();
        }

        void Document_OnDeleteElement(object sender, DocumentElementEventArgs e)
        {
            IsModified = true;
        }

        void Document_OnCreateElement(object sender, DocumentElementEventArgs e)
        {
            IsModified = true;
        }
        /// <summary>
        /// Location of the current report. When FolderNameSpace is File, FileCode is a local file
        /// path; otherwise it is a server report code.
        /// </summary>
        public FileDialogResult FileInfo { get; set; }

        public Document iCANVASDocument { get; set; }

        public API.DocumentModel Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        #region ==== Document Open ====
        public void OpenDocument()
        {
            // Yes saves and then returns without showing the open dialog, No continues without
            // saving, and Cancel stops.
            if (IsModified)
            {
                MessageBoxResult result = MessageBoxEx.QuestionYesNoCancel("SAVE_CHANGE_MESSAGE", "SAVE_CHANGE_TITLE");
                if (result == MessageBoxResult.Yes)
                {
                    SaveDocument();
                    return;
                }
                else if (result == MessageBoxResult.Cancel) return;
            }
            // 1. file open dialog
            DialogSetting.FolderNameSpace = (int)(enFolderNameSpace.Report | enFolderNameSpace.File | enFolderNameSpace.Private);
            // A null dialog result leaves the current document and FileInfo untouched.
            FileDialogResult fileDialogResult = FileDialog.ShowOpenFileDialog("i-CANVAS 6 (*.mtsd)|*.mtsd");
            if (fileDialogResult != null)
            {
                FileInfo = fileDialogResult;
                OpenDocument(fileDialogResult);
            }           
        }

        public void OpenDocument(string reportCode)
        {
            // Only the code is cleared. FileInfo keeps its other fields, and the callback copies
            // its FileName and FileDescription into the loaded report.
            if (FileInfo != null)
            {
                FileInfo.FileCode = null;
            }
            // 2. call server service
            mWebService.DownloadReport(new WebServiceClientArgs(OpenReport_CallBack), reportCode);
        }

        void OpenReport_CallBack(WebServiceClientArgs arg)
        {
            // Runs when the download finishes. The response is processed only when OnDocumentOpend
            // has subscribers; otherwise only the finally block runs.
            DocumentOpenEventArgs resultArg = new DocumentOpenEventArgs();
            try
            {
                // 3. set document datasource with server response
                if (OnDocumentOpend != null)
                {
                    if (arg.Success)
                    {
                        // Rewinds the stream so reading starts from the first byte, wherever the
                        // download left the position.
                        arg.Stream.Position = 0;
                        using (StreamReader sr = new StreamReader(arg.Stream, UnicodeEncoding.UTF8))
                        {
                            resultArg.setDocumentXML(sr.ReadToEnd());

                            // A missing Document, a failed parse or any message counts as failure.
                            // arg.Success is cleared so the finally block resets the model, and
                            // the throw sends control to the catch, which raises OnDocumentOpend
                            // with Success false.
                            if (resultArg.Document == null || !resultArg.Success || !string.IsNullOrEmpty(resultArg.Message))
                            {
                                arg.Success = false;
                                if (!string.IsNullOrEmpty(FileInfo.FileCode))
                                {
                                    resultArg.Message = string.Format("{0} ({1})", resultArg.Message, FileInfo.FileCode);
                                }
                                arg.Message = resultArg.Message;

                                throw new Exception(resultArg.Message);
                            }

                            iCANVASDocument = resultArg.Document;
                            // When FileInfo.IsEmpty() reports true, code, name, description and
                            // folder are taken from the report itself. In either case FileInfo's
                            // name and description are then written back into the report.
                            if (FileInfo.IsEmpty())
                            {
                                FileInfo.FileCode = resultArg.Document.ReportInfo.ReportCode;
                                FileInfo.FileName = resultArg.Document.ReportInfo.ReportName;
                                FileInfo.FileDescription = resultArg.Document.ReportInfo.Description;
                                FileInfo.FolderCode = resultArg.Document.ReportInfo.FolderCode;
                            }
                            iCANVASDocument.ReportInfo.ReportName = FileInfo.FileName;
                            iCANVASDocument.ReportInfo.Description = FileInfo.FileDescription;
                        }

                        // Closed and nulled here so the finally block does not close the stream a
                        // second time.
                        arg.Stream.Close(); arg.Stream = null;
                        IsModified = false;

                        // Each successful server open leaves a timestamped backup of the received
                        // XML, unless a zero backup cycle has turned backups off.
                        BackupReport(resultArg.Document.ReportInfo.ReportName, resultArg.DocumentXML);
                    }
                    else
                    {
                        resultArg.Success = false;
                        resultArg.Message = arg.Message;
                    }
                    OnDocumentOpend(this, resultArg);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("OpenDocument()", ex);
                resultArg.Success = false;
                OnDocumentOpend(this, resultArg);
            }
            finally
            {
                // On failure the model is put back into a usable state: iCANVASDocument gets an
                // empty Document if it is null, and the model is told to refresh. IsModified ends
                // false whether or not the open succeeded.
                if (!arg.Success)
                {
                    if (iCANVASDocument == null) iCANVASDocument = new Document();
                    Document.NotifyOnModelUpdated(true);
                }
                resultArg = null;
                if (arg.Stream != null)
                {
                    arg.Stream.Close(); arg.Stream = null;
                }
                IsModified = false;
            }
        }
        public event EventHandler<DocumentOpenEventArgs> OnDocumentOpend;

        /// <summary>
        /// FileInfo is replaced before either branch runs, so later saves target the chosen
        /// location even if the open fails.
        /// </summary>
        public void OpenDocument(FileDialogResult result)
        {
            FileInfo = result;
            // File namespace: FileCode is a local path, read synchronously as UTF-8. Any other
            // namespace treats FileCode as a server report code and downloads it asynchronously
            // through OpenDocument(string).
            if (result.FolderNameSpace == enFolderNameSpace.File)
            {
                if (OnDocumentOpend != null)
                {
                    DocumentOpenEventArgs resultArg = new DocumentOpenEventArgs();
                    try
                    {
                        resultArg.setDocumentXML(File.ReadAllText(result.FileCode, UnicodeEncoding.UTF8));
                        // Unlike the server path, a message on its own does not fail the open;
                        // only a missing Document or a cleared Success does.
                        if (resultArg.Document == null || !resultArg.Success)
                        {
                            throw new Exception(resultArg.Message);
                        }

                        iCANVASDocument = resultArg.Document;
                        // Fields holding the literal text undefined are normalised: the code and
                        // folder become empty, and the name falls back to the selected file's
                        // name.
                        if (iCANVASDocument.ReportInfo.ReportCode == "undefined")
                        {
                            iCANVASDocument.ReportInfo.ReportCode = "";
                        }
                        if (iCANVASDocument.ReportInfo.FolderCode == "undefined")
                        {
                            iCANVASDocument.ReportInfo.FolderCode = "";
                        }
                        if (iCANVASDocument.ReportInfo.ReportName == "undefined")
                        {
                            iCANVASDocument.ReportInfo.ReportName = FileInfo.FileName;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The full exception text becomes the message, and OnDocumentOpend is
                        // still raised so listeners see the failure.
                        resultArg.Success = false;
                        resultArg.Message = ex.ToString();
                        LogManager.WriteLog("OpenDocument()", ex);
                    }
                    OnDocumentOpend(this, resultArg);
                }
				
                // Reset even after a failed parse, and whether or not anyone listens.
                IsModified = false;
            }
            else
            {
                OpenDocument(result.FileCode);
            }
        }
        #endregion

        public bool IsModified
        {
            get { return mIsModified; }
            // Every assignment raises OnDocumentModifyChanged, including assignments that leave
            // the value unchanged.
            set
            {
                mIsModified = value;
                if (OnDocumentModifyChanged != null)
                {
                    OnDocumentModifyChanged(this, new EventArgs());
                }
            }
        }
        bool mIsModified;

        public bool NewDocument()
        {
            if (IsModified)
            {
                MessageBoxResult result = MessageBoxEx.QuestionYesNoCancel("SAVE_CHANGE_MESSAGE", "SAVE_CHANGE_TITLE");
                if (result == MessageBoxResult.Yes)
                {
                    // A save that is cancelled, fails or is still running on the server path leaves
                    // the document modified, so the reset is skipped until the save has finished.
                    SaveDocument();
                    if (IsModified) return false;
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            // A fresh FileDialogResult replaces the previous location, so the next save does not
            // target the old file or report.
            FileInfo = new FileDialogResult();

            DocumentOpenEventArgs resultArg = new DocumentOpenEventArgs();

            // Both document representations are reset before OnDocumentNew is raised, so handlers
            // see the emptied model.
            iCANVASDocument.NewDocument();
            Document.NewDocument();

            if (OnDocumentNew != null)
            {
                OnDocumentNew(this, resultArg);
            }
            IsModified = false;
            // Returns whatever a handler set in Handled. With no OnDocumentNew subscriber this is
            // false, even though the reset has happened.
            return resultArg.Handled;
        }
        public event EventHandler<DocumentOpenEventArgs> OnDocumentNew;

        /// <summary>
        /// Return Value : CanClose
        /// </summary>
        /// <returns></returns>
        public bool ExitApplication()
        {
            // Yes starts a save and returns false, so this exit request does not close the
            // application. No skips saving and allows closing.
            if (IsModified)
            {
                MessageBoxResult result = MessageBoxEx.QuestionYesNoCancel("SAVE_CHANGE_MESSAGE", "SAVE_CHANGE_TITLE");
                if (result == MessageBoxResult.Yes)
                {
                    SaveDocument();
                    return false;
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }

            // Old backups are pruned only when closing is allowed.
            RemoveOldBackFiles();

            return true;
        }

        /// <summary>
        /// 화면 종료시(returnValue)
        /// </summary>
        /// <returns></returns>
        public bool CloseDocument()
        {
            if (IsModified)
            {
                MessageBoxResult result = MessageBoxEx.QuestionYesNoCancel("SAVE_CHANGE_MESSAGE", "SAVE_CHANGE_TITLE");
                if (result == MessageBoxResult.Yes)
                {
                    SaveDocument();
                    return false;
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            // Cleared first so the NewDocument call below does not prompt a second time. Its
            // result is ignored and true is returned.
            IsModified = false;
            NewDocument();
            return true;
        }

        #region ==== Save Document ====
        public void SaveDocument()
        {
            #region new document by server folder
            // A document for which FileInfo.IsEmpty() reports true gets a save dialog seeded with
            // the report's name and description, or Noname when it has no ReportInfo. A null
            // dialog result ends the save.
            if (FileInfo.IsEmpty())
            {
                DialogSetting.FolderNameSpace = (int)(enFolderNameSpace.Report | enFolderNameSpace.File | enFolderNameSpace.Private);
                if (iCANVASDocument.ReportInfo != null)
                {
                    DialogSetting.FileName = iCANVASDocument.ReportInfo.ReportName;
                    DialogSetting.FileDescription = iCANVASDocument.ReportInfo.Description;
                }
                else
                {
                    DialogSetting.FileName = "Noname";
                    DialogSetting.FileDescription = "";
                }

                FileDialogResult fileInfo = FileDialog.ShowSaveFileDialog("i-CANVAS 6 (*.mtsd)|*.mtsd");

                if (fileInfo != null)
                {
                    FileInfo = fileInfo;
                    FileInfo.FileCode = FileInfo.FileCode;
                    // A new ReportInfo replaces the old one, so only the fields set here carry
                    // over.
                    iCANVASDocument.ReportInfo = new ReportInfo();
                    iCANVASDocument.ReportInfo.ReportCode = fileInfo.FileCode;

                    // The check ignores case: a chosen name Sales.MTSD loses its last five
                    // characters and is stored as Sales.
                    if (fileInfo.FileName.ToLower().EndsWith(".mtsd"))
                    {
                        fileInfo.FileName = fileInfo.FileName.Substring(0, fileInfo.FileName.Length - 5);
                    }

                    iCANVASDocument.ReportInfo.ReportName = fileInfo.FileName;
                    iCANVASDocument.ReportInfo.FolderCode = fileInfo.FolderCode;
                    iCANVASDocument.ReportInfo.Description = fileInfo.FileDescription;
                    iCANVASDocument.ReportInfo.Writer = DialogSetting.UserCode;
                }
                else return;
            }
            #endregion

            string xml = "";
            // OnDocumentSaveBegin handlers run first, then OnDocumentSaveReady must put the
            // serialized XML into DocumentXML. With no Ready handler, or one that leaves
            // DocumentXML empty, the warning below is shown and nothing is written.
            if (OnDocumentSaveBegin != null)
            {
                //set version info to document
                DocumentOpenEventArgs resultArg = new DocumentOpenEventArgs();
                OnDocumentSaveBegin(this, resultArg);
            }

            if (OnDocumentSaveReady != null)
            {
                DocumentOpenEventArgs resultArg = new DocumentOpenEventArgs();
                OnDocumentSaveReady(this, resultArg);
                xml = resultArg.DocumentXML;
            }
            
            if (!string.IsNullOrEmpty(xml))
            {
                //Save
                if (FileInfo.FolderNameSpace == enFolderNameSpace.File)
                {
                    //File
                    //해당 위치에 MTSD (XML)로 저장
                    if (!FileInfo.FileCode.ToLower().EndsWith(".mtsd"))
                    {
                        File.WriteAllText(FileInfo.FileCode + ".mtsd", xml, new UTF8Encoding(false));
                    }
                    else
                    {
                        File.WriteAllText(FileInfo.FileCode, xml, new UTF8Encoding(false));
                    }

                    BackupReport(FileInfo.FileName, xml);

                    if (OnDocumentSaved != null)
                    {
                        DocumentOpenEventArgs resultArg = new DocumentOpenEventArgs();
                        // The saved XML is parsed again into a new Document that replaces
                        // iCANVASDocument only when OnDocumentSaved has subscribers; IsModified is
                        // cleared in either case.
                        resultArg.setDocumentXML(xml);

                        //invoke report to update document's id & name
                        iCANVASDocument = resultArg.Document;

                        OnDocumentSaved(this, resultArg);
                    }
                    IsModified = false;
                }
                else
                {
                    // Server save: the XML and the encrypted user code go out as form fields. The
                    // backup is written before the request, whatever its outcome, and IsModified
                    // stays set until SaveReport_CallBack records a success.
                    WebServiceClientArgs wsArg = new WebServiceClientArgs(SaveReport_CallBack);
                    wsArg.Success = true;
                    wsArg.FormData = new Dictionary<string, string>();
                    wsArg.FormData.Add("cname", "service.SaveReportMultipart");
                    wsArg.FormData.Add("action", "studio");
                    wsArg.FormData.Add("scheck", "false");
                    // SaveReport_CallBack reads the XML back from this inputxml entry.
                    wsArg.FormData.Add("inputxml", xml);
                    wsArg.FormData.Add("userId", Utility.getEncrypt(DialogSetting.UserCode));
                    BackupReport(FileInfo.FileName, xml);
                    mWebService.SaveReport(wsArg);
                }
            }
            else
            {
                MessageBoxEx.Warning("MSG_SAVE_DOCUMENT_EMPTY", "MSG_SAVE_FAIL_TITLE");
            }
        }

        void SaveReport_CallBack(WebServiceClientArgs arg)
        {
            try
            {
                // Nothing is processed without an OnDocumentSaved subscriber; in that case
                // IsModified stays set even after a successful save.
                if (OnDocumentSaved != null)
                {
                    DocumentOpenEventArgs resultArg = new DocumentOpenEventArgs();
                    if (arg.Success)
                    {
                        resultArg.Success = true;

                        // The response is parsed by stripping braces and quotes, then splitting on
                        // commas and colons. Example: {"retCode":"0","msg":"ok"} becomes
                        // retCode:0,msg:ok, the key retcode is matched case-insensitively, and the
                        // value 0 keeps Success true. Pairs that do not split into exactly two
                        // parts are skipped, and a response without retcode counts as success.
                        string response = arg.ResponseData.Replace("{", "").Replace("}", "").Replace("\"", "");

                        string[] temp = response.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string val in temp)
                        {
                            string[] kv = val.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            if (kv.Length == 2)
                            {
                                response = kv[0].ToLower().Trim();
                                if (response == "retcode")
                                {
                                    response = kv[1].Trim();
                                    // Any other return code ends the scan and is reported in
                                    // ErrCode.
                                    if (response != "0")
                                    {
                                        resultArg.Success = false;
                                        resultArg.ErrCode = response;
                                        break;
                                    }
                                }
                            }
                        }

                        if (resultArg.Success)
                        {
                            // The document is rebuilt from the XML that was sent, taken back from
                            // FormData, not from the response.
                            resultArg.setDocumentXML(arg.FormData["inputxml"]);

                            // invoke report to update document's id & name 
                            iCANVASDocument = resultArg.Document;
                            IsModified = false;
                        }
                    }
                    else
                    {
                        // A failed request gets the fixed error code SD_010000 and the web service
                        // message.
                        resultArg.ErrCode = "SD_010000";
                        resultArg.Success = false;
                        resultArg.Message = arg.Message;
                    }

                    OnDocumentSaved(this, resultArg);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those thrown by OnDocumentSaved handlers, are logged and
                // shown in an error dialog.
                LogManager.WriteLog("OnDocumentSaved()", ex);
                MessageBoxEx.Error("SD_010000", ex);
            }
        }
        public event EventHandler<DocumentOpenEventArgs> OnDocumentSaved;
        public event EventHandler<DocumentOpenEventArgs> OnDocumentSaveBegin;
        public event EventHandler<DocumentOpenEventArgs> OnDocumentSaveReady;
        #endregion

        /// <summary>
        /// Always shows the save-as dialog, seeded in the same way as SaveDocument's dialog. It
        /// then replaces FileInfo and ReportInfo and calls SaveDocument to write to the new
        /// location. A null result leaves everything unchanged.
        /// </summary>
        public void SaveAsDocument()
        {
            DialogSetting.FolderNameSpace = (int)(enFolderNameSpace.Report | enFolderNameSpace.File | enFolderNameSpace.Private);
            if (iCANVASDocument.ReportInfo != null)
            {
                DialogSetting.FileName = iCANVASDocument.ReportInfo.ReportName;
                DialogSetting.FileDescription = iCANVASDocument.ReportInfo.Description;
            }
            else
            {
                DialogSetting.FileName = "Noname";
                DialogSetting.FileDescription = "";
            }

            FileDialogResult fileInfo = FileDialog.ShowSaveAsFileDialog("i-CANVAS 6 (*.mtsd)|*.mtsd");

            if (fileInfo != null)
            {
                FileInfo = fileInfo;
                FileInfo.FileCode = FileInfo.FileCode;
                iCANVASDocument.ReportInfo = new ReportInfo();
                iCANVASDocument.ReportInfo.ReportCode = fileInfo.FileCode;


                // Same case-insensitive extension trimming as in SaveDocument, applied before the
                // name is stored.
                if (fileInfo.FileName.ToLower().EndsWith(".mtsd"))
                {
                    fileInfo.FileName = fileInfo.FileName.Substring(0, fileInfo.FileName.Length - 5);
                }

                iCANVASDocument.ReportInfo.ReportName = fileInfo.FileName;
                iCANVASDocument.ReportInfo.Description = fileInfo.FileDescription;
                iCANVASDocument.ReportInfo.FolderCode = fileInfo.FolderCode;
                iCANVASDocument.ReportInfo.Writer = DialogSetting.UserCode;
                SaveDocument();
            }
        }

        /// <summary>
        /// Backup is managed in iCANVAS Desinger Program(designer.exe.config)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="xml"></param>
        private void BackupReport(string name, string xml)
        {
            try
            {
                // A DefaultBackupCycle of 0 turns backups off; RemoveOldBackFiles uses the same
                // value as its age limit in days.
                if (ConfigManager.DefaultBackupCycle == 0) return;

                string path = string.Empty;
                // The default folder is IxriRia/iCANVAS/Backup under the Personal folder, created
                // level by level. A configured directory is used as given and is not created here,
                // so if it is missing the write fails and is logged.
                if (string.IsNullOrEmpty(ConfigManager.DefaultBackupDirectory))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "IxriRia");
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                    path = Path.Combine(path, "iCANVAS");
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                    path = Path.Combine(path, "Backup");
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                }
                else
                {
                    path = ConfigManager.DefaultBackupDirectory;
                }
                name = Utility.getValidateFileName(name);

                // Example: a name of Sales or Sales.mtsd becomes Sales_ plus a yyyyMMddHHmmss
                // stamp plus .mtsd. Backups made within the same second share a name, and the
                // later one overwrites the earlier.
                string suffix = "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                if (!name.ToLower().EndsWith(".mtsd"))
                {
                    name = name + suffix + ".mtsd";
                }
                else
                {
                    name = name.Substring(0, name.Length - 5);
                    name = name + suffix + ".mtsd";
                }

                path = Path.Combine(path, name);

                File.WriteAllText(path, xml, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                // Backup errors are only logged, so a failed backup never stops the open or save
                // that called it.
                LogManager.WriteLog("BackupReport", ex);
                return;
            }
        }
        /// <summary>
        /// Looks in the same folder that BackupReport uses but never creates it, and returns as
        /// soon as any level is missing.
        /// </summary>
        public void RemoveOldBackFiles()
        {
            try
            {
                string path = string.Empty;
                if (string.IsNullOrEmpty(ConfigManager.DefaultBackupDirectory))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "IxriRia");
                    if (!Directory.Exists(path)) { return; }
                    path = Path.Combine(path, "iCANVAS");
                    if (!Directory.Exists(path)) { return; }
                    path = Path.Combine(path, "Backup");
                    if (!Directory.Exists(path)) { return; }
                }
                else
                {
                    path = ConfigManager.DefaultBackupDirectory;
                    if (!Directory.Exists(path)) { return; }
                }

                int ageDay = -7;
                // The cutoff is DefaultBackupCycle days back: a cycle of 7 gives now minus 7 days,
                // and a cycle of 0 skips pruning.
                ageDay = ConfigManager.DefaultBackupCycle * -1;
                if (ageDay == 0) return;

                DateTime dt = DateTime.Now.AddDays(ageDay);
                FileInfo[] files = new DirectoryInfo(path).GetFiles();
                if (files != null)
                {
                    // Every file in the folder whose last write is older than the cutoff is
                    // deleted, not only .mtsd backups. A file that cannot be deleted is skipped
                    // silently.
                    for (int i = files.Length - 1; i >= 0; i--)
                    {
                        if (files[i].LastWriteTime < dt)
                        {
                            try
                            {
                                files[i].Delete();
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("RemoveOldBackFiles", ex);
                return;
            }
        }

        #region ==== iCANVAS API Conponents ====
        public APIDocument ClientAPI { get; set; }
        public APIDocumentServer ServerAPI { get; set; }
        public void OpenAPIDocument()
        {
            // The language code picks the pair of API files. ja or jp loads the _jp client file
            // with the English server file, kr or ko loads istudioapi.xml with serverapi_ko.xml,
            // and every other code uses the English pair.
            string server_api = "serverapi_en.xml";
            string client_api = "istudioapi_en.xml";
            switch (DialogSetting.LanguageCode)
            {
                case "ja":
                case "jp":
                    client_api = "istudioapi_jp.xml"; server_api = "serverapi_en.xml";
                    break;
                case "kr":
                case "ko":
                    client_api = "istudioapi.xml"; server_api = "serverapi_ko.xml";
                    break;
                case "ch":
                case "zh":
                case "vi":
                case "en":
                default:
                    client_api = "istudioapi_en.xml"; server_api = "serverapi_en.xml";
                    break;
            }

            // A ServiceURL of the form base/servlet/rest gives base/Common/ClientBin/API/.
            // ServiceURL must contain /servlet/; otherwise Substring gets a negative length and
            // throws.
            string url = DialogSetting.ServiceURL.Substring(0, DialogSetting.ServiceURL.IndexOf("/servlet/"))
                + "/Common/ClientBin/API/";
            string txt = null;

            // On a cache hit, the text is passed straight to the callback, synchronously, through
            // a hand-built success argument. A miss fetches the file asynchronously. The client
            // and server files are handled independently.
            txt = APIFileHelper.ReadAPIFromLocalFile(client_api);
            if (string.IsNullOrEmpty(txt))
            {
                mWebService.BeginPost(url + client_api, "", new WebServiceClientArgs(ClientAPILoad_CallBack));
            }
            else
            {
                WebServiceClientArgs a = new WebServiceClientArgs(null);
                a.Success = true;
                a.ResponseData = txt;
                ClientAPILoad_CallBack(a);
            }

            txt = APIFileHelper.ReadAPIFromLocalFile(server_api);
            if (string.IsNullOrEmpty(txt))
            {
                mWebService.BeginPost(url + server_api, "", new WebServiceClientArgs(ServerAPILoad_CallBack));
            }
            else
            {
                WebServiceClientArgs a = new WebServiceClientArgs(null);
                a.Success = true;
                a.ResponseData = txt;
                ServerAPILoad_CallBack(a);
            }
        }
        /// <summary>
        /// Failed requests are ignored and deserialization errors are only logged;
        /// ServerAPILoad_CallBack follows the same rules.
        /// </summary>
        private void ClientAPILoad_CallBack(WebServiceClientArgs arg)
        {
            try
            {
                if (arg.Success)
                {
                    ClientAPI.DeSerializeXML(arg.ResponseData);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Client API Load error()", ex);
            }
        }
        private void ServerAPILoad_CallBack(WebServiceClientArgs arg)
        {
            try
            {
                if (arg.Success)
                {
                    ServerAPI.DeSerializeXML(arg.ResponseData);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Server API Load error()", ex);
            }
        }

        public event EventHandler<EventArgs> OnClientAPILoaded;
        public event EventHandler<EventArgs> OnServerAPILoaded;

        /// <summary>
        /// Asks the report service for the list of log files; the result arrives through the
        /// callback in arg.
        /// </summary>
        public void ExecuteLogFileList(WebServiceClientArgs arg)
        {
            string url = DialogSetting.ReportServiceURL;
            mWebService.BeginPost(url, "_WORK_TYPE_=LOGVIEW&CMD_TYPE=0", arg);
        }
        /// <summary>
        /// The path and server are URL-encoded into the query, and the row limit comes from
        /// ConfigManager.DefaultMaxLogCount.
        /// </summary>
        public void ExecuteLogFileView(WebServiceClientArgs arg, string server, string path, int cnt = 2000)
        {
            cnt = ConfigManager.DefaultMaxLogCount;
            string url = DialogSetting.ReportServiceURL;
            string parameter = string.Format("_WORK_TYPE_=LOGVIEW&CMD_TYPE=1&FILE_PATH={0}&LIMIT_ROWS={1}&SVR={2}", Utility.getUrlEncode(path), cnt, Utility.getUrlEncode(server));
            mWebService.BeginPost(url, parameter, arg);
        }
        #endregion

        /// <summary>
        /// Raises OnCurrentConnectionChanged with the code string as sender and a SQL-type element
        /// whose key and value are both the code.
        /// </summary>
        public void UpdateCurrentConnectionCode(string code)
        {
            if (OnCurrentConnectionChanged != null)
            {
                OnCurrentConnectionChanged(code, new DocumentElementEventArgs(enNodeType.SQL, new KeyValueItem(code, code)));
            }
        }
        public event EventHandler<DocumentElementEventArgs> OnCurrentConnectionChanged;
        public event EventHandler<EventArgs> OnDocumentModifyChanged;
    }

    public class DocumentOpenEventArgs : EventArgs
    {
        public DocumentOpenEventArgs()
        {
            // Success starts true, so args that are never parsed report success unless a caller
            // clears the flag.
            Success = true;
        }
        /// <summary>
        /// Stores the raw text, then classifies it. Empty text fails with Bad Request(empty), and
        /// text starting with the five-character marker fails with the rest of the text as Message.
        /// Anything else is parsed into a new Document. Example: the marker followed by Not found
        /// gives Message Not found and leaves Document unset.
        /// </summary>
        public void setDocumentXML(string xml)
        {
            try
            {
                DocumentXML = xml;
                if (string.IsNullOrEmpty(xml))
                {
                    Success = false;
                    Message = "Bad Request(empty)";
                    return;
                }
                if (DocumentXML.StartsWith("<@e@>"))
                {
                    Success = false;
                    Message = xml.Substring(5, xml.Length - 5);
                }
                else
                {
                    Success = true;
                    Document = new Document();
                    Document.setDocumentXML(xml);
                }
            }
            catch (Exception ex)
            {
                // A parse exception marks failure and stores the full exception text. Document may
                // already be assigned at that point, so callers must check Success as well.
                Success = false;
                Message = ex.ToString();
            }
        }

        public Document Document { get; set; }

        public string DocumentXML { get; set; }

        public bool Success { get; set; }

        public string ErrCode { get; set; }

        public string Message { get; set; }

        public bool Handled { get; set; }
    }
}
