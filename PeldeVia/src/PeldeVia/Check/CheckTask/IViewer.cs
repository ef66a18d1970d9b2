/*
 * Runs a check step by opening a modal in-app browser (frmBrowser) on a start page chosen by
 * Module, and turns the browser's events into a pass/fail result and message on the shared
 * CheckEventArgs. The constructor copies the template item's descriptors and binds to the
 * controller's CheckArg. It may then replace Module according to CheckStep, and creates a
 * BrowserBroker that carries that Module. Check() goes through OpenMTXViewer, which blocks on
 * ShowDialog, then disposes the form and raises check-complete. Recover() starts an external
 * updater executable through ShellExecute, with a download URL built from baseUrl and a fixed
 * argument list.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.Trace;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PeldeVia.Check.Model;
using PeldeVia.UI;


namespace PeldeVia.Check.CheckTask
{
    /// <summary>
    /// Check Item Class
    /// </summary>
    /// <remarks>
    ///  1. 검사(Check())
    ///  2. 복구(Recover())
    /// </remarks>
    public class IViewer : CheckPlugInBase
    {
        #region Properity Member
        /// <summary>
        /// Taken from the controller's CheckArg, so the Message and Command written here are what
        /// RaiseCheckComplete reports to the controller.
        /// </summary>
        public CheckEventArgs CheckEventArgs { get; set; }
        public CheckController CheckController { get; set; }
        /// <summary>
        /// Starts as the item's Module and may be replaced by the CheckStep switch in the
        /// constructor; the broker receives the final value.
        /// </summary>
        public IXRIRIA.Trace.enModuleType Module { get; set; }
        #endregion

        #region Member 2
        #region NewBrowser
        /// <summary>
        /// Window title passed to frmBrowser; only the belveLia and iServer cases of OpenMTXViewer
        /// assign it.
        /// </summary>
        private string title = null;
        public string reportCode { get; set; }
        /// <summary>
        /// Server root used both for the browser and for the download URL in Recover; nothing in
        /// this class assigns it, so it must be set from outside before Check or Recover runs.
        /// </summary>
        public string baseUrl { get; set; }
        public string startUrl { get; set; }

        /// <summary>
        /// Created once in InitializeIViewer and handed to every frmBrowser this item opens; its
        /// Module also decides whether the form is made TopMost.
        /// </summary>
        public BrowserBroker broker { get; set; }
        public frmBrowser br { get; set; }
        #endregion

        /// <summary>
        /// URL Open
        /// 
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="lpOperation"></param>
        /// <param name="lpFile"></param>
        /// <param name="lpParameters"></param>
        /// <param name="lpDirectory"></param>
        /// <param name="nShowCmd"></param>
        /// <returns></returns>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd); 
        #endregion
        #region Construct

        /// <summary>
        /// Copies the template item's descriptors and binds to the controller's shared CheckArg
        /// before any check runs.
        /// </summary>
        public IViewer(CheckPlugInBase item, CheckController control)
        {
            #region Member 1
            this.Category = item.Category;
            this.IsRecoverable = item.IsRecoverable;
            this.Code = item.Code;
            this.Name = item.Name;
            this.Description = item.Description;
            this.CheckStep = item.CheckStep;
            this.Module = item.Module;

            this.CheckController = control;
            this.CheckEventArgs = this.CheckController.CheckArg;
            #endregion

            #region Member 2
            // CheckStep overrides the copied Module: chkiCNVBrowser forces iCANVAS and
            // chkiMtxBrowser forces belveLia; any other step keeps the item's Module.
            switch (this.CheckStep)
            {
                case IXRIRIA.Trace.enCheckStep.chkiCNVBrowser:
                    Module = IXRIRIA.Trace.enModuleType.iCANVAS;
                    break;
                case IXRIRIA.Trace.enCheckStep.chkiMtxBrowser:
                    Module = IXRIRIA.Trace.enModuleType.belveLia;
                    break;
            }
            #endregion
            // Must come after the switch: run earlier, the broker would receive the Module copied
            // from the item instead of the overridden one.
            InitializeIViewer();
        }
        private void InitializeIViewer()
        {
            broker = new BrowserBroker();
            // Module is an enum, so this copies the value; a later change to this.Module does not
            // reach broker.Module unless it is assigned again.
            broker.Module = Module;
            
        }
        #endregion
        #region Method
        /// <summary>
        /// 검사
        /// </summary>
        public override void Check()
        {
            bool result = false;
            CheckEventArgs args = this.CheckEventArgs;
            // Blocks until the browser dialog closes; the outcome arrives through the browser
            // event handlers writing into CheckEventArgs, not through a return value.
            OpenMTXViewer();
        }

        /// <summary>
        /// 복구
        /// </summary>
        public override void Recover()
        {
            string run = "";
            string arg = "";
            string url = "";
            string path = "";
            int popup = 0;
            string installer = PeldeVia.UI.frmMainBrowser.localPath;
            // Falls back to "ko" when the main form has no language code, so the updater always
            // receives a language argument.
            string lang = !String.IsNullOrEmpty(frmMainBrowser.langCode) ? frmMainBrowser.langCode : "ko";
            string xml = "";
            try
            {
                // RUN - double quotation for file path
                if(frmMainBrowser.InternalCheckIsWow64())
                    xml = "MTXSilverlightSetup_x64.xml";
                else
                    xml = "MTXSilverlightSetup.xml";
                // Plain concatenation: the value is baseUrl followed by "/servlet/Download.maf",
                // and a null baseUrl leaves only the suffix.
                url = baseUrl + "/servlet/Download.maf";
                // Quotes the full executable path so ShellExecute treats a localPath that contains
                // spaces as one file name.
                run = string.Format("\"{0}\\BIUpdate.exe\"", installer);
                path = "binary/belveLia/";
                popup = 1;
                // Eight space-separated values in fixed order: url, path, xml file, a 0, the
                // quoted label, the popup flag, the language and the main window handle. Only the
                // label is quoted, so a space inside any other value would split it into extra
                // arguments.
                arg = string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", url, path, xml, 0, "\"silverlight Update\"", popup, lang, this.CheckController.MainHandle);

                // The Win32 ShellExecute reports success with a value greater than 32; any
                // exception thrown while building or launching the command is swallowed by the
                // empty catch.
                int result = ShellExecute(IntPtr.Zero, "open", run, arg, "", ShowCommands.SW_SHOW);
            }
            catch
            {
            }
            finally
            {
             
            }
        }


        #region 솔루션 연동
        /// <summary>
        /// Picks the start page and title by Module. For iCANVAS, or any module other than belveLia
        /// and iServer, startUrl and title stay as they were, null on first use.
        /// </summary>
        private void OpenMTXViewer()
        {
            switch (Module)
            {
                case enModuleType.belveLia:
                    // Only the belveLia case sets the broker Code; for iServer the broker keeps
                    // whatever Code it already had.
                    broker.Code = "belveLiaOnCreated";
                    title = LanguageManager.TITLE_BROWSER_01;
                    startUrl = string.Format("extention/icheck/belveLiaCheck.jsp?userID={0}", "matrix"); // userid 추가. 7.3 need
                    break;
                case enModuleType.iServer:
                    title = "MATRIX Server";
                    reportCode = "REPF4ED0EDF058048F4AAC4C2A4C44F9ED5";
                    // startUrl embeds reportCode, so the report opened for iServer is fixed by the
                    // constant on the line above.
                    startUrl = string.Format("portal/detourView.jsp?md=WD&id={0}&mode=view", reportCode);
                    break;
            }

            // A new form is built on each call and stored in br, so the handlers below attach to
            // this instance only.
            br = new frmBrowser(baseUrl, "matrix", startUrl, title, broker, false);
            // Tests broker.Module, which equals Module as copied in InitializeIViewer.
            if (broker.Module == enModuleType.iCANVAS)
            {
                br.TopMost = true;
            }

            // Both handlers write into the same CheckEventArgs; the close handler only fills in a
            // failure when Message is still empty.
            br.OnBrowerClosed += new EventHandler<CommandArgs>(br_OnBrowerClosed);
            br.OnCommandCompleted += new EventHandler<CommandArgs>(br_OnCommandCompleted);

            br.Navigate();

            try
            {
                // Modal: this thread waits here until the form closes, either by the user or by
                // br_OnCommandCompleted.
                br.ShowDialog();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs even if ShowDialog throws, so the form is released and check-complete is
                // raised once per call.
                br.Close();
                br.Dispose();

                CheckEventArgs.Command = enChkCommand.cmdCheckComplete;
                RaiseCheckComplete(this, CheckEventArgs);
            }
        }
        #endregion

        #region 이벤트처리
        /// <summary>
        /// Stores e.Result as CheckResult and writes a success or failure message naming e.Module's
        /// description. On failure it also appends error details, adds the error code when it is
        /// non-empty, and copies e.ErrorCode to ErrorCode.
        /// </summary>
        private void setFailMessage(CommandArgs e)
        {
            this.CheckResult = e.Result;

            switch (this.CheckResult)
            {
                case true:
                    // 솔루션 실행 및 세션이 확인되었습니다.
                    CheckEventArgs.Message = String.Format(LanguageManager.MSG_VIEWER_01_01, ResourceHelper.GetModuleDescription(e.Module));
                    break;
                case false:
                    // 솔루션을 실행할 수 없습니다.
                    CheckEventArgs.Message = String.Format(LanguageManager.MSG_VIEWER_01_02, ResourceHelper.GetModuleDescription(e.Module));
                    CheckEventArgs.Message += string.Format("\n\n{0}", "Error Details : ");
                    CheckEventArgs.Message += "\n";
                    CheckEventArgs.Message += String.Format(LanguageManager.MSG_VIEWER_01_03, "i-CANVAS");
                    if (!String.IsNullOrEmpty(e.ErrorCode))
                        CheckEventArgs.Message += String.Format("\n\nMATRX ErrorCode: {0}", e.ErrorCode);
                    this.ErrorCode = e.ErrorCode;
                    break;
            }

        }
        /// <summary>
        /// Closing the sender ends the modal ShowDialog in OpenMTXViewer; setFailMessage then
        /// records the command's result.
        /// </summary>
        void br_OnCommandCompleted(object sender, CommandArgs e)
        {
            ((frmBrowser)sender).Close();

            setFailMessage(e);
        }
        void br_OnBrowerClosed(object sender, CommandArgs e)
        {
            // Records a failure only when Message is still empty and the close reports no success;
            // in every other case the viewer is simply closed.
            if (String.IsNullOrEmpty(CheckEventArgs.Message) && !e.Result)
            {
                setFailMessage(e);
            }
            else
            {
                //그냥 뷰어 닫기
            }
        }
        #endregion
        #endregion
    }
}
