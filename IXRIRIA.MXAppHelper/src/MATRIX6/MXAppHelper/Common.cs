/*
 * Holds the module name that Program passes to each trace log call.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace IXRIRIA.MATRIX6.MXAppHelper
{
    public class Common
    {
        public const string ModuleName = "MXAppHelper";
    }
}
