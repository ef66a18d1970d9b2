/*
 * Runs one update or uninstall pass on a background worker and reports progress to a WPF view
 * through property-change notifications. Check starts the worker, whose DoWork may first add the
 * source URL to the trusted zone and then calls DoCheck or DoUninstall depending on
 * Model.IsUninstall. DoCheck downloads a version XML into the shared UpdateModel, keeps the
 * components whose local file is missing or outdated, asks before stopping processes that lock
 * those files, downloads and registers each file, writes an uninstall registry entry and
 * relaunches what it stopped. DoUninstall walks the same path but deletes files and removes the
 * registry entry. CheckLockProcess must run before Install because it fills in each component's
 * TargetPath. Callers learn the outcome through OnComplete, whose arguments carry a Complete,
 * Cancel or Error status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Globalization;
using System.Configuration;
using System.ServiceProcess;
using System.Runtime.InteropServices;

using System.IO;
using System.Xml;
using SHDocVw;
using System.Diagnostics;
using IXRIRIA.ZENRELIO.BIUpdate.Common;
using IXRIRIA.ZENRELIO.BIUpdate.Model;
using IXRIRIA.ZENRELIO.BIUpdate.Util;
using IXRIRIA.ZENRELIO.BIUpdate.Resource;

namespace IXRIRIA.ZENRELIO.BIUpdate.Model
{
    /// <summary>
    /// UPViewModel 
    /// </summary>
	public class UPViewModel : INotifyPropertyChanged
    {
        #region [[ property ]]
        /// <summary>
        /// Progessbar의 최소값
        /// </summary>
        int _progressMin;
        /// <summary>
        /// Progessbar의 최대값
        /// </summary>
        int _progressMax;
        /// <summary>
        /// Progessbar의 현재값
        /// </summary>
        int _progressValue;

        /// <summary>
        /// 현재 판독문
        /// </summary>
        string _status;
	    string _buttonCaption;
	    string _detail;
	    string _title;
        /// <summary>
        /// Runs _worker_DoWork off the UI thread; Check starts it only when it is idle, so a second
        /// Check during a run is ignored.
        /// </summary>
        BackgroundWorker _worker;

        /// <summary>
        /// Shared with callers through Model; Desialize fills it during a run, and GetDownoadURL
        /// and DoCheck may rewrite its SourcePath, so its contents change while a run is in
        /// progress.
        /// </summary>
        UpdateModel _model;
        public UpdateModel Model { get { return _model; } }
        /// <summary>
        /// Owner window for the confirmation box that KillLockProcess shows before stopping
        /// processes.
        /// </summary>
        public MainWindow MainWnd { get; set; }
        
        /// <summary>
        /// Each setter stores the value and then raises PropertyChanged with the property name so
        /// bindings refresh; the worker thread sets these during a run.
        /// </summary>
        public int ProgressMin
        {
            get { return _progressMin; }
            set { _progressMin = value; RaisePropertyChanged("ProgressMin"); }
        }
        public int ProgressMax
        {
            get { return _progressMax; }
            set { _progressMax = value; RaisePropertyChanged("ProgressMax"); }
        }
        public int ProgressValue
        {
            get { return _progressValue; }
            // Callers use ProgressValue++, which reads through the getter and writes through the
            // setter, so each step raises one notification.
            set { _progressValue = value; RaisePropertyChanged("ProgressValue"); }
        }
        public string StatusMessage { get { return _status; } set { _status = value; RaisePropertyChanged("StatusMessage"); } }
        public string DetailMessage { get { return _detail; } set { _detail = value; RaisePropertyChanged("DetailMessage"); } }
        public string ButtonCaption { get { return _buttonCaption; } set { _buttonCaption = value; RaisePropertyChanged("ButtonCaption"); } }
        public string Title { get { return _title; } set { _title = value; RaisePropertyChanged("Title"); } }
        
        /// <summary>
        /// Converts the executing assembly's CodeBase URI into a local folder: UriBuilder extracts
        /// the path, UnescapeDataString turns escapes such as %20 back into characters, and
        /// GetDirectoryName drops the file name.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
        #endregion
       
        /// <summary>
        /// Set by the constructor from the current user's IE proxy settings; when false,
        /// DownloadString and DownloadFile clear WebClient.Proxy so requests go direct.
        /// </summary>
        public bool EnableProxy { get; set; }
        #region [[ event ]]
        /// <summary>
        /// Raised at the end of a run with Status set to Complete, Cancel or Error; on Cancel or
        /// Error, Message carries the text to show.
        /// </summary>
        public event EventHandler<UpdateEventArgs> OnComplete;
        /// <summary>
        /// Raised once a run has found components to change, before locking processes are checked
        /// or stopped.
        /// </summary>
        public event EventHandler<UpdateEventArgs> OnBeforeInstall;
        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// Any exception thrown by a subscriber is swallowed here, so a failing binding handler
        /// cannot abort the update run that set the property.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch { }
        }

        #region [[ Constructor ]]
        /// <summary>
        /// Builds the worker, installs process-wide TLS settings and decides whether downloads
        /// should use a proxy; the model is kept by reference, not copied.
        /// </summary>
        public UPViewModel(UpdateModel model)
        {
            try
            {
                // ServicePointManager settings are static, so this callback and the protocol list
                // affect every HTTPS request in the process; a failure is logged and construction
                // continues.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
            }
            EnableProxy = false;
            _model = model;
            // The worker is created without progress or cancellation support; only DoWork is
            // wired, and results are reported through the events instead of RunWorkerCompleted.
            _worker = new BackgroundWorker();
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
            // WinHttpGetIEProxyConfigForCurrentUser fills the struct with the user's IE proxy
            // settings and returns whether the call succeeded.
            Win32API.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG proxyConfig = new Win32API.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG();
            bool getProxy = Win32API.WinHttpGetIEProxyConfigForCurrentUser(ref proxyConfig);
            MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("DataSourceBase Init getProxy:{0},ieProxyAuconfigurl:{1},Proxy:{2}", getProxy, proxyConfig.AutoConfigUrl, proxyConfig.Proxy));

            // A proxy is used only if the call succeeded and either an auto-config script URL or a
            // fixed proxy is set; a direct-connection setup leaves EnableProxy false.
            if (getProxy && (!String.IsNullOrEmpty(proxyConfig.AutoConfigUrl) || !String.IsNullOrEmpty(proxyConfig.Proxy)))
                EnableProxy = true;
        }
        #endregion

        /// <summary>
        /// Entry point for the view: queues one pass of _worker_DoWork unless a pass is already
        /// running.
        /// </summary>
        public void Check()
        {
            if (!_worker.IsBusy)
                _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs a single command line in a hidden cmd.exe: the command is written to standard
        /// input, and closing the input makes cmd execute it and then exit. The method does not
        /// wait for the command or read its output, and every exception is swallowed, so callers
        /// get no result.
        /// </summary>
        private void StartServiceCmd(string cmdServiceStart)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo("cmd.exe");
                procStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                procStartInfo.CreateNoWindow = true;
                procStartInfo.Verb = "runas";
                procStartInfo.UseShellExecute = false;
                procStartInfo.RedirectStandardOutput = true;
                procStartInfo.RedirectStandardInput = true;
                procStartInfo.RedirectStandardError = true;

                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo = procStartInfo;
                process.Start();

                // The trailing newline submits the line to cmd; without it, closing the input
                // would end cmd before the command runs.
                process.StandardInput.Write(cmdServiceStart + Environment.NewLine);
                process.StandardInput.Close();
                // Close releases this object's handle only; the cmd process keeps running until
                // the command finishes.
                process.Close();

            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Main update pass. It first requires .NET 4 or later, then loads the version XML, picks
        /// outdated components, clears locking processes, installs, registers the uninstaller and
        /// relaunches stopped programs. Exceptions become an Error status through OnComplete. The
        /// finally block runs on every exit path, including the early returns, and starts the agent
        /// service if it is not running.
        /// </summary>
        public void DoCheck()
        {
            MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "DoCheck Start");
            UpdateEventArgs args = new UpdateEventArgs(UpdateEventArgs.enStatus.Complete);
            Dictionary<string, string> restartItems = new Dictionary<string, string>();
            try
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "GetDownoadURL Start");
                bool isDotNetOver4 = false;

                // A missing v4\Full key leaves isDotNetOver4 false, which leads to the
                // install-required branch below.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full");
                if (key != null)
                {
                    string olddotNetVer = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Version", -1) as string;
                    // Keeps only the first three characters of the version string, e.g.
                    // "4.8.04084" becomes "4.8" and then 4.8f, which passes the 4.0 check below.
                    string dotNetVer = olddotNetVer.Remove(3);
                    float ver = Convert.ToSingle(dotNetVer);

                    if (ver >= 4.0)
                    {
                        isDotNetOver4 = true;
                    }
                    key.Close();
                }
                // Without .NET 4 the pass only tells the user, opens an installer page in the
                // browser and ends with Complete status, without touching any component.
                if(!isDotNetOver4)
                {
                    Microsoft.Win32.RegistryKey key2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Nls\Language");
                    if (key2 != null)
                    {
                        string infoMsg = String.Empty;

                        // The message depends on the system install-language code: one code gives
                        // an English text, another a Korean one, and any other code leaves infoMsg
                        // empty while the box is still shown.
                        var installLanguage = key2.GetValue("InstallLanguage") as string;
                        if (String.Compare(installLanguage, "0411") == 0)
                        {
                            infoMsg = ".Net Framework installation is required.";
                        }
                        else if (String.Compare(installLanguage, "0412") == 0)
                        {
                            infoMsg = ".Net Framework 설치가 필요합니다.";
                        }

                        // DoCheck normally runs on the worker thread, so the box is shown through
                        // the application dispatcher; Invoke blocks the worker until the user
                        // closes it.
                        if (Application.Current.Dispatcher.CheckAccess())
                        {
                            System.Windows.MessageBox.Show(Application.Current.MainWindow, infoMsg, "IXRIRIA");
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                System.Windows.MessageBox.Show(Application.Current.MainWindow, infoMsg, "IXRIRIA");
                            }));
                        }

                        key2.Close();
                    }

                    string hyperLink = this.Model.SourceURL.Replace(@"servlet/Download.maf", "Common/binary/dotnet_install.jsp");
                    Process.Start(hyperLink);
                    // OnComplete is called here without the null check used elsewhere, and the
                    // return still passes through the finally block below.
                    args.Status = UpdateEventArgs.enStatus.Complete;
                    OnComplete(this, args);

                    return;
                }


                // The version file name comes from the model before Desialize runs, so the URL
                // uses the SourceURL and SourcePath supplied by the caller.
                string url = GetDownoadURL(this.Model.VersionFile);
                
                this.Model.VersionURL = url;
                // DownloadString returns an empty string instead of throwing on a network error,
                // so the empty check below is what turns a failed download into an Error status.
                string xml = DownloadString(url);
                this.Model.VersionXML = xml;

                // The version read counts as a single progress step; Install later sets
                // ProgressMax to the number of components.
                ProgressMax = 1;
                StatusMessage = UPStrings.msgVersionCheck;
                if (string.IsNullOrEmpty(xml))
                    throw new Exception(UPStrings.errVersionRead);
                ProgressValue++;
                StatusMessage = UPStrings.msgVersionRead;
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "Desialize Start");
                // Fills the model from the XML, including Components, SourcePath and InstallFlag,
                // which every later step reads.
                this._model.Desialize(xml, this._model.AppFolderName);
                //Program Source changed.
                if (0 == String.Compare(_model.SourcePath, "binary/"))
                {
                    // A SourcePath of exactly "binary/" is redirected to the extension folder
                    // before any component URL is built, because GetDownoadURL reads SourcePath
                    // for every file.
                    _model.SourcePath = "binary/extention/belvelia6";
                }


                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "VersionCheck Start");
                // Returns only the components IsRequireInstall marks as missing or changed; an
                // empty list skips straight to Complete.
                List<MatrixComponent> items = VersionCheck(_model.Components);
                if (0 < items.Count)
                {
                    if(OnBeforeInstall != null)
                    {
                        args.Status = UpdateEventArgs.enStatus.BeforeInstall;
                        OnBeforeInstall(this, args);
                    }
                    StatusMessage = UPStrings.msgUsedAppCheck;
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "CheckLockProcess Start");
                    // Besides finding lockers, this call sets TargetPath on every item, and
                    // Install relies on it, so it must run before Install.
                    var lockitems = CheckLockProcess(items, _model.Components);
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("CheckLockProcess end items {0}", items.Count));
                    if (0 < lockitems.Count)
                    {
                        // KillLockProcess records the programs it stops in restartItems and
                        // returns No only when the user declines.
                        var result = KillLockProcess(lockitems, restartItems);
                        if (result == MessageBoxResult.No)
                        {
                            StatusMessage = UPStrings.msgUsedAppQuit;
                            args.Message = string.Format(UPStrings.msgCancel, Title);
                            args.Status = UpdateEventArgs.enStatus.Cancel;
                            OnComplete(this, args);
                            return;
                        }

                    }
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "Install Start");
                    
                    // Install rethrows on the first failure, so the catch below reports Error and
                    // the uninstaller and relaunch steps are skipped.
                    Install(items);

                    // Saves the version XML next to the executable and writes the Windows
                    // uninstall entry that points back to this program with /u.
                    AddUninstaller(this.Model);

                    // Only for this exact display name, compared case-insensitively, a program
                    // link is registered, with a shortcut and an icon in the application base
                    // directory.
                    if (String.Compare(this.Model.DisplayName, "i-MATRIX 6", true) == 0)
                    {
                        string prodCode = "mtzb";
                        string webSevice = "IXRIRIA.MATRIX6";
                        string linkDescription = "i - MATRIX Report Viewer Program";
                        string linkShortCut = string.Format(@"{0}IXRIRIA.MATRIX6.Login.exe", AppDomain.CurrentDomain.BaseDirectory);
                        string linkIconPath = string.Format(@"{0}belvelia_ext.ico", AppDomain.CurrentDomain.BaseDirectory);

                        LinkProcess.DefaultAppSettings.LinkProgram(prodCode, webSevice, linkDescription,
                            linkShortCut, linkIconPath);
                    }

                    // Keys are the module names that KillLockProcess stopped, and it stores an
                    // empty string as every value, so the iexplore branch launches the browser
                    // without a URL.
                    foreach (var item in restartItems)
                    {
                        MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("###Restart ProcessName : {0}", item.Key));
                        // This program is relaunched from the updater's own folder with the
                        // argument "true"; names are matched case-insensitively.
                        if (string.Compare(item.Key, "isharedisk.exe", true) == 0)
                        {
                            var targetName = string.Format("{0}/{1}", AssemblyDirectory, item.Key);
                            Win32Helper.ShellExecute(IntPtr.Zero, "open", targetName, "true", "",
                                Win32Helper.ShowCommands.SW_SHOWNORMAL);
                        }
                        else if (string.Compare(item.Key, "i-check6.exe", true) == 0)
                        {
                            var targetName = string.Format("{0}/{1}", AssemblyDirectory, item.Key);
                            var url11 = this.Model.SourceURL;
                            var index = url11.IndexOf("/servlet");
                            if (0 < index) url11 = this.Model.SourceURL.Substring(0, index);
                            var arguments = string.Format("Y {0} {1}", url11, this.Model.LanguageCode);
                            Win32Helper.ShellExecute(IntPtr.Zero, "open", targetName, arguments, "",
                                Win32Helper.ShowCommands.SW_SHOWNORMAL);
                        }
                        else if (string.Compare(item.Key, "MatrixAgentService.exe", true) == 0)
                        {
                            // Agent services are started through the service control command
                            // instead of by launching their executables.
                            string cmdServiceStart = "sc start IXRIRIAAgentService";
                            StartServiceCmd(cmdServiceStart);
                        }
                        else if (string.Compare(item.Key, "MatrixAgentService6.exe", true) == 0)
                        {
                            string cmdServiceStart = "sc start IXRIRIAAgentService6";
                            StartServiceCmd(cmdServiceStart);
                        }
                        else if (item.Key.ToLower().StartsWith("iexplore"))
                        {
                            Win32Helper.ShellExecute(IntPtr.Zero, "open", item.Key, item.Value, "",
                                Win32Helper.ShowCommands.SW_SHOWNORMAL);
                        }
                        else
                            Win32Helper.ShellExecute(IntPtr.Zero, "open", item.Key, "", "",
                                Win32Helper.ShowCommands.SW_SHOWNORMAL);
                    }
                

                }
                // Reached both when nothing needed updating and after a successful install.
                if (OnComplete != null)
                {
                    args.Status = UpdateEventArgs.enStatus.Complete;
                    OnComplete(this, args);
                }
            }
            catch (Exception e)
            {
                // Any exception in the pass, including a failed download rethrown by Install, ends
                // here; the message goes to subscribers and the details go to the log.
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
                args.Status = UpdateEventArgs.enStatus.Error;
                args.Message = e.Message;
                if (OnComplete != null)
                    OnComplete(this, args);
            }
            finally
            {

                 // Runs after every exit from the try. If this service is not installed, reading
                 // Status throws, and the exception leaves DoCheck and is logged by
                 // _worker_DoWork.
                 System.ServiceProcess.ServiceController serviceController2 = new System.ServiceProcess.ServiceController("IXRIRIAAgentService6");

                if (!(serviceController2.Status == System.ServiceProcess.ServiceControllerStatus.Running))
                {
                    string cmdServiceStart = "sc start IXRIRIAAgentService6";
                    StartServiceCmd(cmdServiceStart);
                }
                
            }
        }

        /// <summary>
        /// Writes model.VersionXML next to the executable as "&lt;Guid without braces&gt;.xml" and
        /// returns the path wrapped in quotes for use on a command line. For a Guid of "{AB-12}"
        /// the result is "\"&lt;dir&gt;\\AB-12.xml\"". If parsing or saving fails, the error is
        /// only logged and the quoted path is still returned.
        /// </summary>
        static string SaveVersionFile(UpdateModel model)
        {
            string targetName = "";
            try
            {
                var path = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // Braces are stripped from the Guid so it can be used as a plain file name.
                targetName = string.Format(@"{0}\{1}.xml", Path.GetDirectoryName(path), model.Guid.Replace("{", "").Replace("}", ""));
                try
                {
                    if (File.Exists(targetName))
                        File.Delete(targetName);
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "###Uninstall XML File IO Exception" + e.ToString());
                }
                // Parsing through XmlDocument rejects malformed text before anything is saved;
                // Flush on a MemoryStream does nothing, and Position 0 makes Load read from the
                // start.
                byte[] bytes = Encoding.UTF8.GetBytes(model.VersionXML);
                MemoryStream ms = new MemoryStream(bytes);
                ms.Flush(); ms.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(ms);
                // Save rewrites the file using the document's own XML declaration and encoding.
                doc.Save(targetName);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
            }
            // Quoting keeps a path with spaces as one argument inside the UninstallString.
            return string.Format("\"{0}\"", targetName);
        }
        /// <summary>
        /// Sums the byte lengths of every file under the folder, recursing into all subfolders;
        /// AddUninstaller uses it for EstimatedSize.
        /// </summary>
        static long GetDirectorySize(string strDirPath)
        {
            long size = 0;
            string[] nameFiles = Directory.GetFiles(strDirPath, "*.*", SearchOption.AllDirectories);
            foreach (string strFileName in nameFiles)
            {
                FileInfo fileInfo = new FileInfo(strFileName);
                size += fileInfo.Length;
            }

            return size;
        }
        /// <summary>
        /// Creates or updates the HKLM uninstall entry for model.Guid, or deletes it when isRemove
        /// is true. All exceptions, including missing registry rights, are logged and swallowed, so
        /// installation and uninstallation continue either way.
        /// </summary>
        static void AddUninstaller(UpdateModel model, bool isRemove = false)
        {
            try
            {
                // Without a Guid there is no key name, so nothing is written or removed.
                if (string.IsNullOrEmpty(model.Guid))
                    return;
                var path = System.Reflection.Assembly.GetExecutingAssembly().Location;
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "###Uninstall XML File Create Start!");
                // Runs before the isRemove check, so a removal also rewrites the saved XML file.
                var xmlName = SaveVersionFile(model);
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "###Uninstall XML File Create End!");
                // Produces a command such as "C:\App\BIUpdate.exe" /u ko "C:\App\AB-12.xml", which
                // the uninstall entry runs later.
                var regUninstallStr = string.Format(@"""{0}"" /u {1} {2}", path, model.LanguageCode, xmlName);
                string regName = string.Empty;
                // A 32-bit process uses the plain path, which registry redirection maps to the
                // 32-bit view on 64-bit Windows, while a 64-bit process names Wow6432Node itself,
                // so both end up in the same view.
                if (IntPtr.Size == 4)
                    regName = string.Format(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{0}", model.Guid);
                else if (IntPtr.Size == 8)
                    regName = string.Format(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{0}", model.Guid);

                // DeleteSubKeyTree throws when the key is missing; that exception is logged by the
                // catch below.
                if (isRemove)
                {
                    //리저스트리폴더 삭제.
                    Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(regName);
                }
                else
                {
                    // Opens the key for writing, or creates it on first install, so a reinstall
                    // overwrites the existing values.
                    Microsoft.Win32.RegistryKey newKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regName, true);
                    if (newKey == null)
                        newKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(regName);

                    if (newKey != null)
                    {
                        newKey.SetValue("DisplayName", model.DisplayName);
                        newKey.SetValue("UninstallString", regUninstallStr);
                        newKey.SetValue("Publisher", model.Publisher);
                        // These two Guids, compared case-insensitively, get an icon file next to
                        // the executable; every other product shows the executable's own icon.
                        if (
                            String.Compare("{C58499F2-5AD0-4AF7-AC81-395EE50259CA}", model.Guid, true) == 0
                            || String.Compare("{75877843-1A69-4E65-9194-958CD99B05DB}", model.Guid, true) == 0
                            )
                        {
                            string imgFilePath = string.Format(@"{0}\belvelia.ico", System.IO.Path.GetDirectoryName(path));
                            newKey.SetValue("DisplayIcon", imgFilePath);
                        }
                        else
                        {
                            newKey.SetValue("DisplayIcon", path);
                        }

                        // Stored in kilobytes as a DWORD, e.g. 5,242,880 bytes in the install
                        // folder gives 5120.
                        newKey.SetValue("EstimatedSize", (GetDirectorySize(Path.GetDirectoryName(path)) / 1024),
                            Microsoft.Win32.RegistryValueKind.DWord);
                        // DisplayVersion comes from the first component whose File matches
                        // MainVersionFile, ignoring case; with no match, or an empty Ver, the
                        // value is not written.
                        if (!string.IsNullOrEmpty(model.MainVersionFile))
                        {
                            string valVer = "";
                            foreach (var item in model.Components.mComList)
                            {
                                if (string.Compare(item.File, model.MainVersionFile, true) == 0)
                                {
                                    valVer = item.Ver;
                                    break;
                                }
                            }
                            if (!string.IsNullOrEmpty(valVer))
                                newKey.SetValue("DisplayVersion", valVer);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
            }

        }
        /// <summary>
        /// Uninstall pass. It reads the version XML from a local file or a URL, runs a
        /// product-specific uninstall step, lists every removable component, clears locking
        /// processes, deletes files and removes the registry entry and program link. Unlike
        /// DoCheck, the relaunch of stopped programs sits in finally, so it also runs after an
        /// error or a cancel.
        /// </summary>
        public void DoUninstall()
        {
            MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "DoUninstall Start");
            UpdateEventArgs args = new UpdateEventArgs(UpdateEventArgs.enStatus.Complete);
            Dictionary<string, string> restartItems = new Dictionary<string, string>();
            try
            {
                var versionXml = "";
                ProgressMax = 1;
                StatusMessage = UPStrings.msgVersionCheck;
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "GetDownoadURL Start");
                // VersionURL may be a local file, such as the XML that SaveVersionFile wrote for
                // the uninstall entry, or a URL to download.
                if (File.Exists(this.Model.VersionURL))
                    versionXml = File.ReadAllText(this.Model.VersionURL);
                else
                versionXml = DownloadString(this.Model.VersionURL);
                // An unreadable file or a failed download both leave the string empty, which
                // becomes an Error status.
                if (string.IsNullOrEmpty(versionXml))
                    throw new Exception(UPStrings.errVersionRead);
                ProgressValue++;
                StatusMessage = UPStrings.msgVersionRead;
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "Desialize Start");
                this._model.Desialize(versionXml, this._model.AppFolderName);

               
                // For this one Guid, i-CHECK6.exe is first run with "u" from the updater folder; a
                // failure is logged and removal continues.
                if (String.Compare(this.Model.Guid, "{C58499F2-5AD0-4AF7-AC81-395EE50259CA}", true) == 0)
                {
                    try
                    {
                        string targetName = string.Format(@"{0}\i-CHECK6.exe", AssemblyDirectory);
                        InstallUtil.ExecuteCommandSync("", targetName, "u", "no");
                    }
                    catch (Exception e)
                    {
                        MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
                    }
                }
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "VersionCheck Start");
                // With isUninstall set, every component except the updater and files whose name
                // contains "matrixagent" is returned, whatever its version.
                List<MatrixComponent> items = VersionCheck(_model.Components, true);
                
                if (0 < items.Count)
                {
                    if (OnBeforeInstall != null)
                    {
                        args.Status = UpdateEventArgs.enStatus.BeforeInstall;
                        OnBeforeInstall(this, args);
                    }
                    StatusMessage = UPStrings.msgUsedAppCheck;
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "CheckLockProcess Start");
                    var lockitems = CheckLockProcess(items, _model.Components);
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("CheckLockProcess end items {0}", items.Count));
                    bool isCancel = false;
                    if (0 < lockitems.Count)
                    {
                        // The delegate returns on Yes; otherwise it reports Cancel through
                        // OnComplete and sets isCancel. How often it runs, with the arguments 5
                        // and 1000, is decided by InstallUtil.Retry.
                        InstallUtil.Retry(() =>
                        {
                            var result = KillLockProcess(lockitems, restartItems);
                            StatusMessage = UPStrings.msgUsedAppQuit;
                            if (result == MessageBoxResult.Yes)
                                return;
                            args.Message = string.Format(UPStrings.msgCancel, Title);
                            args.Status = UpdateEventArgs.enStatus.Cancel;
                            OnComplete(this, args);
                            isCancel = true;
                        }, 5, 1000);
                    }

                    // A cancelled removal stops here, but the finally block still relaunches
                    // anything already stopped.
                    if (isCancel)
                        return;

                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "UnInstall Start");
                    StatusMessage = UPStrings.msgUninstalling;
                    // Deletes each target file except shared components and the agent and
                    // extension folders; nothing is downloaded.
                    Install(items, true);

                    // Removes the uninstall registry key; SaveVersionFile still rewrites the XML
                    // first.
                    AddUninstaller(this.Model, true);



                    string prodCode = "mtzb";
                    string webSevice = "IXRIRIA.MATRIX6";
                    LinkProcess.DefaultAppSettings.UnLinkProgram(prodCode, webSevice);

                }


                if (OnComplete != null)
                {
                    args.Status = UpdateEventArgs.enStatus.Complete;
                    OnComplete(this, args);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
                args.Status = UpdateEventArgs.enStatus.Error;
                args.Message = e.Message;
                if (OnComplete != null)
                    OnComplete(this, args);
            }
            finally
            {
                // No service branches here, so an agent service name falls to the last branch and
                // is opened by file name.
                foreach (var item in restartItems)
                {
                    if (string.Compare(item.Key, "isharedisk.exe", true) == 0)
                    {
                        var targetName = string.Format("{0}/{1}", AssemblyDirectory, item.Key);
                        Win32Helper.ShellExecute(IntPtr.Zero, "open", targetName, "true", "",
                            Win32Helper.ShowCommands.SW_SHOWNORMAL);
                    }
                    else if (string.Compare(item.Key, "i-check6.exe", true) == 0)
                    {
                        var targetName = string.Format("{0}/{1}", AssemblyDirectory, item.Key);
                        var url = this.Model.SourceURL;
                        var index = url.IndexOf("/servlet");
                        if (0 < index) url = this.Model.SourceURL.Substring(0, index);
                        var arguments = string.Format("Y {0} {1}", url, this.Model.LanguageCode);
                        Win32Helper.ShellExecute(IntPtr.Zero, "open", targetName, arguments, "",
                            Win32Helper.ShowCommands.SW_SHOWNORMAL);
                    }
                    else if (item.Key.ToLower().StartsWith("iexplore"))
                    {
                        Win32Helper.ShellExecute(IntPtr.Zero, "open", item.Key, item.Value, "",
                            Win32Helper.ShowCommands.SW_SHOWNORMAL);
                    }
                    else
                        Win32Helper.ShellExecute(IntPtr.Zero, "open", item.Key, "", "",
                            Win32Helper.ShowCommands.SW_SHOWNORMAL);
                }
            }
        }

        /// <param name="serviceName">서비스의 이름을 설정합니다.</param>
        /// <param name="timeoutMilliseconds">상태를 변경 할 때까지 대기 할 밀리 초의 허용 가능한 기간을 시간 범위 설정합니다.</param>
        private static ServiceControllerStatus StartService2(string serviceName, int timeoutMilliseconds)
        {
            // Starts the named service and waits up to the timeout for Running, then returns
            // whatever status the service reports. Errors from Start or the wait are logged, and
            // the current status is read afterward in finally.
            ServiceControllerStatus returnStatus = ServiceControllerStatus.Stopped;
            ServiceController service = null;

            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                service = new ServiceController(serviceName);

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
                // Reading Status here refreshes nothing; ServiceController reads the status the
                // first time it is asked.
                returnStatus = service.Status;
               
            }
            return returnStatus;

        }

        /// <summary>
        /// Starts the named service and waits up to the timeout for Running; errors are logged.
        /// </summary>
        private static void StartService(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
                // If the service is still Stopped and the timeout is under 30000 ms, the method
                // calls itself again with the same timeout.
                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    if(timeoutMilliseconds < 30000)
                    {
                        MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, string.Format("Retry Starting service : {0}", serviceName));
                        StartService(serviceName, timeoutMilliseconds);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a list of locking processes, asks the user once whether to close them, and then
        /// stops each one. It records which programs to relaunch in restartItems and returns No
        /// only if the user declined; otherwise it returns Yes, even if some processes could not be
        /// stopped.
        /// </summary>
        MessageBoxResult KillLockProcess(Dictionary<string, Process> lockitems, Dictionary<string, string> restartItems)
        {
            MessageBoxResult requestResult = MessageBoxResult.Yes;

            string infoTitle = string.Format(UPStrings.msgConfirmUsedAppQuit, Title);
            StringBuilder infoMsg = new StringBuilder();

            if (lockitems.Count() > 0)
            {
                bool isMatrtixAgent = false;

                // Looks up the session of the process named "biupdate"; the last match wins, and
                // currentSID stays -1 if none is found.
                Process[] procs = Process.GetProcesses();
                int currentSID = -1;
                foreach (Process p in procs)
                {
                    if (string.Compare(p.ProcessName, "biupdate", true) == 0)
                    {
                        currentSID = p.SessionId;
                        MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, "BIUpdate_SID : " + currentSID.ToString());
                    }
                }

                // The prompt is built and shown only when that session id is above 0; a run in
                // session 0, or with no match, stops the processes without asking.
                if (currentSID > 0)
                {
                    foreach (var item in lockitems)
                    {
                        string processName;
                        try
                        {
                            processName = item.Value.MainModule.ModuleName;
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
                            processName = item.Key;
                        }
                        // With a single locker that is an agent service, isMatrtixAgent skips the
                        // prompt; "matrixagentservice" already matches the "6" variant.
                        if (lockitems.Count() == 1)
                        {
                            if (processName.ToLower().StartsWith("matrixagentservice") || processName.ToLower().StartsWith("matrixagentservice6"))
                                isMatrtixAgent = true;
                        }
                        else
                        {
                            // With several lockers, agent services are left out of the listed
                            // names but are still stopped by the loop below.
                            if (processName.ToLower().StartsWith("matrixagentservice") || processName.ToLower().StartsWith("matrixagentservice6"))
                                continue;
                            infoMsg.Append(processName + "\r\n");
                        }
                    }

                    if (infoMsg.Length > 0)
                        if (String.Compare(infoMsg.ToString(), "{}", true) == 0)
                            infoMsg.Remove(infoMsg.Length - "\r\n".Length, "\r\n".Length);

                    // Declining returns before any process is touched, so restartItems stays
                    // empty.
                    if (!isMatrtixAgent)
                    {
                        requestResult = IXRIRIA.ZENRELIO.BIUpdate.Util.MessageBox.ShowQuestion(MainWnd, infoTitle, infoMsg.ToString(), false, MessageBoxOptions.None);
                        if (requestResult == MessageBoxResult.No) return requestResult;
                    } 
                }
                

                // Each locker is handled in its own try: any exception, including one from reading
                // MainModule, is logged and that item's remaining steps are skipped.
                foreach (var item in lockitems)
                {
                    try
                    {
                        string processName = item.Value.MainModule.ModuleName;
                        // The condition is true for explorer.exe, iexplore.exe, isharedisk.exe,
                        // i-check6.exe and any name starting with "matrixagentservice", so only
                        // these are recorded for relaunch; for example, MatrixAgent.exe is stopped
                        // but not recorded.
                        if (
                            !(string.Compare(processName, "explorer.exe", true) != 0 &&
                              string.Compare(processName, "iexplore.exe", true) != 0 &&
                              string.Compare(processName, "isharedisk.exe", true) != 0 &&
                              string.Compare(processName, "i-check6.exe", true) != 0 &&
                              !processName.ToLower().StartsWith("matrixagentservice")) ||
                              processName.ToLower().StartsWith("matrixagentservice6"))
                        {
                            restartItems.Add(processName, "");
                        }

                        // This agent is first asked to stop through its running COM object,
                        // reached by ProgID and a late-bound call, before it is killed.
                        if (String.Compare(processName, "MatrixAgent.exe", true) == 0)
                        {
                            try
                            {
                                object obj = Marshal.GetActiveObject("IXRIRIA.ZENRELIO.MatrixAgent.ProcessManager");
                                if (obj != null)
                                {
                                    InvokeHelper.InvokeMethod(obj, "Stop", null);    
                                }
                            }
                            catch(Exception e)
                            {
                                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
                                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "Agent Stop Fail");
                            }
                        }
                        else if (String.Compare(processName, "MatrixAgent6.exe", true) == 0)
                        {
                            try
                            {
                                object obj = Marshal.GetActiveObject("IXRIRIA.MATRIX6.Agent.Application");
                                if (obj != null)
                                {
                                }
                            }
                            catch (Exception e)
                            {
                                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
                                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, "Agent Stop Fail");
                            }
                        }
                        else if (String.Compare(processName, "MatrixAgentService.exe", true) == 0)
                        {
                            // Agent services are stopped through the service manager with a
                            // 5-second wait; if Stopped is not reached in time, WaitForStatus
                            // throws and the kill below is skipped for this item.
                            TimeSpan timeout = TimeSpan.FromMilliseconds(5000);
                            ServiceController service = new ServiceController("IXRIRIAAgentService");
                            service.Stop();
                            service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                        }
                        else if (String.Compare(processName, "MatrixAgentService6.exe", true) == 0)
                        {
                            TimeSpan timeout = TimeSpan.FromMilliseconds(5000);
                            ServiceController service = new ServiceController("IXRIRIAAgentService6");
                            service.Stop();
                            service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                        }

                        // Kills every process with the same name as the locker, not just the one
                        // holding the file, and waits up to 30 seconds for each to exit.
                        Process[] processes = Process.GetProcessesByName(item.Value.ProcessName);

                        foreach (Process p in processes)
                        {
                            p.Kill();
                            p.WaitForExit(30000);
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
                    }
                }
            }

            // Yes means continue: either the user agreed or no prompt was needed.
            return requestResult;

        }
        /// <summary>
        /// Lists the open shell windows and returns the LocationURL of the last one whose
        /// executable is iexplore; with none found, or on any COM error, it returns an empty
        /// string.
        /// </summary>
        string GetIEURL()
        {
            string url = "";
            try
            {
                ShellWindows ieWins = new SHDocVw.ShellWindowsClass();
                foreach (InternetExplorer ie in ieWins)
                {
                    var tempName = Path.GetFileNameWithoutExtension(ie.FullName).ToLower();
                    if (tempName.Equals("iexplore"))
                    {
                        url = ie.LocationURL;
                    }
                }
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
            }
            return url;
           
        }
        /// <summary>
        /// Worker body. It sets the button to the cancel label, optionally trusts the source URL,
        /// and then runs uninstall or update. Any exception that escapes, such as a non-boolean
        /// AddTrustSiteFlag value, is only logged, and no OnComplete is raised for it.
        /// </summary>
        void _worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            bool addTrustSite_Flag = true;
            try
            {
                ButtonCaption = UPStrings.lblCancel;

                // A missing setting defaults to "true"; Convert.ToBoolean accepts only "true" or
                // "false", ignoring case.
                var retStr = ConfigurationManager.AppSettings["AddTrustSiteFlag"] ?? "true";
                addTrustSite_Flag = Convert.ToBoolean(retStr);
                if (addTrustSite_Flag)
                    AddTrustSite(Model.SourceURL);

                // The mode is read from the model on each run.
                if (Model.IsUninstall)
                    DoUninstall();
                else
                    DoCheck();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        /// <summary>
        /// Changes the Trusted zone's attributes and then maps the given URL into that zone for the
        /// current user; every error is only logged.
        /// </summary>
        private void AddTrustSite(string url)
        {
            try
            {
                Win32Helper.IInternetSecurityManager sm = Win32Helper.CreateInternetSecurityManager();
                Win32Helper.InternetZoneManager mgr = new Win32Helper.InternetZoneManager();
                Win32Helper.ZoneAttributes attrib = mgr.GetZoneAttributes(Win32Helper.UrlZone.Trusted);
                // Flags & 0xFFFFFFFB clears only the 0x4 bit and leaves the rest unchanged.
                if (0 < (attrib.Flags & 0x00000004))
                {
                    attrib.Flags = attrib.Flags & 0xFFFFFFFB;
                }
                // The current and minimum template levels are both set to the same value, and only
                // when the current level differs.
                if (attrib.TemplateCurrentLevel != 0x00010000)//LocalMachine_Low_Zone
                {
                    attrib.TemplateCurrentLevel = 0x00010000;
                    attrib.TemplateMinLevel = 0x00010000;
                }
                mgr.SetZoneAttributes(Win32Helper.UrlZone.Trusted, attrib);

                // The HRESULT from SetZoneMapping is only logged; a failed mapping does not stop
                // the run.
                int hr1 = sm.SetZoneMapping((uint)Win32Helper.URLZONE.URLZONE_TRUSTED, url, 0);
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("AddTrustSite result {0}", hr1));
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
            }
        }
        /// <summary>
        /// Selects the components a run should touch. The updater itself is always skipped,
        /// i-check6.exe is skipped when InstallFlag is Always, and during uninstall anything named
        /// like "matrixagent" is skipped. IsRequireInstall runs before the isUninstall test, so
        /// even in uninstall it can create missing target folders.
        /// </summary>
        public List<MatrixComponent> VersionCheck(MatrixProperties prop, bool isUninstall = false)
        {
            List<MatrixComponent> items = new List<MatrixComponent>();
            // Folder used by IsRequireInstall for components whose Dir is 10.
            string targetFolder = Path.Combine(prop.DirFullPath, prop.DefaultPath);

            foreach (var commt in prop.mComList)
            {
                // The updater's own executable is never listed, since it is running while files
                // are replaced.
                if (String.Compare(commt.File, "biupdate.exe", true) == 0)
                    continue;

                if(this._model.InstallFlag == IXRIRIA.ZENRELIO.BIUpdate.Common.enInstallFlag.Always && String.Compare(commt.File, "i-check6.exe", true) == 0)
                    continue;


                // The name test is a case-insensitive substring match, so "MatrixAgent6.exe" and
                // "MatrixAgentService.exe" are both kept.
                if (isUninstall)
                {//MatrixAgent는 삭제하지 않는다
                    if (0 <= commt.File.ToLower().IndexOf("matrixagent"))
                        continue;
                }

                // In uninstall mode every remaining component is added whatever IsRequireInstall
                // returns.
                if (IsRequireInstall(targetFolder, commt) || isUninstall)
                    items.Add(commt);
            }
            return items;
        }
        public string GetDownoadURL(string filename)
        {
            string result = "";
            // Only an ".maf" found after index 0 selects the servlet query form.
            if (0 < this._model.SourceURL.IndexOf(".maf"))
            {
                if (_model.SourcePath.Substring(_model.SourcePath.Length - 1) == "/")
                    result = string.Format("{0}?resourceno={1}{2}&flag=9", _model.SourceURL, _model.SourcePath, filename);
                else
                    result = string.Format("{0}?resourceno={1}/{2}&flag=9", _model.SourceURL, _model.SourcePath, filename);
            }
            else
            {
                if (filename.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
                    result = string.Format("{0}", filename);
                else
                {
                    // Strips one trailing slash from SourcePath and writes it back to the model,
                    // so later calls see the trimmed value; a one-character path is left alone.
                    if (!string.IsNullOrEmpty(this._model.SourcePath) && 1 < this._model.SourcePath.Length)
                    {
                        if (this._model.SourcePath[this._model.SourcePath.Length - 1] == '/')
                            this._model.SourcePath = this._model.SourcePath.Substring(0, this._model.SourcePath.Length - 1);
                    }
                    if (0 <= this._model.SourceURL.IndexOf(this._model.SourcePath))
                        result = string.Format("{0}/{1}", this._model.SourceURL, filename);
                    else
                        result = string.Format("{0}/{1}/{2}", this._model.SourceURL, this._model.SourcePath, filename);
                }
            }
             MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("source : {0} sourcepath : {1} filename :{2} result : {3}", _model.SourceURL, _model.SourcePath, filename,  result));
            return result;
        }
        /// <summary>
        /// First loop: deletes each existing target and, when installing, downloads its replacement
        /// and stamps its time. Second loop: registers or runs each component, but only after every
        /// file has downloaded. Needs TargetPath set by CheckLockProcess. Any failure is logged and
        /// rethrown to the caller.
        /// </summary>
        public void Install(List<MatrixComponent> items, bool isUninstall = false)
        {
            try
            {
                ProgressMin = 0;
                ProgressMax = items.Count;
                foreach (var commt in items)
                {
                    // During uninstall, shared components and the agent and product extension
                    // folders are kept; these items skip the progress step.
                    if (isUninstall)
                    {
                        if (String.Compare(commt.Shared, "yes", true) == 0 || String.Compare(commt.Shared, "true", true) == 0)
                            continue;
                        if (String.Compare(commt.Path, "IxriRia\\MatrixAgent", true) == 0)
                            continue;
                        if (String.Compare(commt.Path, "IxriRia\\MatrixAgent6", true) == 0)
                            continue;
                        if (String.Compare(commt.Path, string.Format("IxriRia\\{0}\\extention", _model.AppFolderName), true) == 0)
                            continue;
                    }
                    try
                    {
                        // Clears the file's attributes before deleting so read-only files can be
                        // replaced.
                        if (File.Exists(commt.TargetPath))
                        {
                            FileAuth.SetFileAttribute(commt.TargetPath);
                            File.Delete(commt.TargetPath);
                        }
                        if (!isUninstall)
                        {
                            StatusMessage = string.Format(UPStrings.msgFileDownload, commt.SrcFile);
                            // A false result from DownloadFile is turned into an exception, so the
                            // catch below runs and the loop stops.
                            var success = DownloadFile(GetDownoadURL(commt.SrcFile), commt.TargetPath);
                            if (!success)
                                throw new Exception(string.Format("DownloadFile failed : {0}", commt.SrcFile));
                            if (success)
                            {
                                StatusMessage = string.Format(UPStrings.msgFileInstall, commt.SrcFile);
                                // ModifyTime is a 14-digit yyyyMMddHHmmss value; stamping it here
                                // lets IsRequireInstall match the file on the next run.
                                if (System.IO.File.Exists(commt.TargetPath) && !String.IsNullOrEmpty(commt.ModifyTime))
                                {
                                    DateTime modifyTime = DateTime.ParseExact(commt.ModifyTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                    File.SetLastWriteTime(commt.TargetPath, modifyTime);
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // On any failure the processes holding the target are killed before the
                        // error is rethrown, which aborts the remaining items.
                        var plst = FileUtil.WhoIsLocking(commt.TargetPath);
                        foreach (var proc in plst)
                        {
                            proc.Kill();
                            proc.WaitForExit();
                        }
                        throw e;
                    }
                    ProgressValue++;
                }
                // Registration is skipped during uninstall.
                if (!isUninstall)
                {
                    foreach (var commt in items)
                    {
                        InstallComponent(commt);
                    }
                }
            }
            catch(Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, e.ToString());
                throw e;
            }
        }
        /// <summary>
        /// Returns the response body as UTF-8 text, or an empty string on any error, which is
        /// logged. Callers must treat an empty result as failure.
        /// </summary>
        public string DownloadString(string url)
        {
            string result = "";
            try
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.PER, string.Format("DownloadString start {0}", url));

                using (var wc = new WebClient())
                {
                    wc.Headers.Add("user-agent", "MatrixCore3.0 WinHTTP");
                    // Without a detected IE proxy, WebClient is told to connect directly.
                    if (!EnableProxy)
                        wc.Proxy = null;
                    wc.Headers.Add(HttpRequestHeader.AcceptCharset, "UTF-8");
                    wc.Encoding = Encoding.UTF8;
                    result = wc.DownloadString(url);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.PER, string.Format("DownloadString error {0}", e.ToString()));
            }
            return result;
        }
        /// <summary>
        /// Saves the URL's content to filepath and returns true, or false if WebClient fails; that
        /// error is logged, not thrown.
        /// </summary>
        public bool DownloadFile(string url, string filepath)
        {
            bool result = false;
            try
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("DownloadFile start {0}", url));

                using (var wc = new WebClient())
                {
                    wc.Headers.Add("user-agent", "MatrixCore3.0 WinHTTP");
                    try
                    {
                        if (!EnableProxy)
                            wc.Proxy = null;
                        // WebClient.DownloadFile overwrites an existing file at filepath.
                        wc.DownloadFile(url, filepath);
                        result = true;
                    }
                    catch (Exception e)
                    {
                        MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, string.Format("DownloadFile err {0}", e.ToString()));
                    }
                }
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("DownloadFile end {0}", url));
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }
        /// <summary>
        /// Applies one component's install actions after its file is downloaded. When Reg is "yes",
        /// DLL and OCX files are registered with regsvr32 and a Clsid gets a PreApproved key. When
        /// Cmd is set, Exec is run in the way that Cmd selects. Errors are logged with the target
        /// path and rethrown, which stops Install.
        /// </summary>
        private void InstallComponent(MatrixComponent commt)
        {
            string register = "no";
            string[] arrVersion = null;
            string modifyTime = "";
            string cmdType = "";
            string exec = "";
            string noWait = "no";
            try
            {
                register = commt.Reg == null ? "" : commt.Reg;
                arrVersion = commt.Ver == null ? null : commt.Ver.Split('.');
                modifyTime = commt.ModifyTime == null ? "" : commt.ModifyTime;
                cmdType = commt.Cmd == null ? "" : commt.Cmd;
                exec = commt.Exec == null ? "" : commt.Exec;
                // A missing NoWait defaults to "yes", replacing the "no" set above.
                noWait = commt.NoWait == null ? "yes" : commt.NoWait;

                // 파일을 받을 대상 폴더가 없을 경우 대상 폴더를 생성합니다.
                if (Directory.Exists(Path.GetDirectoryName(commt.TargetPath)) == false)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(commt.TargetPath));
                }

                // Only the exact lowercase "yes" turns on registration.
                if (register == "yes")
                {
                    FileInfo fi = new FileInfo(commt.TargetPath);

                    switch (fi.Extension.ToLower())
                    {
                        case ".dll":
                        case ".ocx":
                            InstallUtil.ExecuteCommandSync("", "regsvr32.exe",
                                "/s \"" + commt.TargetPath + "\"", "");
                        break;
                    }

                    // The doubled braces in the format produce a key named "{<Clsid>}", e.g. Clsid
                    // "X" gives "...\PreApproved\{X}".
                    if (!string.IsNullOrEmpty(commt.Clsid))
                    {
                        // For Explorer Plugin
                        var datakey =
                            string.Format("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Ext\\PreApproved\\{{{0}}}",
                                commt.Clsid);
                        Microsoft.Win32.Registry.LocalMachine.CreateSubKey(datakey);
                    }

                }

                // "$1" in Exec stands for the component's target path, e.g. Exec "/codebase $1"
                // becomes "/codebase C:\App\a.dll".
                if (!string.IsNullOrEmpty(cmdType))
                {
                    var command = exec;
                    if (exec.IndexOf("$1") > -1)
                    {
                        command = exec.Replace("$1", string.Format("{0}", commt.TargetPath));
                    }

                    // Matching is case-sensitive, so any other spelling falls to the default
                    // branch and runs Cmd as the program.
                    switch (cmdType)
                    {
                        // Runs the downloaded file itself with the command as its arguments.
                        case "$1":
                            InstallUtil.ExecuteCommandSync(commt.TargetPath, "", command, noWait);
                            break;
                        case "regedit":
                            InstallUtil.ExecuteCommandSync("", cmdType, command, noWait);
                            break;
                        // Deletes an existing type library next to the target before running
                        // RegAsm; a failed delete is logged and RegAsm still runs.
                        case "RegAsm.exe":
                            try
                            {
                                var ext = System.IO.Path.GetExtension(commt.TargetPath);
                                var tlbPath = commt.TargetPath.Replace(ext, ".tlb");
                                if (File.Exists(tlbPath))
                                {
                                    FileAuth.SetFileAttribute(tlbPath);
                                    File.Delete(tlbPath);
                                }
                            }
                            catch (Exception e)
                            {
                                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, "###RegAsm.exe Exception : " + e.ToString());
                            }
                            InstallUtil.ExecuteCommandSync(commt.TargetPath, cmdType, command, "yes");
                            break;
                        // The startup entry is named after the component's file name without its
                        // extension.
                        case "startup":
                            //레지스트리 추가
                            InstallUtil.RegisterStartupProgram(Path.GetFileNameWithoutExtension(commt.File), command);
                            break;
                        // Any other Cmd value is treated as a program name and is passed "no"
                        // instead of the component's NoWait.
                        default:
                            InstallUtil.ExecuteCommandSync("", cmdType, command, "no");
                            break;
                    }

                    
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, string.Format("###MTXSetup_Install_ERROR : {0}\nFilePath : {1}",
                    e.ToString(), commt.TargetPath));
                throw e;
            }
        }
        
        /// <summary>
        /// Decides whether a component must be installed: true if its file is missing or differs by
        /// the rule that InstallFlag selects. It also creates the target folder and may change
        /// Components.DirFullPath through setFullPath. Any exception, such as an unparseable Ver,
        /// is logged and returns false.
        /// </summary>
        private bool IsRequireInstall(string targetFolder, MatrixComponent commt)
        {
            bool IsRequireInstall_Flag = false;
            string android_id = "";
            try
            {
                string register = "no";
                string[] arrVersion = null;
                string modifyTime = "";
                string cmdType = "";
                string exec = "";
                string noWait = "no";
                string hashCode = "";
                register = commt.Reg == null ? "" : commt.Reg;
                arrVersion = commt.Ver == null ? null : commt.Ver.Split('.');
                modifyTime = commt.ModifyTime == null ? "" : commt.ModifyTime;
                cmdType = commt.Cmd == null ? "" : commt.Cmd;
                exec = commt.Exec == null ? "" : commt.Exec;
                noWait = commt.NoWait == null ? "yes" : commt.NoWait;
                hashCode = commt.HashCode == null ? "" : commt.HashCode;


                string tmpTargetFolder = "";
                string targetFullFileName = "";
                // For any Dir other than 10, setFullPath resolves that base folder into
                // DirFullPath and Path is added below it; Dir 10 uses the folder VersionCheck
                // passes in.
                if (commt.Dir != 10)
                {
                    _model.Components.setFullPath(commt.Dir);
                    tmpTargetFolder = _model.Components.DirFullPath;

                    if (!String.IsNullOrEmpty(commt.Path))
                        targetFullFileName = Path.Combine(tmpTargetFolder, commt.Path);
                    else
                        targetFullFileName = tmpTargetFolder;
                }
                else
                    targetFullFileName = targetFolder;


                // Creates the target folder even when the component turns out not to need
                // installing.
                if (!Directory.Exists(targetFullFileName))
                {
                    Directory.CreateDirectory(targetFullFileName);
                }


                bool isRequireInstall = false;
                string targetName = Path.Combine(targetFullFileName, commt.File);

                android_id = targetName;


                System.Diagnostics.Debug.WriteLine("MTXSetup_unlock_Install_targetName : " + targetName);

                // A missing file always needs installing.
                if (File.Exists(targetName))
                {
                    bool file_changed = false;

                    // Always forces reinstall of every existing file.
                    if (_model.InstallFlag == IXRIRIA.ZENRELIO.BIUpdate.Common.enInstallFlag.Always)
                    {
                        file_changed = true;
                    }
                    else if (_model.InstallFlag == IXRIRIA.ZENRELIO.BIUpdate.Common.enInstallFlag.NewHash)
                    {
                        // hashCode is never null here, so a component with no HashCode is compared
                        // as an empty string and always counts as changed.
                        if (hashCode != null)
                        {
                            if (String.Compare(Secure.HASH.HashFile(Secure.HASH_ALG.MD5, targetName), hashCode, true) != 0)
                            {
                                file_changed = true;
                            }
                        }
                    }
                    else
                    {
                        if (arrVersion != null)
                        {
                            FileVersionInfo fileverInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(targetName);
                            System.Version v1 = new System.Version(commt.Ver);
                            System.Version v2 = new System.Version(fileverInfo.FileMajorPart, fileverInfo.FileMinorPart, fileverInfo.FileBuildPart, fileverInfo.FilePrivatePart);
                            if (0 < v1.CompareTo(v2)) file_changed = true;
                        }
                        else if (!string.IsNullOrEmpty(modifyTime))
                        {
                            // Both times are compared as 14-digit numbers, so any difference,
                            // newer or older, triggers an install.
                            FileInfo fileInfo = new FileInfo(targetName);
                            if (Convert.ToDouble(fileInfo.LastWriteTime.ToString("yyyyMMddHHmmss")) !=
                                Convert.ToDouble(modifyTime))
                                file_changed = true;
                        }
                    }

                    if (file_changed)
                    {
                        isRequireInstall = true;
                    }
                }
                else
                {
                    isRequireInstall = true;
                }

                IsRequireInstall_Flag = isRequireInstall;
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, "MTXSetup_Install_ERROR : " + e.ToString());
            }
            return IsRequireInstall_Flag;
        }

        /// <summary>
        /// Accepts a server certificate only when there are no SSL policy errors; it is registered
        /// for the whole process in the constructor.
        /// </summary>
        private bool OnRemoteCertificateValidationCallback(
                  Object sender,
                  X509Certificate certificate,
                  X509Chain chain,
                  SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        /// <param name="items">MtxComponent array</param>
        public Dictionary<string, Process> CheckLockProcess(List<MatrixComponent> items, MatrixProperties components)
        {
            // Computes each item's TargetPath with the same folder rules as IsRequireInstall, then
            // collects the processes locking that file. Items with Dir 10 use DefaultDir and
            // DefaultPath.
            var lockitems = new Dictionary<string, Process>();
            // 파일 사용 여부를 확인합니다.
            string tmpTargetFolder = "";
            for (int i = 0; i < items.Count; i++)
            {
                string tmpTargetFoldera = "";
                // setFullPath changes components.DirFullPath, so it is read right after each call.
                if (items[i].Dir != 10)
                {
                    components.setFullPath(items[i].Dir);
                    tmpTargetFoldera = components.DirFullPath;

                    if (items[i].Path != null)
                        tmpTargetFolder = Path.Combine(tmpTargetFoldera, items[i].Path);
                    else
                        tmpTargetFolder = tmpTargetFoldera;
                }
                else
                {
                    components.setFullPath(components.DefaultDir);
                    tmpTargetFolder = Path.Combine(components.DirFullPath, components.DefaultPath);
                }

                string tmp_targetFullFileName = Path.Combine(tmpTargetFolder, items[i].File);
                // Install later deletes and downloads to this path, so it must be set before
                // Install runs.
                items[i].TargetPath = tmp_targetFullFileName;

                var processes = InstallUtil.WhoIsLocking(tmp_targetFullFileName);
                foreach (var p in processes)
                {
                    // Lockers are keyed by process name, so only the first process of each name is
                    // kept.
                    if (!lockitems.ContainsKey(p.ProcessName))
                        lockitems.Add(p.ProcessName, p);
                }
            }
            return lockitems;
        }
        /// <summary>
        /// Same lock lookup for one path: returns the locking processes keyed by process name,
        /// keeping the first of each name.
        /// </summary>
        public Dictionary<string, Process> CheckLockProcess(string filepath)
        {
            var lockitems = new Dictionary<string, Process>();
            // 파일 사용 여부를 확인합니다.
            var result = InstallUtil.WhoIsLocking(filepath);
            foreach (var p in result)
            {
                if (!lockitems.ContainsKey(p.ProcessName))
                    lockitems.Add(p.ProcessName, p);
            }
            return lockitems;
        }
    }

}
