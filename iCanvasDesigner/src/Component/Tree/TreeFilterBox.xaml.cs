/*
 * A keyword box that filters the nodes of an attached TreeControl, or, when no tree is attached,
 * raises OnKeyWordChanged with the raw text. Enter, or a click in the rightmost 16 pixels of the
 * box, runs Filter. Filter marks each node's Filtered as true, false or null, opens the path to
 * every match, and then calls Model.Update so the tree rebinds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace iCanvasDesigner.Component.Tree
{
    /// <summary>
    /// TreeFilterBox.xaml 的交互逻辑
    /// </summary>
    public partial class TreeFilterBox : UserControl
    {
        public TreeFilterBox()
        {
            InitializeComponent();
            FKeyWord.KeyDown += new KeyEventHandler(FKeyWord_KeyDown);
            FKeyWord.MouseLeftButtonUp += new MouseButtonEventHandler(FKeyWord_MouseLeftButtonUp);
        }

        void FKeyWord_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With ActualWidth 200, only clicks at x greater than 184 run the filter.
            if (e.GetPosition(FKeyWord).X > FKeyWord.ActualWidth-16) { 
                Filter();
            }
        }

        void FKeyWord_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) {
                Filter();
            }
        }

        public void Filter() {
            // An attached Tree takes precedence, and the event fires only without one. The tree
            // gets the trimmed, lower-cased keyword, while the event gets the untrimmed text.
            if (Tree != null)
            {
                recuriciveFilter(Tree.Model.Nodes, FKeyWord.Text.Trim().ToLower());
                Tree.Model.Update();
            }
            else {
                if (OnKeyWordChanged != null) {
                    OnKeyWordChanged(this, new KeyWordChangeEventArgs( FKeyWord.Text));
                }
            }
        }

        /// <summary>
        /// Case-insensitive substring test on Id or Text: "ord" matches "Orders". A match marks
        /// every ancestor true, expands it and makes all of its children Visible. Parents are
        /// visited before children, so a parent first marked false is overwritten by a matching
        /// descendant. The subtree under a match is reset to null and not searched further. An
        /// empty keyword sets every node to null.
        /// </summary>
        void recuriciveFilter(List<Node> nodes,string text) {
            foreach (Node node in nodes) {
                
                if (!string.IsNullOrEmpty(text))
                {
                    node.Filtered = (node.Id != null && node.Id.ToLower().IndexOf(text) >= 0) || (node.Text != null && node.Text.ToLower().IndexOf(text) >= 0);
                    if (node.Filtered == true) 
                    {
                        Node prt = node.Parent;
                        while (prt != null) { 
                            prt.Filtered = true;
                            prt.IsExpanded = true;
                            foreach (Node ts in prt.Nodes) {
                                ts.Visible = true;
                            }
                            prt = prt.Parent;
                        }
                        if (node.HasChildrens) recuriciveFilterDelete(node.Nodes);
                        continue;
                    }
                }
                else
                    node.Filtered = null;
                if (node.HasChildrens)
                {
                    recuriciveFilter(node.Nodes,text);
                }
            }        
        }

        void recuriciveFilterDelete(List<Node> nodes)
        {
            // Resets a matched node's whole subtree to null, so no true or false marks from an
            // earlier keyword remain beneath it.
            foreach (Node node in nodes)
            {
                node.Filtered = null;               
                if (node.HasChildrens)
                {
                    recuriciveFilterDelete(node.Nodes);
                }
            }
        }

        /// <summary>
        /// An empty keyword resets every node to null, or raises the event with empty text when no
        /// tree is attached.
        /// </summary>
        public void ClearFilter() {
            FKeyWord.Text = "";
            Filter();
        }

        /// <summary>
        /// When set, Filter works directly on this tree's model instead of raising
        /// OnKeyWordChanged.
        /// </summary>
        public TreeControl Tree { get; set; }

        public event EventHandler<KeyWordChangeEventArgs> OnKeyWordChanged;
    }

    public class KeyWordChangeEventArgs : EventArgs {
        public KeyWordChangeEventArgs(string keyword) {
            KeyWord = keyword;
        }
        public string KeyWord { get; set; }
    }
}
