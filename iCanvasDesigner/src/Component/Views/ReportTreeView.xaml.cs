/*
 * Shows the open report as a tree and keeps it in step with the designer model's document.
 * Document_OnModelUpdated rebuilds the whole tree from DesignerModel.Document, both on model
 * updates and after a save. The tree holds a report root with client script, server script and
 * data source entries, and top-level variable, system variable and layout folders. Context menu
 * items, F2/Delete keys and tree menu commands call the document's create, delete and copy
 * methods. The document then raises OnCreateElement or OnDeleteElement, and the view adds or
 * removes single nodes under the two folder nodes kept from the last rebuild.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using iCanvasDesigner.Models;
using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Models.API;
using System.ComponentModel;
using iCanvasDesigner.Component.Editor;
using iCANVAS.Module.Data;
using iCANVAS.Dialog;
using iCANVAS.Common;
using iCANVAS.Localization;

namespace iCanvasDesigner.Component.Views
{
    public partial class ReportTreeView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Designer model whose document drives the tree; its event handlers are attached and
        /// detached only through the Model property.
        /// </summary>
        DesignerModel mModel;

        /// <summary>
        /// Folder nodes saved by each rebuild in Document_OnModelUpdated; they stay null until a
        /// rebuild runs with an iCANVASDocument present, and the create/delete handlers add and
        /// remove nodes under them.
        /// </summary>
        Node ROOT_SQL_FOLDER = null;
        Node ROOT_SCRIPT_FOLDER = null;
        /// <summary>
        /// Node being deleted, stored by MenuDelete_Click before it calls the document's delete
        /// method, so that Document_OnDeleteElement knows which tree node to remove when the
        /// document raises its event.
        /// </summary>
        Node mMenuSelectNode;

        public ReportTreeView()
        {
            InitializeComponent();
            // Folder icons for the expanded and collapsed states; node types that need other
            // images set their own after this.
            FTree.Model.ExpandImage = "FO.png";
            FTree.Model.CollapsedImage = "FC.png";
            FTree.Model.ShowExpander = true;
            FTree.Model.OnNodeDoubleClick += new EventHandler<NodeHandledEventArgs>(Model_OnNodeDoubleClick);
            FTree.OnMenuCanExecute += new EventHandler<OnMenuExecuteArgs>(FTree_OnMenuCanExecute);
            FTree.OnMenuExecute += new EventHandler<OnMenuExecuteArgs>(FTree_OnMenuExecute);
            // Gives the filter box the tree it filters.
            FFilter.Tree = FTree;
            FTree.KeyDown += new KeyEventHandler(FTree_KeyDown);
        }

        /// <summary>
        /// Carries out tree menu commands on the current node: Delete and Edit only for
        /// ServerScript and SQL nodes, Copy only for SQL nodes; any other command or node type
        /// leaves e.Handled untouched.
        /// </summary>
        void FTree_OnMenuExecute(object sender, OnMenuExecuteArgs e)
        {
            Node CurNode = FTree.CurrentNode;
            if (CurNode == null) return;
            switch (e.Command)
            {
                case enMenuCommandType.Delete:
                    switch (CurNode.NodeType)
                    {
                        case enNodeType.ServerScript:
                        case enNodeType.SQL:
                            MenuDelete_Click(null, null);
                            e.Handled = true;
                            break;
                    };
                    break;
                case enMenuCommandType.Edit:
                    switch (CurNode.NodeType)
                    {
                        case enNodeType.ServerScript:
                        case enNodeType.SQL:
                            MenuEdit_Click(null, null);
                            e.Handled = true;
                            break;
                    };
                    break;

                case enMenuCommandType.Copy:
                    switch (CurNode.NodeType)
                    {
                        case enNodeType.SQL:
                            // Handled takes MenuCopy_Click's result, which is true here because
                            // the node is an SQL node.
                            e.Handled = MenuCopy_Click();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Reports Delete and Edit as available only on ServerScript and SQL nodes; every other
        /// command, Copy included, gets CanExecute false from this handler.
        /// </summary>
        void FTree_OnMenuCanExecute(object sender, OnMenuExecuteArgs e)
        {
            Node CurNode = FTree.CurrentNode;
            if (CurNode == null)
            {
                e.CanExecute = false;
                return;
            }

            switch (e.Command)
            {
                case enMenuCommandType.Delete:
                case enMenuCommandType.Edit:
                    switch (CurNode.NodeType)
                    {
                        case enNodeType.ServerScript:
                        case enNodeType.SQL:
                            e.CanExecute = true;
                            break;
                        default:
                            e.CanExecute = false;
                            break;
                    };
                    break;
                default:
                    e.CanExecute = false;
                    break;

            } // end Switch
        }

        /// <summary>
        /// F2 starts an inline rename and Delete asks for confirmation; both target methods do
        /// nothing for node types other than ServerScript and SQL.
        /// </summary>
        void FTree_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (FTree.CurrentNode == null) return;
            if (e.Key == Key.F2)
            {
                MenuEdit_Click(null, null);
            } if (e.Key == Key.Delete)
            {
                MenuDelete_Click(null, null);
            }
        }

        /// <summary>
        /// Maps the double-clicked node to an element and asks the document to select it. Client
        /// script and variable nodes are identified by their text, server script and SQL nodes by
        /// the element object they hold, and control nodes by a (form id, control id) pair.
        /// </summary>
        void Model_OnNodeDoubleClick(object sender, NodeHandledEventArgs e)
        {
            if (mModel != null && mModel.Document != null)
            {
                if (e.Node == null) return;
                switch (e.Node.NodeType)
                {
                    case enNodeType.ClientScript:
                        mModel.Document.SelectElement(enNodeType.ClientScript,new KeyValueItem(e.Node.Text));
                        e.Handled = true;
                        break;

                    case enNodeType.ServerScript:
                        mModel.Document.SelectElement(enNodeType.ServerScript, (e.Node as ServerScriptNode).Element);
                        e.Handled = true;
                        break;
                    case enNodeType.SQL:
                        mModel.Document.SelectElement(enNodeType.SQL, (e.Node as SQLNode).DataSource);
                        e.Handled = true;
                        break;
                    case enNodeType.Variable:
                        mModel.Document.SelectElement(enNodeType.Variable, new KeyValueItem(e.Node.Text));
                        e.Handled = true;
                        break;


                    case enNodeType.Control:
                        ControlNode ctlnode = e.Node as ControlNode;

                        // Walks up to the nearest ancestor whose NodeType is Form; for example, a
                        // control under a panel under form "F1" is selected as ("F1", control id),
                        // while a control with no Form ancestor is left unhandled.
                        Node parent_form = ctlnode.Parent;
                        while (parent_form != null && parent_form.NodeType != enNodeType.Form)
                        {
                            parent_form = parent_form.Parent;
                        }
                        if (parent_form != null)
                        {
                            mModel.Document.SelectElement(enNodeType.Control, new KeyValueItem(parent_form.Id, ctlnode.Id));
                            e.Handled = true;
                        }
                        break;

                    // Script folders have no element to select, so e.Handled stays false.
                    case enNodeType.ScriptFolder:
                        
                        break;
                }
            }
        }

        #region Model 처리 영역
        /// <summary>
        /// Moves the five handlers from the previous model to the new one; removal with fresh
        /// delegate instances works because delegates compare equal by target and method. A model
        /// whose Document is null at assignment time gets no handlers at all.
        /// </summary>
        public DesignerModel Model
        {
            set
            {
                if (mModel != null && mModel.Document != null)
                {
                    mModel.Document.OnModelUpdated -= new EventHandler<UpdatedEventArgs>(Document_OnModelUpdated);
                    mModel.Document.OnCreateElement -= new EventHandler<DocumentElementEventArgs>(Document_OnCreateElement);
                    mModel.Document.OnDeleteElement -= new EventHandler<DocumentElementEventArgs>(Document_OnDeleteElement);
                    mModel.Document.OnTabViewChanged -= new EventHandler<DocumentElementEventArgs>(Document_OnTabViewChanged);
                    mModel.OnDocumentSaved -= new EventHandler<DocumentOpenEventArgs>(mModel_OnDocumentSaved);
                }
                mModel = value;

                if (mModel != null && mModel.Document != null)
                {
                    mModel.Document.OnModelUpdated += new EventHandler<UpdatedEventArgs>(Document_OnModelUpdated);
                    mModel.Document.OnCreateElement += new EventHandler<DocumentElementEventArgs>(Document_OnCreateElement);
                    mModel.Document.OnDeleteElement += new EventHandler<DocumentElementEventArgs>(Document_OnDeleteElement);
                    mModel.Document.OnTabViewChanged += new EventHandler<DocumentElementEventArgs>(Document_OnTabViewChanged);
                    mModel.OnDocumentSaved += new EventHandler<DocumentOpenEventArgs>(mModel_OnDocumentSaved);
                }
            }
            get { return mModel; }
        }

        /// <summary>
        /// Selects the tree node whose key matches the data of the newly active tab; a null item or
        /// an empty key leaves the selection alone.
        /// </summary>
        void Document_OnTabViewChanged(object sender, DocumentElementEventArgs e)
        {
            if(e.Data!=null && !string.IsNullOrEmpty(e.Data.Key))
            {
                FTree.Model.SelectNode(e.Data.Key);
            }
        }

        #endregion

        /// <summary>
        /// After a save the tree is rebuilt exactly as on a model update.
        /// </summary>
        void mModel_OnDocumentSaved(object sender, DocumentOpenEventArgs e)
        {
            Document_OnModelUpdated(null, null);
        }

        /// <summary>
        /// Rebuilds the tree from scratch. IsLoading stays true for the whole rebuild and is reset
        /// in finally, even on failure. Exceptions are logged and not rethrown, so a failure can
        /// leave a partly built tree. Without an iCANVASDocument the cleared tree stays empty but
        /// is still refreshed.
        /// </summary>
        void Document_OnModelUpdated(object sender, UpdatedEventArgs e)
        {
            try
            {
                FTree.IsLoading = true;
                Node temp, reportNode, folderNode;
                TreeModel tree_model = FTree.Model;
                DocumentModel doc_model = mModel.Document;
                tree_model.Clear();

                
                if (mModel.iCANVASDocument != null)
                {
                    // The report root is keyed by report code and shows the report name.
                    reportNode = tree_model.Add(mModel.iCANVASDocument.ReportInfo.ReportCode, mModel.iCANVASDocument.ReportInfo.ReportName, null);
                    reportNode.IsExpanded = true;

                    //clientscript folder 
                    temp = reportNode.Add("#JScript#", LocalizationHelper.getString("ClientScriptText", "Client Script"));
                    // The client script entry is a single leaf, not a folder; double-clicking it
                    // selects by its text.
                    temp.NodeType = enNodeType.ClientScript;
                    temp.ExpandImage = temp.CollapsedImage = "JScript.png";
                    temp.Visible = true;

                    //serverscript folder
                    folderNode = reportNode.Add("#SCRIPT_FOLDER#", LocalizationHelper.getString("ServerScriptFolderText", "Server Script"));
                    folderNode.NodeType = enNodeType.ScriptFolder;
                    folderNode.IsExpanded = true;
                    folderNode.Visible = true;
                    // Kept so that Document_OnCreateElement and Document_OnDeleteElement can add
                    // and remove script nodes without searching the tree.
                    ROOT_SCRIPT_FOLDER = folderNode;


                    if (doc_model.ServerScripts != null && doc_model.ServerScripts.Count > 0)
                    {
                        foreach (ServerScriptElement item in doc_model.ServerScripts)
                        {
                            // One node per server script element, built from the element itself,
                            // which a double-click later passes back to the document.
                            temp = new ServerScriptNode(FTree.Model,item);
                            temp.Visible = true;
                            folderNode.Add(temp);
                        }
                    }


                    //datasource folder
                    folderNode = reportNode.Add("#SQL_FOLDER#", LocalizationHelper.getString("DataSourceFolderText", "Data Source"));
                    folderNode.NodeType = enNodeType.SQLFolder;
                    folderNode.IsExpanded = true;
                    folderNode.Visible = true;
                    // Kept for the data source create/delete handlers, like ROOT_SCRIPT_FOLDER.
                    ROOT_SQL_FOLDER = folderNode;

                    if (doc_model.DataSources != null && doc_model.DataSources.Count > 0)
                    {
                        foreach (DataSourceElement item in doc_model.DataSources)
                        {
                            // Each SQL node is added to its folder before UpdateColumns is called
                            // on it, the same order Document_OnCreateElement uses.
                            temp = new SQLNode(FTree.Model, item);
                            temp.Visible = true;
                            folderNode.Add(temp);
                            (temp as SQLNode).UpdateColumns();

                        }
                    }

                    //variable folder
                    if (doc_model.Variables != null && doc_model.Variables.Count > 0)
                    {
                        // The Variables folder sits at the top level of the tree model, not under
                        // the report node, and exists only when the document has at least one
                        // variable; each leaf uses the variable name as both key and text.
                        folderNode = FTree.Model.Add("#VARIABLES#", LocalizationHelper.getString("VariableFolderName", "Variables"), null);
                        folderNode.Visible = true;

                        foreach (string item in doc_model.Variables)
                        {
                            temp = folderNode.Add(item, item);
                            temp.NodeType = enNodeType.Variable;
                            temp.ExpandImage = temp.CollapsedImage = "variable.png";
                        }
                    }

                    // System variables show session keys that start with "VS_" or "VN_", plus six
                    // fixed names. For example, "VS_DEPT" and "USER_CODE" are listed, while any
                    // other key is skipped. The folder is created whenever SessionValues is
                    // non-empty, even if no key qualifies.
                    if (DialogSetting.SessionValues != null && DialogSetting.SessionValues.Count >0)
                    {
                        folderNode = FTree.Model.Add("#SESSION_VARIABLES#", LocalizationHelper.getString("SystemVariableFolderName", "System Variables"), null);
                        folderNode.Visible = true;

                        foreach (string skey in DialogSetting.SessionValues.Keys)
                        {
                            if (skey.StartsWith("VS_") || skey.StartsWith("VN_"))
                            {
                                temp = folderNode.Add(skey, skey);
                                temp.NodeType = enNodeType.Variable;
                                temp.ExpandImage = temp.CollapsedImage = "variable.png";
                            }
                            else
                            {
                                switch (skey)
                                {
                                    case "USER_CODE":
                                    case "USER_NAME":
                                    case "ORG_CODE":
                                    case "IP_ADDR":
                                    case "LANG_CODE":
                                    case "LANG_IDX":
                                        temp = folderNode.Add(skey, skey);
                                        temp.NodeType = enNodeType.Variable;
                                        temp.ExpandImage = temp.CollapsedImage = "variable.png";
                                        break;

                                    default:
                                        // Skips keys outside the fixed list without adding a node.
                                        continue;
                                }
                            }
                        }
                    }

                    //layout folder
                    folderNode = FTree.Model.Add("#LAYOUT_ROOT#", LocalizationHelper.getString("DocumentLayoutFolderText", "Document Layout"), null);
                    // The layout folder is always created at the top level, even when ControlList
                    // is null and it stays empty.
                    folderNode.Visible = true;
                    if (doc_model.ControlList != null)
                    {
                        // Top-level entries without a ControlElement are shown as forms with the
                        // "Form" icon and have their children added recursively. Entries with a
                        // ControlElement become single nodes whose children are not walked.
                        KeyValueCollection control_tree = doc_model.getHierarchyControlTree();
                        if (control_tree != null)
                        {
                            foreach (ControlTreeNode item in control_tree)
                            {
                                if (item.ControlElement == null)
                                {
                                    temp = new ControlNode(FTree.Model, item.Key, "Form");
                                    folderNode.Add(temp);
                                    createControlSubNodes(temp, item);
                                }
                                else
                                {
                                    temp = new ControlNode(FTree.Model, item.Key, item.ControlElement.ICon);
                                    folderNode.Add(temp);
                                }
                            }
                        }
                    }
                }
                // Refreshes the display after the rebuild, including when no document was loaded.
                FTree.Model.Update();
            }
            catch (System.Exception evt) { LogManager.WriteLog("ReportTree ", evt); }
            finally
            {
                FTree.IsLoading = false;
            }
        }

        /// <summary>
        /// Depth-first copy of the ControlTreeNode hierarchy under treeParent. It reads every
        /// child's ControlElement for its icon, so each child below a form must have one.
        /// </summary>
        void createControlSubNodes(Node treeParent, ControlTreeNode ctlParent)
        {
            if (ctlParent.HasChildrens)
            {
                Node temp;
                foreach (ControlTreeNode child in ctlParent.Chilrens)
                {
                    temp = new ControlNode(FTree.Model, child.Key, child.ControlElement.ICon);
                    treeParent.Add(temp);
                    createControlSubNodes(temp, child);
                }
            }
        }

        /// <summary>
        /// Suppresses the menu when no node is current; otherwise adjusts every item, each of which
        /// must be a MenuItemEx since foreach casts it. The template item is first hidden, then per
        /// node type: SQL folders enable only New; script folders enable New, show the template
        /// item and disable the rest; server scripts enable all items and show templates; SQL nodes
        /// enable all items but keep templates hidden; any other type suppresses the menu.
        /// </summary>
        void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (FTree.CurrentNode == null)
            {
                e.Handled = true;
            }
            else
            {
                foreach (iCANVAS.Module.Common.Controls.MenuItemEx item in FTree.ContextMenu.Items)
                {
                    if (item.LanguageCode == "MNU_TEMPLATE")
                    {
                        item.Visibility = Visibility.Collapsed;
                    }
                    switch (FTree.CurrentNode.NodeType)
                    {
                        case enNodeType.SQLFolder:
                            if (item.LanguageCode == "MNU_NEW")
                                item.IsEnabled = true;
                            else
                                item.IsEnabled = false;
                            break;
                        case enNodeType.ScriptFolder:
                            if (item.LanguageCode == "MNU_NEW")
                                item.IsEnabled = true;
                            else if (item.LanguageCode == "MNU_TEMPLATE")
                                item.Visibility = Visibility.Visible;
                            else
                                item.IsEnabled = false;
                            break;
                        case enNodeType.ServerScript:
                            if (item.LanguageCode == "MNU_TEMPLATE")
                            {
                                item.Visibility = Visibility.Visible;
                                item.IsEnabled = true;
                            }
                            else
                                item.IsEnabled = true;
                            break;
                        case enNodeType.SQL:
                            item.IsEnabled = true;
                            break;
                        default:
                            e.Handled = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the node MenuDelete_Click stored from the matching root folder; only SQL and
        /// server script deletions change the tree.
        /// </summary>
        void Document_OnDeleteElement(object sender, DocumentElementEventArgs e)
        {
            DocumentModel model = mModel.Document;
            if (e.Type == enNodeType.SQL)
            {
                ROOT_SQL_FOLDER.Remove(mMenuSelectNode);
                FTree.Model.Update();
            }
            else if (e.Type == enNodeType.ServerScript)
            {
                ROOT_SCRIPT_FOLDER.Remove(mMenuSelectNode);
                FTree.Model.Update();
            }
        }

        /// <summary>
        /// Adds a node for an element the document has just created and puts it in focus. It adds
        /// the node to its root folder, collapses and re-expands that folder, and refreshes the
        /// tree. It then selects the node and asks the document to select the element; data types
        /// other than the expected element class are ignored.
        /// </summary>
        void Document_OnCreateElement(object sender, DocumentElementEventArgs e)
        {
            if (e.Type == enNodeType.SQL)
            {
                DataSourceElement item = e.Data as DataSourceElement;
                if (item != null)
                {
                    SQLNode number01 = new SQLNode(FTree.Model,item);
                    ROOT_SQL_FOLDER.Add(number01);
                    number01.UpdateColumns();
                    ROOT_SQL_FOLDER.Collapsed();
                    ROOT_SQL_FOLDER.Expand();
                    this.FTree.Model.Update();
                    this.FTree.Model.SelectNode(number01);
                    Model.Document.SelectElement(enNodeType.SQL, item);
                }
            }
            else if (e.Type == enNodeType.ServerScript)
            {
                ServerScriptElement ScriptElement = e.Data as ServerScriptElement;
                if (ScriptElement != null)
                {
                    ServerScriptNode number01 = new ServerScriptNode(FTree.Model, ScriptElement);
                    ROOT_SCRIPT_FOLDER.Add(number01);
                    ROOT_SCRIPT_FOLDER.Collapsed();
                    ROOT_SCRIPT_FOLDER.Expand();
                    this.FTree.Model.Update();
                    this.FTree.Model.SelectNode(number01);
                    Model.Document.SelectElement(enNodeType.ServerScript, ScriptElement);
                }
            }
           
            
        }

        /// <summary>
        /// Creates a new server script (with empty text) or data source, depending on the current
        /// node; the node itself appears later through Document_OnCreateElement.
        /// </summary>
        private void MenuNew_Click(object sender, RoutedEventArgs e)
        {
            switch (FTree.CurrentNode.NodeType)
            {
                case enNodeType.ServerScript:
                case enNodeType.ScriptFolder:
                    Model.Document.CreateServerScript("");
                    break;

                case enNodeType.SQL:
                case enNodeType.SQLFolder:
                    Model.Document.CreateDataSource();
                    break;
            }
        }

        /// <summary>
        /// Deletes the current server script or data source by node Id after a Yes answer.
        /// </summary>
        private void MenuDelete_Click(object sender, RoutedEventArgs e)
        {
            string msg = LocalizationHelper.getString("MSG_DELETE_CONFIRM", "Do you want to delete the selected item(s)?");
            string title = LocalizationHelper.getString("MSG_DELETE_CONFIRM_TITLE", "Delete");

            switch (FTree.CurrentNode.NodeType)
            {
                case enNodeType.ServerScript:
                case enNodeType.SQL:
                    if (iCANVAS.Localization.MessageBoxEx.QuestionYesNo(msg, title) == System.Windows.MessageBoxResult.Yes)
                    {
                        // Must be stored before the delete call, because the document's delete
                        // event reaches Document_OnDeleteElement, which reads this field.
                        mMenuSelectNode = FTree.CurrentNode;
                        if (FTree.CurrentNode.NodeType == enNodeType.ServerScript)
                            Model.Document.DeleteServerScript(FTree.CurrentNode.Id);
                        else
                            Model.Document.DeleteDataSource(FTree.CurrentNode.Id);
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts in-place editing of the current node's label, only for server script and SQL
        /// nodes.
        /// </summary>
        private void MenuEdit_Click(object sender, RoutedEventArgs e)
        {
            switch (FTree.CurrentNode.NodeType)
            {
                case enNodeType.ServerScript:
                case enNodeType.SQL:
                    FTree.BeginEdit();
                    break;
            }
        }

        /// <summary>
        /// Each template item creates a server script whose initial text comes from a resource
        /// string; the node is added through the same create event as MenuNew_Click.
        /// </summary>
        private void MenuTemplate1_Click(object sender, RoutedEventArgs e)
        {
            Model.Document.CreateServerScript(Resource.serverscriptsample);
        }

        private void MenuTemplate2_Click(object sender, RoutedEventArgs e)
        {
            Model.Document.CreateServerScript(Resource.PreparedStatement);
        }

        private void MenuTemplate3_Click(object sender, RoutedEventArgs e)
        {
            Model.Document.CreateServerScript(Resource.procedurecall);
        }

        private void MenuTemplate4_Click(object sender, RoutedEventArgs e)
        {
            Model.Document.CreateServerScript(Resource.igridTemplate);
        }

        /// <summary>
        /// Copies the current data source, passing the node's Text rather than its Id. It returns
        /// true only when a copy was requested, so the caller can mark the command handled.
        /// </summary>
        private bool MenuCopy_Click()
        {
            if (FTree.CurrentNode == null) return false;
            switch (FTree.CurrentNode.NodeType)
            {
                case enNodeType.SQL:
                    Model.Document.CopyDataSource(FTree.CurrentNode.Text);
                    return true;
            }
            return false;
        }
    }
}
