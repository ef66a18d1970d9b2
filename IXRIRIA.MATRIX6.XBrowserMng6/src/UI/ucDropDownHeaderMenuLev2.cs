/*
 * Builds a two-level drop-down menu of folders and reports inside a resizable popup. The control
 * starts when it loads with a WidgetModel as its DataContext. It then makes its own view model the
 * DataContext, subscribes to the widget's CustomMenuFolderFileLoaded event and requests the
 * folders under RootFolderCode. Each reply batch goes to _vm_FolderFileLoaded, which sorts items
 * into roots, headers and header children, and asks for the contents of new folders. Those
 * requests come back through the same event, so the tree fills in over several batches. After each
 * batch, MenuItemResize and ResizeControl refit the popup height and the header bar to the window,
 * showing scroll buttons when the bar overflows.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Properties;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// State shared by the control and by every item model built in _vm_FolderFileLoaded, since
    /// each item receives this instance and can close the popup through SetPopupOpen.
    /// </summary>
    public class ucDropDownHeaderMenuLev2ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Folders under the selected root, each with its Childs. Code reassigns this property to
        /// itself to make bindings re-read it after in-place changes.
        /// </summary>
        private ObservableCollection<DropDownHeaderMenuLev2ItemModel> headerItemList;
        public ObservableCollection<DropDownHeaderMenuLev2ItemModel> HeaderItemList
        {
            get { return headerItemList; }
            set
            {
                headerItemList = value;
                NotifyPropertyChanged("HeaderItemList");
            }
        }

        /// <summary>
        /// Folders directly under RootFolderCode. They are added in _vm_FolderFileLoaded and
        /// cleared only in RefreshClick.
        /// </summary>
        private ObservableCollection<DropDownHeaderMenuLev2ItemModel> rootItemList;
        public ObservableCollection<DropDownHeaderMenuLev2ItemModel> RootItemList
        {
            get { return rootItemList; }
            set
            {
                rootItemList = value;
                NotifyPropertyChanged("RootItemList");
            }
        }

        #region Title

        /// <summary>
        /// Source of ActiveWindow, whose size SetPopupOpen reads, so it must be set before the
        /// popup opens.
        /// </summary>
        public WidgetViewModel WidgetViewModel { get; set; }

        private string menuItemMargin;
        public string MenuItemMargin
        {
            get { return menuItemMargin; }
            set
            {
                menuItemMargin = value;
                NotifyPropertyChanged("MenuItemMargin");
            }
        }

       private string noticeString;
       public string NoticeString
       {
           get { return noticeString; }
           set
           {
               noticeString = value;
               NotifyPropertyChanged("NoticeString");
           }
       }

       private string qnaString;
       public string QnaString
       {
           get { return qnaString; }
           set
           {
               qnaString = value;
               NotifyPropertyChanged("QnaString");
           }
       }

       private string faqString;
       public string FaqString
       {
           get { return faqString; }
           set
           {
               faqString = value;
               NotifyPropertyChanged("FaqString");
           }
       }

        #endregion

        #region Popup

        /// <summary>
        /// Selects which child types SetViewMode leaves visible.
        /// </summary>
        public enum ViewMode
        {
            All = 0,
            Dashboard,
            ExcelReport
        }

        private bool isPopupOpen;
        public bool IsPopupOpen
        {
            get
            {
                return isPopupOpen;
            }
            set
            {
                isPopupOpen = value;
                NotifyPropertyChanged("IsPopupOpen");
            }
        }

        private double popupWidth;
        public double PopupWidth
        {
            get { return popupWidth; }
            set
            {
                popupWidth = value;
                NotifyPropertyChanged("PopupWidth");
            }
        }

        private double popupHeight;
        public double PopupHeight
        {
            get { return popupHeight; }
            set
            {
                popupHeight = value;
                NotifyPropertyChanged("PopupHeight");
            }
        }

        #endregion

        #region Command Handler

        /// <summary>
        /// Created on first read and cached, so every binding gets the same command; CanExecute
        /// always returns true.
        /// </summary>
        private System.Windows.Input.ICommand _viewerCommand;
        public System.Windows.Input.ICommand ViewerCommand
        {
            get
            {
                return _viewerCommand ?? (_viewerCommand = new MATRIX6.XBrowserMng6.Model.RelayCommand(
                    param => this.ViewerCommandExecuted(param),
                    param => this.ViewerCommandCanExecute(param)));
            }
        }

        private bool ViewerCommandCanExecute(object id)
        {
            return true;
        }

        private string matrixReportImageUrl;
        public string MatrixReportImageUrl
        {
            get { return matrixReportImageUrl; }
            set
            {
                matrixReportImageUrl = value;
                NotifyPropertyChanged("MatrixReportImageUrl");
            }
        }

        private string canvasReportImageUrl;
        public string CanvasReportImageUrl
        {
            get { return canvasReportImageUrl; }
            set
            {
                canvasReportImageUrl = value;
                NotifyPropertyChanged("CanvasReportImageUrl");
            }
        }

        /// <summary>
        /// Set from the DataContext of the element that opened the popup.
        /// </summary>
        private DropDownHeaderMenuLev2ItemModel selectedRootItem;
        public DropDownHeaderMenuLev2ItemModel SelectedRootItem
        {
            get { return selectedRootItem; }
            set
            {
                selectedRootItem = value;
                NotifyPropertyChanged("SelectedRootItem");
            }

            
        }
        /// <summary>
        /// A plain field, so changing it raises no PropertyChanged.
        /// </summary>
        public ViewMode PopupViewMode = ViewMode.All; 
        

        /// <summary>
        /// Both lists start empty rather than null, so callers can Add and iterate without checks.
        /// </summary>
        public ucDropDownHeaderMenuLev2ViewModel(WidgetViewModel widgetViewModel)
        {
            HeaderItemList = new ObservableCollection<DropDownHeaderMenuLev2ItemModel>();
            RootItemList = new ObservableCollection<DropDownHeaderMenuLev2ItemModel>();
            WidgetViewModel = widgetViewModel;

        }

        /// <summary>
        /// Expects a FrameworkElement whose Tag holds ';'-separated values, with the action first.
        /// For example, the Tag "PopupOpen;x" splits to ["PopupOpen","x"] and opens the popup for
        /// that element. A null Tag throws here, and the catch logs it.
        /// </summary>
        public void ViewerCommandExecuted(object parameter)
        {
            try
            {
                var element = parameter as FrameworkElement;

                if (element == null) return;

                string[] parms = element.Tag.ToString().Split(';');

                switch (parms[0])
                {
                    case "PopupOpen":
                        SetPopupOpen(true,element);
                        break;

                    default:
                        break;
                }
            }
            catch( Exception ex )
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

      

        /// <summary>
        /// Also recomputes the size when closing. A DataContext that is not an item model sets
        /// SelectedRootItem to null.
        /// </summary>
        public void SetPopupOpen(bool isOpen, FrameworkElement ctl = null)
        {
            try
            {
                IsPopupOpen = isOpen;
                if (ctl != null && ctl.DataContext != null)
                    SelectedRootItem = ctl.DataContext as DropDownHeaderMenuLev2ItemModel;

                // Width follows the window. Height is the window height minus the title bar,
                // capped at 530. For example, 700-30=670 gives 530, and 400-30=370 gives 370.
                PopupWidth = WidgetViewModel.ActiveWindow.ActualWidth;
                double maxHeight = WidgetViewModel.ActiveWindow.ActualHeight - WidgetViewModel.ActiveWindow.TitlebarHeight;
                PopupHeight = maxHeight > 530 ? 530 : maxHeight;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Changes only the Visible flag of header children; the headers themselves stay shown.
        /// Dashboard keeps Type "SD" and ExcelReport keeps "D0".
        /// </summary>
        public void SetViewMode(ViewMode mode)
        {
            foreach (var Header in HeaderItemList)
            {
                foreach (var menu in Header.Childs)
                {
                    if (mode == ViewMode.All)
                    {
                        menu.Visible = true;
                    }
                    else if (mode == ViewMode.Dashboard)
                    {
                        if (menu.Type == "SD")
                            menu.Visible = true;
                        else menu.Visible = false;
                    }
                    else if (mode == ViewMode.ExcelReport)
                    {
                        if (menu.Type == "D0")
                            menu.Visible = true;
                        else menu.Visible = false;
                    }
                }
            }
            // Self-assignment that raises PropertyChanged for HeaderItemList.
            HeaderItemList = HeaderItemList;
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Exceptions thrown by listeners are logged and not passed on, so no property setter
        /// throws because of a handler.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            try
            {
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }


        }
    }

    /// <summary>
    /// ucDropDownHeaderMenuLev2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucDropDownHeaderMenuLev2 : UserControl
    {
        /// <summary>
        /// These three fields are set in the Loaded handler and remain null until the control loads
        /// with a WidgetModel DataContext.
        /// </summary>
        WidgetViewModel _widgetViewModel;
        ucDropDownHeaderMenuLev2ViewModel _viewmodel;
        WidgetModel widgetModel;
        public string RootFolderCode { get; set; }
        public string TitleIconURL { get; set; }
        public string MenuItemMargin { get; set; }
        public static int SubMenuCount = 7;
        /// <summary>
        /// Per instance, so each control requests the root folders once when it first loads.
        /// </summary>
        private bool LoadFlag = false;
        /// <summary>
        /// The constructor only wires Loaded; all setup that needs the widget waits for the
        /// DataContext to be available.
        /// </summary>
        public ucDropDownHeaderMenuLev2()
        {
            try
            {
                InitializeComponent();
                Loaded += new RoutedEventHandler(ucDropDownHeaderMenu_Loaded);
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        void ucDropDownHeaderMenu_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // After this handler the DataContext is the view model, not the WidgetModel, so
                // bindings inside the control see the view model.
                widgetModel = DataContext as WidgetModel;
                if (widgetModel != null)
                {
                    _widgetViewModel = widgetModel._vm;
                    _viewmodel = new ucDropDownHeaderMenuLev2ViewModel(_widgetViewModel);
                    _viewmodel.MatrixReportImageUrl = _widgetViewModel.Model.WidgetResource.MatrixImageUrl;
                    _viewmodel.CanvasReportImageUrl = _widgetViewModel.Model.WidgetResource.Canvas6ImageUrl;

                    DataContext = _viewmodel;
                    // Subscribing here, before the root request below, ensures the first reply is
                    // not missed.
                    _widgetViewModel.CustomMenuFolderFileLoaded += new EventHandler<ReportInfoListArgs>(_vm_FolderFileLoaded);

                    btnPre.Content = "<<";
                    btnNext.Content = ">>";

                    cboSelectedReport.Items.Add("All");
                    cboSelectedReport.Items.Add("Dashboard");
                    cboSelectedReport.Items.Add("Excel Report");
                    cboSelectedReport.SelectedIndex = 0;

                    // Both scroll-button columns start collapsed; ResizeControl decides later
                    // whether to show them.
                    colNext.Width = new GridLength(0);
                    colPre.Width = new GridLength(0);

                    // The icon address is BaseURL followed directly by TitleIconURL, with no
                    // separator inserted.
                    imgTitle.Source = BitmapFrame.Create(new Uri(widgetModel.Property.BaseURL + TitleIconURL));
                    _viewmodel.MenuItemMargin = MenuItemMargin;
                    mainListBox.SelectedIndex = 0;

                    widgetModel._vm.ActiveWindow.HideLeftContainer();

                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (_widgetViewModel != null)
                        {
                            if (!LoadFlag)
                            {
                                RootFolderCode = widgetModel.Property.PortalProperty.OP02_NAVIROOT;
                                if (!string.IsNullOrEmpty(RootFolderCode))
                                {
                                    _widgetViewModel.GetDropDownHeaderMenuItem(RootFolderCode, "FL");
                                }
                                LoadFlag = true;
                            }

                            // Registers ResizeControl as the window's title-resize callback,
                            // replacing any earlier one, so the bar refits when the window width
                            // changes.
                            _widgetViewModel.ActiveWindow.EventLeftTitleResize = ResizeControl;
                        }
                    }), System.Windows.Threading.DispatcherPriority.Loaded);
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }


        }

        /// <summary>
        /// Width subtracted from the window width before the bar is fitted; defaults to 300.
        /// </summary>
        double mouseDragWidth = 300;
        public double MouseDragWidth
        {
            get { return mouseDragWidth; }
            set { mouseDragWidth = value; }
        }
        /// <summary>
        /// Worked example: window 1200 minus 300 gives 900. With a fixed column of 100 and MainList
        /// at 1000, Width = min(1100, 900) = 900 and colMain = 800. That is below 1000, so the
        /// buttons are shown and colMain shrinks to 900-60-100 = 740. With MainList at 500, Width
        /// is 600, colMain is 500, and the buttons stay hidden.
        /// </summary>
        public void ResizeControl(double windowWidth)
        {
            try
            {
                windowWidth -= MouseDragWidth;

                colNext.Width = new GridLength(0);
                colPre.Width = new GridLength(0);

                ColumnDefinition lecolfixed = LayoutRoot.ColumnDefinitions[0];

                // These two 30-wide reservations match the widths CheckScrollOffset gives the
                // button columns.
                int BtnPreSize = 30;
                int BtnNextSize = 30;

                int totalMenusize = BtnPreSize + BtnNextSize;

                this.Width = MainList.ActualWidth + lecolfixed.ActualWidth < windowWidth ? MainList.ActualWidth + lecolfixed.ActualWidth : windowWidth;
                colMain.Width = new GridLength(this.Width - lecolfixed.ActualWidth);

                // Both sides are rounded to two decimals, so tiny floating-point differences don't
                // bring up the scroll buttons.
                if (Math.Round(colMain.Width.Value, 2) < Math.Round(MainList.ActualWidth, 2)) // 현재 넓이 확인해서 메뉴바 자르기
                {
                    CheckScrollOffset(FHeaderScroll.HorizontalOffset);
                    colMain.Width = new GridLength(this.Width - totalMenusize - lecolfixed.ActualWidth);
                }
                else
                {
                    colNext.Width = new GridLength(0);
                    colPre.Width = new GridLength(0);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Shows "&lt;&lt;" only when scrolled past 0. Hides "&gt;&gt;" only when there is
        /// scrollable width and the offset has reached it, so ScrollableWidth 0 leaves "&gt;&gt;"
        /// at 30.
        /// </summary>
        private void CheckScrollOffset(double offset)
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

        /// <summary>
        /// Sorts one batch of loaded items. A folder whose parent is RootFolderCode becomes a root.
        /// A folder under the selected root becomes a header, and its own contents are requested.
        /// Anything else becomes a child of the header matching its PARENT. A header is always
        /// added before its contents are requested, so its children can find it. If no root is
        /// selected, the exception ends the rest of the batch; an item with no matching header
        /// is skipped.
        /// </summary>
        void _vm_FolderFileLoaded(object sender, ReportInfoListArgs e)
        {
            try
            {
                // The selected root is read once per batch; folders whose PARENT equals its Code
                // become headers.
                DropDownHeaderMenuLev2ItemModel lastItem = mainListBox.SelectedItem as DropDownHeaderMenuLev2ItemModel;
                foreach (var item in e.retList)
                {
                    DropDownHeaderMenuLev2ItemModel model = new DropDownHeaderMenuLev2ItemModel(_widgetViewModel, _viewmodel);
                    model.Code = item.CODE;
                    // The display name prefers NAME2 and falls back to NAME. The description falls
                    // back to that name.
                    model.Name = string.IsNullOrEmpty(item.NAME2) ? item.NAME : item.NAME2;
                    model.Type = item.TYPE;
                    model.FullPath = item.PATH;
                    model.ItemType = ReportInfoListArgs.GetResourceTypeFromType(item.TYPE);
                    model.Visible = true;
                    // Stores the inverse of the widget's IsPopUpMode.
                    model.IsPopupMode = !widgetModel.Property.IsPopUpMode;
                    // An unparsable date throws FormatException, which the catch logs, and the
                    // rest of the batch is dropped.
                    model.CreateDate = Convert.ToDateTime(item.CREATE_DATE);
                    model.ModifyDate = Convert.ToDateTime(item.MODIFY_DATE);
                    model.Desc = string.IsNullOrEmpty(item.DES) ? model.Name : item.DES;

                    if (model.Type == "FL" && item.PARENT == RootFolderCode)
                    {
                        _viewmodel.RootItemList.Add(model);
                        // Requests contents only for the root whose count after adding equals the
                        // list box's SelectedIndex. For example, SelectedIndex 2 triggers the
                        // request on the second root added.
                        if (_viewmodel.RootItemList.Count == mainListBox.SelectedIndex)
                        {
                            _widgetViewModel.GetDropDownHeaderMenuItem(model.Code, "FL");
                        }
                    }
                    else if (model.Type == "FL" && item.PARENT == lastItem.Code)
                    {
                        _viewmodel.HeaderItemList.Add(model);
                        _widgetViewModel.GetDropDownHeaderMenuItem(model.Code, "FL");
                    }
                    else
                    {
                        // Matches PARENT only against header Codes, so items whose parent is not a
                        // header get no place in the tree.
                        DropDownHeaderMenuLev2ItemModel parentItem = FindHeaderItem(item.PARENT);

                        // Type "D0" gets the Matrix image and every other type, "SD" included,
                        // gets the Canvas6 image.
                        if (item.TYPE == "D0")
                        {
                            var reportMediaName = _widgetViewModel.Model.WidgetResource.MatrixImageUrl;
                            model.ReportImageUrl = reportMediaName;
                        }
                        else
                        {
                            var reportMediaName = _widgetViewModel.Model.WidgetResource.Canvas6ImageUrl;
                            model.ReportImageUrl = reportMediaName;
                        }
                        model.ItemImageVisible = false;
                        if (parentItem != null)
                            parentItem.Childs.Add(model);
                    }
                }

                // Self-assignment so bindings re-read the header list after the items added in
                // place.
                _viewmodel.HeaderItemList = _viewmodel.HeaderItemList;
                // Layout runs first so the ActualWidth values read by ResizeControl include the
                // new items.
                UpdateLayout();
                MenuItemResize();
                ResizeControl(widgetModel._vm.ActiveWindow.ActualWidth);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Doubles the height to 500 if there are more than 5 headers, or if headers plus extra
        /// child columns exceed 5; otherwise MainRoot.Height is left as it was. With a SubMenuCount
        /// of 7, 15 children count 2 extra columns, 14 count 1 (an exact multiple loses one), and 7
        /// count 0.
        /// </summary>
        public void MenuItemResize()
        {
            int ItemHeight = 250;
            int parentMenuCount = _viewmodel.HeaderItemList.Count;
            if (parentMenuCount > 5)
            {
                MainRoot.Height = ItemHeight * 2;
            }
            else if (parentMenuCount <= 5)
            {
                int childMenuCount = 0;
                foreach (DropDownHeaderMenuLev2ItemModel model in _viewmodel.HeaderItemList)
                {
                    if (((double)model.Childs.Count / ucDropDownHeaderMenu.SubMenuCount) > 1)
                    {
                        childMenuCount += model.Childs.Count / ucDropDownHeaderMenu.SubMenuCount;
                        if (model.Childs.Count % ucDropDownHeaderMenu.SubMenuCount == 0)
                            childMenuCount--;
                    }
                }
                if (childMenuCount + parentMenuCount > 5)
                {
                    MainRoot.Height = ItemHeight * 2;
                }
            }

            // Each header then resizes its own item control to its child count.
            foreach (DropDownHeaderMenuLev2ItemModel model in _viewmodel.HeaderItemList)
            {
                model.ResizeItemControl();
            }
        }


        /// <summary>
        /// Returns the first header with that Code, or null when none matches or the view model is
        /// not yet created.
        /// </summary>
        public DropDownHeaderMenuLev2ItemModel FindHeaderItem(string code)
        {
            try
            {
                if (_viewmodel != null && _viewmodel.HeaderItemList != null)
                {
                    foreach (var item in _viewmodel.HeaderItemList)
                    {
                        if (item.Code == code)
                            return item;
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
                return null;
            }
        }


        #region Event Handling

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            _viewmodel.IsPopupOpen = false;
        }

        /// <summary>
        /// Empties the headers and their children, then requests the new root's folders. Those
        /// replies arrive with this selection as lastItem, so they become headers.
        /// </summary>
        private void mainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                foreach (DropDownHeaderMenuLev2ItemModel model in _viewmodel.HeaderItemList)
                {
                    model.Childs.Clear();
                }
                _viewmodel.HeaderItemList.Clear();

                var findItem = mainListBox.SelectedItem as DropDownHeaderMenuLev2ItemModel;

                if (findItem != null)
                {
                    _widgetViewModel.GetDropDownHeaderMenuItem(findItem.Code, "FL");
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        private void RefreshClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // HeaderItemList and RootItemList are cleared while the root is requested again.
                if (!string.IsNullOrEmpty(RootFolderCode))
                {
                    foreach (DropDownHeaderMenuLev2ItemModel model in _viewmodel.HeaderItemList)
                    {
                        model.Childs.Clear();
                    }
                    _viewmodel.HeaderItemList.Clear();
                    _viewmodel.RootItemList.Clear();
                }

                // The list is renotified and the root request is sent even when RootFolderCode is
                // empty.
                _viewmodel.HeaderItemList = _viewmodel.HeaderItemList;
                _widgetViewModel.GetDropDownHeaderMenuItem(RootFolderCode, "FL");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }

        }

        private void onDragStarted(object sender, DragStartedEventArgs e)
        {
            try
            {
                var thumb = (Thumb)sender;
                thumb.Cursor = Cursors.SizeNWSE;
            }
            catch { }
        }
        /// <summary>
        /// Assumes the thumb sits in a Grid inside a Border inside a Popup; any other nesting
        /// throws and is swallowed. If the Border has no explicit size, its Width and Height are
        /// NaN and the &gt;= checks fail, so nothing resizes.
        /// </summary>
        private void onDragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                var thumb = (Thumb)sender;
                var grid = thumb.Parent as Grid;
                var border = grid.Parent as Border;
                var popup = border.Parent as Popup;
                var nHeight = border.Height + e.VerticalChange;
                var nWidth = border.Width + e.HorizontalChange;
                if (nWidth >= 0 && nHeight >= 0)
                {
                    popup.Width = nWidth;
                    popup.Height = nHeight;
                    border.Width = nWidth;
                    border.Height = nHeight;
                }
            }
            catch { }
        }
        private void onDragCompleted(object sender, DragCompletedEventArgs e)
        {
            try
            {
                var thumb = (Thumb)sender;
                thumb.Cursor = null;
            }
            catch { }
        }


        private void Thumb_MouseEnter_1(object sender, MouseEventArgs e)
        {
            try
            {
                var thumb = (Thumb)sender;
                thumb.Cursor = Cursors.SizeNWSE;
            }
            catch { }
        }

        /// <summary>
        /// Steps 100 left, clamped at 0. The buttons are rechecked from the old offset minus 100:
        /// from 40 this gives -60, which hides "&lt;&lt;".
        /// </summary>
        private void btnPre_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            FHeaderScroll.ScrollToHorizontalOffset(Math.Max(0, FHeaderScroll.HorizontalOffset - 100));
            CheckScrollOffset(FHeaderScroll.HorizontalOffset - 100);
        }

        /// <summary>
        /// Steps 100 right and rechecks the buttons from the old offset plus 100.
        /// </summary>
        private void btnNext_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            FHeaderScroll.ScrollToHorizontalOffset(FHeaderScroll.HorizontalOffset + 100);
            CheckScrollOffset(FHeaderScroll.HorizontalOffset + 100);
        }

        private void cboSelectedReport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }

        }

        /// <summary>
        /// InitPageLoad fills the empty ShellItem by reference before the window opens it.
        /// </summary>
        private void imgTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ShellItem item = new ShellItem();
                widgetModel._vm.InitPageLoad(ref item);
                widgetModel._vm.ActiveWindow.OpenFileItem(item);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        #endregion
    }
}
