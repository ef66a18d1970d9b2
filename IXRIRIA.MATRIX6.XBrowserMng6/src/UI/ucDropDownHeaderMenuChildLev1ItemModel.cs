using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.ZENRELIO.Core.Shell;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// ucDropDownHeaderMenuChildLev1 항목 모델
    /// </summary>
    public class ucDropDownHeaderMenuChildLev1ItemModel : INotifyPropertyChanged
    {

        /// <summary>
        /// 메뉴선택여부
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// 하위 아이템 리스트
        /// </summary>
        private ObservableCollection<ucDropDownHeaderMenuChildLev1ItemModel> childItemList;

        /// <summary>
        /// 상위 뷰 모델
        /// </summary>
        public ucDropDownHeaderMenuChildLev1ViewModel ViewModel;

        /// <summary>
        /// 아이템 커맨드
        /// </summary>
        private ICommand _itemCommand;

        /// <summary>
        /// Creates an empty child list so bindings and code that adds children never see null. No
        /// handler is attached yet, so the setter's notification has no effect here.
        /// </summary>
        public ucDropDownHeaderMenuChildLev1ItemModel()
        {
            ChildItemList = new ObservableCollection<ucDropDownHeaderMenuChildLev1ItemModel>();
            
        }


        /// <summary>
        /// 메뉴 명칭
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 메뉴 고유코드
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 메뉴 구분(FL:폴더,BJ:파일(오브젝트))
        /// </summary>
        public string Type { get; set; }
        
        /// <summary>
        /// FullPath
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// 메뉴타입
        /// </summary>
        public enResourceType ItemType { get; set; }

        /// <summary>
        /// 생성일자
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 수정일자
        /// </summary>
        public DateTime ModifyDate { get; set; }

        /// <summary>
        /// 메뉴 설명
        /// </summary>
        public string Desc { get; set; }


        /// <summary>
        /// Defaults to 100. The setter raises no PropertyChanged, so a value takes effect in the
        /// view only if it is set before the view binds.
        /// </summary>
        private int childItemWidth = 100;
        /// <summary>
        /// 하위항목 Width
        /// </summary>
        public int ChildItemWidth
        {
            get => childItemWidth;
            set => childItemWidth = value;
        }

        /// <summary>
        /// 메뉴선택여부
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 하위 목록
        /// </summary>
        public ObservableCollection<ucDropDownHeaderMenuChildLev1ItemModel> ChildItemList
        {
            get => this.childItemList;
            set
            {
                this.childItemList = value;
                NotifyPropertyChanged("ChildItemList");
            }
        }

        /// <summary>
        /// 하위항목 Margin
        /// </summary>
        public string MenuItemChildMargin { get; set; }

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
            set
            {
                titleFontSize = value;
                NotifyPropertyChanged("TitleFontSize");
            }

        }

        /// <summary>
        /// ItemForeground
        /// </summary>
        private string itemForeground = "Black";

        /// <summary>
        /// ItemForeground
        /// </summary>
        public string ItemForeground
        {
            // This and the hover and title-line colours below are plain properties with no change
            // notification. Set them before binding. The strings go to WPF colour conversion, so
            // they take named colours or "#RRGGBB"/"#AARRGGBB".
            get => itemForeground;
            set => itemForeground = value;
        }

        /// <summary>
        /// ItemHoverForeground
        /// </summary>
        private string itemHoverForeground = "LightBlue";

        /// <summary>
        /// ItemHoverForeground
        /// </summary>
        public string ItemHoverForeground
        {
            get => itemHoverForeground;
            set => itemHoverForeground = value;
        }

        /// <summary>
        /// ItemTitleLineColor 색상(배경)
        /// </summary>
        private string itemTitleLineColor = "#d8d8d8";

        /// <summary>
        /// ItemTitleLineColor 색상(배경)
        /// </summary>
        public string ItemTitleLineColor
        {
            get => itemTitleLineColor;
            set => itemTitleLineColor = value;
        }

        /// <summary>
        /// ItemHoverTitleLineColor 색상(배경)
        /// </summary>
        private string itemHoverTitleLineColor = "Red";

        /// <summary>
        /// ItemHoverTitleLineColor 색상(배경)
        /// </summary>
        public string ItemHoverTitleLineColor
        {
            get => itemHoverTitleLineColor;
            set => itemHoverTitleLineColor = value;
        }


        /// <summary>
        /// ItemIsBold
        /// </summary>
        private string isItemBold = "";

        /// <summary>
        /// ItemIsBold
        /// </summary>
        public string IsItemBold
        {
            get { return isItemBold; }
            set
            {
                isItemBold = value;
                NotifyPropertyChanged("IsItemBold");
            }
        }

        /// <summary>
        /// ItemIsHoverBold
        /// </summary>
        private string isHoverItemBold = "";

        /// <summary>
        /// ItemIsHoverBold
        /// </summary>
        public string IsHoverItemBold
        {
            get { return isHoverItemBold; }
            set
            {
                isHoverItemBold = value;
                NotifyPropertyChanged("IsHoverItemBold");
            }
        }


        /// <summary>
        /// 항목명 폰트 크기
        /// </summary>
        private int itemTitleFontSize = 15;

        /// <summary>
        /// 항목명 폰트 크기
        /// </summary>
        public int ItemTitleFontSize
        {
            get => itemTitleFontSize;
            set
            {
                itemTitleFontSize = value;
                NotifyPropertyChanged("ItemTitleFontSize");
            }

        }


        /// <summary>
        /// 항목명 폰트 전경색상
        /// </summary>
        private string itemTitleForeground = "#FF000000";

        /// <summary>
        /// 항목명 폰트 전경색상
        /// </summary>
        public string ItemTitleForeground
        {
            get => itemTitleForeground;
            set
            {
                itemTitleForeground = value;
                NotifyPropertyChanged("ItemTitleForeground");
            }

        }
        #region Command
        /// <summary>
        /// Command
        /// </summary>
        public ICommand ItemCommand
        {
            get
            {
                // Built on first access and then reused, so every binding shares one command
                // instance.
                return _itemCommand ?? (_itemCommand = new RelayCommand(ItemCommandExecuted, ItemCommandCanExecute));
            }

        }

        /// <summary>
        /// ItemCommandCanExecute
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool ItemCommandCanExecute(object id)
        {
            // Always true, so the item command is always enabled whatever the parameter.
            bool retVal = true;

            return retVal;
        }

        /// <summary>
        /// 커맨드 실행
        /// 항목 코드로 좌측 영역 웹 스크립트 호출 후 팝업 닫기
        /// </summary>
        /// <param name="parameter"></param>
        private void ItemCommandExecuted(object parameter)
        {
            try
            {
                // The command parameter must be the item model itself. Any other object, or null,
                // returns without doing anything.
                var self = parameter as ucDropDownHeaderMenuChildLev1ItemModel;

                if (self == null)
                    return;

                // Items whose ViewModel was never assigned do nothing on click, and the popup
                // stays open. Whoever fills the list must set ViewModel on each item.
                if (self.ViewModel != null)
                {
                    // The script name comes from the parent view model and the argument is this
                    // item's Code. The script runs before the popup closes. If the call throws,
                    // including on a null _widgetViewModel or ActiveWindow, the close is skipped
                    // and the popup stays open.
                    self.ViewModel._widgetViewModel.ActiveWindow.LeftAreaWebInvokeScript(self.ViewModel.InvokeScript, self.Code);
                    self.ViewModel.IsPopupOpen = false;
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failed click gives no feedback to the
                // caller.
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
                // Nothing is raised when no view has subscribed yet. Handler exceptions are logged
                // rather than thrown back into the property setter.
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
