// Host example of the MATRIX4 Excel add-in (007): does Excel's part (the stand-in Excel application of stubs/Excel)
// and the add-in framework's (stubs/AddinExpress): creates the module as Excel creates a COM add-in, connects it,
// opens a workbook, calls the host API the MATRIX4 viewer calls and clicks the repurposed pivot field list button.
// The module's log lines go to the console. Under Mono the window jobs stop at their first Win32 call.
using System;
using System.Diagnostics;
using Extensibility;
using IXRIRIA.MATRIX4.ExcelModule;
using Excel = Microsoft.Office.Interop.Excel;

class MATRIX4Host
{
    static void Main()
    {
        Trace.Listeners.Add(new ConsoleTraceListener());
        var app = new Excel.Application();
        var module = new AddinModule();
        Array custom = new object[0];
        module.OnConnection(app, ext_ConnectMode.ext_cm_Startup, null, ref custom);
        module.OnStartupComplete(ref custom);
        Console.WriteLine("ribbon: " + module.RibbonXml);

        Excel.Workbook wb = app.Workbooks.Add();
        Console.WriteLine("workbook: " + wb.Name);
        module.SetPrintPreview(true);
        Console.WriteLine("IsPrintPreview: " + module.IsPrintPreview);

        module.AttachAppWindow(app.Hwnd);
        Console.WriteLine("pivot field list clicked: " + module.ClickRibbonControl("PivotFieldListShowHide", true));
        try
        {
            Console.WriteLine("IsShowPivotFieldList: " + module.IsShowPivotFieldList);
        }
        catch (Exception ex)
        {
            Console.WriteLine("IsShowPivotFieldList stops: " + ex.GetType().Name);
        }

        module.OnBeginShutdown(ref custom);
        module.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        Console.WriteLine("disconnected");
    }
}
