/*
 * Hosts the report designer web page in a WPF WebBrowser and relays work between that page and a
 * DesignerModel. On first load it logs in through a web service client and navigates to an SSO URL
 * built from the returned token. The page then calls back through ScriptDesigner.InitComplete,
 * which records the script function name that every later InvokeScript call goes through, with the
 * command name as the first argument. Model events drive the page: a document opened before the
 * page is ready is held and replayed on init, a new document reloads the designer page, and
 * save-ready pushes the model into the editor and reads back the save XML. The page in turn calls
 * ScriptDesigner for menu actions, modification flags and metadata refreshes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

using iCanvasDesigner.Models;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using iCANVAS.Dialog;
using iCANVAS.Localization;

namespace iCanvasDesigner.Component.Views
{
    public partial class DesignerContent : UserControl
    {
        /// <summary>
        /// Created on first load, and only when a context URL is configured; it performs the
        /// browser login that yields the SSO token.
        /// </summary>
        private iCANVAS.Module.WebService.WebServiceClient mClient;

        /// <summary>
        /// Name of the page's single dispatch function, supplied by the page in
        /// WebPageInitCompleted. Every InvokeScript call passes it, with a command name such as
        /// "LoadDocument" as the first script argument.
        /// </summary>
        private string WEB_METHOD_NAME;
        private DesignerModel mModel;
        /// <summary>
        /// Holds a successful open that arrived before the page was ready, so WebPageInitCompleted
        /// can replay it; cleared when a new document is started.
        /// </summary>
        private DocumentOpenEventArgs mReservedOpenParam;
        /// <summary>
        /// Set once the page reports its init; most public script callers below return early while
        /// it is false.
        /// </summary>
        private bool mPageLoadCompleted = false;

        public DesignerContent()
        {
            InitializeComponent();
            FBrowser.Loaded += new RoutedEventHandler(FBrowser_Loaded);
            FBrowser.PreviewKeyDown += new KeyEventHandler(FBrowser_PreviewKeyDown);
        }

        /// <summary>
        /// Intercepts Ctrl+S, Ctrl+N and Ctrl+O before the browser sees them and routes them to the
        /// model; marking the event handled keeps the web page from also acting on the keys. The
        /// modifier test only requires Control to be down, so Ctrl+Shift+S also saves.
        /// </summary>
        private void FBrowser_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                switch (e.Key)
                {
                    case Key.S:
                        Model.SaveDocument();
                        e.Handled = true;
                        break;

                    case Key.N:
                        Model.NewDocument();
                        e.Handled = true;
                        break;

                    case Key.O:
                        Model.OpenDocument();
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Asks the page to select a control by form name and control name; script errors are
        /// swallowed, so a failed selection has no visible effect.
        /// </summary>
        public void ControlSelect(string formName, string ctlName)
        {
            try
            {
                FBrowser.InvokeScript(WEB_METHOD_NAME, "ControlSelect"
                    , formName, ctlName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Model
        /// </summary>
        public DesignerModel Model
        {
            get
            {
                return this.mModel;
            }
            // Detaches the three handlers from the previous model before attaching them to the new
            // one, so a replaced model no longer drives this view; assigning null just clears the
            // link.
            set
            {
                if (this.mModel != null)
                {
                    this.mModel.OnDocumentOpend -= mModel_OnDocumentOpend;
                    this.mModel.OnDocumentNew -= mModel_OnDocumentNew;
                    this.mModel.OnDocumentSaveReady -= mModel_OnDocumentSaveReady;
                }
                this.mModel = value;
                if (this.mModel != null)
                {
                    this.mModel.OnDocumentOpend += mModel_OnDocumentOpend;
                    this.mModel.OnDocumentNew += mModel_OnDocumentNew;
                    this.mModel.OnDocumentSaveReady += mModel_OnDocumentSaveReady;
                }
            }
        }

        /// <summary>
        /// Document 저장 전 처리기
        /// </summary>
        private void mModel_OnDocumentSaveReady(object sender, DocumentOpenEventArgs e)
        {
            // The model is written into the editor first, so the save XML produced next reflects
            // edits made on the desktop side.
            WriteEditorXML();

            // A null result (page not loaded or script error) is passed on in DocumentXML to
            // whoever raised the event.
            e.DocumentXML = getReportSaveXML(Model.iCANVASDocument.ReportInfo.FolderCode
                , Model.iCANVASDocument.ReportInfo.ReportCode, Model.iCANVASDocument.ReportInfo.ReportName, Model.iCANVASDocument.ReportInfo.Description
                , DialogSetting.UserCode);
        }

        private string getDesignerURL()
        {
            return DialogSetting.getContextURL() + "/iStudio/DESIGNER_VIEW.jsp";
        }

        /// <summary>
        /// Failed opens only show an error. Successful ones wait in mReservedOpenParam if the page
        /// has not yet initialised, otherwise they load at once.
        /// </summary>
        private void mModel_OnDocumentOpend(object sender, DocumentOpenEventArgs e)
        {
            if (!e.Success)
            {
                MessageBoxEx.Error("WD_020101", e.Message);
                return;
            }

            if (!mPageLoadCompleted)
            {
                mReservedOpenParam = e;
                return;
            }

            OpenDocument(e.DocumentXML);
        }

        #region  script 이벤트

        private bool _loaded = false;

        /// <summary>
        /// WPF raises Loaded each time the control joins the visual tree, so the guard makes the
        /// scripting bridge and the login run only once.
        /// </summary>
        private void FBrowser_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded)
            {
                return;
            }
            _loaded = true;
            // The scripting object is set before any navigation so the page can call InitComplete;
            // WebBrowser requires this object to be COM-visible, hence the attribute on
            // ScriptDesigner.
            FBrowser.ObjectForScripting = new ScriptDesigner(this);

            string url = DialogSetting.getContextURL();

            // Without a context URL nothing is navigated and the page never initialises.
            if (!string.IsNullOrEmpty(url))
            {
                // The login is made against the designer page URL rather than the bare context
                // URL.
                url = this.getDesignerURL();

                mClient = new iCANVAS.Module.WebService.WebServiceClient();
                mClient.LoginBrowser(new iCANVAS.Module.WebService.WebServiceClientArgs(Login_CallBack), url);
            }
        }

        private void Login_CallBack(iCANVAS.Module.WebService.WebServiceClientArgs arg)
        {
            // On failure the browser stays where it is. On success the response data is
            // URL-encoded into the token query parameter of the SSO servlet URL, which the browser
            // then opens.
            if (arg.Success)
            {
                string urlPath = DialogSetting.getContextURL() + "/servlet/SimpleSSO.maf?token=" + iCANVAS.Common.Utility.getUrlEncode(arg.ResponseData);
                FBrowser.Navigate(new Uri(urlPath));
            }
        }

        #endregion

        //Model.OnDocumentNew 이벤트 처리기
        private void mModel_OnDocumentNew(object sender, DocumentOpenEventArgs e)
        {
            // Clears a pending open so the reloaded page does not replay an older document when it
            // initialises.
            mReservedOpenParam = null;
            string url = getDesignerURL();
            // Navigates straight to the designer page, without the SSO step used on first load.
            FBrowser.Navigate(new Uri(url));
        }

        #region  Script Caller

        /// <summary>
        /// iCANVAS designer 페이지 초기화 때 호출됨
        /// </summary>
        /// <param name="method"></param>
        public void WebPageInitCompleted(string method)
        {
            // Reached through ScriptDesigner.InitComplete. It stores the dispatch function name
            // first, because the replayed OpenDocument below already needs it.
            this.mPageLoadCompleted = true;
            WEB_METHOD_NAME = method;
            if (mReservedOpenParam != null)
            {
                OpenDocument(mReservedOpenParam.DocumentXML);
            }
        }

        /// <summary>
        /// New Report
        /// </summary>
        public void NewDocument()
        {
            if (!mPageLoadCompleted)
                return;

            // Unlike OpenDocument, script errors here are not caught.
            FBrowser.InvokeScript(WEB_METHOD_NAME, "NewReport");
        }

        /// <summary>
        /// Load Report
        /// </summary>
        public void OpenDocument(string xml)
        {
            try
            {
                // After loading, the editor's XML is read back so the model is rebuilt from what
                // the editor actually holds. A failure in either call is shown as one error naming
                // both APIs. Unlike NewDocument, there is no mPageLoadCompleted check here; inside
                // this class it only runs after the page has reported itself ready.
                FBrowser.InvokeScript(WEB_METHOD_NAME, "LoadDocument", xml);

                string result = iCANVAS.Common.Utility.ToString(FBrowser.InvokeScript(WEB_METHOD_NAME, "ReadEditorXML"), "");
                mModel.Document.DeSerialization(result);
                // Passes true, where ReadEditorXML passes false after the same deserialisation.
                mModel.Document.NotifyOnModelUpdated(true);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Error("WD_030101", "API:(LoadDocument, ReadEditorXML)\n\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Read Model
        /// </summary>
        public void ReadEditorXML()
        {
            try
            {
                // Triggered by the page through ScriptDesigner.OnMetaUpdate; an empty string is
                // the fallback given to Utility.ToString for the script result.
                string result = iCANVAS.Common.Utility.ToString(FBrowser.InvokeScript(WEB_METHOD_NAME, "ReadEditorXML"), "");
                mModel.Document.DeSerialization(result);
                mModel.Document.NotifyOnModelUpdated(false);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Error("WD_030101", "API:(LoadDocument, ReadEditorXML)\n\n" + ex.ToString());
            }
        }

        public void WriteEditorXML()
        {
            try
            {
                // Serialises the whole model document and hands it to the editor; run before
                // saving so both sides agree.
                string xml = mModel.Document.Serialization();
                FBrowser.InvokeScript(WEB_METHOD_NAME, "WriteEditorXML", xml);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Error("WD_030101", "API:(WriteEditorXML)\n\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Set ViewerMode
        /// </summary>
        public void SetViewerMode(enViewerMode mode)
        {
            try
            {
                // Sends the mode's name, e.g. Preview becomes "Preview"; an int cast outside the
                // enum yields a null name.
                FBrowser.InvokeScript(WEB_METHOD_NAME, "SetViewerMode", Enum.GetName(mode.GetType(), mode));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 리포트를 저장한다.
        /// </summary>
        /// <param name="folderCode"></param>
        /// <param name="reportCode"></param>
        /// <param name="reportName"></param>
        /// <param name="description"></param>
        /// <param name="userCode"></param>
        /// <returns> Save XML </returns>
        public string getReportSaveXML(string folderCode, string reportCode, string reportName, string description
            , string userCode)
        {
            // Returns null instead of throwing when the page is not ready or the script fails; the
            // failure is only logged.
            if (!mPageLoadCompleted)
                return null;

            try
            {
                return iCANVAS.Common.Utility.ToString(
                    FBrowser.InvokeScript(WEB_METHOD_NAME, "getReportSaveXML", folderCode, reportCode
                    , reportName, description, userCode)
                    , "");
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("getReportSaveXML", ex);
                return null;
            }
        }

        public void setReportSaveXML(string xml)
        {
            if (!mPageLoadCompleted)
                return;

            // Uses the same LoadDocument command as OpenDocument but does not read the model back.
            FBrowser.InvokeScript(WEB_METHOD_NAME, "LoadDocument", xml);
        }

        public void ModeChange(int mode)
        {
            if (!mPageLoadCompleted)
                return;

            // Passes the raw integer to the page's ViewMode command, unlike SetViewerMode, which
            // sends an enum name to SetViewerMode.
            FBrowser.InvokeScript(WEB_METHOD_NAME, "ViewMode", mode);
        }
        /// <summary>
        /// 문서 Refresh
        /// </summary>
        public void doRefresh()
        {
            if (!mPageLoadCompleted)
                return;
            FBrowser.InvokeScript(WEB_METHOD_NAME, "doRefresh");
        }
        #endregion

        /// <summary>
        /// enViewerMode
        /// </summary>
        public enum enViewerMode : int
        {
            /// <summary>
            /// Values run Edit 0, Preview 1, View 2, New 3; only the names reach the page through
            /// SetViewerMode.
            /// </summary>
            Edit = 0,
            Preview,
            View
            , New
        }
    }

    /// <summary>
    /// Exposed to page script through ObjectForScripting; each public method is a callback the page
    /// can invoke, forwarding to the view or its model.
    /// </summary>
    [ComVisible(true)]
    public class ScriptDesigner
    {
        private DesignerContent mView;

        public ScriptDesigner(DesignerContent view)
        {
            mView = view;
        }

        public void InitComplete(string method)
        {
            // The page passes the name of its dispatch function, which the view then uses for all
            // its script calls.
            mView.WebPageInitCompleted(method);
        }

        public void OnNewReport()
        {
            mView.Model.NewDocument();
        }

        public void OnOpenReport()
        {
            mView.Model.OpenDocument();
        }

        public void OnSaveReport()
        {
            mView.Model.SaveDocument();
        }

        public void OnSaveAsReport()
        {
            mView.Model.SaveAsDocument();
        }

        public void OnModified()
        {
            // Only sets the model's flag; no editor data is read here.
            mView.Model.IsModified = true;
        }

        public void OnMetaUpdate()
        {
            // Pulls the editor's current XML into the model.
            mView.ReadEditorXML();
        }
    }
}
