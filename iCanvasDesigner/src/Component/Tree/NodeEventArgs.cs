/*
 * Event argument types that carry the affected Node to tree handlers; two of them add a Handled
 * flag that a handler sets, so the code raising the event learns whether the handler took over the
 * action.
 */
using System;

namespace iCANVAS.Dialog.Controls.TreeControl
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(Node node)
        {
            Node = node;
        }
        public Node Node { get; set; }
    }

    /// <summary>
    /// 이 이벤트는 핸들링 여부를 결과 값으로 받는다.
    /// </summary>
    public class NodeHandledEventArgs : EventArgs
    {
        public NodeHandledEventArgs(Node node) {
            Node = node;
        }

        public bool Handled { get; set; }
        public Node Node {get;set;}
    }

    public class TreeNodeCheckEventArgs:NodeEventArgs
    {
        public TreeNodeCheckEventArgs(Node node)
            : base(node)
        {
            // Starts from the node's current state; TreeModel applies this value only when a
            // handler sets Handled to true.
            Checked = node.Checked;
            Handled = false;
        }

        public bool? Checked { get; set; }
        public bool Handled { get; set; } //핸들링 여부 체크
    }
}
