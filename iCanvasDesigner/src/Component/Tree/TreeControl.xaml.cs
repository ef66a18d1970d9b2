/*
 * A WPF user control that shows a TreeModel's VisibleNodes as a flat list in FTreeBox and rebinds
 * that list whenever the model raises OnUpdated. Arrow keys, double-click and the expander image
 * change expansion or selection and then call Model.Update. Selection, double-click, check,
 * refresh and find events are passed to the model. A second click on the label of an editable node
 * starts a 500 ms timer, and when it ticks the selected node enters edit mode; moving the
 * selection, losing focus or pressing Enter ends the edit. As a menu command target, it copies the
 * selected node's text and leaves Edit and Delete to subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using iCanvasDesigner.Models;

namespace iCanvasDesigner.Component.Tree
{
    /// <summary>
    /// TreeControl.xaml 的交互逻辑
    /// </summary>

    public partial class TreeControl : UserControl, IMenuCommandSupport
    {
        /// <summary>
        /// Last editable node whose label was pressed. A second press on the same node arms the
        /// edit timer, and a selection that moves to any other node ends editing.
        /// </summary>
        Node mBeforeClickedNode = null;

        /// <summary>
        /// Delays the start of editing so that a double-click or leaving the label can cancel it
        /// first.
        /// </summary>
        System.Windows.Threading.DispatcherTimer mTimer;

        public TreeControl()
        {
            InitializeComponent();
            // The handlers are attached to this TreeModel instance only, so they follow it and not
            // a model assigned later through the setter.
            Model = new TreeModel();            
            Model.OnUpdated += new EventHandler<EventArgs>(Model_OnUpdated);
            Model.OnNodeFindSelect += new EventHandler<NodeEventArgs>(Model_OnNodeFindSelect);
            FTreeBox.SelectionMode = SelectionMode.Single;          
            FTreeBox.MouseDoubleClick += new MouseButtonEventHandler(FTreeBox_MouseDoubleClick);
            FTreeBox.SelectionChanged += new SelectionChangedEventHandler(FTreeBox_SelectionChanged);
            FTreeBox.PreviewKeyDown += new KeyEventHandler(FTreeBox_PreviewKeyDown);

            mTimer = new System.Windows.Threading.DispatcherTimer();
            // A second click on the same label opens the editor only if nothing stops the timer
            // within these 500 ms.
            mTimer.Interval = TimeSpan.FromMilliseconds(500);
            mTimer.Tick += new EventHandler(mTimer_Tick);

            FLoading.Visibility = System.Windows.Visibility.Collapsed;

            // Each time focus enters the control, it passes itself to CommandHelper.ActiveControl.
            this.GotFocus += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
                CommandHelper.ActiveControl(this);
            });
            this.LostFocus += new RoutedEventHandler((object sender, RoutedEventArgs e) =>
            {
            });    
        }

        /// <summary>
        /// Write-only; it shows or collapses the FLoading element.
        /// </summary>
        public bool IsLoading {
            set { 
                FLoading.Visibility = value? System.Windows.Visibility.Visible:System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Handled in the preview phase with e.Handled set, so the ListBox's own arrow-key
        /// navigation does not also move the selection. Up and Down walk Model.VisibleNodes, the
        /// same flat list bound as ItemsSource.
        /// </summary>
        void FTreeBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Node node = FTreeBox.SelectedItem as Node;
            try
            {
                if (node == null) return;
                switch (e.Key)
                {
                    // With children, selection jumps to the first child and a collapsed node is
                    // also expanded. Without children, Expand and Update still run.
                    case Key.Right:
                        {
                            if (node.HasChildrens) {
                                FTreeBox.SelectedItem = node.Nodes[0];
                                if (!node.IsExpanded)
                                {
                                    node.Expand();
                                    Model.Update();
                                }                                
                            }
                            else
                            {
                                node.Expand();
                                Model.Update();
                            }
                            e.Handled = true;
                            break;
                        }
                    // An expanded node with children collapses; any other node hands the selection
                    // to its parent, if one exists, and scrolls to it.
                    case Key.Left:
                        {
                            if (node.IsExpanded && node.HasChildrens)
                            {
                                node.Collapsed();
                                Model.Update();
                            }
                            else { 
                                if (node.Parent!=null) {
                                    node = node.Parent;
                                    FTreeBox.SelectedItem = node;
                                    if (FTreeBox.SelectedItem != null) FTreeBox.ScrollIntoView(FTreeBox.SelectedItem);
                                }
                            }
                            e.Handled = true;
                            break;
                        }
                    case Key.Down:
                        {
                            // With 5 visible nodes and the selection at index 2, index 3 becomes
                            // selected. At the last index nothing moves, but the key is still
                            // consumed.
                            int index = Model.VisibleNodes.IndexOf(node);
                            if (index == Model.VisibleNodes.Count - 1) { 
                                
                            }
                            else
                            {
                                node = Model.VisibleNodes[index + 1];
                                FTreeBox.SelectedItem = node;
                                if (FTreeBox.SelectedItem != null) FTreeBox.ScrollIntoView(FTreeBox.SelectedItem);
                            }
                            e.Handled = true;
                            break;
                        }
                    case Key.Up:
                        {
                            // At the top of the list the selection stays put, and the key is still
                            // consumed.
                            int index = Model.VisibleNodes.IndexOf(node);
                            if (index == 0)
                            {

                            }
                            else
                            {
                                node = Model.VisibleNodes[index - 1];
                                FTreeBox.SelectedItem = node;
                                if (FTreeBox.SelectedItem != null) FTreeBox.ScrollIntoView(FTreeBox.SelectedItem);
                            }
                            e.Handled = true;
                            break;
                        }
                }
            }
            catch (Exception ex) {

            }
        }

        void Model_OnNodeFindSelect(object sender, NodeEventArgs e)
        {
            // Lets the model select a node, for example after a search, and scrolls it into view.
            FTreeBox.SelectedItem = e.Node;
            if (FTreeBox.SelectedItem != null) FTreeBox.ScrollIntoView(FTreeBox.SelectedItem);
        }

        void FTreeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The model learns about every non-null selection. Editing survives only when the
                // new selection is the node whose label was last pressed; clearing the selection
                // always ends it.
                if (FTreeBox.SelectedItem != null)
                {
                    Model.NotifyOnNodeChanged(FTreeBox.SelectedItem as Node);
                    if (mBeforeClickedNode != FTreeBox.SelectedItem as Node)
                    {
                        ShowHideEditBox(false);
                    }
                }
                else
                {
                    ShowHideEditBox(false);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 获取当前选中行的数据
        /// </summary>
        public Node CurrentNode
        {
            get
            {
                // Returns null both when nothing is selected and when the selected item is not a
                // Node.
                if (FTreeBox.SelectedItem == null) return null; else return FTreeBox.SelectedItem as Node;
            }
        }

        void FTreeBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only the left button counts. Stopping the timer keeps the first two clicks of a
            // double-click from also opening the editor.
            if (e.ChangedButton != MouseButton.Left) return;
            if (mTimer.IsEnabled)
            {
                mTimer.Stop();
            }
            if (FTreeBox.SelectedItem != null)
            {
                Node node = FTreeBox.SelectedItem as Node;
                // If the model's double-click handler returns true, the node is not expanded or
                // collapsed.
                if (Model.NotifyOnNodeDoubleClick(node))
                {
                    return;
                }
                if (node.IsExpanded)
                {
                    node.Collapsed();
                }
                else
                {
                    node.Expand();
                }
                Model.Update();
            }
        }

        /// <summary>
        /// 绑定的树模型
        /// </summary>
        public TreeModel Model { get; set; }

        /// <summary>
        /// 模型更新事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_OnUpdated(object sender, EventArgs e)
        {
            // Selection is read before ItemsSource is replaced and reassigned afterwards, so
            // rebinding the visible list keeps the same node selected.
            Node node = FTreeBox.SelectedItem as Node;
            FTreeBox.ItemsSource = Model.VisibleNodes;
            if (node != null)
            {
                FTreeBox.SelectedItem = node;
            }
        }

        #region 树节点容器事件处理

        /// <summary>
        /// 点击节点伸展图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExpandStateImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FrameworkElement ctl = sender as FrameworkElement;
                // Toggles the row whose image was clicked, taken from the image's DataContext
                // rather than from the selection.
                Node node = ctl.DataContext as Node;
                if (node.IsExpanded)
                {
                    node.Collapsed();
                }
                else
                {
                    node.Expand();
                }
                Model.Update();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 点击选中框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckICon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FrameworkElement ctl = sender as FrameworkElement;
                // Only passes the row's node to the model; this handler changes no check state
                // itself.
                Node node = ctl.DataContext as Node;
                Model.NotifyOnNodeCheckStatusChangeBefore(node);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 点击刷新图标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FrameworkElement ctl = sender as FrameworkElement;
                Node node = ctl.DataContext as Node;
                // Only nodes whose UseRefresh is set are forwarded to the model.
                if (node != null && node.UseRefresh)
                {                    
                    Model.NotifyOnRefreshClick(node);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 节点容器鼠标移除高亮过
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Label_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // Both the model-level and node-level UseRefresh flags must be set. Column 5 of
                // the row grid holds the refresh icon: leaving the row shrinks it to 0 px and
                // entering widens it to 20 px. A grid with fewer than six columns throws, and the
                // catch ignores it.
                if (!Model.UseRefresh) return;
                Grid g = sender as Grid;
                Node node = g.DataContext as Node;
                if (node != null && node.UseRefresh)
                {
                    ColumnDefinition col = g.ColumnDefinitions[5];
                    col.Width =new GridLength(0,GridUnitType.Pixel);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 节点容器鼠标进入高亮显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // Mirror of Label_MouseLeave; it reveals the refresh column at 20 px.
                if (!Model.UseRefresh) return;
                Grid g = sender as Grid;
                Node node = g.DataContext as Node;
                if (node != null && node.UseRefresh)
                {
                    ColumnDefinition col = g.ColumnDefinitions[5];
                    col.Width = new GridLength(20, GridUnitType.Pixel);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 节点标签单击事件，重复单击则进入编辑状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Non-editable nodes are ignored entirely. Pressing the same node again restarts the
            // timer, and pressing a different node only cancels a pending timer. For example,
            // press A, then press A again, then wait 500 ms without moving off: the editor opens.
            FrameworkElement ctl = sender as FrameworkElement;
            if (ctl != null && ctl.DataContext is Node)
            {
                Node node = ctl.DataContext as Node;
                if (!node.Editable) return;
                if (mBeforeClickedNode == node)
                {
                    if (mTimer.IsEnabled)
                    {
                        mTimer.Stop();
                    }
                    mTimer.Start();
                }
                else
                {
                    if (mTimer.IsEnabled)
                    {
                        mTimer.Stop();
                    }                    
                }

                mBeforeClickedNode = node;
            }
        }

        private void TextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            // Moving off a label before the 500 ms pass cancels the pending edit.
            if (mTimer != null && mTimer.IsEnabled)
            {
                mTimer.Stop();
            }
        }

        void mTimer_Tick(object sender, EventArgs e)
        {
            // Stops first, so each armed timer opens the editor once.
            mTimer.Stop();            
            // The editor opens on CurrentNode, the selected node, not on mBeforeClickedNode.
            ShowHideEditBox(true);
        }

        /// <summary>
        /// Showing ends any previous Model.EditNode before making the selected node the edit node,
        /// and does nothing without a selection. Hiding calls EndEdit but leaves EditNode assigned,
        /// so a later show or hide calls EndEdit on that node again.
        /// </summary>
        private void ShowHideEditBox(bool show)
        {
            Node node = this.CurrentNode;
            if (show)
            {
                if (node == null) return;
                if (Model.EditNode != null)
                {
                    Model.EditNode.EndEdit();
                }
                Model.EditNode = node;
                Model.EditNode.BeginEdit();                
            }
            else
            {
                if (Model.EditNode != null)
                {
                    Model.EditNode.EndEdit();
                }
            }
        }

        /// <summary>
        /// Opens the editor at once for the selected node, bypassing the click timer; it does
        /// nothing when there is no selection.
        /// </summary>
        public void BeginEdit()
        {
            if (CurrentNode != null)
            {
                ShowHideEditBox(true);
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the edit box ends editing.
            ShowHideEditBox(false);
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return ends editing; no other key is handled here.
            if (e.Key == Key.Return)
            {
                ShowHideEditBox(false);
            }
        }

        #endregion

        #region IMenuCommandSupport 成员

        /// <summary>
        /// Subscribers set Handled on the args to take over a command.
        /// </summary>
        public event EventHandler<OnMenuExecuteArgs> OnMenuExecute;

        public event EventHandler<OnMenuExecuteArgs> OnMenuCanExecute;

        /// <summary>
        /// Copy is enabled whenever something is selected. Edit and Delete are enabled only by the
        /// CanExecute value set by an OnMenuCanExecute subscriber, and are disabled when no
        /// subscriber exists. Every other command is disabled.
        /// </summary>
        public bool CanExecute(enMenuCommandType t)
        {
            switch (t) { 
                case enMenuCommandType.Copy:                    
                    return FTreeBox.SelectedItem != null;
                case enMenuCommandType.Edit:
                case enMenuCommandType.Delete:
                    if (OnMenuCanExecute != null)
                    {
                        OnMenuExecuteArgs args = new OnMenuExecuteArgs(t, null);
                        this.OnMenuCanExecute(this, args);
                        return args.CanExecute;
                    }
                    return false;
                case enMenuCommandType.New:
                case enMenuCommandType.Cut:
                case enMenuCommandType.Paste:
                    return false;
                case enMenuCommandType.Undo:
                case enMenuCommandType.Redo:
                case enMenuCommandType.Find:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Copy, Delete and Edit are the only supported commands.
        /// </summary>
        public bool SupportExecute(enMenuCommandType t)
        {
            switch (t) { 
                case enMenuCommandType.Copy:
                case enMenuCommandType.Delete:
                case enMenuCommandType.Edit:
                    return true;
                case enMenuCommandType.New:
                case enMenuCommandType.Cut:
                case enMenuCommandType.Paste:
                    return false;
                case enMenuCommandType.Undo:
                case enMenuCommandType.Redo:
                case enMenuCommandType.Find:
                    return false;
                default:
                    return false;
            }
        }

        public bool Execute(enMenuCommandType t)
        {
            switch (t)
            { 
                case enMenuCommandType.Copy:
                    // Subscribers get Copy first. If none handles it, the selected node's Text
                    // goes to the clipboard, and true is returned only in that case.
                    if (OnMenuExecute != null)
                    {
                        OnMenuExecuteArgs args = new OnMenuExecuteArgs(t, null);
                        this.OnMenuExecute(this, args);
                        if (args.Handled)
                        {
                            return true;
                        }
                    }
                    if (FTreeBox.SelectedItem != null)
                    {
                        Node nd = FTreeBox.SelectedItem as Node;
                        if (nd != null)
                        {
                            Clipboard.SetText(nd.Text);
                            return true;
                        }
                    }
                    break;
                case enMenuCommandType.Edit:
                case enMenuCommandType.Delete:            
                    // Edit and Delete report success only when a subscriber marks them handled;
                    // the control has no fallback of its own.
                    if (OnMenuExecute != null)
                    {
                        OnMenuExecuteArgs args = new OnMenuExecuteArgs(t, null);
                        this.OnMenuExecute(this, args);
                        if (args.Handled)
                        {
                            return true;
                        }
                    }
                    break;
                // These commands return true without doing anything.
                case enMenuCommandType.New:
                case enMenuCommandType.Cut:
                case enMenuCommandType.Paste:
                    return true;
                case enMenuCommandType.Undo:
                case enMenuCommandType.Redo:    
                case enMenuCommandType.Find:
                    return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// When the edit box becomes visible, all its text is selected and it takes focus, so
        /// typing replaces the name and leaving the box ends the edit.
        /// </summary>
        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBox text = sender as TextBox;
            if (text != null) {
                if (text.Visibility == System.Windows.Visibility.Visible) {
                    text.SelectAll();
                    text.Focus();
                }
            }
        }        
    }
}
