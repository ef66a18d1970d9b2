// Stand-in for the SHDocVw interop (host: Internet Explorer): the new-window events the portal (031) hooks. Under
// Mono the WebBrowser control hands out no ActiveX instance, so nothing raises them there.
using System.Runtime.InteropServices;

namespace SHDocVw
{
    public delegate void DWebBrowserEvents_NewWindowEventHandler(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Processed);

    public delegate void DWebBrowserEvents2_NewWindow2EventHandler(ref object ppDisp, ref bool Cancel);

    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface WebBrowser : IWebBrowser2
    {
        event DWebBrowserEvents2_NewWindow2EventHandler NewWindow2;
    }
}
