/*
 * Hosts plugin views in modal WPF windows and carries commands between the plugin and the
 * designer. The base window loads the plugin once its window handle exists and passes it the
 * shared PluginModel. The plugin sends commands back as WM_COPYDATA strings of the form
 * name;param<@p@>param. Each derived window parses these commands in its own ExecuteCommand and
 * raises events for the caller on separate threads. Answers go back through a named pipe. Callers
 * fill the PluginModel through a constructor and a Show method before ShowDialog, because the
 * plugin reads the model while the dialog is opening.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using MahApps.Metro.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI
{
    /// <summary>
    /// Inputs for the query editor window. Book, Dataset and DSRef come from the constructor, while
    /// LastDataset is set only through its property.
    /// </summary>
    public class QueryEditorArgs
    {
        public BookModel Book { get; set; }
        public DatasetModel Dataset { get; set; }
        public DatasetRef DSRef { get; set; }
        public DatasetModel LastDataset { get; set; }
        /// <summary>
        /// Empty when Book is null; otherwise it is the book name and the localized editor label,
        /// for example "Sales - " followed by that label.
        /// </summary>
        public string Title
        {
            get
            {
                string title = "";

                if (Book != null)
                    title = string.Format("{0} - {1}", Book.Name, MATRIX.MultiLanguagePack.LanguageManager.QueryEditor);

                return title;
            }
        }

        /// <summary>
        /// Wraps the single Dataset in a new one-entry collection keyed by its Code and serializes
        /// that collection. Returns an empty string when Dataset is null.
        /// </summary>
        public string SourceXML
        {
            get
            {
                string xml = "";

                if (Dataset != null)
                {
                    DatasetCollection dscol = new DatasetCollection();
                    dscol.Add(Dataset.Code, Dataset);
                    xml = dscol.Serialize();
                }
                return xml;
            }
        }

        /// <summary>
        /// Same as SourceXML, but for LastDataset, which stays null unless a caller assigns it
        /// after construction.
        /// </summary>
        public string LastDatasetXml
        {
            get
            {
                string xml = "";

                if (LastDataset != null)
                {
                    DatasetCollection dscol = new DatasetCollection();
                    dscol.Add(LastDataset.Code, LastDataset);
                    xml = dscol.Serialize();
                }
                return xml;
            }
        }

        public QueryEditorArgs(BookModel wb, DatasetModel ds, DatasetRef dsref)
        {
            Book = wb;
            Dataset = ds;
            DSRef = dsref;
        }
    }

    public partial class WndPluginHostBase : MetroWindow
    {
        /// <summary>
        /// Plugin instance returned by LoadPlugin and used as the DataContext. It stays null if
        /// loading fails or has not happened yet.
        /// </summary>
        protected IPluginPopup _plugin;
        /// <summary>
        /// Model handed to the plugin at load time. Derived constructors and Show methods fill it
        /// before the window is shown.
        /// </summary>
        protected PluginModel _pluginModel;
        protected MatrixProperty _property;
        protected string _pluginName;
        protected string _assemblyName;

        public virtual string WindowTitle
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Creates the model here so the derived constructors, which run afterwards, can write into
        /// it.
        /// </summary>
        public WndPluginHostBase()
        {
            InitializeComponent();

            _pluginModel = new PluginModel();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so _pluginModel exists before Property is
        /// assigned. When getSSOToken is true, a token is fetched and stored on the shared property
        /// object.
        /// </summary>
        public WndPluginHostBase(MatrixProperty property, bool getSSOToken = true) : this()
        {
            _property = property;
            _pluginModel.Property = _property;

            if (getSSOToken)
                _property.Token = Common.Util.GetSSOToken(_property.BaseURL, _property.UserCode, "");
        }

        /// <summary>
        /// The plugin is loaded here rather than in the constructor because HostHandle needs the
        /// HWND, which exists only once the source is initialized. Any exception is logged and the
        /// user is shown a restart message.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                base.OnSourceInitialized(e);

                var source = PresentationSource.FromVisual(this) as HwndSource;

                // The hook is this window's own, so a WM_COPYDATA sent to this window's handle
                // runs this window's ExecuteCommand, whatever host window was opened after it.
                if (source != null)
                {
                    source.AddHook(new HwndSourceHook(WndProc));
                }

                // Is64Bit is fixed to false for every plugin loaded by these windows.
                PluginHostProxy host = new PluginHostProxy
                {
                    Is64Bit = false
                };

                // The plugin receives this window's handle, which is where it sends WM_COPYDATA
                // commands.
                _pluginModel.HostHandle = (int)source.Handle;
                _plugin = host.LoadPlugin(_assemblyName, _pluginName, _pluginModel);
                DataContext = _plugin;

                Focus();

                // Reads the style and clears only the WS_THICKFRAME bit, so the window can no
                // longer be resized by dragging its border.
                uint dwOldStyle = WinAPI.GetWindowLong(source.Handle, (int)WinAPI.GWL.GWL_STYLE);
                WinAPI.SetWindowLong(source.Handle, (int)WinAPI.GWL.GWL_STYLE, (uint)(dwOldStyle & ~(int)WinAPI.WS.WS_THICKFRAME));

                // Places the mouse pointer 10 pixels right of and below the window's top-left
                // corner.
                WinAPI.Win32Rect rect = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect((IntPtr)_pluginModel.HostHandle, ref rect);
                WinAPI.SetCursorPos(rect.Left + 10, rect.Top + 10);

                // In add-in mode the owner from WindowInteropHelper is written as the native
                // parent of the window.
                if (_property.UseAddin)
                    WinAPI.SetWindowLong(source.Handle, (int)WinAPI.GWL.GWL_HWNDPARENT, (uint)new WindowInteropHelper(this).Owner);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                Global.ShowMessageBox(MATRIX.MultiLanguagePack.LanguageManager.msgMatrixRestart2);
            }
        }

        /// <summary>
        /// Handles only WM_COPYDATA and returns zero without setting handled, so other hooks and
        /// default processing still see every message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                WinAPI.WindowMessage wm = (WinAPI.WindowMessage)msg;

                if (wm == WinAPI.WindowMessage.WM_COPYDATA)
                {
                    WinAPI.COPYDATASTRUCT cp = (WinAPI.COPYDATASTRUCT)Marshal.PtrToStructure(lParam,
                        typeof(WinAPI.COPYDATASTRUCT));

                    // cbData is a byte count, and halving it gives two bytes per character; for
                    // example, cbData 40 keeps the first 20 characters.
                    string strCmd = cp.lpData.Substring(0, cp.cbData / 2);

                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, strCmd);

                    // Queues the command on the UI thread instead of running it inside the message
                    // handler, so WndProc returns before the command runs.
                    Dispatcher.BeginInvoke(new Action(() => {
                        ExecuteCommand(strCmd);
                    }));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// The base class ignores commands; each derived window parses its own.
        /// </summary>
        protected virtual void ExecuteCommand(string cmd)
        {

        }

        /// <summary>
        /// No-op here. WndShellHost overrides it so that handlers running on worker threads can
        /// close the window.
        /// </summary>
        public virtual void CloseWindowFromThread()
        {

        }

        /// <summary>
        /// If the plugin's Dispose returns false, the close is cancelled. Any exception here is
        /// swallowed, so closing goes ahead.
        /// </summary>
        public virtual void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_plugin != null)
                {
                    if (!_plugin.Dispose())
                        e.Cancel = true;
                }

                // Stops other processes from taking the foreground while the window closes.
                // Window_Closed undoes the lock.
                WinAPI.LockSetForegroundWindow(WinAPI.LSFW_LOCK);
            }
            catch
            {

            }
        }

        public virtual void Window_Closed(object sender, EventArgs e)
        {
            WinAPI.LockSetForegroundWindow(WinAPI.LSFW_UNLOCK);
        }

        /// <summary>
        /// Outside add-in mode, the window stays on top only while it is active.
        /// </summary>
        protected virtual void Window_Activated(object sender, EventArgs e)
        {
            if (_property.UseAddin) return;

            Topmost = true;
        }

        protected virtual void Window_Deactivated(object sender, EventArgs e)
        {
            if (_property.UseAddin) return;

            Topmost = false;
        }

        /// <summary>
        /// A command's answer (Result, when its handler set one), written to the pipe the plugin
        /// waits on.
        /// </summary>
        protected static void WriteResult(ExecuteCommandArgs earg)
        {
            // Commands whose handlers set no Result write nothing to the pipe.
            if (earg.Result == null) return;

            using (var pipe = new System.IO.Pipes.NamedPipeClientStream(ConstantsDesignerModule.LOCAL_PIPE_SERVER, ConstantsDesignerModule.LOCAL_PIPE_NAME, System.IO.Pipes.PipeDirection.Out))
            {
                // Waits at most DEFAULT_PIPE_TIME_OUT milliseconds for the pipe server. If the
                // wait ends first, Connect throws, and the calling thread's catch logs the
                // exception.
                pipe.Connect(ConstantsDesignerModule.DEFAULT_PIPE_TIME_OUT);
                using (var writer = new System.IO.StreamWriter(pipe))
                    writer.Write(earg.Result);
            }
        }
    }

    public class WndQueryEditorHost : WndPluginHostBase
    {
        /// <summary>
        /// Created only when SetEditorComplete arrives. It holds the handle that the editor reports
        /// and is used to send it OnSave.
        /// </summary>
        private PluginModel _pluginModelReceiver;

        public delegate void OnCommandEventHandler(ExecuteCommandArgs args);
        public event OnCommandEventHandler OnCommand = null;
        /// <summary>
        /// When true, Window_Closing skips the save prompt; callers set it before closing after a
        /// save.
        /// </summary>
        public bool IsExitbySave = false;
        /// <summary>
        /// Public, so a caller can also raise OnCommand directly. It does nothing when no handler
        /// is attached.
        /// </summary>
        public void RaiseOnCommand(ExecuteCommandArgs args)
        {
            if (OnCommand != null)
                OnCommand(args);
        }

        /// <summary>
        /// Exceptions while filling the model are logged and not rethrown, so the window can still
        /// open with whatever fields were set.
        /// </summary>
        public WndQueryEditorHost(MatrixProperty property, QueryEditorArgs args) :
            base(property)
        {
            try
            {
                _assemblyName = "IXRIRIA.MATRIX6.DesignerModule";
                _pluginName = "IXRIRIA.MATRIX6.DesignerModule.Views.QueryEditoryCtrl";

                Title = args.Title;

                _pluginModel.DatasetXML = args.SourceXML;
                _pluginModel.LastDatasetXML = args.LastDatasetXml;

                // With no book, XMLText is left untouched.
                if (args.Book != null)
                    _pluginModel.XMLText = args.Book.DataSets.Serialize();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Modal; this returns only after the window has closed.
        /// </summary>
        public void ShowQueryEditor()
        {
            base.ShowDialog();
        }
        protected override void ExecuteCommand(string cmd)
        {
            try
            {
                // A command needs a non-empty name before the first semicolon; a string with no
                // semicolon, or one that starts with a semicolon, is ignored. For example,
                // "SetEditorComplete;1234" gives the name SetEditorComplete and the parameters
                // ["1234"].
                int pos = cmd.IndexOf(";");
                if (0 < pos)
                {
                    string strCmd = cmd.Substring(0, pos);
                    string[] param = cmd.Substring(pos + 1).Split(new string[] { "<@p@>" }, StringSplitOptions.None);

                    ExecuteCommandArgs earg = new ExecuteCommandArgs(strCmd, param);
                    // Matched case-insensitively. Int32.Parse throws on a non-numeric handle, and
                    // the outer catch logs it, leaving _pluginModelReceiver unset.
                    if (String.Compare(strCmd, "SetEditorComplete", true) == 0)
                    {
                        _pluginModelReceiver = new PluginModel();
                        _pluginModelReceiver.HostHandle = Int32.Parse(param[0]);
                    }
                    else
                    {
                        Thread t = null;
                        try
                        {
                            // Every other command runs its handlers and then the pipe write on a
                            // new thread, so handlers run off the UI thread and must marshal any
                            // UI work themselves.
                            t = new Thread(new ThreadStart(() =>
                            {
                                try
                                {
                                    RaiseOnCommand(earg);
                                    WriteResult(earg);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }
                            }));
                            t.Start();
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Unless the editor exited through a save, the user chooses Yes (ask the editor to save,
        /// then close), No (close) or Cancel. The prompt is owned by the plugin handle.
        /// </summary>
        public override void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (IsExitbySave == false)
            {
                switch (Global.ShowMessageBox(MATRIX.MultiLanguagePack.LanguageManager.msgQuerySaveQuestion, MATRIX.MultiLanguagePack.LanguageManager.lblQuerySave, System.Windows.MessageBoxButton.YesNoCancel, _pluginModel.HostHandle))
                {
                    case WinAPI.MessageBoxResult.Yes:
                        // _pluginModelReceiver is only assigned once SetEditorComplete has been
                        // received; before that no editor takes OnSave and the window closes as with No.
                        if (_pluginModelReceiver != null) _pluginModelReceiver.SendCommand("OnSave");
                        break;
                    case WinAPI.MessageBoxResult.No:
                        break;
                    case WinAPI.MessageBoxResult.Cancel:
                        // Returning here skips base.Window_Closing, so on Cancel the plugin is not
                        // disposed and the foreground lock is not taken.
                        e.Cancel = true;
                        return;
                }
            }

            base.Window_Closing(sender, e);
        }
    }

    /// <summary>
    /// File open and save dialog window. The plugin reports the user's choice as open or saveas,
    /// and the window raises OnOpen or OnSaveAs with the chosen code, name, description and folder
    /// code.
    /// </summary>
    public class WndShellHost : WndPluginHostBase
    {
        public delegate void OnOpenEventHandler(string code, string name, string description, string folderCode);
        public event OnOpenEventHandler OnOpen = null;

        public delegate void OnSaveAsEventHandler(string code, string name, string description, string folderCode);
        public event OnSaveAsEventHandler OnSaveAs = null;

        /// <summary>
        /// The filter, default filter index, folder namespace and authority flag are passed
        /// unchanged to the plugin through the model.
        /// </summary>
        public WndShellHost(MatrixProperty property, string fileFilter, int defaultFilterIndex, int folderNameSpace, bool authorityFilter)
            : base(property)
        {
            _assemblyName = "IXRIRIA.MATRIX6.DesignerModule";
            _pluginName = "IXRIRIA.MATRIX6.DesignerModule.Views.ShellWindow";
            _pluginModel.FileFilter = fileFilter;
            _pluginModel.DefaultFilterIndex = defaultFilterIndex;
            _pluginModel.FolderNameSpace = folderNameSpace;
            _pluginModel.AuthorityFilter = authorityFilter;

            WindowStartupLocation = WindowStartupLocation.CenterScreen; 
        }

        /// <summary>
        /// A failure to set the title or icon is swallowed, and the dialog is still shown.
        /// </summary>
        public void ShowOpenDialog()
        {
            try
            {
                this.Title = MATRIX.MultiLanguagePack.LanguageManager.lblButtonOpen;
                IconBitmapDecoder decoder = new IconBitmapDecoder(new Uri("pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/open_16.ico"), BitmapCreateOptions.None, BitmapCacheOption.Default);
                this.Icon = decoder.Frames[0];
            }
            catch { }
            try
            {
                // Set before ShowDialog because the plugin is loaded, and reads DialogType, while
                // the dialog is opening.
                _pluginModel.DialogType = Views.enDialogType.dlgOpen;

                base.ShowDialog();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void ShowSaveDialog(string filename, string fileDesc, bool inputDescriptionCheck, bool isNew)
        {
            try
            {
                // A new document gets the Save title; an existing one gets Save As.
                if (isNew)
                    this.Title = MATRIX.MultiLanguagePack.LanguageManager.lblButtonSave;
                else
                {
                    this.Title = MATRIX.MultiLanguagePack.LanguageManager.lblSaveAs;
                }
                IconBitmapDecoder decoder = new IconBitmapDecoder(new Uri("pack://application:,,,/IXRIRIA.MATRIX6.DesignerModule;component/Resources/save_16.ico"), BitmapCreateOptions.None, BitmapCacheOption.Default);
                this.Icon = decoder.Frames[0];
            }
            catch { }
            try
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, string.Format("ShowSaveDialog start {0} {1} {2}", filename, fileDesc, inputDescriptionCheck));
                // Only .mtz and .mtzb are stripped, in any letter case: "Report.MTZ" becomes
                // "Report", while "Report.xlsx" stays as it is.
                string ext = System.IO.Path.GetExtension(filename).ToLower();
                if (ext == ".mtz" || ext == ".mtzb")
                    filename = System.IO.Path.GetFileNameWithoutExtension(filename);
                
                if (_pluginModel == null) 
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, string.Format("_pluginModel is null"));

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, string.Format("plugin model start {0} {1} {2}", filename, fileDesc, inputDescriptionCheck));

                _pluginModel.DialogType = Views.enDialogType.dlgSave;
                _pluginModel.Name = filename;
                _pluginModel.Description = fileDesc;
                _pluginModel.InputDescriptionCheck = inputDescriptionCheck;

                base.ShowDialog();
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Queues Close on the window's dispatcher, so a handler on a worker thread can close the
        /// dialog.
        /// </summary>
        public override void CloseWindowFromThread()
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
                this.Close();
            }));
        }

        protected override void ExecuteCommand(string cmd)
        {
            try
            {
                int pos = cmd.IndexOf(";");
                if (0 < pos)
                {
                    string strCmd = cmd.Substring(0, pos);
                    string[] param = cmd.Substring(pos + 1).Split(new string[] { "<@p@>" }, StringSplitOptions.None);

                    // Every command closes the window except open and saveas. Those leave it open
                    // for their handler, which can call CloseWindowFromThread.
                    bool bClose = true;
                    Thread t = null;
                    try
                    {
                        // Matched case-insensitively. Unrecognized commands fall through and close
                        // the window like onclose.
                        switch (strCmd.ToLower())
                        {
                            case "open":
                                t = new Thread(new ThreadStart(() =>
                                {
                                    try
                                    {
                                        // Uses param[1] through param[4] and ignores param[0], so
                                        // fewer than five parameters throw inside the thread,
                                        // where the exception is logged.
                                        if (OnOpen != null) OnOpen(param[1], param[2], param[3], param[4]);
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                    }
                                }));
                                t.Start();
                                bClose = false;
                                break;
                            case "saveas":
                                // param[0] must be "True" or "False" in any case, because
                                // Convert.ToBoolean throws on other text. That exception is logged
                                // below, bClose stays true, and the window closes. When param[0]
                                // is true, the name is replaced by the name the dialog was opened
                                // with.
                                if(Convert.ToBoolean(param[0]))
                                    param[2] = _pluginModel.Name;

                                t = new Thread(new ThreadStart(() =>
                                {
                                    try
                                    {
                                        if (OnSaveAs != null) OnSaveAs(param[1], param[2], param[3], param[4]);
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                                    }
                                }));
                                t.Start();
                                bClose = false;
                                break;
                            case "onclose":
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                    }

                    if (bClose) Close();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }

    /// <summary>
    /// The condition designer (043's designer in the ConditionDesignerCtrl plugin) on a book's
    /// condition document, showing the sheet of the given code and name (added when the document
    /// has none) with the book's datasets. The plugin's commands come back through OnCommand, on a
    /// thread of their own; a handler that answers sets the arguments' Result, which is written to
    /// the pipe the plugin waits on. OnClose closes the window.
    /// </summary>
    public class WndConditionDesignerHost : WndPluginHostBase
    {
        public event WndQueryEditorHost.OnCommandEventHandler OnCommand = null;

        /// <summary>
        /// Unlike the query editor, this constructor reads book.Name and the book's datasets
        /// straight away, so book must not be null.
        /// </summary>
        public WndConditionDesignerHost(MatrixProperty property, BookModel book, string sheetCode, string sheetName)
            : base(property)
        {
            _assemblyName = "IXRIRIA.MATRIX6.DesignerModule";
            _pluginName = "IXRIRIA.MATRIX6.DesignerModule.Views.ConditionDesignerCtrl";
            Title = book.Name;
            _pluginModel.Code = sheetCode;
            _pluginModel.Name = sheetName;
            _pluginModel.XMLText = book.ConditionInfoXML;
            _pluginModel.DatasetXML = book.DataSets.Serialize();

            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        protected override void ExecuteCommand(string cmd)
        {
            int pos = cmd.IndexOf(";");
            // Like the other hosts, this ignores commands with no name before the first semicolon.
            if (pos <= 0) return;

            ExecuteCommandArgs earg = new ExecuteCommandArgs(cmd.Substring(0, pos),
                cmd.Substring(pos + 1).Split(new string[] { "<@p@>" }, StringSplitOptions.None));
            // The thread captures earg, so the Result written to the pipe is the one the handlers
            // set.
            new Thread(() =>
            {
                try
                {
                    if (OnCommand != null) OnCommand(earg);
                    WriteResult(earg);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                }
            }).Start();

            // The comparison is case-sensitive. Close runs right away on the UI thread and does
            // not wait for the handler thread started above.
            if (earg.Command == "OnClose") Close();
        }
    }
}
