using System.Reflection;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// Settings of the IE control inside the WPF WebBrowser that WPF does not expose.
    /// </summary>
    public static class WPFWebBrowserHelper
    {
        /// <summary>The IWebBrowser2 ActiveX object of the browser (null before it is created).</summary>
        public static object GetActiveXBrowser(WebBrowser browser)
        {
            FieldInfo field = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? null : field.GetValue(browser);
        }

        /// <summary>Turns the script error dialogs of the page off (Silent) or on.</summary>
        public static void ScriptErrorsSuppressed(WebBrowser browser, bool hide)
        {
            object ax = GetActiveXBrowser(browser);
            if (ax != null)
                ax.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, ax, new object[] { hide });
            else
                browser.Loaded += (s, e) => ScriptErrorsSuppressed(browser, hide);
        }
    }
}
