using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace iCANVAS.Dialog.Controls.TreeControl
{
    /// <summary>
    /// The file dialog's folder tree: a list of the model's visible nodes, indented by depth.
    /// Selecting a row raises the model's OnNodeChanged; the expander, check and refresh icons
    /// raise the matching model notifications.
    /// </summary>
    public partial class TreeView : UserControl
    {
        public TreeView()
        {
            InitializeComponent();
            Model = new TreeModel();
            Model.ImagePathRoot = "/iCANVAS.Dialog;component/Images/";
            Model.OnUpdated += new EventHandler<EventArgs>(Model_OnUpdated);
            Model.OnNodeFindSelect += new EventHandler<NodeEventArgs>(Model_OnNodeFindSelect);
            FTreeBox.SelectionChanged += new SelectionChangedEventHandler(FTreeBox_SelectionChanged);
            FTreeBox.MouseDoubleClick += new MouseButtonEventHandler(FTreeBox_MouseDoubleClick);
        }

        public TreeModel Model { get; set; }

        public Node CurrentNode
        {
            get { return FTreeBox.SelectedItem as Node; }
        }

        void Model_OnUpdated(object sender, EventArgs e)
        {
            // A new item source drops the selection, so the selected node is put back.
            Node node = CurrentNode;
            FTreeBox.ItemsSource = Model.VisibleNodes;
            if (node != null) FTreeBox.SelectedItem = node;
        }

        void Model_OnNodeFindSelect(object sender, NodeEventArgs e)
        {
            FTreeBox.SelectedItem = e.Node;
            if (FTreeBox.SelectedItem != null) FTreeBox.ScrollIntoView(FTreeBox.SelectedItem);
        }

        void FTreeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CurrentNode != null) Model.NotifyOnNodeChanged(CurrentNode);
        }

        void FTreeBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Node node = CurrentNode;
            if (node != null && !Model.NotifyOnNodeDoubleClick(node)) ToggleExpand(node);
        }

        private void ToggleExpand(Node node)
        {
            if (node == null) return;
            if (node.IsExpanded) node.Collapsed();
            else node.Expand();
            Model.Update();
        }

        private void Expander_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ToggleExpand((sender as FrameworkElement).DataContext as Node);
        }

        private void CheckIcon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Node node = (sender as FrameworkElement).DataContext as Node;
            if (node != null) Model.NotifyOnNodeCheckStatusChangeBefore(node);
        }

        private void Refresh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Node node = (sender as FrameworkElement).DataContext as Node;
            if (node != null && node.UseRefresh) Model.NotifyOnRefreshClick(node);
        }
    }
}
