/*
 * Builds a horizontal header menu of folders with a shared dropdown popup. On Loaded it takes the
 * WidgetModel from DataContext, swaps in a new ucDropDownHeaderMenuChildLev1ViewModel carrying the
 * style settings, subscribes to the widget's folder-load event, and asks for the root folder's
 * contents. Each loaded batch becomes item models: folders directly under the root become header
 * items and request their own contents, and folders under those become their children. After each
 * batch, and whenever the window asks, ResizeControl fits the strip to the window and shows << and
 * >> scroll columns when it overflows. Mouse-capture handlers on the header buttons open, switch
 * and close the popup.
 */
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// ucDropDownHeaderMenuChildLev1.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucDropDownHeaderMenuChildLev1 : UserControl
    {
        //Wdiget Model
        ucDropDownHeaderMenuChildLev1ViewModel _vm;

        /// <summary>
        /// Both are set only when Loaded finds a WidgetModel in DataContext. Until then they are
        /// null, and the mouse handlers that use them fail into their catch blocks.
        /// </summary>
        WidgetModel _widgetModel;
        WidgetViewModel _widgetViewModel;

        /// <summary>
        /// When left empty, this is filled from the portal's navigation root during Loaded.
        /// </summary>
        public string RootFolderCode { get; set; }
        public string TitleIconURL { get; set; }
        public string InvokeScript { get; set; }

        #region Script Property
        /// <summary>
        /// The properties in this region only store a value. They are copied into the view model in
        /// Loaded, or into each item as a batch is built, so a later change does not reach items
        /// that already exist.
        /// </summary>
        private string itemForeground = "#FF000000";
        public string ItemForeground
        {
            get
            {
                return itemForeground;
            }
            set
            {
                itemForeground = value;
            }
        }

        private string itemHoverForeground = "#FF0AA0F5";
        public string ItemHoverForeground
        {
            get
            {
                return itemHoverForeground;
            }
            set
            {
                itemHoverForeground = value;
            }
        }

        private string itemTitleForeground = "#FF000000";
        public string ItemTitleForeground
        {
            get
            {
                return itemTitleForeground;
            }
            set
            {
                itemTitleForeground = value;
            }
        }

        private string isItemBold = "";
        public string IsItemBold
        {
            get
            {
                return isItemBold;
            }
            set
            {
                isItemBold = value;
            }
        }

        private string isHoverItemBold = "";
        public string IsHoverItemBold
        {
            get
            {
                return isHoverItemBold;
            }
            set
            {
                isHoverItemBold = value;
            }
        }


        private string itemTitleLineColor = "#d8d8d8";
        public string ItemTitleLineColor
        {
            get
            {
                return itemTitleLineColor;
            }
            set
            {
                itemTitleLineColor = value;
            }
        }

        private string itemHoverTitleLineColor = "#FFF50A0A";
        public string ItemHoverTitleLineColor
        {
            get
            {
                return itemHoverTitleLineColor;
            }
            set
            {
                itemHoverTitleLineColor = value;
            }
        }

        private string popupBackground = "White";
        public string PopupBackground
        {
            get
            {
                return popupBackground;
            }
            set
            {
                popupBackground = value;
            }
        }

        public string FolderFilesWebService { get; set; }
        public string MenuItemMargin { get; set; }

        private string menuItemChildMargin = "30,0,0,0";
        public string MenuItemChildMargin
        {
            get
            {
                return menuItemChildMargin;
            }
            set
            {
                menuItemChildMargin = value;
            }
        }

        /// <summary>
        /// Applied only to folders that become top-level header items. ItemTitleFontSize is applied
        /// to every item.
        /// </summary>
        private int titleFontSize = 18;
        public int TitleFontSize
        {
            get
            {
                return titleFontSize;
            }
            set
            {
                titleFontSize = value;
            }
        }

        private int itemTitleFontSize = 15;
        public int ItemTitleFontSize
        {
            get
            {
                return itemTitleFontSize;
            }
            set
            {
                itemTitleFontSize = value;
            }
        }

        private string mainGridMargin = "0,0,0,0";
        public string MainGridMargin
        {
            get
            {
                return mainGridMargin;
            }
            set
            {
                mainGridMargin = value;
            }
        }

        private string popupBorderMargin = "0,0,0,0";
        public string PopupBorderMargin
        {
            get
            {
                return popupBorderMargin;
            }
            set
            {
                popupBorderMargin = value;
            }
        }

        private int popupHeight = 240;
        public int PopupHeight
        {
            get
            {
                return popupHeight;
            }
            set
            {
                popupHeight = value;
            }
        }

        private int childItemWidth = 100;
        public int ChildItemWidth
        {
            get
            {
                return childItemWidth;
            }
            set
            {
                childItemWidth = value;
            }
        }

        #endregion

        /// <summary>
        /// The setup waits for Loaded because it needs the WidgetModel that the parent supplies
        /// through DataContext.
        /// </summary>
        public ucDropDownHeaderMenuChildLev1()
        {
            InitializeComponent();
            this.Loaded += UcDropDownHeaderMenuChildLev1_Loaded;
        }

        /// <summary>
        /// Loaded can fire more than once. After the first run DataContext holds the view model,
        /// the cast below yields null, and the setup is not repeated.
        /// </summary>
        private void UcDropDownHeaderMenuChildLev1_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _widgetModel = this.DataContext as WidgetModel;
            if (_widgetModel != null)
            {
                _widgetViewModel = _widgetModel._vm;
                _vm = new ucDropDownHeaderMenuChildLev1ViewModel(_widgetViewModel);
                this.DataContext = _vm;
                _vm.InvokeScript = InvokeScript;
                _vm.PopupBackground = PopupBackground;
                _vm.ItemForeground = ItemForeground;
                _vm.PopupBorderMargin = PopupBorderMargin;
                _vm.PopupHeight = PopupHeight;
                _vm.FolderFilesWebService = FolderFilesWebService;
                _vm.TitleFontSize = titleFontSize;
                _vm.MenuItemMargin = MenuItemMargin;
                _vm.MainGridMargin = MainGridMargin;

                _widgetViewModel.CustomMenuFolderFileLoaded += _vm_FolderFileLoaded;

                // The title icon path is resolved against the widget's BaseURL. If TitleIconURL is
                // null, only BaseURL is used.
                imgTitle.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(_widgetModel.Property.BaseURL + TitleIconURL));

                btnPre.Content = "<<";
                btnNext.Content = ">>";

                // This block, queued at Loaded priority, picks the root folder code and starts the
                // first load. If neither RootFolderCode nor OP02_NAVIROOT has a value, no menu is
                // requested, but the window's resize callback is still hooked.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (_widgetViewModel != null)
                    {
                        if (string.IsNullOrEmpty(RootFolderCode))
                            RootFolderCode = _widgetModel.Property.PortalProperty.OP02_NAVIROOT;

                        if (!string.IsNullOrEmpty(RootFolderCode))
                        {
                            _vm.LoadMenu(RootFolderCode);
                        }
                        _widgetViewModel.ActiveWindow.EventLeftTitleResize = ResizeControl;
                    }
                }), System.Windows.Threading.DispatcherPriority.Loaded);

                // Moving the window closes the popup, so it does not stay at its old screen
                // position.
                _widgetModel._vm.ActiveWindow.LocationChanged += (s, ee) =>
                {
                    _vm.IsPopupOpen = false;
                };
            }
        }

        /// <summary>
        /// Turns one batch of loaded entries into item models. Only entries of type "FL" are kept.
        /// An entry whose PARENT equals RootFolderCode becomes a header item. Any other entry is
        /// attached under the header item whose Code matches its PARENT.
        /// </summary>
        private void _vm_FolderFileLoaded(object sender, ReportInfoListArgs e)
        {
            try
            {
                // Brings layout up to date before items are added, so the widths read by
                // ResizeControl at the end reflect the current state.
                this.UpdateLayout();
                foreach (ReportInfoArgs rinfo in e.retList)
                {
                    ucDropDownHeaderMenuChildLev1ItemModel item = new ucDropDownHeaderMenuChildLev1ItemModel();

                    item.Code = rinfo.CODE;
                    // NAME2 is preferred and NAME is the fallback. Desc in turn falls back to this
                    // Name.
                    item.Name = !string.IsNullOrEmpty(rinfo.NAME2) ? rinfo.NAME2 : rinfo.NAME;
                    item.Type = rinfo.TYPE;
                    item.FullPath = rinfo.PATH;
                    item.ItemType = ReportInfoListArgs.GetResourceTypeFromType(rinfo.TYPE);
                    item.MenuItemChildMargin = MenuItemChildMargin;
                    item.ItemForeground = ItemForeground;
                    item.ItemTitleLineColor = ItemTitleLineColor;
                    item.ItemHoverForeground = ItemHoverForeground;
                    item.ItemHoverTitleLineColor = ItemHoverTitleLineColor;
                    item.IsItemBold = IsItemBold;
                    item.ItemTitleFontSize = ItemTitleFontSize;
                    item.ItemTitleForeground = ItemTitleForeground;
                    item.IsHoverItemBold = IsHoverItemBold;
                    item.ChildItemWidth = childItemWidth;

                    // If a date string cannot be converted, the exception is swallowed. The date
                    // then keeps default(DateTime), and the remaining dates in this try are left
                    // unset as well.
                    try
                    {
                        item.CreateDate = Convert.ToDateTime(rinfo.CREATE_DATE);
                        item.ModifyDate = Convert.ToDateTime(rinfo.MODIFY_DATE);
                    }
                    catch
                    {
                    }

                    item.Desc = string.IsNullOrEmpty(rinfo.DES) ? item.Name : rinfo.DES;

                    if (item.Type == "FL")
                    {
                        if (rinfo.PARENT == RootFolderCode)
                        {
                            // A header item is added only when no item with the same Code exists,
                            // so a repeated batch does not duplicate headers. LoadMenu is still
                            // called with that folder's code every time the entry arrives.
                            if (FindHeaderItem(item.Code, _vm.RootItemList) == null)
                                _vm.RootItemList.Add(item);

                            item.TitleFontSize = TitleFontSize;

                            _vm.LoadMenu(item.Code);
                        }
                        else
                        {
                            // The parent is looked up only among header items. If no header has
                            // that Code, parentItem is null and Add throws. The outer catch then
                            // logs it, the rest of the batch is skipped, and the final resize does
                            // not run.
                            var parentItem = FindHeaderItem(rinfo.PARENT, _vm.RootItemList);
                            item.ViewModel = _vm;
                            parentItem.ChildItemList.Add(item);
                        }
                    }
                }

                // Runs the RootItemList setter again with the same collection once the batch is in
                // place.
                _vm.RootItemList = _vm.RootItemList;
                this.UpdateLayout();
                // Refits the header strip to the active window's current width now that new items
                // may have widened MainList.
                ResizeControl(_widgetModel._vm.ActiveWindow.ActualWidth);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }

        /// <summary>
        /// Linear search by Code over the given list only, not over children. It returns the first
        /// match, or null when nothing matches or an exception occurs.
        /// </summary>
        public ucDropDownHeaderMenuChildLev1ItemModel FindHeaderItem(string code, System.Collections.ObjectModel.ObservableCollection<ucDropDownHeaderMenuChildLev1ItemModel> list)
        {
            try
            {
                foreach (var item in list)
                {
                    if (item.Code == code)
                        return item;
                }

                return null;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Fatal, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// This width is subtracted from the window width before the header strip is sized, leaving
        /// that much of the window outside the strip.
        /// </summary>
        private double mouseDragWidth = 550;
        public double MouseDragWidth
        {
            get
            {
                return mouseDragWidth;
            }
            set
            {
                mouseDragWidth = value;
            }
        }

        /// <summary>
        /// Example: window 1200, so 1200 - 550 = 650 available. With MainList at 800 and the home
        /// column at 50, the content needs 850, which is more than 650, so Width becomes 650 and
        /// colMain 600. Because 600 &lt; 800, the scroll columns are evaluated, and colMain shrinks
        /// to 650 - 60 - 50 = 540.
        /// </summary>
        public void ResizeControl(double windowWidth)
        {
            try
            {
                // Both scroll columns are collapsed first so the widths below are measured without
                // them.
                windowWidth = windowWidth - MouseDragWidth;
                colNext.Width = new System.Windows.GridLength(0);
                colPre.Width = new System.Windows.GridLength(0);

                ColumnDefinition colHome = this.LayoutRoot.ColumnDefinitions[0];

                var preNextWidth = 30;
                var preNextSpace = 30;
                var prenextTotalWidth = preNextWidth + preNextSpace;

                // The control takes the smaller of the content width and the available width.
                this.Width = (MainList.ActualWidth + colHome.ActualWidth < windowWidth ? MainList.ActualWidth + colHome.ActualWidth : windowWidth);

                var mainListWidth = this.Width - colHome.ActualWidth;

                colMain.Width = new System.Windows.GridLength(mainListWidth);

                // 메인 컨텐츠보다 폭이 작을 경우.
                if (Math.Round(colMain.Width.Value, 2) < Math.Round(MainList.ActualWidth, 2)) {

                    // Widths are rounded to two decimals for the overflow check above so tiny
                    // layout differences do not bring up the scroll buttons. Here each button
                    // column is shown or hidden from the current scroll position.
                    CheckScrollOffset(FHeaderScroll.HorizontalOffset);

                    // The main column gives up 60 units: two 30-wide button slots (preNextWidth
                    // plus preNextSpace).
                    colMain.Width = new System.Windows.GridLength(Width - prenextTotalWidth - colHome.ActualWidth);
                } else {
                    colNext.Width = new System.Windows.GridLength(0);
                    colPre.Width = new System.Windows.GridLength(0);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Fatal, ex.ToString());
            }

        }


        /// <summary>
        /// The &lt;&lt; column appears once the offset is past zero. The &gt;&gt; column is hidden
        /// only when there is something to scroll and the offset has reached the end. With
        /// ScrollableWidth 0 it stays at 30.
        /// </summary>
        private void CheckScrollOffset(double offset)
        {
            if (offset > 0)
                colPre.Width = new System.Windows.GridLength(30);
            else
                colPre.Width = new System.Windows.GridLength(0);
            if (FHeaderScroll.ScrollableWidth > 0 && offset >= FHeaderScroll.ScrollableWidth)
                colNext.Width = new System.Windows.GridLength(0);
            else
                colNext.Width = new System.Windows.GridLength(30);
        }

        /// <summary>
        /// Scrolls 100 units left, clamped at 0. The expected new offset is computed here rather
        /// than read back, and it is left unclamped, so a value below zero hides the &lt;&lt;
        /// column.
        /// </summary>
        private void btnPre_MouseLeftButtonUp(object sender, System.Windows.RoutedEventArgs e)
        {
            FHeaderScroll.ScrollToHorizontalOffset(Math.Max(0, FHeaderScroll.HorizontalOffset - 100));
            CheckScrollOffset(FHeaderScroll.HorizontalOffset - 100);
        }

        private void btnNext_MouseLeftButtonUp(object sender, System.Windows.RoutedEventArgs e)
        {
            // Scrolls 100 units right. The target offset is not clamped to ScrollableWidth. Any
            // offset at or past the end hides the >> column.
            FHeaderScroll.ScrollToHorizontalOffset(FHeaderScroll.HorizontalOffset + 100);
            CheckScrollOffset(FHeaderScroll.HorizontalOffset + 100);
        }

        /// <summary>
        /// InitPageLoad fills the ShellItem through ref, and the active window then opens it.
        /// </summary>
        private void imgTitle_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                ShellItem item = new ShellItem();
                this._widgetModel._vm.InitPageLoad(ref item);
                this._widgetModel._vm.ActiveWindow.OpenFileItem(item);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }

        private void onDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            try
            {
                Thumb th = (Thumb)sender;
                th.Cursor = Cursors.SizeNWSE;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resizes the popup by walking up the tree Thumb → Grid → Border → Popup. If the tree is
        /// shaped differently, a cast throws and is swallowed.
        /// </summary>
        private void onDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            try
            {
                Thumb th = (Thumb)sender;
                Grid _grd = (Grid)th.Parent;
                Border _Bor = (Border)_grd.Parent;
                Popup _Pop = (Popup)_Bor.Parent;

                // If the Border's Width or Height was never set, they are NaN, the sums stay NaN,
                // the check below fails, and nothing is resized. A drag that would make either
                // size negative is ignored.
                double yadjust = _Bor.Height + e.VerticalChange;
                double xadjust = _Bor.Width + e.HorizontalChange;
                if ((xadjust >= 0) && (yadjust >= 0))
                {
                    _Pop.Width = xadjust;
                    _Pop.Height = yadjust;
                    _Bor.Width = xadjust;
                    _Bor.Height = yadjust;
                }
            }
            catch
            {
            }
        }

        private void onDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            try
            {
                Thumb th = (Thumb)sender;
                th.Cursor = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Entering the resize grip keeps the popup open while it is being dragged.
        /// </summary>
        private void Thumb_MouseEnter_1(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                Thumb th = (Thumb)sender;
                th.Cursor = Cursors.SizeNWSE;
                _vm.IsPopupOpen = true;
            }
            catch { }
        }

        /// <summary>
        /// Capturing the mouse lets this button keep receiving moves after the pointer leaves it.
        /// ToggleButton_MouseMove then decides whether to release capture or close the popup.
        /// </summary>
        private void ToggleButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                var btn = sender as ToggleButton;
                btn.CaptureMouse();

                // The popup is sized to the full width of the active window each time a header is
                // entered.
                _vm.PopupWidth = _widgetViewModel.ActiveWindow.ActualWidth;

                // Only the hovered header item ends up selected. Every other header item is
                // cleared first.
                var selectedItem = btn.DataContext as ucDropDownHeaderMenuChildLev1ItemModel;

                if (selectedItem != null)
                {
                    foreach (var item in _vm.RootItemList)
                    {
                        item.IsSelected = false;
                    }
                    selectedItem.IsSelected = true;
                }

                if (!_vm.IsPopupOpen)
                    _vm.IsPopupOpen = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }

        /// <summary>
        /// The pointer position p is relative to the button, so its valid range is 0 to ActualWidth
        /// horizontally and 0 to ActualHeight vertically. Anything outside that range means the
        /// pointer has left the button while it still holds capture.
        /// </summary>
        private void ToggleButton_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                var btn = sender as ToggleButton;
                var currentItem = btn.DataContext as ucDropDownHeaderMenuChildLev1ItemModel;

                var p = Mouse.GetPosition(btn);
                var pp = Mouse.GetPosition(this);

                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Trace, p.X.ToString());

                // The scroll buttons, which Loaded labels << and >>, never keep the popup open.
                if (btn.Content.ToString() == "<<" || btn.Content.ToString() == ">>")
                {
                    btn.ReleaseMouseCapture();
                    _vm.IsPopupOpen = false;
                    return;
                }

                // Leaving sideways within the button's height releases capture so the neighbouring
                // header can take over. Leaving left of the first header or right of the last one
                // also closes the popup.
                if (btn.ActualWidth < p.X || 0 > p.X)
                {
                    if (btn.ActualHeight >= p.Y && 0 < p.Y)
                    {
                        MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Trace, "rel x");
                        btn.ReleaseMouseCapture();
                    }

                    if (_vm.RootItemList[0] == currentItem && 0 > p.X)
                        _vm.IsPopupOpen = false;

                    if (_vm.RootItemList[_vm.RootItemList.Count - 1] == currentItem && btn.ActualWidth < p.X)
                        _vm.IsPopupOpen = false;
                }

                // Leaving downward, toward the popup, only releases capture and keeps the popup
                // open.
                if (btn.ActualHeight < p.Y)
                {
                    btn.ReleaseMouseCapture();

                    MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Trace, "rel y");
                }

                // Leaving upward closes the popup.
                if (0 > p.Y)
                {
                    btn.ReleaseMouseCapture();
                    _vm.IsPopupOpen = false;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Trace, ex.ToString());
            }
        }

        /// <summary>
        /// Leaving the whole control closes the popup.
        /// </summary>
        private void MainRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            _vm.IsPopupOpen = false;
        }

        /// <summary>
        /// A left-button release runs the same position checks as a move, since
        /// MouseButtonEventArgs is a MouseEventArgs.
        /// </summary>
        private void ToggleButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ToggleButton_MouseMove(sender, e);
        }
    }
}
