using System.Windows;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// A container the portal skin (the skin XML of the server) is applied to: its layout from XML, its content, and
    /// one property of a named control.
    /// </summary>
    public interface ISkinSupport
    {
        void LoadXml(string xml);
        void SetContent(DependencyObject control);
        void SetSkinControlProperty(DependencyObject depObj, string controlID, string name, object value);
    }
}
