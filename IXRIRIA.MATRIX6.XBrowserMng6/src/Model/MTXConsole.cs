/*
 * Writes each message to the MTXTrace log as an INFO entry under the XBrowserMng6 source.
 */
using System.Windows;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.UI;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    public class MTXConsole
    {
        public void log(string message)
        {
            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.INFO, message);
        }
    }
}
