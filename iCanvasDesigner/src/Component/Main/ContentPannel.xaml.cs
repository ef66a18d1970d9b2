/*
 * Hosts the designer's tabs: one permanent designer tab, plus editor tabs for client script,
 * server scripts, SQL data sources and log files that open on demand. Events from the document
 * model drive the tab list. A selection event opens or focuses a tab. A delete or update event
 * closes tabs, or rebinds them to the current model, depending on whether their element still
 * exists. Switching tabs moves editor XML to or from the designer, activates the tab's command
 * control and tells the document which view is active. Find requests from any editor go through
 * one event to a single search window, which is replaced on each request.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using iCanvasDesigner.Models;
using iCanvasDesigner.Component.Views;
using iCanvasDesigner.Models.API;
using ActiproSoftware.SyntaxEditor;
using System.ComponentModel;
using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Component.Editor;
using System.Windows.Shell;
using iCANVAS.Localization; // 다국어

namespace iCanvasDesigner.Component.Main
{
    /// <summary>
    /// ContentPannel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContentPannel : UserControl
    {
        DesignerModel mModel;
        /// <summary>
        /// The tab that was selected before the current one. SelectionChanged uses it so that
        /// ReadEditorXML runs only when leaving the designer tab. A null value here skips that read
        /// on the next switch.
        /// </summary>
        TabItemControl mBeforeSelectedItem = null;
        public ContentPannel()
        {
            // Must run first, because FTabControl is created here.
            InitializeComponent();

            // The designer tab is created once. Every removal loop in this class skips it.
            DesignerView = new DesignerView();
            FTabControl.Items.Add(DesignerView);
            DesignerView.IsSelected = true;
            // Subscribed after the designer tab is selected, so this first selection does not run
            // the handler. That matters because the handler dereferences mModel, which is still
            // null at this point.
            FTabControl.SelectionChanged += new SelectionChangedEventHandler(FTabControl_SelectionChanged);

            // The panel listens to its own event. Editor tabs forward their find requests into it,
            // so a request from any editor reaches fnShowSearch.
            OnShowFindAndReplaceWindow += new EventHandler<EventArgs>(ContentPannel_OnShowFindAndReplaceWindow);
            mBeforeSelectedItem = DesignerView;
        }

        void ContentPannel_OnShowFindAndReplaceWindow(object sender, EventArgs e)
        {
            this.fnShowSearch();
        }

        /// <summary>
        /// The one open search window, if any. fnShowSearch closes it and creates a new one on each
        /// request.
        /// </summary>
        private FindAndReplace mFormFindAndReplace = null;

        /// <summary>
        /// True only while FTabControl_SelectionChanged runs. Document_OnModelUpdated checks it so
        /// that an update arriving during a tab switch does not reassign the client script view's
        /// model.
        /// </summary>
        private bool isOnFTabControl_SelectionChanged = false;

        /// <summary>
        /// Returns the selected tab's content if it is an EditorBase, the inner Editor if it is a
        /// DataBaseEditor, and null otherwise. Any exception also gives null.
        /// </summary>
        private EditorBase getEditor()
        {
            try
            {
                if (FTabControl.SelectedContent == null) return null;

                if (FTabControl.SelectedContent is EditorBase) 
                {
                    return FTabControl.SelectedContent as EditorBase;
                }
                // The match is by exact type name, so only a type named DataBaseEditor qualifies
                // here, not a subclass.
                if (FTabControl.SelectedContent.GetType().Name == "DataBaseEditor")
                {
                    DataBaseEditor view = FTabControl.SelectedContent as DataBaseEditor;
                    return view.Editor;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the SyntaxEditor of the editor from getEditor, or null when the selected tab
        /// holds no editor.
        /// </summary>
        public SyntaxEditor getActiveSyntaxEditor()
        {

            EditorBase editor = getEditor();

            if(editor != null) 
            {
                return editor.Editor;
            }
            else return null;
        }

        /// <summary>
        /// Does nothing unless the selected tab holds an editor. Errors from closing the old window
        /// are ignored, and so are any errors raised while opening the new one.
        /// </summary>
        private void fnShowSearch()
        {
            try
            {
                EditorBase editor = getEditor();

                if (editor != null)
                {
                    if (mFormFindAndReplace != null)
                    {
                        try
                        {
                            mFormFindAndReplace.Close();
                        }
                        catch 
                        { 

                        }
                        mFormFindAndReplace = null;
                    }

                    // Fresh options with normal search are built each time, so settings from the
                    // previous window do not carry over.
                    FindReplaceOptions options = null;
                    options = new ActiproSoftware.SyntaxEditor.FindReplaceOptions();

                    options.SearchType = FindReplaceSearchType.Normal;
                    // The window is handed this panel, not a specific editor.
                    mFormFindAndReplace = new FindAndReplace(this, options);
                    mFormFindAndReplace.TopMost = true;
                    mFormFindAndReplace.Show();

                    // Button states follow the selected tab's type. FTabControl_SelectionChanged
                    // updates them again while the window stays open.
                    if (this.FTabControl.SelectedItem is TabItemControl)
                    {
                        mFormFindAndReplace.SetBtnEnableStyle((this.FTabControl.SelectedItem as TabItemControl).TabType);
                    }
                }
            }
            catch (Exception) { }
        }

        public DesignerView DesignerView { get; set; }
        /// <summary>
        /// Setting the model also gives it to the designer tab and subscribes to the document
        /// events that keep the editor tabs in step. When the model or its Document is null, no
        /// handlers are attached.
        /// </summary>
        public DesignerModel Model
        {
            get
            {
                return mModel;
            }
            set
            {
                mModel = value;                
                DesignerView.Model = value;

                // Setting the model again adds another handler each time.
                if (mModel != null && mModel.Document != null)
                {
                    this.mModel.Document.OnSelectionChanged += new EventHandler<DocumentElementEventArgs>(Document_OnSelectionChanged);
                    this.mModel.Document.OnModelUpdated += new EventHandler<UpdatedEventArgs>(Document_OnModelUpdated);
                    this.mModel.Document.OnDeleteElement += new EventHandler<DocumentElementEventArgs>(Document_OnDeleteElement);
                    this.mModel.Document.OnCreateElement += new EventHandler<DocumentElementEventArgs>(Document_OnCreateElement);
                }
            }
        }

        /// <summary>
        /// Clearing the marker means the next switch away from the designer tab does not call
        /// ReadEditorXML.
        /// </summary>
        void Document_OnCreateElement(object sender, DocumentElementEventArgs e)
        {
            mBeforeSelectedItem = null;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift items not yet visited. Only server
        /// script and SQL deletions close tabs; tabs of other types stay. Example: with tabs
        /// [designer, SQL a, SQL b], deleting b removes index 2, keeps a and skips the designer.
        /// </summary>
        void Document_OnDeleteElement(object sender, DocumentElementEventArgs e)
        {
            for (int ii = FTabControl.Items.Count - 1; ii >= 0; ii--)
            {
                if (FTabControl.Items[ii] is DesignerView) continue;
                if (e.Type == enNodeType.ServerScript)
                {
                    if (FTabControl.Items[ii] is ServerScriptView)
                    {
                        ServerScriptView scriptView = FTabControl.Items[ii] as ServerScriptView;
                        if (scriptView.Element.Key == e.Data.Key)
                            FTabControl.Items.RemoveAt(ii);
                    }
                }                
                else if (e.Type == enNodeType.SQL)
                {
                    if (FTabControl.Items[ii] is SQLEditorView)
                    {
                        SQLEditorView sqlView = FTabControl.Items[ii] as SQLEditorView;
                        if (sqlView.DataSource.Key == e.Data.Key)
                            FTabControl.Items.RemoveAt(ii);
                    }
                }
            }
        }

        /// <summary>
        /// A full update (UpdatedAll) closes every tab except the designer. A partial update
        /// rebinds the script and SQL tabs to the current Model. It looks up each server script and
        /// SQL element again by its key and closes the tab when the key is gone. Log tabs are left
        /// alone on a partial update.
        /// </summary>
        void Document_OnModelUpdated(object sender, UpdatedEventArgs e)
        {
            for (int ii = FTabControl.Items.Count - 1; ii >= 0; ii--)
            {
                TabItemControl control = FTabControl.Items[ii] as TabItemControl;
                // An item that is not a TabItemControl gives null here. It is removed on a full
                // update and ignored otherwise.
                if (control is DesignerView) continue;
                if (e.UpdatedAll)
                {
                    FTabControl.Items.RemoveAt(ii);
                }
                else
                {
                    if (control is ClientScriptView)
                    {
                        if(!isOnFTabControl_SelectionChanged)(control as ClientScriptView).Model = Model;
                    }
                    else if (control is ServerScriptView)
                    {
                        (control as ServerScriptView).Model = Model;
                        string skey = (control as ServerScriptView).Element.Key;

                        // Swaps in the document's current element object for the same key, so the
                        // tab edits the live element.
                        if (Model.Document.ServerScripts.ContainsKey(skey))
                        {
                            (control as ServerScriptView).Element = Model.Document.ServerScripts[skey] as ServerScriptElement;
                        }
                        else
                        {
                            FTabControl.Items.RemoveAt(ii);
                        }
                    }
                    else if (control is SQLEditorView)
                    {
                        (control as SQLEditorView).Model = Model;
                        string skey = (control as SQLEditorView).DataSource.Key;

                        if (Model.Document.DataSources.ContainsKey(skey))
                        {
                            (control as SQLEditorView).DataSource = Model.Document.DataSources[skey] as DataSourceElement;
                        }
                        else
                        {
                            FTabControl.Items.RemoveAt(ii);
                        }
                    }
                }
            }
            // Pointing the marker at the designer makes the next switch to an editor tab call
            // ReadEditorXML.
            mBeforeSelectedItem = DesignerView;
        }

        /// <summary>
        /// Entering the designer tab calls WriteEditorXML and puts the designer into Edit mode.
        /// Leaving the designer for another tab calls ReadEditorXML. Moving between two editor tabs
        /// calls neither. The flag stays set for the length of the handler.
        /// </summary>
        void FTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            isOnFTabControl_SelectionChanged = true;
            if (FTabControl.SelectedItem != null)
            {
                TabItemControl view = FTabControl.SelectedItem as TabItemControl;
                if (view != null)
                {
                    if (view is DesignerView)
                    {
                        DesignerView.WriteEditorXML();
                        DesignerView.SetViewerMode(DesignerContent.enViewerMode.Edit);
                    }
                    else if (mBeforeSelectedItem == DesignerView)
                    {
                        DesignerView.ReadEditorXML();
                    }

                    mBeforeSelectedItem = view;
                    // Routes commands to the new tab. TabViewChange below needs mModel and its
                    // Document to be set.
                    CommandHelper.ActiveControl(view.getCommandControl());
                    mModel.Document.TabViewChange(view.TabType, view.getModel());

                    //EDITOR 변경 시 검색기능 수정 . 찾기,모두 찾기,대치,이동 사용불가 표시
                    if (mFormFindAndReplace != null)
                    {
                        mFormFindAndReplace.SetBtnEnableStyle(view.TabType);
                    }
                }
            }
            isOnFTabControl_SelectionChanged = false;
        }

        /// <summary>
        /// For each editor type, focuses a matching tab and returns, or creates, adds and selects a
        /// new one. There is only ever one client script tab, reused whatever the key. Server
        /// script and SQL tabs match on the element key, and log tabs on their Key. A form or
        /// control selection goes to the designer.
        /// </summary>
        void Document_OnSelectionChanged(object sender, DocumentElementEventArgs e)
        {
            switch (e.Type)
            {
                case enNodeType.ClientScript:
                    for (int ii = 0; ii < FTabControl.Items.Count; ii++)
                    {
                        if (FTabControl.Items[ii] is ClientScriptView)
                        {
                            ClientScriptView jScriptView = FTabControl.Items[ii] as ClientScriptView;
                            jScriptView.IsSelected = true;
                            return;
                        }
                    }
                    {
                        ClientScriptView jScriptView = new ClientScriptView();
                        jScriptView.OnCloseClick += new EventHandler<EventArgs>(jScriptView_OnCloseClick);
                        jScriptView.Model = Model;
                        jScriptView.Title = e.Data.Key;
                        FTabControl.Items.Add(jScriptView);
                        jScriptView.IsSelected = true;
                        // The editor's find request is raised again on this panel's event, which
                        // the constructor routes to fnShowSearch.
                        jScriptView.Editor.OnShowFindAndReplaceWindow += new EventHandler<EventArgs>((senders, ee) => { if (OnShowFindAndReplaceWindow != null) { OnShowFindAndReplaceWindow(senders, ee); } });
                    }
                    break;
                case enNodeType.ServerScript:
                    for (int ii = 0; ii < FTabControl.Items.Count; ii++)
                    {
                        if (FTabControl.Items[ii] is ServerScriptView)
                        {
                            if (e.Data.Key == (FTabControl.Items[ii] as ServerScriptView).Element.Key)
                            {
                                (FTabControl.Items[ii] as ServerScriptView).IsSelected = true;
                                return;
                            }
                        }
                    }
                    {
                        ServerScriptView scriptView = new ServerScriptView();
                        scriptView.OnCloseClick += new EventHandler<EventArgs>(serverScriptView_OnCloseClick);
                        scriptView.Model = Model;
                        scriptView.Element = e.Data as ServerScriptElement;
                        scriptView.Title = e.Data.Value;
                        FTabControl.Items.Add(scriptView);
                        // ReadModel runs after Model and Element are assigned and the tab has been
                        // added.
                        scriptView.ReadModel();
                        scriptView.IsSelected = true;
                        scriptView.Editor.OnShowFindAndReplaceWindow += new EventHandler<EventArgs>((senders, ee) => { if (OnShowFindAndReplaceWindow != null) { OnShowFindAndReplaceWindow(senders, ee); } });
                    }
                    break;
                case enNodeType.SQL:
                    for (int ii = 0; ii < FTabControl.Items.Count; ii++)
                    {
                        if (FTabControl.Items[ii] is SQLEditorView)
                        {
                            if (e.Data.Key == (FTabControl.Items[ii] as SQLEditorView).DataSource.Key)
                            {
                                (FTabControl.Items[ii] as SQLEditorView).IsSelected = true;
                                return;
                            }
                        }
                    }
                    {
                        SQLEditorView sqlView = new SQLEditorView();
                        sqlView.OnCloseClick += new EventHandler<EventArgs>(sqlView_OnCloseClick);
                        sqlView.Model = Model;
                        sqlView.Title = e.Data.Value;
                        FTabControl.Items.Add(sqlView);
                        // DataSource is assigned before ReadModel, which follows the Model
                        // assignment and the add as well.
                        sqlView.DataSource = e.Data as DataSourceElement;
                        sqlView.ReadModel();
                        sqlView.IsSelected = true;
                        // The SQL view wraps its editor one level deeper, hence Editor.Editor.
                        sqlView.Editor.Editor.OnShowFindAndReplaceWindow += new EventHandler<EventArgs>((senders, ee) => { if (OnShowFindAndReplaceWindow != null) { OnShowFindAndReplaceWindow(senders, ee); } });
                    }
                    break;
                case enNodeType.LogFile:
                    for (int ii = 0; ii < FTabControl.Items.Count; ii++)
                    {
                        if (FTabControl.Items[ii] is LogFileView)
                        {
                            LogFileView view = FTabControl.Items[ii] as LogFileView;
                            if (view.Key == e.Data.Key)
                            {
                                // Reopening a log refreshes its text from Tag, which must hold a
                                // string, and scrolls to the end.
                                view.Editor.DocumentText = (string)e.Data.Tag;
                                view.Editor.MoveToScrollBotton();
                                view.IsSelected = true;
                                return;
                            }
                        }
                    }
                    {
                        LogFileView view = new LogFileView();
                        view.Key = e.Data.Key;
                        view.OnCloseClick += new EventHandler<EventArgs>(LogView_OnCloseClick);
                        view.Model = Model;
                        view.HeaderText = e.Data.Value;

                        // The key must hold at least two non-empty segments, server then path. For
                        // example "srv01|/logs/a.log" gives LogServer "srv01" and LogFilePath
                        // "/logs/a.log". Empty segments are dropped, and any segment after the
                        // second is ignored.
                        string[] split = e.Data.Key.Split(new char[]{'|'},StringSplitOptions.RemoveEmptyEntries);

                        view.Editor.LogServer = split[0];
                        view.Editor.LogFilePath = split[1];
                        view.Editor.DocumentText = (string)e.Data.Tag;
                        view.Editor.MoveToScrollBotton();
                        FTabControl.Items.Add(view);
                        view.IsSelected = true;
                        view.Editor.OnShowFindAndReplaceWindow += new EventHandler<EventArgs>((senders, ee) => { if (OnShowFindAndReplaceWindow != null) { OnShowFindAndReplaceWindow(senders, ee); } });
                    }
                    break;
                case enNodeType.Form:
                case enNodeType.Control:
                    // A form or control selection reaches the designer only while its tab is
                    // active. Otherwise it is ignored.
                    TabItemControl tab = FTabControl.SelectedItem as TabItemControl;
                    if (tab != null)
                    {
                        if (tab is DesignerView)
                        {
                            DesignerView.ControlSelect(e.Data.Key, e.Data.Value);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A modified editor prompts Yes/No/Cancel. Yes saves through UpdateModel and then closes
        /// the tab, and No closes without saving. Cancel, or any other result, keeps the tab open.
        /// An unmodified editor closes without asking.
        /// </summary>
        void sqlView_OnCloseClick(object sender, EventArgs e)
        {
            SQLEditorView view = sender as SQLEditorView;
            if (view != null)
            {
                if (view.Editor.Editor.IsModified)
                {
                    MessageBoxResult ret = MessageBoxEx.QuestionYesNoCancel(LocalizationHelper.getString("MSG_MODIFIED_SAVE_CONFIRM", "Do you want to save the changes?"), LocalizationHelper.getString("MSG_MODIFIED_SAVE_CONFIRM_TITLE", "Save"));
                    if (ret == MessageBoxResult.Yes)
                    {
                        view.UpdateModel();
                        FTabControl.Items.Remove(view);
                    }
                    else if (ret == MessageBoxResult.No)
                    {
                        FTabControl.Items.Remove(view);
                    }
                    else if (ret == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
                else
                {
                    FTabControl.Items.Remove(view);
                }
            }
        }

        /// <summary>
        /// Same prompt and outcomes as the SQL close handler, but the modified flag is read from
        /// view.Editor directly.
        /// </summary>
        void serverScriptView_OnCloseClick(object sender, EventArgs e)
        {
            ServerScriptView view = sender as ServerScriptView;
            if (view != null)
            {
                if (view.Editor.IsModified)
                {
                    MessageBoxResult ret = MessageBoxEx.QuestionYesNoCancel(LocalizationHelper.getString("MSG_MODIFIED_SAVE_CONFIRM", "Do you want to save the changes?"), LocalizationHelper.getString("MSG_MODIFIED_SAVE_CONFIRM_TITLE", "Save"));
                    if (ret == MessageBoxResult.Yes)
                    {
                        view.UpdateModel();
                        FTabControl.Items.Remove(view);
                    }
                    else if (ret == MessageBoxResult.No)
                    {
                        FTabControl.Items.Remove(view);
                    }
                    else if (ret == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
                else
                {
                    FTabControl.Items.Remove(view);
                }
            }
        }

        /// <summary>
        /// Same prompt and outcomes as the server script close handler, for the single client
        /// script tab.
        /// </summary>
        void jScriptView_OnCloseClick(object sender, EventArgs e)
        {
            ClientScriptView view = sender as ClientScriptView;
            if (view != null)
            {
                if (view.Editor.IsModified)
                {
                    MessageBoxResult ret = MessageBoxEx.QuestionYesNoCancel(LocalizationHelper.getString("MSG_MODIFIED_SAVE_CONFIRM", "Do you want to save the changes?"), LocalizationHelper.getString("MSG_MODIFIED_SAVE_CONFIRM_TITLE", "Save"));
                    if (ret == MessageBoxResult.Yes)
                    {
                        view.UpdateModel();
                        FTabControl.Items.Remove(view);
                    }
                    else if (ret == MessageBoxResult.No)
                    {
                        FTabControl.Items.Remove(view);
                    }
                    else if (ret == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
                else
                {
                    FTabControl.Items.Remove(view);
                }
            }
        }

        /// <summary>
        /// Log tabs close without a prompt. The sender is matched by reference, and the first match
        /// is removed.
        /// </summary>
        void LogView_OnCloseClick(object sender, EventArgs e)
        {
            for (int ii = 0; ii < FTabControl.Items.Count; ii++)
            {
                if (FTabControl.Items[ii] == sender)
                {
                    FTabControl.Items.RemoveAt(ii);
                    break;
                }
            }
        }

        /// <summary>
        /// Raised by the forwarding handlers attached to each editor. The constructor subscribes
        /// the panel itself.
        /// </summary>
        public event EventHandler<EventArgs> OnShowFindAndReplaceWindow;
    }
}
