/*
 * Models a two-level drop-down header menu: DropDownHeaderMenuItemModel objects form a tree
 * through Childs, and ucDropDownHeaderMenuViewModel keeps the top-level items in HeaderItemList.
 * When an item's ItemCommand runs, its fields are copied into a ShellItem. That ShellItem is
 * opened in the active window or raised as a popup, and for folders the item's InvokeScript is
 * called in WebBrowser controls found under the left container. ViewModelCommand with a
 * "PopupOpen" tag goes through SetPopupOpen, which either opens the popup and records the clicked
 * root item, or, in navigate mode, loads tree children, marks the matching header item and runs an
 * optional macro. Each class raises PropertyChanged from its notifying setters, and its methods
 * log exceptions through MTXTrace instead of letting them propagate.
 */
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.UI.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// One node of the menu tree. It keeps references to the widget and to the owning view model
    /// because its command handler needs both: the widget to reach the active window, and the view
    /// model to close the popup before opening.
    /// </summary>
    public class DropDownHeaderMenuItemModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 서식명
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 서식코드
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 서식유형
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 검색 전체 경로
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// File / Folder
        /// </summary>
        public enResourceType ItemType { get; set; }

        /// <summary>
        /// CreateDate, ModifyDate and Desc are only carried through to the ShellItem built in
        /// ItemCommandExecuted; Desc is also passed as a macro argument in ItemClickMacro.
        /// </summary>
        public DateTime CreateDate { get; set; }

        public DateTime ModifyDate { get; set; }

        public string Desc { get; set; }

        private string reportImageUrl;
        /// <summary>
        /// The setter raises PropertyChanged, so a bound image source updates when the URL changes.
        /// </summary>
        public string ReportImageUrl
        {
            get
            {
                return reportImageUrl;
            }
            set
            {
                reportImageUrl = value;
                NotifyPropertyChanged("ReportImageUrl");
            }
        }

        private ImageSource reportImage;
        public ImageSource ReportImage
        {
            get
            {
                return reportImage;
            }
            set
            {
                reportImage = value;
                NotifyPropertyChanged("ReportImage");
            }
        }

        /// <summary>
        /// ItemCommandExecuted reaches the active window through this without a null check; the
        /// constructor assigns it.
        /// </summary>
        public WidgetViewModel WidgetViewModel { get; set; }

        /// <summary>
        /// Used to close the popup with SetPopupOpen(false) before a file is opened or popped up.
        /// </summary>
        public ucDropDownHeaderMenuViewModel ViewModel { get; set; }

        public bool IsPopupMode { get; set; }


        private bool _visible;

        /// <summary>
        /// Written by SetViewMode to show or hide this item according to its Type.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                NotifyPropertyChanged("Visible");
            }
        }

        private bool _rootVisible;

        public bool RootVisible
        {
            get
            {
                return _rootVisible;
            }
            set
            {
                _rootVisible = value;
                NotifyPropertyChanged("RootVisible");
            }
        }

        /// <summary>
        /// Defaults to true, so item images are shown unless turned off.
        /// </summary>
        private bool itemImageVisible = true;
        public bool ItemImageVisible
        {
            get
            {
                return itemImageVisible;
            }
            set
            {
                itemImageVisible = value;
                NotifyPropertyChanged("ItemImageVisible");
            }
        }

        private  ObservableCollection<DropDownHeaderMenuItemModel> childs;

        /// <summary>
        /// The constructor creates an empty collection, so SetViewMode can enumerate it right away;
        /// assigning null through this setter would make that loop throw.
        /// </summary>
        public ObservableCollection<DropDownHeaderMenuItemModel> Childs
        {
            get
            {
                return childs;
            }
            set
            {
                childs = value;
                NotifyPropertyChanged("Childs");
            }
        }

        private bool _isSelected;
        /// <summary>
        /// SelectedNavigationMenu clears this on every header item and sets it back to true on each
        /// one whose Code equals the chosen item's Code.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        private string _foreGround = "";
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public string ForeGround
        {
            get
            {
                return _foreGround;
            }
            set
            {
                _foreGround = value;
                NotifyPropertyChanged("ForeGround");
            }
        }

        private string _headerItemForeGround = "White";
        /// <summary>
        /// Color kept as a name string; it defaults to "White".
        /// </summary>
        public string HeaderItemForeGround
        {
            get
            {
                return _headerItemForeGround;
            }
            set
            {
                _headerItemForeGround = value;
                NotifyPropertyChanged("HeaderItemForeGround");
            }
        }
        private int _headerItemFontSize = 12;
        /// <summary>
        /// The setter raises no PropertyChanged, so a bound view shows only the value that is
        /// present when it reads the binding.
        /// </summary>
        public int HeaderItemFontSize
        {
            get
            {
                return _headerItemFontSize;
            }
            set
            {
                _headerItemFontSize = value;
            }
        }


        // 모듈 호출 등에 사용됨
        public string  InvokeScript { get; set; }


        /// <summary>
        /// The control that displays this item. It stays null until assigned from outside this
        /// class, and ResizeItemControl does nothing while it is null.
        /// </summary>
        public ucDropDownHeaderMenuItem ItemControl = null;

        #region 생성자

        /// <summary>
        /// Childs is created first so the item is enumerable even if a later step fails; a failure
        /// is logged and the object is still returned.
        /// </summary>
        public DropDownHeaderMenuItemModel(WidgetViewModel widgetViewModel, ucDropDownHeaderMenuViewModel viewModel)
        {
            try
            {
                this.Childs = new ObservableCollection<DropDownHeaderMenuItemModel>();
                WidgetViewModel = widgetViewModel;
                ViewModel = viewModel;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Error, ex.ToString());
            }
        }
        #endregion

        #region ICommand

        private ICommand _itemCommand;

        /// <summary>
        /// Built lazily once and cached, so every read returns the same RelayCommand; its
        /// CanExecute always returns true.
        /// </summary>
        public ICommand ItemCommand
        {
            get
            {
                return _itemCommand ?? (_itemCommand = new RelayCommand(ItemCommandExecuted, ItemCommandCanExecute));
            }
        }

        /// <summary>
        /// Forwards to the attached control's ItemResize, and is a no-op when no control is
        /// attached.
        /// </summary>
        public void ResizeItemControl()
        {
            if (ItemControl != null)
                ItemControl.ItemResize();
        }
        private bool ItemCommandCanExecute(object id)
        {
            bool retVal = true;

            return retVal;
        }

        /// <summary>
        /// 선택된 항목을 화면 또는 팝업으로 엽니다.
        /// </summary>
        /// <param name="parameter"></param>
        private void ItemCommandExecuted(object parameter)
        {
            try
            {
                // The parameter is either a FrameworkElement whose Tag picks the action and whose
                // DataContext is the item, or the item itself; in the second case tagString stays
                // "" and the item is treated as a plain open.
                FrameworkElement ctl = parameter as FrameworkElement;
                string tagString = "";
                DropDownHeaderMenuItemModel item = null;
                if(ctl!=null) // ucDropDownHeaderMenuItem
                {
                    // A null Tag throws here; the catch block logs it and nothing opens.
                    tagString = ctl.Tag.ToString();
                    item = ctl.DataContext as DropDownHeaderMenuItemModel;
                }
                else // ucQuickMenu
                {
                    item = parameter as DropDownHeaderMenuItemModel;
                }

                // If neither path yields an item, the command silently does nothing.
                if (item == null) return;

                ShellItem shellItem = new ShellItem();
                    switch (tagString)
                    {
                        // Plain open: the item's fields are copied into a new ShellItem.
                        // Non-folders close the popup first and then open in the active window.
                        case "": // 서식 열기
                            {
                                shellItem.Code = item.Code;
                                shellItem.Name = item.Name;
                                shellItem.FullPath = item.FullPath;
                                shellItem.ItemType = item.ItemType;
                                shellItem.TypeName = item.Type;
                                shellItem.CreateDate = item.CreateDate;
                                shellItem.ModifyDate = item.ModifyDate;
                                shellItem.Description = item.Desc;

                                if (shellItem.ItemType != enResourceType.Folder)
                                {
                                    ViewModel.SetPopupOpen(false);
                                    WidgetViewModel.ActiveWindow.OpenFileItem(shellItem);
                                }
                                // 폴더이면 InvokeScript 실행
                                else
                                {
                                    // For a folder, every WebBrowser under the left container is
                                    // collected. Each one with ObjectForScripting set has the
                                    // function named by item.InvokeScript called, with the item's
                                    // Code as the only argument; for Code "A01" each such browser
                                    // receives { "A01" }.
                                    List<FrameworkElement> ctrls = new List<FrameworkElement>(); 

                                    DependencyObject treeGridParent = WidgetViewModel.ActiveWindow.LeftContainer;
                                    LeftControlBase.GetControl(ctrls, treeGridParent, typeof(WebBrowser));

                                    WebBrowser wb = null;
                                    foreach (var ctrl in ctrls)
                                    {
                                        wb = ctrl as WebBrowser;
                                        if (wb != null)
                                        {
                                            if (wb.ObjectForScripting != null)
                                            {
                                                    wb.InvokeScript(item.InvokeScript, new object[] { item.Code });
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        // Same copy as the plain open, but IsNew is set and the item is raised as
                        // a popup. Folders are ignored here, and any other tag value matches no
                        // case and does nothing.
                        case "ReportPopupOpen": // Tree 메뉴 팝업으로 열기
                            {
                                shellItem.Code = item.Code;
                                shellItem.Name = item.Name;
                                shellItem.FullPath = item.FullPath;
                                shellItem.ItemType = item.ItemType;
                                shellItem.TypeName = item.Type;
                                shellItem.CreateDate = item.CreateDate;
                                shellItem.ModifyDate = item.ModifyDate;
                                shellItem.Description = item.Desc;
                                shellItem.IsNew = true;

                                if (shellItem.ItemType != enResourceType.Folder)
                                {
                                    ViewModel.SetPopupOpen(false);
                                    WidgetViewModel.ActiveWindow.RaiseOpenPopup(shellItem);
                                }
                            }
                            break;
                    }
            }
            catch (Exception ex)
            {
                // Any failure while opening ends here, so a click never throws into the UI.
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Error, ex.ToString());
            }
        }
        #endregion

        #region NotifyPropertyChanged
        /// <summary>
        /// Property Changed 이벤트.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property Changed 이벤트 핸들러.
        /// </summary>
        /// <param name="propertyName">Property 이름.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            try
            {
                // Returns early when nothing is subscribed; an exception thrown by a handler is
                // logged rather than returned to the setter that raised it.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Error, ex.ToString());
            }
        }
        #endregion

    }

    /// <summary>
    /// View model for the whole menu. It owns the header list, popup state and view-mode filtering,
    /// and it is the object that item models call back into through SetPopupOpen.
    /// </summary>
    public class ucDropDownHeaderMenuViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// 상단 headerItem - rootMenu
        /// </summary>
        private ObservableCollection<DropDownHeaderMenuItemModel> headerItemList;
        /// <summary>
        /// 저장소에서 가져온 서식 정보
        /// </summary>
        public ObservableCollection<DropDownHeaderMenuItemModel> HeaderItemList
        {
            get
            {
                return headerItemList;
            }
            set
            {
                headerItemList = value;
                NotifyPropertyChanged("HeaderItemList");
            }
        }

        private ObservableCollection<DropDownHeaderMenuItemModel> rootItemList;
        public ObservableCollection<DropDownHeaderMenuItemModel> RootItemList
        {
            get
            {
                return rootItemList;
            }
            set
            {
                rootItemList = value;
                NotifyPropertyChanged("RootItemList");
            }
        }

        public WidgetViewModel WidgetViewModel { get; set; }


        private string matrixReportImageUrl;
        public string MatrixReportImageUrl
        {
            get
            {
                return matrixReportImageUrl;
            }
            set
            {
                matrixReportImageUrl = value;
                NotifyPropertyChanged("MatrixReportImageUrl");
            }
        }

        private string canvasReportImageUrl;
        public string CanvasReportImageUrl
        {
            get
            {
                return canvasReportImageUrl;
            }
            set
            {
                canvasReportImageUrl = value;
                NotifyPropertyChanged("CanvasReportImageUrl");
            }
        }
        /// <summary>
        /// SetViewMode maps Dashboard to child Type "SD" and ExcelReport to child Type "D0"; All
        /// shows every child.
        /// </summary>
        public enum ViewMode {All,Dashboard,ExcelReport }

        /// <summary>
        /// Public field with no change notification; it defaults to All.
        /// </summary>
        public ViewMode PopupViewMode = ViewMode.All;

        private DropDownHeaderMenuItemModel selectedRootItem;
        /// <summary>
        /// Set by SetPopupOpen from the DataContext of the control that opened the popup.
        /// </summary>
        public DropDownHeaderMenuItemModel SelectedRootItem
        {
            get
            {
                return selectedRootItem;
            }
            set
            {
                selectedRootItem = value;
                NotifyPropertyChanged("SelectedRootItem");
            }
        }

        /// <summary>
        /// Plain auto-property; changes raise no PropertyChanged.
        /// </summary>
        public int SelectedIndex { get; set; }

        public string MenuItemMargin
        {
            get
            {
                return menuItemMargin;
            }
            set
            {
                menuItemMargin = value;
                NotifyPropertyChanged("MenuItemMargin");
            }
        }

        public string NoticeString
        {
            get
            {
                return noticeString;
            }
            set
            {
                noticeString = value;
                NotifyPropertyChanged("NoticeString");
            }
        }

        public string QnaString
        {
            get
            {
                return qnaString;
            }
            set
            {
                qnaString = value;
                NotifyPropertyChanged("QnaString");
            }
        }

        public string FaqString
        {
            get
            {
                return faqString;
            }
            set
            {
                faqString = value;
                NotifyPropertyChanged("FaqString");
            }
        }

        /// <summary>
        /// Backing fields for the string properties declared above.
        /// </summary>
        private string menuItemMargin;

        private string noticeString;
        private string qnaString;
        private string faqString;

        private bool isPopupOpen;
        /// <summary>
        /// Only written when UseNavigateMenu is false; navigate mode never opens the popup.
        /// </summary>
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

        /// <summary>
        /// Selects the branch in SetPopupOpen: popup mode when false, tree navigation when true.
        /// </summary>
        public bool UseNavigateMenu { get; set; }
        /// <summary>
        /// Semicolon-separated list; only the first segment is used as the macro name, so "Foo;Bar"
        /// calls "Foo".
        /// </summary>
        public string Macro { get; set; }
        #region 생성자
        /// <summary>
        /// Defaults to 60.
        /// </summary>
        private int reportFilterHeight = 60;
        public int ReportFilterHeight
        {
            get
            {
                return reportFilterHeight;
            }
            set
            {
                reportFilterHeight = value;
                NotifyPropertyChanged("ReportFilterHeight");
            }
        }

        /// <summary>
        /// Both lists start empty and no items are added here; they must be filled elsewhere before
        /// the menu shows anything.
        /// </summary>
        public ucDropDownHeaderMenuViewModel(WidgetViewModel widgetViewModel)
        {
            this.HeaderItemList = new  ObservableCollection<DropDownHeaderMenuItemModel>();
            this.RootItemList = new ObservableCollection<DropDownHeaderMenuItemModel>();
            WidgetViewModel = widgetViewModel;

        }

        #endregion

        #region ICommand

        private ICommand _viewModelCommand;

        /// <summary>
        /// Created lazily and cached like ItemCommand; CanExecute always returns true.
        /// </summary>
        public ICommand ViewModelCommand
        {
            get
            {
                return _viewModelCommand ?? (_viewModelCommand = new RelayCommand(ViewModelCommandExecuted, ViewModelCommandCanExecute));
            }
        }

        private bool ViewModelCommandCanExecute(object id)
        {
            bool retVal = true;

            return retVal;
        }

        /// <summary>
        /// 팝업 메뉴를 엽니다.
        /// </summary>
        /// <param name="parameter"></param>
        public void ViewModelCommandExecuted(object parameter)
        {
            try
            {
                // Non-FrameworkElement parameters are ignored. Only the first ';' segment of the
                // Tag is compared, so "PopupOpen;x" also opens, and a null Tag throws and is
                // logged.
                FrameworkElement ctl = parameter as FrameworkElement;
                if (ctl == null) return;
                string[] tagValue = ctl.Tag.ToString().Split(';');

                // 팝업메뉴 진입점
                switch (tagValue[0])
                {
                    case "PopupOpen":
                        SetPopupOpen(true, ctl);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Error, ex.ToString());
            }

        }


        /// <summary>
        /// ctl is optional, but the navigate branch dereferences it; a call without a control in
        /// that mode ends in the catch block and only logs.
        /// </summary>
        public void SetPopupOpen(bool isOpen, FrameworkElement ctl =null)
        {
            try
            {
              
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Debug, "SetPopupOpen isOpen : " + isOpen.ToString() );

                DropDownHeaderMenuItemModel item = null;
                // Popup mode: sets the open state and records which root item was clicked.
                if (UseNavigateMenu == false)
                {
                    IsPopupOpen = isOpen;

                    // SelectedRootItem changes only when a control with a DataContext is given; a
                    // DataContext of another type sets it to null.
                    if(ctl!=null && ctl.DataContext!=null)
                        SelectedRootItem = ctl.DataContext as DropDownHeaderMenuItemModel;
                }
                else
                {
                     // Navigate mode ignores isOpen and routes the clicked item to tree navigation
                     // instead.
                     item = ctl.DataContext as DropDownHeaderMenuItemModel;
                     SelectedNavigationMenu(item);
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Error, ex.ToString());
            }
        }

        /// <summary>
        /// Steps run in order: load tree children for the item's Code, update header selection,
        /// then run the macro. A null item throws at the first step, so selection and macro are
        /// skipped and the error is logged.
        /// </summary>
        public  void SelectedNavigationMenu(DropDownHeaderMenuItemModel item)
        {
            try
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Debug, "SelectedNavigationMenu ");
                // tree 서식에 적용
                WidgetViewModel.ActiveWindow.LeftContainer.LoadTreeChildItems(item.Code);
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Debug, "LoadTreeChildItems Code :" + item.Code );

                // Example: headers with Codes "A", "B", "A" and item Code "A" leave the first and
                // third selected and the second cleared.
                foreach (var menu in headerItemList)
                {
                    menu.IsSelected = false;
                    if (menu.Code == item.Code)
                    {
                        menu.IsSelected = true;
                    }
                }

                // The macro runs only when Macro is non-empty, after the tree has already been
                // loaded.
                if ( string.IsNullOrEmpty(Macro) == false)
                {
                    ItemClickMacro(Macro.Split(';'), item);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Error, ex.ToString());
            }
        }

        /// <summary>
        /// parms[0] is the macro name. The arguments go in the order Code, Name, Desc, FullPath,
        /// and any failure in the call chain is logged instead of thrown.
        /// </summary>
        public void ItemClickMacro(string[] parms, DropDownHeaderMenuItemModel item)
        {
            try
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Debug, "Call SkinMacro :" + item.Code  );

                //skinMacro 실행
                WidgetViewModel.ActiveWindow.SelectMainContent.ViewModel.XLModule.MacroCall(parms[0],
                    //파라미터값 세팅
                    item.Code,
                    item.Name,
                    item.Desc,
                    item.FullPath
                    );
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Error, ex.ToString());
            }
        }


        #endregion

        /// <summary>
        /// Filters only the direct children of each header item; the headers themselves and deeper
        /// levels are left as they are. Example: in Dashboard mode, children typed "SD" and "D0"
        /// become visible and hidden respectively.
        /// </summary>
        public void SetViewMode(ViewMode mode)
        {
            foreach (var hItem in HeaderItemList)
            {
                foreach (var item in hItem.Childs)
                {
                    if (mode == ViewMode.All)
                    {
                        item.Visible = true;
                    }
                    else if (mode == ViewMode.Dashboard)
                    {
                        if (item.Type == "SD")
                            item.Visible = true;
                        else
                            item.Visible = false;
                    }
                    else if (mode == ViewMode.ExcelReport)
                    {
                        if (item.Type == "D0")
                            item.Visible = true;
                        else
                            item.Visible = false;
                    }
                }
            }

            // Reassigning the same collection raises PropertyChanged for HeaderItemList, so bound
            // views re-read the list after the filter changes.
            HeaderItemList = HeaderItemList;   // update ui
        }

        #region NotifyPropertyChanged
        /// <summary>
        /// Property Changed 이벤트.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property Changed 이벤트 핸들러.
        /// </summary>
        /// <param name="propertyName">Property 이름.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            try
            {
                // Same guard as the item model: no subscribers means no event, and handler
                // exceptions are logged.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.MTX_Error, ex.ToString());
            }
        }
        #endregion
    }
}
