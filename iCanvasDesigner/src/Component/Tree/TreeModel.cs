/*
 * Holds a tree of Node items whose roots sit in Nodes, flattens the shown ones into VisibleNodes,
 * and passes node actions on to subscribers through events. Each Node is created with a reference
 * to this model, and the public Notify methods are the entry points that raise the events. Add,
 * Remove and direct changes to expansion flags leave VisibleNodes unchanged; Update rebuilds it
 * and then raises OnUpdated, which is why SelectNode, ExpandAll and CollapsedAll end by calling
 * it. Lookups and check-state queries walk the whole tree depth first, whether a node is shown or
 * not.
 */
using System;
using System.Collections.Generic;

namespace iCANVAS.Dialog.Controls.TreeControl
{
    public class TreeModel : IDisposable
    {
        /// <summary>
        /// Raised only at the end of Update, after VisibleNodes has been rebuilt.
        /// </summary>
        public event EventHandler<EventArgs> OnUpdated;
        public event EventHandler<NodeEventArgs> OnExpanded;
        public event EventHandler<NodeEventArgs> OnCollapsed;
        public event EventHandler<NodeEventArgs> OnRefreshClick;
        public event EventHandler<NodeEventArgs> OnNodeChanged;
        public event EventHandler<NodeEventArgs> OnNodeFindSelect;
        public event EventHandler<NodeEventArgs> OnNodeDataBinded;
        public event EventHandler<NodeHandledEventArgs> OnNodeDoubleClick;
        public event EventHandler<TreeNodeCheckEventArgs> OnNodeCheckStatusChangeBefore;
        public event EventHandler<NodeEventArgs> OnNodeCheckStatusChanged;
        
        /// <summary>
        /// Makes Dispose(bool) run its cleanup once, however often it is called.
        /// </summary>
        bool disposed = false;
        public TreeModel()
        {
            Nodes = new List<Node>();
            VisibleNodes = new List<Node>();
        }

        /// <summary>
        /// Node가 child를 가질경우 보여줄 이미지
        /// </summary>
        public string ExpandImage { get; set; }
        /// <summary>
        /// 접혀있을때 보여줄 이미지
        /// </summary>
        public string CollapsedImage { get; set; }
        /// <summary>
        /// Pack URI folder of the node images; the file dialog's tree points it at its own assembly.
        /// </summary>
        public string ImagePathRoot { get; set; } = "/iCanvasDesigner;component/Images/";
        /// <summary>
        /// 확장이 가능할때 엑스팬더를 보여줄 껀지 여부.
        /// true 혹은 옛날 아키텍처에 의해서 ExpandImage, CollapsedImage가 모두 정의되어 있다면, 
        /// ExpanderImage와 상관없이 무조건 엑스펜더를 보여준다.
        /// </summary>
        public bool ShowExpander { get; set; }

        /// <summary>
        /// Check box의 사용 여부
        /// </summary>
        public bool UseCheckBox { get; set; }

        /// <summary>
        /// Refresh Button의 사용 여부
        /// </summary>
        public bool UseRefresh { get; set; }
        /// <summary>
        /// 최 상위 노드
        /// </summary>
        public List<Node> Nodes { get; set; }

        /// <summary>
        /// Walks every node in pre-order, including collapsed and hidden ones, and compares the
        /// nullable values exactly, so passing null returns only the nodes whose Checked is null.
        /// </summary>
        public List<Node> getCheckStatusNodes(bool? checkStatus)
        {
            List<Node> result = new List<Node>();

            foreach (Node node in Nodes)
            {
                if (node.Checked == checkStatus)
                {
                    result.Add(node);
                }
                // Recurses whether or not this node matched, so matching children of an unmatched
                // parent are still collected.
                getCheckStatusNodesSub(node, result, checkStatus);
            }

            return result;
        }

        private void getCheckStatusNodesSub(Node parentNode, List<Node> result, bool? checkStatus)
        {
            if (parentNode.HasChildrens)
            {
                foreach (Node node in parentNode.Nodes)
                {
                    if (node.Checked == checkStatus)
                    {
                        result.Add(node);
                    }
                    getCheckStatusNodesSub(node, result, checkStatus);
                }
            }
        }
        
        /// <summary>
        /// Update replaces this list with a new instance, so a reference taken earlier goes stale
        /// after the next Update.
        /// </summary>
        public List<Node> VisibleNodes { get; set; }

        public void Clear()
        {
            if (Nodes != null)
            {
                foreach (Node node in Nodes)
                {
                    node.Dispose();
                }
                Nodes.Clear();
            }
            // A new list is assigned even when Nodes was null, so later Add calls always have a
            // root list to use.
            Nodes = new List<Node>();
        }
        /// <summary>
        /// Select and Move TreeNode
        /// </summary>
        /// <param name="node"></param>
        public void SelectNode(Node node)
        {
            // Expands the node itself and every ancestor up to the root, so the whole path becomes
            // visible.
            Node n = node;
            while (n != null)
            {
                n.Expand();
                n = n.Parent;
            }
            // Rebuilds VisibleNodes before the event fires, so handlers can find the node in the
            // flattened list.
            Update();
            NotifyOnNodeFindSelect(node);
        }

        /// <summary>
        /// Returns false without expanding anything or raising an event when no node has the id.
        /// </summary>
        public bool SelectNode(string id)
        {
            Node foundNode = FindNode(id);
            if (foundNode != null)
            {
                SelectNode(foundNode);
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// id값을 가지고 노드 찾기
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Node FindNode(string id) {
            List<Node> findResult = new List<Node>();
            // Passing null as the list makes the search start at the roots.
            findNode(id,null, findResult);
            if ( findResult.Count > 0 ) {
                // The inner return only ends the search at the current level, so more matches can
                // be collected; index 0 is the first match in pre-order.
                return findResult[0];
            }
            return null;
        }

        private void findNode(string id, List<Node> list, List<Node> findResult) {
            if ( list == null ) list = Nodes;
            foreach (Node node in list)
            {
                if (id == node.Id)
                {
                    findResult.Add(node);
                    return;
                }
                if (node.HasChildrens) findNode(id, node.Nodes, findResult);
            }
        }

        /// <summary>
        /// Does not call Update; call it afterwards so the new node appears in VisibleNodes.
        /// </summary>
        public Node Add(string id, string text, Node parent)
        {
            
            Node node = new Node(this);
            node.Id = id;
            node.Text = text;

            if (parent != null)
            {
                // The depth counts from 0 at the roots, for example a child of a depth-2 node gets
                // depth 3.
                node.Depth = parent.Depth + 1;
                node.Parent = parent;
                // Shown only when the parent is both expanded and visible; a child added under a
                // collapsed parent stays hidden until that parent is expanded.
                node.Visible = parent.IsExpanded && parent.Visible;
                parent.Nodes.Add(node);
            }
            else
            {

                node.Depth = 0;
                node.Visible = true;
                Nodes.Add(node);
            }
            return node;
        }

        /// <summary>
        /// The node is detached from its parent's list, or from the root list when it has no
        /// parent, before it is cleared and disposed; VisibleNodes keeps it until the next Update.
        /// </summary>
        public void Remove(Node node)
        {
            if (node.Parent != null) node.Parent.Nodes.Remove(node);
            else Nodes.Remove(node);
            node.Clear();
            node.Dispose();
        }
        /// <summary>
        /// The order of the flattened list is display order: each visible root, then the visible
        /// descendants that FindVisibleNodes gathers. A hidden root's whole subtree is skipped.
        /// </summary>
        public void Update()
        {
            VisibleNodes = new List<Node>();
            foreach (Node node in Nodes)
            {
                if (node.Visible)
                {
                    VisibleNodes.Add(node);
                    node.FindVisibleNodes(VisibleNodes);
                }
            }
            notifyOnUpdated();
        }

        public void ExpandAll()
        {
            foreach (Node node in Nodes)
            {
                // Roots are set here, and Node.ExpandAll handles the descendants; a single Update
                // at the end rebuilds the list once.
                node.IsExpanded = true;
                node.Visible = true;
                node.ExpandAll();
            }
            Update();
        }
        public void CollapsedAll()
        {
            foreach (Node node in Nodes)
            {
                node.IsExpanded = false;
                // Roots stay visible while collapsed, so after the Update only the top level
                // remains listed.
                node.Visible = true;
                node.CollapsedAll();
            }
            Update();
        }

        /// <summary>
        /// 현재 Edit 모드인 Node
        /// </summary>
        public Node EditNode { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The managed cleanup runs only when called from Dispose(), and the disposed flag prevents
        /// it from running a second time.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Clean up managed resources
                    if (Nodes != null)
                    {
                        foreach (Node node in Nodes)
                        {
                            node.Dispose();
                        }
                    }
                    Nodes.Clear();
                }
                disposed = true;
            }
        }

        /// <summary>
        /// This and the other Notify methods return without raising while the node is loading;
        /// NotifyOnNodeDataBinded and the check-status events do not check IsLoading.
        /// </summary>
        public void NotifyOnExpanded(Node nd)
        {
            if (nd.IsLoading) return;
            if (OnExpanded != null)
            {
                OnExpanded(this, new NodeEventArgs(nd));
            }
        }
        public void NotifyOnCollapsed(Node nd)
        {
            if (nd.IsLoading) return;
            if (OnCollapsed != null)
            {
                OnCollapsed(this, new NodeEventArgs(nd));
            }
        }

        public void NotifyOnRefreshClick(Node nd)
        {
            if (nd.IsLoading) return;
            if (OnRefreshClick != null)
            {
                OnRefreshClick(this, new NodeEventArgs(nd));
            }
        }

        public void NotifyOnNodeChanged(Node nd)
        {
            if (nd.IsLoading) return;
            if (OnNodeChanged != null)
            {
                OnNodeChanged(this, new NodeEventArgs(nd));
            }
        }
        /// <summary>
        /// Returns false when the node is loading or nobody subscribed; otherwise it returns
        /// whatever Handled the handlers left in the shared args.
        /// </summary>
        public bool NotifyOnNodeDoubleClick(Node nd)
        {
            if (nd.IsLoading) return false;
            NodeHandledEventArgs e = new NodeHandledEventArgs(nd);
            if (OnNodeDoubleClick != null)
            {
                OnNodeDoubleClick(this, e);
            }
            return e.Handled;
        }

        public void NotifyOnNodeFindSelect(Node nd)
        {
            if (nd.IsLoading) return;
            if (OnNodeFindSelect != null)
            {
                OnNodeFindSelect(this, new NodeEventArgs(nd));
            }
        }

        /// <summary>
        /// Raised even while the node is loading, unlike the other node notifications.
        /// </summary>
        public void NotifyOnNodeDataBinded(Node nd)
        {
            if (OnNodeDataBinded != null)
            {
                OnNodeDataBinded(this, new NodeEventArgs(nd));
            }
        }
        private void notifyOnUpdated()
        {
            if (OnUpdated != null)
            {
                OnUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Handlers of the before-event can take over: if one sets Handled, the node receives the
        /// Checked value from the args and OnNodeCheckStatusChanged is not raised.
        /// </summary>
        public void NotifyOnNodeCheckStatusChangeBefore(Node node)
        {
            TreeNodeCheckEventArgs checkEvtArgs = new TreeNodeCheckEventArgs(node);

            if (OnNodeCheckStatusChangeBefore != null)
            {
                OnNodeCheckStatusChangeBefore(this, checkEvtArgs);

                if (checkEvtArgs.Handled)
                {
                    node.Checked = checkEvtArgs.Checked;
                    return;
                }
            }

            // Default toggle: false becomes true, while true and null both become false, for
            // example an indeterminate node is unchecked.
            if (node.Checked == false)
            {
                node.Checked = true;
            }
            else
            {
                node.Checked = false;
            }

            // Raised only on the default toggle path, after the node's state has changed.
            if (OnNodeCheckStatusChanged != null)
            {

                if(OnNodeCheckStatusChanged != null)
                {
                    OnNodeCheckStatusChanged(this, new NodeEventArgs(node));
                }
            }
        }

    }
}
