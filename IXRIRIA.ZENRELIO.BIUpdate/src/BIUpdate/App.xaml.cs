/*
 * Starts the updater. It builds one UpdateModel and a UPViewModel around it. With no command-line
 * arguments it fills the model from app settings, otherwise from the arguments. It then either
 * runs the check silently and shuts down, or opens MainWindow bound to the view model. A first
 * argument of /u switches to uninstall mode after a Yes/No confirmation, and an
 * unhandled-exception handler registered first writes a minidump on any crash.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;

using IXRIRIA.ZENRELIO.BIUpdate.Model;
using IXRIRIA.ZENRELIO.BIUpdate.Common;
using IXRIRIA.ZENRELIO.BIUpdate.Util;
using IXRIRIA.ZENRELIO.BIUpdate.Resource;
using System.Diagnostics;
using System.IO;

namespace IXRIRIA.ZENRELIO.BIUpdate
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
    {
        #region Field
        /// <summary>
        /// Shared with _vm, which wraps this same instance, so values set here are read later
        /// through _vm.Model.
        /// </summary>
        private UpdateModel _model;
        protected UPViewModel _vm;
        #endregion Field

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            try
            {
                // Create Instance
                _model = new UpdateModel();
                _vm = new UPViewModel(_model);
                _model.LanguageCode = "en";
                int hOwner = 0;

                if (e.Args.Length == 0)
                {
                    ReadConfiguration();
                }
                else
                {
                    CultureInfo ci = System.Globalization.CultureInfo.InstalledUICulture;
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.DBG, string.Format("LanguageCode {0}", ci.TwoLetterISOLanguageName));
                    // /u matches case-insensitively and expects the language at args[1] and the
                    // version URL at args[2]; fewer arguments throw into the catch below.
                    if (string.Compare(e.Args[0], "/u", true) == 0)
                    {
                        _model.LanguageCode = e.Args[1];

                        // A Japanese installed UI culture replaces the passed language with jp.
                        if (ci.TwoLetterISOLanguageName == "ja")
                            _model.LanguageCode = "jp";

                        _model.VersionURL = e.Args[2];
                        _model.IsUninstall = true;
                        _vm.Title = UPStrings.lblUninstall;
                        // Answering No shuts down and returns before any window is created or any
                        // check runs.
                        if (global::System.Windows.MessageBox.Show(
                            UPStrings.msgUninstallConfirm, UPStrings.lblUninstall, 
                            MessageBoxButton.YesNo, 
                            MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            Application.Current.Shutdown();
                            return;
                        }
                    }
                    else
                    {
                        // Arguments are positional: 0 SourceURL, 1 SourcePath, 2 VersionFile, 3
                        // InstallFlag as an integer, 4 title, 5 ShowMode, 6 language, 7 owner
                        // window handle, 8 AppFolderName. Missing trailing ones keep their
                        // defaults and extra ones are ignored; three arguments, for example, set
                        // only the URL, path and version file.
                        for (int i = 0; i != e.Args.Length; i++)
                        {
                            if (i == 0) _model.SourceURL = e.Args[i];
                            else if (i == 1) _model.SourcePath = e.Args[i];
                            else if (i == 2) _model.VersionFile = e.Args[i];
                            else if (i == 3) _model.InstallFlag = (enInstallFlag)Convert.ToInt32(e.Args[i]);
                            else if (i == 4) _vm.Title = e.Args[i];
                            else if (i == 5) _model.ShowMode = Convert.ToInt32(e.Args[i]);
                            else if (i == 6) _model.LanguageCode = e.Args[i];
                            else if (i == 7) hOwner = Convert.ToInt32(e.Args[i]);
                            else if (i == 8) _model.AppFolderName = e.Args[i];
                        }
                    }
                }

                // Silent mode shows no window: DoCheck runs here and the app shuts down once it
                // returns.
                if(_vm.Model.ShowMode == (int)enShowMode.Silent)
                {
                    _vm.DoCheck();
                    Application.Current.Shutdown();
                }
                else
                {
                    MainWindow wnd = new MainWindow(_vm);
                    wnd.Topmost = true;
                    // Both 0 (no handle passed) and 1 mean no owner; any other value becomes the
                    // native owner handle.
                    if(hOwner != 0 && hOwner != 1)
                    {
                        WindowInteropHelper helper = new WindowInteropHelper(wnd);
                        helper.Owner = new IntPtr(hOwner);
                    }
                    wnd.Show();
                }
            }
            catch(Exception ex)
            {
                Util.MessageBox.ShowWarning(ex.Message, "");
            }
        }

        /// <summary>
        /// Settings are read in order. Enum.Parse accepts a name or a number for InstallFlag; if it
        /// throws on a missing key, the remaining settings stay unread and the full exception text
        /// is shown. A missing ShowMode becomes 0.
        /// </summary>
        private void ReadConfiguration()
        {
            try
            {
                _vm.Title = ConfigurationManager.AppSettings["Title"];
                _model.SourceURL = ConfigurationManager.AppSettings["SourceURL"];
                _model.SourcePath = ConfigurationManager.AppSettings["SourcePath"];
                _model.VersionFile = ConfigurationManager.AppSettings["VersionFile"];
                _model.InstallFlag = (enInstallFlag)Enum.Parse(typeof(enInstallFlag), ConfigurationManager.AppSettings["InstallFlag"]);
                _model.ShowMode = Convert.ToInt32(ConfigurationManager.AppSettings["ShowMode"]);
                _model.LanguageCode = ConfigurationManager.AppSettings["LanguageCode"];
            }
            catch(Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Write dump
            int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
            string pname = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            // Appending Low to the local application data folder, which ends in Local, gives
            // LocalLow, so dumps go under LocalLow\IxriRia\Dump.
            string dumpPath = String.Format("{0}Low\\IxriRia\\Dump", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            if (!Directory.Exists(dumpPath))
            {
                Directory.CreateDirectory(dumpPath);
            }
            // The name is <yyyyMMdd_HHmmss>_<process name>_<pid>.dmp, so crashes in different
            // seconds or processes get separate files.
            string filePath = String.Format(@"{0}\{1}_{2}_{3}.dmp",
                                    dumpPath,
                                    DateTime.Now.ToString("yyyyMMdd_HHmmss"),
                                    pname,
                                    pid
                                );
            bool dumped = Debugger.Minidump.MinidumpWriter.MakeDump(filePath, pid);
        }               
    }
}
