/*
 * A multi-select drop-down built on a ComboBox whose template popup holds two lists: every entry
 * built from the ItemsSource dictionary on the left, and the picked entries on the right.
 * LeftItems and RightItems share the same MultiComboboxModel objects, so a check box toggled in
 * either list changes the same IsSelected flag. Check boxes, select-all and remove-all handlers
 * move entries between the lists, and two search boxes filter them through
 * BaseModel.CheckSearchText. Closing the drop-down normally commits the picks into SelectedItems,
 * the ';'-joined key and display strings, and evtSelectChanged, while the Close button rolls back
 * to the last committed display values. Template parts are reached by name through GetControl, so
 * one-time setup waits until LayoutUpdated finds the template popup.
 */
using MCV.Common;
using MCV.Controls.UserControls;
using MCV.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Collections.ObjectModel;

namespace MCV.Controls.UserControls
{
    public partial class MultiComboBox : UserControl
    {
        /// <summary>
        /// LeftItems holds one model per ItemsSource entry that passes the current left search.
        /// RightItems holds the picked entries and reuses the left model objects wherever
        /// SetLeftListItems has matched a key, so both lists see the same IsSelected value.
        /// </summary>
        public ObservableCollection<MultiComboboxModel> LeftItems;
        public ObservableCollection<MultiComboboxModel> RightItems;
        /// <summary>
        /// Each sort-button click flips these flags; true makes that list's next sort ascending by
        /// Value and false makes it descending.
        /// </summary>
        private bool LeftItemSortFlag = false;
        private bool RightItemSortFlag = false;
        private bool _ClosePopup = false;
        /// <summary>
        /// The click handlers only ever pass Sort (ascending by Value) or DescendSort (descending
        /// by Value) to the DisplayInControlSort methods.
        /// </summary>
        enum enumSort
        {
            none = 0,
            Sort,
            DescendSort,
        };

        /// <summary>
        /// Invoked once, during the one-time template setup after the popup width is set, so a host
        /// can restyle template parts that only exist from that point.
        /// </summary>
        public  MultiComboBoxModel.evtComboPopupInit UpdateStyle = null;


        /// <summary>
        /// Committed keys joined by ';' with the trailing separator trimmed, e.g. keys K1 and K3
        /// give "K1;K3". It can also hold BaseModel.AllItem verbatim after SetInitCellItems is
        /// seeded with that marker.
        /// </summary>
        public string strSelectItems
        {
            get;
            set;
        }

        /// <summary>
        /// Committed display values joined by ';' in the same order as strSelectItems. The
        /// Close-button path re-selects entries by matching these against each model's Value, not
        /// its Key.
        /// </summary>
        public string strSelectDisplayItems
        {
            get;
            set;
        }
        
        /// <summary>
        /// Supplies search matching, the designer-mode check, the AllItem marker and
        /// LinkedCellValue2. It must be assigned before the drop-down opens or any seeding method
        /// runs, because those paths call into it directly.
        /// </summary>
        public MultiComboBoxModel BaseModel
        {
            get;
            set;
        }

        /// <summary>
        /// Read only during the one-time template setup to show or collapse the btnSearch image;
        /// later changes are not applied again because isTempleateLoaded blocks a second pass.
        /// </summary>
        public bool CanFindAll
        {
            get;
            set;
        }

        /// <summary>
        /// A new ItemsSource rebuilds the unfiltered left list, and a new SelectedItems dictionary
        /// marks the matching left entries and refreshes Text. Both callbacks fire only when the
        /// property is given a different value, not when the current dictionary's contents change.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(Dictionary<string, object>), typeof(MultiComboBox), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnItemsSourceChanged)));
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(Dictionary<string, object>), typeof(MultiComboBox), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnSelectedItemsChanged)));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(MultiComboBox), new UIPropertyMetadata(string.Empty));

        public Dictionary<string, object> ItemsSource
        {
            get { return (Dictionary<string, object>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// SetSelectedItems fills this dictionary in place on each commit, mapping each picked key
        /// to its display value.
        /// </summary>
        public Dictionary<string, object> SelectedItems
        {
            get { return (Dictionary<string, object>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Raised with null event args when the btnSearch image inside the template is clicked.
        /// </summary>
        public event EventHandler<EventArgs> OnFindAll = null;

        /// <summary>
        /// Receives the key string and the display string after a commit. SetAllItem passes an
        /// empty display string, and InitItemSource passes two empty strings when none of the saved
        /// keys exist in the new source.
        /// </summary>
        public MultiComboBoxModel.evtSelectionChanged evtSelectChanged = null;

        /// <summary>
        /// True only while btnClose_MouseLeftButtonDown sets IsDropDownOpen to false, so the
        /// DropDownClosed handler can tell a cancel apart from a commit.
        /// </summary>
        private bool CloseFlag = false;

        /// <summary>
        /// The nested dispatcher frame pushed when the drop-down opens in designer mode;
        /// DropDownClosed stops it and clears this field.
        /// </summary>
        private DispatcherFrame _designerFrame = null;

        /// <summary>
        /// Win32 SetActiveWindow, used by the class-level focus handler to activate the window that
        /// hosts a focused text box.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// Only the collections and strings are prepared here; template parts such as the popup and
        /// the lists are not yet reachable, so their setup is deferred to LayoutUpdated.
        /// </summary>
        public MultiComboBox()
        {
            try
            {
                InitializeComponent();

                this.LeftItems = new ObservableCollection<MultiComboboxModel>();
                this.RightItems = new ObservableCollection<MultiComboboxModel>();
                strSelectDisplayItems = string.Empty;
                strSelectItems = string.Empty;

                LayoutUpdated += new EventHandler(MultiComboBox_LayoutUpdated);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Guards the one-time template setup. LayoutUpdated fires on every layout pass, so after
        /// setup succeeds each later call does nothing.
        /// </summary>
        private bool isTempleateLoaded = false;
        private void MultiComboBox_LayoutUpdated(object sender, EventArgs e)
        {
            if(!isTempleateLoaded)
                MultiComboBox_Loaded();
        }

        #region 초기화
        // ItemsSource 속성이 바뀌었을 때 어떤 일을 하게 되는지 알아낼 수 있음
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MultiComboBox control = d as MultiComboBox;
                if (control != null)
                {
                    // The rebuild is unfiltered. Any RightItems entry whose key matches a rebuilt
                    // left entry is replaced by the new model, and that model is marked selected.
                    control.SetLeftListItems(false);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        //SelectedItemsProperty바뀌었을 때 어떤 일을 하게 되는지 알아낼 수 있음
        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MultiComboBox control = d as MultiComboBox;
                if (control != null)
                {
                    // SelectNodes only sets flags to true; left entries whose keys are missing
                    // from the new dictionary keep whatever state they had, and RightItems is not
                    // touched.
                    control.SelectNodes();
                    control.SetComboboxText();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// Turns hit-testing back on for the inner ComboBox whenever its selection changes.
        /// </summary>
        private void MultiSelectCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cb = sender as ComboBox;
                if (cb != null)
                    cb.IsHitTestVisible = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        /// <summary>
        /// Runs the same one-time setup as the LayoutUpdated path, then writes the bare localized
        /// titles. SetLeftListTitle and SetRigthListTitle later replace these titles with versions
        /// that include counts.
        /// </summary>
        private void MultiComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MultiComboBox_Loaded();

                TextBlock tbTotalTitle = GetControl("tbTotalTitle") as TextBlock;
                TextBlock tbSelectedTitle = GetControl("tbSelectedTitle") as TextBlock;
                if (tbTotalTitle != null)
                    tbTotalTitle.Text = LanguageManager.MSG_ListAll;
                if (tbSelectedTitle != null)
                    tbSelectedTitle.Text = LanguageManager.MSG_SelectedList;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        /// <summary>
        /// Loaded에서는 Templete Element객체를 찾을 수 없어서 Layout이 변경될때 호출함.
        /// </summary>
        private void MultiComboBox_Loaded()
        {
            try
            {
                // A null popup means the template has not been applied yet. Returning before
                // isTempleateLoaded is set lets the next LayoutUpdated try again.
                Popup popup = GetControl("Popup") as Popup;
                if (popup == null)
                    return;
                if (isTempleateLoaded)
                    return;

                try
                {
                    // The popup opens 1.5 times as wide as the combo, and the selected-list column
                    // is collapsed to zero, so only the left list shows at first.
                    // BtnHideSelectedList toggles that column later.
                    popup.Width = MultiSelectCombo.RenderSize.Width * 1.5;
                    ColumnDefinition selected = GetControl("comboSelected") as ColumnDefinition;

                    // If comboSelected is not found, the resulting exception is caught by the
                    // inner handler, so setup still continues with UpdateStyle and the search
                    // icon.
                    selected.Width = new GridLength(0);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                }
                
                if (UpdateStyle != null)
                    UpdateStyle();

                Image imgSearch = GetControl("btnSearch") as Image;
                if (imgSearch != null)
                {
                    if (!CanFindAll)
                        imgSearch.Visibility = Visibility.Collapsed;
                    else
                        imgSearch.Visibility = Visibility.Visible;
                }
                isTempleateLoaded = true;
                //팝업Focus를 얻었을때의 이벤트를 정적으로 연결한다.
                //인스턴스로는 인스턴스에 해당하는 팝업에서만 작동함.
                EventManager.RegisterClassHandler(
                typeof(Popup),UIElement.PreviewGotKeyboardFocusEvent,
                new KeyboardFocusChangedEventHandler(OnPreviewGotKeyboardFocus),
                true);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Fires for every Popup in the application, not only this control's. When a text box
        /// inside a popup takes keyboard focus, the Win32 window that hosts it is activated; popups
        /// live in their own HWND, and activating it lets typed keys reach the text box.
        /// </summary>
        private static void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBoxBase textBoxBase = e.NewFocus as TextBoxBase;
            if(textBoxBase!=null)
            {
                HwndSource hwndSource = PresentationSource.FromVisual(textBoxBase) as HwndSource;
                if (hwndSource != null)
                {
                   SetActiveWindow(hwndSource.Handle);
                }
            }
        }

        /// <summary>
        /// Once the popup element is created, fills in both list titles with counts and the combo
        /// text from whatever is already bound.
        /// </summary>
        private void Popup_Initialized(object sender, EventArgs e)
        {
            try
            {
                SetLeftListTitle();
                SetRigthListTitle();
                SetComboboxText();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// A left check box has already flipped its model's IsSelected, so this handler first
        /// refreshes the select-all box and then syncs RightItems to the flags. Selected entries
        /// not yet on the right are appended, and unselected ones are removed. Example: left A(on),
        /// B(off), C(on) with right [A] gives right [A, C]. Entries hidden by the left search are
        /// not visited, so their right-side state is unchanged.
        /// </summary>
        private void Left_CheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox cb = (CheckBox)sender;
                if (cb != null)
                {
                    SetLeftCheckAllButton();

                    if (LeftItems != null)
                    {
                        foreach (MultiComboboxModel i in LeftItems)
                        {
                            if (i.IsSelected && !IsRightListContains(i.Key))
                            {
                                if(RightItems!=null)
                                    RightItems.Add(i);
                            }
                            else if (!i.IsSelected)
                                RemoveRightListItem(i.Key);
                        }
                        var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
                        if (ItemsConRight != null)
                        {
                            ItemsConRight.ItemsSource = RightItems;
                        }
                        SetRigthListTitle();
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Unchecking on the right clears IsSelected on the shared model, so the entry also shows
        /// unchecked on the left; here it is removed from RightItems. Enumerable.Reverse buffers
        /// the collection first, which is why removing during the loop does not break the
        /// enumeration.
        /// </summary>
        private void Right_CheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.RightItems != null)
                {
                    foreach (MultiComboboxModel i in this.RightItems.Reverse())
                    {
                        if (!i.IsSelected)
                        {
                            _ClosePopup = false;
                            this.RightItems.Remove(i);
                        }
                    }
                    var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
                    if (ItemsConRight != null)
                    {
                        ItemsConRight.ItemsSource = this.RightItems;
                    }
                    SetLeftCheckAllButton();

                    SetRigthListTitle();
                    // SearchRight rebinds the right ListBox to a new collection filtered by the
                    // txSearch2 text, so after this call the control displays a copy rather than
                    // RightItems itself.
                    SearchRight();
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// True until the first successful open. That first open rebuilds the left list once, so it
        /// reflects whatever ItemsSource holds by then.
        /// </summary>
        bool _FirstDropDown = true;
        private void MultiSelectCombo_DropDownOpened(object sender, EventArgs e)
        {
            MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.NOTICE, "MultiSelectComboBox DropDownOpened Start");
            try
            {
                // A read-only combo closes again at once; neither the open event nor the designer
                // frame is triggered.
                if (MultiSelectCombo.IsReadOnly)
                {
                    MultiSelectCombo.IsDropDownOpen = false;
                    return;
                }
                if (_FirstDropDown)
                {
                    SetLeftListItems(false);
                    _FirstDropDown = false;
                }
                if (evtDropDownOpen != null)
                {
                    evtDropDownOpen();
                }

                // Capturing the mouse keeps pointer input routed to the combo while the popup is
                // open.
                MultiSelectCombo.CaptureMouse();

                // In designer mode a nested dispatcher loop is started, so the caller's message
                // loop stays blocked until the drop-down-closed handler ends that frame.
                if (BaseModel.GetMatrixDesingerMode())
                {
                    // BeginInvoke postpones pushing the frame until this handler has returned and
                    // the popup has finished opening.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _designerFrame = new DispatcherFrame();
                        Dispatcher.PushFrame(_designerFrame);
                    }));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        /// <summary>
        /// Called on each open that is not read-only, after the first-open rebuild.
        /// </summary>
        public MultiComboBoxModel.evtMultiComboDropDownOpen evtDropDownOpen = null;
        /// <summary>
        /// Two outcomes: with CloseFlag set (the Close button) the lists roll back to the last
        /// committed values and the handler returns early; otherwise the current picks are
        /// committed.
        /// </summary>
        private void MultiSelectCombo_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.NOTICE, "MultiSelectCombo_DropDownClosed");
                if (this.LeftItems != null && this.RightItems != null)
                {
                    if (CloseFlag)
                    {
                        #region Close버튼을 눌렀을 때 최종 값으로 돌리기

                        // Nothing was committed before, so every visible left entry is unchecked
                        // and the right list is emptied.
                        if (string.IsNullOrEmpty(strSelectDisplayItems))
                        {
                            foreach (MultiComboboxModel item in LeftItems)
                            {
                                item.IsSelected = false;
                            }
                            this.RightItems.Clear();
                        }
                        else
                        {
                            this.RightItems.Clear();
                            // The left list is rebuilt unfiltered from ItemsSource with fresh
                            // models, then each saved display value re-selects every model whose
                            // Value equals it. Example: "Red;Blue" splits into Red and Blue, and
                            // those models are checked and appended to the right list in that
                            // order. Two entries that share a Value are both restored.
                            string[] strSelectArr = this.strSelectDisplayItems.Split(';');
                            LeftItems.Clear();
                            foreach (var item in ItemsSource.Keys)
                            {
                                MultiComboboxModel leftItem = new MultiComboboxModel(item, ItemsSource[item].ToString());

                                LeftItems.Add(leftItem);

                            }



                            foreach (string item in strSelectArr)
                            {
                                foreach (var leftItem in LeftItems)
                                {
                                    if (leftItem.Value == item)
                                    {
                                        leftItem.IsSelected = true;
                                        this.RightItems.Add(leftItem);
                                    }
                                }
                            }

                            var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
                            if (ItemsConRight != null)
                            {
                                ItemsConRight.ItemsSource = this.RightItems;
                            }

                            var ItemsConLeft = GetControl("ItemsConLeft") as ItemsControl;
                            if (ItemsConLeft != null)
                            {
                                ItemsConLeft.ItemsSource = this.LeftItems;
                            }
                        }




                        // Both search boxes are emptied so the next open starts without filters;
                        // only their Text changes here, and no search is re-run on this path.
                        TextBox txtSearch = GetControl("txSearch") as TextBox;
                        TextBox txtSearch2 = GetControl("txSearch2") as TextBox;
                        if (txtSearch != null && txtSearch2 != null)
                        {
                            txtSearch.Text = string.Empty;
                            txtSearch2.Text = string.Empty;
                        }

                        SetRigthListTitle();
                        return;

                        #endregion
                    }
                    else
                    {
                        // This path commits the picks: both search boxes are cleared first so the
                        // full lists are restored, then SelectedItems and the key/display strings
                        // are rebuilt from the left list and the combo text is refreshed, so the
                        // lists show everything on the next open.
                        TextBox txtSearch = GetControl("txSearch") as TextBox;
                        TextBox txtSearch2 = GetControl("txSearch2") as TextBox;
                        if (txtSearch != null && txtSearch2 != null)
                        {
                            txtSearch.Text = string.Empty;
                            txtSearch2.Text = string.Empty;
                            SearchLeft();
                            SearchRight();
                        }
                        SetSelectedItems();
                        SetComboboxText();
                        if (txtSearch != null && txtSearch2 != null)
                        {
                            // After the commit, both lists are rebuilt with the search flag on and
                            // empty filter text.
                            this.SetLeftListItems(true);
                            this.SetRightListItems(true);
                        }
                    }

                }
                // Shared ending for the commit path. It marks the popup as closed, makes sure the
                // drop-down is shut, and ends the designer-mode frame so the nested dispatcher
                // loop pushed on open can return.
                _ClosePopup = true;
                MultiSelectCombo.IsDropDownOpen = false;
                if (BaseModel.GetMatrixDesingerMode() && _designerFrame != null)
                {
                    _designerFrame.Continue = false;
                    _designerFrame = null;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }


        /// <summary>
        /// Removes the first right entry whose Key equals the argument. The break is required
        /// because removing from an ObservableCollection while iterating it would make the next
        /// MoveNext throw.
        /// </summary>
        private void RemoveRightListItem(string title)
        {
            try
            {
                if (this.RightItems != null)
                {
                    foreach (var item in this.RightItems)
                    {
                        if (item.Key == title)
                        {
                            this.RightItems.Remove(item);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Linear key search over RightItems; returns false when the list is null or an exception
        /// occurs.
        /// </summary>
        private bool IsRightListContains(string title)
        {
            try
            {
                if (this.RightItems == null)
                    return false;

                foreach (var rightItem in this.RightItems)
                {
                    if (rightItem.Key == title)
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// For each key in SelectedItems, marks the left model with that key as selected. Keys with
        /// no left entry are skipped, nothing is ever deselected, and RightItems is not changed.
        /// </summary>
        private void SelectNodes()
        {
            try
            {
                if (this.SelectedItems != null)
                {
                    foreach (var keyValue in this.SelectedItems)
                    {
                        MultiComboboxModel firstVal = this.LeftItems.FirstOrDefault(i => i.Key == keyValue.Key);

                        if (firstVal != null)
                            firstVal.IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }

        }

        /// <summary>
        /// Returns the last committed key string, e.g. "K1;K3", or the AllItem marker after an
        /// all-selected seed.
        /// </summary>
        public string GetSelectItems()
        {
            return strSelectItems;
        }

        /// <summary>
        /// LeftItems를 셋팅한다.
        /// </summary>
        /// <param name="bSearch">검색시 호출하는 플래그</param>
        private void SetLeftListItems(bool bSearch, string strText="")
        {
            // Clears LeftItems and refills it with new models from ItemsSource, skipping entries
            // that fail CheckSearchText(strText, key, value) when bSearch is true. Every new model
            // is matched against RightItems by key, which keeps selection across rebuilds.
            // Example: right [K2] and source K1, K2, K3 give a left list with K2 checked. A
            // selected entry that the filter hides keeps its old model object on the right.
            try
            {
                if (this.LeftItems != null)
                {
                    this.LeftItems.Clear();


                    if (this.ItemsSource != null)
                    {
                        foreach (var item in this.ItemsSource)
                        {
                            string key = item.Key;
                            string value = this.ItemsSource[item.Key].ToString();

                            if (bSearch)
                            {
                                string searchKey = item.Key.ToString();
                                string searchValue = item.Value.ToString();
                                string searchText = strText;

                                bool bSearchResult = BaseModel.CheckSearchText(strText, searchKey, searchValue);
                                if (!bSearchResult)
                                {
                                    continue;
                                }
                            }

                            MultiComboboxModel Item = new MultiComboboxModel(key, value);

                            this.LeftItems.Add(Item);
                            //list 비교해서 원래 있는것들 체크 표시하기.

                            for (int i = 0; i < this.RightItems.Count; i++)
                            {

                                if (RightItems[i].Key == Item.Key)
                                {
                                    // Replacing the right entry with the new object, not just
                                    // copying the flag, is what keeps both lists pointing at one
                                    // model, so later toggles show on both sides.
                                    RightItems[i] = Item;
                                    Item.IsSelected = true;
                                }
                            }
                        }
                        var ItemsConLeft = GetControl("ItemsConLeft") as ListBox;
                        if (ItemsConLeft != null)
                            ItemsConLeft.ItemsSource = LeftItems;

                        CheckBox cb = GetControl("Left_Check") as CheckBox;
                        if (cb != null)
                        {
                            // The select-all box is checked only when every visible left entry is
                            // selected. An empty left list counts as all selected, because 0
                            // equals 0.
                            if (LeftItems.Where(x => x.IsSelected == true).Count() == LeftItems.Count)
                                cb.IsChecked = true;
                            else
                                cb.IsChecked = false;
                        }
                        SetLeftListTitle();
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Builds a fresh collection from RightItems, keeping only entries that pass
        /// CheckSearchText with strText, and binds it to the right ListBox. This call never
        /// modifies RightItems itself, and the filter call is made whatever bSearch is.
        /// </summary>
        private void SetRightListItems(bool bSearch, string strText="")
        {
            try
            {
                 ObservableCollection<MultiComboboxModel> observableCollection = new ObservableCollection<MultiComboboxModel>();
                 if (this.RightItems != null)
                 {
                     foreach (MultiComboboxModel i in this.RightItems)
                     {
                         string searchKey = i.Key.ToString();
                         string searchValue = i.Value.ToString();
                         string searchText = strText;

                         bool bSearchResult = BaseModel.CheckSearchText(strText, searchKey, searchValue);
                         if (!bSearchResult)
                         {
                             continue;
                         }

                         observableCollection.Add(i);
                     }
                 }
                var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
                if (ItemsConRight != null)
                    ItemsConRight.ItemsSource = observableCollection;

                SetRigthListTitle();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Collects the Values of selected entries in the right ListBox's current source and joins
        /// them with commas, e.g. Red and Blue give "Red,Blue". If the left and right ListBoxes
        /// show the same non-zero number of items, Text becomes the localized "all" label instead,
        /// and it is copied to BaseModel.LinkedCellValue2. Counts come from the displayed lists, so
        /// active search filters affect the result.
        /// </summary>
        private void SetComboboxText()
        {
            ListBox lbRight = GetControl("ItemsConRight") as ListBox;
            ListBox lbLeft = GetControl("ItemsConLeft") as ListBox;
            if (lbRight != null && lbLeft != null)
            {
                ObservableCollection<MultiComboboxModel> collecttion = lbRight.ItemsSource as ObservableCollection<MultiComboboxModel>;
                if (collecttion != null)
                {
                    StringBuilder comboString = new StringBuilder();

                    foreach (MultiComboboxModel item in collecttion)
                    {
                        if (item.IsSelected == true)
                        {
                            comboString.Append(item.Value);
                            comboString.Append(',');
                        }
                    }
                    if (lbLeft.Items.Count > 0 && lbLeft.Items.Count == lbRight.Items.Count)
                    {
                        Text = LanguageManager.MSG_All;
                        if (BaseModel != null)
                            BaseModel.LinkedCellValue2 = LanguageManager.MSG_All;
                    }
                    else
                        Text = comboString.ToString().TrimEnd(',');
                }
            }
        }

        /// <summary>
        /// Counts selected entries in LeftItems. When every entry is selected, including the case
        /// of an empty list, Text is set to the localized "all" label; the select-all check box
        /// then mirrors the same rule.
        /// </summary>
        private void SetLeftCheckAllButton()
        {
            try
            {
                int selectCount = 0;
                if (this.LeftItems != null)
                {
                    foreach (MultiComboboxModel i in this.LeftItems)
                    {
                        if (i.IsSelected)
                            selectCount++;
                    }
                    if (selectCount == LeftItems.Count)
                        Text = LanguageManager.MSG_All;

                    // Text may already have changed above when this early return happens because
                    // Left_Check is not in the template.
                    if (GetControl("Left_Check") as CheckBox == null)
                        return;

                    if (selectCount == 0)
                    {
                        (GetControl("Left_Check") as CheckBox).IsChecked = false;
                    }
                    else
                    {
                        if ((selectCount) == this.LeftItems.Count)
                            (GetControl("Left_Check") as CheckBox).IsChecked = true;
                        else
                            (GetControl("Left_Check") as CheckBox).IsChecked = false;
                    }
                }



            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Writes the localized title followed by the number of items bound to the left list, e.g.
        /// 12 items give the title plus "(12)". If the bound source is not an ObservableCollection,
        /// the title is left unchanged; if the lookup throws, the LeftItems count is used instead.
        /// </summary>
        private void SetLeftListTitle()
        {
            try
            {
                var itemsControl = GetControl("ItemsConLeft") as ItemsControl;
                if (itemsControl != null)
                {
                    try
                    {
                        ObservableCollection<MultiComboboxModel> collection = itemsControl.ItemsSource as ObservableCollection<MultiComboboxModel>;
                        if (collection != null)
                            (GetControl("tbTotalTitle") as TextBlock).Text = string.Format(LanguageManager.MSG_ListAll + "({0})", collection.Count);
                    }
                    catch
                    {
                        if (this.LeftItems != null)
                            (GetControl("tbTotalTitle") as TextBlock).Text = string.Format(LanguageManager.MSG_ListAll + "({0})", this.LeftItems.Count);
                    }
                }
                else
                {
                    if (this.LeftItems != null)
                        (GetControl("tbTotalTitle") as TextBlock).Text = string.Format(LanguageManager.MSG_ListAll + "({0})", this.LeftItems.Count);
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Same rule for the right list. Because SetRightListItems binds a filtered copy, the count
        /// shown follows the right search filter rather than the whole RightItems list.
        /// </summary>
        private void SetRigthListTitle()
        {
            try
            {
                var ItemsConRight = GetControl("ItemsConRight") as ListBox;
                if (ItemsConRight != null)
                {
                    try
                    {
                        ObservableCollection<MultiComboboxModel> collection = ItemsConRight.ItemsSource as ObservableCollection<MultiComboboxModel>;
                        if (collection != null)
                            (GetControl("tbSelectedTitle") as TextBlock).Text = string.Format(LanguageManager.MSG_SelectedList + "({0})", collection.Count);
                    }
                    catch
                    {
                        if (this.RightItems != null)
                            (GetControl("tbSelectedTitle") as TextBlock).Text = string.Format(LanguageManager.MSG_SelectedList + "({0})", this.RightItems.Count);
                    }
                }
                else
                {
                    if (this.RightItems != null)
                        (GetControl("tbSelectedTitle") as TextBlock).Text = string.Format(LanguageManager.MSG_SelectedList + "({0})", this.RightItems.Count);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        #endregion

        #region 버튼 이벤트
        /// <summary>
        /// Applies the select-all box's state to every visible left entry, then clears RightItems
        /// and refills it from the selected left entries. RightItems therefore ends up holding only
        /// selected entries that are currently in LeftItems, in left-list order.
        /// </summary>
        private void OnAllSelectClick(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox chb = (CheckBox)GetControl("Left_Check");
                if (this.LeftItems != null && this.RightItems != null)
                {
                    if (this.LeftItems != null)
                        foreach (MultiComboboxModel i in this.LeftItems)
                        {
                            if (chb != null)
                                if (chb.IsChecked == true)
                                    i.IsSelected = true;
                                else
                                    i.IsSelected = false;
                        }
                    this.RightItems.Clear();
                    foreach (MultiComboboxModel i in this.LeftItems)
                    {
                        if (i.IsSelected)
                            this.RightItems.Add(i);
                    }
                    var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
                    if (ItemsConRight != null)
                    {
                        ItemsConRight.ItemsSource = this.RightItems;
                    }



                }
                SetRigthListTitle();
            }

            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        /// <summary>
        /// Removes every right entry whose IsSelected is true and clears the flag on the left model
        /// with the same key. Unselected right entries stay, and the buffered Reverse copy makes
        /// the removals safe during the loop.
        /// </summary>
        private void OnRemoveAllClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.RightItems != null && this.LeftItems != null)
                {
                    foreach (MultiComboboxModel item in this.RightItems.Reverse())
                    {
                        if (item.IsSelected)
                        {
                            this.RightItems.Remove(item);

                            MultiComboboxModel FirstValue = this.LeftItems.FirstOrDefault(i => i.Key == item.Key);

                            if (FirstValue != null)
                            {
                                FirstValue.IsSelected = false;
                            }
                        }
                    }
                    var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
                    if (ItemsConRight != null)
                    {
                        ItemsConRight.ItemsSource = this.RightItems;
                    }
                }
                SetLeftCheckAllButton();
                SetRigthListTitle();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Empties the dictionary object that ItemsSource refers to, not just this control's lists,
        /// then unbinds both ListBoxes. The property value itself does not change, so
        /// OnItemsSourceChanged is not raised, and nothing happens at all when ItemsSource is null.
        /// </summary>
        public void ClearData()
        {
            if (this.ItemsSource != null)
            {
                this.ItemsSource.Clear();
                if (LeftItems != null)
                    LeftItems.Clear();
                if (this.RightItems != null)
                    this.RightItems.Clear();

                var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
                if (ItemsConRight != null)
                    ItemsConRight.ItemsSource = null;

                var ItemsConLeft = GetControl("ItemsConLeft") as ItemsControl;
                if (ItemsConLeft != null)
                    ItemsConLeft.ItemsSource = null;

            }
        }

        /// <summary>
        /// Seeds the selection from a saved ';'-joined key string and returns the resulting key
        /// string. Example: left keys K1..K3 with values "K1;K3" give strSelectItems "K1;K3" and
        /// the matching display values. The AllItem marker selects every entry, and the method
        /// returns "" if anything throws, for example when values is null.
        /// </summary>
        public string SetInitCellItems(string values, string linkCellValue2 = "")
        {
            try
            {
                this.strSelectDisplayItems = string.Empty;
                this.strSelectItems = string.Empty;
                string[] valuesArray = values.Split(';');

                // Only RightItems is cleared here. Left models that were already selected keep
                // their flags, because CheckItem only ever sets flags to true.
                if(RightItems!=null)
                    RightItems.Clear();
                if (values == BaseModel.AllItem)
                    CheckItem(valuesArray, true);
                else
                    CheckItem(valuesArray);

                strSelectDisplayItems = strSelectDisplayItems.TrimEnd(';');
                strSelectItems = strSelectItems.TrimEnd(';');

                var ItemsConRight = GetControl("ItemsConRight") as ListBox;
                if (ItemsConRight != null)
                    ItemsConRight.ItemsSource = RightItems;

                var ItemsConLeft = GetControl("ItemsConLeft") as ListBox;
                if (ItemsConLeft != null)
                    ItemsConLeft.ItemsSource = LeftItems;

                // A non-empty linkCellValue2 becomes both the display string and Text, taking
                // precedence over the text computed from the lists.
                if (linkCellValue2 != "")
                {
                    strSelectDisplayItems = linkCellValue2;
                    Text = linkCellValue2;
                }
                else
                    SetComboboxText();
                SetRigthListTitle();
                SetLeftCheckAllButton();

                // With no ItemsSource, no keys could be matched, so Text is built directly from
                // the input, e.g. "A;B" becomes "A,B", and the raw input is kept as the key
                // string.
                if (this.ItemsSource == null)
                {
                    if (linkCellValue2 != "")
                    {
                        strSelectDisplayItems = linkCellValue2;
                        Text = linkCellValue2;
                    }
                    else
                    {
                        if (values == BaseModel.AllItem)
                            Text = LanguageManager.MSG_All;
                        else
                            Text = values.Replace(";", ",").TrimEnd(',');
                        this.strSelectDisplayItems = this.Text;
                    }
                    this.strSelectItems = values;
                }
                if (values == BaseModel.AllItem)
                    this.strSelectItems = values;

                return strSelectItems;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Resets both strings, then either selects every left entry (valuesArray is ignored in
        /// that branch) or, for each value in order, selects every left entry with that key.
        /// Selected entries are appended to RightItems, and key and value are appended with a ';'
        /// that callers trim. Example: ["K2", "K1"] gives right [K2, K1] and "K2;K1;". A repeated
        /// value is added again.
        /// </summary>
        public void CheckItem(string[] valuesArray,bool allcheck=false)
        {
            strSelectItems = "";
            strSelectDisplayItems = "";
            if (allcheck)
            {
                if (this.LeftItems != null)
                    foreach (MultiComboboxModel i in this.LeftItems)
                    {
                        i.IsSelected = true;
                        if (this.RightItems != null)
                            this.RightItems.Add(i);
                        strSelectDisplayItems += i.Value + ";";
                        strSelectItems += i.Key + ";";
                    }
            }
            else
            {
                foreach (string value in valuesArray)
                {
                    if (this.LeftItems != null)
                        foreach (MultiComboboxModel item in this.LeftItems)
                        {
                            if (item.Key == value)
                            {
                                item.IsSelected = true;
                                if (this.RightItems != null)
                                    this.RightItems.Add(item);
                                strSelectDisplayItems += item.Value + ";";
                                strSelectItems += item.Key + ";";
                            }
                        }
                }
            }
        }
        /// <summary>
        /// Selects every left entry, rebuilds RightItems and both strings in left-list order,
        /// rebinds the ListBoxes and refreshes the text, title and select-all box. Returns the
        /// trimmed key string, or "" if anything throws.
        /// </summary>
        public string SetAllInitCellItems()
        {
            try
            {
                    strSelectDisplayItems = string.Empty;
                    strSelectItems = string.Empty;
                    if (this.RightItems != null)
                        this.RightItems.Clear();
                    if (this.LeftItems != null)
                        foreach (MultiComboboxModel item in this.LeftItems)
                        {
                            item.IsSelected = true;
                            if (this.RightItems != null)
                                this.RightItems.Add(item);
                            strSelectDisplayItems += item.Value + ";";
                            strSelectItems += item.Key + ";";
                        }

                strSelectDisplayItems = strSelectDisplayItems.TrimEnd(';');
                strSelectItems = strSelectItems.TrimEnd(';');

                var ItemsConRight = GetControl("ItemsConRight") as ListBox;
                if (ItemsConRight != null)
                {
                    ItemsConRight.ItemsSource = RightItems;
                }
                var ItemsConLeft = GetControl("ItemsConLeft") as ListBox;
                if (ItemsConLeft != null)
                {
                    ItemsConLeft.ItemsSource = LeftItems;
                }

                SetComboboxText();
                SetRigthListTitle();
                SetLeftCheckAllButton();
                return strSelectItems;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// The locals shadow the fields, so the fields and the notification are updated only when
        /// evtSelectChanged is assigned. Creating a dictionary when SelectedItems is null raises
        /// the property callback. The later in-place Clear and Add calls do not raise it. Entries
        /// are added only while ItemsSource holds at least one item.
        /// </summary>
        public void SetSelectedItems()
        {
            try
            {
                string strSelectItems = string.Empty;
                string strSelectDisplayItems = string.Empty;

                if (this.SelectedItems == null)
                    this.SelectedItems = new Dictionary<string, object>();
                this.SelectedItems.Clear();
                if (this.LeftItems != null)
                {
                    foreach (MultiComboboxModel item in this.LeftItems)
                    {
                        if (item.IsSelected)
                        {
                            if (ItemsSource.Count > 0)
                            {
                                this.SelectedItems.Add(item.Key, item.Value);
                                strSelectItems += item.Key + ";";
                                strSelectDisplayItems += item.Value + ";";
                            }
                        }
                    }
                }



                if (this.evtSelectChanged != null)
                {
                    this.strSelectDisplayItems = strSelectDisplayItems.TrimEnd(';');
                    this.strSelectItems = strSelectItems.TrimEnd(';');

                    evtSelectChanged(this.strSelectItems, this.strSelectDisplayItems);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, e.ToString());
            }

        }

        /// <summary>
        /// Replaces the source and re-applies the saved key string. Saved keys are re-selected
        /// unless the string is the AllItem marker or isSelectedAll is set, in which case every
        /// entry is selected. Both lists are then rebuilt unfiltered, and Text becomes the "all"
        /// label if every displayed item ended up on the right.
        /// </summary>
        public void InitItemSource(Dictionary<string, object> itemSource, bool isSelectedAll = false)
        {
            try
            {
                if (this.RightItems != null)
                    this.RightItems.Clear();

                this.Text = "";

                // Assigning a different dictionary raises OnItemsSourceChanged, which rebuilds
                // LeftItems before the saved keys below are matched. Passing the same instance
                // again raises no callback.
                this.ItemsSource = itemSource;
                if (strSelectItems != "")
                {
                    string[] strSelectArr = strSelectItems.Split(';');
                    if (strSelectItems != BaseModel.AllItem && !isSelectedAll)
                    {
                        this.strSelectDisplayItems = string.Empty;
                        this.strSelectItems = string.Empty;
                        foreach (string item in strSelectArr)
                        {
                            if (this.LeftItems != null)
                                foreach (MultiComboboxModel leftItem in this.LeftItems)
                                {
                                    if (leftItem.Key == item)
                                    {
                                        leftItem.IsSelected = true;
                                        if (this.RightItems != null)
                                            this.RightItems.Add(leftItem);
                                        this.strSelectDisplayItems += leftItem.Value + ";";
                                        this.strSelectItems += leftItem.Key + ";";
                                    }
                                }
                        }
                        if (itemSource != null)
                        {
                            this.Text = this.strSelectDisplayItems.Replace(";", ",").TrimEnd(',');

                            SetLeftCheckAllButton();

                            // An empty Text here means none of the saved keys exist in the new
                            // source, so listeners are told the selection is now empty.
                            if(this.Text=="")
                            {
                                if (evtSelectChanged != null)
                                {
                                    evtSelectChanged("", "");
                                }
                            }
                        }
                    }
                    else
                    {
                        SetAllItem(itemSource);
                    }
                }
                else
                {
                    if (isSelectedAll == false)
                    {
                        this.strSelectDisplayItems = string.Empty;
                        this.strSelectItems = string.Empty;
                        Text = "";
                    }
                    else
                    {
                        SetAllItem(itemSource);
                    }
                }
                // SetLeftListItems creates fresh models again and re-marks those whose keys are in
                // RightItems, so the selection applied above survives the rebuild.
                SetLeftListItems(false);
                SetRightListItems(false);

                if (IsAllItems())
                    Text = LanguageManager.MSG_All;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }

        }
        /// <summary>
        /// Selects every left entry through CheckItem. The key string is not trimmed here, so it
        /// keeps its trailing ';', e.g. "K1;K2;", and that string is passed to evtSelectChanged
        /// together with an empty display string.
        /// </summary>
        public void SetAllItem(Dictionary<string, object> itemSource)
        {
            CheckItem(null,true);

            if (itemSource != null)
            {
                this.Text = LanguageManager.MSG_All;
                SetLeftCheckAllButton();
            }
            if (evtSelectChanged != null)
                evtSelectChanged(this.strSelectItems, "");

        }


        /// <summary>
        /// Clears both searches so the lists show everything, then closes the drop-down. CloseFlag
        /// stays false, so DropDownClosed takes the commit path.
        /// </summary>
        private void btnOk_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            TextBox txtSearch = GetControl("txSearch") as TextBox;
            TextBox txtSearch2 = GetControl("txSearch2") as TextBox;
            if (txtSearch != null && txtSearch2 != null)
            {
                txtSearch.Text = string.Empty;
                txtSearch2.Text = string.Empty;
                SearchLeft();
                SearchRight();
            }

            _ClosePopup = true;
            MultiSelectCombo.IsDropDownOpen = false;
        }
        /// <summary>
        /// CloseFlag is reset right after the close, so only a DropDownClosed raised during that
        /// assignment sees it and takes the rollback path.
        /// </summary>
        private void btnClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                _ClosePopup = true;
                CloseFlag = true;
                MultiSelectCombo.IsDropDownOpen = false;
                CloseFlag = false;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        private void btnSearch_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (OnFindAll != null)
                OnFindAll(this, null);
        }

        /// <summary>
        /// Starting from false, the first click sorts ascending and the next descending,
        /// alternating from then on; the right-list button follows the same pattern with its own
        /// flag.
        /// </summary>
        private void BtnSort_Click(object sender, RoutedEventArgs e)
        {
            LeftItemSortFlag = !(LeftItemSortFlag);
            enumSort SortType = enumSort.none;

            if (LeftItemSortFlag)
                SortType = enumSort.Sort;
            else
                SortType = enumSort.DescendSort;

            DisplayInControlSort_Left(SortType);
        }

        private void Right_BtnSort_Click(object sender, RoutedEventArgs e)
        {
            RightItemSortFlag = !(RightItemSortFlag);
            enumSort SortType = enumSort.none;

            if (RightItemSortFlag)
                SortType = enumSort.Sort;
            else
                SortType = enumSort.DescendSort;
            DisplayInControlSort_Right(SortType);
        }

        /// <summary>
        /// Takes a sorted snapshot of the visible left entries by Value, then clears LeftItems and
        /// refills it in that order. Only the entries currently in the list are reordered; entries
        /// hidden by a search are not part of it.
        /// </summary>
        private void DisplayInControlSort_Left(enumSort sortType = enumSort.none)
        {
            System.Collections.Generic.List<MultiComboboxModel> collection = null;
            if (sortType == enumSort.Sort)
                collection = LeftItems.OrderBy(i => i.Value).ToList<MultiComboboxModel>();
            else if (sortType == enumSort.DescendSort)
                collection = LeftItems.OrderByDescending(i => i.Value).ToList<MultiComboboxModel>();

            this.LeftItems.Clear();

            foreach (MultiComboboxModel item in collection)
                this.LeftItems.Add(item);

            var ItemsConLeft = GetControl("ItemsConLeft") as ItemsControl;
            ItemsConLeft.ItemsSource = this.LeftItems;


        }

        /// <summary>
        /// Sorts RightItems itself, not the filtered copy that may be bound, so rebinding
        /// afterwards shows the whole sorted RightItems list even while a right search is active.
        /// </summary>
        private void DisplayInControlSort_Right(enumSort sortType = enumSort.none)
        {
            System.Collections.Generic.List<MultiComboboxModel> collection = null;

            if (sortType == enumSort.Sort)
                collection = RightItems.OrderBy(i => i.Value).ToList<MultiComboboxModel>();
            else if (sortType == enumSort.DescendSort)
                collection = RightItems.OrderByDescending(i => i.Value).ToList<MultiComboboxModel>();

            this.RightItems.Clear();

            foreach (MultiComboboxModel item in collection)
                this.RightItems.Add(item);

            var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
            ItemsConRight.ItemsSource = this.RightItems;

        }

        /// <summary>
        /// UnderLine and StrikeLine record the flags from the last style passed to setFontStyle.
        /// </summary>
        public bool UnderLine
        {
            get;
            set;
        }
        public bool StrikeLine
        {
            get;
            set;
        }
        /// <summary>
        /// Applies weight, family, size, style and colour to the txtSelect text block inside the
        /// ToggleButton's template. Any exception, such as txtSelect not being found, is dropped
        /// without logging.
        /// </summary>
        public void setFontStyle(FontStyleEx style)
        {
            if (style != null)
            {
                try
                {
                    ToggleButton toggleButton = GetControl("ToggleButton") as ToggleButton;
                    if (toggleButton != null)
                    {
                        TextBlock txtSelect = (TextBlock)toggleButton.Template.FindName("txtSelect", toggleButton);

                        txtSelect.FontWeight = style.FontWeight;
                        txtSelect.FontFamily = style.FontFamily;
                        txtSelect.FontSize = style.FontSize;
                        txtSelect.FontStyle = style.FontStyle;

                        TextDecorationCollection TextCollection = new TextDecorationCollection();
                        if (style.StrikeLine)
                            TextCollection.Add(TextDecorations.Strikethrough);
                        if (style.UnderLine)
                            TextCollection.Add(TextDecorations.Underline);
                        UnderLine = style.UnderLine;
                        StrikeLine = style.StrikeLine;
                        txtSelect.Foreground = new SolidColorBrush(style.Color.Color);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Sets the brush and thickness on the Border inside the ToggleButton's template; failures
        /// are ignored without logging.
        /// </summary>
        public void setBorderStyle(Brush color, Thickness thickness)
        {
            try
            {
                ToggleButton toggleButton = GetControl("ToggleButton") as ToggleButton;
                if (toggleButton != null)
                {
                    Border border = (Border)toggleButton.Template.FindName("Border", toggleButton);

                    if (border != null)
                    {
                        border.BorderBrush = color;
                        border.BorderThickness = thickness;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        public void setBackGround(Brush color)
        {
            try
            {
                ToggleButton toggleButton = GetControl("ToggleButton") as ToggleButton;
                if (toggleButton != null)
                {
                    Border border = (Border)toggleButton.Template.FindName("Border", toggleButton);
                    if (border != null)
                        border.Background = color;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Aligns txtSelect inside the ToggleButton's template; failures are ignored without
        /// logging.
        /// </summary>
        public void setAlignmentUpdated(HorizontalAlignment horizon, VerticalAlignment vertical)
        {
            try
            {
                ToggleButton toggleButton = GetControl("ToggleButton") as ToggleButton;
                if (toggleButton != null)
                {
                    TextBlock txtSelect = (TextBlock)toggleButton.Template.FindName("txtSelect", toggleButton);
                    txtSelect.HorizontalAlignment = horizon;
                    txtSelect.VerticalAlignment = vertical;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Marking Return as handled stops the key from routing any further to the ComboBox; the
        /// same applies to the second search box.
        /// </summary>
        private void txSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;

            }
        }

        private void txSearch2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;

            }
        }

        /// <summary>
        /// Each key release re-runs the left filter against the text box's current content.
        /// </summary>
        private void txSearch_KeyUp(object sender, KeyEventArgs e)
        {
            SearchLeft();
            
        }

        private void txSearch2_KeyUp(object sender, KeyEventArgs e)
        {
            SearchRight();
            
        }

        /// <summary>
        /// Non-empty text rebuilds the left list filtered by that text; empty text rebuilds it in
        /// full. The txSearch text box must exist in the template.
        /// </summary>
        private void SearchLeft()
        {
            TextBox txtSearch = GetControl("txSearch") as TextBox;
            string strText = txtSearch.Text;
            if (strText != "")
            {
                SetLeftListItems(true, strText);
            }
            else
            {
                SetLeftListItems(false);
            }
        }
        /// <summary>
        /// Either branch reaches SetRightListItems, which filters through CheckSearchText with the
        /// given text, or an empty string when the box is empty.
        /// </summary>
        private void SearchRight()
        {
            TextBox txtSearch = GetControl("txSearch2") as TextBox;
            string strText = txtSearch.Text;
            if (strText != "")
            {
                SetRightListItems(true, strText);
            }
            else
            {
                SetRightListItems(false);
            }
        }

        /// <summary>
        /// The resize thumb shows the diagonal resize cursor while dragging and on hover, and the
        /// cursor is cleared when the drag completes.
        /// </summary>
        private void onDragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb MyThumb = (Thumb)sender;
            MyThumb.Cursor = Cursors.SizeNWSE;
        }

        /// <summary>
        /// Expects the thumb's parent to be a Grid that is the Popup's direct child. The drag
        /// deltas are added to the popup size, e.g. 300×200 dragged by +20 horizontally and −50
        /// vertically gives 320×150. The new size is applied only when both results are
        /// non-negative.
        /// </summary>
        private void onDragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb MyThumb = (Thumb)sender;
            Grid myGrid = MyThumb.Parent as Grid;
            Popup myPopup = myGrid.Parent as Popup;

            double yAdjust = myPopup.Height + e.VerticalChange;

            double xAdjust = myPopup.Width + e.HorizontalChange;

            if ((xAdjust >= 0) && (yAdjust >= 0))
            {
                myPopup.Width = xAdjust;
                myPopup.Height = yAdjust;
            }
        }

        private void onDragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb MyThumb = (Thumb)sender;
            MyThumb.Cursor = null;
        }

        private void Thumb_MouseEnter_1(object sender, MouseEventArgs e)
        {
            Thumb MyThumb = (Thumb)sender;
            MyThumb.Cursor = Cursors.SizeNWSE;
        }

        /// <summary>
        /// Finds a named part in the inner ComboBox's template; the result is null before the
        /// template is applied or when no part has that name.
        /// </summary>
        public object GetControl(string strName)
        {
            return this.MultiSelectCombo.Template.FindName(strName, this.MultiSelectCombo); ;
        }



        /// <summary>
        /// Same removal as OnRemoveAllClick: selected right entries are removed and their left
        /// counterparts unchecked, after which the select-all box and right title are refreshed.
        /// </summary>
        private void Right_Check_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            foreach (MultiComboboxModel item in this.RightItems.Reverse())
            {
                if (item.IsSelected)
                {
                    this.RightItems.Remove(item);

                    MultiComboboxModel firstVal = this.LeftItems.FirstOrDefault(i => i.Key == item.Key);

                    if (firstVal != null)
                    {
                        firstVal.IsSelected = false;
                    }
                }
            }
            var ItemsConRight = GetControl("ItemsConRight") as ItemsControl;
            if (ItemsConRight != null)
            {
                ItemsConRight.ItemsSource = this.RightItems;
            }

            SetLeftCheckAllButton();
            SetRigthListTitle();
        }

        /// <summary>
        /// True only when both ListBoxes exist, the right one is bound to an ObservableCollection,
        /// and both show the same non-zero item count. Example: 5 and 5 gives true, 5 and 4 gives
        /// false. This is the same rule SetComboboxText uses to show the "all" label.
        /// </summary>
        public bool IsAllItems()
        {
            try
            {
                ListBox lbRight = GetControl("ItemsConRight") as ListBox;
                ListBox lbLeft = GetControl("ItemsConLeft") as ListBox;

                bool bIsAllItem = false;
                if (lbRight != null && lbLeft != null)
                {
                    ObservableCollection<MultiComboboxModel> collecttion = lbRight.ItemsSource as ObservableCollection<MultiComboboxModel>;
                    if (collecttion != null)
                    {
                        if (lbLeft.Items.Count > 0 && lbLeft.Items.Count == lbRight.Items.Count)
                            bIsAllItem = true;
                        else
                            bIsAllItem = false;
                    }
                }

                return bIsAllItem;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Toggles the selected-list column. Example with a 200-pixel left column: when the right
        /// column is visible, the popup shrinks to 202 and the column to 0; when it is hidden, the
        /// popup grows to 402 and the column becomes 200.
        /// </summary>
        private void BtnHideSelectedList(object sender, RoutedEventArgs e)
        {
            try
            {
                Popup popup = GetControl("Popup") as Popup;
                ColumnDefinition all = GetControl("comboAll") as ColumnDefinition;
                ColumnDefinition selected = GetControl("comboSelected") as ColumnDefinition;

                if (selected.ActualWidth > 0)
                {
                    popup.Width = all.ActualWidth + 2;
                    selected.Width = new GridLength(0);
                }
                else
                {
                    popup.Width = all.ActualWidth*2 + 2;
                    selected.Width = new GridLength(all.ActualWidth);
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
    }
}
