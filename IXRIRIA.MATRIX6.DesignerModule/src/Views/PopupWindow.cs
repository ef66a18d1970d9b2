using System;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using MahApps.Metro.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// The page a popup window opens: the URL given, else, for a designer window, the designer's address. The report
    /// designer's own request carries only the window bounds, no URL (only an export carries one). Kept outside the
    /// window class so that it loads without WPF.
    /// </summary>
    public static class PopupWindowStartPage
    {
        public static string URL(MatrixProperty property, bool isDesignerStyle, string url)
        {
            if (string.IsNullOrEmpty(url) && isDesignerStyle && property != null)
                return property.DesignerMainURL;
            return url;
        }
    }

    /// <summary>
    /// A window showing a server page (viewer, designer, privacy form, ...) in a browser whose
    /// script object is a BrowserBroker; the broker's commands are passed on by
    /// RaiseOnBrokerCommand. The page is opened with the form data given (POST) or plainly (GET),
    /// at the place and size of the feature list (left, top, width, height) when one is given.
    /// </summary>
    public class PopupWindow : MetroWindow
    {
        public enum WINDOW_STYLE
        {
            NONE,
            DEFAULT,
            VIEWER,
            VIEWER_WINDOW,
            DESIGNER_WINDOW,
            SRDESIGNER_WINDOW,
            CANVAS,
            CANVAS5,
            CANVAS6,
            STQjSON,
            STREAM,
            INPUT = 11,
        }

        private readonly WebBrowser _browser;
        private readonly string _url;
        private readonly WebFormData _formData;

        public MatrixProperty Property { get; private set; }
        public WINDOW_STYLE Style { get; private set; }
        public PopupWindow ParentPopup { get; private set; }
        public BrowserBroker Broker { get; private set; }
        public bool IsDesignerWindow { get; set; }
        /// <summary>True when the window already has its size (from the feature list), so the page's resize requests are not needed.</summary>
        public bool IsAlreadyWindowSize { get; set; }
        public bool DisplayWorkbookTabs { get; set; }
        public bool DisplayHeadings { get; set; }

        public event EventHandler<CommandArgs> RaiseOnBrokerCommand;

        public PopupWindow(MatrixProperty property, WINDOW_STYLE style, MetroWindow owner, WebBrowser browser, string url,
            KeyValueCollection feature, WebFormData formData, PopupWindow parent, bool isDesignerWindow = false)
        {
            Property = property;
            Style = style;
            ParentPopup = parent;
            IsDesignerWindow = isDesignerWindow;
            if (owner != null) Owner = owner;
            _url = PopupWindowStartPage.URL(property, style == WINDOW_STYLE.DESIGNER_WINDOW || style == WINDOW_STYLE.SRDESIGNER_WINDOW, url);
            _formData = formData;
            _browser = browser ?? new WebBrowser();
            Content = _browser;
            Title = property == null ? "" : property.AppName;

            Broker = new BrowserBroker(property == null ? "" : property.EncryptedUserCode);
            Broker.OnCommand += args => RaiseOnBrokerCommand?.Invoke(this, args);
            _browser.ObjectForScripting = Broker;

            if (feature != null)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = ReadFeature(feature, "left", Left);
                Top = ReadFeature(feature, "top", Top);
                Width = ReadFeature(feature, "width", Width);
                Height = ReadFeature(feature, "height", Height);
                IsAlreadyWindowSize = feature.ContainsKey("width") && feature.ContainsKey("height");
            }
            Loaded += (s, e) => Navigate();
        }

        private static double ReadFeature(KeyValueCollection feature, string key, double defaultValue)
        {
            double value;
            KeyValueItem item = feature[key];
            return item != null && double.TryParse(item.Value, out value) ? value : defaultValue;
        }

        private void Navigate()
        {
            if (string.IsNullOrEmpty(_url)) return;
            WPFWebBrowserHelper.ScriptErrorsSuppressed(_browser, true);
            if (_formData != null && _formData.PostData != null)
                _browser.Navigate(new Uri(_url), _formData.TargetFrameName, _formData.PostData,
                    _formData.Headers ?? "Content-Type: application/x-www-form-urlencoded");
            else
                _browser.Navigate(new Uri(_url));
        }
    }
}
