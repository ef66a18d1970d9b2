using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.UI.Condition;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Model;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// One tab of the portal window: the title menu of the book (rowTitle), the condition pane (MCV.Viewer hosted
    /// through belveLiaConditionViewer) and below it either the embedded Excel window (its owner is the host panel,
    /// hWnd, sized by XLHostSize) or a web page. Its ContentControlViewModel drives the Excel module (010).
    /// </summary>
    public partial class ucMainContentControl : UserControl, IDisposable
    {
        private readonly ContentControlViewModel _viewModel;
        private readonly ContentControl _conditionHost = new ContentControl();
        private readonly RowDefinition _rowCondition = new RowDefinition { Height = GridLength.Auto };
        private readonly System.Windows.Forms.Panel _xlHost = new System.Windows.Forms.Panel();
        private readonly WindowsFormsHost _xlHostElement = new WindowsFormsHost();
        private WebBrowser _browser;

        public ViewerWindow MainWindow { get; private set; }
        public ContentControlViewModel ViewModel { get { return _viewModel; } }
        public ucTitleMenuContainer TitleMenuContainer { get; private set; }
        public RowDefinition rowTitle { get; private set; }
        public MCV.Viewer ControlViewer { get; private set; }
        public bool IsControlCreated { get; set; }

        /// <summary>The item this tab shows (null while empty).</summary>
        public ShellItem BookItem { get; private set; }

        public BookInfoModel BookInfo
        {
            get { return _viewModel.BookInfo; }
            set { _viewModel.BookInfo = value; TitleMenuContainer.BookModel = value; }
        }

        /// <summary>The owner window of the embedded Excel window.</summary>
        public IntPtr hWnd { get { return _xlHost.IsHandleCreated ? _xlHost.Handle : IntPtr.Zero; } }

        /// <summary>The area the Excel window takes, in pixels of the host.</summary>
        public Int32Rect XLHostSize
        {
            get { return new Int32Rect(0, 0, Math.Max(0, _xlHost.Width), Math.Max(0, _xlHost.Height)); }
        }

        public ucMainContentControl(ViewerWindow window)
        {
            MainWindow = window;
            TitleMenuContainer = new ucTitleMenuContainer { Height = 0 };
            rowTitle = new RowDefinition { Height = new GridLength(0) };
            _xlHostElement.Child = _xlHost;
            _viewModel = new ContentControlViewModel(this);

            Grid root = new Grid();
            root.RowDefinitions.Add(rowTitle);
            root.RowDefinitions.Add(_rowCondition);
            root.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(_conditionHost, 1);
            Grid.SetRow(_xlHostElement, 2);
            root.Children.Add(TitleMenuContainer);
            root.Children.Add(_conditionHost);
            root.Children.Add(_xlHostElement);
            Content = root;
            DataContext = window.Model;

            _xlHost.SizeChanged += (s, e) => SyncXLWindowSize();
        }

        /// <summary>Shows an item: a report is opened in Excel by the module (on its own thread), a page is navigated.</summary>
        public void Open(ShellItem item)
        {
            BookItem = item;
            if (item.ItemType == enResourceType.resMTX || item.ItemType == enResourceType.resSX || item.ItemType == enResourceType.resST)
            {
                MatrixProperty property = MainWindow.ViewModel.Property;
                new Thread(() =>
                {
                    try
                    {
                        _viewModel.CreateApplication(property, item);
                        _viewModel.CheckOpenParam(new RFBArgument { Property = property }, item);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                }) { IsBackground = true }.Start();
            }
            else
            {
                PrepareNavigate(false);
                string url = item.FullPath ?? item.Code;
                if (!url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    url = MainWindow.ViewModel.Property.BaseURL + url;
                _browser.Navigate(new Uri(url));
            }
        }

        public void SetBookInfo(ShellItem item)
        {
            BookInfo.ReportCode = item.Code;
            BookInfo.Name = item.Name;
            BookInfo = BookInfo;
            MetroTabItemHeader(item.Name);
        }

        private void MetroTabItemHeader(string name)
        {
            HeaderedContentControl tab = Parent as HeaderedContentControl;
            if (tab != null) tab.Header = name;
        }

        /// <summary>Switches the lower area to the Excel host (a report) or to a web browser (a page).</summary>
        public void PrepareNavigate(bool isReport)
        {
            _xlHostElement.Visibility = isReport ? Visibility.Visible : Visibility.Collapsed;
            if (isReport)
            {
                if (_browser != null) _browser.Visibility = Visibility.Collapsed;
                return;
            }
            if (_browser == null)
            {
                _browser = new WebBrowser();
                Grid.SetRow(_browser, 2);
                ((Grid)Content).Children.Add(_browser);
            }
            _browser.Visibility = Visibility.Visible;
        }

        /// <summary>Builds the condition pane of the opened book and tells the module the controls are made.</summary>
        public void LoadControl(string xml)
        {
            CloseCondition(false);
            ControlViewer = new MCV.Viewer();
            ControlViewer.MATRIXViewer = new belveLiaConditionViewer(_viewModel, MainWindow);
            _conditionHost.Content = ControlViewer;
            ControlViewer.LoadDocument(xml);
            IsControlCreated = true;
            SetControlSize();
            if (_viewModel.XLModule != null)
                _viewModel.XLModule.InvokeMethod("CreateConditionEnd", new object[] { BookInfo.ReportCode }, false);
        }

        public void CloseCondition(bool keepSpace)
        {
            _conditionHost.Content = null;
            ControlViewer = null;
            IsControlCreated = false;
            if (!keepSpace) _rowCondition.Height = GridLength.Auto;
        }

        /// <summary>The condition pane takes the height its controls need; Excel gets the rest.</summary>
        public void SetControlSize()
        {
            _rowCondition.Height = GridLength.Auto;
            UpdateLayout();
            SyncXLWindowSize();
        }

        public void SyncXLWindowSize()
        {
            if (hWnd != IntPtr.Zero && _viewModel.XLModule != null)
                _viewModel.SetOwnerInfo((int)hWnd, XLHostSize, false);
        }

        /// <summary>Puts the Excel window into the host (show), lays it out again (resize) and gives it the focus.</summary>
        public void MoveXLWindow(bool show, bool resize, bool focus)
        {
            if (show) PrepareNavigate(true);
            if (show || resize) SyncXLWindowSize();
            if (focus && _viewModel.XLModule != null) XLPositionHelper.SetFocus((int)_viewModel.XLModule.HWndExcel);
        }

        /// <summary>The Excel window is created: it is placed in this tab.</summary>
        public void PopupReport()
        {
            MoveXLWindow(true, true, false);
        }

        /// <summary>A parameter the report's URL carried (item.Extention): kept with the session's variables.</summary>
        public void AddGlobalParams(string name, string value)
        {
            DesignerModule.Common.ParamItem item = new DesignerModule.Common.ParamItem { Key = name, Value = value, IsGlobal = true };
            MainWindow.ViewModel.Property.Variables[name] = item;
        }

        /// <summary>The skin's controls get the window's model as their data.</summary>
        public void InitControls(FrameworkElement control)
        {
            if (control != null && control.DataContext == null) control.DataContext = MainWindow.Model;
        }

        /// <summary>A command of a web page's broker (a popup sharing this tab): handled as the report's workflow command.</summary>
        public void Broker_OnCommand(CommandArgs args)
        {
            _viewModel.WorkFlowCommand(args);
        }

        public void Dispose()
        {
            CloseCondition(false);
            _viewModel.Dispose();
            _xlHostElement.Dispose();
            if (_browser != null) _browser.Dispose();
        }
    }
}
