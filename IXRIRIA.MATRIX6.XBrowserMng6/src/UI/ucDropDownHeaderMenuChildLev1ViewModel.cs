/*
 * A view model for a dropdown header popup. It holds the root item collection, the popup's open
 * state and the layout and colour values the view binds to, and each setter that notifies raises
 * PropertyChanged. LoadMenu asks the widget view model to fetch folder items ("FL"), either
 * through its default call or through a named web service. Clicks arrive through ViewModelCommand
 * as a FrameworkElement whose Tag starts with a keyword, and ItemClick sends the clicked item's
 * Code to the active window's left-area script, then closes the popup. The constructor stores the
 * widget view model that LoadMenu and ItemClick both depend on.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// ucDropDownHeaderMenuChildLev1 뷰모델
    /// </summary>
    public class ucDropDownHeaderMenuChildLev1ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 최상위 노드 항목 컬럼리스트
        /// </summary>
        private ObservableCollection<ucDropDownHeaderMenuChildLev1ItemModel> rootItemList;
        public ObservableCollection<ucDropDownHeaderMenuChildLev1ItemModel> RootItemList
        {
            get
            {
                return this.rootItemList;
            }
            set
            {
                // Replacing the collection raises RootItemList so bindings follow the new
                // instance. Adding to or removing from the existing collection relies on
                // ObservableCollection's own notifications instead.
                this.rootItemList = value;
                this.NotifyPropertyChanged("RootItemList");
            }
        }
        /// <summary>
        /// 팝업 표시여부
        /// </summary>
        private bool isPopupOpen;
        public bool IsPopupOpen
        {
            get
            {
                return this.isPopupOpen;
            }
            set
            {
                // ItemClick sets this to false after a successful script call, and the
                // notification lets the bound popup close.
                this.isPopupOpen = value;
                this.NotifyPropertyChanged("IsPopupOpen");
            }
        }

        /// <summary>
        /// WidgetViewModel
        /// </summary>
        public WidgetViewModel _widgetViewModel { get; set; }

        /// <summary>
        /// ItemClick passes this script name, together with the clicked item's Code, to
        /// LeftAreaWebInvokeScript. The setter raises no change notification.
        /// </summary>
        public string InvokeScript { get; set; }

        /// <summary>
        /// 팝업 Width
        /// </summary>
        private double popupWidth;
        public double PopupWidth
        {
            get => popupWidth;
            set
            {
                // No default is set, so the width stays 0.0 until a value is assigned.
                popupWidth = value;
                NotifyPropertyChanged("PopupWidth");
            }

        }
        /// <summary>
        /// 팝업 배경 
        /// </summary>
        private string popupBackground = "White";

        /// <summary>
        /// 팝업 배경 
        /// </summary>
        public string PopupBackground
        {
            get => popupBackground;
            set
            {
                popupBackground = value;
                NotifyPropertyChanged("PopupBackground");
            }

        }

        /// <summary>
        /// 항목명 폰트 색상
        /// </summary>
        private string itemForeground = "Black";

        /// <summary>
        /// 항목명 폰트 색상
        /// </summary>
        public string ItemForeground
        {
            get => itemForeground;
            set
            {
                itemForeground = value;
                NotifyPropertyChanged("ItemForeground");
            }

        }

        /// <summary>
        /// 폴더(모델명) 아이템 WebService
        /// </summary>
        public string FolderFilesWebService { get; set; }

        /// <summary>
        /// 타이틀 폰트 크기
        /// </summary>
        private int titleFontSize = 18;

        /// <summary>
        /// 타이틀 폰트 크기
        /// </summary>
        public int TitleFontSize
        {
            get => titleFontSize;
            set {
                titleFontSize = value;
                NotifyPropertyChanged("TitleFontSize");
            }
            
        }

        private string menuItemMargin;
        /// <summary>
        /// MenuItemMargin
        /// </summary>
        public string MenuItemMargin
        {
            get { return menuItemMargin; }
            set {
                // The backing field starts as null, unlike the other margins, which default to
                // "0,0,0,0".
                menuItemMargin = value;
                NotifyPropertyChanged("MenuItemMargin");
            }
        }

        private string mainGridMargin = "0,0,0,0";
        /// <summary>
        /// 메인 Grid Margin
        /// </summary>
        public string MainGridMargin
        {
            get { return mainGridMargin; }
            set
            {
                mainGridMargin = value;
                NotifyPropertyChanged("MainGridMargin");
            }
        }

        private string popupBorderMargin = "0,0,0,0";
        /// <summary>
        /// 팝업 테두리 Margin
        /// </summary>
        public string PopupBorderMargin
        {
            get { return popupBorderMargin; }
            set
            {
                popupBorderMargin = value;
                NotifyPropertyChanged("PopupBorderMargin");
            }
        }


        private int popupHeight = 240;
        /// <summary>
        /// 팝업 높이
        /// </summary>
        public int PopupHeight
        {
            get { return popupHeight; }
            set
            {
                popupHeight = value;
                NotifyPropertyChanged("PopupHeight");
            }
        }


        public ucDropDownHeaderMenuChildLev1ViewModel(WidgetViewModel widgetViewModel)
        {
            // The constructor does not check widgetViewModel for null. A null value here only
            // fails later, inside LoadMenu or ItemClick.
            RootItemList = new ObservableCollection<ucDropDownHeaderMenuChildLev1ItemModel>();
           
            _widgetViewModel = widgetViewModel;

        }
        #region Command
        /// <summary>
        /// Command
        /// </summary>
        private ICommand _viewModelCommand;

        public ICommand ViewModelCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding shares one
                // instance.
                return _viewModelCommand ?? (_viewModelCommand = new RelayCommand(ViewModelCommandExecuted, ViewModelCommandCanExecute));
            }

        }

        /// <summary>
        /// ViewModelCommandExecuted
        /// </summary>
        /// <param name="parameter"></param>
        public void ViewModelCommandExecuted(object parameter)
        {
            try
            {

                // The parameter is expected to be the clicked element, not the item model. Any
                // other value returns without doing anything.
                var ctl = parameter as FrameworkElement;

                if (ctl == null)
                    return;

                // Only the text before the first ';' is used: a Tag of "ChildClick;x" gives
                // cmdStr[0] = "ChildClick". A null Tag throws here, and the catch below logs it.
                var cmdStr = ctl.Tag.ToString().Split(';');
                                
                switch (cmdStr[0])
                {
                    // Root and child clicks are handled the same way. A keyword not listed falls
                    // through and does nothing.
                    case "RootClick":
                        this.ItemClick(ctl);
                        break;
                    case "ChildClick":
                        this.ItemClick(ctl);
                        break;
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
        /// <summary>
        /// ViewModelCommandCanExecute
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool ViewModelCommandCanExecute(object id)
        {
            // The result is always true, so the command is never disabled.
            bool retVal = true;

            return retVal;
        }
        /// <summary>
        /// 폴더구조 메뉴 아이템 로드
        /// </summary>
        /// <param name="rootCode"></param>
        public void LoadMenu(string rootCode)
        {
            // A null or empty rootCode makes the call do nothing.
            if(!string.IsNullOrEmpty(rootCode))
            {
                // "FL" is passed in both branches. This is the same code the item model's Type
                // uses for folders. LoadMenu itself does not fill RootItemList.
                if (string.IsNullOrEmpty(FolderFilesWebService))
                    this._widgetViewModel.GetDropDownHeaderMenuItem(rootCode, "FL");
                else
                    this._widgetViewModel.GetMenuItemCustemService(rootCode, FolderFilesWebService, "FL");
            }
            
        }


        /// <summary>
        /// 항목 클릭
        /// </summary>
        /// <param name="ctl"></param>
        public void ItemClick(FrameworkElement ctl)
        {
            try
            {
                // The item is read from the element's DataContext, so the element must be bound to
                // an item model. Otherwise the method returns and the popup stays open.
                var self = ctl.DataContext as ucDropDownHeaderMenuChildLev1ItemModel;

                if (self == null)
                    return;

                this._widgetViewModel.ActiveWindow.LeftAreaWebInvokeScript(this.InvokeScript, self.Code);
                this.IsPopupOpen = false;

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }


        #endregion


        /// <summary>
        /// PropertyChangedEventHandler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// NotifyPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            try
            {
                // The handler is null until something subscribes, for example before any view
                // binds to this object.
                if (PropertyChanged != null)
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
}
