/*
 * Shows the action plan's element tree in the FObjectElementList tree view and keeps the chosen
 * element in step with the main action plan screen. Each time an element becomes selected (on
 * load, by click, by selection change, after listing or after adding), it is stored in
 * SeledtedElementBase and passed to MainUI.SetEelementList and to the action item list's
 * SetInitItem. ActionPlanModel and MainUI must therefore be assigned before those paths run. A
 * context menu offers add and delete, and mouse enter and leave on each item track which element
 * the menu acts on. Adding goes through a WinControlSelector dialog that calls back into
 * AddTreeNode. Deleting asks for confirmation and then searches the tree by ID.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.Elements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    public partial class UIActionControls : UserControl
    {
        #region delegate
        /// <summary>
        /// Signature for handing a chosen element back to this control; AddTreeNode matches it and
        /// returns false when the element is rejected.
        /// </summary>
        public delegate bool evtAddTreeNode(ActionElementBase item);
        /// <summary>
        /// Matches the signature of DelTreeNode.
        /// </summary>
        public delegate void evtDelTreeNode(ActionElementBase item);
        #endregion

        #region property
        /// <summary>
        /// Backed by mSelectedElementNode, so the menu's delete entry and the Delete key both act
        /// on whatever was last assigned here.
        /// </summary>
        public ActionElementBase SeledtedElementBase //선택한 Element
        {
            get { return mSelectedElementNode; }
            set { mSelectedElementNode = value; }
        }
        public Document Document { get; set; } //ReportModel
        private IActionListSupport ActionElement { get; set; } //선택한 ControlElement
        private string ActionEventName { get; set; } // 선택한 ActionEvent
        /// <summary>
        /// Holds a value only while the mouse is over an item; when it is null at menu opening,
        /// delete is disabled.
        /// </summary>
        private ActionElementBase mContextMenuElementBase; //context Menu를 표시하기 위한 Element Instance
        private ActionElementBase mSelectedElementNode; //현재 선택한 Element Instance
        /// <summary>
        /// Read without a null check by Loaded, AddTreeNode and DelTreeNode, so it must be set
        /// before the control loads; Elements[1] is treated specially when listing and after a
        /// nested delete.
        /// </summary>
        public ActionPlanModel ActionPlanModel = null; //Model
        /// <summary>
        /// Handed to WinControlSelector as its source list when adding.
        /// </summary>
        public List<ActionElementBase> actionElementlList { get; set; } //Element List
        public UIActionPlanMain MainUI { get; set; } //Main
        #endregion

        #region variables
        /// <summary>
        /// Both menu items are created once and reused; their IsEnabled flags are recalculated each
        /// time the menu opens.
        /// </summary>
        private MenuItem AddItem = new MenuItem();
        private MenuItem DelItem = new MenuItem();
        /// <summary>
        /// Receives the match found by FindSubNode, which writes here instead of returning a value;
        /// AddTreeNode clears it before searching so an earlier hit cannot block a new add.
        /// </summary>
        private ActionElementBase result = null;
        #endregion

        #region Constructor
        public UIActionControls()
        {
            try
            {
                // Initialization errors are logged, not rethrown, so construction still returns a
                // control.
                InitializeComponent();                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // When the plan uses a workflow, the tree gets no add/delete menu at all;
                // initControls and its handlers are only set up otherwise.
                if (ActionPlanModel.Property.UseWorkFlow) LayoutRoot.ContextMenu = null;
                else initControls();
                // Selects the first root element at start so the detail panes have content; the
                // element is stored and pushed to MainUI even if its tree item cannot be found.
                if (ActionPlanModel.Elements.Count > 0)
                {
                    TreeViewItem item = GetTreeViewItem(FObjectElementList, ActionPlanModel.Elements[0]);
                    if (item != null) item.IsSelected = true;
                    SeledtedElementBase = ActionPlanModel.Elements[0];
                    MainUI.SetEelementList(ActionPlanModel.Elements[0]);
                    MainUI.UIActionSub.ActionItemList.SetInitItem(ActionPlanModel.Elements[0]);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion

        #region funcions
        private void initControls()
        {
            try
            {
                this.LayoutRoot.ContextMenuOpening += LayoutRoot_ContextMenuOpening;
                // Clearing first leaves the menu with exactly the two entries added below.
                mContextMenu.Items.Clear();
                // item_Click switches on these Name values, so they must stay identical there.
                AddItem.Name = "menuInsert";
                AddItem.Header = LanguageManager.lblAdd;
                AddItem.Click += item_Click;
                mContextMenu.Items.Add(AddItem);
                DelItem.Name = "menuDelete";
                DelItem.Header = LanguageManager.Menu_Delete;
                DelItem.Click += item_Click;
                mContextMenu.Items.Add(DelItem);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Depth-first walk that sets IsExpanded to true on every item container it reaches; a
        /// child subtree is processed before the child's own IsExpanded is set.
        /// </summary>
        private void ExpandAll(ItemsControl items, bool expand)
        {
            try
            {
                foreach (object obj in items.Items)
                {
                    // GetTreeViewItem returns the container whose DataContext is obj, expanding
                    // containers along the way, so child containers exist for the recursive call.
                    ItemsControl childControl = GetTreeViewItem(items, obj);
                    if (childControl != null)
                    {
                        //Recursively call the method to drill down the tree
                        ExpandAll(childControl, expand);

                        if (childControl is TreeViewItem)
                        {
                            ((TreeViewItem)childControl).IsExpanded = true;
                            ((TreeViewItem)childControl).UpdateLayout();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Pre-order visual tree search: each child is tested before its own descendants, and
        /// earlier siblings' subtrees before later ones; returns the first match, or null when
        /// there is none or on any exception.
        /// </summary>
        private T FindVisualChild<T>(Visual visual) where T : Visual
        {
            try
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
                {
                    Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                    if (child != null)
                    {
                        T correctlyTyped = child as T;
                        if (correctlyTyped != null)
                        {
                            return correctlyTyped;
                        }

                        T descendent = this.FindVisualChild<T>(child);
                        if (descendent != null)
                        {
                            return descendent;
                        }
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the tree item whose DataContext is item by depth-first search below container. It
        /// expands every container it visits, applies templates and forces layout so that children
        /// of collapsed or virtualized nodes get containers, so a call leaves the path it searched
        /// expanded. Returns null when container is null, nothing matches, or any step throws.
        /// </summary>
        private TreeViewItem GetTreeViewItem(ItemsControl container, object item)
        {
            try
            {
                if (container != null)
                {
                    // Reference comparison via object ==; when the root tree view itself matches,
                    // the as-cast gives null because it is not a TreeViewItem.
                    if (container.DataContext == item)
                    {
                        return container as TreeViewItem;
                    }

                    if ((container is TreeViewItem) && !((TreeViewItem)container).IsExpanded)
                    {
                        // Without expanding, ContainerFromIndex returns null for the children of a
                        // collapsed node.
                        container.SetValue(TreeViewItem.IsExpandedProperty, true);
                    }

                    container.ApplyTemplate();
                    // Looks for the template part named "ItemsHost" first; if the template has
                    // none, searches the visual tree, then forces a layout pass and searches once
                    // more.
                    ItemsPresenter itemsPresenter = (ItemsPresenter)container.Template.FindName("ItemsHost", container);
                    if (itemsPresenter != null)
                    {
                        itemsPresenter.ApplyTemplate();
                    }
                    else
                    {
                        itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                        if (itemsPresenter == null)
                        {
                            container.UpdateLayout();
                            itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                        }
                    }

                    // The presenter's first visual child is taken as the items panel; if no
                    // presenter was found, GetChild throws and the catch returns null.
                    Panel itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
                    MyVirtualizingStackPanel virtualizingPanel = itemsHostPanel as MyVirtualizingStackPanel;

                    for (int i = 0, count = container.Items.Count; i < count; i++)
                    {
                        TreeViewItem subContainer;
                        // With a MyVirtualizingStackPanel host, index i is scrolled into view
                        // before its container is requested, so that it is realized; otherwise the
                        // container is fetched first and then scrolled into view.
                        if (virtualizingPanel != null)
                        {
                            virtualizingPanel.BringIntoView(i);
                            subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
                        }
                        else
                        {
                            subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
                            subContainer.BringIntoView();
                        }

                        if (subContainer != null)
                        {
                            TreeViewItem resultContainer = GetTreeViewItem(subContainer, item);
                            if (resultContainer != null)
                            {
                                return resultContainer;
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sets which menu entries are enabled for the hovered element. Example: for a Book
        /// element, add stays enabled and delete is disabled; for FLDReport, Report or
        /// Report_BTNRefresh both are disabled; over empty space only add is enabled.
        /// </summary>
        private void LayoutRoot_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (this.mContextMenuElementBase != null)
                {
                    AddItem.IsEnabled = true;
                    DelItem.IsEnabled = true;
                    // Opening the menu over an item also makes it the selected element, and that
                    // is what menuDelete removes.
                    SeledtedElementBase = this.mContextMenuElementBase;
                    if (SeledtedElementBase.IsFixed) DelItem.IsEnabled = false;
                    if (SeledtedElementBase.Type == enElementType.Book) DelItem.IsEnabled = false;
                    if (SeledtedElementBase.Type == enElementType.Control && SeledtedElementBase.ID == CONST.REFRESH_BUTTON){
                        DelItem.IsEnabled = false;                       
                    }
                    if (SeledtedElementBase.ID == "FLDReport" || SeledtedElementBase.ID == "Report" || SeledtedElementBase.ID == "Report_BTNRefresh")
                    {
                        this.AddItem.IsEnabled = false;
                        this.DelItem.IsEnabled = false;
                    }
                }
                else
                {
                    AddItem.IsEnabled = true;
                    DelItem.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void item_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = sender as MenuItem;
                if (item == null) return;

                switch (item.Name)
                {
                    case "menuInsert":
                        // The dialog is modal and gets AddTreeNode as its callback, so elements
                        // are added while it is open, before ShowDialog returns.
                        WinControlSelector window = new WinControlSelector(actionElementlList, Document);
                        window.AddTreeNode = AddTreeNode;
                        window.Owner = MainUI.MainWindow;
                        window.ShowDialog();
                        break;
                    case "menuDelete":
                        if (mSelectedElementNode != null)
                        {
                            // Deletes the element that LayoutRoot_ContextMenuOpening just made the
                            // selection.
                            DelTreeNode(mSelectedElementNode);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// isAll true binds the full Elements list and false binds UsedElements. Before binding,
        /// the children of the second root are re-sorted by Type into a new collection. The tree is
        /// then fully expanded, and the tree view's current SelectedItem is reselected and pushed
        /// to MainUI.
        /// </summary>
        public void ShowList(bool isAll)
        {
            try
            {
                if (isAll)
                {
                    // Runs only with at least two roots. OrderBy is a stable sort, so children
                    // with equal Type keep their order, and the Childs collection is replaced
                    // rather than reordered in place.
                    if (ActionPlanModel.Elements != null && ActionPlanModel.Elements.Count > 1) ActionPlanModel.Elements[1].Childs = ActionPlanModel.Elements[1].Childs.OrderBy(x => x.Type).ToObservableCollection<ActionElementBase>();
                    FObjectElementList.ItemsSource = ActionPlanModel.Elements;
                }
                else
                {
                    if (ActionPlanModel.UsedElements != null && ActionPlanModel.UsedElements.Count > 1) ActionPlanModel.UsedElements[1].Childs = ActionPlanModel.UsedElements[1].Childs.OrderBy(x => x.Type).ToObservableCollection<ActionElementBase>();
                    FObjectElementList.ItemsSource = ActionPlanModel.UsedElements;
                }
                ExpandAll(FObjectElementList, true);
                var item = GetTreeViewItem(FObjectElementList, FObjectElementList.SelectedItem);
                if (item != null) item.IsSelected = true;
                // SelectedItem can be null after rebinding; in that case null is stored and passed
                // on.
                SeledtedElementBase = FObjectElementList.SelectedItem as ActionElementBase;
                // This is the only selection path that checks MainUI, which lets MakeItems run
                // before MainUI is assigned.
                if (MainUI != null)
                {
                    MainUI.SetEelementList(FObjectElementList.SelectedItem as ActionElementBase);
                    MainUI.UIActionSub.ActionItemList.SetInitItem(FObjectElementList.SelectedItem as ActionElementBase);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Rejects any element whose ID already appears anywhere in the tree. Roots are checked
        /// from last to first: each root's own ID, then its subtree through FindSubNode. A hit
        /// shows the already-registered message and returns false. Otherwise the element is added
        /// and selected, and true is returned; an exception also returns false.
        /// </summary>
        public bool AddTreeNode(ActionElementBase item)
        {
            try
            {
                result = null;

                for (int i = ActionPlanModel.Elements.Count - 1; i >= 0; i--)
                {
                    if (ActionPlanModel.Elements[i].ID == item.ID)
                    {
                        MessageBox.Show(LanguageManager.msgAlreadyRegistered, LanguageManager.lblActionPlan);
                        return false;
                    }
                    else
                    {
                        FindSubNode(ActionPlanModel.Elements[i], item.ID, false);
                        if (result != null)
                        {
                            MessageBox.Show(LanguageManager.msgAlreadyRegistered, LanguageManager.lblActionPlan);
                            return false;
                        }
                    }
                }

                // New elements always go under ActionPlanModel.FLDObject, whichever node is
                // selected.
                ActionPlanModel.FLDObject.Childs.Add(item);

                FObjectElementList.ItemsSource = ActionPlanModel.Elements;
                var treeviewItem = GetTreeViewItem(FObjectElementList, item);
                if (treeviewItem != null) treeviewItem.IsSelected = true;
                SeledtedElementBase = item;
                MainUI.SetEelementList(item);
                MainUI.UIActionSub.ActionItemList.SetInitItem(item);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Depth-first search that writes matches to the result field. Once a match breaks this
        /// loop the caller continues with its own siblings, so result ends up non-null when any
        /// descendant has the ID, and that is all AddTreeNode checks.
        /// </summary>
        private void FindSubNode(ActionElementBase treeNode, string searchString, bool foundFirst)
        {
            try
            {
                bool Found = foundFirst;

                foreach (ActionElementBase nextNode in treeNode.Childs)
                {
                    // IDs are compared with ordinal string equality, so case differences count as
                    // distinct IDs.
                    if (nextNode.ID.ToString() == searchString && Found == false)
                    {
                        Found = true;
                        result = nextNode;
                        break;
                    }
                    FindSubNode(nextNode, searchString, Found);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Finds the first child with the given ID under treeNode, searching depth-first. It clears
        /// the actions of each of that child's events and then removes the child from its parent's
        /// Childs. Non-matching children are searched recursively.
        /// </summary>
        private void DeleteSubNode(ActionElementBase treeNode, string searchString, bool foundFirst)
        {
            try
            {
                bool Found = foundFirst;
                foreach (ActionElementBase nextNode in treeNode.Childs)
                {
                    if (nextNode.ID.ToString() == searchString && Found == false)
                    {
                        Found = true;
                        if (nextNode.Events != null)
                        {
                            foreach (ActionEvent item in nextNode.Events)
                            {
                                item.Actions.Clear();
                            }
                        }
                        // The break right after Remove matters: continuing a foreach over a
                        // collection that has just been modified would throw.
                        treeNode.Childs.Remove(nextNode);
                        // Points the detail panes at the second root element so they no longer
                        // show the removed one.
                        MainUI.SetEelementList(ActionPlanModel.Elements[1]);
                        MainUI.UIActionSub.ActionItemList.SetInitItem(ActionPlanModel.Elements[1]);
                        break;
                    }
                    DeleteSubNode(nextNode, searchString, Found);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Asks for Yes/No confirmation. On Yes it walks the roots from last to first: a root with
        /// the same ID is removed and the loop stops; otherwise that root's subtree is searched and
        /// a matching descendant is removed.
        /// </summary>
        public void DelTreeNode(ActionElementBase item)
        {
            try
            {
                // This local result hides the field of the same name and only holds the dialog
                // answer.
                MessageBoxResult result = MessageBox.Show(LanguageManager.msgRemoveDataset, LanguageManager.Menu_Delete, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    for (int i = ActionPlanModel.Elements.Count - 1; i >= 0; i--)
                    {
                        if (ActionPlanModel.Elements[i].ID == item.ID)
                        {
                            ActionPlanModel.Elements.Remove(ActionPlanModel.Elements[i]);
                            break;
                        }
                        else
                        {
                            DeleteSubNode(ActionPlanModel.Elements[i], item.ID, false);
                        }
                    }
                    // Rebinds the tree after the removal.
                    FObjectElementList.ItemsSource = ActionPlanModel.Elements;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        private void FObjectElementList_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The reserved elements FLDReport, Report, Report_BTNRefresh and FLDObject ignore
                // every key. A null selection throws here, and the exception is logged.
                if (SeledtedElementBase.ID == "FLDReport" || SeledtedElementBase.ID == "Report" || SeledtedElementBase.ID == "Report_BTNRefresh" || SeledtedElementBase.ID == "FLDObject") return;
                if (e.Key == Key.Delete)
                {                    
                    // Book elements and the refresh button control cannot be deleted from the
                    // keyboard, matching the context menu rules.
                    if (SeledtedElementBase.Type == enElementType.Book) return;
                    if (SeledtedElementBase.Type == enElementType.Control && SeledtedElementBase.ID == CONST.REFRESH_BUTTON) return;
                    DelTreeNode(mSelectedElementNode);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void MakeItems()
        {
            try
            {
                // Always lists every element, never just the used ones.
                ShowList(true);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public ActionElementBase GetSelectedElement()
        {
            return SeledtedElementBase;
        }

        /// <summary>
        /// Clicking an item's panel pushes its element to the panes directly, without going through
        /// the tree view's selection change.
        /// </summary>
        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (((FrameworkElement)sender).DataContext is ActionElementBase)
                {
                    ActionElementBase item = ((FrameworkElement)sender).DataContext as ActionElementBase;
                    SeledtedElementBase = item;
                    MainUI.SetEelementList(item);
                    MainUI.UIActionSub.ActionItemList.SetInitItem(item);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Records the hovered element so that LayoutRoot_ContextMenuOpening knows what the menu
        /// targets; a DataContext that is not an ActionElementBase leaves the previous value
        /// unchanged.
        /// </summary>
        private void StackPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                FrameworkElement targetElement = sender as FrameworkElement;
                //opencontextmenu시 현재 마우스 위치에대한 아이템을 가져옴
                ActionElementBase targetItem = targetElement.DataContext as ActionElementBase;
                if (targetItem != null)
                {
                    mContextMenuElementBase = targetItem;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void StackPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            // Clearing on leave means a menu opened over empty space only allows adding.
            this.mContextMenuElementBase = null;
        }

        /// <summary>
        /// Keeps the panes in step with the tree view's own selection; e.NewValue can be null, and
        /// any exception here is swallowed without logging.
        /// </summary>
        private void FObjectElementList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                ActionElementBase newValue = e.NewValue as ActionElementBase;
                // Searching for the tree item also expands the containers on its path.
                var item = GetTreeViewItem(FObjectElementList, newValue);
                if (item != null) item.IsSelected = true;
                SeledtedElementBase = newValue;
                MainUI.SetEelementList(newValue);
                MainUI.UIActionSub.ActionItemList.SetInitItem(newValue);
            }
            catch
            { }
        }
        #endregion
    }
}
