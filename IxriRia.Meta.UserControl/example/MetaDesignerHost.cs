// Example host of the metadata designer's controls, doing what the designer program (not in the repository)
// does: logs in through SSO with its command line, then shows the schema explorer of one connection, the query
// diagram of a new document and the document's meta-field explorer with the property panel. Built and run as
// the README says:
//   MetaDesignerHost.exe -s <server URL, e.g. http://127.0.0.1:7070/matrix/servlet/Webquery.maf> -u <user> <connection code>
using System;
using System.Data;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Doc;
using IxriRia.Meta.UserControl;
using QueryBuilder.Diagram.Core;

static class MetaDesignerHost
{
    [STAThread]
    static void Main(string[] args)
    {
        BaseGlobal global = BaseGlobal.getInstance("en");
        global.initCore();
        if (!new SSO(global).Login(args)) return;

        string code = args[args.Length - 1];
        DataRow row = global.ConnectionList.Select("DBMS_CODE = '" + code.Replace("'", "''") + "'")[0];
        ConnectionInfo connection = new ConnectionInfo(code, Convert.ToString(row["DBMS_ALIAS_NAME"]), "", Convert.ToString(row["DBMS_SID"]));

        // The diagram reads a new table's fields through the connection's loader before it draws the table.
        DiagramControl diagram = new DiagramControl { Dock = DockStyle.Fill, Version = "3.1" };
        diagram.DataLoader = ((DataLoaderItem)global.DataLoaderCollection[code]).DataLoader;
        Document document = new Document(global) { DiagramControl = diagram, ConnectionInfo = connection, FieldDocument = new MetaFieldDocument() };
        PropertieExplorer properties = new PropertieExplorer { Dock = DockStyle.Fill };
        MatrixSchemaExplorer schemas = new MatrixSchemaExplorer(global) { Dock = DockStyle.Fill, CurrentDiagramControl = diagram, PropertieExplorer = properties };
        MatrixMetaFieldExplorer fields = new MatrixMetaFieldExplorer(global)
        {
            Dock = DockStyle.Fill, CurrentDiagramControl = diagram, Document = document,
            MetaFieldDocument = document.FieldDocument, ConnectionInfo = connection, PropertieExplorer = properties
        };

        Form form = new Form { Text = "Meta designer - " + connection.Name, Width = 1200, Height = 760 };
        SplitContainer left = new SplitContainer { Dock = DockStyle.Fill };
        SplitContainer right = new SplitContainer { Dock = DockStyle.Fill };
        SplitContainer side = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
        left.Panel1.Controls.Add(schemas);
        left.Panel2.Controls.Add(right);
        right.Panel1.Controls.Add(diagram);
        right.Panel2.Controls.Add(side);
        side.Panel1.Controls.Add(fields);
        side.Panel2.Controls.Add(properties);
        form.Controls.Add(left);
        form.Shown += (s, e) =>
        {
            left.SplitterDistance = 300;
            right.SplitterDistance = right.Width - 340;
            side.SplitterDistance = side.Height / 2;
            schemas.ConnectionInfo = connection;
        };
        Application.Run(form);
    }
}
