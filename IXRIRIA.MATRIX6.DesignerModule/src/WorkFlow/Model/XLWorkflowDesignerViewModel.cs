/*
 * Drives the Excel-oriented workflow designer. It registers designer metadata, fills the toolbox
 * and handles the new, open, save-as, run and flow-diagram commands. A chosen file is either a
 * local path, which is loaded or saved directly, or a server file code, which is downloaded or
 * uploaded through a connection built from the model's property settings. Open and save-as first
 * copy the same property values into the shared DialogSetting before showing a file dialog. Run
 * and the flow diagram both flush the designer first, so the XAML text they parse includes the
 * current edits.
 */
using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Statements;
using System.Activities.XamlIntegration;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xaml;
using Newtonsoft.Json;
using System.Activities.Core.Presentation;
using System.Activities.Presentation;
using System.Activities.Presentation.Services;
using System.Activities.Presentation.Toolbox;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
using IXRIRIA.MATRIX6.WorkFlowCore.Model;
using iCANVAS.Dialog;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.Core;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model
{
    /// <summary>
    /// _wd, FileName, Save, XAML, Owner and the LoadWorkflow methods are not declared here and come
    /// from the base class.
    /// </summary>
    public class XLWorkflowDesignerViewModel : FlowDesignerViewModelBase
    {
        /// <summary>
        /// Supplies the property settings, the runtime arguments for runs, the XAPI object used by
        /// save-as and the view model that shows error messages.
        /// </summary>
        private XLWorkFlowModel _wfmodel;
        public MatrixProperty Property
        {
            get
            {
                return _wfmodel.Property;
            }
        }

        /// <summary>
        /// Set by the constructor and passed to every file dialog this class opens, so only .mwf
        /// files are offered.
        /// </summary>
        private string _fileFilter = "";
        public XLWorkflowDesignerViewModel(XLWorkFlowModel wfmodel)
            : base()
        {
            // Produces "i-MATRIX WorkFlow File(*.mwf)|*.mwf", the description|pattern form that
            // file dialogs expect.
            this._fileFilter = string.Format("i-MATRIX WorkFlow File(*{0})|*{0}", ".mwf");

            this._wfmodel = wfmodel;
            // The built-in activity designers and the matrix activity metadata are registered
            // here, before any workflow is loaded into the designer, so those activities show with
            // their registered designers.
            var context = new DesignerMetadata();
            context.Register();

            MatrixActivityMetaData.RegisterAll();

            LoadToolboxIconsForBuiltInActivities();
        }

        public override void CreateToolbox(ToolboxControl toolboxControl)
        {
            // Adds one Activity category with the standard entries, plus a Module entry when the
            // model uses the MTX service.
            var coll = toolboxControl.Categories;

            //1. Activity 카테고리에 표준 액티비티를 추가한다.
            var availableActivities = new ToolboxCategory(LanguageManager.CategoryActivity);
            // Each wrapper pairs an activity type with a localized display name, and the category
            // lists the entries in the order they are added.
            availableActivities.Add(new ToolboxItemWrapper(typeof(XLIf), LanguageManager.ActIf));
            availableActivities.Add(new ToolboxItemWrapper(typeof(Sequence), LanguageManager.ActiSequence));
            availableActivities.Add(new ToolboxItemWrapper(typeof(RefreshData), LanguageManager.ActRefreshData));
            availableActivities.Add(new ToolboxItemWrapper(typeof(XLSheetActivate), LanguageManager.ActSheetActivate));
            availableActivities.Add(new ToolboxItemWrapper(typeof(ReportOpen), LanguageManager.ActReportOpen));
            availableActivities.Add(new ToolboxItemWrapper(typeof(XLClear), LanguageManager.ActClear));
            availableActivities.Add(new ToolboxItemWrapper(typeof(XLCopyPaste), LanguageManager.ActCopyPaste));
            availableActivities.Add(new ToolboxItemWrapper(typeof(XLHideRowCol), LanguageManager.ActHideRowCol));
            availableActivities.Add(new ToolboxItemWrapper(typeof(ShowCondition), LanguageManager.ActShowHideCondition));
            availableActivities.Add(new ToolboxItemWrapper(typeof(ControlProperty), LanguageManager.ActControlProperty));
            availableActivities.Add(new ToolboxItemWrapper(typeof(WorkFlow.Activities.MessageBox), LanguageManager.ActMessageBox));
            availableActivities.Add(new ToolboxItemWrapper(typeof(CallMacro), LanguageManager.ActCallMacro));
            availableActivities.Add(new ToolboxItemWrapper(typeof(XLSaveData), LanguageManager.ActSaveData));


            coll.Add(availableActivities);

            //2. MTXService 사용함에 따라서 Module Activity 를 추가 
            if (this._wfmodel.Property.UseMTXService)
            {
                // Categories[0] is the control's first category. It is the Activity category added
                // above only when the control had no categories before this call.
                toolboxControl.Categories[0].Tools.Add(new ToolboxItemWrapper(typeof(Module), "Module"));
            }
        }

        /// <summary>
        /// After the new-file dialog has loaded a workflow, gives the first activity found the
        /// default flow name, both as its DisplayName and as its parent's Name.
        /// </summary>
        public override void ExecuteNew(object obj)
        {
            try
            {
                if (ShowOpenDialog(isNew: true) == true)
                {
                    ModelService ms = _wd.Context.Services.GetService<ModelService>();
                    // Find walks the model tree from the root and yields items assignable to
                    // Activity. ElementAt(0) throws if there are none, and the catch below only
                    // logs that.
                    var foundedModelItems = ms.Find(ms.Root, typeof(System.Activities.Activity));
                    var modelItem = foundedModelItems.ElementAt(0);
                    modelItem.Properties["DisplayName"].SetValue(DefaultFlowName);
                    // The parent item holds the root activity, and its Name property carries the
                    // flow name. A missing parent or Name property throws, and the error is only
                    // logged.
                    modelItem.Parent.Properties["Name"].SetValue(DefaultFlowName);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, ex.ToString());
            }
        }

        public override void ExecuteRun(object obj)
        {
            try
            {
                // Flush writes pending designer edits into Text. Without it, the run would use the
                // XAML as of the last flush.
                _wd.Flush();

                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(this._wd.Text));
                // The XAML text is turned into an executable activity. WorkflowInvoker then runs
                // it synchronously on the calling thread with the model's arguments, so this
                // method returns only after the workflow finishes.
                var activity = ActivityXamlServices.Load(ms);
                Dictionary<string, object> args = _wfmodel.GetRuntimeArgs();
                // Exceptions thrown by the workflow are caught and only logged.
                WorkflowInvoker.Invoke(activity, args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, ex.ToString());
            }
        }

        /// <summary>
        /// Asks for a target with the save-as dialog. A local path is saved through Save, with .mwf
        /// appended when it is missing. A server file code is saved in two steps, a file upload and
        /// then a repository DML, and the connection's ExecuteCompleted handler chains them by
        /// request tag.
        /// </summary>
        public override void ExecuteSaveAs(object obj)
        {
            try
            {
                // DeptPath changes only when OrgPath has a value, so an empty OrgPath keeps
                // whatever value DeptPath already holds.
                if (!string.IsNullOrEmpty(Property.OrgPath))
                    DialogSetting.DeptPath = Property.OrgPath;

                DialogSetting.UserCode = Property.UserCode;
                DialogSetting.FolderNameSpace = Property.FolderNameSpace;
                DialogSetting.LanguageCode = Property.LanguageCode;
                DialogSetting.LanguageIndex = Property.LanguageIndex;
                DialogSetting.RepositoryDbType = (ZENRELIO.Core.enDBType)Property.RepositoryDBType;
                DialogSetting.ServiceURL = Property.ServerURL;
                DialogSetting.DefaultFont = Property.DefaultFont;
                DialogSetting.MaxFilterItemCount = 5000;
                DialogSetting.Filter = _fileFilter;
                // Pre-fills the dialog with the current file name, without its folder or
                // extension.
                DialogSetting.FileName = System.IO.Path.GetFileNameWithoutExtension(FileName);

                if (!string.IsNullOrEmpty(Property.UserRoll))
                {
                    // UserRoll is a semicolon-separated list, so "A;B" adds roles A and B.
                    string[] items = Property.UserRoll.Split(new char[] { ';' });
                    foreach (string item in items)
                        DialogSetting.AddUserRole(item);
                }


                FileDialogResult result = null;
                result = FileDialog.ShowSaveAsFileDialog(_fileFilter);

                if (result != null)
                {
                    if (BookModel.IsLocalFile(result.FileCode))
                    {
                        this.FileName = result.FileCode;

                        // IndexOf <= 0 treats both a missing ".mwf" and a name that starts with it
                        // as lacking the extension. "C:\a\flow" becomes "C:\a\flow.mwf", while
                        // "x.mwf.bak" is kept as is.
                        if (this.FileName.IndexOf(".mwf") <= 0)
                            this.FileName = string.Format("{0}{1}", result.FileCode, ".mwf");

                        Save();
                    }
                    else
                    {
                        // The XAML is written into memory and the stream is rewound to position 0
                        // so the upload reads it from the start. Its length is captured for the
                        // repository record.
                        MemoryStream ms = new MemoryStream();
                        StreamWriter writer = new StreamWriter(ms);
                        writer.Write(XAML);
                        writer.Flush();
                        ms.Position = 0;
                        long fileLength = ms.Length;

                        // The server file name is the file code with .mwf appended, with no check
                        // for an existing extension.
                        string serverfileName = string.Format("{0}{1}", result.FileCode, ".mwf");

                        DataSourceBase conn = Property.GetConnection("");
                        FileUploadTag uploadtag = new FileUploadTag();

                        // The handler is attached before UploadFile is called. The tag sent with
                        // each request, "upload" or "dml", tells the handler which step has
                        // completed.
                        conn.ExecuteCompleted += (s, e) =>
                        {
                            try
                            {
                                if (e.Tag.ToString() == "upload")
                                {
                                    if (e.Status.Code != 0)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, string.Format("Upload fail Message : {0}", e.Status.ErrorMessage));
                                        // This call sits inside the handler's try block, so
                                        // anything it throws is logged by the catch below and
                                        // shown in a message box.
                                        ExceptionHelper.RaiseException(LanguageManager.SaveError, e.Status.ErrorMessage);
                                    }
                                    else
                                    {
                                        uploadtag.UserCode = Property.UserCode;
                                        uploadtag.ReportCode = result.FileCode;
                                        uploadtag.ReportName = Property.GetBookNameWithoutExtention(System.IO.Path.GetFileNameWithoutExtension(result.FileName));
                                        uploadtag.SaveReportName = serverfileName;
                                        uploadtag.ReportDesc = result.FileDescription;
                                        // The module code is stored with its single quotes
                                        // included, giving 'MF'.
                                        uploadtag.ModuleCode = string.Format("'{0}'", "MF");
                                        uploadtag.FileSize = fileLength;
                                        uploadtag.FolderCode = result.FolderCode;

                                        // Calls IsExistRecord by reflection on the model's XAPI
                                        // object, passing the MTXRPTY table and a lookup query for
                                        // the file code. A true result sets IsUpdate, which
                                        // GetReportSaveSQL then reads from the tag. A result that
                                        // is not a bool makes the cast throw into the catch.
                                        bool isexist = (bool)InvokeHelper.InvokeMethod(this._wfmodel.XAPI, "IsExistRecord", new object[] { "MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(result.FileCode) });

                                        if (isexist)
                                        {
                                            uploadtag.IsUpdate = true;
                                        }

                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.INFO, string.Format("=====> IsExistRecord Return : {0}", uploadtag.IsUpdate));
                                        // Starts the second step. Its completion comes back to
                                        // this same handler with the "dml" tag.
                                        conn.ExecuteDML("MTXRPTY", ReservedSQLHelper.GetReportSaveSQL((ZENRELIO.Core.enDBType)Property.RepositoryDBType, uploadtag), "dml");
                                    }
                                }
                                else if (e.Tag.ToString() == "dml")
                                {
                                    if (e.Status.Code != 0)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, string.Format("Upload DML fail Message : {0}", e.Status.ErrorMessage));
                                        ExceptionHelper.RaiseException(LanguageManager.SaveError, e.Status.ErrorMessage);
                                    }
                                }
                            }
                            catch(Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, string.Format("Upload fail {0} {1} {2}", ex.Message, ex.Source, ex.ToString()));
                                this._wfmodel.ViewModel.ShowMessageBox(LanguageManager.SaveError, ex.ToString(),(int)System.Windows.Forms.MessageBoxButtons.OK);
                            }
                        };

                        // The upload's outcome is reported through ExecuteCompleted, not through
                        // this call, so upload and DML failures surface only inside the handler.
                        conn.UploadFile(result.FolderCode, serverfileName, ms, "upload");
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, ex.ToString());
            }
        }

        public override void ExecuteSave(object obj)
        {
            base.ExecuteSave(obj);
        }


        /// <summary>
        /// The dialog's boolean result is ignored here.
        /// </summary>
        public override void ExecuteOpen(object obj)
        {
            ShowOpenDialog();
        }

        public override void ExecuteShowFlowDiagram(object obj)
        {
            try
            {
                this._wd.Flush();
                // Flushes the designer and rebuilds an activity builder from the current XAML
                // text, so the diagram reflects unsaved edits.
                var builder = ActibityBuilderEx.DeSerialize(this._wd.Text);

                // Owner is cast to ActionEvent, so any other owner type throws
                // InvalidCastException and the catch logs it. A null owner fails on the next line
                // instead.
                ActionEvent ae = (ActionEvent)this.Owner;
                // Stores the rebuilt builder on the owning event, so the event holds the edited
                // flow.
                ae.Builder = builder;

                FlowDiagram dg = new FlowDiagram(Property.BaseURL, XLWorkFlowModel.CurrentActionPlanModel, builder);
                dg.Title = string.Format("{0} - FlowDiagram", XLWorkFlowModel.CurrentInstance.Book.Name);
                dg.Owner = XLWorkFlowModel.MainWindow;
                dg.Width = 700;
                dg.Height = 800;
                // ShowDialog is modal and blocks until the diagram window is closed.
                dg.ShowDialog();

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, ex.ToString());
            }
        }

        /// <summary>
        /// Returns true once a loader has been called for the chosen file, and false when the
        /// dialog is cancelled or anything throws.
        /// </summary>
        private bool ShowOpenDialog(bool isNew = false)
        {
            bool returnValue = false;
            try
            {
                // Declared before the lambda so the handler can capture it. It is assigned below,
                // before the download starts.
                AutoResetEvent evt = null;
                if (!string.IsNullOrEmpty(Property.OrgPath))
                    DialogSetting.DeptPath = Property.OrgPath;

                DialogSetting.UserCode = Property.UserCode;
                DialogSetting.FolderNameSpace = Property.FolderNameSpace;
                DialogSetting.LanguageCode = Property.LanguageCode;
                DialogSetting.LanguageIndex = Property.LanguageIndex;
                DialogSetting.RepositoryDbType = (ZENRELIO.Core.enDBType)Property.RepositoryDBType;
                DialogSetting.ServiceURL = Property.ServerURL;
                DialogSetting.DefaultFont = Property.DefaultFont;
                DialogSetting.MaxFilterItemCount = 5000;
                DialogSetting.Filter = _fileFilter;

                if (!string.IsNullOrEmpty(Property.UserRoll))
                {
                    string[] items = Property.UserRoll.Split(new char[] { ';' });
                    foreach (string item in items)
                        DialogSetting.AddUserRole(item);
                }


                FileDialogResult result = null;
                // The new-file dialog is given a 600 by 400 size and a localized title.
                if (isNew)
                    result = FileDialog.ShowNewFileDialog(_fileFilter, 600d, 400d, true, LanguageManager.lblDSNew);
                else
                    result = FileDialog.ShowOpenFileDialog(_fileFilter);

                if (result != null)
                {
                    string filecode = result.FileCode;

                    if (BookModel.IsLocalFile(result.FileCode))
                    {
                        this.LoadWorkflow(filecode);
                        returnValue = true;
                    }
                    else
                    {
                        DataSourceBase conn = Property.GetConnection("");
                        MemoryStream stm = new MemoryStream();
                        string xmlText = "";

                        // On success the handler rewinds the downloaded stream and reads it as
                        // text. On failure it only logs, and xmlText stays empty.
                        conn.ExecuteCompleted += (s, e) =>
                        {
                            if (e.Status.Code != 0)
                            {
                                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.FATAL, e.Status.ErrorMessage);
                            }
                            else
                            {
                                stm.Position = 0;
                                StreamReader sr = new StreamReader(stm);
                                xmlText = sr.ReadToEnd();
                            }

                            // Set is called on both success and failure, so once the handler runs,
                            // WaitOne below is released.
                            evt.Set();
                        };

                        // Created before DownloadFile because the handler may fire before this
                        // method reaches WaitOne. An AutoResetEvent keeps the signal until WaitOne
                        // consumes it.
                        evt = new AutoResetEvent(false);
                        conn.DownloadFile(Property.GetDownoadURLEx(result.FileCode, "", enLogType.FormDesigner, "", ""), stm, null);

                        // Blocks with no timeout until the handler signals, which makes the
                        // download synchronous for this method.
                        evt.WaitOne();


                        // xmlText is read only after the wait, so it holds whatever the handler
                        // assigned. After a failed download it is still the empty string.
                        this.LoadWorkflowXML(xmlText);
                        returnValue = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown to the user in a message box rather than logged, and the
                // method returns false.
                System.Windows.MessageBox.Show(ex.Message);
            }

            return returnValue;
        }
    }
}
