// Stand-in for the SHDocVw interop (host: Internet Explorer, reached through COM): the members the code calls.
using System;
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebBrowser2
    {
        void Navigate2([In] ref object URL, [In] ref object Flags, [In] ref object TargetFrameName, [In] ref object PostData, [In] ref object Headers);
        int ToolBar { get; set; }
        bool StatusBar { get; set; }
        bool MenuBar { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        bool Visible { get; set; }
        int HWND { get; }
    }

    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), CoClass(typeof(InternetExplorerClass))]
    public interface InternetExplorer : IWebBrowser2
    {
    }

    [ComImport, Guid("0002DF01-0000-0000-C000-000000000046"), ClassInterface(ClassInterfaceType.None)]
    public class InternetExplorerClass
    {
    }

    [ComImport, Guid("EAB22AC1-30C1-11CF-A7EB-0000C05BAE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface WebBrowser_V1
    {
        void Navigate(string URL, [In, Optional] ref object Flags, [In, Optional] ref object TargetFrameName, [In, Optional] ref object PostData, [In, Optional] ref object Headers);
        event DWebBrowserEvents_NewWindowEventHandler NewWindow;
    }
}
