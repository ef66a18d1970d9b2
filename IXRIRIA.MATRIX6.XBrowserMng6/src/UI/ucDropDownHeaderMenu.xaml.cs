/*
 * Builds a WPF header menu of folders and reports under a root folder code, filled from results
 * that the widget view model delivers through its CustomMenuFolderFileLoaded event. On Loaded the
 * control replaces its WidgetModel DataContext with its own view model, subscribes to that event
 * and requests the root folder once. Each result either lists the root's folders directly
 * (navigate mode) or adds root folders as header items and requests their contents, attaching
 * subfolders and reports to their parent header. After each batch the popup height and the control
 * width are fitted to the window, and previous/next scroll columns appear when the header
 * overflows. A small converter turns an image URL string into a bitmap for bindings.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.IO;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Threading;
using System.Windows.Media.Imaging;

using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    public partial class ucDropDownHeaderMenu : UserControl
    {
        /// <summary>
        /// Static, so one value is shared by every instance. MenuItemResize treats each further
        /// block of this many children as an extra row, e.g. 15 children count as 2 extra and 14
        /// children as 1.
        /// </summary>
        public static int SubMenuCount = 7;

        /// <summary>
        /// Left empty, it is filled at load from the portal's OP02_NAVIROOT. Outside navigate mode,
        /// a folder whose PARENT equals this code becomes a top-level header item.
        /// </summary>
        public  string RootFolderCode {get;set;}

        private WidgetViewModel _widgetViewModel;

        /// <summary>
        /// Per instance, so each control requests the root folders once when it first loads.
        /// </summary>
        private bool LoadFlag = false;
        public string TitleIconURL { get; set; }
        public string MenuItemMargin { get; set; }

        public bool UseNavigateMenu { get; set; }

        /// <summary>
        /// In navigate mode this is a position among folder items only. MacroCall also uses it as
        /// an index into HeaderItemList.
        /// </summary>
        public int SelectedIndex { get; set; }

        /// <summary>
        /// A semicolon-separated list that MacroCall splits before passing it to the view model.
        /// </summary>
        public string Macro { get; set; }

        private bool useReportFilter = true;

        private string _headerItemForeGround = "White";
        private int _headerItemFontSize = 12;

        /// <summary>
        /// Subtracted from the window width in ResizeControl before the header is fitted.
        /// </summary>
        private double mouseDragWidth = 550;

        public ucDropDownHeaderMenu()
        {
            try
            {
                InitializeComponent();

                // Setup waits for Loaded because the handler reads DataContext as the WidgetModel.
                this.Loaded += new RoutedEventHandler(ucDropDownHeaderMenu_Loaded);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
            
        }

        public bool UseReportFilter
        {
            get { return useReportFilter; }
            set { useReportFilter = value; }
        }

        public string InvokeScript { get; set; }

        public bool ShowLeftArea { get; set; }

        public string HeaderItemForeGround
        {
            get { return _headerItemForeGround; }
            set { _headerItemForeGround = value; }
        }
        public int HeaderItemFontSize
        {
            get { return _headerItemFontSize; }
            set { _headerItemFontSize = value; }
        }

        void ucDropDownHeaderMenu_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If a later Loaded finds DataContext already replaced by the view model, this
                // cast yields null and the whole setup, including the event subscription, is
                // skipped.
                this.widgetModel = this.DataContext as WidgetModel;
                if (this.widgetModel != null)
                {
                    _widgetViewModel = this.widgetModel._vm;

                    // Note : Header Menu Item들을 관리할 Viewmodel을 정의합니다.
                    _viewmodel = new ucDropDownHeaderMenuViewModel(_widgetViewModel);
                    _viewmodel.MatrixReportImageUrl = _widgetViewModel.Model.WidgetResource.MatrixImageUrl;
                    _viewmodel.CanvasReportImageUrl = _widgetViewModel.Model.WidgetResource.Canvas6ImageUrl;
                    _viewmodel.UseNavigateMenu = this.UseNavigateMenu;
                    _viewmodel.Macro = this.Macro;
                    _viewmodel.SelectedIndex = this.SelectedIndex;

                    // From here on, the XAML bindings resolve against the header view model
                    // instead of the WidgetModel.
                    this.DataContext = _viewmodel;
                    // This subscription must exist before the root request below, because the
                    // folder data arrives only through this event.
                    _widgetViewModel.CustomMenuFolderFileLoaded += _vm_FolderFileLoaded;

                    btnPre.Content = "<<";
                    btnNext.Content = ">>";
                    // These literal strings are matched again in
                    // cboSelectedReport_SelectionChanged, so both places must change together.
                    cboSelectedReport.Items.Add("All");
                    cboSelectedReport.Items.Add("Dashboard");
                    cboSelectedReport.Items.Add("Excel Report");
                    cboSelectedReport.SelectedIndex = 0;

                    if (!UseNavigateMenu && !ShowLeftArea)
                        this.widgetModel._vm.ActiveWindow.HideLeftContainer();

                    // The scroll arrow columns start collapsed. ResizeControl and
                    // CheckScrollOffset widen them to 30 when needed.
                    colNext.Width = new GridLength(0);
                    colPre.Width = new GridLength(0);

                    // TitleIconURL is appended directly to BaseURL, so the result must form an
                    // absolute URI.
                    imgTitle.Source = BitmapFrame.Create(new Uri(this.widgetModel.Property.BaseURL + this.TitleIconURL));
                    _viewmodel.MenuItemMargin = this.MenuItemMargin;
                    _viewmodel.NoticeString = LanguageManager.lblNotice;
                    _viewmodel.QnaString = LanguageManager.lblQandA;
                    _viewmodel.FaqString = LanguageManager.lblFAQ;

                    // Runs through the dispatcher at Loaded priority. LoadFlag makes sure the root
                    // request happens only once per instance.
                    this.Dispatcher.Invoke(
                        new Action(delegate()
                        {
                            if (_widgetViewModel != null)
                            {
                                if (LoadFlag == false)
                                {
                                    if (string.IsNullOrEmpty(RootFolderCode))
                                        RootFolderCode = widgetModel.Property.PortalProperty.OP02_NAVIROOT;

                                    if (!string.IsNullOrEmpty(RootFolderCode))
                                    {
                                        _widgetViewModel.GetDropDownHeaderMenuItem(RootFolderCode, "FL");
                                    }

                                    LoadFlag = true;
                                }

                                // This is plain assignment, so the window keeps only this
                                // control's ResizeControl as its left-title resize callback.
                                _widgetViewModel.ActiveWindow.EventLeftTitleResize = new ViewerWindow.LeftTitleResizeDelegate(ResizeControl);
                                
                            }
                            
                        }), DispatcherPriority.Loaded);

                    // The report filter area is 60 when shown and collapsed to 0 otherwise.
                    _viewmodel.ReportFilterHeight = this.UseReportFilter ? 60 : 0;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
            
        }
        public double MouseDragWidth
        {
            get { return mouseDragWidth; }
            set { mouseDragWidth = value; }
        }
        /// <summary>
        /// Fits the control between its content width and the usable window width. Example: window
        /// 1600 less 550 gives 1050; with MainList 900 and first column 100, the sum of 1000 fits,
        /// so Width is 1000, colMain is 900 and the arrows stay hidden. With window 1400 the usable
        /// width is 850, colMain 750 is below 900, so colMain becomes 850-60-100=690 to leave room
        /// for the two 30 arrow columns.
        /// </summary>
        public  void ResizeControl(double windowWidth)
        {
            try
            {
                windowWidth = windowWidth -this.MouseDragWidth;
                colNext.Width = new GridLength(0);
                colPre.Width = new GridLength(0);

                // 메인으로 설정된 엘리먼트의 넓이를 설정합니다.
                var firstColumn = LayoutRoot.ColumnDefinitions[0];
                

                var preW = 30;
                var nextW = 30;
                var scrollPadding = preW + nextW;
                this.Width = (MainList.ActualWidth + firstColumn.ActualWidth < windowWidth) ? (MainList.ActualWidth + firstColumn.ActualWidth) : windowWidth;
                colMain.Width = new GridLength(this.Width - firstColumn.ActualWidth);

                // Both sides are rounded to two decimals so tiny layout fractions don't show the
                // arrows when the list actually fits.
                if (Math.Round(colMain.Width.Value,2) < Math.Round(MainList.ActualWidth,2))
                {
                    CheckScrollOffset(FHeaderScroll.HorizontalOffset);
                    colMain.Width = new GridLength(this.Width - scrollPadding - firstColumn.ActualWidth);
                }
                else
                {
                    colNext.Width = new GridLength(0);
                    colPre.Width = new GridLength(0);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }    

        /// <summary>
        /// Handles each folder-content result. Navigate mode lists folders flat in one pass, while
        /// the other mode builds two levels, where each root folder added here triggers another
        /// request whose result comes back through this same handler.
        /// </summary>
        void _vm_FolderFileLoaded(object sender, IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs e)
        {
            try
            {
                this.UpdateLayout();

                if (UseNavigateMenu)
                {
                    // Counts only folder items, so SelectedIndex selects the n-th folder rather
                    // than the n-th returned item.
                    var headerIndex = 0;
                    foreach (var item in e.retList)
                    {
                        var modelItem = new DropDownHeaderMenuItemModel(_widgetViewModel, _viewmodel);
                        modelItem.Code = item.CODE;
                        // NAME2 is shown when present and NAME is the fallback.
                        modelItem.Name = !string.IsNullOrEmpty(item.NAME2) ? item.NAME2 : item.NAME;
                        modelItem.Type = item.TYPE;
                        modelItem.FullPath = item.PATH;
                        modelItem.ItemType = IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs.GetResourceTypeFromType(item.TYPE);
                        modelItem.Visible = true;
                        modelItem.IsPopupMode = !this.widgetModel.Property.IsPopUpMode;
                        modelItem.HeaderItemForeGround = HeaderItemForeGround;
                        modelItem.HeaderItemFontSize = HeaderItemFontSize;
                        // Date conversion failures are ignored here and leave the dates unset. The
                        // other branch has no such guard, so a bad date there goes to the outer
                        // catch and ends the rest of that batch.
                        try
                        {
                            modelItem.CreateDate = Convert.ToDateTime(item.CREATE_DATE);
                            modelItem.ModifyDate = Convert.ToDateTime(item.MODIFY_DATE);
                        }
                        catch (Exception) { }
                        // An empty description falls back to the display name.
                        modelItem.Desc = String.IsNullOrEmpty(item.DES) ? modelItem.Name : item.DES;

                        if (modelItem.Type == "FL")
                        {
                            _viewmodel.HeaderItemList.Add(modelItem);

                            if (SelectedIndex == headerIndex)
                                _viewmodel.SelectedNavigationMenu(modelItem);

                            headerIndex++;
                        }
                    }

                    this.UpdateLayout();
                    ResizeControl(this.widgetModel._vm.ActiveWindow.ActualWidth);
                }
                else
                {
                    // A folder result with no items removes the matching header item, looked up by
                    // the sender's Code, so empty root folders drop out of the menu.
                    if (e.Type == "FL" && e.retList.Count == 0)
                    {
                        var Shell = sender as ShellItem;
                        if (Shell != null)
                        {
                            var removeModel = this.FindHeaderItem(Shell.Code);
                            if (removeModel != null)
                                this._viewmodel.HeaderItemList.Remove(removeModel);
                        }

                    }

                    foreach (DesignerModule.Helper.WebSocket.ReportInfoArgs item in e.retList)
                    {
                        var modelItem = new DropDownHeaderMenuItemModel(_widgetViewModel, _viewmodel);
                        modelItem.Code = item.CODE;
                        modelItem.Name = !string.IsNullOrEmpty(item.NAME2) ? item.NAME2 : item.NAME;
                        modelItem.Type = item.TYPE;
                        modelItem.FullPath = item.PATH;
                        modelItem.ItemType = IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.ReportInfoListArgs.GetResourceTypeFromType(item.TYPE);
                        modelItem.Visible = true;
                        modelItem.IsPopupMode = !this.widgetModel.Property.IsPopUpMode;
                        modelItem.CreateDate = Convert.ToDateTime(item.CREATE_DATE);
                        modelItem.ModifyDate = Convert.ToDateTime(item.MODIFY_DATE);
                        modelItem.Desc = String.IsNullOrEmpty(item.DES) ? modelItem.Name : item.DES;

                        if (modelItem.Type == "FL")   // FL
                        {
                            // Root-level folders become header items and their contents are
                            // requested at once. Those items return here with PARENT set to this
                            // folder's code.
                            if (item.PARENT == RootFolderCode)
                            {
                                _viewmodel.HeaderItemList.Add(modelItem);
                                _widgetViewModel.GetDropDownHeaderMenuItem(modelItem.Code, "FL");
                            }
                            else
                            {
                                // FindHeaderItem searches only the top-level list, so a folder is
                                // attached here only when its parent is a header item.
                                var parentModelItem = this.FindHeaderItem(item.PARENT);
                                modelItem.ItemImageVisible = false;
                                modelItem.IsPopupMode = false;
                                modelItem.InvokeScript = this.InvokeScript;
                                parentModelItem.Childs.Add(modelItem);
                            }
                        }
                        else
                        {
                            var parentModel = this.FindHeaderItem(item.PARENT);

                            // Type D0 gets the Matrix image and every other non-folder type gets
                            // the Canvas6 image.
                            if (item.TYPE == "D0")
                            {
                                string url = _widgetViewModel.Model.WidgetResource.MatrixImageUrl;
                                modelItem.ReportImageUrl = url;
                            }
                            else
                            {
                                string url = _widgetViewModel.Model.WidgetResource.Canvas6ImageUrl;
                                modelItem.ReportImageUrl = url;
                            }

                            // A report whose parent isn't a header item is dropped without being
                            // shown.
                            if (parentModel != null)
                                parentModel.Childs.Add(modelItem);
                        }
                    }

                    // Runs HeaderItemList's setter again with the same list instance after the
                    // children were added.
                    _viewmodel.HeaderItemList = _viewmodel.HeaderItemList;
                    this.UpdateLayout();

                    // The popup height is set before the width fit, and the width uses the active
                    // window's current width.
                    MenuItemResize();

                    ResizeControl(this.widgetModel._vm.ActiveWindow.ActualWidth);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
            
        }

        /// <summary>
        /// Requires Macro to be non-null and SelectedIndex to be within HeaderItemList. Otherwise
        /// the exception is only logged.
        /// </summary>
        public void MacroCall()
        {
            try
            {
                var splitMacro = Macro.Split(';');
                _viewmodel.ItemClickMacro(splitMacro, _viewmodel.HeaderItemList[SelectedIndex]);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        /// <summary>
        /// Sets the popup to two rows of 250 (500) when there are more than five root items, or
        /// when root items plus extra child blocks exceed five. Example: 4 roots, one with 15
        /// children, gives 2 extra, and 6 &gt; 5 gives 500. With 14 children it gives 1 extra, and
        /// 5 leaves the height unchanged. Otherwise MainRoot keeps its previous height, and each
        /// header item then resizes its own control.
        /// </summary>
        public void MenuItemResize()
        {
            int itemSize = 250;

            int rootMenuSize = _viewmodel.HeaderItemList.Count;

            if (rootMenuSize > 5)
            {
                MainRoot.Height = (itemSize * 2);
            }
            else if (rootMenuSize <= 5)
            {
                int extraMenuSize = 0;
                var menuItems = _viewmodel.HeaderItemList;

                foreach (var MenuItem in menuItems)
                {
                    // The ratio exceeds 1 only for more than SubMenuCount children, so exactly 7
                    // children add nothing.
                    if(MenuItem.Childs.Count / (double)SubMenuCount > 1)
                    {
                        extraMenuSize += MenuItem.Childs.Count / SubMenuCount;
                        if (MenuItem.Childs.Count % SubMenuCount == 0)
                            extraMenuSize--;
                    }
                }

                if (extraMenuSize + rootMenuSize > 5)
                {
                    MainRoot.Height = (itemSize * 2);
                }
            }

            foreach (var headerItem in _viewmodel.HeaderItemList)
            {
                headerItem.ResizeItemControl();
            }
        }

        /// <summary>
        /// Does a linear search of the top-level header list and returns the first item with an
        /// equal code. It returns null when nothing matches or the view model isn't built yet, and
        /// child items are never searched.
        /// </summary>
        public DropDownHeaderMenuItemModel FindHeaderItem(string code)
        {
            try
            {
                if (_viewmodel != null && _viewmodel.HeaderItemList != null)
                {
                    foreach (DropDownHeaderMenuItemModel model in _viewmodel.HeaderItemList)
                    {
                        if (model.Code == code)
                            return model;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
                return null;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            _viewmodel.IsPopupOpen = true;
        }

        private void ToggleButton_Click_1(object sender, RoutedEventArgs e)
        {
            _viewmodel.IsPopupOpen = true;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            _viewmodel.IsPopupOpen = false;
        }
#region member variables

        private WidgetModel widgetModel;
        private ucDropDownHeaderMenuViewModel _viewmodel;

#endregion

        /// <summary>
        /// Chooses the board by the button's XAML Name, so renaming a button breaks its case. An
        /// unknown name opens nothing, but the popup is still closed.
        /// </summary>
        private void NoticeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = (sender as Button);
                switch (button.Name)
                {
                    case "btnNotice":
                        {
                            // Each board opens as a BOARD-type ShellItem at a fixed portal page in
                            // the active window.
                            var shellItem = new ShellItem("REPINOTICE", LanguageManager.lblNotice);
                            shellItem.FullPath = "/portal/board/board_10010.jsp?board_code=NOTICE";
                            shellItem.ItemType = IXRIRIA.ZENRELIO.Core.Shell.enResourceType.BOARD;
                            shellItem.Description = LanguageManager.lblNotice;
                            widgetModel._vm.ActiveWindow.OpenFileItem(shellItem);
                            break;
                        }
                    case "btnQNA":
                        {
                            var shellItem = new ShellItem("REPIQNA", LanguageManager.lblQandA);
                            shellItem.FullPath = "/portal/board/board_10011.jsp?board_code=QNA";
                            shellItem.ItemType = IXRIRIA.ZENRELIO.Core.Shell.enResourceType.BOARD;
                            shellItem.Description = LanguageManager.lblQandA;
                            widgetModel._vm.ActiveWindow.OpenFileItem(shellItem);
                            break;
                        }
                    case "btnFAQ":
                        {
                            var shellItem = new ShellItem("REPIFAQ", LanguageManager.lblFAQ);
                            shellItem.FullPath = "/portal/board/board_20010.jsp?board_code=FAQ";
                            shellItem.ItemType = IXRIRIA.ZENRELIO.Core.Shell.enResourceType.BOARD;
                            shellItem.Description = LanguageManager.lblFAQ;
                            widgetModel._vm.ActiveWindow.OpenFileItem(shellItem);
                            break;
                        }
                }
                
                _viewmodel.SetPopupOpen(false, null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        /// <summary>
        /// Clears every header's children and the header list, then re-requests the root. The
        /// response repopulates the menu through _vm_FolderFileLoaded. If RootFolderCode is empty,
        /// the list is kept and the request is still sent with the empty code.
        /// </summary>
        private void RefreshClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(RootFolderCode))
                {
                    foreach (var item in _viewmodel.HeaderItemList)
                    {
                        item.Childs.Clear();
                    }
                    _viewmodel.HeaderItemList.Clear();
                }
                
                _viewmodel.HeaderItemList = _viewmodel.HeaderItemList;

                _widgetViewModel.GetDropDownHeaderMenuItem(RootFolderCode, "FL");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        /// <summary>
        /// The drag and mouse-enter handlers swallow every exception, so a failed cursor change has
        /// no effect and logs nothing.
        /// </summary>
        private void onDragStarted(object sender, DragStartedEventArgs e)
        {
            try
            {
                Thumb thumb = (Thumb)sender;
                thumb.Cursor = Cursors.SizeNWSE;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects the Thumb to sit in a Grid inside a Border inside a Popup. The new size is the
        /// border size plus the drag change, and popup and border are both set so they stay equal.
        /// Negative sizes are rejected, and a border without an explicit size (NaN) fails both
        /// comparisons, so nothing resizes.
        /// </summary>
        private void onDragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                Thumb thumb = (Thumb)sender;
                Grid internalGrid = thumb.Parent as Grid;
                Border brd = internalGrid.Parent as Border;
                Popup popup = brd.Parent as Popup;
                
                double yAdjustment = brd.Height + e.VerticalChange;
                double xAdjustment = brd.Width + e.HorizontalChange;
                if ((xAdjustment >= 0) && (yAdjustment >= 0))
                {
                    popup.Width = xAdjustment;
                    popup.Height = yAdjustment;
                    brd.Width = xAdjustment;
                    brd.Height = yAdjustment;
                }
            }
            catch
            {
            }
        }

        private void onDragCompleted(object sender, DragCompletedEventArgs e)
        {
            try
            {
                Thumb thumb = (Thumb)sender;
                thumb.Cursor = null;
            }
            catch
            {
            }
        }

        private void Thumb_MouseEnter_1(object sender, MouseEventArgs e)
        {
            try
            {
                Thumb thumb = (Thumb)sender;
                thumb.Cursor = Cursors.SizeNWSE;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Scrolls 100 left with the target clamped at 0, but the arrow check gets the unclamped
        /// target. Example: offset 40 scrolls to 0 and checks -60, which hides the previous arrow.
        /// </summary>
        private void btnPre_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            FHeaderScroll.ScrollToHorizontalOffset(Math.Max(0, FHeaderScroll.HorizontalOffset - 100));
            CheckScrollOffset(FHeaderScroll.HorizontalOffset - 100);
        }

        private void btnNext_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            FHeaderScroll.ScrollToHorizontalOffset(FHeaderScroll.HorizontalOffset + 100);
            // The arrow check gets the expected position after the 100 step, computed from the
            // current HorizontalOffset.
            CheckScrollOffset(FHeaderScroll.HorizontalOffset + 100);
        }

        /// <summary>
        /// The previous arrow shows for any positive offset. The next arrow hides only when there
        /// is scrollable width and the offset has reached it, so with ScrollableWidth 0 the next
        /// arrow stays at 30.
        /// </summary>
        void CheckScrollOffset(double offset)
        {
            if (offset > 0)
                colPre.Width = new GridLength(30);
            else
                colPre.Width = new GridLength(0);

            if (FHeaderScroll.ScrollableWidth > 0 && offset >= FHeaderScroll.ScrollableWidth)
                colNext.Width = new GridLength(0);
            else
                colNext.Width = new GridLength(30);
        }

        private void cboSelectedReport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var combobox = sender as ComboBox;
                // An item text not listed here leaves the current view mode unchanged.
                switch (combobox.SelectedItem.ToString())
                {
                    case "All":
                        _viewmodel.SetViewMode(ucDropDownHeaderMenuViewModel.ViewMode.All);
                        break;
                    case "Dashboard":
                        _viewmodel.SetViewMode(ucDropDownHeaderMenuViewModel.ViewMode.Dashboard);
                        break;
                    case "Excel Report":
                        _viewmodel.SetViewMode(ucDropDownHeaderMenuViewModel.ViewMode.ExcelReport);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        private void imgTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ShellItem item = new ShellItem();
                // InitPageLoad fills the start-page item by reference before it opens in the
                // active window.
                this.widgetModel._vm.InitPageLoad(ref item);
                this.widgetModel._vm.ActiveWindow.OpenFileItem(item);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }
    }

    /// <summary>
    /// A binding converter that turns a URL string into a BitmapFrame. ConvertBack returns null, so
    /// only source-to-target binding has an effect.
    /// </summary>
    public class ImageDownloader : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
             // A non-string value fails this cast. A null or relative string fails the
             // single-argument Uri constructor, which needs an absolute URI.
             string imagefile = (String)value;
             return getImage(imagefile);
        }

        private Object getImage(string imagefile)
        {

            return BitmapFrame.Create(new Uri(imagefile));
           
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
