/*
 * Shows a tree as a flat list in FTreeListBox, built from a TreeViewModel that this control
 * creates in its constructor. Any change that can alter which nodes show replaces ItemsSource with
 * the model's current visible-node list. Such changes are new data, a filter or an expand toggle.
 * Row clicks are checked by hand for a double click, which toggles expansion. In single-selection
 * modes a row click also checks the node and raises evtNodeClick.
 */
using MCV.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace MCV.Controls.TreeView
{
    /// <summary>
    /// TreeViewControl.xaml の相互作用ロジック
    /// </summary>
    public partial class TreeViewControl : UserControl
    {
        public TreeViewControl()
        {
            InitializeComponent();
            this.Model = new TreeViewModel();
        }

        public TreeViewModel Model
        {
            get;
            set;
        }

        public DataTable DataTable
        {
            get
            {
                return this.Model.DataTable;
            }
            set
            {
                // Order matters: the table is stored, Calculate rebuilds the node tree from it,
                // and only then is the visible list read.
                this.Model.DataTable = value;
                this.Model.Calculate();
                List<TreeViewNode> items = this.Model.getVisibleNodes();
                FTreeListBox.ItemsSource = items;
            }
        }

        TreeComboBoxModel treeControlModel;
        public TreeComboBoxModel TreeControlModel
        {
            get
            {
                return treeControlModel;
            }
            set
            {
                treeControlModel = value;
                if (this.Model != null)
                {
                    // Passed on so the model's search can read the filter target, filter option
                    // and match-case settings.
                    this.Model.TreeControlModel = value;
                }
            }
        }

        public void Filter(string text)
        {
            this.Model.Filter(text);
            List<TreeViewNode> items = this.Model.getVisibleNodes();
            FTreeListBox.ItemsSource = items;
            // After filtering, scrolls to the first visible node so the list starts at the top of
            // the results.
            if (items.Count > 0) FTreeListBox.ScrollIntoView(items[0]);
        }

        private void ExpandButton_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeViewNode node = (sender as FrameworkElement).DataContext as TreeViewNode;
                if (node.IsExpanded) node.Collapsed();
                else node.Expand();

                // The list is rebuilt because expanding or collapsing changes which descendants
                // appear in it.
                FTreeListBox.ItemsSource = this.Model.getVisibleNodes();
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }

        private void CheckBox_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeViewNode node = (sender as FrameworkElement).DataContext as TreeViewNode;

                // Any state other than true leads to Check().
                if (node.Checked == true) node.UnCheck(); else node.Check();
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }
        public event EventHandler<EventArgs> evtNodeClick;
        TreeViewNode mBeforeClickNode = null;
        /// <summary>
        /// Deadline in ticks by which a second click on mBeforeClickNode counts as a double click.
        /// </summary>
        long mBeforeClickTime = 0;
        private void Node_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeViewNode node = (sender as FrameworkElement).DataContext as TreeViewNode;
                
                // Clicks on an element not bound to a node are ignored.
                if (node == null) return;

                if (mBeforeClickNode != null)
                {
                    if (node == mBeforeClickNode)
                    {
                        // Each click stores a time one system double-click interval ahead. A second
                        // click on the same node within that interval toggles expansion.
                        if (mBeforeClickTime > DateTime.Now.Ticks)
                        {
                            if (node.IsExpanded) node.Collapsed();
                            else node.Expand();

                            FTreeListBox.ItemsSource = this.Model.getVisibleNodes();
                        }
                    }
                }
                // For example, with a DoubleClickTime of 500 ms the deadline is now plus 5,000,000
                // ticks. The deadline is renewed on every click, so a quick third click toggles
                // again.
                mBeforeClickTime = DateTime.Now.AddMilliseconds(System.Windows.Forms.SystemInformation.DoubleClickTime).Ticks;
                mBeforeClickNode = node;

                // No event is raised when nobody subscribes. SingleNode checks and reports any
                // clicked node, SingleLeafNode does so only for leaf nodes, and other selection
                // types do neither here; the node is the sender and the args are null.
                if (evtNodeClick != null)
                {
                    if (this.Model.Option.SelectionType == enTreeNodeSelectionType.SingleNode)
                    {
                        node.Checked = true;
                        evtNodeClick(node, null);
                    }
                    else if (this.Model.Option.SelectionType == enTreeNodeSelectionType.SingleLeafNode)
                    {
                        if (node.IsLeadfNode)
                        {
                            node.Checked = true;
                            evtNodeClick(node, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }
    }
}
