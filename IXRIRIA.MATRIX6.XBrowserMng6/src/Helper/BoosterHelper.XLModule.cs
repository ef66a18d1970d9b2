using IXRIRIA.MATRIX6.DesignerModule.Helper;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Helper
{
    public partial class BoosterHelper
    {
        /// <summary>The Excel module the booster creates ahead of the first report.</summary>
        private XLModuleHelper _xlModule;
    }
}
