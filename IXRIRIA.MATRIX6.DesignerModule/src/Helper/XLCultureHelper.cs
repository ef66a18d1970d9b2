using System;
using System.Globalization;
using System.Threading;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// Excel's automation calls fail or parse numbers and dates wrongly when the calling thread's
    /// culture differs from Excel's; the calls are made under en-US, as Excel expects, and
    /// RestoreCulture gives the thread back the culture it had before SetXLCulture.
    /// </summary>
    public static class XLCultureHelper
    {
        [ThreadStatic]
        private static CultureInfo _savedCulture;

        public static void SetXLCulture()
        {
            if (_savedCulture == null) _savedCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        /// <summary>Puts back the culture SetXLCulture replaced (nothing when it was not called).</summary>
        public static void RestoreCulture()
        {
            if (_savedCulture == null) return;
            Thread.CurrentThread.CurrentCulture = _savedCulture;
            _savedCulture = null;
        }
    }
}
