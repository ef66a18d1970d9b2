using System;
using System.Windows;
using System.Windows.Controls;

namespace iCanvasBrowser.Controls.Tab
{
    /// <summary>
    /// The page of a tab or popup: an address bar over a web browser that loads its model's URL (posting its
    /// PostData when set), gives the page window.external (BrowserInterface) and reports the loaded document.
    /// </summary>
    public class TabItemContent : UserControl, IDisposable
    {
        private readonly TextBox FAddress = new TextBox();
        private readonly WebBrowser FBrowser = new WebBrowser();

        public event EventHandler<BrowserEventArgs> OnDocumentLoadCompleted;
        public event EventHandler<BrowserEventArgs> OnCreateNewWindow;
        public event EventHandler<WindowClosingEventArgs> OnWindowClossed;

        public TabItemContent(TabItemModel model)
        {
            Model = model;
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(FBrowser, 1);
            grid.Children.Add(FAddress);
            grid.Children.Add(FBrowser);
            Content = grid;

            FAddress.KeyDown += (sender, e) => { if (e.Key == System.Windows.Input.Key.Enter) Model.URL = FAddress.Text; };
            FBrowser.ObjectForScripting = new BrowserInterface(this);
            FBrowser.LoadCompleted += FBrowser_LoadCompleted;
            Model.PropertyChanged += Model_PropertyChanged;
            // Shown only while its model is the selected tab.
            Visibility = Model.IsActive ? Visibility.Visible : Visibility.Collapsed;
            if (!string.IsNullOrEmpty(Model.URL)) Navigate();
        }

        public TabItemModel Model { get; private set; }

        /// <summary>The window.opener the page reads through window.external.getOpener().</summary>
        public object Opener { get; set; }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "URL":
                case "PostData":
                    if (!string.IsNullOrEmpty(Model.URL)) Navigate();
                    break;
                case "IsActive":
                    Visibility = Model.IsActive ? Visibility.Visible : Visibility.Collapsed;
                    break;
            }
        }

        private void Navigate()
        {
            FAddress.Text = Model.DisplayURL;
            BrowserPostData post = Model.PostData;
            if (post != null && post.PostData != null)
                FBrowser.Navigate(new Uri(post.TargetURL), post.TargetFrameName, post.PostData, post.Headers);
            else
                FBrowser.Navigate(new Uri(Model.URL));
        }

        private void FBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            mshtml.HTMLDocument document = FBrowser.Document as mshtml.HTMLDocument;
            BrowserEventArgs args = new BrowserEventArgs(Model, e.Uri == null ? "" : e.Uri.ToString());
            args.Dcoument = document;
            if (OnDocumentLoadCompleted != null) OnDocumentLoadCompleted(this, args);
        }

        public void ShowHideMenu(bool isShow)
        {
            FAddress.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>The page's document, the object the opener's script gets back from window.open.</summary>
        public object getBrowserScriptObject()
        {
            return FBrowser.Document;
        }

        /// <summary>The page's own window.close (through window.external.Close): its tab or popup closes.</summary>
        public void CloseWindow()
        {
            if (OnWindowClossed != null) OnWindowClossed(this, new WindowClosingEventArgs(Opener != null, Model));
        }

        /// <summary>Leaves the page; true when the content may be removed.</summary>
        public bool Close()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            return true;
        }

        public void Dispose()
        {
            FBrowser.Dispose();
        }
    }
}
