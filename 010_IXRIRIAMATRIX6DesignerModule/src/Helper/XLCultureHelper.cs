using System.Globalization;
using System.Threading;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// Excel's automation calls fail or parse numbers and dates wrongly when the calling thread's
    /// culture differs from Excel's; the calls are made under en-US, as Excel expects.
    /// </summary>
    public static class XLCultureHelper
    {
        public static void SetXLCulture()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }
    }
}
