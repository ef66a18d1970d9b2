using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace iCANVAS.Dialog.Controls.TreeControl
{
    /// <summary>
    /// Breadcrumb of the folder last chosen in a tree model: one button per folder from the root
    /// down; a button selects its folder in the model.
    /// </summary>
    public class NodePathView : UserControl
    {
        private TreeModel mModel;
        private StackPanel mPanel = new StackPanel() { Orientation = Orientation.Horizontal };

        public NodePathView()
        {
            Content = mPanel;
        }

        /// <summary>
        /// The model whose node changes are shown; the file dialog shares its tree's model.
        /// </summary>
        public TreeModel Model
        {
            get { return mModel; }
            set
            {
                mModel = value;
                mModel.OnNodeChanged += (sender, e) => ShowPath(e.Node);
                mModel.OnNodeFindSelect += (sender, e) => ShowPath(e.Node);
            }
        }

        public Node CurrentNode { get; private set; }

        private void ShowPath(Node node)
        {
            CurrentNode = node;
            mPanel.Children.Clear();

            Stack<Node> paths = new Stack<Node>();
            for (Node p = node; p != null; p = p.Parent) paths.Push(p);

            while (paths.Count > 0)
            {
                Node p = paths.Pop();
                Button btn = new Button() { Content = p.Text + " >", Tag = p, Margin = new System.Windows.Thickness(0, 0, 2, 0) };
                btn.Click += (sender, e) => mModel.SelectNode((sender as Button).Tag as Node);
                mPanel.Children.Add(btn);
            }
        }
    }
}
