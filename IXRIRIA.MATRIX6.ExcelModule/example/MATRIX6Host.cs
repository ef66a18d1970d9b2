// Host example of the MATRIX6 Excel add-in (011): does Excel's part (the stand-in Excel application of stubs/Excel)
// and the add-in framework's (stubs/AddinExpress). Started as Excel is when automated ("/automation -Embedding" on
// the command line), it creates the module as the framework does, connects it, takes the designer's property
// (server URL and user from the command line), opens a workbook and clicks ribbon buttons. The module's log lines
// go to the console. Under Mono the WPF windows stop at their first WPF type.
using System;
using System.Diagnostics;
using Extensibility;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule;
using Excel = Microsoft.Office.Interop.Excel;

class MATRIX6Host
{
    static void Main(string[] args)
    {
        Trace.Listeners.Add(new ConsoleTraceListener());
        var app = new Excel.Application();
        AddinModule module;
        try
        {
            module = CreateModule();
        }
        catch (TypeLoadException ex)
        {
            // The module's fields include its WPF windows (the dataset manager): without WPF it stops here.
            Console.WriteLine("AddinModule stops: " + ex.Message);
            return;
        }
        Array custom = new object[0];
        module.OnConnection(app, ext_ConnectMode.ext_cm_Startup, null, ref custom);
        module.OnStartupComplete(ref custom);
        Console.WriteLine("ribbon: " + module.RibbonXml);

        var property = module.Property;
        property.ServerURL = args[2];
        property.UserCode = args[3];
        module.SetProperty(property);

        Excel.Workbook wb = app.Workbooks.Add();
        Console.WriteLine("workbook: " + wb.Name);
        foreach (string id in new[] { "idDataRefresh", "idNew", "idDatasetManager" })
        {
            Console.WriteLine(id + " clicked: " + module.ClickRibbonControl(id));
            module.ProcessMessages();
        }

        module.OnBeginShutdown(ref custom);
        module.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        Console.WriteLine("disconnected");
    }

    /// <summary>As the framework creates the module (COM activation of its ProgID).</summary>
    static AddinModule CreateModule()
    {
        return new AddinModule();
    }
}
