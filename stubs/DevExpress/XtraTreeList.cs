// Stand-in for the DevExpress WinForms controls: called members only, built on the nearest WinForms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Cell, Button, Column }

    /// <summary>
    /// A tree with columns: a TreeView whose nodes are TreeListNodes holding a value per column. Each node
    /// shows the display texts of the visible columns; its image, colours and font come from the
    /// GetSelectImage and NodeCellStyle events and the format conditions. Several nodes may be
    /// selected (Ctrl and Shift clicks); the focused node is the TreeView's selected node. With DragNodes, a
    /// node dropped on another becomes its last child, then AfterDragNode is raised.
    /// </summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        private readonly Dictionary<int, TreeListNode> nodesById = new Dictionary<int, TreeListNode>();
        private int nextId;
        private ToolTipController toolTipController;
        private bool mouseSelecting, doubleClicking;
        private TreeListNode focusedNode;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            Selection = new TreeListMultiSelection(this);
            FormatConditions = new StyleFormatConditionCollection(this);
            OptionsBehavior = new TreeListOptionsBehavior(this);
            OptionsView = new TreeListOptionsView(this);
            OptionsSelection = new TreeListOptionsSelection();
            OptionsMenu = new TreeListOptionsMenu();
            ViewInfo = new TreeListViewInfo(this);
            HideSelection = false;
            ApplyOptions();
        }

        public new TreeListNodes Nodes { get; private set; }
        public TreeListColumnCollection Columns { get; private set; }
        public TreeListMultiSelection Selection { get; private set; }
        public StyleFormatConditionCollection FormatConditions { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; private set; }
        public TreeListViewInfo ViewInfo { get; private set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public string DataMember { get; set; }

        /// <summary>The images of the nodes (ImageIndex, SelectImageIndex, GetSelectImage).</summary>
        public object SelectImageList { get { return ImageList; } set { ImageList = value as ImageList; } }

        public ToolTipController ToolTipController
        {
            get { return toolTipController; }
            set { if (toolTipController != null) toolTipController.Release(this); toolTipController = value; if (value != null) value.Serve(this); }
        }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event GetSelectImageEventHandler GetSelectImage;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event CellValueChangedEventHandler CellValueChanged;
        public event BeforeDragNodeEventHandler BeforeDragNode;
        public event NodeEventHandler AfterDragNode;
        public new event NodeEventHandler AfterExpand;
        public event EventHandler SelectionChanged;

        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set
            {
                if (value != null && value.TreeList != this) return;
                if (value != null) { for (TreeListNode p = value.ParentNode; p != null; p = p.ParentNode) p.Expanded = true; }
                if (value != null && value.View == null) return;
                SelectedNode = value == null ? null : value.View;
                if (value == null) ChangeFocus(null);
            }
        }

        public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }

        /// <summary>Adds a node holding the values (by column index) under the parent, or at the root.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode(nextId++, nodeData as object[] ?? new[] { nodeData });
            nodesById[node.Id] = node;
            (parentNode == null ? Nodes : parentNode.Nodes).Insert(node);
            return node;
        }

        /// <summary>Adds a node under the node of the given id; -1 adds it at the root.</summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId)
        {
            TreeListNode parent;
            nodesById.TryGetValue(parentNodeId, out parent);
            return AppendNode(nodeData, parent);
        }

        public void DeleteNode(TreeListNode node)
        {
            if (node == null || node.TreeList != this) return;
            node.Owner.Detach(node);
            Forget(node);
        }

        /// <summary>Makes the node the last child of the destination (the root when null).</summary>
        public void MoveNode(TreeListNode sourceNode, TreeListNode destinationNode)
        {
            if (sourceNode == null || sourceNode.TreeList != this) return;
            for (TreeListNode p = destinationNode; p != null; p = p.ParentNode) if (p == sourceNode) return;
            bool focused = sourceNode == focusedNode;
            sourceNode.Owner.Detach(sourceNode);
            (destinationNode == null ? Nodes : destinationNode.Nodes).Insert(sourceNode);
            if (focused) FocusedNode = sourceNode;
        }

        public void ClearNodes() { Nodes.Clear(); }
        public void BeginUnboundLoad() { BeginUpdate(); }
        public void EndUnboundLoad() { EndUpdate(); }

        /// <summary>Ends a batch of changes; every node is asked again for its image and style.</summary>
        public new void EndUpdate()
        {
            RefreshAllNodes();
            base.EndUpdate();
        }
        public void BeginInit() { }
        public void EndInit() { RefreshAllNodes(); }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var info = new TreeListHitInfo { MousePoint = pt };
            TreeViewHitTestInfo hit = HitTest(pt);
            info.Node = hit.Node == null ? null : (TreeListNode)hit.Node.Tag;
            if (info.Node == null) { info.HitInfoType = ClientRectangle.Contains(pt) ? HitInfoType.Empty : HitInfoType.None; return info; }
            info.Column = Columns.Visible.FirstOrDefault();
            info.HitInfoType = hit.Location == TreeViewHitTestLocations.PlusMinus ? HitInfoType.Button : HitInfoType.Cell;
            return info;
        }

        /// <summary>Writes every node, depth first, with the display texts of the visible columns, to an Excel file.</summary>
        public void ExportToXls(string filePath)
        {
            var columns = Columns.Visible.ToList();
            var rows = new List<IList<string>>();
            Action<TreeListNodes> walk = null;
            walk = nodes => { foreach (TreeListNode n in nodes) { rows.Add(columns.Select(c => n.GetDisplayText(c)).ToList()); walk(n.Nodes); } };
            walk(Nodes);
            DevExpress.Export.XlsExport.Write(filePath, columns.Select(c => c.Caption).ToList(), rows);
        }

        private void Forget(TreeListNode node)
        {
            nodesById.Remove(node.Id);
            Selection.Remove(node);
            if (node == focusedNode)
            {
                TreeListNode next = SelectedNode == null ? null : SelectedNode.Tag as TreeListNode;
                ChangeFocus(next != null && next.View != null && next.TreeList == this ? next : null);
            }
            foreach (TreeListNode child in node.Nodes) Forget(child);
        }

        // ---- the view: TreeNodes mirroring the visible nodes ----

        internal void ShowNode(TreeListNode node)
        {
            TreeListNode parent = node.ParentNode;
            if (!node.Visible || node.View != null || (parent != null && parent.View == null)) return;
            TreeNodeCollection target = parent == null ? base.Nodes : parent.View.Nodes;
            int index = node.Owner.TakeWhile(n => n != node).Count(n => n.View != null);
            target.Insert(index, BuildView(node));
            ApplyExpanded(node);
        }

        internal void HideNode(TreeListNode node)
        {
            if (node.View == null) return;
            node.View.Remove();
            ClearView(node);
        }

        private TreeNode BuildView(TreeListNode node)
        {
            node.View = new TreeNode { Tag = node };
            RefreshNode(node);
            foreach (TreeListNode child in node.Nodes) if (child.Visible) node.View.Nodes.Add(BuildView(child));
            return node.View;
        }

        private static void ClearView(TreeListNode node)
        {
            node.View = null;
            foreach (TreeListNode child in node.Nodes) ClearView(child);
        }

        private void ApplyExpanded(TreeListNode node)
        {
            if (node.View == null) return;
            if (node.Expanded) node.View.Expand();
            foreach (TreeListNode child in node.Nodes) ApplyExpanded(child);
        }

        internal void RefreshAllNodes()
        {
            Action<TreeListNodes> walk = null;
            walk = nodes => { foreach (TreeListNode n in nodes) { RefreshNode(n); walk(n.Nodes); } };
            walk(Nodes);
            LabelEdit = OptionsBehavior.Editable && Columns.Visible.Take(1).Any(c => c.OptionsColumn.AllowEdit);
        }

        /// <summary>Sets the node's text, images, colours and font from its values, the events and the format conditions.</summary>
        internal void RefreshNode(TreeListNode node)
        {
            TreeNode view = node.View;
            if (view == null) return;
            view.Text = string.Join(" | ", Columns.Visible.Select(c => node.GetDisplayText(c)));
            var select = new GetSelectImageEventArgs(node, node == focusedNode ? node.SelectImageIndex : node.ImageIndex);
            GetSelectImage?.Invoke(this, select);
            view.ImageIndex = view.SelectedImageIndex = select.NodeImageIndex;
            var appearance = new AppearanceObject();
            foreach (StyleFormatCondition condition in FormatConditions)
                if (condition.Matches(node)) Merge(appearance, condition.Appearance);
            var style = new GetCustomNodeCellStyleEventArgs(node, appearance);
            NodeCellStyle?.Invoke(this, style);
            bool selected = Selection.Contains(node) && node != focusedNode;
            view.BackColor = selected ? SystemColors.Highlight : appearance.Options.UseBackColor ? appearance.BackColor : Color.Empty;
            view.ForeColor = selected ? SystemColors.HighlightText : appearance.Options.UseForeColor ? appearance.ForeColor : Color.Empty;
            view.NodeFont = appearance.Options.UseFont ? appearance.Font : null;
        }

        private static void Merge(AppearanceObject to, AppearanceObject from)
        {
            if (from.Options.UseBackColor) to.BackColor = from.BackColor;
            if (from.Options.UseForeColor) to.ForeColor = from.ForeColor;
            if (from.Options.UseFont) to.Font = from.Font;
        }

        internal void ApplyOptions()
        {
            ShowPlusMinus = OptionsView.ShowButtons;
            ShowLines = OptionsView.ShowHorzLines || OptionsView.ShowVertLines;
            AllowDrop = OptionsBehavior.DragNodes;
            LabelEdit = OptionsBehavior.Editable && Columns.Visible.Take(1).Any(c => c.OptionsColumn.AllowEdit);
        }

        // ---- focus and selection ----

        private void ChangeFocus(TreeListNode node)
        {
            TreeListNode old = focusedNode;
            if (old == node) return;
            focusedNode = node;
            if (old != null) RefreshNode(old);
            if (node != null) RefreshNode(node);
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(node));
        }

        internal void OnSelectionChanged(IEnumerable<TreeListNode> changed)
        {
            foreach (TreeListNode node in changed) RefreshNode(node);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            TreeListNode node = e.Node == null ? null : (TreeListNode)e.Node.Tag;
            if (!mouseSelecting && node != null) Selection.Set(new[] { node });
            ChangeFocus(node);
            base.OnAfterSelect(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            doubleClicking = e.Clicks > 1;
            TreeViewHitTestInfo hit = HitTest(e.Location);
            TreeListNode node = hit.Node == null ? null : (TreeListNode)hit.Node.Tag;
            if (node != null && e.Button == MouseButtons.Left && hit.Location != TreeViewHitTestLocations.PlusMinus)
            {
                bool multi = OptionsSelection.MultiSelect;
                if (multi && (ModifierKeys & Keys.Control) != 0)
                {
                    if (node.Selected) Selection.Remove(node); else Selection.Add(node);
                }
                else if (multi && (ModifierKeys & Keys.Shift) != 0 && focusedNode != null)
                {
                    var visible = VisibleOrder().ToList();
                    int a = visible.IndexOf(focusedNode), b = visible.IndexOf(node);
                    Selection.Set(visible.Skip(Math.Min(a, b)).Take(Math.Abs(a - b) + 1));
                }
                else if (!(multi && OptionsBehavior.KeepSelectedOnClick && node.Selected))
                {
                    Selection.Set(new[] { node });
                }
                mouseSelecting = true;
            }
            try { base.OnMouseDown(e); }
            finally { mouseSelecting = false; }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            doubleClicking = false;
        }

        private IEnumerable<TreeListNode> VisibleOrder()
        {
            for (TreeNode n = base.Nodes.Count > 0 ? base.Nodes[0] : null; n != null; n = n.NextVisibleNode) yield return (TreeListNode)n.Tag;
        }

        // ---- expanding, editing, dragging ----

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            if (doubleClicking && !OptionsBehavior.AllowExpandOnDblClick) e.Cancel = true;
            base.OnBeforeExpand(e);
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            if (doubleClicking && !OptionsBehavior.AllowExpandOnDblClick) e.Cancel = true;
            base.OnBeforeCollapse(e);
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            TreeListNode node = (TreeListNode)e.Node.Tag;
            node.SetExpandedFlag(true);
            RefreshNode(node);
            AfterExpand?.Invoke(this, new NodeEventArgs(node));
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            TreeListNode node = (TreeListNode)e.Node.Tag;
            node.SetExpandedFlag(false);
            RefreshNode(node);
        }

        /// <summary>An edited text becomes the value of the first visible column.</summary>
        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            TreeListColumn column = Columns.Visible.FirstOrDefault();
            if (e.CancelEdit || e.Label == null || column == null) return;
            TreeListNode node = (TreeListNode)e.Node.Tag;
            node.SetValue(column, e.Label);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, e.Label));
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (!OptionsBehavior.DragNodes) return;
            TreeListNode node = ((TreeNode)e.Item).Tag as TreeListNode;
            var args = new BeforeDragNodeEventArgs(node);
            BeforeDragNode?.Invoke(this, args);
            if (node != null && args.CanDrag) DoDragDrop(node, DragDropEffects.Move);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeListNode))) e.Effect = DragDropEffects.Move;
            base.OnDragOver(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            TreeListNode node = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            if (node == null || node.TreeList != this || e.Effect == DragDropEffects.None) return;
            TreeListNode target = CalcHitInfo(PointToClient(new Point(e.X, e.Y))).Node;
            for (TreeListNode p = target; p != null; p = p.ParentNode) if (p == node) return;
            MoveNode(node, target);
            AfterDragNode?.Invoke(this, new NodeEventArgs(node));
        }
    }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public HitInfoType HitInfoType { get; internal set; }
        public Point MousePoint { get; internal set; }
    }

    public class TreeListOptionsBehavior
    {
        private readonly TreeList owner;
        private bool editable = true, dragNodes;
        internal TreeListOptionsBehavior(TreeList owner) { this.owner = owner; }
        public bool Editable { get { return editable; } set { editable = value; owner.ApplyOptions(); } }
        public bool DragNodes { get { return dragNodes; } set { dragNodes = value; owner.ApplyOptions(); } }
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool AutoChangeParent { get; set; } = true;
        public bool EnableFiltering { get; set; }
        public bool ImmediateEditor { get; set; } = true;
        public bool KeepSelectedOnClick { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        private readonly TreeList owner;
        private bool showButtons = true, showHorzLines = true, showVertLines = true;
        internal TreeListOptionsView(TreeList owner) { this.owner = owner; }
        public bool ShowButtons { get { return showButtons; } set { showButtons = value; owner.ApplyOptions(); } }
        public bool ShowHorzLines { get { return showHorzLines; } set { showHorzLines = value; owner.ApplyOptions(); } }
        public bool ShowVertLines { get { return showVertLines; } set { showVertLines = value; owner.ApplyOptions(); } }
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowSummaryFooter { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool InvertSelection { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    /// <summary>The selected nodes, in the order they were selected.</summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly TreeList owner;
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        internal TreeListMultiSelection(TreeList owner) { this.owner = owner; }

        public int Count { get { return nodes.Count; } }
        public TreeListNode this[int index] { get { return nodes[index]; } }
        public bool Contains(TreeListNode node) { return nodes.Contains(node); }

        public void Add(TreeListNode node)
        {
            if (node == null || nodes.Contains(node)) return;
            if (!owner.OptionsSelection.MultiSelect) { Set(new[] { node }); return; }
            nodes.Add(node);
            owner.OnSelectionChanged(new[] { node });
        }

        public void Remove(TreeListNode node)
        {
            if (nodes.Remove(node)) owner.OnSelectionChanged(new[] { node });
        }

        public void Clear() { Set(new TreeListNode[0]); }

        internal void Set(IEnumerable<TreeListNode> selected)
        {
            var newNodes = selected.Distinct().ToList();
            if (newNodes.SequenceEqual(nodes)) return;
            var changed = nodes.Union(newNodes).ToList();
            nodes.Clear();
            nodes.AddRange(newNodes);
            owner.OnSelectionChanged(changed);
        }

        public IEnumerator<TreeListNode> GetEnumerator() { return nodes.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        internal FocusedNodeChangedEventArgs(TreeListNode node) : base(node) { }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class GetStateImageEventArgs : NodeEventArgs
    {
        internal GetStateImageEventArgs(TreeListNode node, int imageIndex) : base(node) { NodeImageIndex = imageIndex; }
        public int NodeImageIndex { get; set; }
    }

    public class GetSelectImageEventArgs : GetStateImageEventArgs
    {
        internal GetSelectImageEventArgs(TreeListNode node, int imageIndex) : base(node, imageIndex) { }
    }
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        internal GetCustomNodeCellStyleEventArgs(TreeListNode node, AppearanceObject appearance) : base(node) { Appearance = appearance; }
        public AppearanceObject Appearance { get; private set; }
    }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        internal CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class BeforeDragNodeEventArgs : NodeEventArgs
    {
        internal BeforeDragNodeEventArgs(TreeListNode node) : base(node) { CanDrag = true; }
        public bool CanDrag { get; set; }
    }
    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        internal FocusedColumnChangedEventArgs(TreeListColumn column) { Column = column; }
        public TreeListColumn Column { get; private set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node: its values by column, its children, and its state in the tree.</summary>
    public class TreeListNode
    {
        private object[] values;
        private object tag;
        private bool expanded, visible = true;
        private int imageIndex = -1, selectImageIndex = -1;

        internal TreeListNode(int id, object[] values)
        {
            Id = id;
            this.values = values;
            Nodes = new TreeListNodes(null, this);
        }

        internal int Id { get; private set; }
        /// <summary>The caller's object; the node's image and style are asked for again when it is set.</summary>
        public object Tag { get { return tag; } set { tag = value; Refresh(); } }
        public TreeListNodes Nodes { get; private set; }
        public TreeListNode ParentNode { get { return Owner == null ? null : Owner.ParentNode; } }
        public TreeList TreeList { get { return Owner == null ? null : Owner.TreeList; } }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        internal TreeListNodes Owner { get; set; }
        internal TreeNode View { get; set; }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; if (View != null) { if (value) View.Expand(); else View.Collapse(); } }
        }

        internal void SetExpandedFlag(bool value) { expanded = value; }

        public void ExpandAll()
        {
            Expanded = true;
            foreach (TreeListNode child in Nodes) child.ExpandAll();
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                if (TreeList == null) return;
                if (value) TreeList.ShowNode(this); else TreeList.HideNode(this);
            }
        }

        public bool Selected
        {
            get { return TreeList != null && TreeList.Selection.Contains(this); }
            set { if (TreeList == null) return; if (value) TreeList.Selection.Add(this); else TreeList.Selection.Remove(this); }
        }

        public bool Focused
        {
            get { return TreeList != null && TreeList.FocusedNode == this; }
            set { if (TreeList != null) TreeList.FocusedNode = value ? this : null; }
        }

        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Refresh(); } }
        public int SelectImageIndex { get { return selectImageIndex; } set { selectImageIndex = value; Refresh(); } }

        /// <summary>The value of a column, given as the column, its index or its field name.</summary>
        public object GetValue(object columnID)
        {
            int i = IndexOf(columnID);
            return i >= 0 && i < values.Length ? values[i] : null;
        }

        public void SetValue(object columnID, object value)
        {
            int i = IndexOf(columnID);
            if (i < 0) return;
            if (i >= values.Length) Array.Resize(ref values, i + 1);
            values[i] = value;
            Refresh();
        }

        public string GetDisplayText(object columnID)
        {
            return Convert.ToString(GetValue(columnID)) ?? "";
        }

        private int IndexOf(object columnID)
        {
            if (columnID is TreeListColumn column) return column.AbsoluteIndex;
            if (columnID is int index) return index;
            if (columnID is string fieldName && TreeList != null)
            {
                TreeListColumn c = TreeList.Columns[fieldName];
                return c == null ? -1 : c.AbsoluteIndex;
            }
            return -1;
        }

        private void Refresh() { if (TreeList != null) TreeList.RefreshNode(this); }
    }

    /// <summary>The child nodes of a node, or the root nodes of a tree.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        private readonly TreeList treeList;
        internal TreeListNodes(TreeList treeList, TreeListNode parentNode) { this.treeList = treeList; ParentNode = parentNode; }

        internal TreeListNode ParentNode { get; private set; }
        internal TreeList TreeList { get { return treeList ?? (ParentNode == null ? null : ParentNode.TreeList); } }
        public int Count { get { return nodes.Count; } }
        public TreeListNode this[int index] { get { return nodes[index]; } }

        public void Clear()
        {
            foreach (TreeListNode node in nodes.ToList()) Remove(node);
        }

        /// <summary>Deletes the node, with its children, from the tree.</summary>
        public void Remove(TreeListNode node)
        {
            if (node.Owner != this) return;
            if (TreeList != null) TreeList.DeleteNode(node); else Detach(node);
        }

        internal void Insert(TreeListNode node)
        {
            node.Owner = this;
            nodes.Add(node);
            if (TreeList != null) { TreeList.ShowNode(node); if (ParentNode != null) TreeList.RefreshNode(ParentNode); }
        }

        internal void Detach(TreeListNode node)
        {
            if (TreeList != null) TreeList.HideNode(node);
            nodes.Remove(node);
            node.Owner = null;
        }

        public IEnumerator<TreeListNode> GetEnumerator() { return nodes.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column: a value of each node, shown while the column is visible.</summary>
    public class TreeListColumn : Component
    {
        private string caption, fieldName;
        private int visibleIndex = -1;

        public TreeListColumn() { OptionsColumn = new TreeListOptionsColumn(); Width = 75; MinWidth = 20; }

        internal TreeListColumnCollection Owner { get; set; }
        internal int AbsoluteIndex { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
        public string Name { get; set; }
        public string Caption { get { return caption; } set { caption = value; Changed(); } }
        public string FieldName { get { return fieldName; } set { fieldName = value; Changed(); } }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }

        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set { if (value != Visible) VisibleIndex = value ? (Owner == null ? 0 : Owner.Visible.Count()) : -1; }
        }

        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value; Changed(); } }

        private void Changed() { if (Owner != null && Owner.TreeList != null) Owner.TreeList.RefreshAllNodes(); }
    }

    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> columns = new List<TreeListColumn>();
        internal TreeListColumnCollection(TreeList treeList) { TreeList = treeList; }

        internal TreeList TreeList { get; private set; }
        internal TreeListColumn this[string fieldName] { get { return columns.FirstOrDefault(c => c.FieldName == fieldName) ?? columns.FirstOrDefault(c => c.Name == fieldName); } }
        internal IEnumerable<TreeListColumn> Visible { get { return columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex); } }
        internal int IndexOf(TreeListColumn column) { return columns.IndexOf(column); }

        public void AddRange(TreeListColumn[] newColumns)
        {
            foreach (TreeListColumn column in newColumns) { column.Owner = this; columns.Add(column); }
            TreeList.RefreshAllNodes();
        }

        public IEnumerator<TreeListColumn> GetEnumerator() { return columns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Object, String }
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    /// <summary>An appearance applied to the nodes whose value in Column meets the condition.</summary>
    public class StyleFormatCondition
    {
        public StyleFormatCondition() { Appearance = new AppearanceObject(); }
        public AppearanceObject Appearance { get; private set; }
        public TreeListColumn Column { get; set; }
        public DevExpress.XtraGrid.FormatConditionEnum Condition { get; set; }
        public object Value1 { get; set; }
        public bool ApplyToRow { get; set; }

        internal bool Matches(TreeListNode node)
        {
            if (Column == null) return false;
            object value = node.GetValue(Column);
            bool equal = Equals(value, Value1) || Convert.ToString(value) == Convert.ToString(Value1);
            switch (Condition)
            {
                case DevExpress.XtraGrid.FormatConditionEnum.Equal: return equal;
                case DevExpress.XtraGrid.FormatConditionEnum.NotEqual: return !equal;
                default: return false;
            }
        }
    }

    public class StyleFormatConditionCollection : IEnumerable<StyleFormatCondition>
    {
        private readonly TreeList owner;
        private readonly List<StyleFormatCondition> conditions = new List<StyleFormatCondition>();
        internal StyleFormatConditionCollection(TreeList owner) { this.owner = owner; }
        public void AddRange(StyleFormatCondition[] newConditions) { conditions.AddRange(newConditions); owner.RefreshAllNodes(); }
        public IEnumerator<StyleFormatCondition> GetEnumerator() { return conditions.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>Tool-tip object of a cell: the node and column under the mouse.</summary>
    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object cell) { Node = node; Column = column; }
        internal TreeListNode Node { get; private set; }
        internal TreeListColumn Column { get; private set; }
        public override bool Equals(object obj) { var o = obj as TreeListCellToolTipInfo; return o != null && o.Node == Node && o.Column == Column; }
        public override int GetHashCode() { return Node == null ? 0 : Node.Id; }
    }

    public class TreeListViewInfo
    {
        private readonly TreeList owner;
        internal TreeListViewInfo(TreeList owner) { this.owner = owner; }
        public TreeListHitTest GetHitTest(Point pt) { return new TreeListHitTest { Node = owner.CalcHitInfo(pt).Node }; }
    }

    public class TreeListHitTest
    {
        public TreeListNode Node { get; internal set; }
    }
}
