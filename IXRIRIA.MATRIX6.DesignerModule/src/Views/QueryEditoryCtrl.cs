/*
 * Hosts a query editor as a plugin control inside a host window and relays its activity to the
 * host as string commands. The host must set Model after construction. The setter stores the
 * MatrixProperty, publishes it to Global.Property and calls SetEditor. SetEditor configures
 * _editor from property and feature flags, opens tabs from dataset XML and creates a message
 * receiver whose handle is later sent to the host with "SetEditorComplete". Editor events then go
 * out through _pluginModel.SendCommand, and the host replies through the receiver. Saving ranges
 * uses a round trip: each variable name is sent, then a reply is awaited on the named pipe
 * "P_PLUGINHOST".
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.WPF.Common.Arguments;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Views;
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// QueryEditor 모듈 MatrixViewCore에서 PlugIn으로 호출
    /// </summary>    
    public partial class QueryEditoryCtrl : UserControl, IPluginPopup
    {
        /// <summary>
        /// Created in SetEditor. Its Handle goes to the host so the host can call back, and those
        /// calls arrive in receiver_OnExecuteCommand.
        /// </summary>
        Common.frmMessageReceiver _receiver;

        #region Property
        /// <summary>
        /// MatrixViewCore과 SendCommand로 통신하기 위한 Interface
        /// </summary>
        private IPluginModel _pluginModel;
        /// <summary>
        /// The cast of _pluginModel.Property, set in the Model setter and read by SetEditor.
        /// </summary>
        MatrixProperty _property;

        
        INativeHandleContract _window;
        public INativeHandleContract Window
        {
            get
            {
                return _window;
            }
            set
            {
                _window = value;
            }
        }

        /// <summary>
        /// Host(MatrixViewCore)에 전달할 WPF Frame Works Control
        /// </summary>
        public System.Windows.FrameworkElement View { get; set; }
        
        /// <summary>
        /// Plugin Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Plugin 종료 시키기
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// MatrixViewCore에서 전달해는 필요한 속성 
        /// </summary>
        public IPluginModel Model
        {
            get
            {
                return _pluginModel;
            }
            // _pluginModel must be assigned before SetEditor because SetEditor reads XMLText,
            // DatasetXML, LastDatasetXML and HostHandle from it. These lines are outside any try,
            // so a null value or a Property that is not a MatrixProperty throws to the caller.
            set
            {
                _pluginModel = value;
                _property = (MatrixProperty)_pluginModel.Property;
                Global.Property = _property;

                this.SetEditor(_property);
            }
        }

        #endregion

        /// <summary>
        /// Chains to the parameterless constructor, so InitializeComponent runs before View is
        /// stored.
        /// </summary>
        public QueryEditoryCtrl(FrameworkElement view) : this( )
        {
            try
            {
                View = view;
            }
            catch( Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Each call adds the SizeChanged and EditorEvent handlers again and creates a new
        /// receiver. Setting Model twice therefore handles each event twice.
        /// </summary>
        private void SetEditor(MatrixProperty property)
        {
            try
            {

                LanguageManager.SetLanguage(property.LanguageCode);
                RepositoryProperty repo = new RepositoryProperty();

                repo.UserID = property.UserCode;
                repo.OrgCode = property.OrgCode;
                repo.DBType = (enDBType)property.RepositoryDBType;
                repo.ServerURL = property.ServerURL;
                repo.SQLSyntaxCheckURL = property.SQLErrorCheckURL;
                _editor.iBIGServiceURL = property.iBIGServiceURL;
                repo.LanguageCode = property.LanguageCode;
                // UserRoll is overwritten only when it is non-empty, otherwise the editor keeps
                // its own value.
                if (!string.IsNullOrEmpty(_pluginModel.Property.UserRoll)) _editor.UserRoll = _pluginModel.Property.UserRoll;

                repo.SchemaType = (enSchemaMethod)property.SchemaType;
                _editor.BaseFilePath = MatrixProperty.AssemblyDirectory;
                _editor.RepoProperty = repo;

                _editor.ModuleType = enModuleType.SQLEditor;
                _editor.ExportURL = property.ExportURL;
                _editor.DownloadURL = property.DownloadURL;
                _editor.DefaultVariableType = property.DefaultVariableType;

                // Flag test: the feature is on when its bit is set in EnableFeature. These lines
                // only switch features on, so a clear bit leaves the editor's default.
                if (0 < (property.EnableFeature & (int)enEnableFeature.FavoriteDB)) _editor.UseFavoriteDB = true;

                this.SizeChanged += QueryEditoryCtrl_SizeChanged;
                _editor.EditorEvent += _editor_EditorEvent;

                // The Disable flags only switch features off, and a clear bit leaves the default.
                if (0 < (property.DisableFeature & (int)enDisableFeature.TableForm)) _editor.UseTableForm = false;
                if (0 < (property.DisableFeature & (int)enDisableFeature.GenerateData)) _editor.UseGenerateData = false;

                _editor.WindowHandler = (IntPtr)_pluginModel.HostHandle;

                if (0 < (property.EnableFeature & (int)enEnableFeature.QueryBuilder)) _editor.UseQueryBuilder = true;

                _editor.BindingKeyGesture(null);

                // Unlike the other flags, UseSchema is assigned in both cases.
                if (0 < (_property.DisableFeature & (int)enDisableFeature.QueryEditorSchema)) _editor.UseSchema = false; else _editor.UseSchema = true;

                DatasetCollection dsList = new DatasetCollection();

                List<string> dsNameList = new List<string>();
                #region DataSource MakeMatrix
                // XMLText is used only to collect the dataset names for MatrixDataSourceNameList.
                // A parse error is logged and configuration continues.
                if (!string.IsNullOrEmpty(_pluginModel.XMLText))
                {
                    try
                    {
                        dsList = DatasetCollection.Deserialize(_pluginModel.XMLText, null);

                        foreach (KeyValuePair<string, DatasetModel> ds in dsList)
                        {
                            dsNameList.Add(ds.Value.Name);
                        }

                        _editor.MatrixDataSourceNameList = dsNameList;
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                }
                #endregion
                _editor.IsSingleTab = true;

                // Opening the editor's context menu is forwarded to the host as a bare command.
                _editor.EditorContextMenuOpenedEvent += (s, e) =>
                {
                    _pluginModel.SendCommand("EditorContextMenuOpened");
                };

                _editor.IsSingleTab = true;
                #region DataSource MakeTab
                // When DatasetXML is present, the editor is given that XML directly and no tabs
                // are added here.
                if (!string.IsNullOrEmpty(_pluginModel.DatasetXML))
                {
                    _editor.DataSourceXML = _pluginModel.DatasetXML;
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, string.Format("===>DataSourceXML : {0}", _editor.DataSourceXML));
                }
                else
                {
                    // dsList stays empty when XMLText is empty or fails to deserialize, so the
                    // new name is then the plain empty-dataset label.
                    string newDSName = dsList.GetNewDatasetName(LanguageManager.lblEmptyDatasetName, 1000);
                    if (!string.IsNullOrEmpty(_pluginModel.LastDatasetXML))
                    {
                        // This call sits outside the inner try, so bad LastDatasetXML jumps to the
                        // outer catch. The receiver is then never created and SetEditorComplete is
                        // never sent.
                        DatasetCollection save = DatasetCollection.Deserialize(_pluginModel.LastDatasetXML, null);
                        foreach (KeyValuePair<string, DatasetModel> item in save)
                        {
                            DatasetModel model = item.Value;
                            
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, "AddTabItemForEdit " + newDSName);
                            // Every saved dataset adds a tab named newDSName. A dataset with a
                            // connection name reopens with its connection details, and one without
                            // gets a plain tab followed by DBConnect. Two saved datasets give two
                            // tabs with the same label.
                            if(!string.IsNullOrEmpty(model.ConnectionName))
                            {
                                _editor.AddTabItemForEdit(newDSName, model.ConnectionName, model.DBType, model.OwnerCode, model.ServiceID, model.ConnectionCode);
                            }
                            else
                            {
                                _editor.MenuHeaderText = newDSName;
                                _editor.AddTabItem(newDSName);
                                _editor.DBConnect();
                            }
                            
                        }
                    }
                    else
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Tempolary, "AddTabItem " + newDSName);
                        _editor.MenuHeaderText = newDSName;
                        _editor.AddTabItem(newDSName);
                        _editor.DBConnect();
                    }


                }
                #endregion

                _receiver = new Common.frmMessageReceiver();
                _receiver.OnExecuteCommand += receiver_OnExecuteCommand;
                // BeginInvoke queues the send, so the host learns the receiver handle only after
                // SetEditor returns and the dispatcher reaches this item.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    _pluginModel.SendCommand("SetEditorComplete", _receiver.Handle);
                }));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Host(MatrixViewCore)에 전달있는 명령 처리에 대한 성공/실패를 응답 받음
        /// </summary>
        /// <param name="args"></param>
        private void receiver_OnExecuteCommand(ExecuteCommandArgs args)
        {
            try
            {
                // Only "OnSave" is acted on. Other commands are ignored.
                switch (args.Command)
                {
                    case "OnSave":
                        _editor.ListplayEditor(false);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }


        /// <summary>
        /// MatrixViewCore에 WPF UserControl 사이즈 변경시 변경 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void QueryEditoryCtrl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            
            try
            {

                // The size in the event args is not used. The host window's rectangle is divided
                // by the value of ScreenInfo.GetDPBelveLia. For example, a width of 1500 with a
                // value of 1.5 gives 1000. A value of 0 gives an infinite or NaN size, not an
                // exception.
                WinAPI.Win32Rect win32Rect = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect((IntPtr)(_pluginModel.HostHandle), ref win32Rect);

                double scale = ScreenInfo.GetDPBelveLia();

                _editor.Width = win32Rect.Width / scale;
                _editor.Height = win32Rect.Height / scale;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }


        }

        /// <summary>
        /// Exceptions from InitializeComponent are logged and not rethrown, so construction always
        /// completes.
        /// </summary>
        public QueryEditoryCtrl()
        {

            try
            {
                InitializeComponent();
                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
            }
        }

        /// <summary>
        /// MatrixViewCore(Host)에서 Wizard 종료를 호출함 
        /// </summary>
        public bool Dispose()
        {
            try
            {
                // Raises Disposed for the host. Handler exceptions are logged, and true is
                // returned either way.
                if (Disposed != null) Disposed(this, EventArgs.Empty);                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }            

            return true;
        }

        /// <summary>
        /// Starts at 0. CloseWizard acts only while it equals 1 and then sets it to 2, so that work
        /// runs at most once per time it is set to 1.
        /// </summary>
        int _signal = 0;

        /// <summary>
        /// Wizard 이에트 처리 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void _editor_EditorEvent(object sender, QueryEventArgs args)
        {
            try
            {
                // Each editor event becomes a host command string. OpenWizard and any unlisted
                // event types send nothing.
                switch (args.EventType)
                {
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.OpenWizard:
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.PlayFull:
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.PlayInsert:
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.PlayPartial:
                        // All three play types send the same command. They differ only in the
                        // event type name passed as the first argument, followed by the editor's
                        // current DataSourceXML, DBType, DBMSOID and DBSID.
                        _pluginModel.SendCommand("PLAY", args.EventType.ToString(), args.IsDataOnly.ToString(), _editor.DataSourceXML, _editor.DBType, _editor.DBMSOID, args.DBSID);
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.CloseWizard:                        
                        if (_signal == 1)
                        {

                            if (!string.IsNullOrEmpty(args.DBCode)) _editor.TreeDiagram();
                            _signal = 2;
                        }                       
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.TableDefine:
                        // A null Tag throws here. The outer catch logs it, and no command is sent.
                        _pluginModel.SendCommand("TABLE_DEFINE", args.Tag.ToString());                                             
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.CreateInputScreen:
                        _pluginModel.SendCommand("CREATE_INPUT_SCREEN", args.Tag.ToString());
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.OnRangeSave:
                        try
                        {
                            // A Tag that is not this dictionary type gives null, and nothing is
                            // sent.
                            Dictionary<string, Variable> rangeDic = args.Tag as Dictionary<string, Variable>;

                            if (rangeDic != null)
                            {
                                foreach (KeyValuePair<string, Variable> sendValue in rangeDic)
                                {
                                    // Colons are stripped from the variable name, so ":FROM_DATE"
                                    // is sent as "FROM_DATE".
                                    _pluginModel.SendCommand("GETRANGEVALUE", sendValue.Value.Name.Replace(":", ""));
                                    string returnValue = "";

                                    // A new single-instance inbound pipe is created and disposed
                                    // for each variable. Any exception ends the loop, leaving the
                                    // remaining variables unchanged.
                                    using (System.IO.Pipes.NamedPipeServerStream pipeServer = new System.IO.Pipes.NamedPipeServerStream("P_PLUGINHOST", PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                                    {
                                        returnValue = PluginHelper.WaitForConnectionEx(pipeServer, 3000);
                                    }

                                    // An empty reply keeps the variable's existing InitValue.
                                    if (!string.IsNullOrEmpty(returnValue)) sendValue.Value.InitValue = returnValue;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.Save:
                        ShowMessageBox(LanguageManager.SaveComplete, "", System.Windows.MessageBoxButton.OK);
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.TableForm:
                        _pluginModel.SendCommand("TABLE_FORM", args.Tag.ToString());
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.GenerateData:
                        _pluginModel.SendCommand("GENERATE_DATA");
                        break;
                    case IXRIRIA.WPF.Common.Enumerations.QueryEventType.Close:
                        // The command text is sent exactly as written, so the host must match it
                        // character for character.
                        _pluginModel.SendCommand("ClOSE");
                        break;
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }


        /// <summary>
        /// Maps the WPF button set to Win32 MessageBox style flags, and any unlisted value falls
        /// back to 64. An hParent of 0 shows the box with no owner window. The Win32 result is
        /// returned unchanged.
        /// </summary>
        public WinAPI.MessageBoxResult ShowMessageBox(string message, string detail = "", MessageBoxButton button = MessageBoxButton.OK, int hParent = 0)
        {
            WinAPI.MessageBoxResult buttonClicked = WinAPI.MessageBoxResult.IDOK;

            // MB_OK | MB_ICONINFORMATION
            int iButton = 64;

            switch (button)
            {
                case MessageBoxButton.YesNo:
                    // MB_YESNO | MB_ICONQUESTION | MB_DEFBUTTON2
                    iButton = 292;
                    break;
                case MessageBoxButton.OKCancel:
                    // MB_OKCANCEL | MB_ICONQUESTION | MB_DEFBUTTON2
                    iButton = 289;
                    break;
                case MessageBoxButton.YesNoCancel:
                    // MB_YESNOCANCEL | MB_ICONQUESTION | MB_DEFBUTTON3
                    iButton = 547;
                    break;
                case MessageBoxButton.OK:
                    iButton = 64;
                    break;
            }
            // The title always comes from LanguageManager, whatever the message.
            string mt = LanguageManager.MessageTitile;
            IntPtr myOwner = new IntPtr(hParent);
            buttonClicked = WinAPI.MessageBox(myOwner, message, mt, iButton);

            return buttonClicked;
        }
    }
}
