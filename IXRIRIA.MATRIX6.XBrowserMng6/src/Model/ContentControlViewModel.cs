/*
 * Acts as the view model between a main content control and an Excel module helper. It creates or
 * adopts the helper, wires the helper's OnEvent and OnControlEvent to handlers here, and opens MTX
 * items in the hosted Excel once creation has finished. Variables flow both ways:
 * CreateApplication pushes the widget model's variables into the helper's property, and the
 * Property getter pulls the helper's variables back into the model. Excel events mostly run on the
 * control's dispatcher, where they drive layout, condition loading, running flags and popups, and
 * are then forwarded on a new thread to a web service or an extension handler. The _xlcreated
 * flag, set by SetXLModule or CreateApplication, gates OpenMTX and CheckApplicationEditing, so
 * those calls must follow creation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;

using Microsoft.Office.Interop.Excel;

using MCV.Model;

using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.XBrowserMng6.UI;
using IXRIRIA.MATRIX6.XBrowserMng6.Common;

using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.DSSCommon;

using Window = Microsoft.Office.Interop.Excel.Window;
using Application = Microsoft.Office.Interop.Excel.Application;
using MessageBox = IXRIRIA.MATRIX6.DesignerModule.Util.MessageBox;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    public partial class ContentControlViewModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Handler shape for PopupOpendEvent. The sender is typed as WidgetViewModel, not as this
        /// class, so a raiser must supply a WidgetViewModel.
        /// </summary>
        public delegate void PropertyChangedEventHandler(WidgetViewModel sender, ShellItem e);

        #region Properties
        /// <summary>
        /// Created empty in the constructor. OnOpenDocumentComplete copies only IsEnableCache into
        /// it, CloseBook blanks ReportCode, and ReportCode decides whether the title row is shown
        /// after a document opens.
        /// </summary>
        public BookInfoModel BookInfo { get; set; }
        /// <summary>
        /// Unique key built with the prefix "C" in the constructor. It is passed as the code
        /// argument of OnXLCreateComplete so subscribers can tell viewers apart.
        /// </summary>
        public string ViewerCode { get; set; }
        /// <summary>
        /// The WidgetModel taken from the main window in the constructor, so the main window sees
        /// every change this class makes to its Property, IsRunning or IsOpening.
        /// </summary>
        public WidgetModel Model
        {
            get { return _model; }
            set { _model = value; }
        }
        /// <summary>
        /// Plain accessor for the helper. Unlike SetXLModule, the setter attaches no event handlers
        /// and leaves _xlcreated unchanged; DisposeXLModule uses it to clear the helper.
        /// </summary>
        public XLModuleHelper XLModule
        {
            get { return _xlModule; }
            set { _xlModule = value; }
        }
        /// <summary>
        /// Reading this has a side effect: every variable in the helper's "Property" value is added
        /// to, or overwrites, the model's Variables before the model's property is returned.
        /// Example: model {A:1, C:5} and helper {A:2, B:3} leave the model with {A:2, B:3, C:5},
        /// because keys found only in the model are kept. With no helper, or if the merge throws
        /// (logged), the model's property is still returned as it stands.
        /// </summary>
        public MatrixProperty Property
        {
            get
            {
                try
                {
                    if (null != _xlModule)
                    {
                        MatrixProperty propProperty = _xlModule.GetPropertyValue("Property") as MatrixProperty;
                        if (propProperty != null)
                        {
                            foreach (KeyValuePair<string, ParamItem> item in propProperty.Variables)
                            {
                                if (!_model.Property.Variables.ContainsKey(item.Key))
                                {
                                    _model.Property.Variables.Add(item.Key, item.Value);
                                }
                                else
                                {
                                    _model.Property.Variables[item.Key] = item.Value;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
                }
                return _model.Property;
            }
        }

        /// <summary>
        /// Passes straight through to the model. CreateApplication copies the incoming property
        /// into it, the DisplayWorkbookTabs toggle writes back into it, and OnOpenDocumentComplete
        /// reads its DisplayWorkbookTabs.
        /// </summary>
        public MatrixProperty PortalProperty
        {
            get
            {
                return _model.PortalProperty;
            }
            set
            {
                _model.PortalProperty = value;
            }
        }

        public event PropertyChangedEventHandler PopupOpendEvent = null;
        /// <summary>
        /// Raised by RaiseOnXLCreateComplete with the viewer code in Param1 and the Excel process
        /// id in result.
        /// </summary>
        public event EventHandler<RFBArgument> OnXLCreateComplete;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Any exception thrown by a subscriber is logged and swallowed, so a failing listener
        /// never stops the caller.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            try
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        /// <summary>
        /// Set true at the end of RaiseOnCreateComplete; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool IsRaiseOnCreateComplete = false;

        /// <summary>
        /// Subscribers of OnXLCreateComplete run synchronously on the calling thread. PopupReport
        /// is then queued with BeginInvoke, so it runs on the main window's UI thread after those
        /// subscribers have returned. Exceptions on either side are logged, not rethrown.
        /// </summary>
        public void RaiseOnXLCreateComplete(string code, uint pid)
        {
            try
            {
                if (null != OnXLCreateComplete)
                    OnXLCreateComplete(this, new RFBArgument() { Param1 = code, result = pid });

                _control.MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        _control.PopupReport();
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
                    }
                }));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        /// <summary>
        /// Zero when no helper is attached; otherwise the helper's own Excel handle.
        /// </summary>
        public IntPtr HWndExcel
        {
            get
            {
                IntPtr result = IntPtr.Zero;
                if (null != _xlModule)
                    result = _xlModule.HWndExcel;
                return result;
            }
        }
        /// <summary>
        /// In SDI mode the handle comes from the workbook window itself, otherwise from the
        /// Application that owns it. Both are read through late-bound reflection.
        /// </summary>
        public IntPtr hWndXL
        {
            get
            {
                int hwndXL = 0;
                try
                {
                    if (XLWindow != null)
                    {
                        if (Property.AppInfo.IsSDIVersion())
                            hwndXL = Convert.ToInt32(InvokeHelper.GetPropertyValue(XLWindow, "HWnd"));
                        else
                            hwndXL = Convert.ToInt32(InvokeHelper.GetPropertyValue(XLWindow.Application, "HWnd"));
                        // When the handle reads as zero, Excel gets focus and Enter is pressed and
                        // released. This call still returns zero; only a later read can pick up a
                        // non-zero handle. Any exception is logged and also yields zero.
                        if (hwndXL == 0 && null != _xlModule)
                        {
                            XLPositionHelper.SetFocus((int)(_xlModule.HWndExcel));
                            DesignerModule.Common.KeyMouseCon.keyPress(DesignerModule.Common.KeyMouseCon.Key.VK_RETURN);
                            DesignerModule.Common.KeyMouseCon.keyRelease(DesignerModule.Common.KeyMouseCon.Key.VK_RETURN);
                        }
                    }
                }
                catch(Exception ex)
                {
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
                }
                return (IntPtr)hwndXL;
            }
        }

        /// <summary>
        /// Assigned on OnLoadFileComplete by looking up the Excel window whose caption the event
        /// supplies; CloseBook closes it and releases its COM wrapper.
        /// </summary>
        public Window XLWindow { get; set; }

        /// <summary>
        /// Write-only. Sets the grid row and the title menu container to the same height.
        /// OnOpenDocumentComplete writes 0 in conference mode, which hides the title area, or
        /// RowTitleHeight otherwise.
        /// </summary>
        public int RowTitle
        {
            set
            {
                try
                {
                    _control.rowTitle.Height = new GridLength(value);
                    _control.TitleMenuContainer.Height = value;
                }
                catch(Exception ex)
                {
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
                }
            }
        }
        /// <summary>
        /// Default title row height in device-independent units, used when the main window is not
        /// in conference mode.
        /// </summary>
        public double RowTitleHeight = 40;
        #endregion

        #region Private Fields
        /// <summary>
        /// Hosting control. It supplies MainWindow, the Dispatcher used for every UI-thread hop,
        /// the owner window handle and the condition viewer.
        /// </summary>
        private IXRIRIA.MATRIX6.XBrowserMng6.UI.ucMainContentControl _control;
        private WidgetModel _model;
        /// <summary>
        /// Guard read and set by Dispose so that its teardown runs once.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// True once a helper is created or adopted. OpenMTX refuses to open and
        /// CheckApplicationEditing returns false until then.
        /// </summary>
        private bool _xlcreated = false;
        private object lockobject = new object();

        #endregion
        #region Construct
        /// <summary>
        /// _xlModule is cleared before the try, so it is null even if reading the control fails. If
        /// control or its MainWindow is null, the error is logged and the object is left without
        /// _control and _model, and most members will then throw.
        /// </summary>
        public ContentControlViewModel(IXRIRIA.MATRIX6.XBrowserMng6.UI.ucMainContentControl control)
        {
            _xlModule = null;

            try
            {
                _control = control;
                _model = _control.MainWindow.Model;

                BookInfo = new BookInfoModel();
                ViewerCode = MTXEncoder.GetUniqueKey("C");
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// When the helper runs without an agent and a helper process id was reported through a
        /// Meta_PID message, that process is killed before the helper is disposed.
        /// </summary>
        public void DisposeXLModule()
        {
            try
            {
                if (null != XLModule)
                {
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.DEBUG, "XLModule Dispose Start");
                    try
                    {
                        /// 실행모드일 때 창구분없이 1개의 화면에서 닫힐 경우 helper.exe가 실행되지 않고 남아있는 경우가 있음
                        if (!XLModule.IsUseAgent && XBrowserMng6.Common.GLOBAL.MXAppHelperPID > 0)
                        {
                            // GetProcessById throws if no process with that id is running. The
                            // empty catch below swallows that, and any Kill failure, so the helper
                            // is still disposed.
                            var proc = Process.GetProcessById(Common.GLOBAL.MXAppHelperPID);
                            if (null != proc)
                            {
                                proc.Kill();
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The property is nulled after disposal, so a second call finds no helper and
                    // does nothing. GLOBAL.MXAppHelperPID keeps its value.
                    XLModule.Dispose();
                    XLModule = null;
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.DEBUG, "XLModule Dispose End");
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// The flag is set before any teardown, so a repeated or re-entrant call returns at once
        /// even if DisposeXLModule fails. The local action runs synchronously on the calling
        /// thread.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_disposed)
                    return;

                _disposed = true;

                Action action = () =>
                {
                    try
                    {
                        DisposeXLModule();
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(DS.NAME, MTXTrace.enDebugType.ERR, ex.ToString());
                    }
                };
                action();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Adopts a helper created elsewhere. It attaches both event handlers and marks creation
        /// done. The skin macro runs in every case, even for null, and it runs synchronously on the
        /// calling thread, whereas CreateApplication queues it to the dispatcher.
        /// </summary>
        public void SetXLModule(XLModuleHelper xlmodule)
        {
            _xlModule = xlmodule;

            if (null != _xlModule)
            {
                _xlModule.OnEvent += new EventHandler<XLModuleEventArgs>(_xlmodule_OnEvent);
                _xlModule.OnControlEvent += new EventHandler<XLModuleEventArgs>(_xlModule_OnControlEvent);
                _xlcreated = true;

            }
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.DEBUG, "SkinMacroCall Start");
                _control.MainWindow.SkinMacroCall();
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.DEBUG, "SkinMacroCall End");
        }

        /// <summary>
        /// Forwards to the MatrixProperty overload. Exceptions rethrown by CreateXLModule end up
        /// here and are only logged.
        /// </summary>
        public void CreateApplication(RFBArgument arg, ShellItem item)
        {
            try
            {
                CreateApplication(arg.Property, item);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Does nothing if a helper already exists. Flags are set in order: UPORTAL forces
        /// UseDirectExcelKill off, the property is copied into PortalProperty, and designer mode
        /// then forces it on. Event handlers are attached only for non-designer, non-DIRECT service
        /// types, so events from a DIRECT or designer helper are not handled by this class.
        /// </summary>
        public void CreateApplication(MatrixProperty property, ShellItem item)
        {
            if (null == _xlModule)
            {
                MTXTrace.WritePerfLog(DS.PROGRAM, property.Token, "#CreateApplication_START#:{0}", property.Token);
                //Designer도 XLModule인 상태로 호출되어 파라미터가 지정이 안되어 있기 때문에 임의로 지정함
                if (enServiceType.UPORTAL == property.AppInfo.ServiceType)
                    property.UseDirectExcelKill = false;
                // Runs before the designer and DIRECT adjustments below, so those adjustments are
                // made on the passed property after this copy.
                MatrixProperty.CopyValue(property, PortalProperty);
                _xlModule = new XLModuleHelper();
                if (property.IsDesignerMode)
                {
                    property.UseDirectExcelKill = true;
                }
                else
                {
                    if (enServiceType.DIRECT == property.AppInfo.ServiceType)
                    {
                        // Clears bit 64 of EnableFeature for the DIRECT service type and leaves
                        // every other bit as it was.
                        property.EnableFeature &= ~64;
                    }
                    else
                    {
                        _xlModule.OnEvent += new EventHandler<XLModuleEventArgs>(_xlmodule_OnEvent);
                        _xlModule.OnControlEvent += new EventHandler<XLModuleEventArgs>(_xlModule_OnControlEvent);
                    }
                }

                try
                {
                    MTXTrace.WritePerfLog(DS.PROGRAM, property.Token, "#CreateXLModule_START#:{0}", property.Token);
                    // ExcelModuleRunningCheck is false only while CreateXLModule runs. The catch
                    // sets it back to true, so a failed creation does not leave it false, and
                    // hands the error on to the caller.
                    Model.ExcelModuleRunningCheck = false;
                    _xlModule.CreateXLModule(property);
                    Model.ExcelModuleRunningCheck = true;
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.DEBUG, "SkinMacroCall Start");
                    // The skin macro is only queued on the control's dispatcher here. The
                    // "SkinMacroCall End" log that follows marks the queuing, not the macro's
                    // completion.
                    _control.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _control.MainWindow.SkinMacroCall();
                    }));
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.DEBUG, "SkinMacroCall End");
                    MTXTrace.WritePerfLog(DS.PROGRAM, property.Token, "#CreateXLModule_END#:{0}", property.Token);
                    // Pushes in the opposite direction from the Property getter: each model
                    // variable is added to the helper's property, or overwrites the entry with the
                    // same key.
                    if (null != _xlModule)
                    {
                        MTXTrace.WritePerfLog(DS.PROGRAM, property.Token, "#SET Variables_START#:{0}", property.Token);
                        MatrixProperty propProperty = _xlModule.GetPropertyValue("Property") as MatrixProperty;
                        if (propProperty != null)
                        {
                            foreach (KeyValuePair<string, ParamItem> variable in _model.Property.Variables)
                            {
                                if (!propProperty.Variables.ContainsKey(variable.Key))
                                {
                                    propProperty.Variables.Add(variable.Key, variable.Value);
                                }
                                else
                                {
                                    propProperty.Variables[variable.Key] = variable.Value;
                                }
                            }
                        }
                        MTXTrace.WritePerfLog(DS.PROGRAM, property.Token, "#SET Variables_END#:{0}", property.Token);
                    }
                }
                catch
                {
                    Model.ExcelModuleRunningCheck = true;
                    throw;
                }
                
                // Sets the icon of Excel's main window to an icon file in the assembly directory.
                // A failed creation rethrows above, so this step and everything after it are
                // skipped.
                IconHelper.ChangeIcon(_xlModule.ExcelApp.Hwnd, MatrixProperty.AssemblyDirectory + "\\belvelia.ico");

                // Creation is marked done only after CreateXLModule succeeded. Until then OpenMTX
                // shows the wait message instead of opening.
                _xlcreated = true;
                RaiseOnCreateComplete();

                MTXTrace.WritePerfLog(DS.PROGRAM, property.Token, "#CreateApplication_END#:{0}", property.Token);
                // ReUseMetaLayout is read through the Property getter, which merges the helper's
                // variables into the model again. The 500 ms timer fires once: its first Elapsed
                // stops and disposes it, then asks the helper, on a thread-pool thread, to run
                // ShowDatasetWindow(false, EXCEL). Errors there are swallowed.
                if(Property.ReUseMetaLayout)
                {
                    var _Timer = new System.Timers.Timer(500);
                    _Timer.Elapsed +=
              new ElapsedEventHandler((object s, ElapsedEventArgs e) =>
              {
                  try
                  {
                      _Timer.Stop();
                      _Timer.Dispose();
                      _xlModule.InvokeMethod("ShowDatasetWindow", new object[] { false, DesignerModule.Model.enDataSourceType.EXCEL }, false);
                  }
                  catch (Exception)
                  {
                  }

              });
                    _Timer.Start();
                }
            }
        }

        /// <summary>
        /// In designer mode the helper either opens the arguments from GetParams(false) when Param1
        /// is set, or creates a new book from TemplateURL. Clearing the field before Dispose means
        /// DisposeXLModule finds no helper, so the Excel that Open or New started keeps running
        /// while this view model is marked disposed.
        /// </summary>
        public void CheckOpenParam(RFBArgument arg, ShellItem item)
        {
            if (arg.Property.IsDesignerMode)
            {
                if (!String.IsNullOrEmpty(arg.Param1))
                    _xlModule.InvokeMethod("Open", arg.GetParams(false), false);
                else
                    _xlModule.InvokeMethod("New", new object[] { arg.Property.TemplateURL }, false);

                _xlModule = null;
                Dispose();
            }
            else
            {
                // Outside designer mode the owner window is set without the helper's health check,
                // and only if the host already has a window handle.
                if (_control.hWnd != IntPtr.Zero)
                    SetOwnerInfo((int)_control.hWnd, _control.XLHostSize, false);

                if (null != item && item.ItemType == enResourceType.MTX)
                {
                    if (!string.IsNullOrEmpty(item.Extention))
                    {
                        // Extention is parsed as a URL query string and each pair becomes a global
                        // parameter on the control. For example, "a=1&b=x" adds ("a","1") and
                        // ("b","x") before the item is opened.
                        var parametes = System.Web.HttpUtility.ParseQueryString(item.Extention);
                        foreach (var key in parametes.Keys)
                            _control.AddGlobalParams((string)key, parametes.Get((string)key));
                    }
                    OpenMTX(item);
                }
            }
        }
        /// <summary>
        /// Raised with null event data at the end of RaiseOnCreateComplete, after
        /// IsRaiseOnCreateComplete has been set.
        /// </summary>
        public event EventHandler SkinNavigateExecute;

        /// <summary>
        /// Raises OnXLCreateComplete with ViewerCode and the Excel process id, which also queues
        /// PopupReport on the UI thread. It then sets IsRaiseOnCreateComplete and raises
        /// SkinNavigateExecute. Any exception is logged, and the steps after it are skipped.
        /// </summary>
        private void RaiseOnCreateComplete()
        {
            try
            {
                RFBEventArgs earg = new RFBEventArgs(enMessageType.REPORT_OPEN_EVENT, "");
                earg.AppEventName = "OnCreateComplete";
                earg.AppEventArgs = new ResultArgs() { AppVersion = _xlModule.Property.AppInfo.Version };

                RaiseOnXLCreateComplete(ViewerCode, _xlModule.XLPID);
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.INFO, "RaiseOnCreateComplete!!");
                IsRaiseOnCreateComplete = true;

                if(null != SkinNavigateExecute)
                    SkinNavigateExecute(this, null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        #region : Toolbar Command
        /// <summary>
        /// Opens an MTX item in the hosted Excel. It returns early for a null item, before
        /// creation, or while the helper reports it is running. It then sets IsRunning, makes sure
        /// the owner window is set, pushes every model variable as a global parameter, queues book
        /// info and navigation set-up on the UI thread, and finally calls OpenEx. Other item types
        /// get only the owner and running-flag steps.
        /// </summary>
        public void OpenMTX(ShellItem item, bool isPopup = false)
        {
            AutoResetEvent autoResetEvent = null;

            try
            {

                if (null == item)
                    return;

                // Before creation the wait message is shown asynchronously on the UI thread, and
                // IsRunning is cleared so the main window does not stay marked busy.
                if (!_xlcreated)
                {
                    if (null != _control)
                    {
                        _control.Dispatcher.BeginInvoke(
                             new Action(() =>
                                {
                                    MessageBox.ShowInformation("Initialization is in progress. Please wait.", "", false, MessageBoxOptions.None);
                                })
                            );
                    }
                    if (Model.IsRunning) Model.IsRunning = false;
                    return;
                }
                try
                {
                    // The helper's own IsRunning flag blocks a second open while one is in
                    // progress. If reading it throws, Enter is pressed and released, the error is
                    // logged at INFO level, and opening continues.
                    if ((bool)_xlModule.GetPropertyValueEx("IsRunning"))
                    {
                        return;
                    }
                } 
                catch (Exception ex)
                {
                    DesignerModule.Common.KeyMouseCon.keyPress(DesignerModule.Common.KeyMouseCon.Key.VK_RETURN);
                    DesignerModule.Common.KeyMouseCon.keyRelease(DesignerModule.Common.KeyMouseCon.Key.VK_RETURN);
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.INFO, ex.ToString());
                }
                if (null != _control)
                {
                    Model.IsRunning = true;

                    // The owner window is set now only if the host already has a handle. Otherwise
                    // the thread blocks on the event until the UI thread has laid out the tab
                    // (Loaded priority), then opens.
                    if (_control.hWnd == IntPtr.Zero)
                    {
                        autoResetEvent = new AutoResetEvent(false);
                        _control.Dispatcher.BeginInvoke(new Action(() => autoResetEvent.Set()), System.Windows.Threading.DispatcherPriority.Loaded);
                    }
                    else
                        SetOwnerInfo((int)_control.hWnd, _control.XLHostSize, true);
                }

                // WaitOne blocks the calling thread until the UI thread has processed the queued
                // Set. A caller on the control's dispatcher thread would therefore wait for
                // itself, so this path needs a caller on another thread. SetOwnerInfo is not
                // called on this path.
                if (null != autoResetEvent)
                    autoResetEvent.WaitOne();

                if (item.ItemType == enResourceType.MTX)
                {
                    try
                    {
                        // Iterates the Property getter, which first merges the helper's variables
                        // into the model, and sends each ParamItem's Key and Value. One failure
                        // ends the loop, and the remaining parameters are skipped silently.
                        foreach (var param in this.Property.Variables)
                            _xlModule.InvokeMethod("AddGlobalParams", new object[] { param.Value.Key, param.Value.Value }, false);
                    }
                    catch { }

                    // Queued with BeginInvoke, so SetBookInfo and PrepareNavigate may run before
                    // or after OpenEx below.
                    _control.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                _control.SetBookInfo(item);
                                _control.PrepareNavigate(true);
                            })
                        );

                    // The modify date is formatted as a fixed 14-digit, 24-hour yyyyMMddHHmmss
                    // string with invariant culture, so the helper receives the same text on any
                    // locale. The last true is passed to the helper as its health-check argument.
                    _xlModule.InvokeMethod("OpenEx", new object[] { item.Code, item.Name, item.Description, item.ParentCode, item.ModifyDate.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), isPopup }, true);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Lazily creates a designer-mode helper from a copy of Property. That copy has workbook,
        /// add-in and direct Excel kill on, and bit 2048 set in DisableFeature. No event handlers
        /// are attached and _xlcreated is not set.
        /// </summary>
        public object InvokeMethod(string name, object[] param)
        {
            object result = null;
            if(null == _xlModule)
            {
                _xlModule = new XLModuleHelper();
                MatrixProperty property = new MatrixProperty();
                MatrixProperty.CopyValue(Property, property);
                property.IsDesignerMode = true;
                property.EnableWorkbook = true;
                property.DisableFeature |= 2048;
                property.UseAddin = true;
                property.UseDirectExcelKill = true;
                _xlModule.CreateXLModule(property);
            }
            // A helper failing its health check is restarted and the call is not retried, so
            // callers get null both for an unhealthy helper and for a method that returns null.
            if (!_xlModule.HelthCheck(false))
            {
                _xlModule.RestartApplication();
            }
            else
            {
                result = _xlModule.InvokeMethod(name, param, false);
            }

            return result;
        }

        /// <summary>
        /// Returns false before creation. Any exception is treated as "editing": a message is shown
        /// and true is returned. This includes the NullReferenceException from unboxing a null
        /// result, as after a restart.
        /// </summary>
        public bool CheckApplicationEditing()
        {
            bool result = false;
            try
            {
                if (!_xlcreated)
                    return result;

                result = (bool)InvokeMethod("CheckApplicationEditing_Ver6", null);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.INFO, string.Format("CheckApplicationEditing Catch : {0}", ex.ToString()));
                MessageBox.ShowInformation(LanguageManager.msgExcelEditing, "", false, MessageBoxOptions.None);
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Applies heading and sheet-tab visibility with every worksheet selected at once, then
        /// reselects the original active sheet. Events and screen updating are turned off only if
        /// they were on, and are restored only if they now differ. Chart sheets are skipped because
        /// only Worksheets is read and each item must cast to Worksheet. The workbook passed in is
        /// the caller's object and is not released here.
        /// </summary>
        public void BookVisibleSetting(object wbobj, bool visibleSheetTab, bool visibleHeading)
        {
            Workbook wb = null;
            Window win = null;
            object activeSheet = null;
            Sheets sheets = null;
            Worksheet srcSheet = null;
            Application app = null;

            bool enableEvents = false;
            bool scrUpdating = false;

            try
            {
                if(wbobj != null)
                {
                    wb = (Workbook)wbobj;
                    app = (Application)wb.Parent;

                    activeSheet = wb.ActiveSheet;

                    sheets = wb.Worksheets;
                    enableEvents = app.EnableEvents;
                    scrUpdating = app.ScreenUpdating;

                    if (enableEvents)
                        app.EnableEvents = false;
                    if (scrUpdating)
                        app.ScreenUpdating = false;

                    List<string> shList = new List<string>();
                    // Excel collections are 1-based, so the loop runs from 1 to Count. srcSheet is
                    // reassigned each pass, and only the last sheet read is released in the
                    // finally block.
                    for (int i = 1; i <= sheets.Count; i++)
                    {
                        srcSheet = sheets[i] as Worksheet;
                        if (srcSheet == null) continue;
                        shList.Add(srcSheet.Name);
                    }

                    Array shArray = null;
                    if (0 < shList.Count)
                    {
                        shArray = Array.CreateInstance(typeof(string), shList.Count);
                    }
                    for (int i = 0; i < shList.Count; i++)
                        shArray.SetValue(shList[i], i);
                    // Indexing Sheets with an array of names returns one Sheets object for the
                    // whole group. Select on it groups all the worksheets before the window
                    // display settings are changed.
                    object updSheets = sheets[shArray];

                    InvokeHelper.InvokeMethod(updSheets, "Select");

                    win = app.ActiveWindow;

                    win.DisplayHeadings = visibleHeading;
                    win.DisplayWorkbookTabs = visibleSheetTab;

                    if (win != null)
                    {
                        Marshal.ReleaseComObject(win);
                        win = null;
                    }

                    // Selecting the sheet that was active before ungroups the selection and leaves
                    // the user where they were.
                    InvokeHelper.InvokeMethod(activeSheet, "Select");




                    if (app.EnableEvents != enableEvents)
                        app.EnableEvents = enableEvents;

                    if(app.ScreenUpdating != scrUpdating)
                        app.ScreenUpdating = scrUpdating;
                }
                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
                // Each COM wrapper obtained here is released so Excel's objects are not kept alive
                // by this method. win was already released and nulled above if that point was
                // reached.
                if (app != null)
                    Marshal.ReleaseComObject(app);
                if (activeSheet != null)
                    Marshal.ReleaseComObject(activeSheet);
                if (sheets != null)
                    Marshal.ReleaseComObject(sheets);
                if (srcSheet != null)
                {
                    Marshal.ReleaseComObject(srcSheet);
                    srcSheet = null;
                }
                if (win != null)
                {
                    Marshal.ReleaseComObject(win);
                    win = null;
                }
            }

        }
        /// <summary>
        /// Each known name toggles the current Excel setting rather than applying a passed value.
        /// Most cases then record the new state through SetProperty. FreezePanes and
        /// DisplayGridlines are not recorded. An unknown name only returns focus to Excel, which
        /// happens after every case.
        /// </summary>
        public void SetXLPropertyValue(string name, object value)
        {
            try
            {
                switch (name)
                {
                    case "DisplayHeadings":
                        // Headings are flipped through BookVisibleSetting, with the tabs kept at
                        // their current state, so the change is applied while every worksheet is
                        // selected. The value read back afterwards is what gets recorded.
                        bool visibleHeading = !_xlModule.ExcelApp.ActiveWindow.DisplayHeadings;

                        Workbook wb = _xlModule.ExcelApp.ActiveWorkbook;

                        BookVisibleSetting(wb, _xlModule.ExcelApp.ActiveWindow.DisplayWorkbookTabs, visibleHeading);

                        _xlModule.SetProperty(name, _xlModule.ExcelApp.ActiveWindow.DisplayHeadings);
                        break;
                    case "DisplayWorkbookTabs":
                        _xlModule.ExcelApp.ActiveWindow.DisplayWorkbookTabs = !_xlModule.ExcelApp.ActiveWindow.DisplayWorkbookTabs;
                        _xlModule.SetProperty(name, _xlModule.ExcelApp.ActiveWindow.DisplayWorkbookTabs);
                        // Also stored in PortalProperty, which OnOpenDocumentComplete reads to
                        // turn tabs back on for the next opened document.
                        PortalProperty.DisplayWorkbookTabs = _xlModule.ExcelApp.ActiveWindow.DisplayWorkbookTabs;
                        break;
                    case "DisplayStatusBar":
                        _xlModule.ExcelApp.DisplayStatusBar = !_xlModule.ExcelApp.DisplayStatusBar;
                        _xlModule.SetProperty(name, _xlModule.ExcelApp.DisplayStatusBar);
                        break;
                    case "DisplayFormulaBar":
                        _xlModule.ExcelApp.DisplayFormulaBar = !_xlModule.ExcelApp.DisplayFormulaBar;
                        _xlModule.SetProperty(name, _xlModule.ExcelApp.DisplayFormulaBar);
                        break;
                    case "FreezePanes":
                        _xlModule.ExcelApp.ActiveWindow.FreezePanes = !_xlModule.ExcelApp.ActiveWindow.FreezePanes;
                        break;
                    case "ShowExcelMenu":
                        // The helper receives the inverted flag first, and
                        // Property.IsShowExcelMenu is flipped only after that call succeeds. If
                        // the call throws, the stored flag keeps its old value.
                        _xlModule.InvokeMethod("ShowExcelMenu", new object[] { !Property.IsShowExcelMenu }, false);
                        Property.IsShowExcelMenu = !Property.IsShowExcelMenu;
                        break;
                    case "DisplayGridlines":
                        _xlModule.ExcelApp.ActiveWindow.DisplayGridlines = !_xlModule.ExcelApp.ActiveWindow.DisplayGridlines;
                        break;
                }
                XLPositionHelper.SetFocus((int)(_xlModule.HWndExcel));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        #endregion
        #endregion
        #region EVENTHANDLERS
        /// <summary>
        /// Handles every helper event in one action. The action switches on EventName, then
        /// forwards an RFBEventArgs copy on a new thread, either to the web service or to
        /// InvokeExtention. The action runs on the raising thread only for an OnMessage
        /// InvokeControl named NotNull or PotalHandle; all other events are queued to the control's
        /// dispatcher. cmd and carg are shared with the action through closure.
        /// </summary>
        private void _xlmodule_OnEvent(object sender, XLModuleEventArgs e)
        {
            enCommand cmd = enCommand.None;
            CommandArgs carg = null;
            string code = string.Empty;
            bool isRFBProcess = false;
            Action action = () =>
            {
                try
                {
                    // Built before the switch so the forwarding thread at the end can push it. A
                    // case that returns from the action, such as OnWorkbookActivate while running,
                    // skips the forwarding.
                    RFBEventArgs earg = new RFBEventArgs(enMessageType.REPORT_OPEN_EVENT, "");
                    earg.AppEventName = e.EventName;
                    earg.AppEventArgs = e.EventArgs;

                    MatrixFileArgs margs = null;
                    try { margs = e.EventArgs as MatrixFileArgs; }
                    catch(Exception ex)
                    {
                        MTXLoger.LogWrite(MTXLoger.enLogType.ERR, ex.ToString());
                    }

                    switch (e.EventName)
                    {
                        case "OnWorkbookOpen":
                            break;
                        case "OnCreateComplete":
                            break;
                        case "OnLoadFileComplete":
                            if (null != margs)
                            {
                                // The window is looked up by the caption carried in the event. If
                                // the lookup fails, the outer catch logs it and the forwarding
                                // thread is not started for this event.
                                XLWindow = _xlModule.ExcelApp.Windows[margs.ExcelWindowCaption];
                                if (XLWindow == null) throw new Exception(string.Format("XLWindow is null {0}", margs.Code));
                                MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.INFO, string.Format("{0} {1}", margs.Name, XLWindow.Caption));
                            }
                            break;
                        case "OnCreateConditionBefore":
                            if (null != margs)
                            {
                                // With condition XML the control builds its condition UI. Without
                                // it the control is marked created and the helper is told at once
                                // that condition creation ended for that code.
                                if (!String.IsNullOrEmpty(margs.XMLText))
                                {
                                    MTXTrace.WritePerfLog(DS.PROGRAM, margs.Code, "#LoadControl_START#:{0}", margs.Code);
                                    _control.LoadControl(margs.XMLText);
                                    MTXTrace.WritePerfLog(DS.PROGRAM, margs.Code, "#LoadControl_END#:{0}", margs.Code);
                                }
                                else
                                {
                                    _control.IsControlCreated = true;
                                    XLModule.InvokeMethod("CreateConditionEnd", new object[] { margs.Code }, false);
                                }
                            }
                            break;
                        case "OnOpenDocumentComplete":
                            if (null != margs)
                            {
                                // For UPORTAL the helper is told the document-complete step has
                                // ended before anything else is done.
                                if (Property.AppInfo.ServiceType == enServiceType.UPORTAL)
                                    _xlModule.InvokeMethod("OnOpenDocumentCompleteEnd", null, false);

                                // Book info is read only when the open reported no error and
                                // carried BookInfoXML. Only IsEnableCache is taken from it, and in
                                // SDI mode the splitter border is removed.
                                if (String.IsNullOrEmpty(margs.ErrorMessage))
                                {
                                    if (!String.IsNullOrEmpty(margs.BookInfoXML))
                                    {
                                        BookInfoModel info = Global.DeSerializeXML<BookInfoModel>(margs.BookInfoXML);
                                        BookInfo.IsEnableCache = info.IsEnableCache;

                                        if (Property.AppInfo.IsSDIVersion())
                                            _control.MainWindow.SpliterGrid.BorderThickness = new Thickness(0);

                                    }
                                }

                                _control.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    try
                                    {
                                        // The title row is set only when ReportCode does not match
                                        // the listed codes; the comparison ignores case. A
                                        // minimized main window is restored before the Excel
                                        // window is moved into place. A failure clears IsRunning
                                        // and IsOpening so the UI does not stay busy.
                                        if (string.Compare(BookInfo.ReportCode, "REPMATRIX_BLANK_DOCUMENT", true) != 0 &&
                                            string.Compare(BookInfo.ReportCode, "REPMATRIX_BLANK_DOCUMENT", true) != 0 &&
                                            string.Compare(BookInfo.ReportCode, "TEMPLATE_SD_LIST", true) != 0)
                                        {
                                            if (_control.MainWindow.IsConference)
                                                RowTitle = 0;
                                            else
                                                RowTitle = (int)RowTitleHeight;
                                        }

                                        if (_control.MainWindow.WindowState == WindowState.Minimized) _control.MainWindow.WindowState = WindowState.Normal;
                                        _control.MoveXLWindow(true, false, false);
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
                                        Model.IsRunning = false;
                                        Model.IsOpening = false;
                                    }
                                }));
                                // Workbook tabs are only ever forced on here, never off, when the
                                // portal property asks for them.
                                if (this.PortalProperty.DisplayWorkbookTabs)
                                {
                                    _xlModule.ExcelApp.ActiveWindow.DisplayWorkbookTabs = this.PortalProperty.DisplayWorkbookTabs;
                                }
                            }
                            // One-shot flag: the first completed open triggers RefreshData and
                            // clears it. This runs even when the event carried no MatrixFileArgs.
                            if (Property.AfterOpenRefresh)
                            {
                                _control.MainWindow.MenuControl("RefreshData");
                                Property.AfterOpenRefresh = false;
                            }
                            break;
                        case "OnBeforeRefreshData":
                            // A refresh marks the model running until OnRefreshDataComplete clears
                            // the flag.
                            Model.IsRunning = true;
                            Model.ShowProgress(false);
                            break;
                        case "OnRefreshDataComplete":
                            Model.IsRunning = false;
                            break;
                        case "OnMessage":
                            if (null != margs && !(margs.Command is null))
                            {
                                if (margs.Command == "DisableWindow")
                                {
                                }
                                else if (margs.Command == "IsRunning")
                                {
                                    // Params holds the text of a boolean, such as "True" or
                                    // "false"; any other text throws and is logged by the outer
                                    // catch.
                                    Model.IsRunning = Convert.ToBoolean(margs.Params);
                                }
                                else if (margs.Command == "Meta_PID")
                                {
                                    // Stores the helper process id that DisposeXLModule later
                                    // kills when no agent is used.
                                    XBrowserMng6.Common.GLOBAL.MXAppHelperPID = Convert.ToInt32(margs.Params);
                                }
                                else if (margs.Command == "InvokeMethod")
                                {
                                    // Params is split on commas, and each piece becomes a bool if
                                    // it parses as one, otherwise an int, otherwise a string.
                                    // Example: "true,1,abc" gives [true, 1, "abc"], because
                                    // ToBoolean rejects "1". The method named by margs.Name is
                                    // then invoked on the main window by reflection.
                                    string[] args = margs.Params.Split(new string[] { "," }, StringSplitOptions.None);
                                    object[] objects = new object[args.Count()];
                                    for (int i = 0; i < args.Count(); i++)
                                    {
                                        try { objects[i]=Convert.ToBoolean(args[i]); } catch
                                        {
                                            try { objects[i] = Convert.ToInt32(args[i]); } catch
                                            {
                                                objects[i] = Convert.ToString(args[i]);
                                            }
                                        }
                                    }
                                    InvokeHelper.InvokeMethod(_control.MainWindow, margs.Name, objects);
                                }
                            }
                            else
                            {
                                // Reached when the args are not a MatrixFileArgs with a Command.
                                // Args of any other type carry Command and XMLText, which are read
                                // by reflection.
                                MessageEventArgs mgs = e.EventArgs as MessageEventArgs;
                                if (!(e.EventArgs is MatrixFileArgs) && mgs is null)
                                {
                                    cmd = (enCommand)InvokeHelper.GetPropertyValue(e.EventArgs, "Command");

                                    if (cmd == enCommand.InvokeControl)
                                    {
                                        carg = Global.DeSerializeXML<CommandArgs>((string)InvokeHelper.GetPropertyValue(e.EventArgs, "XMLText"));
                                        // NotNull writes the validation message into the args'
                                        // Value only when the condition check fails. This case
                                        // runs synchronously on the raising thread, so the raiser
                                        // can read Value once the handler returns.
                                        if (null != carg && carg.Name == "NotNull")
                                        {
                                            if (null != _control.ControlViewer)
                                                if (!_control.ControlViewer.CheckNotNull())
                                                    InvokeHelper.SetPropertyValue(e.EventArgs, "Value", LanguageManager.msgValidateNotNull2);
                                        }
                                        else if (null != carg && carg.Name == "PotalHandle")
                                        {
                                            // Returns the portal main window's handle as an int
                                            // through the args' Value, on the synchronous path.
                                            InvokeHelper.SetPropertyValue(e.EventArgs, "Value", Model._vm.WindowManager.MainWindow.hWnd.ToInt32());
                                        }
                                        else if (null != carg && carg.Name == "CaptureCondition")
                                        {
                                            // The captured condition bytes, when present, are
                                            // appended as an extra last argument. Array.Resize
                                            // makes a new array, so carg.Params itself is
                                            // unchanged. The method named by carg.Value then goes
                                            // through this class's InvokeMethod, which may create
                                            // a designer-mode helper.
                                            byte[] bytes = Model._vm.WindowManager.MainWindow.CaptureCondition();
                                            string func = carg.Value.ToString();

                                            object[] args = carg.Params;

                                            if (null != bytes)
                                            {
                                                Array.Resize(ref args, args.Length + 1);
                                                args[args.Length - 1] = bytes;
                                            }

                                            InvokeMethod(func, args);
                                        }
                                    }
                                }


                                // A MessageEventArgs with code 30 opens a popup unless the portal
                                // limit check returns true. break leaves only the switch, so the
                                // event is still forwarded afterwards.
                                if (null != mgs && mgs.Code == 30)
                                {
                                    if (Model._vm.CheckLimitSetting_Portal(false)) break;

                                    RFBArgument parg = Model._vm.ParsePopupParam(mgs.Message);
                                    ShellItem pitem = RFBArgument.GetShellItem(parg, Model._vm.Shell);
                                    pitem.IsNew = true;
                                    Model._vm._wndManager.OpenPopup(pitem);
                                }
                            }
                    
                            break;
                        case "OnStatusChange":
                            break;
                        // Command and Code are read by reflection. carg is still null here,
                        // because the pre-parse runs only for OnMessage, so each branch that needs
                        // it deserializes XMLText itself.
                        case "OnUpdateUIState":
                            cmd = (enCommand)InvokeHelper.GetPropertyValue(e.EventArgs, "Command");
                            code = (string)InvokeHelper.GetPropertyValue(e.EventArgs, "Code");
                            if (cmd == enCommand.ResizeViewer)
                            {
                                _control.SyncXLWindowSize();
                            }
                            else if (cmd == enCommand.InvokeControl)
                            {
                                if (null == carg)
                                    carg = Global.DeSerializeXML<CommandArgs>((string)InvokeHelper.GetPropertyValue(e.EventArgs, "XMLText"));
                                // Calls the method named carg.Name on the condition viewer.
                                // Because this runs in the queued action, a non-null result is
                                // written into Value after the event handler has already returned
                                // to the raiser.
                                object rvalue = InvokeHelper.InvokeMethod(_control.ControlViewer, carg.Name, carg.Params);
                                if (null != rvalue)
                                    InvokeHelper.SetPropertyValue(e.EventArgs, "Value", rvalue);
                                if (carg.IsResize) _control.SetControlSize();
                                // For RefreshData, a one-shot handler is attached to the viewer
                                // document; its only action is to detach itself on the next
                                // OnSheetActiveCompleted.
                                if (carg.Name == "RefreshData")
                                {
                                    EventHandler<ConditionControlLoadCompletedArgs> handler = null;
                                    handler = (s, a) =>
                                    {
                                        _control.ControlViewer.Document.OnSheetActiveCompleted -= handler;
                                    };
                                    _control.ControlViewer.Document.OnSheetActiveCompleted += handler;
                                }
                            }
                            else if (cmd == enCommand.RobotControlEvent)
                            {
                                if (null == carg)
                                    carg = Global.DeSerializeXML<CommandArgs>((string)InvokeHelper.GetPropertyValue(e.EventArgs, "XMLText"));
                                // Needs at least three params, whose string forms are passed to
                                // SetSkinControlProperty.
                                _control.MainWindow.MainHeader.SetSkinControlProperty(null, carg.Params[0].ToString(), carg.Params[1].ToString(), carg.Params[2].ToString());
                            }
                            else if (cmd == enCommand.ShowMainWindow)
                            {
                                if (_control.MainWindow.WindowState == WindowState.Minimized) _control.MainWindow.WindowState = WindowState.Normal;
                            }
                            else if (cmd == enCommand.WorkFlowEvent) /// workflow중 컨트롤 액티비티에 의한 이벤트 처리
                            {
                                if (null == carg)
                                    carg = Global.DeSerializeXML<CommandArgs>((string)InvokeHelper.GetPropertyValue(e.EventArgs, "XMLText"));
                                // Passes processed as false, so a ReportOpen from this path always
                                // opens the report.
                                WorkFlowCommand(carg);
                            }
                            break;
                        case "OnCreateConditionComplete":
                            MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.INFO, string.Format("OnCreateConditionComplete:{0}", e.EventName));
                            break;
                        case "OnWorkbookBeforeClose":
                            break;
                        case "OnWorkbookActivate":
                            // While the model is running, this return leaves the action, so the
                            // activation is not forwarded.
                            if (Model.IsRunning) return;
                            break;
                        case "OnSheetActivate":
                            break;
                    }

                    // A new dedicated thread is started for each event, so the order in which
                    // forwarded events reach the web service or the extension is not fixed.
                    System.Threading.Thread _thread = new System.Threading.Thread(() =>
                    {
                        try
                        {
                            if (null != _control.MainWindow.ViewModel.WebService)
                                _control.MainWindow.ViewModel.WebService.PushMessage(earg);
                            else
                                InvokeExtention(e);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog(DS.NAME, MTXTrace.enDebugType.ERR, ex.ToString());
                        }
                    });
                    _thread.Start();
                }
                catch (Exception ex)
                {
                    MTXLoger.LogWrite(MTXLoger.enLogType.ERR, ex.ToString());
                }
            };

            try
            {
                // Pre-check on the raising thread: only an OnMessage whose args are neither
                // MatrixFileArgs nor MessageEventArgs is parsed. NotNull and PotalHandle must run
                // synchronously because they answer through the args' Value. The parsed carg is
                // later replaced when the action parses XMLText again.
                if (null != e && e.EventName == "OnMessage")
                {
                    if (!(e.EventArgs is MatrixFileArgs) && !(e.EventArgs is MessageEventArgs))
                    {
                        cmd = (enCommand)InvokeHelper.GetPropertyValue(e.EventArgs, "Command");
                        if (cmd == enCommand.InvokeControl)
                        {
                            carg = Global.DeSerializeXML<CommandArgs>((string)InvokeHelper.GetPropertyValue(e.EventArgs, "XMLText"));
                            if (carg.Name == "NotNull" || carg.Name == "PotalHandle")
                                isRFBProcess = true;
                        }
                    }
                }
                if (isRFBProcess)
                    action();
                else
                    _control.Dispatcher.BeginInvoke(action);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.NAME, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Params[0] holds the XML of the activity. Codes other than ShowCondition and ReportOpen
        /// are ignored.
        /// </summary>
        public void WorkFlowCommand(CommandArgs carg, bool processed = false)
        {
            switch (carg.Code)
            {
                case "ShowCondition":
                    ShowCondition sc = Global.DeSerializeXML<ShowCondition>((string)carg.Params[0]);
                    ShowHideConditionImp(sc);
                    break;
                case "ReportOpen":
                    ReportOpen ro = Global.DeSerializeXML<ReportOpen>((string)carg.Params[0]);
                    // When the open has already been processed elsewhere, only a refresh is
                    // triggered, and only if the activity asks for one.
                    if (!processed)    
                    {
                        ReportOpenImp(ro);
                    }
                    else if(ro.IsRefresh)
                    {
                        _control.MainWindow.MenuControl("RefreshData");
                    }
                    break;
            }
        }

        /// <summary>
        /// The ShellItem is built only to carry the code. The open type enum is passed as its int
        /// value together with the raw report argument string.
        /// </summary>
        private void ReportOpenImp(ReportOpen ro)
        {
            try
            {
                ShellItem item = new ShellItem(ro.Code, ro.Name);
                _control.MainWindow.OpenEx(item.Code, (int)ro.OpenType, ro.ReportArgsString);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.NAME, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Showing activates the condition sheet named sc.Name, passed as both arguments. Hiding
        /// passes empty strings, and both calls pass true as the last argument.
        /// </summary>
        private void ShowHideConditionImp(ShowCondition sc)
        {
            try
            {
                if (sc.IsShow)
                    _control.ControlViewer.SetActiveWorkSheet(sc.Name, sc.Name, true);
                else
                {
                    _control.ControlViewer.SetActiveWorkSheet("", "", true);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(DS.NAME, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        /// <summary>
        /// Command, Code and XMLText are read on the raising thread. Only GetControlProperty runs
        /// synchronously, so its result is in Value before the handler returns; other calls are
        /// queued to the UI thread. Exceptions inside the action are swallowed without logging.
        /// </summary>
        private void _xlModule_OnControlEvent(object sender, XLModuleEventArgs e)
        {
            try
            {
                enCommand cmd = (enCommand)InvokeHelper.GetPropertyValue(e.EventArgs, "Command");
                string code = (string)InvokeHelper.GetPropertyValue(e.EventArgs, "Code");
                CommandArgs carg = Global.DeSerializeXML<CommandArgs>((string)InvokeHelper.GetPropertyValue(e.EventArgs, "XMLText"));
                Action action = () =>
                {
                    try
                    {
                        object rvalue = InvokeHelper.InvokeMethod(_control.ControlViewer, carg.Name, carg.Params);
                        if (null != rvalue)
                            InvokeHelper.SetPropertyValue(e.EventArgs, "Value", rvalue);
                        if (carg.IsResize) _control.SetControlSize();
                        if (carg.Name == "RefreshData")
                        {
                            EventHandler<ConditionControlLoadCompletedArgs> handler = null;
                            handler = (s, a) =>
                            {
                                _control.ControlViewer.Document.OnSheetActiveCompleted -= handler;
                            };
                            _control.ControlViewer.Document.OnSheetActiveCompleted += handler;
                        }
                    }
                    catch { }
                };

                if (carg.Name == "GetControlProperty")
                {
                    action();
                }
                else
                {
                    _control.Dispatcher.BeginInvoke(action);
                }
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Fallback target used by the forwarding thread when the main window has no web service.
        /// </summary>
        private void InvokeExtention(XLModuleEventArgs e)
        {
            _control.MainWindow.ViewModel.InvokeExtention(e);
        }
        #endregion

        #region NEW ConferenceWIndow
        /// <summary>
        /// Passes the owner handle and the host rectangle as x, y, width and height. It does
        /// nothing without a helper. healthCheck goes to the helper as its third argument: OpenMTX
        /// passes true, CheckOpenParam false.
        /// </summary>
        public void SetOwnerInfo(int hwndOwner, Int32Rect size, bool healthCheck = false)
        {
            MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.TRACE, string.Format("SetOwnerInfo Invoke start hwnd:{0}, x:{1}, y:{2}", hwndOwner, size.X, size.Y));
            if(null != XLModule)
                XLModule.InvokeMethod("SetOwnerInfo", new object[] { hwndOwner, size.X, size.Y, size.Width, size.Height }, healthCheck);
        }

        /// <summary>
        /// Closes the workbook window without saving, releases its COM wrapper, blanks the report
        /// code and closes the condition panel. The first failure is logged, and the remaining
        /// steps are skipped.
        /// </summary>
        public void CloseBook()
        {
            try
            {
                try
                {
                    if (XLWindow != null)
                    {
                        XLWindow.Close(false);
                        Marshal.ReleaseComObject(XLWindow);
                        XLWindow = null;
                    }

                    if (BookInfo != null)
                    {
                        BookInfo.ReportCode = "";
                    }

                    _control.CloseCondition(false);
                }
                catch(Exception ex)
                {
                    MTXTrace.WriteLog(DS.PROGRAM, MTXTrace.enDebugType.ERR, ex.ToString());
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sends EditReport(false) through InvokeMethod, which creates a designer-mode helper first
        /// if none exists. The model argument is not read.
        /// </summary>
        public void LaunchbelveLiaDesigner(WidgetModel model)
        {
            InvokeMethod("EditReport", new object[] { false });
        }
        #endregion
    }
}
