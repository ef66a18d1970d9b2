using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IXRIRIA.Tests.MatrixServer;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    /// <summary>
    /// The designer's state as its program sets it up: a repository with the SALES connection, the user in the meta
    /// managers' group, logged in through SSO; and the helpers that drive the controls as the user would.
    /// </summary>
    static class MetaUI
    {
        public const string Repository = @"
            DELETE FROM MTX_SERVER; DELETE FROM MTX_GROUP; DELETE FROM MTX_GROUP_LINK; DELETE FROM MTX_AUTHORITY; DELETE FROM MTX_ORG;
            INSERT INTO MTX_SERVER (SERVER_CODE, SERVER_NAME, SERVER_IPADDR) VALUES ('SV1', 'Sales server', '127.0.0.1');
            UPDATE MTX_DBMS SET SERVER_CODE = 'SV1', DBMS_ALIAS_NAME = DBMS_CODE;
            INSERT INTO MTX_GROUP (GROUP_CODE, GROUP_NAME) VALUES ('6', 'Meta managers');
            INSERT INTO MTX_GROUP_LINK (GROUP_CODE, USER_CODE) VALUES ('6', 'admin');
            INSERT INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO) VALUES ('admin', 'SALES', 'U0', 'D0', 3);
            INSERT INTO MTX_ORG (ORG_CODE, ORG_NAME, PARENT_ORG_CODE) VALUES ('DEFAULT', 'Company', ''), ('D1', 'Sales team', 'DEFAULT');
            UPDATE MTX_USER SET ORG_CODE = 'D1', LOCK_FLAG = 'N';";

        public static BaseGlobal Login(MatrixServerFixture server)
        {
            BaseGlobal global = BaseGlobal.getInstance("en");
            global.initCore();
            Assert.True(new SSO(global).Login(new[] { "-s", server.ServerURL, "-u", "admin" }), global.CoreConnection.GetLastError().ErrorMessage);
            return global;
        }

        public static Form Show(params Control[] controls)
        {
            Form form = new Form { ClientSize = new Size(900, 600) };
            foreach (Control c in controls) { c.Dock = DockStyle.Left; c.Width = 400; form.Controls.Add(c); }
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Pumps the message loop (the server's replies arrive on it) until the condition holds.</summary>
        public static void Until(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(unexpectedMessage == null, "message box: " + unexpectedMessage);
                Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out waiting for " + what);
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        static string unexpectedMessage;
        static readonly List<Timer> dialogs = new List<Timer>();

        /// <summary>
        /// Watches, until disposed, for a message box that no step expects (an error a control reports): the watch
        /// closes it and the dialogs under it and keeps its text, which the next wait fails with, so a test ends
        /// instead of waiting on it. Disposing it also drops the dialog answers still waiting.
        /// </summary>
        public static IDisposable WatchMessageBoxes()
        {
            unexpectedMessage = null;
            Timer watch = new Timer { Interval = 200 };
            watch.Tick += (sender, e) =>
            {
                Form box = dialogs.Count > 0 ? null : Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                unexpectedMessage = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                foreach (Form modal in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    modal.DialogResult = DialogResult.Cancel;
            };
            watch.Disposed += (sender, e) =>
            {
                foreach (Timer timer in dialogs) timer.Dispose();
                dialogs.Clear();
                unexpectedMessage = null;
            };
            watch.Start();
            return watch;
        }

        /// <summary>Answers the next modal window of type T (that the filter accepts) as the user would, once it shows.</summary>
        public static void OnDialog<T>(Action<T> answer, Func<T, bool> filter = null) where T : Form
        {
            Timer timer = new Timer { Interval = 100 };
            dialogs.Add(timer);
            timer.Tick += (sender, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (filter == null || filter(f)));
                if (dialog == null) return;
                timer.Dispose();
                dialogs.Remove(timer);
                try
                {
                    answer(dialog);
                }
                catch (Exception x)
                {
                    unexpectedMessage = "answering " + typeof(T).Name + ": " + (x.InnerException ?? x);
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        public static TreeListNode Node(TreeListNodes nodes, string name)
        {
            return nodes.FirstOrDefault(n => Convert.ToString(n.GetValue("Name")) == name);
        }

        /// <summary>A mouse event on a node's row, raised by the tree as a click there would.</summary>
        public static void Mouse(TreeList tree, TreeListNode node, string onEvent, MouseButtons button, int clicks)
        {
            TreeNode view = (TreeNode)typeof(TreeListNode).GetProperty("View", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(node);
            Rectangle bounds = view.Bounds;
            MouseEventArgs e = new MouseEventArgs(button, clicks, bounds.X + 2, bounds.Y + bounds.Height / 2, 0);
            typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { e });
        }
    }
}
