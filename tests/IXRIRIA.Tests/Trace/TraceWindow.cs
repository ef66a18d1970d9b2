using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IXRIRIA.Trace;
using Xunit;

namespace IXRIRIA.Tests.Trace
{
    /// <summary>
    /// The trace tests share the configuration file beside the program and the machine's trace pipe,
    /// which every other test's PipeTrace writes to: they run one at a time, with no other test.
    /// </summary>
    [CollectionDefinition("Trace", DisableParallelization = true)]
    public class TraceCollection
    {
    }

    /// <summary>
    /// The tool's main window as the program opens it after the login dialog, with its saved
    /// configuration (PeldeVia.dat beside the program) removed first, and ways to use it: its
    /// controls by name, menu clicks, and the answers to the dialogs they open.
    /// </summary>
    public sealed class TraceWindow : IDisposable
    {
        public readonly frmMain Main;

        public TraceWindow(string chkServer = null)
        {
            File.Delete(new ConfigHelper().GetConfigPath());
            frmMain.ChkServerVal = chkServer;
            Main = new frmMain();
            Main.Show();
            Application.DoEvents();
        }

        public T Get<T>(string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main);
        }

        public ListViewNF List { get { return Get<ListViewNF>("lstvOutput"); } }

        public void Click(string menu)
        {
            ToolStripItem item = Get<ToolStripItem>(menu);
            item.PerformClick();
            Application.DoEvents();
        }

        /// <summary>Clicks a menu of the main menu bar by its text.</summary>
        public void ClickText(string text)
        {
            Get<MenuStrip>("mnuMain").Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
        }

        public object Call(string method, params object[] args)
        {
            return typeof(frmMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Main, args);
        }

        /// <summary>Pumps the window's messages until the condition holds (at most the given seconds).</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>
        /// Answers the next modal dialog once it shows: a file dialog gets the file name and its
        /// Open/Save button, any other dialog is handed to the given action. Mono's file dialog starts
        /// in the desktop folder and refuses every name while that folder is missing.
        /// </summary>
        public static void Answer(string fileName, Action<Form> other = null)
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null) return;
                timer.Stop();
                dialog.BeginInvoke(new MethodInvoker(delegate
                {
                    if (other != null)
                    {
                        other(dialog);
                        return;
                    }
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                    dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                }));
            };
            timer.Start();
        }

        public void Dispose()
        {
            Main.Dispose();
            File.Delete(new ConfigHelper().GetConfigPath());
        }
    }
}
