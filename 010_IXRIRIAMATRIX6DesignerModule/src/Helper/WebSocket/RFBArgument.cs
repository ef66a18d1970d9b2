using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Shell;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    /// <summary>
    /// What a popup process is started with: the property, the menu item (Tag), its fixed
    /// parameters (Param6) and the portal window that owns it (Handle, 0 for none).
    /// </summary>
    public class RFBArgument
    {
        public MatrixProperty Property { get; set; }
        public object Tag { get; set; }
        public string Param6 { get; set; }
        public int Handle { get; set; }

        public static RFBArgument GetRFBArgument(ShellItem item)
        {
            return new RFBArgument { Tag = item, Param6 = "" };
        }
    }
}
