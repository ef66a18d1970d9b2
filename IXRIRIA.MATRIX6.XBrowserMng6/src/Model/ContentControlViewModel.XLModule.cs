using IXRIRIA.MATRIX6.DesignerModule.Helper;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    /// <summary>The fields of the view model that its other part uses: the Excel module of the tab.</summary>
    public partial class ContentControlViewModel
    {
        private XLModuleHelper _xlModule;
    }
}
