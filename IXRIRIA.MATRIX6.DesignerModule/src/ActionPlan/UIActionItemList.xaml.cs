/*
 * Manages the action list of one action event in the action plan designer: it shows the actions in
 * a list box, renames them in place, and adds, deletes, copies, pastes and reorders them by drag
 * and drop. SetActionList points mItems and ActionPlanElement.ActionItemList at the event's
 * Actions collection, and each change ends in bindingItemSource, which rebuilds the displayed copy
 * and renumbers the items. Selection changes go to parentControl to show the matching property
 * editor and are raised as OnActionItemChanged. The element passed to SetInitItem decides whether
 * editing is allowed: for the IDs "Report" and "FLDReport" the context menu, dragging, the Delete
 * key and Ctrl+V are blocked. Each handler catches exceptions and writes them to MTXTrace rather
 * than letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    /// <summary>
    /// Interaction logic for UIActionItemList.xaml
    /// </summary>
    public partial class UIActionItemList : UserControl
    {

        /// <summary>
        /// the actionplan element 
        /// </summary>
        public ActionPlanItemElement ActionPlanElement = new ActionPlanItemElement("");
        //this is the real actionEvent Selected
        ActionEvent SelectedActionEvent = null;


        /// <summary>
        /// Drag and drop reorders this collection in place. SetActionList sets it to the event's
        /// Actions, which is the same collection ActionPlanElement.ActionItemList then holds, so a
        /// move changes the event's own list and bindingItemSource only has to redisplay it. It is
        /// replaced only when a non-null event is passed.
        /// </summary>
        private ObservableCollection<ActionItem> mItems;
        //DnD click item
        private ActionItem mMouseDownItem = null;
        //DnD move ,mouse up item
        private Border mMouseMoveUpItem = null;
        /// <summary>
        /// Set by Border_MouseMove: true when the pointer is in the upper half of the hovered row,
        /// so the drop goes before that row; false puts the drop after it.
        /// </summary>
        private bool moveToUp = false;
        //DropItem
        private ActionItem mHitTestItem = null;

        //the action item contextMenu 
        private MenuItem AddItem = new MenuItem();
        /// <summary>
        /// These menu items are kept as fields so that LayoutRoot_ContextMenuOpening can enable or
        /// disable the same objects each time the menu opens.
        /// </summary>
        private MenuItem DelItem = new MenuItem();
        private MenuItem RenameItem = new MenuItem();
        private MenuItem CopyItem = new MenuItem();
        private MenuItem PasteItem = new MenuItem();

        /// <summary>
        /// The host has to set this before menu insert or selection changes can do their work.
        /// Item_Click reads its MainUI for the selected element and the owner window, so a null
        /// value makes insert throw, and the exception is caught and logged. Selection changes call
        /// its SetProPertyUI and skip that call when it is null.
        /// </summary>
        public UIActionPlanSub parentControl = null;

        //setting this instance to release item list,
        //because the instance of actionitem list will be changed when something is changed.
        ActionElementBase SelectedElementBase = null;

        #region initial ui and events

        public UIActionItemList()
        {
            try
            {
                InitializeComponent();
                // Subscribed in code, so selection changes made by SetInitItem and AddAction also
                // update the property panel and raise OnActionItemChanged.
                FActionItemListBox.SelectionChanged += FActionItemListBox_SelectionChanged;
                // Builds the context menu after InitializeComponent, because mContextMenu and
                // LayoutRoot come from the XAML.
                initControls();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Re-runs the first-row selection with the element already stored, so a list
                // filled before the control loaded still starts with its first row selected.
                SetInitItem(SelectedElementBase);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        void FActionItemListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FActionItemListBox.Focus();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        public void SetInitItem(ActionElementBase selectedElementBase = null)
        {
            try
            {
                // Selecting index 0 raises SelectionChanged, which shows the first action's
                // properties. An empty list leaves the selection unchanged.
                if (FActionItemListBox.Items.Count > 0)
                    FActionItemListBox.SelectedIndex = 0;

                // The menu, drag and key handlers compare this element's ID with "Report" and
                // "FLDReport" to block changes; a null element blocks nothing in them.
                SelectedElementBase = selectedElementBase;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        public void SetActionList(ActionEvent actionEvent)
        {
            try
            {
                SelectedActionEvent = actionEvent;
                if (SelectedActionEvent != null)
                    mItems = SelectedActionEvent.Actions;

                // A null event still gets a fresh empty collection, so the list box is cleared
                // instead of still showing the previous event's actions.
                if (actionEvent != null)
                {
                    ActionPlanElement.ActionItemList = actionEvent.Actions;
                    bindingItemSource();
                }
                else
                {
                    ObservableCollection<ActionItem> items = new ObservableCollection<ActionItem>();
                    ActionPlanElement.ActionItemList = items;
                    bindingItemSource();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// initial controls
        /// </summary>
        private void initControls()
        {
            try
            {
                this.LayoutRoot.ContextMenuOpening += LayoutRoot_ContextMenuOpening;
                // Removes any entries the menu already has, so that it holds exactly the five
                // items built below.
                mContextMenu.Items.Clear();

                // Each item's Name is the key that Item_Click switches on, so renaming an item
                // here must be matched there.
                AddItem.Name = "menuInsert";
                AddItem.Header = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblAdd + "...";
                AddItem.Click += Item_Click;
                mContextMenu.Items.Add(AddItem);

                DelItem.Name = "menuDelete";
                DelItem.Header = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.Menu_Delete;
                DelItem.Click += Item_Click;
                mContextMenu.Items.Add(DelItem);

                RenameItem.Name = "menuRename";
                RenameItem.Header = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblDatasetRename;
                RenameItem.Click += Item_Click;
                mContextMenu.Items.Add(RenameItem);

                CopyItem.Name = "menuCopy";
                CopyItem.Header = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblCopy;
                CopyItem.Click += Item_Click;
                mContextMenu.Items.Add(CopyItem);

                PasteItem.Name = "menuPaste";
                PasteItem.Header = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblPaste;
                PasteItem.Click += Item_Click;
                mContextMenu.Items.Add(PasteItem);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        //menu's click actions
        void Item_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = sender as MenuItem;
                if (item != null)
                {
                    switch (item.Name)
                    {
                        case "menuInsert":
                            // Insert needs an event to add to. WinActionSelector is given that
                            // event and the element currently selected in the main UI to build its
                            // choices, and it reports a picked action back to AddAction through
                            // the evtAddAction delegate.
                            if (SelectedActionEvent != null)
                            {
                                ActionElementBase eBase = parentControl.MainUI.GetSelectedElement();
                                WinActionSelector window = new WinActionSelector();
                                window.SelectedActionEvent = SelectedActionEvent;
                                window.MakeItems(eBase);

                                window.evtAddAction = new evtAddAction(AddAction);
                                window.Owner = parentControl.MainUI.MainWindow;
                                // ShowDialog blocks until the selector closes, so any AddAction
                                // callback runs while this handler is still waiting.
                                window.ShowDialog();
                            }

                            break;
                        case "menuDelete":
                            // Menu delete makes no fixed-action check here; it relies on
                            // LayoutRoot_ContextMenuOpening having disabled this item when a fixed
                            // action is selected.
                            DeleteAction();
                            break;
                        case "menuRename":
                            EditItem();
                            break;
                        case "menuCopy":
                            ActionItemCopy();
                            break;
                        case "menuPaste":
                            ActionItemPaste();
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        //edit the item name ,instead of writing on xaml.
        private void EditItem()
        {
            try
            {
                // Starting a rename only sets EditMode and IsFocus on the item. EditActionItem
                // clears both again when the edit box loses focus or Return is pressed. When
                // several rows are selected, only SelectedItem, the first selected, is renamed.
                if (FActionItemListBox.SelectedItem != null)
                {
                    ActionItem item = FActionItemListBox.SelectedItem as ActionItem;
                    item.EditMode = true;
                    item.IsFocus = true;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Ends a rename by clearing both flags; a null item is ignored.
        /// </summary>
        private void EditActionItem(ActionItem item)
        {
            try
            {
                if (item != null)
                {
                    item.EditMode = false;
                    item.IsFocus = false;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        private void EditBox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox box = sender as TextBox;
                if (box == null)
                    return;
                // The item comes from the list box selection, not from the text box that lost
                // focus, so this ends the rename of whichever action is currently selected.
                ActionItem item = FActionItemListBox.SelectedItem as ActionItem;
                EditActionItem(item);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        private void EditBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox box = (TextBox)sender;
                if (box == null)
                    return;

                // Only Return ends the rename here; other keys are left to the text box.
                if (e.Key == Key.Return)
                {
                    ActionItem item = FActionItemListBox.SelectedItem as ActionItem;
                    EditActionItem(item);
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        //KeyDown for ActionBorder, for editing an action name by pressing 'F2'.
        //for copy or paste by pressing ctrl + 'c' or ctrl + 'v'.
        private void ActionBorder_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F2 starts a rename even for Report elements and fixed actions, since this branch
                // checks neither.
                if (e.Key == Key.F2)
                {
                    ActionItem item = FActionItemListBox.SelectedItem as ActionItem;
                    if (item != null)
                    {
                        item.EditMode = true;
                        item.IsFocus = true;
                    }

                }
                else if (e.Key == Key.Delete)
                {
                    // The Delete key needs an element other than "Report" or "FLDReport" and no
                    // fixed action selected, and DeleteAction still asks for confirmation.
                    if (SelectedElementBase != null && SelectedElementBase.ID != "Report"
                        && SelectedElementBase.ID != "FLDReport"
                        && !FActionItemListBox.SelectedItems.OfType<ActionItem>().Any(a => a.IsFixed))
                        DeleteAction();
                }

                // Modifiers must equal Control exactly, so Ctrl+Shift+C or Ctrl+Alt+V do nothing
                // here. This check runs after the F2/Delete branch and does not depend on it.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    switch (e.Key)
                    {
                        case Key.C:
                            ActionItemCopy();
                            break;
                        case Key.V:
                            // Paste is allowed when no element is set, while the Delete key needs
                            // one; copying is allowed for any element.
                            if (SelectedElementBase == null
                                || (SelectedElementBase.ID != "FLDReport"
                                && SelectedElementBase.ID != "Report"))
                                ActionItemPaste();
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        //the list for copied actions.
        public List<ActionItem> tempActionList = new List<ActionItem>();

        //allow multi item selecting. this is for copy function.
        public void ActionItemCopy()
        {
            try
            {
                // With nothing selected the previous copy buffer is kept, so a later paste still
                // uses it.
                if (FActionItemListBox.SelectedItems == null || FActionItemListBox.SelectedItems.Count == 0)
                    return;

                // The buffer holds references to the selected items, not clones. ActionItemPaste
                // clones at paste time, so changes made to an action after copying show up in what
                // is pasted.
                tempActionList.Clear();

                // Walking backwards stores the items in the reverse of SelectedItems order. For
                // example, if SelectedItems lists A then C, the buffer holds C, A, and a paste
                // adds C first.
                for (int i = FActionItemListBox.SelectedItems.Count - 1; i >= 0; i--)
                {
                    ActionItem action = FActionItemListBox.SelectedItems[i] as ActionItem;
                    tempActionList.Add(action);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        //allow multi item selecting. this is for paste function.
        public void ActionItemPaste()
        {
            try
            {
                // Each paste clones the buffer again, so pasting twice adds two independent sets.
                // Every AddAction call rebinds the list and selects the last row, so the selection
                // moves after each clone.
                foreach (ActionItem action in tempActionList)
                {
                    ActionItem actionItem = action.Clone() as ActionItem;
                    AddAction(actionItem);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        //delete an action.
        private void DeleteAction()
        {
            try
            {
                // With no selection the user is not asked and nothing changes.
                if (FActionItemListBox.SelectedItems == null || FActionItemListBox.SelectedItems.Count ==0)
                    return;

                MessageBoxResult RemoveResult = MessageBox.Show(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.msgRemoveDataset, IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.Menu_Delete, MessageBoxButton.YesNo, MessageBoxImage.Question) ;
                if (RemoveResult == MessageBoxResult.Yes)
                {
                    // The list box shows ItemSourceList, a separate collection built by
                    // bindingItemSource, so removing items from ActionPlanElement does not change
                    // SelectedItems during this loop. The display is rebuilt only once, after all
                    // removals are done.
                    for (int i = FActionItemListBox.SelectedItems.Count - 1; i >= 0; i--)
                    {
                        ActionItem item = FActionItemListBox.SelectedItems[i] as ActionItem;
                        ActionPlanElement.RemoveAction(item);

                    }
                    bindingItemSource();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// WinActionSelector is given a delegate of this type in Item_Click and uses it to report a
        /// chosen action back to AddAction.
        /// </summary>
        public delegate void evtAddAction(ActionItem action);

        //When 'add' is selected..
        public void AddAction(ActionItem action)
        {
            try
            {
                // After rebinding, the last row is selected, which raises SelectionChanged and
                // shows that row's properties.
                ActionPlanElement.AddAction(action);
                bindingItemSource();
                if (FActionItemListBox.Items.Count > 0)
                    FActionItemListBox.SelectedIndex = FActionItemListBox.Items.Count - 1;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// event on opening the context menu of the action item list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LayoutRoot_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // Report elements get a fully disabled menu. Otherwise all five items are enabled
                // again on each opening, because the same MenuItem objects keep their state
                // between openings.
                if (SelectedElementBase != null
                    && (SelectedElementBase.ID == "FLDReport"
                    || SelectedElementBase.ID == "Report"))
                {
                    AddItem.IsEnabled = false;
                    DelItem.IsEnabled = false;
                    RenameItem.IsEnabled = false;
                    CopyItem.IsEnabled = false;
                    PasteItem.IsEnabled = false;
                }
                else
                {
                    AddItem.IsEnabled = true;
                    DelItem.IsEnabled = true;
                    RenameItem.IsEnabled = true;
                    CopyItem.IsEnabled = true;
                    PasteItem.IsEnabled = true;

                    // With no selection every item stays enabled, including Delete and Rename,
                    // which then do nothing when clicked.
                    if (FActionItemListBox.SelectedItems == null || FActionItemListBox.SelectedItems.Count == 0)
                        return;

                    // Any fixed entry in SelectedItems disables Delete.
                    for (int i = FActionItemListBox.SelectedItems.Count - 1; i >= 0; i--)
                    {
                        // The first fixed action found disables Delete and ends the loop. A
                        // non-fixed item sets Delete to true, which it already is. For example, a
                        // selection of a normal action and a fixed one ends with Delete disabled,
                        // whatever their order.
                        ActionItem item = FActionItemListBox.SelectedItems[i] as ActionItem;
                        if (item.IsFixed)
                        {
                            DelItem.IsEnabled = false;
                            break;
                        }

                        DelItem.IsEnabled = true;
                        continue;
                    }
                }


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        //When an action is changed, the properties of the action is also changed.
        private void FActionItemListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (FActionItemListBox.SelectedItems == null)
                    return;

                ActionItem item = null;
                // Only the first entry of SelectedItems drives the property panel, even when
                // several rows are selected. With no selection, item stays null and the final else
                // branch clears the panel.
                if (FActionItemListBox.SelectedItems.Count > 0)
                    item = FActionItemListBox.SelectedItems[0] as ActionItem;

                if (parentControl != null)
                {
                    // The first matching type test wins, and the string names the property editor
                    // parentControl should show. An action of any other type clears the panel with
                    // an empty key.
                    if (item is MacroCallAction)
                    {
                        parentControl.SetProPertyUI("MacroCallAction", item);
                    }
                    else if (item is HyperLinkAction)
                    {
                        parentControl.SetProPertyUI("HyperLinkAction", item);
                    }
                    else if (item is RefreshAction)
                    {
                        parentControl.SetProPertyUI("RefreshAction", item);
                    }
                    else if (item is CellInfoAction)
                    {
                        parentControl.SetProPertyUI("CellInfoAction", item);
                    }
                    else if (item is ClearAction)
                    {
                        parentControl.SetProPertyUI("ClearAction", item);
                    }
                    else if (item is CopyPasteAction)
                    {
                        parentControl.SetProPertyUI("CopyPasteAction", item);
                    }
                    else if (item is HideRowColAction)
                    {
                        parentControl.SetProPertyUI("HideRowColAction", item);
                    }
                    else if (item is ExecutePlanAction)
                    {
                        parentControl.SetProPertyUI("ExecutePlanAction", item);
                    }
                    else if (item is ActiveConditionAction)
                    {
                        parentControl.SetProPertyUI("ActiveConditionAction", item);
                    }
                    else if (item is RefreshSheetAction)
                    {
                        parentControl.SetProPertyUI("RefreshSheetAction", item);
                    }
                    else
                    {
                        parentControl.SetProPertyUI("", null);
                    }
                }
                // Raised even when parentControl is null, and raised with null when the selection
                // is empty.
                NotifyOnActionItemChanged(item);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
        #endregion

        #region drag item in the listbox
        /// <summary>
        /// Snapshot of the selected items taken when a drag starts (ShowGhostBorder mode 0), kept
        /// in SelectedItems order. It is the set that a drop moves and the set a drop may not land
        /// on. It is set to null after a completed move.
        /// </summary>
        private List<ActionItem> mSelectedList = null;

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging is blocked for Report elements, like the other edits.
                if (SelectedElementBase != null
                    && (SelectedElementBase.ID == "FLDReport"
                    || SelectedElementBase.ID == "Report"))
                    return;

                // Ctrl- and Shift-clicks are left to the list box for extending the selection, so
                // they never start a drag.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                    return;
                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                    return;

                FrameworkElement control = sender as FrameworkElement;
                if (control == null)
                    return;

                mMouseDownItem = control.DataContext as ActionItem;
                if (mMouseDownItem == null)
                    return;

                // A drag starts only from a row that is already selected. Pressing on an
                // unselected row just lets the list box select it, so the first press selects the
                // row and the next press drags it.
                if (!FActionItemListBox.SelectedItems.Contains(mMouseDownItem))
                {
                    mMouseDownItem = null;
                    return;
                }

                // Mode 0 snapshots the selection into mSelectedList and fills the ghost but does
                // not show it yet. Capturing the mouse sends the following move and release events
                // to this row even while the pointer is over other rows or outside the list.
                ShowGhostBorder(e.GetPosition(FActionItemListBox), 0);
                control.CaptureMouse();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// for dnd.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (SelectedElementBase != null
                    && (SelectedElementBase.ID == "FLDReport"
                    || SelectedElementBase.ID == "Report"))
                    return;

                // Moves without a pressed, selected row are ignored.
                if (mMouseDownItem == null)
                    return;

                // Because of the capture, sender is the row where the drag started, so the row
                // under the pointer is found by hit test. The sender is used only when no row is
                // under the pointer.
                Border control = RowBorderAt(e.GetPosition(FActionItemListBox)) ?? sender as Border;
                if (control == null)
                    return;

                // Cleared first so that hovering over a dragged row, which returns early below,
                // leaves no drop target.
                mHitTestItem = null;

                Point ghostPos = e.GetPosition(LayoutRoot);
                // Removes the insertion line that the previous move drew before a new line is
                // drawn.
                if (mMouseMoveUpItem != null)
                {
                    mMouseMoveUpItem.BorderThickness = new Thickness(0, 0, 0, 0);
                }
                // Mode 1 places the ghost 10 units to the right of the pointer, in LayoutRoot
                // coordinates, and makes it visible.
                ShowGhostBorder(new Point(ghostPos.X + 10, ghostPos.Y), 1);

                ActionItem hoveredItem = control.DataContext as ActionItem;
                // Hovering over any dragged row greys the ghost and leaves no target, so releasing
                // there cancels the move.
                foreach (ActionItem itemw in mSelectedList)
                {
                    if (itemw.Equals(hoveredItem))
                    {
                        ghostBorder.Background = new SolidColorBrush(Colors.DarkGray);
                        return;
                    }

                }
                ghostBorder.Background = new SolidColorBrush(Colors.White);
                // The upper half draws a 2-unit line at the row's top and inserts before the row;
                // the lower half draws the line at the bottom and inserts after it. For example,
                // with a row 30 high and the pointer at Y 10, 15 > 10, so moveToUp is true.
                if (control.ActualHeight / 2 > e.GetPosition(control).Y)
                {
                    control.BorderBrush = new SolidColorBrush(Colors.LightBlue);
                    control.BorderThickness = new Thickness(0, 2, 0, 0);
                    moveToUp = true;
                }
                else
                {
                    control.BorderBrush = new SolidColorBrush(Colors.LightBlue);
                    control.BorderThickness = new Thickness(0, 0, 0, 2);
                    moveToUp = false;
                }

                mMouseMoveUpItem = control;
                mHitTestItem = control.DataContext as ActionItem;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Walks up from the deepest element under the point until it reaches a Border whose
        /// DataContext is an ActionItem, which is taken as a row. If nothing is hit or the walk
        /// leaves the visual tree, the result is null.
        /// </summary>
        private Border RowBorderAt(Point pt)
        {
            DependencyObject hit = FActionItemListBox.InputHitTest(pt) as DependencyObject;
            while (hit is Visual && !(hit is Border && ((Border)hit).DataContext is ActionItem))
                hit = VisualTreeHelper.GetParent(hit);
            return hit as Border;
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The inner try logs errors, and the outer finally clears the press and target
                // state on every exit, including the early returns.
                try
                {
                    if (SelectedElementBase != null
                        && (SelectedElementBase.ID == "FLDReport"
                        || SelectedElementBase.ID == "Report"))
                        return;

                    FrameworkElement control = sender as FrameworkElement;
                    if (control == null)
                        return;

                    // Capture is released and the ghost hidden (mode 2) before any check, so both
                    // happen even when no drag was in progress.
                    control.ReleaseMouseCapture();
                    ShowGhostBorder(new Point(), 2);



                    if (mMouseDownItem == null)
                        return;

                    if (mMouseMoveUpItem != null)
                    {
                        mMouseMoveUpItem.BorderThickness = new Thickness(0, 0, 0, 0);
                    }

                    // Dropping the pressed row on itself changes nothing, and neither does
                    // dropping it on any other dragged row (checked next).
                    if (mHitTestItem == mMouseDownItem)
                    {
                        mMouseDownItem = null;
                        return;
                    }

                    // A release with no target, such as after hovering only over dragged rows,
                    // leaves the order unchanged.
                    if (mHitTestItem != null)
                    {
                        foreach (ActionItem itemw in mSelectedList)
                        {
                            if (itemw.Equals(mHitTestItem))
                            {
                                mMouseDownItem = null;

                                return;
                            }
                        }

                        // All dragged items are removed before the target index is read, so the
                        // index already accounts for their absence. For example, with A,B,C,D and
                        // A dragged below C, removing A gives B,C,D; C is at 1, adding 1 gives 2,
                        // and the result is B,C,A,D.
                        foreach (ActionItem draggedItem in mSelectedList)
                        {
                            mItems.Remove(draggedItem);
                        }

                        int index = mItems.IndexOf(mHitTestItem);
                        if (index >= 0)
                        {
                            if (!moveToUp)
                                index = index + 1;

                            // Inserting in reverse at one index leaves the dragged items in
                            // mSelectedList order. For X,Y at index 2, Y goes in first, then X is
                            // inserted before it and pushes Y to 3.
                            for (int i = mSelectedList.Count - 1; i >= 0; i--)
                            {
                                mItems.Insert(index, mSelectedList[i]);
                            }
                        }
                        else
                        {
                            // If the target is no longer in mItems, the dragged items are added at
                            // the end.
                            foreach (ActionItem draggedItem in mSelectedList)
                            {
                                mItems.Add(draggedItem);
                            }
                        }

                        // The moved items are selected again so they can be dragged on as a group,
                        // and bindingItemSource then renumbers the items in their new order.
                        FActionItemListBox.SelectedItems.Clear();
                        foreach (ActionItem draggedItem in mSelectedList)
                        {
                            FActionItemListBox.SelectedItems.Add(draggedItem);
                        }

                        mSelectedList = null;

                        bindingItemSource();
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
                }
            }
            finally
            {
                mMouseDownItem = null;
                mHitTestItem = null;
            }
        }

        /// <summary>
        /// wk picks the step: 0 snapshots the selection into mSelectedList and builds the ghost's
        /// text lines, 1 places the ghost at pt and shows it, and 2 hides it; other values do
        /// nothing. text is shown only when nothing is selected, and pt is not used in modes 0 and
        /// 2.
        /// </summary>
        private void ShowGhostBorder(Point pt, int wk, string text = "")
        {
            try
            {
                if (wk == 0)
                {
                    mSelectedList = new List<ActionItem>();

                    StackPanel panel = new StackPanel();
                    panel.Orientation = Orientation.Vertical;
                    // Hit testing is off for the ghost, so the ghost under the pointer does not
                    // take mouse input from the rows beneath it.
                    panel.IsHitTestVisible = false;
                    panel.Width = 150;

                    if (FActionItemListBox.SelectedItems.Count > 0)
                    {
                        for (int i = 0; i < FActionItemListBox.SelectedItems.Count; i++)
                        {
                            ActionItem action = FActionItemListBox.SelectedItems[i] as ActionItem;

                            TextBlock block = new TextBlock();
                            block.IsHitTestVisible = false;
                            block.Text = action.Name;
                            block.Margin = new Thickness(2, 0, 0, 0);
                            panel.Children.Add(block);
                            mSelectedList.Add(action);
                        }
                    }
                    else
                    {
                        TextBlock block = new TextBlock();
                        block.Text = text;
                        block.Margin = new Thickness(2, 0, 0, 0);
                        panel.Children.Add(block);
                        block.IsHitTestVisible = false;
                    }
                    ghostBorder.Child = panel;
                }
                else if (wk == 1)
                {
                    ghostBorder.SetValue(Canvas.LeftProperty, pt.X);
                    ghostBorder.SetValue(Canvas.TopProperty, pt.Y);
                    ghostBorder.Visibility = Visibility.Visible;
                }
                else if (wk == 2)
                {
                    ghostBorder.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        private void FActionItemListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Passes a release over the list box to the drop logic, with the selected row's
                // container as sender; the null event args are never read there. If the row's own
                // handler has already handled the drop, mMouseDownItem is null, so this second
                // call only releases capture and hides the ghost. With nothing selected the sender
                // is null and the call returns early, though its finally still clears state.
                FrameworkElement container = FActionItemListBox.ItemContainerGenerator.ContainerFromItem(FActionItemListBox.SelectedItem) as FrameworkElement;
                Border_MouseLeftButtonUp(container, null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
        #endregion

        #region listbox pro
        /// <summary>
        /// for getting actionlist combined with temp
        /// </summary>
        public ObservableCollection<ActionItem> ItemSourceList { get; set; }

        /// <summary>
        /// For updating and indexing ._.
        /// </summary>
        public void bindingItemSource()
        {
            try
            {
                // Without an item list there is nothing to show, and the list box keeps its
                // current source.
                if (ActionPlanElement.ActionItemList == null)
                    return;

                // A new collection is built on each call and set as ItemsSource, so the list box
                // shows the current order of ActionItemList after removals, additions and moves.
                ItemSourceList = new ObservableCollection<ActionItem>();
                int i = 0;
                foreach (ActionItem item in ActionPlanElement.ActionItemList)
                {
                    // Index is 1-based and rewritten on every rebuild. The pre-increment numbers
                    // three items 1, 2 and 3, and after a move the numbers follow the new order.
                    item.Index = (i += 1);
                    ItemSourceList.Add(item);
                }

                FActionItemListBox.ItemsSource = ItemSourceList;
                // UpdateLayout lays the list box out right away, so its new rows exist before
                // callers change the selection.
                FActionItemListBox.UpdateLayout();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        public event EventHandler<ActionItemEventArgs> OnActionItemChanged;

        public void NotifyOnActionItemChanged(ActionItem item)
        {
            try
            {
                // The event is raised only when it has subscribers. An exception thrown by a
                // subscriber is caught and logged here, so it does not reach the selection handler
                // that called this method.
                if (OnActionItemChanged != null)
                {
                    OnActionItemChanged(this, new ActionItemEventArgs(item));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
        #endregion
    }
}
