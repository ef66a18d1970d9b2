using System;
using System.IO;
using System.Windows.Forms;
using IXRIRIA.Trace;
using PeldeVia.Check;
using PeldeVia.Check.Model;

namespace PeldeVia.UI
{
    /// <summary>
    /// The "Log Tracer" mode ("Y [server lang]"): the server's check page in a browser. The page
    /// talks to the checks through BrowserBroker: on load the check run starts, Recover runs the
    /// recovery of one check step, Save writes the result XML, ThisClose closes the window.
    /// </summary>
    public class frmMainBrowser : Form
    {
        public static string baseUrl;
        public static string localPath;
        public static string langCode;

        private WebBrowser browser = new WebBrowser();
        private BrowserBroker broker = new BrowserBroker();
        private CheckController controller;

        public frmMainBrowser(string[] args)
        {
            ResourceHelper.LoadDocument(langCode);
            ConfigHelper config = new ConfigHelper();
            config.Read();
            baseUrl = (1 < args.Length && !string.IsNullOrEmpty(args[1]) ? args[1] : config.ServerPath).TrimEnd('/');
            localPath = FileUtil.AssemblyDirectory;

            this.Text = "Log Tracer";
            this.ClientSize = new System.Drawing.Size(1024, 700);
            browser.Dock = DockStyle.Fill;
            browser.ObjectForScripting = broker;
            this.Controls.Add(browser);
            broker.OnCommand += new BrowserBroker.OnCommandDel(broker_OnCommand);
            this.Load += delegate(object sender, EventArgs e) {
                browser.Navigate(string.Format("{0}/extention/icheck/belveLiaCheck.jsp?userID={1}", baseUrl, "matrix"));
            };
        }

        /// <summary>True for a 32-bit process on 64-bit Windows.</summary>
        public static bool InternalCheckIsWow64()
        {
            return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
        }

        void broker_OnCommand(CommandArgs args)
        {
            switch (args.Command)
            {
                case enChkCommand.cmdLoadComplete:
                    controller = new CheckController(baseUrl, this.Handle);
                    controller.mainBrowser = this;
                    controller.Mode = enTraceMode.Check;
                    controller.OnStatusChange += new EventHandler<CheckEventArgs>(controller_OnStatusChange);
                    controller.CheckStart();
                    break;
                case enChkCommand.cmdRecover:
                    if (controller != null)
                    {
                        CheckPlugInBase item = controller.GetItemFromCheckStep(controller.ModuleCheckList, args.CheckStep);
                        if (item != null) item.Recover();
                    }
                    break;
                case enChkCommand.cmdSave:
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.Filter = "xml files (*.xml)|*.xml";
                    if (!string.IsNullOrEmpty(CheckController.resultXML) && dlg.ShowDialog(this) == DialogResult.OK)
                        File.WriteAllText(dlg.FileName, CheckController.resultXML);
                    break;
                case enChkCommand.cmdClose:
                    this.Close();
                    break;
            }
        }

        /// <summary>Hands each check report to the page's OnStatusChange function.</summary>
        void controller_OnStatusChange(object sender, CheckEventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(delegate() {
                if (browser.Document != null)
                    browser.Document.InvokeScript("OnStatusChange", new object[] { e.Module, e.Title, e.Message, e.Command.ToString() });
            }));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (controller != null) controller.Stop();
            base.OnFormClosed(e);
        }
    }
}
