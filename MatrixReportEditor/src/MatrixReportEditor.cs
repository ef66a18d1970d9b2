/*
 * ReportTabView is a tab control that shows one editor tab per document node: client script,
 * server script, SQL data source or log file. Opening a node whose type and key already have a tab
 * reselects that tab instead of adding a second one. SetAPIDocument must run first, because it
 * stores the client and server API documents and the model, clears all tabs, subscribes to the
 * model's create and delete events and opens the client script tab. Each editor's find, save,
 * status, reload and connection events are passed on through this control's own events.
 * SQLExecuteTabInfo and SaveReportEventArgs are small value holders.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using ActiproSoftware.SyntaxEditor;
using System.Drawing;

namespace MatrixReportEditor
{
    /// <summary>
    /// Holds a connection code, SQL text and a validation flag, with an optional original error
    /// text.
    /// </summary>
    public class SQLExecuteTabInfo
    {
        private string __SQL;
        public string SQL
        {
            get { return __SQL; }
            set { __SQL = value; }
        }
        private string __ConnectionCode;
        public string ConnectionCode
        {
            get { return __ConnectionCode; }
            set { __ConnectionCode = value; }
        }
        private string __OriginalError;
        public string OriginalError
        {
            get { return __OriginalError; }
            set { __OriginalError = value; }
        }
        /// <summary>
        /// Starts false, but both constructors assign it.
        /// </summary>
        private bool __IsValidateCheck = false;
        public SQLExecuteTabInfo(string conn, string sql, bool isValidate)
        {
            ConnectionCode = conn;
            SQL = sql;
            IsValidateCheck = isValidate;

        }
        /// <summary>
        /// This overload always sets IsValidateCheck to true and also records the original error
        /// text.
        /// </summary>
        public SQLExecuteTabInfo(string conn, string sql, string originError)
        {
            ConnectionCode = conn;
            SQL = sql;
            IsValidateCheck = true;
            OriginalError = originError;
        }
        public bool IsValidateCheck
        {
            get { return __IsValidateCheck; }
            set { __IsValidateCheck = value; }
        }
    }
    public class ReportTabView : TabControl
    {
        /// <summary>
        /// Indexes into the tab control's image list, chosen by node type when a tab is created.
        /// </summary>
        const int IMG_JSCRIPT = 0;
        const int IMG_FOLDER = 1;
        const int IMG_FOLDER_OPEN = 2;
        const int IMG_BIZ_SCRIPT = 3;
        const int IMG_BIZ_SQL = 4;
        const int IMG_LOG_FILE = 6;
        /// <summary>
        /// The API documents and model are set by SetAPIDocument, and every editor created later is
        /// bound to them.
        /// </summary>
        private APIDocument mServerAPI;
        private DocumentModel mDocumentModel;
        private APIDocument mClientAPI;
        /// <summary>
        /// Refers to the client script editor created most recently, so addControlEvent acts on
        /// that one only; it is replaced whenever a new client script tab is built.
        /// </summary>
        private JScriptView jScriptEditor;
        public ReportTabView()
        {
            // On a right click, the tab under the pointer is selected first, so any action that
            // follows applies to the clicked tab. A 1x1 rectangle at the pointer is tested against
            // each tab header and the first hit wins; any exception is swallowed.
            this.MouseDown += delegate(object sender, MouseEventArgs e)
            {
                try
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        Rectangle r = new Rectangle(e.X, e.Y, 1, 1);
                        for (int i = 0; i < TabCount; i++)
                        {
                            if (GetTabRect(i).IntersectsWith(r))
                            {
                                this.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }
                catch
                {
                }
            };
        }
        /// <summary>
        /// The finalizer only drops the references to the API documents and the model.
        /// </summary>
        ~ReportTabView()
        {
            mClientAPI = null;
            mServerAPI = null;
            mDocumentModel = null;
        }
        public event EventHandler<EventArgs> OnShowFindAndReplaceWindow;
        public event EventHandler<SaveReportEventArgs> OnSaveReport;
        public event EventHandler<EventArgs> OnConnectionChanged;
        public event EventHandler<EventArgs> OnReloadDocument;
        public event EventHandler<EventArgs> OnEventAttached;
        /// <summary>
        /// Each new QueryView receives this loader, and LoadView reads its LoadedConnectionList
        /// when opening a SQL node. If it is null at that point, the exception is caught and logged
        /// by LoadView and no tab is added.
        /// </summary>
        private DataLoader __DataLoader = null;
        public DataLoader DataLoader
        {
            get { return __DataLoader; }
            set { __DataLoader = value; }
        }
        private string __ServiceURL;
        public string ServiceURL
        {
            get { return __ServiceURL; }
            set { __ServiceURL = value; }
        }
        /// <summary>
        /// Call order matters: the fields must be stored before LoadView runs, because the client
        /// script editor binds to mClientAPI.
        /// </summary>
        public void SetAPIDocument(APIDocument client, APIDocument server, DocumentModel document)
        {
            mClientAPI = client;
            mServerAPI = server;
            mDocumentModel = document;
            // Removes the tabs of any previously loaded document before the new one is shown.
            TabPages.Clear();
            if (mDocumentModel != null)
            {
                // Each call adds these handlers to the given model, so new elements open a tab and
                // deleted elements close theirs.
                mDocumentModel.OnCreateElement += new EventHandler<OnNodeTagEventArgs>(mDocumentModel_OnCreateElement);
                mDocumentModel.OnDeleteElement += new EventHandler<OnNodeTagEventArgs>(mDocumentModel_OnDeleteElement);
                // The client script text is read from mClientAPI.DocumentModel rather than from
                // the document argument, so client must not be null whenever document is not null.
                // The fixed key "#JScript#" lets later LoadView calls find this same tab.
                ServerScriptElement data = new ServerScriptElement("#JScript#", "JScript", mClientAPI.DocumentModel.getClientScript());
                NodeTag tag = new NodeTag(enNodeType.ClientScript, data);
                LoadView(tag);
            }
        }

        /// <summary>
        /// Removes the tab whose NodeTag has the same node type and Data.Key as the deleted
        /// element. The scan runs from the last tab down and stops at the first match, so at most
        /// one tab is removed. Errors are ignored.
        /// </summary>
        private void mDocumentModel_OnDeleteElement(object sender, OnNodeTagEventArgs e)
        {
            try
            {
                for (int i = TabCount - 1; i >= 0; i--)
                {
                    TabPage page = TabPages[i];
                    if (page.Tag != null && page.Tag is NodeTag)
                    {
                        if ((page.Tag as NodeTag).NodeType == e.NodeType)
                        {
                            if ((page.Tag as NodeTag).Data.Key == e.Data.Key)
                            {
                                TabPages.Remove(page);
                                break;
                            }
                        }
                    }
                }
            }catch {
            }
        }

        /// <summary>
        /// Opens and selects a tab for the new element, or reselects an existing tab with the same
        /// type and key.
        /// </summary>
        private void mDocumentModel_OnCreateElement(object sender, OnNodeTagEventArgs e)
        {
            LoadView(new NodeTag(e.NodeType, e.Data));
        }
        /// <summary>
        /// Does nothing until a client script tab exists. OnEventAttached is raised only when the
        /// editor's AddContorlEvent reports success.
        /// </summary>
        public void addControlEvent(string eventName,string originalName)
        {
            if (jScriptEditor != null)
            {
                if (jScriptEditor.AddContorlEvent(eventName, originalName))
                {
                    if (OnEventAttached != null)
                    {
                        OnEventAttached(this, new EventArgs());
                    }
                }
            }
        }
        /// <summary>
        /// A tab matches only when both NodeType and Data.Key are equal. A match is selected and
        /// the method returns; for a log file, the tab's text is also refreshed from tag.Data.Tag
        /// and scrolled to the end. Otherwise a new tab is built for the four known node types,
        /// while any other type adds nothing. Every exception is written to the log.
        /// </summary>
        public void LoadView(NodeTag tag)
        {
            try
            {
                foreach (TabPage page in TabPages)
                {
                    if (page.Tag != null && page.Tag is NodeTag)
                    {
                        NodeTag nodeTag = page.Tag as NodeTag;
                        if (nodeTag.NodeType == tag.NodeType)
                        {
                            if (nodeTag.Data.Key == tag.Data.Key)
                            {
                                this.SelectedTab = page;
                                if (nodeTag.NodeType == enNodeType.LogFile)
                                {
                                    try
                                    {
                                        if (page.Controls.Count > 0)
                                        {
                                            LogView lv = page.Controls[0] as LogView;
                                            if (lv != null)
                                            {
                                                // Convert.ToString turns a null Tag into an empty
                                                // string, so a log without content clears the view
                                                // rather than throwing.
                                                lv.DocumentText = Convert.ToString(tag.Data.Tag);
                                                lv.MoveToScrollBotton();
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                return;
                            }
                        }
                    }
                }
                // Client script: the tab follows caption changes, marks unsaved edits with "*",
                // and relays the editor's events.
                if (tag.NodeType == enNodeType.ClientScript)
                {
                    TabPage page = new TabPage();
                    ServerScriptElement ssElement = tag.Data as ServerScriptElement;
                    page.Text = ssElement.Caption;
                    // The tab title follows later caption edits on the element.
                    ssElement.OnTextPropertieChange += delegate(object sender, TextPropertieChangeArgs e)
                    {
                        if (e.Name.Equals("Caption"))
                        {
                            page.Text = e.Text;
                        }
                    };
                    page.ImageIndex = IMG_JSCRIPT;
                    page.Tag = tag;
                    TabPages.Add(page);
                    JScriptView doc = new JScriptView();
                    // EventListView must be assigned before a client script node is loaded,
                    // because it is copied only here.
                    doc.EventListView = this.EventListView;
                    // Example: for caption "JScript", the title reads "JScript*" while modified
                    // and "JScript" again once the modified flag clears.
                    doc.OnDocumentModifiedChanged += delegate(object sender, EventArgs e)
                    {
                        if (doc.IsModified)
                            page.Text = ((page.Tag as NodeTag).Data as ServerScriptElement).Caption + "*";
                        else
                            page.Text = ((page.Tag as NodeTag).Data as ServerScriptElement).Caption;
                    };
                    doc.OnShowFindAndReplaceWindow += delegate(object sender, EventArgs e)
                    {
                        if (OnShowFindAndReplaceWindow != null)
                            OnShowFindAndReplaceWindow(sender, e);
                    };
                    doc.OnSaveReport += delegate(object sender, EventArgs e)
                    {
                        if (OnSaveReport != null)
                            OnSaveReport(sender, new SaveReportEventArgs(false));
                    };
                    doc.OnEditorStatusChange += delegate(object sender, OnEditorStatusChangeArgs e)
                    {
                        NotifyOnEditorStatusChange(e.Status);
                    };
                    doc.OnReloadDocument += delegate(object sender, EventArgs e)
                    {
                        if (OnReloadDocument != null)
                            OnReloadDocument(sender, e);
                    };
                    page.Controls.Add(doc);
                    doc.Dock = DockStyle.Fill;
                    // The editor is bound to the client API and receives the element's script text
                    // only after it is placed in the page.
                    doc.setAPIDocument(mClientAPI, ssElement.ScriptText);
                    this.SelectedTab = page;
                    // Runs the selection-changed handling directly, so listeners react to the
                    // newly opened tab.
                    OnSelectedIndexChanged(new EventArgs());
                    this.jScriptEditor = doc;

                }
                else if (tag.NodeType == enNodeType.ServerScript)
                {
                    TabPage page = new TabPage();
                    ServerScriptElement ssElement = tag.Data as ServerScriptElement;
                    page.Text = ssElement.Caption;
                    ssElement.OnTextPropertieChange += delegate(object sender, TextPropertieChangeArgs e)
                    {
                        if (e.Name.Equals("Caption"))
                        {
                            page.Text = e.Text;
                        }
                    };
                    page.ImageIndex = IMG_BIZ_SCRIPT;
                    page.Tag = tag;
                    TabPages.Add(page);
                    ServerScriptView doc = new ServerScriptView();
                    doc.setAPIDocument(mServerAPI, ssElement.ScriptText);
                    page.Controls.Add(doc);
                    doc.OnDocumentModifiedChanged += delegate(object sender, EventArgs e)
                    {
                        if (doc.IsModified)
                            page.Text = ((page.Tag as NodeTag).Data as ServerScriptElement).Caption + "*";
                        else
                            page.Text = ((page.Tag as NodeTag).Data as ServerScriptElement).Caption;
                    };
                    doc.OnShowFindAndReplaceWindow += delegate(object sender, EventArgs e)
                    {
                        if (OnShowFindAndReplaceWindow != null)
                            OnShowFindAndReplaceWindow(sender, e);
                    };
                    doc.OnSaveReport += delegate(object sender, EventArgs e)
                    {
                        if (OnSaveReport != null)
                            OnSaveReport(sender, new SaveReportEventArgs(false));
                    };
                    doc.OnEditorStatusChange += delegate(object sender, OnEditorStatusChangeArgs e)
                    {
                        NotifyOnEditorStatusChange(e.Status);
                    };
                    doc.Dock = DockStyle.Fill;
                    this.SelectedTab = page;
                    OnSelectedIndexChanged(new EventArgs());
                }
                else if (tag.NodeType == enNodeType.SQL)
                {
                    if (!DataLoader.LoadedConnectionList)
                    {
                    }
                    DataSourceElement data = tag.Data as DataSourceElement;
                    TabPage page = new TabPage();
                    page.Text = data.Caption;
                    data.OnTextPropertieChange += delegate(object sender, TextPropertieChangeArgs e)
                    {
                        if (e.Name.Equals("Caption"))
                        {
                            page.Text = e.Text;
                        }
                    };
                    page.ImageIndex = IMG_BIZ_SQL;
                    page.Tag = tag;
                    TabPages.Add(page);
                    QueryView doc = new QueryView();
                    doc.setAPIDocument(mServerAPI, data.ScriptText);
                    doc.DocumentModel = mDocumentModel;
                    doc.DataSource = data;
                    doc.DataLoader = this.DataLoader;
                    page.Controls.Add(doc);
                    doc.OnDocumentModifiedChanged += delegate(object sender, EventArgs e)
                    {
                        if (doc.IsModified)
                            page.Text = ((page.Tag as NodeTag).Data as ServerScriptElement).Caption + "*";
                        else
                            page.Text = ((page.Tag as NodeTag).Data as ServerScriptElement).Caption;
                    };
                    doc.OnShowFindAndReplaceWindow += delegate(object sender, EventArgs e)
                    {
                        if (OnShowFindAndReplaceWindow != null)
                            OnShowFindAndReplaceWindow(sender, e);
                    };
                    doc.OnSaveReport += delegate(object sender, EventArgs e)
                    {
                        if (OnSaveReport != null)
                            OnSaveReport(sender, new SaveReportEventArgs(false));
                    };
                    doc.OnEditorStatusChange += delegate(object sender, OnEditorStatusChangeArgs e)
                    {
                        NotifyOnEditorStatusChange(e.Status);
                    };
                    // Only query editors relay connection changes, through OnConnectionChanged.
                    doc.OnConnectionChanged += delegate(object sender, EventArgs e)
                    {
                        if (OnConnectionChanged != null)
                            OnConnectionChanged(sender, e);
                    };
                    doc.Dock = DockStyle.Fill;
                    this.SelectedTab = page;
                    OnSelectedIndexChanged(new EventArgs());
                }
                else if (tag.NodeType == enNodeType.LogFile)
                {
                    TabPage page = new TabPage();
                    page.Text = tag.Data.Value;
                    page.ImageIndex = IMG_LOG_FILE;
                    page.Tag = tag;
                    TabPages.Add(page);
                    LogView lv = new LogView();
                    lv.DocumentText = Convert.ToString(tag.Data.Tag);

                    lv.OnShowFindAndReplaceWindow += delegate(object sender, EventArgs e)
                    {
                        if (OnShowFindAndReplaceWindow != null)
                            OnShowFindAndReplaceWindow(sender, e);
                    };
                    page.Controls.Add(lv);
                    lv.Dock = DockStyle.Fill;
                    lv.MoveToScrollBotton();
                    this.SelectedTab = page;
                    OnSelectedIndexChanged(new EventArgs());
                }
            }
            catch (Exception ex)
            {
                // Failures while building a tab are logged rather than shown, so a broken node
                // leaves no new tab.
                LogManager.WriteLog("ReportTabView.LoadView()", ex);

            }
        }
        private EventListView __EventListView;
        public EventListView EventListView
        {
            get { return __EventListView; }
            set { __EventListView = value; }
        }
        /// <summary>
        /// Occurs when the editor status changes.
        /// </summary>
        public event EventHandler<OnEditorStatusChangeArgs> OnEditorStatusChange;

        /// <summary>
        /// Notifies the editor status has changed.
        /// </summary>
        protected void NotifyOnEditorStatusChange(string status)
        {
            if (OnEditorStatusChange != null)
                OnEditorStatusChange(this, new OnEditorStatusChangeArgs(status));
        }
    }
    /// <summary>
    /// Carries whether a save request also attaches an event; every save relayed by ReportTabView
    /// sets it to false.
    /// </summary>
    public class SaveReportEventArgs : EventArgs
    {
        private bool _AttachEvent;
        public SaveReportEventArgs(bool attachevent)
        {
            this.IsAttachEvent = attachevent;
        }
        public bool IsAttachEvent
        {
            get { return _AttachEvent; }
            set { _AttachEvent = value; }
        }

    }
}
