using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MahApps.Metro.Controls;
using IXRIRIA.MATRIX6.XBrowserMng6.Helper;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// The portal window: the header (MainHeader, a skin XAML or the drop-down menus), the left area (LeftContainer,
    /// the report tree by default) beside a splitter, and the tabs of opened reports and pages (MainTabControl, each
    /// tab an ucMainContentControl). The window is built here in code; the skin XML (WindowManager.ReadSkinXml)
    /// replaces the header, the left area and the title parts.
    /// </summary>
    public partial class ViewerWindow : MetroWindow
    {
        public delegate void LeftTitleResizeDelegate(double windowWidth);
        public delegate void PropertyChangedEventHandler(object sender, ShellItem e);

        /// <summary>Raised to open an item in a popup window (WindowManager.OpenPopup).</summary>
        public event PropertyChangedEventHandler PopupOpendEvent;

        /// <summary>Set by the header menus: called with the window width when the window is resized.</summary>
        public LeftTitleResizeDelegate EventLeftTitleResize;

        /// <summary>The header's drop-down navigation (folder path of the current menu).</summary>
        public class NavigationModel
        {
            public ObservableCollection<NavigationBarItem> HeaderList { get; private set; }
            public NavigationModel() { HeaderList = new ObservableCollection<NavigationBarItem>(); }
        }

        private readonly WidgetViewModel _vm;
        private readonly ContentControl _titleLeft = new ContentControl();
        private readonly ContentControl _titleRight = new ContentControl();
        private readonly ColumnDefinition _leftColumn = new ColumnDefinition { Width = new GridLength(200) };
        private bool _licenseChecked;
        private bool _noticesShown;

        public string Code { get; set; }
        public bool Disposed { get; set; }
        public bool IsConference { get; set; }
        public NavigationModel FolderFileModel { get; private set; }
        public ucTitleMenuContainer MainHeader { get; private set; }
        public ucLeftContainer LeftContainer { get; private set; }
        public MetroAnimatedTabControl MainTabControl { get; private set; }
        public GridSplitter SpliterGrid { get; private set; }

        public WidgetViewModel ViewModel { get { return _vm; } }
        public WidgetModel Model { get { return _vm.Model; } }

        public IntPtr hWnd { get { return new WindowInteropHelper(this).Handle; } }

        /// <summary>The window Excel is placed in: the report's Excel window, or this one before a report is open.</summary>
        public IntPtr hWndXL
        {
            get
            {
                ucMainContentControl content = SelectMainContent;
                if (content != null && content.ViewModel.XLModule != null) return content.ViewModel.XLModule.HWndExcel;
                return hWnd;
            }
        }

        /// <summary>The handle message boxes are owned by: this window, or the main window before this one has one.</summary>
        public IntPtr hWndActive
        {
            get
            {
                IntPtr h = hWnd;
                if (h == IntPtr.Zero && _vm.WindowManager != null && _vm.WindowManager.MainWindow != this && _vm.WindowManager.MainWindow != null)
                    h = _vm.WindowManager.MainWindow.hWnd;
                return h;
            }
        }

        /// <summary>The content (report or page) of the selected tab.</summary>
        public ucMainContentControl SelectMainContent
        {
            get
            {
                MetroTabItem tab = MainTabControl.SelectedItem as MetroTabItem;
                return tab == null ? null : tab.Content as ucMainContentControl;
            }
        }

        public ViewerWindow(WidgetViewModel vm)
        {
            _vm = vm;
            FolderFileModel = new NavigationModel();
            Title = vm.Property.AppName;
            Width = 1280;
            Height = 800;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            DataContext = vm.Model;

            MainHeader = new ucTitleMenuContainer();
            LeftContainer = new ucLeftContainer();
            MainTabControl = new MetroAnimatedTabControl();
            SpliterGrid = new GridSplitter { Width = 4, HorizontalAlignment = HorizontalAlignment.Stretch, BorderThickness = new Thickness(1), BorderBrush = Brushes.LightGray };

            DockPanel title = new DockPanel();
            DockPanel.SetDock(_titleLeft, Dock.Left);
            DockPanel.SetDock(_titleRight, Dock.Right);
            title.Children.Add(_titleLeft);
            title.Children.Add(_titleRight);
            title.Children.Add(MainHeader);

            Grid body = new Grid();
            body.ColumnDefinitions.Add(_leftColumn);
            body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            body.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(SpliterGrid, 1);
            Grid.SetColumn(MainTabControl, 2);
            body.Children.Add(LeftContainer);
            body.Children.Add(SpliterGrid);
            body.Children.Add(MainTabControl);

            Grid root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(body, 1);
            root.Children.Add(title);
            root.Children.Add(body);
            Content = root;

            // The first tab is there from the start: the start page (InitPageLoad) opens in it.
            AddContentTab(null);

            SizeChanged += (s, e) => { if (EventLeftTitleResize != null) EventLeftTitleResize(ActualWidth); };
            Loaded += ViewerWindow_Loaded;
            // Closed by the user (the manager sets Disposed first): the main window ends its viewer, another leaves the manager.
            Closed += (s, e) =>
            {
                if (Disposed) return;
                Disposed = true;
                if (_vm.WindowManager == null || _vm.WindowManager.MainWindow == this) _vm.Dispose();
                else _vm.CloseWindow(this);
            };
        }

        private void ViewerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The licence check of the window (as WindowManager.AddWindow does for the others), on its own thread.
                if (!_licenseChecked)
                {
                    _licenseChecked = true;
                    new Thread(() => _vm.LicenseCheck(this)) { IsBackground = true }.Start();
                }

                if (_vm.WindowManager == null || _vm.WindowManager.MainWindow == this)
                {
                    ShellItem item = null;
                    _vm.InitPageLoad(ref item);
                    if (item != null) OpenFileItem(item);

                    // The portal's notice popups (those the user has not dismissed), once, over the main window.
                    if (!_noticesShown)
                    {
                        _noticesShown = true;
                        PopupNotice.Show(_vm.Property, this);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private ucMainContentControl AddContentTab(ShellItem item)
        {
            ucMainContentControl content = new ucMainContentControl(this);
            MetroTabItem tab = new MetroTabItem { Header = item == null ? "" : item.Name, Content = content };
            MainTabControl.Items.Add(tab);
            MainTabControl.SelectedItem = tab;
            return content;
        }

        /// <summary>
        /// Opens an item of the menus: a folder fills the left tree, a report opens in the selected tab (a new one
        /// when the selected tab already shows a report and the portal opens reports in tabs), a page is navigated.
        /// Returns true when a report or page was opened.
        /// </summary>
        public bool OpenFileItem(ShellItem item)
        {
            if (item == null) return false;
            try
            {
                if (item.ItemType == enResourceType.resFolder || item.ItemType == enResourceType.resCategory)
                {
                    LeftContainer.LoadTreeChildItems(item.Code);
                    return false;
                }
                ucMainContentControl content = SelectMainContent;
                bool inTabs = _vm.Property.PortalProperty != null && _vm.Property.PortalProperty.OP04_TAB_FLAG;
                if (content == null || (inTabs && content.BookItem != null))
                    content = AddContentTab(item);
                else
                    ((MetroTabItem)MainTabControl.SelectedItem).Header = item.Name;
                content.Open(item);
                return true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                return false;
            }
        }

        public void OpenFileItemAddTab(ShellItem item)
        {
            if (item == null) return;
            AddContentTab(item).Open(item);
        }

        /// <summary>Opens a report by its code, from a report's own call (openType 1: in a new tab).</summary>
        public void OpenEx(string code, int openType, string args)
        {
            ShellItem item = _vm.GetFileInfo(code, false) ?? new ShellItem(code, code) { ItemType = enResourceType.resMTX };
            if (!string.IsNullOrEmpty(args)) _vm.Property.FixParam = args;
            if (openType == 1) OpenFileItemAddTab(item);
            else OpenFileItem(item);
        }

        public void RaiseOpenPopup(ShellItem item)
        {
            if (PopupOpendEvent != null) PopupOpendEvent(this, item);
        }

        /// <summary>Runs a script function of the page the left area shows (a skin's web left area).</summary>
        public void LeftAreaWebInvokeScript(string script, string code)
        {
            WebBrowser browser = FindChild<WebBrowser>(LeftContainer);
            if (browser != null && !string.IsNullOrEmpty(script))
                browser.InvokeScript(script, new object[] { code });
        }

        public void HideLeftContainer()
        {
            LeftContainer.Visibility = Visibility.Collapsed;
            SpliterGrid.Visibility = Visibility.Collapsed;
            _leftColumn.Width = new GridLength(0);
        }

        public void LoadTitleLeftXml(string xml) { _titleLeft.Content = LoadXaml(xml); }
        public void LoadTitleRigthXml(string xml) { _titleRight.Content = LoadXaml(xml); }

        /// <summary>The skin's resources (a ResourceDictionary in XAML) join the window's.</summary>
        public void ResourceSkinXmlLoad(string xml)
        {
            ResourceDictionary dic = LoadXaml(xml) as ResourceDictionary;
            if (dic != null) Resources.MergedDictionaries.Add(dic);
        }

        private object LoadXaml(string xml)
        {
            try
            {
                xml = _vm.BindXamlText(xml);
                object control = XamlReader.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml ?? "")));
                FrameworkElement element = control as FrameworkElement;
                if (element != null && SelectMainContent != null) SelectMainContent.InitControls(element);
                return control;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                return null;
            }
        }

        /// <summary>The default parts where no skin gave them: the drop-down header menu, the report tree, the title menu.</summary>
        public void SetDefaultControl()
        {
            SetDefaultControl(false, false);
        }

        public void SetDefaultControl(bool leftVisible, bool titleLeftVisible)
        {
            if (MainHeader.Content == null || MainHeader.Content is Grid)
                MainHeader.SetContent(new ucDropDownHeaderMenu());
            if (!leftVisible)
                LeftContainer.SetContent(new ucMainLeftControl());
            if (!titleLeftVisible && SelectMainContent != null)
                SelectMainContent.TitleMenuContainer.SetContent(new ucTitleMenuControl());
            if (!_vm.Property.UsePortalMenu) HideLeftContainer();
        }

        /// <summary>Calls the skin's macro (resource "SkinMacro") in the report's workbook once the module is up.</summary>
        public void SkinMacroCall()
        {
            string macro = TryFindResource("SkinMacro") as string;
            ucMainContentControl content = SelectMainContent;
            if (!string.IsNullOrEmpty(macro) && content != null && content.ViewModel.XLModule != null)
                content.ViewModel.XLModule.MacroCall(macro);
        }

        /// <summary>A menu command of the title menu (RefreshData, EnabledCache, ...) run by the report's add-in.</summary>
        public void MenuControl(string name)
        {
            ucMainContentControl content = SelectMainContent;
            if (content != null && content.ViewModel.XLModule != null)
                content.ViewModel.XLModule.InvokeMethod(name, new object[0], false);
        }

        /// <summary>The condition pane of the selected report as PNG bytes (the report's "CaptureCondition" call).</summary>
        public byte[] CaptureCondition()
        {
            ucMainContentControl content = SelectMainContent;
            FrameworkElement pane = content == null ? null : content.ControlViewer;
            if (pane == null || pane.ActualWidth < 1 || pane.ActualHeight < 1) return null;
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)pane.ActualWidth, (int)pane.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(pane);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                return ms.ToArray();
            }
        }

        private static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? FindChild<T>(child);
                if (found != null) return found;
            }
            return null;
        }
    }
}
