using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.ZENRELIO.Core;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using QueryBuilderControl;
using Xunit;

namespace IXRIRIA.Tests.QueryBuilder
{
    /// <summary>The query builder window as a host opens it on the server stand-in's SALES connection, and the parts of it a user works with.</summary>
    static class Builder
    {
        public static MainForm Show(MatrixServerFixture server, enSchemaMethod method, string user = "admin")
        {
            ConnectionSetting.SchemaServiceType = method;
            MainForm form = new MainForm();
            form.ConnectionSetting = new ConnectionSetting { DBMSCODE = "SALES", DBMSSID = server.SalesDatabase, DBMSNAME = "SALES", DBType = enDBType.DBMaria };
            form.ConnectionSetting.RepositoryProperty.ServerURL = server.ServerURL;
            form.ConnectionSetting.RepositoryProperty.UserID = user;
            form.Show();
            return form;
        }

        /// <summary>Runs the window's messages until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>The builder inside the window.</summary>
        public static UIMain Main(MainForm form)
        {
            return Get<UIMain>(form, "FMain");
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        public static TreeView Tree(MainForm form)
        {
            return Get<TreeView>(Builder.Main(form), "treeSchemaView");
        }

        public static SchemaNode Node(TreeNodeCollection nodes, string text)
        {
            return nodes.Cast<SchemaNode>().FirstOrDefault(n => n.Text == text);
        }

        /// <summary>Clicks a node as the mouse does, and waits until its children are loaded.</summary>
        public static SchemaNode Click(TreeView tree, SchemaNode node)
        {
            Raise(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
            WaitFor(() => node.Refreshed);
            return node;
        }

        /// <summary>Double-clicks a node as the mouse does (at its middle).</summary>
        public static void DoubleClick(TreeView tree, SchemaNode node)
        {
            tree.SelectedNode = node;
            System.Drawing.Rectangle bounds = node.Bounds;
            Raise(tree, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2, 0));
        }

        /// <summary>Types the path into the next file dialog's name box and clicks its Save/Open button, as a user does.</summary>
        public static void AnswerFileDialog(string path)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => !(f is MainForm));
                if (dialog == null) return;
                timer.Stop();
                Control[] controls = All(dialog).ToArray();
                controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
            timer.Start();
        }

        public static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>The schema tree down to the table of the SALES database.</summary>
        public static SchemaNode Table(MainForm form, MatrixServerFixture server, string table)
        {
            TreeView tree = Tree(form);
            WaitFor(() => tree.Nodes.Count > 0 && Node(tree.Nodes[0].Nodes, server.SalesDatabase) != null);
            SchemaNode tables = Click(tree, Node(Node(tree.Nodes[0].Nodes, server.SalesDatabase).Nodes, "Tables"));
            return Node(tables.Nodes, table);
        }

        /// <summary>Double-clicks the table in the schema tree, which loads its columns and adds it to the diagram.</summary>
        public static TableInfo AddTable(MainForm form, MatrixServerFixture server, string name)
        {
            DoubleClick(Tree(form), Table(form, server, name));
            DiagramControl diagram = Get<DiagramControl>(Builder.Main(form), "mDiagramControl");
            WaitFor(() => diagram.Document.Tables.Count == 1);
            return diagram.Document.Tables[0];
        }

        /// <summary>Ticks the field's box in the diagram.</summary>
        public static void Check(TableInfo table, string field)
        {
            table.Fields.First(f => f.Name == field).Shape.Checked = true;
        }

        public static string SQL(MainForm form)
        {
            object view = Get<object>(Builder.Main(form), "FQueryPreview");
            return (string)view.GetType().GetProperty("SQL").GetValue(view);
        }
    }
}
