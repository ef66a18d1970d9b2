// Example host of the report editor: does what the web designer page does with the COM class ReportEditorHost
// (ProgID MatrixReportEditor.Host), creating it directly as COM activation would. It writes a client and a
// server API catalogue into the server stand-in's file folder (served by its Download.maf under
// <base>/Common/ClientBin, so the log view finds <base>/servlet/DataSet.maf), hands the editor a report
// document with a button, a client script, a server script and a data source, shows it, and prints the
// document XML (getDocument) when the window closes. OnSaved reaches a page's script function through
// IDispatch; a managed callback has no such member, so under Mono the call ends there. Run as the README says:
//   ReportEditorHostExample.exe <server base, e.g. http://127.0.0.1:7070/matrix> <the server's --files folder> <user> <connection code>
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using iCanvasDesigner.Models.API;
using MatrixReportEditor;

public static class ReportEditorHostExample
{
    [STAThread]
    static void Main(string[] args)
    {
        ReportEditorHost host = Open(args[0], args[1], args[2], args[3]);
        host.attachEventListener("OnSaved", new SavedCallback());
        Application.Run(Application.OpenForms[0]);
        Console.WriteLine(host.getDocument());
    }

    /// <summary>The page's part: the host with its URLs and document, shown, with the API catalogues read.</summary>
    public static ReportEditorHost Open(string serverBase, string serverFiles, string user, string connectionCode)
    {
        string folder = Path.Combine(serverFiles, "Common", "ClientBin");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "ClientAPI.xml"), ClientAPI().SerializeXML());
        File.WriteAllText(Path.Combine(folder, "ServerAPI.xml"), ServerAPI().SerializeXML());
        string api = serverBase + "/Common/ClientBin/Download.maf?resourceno=Common/ClientBin/";

        ReportEditorHost host = new ReportEditorHost();
        host.setServiceURL(serverBase + "/servlet/Webquery.maf");
        host.setClientAPIUrl(api + "ClientAPI.xml");
        host.setServerAPIUrl(api + "ServerAPI.xml");
        host.setDocument(Document(user, connectionCode));
        host.Show();
        host.ReadAPIDocument();
        return host;
    }

    /// <summary>Stands for the page's script function, which the host calls through its default member (DISPID 0).</summary>
    [DefaultMember("Call")]
    public class SavedCallback
    {
        public static void Call(object host, string xml)
        {
            Console.WriteLine(xml);
        }
    }

    public static string Document(string user, string connectionCode)
    {
        return "<Document>"
            + "<Elements><Element Type=\"ButtonElement\" Name=\"btnSearch\" /></Elements>"
            + "<ClientScript><![CDATA[var Matrix_OnLoad = function(sender, args) {\n    btnSearch.Text = \"Search\";\n};\n]]></ClientScript>"
            + "<ServerScript><Script Key=\"BIZ1\" Name=\"SaveOrders\" Encrypted=\"False\"><![CDATA[var rows = Matrix.getParam(\"ROWS\");\n]]></Script></ServerScript>"
            + "<Options UserCode=\"" + user + "\" RepositoryDbType=\"15\"><Connection Key=\"" + connectionCode + "\" Name=\"" + connectionCode + "\" /></Options>"
            + "<DataSources><Data Id=\"DS1\" Name=\"Orders\" ConnectionCode=\"" + connectionCode + "\"><SQL><![CDATA[SELECT * FROM ORDERS WHERE ID > :min_id]]></SQL>"
            + "<Params><Param Name=\":min_id\" Value=\"0\" ParamType=\"Numeric\" /></Params><Columns /></Data></DataSources>"
            + "</Document>";
    }

    static Method Method(string name, string dataType, params string[] parameters)
    {
        var method = new Method { Name = name, DataType = dataType, Description = name, Params = new List<Param>() };
        foreach (string p in parameters) method.Params.Add(new Param { Name = p, DataType = "String" });
        return method;
    }

    static Event Event(string name, string targetType)
    {
        return new Event { Name = name, TargetType = targetType, Description = name, Params = new List<Param>() };
    }

    /// <summary>The client catalogue: the page object Matrix and the button control's class.</summary>
    public static APIDocument ClientAPI()
    {
        return new APIDocument
        {
            Enums = new List<Enumeration>(),
            Classes = new List<Class>
            {
                new Class { Name = "Matrix", Properties = new List<Propertie>(), Methods = new List<Method> { Method("getObject", "Object", "name"), Method("alert", "void", "message") },
                    Events = new List<Event> { Event("OnLoad", "Form"), Event("OnDataBind", "Form"), Event("Click", "Button") } },
                new Class { Name = "IxriRia.Silverlight.Viewer.ScriptButton", Properties = new List<Propertie> { new Propertie { Name = "Text", DataType = "String" }, new Propertie { Name = "Enabled", DataType = "Boolean" } },
                    Methods = new List<Method> { Method("Focus", "void") }, Events = new List<Event> { Event("Click", "Button") } },
            },
        };
    }

    /// <summary>The server catalogue: the server script's Matrix object.</summary>
    public static APIDocument ServerAPI()
    {
        return new APIDocument
        {
            Enums = new List<Enumeration>(),
            Classes = new List<Class>
            {
                new Class { Name = "Matrix", Properties = new List<Propertie>(), Events = new List<Event>(),
                    Methods = new List<Method> { Method("getParam", "String", "name"), Method("execute", "DataTable", "connectionCode", "sql") } },
            },
        };
    }
}
