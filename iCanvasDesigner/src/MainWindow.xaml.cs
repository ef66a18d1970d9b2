/*
 * Hosts the designer's main window. Once the window loads it builds a DesignerModel, hands it to
 * the content and side panels, and keeps the title bar in step with the model's open, save and
 * modified events. Most menu commands go through CommandHelper first. File-menu handlers fall back
 * to the model when CommandHelper does not return true, while edit and tool handlers rely on it
 * alone. A threading timer trims the process working set every five minutes, and a once-only
 * session loop refreshes the web-service session every minute. Closing waits on the model's
 * ExitApplication, and the shared ConfigManager is saved after the window has closed.
 */
using iCanvasDesigner.Component;
using iCanvasDesigner.Models;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using iCANVAS.Common;
using iCANVAS.Dialog;
using iCANVAS.Localization;

namespace iCanvasDesigner
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 프로그램명령추가

        /// <summary>
        /// Custom routed commands, static so markup can reach them through x:Static; the handler
        /// methods below carry matching names, such as IndentCommand_Command for IndentCommand.
        /// </summary>
        public static RoutedCommand ExitCommand = new RoutedCommand();

        public static RoutedCommand IndentCommand = new RoutedCommand();
        public static RoutedCommand OutdentCommand = new RoutedCommand();
        public static RoutedCommand LineCommentCommand = new RoutedCommand();
        public static RoutedCommand LineUnCommentCommand = new RoutedCommand();

        public static RoutedCommand QueryBuilderCommand = new RoutedCommand();

        public static RoutedCommand IGridHelperCommand = new RoutedCommand();

        #endregion


        #region 메모리강제제
        /// <summary>
        /// Win32 call that sets a process's working set limits; passing -1 for both sizes asks
        /// Windows to trim as much of the working set as it can, paging memory out rather than
        /// freeing it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern int SetProcessWorkingSetSize(IntPtr process,
            int minimumWorkingSetSize, int maximumWorkingSetSize);

        /// <summary>
        /// Trims this process's working set. It is the timer callback set up in the constructor,
        /// which is why it takes an unread status argument, and it is also called directly after
        /// open and save. Any failure, including a failed log write, is swallowed so a timer tick
        /// never throws.
        /// </summary>
        private void MemoryRelease(object status)
        {
            try
            {
                LogManager.WriteLog("Memory Release Start");

                IntPtr pHandle = Process.GetCurrentProcess().Handle;
                SetProcessWorkingSetSize(pHandle, -1, -1);
            }
            catch
            {

            }
        }
        #endregion

        /// <summary>
        /// Created in MainWindow_Loaded, so it is null until the window has loaded; OnClosing and
        /// the command handlers dereference it.
        /// </summary>
        private DesignerModel Model;

        /// <summary>
        /// Guards MainWindow_Loaded, because WPF can raise Loaded more than once for the same
        /// window.
        /// </summary>
        private bool _loaded;

        public MainWindow()
        {
            InitializeComponent();

            // Kept on top only until MainWindow_Loaded clears it, so the newly opened window comes
            // up in front.
            this.Topmost = true;
            this.Title = iCANVAS.Localization.LocalizationHelper.getString("PRODUCT_TITLE","i-CANVAS Designer");
            
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded); 
            this.Closed += new EventHandler(MainWindow_Closed);

            MessageBoxEx.DialogOwnerWindow = this;// MessageBox를 중앙에 띄우기 위해.

            // The config manager is static, so only the first window created in the process reads
            // the configuration, and DefaultFont is checked only after that read.
            if (mConfigManager == null)
            {
                mConfigManager = new ConfigManager();
                mConfigManager.Read();
            }

            if (!string.IsNullOrEmpty(ConfigManager.DefaultFont))
            {
                // Setting the font on the window lets every child control that inherits FontFamily
                // pick it up.
                this.FontFamily = new System.Windows.Media.FontFamily(ConfigManager.DefaultFont);
            }

            try
            {
                // A timer built from only a callback stays idle until Change is called; Change(0,
                // 300000) then runs MemoryRelease at once and repeats it on a thread-pool thread.
                System.Threading.TimerCallback timerDelegate = new System.Threading.TimerCallback(MemoryRelease);

                //일정주기의 간격으로 Check(inetrval) 후 TimerCallback의 Method(timerDelegate) 실행
                System.Threading.Timer timer = new System.Threading.Timer(timerDelegate);
                timer.Change(0, 300000); // update every 5mins
            }
            catch (Exception) { }

            DialogSetting.IsDesigner = true;
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {

            // Later Loaded events return here, so a second model is never built.
            if (_loaded) return;
            _loaded = true;

            // 최초 도큐먼트를 생선한다.
            this.Model = new DesignerModel();

            // Design 모드에서 최초 리재생 tag를 변경시키기 위한 이벤트 핸들러 추가함..
            this.Model.OnDocumentOpend += new EventHandler<DocumentOpenEventArgs>(Model_OnDocumentOpend);
            // The open, save and modified handlers are attached before any document is opened, so
            // the startup open below already updates the title.
            this.Model.OnDocumentSaved += new EventHandler<DocumentOpenEventArgs>(Model_OnDocumentSaved);
            this.Model.OnDocumentModifyChanged += new EventHandler<EventArgs>(Model_OnDocumentModifyChanged);
            // The content panel gets the model before the startup report is opened, while the side
            // panel gets it afterwards.
            this.FContentPannel.Model = this.Model;

            // DesignerOption.StartUpReportCode, when set, names the report to open at startup.
            if (!string.IsNullOrEmpty(DesignerOption.StartUpReportCode))
            {
                this.Model.OpenDocument(DesignerOption.StartUpReportCode);
            }

            this.FSidePannel.Model = this.Model;

            // OpenAPIDocument runs whether or not a startup report was opened.
            this.Model.OpenAPIDocument();


            // 최초 리포트를 오픈후에 최초 Notify 이벤트를 설정한다.
            if (string.IsNullOrEmpty(DesignerOption.StartUpReportCode))   // 최초 가지고 있는 리포트 코드가 없는경우
            {
                // Document가 OnModelUpdated를 출력하도록 한다.
                this.Model.Document.NotifyOnModelUpdated(true);
            }

            // The window is sized to 80% of the primary screen, so 1920 x 1080 gives 1536 x 864.
            // Topmost is released only after this sizing.
            this.Width = SystemParameters.PrimaryScreenWidth * 0.8;
            this.Height = SystemParameters.PrimaryScreenHeight * 0.8;
            this.Topmost = false;
        }


        /// <summary>
        /// Shared by all windows; created in the constructor and saved in MainWindow_Closed.
        /// </summary>
        public static ConfigManager mConfigManager;

        /// <summary>
        /// Doubles as a once-only flag: UpdateSession_CallBack builds the worker only while this is
        /// null, and nothing sets it back to null.
        /// </summary>
        private BackgroundWorker upssWorkder;

        iCANVAS.Module.WebService.WebServiceClient mClient;

        iCANVAS.Module.WebService.WebServiceClientArgs

        mArgs;

        /// <summary>
        /// Created when the first background session update completes and null until then, which
        /// OnClosing checks before closing it.
        /// </summary>
        System.Timers.Timer sessionTimer;

        #region Session Update Process

        /// <summary>
        /// Sends one session refresh through mClient with mArgs; called from the background worker
        /// and from every timer tick.
        /// </summary>
        private void _mainUpdateSession()
        {
            mClient.updateSesstion(mArgs);
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so each refresh runs off the
        /// UI thread.
        /// </summary>
        private void sessionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _mainUpdateSession();
        }

        /// <summary>
        /// On the first call only, this runs one session refresh on a background thread. Once that
        /// finishes, it starts a timer that repeats the refresh every 60000 ms, which is one
        /// minute. Later calls only write the log line.
        /// </summary>
        private void UpdateSession_CallBack(iCANVAS.Module.WebService.WebServiceClientArgs arg)
        {
            LogManager.WriteLog("[dev]Session Updated");

            if (upssWorkder == null)
            {
                upssWorkder = new BackgroundWorker();
                upssWorkder.DoWork += (s, args) =>
                {
                    _mainUpdateSession();
                };

                upssWorkder.RunWorkerCompleted += (s, args) =>
                {
                    sessionTimer = new System.Timers.Timer();
                    sessionTimer.Interval = 60000;
                    sessionTimer.Elapsed += new System.Timers.ElapsedEventHandler(sessionTimer_Elapsed);
                    sessionTimer.Start();
                };

                upssWorkder.RunWorkerAsync();
                upssWorkder.Dispose();
            }

        }
        #endregion

        /// <summary>
        /// Asks the model whether it may exit. When ExitApplication returns false the close is
        /// cancelled and the session timer keeps running.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {

            if (!this.Model.ExitApplication())
            {
                e.Cancel = true;
                return; // 프로그램 종료를 취소한다.
            }

            if (sessionTimer != null)
                sessionTimer.Close();

            base.OnClosing(e);
        }


        /// <summary>
        /// Rebuilds the title from the report name and adds " *" while the model is modified. For a
        /// report named Sales and a product title of i-CANVAS Designer, an unsaved state gives
        /// "Sales * - i-CANVAS Designer". Without a document or ReportInfo the title is left as it
        /// is.
        /// </summary>
        void Model_OnDocumentModifyChanged(object sender, EventArgs e)
        {
            if (this.Model.iCANVASDocument != null && this.Model.iCANVASDocument.ReportInfo != null)
            {

                if (this.Model.IsModified)
                    this.Title = string.Format("{0} * - {1}", this.Model.iCANVASDocument.ReportInfo.ReportName, iCANVAS.Localization.LocalizationHelper.getString("PRODUCT_TITLE", "i-CANVAS Designer"));
                else
                    this.Title = string.Format("{0} - {1}", this.Model.iCANVASDocument.ReportInfo.ReportName, iCANVAS.Localization.LocalizationHelper.getString("PRODUCT_TITLE", "i-CANVAS Designer"));
            }
        }



        /// <summary>
        /// A successful save rewrites the title without the " *" marker and confirms with a message
        /// box. On failure an error code, when present, is shown on its own with an empty title;
        /// otherwise the generic save-failure message is shown with e.Message as its detail.
        /// </summary>
        void Model_OnDocumentSaved(object sender, DocumentOpenEventArgs e)
        {
            if (e.Success)
            {
                this.Title = string.Format("{0} - {1}", e.Document.ReportInfo.ReportName, iCANVAS.Localization.LocalizationHelper.getString("PRODUCT_TITLE", "i-CANVAS Designer"));
                MessageBoxEx.Show("MSG_SAVE_OK", "MSG_SAVE_OK_TITLE");
            }
            else
            {
                //파일 저장시 오류 메시지 출력.
                if (!string.IsNullOrEmpty(e.ErrCode))
                {
                    MessageBoxEx.Error(e.ErrCode, "");
                }
                else
                {
                    MessageBoxEx.Error("MSG_SAVE_FAIL", "MSG_SAVE_FAIL_TITLE", e.Message);
                }
            }
        }

        /// <summary>
        /// 윈도우가 Close 되면서 정보를 파일로 저장한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MainWindow_Closed(object sender, EventArgs e)
        {
            // Runs only after OnClosing has allowed the close, so the configuration is saved only
            // when the window really closes.
            if (mConfigManager != null)
            {
                mConfigManager.Save();
            }
        }


        /// <summary>
        /// Only a successful open changes the title; a failed open keeps the previous title.
        /// </summary>
        void Model_OnDocumentOpend(object sender, DocumentOpenEventArgs e)
        {

            if (e.Success)
            {
                this.Title = string.Format("{0} - {1}", e.Document.ReportInfo.ReportName, iCANVAS.Localization.LocalizationHelper.getString("PRODUCT_TITLE", "i-CANVAS Designer"));
            }
        }


        #region 파일메뉴 프로그램명령 핸들러

        /// <summary>
        /// When CommandHelper reports the command handled by returning true, nothing more happens.
        /// Otherwise a new instance of this executable is started, rather than a new document in
        /// this window.
        /// </summary>
        void New_Command(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                bool? rval = CommandHelper.Execute(enMenuCommandType.New);
                if (rval == true) return;

                System.Diagnostics.Process newProcess = new System.Diagnostics.Process();
                // Removing ".vshost" maps a Visual Studio hosting-process path such as
                // app.vshost.exe to app.exe.
                newProcess.StartInfo.FileName = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName.Replace(".vshost", "");

                // The argument is the encrypted form of the context URL, then "/@", then the user
                // code; a context X and user U1 give X/@U1 before encryption.
                string code = Utility.getEncrypt(DialogSetting.getContextURL() + "/@" + DialogSetting.UserCode);
                newProcess.StartInfo.Arguments = code;
                newProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                newProcess.Start();
            }
            catch (Exception ex)
            {
                // Failures to start the new process are logged, not shown to the user.
                LogManager.WriteLog("New_Command", ex);
            }
        }

        /// <summary>
        /// File-menu commands stay enabled when CommandHelper gives no answer (null); the edit and
        /// tool commands below default to disabled instead.
        /// </summary>
        void New_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.New);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = true;
        }


        void Open_Command(object sender, ExecutedRoutedEventArgs e)
        {
            bool? rval = CommandHelper.Execute(enMenuCommandType.Open);
            if (rval == true) return;

            // The view is switched to Edit mode before the open, and the working set is trimmed
            // after it.
            this.FContentPannel.DesignerView.SetViewerMode(Component.Views.DesignerContent.enViewerMode.Edit);
            this.Model.OpenDocument();
            this.MemoryRelease(null);
        }

        void Open_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Open);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = true;
        }

        void Save_Command(object sender, ExecutedRoutedEventArgs e)
        {
            bool? rval = CommandHelper.Execute(enMenuCommandType.Save);
            if (rval == true) return;

            // The model saves, and the working set is trimmed, only when CommandHelper has not
            // handled the save itself.
            this.Model.SaveDocument();
            this.MemoryRelease(null);
        }

        void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Save);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = true;
        }

        void SaveAs_Command(object sender, ExecutedRoutedEventArgs e)
        {
            bool? rval = CommandHelper.Execute(enMenuCommandType.SaveAs);
            if (rval == true) return;

            this.Model.SaveAsDocument();
            this.MemoryRelease(null);
        }

        void SaveAs_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.SaveAs);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = true;
        }

        void Close_Command(object sender, ExecutedRoutedEventArgs e)
        {
            bool? rval = CommandHelper.Execute(enMenuCommandType.Close);
            if (rval == true) return;

            this.Model.CloseDocument();
        }

        void Close_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Close);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = true;
        }

        void Option_Command(object sender, ExecutedRoutedEventArgs e)
        {
            // Modal options dialog owned by this window, so it is centred over it and blocks input
            // to it until closed.
            Component.WinOption opt = new Component.WinOption();
            opt.Owner = this;
            opt.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            opt.ShowDialog();
        }

        void Option_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void Exit_Command(object sender, ExecutedRoutedEventArgs e)
        {
            // Same exit check as OnClosing; if the model refuses, the command is marked handled
            // and the application keeps running.
            if (!this.Model.ExitApplication())
            {
                e.Handled = true;
                return; // 프로그램 종료를 취소한다.
            }
            Application.Current.Shutdown();
        }

        void Exit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion

        #region 편집메뉴
        void Copy_Command(object sender, ExecutedRoutedEventArgs e)
        {
            // Edit commands are left entirely to CommandHelper, and its return value is not used.
            CommandHelper.Execute(enMenuCommandType.Copy);
        }

        void Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // No answer from CommandHelper disables the command.
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Copy);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }

        void Cut_Command(object sender, ExecutedRoutedEventArgs e)
        {
            CommandHelper.Execute(enMenuCommandType.Cut);
        }

        void Cut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Cut);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }

        void Paste_Command(object sender, ExecutedRoutedEventArgs e)
        {
            CommandHelper.Execute(enMenuCommandType.Paste);
        }

        void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Paste);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }

        void Delete_Command(object sender, ExecutedRoutedEventArgs e)
        {
            CommandHelper.Execute(enMenuCommandType.Delete);
        }

        void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Delete);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }

        void Undo_Command(object sender, ExecutedRoutedEventArgs e)
        {
            if (CommandHelper.Execute(enMenuCommandType.Undo) == true) return;
        }

        void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Undo);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }

        void Redo_Command(object sender, ExecutedRoutedEventArgs e)
        {
            if (CommandHelper.Execute(enMenuCommandType.Redo) == true) return;
        }

        void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Redo);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }


        void Find_Command(object sender, ExecutedRoutedEventArgs e)
        {
            if (CommandHelper.Execute(enMenuCommandType.Find) == true) return;
        }

        void Find_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Find);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }
        #endregion 

        #region 도구메뉴
        void QueryBuilder_Command(object sender, ExecutedRoutedEventArgs e)
        {
            if (CommandHelper.Execute(enMenuCommandType.QueryBuilder) == true) return;
        }

        void QueryBuilder_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.QueryBuilder);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }

        void IGridHelper_Command(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The target path is the 32-bit Program Files folder, then IXRIRIA\Bin, then the
                // workbook file name.
                string dirPath = System.IO.Path.Combine(iCANVAS.Common.Utility.getProgramFilesX86Folder(), "IXRIRIA");
                dirPath = System.IO.Path.Combine(dirPath, "Bin");
                // The helper workbook lives under the 32-bit Program Files folder; writing there
                // can need rights the user lacks, so the temp folder is used instead, and any
                // other failure is logged below.
                dirPath = System.IO.Path.Combine(dirPath, "Excel_Export_Helper.xlsm");

                //유틸리티 폴더에 없으면 생성한다.
                if(!System.IO.File.Exists(dirPath))
                {
                    try
                    {
                        // The workbook bytes come from the embedded resource and are written only
                        // when no file exists, so an existing copy is never overwritten.
                        System.IO.File.WriteAllBytes(dirPath, iCanvasDesigner.Resource.Excel_Export_Helper);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // The temp copy is likewise written only when missing; if this write also
                        // fails, the exception reaches the outer catch.
                        dirPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Excel_Export_Helper.xlsm");
                        if (!System.IO.File.Exists(dirPath)) System.IO.File.WriteAllBytes(dirPath, iCanvasDesigner.Resource.Excel_Export_Helper);
                    }
                }

                // UseShellExecute with the open verb hands the .xlsm file to whatever program
                // Windows associates with that extension.
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(dirPath);
                startInfo.Verb = "open";
                startInfo.UseShellExecute = true;
                System.Diagnostics.Process.Start(startInfo);
            }
            catch(Exception ex)
            {
                LogManager.WriteLog("IGridHelper_Command", ex);
            }
        }

        void GridHelper_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled, unlike the other tool commands, because its handler does not consult
            // CommandHelper.
            e.CanExecute = true;
        }

        void IndentCommand_Command(object sender, ExecutedRoutedEventArgs e)
        {
            // Indent, outdent and line comment commands go straight to CommandHelper and are
            // disabled when it gives no answer.
            CommandHelper.Execute(enMenuCommandType.Indent);
        }

        void IndentCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Indent);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }


        void OutdentCommand_Command(object sender, ExecutedRoutedEventArgs e)
        {
            CommandHelper.Execute(enMenuCommandType.Outdent);
        }

        void OutdentCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.Outdent);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }

        void LineCommentCommand_Command(object sender, ExecutedRoutedEventArgs e)
        {
            CommandHelper.Execute(enMenuCommandType.LineComment);
        }

        void LineCommentCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.LineComment);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }

        void LineUnCommentCommand_Command(object sender, ExecutedRoutedEventArgs e)
        {
            CommandHelper.Execute(enMenuCommandType.LineUnComment);
        }

        void LineUnCommentCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool? rval = CommandHelper.CanExecute(enMenuCommandType.LineUnComment);
            if (rval.HasValue) e.CanExecute = rval.Value;
            else e.CanExecute = false;
        }
        #endregion

        #region Util Global

        /// <summary>
        /// Applies ConfigManager.DefaultFont to each control in the given WinForms collection while
        /// keeping each control's current size, so a 9pt control becomes DefaultFont at 9pt. Only
        /// controls directly in the collection change, not their children. Nothing happens when
        /// DefaultFont is empty, and any error is swallowed.
        /// </summary>
        public static void SetFrmDefaultFont(System.Windows.Forms.Control.ControlCollection ctrls)
        {
            System.Windows.Forms.Control.ControlCollection collection = ctrls;
            float lastSize = 0.0f;
            System.Drawing.Font font = null;

            try
            {
                if (!string.IsNullOrEmpty(ConfigManager.DefaultFont))
                {
                    lastSize = 0.0f;
                    font = null;

                    foreach (System.Windows.Forms.Control ctrl in collection)
                    {
                        lastSize = ctrl.Font.Size;
                        font = new System.Drawing.Font(ConfigManager.DefaultFont, lastSize);
                        ctrl.Font = font;
                    }

                    font = new System.Drawing.Font(ConfigManager.DefaultFont, lastSize);
                }

            }
            catch
            {

            }
        }
        #endregion


    }
}
