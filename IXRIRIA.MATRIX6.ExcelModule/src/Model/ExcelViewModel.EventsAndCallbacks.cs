/*
 * Raises the Excel view model's events to subscribers, relays commands to a host through OnMessage
 * when not in designer mode, runs commands that arrive from a message receiver window, and
 * dispatches named callbacks either as macros or as reflective calls. Nearly every Raise method
 * checks the event for null and logs a listener exception instead of letting it reach the caller.
 * A refresh runs as a pair of calls: RaiseOnBeforeRefreshData checks the not-null rules, clears
 * error info and shows progress, and RaiseOnRefreshDataComplete records the error or saves the
 * cache, sends the end log, clears LogKey, hides progress and raises the completion event.
 * Callbacks are registered by event name in _callbackFunctions and are looked up when the event
 * fires. The constructor turns on optional parts, such as the message receiver and the undo
 * controller, from feature bits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Web;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;


using Interop_OfficeIA2003 = Microsoft.Office.Interop.Excel;
using Interop_OfficeOut2003 = Microsoft.Office.Interop.Excel;

using IXRIRIA.MATRIX.MultiLanguagePack;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;

using IXRIRIA.MATRIX6.DesignerModule;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Cache;
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Progress;

using IXRIRIA.MATRIX6.ExcelModule.Model;
using IXRIRIA.MATRIX6.ExcelModule;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;

using IXRIRIA.MATRIX6.ExcelModule.Model.ActionPlan;

using Form = System.Windows.Forms.Form;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        #region Variables
        private IntPtr _hwndExcel = IntPtr.Zero;        

        private bool _isAppEnable = true;

        /// <summary>
        /// Stays null until the first AddCallbackFunction call. IsExistCallbackFunction and
        /// RaiseCallbackFunction treat null as having no callbacks. A value is either a macro name
        /// string or an object that is invoked by reflection.
        /// </summary>
        private Dictionary<string, object> _callbackFunctions = null;
        private bool _isCancel = false;

        private ProgressWindowViewModel _progressModel = null;
        private ProgressViewModel _progressViewModel = null;
        private ProgressWindow _winProgress = null;

        private KeyValueCollection _parameters = new KeyValueCollection();

        private frmConditionContainer _container = null;

        private object lockObject = new object();
        private object lockObjectProgress = new object();
        private object lockObjectActiveBook = new object();
        private object lockObjectActiveSheet = new object();

        private string strMessage = null;

        private IXRIRIA.MATRIX.QueryEditor.UI.Forms.ParamSettingWindow _varWindow = null;

        private object _getRangeLock = new object();
        private object _setRangeLock = new object();
        private object _captureLock = new object();
        #endregion

        #region Porperty
        /// <summary>
        /// This is a public field, not a property. It defaults to false.
        /// </summary>
        public bool IsConditionDesigner = false;
        #endregion

        #region Sink Event Raise

        #region Conditional Execution Event (Plugin SDK에서 Condition을 이용하는 Event Call 대응)
        /// <summary>
        /// In designer mode this captures the active book's control viewer as a JPEG and passes it
        /// to methodName as one extra last argument. The target method must therefore accept the
        /// original params plus a byte[] at the end. If ControlViewer is null, nothing happens.
        /// Outside designer mode nothing is captured. The method name and the original params are
        /// sent to the host as an ExecuteCommand message named CaptureCondition instead. Any
        /// failure is logged and swallowed.
        /// </summary>
        public void CaptureCondition(string methodName, params object[] param)
        {
            try
            {
                if (Property.IsDesignerMode)
                {
                    if (Activebook.ControlViewer != null)
                    {
                        MCV.Viewer viewer = Activebook.ControlViewer;

                        // The actual size is truncated to whole pixels, so a width of 640.7
                        // renders as 640. Rendering uses 96 DPI, which makes one
                        // device-independent unit one pixel.
                        int nowidth = (int)viewer.ActualWidth;
                        int noheight = (int)viewer.ActualHeight;
                        RenderTargetBitmap targetBitmap = new RenderTargetBitmap(nowidth, noheight, 96, 96, PixelFormats.Pbgra32);

                        targetBitmap.Render(viewer);

                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        byte[] val = null;
                        encoder.QualityLevel = 100;
                        using (MemoryStream memStream = new MemoryStream())
                        {
                            // push the rendered bitmap to it

                            encoder.Frames.Add(BitmapFrame.Create(targetBitmap));
                            encoder.Save(memStream);
                            val = memStream.ToArray();
                            memStream.Close();
                        }

                        // Array.Resize allocates a new array and assigns it to the local param, so
                        // the caller's array is not changed. With two arguments, param becomes
                        // length 3 and param[2] holds the JPEG bytes.
                        System.Array.Resize(ref param, param.Length + 1);
                        param[param.Length - 1] = val;

                        // The reflective call resolves methodName against the runtime type of this
                        // instance. That instance is the one that receives the call.
                        GetType().InvokeMember(methodName, System.Reflection.BindingFlags.InvokeMethod, null, this, param);
                    }
                }
                else
                {
                    // The host decides how to capture. It receives the unmodified params, without
                    // image bytes.
                    CommandArgs args = new CommandArgs();
                    args.Command = enCommand.ExecuteCommand;
                    args.Name = "CaptureCondition";
                    args.Value = methodName;

                    args.Params = param;
                    args.XMLText = Global.SerializeXML<CommandArgs>(args);

                    RaiseOnMessage(args);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }
        #endregion

        #region Event Defs.
        
        /// <summary>
        /// The not-null check runs first and throws to the caller on failure. Unlike the other
        /// Raise methods, that exception is not caught here, so no progress is shown and
        /// OnBeforeRefreshData is not raised. After the check passes, the listener call and the
        /// progress display are marshalled through UIThread.Invoke.
        /// </summary>
        public void RaiseOnBeforeRefreshData(object args)
        {
            #region Execute feature logic before Preview state (i.e. on Publish)
            if (Property.IsDesignerMode)
            {
                // 디자이너 모드일때만 NULL이면 안되는 로직. 퍼블리셔 모드에서 NULL 이 정상인 경우가 있으므로 반대로 해야 한다.
                if (Activebook.ControlViewer != null && !Activebook.ControlViewer.CheckNotNull()) throw new Exception(LanguageManager.msgValidateNotNull2);
            }
            else
            {
                CommandArgs args2 = new CommandArgs();
                args2.Command = enCommand.ExecuteCommand;
                args2.Name = "NotNull";
                args2.XMLText = Global.SerializeXML<CommandArgs>(args2);

                RaiseOnMessage(args2);
                // The host reports a failed not-null check by filling Value on the same args
                // object it received. A null Value means the check passed.
                if (args2.Value != null) throw new Exception(LanguageManager.msgValidateNotNull2);
            }
            
            #endregion

            Action act = () =>
            {
                try
                {
                    // Error info is cleared before the refresh, so an error code from an earlier
                    // refresh does not survive. RaiseOnRefreshDataComplete sets LastErrorCode
                    // again when this refresh fails.
                    _module.XAPI.ClearErrorInfo();

                    if (OnBeforeRefreshData != null) OnBeforeRefreshData(args);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
                }
                finally
                {
                    // The progress display sits in finally, so it is shown even when a listener
                    // throws.
                    ShowProgress(true, "", "", true);
                    UpdateProgress(new StatusInfoArgs(this) { Message = LanguageManager.lblRefreshData, Detail = LanguageManager.lblRefreshData });
                }
            };

            UIThread.Invoke(() =>
            {
                act();
            });
        }

        /// <summary>
        /// The sink variant only raises OnRefreshDataComplete on the calling thread. It skips the
        /// error recording, cache saving, end log and progress handling done by
        /// RaiseOnRefreshDataComplete.
        /// </summary>
        public void RaiseOnRefreshDataCompleteSink(object args)
        {
            try
            {
                if (OnRefreshDataComplete != null) OnRefreshDataComplete(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }
        /// <summary>
        /// Closes a refresh. It records the error or saves the cache, sends the end log, resets
        /// LogKey, hides progress and raises OnRefreshDataComplete on the UI thread. If args is not
        /// a MatrixFileArgs, the error and cache steps and the end log are skipped, but progress is
        /// still hidden and the event is still raised.
        /// </summary>
        public void RaiseOnRefreshDataComplete(object args)
        {
            try
            {

                MatrixFileArgs margs = args as MatrixFileArgs;
                if (margs != null)
                {
                    // A nonzero ErrorCode copies the code and message into XAPI for later queries.
                    // The cache is saved only on success, only when the book enables caching, and
                    // never while Property.IsOpening is set.
                    if (margs.ErrorCode != 0)
                    {
                        _module.XAPI.LastErrorCode = margs.ErrorCode;
                        _module.XAPI.LastErrorMessage = margs.ErrorMessage;
                    }
                    else
                    {
                        if (Activebook.EnableCache && !Property.IsOpening)
                        {
                            SaveReportCache(Activebook);
                        }
                    }
                }

                #region Execute on Publish
                // AppSetting(true, true, false) runs only when the SyncStatus feature bit is off.
                if (!Property.IsEnableFeature(enEnableFeature.SyncStatus)) AppSetting(true, true, false);
                #endregion
                #region Server Log
                // The end log is sent only when args is a MatrixFileArgs, since only that type
                // carries a code.
                if (margs != null) Global.SendRepositoryLog(Property, enLogType.ENDREPORT, margs.Code, LogKey, "");
                // LogKey is cleared after every refresh, whether or not a log was sent, so the
                // next refresh does not reuse this key.
                LogKey = null;
                #endregion

                ShowProgress(false, "", "", true);

                UIThread.Invoke(() =>
                {
                    try
                    {
                        if (OnRefreshDataComplete != null) OnRefreshDataComplete(args);
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
                // Progress is also hidden when an exception occurs, so a failure does not leave
                // the progress window open. In that case OnRefreshDataComplete may not have been
                // raised.
                ShowProgress(false, "", "", true);
            }
        }

        /// <summary>
        /// bCancel is passed by reference to listeners, and a listener sets it to cancel the
        /// export. If a listener throws, bCancel keeps whatever value it had reached, and the
        /// exception is only logged.
        /// </summary>
        public void RaiseOnExportFileBefore(object arg, ref bool bCancel)
        {
            try
            {
                if (OnExportFileBefore != null) OnExportFileBefore(arg, ref bCancel);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        public void RaiseOnExportFileComplete(object args)
        {
            try
            {
                if (OnExportFileComplete != null) OnExportFileComplete(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        /// <summary>
        /// The sink and plain variants of workbook activation have identical bodies here.
        /// </summary>
        public void RaiseOnWorkbookActivateSink(object args)
        {
            try
            {
                if (OnWorkbookActivate != null) OnWorkbookActivate(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        public void RaiseOnWorkbookActivate(object args)
        {
            try
            {
                if (OnWorkbookActivate != null) OnWorkbookActivate(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        /// <summary>
        /// The sink and plain variants of sheet activation have identical bodies here.
        /// </summary>
        public void RaiseOnSheetActivateSink(object args)
        {
            try
            {
                if (OnSheetActivate != null) OnSheetActivate(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        public void RaiseOnSheetActivate(object args)
        {
            try
            {
                if (OnSheetActivate != null) OnSheetActivate(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        public void RaiseOnWorkbookBeforeClose(object args)
        {
            try
            {
                if (OnWorkbookBeforeClose != null) OnWorkbookBeforeClose(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        public void RaiseOnWorkbookOpen(object args)
        {
            try
            {
                if (OnWorkbookOpen != null) OnWorkbookOpen(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        /// <summary>
        /// OnMessage is the channel to the host. Listeners receive the args object itself, so they
        /// can write results back into it, as the NotNull check relies on.
        /// </summary>
        public void RaiseOnMessage(object args)
        {
            try
            {
                if (OnMessage != null) OnMessage(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        public void RaiseOnStatusChange(object args)
        {
            try
            {
                if (OnStatusChange != null) OnStatusChange(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        /// <summary>
        /// OnWorkbookSaved and OnWorkbookActivate share one silent try, so if the first listener
        /// throws, the second is skipped and nothing is logged. SaveAfterAction is one-shot: it
        /// runs once and is cleared. A registered OnWorkbookSaved callback replaces the default
        /// save-complete message box.
        /// </summary>
        public void RaiseOnWorkbookSaved(object args)
        {
            try
            {
                try
                {
                    if (OnWorkbookSaved != null) OnWorkbookSaved(args);
                    if (OnWorkbookActivate != null) OnWorkbookActivate(args);
                }
                catch
                {

                }
                if (SaveAfterAction != null)
                {
                    SaveAfterAction.Invoke();
                    SaveAfterAction = null;
                }

                if (!IsExistCallbackFunction("OnWorkbookSaved"))
                    ShowMessageBox(LanguageManager.SaveComplete, "", MessageBoxButton.OK);
                else
                    RaiseCallbackFunction("OnWorkbookSaved", args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        public void RaiseOnHookMessage(object args)
        {
            try
            {
                // The call runs synchronously on the calling thread and pumps pending messages.
                // A failure is swallowed without logging, and the thread below delivers instead.
                if (OnHookMessage != null) OnHookMessage(args);

                // 메세지 처리가 모두 완료될 때까지 기다립니다.
                UIThread.DoEvents();
                // After a successful synchronous delivery the method returns here, so the fallback
                // thread is never started.
                return;
            }
            catch
            {
            }

            // Only when the synchronous call failed are listeners called on a new background
            // thread, so they must tolerate calls from a non-UI thread.
            Thread thread = new Thread(() =>
            {
                try
                {
                    if (OnHookMessage != null) OnHookMessage(args);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
                }
            });

            thread.Start();
        }

        public void RaiseOnUpdateUIState(object args)
        {
            try
            {
                if (OnUpdateUIState != null) OnUpdateUIState(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        /// <summary>
        /// Throttles UI state updates to at most one per 60 seconds since _lastActionTime, which
        /// the constructor starts at the current time. After 59 seconds nothing is raised. At 60
        /// seconds an AddressRange command is raised and the timer restarts.
        /// </summary>
        public void UpdateSession()
        {
            try
            {
                if (60 <= (DateTime.Now - _lastActionTime).TotalSeconds)
                {
                    RaiseOnUpdateUIState(new CommandArgs(enCommand.AddressRange, "", ""));
                    _lastActionTime = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        public void RaiseOnCreateConditionBefore(object args)
        {
            try
            {
                if (OnCreateConditionBefore != null) OnCreateConditionBefore(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        /// <summary>
        /// When args is a BookModel, its action model is synced with the Excel application before
        /// listeners run, so they see the synced state. Other args skip the sync.
        /// </summary>
        public void RaiseOnCreateConditionComplete(object args)
        {
            try
            {
                BookModel book = args as BookModel;
                if (book != null)
                {
                    book.ActionModel.SyncObject(ExcelApp);
                }
                if (OnCreateConditionComplete != null) OnCreateConditionComplete(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }
        #endregion
        #endregion

        #region Method

        /// <summary>
        /// Builds the view model around the add-in module, taking the Excel application from it.
        /// The process ID and root owner window are read from Excel's main window handle. FileExt
        /// defaults to .xlsb when empty. QueryItems keeps at most 100 entries. The report cache is
        /// loaded immediately.
        /// </summary>
        public ExcelViewModel(AddinModule module)
        {
            _conns = new List<DataSourceBase>();
            _module = module;

            _xlapp = _module.ExcelApp;
            if (string.IsNullOrEmpty(Property.FileExt)) Property.FileExt = ".xlsb";
             WinAPI.GetWindowThreadProcessId((IntPtr)_module.ExcelApp.Hwnd, out _appProcessID);
            _hwndRoot = WinAPI.GetAncestor((IntPtr)_module.ExcelApp.Hwnd, WinAPI.GetAncestorFlags.GetRootOwner);

            _dsViewmodel = new DatasetViewModel(_module);

            _status = new StatusInfoArgs(this);

            QueryItems = new ObservableQueue<QueryItem>();
            QueryItems.Limit = 100;

            _reportCache = new ReportCacheModel(_module.Property);
            _reportCache.LoadCaches(false);
            _lastActionTime = DateTime.Now;

            _formatProvider = GetCultureInfo();

            // Each optional part is created only when its bit is set in EnableFeature. ANDing with
            // the flag gives a nonzero result only if that bit is present.
            if (0 < (_module.Property.EnableFeature & (int)enEnableFeature.ADH)) _cvm = ConditionViewModelFactory.GetConditionViewModel(_module, this);

            // The receiver window forwards commands through _msgReceiver_OnExecuteCommand, which
            // defers them to ExecuteCommand.
            if (0 < (_module.Property.EnableFeature & (int)enEnableFeature.SaveMessageReceiverWindow))
            {
                _msgReceiver = new frmMessageReceiver();
                _msgReceiver.OnExecuteCommand += new frmMessageReceiver.OnExecuteCommandDel(_msgReceiver_OnExecuteCommand);
            }

            // ActionPlan 기능을 사용하는 보고서 처리
            if (0 < (_module.Property.EnableFeature & (int)enEnableFeature.EnableUnDo))
                _ac = new ActionPlanController(this);

            _progressStack = new Stack<int>();

            _syncActions = new Queue<Action>();
        }

        public BookModel GetBook(Interop_OfficeIA2003.Workbook wbobj)
        {
            // Resolves the workbook through Model.GetBook, always passing false as the second
            // argument.
            return Model.GetBook(wbobj, false);
        }

        /// <summary>
        /// Runs a command that arrives from the message receiver. OnOpen and OnSaveAs read four
        /// entries from Param: path, sub path, category and categories. Fewer entries throw, and
        /// the exception is logged. Command names not listed here are ignored.
        /// </summary>
        private void ExecuteCommand(ExecuteCommandArgs args)
        {
            try
            {
                switch (args.Command)
                {
                    case "OnOpen":

                        string path = args.Param[0];
                        string subPath = args.Param[1];
                        string category = args.Param[2];
                        string categories = args.Param[3];

                        // An empty path opens a file dialog that starts in the user's documents
                        // folder. Cancelling returns without opening anything and without closing
                        // the plugin.
                        if (string.IsNullOrEmpty(path))
                        {
                            OpenFileDialog xlsbrowser = new OpenFileDialog();

                            xlsbrowser.Multiselect = false;
                            xlsbrowser.Filter = LanguageManager.lblFileFilter;
                            xlsbrowser.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            xlsbrowser.Title = LanguageManager.lblButtonOpen;

                            if (xlsbrowser.ShowDialog(ForegroundWindow.CurrentWindow) == System.Windows.Forms.DialogResult.OK)
                            {
                                path = xlsbrowser.FileName;
                                subPath = Path.GetFileName(xlsbrowser.FileName);
                            }
                            else
                                return;
                        }

                        Open(path, subPath, category, categories, DateTime.MaxValue, false, false);
                        // The plugin is closed only after the open has been attempted.
                        CurrentPluginModel.RaiseOnClose();

                        break;

                    case "OnSaveAs":

                        path = args.Param[0];
                        subPath = args.Param[1];
                        category = args.Param[2];
                        categories = args.Param[3];

                        // An empty path opens a save dialog that defaults to .mtz and is prefilled
                        // with subPath.
                        if (string.IsNullOrEmpty(path))
                        {
                            SaveFileDialog xlsbrowser = new SaveFileDialog();
                            xlsbrowser.DefaultExt = ".mtz";
                            xlsbrowser.Title = LanguageManager.lblSaveAs;
                            xlsbrowser.Filter = LanguageManager.lblSaveFileFilter;
                            xlsbrowser.FileName = subPath;

                            if (!(xlsbrowser.ShowDialog(ForegroundWindow.CurrentWindow) == System.Windows.Forms.DialogResult.OK)) return;

                            path = xlsbrowser.FileName;
                            subPath = Path.GetFileName(xlsbrowser.FileName);

                            // The check is a case-insensitive substring match on the chosen
                            // directory. With WorkPath C:\Temp and a chosen file
                            // c:\temp\sub\a.mtz, the directory c:\temp\sub contains it, so a
                            // warning appears. Answering No aborts the save.
                            if (!string.IsNullOrEmpty(Property.WorkPath))
                                if (0 <= Path.GetDirectoryName(path).ToLower().IndexOf(Property.WorkPath.ToLower()))
                                {
                                    if (WinAPI.MessageBoxResult.No == ShowMessageBox(string.Format(
                                        LanguageManager.msgTempfolderwarn, Property.WorkPath), "", MessageBoxButton.YesNo)) return;
                                }
                        }

                        SaveAs(path, subPath, category, categories);
                        CurrentPluginModel.RaiseOnClose();
                        break;

                    case "OnSetDataset":
                        string formPath = args.Param[0];
                        // Param[1] is converted to an int and cast to enOutputType. Param[0] is
                        // the form path.
                        int formType = System.Convert.ToInt32(args.Param[1]);
                        
                        DSViewModel.SetDataset(formPath, (enOutputType)formType, true);
                        CurrentPluginModel.RaiseOnClose();
                        break;

                    case "OnLoad":
                        CurrentPluginModel.RaiseOnLoad(System.Convert.ToInt32(args.Param[0]));
                        break;

                    case "OnClose":
                        CurrentPluginModel.RaiseOnClose();
                        // OnClose also re-enables the dataset button. The other commands only
                        // close the plugin.
                        _module.SetDataSetButtonState(true);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        /// <summary>
        /// Defers the command with a one-shot DispatcherTimer of 10 ms, so the receiver's handler
        /// returns before ExecuteCommand runs. The tick runs on the dispatcher of the thread that
        /// created the timer, and it stops the timer so the command runs once.
        /// </summary>
        void _msgReceiver_OnExecuteCommand(ExecuteCommandArgs args)
        {
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            timer.Tick += (s, a) =>
            {
                timer.Stop();
                timer = null;

                ExecuteCommand(args);
            };
            timer.Interval = TimeSpan.FromMilliseconds(10);
            timer.Start();
        }

        /// <summary>
        /// Returns false when no callbacks have ever been registered.
        /// </summary>
        public bool IsExistCallbackFunction(string eventName)
        {
            bool val = false;
            if (_callbackFunctions != null) val = _callbackFunctions.ContainsKey(eventName);
            return val;
        }

        /// <summary>
        /// Creates the dictionary lazily. Registering the same event name again replaces the
        /// earlier callback.
        /// </summary>
        public void AddCallbackFunction(string eventName, object callbackFunction)
        {
            if (_callbackFunctions == null) _callbackFunctions = new Dictionary<string, object>();
            _callbackFunctions[eventName] = callbackFunction;
        }

        /// <summary>
        /// The action is built and then invoked at once on the calling thread. An unregistered name
        /// does nothing. Any exception, including one from the callback, is logged and swallowed.
        /// </summary>
        public void RaiseCallbackFunction(string functionName, object args)
        {
            Action act = () =>
            {
                try
                {
                    if (_callbackFunctions != null)
                    {
                        if (_callbackFunctions.ContainsKey(functionName))
                        {
                            object function = _callbackFunctions[functionName];
                            Type type = function.GetType();
                            // A string value is treated as a macro name and passed with args to
                            // MacroCallEx. An empty string is a no-op.
                            if (type == typeof(string))
                            {
                                //macro
                                if (!string.IsNullOrEmpty((string)function)) MacroCallEx((string)function, args);
                            }
                            else
                            {
                                // An empty member name asks reflection for the default member of
                                // the object's type, called with args as its single argument.
                                type.InvokeMember("",
                                    System.Reflection.BindingFlags.InvokeMethod,
                                    null, function, new object[] { args });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
                }
            };
            act();
        }

        /// <summary>
        /// Returns the 32-bit Program Files folder. The process is 64-bit when IntPtr.Size is 8. A
        /// 32-bit process on 64-bit Windows has PROCESSOR_ARCHITEW6432 set. In either case
        /// ProgramFiles(x86) is returned; on 32-bit Windows the plain ProgramFiles folder is
        /// returned.
        /// </summary>
        protected static string ProgramFilesx86()
        {
            if (8 == IntPtr.Size || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            else return Environment.GetEnvironmentVariable("ProgramFiles");
        }
        #endregion

    }
}
