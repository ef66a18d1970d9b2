/*
 * Switches the current thread's formatting culture to en-US for the span of a using block, and
 * restores the previous culture on Dispose, which must run on the same thread.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Threading;
using System.Globalization;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    class UILanguageHelper : IDisposable
    {
        private CultureInfo _currentCulture = null;
        public UILanguageHelper()
        {
            _currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture
                            = new CultureInfo("en-US");
        }
        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _currentCulture;
        }
    }
}
