/*
 * Builds a fixed list of client-environment checks, runs them one after another on a separate STA
 * thread, reports each step through OnStatusChange and finally writes every check's outcome as an
 * XML report. The constructor calls InitializeMatrixCommon, which describes the checks with
 * CreateChkItem and has CreateCheckInstance turn each description into the concrete check class
 * chosen by its Code. CheckStart copies ModuleCheckList into a queue and Process starts a thread
 * on ProcessWorkItem, which hooks the controller's handlers to each task and runs it through
 * SingleitemCheck. Completions reported by a task go through task_OnCheckComplete and
 * SendChecKMsg, which update the success and error counters and reuse one shared CheckEventArgs.
 * Once the queue is empty or a task throws, an end event is raised and Serialize's output is
 * stored. Dispose releases the Excel, VBA and viewer checks, and Stop disposes the controller and
 * aborts the thread.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Windows.Forms; 
using System.Management;

using IXRIRIA.Trace;
using IXRIRIA.MATRIX.MultiLanguagePack;
using PeldeVia;
using PeldeVia.Check.Model;
using PeldeVia.Check.CheckTask;
using PeldeVia.UI;

namespace PeldeVia.Check
{
    /// <summary>
    /// One instance holds one check run: the check list, queue, counters and the single CheckArg
    /// belong to the instance, while IsTestMode, resultXML and the cancel event are static and
    /// shared by every instance.
    /// </summary>
    public class CheckController : IDisposable
    {
        /// <summary>
        /// Holds the concrete check objects in run order. CreateCheckInstance replaces this list as
        /// a whole, so the empty list made in the constructor only lasts until
        /// InitializeMatrixCommon runs.
        /// </summary>
        private List<CheckPlugInBase> _moduleCheckList;
        public List<CheckPlugInBase> ModuleCheckList 
        { 
            get { return _moduleCheckList; }
            set { _moduleCheckList = value; }
        }

        public List<CheckPlugInBase> ModuleCheckCompleteList { get; set; }

        private string _serverUrl;
        private enModuleType _module;
        /// <summary>
        /// A non-generic queue filled by CheckStart and drained by the check thread, so each item
        /// is cast back to CheckPlugInBase when it is dequeued.
        /// </summary>
        private Queue checkqueue;
        /// <summary>
        /// These counters are raised only in SendChecKMsg. CheckStart does not reset them, so a
        /// second run on the same controller adds to the first run's counts unless they are cleared
        /// through the properties.
        /// </summary>
        protected int _cntSuccess = 0;
        protected int _cntError = 0;

        /// <summary>
        /// Read by InitializeMatrixCommon, which the constructor calls, so it has to be set before
        /// the controller is created for it to affect which checks are built.
        /// </summary>
        public static bool IsTestMode;

        /// <summary>
        /// Used only as a log target in Dispose and Stop; each log call first checks it for null.
        /// </summary>
        public frmMain main { get; set; }
        public frmMainBrowser mainBrowser { get; set; }
        /// <summary>
        /// Static, so the last report written by any controller is visible to every instance;
        /// ProcessWorkItem assigns it after each run finishes.
        /// </summary>
        public static string resultXML { get; set; }

        /// <summary>
        /// Raised from ProcessWorkItem's finally block on the check thread, and from SendChecKMsg
        /// and task_OnCheckStart whenever tasks report, so subscribers are called away from the
        /// thread that called CheckStart.
        /// </summary>
        public event EventHandler<CheckEventArgs> OnStatusChange;
        public Thread chkThread { get; set; }
        public enTraceMode Mode { get; set; }
        public enModuleType Module
        {
            get { return _module; }
            set { _module = value; }
        }

        public int CntSuccess
        {
            get { return _cntSuccess; }
            set { _cntSuccess = value; }
        }

        public int CntError
        {
            get { return _cntError; }
            set { _cntError = value; }
        }

        public IntPtr MainHandle { get; set; }
        /// <summary>
        /// One argument object is reused for every event of a run; SendChecKMsg clears its message,
        /// module and title after each result so one task's text does not carry over to the next.
        /// </summary>
        public CheckEventArgs CheckArg { get; set; }

        public string ServerURL
        {
            get { return _serverUrl; }
            set { _serverUrl = value; }
        }

        public string ChkSuccess = LanguageManager.COMMON_008;
        public string ChkError = LanguageManager.COMMON_009;

        /// <summary>
        /// Builds the check list at once, so ModuleCheckList is already filled with check objects
        /// when the constructor returns and CheckStart can be called straight away.
        /// </summary>
        public CheckController(string serverURL, IntPtr Mainhandle)
        {
            _moduleCheckList = new List<CheckPlugInBase>();
            CheckArg = new CheckEventArgs();
            _serverUrl = serverURL;
            this.MainHandle = Mainhandle;
            InitializeMatrixCommon();

        }

        /// <summary>
        /// Snapshots the current ModuleCheckList into a fresh queue, so changes to the list after
        /// this call do not affect the run. Step starts at 0 and SingleitemCheck adds one before
        /// each task, so the nine default checks are reported as steps 1 to 9.
        /// </summary>
        public void CheckStart()
        {
            CheckArg.Type = enTraceType.CHK.ToString();
            this.checkqueue = new Queue();
            foreach (CheckPlugInBase chk in ModuleCheckList)
            {
                this.checkqueue.Enqueue(chk);
            }
            CheckArg.Step = 0;
            Process();
        }

        /// <summary>
        /// Each call creates a new thread and overwrites chkThread, so Stop can only abort the most
        /// recent one.
        /// </summary>
        public void Process()
        {
            chkThread = new System.Threading.Thread(new System.Threading.ThreadStart(ProcessWorkItem));
            // The apartment state has to be set before Start; the thread runs as STA, the
            // single-threaded apartment model that COM automation and Windows Forms calls are used
            // with.
            chkThread.SetApartmentState(ApartmentState.STA);
            chkThread.Start();
        }

        [STAThread]
        private void ProcessWorkItem()
        {
            try
            {
                while (this.checkqueue.Count > 0)
                {
                    CheckPlugInBase task = (CheckPlugInBase)this.checkqueue.Dequeue();
                    // Handlers are attached on every dequeue; task_OnCheckComplete detaches the
                    // start and complete handlers again so they do not pile up when the same task
                    // objects are run a second time.
                    task.OnCheckStart += new CheckPlugInBase.OnCommandDel(task_OnCheckStart);
                    task.OnCheckComplete += new CheckPlugInBase.OnCommandDel(task_OnCheckComplete);
                    task.OnRecoverComplete += new CheckPlugInBase.OnCommandDel(task_OnRecoverComplete);
                    SingleitemCheck(task, CheckArg);
                    Delay(300);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The end of the run is reported as a bare CheckPlugInBase with category
                // CHECK_END, so subscribers can tell it apart from real checks by Category or
                // Module.
                CheckPlugInBase chkItem = new CheckPlugInBase();
                chkItem.Category = enCheckCategory.CHECK_END;
                CheckArg.item = chkItem;
                CheckArg.Module = enCheckCategory.CHECK_END.ToString();
                CheckArg.Type = enTraceType.CHK.ToString();
                CheckArg.Title = LanguageManager.TITLE_END_01;
                // Appends the summary to whatever Message already holds. The first argument is the
                // total of both counters and the second the success count; for example, 7
                // successes and 2 errors pass 9 and "7".
                CheckArg.Message += string.Format(LanguageManager.MSG_END_01_01, (CntError + CntSuccess), CntSuccess.ToString());
                OnStatusChange.Invoke(this, CheckArg);

                // The report is built after the end event has been raised, so handlers of that
                // event do not yet see this run's XML in resultXML or CheckArg.ResultXML.
                resultXML = this.Serialize();
                if (!string.IsNullOrEmpty(resultXML)) CheckArg.ResultXML = resultXML;
            }
        }

        /// <summary>
        /// Prepares the shared argument for one task and then runs it. CheckResult is cleared first
        /// so that a task reused from an earlier run starts as failed until its check sets it. The
        /// parameter shadows the CheckArg property, but ProcessWorkItem passes that same object.
        /// </summary>
        private void SingleitemCheck(CheckPlugInBase task, CheckEventArgs CheckArg)
        {
            task.CheckResult = false;
            // Module becomes the module's resource description followed by "_CHECK"; a description
            // "Common" would give "Common_CHECK".
            CheckArg.Module = string.Format("{0}{1}", ResourceHelper.GetModuleDescription(task.Module), "_CHECK");
            CheckArg.Title = task.Description;
            CheckArg.item = task;
            CheckArg.Step += 1;
            // The start notification is raised before Check is called, so a subscriber sees the
            // step number and title before any result arrives.
            task.RaiseCheckStart(task, CheckArg);
            // Check is called directly on the check thread; ProcessWorkItem moves on to its pause
            // and the next task once this call returns.
            task.Check();
        }

        /// <summary>
        /// Only code "e002" produces a message box here; recovery completions from every other
        /// check are ignored.
        /// </summary>
        void task_OnRecoverComplete(CheckPlugInBase sender, CheckEventArgs args)
        {
            string checkCode = sender.Code;

            switch (checkCode)
            {
                case "e002":
                    System.Windows.Forms.MessageBox.Show(LanguageManager.MSG_RECOVER_CLINET_INFO_08_02, "Log Tracer", MessageBoxButtons.OK);
                    break;
            }
        }

        /// <summary>
        /// Marks the shared argument as a start command and forwards it unchanged to OnStatusChange
        /// subscribers.
        /// </summary>
        void task_OnCheckStart(CheckPlugInBase sender, CheckEventArgs args)
        {
            args.Command = enChkCommand.cmdCheckStart;
            OnStatusChange.Invoke(this, args);
        }

        /// <summary>
        /// Uses the controller's shared CheckArg rather than the args passed in. The message is
        /// copied into the task before SendChecKMsg runs, because SendChecKMsg's finally block
        /// empties Message; in the other order CheckResultMessage would always be empty and the
        /// report would lose it.
        /// </summary>
        void task_OnCheckComplete(CheckPlugInBase task, CheckEventArgs args)
        {
            CheckArg.Command = enChkCommand.cmdCheckComplete;
            task.CheckResultMessage = CheckArg.Message;
            bool status = SendChecKMsg(CheckArg, task.CheckResult, CheckArg.Module, CheckArg.Title);

            // Detaching the handlers here pairs with ProcessWorkItem attaching them on each
            // dequeue, so each task is subscribed at most once per run.
            task.OnCheckStart -= new CheckPlugInBase.OnCommandDel(task_OnCheckStart);
            task.OnCheckComplete -= new CheckPlugInBase.OnCommandDel(task_OnCheckComplete);
        }

        /// <summary>
        /// Returns the live list itself, so callers that change it change the list CheckStart and
        /// Serialize use.
        /// </summary>
        public List<CheckPlugInBase> GetCheckList()
        {
            return ModuleCheckList;
        }

        /// <summary>
        /// Builds a plain CheckPlugInBase that only carries description data; CreateCheckInstance
        /// later reads its Code to choose the concrete check class that wraps it.
        /// </summary>
        private CheckPlugInBase CreateChkItem(string Code = "", string Name = "", string Description = "", bool IsRecoverable = false, enCheckCategory Category = enCheckCategory.CHECK_belveLia, enCheckStep CheckStep = enCheckStep.chkiMtxViewer)
        {
            CheckPlugInBase mSetup = new CheckPlugInBase();
            mSetup.Code = Code;
            mSetup.Name = Name;
            mSetup.Description = Description;
            mSetup.IsRecoverable = IsRecoverable;
            mSetup.Category = Category;
            mSetup.CheckStep = CheckStep;
            return mSetup;
        }

        /// <summary>
        /// Chooses which checks exist and their order, which is both the run order and the Step
        /// numbering. Test mode builds two checks, the i-MATRIX viewer and the report editor;
        /// otherwise nine are built: OS, UAC, ADODB, Excel, VBA, viewer, Internet Explorer, report
        /// editor and CPU.
        /// </summary>
        public void InitializeMatrixCommon()
        {

            List<CheckPlugInBase> moduleCheckList = new List<CheckPlugInBase>();
            CheckPlugInBase mSetup = null;
            enCheckCategory chkCategory = enCheckCategory.CHECK_belveLia;

            if (IsTestMode)
            {
                moduleCheckList = new List<CheckPlugInBase>();
                mSetup = CreateChkItem("m004", "i-MATRIX VIEWER", LanguageManager.TITLE_MATRIX_06, true, enCheckCategory.CHECK_belveLia, enCheckStep.chkiMtxViewer);
                moduleCheckList.Add(mSetup);
                mSetup = CreateChkItem("e003", "i-Canvas Report Editor", string.Format("{0} : Report Editor", LanguageManager.TITLE_MATRIX_07), true, enCheckCategory.CHECK_iCANVAS, enCheckStep.chkScriptEditor);
                moduleCheckList.Add(mSetup);
                CreateCheckInstance(moduleCheckList);
            }
            else
            {
                //1. OS 체크 
                mSetup = CreateChkItem("m000", "OS", LanguageManager.TITLE_CLINET_INFO_01_01, false, enCheckCategory.CHECK_CLIENT_INFO, enCheckStep.chkOSver);
                moduleCheckList.Add(mSetup);
                //2. UAC 체크 
                mSetup = CreateChkItem("m001", "UAC", LanguageManager.TITLE_CLINET_INFO_02, false, enCheckCategory.CHECK_CLIENT_INFO, enCheckStep.chkUAC);
                moduleCheckList.Add(mSetup);

                //3. ADODB
                mSetup = CreateChkItem("m003", "ADODB", string.Format("{0} : ADODB", LanguageManager.TITLE_MATRIX_05), false, enCheckCategory.CHECK_CLIENT_INFO, enCheckStep.chkADODB);
                moduleCheckList.Add(mSetup);
                // This item uses chkCategory, which is CHECK_belveLia, while its neighbours use
                // CHECK_CLIENT_INFO. Its code "excel" is the one Serialize looks for to write
                // Excel details.
                mSetup = CreateChkItem("excel", "Excel", string.Format("{0} : Excel", LanguageManager.TITLE_MATRIX_05), false, chkCategory, enCheckStep.chkExcel);
                moduleCheckList.Add(mSetup);
                mSetup = CreateChkItem("m002", "VBA", string.Format("{0} : VBA", LanguageManager.TITLE_MATRIX_05), false, enCheckCategory.CHECK_CLIENT_INFO, enCheckStep.chkVBA);

                moduleCheckList.Add(mSetup);
                //5. i-MATRIX Viewer 동작 확인(m004)
                mSetup = CreateChkItem("m004", "i-MATRIX VIEWER", LanguageManager.TITLE_MATRIX_06, true, enCheckCategory.CHECK_belveLia, enCheckStep.chkiMtxViewer);
                moduleCheckList.Add(mSetup);

                //Internet Explorer 동작 확인(i-MATRIX 및 i-CANVAS)
                mSetup = CreateChkItem("e002", "Internet Explorer", string.Format("{0} : Internet Explorer", LanguageManager.TITLE_MATRIX_08), true, enCheckCategory.CHECK_CLIENT_INFO, enCheckStep.chkInternetExplorer);
                moduleCheckList.Add(mSetup);

                //6. i-CANVAS Report Editor 실행 확인(i-CANVAS)
                mSetup = CreateChkItem("e003", "i-Canvas Report Editor", string.Format("{0} : Report Editor", LanguageManager.TITLE_MATRIX_07), true, enCheckCategory.CHECK_iCANVAS, enCheckStep.chkScriptEditor);
                moduleCheckList.Add(mSetup);
                mSetup = CreateChkItem("e001", "CPU Info", "CPU Info/Core", false, enCheckCategory.CHECK_CLIENT_INFO, enCheckStep.chkCpuProcessor);
                moduleCheckList.Add(mSetup);

                CreateCheckInstance(moduleCheckList);
            }

        }

        /// <summary>
        /// Converts descriptor items into runnable checks and replaces ModuleCheckList with the
        /// result. A descriptor whose Code matches no case is dropped, and each construction sits
        /// in its own try so a failing constructor drops only that item. Codes b001, b002, m005,
        /// m006, v001, v002 and e004 are not produced by InitializeMatrixCommon; they only apply to
        /// lists passed in directly.
        /// </summary>
        public void CreateCheckInstance(List<CheckPlugInBase> tempList)
        {
            ModuleCheckList = new List<CheckPlugInBase>();

            foreach (CheckPlugInBase chkPlugIn in tempList)
            {
                switch (chkPlugIn.Code)
                {
                    case "b001": //b0001(i-MATRIX 설치버튼),
                        #region b001(i-MATRIX 설치버튼)
                        try
                        {
                            // Both install-button codes build a MatrixInstallCheck typed as
                            // belveLia; b002 differs only by setting a CLSID.
                            MatrixInstallCheck mioc = new MatrixInstallCheck(chkPlugIn, this);
                            mioc.Module = enModuleType.belveLia;
                            ModuleCheckList.Add(mioc);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "b002": //b0002(i-CANVAS설치버튼),
                        #region b002(i-CANVAS설치버튼)
                        try
                        {
                            MatrixInstallCheck mioc = new MatrixInstallCheck(chkPlugIn, this);
                            mioc.Module = enModuleType.belveLia;
                            mioc.Clsid = "{F2D9809D-8499-43A2-853E-F09DFF62D332}";
                            ModuleCheckList.Add(mioc);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "excel": //e004(Excel Language Version 체크),
                        #region e004(Excel Language Version 체크),
                        try
                        {
                            ExcelCheck ec = new ExcelCheck(chkPlugIn, this);
                            // Both Excel branches and the VBA branch give their check the current
                            // user's temporary directory as FilePath.
                            ec.FilePath = System.IO.Path.GetTempPath();
                            ec.Module = enModuleType.iCommon;
                            ModuleCheckList.Add(ec);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "m000": //m000 OS Version,
                        #region m000 OS Version,
                        try
                        {
                            // m000, m001, m003, m006, e002 and e003 all become CommonEnvCheck;
                            // here they differ only in the descriptor passed in, which carries
                            // their Code and CheckStep, and in Module, which is iCANVAS for e003
                            // and iCommon for the rest.
                            CommonEnvCheck ec = new CommonEnvCheck(chkPlugIn, this);
                            ec.Module = enModuleType.iCommon;
                            ModuleCheckList.Add(ec);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "m001": //m001 UAC
                        #region m001 UAC
                        try
                        {
                            CommonEnvCheck uac = new CommonEnvCheck(chkPlugIn, this);
                            uac.Module = enModuleType.iCommon;
                            ModuleCheckList.Add(uac);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "m002": //m002(VBA),
                        #region m002(VBA)
                        try
                        {
                            VBECheck vbe = new VBECheck(chkPlugIn, this);
                            vbe.Module = enModuleType.iCommon;
                            vbe.FilePath = System.IO.Path.GetTempPath();
                            ModuleCheckList.Add(vbe);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "m003": //m003(ADODB),
                        #region m003(ADODB)
                        try
                        {
                            CommonEnvCheck ec = new CommonEnvCheck(chkPlugIn, this);
                            ec.Module = enModuleType.iCommon;
                            ModuleCheckList.Add(ec);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "m004": //m004(i-MATRIX Viewer),
                        #region m004(i-MATRIX Viewer),
                        try
                        {
                            // Dispose relies on this branch: items whose CheckStep is
                            // chkiMtxViewer are cast to BELVELIACheck there.
                            BELVELIACheck iMtxChk = new BELVELIACheck(chkPlugIn, this);
                            iMtxChk.Module = enModuleType.belveLia;
                            ModuleCheckList.Add(iMtxChk);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "m005": //m005(Silverlight 체크)
                        #region m005(Silverlight 체크),
                        try
                        {
                            SilverlightCheck slChk = new SilverlightCheck(chkPlugIn, this);
                            slChk.Module = enModuleType.iCommon;
                            ModuleCheckList.Add(slChk);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "m006": //m006(.NET Framework 체크)
                        #region m006(.NET Framework 체크),
                        try
                        {
                            CommonEnvCheck ec = new CommonEnvCheck(chkPlugIn, this);
                            ec.Module = enModuleType.iCommon;
                            ModuleCheckList.Add(ec);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "v001": //v001(i-MATRIX Viewer)
                        #region v001(i-MATRIX Viewer),
                        try
                        {
                            IViewer iviewer = new IViewer(chkPlugIn, this);
                            iviewer.Module = enModuleType.belveLia;
                            // Both viewer checks get the server URL passed to the constructor;
                            // v001 is typed belveLia and v002 iCANVAS.
                            iviewer.baseUrl = this.ServerURL;
                            ModuleCheckList.Add(iviewer);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "v002": //v002(i-CANVAS Report Viewer)
                        #region v002(i-CANVAS Report Viewer),
                        try
                        {
                            IViewer scriptviewer = new IViewer(chkPlugIn, this);
                            scriptviewer.Module = enModuleType.iCANVAS;
                            scriptviewer.baseUrl = this.ServerURL;
                            ModuleCheckList.Add(scriptviewer);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "e001": //e001(CPU Core),
                        #region e001(CPU Core)
                        try
                        {
                            CPUInfoCheck ccic = new CPUInfoCheck(chkPlugIn, this);
                            ccic.Module = enModuleType.iCommon;
                            ModuleCheckList.Add(ccic);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "e002": //e002(Internet Explorer),
                        #region e002(Internet Explorer)
                        try
                        {
                            CommonEnvCheck ec = new CommonEnvCheck(chkPlugIn, this);
                            ec.Module = enModuleType.iCommon;
                            ModuleCheckList.Add(ec);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "e003": //e003(i-CANVAS Script Editor)
                        #region e003(i-CANVAS Script Editor)
                        try
                        {
                            CommonEnvCheck scripteditor = new CommonEnvCheck(chkPlugIn, this);
                            scripteditor.Module = enModuleType.iCANVAS;
                            ModuleCheckList.Add(scripteditor);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                    case "e004":
                        #region e004(Excel Language Version Check)
                        try
                        {
                            ExcelCheck ec = new ExcelCheck(chkPlugIn, this);
                            ec.FilePath = System.IO.Path.GetTempPath();
                            ec.Module = enModuleType.iCommon;
                            // This is the only branch that sets IsOnlyExcelLangCheck; the "excel"
                            // branch builds the same class without that flag.
                            ec.IsOnlyExcelLangCheck = true;
                            ModuleCheckList.Add(ec);
                        }
                        catch
                        {
                        }
                        #endregion
                        break;
                }
            }
        }

        private void main_OnBrowserClosed(object sender, CommandArgs e)
        {
        }
        /// <summary>
        /// Pumps the Windows message queue in a busy loop until the time has passed; with MS = 300
        /// it loops until DateTime.Now is more than 300 ms past the start. It returns the time at
        /// which it stopped.
        /// </summary>
        static DateTime Delay(int MS)
        {
            DateTime ThisMoment = DateTime.Now;
            TimeSpan duration = new TimeSpan(0, 0, 0, 0, MS);
            DateTime AfterWards = ThisMoment.Add(duration);

            while (AfterWards >= ThisMoment)
            {
                System.Windows.Forms.Application.DoEvents();
                ThisMoment = DateTime.Now;
            }

            return DateTime.Now;
        }

        /// <summary>
        /// Turns one task result into a status event and counts it: true gives type CHK, title
        /// COMMON_006 and one more success, false gives type ERR, title COMMON_007 and one more
        /// error. If raising the event throws, for example with no subscriber attached, the method
        /// returns false, but the counter has already been raised.
        /// </summary>
        public bool SendChecKMsg(CheckEventArgs args, bool result, string md, string title)
        {
            args.Module = md;
            string okTitle = LanguageManager.COMMON_006;
            string nokTitle = LanguageManager.COMMON_007;

            try
            {
                if (result)
                {
                    args.Type = enTraceType.CHK.ToString();
                    args.Title = okTitle;
                    CntSuccess += 1;
                }
                else
                {
                    args.Type = enTraceType.ERR.ToString();
                    args.Title = nokTitle;
                    CntError += 1;
                }
                OnStatusChange.Invoke(this, args);
            }
            catch
            {
                result = false;
            }
            finally
            {
                // Resetting the shared argument here stops the finished task's message, module and
                // title from appearing in the next task's start event; the type goes back to CHK.
                args.Message = string.Empty;
                args.Module = string.Empty;
                args.Title = string.Empty;
                args.Type = enTraceType.CHK.ToString();
            }
            return result;
        }

        /// <summary>
        /// Serialization
        /// </summary>
        /// <returns>result xml</returns>
        public string Serialize()
        {
            // Produces a document whose root, i-CHECK_Result, holds one CheckPlugInItem per entry
            // of ModuleCheckList followed by an ExtraInfos section.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false); // to remove utf-8 bom
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.Indent = true;
            // Writing to a StringBuilder makes XmlWriter declare utf-16 whatever Encoding is set
            // to, which is why the declaration is rewritten after the writer is closed.
            XmlWriter xWwriter = XmlWriter.Create(sb, settings);

            xWwriter.WriteStartDocument();
            xWwriter.WriteStartElement("i-CHECK_Result");
            xWwriter.WriteStartElement("CheckPlugInItems");

            foreach (CheckPlugInBase chk in ModuleCheckList)
            {
                xWwriter.WriteStartElement("CheckPlugInItem");
                // Each of the ten attributes is written even when its value is null or empty, in
                // which case it is an empty string, so every item carries the same attribute set.
                if (!string.IsNullOrEmpty(chk.Code)) xWwriter.WriteAttributeString("Code", chk.Code); else xWwriter.WriteAttributeString("Code", "");
                if (!string.IsNullOrEmpty(chk.Name)) xWwriter.WriteAttributeString("Name", chk.Name.ToString()); else xWwriter.WriteAttributeString("Name", "");
                if (!string.IsNullOrEmpty(chk.Description)) xWwriter.WriteAttributeString("Description", chk.Description); else xWwriter.WriteAttributeString("Description", "");
                if (!string.IsNullOrEmpty(chk.CheckStep.ToString())) xWwriter.WriteAttributeString("CheckStep", chk.CheckStep.ToString()); else xWwriter.WriteAttributeString("CheckStep", "");
                if (!string.IsNullOrEmpty(chk.ErrorCode)) xWwriter.WriteAttributeString("ErrorCode", chk.ErrorCode); else xWwriter.WriteAttributeString("ErrorCode", "");
                if (!string.IsNullOrEmpty(chk.CheckResult.ToString())) xWwriter.WriteAttributeString("CheckResult", chk.CheckResult.ToString()); else xWwriter.WriteAttributeString("CheckResult", "");
                if (!string.IsNullOrEmpty(chk.IsRecoverable.ToString())) xWwriter.WriteAttributeString("IsRecoverable", chk.IsRecoverable.ToString()); else xWwriter.WriteAttributeString("IsRecoverable", "");
                if (!string.IsNullOrEmpty(chk.Module.ToString())) xWwriter.WriteAttributeString("Module", chk.Module.ToString()); else xWwriter.WriteAttributeString("Module", "");
                if (!string.IsNullOrEmpty(chk.Category.ToString())) xWwriter.WriteAttributeString("Category", chk.Category.ToString()); else xWwriter.WriteAttributeString("Category", "");
                if (!string.IsNullOrEmpty(chk.CheckResultMessage)) xWwriter.WriteAttributeString("CheckResultMessage", chk.CheckResultMessage.ToString()); else xWwriter.WriteAttributeString("CheckResultMessage", "");

                // In CreateCheckInstance code "excel" always builds an ExcelCheck, and the casts
                // in this block depend on that.
                if (chk.Code == "excel")
                {
                    xWwriter.WriteStartElement("Details");

                    xWwriter.WriteStartElement("DefaultExcelVer");
                    // When the helper maps the version number to a named release, the text is
                    // "Office " plus that name; when it returns "another version", the raw
                    // XlappVersion is written after "Office " instead.
                    if (ExcelCheck.GetOfficeVerison(((ExcelCheck)chk).XlappVersion) != "another version")
                    {
                        // WriteString escapes characters such as '<' or '&' in the value.
                        xWwriter.WriteString(string.Format("Office {0}", ExcelCheck.GetOfficeVerison(((ExcelCheck)chk).XlappVersion)));
                    }
                    else
                    {
                        xWwriter.WriteString(string.Format("Office {0}", ((ExcelCheck)chk).XlappVersion));
                    }
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelProductCode");
                    // WriteRaw writes the value as it stands, without the escaping that
                    // WriteString applies.
                    xWwriter.WriteRaw(((ExcelCheck)chk).ProductCode);
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelBitVer");
                    xWwriter.WriteRaw(((ExcelCheck)chk).XlappBitVer);
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelName");
                    xWwriter.WriteRaw(((ExcelCheck)chk).XlappName);
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelCaption");
                    xWwriter.WriteString(((ExcelCheck)chk).XlappCaption);
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelPath");
                    xWwriter.WriteString(((ExcelCheck)chk).XlappPath);
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelOperatingSystem");
                    xWwriter.WriteRaw(((ExcelCheck)chk).XlappOS);
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelBuild");
                    xWwriter.WriteRaw(((ExcelCheck)chk).XlappBuild.ToString());
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelProductVersion");
                    // The service-pack text is appended after the product version, separated by a
                    // space, only when the helper returns something other than an empty string.
                    if (ExcelCheck.GetServicePackStr(((ExcelCheck)chk).ProductVersion) != "")
                    {
                        xWwriter.WriteString(string.Format("{0} {1}", ((ExcelCheck)chk).ProductVersion, ExcelCheck.GetServicePackStr(((ExcelCheck)chk).ProductVersion)));
                    }
                    else
                    {
                        xWwriter.WriteString(((ExcelCheck)chk).ProductVersion);
                    }
                    xWwriter.WriteEndElement();

                    xWwriter.WriteStartElement("DefaultExcelLangSetting");
                    xWwriter.WriteStartElement("ExcelLanguage");
                    xWwriter.WriteRaw(((ExcelCheck)chk).XlapplLangID.ToString());
                    xWwriter.WriteEndElement();
                    xWwriter.WriteStartElement("LCID");
                    xWwriter.WriteRaw(((ExcelCheck)chk).SysUserLangID.ToString());
                    xWwriter.WriteEndElement();
                    xWwriter.WriteStartElement("Result");
                    // Compares Excel's language ID with the system user's language ID; a mismatch
                    // writes COMMON_007, the same text SendChecKMsg uses as the failure title, and
                    // a match writes COMMON_006.
                    if (((ExcelCheck)chk).XlapplLangID != ((ExcelCheck)chk).SysUserLangID)
                    {
                        xWwriter.WriteRaw(LanguageManager.COMMON_007);
                    }
                    else
                    {
                        xWwriter.WriteRaw(LanguageManager.COMMON_006);
                    }
                    xWwriter.WriteEndElement();
                    xWwriter.WriteEndElement();

                    // The InstalledExcelList element is left out entirely when the list is empty,
                    // so readers of the report have to allow for it to be missing.
                    if (((ExcelCheck)chk).InstalledList.Count > 0)
                    {
                        xWwriter.WriteStartElement("InstalledExcelList");
                        foreach (string item in ((ExcelCheck)chk).InstalledList)
                        {
                            xWwriter.WriteStartElement("excelItem");
                            xWwriter.WriteString(item);
                            xWwriter.WriteEndElement();
                        }
                        xWwriter.WriteEndElement();
                    }

                    xWwriter.WriteStartElement("DefaultExcelLicenseState");
                    // The license state follows a fixed label and a newline inside the same
                    // element.
                    xWwriter.WriteRaw(string.Format("Office License State : \n{0}", ((ExcelCheck)chk).XlappLicenseState));
                    xWwriter.WriteEndElement();

                    xWwriter.WriteEndElement();
                }

                xWwriter.WriteEndElement();
            }

            // Closes CheckPlugInItems; ExtraInfos is written as its sibling under the root.
            xWwriter.WriteEndElement();

            // Three ExtraInfoItem elements are always written, but each gets its attribute only
            // when the static value it tests is non-empty. The third item's Internet Explorer
            // version is gated on belveLiaConditionVersion, the same test as the first item.
            xWwriter.WriteStartElement("ExtraInfos");
            xWwriter.WriteStartElement("ExtraInfoItem");
            if (!string.IsNullOrEmpty(BELVELIACheck.belveLiaConditionVersion)) xWwriter.WriteAttributeString("belveLiaConditionVersion", BELVELIACheck.belveLiaConditionVersion);
            xWwriter.WriteEndElement();
            xWwriter.WriteStartElement("ExtraInfoItem");
            if (!string.IsNullOrEmpty(ExcelCheck.ExcelLoadedDllList)) xWwriter.WriteAttributeString("LibrariesLoadedByExcel", ExcelCheck.ExcelLoadedDllList.ToString());
            xWwriter.WriteEndElement();
            xWwriter.WriteStartElement("ExtraInfoItem");
            if (!string.IsNullOrEmpty(BELVELIACheck.belveLiaConditionVersion)) xWwriter.WriteAttributeString("InternetExplorerVersion", CommonEnvCheck.GetIEVersion());
            xWwriter.WriteEndElement();
            xWwriter.WriteEndElement();

            xWwriter.WriteEndElement(); // END DOC

            // Closing the writer flushes everything into sb; the text is read from sb only after
            // this.
            xWwriter.Close();
            try
            {
                ///UTF-8 encode
                if (sb.ToString().Contains("<?xml version=\"1.0\" encoding=\"utf-16\"?>")) return sb.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                else return sb.ToString();
            }
            catch
            {
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns the first item in list order whose CheckStep matches, or null when none does. A
        /// null list also gives null, since the exception thrown by the loop is caught.
        /// </summary>
        public CheckPlugInBase GetItemFromCheckStep(List<CheckPlugInBase> list, enCheckStep chkStep)
        {
            CheckPlugInBase plugin = null;
            try
            {
                foreach (CheckPlugInBase item in list)
                {
                    if (item.CheckStep == chkStep)
                    {
                        plugin = item;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return plugin;
        }

        /// <summary>
        /// Releases only the Excel, VBA and i-MATRIX viewer checks, and only when they still hold
        /// an Excel application or viewer object. Each item is cast by its CheckStep, so an item
        /// with one of those steps that is not the matching class throws and ends the loop. After
        /// any exception the remaining items are not disposed; the message is logged to main when
        /// it is set.
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (CheckPlugInBase item in ModuleCheckList)
                {
                    if (item.CheckStep == enCheckStep.chkVBA)
                    {
                        if (((VBECheck)item).Xlapp != null)
                        {
                            ((VBECheck)item).Dispose();
                        }
                    }
                    else if (item.CheckStep == enCheckStep.chkExcel)
                    {
                        if (((ExcelCheck)item).Xlapp != null)
                        {
                            ((ExcelCheck)item).Dispose();
                        }
                    }
                    else if (item.CheckStep == enCheckStep.chkiMtxViewer)
                    {
                        if ((((BELVELIACheck)item).Xlapp != null) || (((BELVELIACheck)item).BelveLiaObj != null))
                        {
                            ((BELVELIACheck)item).Dispose();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (main != null)
                {
                    try
                    {
                        // The logged line is "<@>MTX<@>DBG", a tab, "CHECK", a tab, then the text;
                        // here the text is "CheckController Dispose Error" followed directly by
                        // the exception message.
                        this.main.AppendText(0, string.Format("{0}{1}\t{2}\t{3}", "<@>MTX<@>", "DBG", "CHECK", "CheckController Dispose Error" + e.Message.ToString()));
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                if (main != null)
                {
                    try
                    {
                        this.main.AppendText(0, string.Format("{0}{1}\t{2}\t{3}", "<@>MTX<@>", "DBG", "CHECK", "CheckController Dispose End"));
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Static, so setting it through one controller leaves it signalled for every instance;
        /// nothing in this class resets it.
        /// </summary>
        private static ManualResetEvent _cancelEvent = new ManualResetEvent(false);
        /// <summary>
        /// Signals the shared cancel event and then disposes this controller's check objects; the
        /// thread is not touched here, which is left to Stop.
        /// </summary>
        public void checkStrop()
        {
            _cancelEvent.Set();
            if (this != null)
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// Disposes the checks through checkStrop before aborting the check thread, so the checks'
        /// Excel and viewer objects are released while the thread may still be running. chkThread
        /// is cleared afterwards so a later Stop does nothing to the thread. Every exception is
        /// caught; only ThreadInterruptedException and exceptions that are not SystemException get
        /// a log line of their own, and the end line is always logged when main is set.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (main != null)
                {
                    try
                    {
                        this.main.AppendText(0, string.Format("{0}{1}\t{2}\t{3}", "<@>MTX<@>", "DBG", "CHECK", "chkThread Stop Start"));
                    }
                    catch
                    {
                    }
                }
                this.checkStrop();
                if (chkThread != null)
                {
                    chkThread.Abort();
                }
                chkThread = null;
            }
            catch (ThreadInterruptedException ex)
            {
                if (main != null)
                {
                    try
                    {
                        this.main.AppendText(0, string.Format("{0}{1}\t{2}\t{3}", "<@>MTX<@>", "DBG", "CHECK", "chkThread Stop ThreadInterruptedException : " + ex.Message.ToString()));
                    }
                    catch
                    {
                    }
                }
            }
            catch (System.Threading.SynchronizationLockException)
            {
            }
            catch (ThreadAbortException)
            {
            }
            catch (System.Threading.ThreadStateException)
            {
            }
            catch (System.SystemException)
            {
            }
            catch (Exception ex)
            {
                if (main != null)
                {
                    try
                    {
                        this.main.AppendText(0, string.Format("{0}{1}\t{2}\t{3}", "<@>MTX<@>", "DBG", "CHECK", "chkThread Stop Exception : " + ex.Message.ToString()));
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                if (main != null)
                {
                    try
                    {
                        this.main.AppendText(0, string.Format("{0}{1}\t{2}\t{3}", "<@>MTX<@>", "DBG", "CHECK", "chkThread Stop End"));
                    }
                    catch
                    {
                    }
                }
            }
        }
    }

}
