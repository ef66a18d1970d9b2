/*
 * Shows a report document as a tree of client script, server scripts, data sources, the document's
 * control hierarchy and variables, and lets server scripts and data sources be reordered by drag
 * and drop. SetAPIDocument stores the model and API documents, subscribes to the model's create
 * and delete events and calls Filter, which clears and rebuilds every node from the model;
 * KeyworkFilter reaches Filter later through a timer. Each item node carries a NodeTag whose type
 * decides which drags, drops, icons and label edits apply. After a reorder the folder's new order
 * is handed to the model, and if the model rejects it the tree is rebuilt from the model. The two
 * folder-node fields are replaced on each rebuild and used by the create and delete handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using System.Drawing;

namespace MatrixReportEditor
{
    public class ReportTreeView : TreeView
    {
        /// <summary>
        /// Indexes into the control's image list. The indexes returned by getControlImageIndex come
        /// from the same list, since both are assigned to ImageIndex and SelectedImageIndex.
        /// </summary>
        public const int IMG_JSCRIPT = 0;
        public const int IMG_FOLDER = 1;
        public const int IMG_FOLDER_OPEN = 2;
        public const int IMG_BIZ_SCRIPT = 3;
        public const int IMG_BIZ_SQL = 4;
        public const int IMG_SERVER = 8;

        /// <summary>
        /// Folder nodes for server scripts and data sources, kept so the model's create and delete
        /// handlers can reach them directly. Each Filter call that has a model replaces them with
        /// newly built nodes.
        /// </summary>
        TreeNode mServerScriptFolderNode;
        TreeNode mDataBaseFolderNode;

        /// <summary>
        /// The model and API documents from the last SetAPIDocument call. They are kept so that a
        /// drop the model rejects can rebuild the tree by passing them back to SetAPIDocument.
        /// </summary>
        APIDocument mServerAPI;        
        DocumentModel mDocumentModel;
        APIDocument mClientAPI;

        /// <summary>
        /// Timer created on the first KeyworkFilter call, and the most recent keyword it was given.
        /// The tick handler reads filterKeyword, so only the latest keyword of a burst is applied.
        /// </summary>
        Timer keywordSearchTimer;
        string filterKeyword;

        public ReportTreeView()
        {
            // Wires the mouse and drag events. AllowDrop must be true for DragEnter, DragOver and
            // DragDrop to fire on this control.
            this.NodeMouseClick += new TreeNodeMouseClickEventHandler(ReportTreeView_NodeMouseClick);

            this.MouseDown += new MouseEventHandler(ReportTreeView_MouseDown);

            this.AllowDrop = true;
            this.ItemDrag += new ItemDragEventHandler(ReportTreeView_ItemDrag);
            this.DragOver += new DragEventHandler(ReportTreeView_DragOver);
            this.DragEnter += new DragEventHandler(ReportTreeView_DragEnter);
            this.DragDrop += new DragEventHandler(ReportTreeView_DragDrop);
        }

        /// <summary>
        /// Completes a reorder started in ItemDrag. The node under the drop point is found again
        /// from screen coordinates. A move happens only for SQL onto SQL or the data source folder,
        /// or for a server script onto a server script or the server script folder; any other
        /// pairing leaves the tree alone. The empty catch discards any exception.
        /// </summary>
        private void ReportTreeView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                Point pointToClient = this.PointToClient(new Point(e.X, e.Y));
                TreeNode destinationNode = this.GetNodeAt(pointToClient);
                TreeNode nodeToMove = (TreeNode)e.Data.GetData(typeof(TreeNode));
                // Dropping a node onto itself changes nothing.
                if (!nodeToMove.Equals(destinationNode))
                {
                    if (nodeToMove != null && destinationNode != null)
                    {
                        NodeTag destTag = destinationNode.Tag as NodeTag;
                        NodeTag srcTag = nodeToMove.Tag as NodeTag;

                        KeyValueCollection kvSql = null;
                        bool changed = false;
                        int destIndex = -1;

                        if (destTag != null && srcTag != null)
                        {

                            TreeNode node;

                            if (srcTag.NodeType == enNodeType.SQL)
                            {
                                if (destTag.NodeType == enNodeType.SQL)
                                {
                                    // Dropping onto a sibling puts the dragged node at the
                                    // sibling's former index. Example: with children A, B, C,
                                    // dragging C onto A gives destIndex 0; removing C leaves A, B,
                                    // and inserting at 0 gives C, A, B. Dragging A onto C gives
                                    // destIndex 2; removal leaves B, C, and insertion gives B, C,
                                    // A. So a node dragged downward lands after its target.
                                    destIndex = destinationNode.Parent.Nodes.IndexOf(destinationNode);
                                    destinationNode.Parent.Nodes.Remove(nodeToMove);
                                    destinationNode.Parent.Nodes.Insert(destIndex, nodeToMove);
                                    changed = true;
                                }
                                else if (destTag.NodeType == enNodeType.SQLFolder)
                                {
                                    // Dropping on the folder itself moves the node to the top.
                                    // Removing through the folder's collection detaches the node
                                    // from its actual parent, so the Insert never sees the node
                                    // twice.
                                    destinationNode.Nodes.Remove(nodeToMove);
                                    destinationNode.Nodes.Insert(0, nodeToMove);
                                    changed = true;
                                }

                                if (changed)
                                {

                                    // The list is rebuilt from each child's tag Data, so the
                                    // collection handed to the model lists the folder's items in
                                    // their displayed order.
                                    kvSql = new KeyValueCollection();
                                    // After the move, nodeToMove.Parent is the data source folder
                                    // in both cases, so this loop walks the folder's children.
                                    foreach (TreeNode tn in nodeToMove.Parent.Nodes)
                                    {
                                        node = tn;
                                        destTag = node.Tag as NodeTag;
                                        kvSql.Add(destTag.Data);
                                    }

                                    // When the model refuses the new order, SetAPIDocument is
                                    // called with the stored model and API documents. That
                                    // rebuilds the whole tree from the model, which undoes the
                                    // on-screen move and also clears any keyword filter.
                                    if (!mDocumentModel.UpdateDataSourceList(kvSql))
                                    {
                                        this.SetAPIDocument(mClientAPI, mServerAPI, mDocumentModel);
                                    }
                                }

                            }
                            else if (srcTag.NodeType == enNodeType.ServerScript)
                            {
                                // Server scripts follow the same rules as data sources, against
                                // their own node types, and their order goes to
                                // UpdateServerScriptList instead.
                                if (destTag.NodeType == enNodeType.ServerScript)
                                {
                                    destIndex = destinationNode.Parent.Nodes.IndexOf(destinationNode);
                                    destinationNode.Parent.Nodes.Remove(nodeToMove);
                                    destinationNode.Parent.Nodes.Insert(destIndex, nodeToMove);
                                    changed = true;
                                }
                                else if (destTag.NodeType == enNodeType.ServerScriptFolder)
                                {
                                    destinationNode.Nodes.Remove(nodeToMove);
                                    destinationNode.Nodes.Insert(0, nodeToMove);
                                    changed = true;
                                }
                                if (changed)
                                {
                                    kvSql = new KeyValueCollection();
                                    foreach (TreeNode tn in nodeToMove.Parent.Nodes)
                                    {
                                        node = tn;
                                        destTag = node.Tag as NodeTag;
                                        kvSql.Add(destTag.Data);
                                    }

                                    if (!mDocumentModel.UpdateServerScriptList(kvSql))
                                    {
                                        this.SetAPIDocument(mClientAPI, mServerAPI, mDocumentModel);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// Decides, once as the drag enters the control, whether a move is allowed. Effect is set
        /// to the allowed effect only for SQL onto SQL or the data source folder, or for a server
        /// script onto a server script or its folder; otherwise it is left unchanged. DragOver does
        /// not touch Effect, so this decision holds while the pointer moves, and DragDrop checks
        /// the node types again on its own.
        /// </summary>
        private void ReportTreeView_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                Point pointToClient = this.PointToClient(new Point(e.X, e.Y));
                TreeNode destinationNode = this.GetNodeAt(pointToClient);
                TreeNode nodeToMove = (TreeNode)e.Data.GetData(typeof(TreeNode));
                if (nodeToMove != null && destinationNode != null)
                {
                    NodeTag destTag = destinationNode.Tag as NodeTag;
                    NodeTag srcTag = nodeToMove.Tag as NodeTag;
                    if (destTag != null && srcTag != null)
                    {
                        if (srcTag.NodeType == enNodeType.SQL)
                        {
                            if (destTag.NodeType == enNodeType.SQL || destTag.NodeType == enNodeType.SQLFolder)
                            {
                                e.Effect = e.AllowedEffect;
                            }
                        }
                        else if (srcTag.NodeType == enNodeType.ServerScript)
                        {
                            if (destTag.NodeType == enNodeType.ServerScript || destTag.NodeType == enNodeType.ServerScriptFolder)
                            {
                                e.Effect = e.AllowedEffect;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Selects whichever node is under the pointer as it moves, so the prospective drop target
        /// is highlighted. Over empty space GetNodeAt returns null and the selection is cleared.
        /// </summary>
        private void ReportTreeView_DragOver(object sender, DragEventArgs e)
        {
            Point pointToClient = this.PointToClient(new Point(e.X, e.Y));
            this.SelectedNode = this.GetNodeAt(pointToClient);
        }

        /// <summary>
        /// Starts a move drag only for server script and SQL nodes, and only when their folder
        /// holds more than one child, since a single child has nothing to be reordered against.
        /// DoDragDrop does not return until the drag ends, so DragEnter, DragOver and DragDrop all
        /// run inside this call.
        /// </summary>
        private void ReportTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            try
            {
                TreeNode nodeToMove = e.Item as TreeNode;
                if (nodeToMove == null) return;

                NodeTag tag = nodeToMove.Tag as NodeTag;
                if (tag == null) return;

                switch (tag.NodeType)
                {
                    case enNodeType.ServerScript:
                    case enNodeType.SQL:
                        if (nodeToMove.Parent.Nodes.Count > 1)
                        {
                            this.DoDragDrop(e.Item, DragDropEffects.Move);
                        }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// A right click selects the node under the pointer, so SelectedNode points at that node
        /// for whatever handles the click next. A click on empty space leaves the selection as it
        /// was.
        /// </summary>
        private void ReportTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    Point mousePosition = new Point(e.X, e.Y);
                    TreeNode selectedNode = this.GetNodeAt(mousePosition);
                    if (selectedNode != null)
                    {
                        this.SelectedNode = selectedNode;// Select the clicked node
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Item nodes get label editing turned on so their captions can be renamed, while folders
        /// and forms do not.
        /// </summary>
        private void ReportTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            NodeTag tag = e.Node.Tag as NodeTag;
            if (tag == null) return;
          
            // LabelEdit belongs to the whole control, so each click sets it for the clicked node's
            // type. Control nodes match no case and keep whatever setting the previous click left.
            switch (tag.NodeType)
            {
                case enNodeType.ClientScriptFolder:
                case enNodeType.ServerScriptFolder:
                case enNodeType.SQLFolder:                    
                case enNodeType.DocumentFolder:                    
                    // A folder picks its selected icon from whether it is expanded at the moment
                    // of the click.
                    if (e.Node.IsExpanded)
                        e.Node.SelectedImageIndex = ReportTreeView.IMG_FOLDER_OPEN;
                    else
                        e.Node.SelectedImageIndex = ReportTreeView.IMG_FOLDER;
                    this.LabelEdit = false;
                    break;
                case enNodeType.ServerScript:
                    e.Node.SelectedImageIndex = ReportTreeView.IMG_BIZ_SCRIPT;
                    this.LabelEdit = true;
                    break;

                case enNodeType.ClientScript:
                    e.Node.SelectedImageIndex = ReportTreeView.IMG_JSCRIPT;
                    this.LabelEdit = true;
                    break;

                case enNodeType.SQL:
                    e.Node.SelectedImageIndex = ReportTreeView.IMG_BIZ_SQL;
                    this.LabelEdit = true;
                    break;

                case enNodeType.Form:                    
                    this.LabelEdit = false;
                    break;
            }
        }

        /// <summary>
        /// Drops the references to the server script folder node, the model and the API documents
        /// when the control is finalized.
        /// </summary>
        ~ReportTreeView()
        {
            mServerScriptFolderNode = null;
            mServerAPI = null;            
            mDocumentModel = null;
            mClientAPI = null;
        }

        /// <summary>
        /// Throttles filtering while a keyword is typed. The first call starts a 300 ms timer, and
        /// later calls only replace the pending keyword, so the tick filters with the newest one.
        /// Example: 'a' at 0 ms and 'ab' at 100 ms give one Filter('ab') at about 300 ms; 'abc' at
        /// 350 ms starts the timer again and filters near 650 ms.
        /// </summary>
        public void KeyworkFilter(string keyword)
        {
            if (keywordSearchTimer == null)
            {
                keywordSearchTimer = new Timer();
                keywordSearchTimer.Interval = 300;
                keywordSearchTimer.Tick += new EventHandler(keywordSearchTimer_Tick);
            }
            this.filterKeyword = keyword;

            // While the timer runs it is not restarted, so the wait counts from the first keyword
            // of a burst, not the last.
            if (keywordSearchTimer.Enabled) return;
            keywordSearchTimer.Start();
        }

        /// <summary>
        /// Clears and rebuilds the whole tree from the model, keeping only items whose text
        /// contains the keyword, compared in lower case. A null or empty keyword keeps everything,
        /// and with no model the tree stays empty. Only server scripts, data sources and leaf
        /// controls are filtered; the JScript node, variables and system variables always appear.
        /// </summary>
        public void Filter(string keyword)
        {
            keyword = keyword == null ? "" : keyword.ToLower();
            bool hasFilter = !string.IsNullOrEmpty(keyword);
            // BeginUpdate and EndUpdate bracket the rebuild so the control repaints once instead
            // of once for each added node.
            BeginUpdate();
            Nodes.Clear();
            if (mDocumentModel != null)
            {
                TreeNode tNode = null;
                tNode = Nodes.Add("Client", "Client Script", ReportTreeView.IMG_FOLDER);                
                tNode.Tag = new NodeTag(enNodeType.ClientScriptFolder, null);

                tNode.SelectedImageIndex = ReportTreeView.IMG_FOLDER;
                tNode.ImageIndex = ReportTreeView.IMG_FOLDER;                
                
                tNode = tNode.Nodes.Add("JScript", "JScript", ReportTreeView.IMG_JSCRIPT);
                // The single client script node is tagged with a ServerScriptElement under a fixed
                // key that holds the value of getClientScript(). It is never filtered.
                tNode.Tag = new NodeTag(enNodeType.ClientScript, new ServerScriptElement("#JScript#", "JScript", mDocumentModel.getClientScript()));

                tNode.SelectedImageIndex = ReportTreeView.IMG_JSCRIPT;
                tNode.ImageIndex = ReportTreeView.IMG_JSCRIPT;                
                tNode.Expand();

                mServerScriptFolderNode = Nodes.Add("Server", "Server Script", ReportTreeView.IMG_FOLDER);
                mServerScriptFolderNode.Tag = new NodeTag(enNodeType.ServerScriptFolder, null);

                mServerScriptFolderNode.SelectedImageIndex = ReportTreeView.IMG_FOLDER;
                mServerScriptFolderNode.ImageIndex = ReportTreeView.IMG_FOLDER;

                KeyValueCollection scripts = mDocumentModel.getServerScripts();
                if (scripts != null)
                {
                    foreach (ServerScriptElement element in scripts)
                    {
                        if (hasFilter)
                        {
                            // Server scripts are matched on Caption, and an empty caption never
                            // matches a non-empty keyword. Example: keyword 'Sum' becomes 'sum'
                            // and matches the caption 'MonthlySummary'.
                            if (string.IsNullOrEmpty(element.Caption) || element.Caption.ToLower().IndexOf(keyword) < 0)
                            {
                                continue;
                            }
                        }

                        TreeNode scriptNode = mServerScriptFolderNode.Nodes.Add(element.Key, element.Caption, ReportTreeView.IMG_BIZ_SCRIPT);
                        // The handler's closure captures this node, so a later Caption change on
                        // the element updates the node's text.
                        element.OnTextPropertieChange += delegate(object sender3, TextPropertieChangeArgs e3)
                        {
                            if (e3.Name.Equals("Caption"))
                                scriptNode.Text = e3.Text;
                        };
                        scriptNode.Tag = new NodeTag(enNodeType.ServerScript, element);

                        scriptNode.SelectedImageIndex = ReportTreeView.IMG_BIZ_SCRIPT;
                        scriptNode.ImageIndex = ReportTreeView.IMG_BIZ_SCRIPT;
                    }
                }
                mServerScriptFolderNode.Expand();

                mDataBaseFolderNode = Nodes.Add("SQLFolder", "Data Source", ReportTreeView.IMG_FOLDER);
                mDataBaseFolderNode.Tag = new NodeTag(enNodeType.SQLFolder, null);
                
                mDataBaseFolderNode.SelectedImageIndex = ReportTreeView.IMG_FOLDER;
                mDataBaseFolderNode.ImageIndex = ReportTreeView.IMG_FOLDER;

                if (mDocumentModel.DataSources != null)
                {
                    foreach (DataSourceElement element in mDocumentModel.DataSources)
                    {
                        if (hasFilter)
                        {
                            // Data sources are matched on Value, the same text shown as the node's
                            // label.
                            if (string.IsNullOrEmpty(element.Value) || element.Value.ToLower().IndexOf(keyword) < 0)
                            {
                                continue;
                            }
                        }

                        TreeNode sqlNode = mDataBaseFolderNode.Nodes.Add(element.Key, element.Value, ReportTreeView.IMG_BIZ_SQL);
                        
                        element.OnTextPropertieChange += delegate(object sender3, TextPropertieChangeArgs e3)
                        {
                            if (e3.Name.Equals("Caption"))
                                sqlNode.Text = e3.Text;
                        };
                        sqlNode.Tag = new NodeTag(enNodeType.SQL, element);

                        sqlNode.SelectedImageIndex = ReportTreeView.IMG_BIZ_SQL;
                        sqlNode.ImageIndex = ReportTreeView.IMG_BIZ_SQL;
                    }
                }
                mDataBaseFolderNode.Expand();
                
            
                tNode = Nodes.Add("Document", "Document", ReportTreeView.IMG_FOLDER);
                tNode.Tag = new NodeTag(enNodeType.DocumentFolder, null);
                tNode.SelectedImageIndex = ReportTreeView.IMG_FOLDER;
                tNode.ImageIndex = ReportTreeView.IMG_FOLDER;

                TreeNode controlNode;
                if (mDocumentModel.ControlList != null)
                {
                    KeyValueCollection controlList = mDocumentModel.getHierarchyControlTree();
                    if (controlList != null)
                    {
                        foreach (ControlTreeNode control in controlList)
                        {
                            // Only leaf controls are filtered by Key. A control with children is
                            // always added, and its subtree is filtered by createControlSubNodes.
                            if (!control.HasChildrens)
                            {
                                if (hasFilter)
                                {
                                    if (string.IsNullOrEmpty(control.Key) || control.Key.ToLower().IndexOf(keyword) < 0)
                                    {
                                        continue;
                                    }
                                }
                            }                           

                            // A root entry without a ControlElement is shown as a Form node with
                            // the form icon. Any other entry becomes a Control node whose icon
                            // comes from its element's ICon name.
                            if (control.ControlElement == null)
                            {
                                controlNode = tNode.Nodes.Add(control.Key, control.Key, ReportTreeView.getControlImageIndex("Form"));
                                controlNode.Tag = new NodeTag(enNodeType.Form, control);

                                controlNode.SelectedImageIndex = ReportTreeView.getControlImageIndex("Form");
                                controlNode.ImageIndex = ReportTreeView.getControlImageIndex("Form");

                                createControlSubNodes(controlNode, control, hasFilter, keyword);
                            }
                            else
                            {
                                controlNode = tNode.Nodes.Add(control.Key, control.Key, ReportTreeView.getControlImageIndex(control.ControlElement.ICon));
                                controlNode.Tag = new NodeTag(enNodeType.Control, control);

                                controlNode.SelectedImageIndex = ReportTreeView.getControlImageIndex(control.ControlElement.ICon);
                                controlNode.ImageIndex = ReportTreeView.getControlImageIndex(control.ControlElement.ICon);

                                createControlSubNodes(controlNode, control, hasFilter, keyword);
                            }
                        }
                    }
                }

                // Variables are listed without filtering. Each is tagged with a KeyValueItem made
                // of a colon plus the name, so 'Year' is tagged ':Year'.
                if (mDocumentModel.Variables != null && mDocumentModel.Variables.Count > 0)
                {
                    tNode = tNode.Nodes.Add("Variables", "Variables",  ReportTreeView.IMG_FOLDER);
                    tNode.Tag = new NodeTag(enNodeType.DocumentFolder, null);

                    tNode.SelectedImageIndex = ReportTreeView.IMG_FOLDER;
                    tNode.ImageIndex = ReportTreeView.IMG_FOLDER;

                    foreach (string vName in mDocumentModel.Variables)
                    {
                        string key = vName;
                        TreeNode vNode = tNode.Nodes.Add(key, key, ReportTreeView.getControlImageIndex("Variable"));
                        vNode.Tag = new NodeTag(enNodeType.Control, new KeyValueItem(":" + key));

                        vNode.SelectedImageIndex = ReportTreeView.getControlImageIndex("Variable");
                        vNode.ImageIndex = ReportTreeView.getControlImageIndex("Variable");
                    }
                }

                // CheckSessionVariables runs before SessionVariables is read, so the list shown is
                // the one that call leaves behind.
                mDocumentModel.CheckSessionVariables();
                if (mDocumentModel.SessionVariables != null && mDocumentModel.SessionVariables.Count > 0)
                {
                    tNode = tNode.Nodes.Add("System Variables", "System Variables",  ReportTreeView.IMG_FOLDER);
                    tNode.Tag = new NodeTag(enNodeType.DocumentFolder, null);

                    tNode.SelectedImageIndex = ReportTreeView.IMG_FOLDER;
                    tNode.ImageIndex = ReportTreeView.IMG_FOLDER;

                    foreach (string vName in mDocumentModel.SessionVariables)
                    {
                        string key = vName;
                        TreeNode vNode = tNode.Nodes.Add(key, key, ReportTreeView.getControlImageIndex("Variable"));
                        // System variables also get a trailing dollar sign, so 'UserId' is tagged
                        // ':UserId$'.
                        vNode.Tag = new NodeTag(enNodeType.Control, new KeyValueItem(":" + key + "$"));

                        vNode.SelectedImageIndex = ReportTreeView.getControlImageIndex("Variable");
                        vNode.ImageIndex = ReportTreeView.getControlImageIndex("Variable");
                    }
                }
            }

            // With a keyword, every node is expanded so each match is visible without manual
            // expanding.
            if (hasFilter)
            {
                this.ExpandAll();
            }

            EndUpdate();
        }

        /// <summary>
        /// Adds a control's children to its tree node, depth first. Leaves are filtered by Key as
        /// at the root level, while containers are always added, so a container whose children all
        /// miss the keyword still appears with no children. Example: keyword 'btn' under a panel
        /// holding 'btnOk' and 'lbl1' gives the panel with only 'btnOk'. Every child becomes a
        /// Control node, with its icon read from ControlElement.ICon.
        /// </summary>
        private void createControlSubNodes(TreeNode treeParent, ControlTreeNode ctlParent, bool hasFilter, string keyword)
        {
            if (ctlParent.HasChildrens)
            {
                TreeNode tNode;

                foreach (ControlTreeNode sub in ctlParent.Chilrens)
                {
                    if (!sub.HasChildrens)
                    {
                        if (hasFilter)
                        {
                            if (string.IsNullOrEmpty(sub.Key) || sub.Key.ToLower().IndexOf(keyword) < 0)
                            {
                                continue;
                            }
                        }
                    }

                    tNode = treeParent.Nodes.Add(sub.Key, sub.Key, ReportTreeView.getControlImageIndex(sub.ControlElement.ICon));
                    tNode.Tag = new NodeTag(enNodeType.Control, sub);

                    tNode.SelectedImageIndex = ReportTreeView.getControlImageIndex(sub.ControlElement.ICon);
                    tNode.ImageIndex = ReportTreeView.getControlImageIndex(sub.ControlElement.ICon);

                    createControlSubNodes(tNode, sub, hasFilter, keyword);
                }
            }                       
        }

        /// <summary>
        /// Stops the timer before filtering, so the next KeyworkFilter call starts a new wait
        /// rather than being skipped.
        /// </summary>
        private void keywordSearchTimer_Tick(object sender, EventArgs e)
        {
            this.keywordSearchTimer.Stop();                        
            this.Filter(this.filterKeyword);            
        }

        /// <summary>
        /// Stores the model and API documents and rebuilds the tree with no filter. Removing the
        /// handlers before adding them keeps one subscription per model when the same model is
        /// passed again; removing a handler that was never added has no effect.
        /// </summary>
        public void SetAPIDocument(APIDocument client, APIDocument server, DocumentModel document)
        {
            this.mClientAPI = client;
            this.mServerAPI = server;            
            this.mDocumentModel = document;

            if (this.mDocumentModel != null)
            {
                this.mDocumentModel.OnCreateElement -= new EventHandler<OnNodeTagEventArgs>(mDocumentModel_OnCreateElement);
                this.mDocumentModel.OnDeleteElement -= new EventHandler<OnNodeTagEventArgs>(mDocumentModel_OnDeleteElement);
                this.mDocumentModel.OnCreateElement += new EventHandler<OnNodeTagEventArgs>(mDocumentModel_OnCreateElement);
                this.mDocumentModel.OnDeleteElement += new EventHandler<OnNodeTagEventArgs>(mDocumentModel_OnDeleteElement);
            }
            
            this.Filter(string.Empty);                                    
        }

        /// <summary>
        /// Removes the node for a deleted server script or data source by scanning its folder from
        /// the end for the first tag whose Data.Key equals the event's key. If no node matches, for
        /// instance because a filter hid it, nothing changes. Exceptions are logged, not rethrown.
        /// </summary>
        void mDocumentModel_OnDeleteElement(object sender, OnNodeTagEventArgs e)
        {
            try
            {
                int i;
                NodeTag nt;
                if (e.NodeType == enNodeType.ServerScript)
                {
                    for (i = this.mServerScriptFolderNode.Nodes.Count - 1; i >= 0; i--)
                    {
                        nt = this.mServerScriptFolderNode.Nodes[i].Tag as NodeTag;
                        if (nt != null && nt.Data.Key == e.Data.Key)
                        {
                            this.mServerScriptFolderNode.Nodes.RemoveAt(i);
                            break;
                        }
                    }
                }
                else if (e.NodeType == enNodeType.SQL)
                {
                    for (i = this.mDataBaseFolderNode.Nodes.Count - 1; i >= 0; i--)
                    {
                        nt = this.mDataBaseFolderNode.Nodes[i].Tag as NodeTag;
                        if (nt != null && nt.Data.Key == e.Data.Key)
                        {
                            this.mDataBaseFolderNode.Nodes.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogManager.WriteLog("ReportTreeView.OnDeleteElement()", exc);
            }            
        }

        /// <summary>
        /// Appends a node for a newly created server script or data source at the end of its
        /// folder, labelled with the element's Caption. It hooks the same caption-change update
        /// that Filter uses and expands the folder. The node is added whether or not it matches the
        /// current filter, and exceptions are logged.
        /// </summary>
        void mDocumentModel_OnCreateElement(object sender, OnNodeTagEventArgs e)
        {
            try
            {
                if (e.NodeType == enNodeType.ServerScript)
                {
                    ServerScriptElement se = e.Data as ServerScriptElement;
                    TreeNode tNode = this.mServerScriptFolderNode.Nodes.Add(e.Data.Key, se.Caption, ReportTreeView.IMG_BIZ_SCRIPT);                    

                    se.OnTextPropertieChange += delegate(object sender3, TextPropertieChangeArgs e3)
                    {
                        if (e3.Name.Equals("Caption"))
                            tNode.Text = e3.Text;
                    };
                    tNode.Tag = new NodeTag(e.NodeType, se);

                    tNode.SelectedImageIndex = ReportTreeView.IMG_BIZ_SCRIPT;
                    tNode.ImageIndex = ReportTreeView.IMG_BIZ_SCRIPT;

                    this.mServerScriptFolderNode.Expand();
                }
                else if (e.NodeType == enNodeType.SQL)
                {
                    DataSourceElement se = e.Data as DataSourceElement;
                    TreeNode tNode = this.mDataBaseFolderNode.Nodes.Add(e.Data.Key, se.Caption, ReportTreeView.IMG_BIZ_SQL);

                    se.OnTextPropertieChange += delegate(object sender3, TextPropertieChangeArgs e3)
                    {
                        if (e3.Name.Equals("Caption"))
                            tNode.Text = e3.Text;
                    };
                    tNode.Tag = new NodeTag(e.NodeType, se);

                    tNode.SelectedImageIndex = ReportTreeView.IMG_BIZ_SQL;
                    tNode.ImageIndex = ReportTreeView.IMG_BIZ_SQL;

                    this.mDataBaseFolderNode.Expand();
                }
            }
            catch (Exception exc)
            {
                LogManager.WriteLog("ReportTreeView.OnCreateElement()", exc);
            }               
        }

        /// <summary>
        /// Maps a control's icon name to an image list index, ignoring case, with several names
        /// sharing an index. A null name becomes an empty string, and that and every unlisted name
        /// fall through to the default index.
        /// </summary>
        private static int getControlImageIndex(string iconName)
        {
            if (iconName == null) iconName = "";

            iconName = iconName.ToLower();

            switch (iconName)
            {
                case "button":
                    return 8;
                case "checkbox":
                    return 10;
                case "combobox":
                    return 11;
                case "datepicker":
                    return 13;
                case "image":
                    return 15;
                case "label":
                case "textblock":
                    return 24;
                case "radio":
                case "radiobox":
                case "radiobutton":
                    return 23;
                case "textbox":
                case "inputbox":
                case "matrixtextbox":
                    return 21;
                case "matrixchart":
                case "chart":
                case "cchartview":
                case "gchartview":
                    return 9;
                case "datagrid":
                case "grid":
                case "matrixgrid":
                case "matrixtreebrid":
                case "matrixdatagrid":
                    return 18;
                case "matrixtreecombobox":
                case "treecombobox":
                case "treecombo":
                case "multicombo":
                    return 22;
                case "matrixcubegrid":
                case "matrixolapgrid":
                    return 17;
                case "gauge":
                case "matrixgauge":
                    return 19;
                case "matrixbrowser":
                    return 25;
                case "matrixspreadsheet":
                    return 26;
                case "matrixgroupcontrol":
                    return 20;
                case "customcontrol":
                    return 12;
                case "form":
                case "sheet":
                    return 14;
                case "variable":
                    return 36;
                default:
                    return 27;
            }
        }               
    }
}
