/*
 * Holds the data and actions for one entry of a second-level dropdown header menu. Most display
 * properties raise PropertyChanged so bound views refresh, while the descriptive fields (Name,
 * Code, Type, dates and the rest) are plain auto-properties. ViewerCommand is the entry point for
 * a click. It works out which item was clicked from the command parameter, closes the owning view
 * model's popup, and then asks the widget's active window either to open the item as a file or to
 * raise a popup for it. Setting ItemControl lets ResizeItemControl forward resize requests to the
 * control.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.UI;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;

using System.Collections.ObjectModel;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    public class DropDownHeaderMenuLev2ItemModel : INotifyPropertyChanged
    {
        /// <summary>
        /// ForeGround starts as an empty string rather than null, so a binding reads "" until a
        /// value is set.
        /// </summary>
        private string _foreGround = "";
        /// <summary>
        /// Assigned from outside; ResizeItemControl does nothing while this is still null.
        /// </summary>
        public ucDropDownHeaderMenuLev2Item ItemControl = null;
        /// <summary>
        /// Exceptions in the constructor are logged rather than thrown, so the caller always gets
        /// an instance back. Childs starts as an empty collection so children can be added straight
        /// away.
        /// </summary>
        public DropDownHeaderMenuLev2ItemModel(WidgetViewModel widgetViewModel, ucDropDownHeaderMenuLev2ViewModel viewModel)
        {
            try
            {
                Childs = new ObservableCollection<DropDownHeaderMenuLev2ItemModel>();
                WidgetViewModel = widgetViewModel;
                ViewModel = viewModel;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Fatal, ex.ToString());                
            }
        }

        #region Commands
        private ICommand _viewerCommand;

        /// <summary>
        /// The RelayCommand is built on first read and reused afterwards. Its CanExecute always
        /// returns true, so the command is never disabled.
        /// </summary>
        public ICommand ViewerCommand
        {
            get
            {
                return _viewerCommand ??
                    (_viewerCommand =
                        new RelayCommand(param => this.ViewerCommandExecuted(param),
                                         param => this.ViewerCommandCanExecute(param)));
            }
        }


        #endregion

        #region Properties
		/// <summary>
		/// These auto-properties raise no PropertyChanged, so a bound view only sees the values
		/// present when the binding reads them. They are copied into a ShellItem when the entry is
		/// opened.
		/// </summary>
		public string Name{get;set;}
        public string Code{get;set;}
		public string Type{get;set;}
        public string FullPath { get; set; }
        public enResourceType ItemType{get;set;}
        public DateTime CreateDate {get;set;}
        public DateTime ModifyDate {get;set;}
        public string Desc{get;set;}

        public WidgetViewModel WidgetViewModel { get; set; }

        public ucDropDownHeaderMenuLev2ViewModel ViewModel { get; set; }
        public bool IsPopupMode { get; set; }

        private string reportImageUrl;
        private ImageSource reportImage;
        private bool _visible;
        private bool _rootVisible;
        private ObservableCollection<DropDownHeaderMenuLev2ItemModel> childs;
        private bool _isSelected;

        public string ReportImageUrl
        {
            get
            {
                return reportImageUrl;
            }
            set
            {
                reportImageUrl = value;
                this.NotifyPropertyChanged("ReportImageUrl");
            }
        }

        public ImageSource ReportImage
        {
            get
            {
                return reportImage;
            }
            set
            {
                reportImage = value;
                this.NotifyPropertyChanged("ReportImage");
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                this.NotifyPropertyChanged("Visible");
            }
        }

        public bool RootVisible
        {
            get
            {
                return _rootVisible;
            }
            set
            {
                _rootVisible = value;
                this.NotifyPropertyChanged("RootVisible");
            }
        }

        /// <summary>
        /// Defaults to true, while the other visibility and selection flags start as false.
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
                this.NotifyPropertyChanged("ItemImageVisible");
            }
        }

        /// <summary>
        /// Assigning a new collection raises Childs. Adding or removing children relies on the
        /// collection's own change events instead.
        /// </summary>
        public ObservableCollection<DropDownHeaderMenuLev2ItemModel> Childs
        {
            get
            {
                return childs;
            }
            set
            {
                childs = value;
                this.NotifyPropertyChanged("Childs");
            }
        }


        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                this.NotifyPropertyChanged("IsSelected");
            }
        }

        public string ForeGround
        {
            get
            {
                return _foreGround;
            }
            set
            {
                _foreGround = value;
                this.NotifyPropertyChanged("ForeGround");
            }
        }
        #endregion

        /// <summary>
        /// Passes a resize request on to the bound control, if one has been attached through
        /// ItemControl.
        /// </summary>
        public void ResizeItemControl()
        {
            if (ItemControl != null)
                ItemControl.ItemResize();
        }

        /// <summary>
        /// The parameter is either a FrameworkElement, whose Tag chooses the action and whose
        /// DataContext supplies the item, or the item model itself, which leaves the tag empty. The
        /// item acted on is the resolved one, which need not be this instance.
        /// </summary>
        private void ViewerCommandExecuted(object parameter)
        {
            try
            {
                var elm = parameter as FrameworkElement;

                string tag = "";
                DropDownHeaderMenuLev2ItemModel item = null;

                if (elm != null)
                {
                    // If the element has a null Tag, this throws. The catch logs the exception and
                    // nothing is opened.
                    tag = elm.Tag.ToString();
                    item = elm.DataContext as DropDownHeaderMenuLev2ItemModel;
                }
                else
                {
                    item = parameter as DropDownHeaderMenuLev2ItemModel;
                }

                if (item != null)
                {
                    ShellItem newItem = new ShellItem();
                    // An empty tag opens the item as a file with all of its metadata copied.
                    // "ReportPopupOpen" goes to the popup path instead. Any other tag does
                    // nothing. Both paths close the popup before handing the ShellItem to the
                    // active window.
                    if (tag == "")
                    {
                        newItem.Code = item.Code;
                        newItem.Name = item.Name;
                        newItem.FullPath = item.FullPath;
                        newItem.ItemType = item.ItemType;
                        newItem.TypeName = item.Type;
                        newItem.CreateDate = item.CreateDate;
                        newItem.ModifyDate = item.ModifyDate;
                        newItem.Description = item.Desc;

                        ViewModel.SetPopupOpen(false, null);
                        WidgetViewModel.ActiveWindow.OpenFileItem(newItem);
                    }
                    else if (tag == "ReportPopupOpen")
                    {
                        newItem.Code = item.Code;
                        newItem.Name = item.Name;
                        newItem.FullPath = item.FullPath;
                        newItem.ItemType = item.ItemType;
                        newItem.TypeName = item.Type;
                        // This path copies only the identity fields and leaves dates and
                        // description unset. It is the only path that marks the ShellItem as new.
                        newItem.IsNew = true;

                        ViewModel.SetPopupOpen(false, null);
                        WidgetViewModel.ActiveWindow.RaiseOpenPopup(newItem);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }

        private bool ViewerCommandCanExecute(object id)
        {
            return true;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Exceptions thrown by subscribers are caught and logged here, so a failing handler never
        /// reaches the property setter that raised the event.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            try
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Util.ProgramID, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }
    }
}
