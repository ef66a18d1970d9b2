/*
 * Hosts the File menu of the query editor. Each property reads or writes a field of the shared
 * FileModel and raises a change notice, and SetLanguage fills those fields from a language
 * dictionary before the commands use them. The commands act on shared state in
 * EditorManager.Instance: the active editor's text, the current connection fields (DBMSName,
 * DBType, DBMSOID, DBMSSID, DBMSCODE) and the main frame. Open reads a file into the editor.
 * Connect, Save and Close mostly report what happened to the main frame by building a
 * QueryEventArgs and passing it to MainFrame.OnEditorEvent.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.WPF.Common.Arguments;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.Common.Views.SubForms;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Others;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    /// <summary>
    /// Adds the connection, new-tab, open, save, print and close commands to the menu header
    /// inherited from MenuViewModel.
    /// </summary>
    public class FileViewModel : MenuViewModel
    {
        #region Field

        /// <summary>
        /// File 대화 상자에 적용할 필터 문자열
        /// </summary>
        private string strFilter = "SQL Documents(*.sql)|*.sql";

        /// <summary>
        /// Holds the dictionary last passed to SetLanguage so DBConnectEditor can hand the same
        /// texts to the connection window. It stays null until SetLanguage runs.
        /// </summary>
        private Dictionary<string, UIText> langDict = null;  

        #endregion

        #region Constructor

        /// <summary>
        /// The commands are created here and never replaced, so bindings made after construction
        /// see fixed command objects.
        /// </summary>
        public FileViewModel()
        {
            // Every property below casts Model to FileModel, so the model returned for
            // typeof(FileModel) must really be a FileModel. Otherwise each property access throws
            // a NullReferenceException.
            Model = ModelManager.Instance.GetModel(typeof(FileModel));

            #region Setting ICommands

            // Each command pairs an action with a can-execute check. The connect, open, save and
            // print checks all return EditorManager.Instance.IsEnabled, while the new-tab and
            // close checks always return true.
            DBConnectEditorCommand = new DelegateCommand(DBConnectEditor, CanDBConnectEditor);
            NewEditorCommand = new DelegateCommand(NewEditor, CanNewEditor);
            OpenEditorCommand = new DelegateCommand(OpenEditor, CanOpenEditor);
            SaveEditorCommand = new DelegateCommand(SaveEditor, CanSaveEditor);
            PrintEditorCommand = new DelegateCommand(PrintEditor, CanPrintEditor);
            CloseEditorCommand = new DelegateCommand(CloseEditor, CanCloseEditor); 

            #endregion
        }

        #endregion

        #region Models

        /// <summary>
        /// Each text property stores its value in the model and then raises FirePropertyChanged
        /// with its own name. The string must match the property name exactly for bound menu items
        /// to refresh.
        /// </summary>
        public string DBConnectText
        {
            get { return (Model as FileModel).DBConnectText; }
            set
            {
                (Model as FileModel).DBConnectText = value;
                FirePropertyChanged("DBConnectText");
            }
        }

        public string NewText
        {
            get { return (Model as FileModel).NewText; }
            set
            {
                (Model as FileModel).NewText = value;
                FirePropertyChanged("NewText");
            }
        }

        public string OpenText
        {
            get { return (Model as FileModel).OpenText; }
            set
            {
                (Model as FileModel).OpenText = value;
                FirePropertyChanged("OpenText");
            }
        }

        public string SaveText
        {
            get { return (Model as FileModel).SaveText; }
            set
            {
                (Model as FileModel).SaveText = value;
                FirePropertyChanged("SaveText");
            }
        }

        public string PrintText
        {
            get { return (Model as FileModel).PrintText; }
            set
            {
                (Model as FileModel).PrintText = value;
                FirePropertyChanged("PrintText");
            }
        }

        public string CloseText
        {
            get { return (Model as FileModel).CloseText; }
            set
            {
                (Model as FileModel).CloseText = value;
                FirePropertyChanged("CloseText");
            }
        }

        /// <summary>
        /// Kept as a UIText rather than a string because GetMessageText needs both its Text and its
        /// ParamList.
        /// </summary>
        public UIText AlreadyDBConnection
        {
            get { return (this.Model as FileModel).AlreadyDBConnection; }
            set { (this.Model as FileModel).AlreadyDBConnection = value; FirePropertyChanged("AlreadyDBConnection"); }
        }

        public string FailFileLoad
        {
            get { return (Model as FileModel).FailFileLoad; }
            set
            {
                (Model as FileModel).FailFileLoad = value;
                FirePropertyChanged("FailFileLoad");
            }
        }

        public string FailFileSave
        {
            get { return (Model as FileModel).FailFileSave; }
            set
            {
                (Model as FileModel).FailFileSave = value;
                FirePropertyChanged("FailFileSave");
            }
        }

        #endregion

        #region ICommands

        /// <summary>
        /// Command properties have public setters, so replacing one after construction bypasses the
        /// wiring done in the constructor.
        /// </summary>
        public ICommand DBConnectEditorCommand
        {
            get;
            set;
        }

        public ICommand NewEditorCommand
        {
            get;
            set;
        }

        public ICommand OpenEditorCommand
        {
            get;
            set;
        }

        public ICommand SaveEditorCommand
        {
            get;
            set;
        }

        public ICommand PrintEditorCommand
        {
            get;
            set;
        }

        //종료 메뉴 관련 Command
        public ICommand CloseEditorCommand
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Language 적용
        /// </summary>
        /// <param name="langDict">언어 정보가 담긴 Dictionary</param>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            // A key missing from langDict makes the indexer throw KeyNotFoundException. Texts
            // assigned before that key keep their new values and langDict is not stored.
            MenuHeaderText = langDict["qemFile"].ToString();
            DBConnectText = langDict["qemiDBConnect"].ToString();
            NewText = langDict["qemiNew"].ToString();
            OpenText = langDict["qemiOpen"].ToString();
            SaveText = langDict["qemiSave"].ToString();
            PrintText = langDict["qemiPrint"].ToString();
            CloseText = langDict["qemiClose"].ToString();

            // Stored without ToString so that GetMessageText can later substitute the connection
            // name into its placeholder.
            AlreadyDBConnection = langDict["qealreadyDBConnection"];

            FailFileLoad = langDict["qefailFileLoad"].ToString();
            FailFileSave = langDict["qefailFileSave"].ToString();

            // Stored last, so DBConnectEditor only receives a dictionary that passed every lookup
            // above.
            this.langDict = langDict;

        }

        /// <summary>
        /// ICommand 상태 Refresh
        /// </summary>
        /// <param name="control">활성화된 SyntaxEditor 컨트롤</param>
        public void RefreshCommandStatus(object control = null)
        {
            // Queries the connect, open, save and print commands with the given control, which
            // defaults to null. The new-tab and close commands are not included.
            DBConnectEditorCommand.CanExecute(control);
            OpenEditorCommand.CanExecute(control);
            SaveEditorCommand.CanExecute(control);
            PrintEditorCommand.CanExecute(control);
        }

        /// <summary>
        /// file open
        /// </summary>
        /// <param name="strFileName">open 할 파일의 full path name</param>
        private void LoadFile(string strFileName)
        {
            try
            {
                // Passing true lets a byte order mark choose the encoding. Only files without a
                // mark are decoded with the named code page. A file written by SaveFile starts
                // with the UTF-8 mark that Encoding.UTF8 emits, so it reads back as UTF-8.
                using (StreamReader sr = new StreamReader(strFileName, System.Text.Encoding.GetEncoding("ks_c_5601-1987"), true))
                {
                    // The editor text is replaced only after ReadToEnd succeeds, so a failed read
                    // leaves the current document untouched.
                    EditorManager.Instance.Editor.Document.Text = sr.ReadToEnd();
                    sr.Close();
                }
            }
            catch
            {
                // Any failure, such as a missing file, a denied access or an unknown encoding
                // name, ends in the same localized message with no detail.
                MessageBoxShower.ShowMessageBox(FailFileLoad, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// file save
        /// </summary>
        /// <param name="strFileName">파일의 path name</param>
        private void SaveFile(string strFileName)
        {
            try
            {
                // Writes the whole editor text in UTF-8 with a byte order mark and overwrites an
                // existing file. Any exception is turned into the FailFileSave message.
                File.WriteAllText(strFileName, EditorManager.Instance.Editor.Document.Text, Encoding.UTF8);
            }
            catch
            {
                MessageBoxShower.ShowMessageBox(FailFileSave, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// DB Connect Message
        /// </summary>
        /// <returns>변환된 Message</returns>
        private string GetMessageText()
        {
            // Relies on SetLanguage having set AlreadyDBConnection with at least one parameter.
            // With an empty ParamList, index 0 throws ArgumentOutOfRangeException.
            string text = AlreadyDBConnection.Text;
            string param = AlreadyDBConnection.ParamList[0];
            // Every occurrence of the first parameter token is replaced by the current connection
            // name. For example, a text of "{0} connected" with token "{0}" and DBMSName "Sales"
            // gives "Sales connected".
            return text.Replace(param, EditorManager.Instance.DBMSName);
        }

        /// <summary>
        /// DB 정보 Connect
        /// </summary>
        /// <param name="param">Parameter</param>
        public void DBConnectEditor(object param = null)
        {
            // The work is queued on the UI dispatcher, so this method returns before the dialog
            // appears. Exceptions thrown inside the queued action never reach the caller; the
            // catch at the end logs them.
            Application.Current.Dispatcher.BeginInvoke(new Action (() =>
            {
                try
                {
                    // Does nothing while another modal dialog is flagged as open.
                    if (!EditorManager.Instance.IsShowModalDialog)
                    {
                        // With no current DBMSCODE the connection window opens at once. Otherwise
                        // the user must confirm the replacement of the named connection, and
                        // Cancel ends the method with no event raised.
                        if (string.IsNullOrEmpty(EditorManager.Instance.DBMSCODE) ||
                            MessageBoxShower.ShowMessageBox(GetMessageText(), MessageBoxButton.OKCancel)
                                                     == MessageBoxResult.OK)
                        {
                            QueryEventArgs es = null;
                
                            // The connection window is modal, centered on and owned by the
                            // editor's window, hidden from the taskbar, and shown with the texts
                            // stored by SetLanguage.
                            DBConnManagerWindow subForm = new DBConnManagerWindow();

                            subForm.ResizeMode = ResizeMode.NoResize;
                            subForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            EditorManager.Instance.SetWindowOwner(subForm);
                            subForm.ShowInTaskbar = false;
                            subForm.SetLanguage(langDict);
                            subForm.Icon = BitmapFrame.Create(new Uri("pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/db_connection_16.png", UriKind.RelativeOrAbsolute));

                            subForm.InitGridView();

                            // The connection window returns the chosen row through its Tag
                            // property, which is read only when ShowDialog returns true.
                            bool? ret = subForm.ShowDialog();

                            if (ret.Value)
                            {
                                // If the Tag holds no DataRowView, the error is only logged and
                                // the connection fields keep their previous values.
                                var selectedRow = subForm.Tag as DataRowView;

                                if (selectedRow != null)
                                {
                                    EditorManager.Instance.DBMSName = selectedRow.Row[DatabaseManager.DB_CONNECTION_COLUMN_NAMES[0]].ToString();
                                    // The column value is a boxed double, so it must be unboxed as
                                    // double before converting to int. Unboxing straight to int
                                    // would throw InvalidCastException. A value of 2.0 becomes 2
                                    // and then the enDBType member numbered 2.
                                    EditorManager.Instance.DBType = (enDBType)(int)(double)selectedRow.Row[DatabaseManager.DB_TYPE_COLUMN_NAME];
                                    EditorManager.Instance.DBMSOID = selectedRow.Row[DatabaseManager.INIT_SELECTED_SCHEMA_COLUMN_NAME].ToString();
                                    EditorManager.Instance.DBMSSID = selectedRow.Row[DatabaseManager.SID_COLUMN_NAME].ToString();
                                    EditorManager.Instance.DBMSCODE = selectedRow.Row[DatabaseManager.DBMS_CODE_COLUMN_NAME].ToString();

                                    ZENRELIO.Core.Util.MTXTrace.WriteLog("FileViewModel_DBConnectEditor", ZENRELIO.Core.Util.MTXTrace.enDebugType.DEBUG, string.Format("현재 탭 개수(New 탭 포함) : {0}\nDBMSName : {1}\nDBType : {2}\nDBMSOID : {3}\nDBMSSID : {4}\nDBMSCODE : {5}",
                                                        EditorManager.Instance.MainTabControl.Items.Count,
                                                        EditorManager.Instance.DBMSName,
                                                        EditorManager.Instance.DBType,
                                                        EditorManager.Instance.DBMSOID,
                                                        EditorManager.Instance.DBMSSID,
                                                        EditorManager.Instance.DBMSCODE));

                                    // DBConnection Setting
                                    EditorManager.Instance.SchemaPanel.BindSchemaPanel();
                                    // After the connection fields change, the schema panel is
                                    // rebound, the frame's texts are reapplied with a null
                                    // dictionary, and the toolbar's button states are recomputed
                                    // from the new connection.
                                    EditorManager.Instance.MainFrame.SetLanguage(null);
                                    EditorManager.Instance.MainFrame.menuToolBar.RefreshToolBarStatus();

                                    // Only the iSTUDIO product type gets the extra DBConnected
                                    // event, which also carries the DataSourceCode.
                                    if (EditorManager.Instance.ProductType == Enumerations.ProductType.iSTUDIO)
                                    {
                                        es = new QueryEventArgs(QueryEventType.DBConnected,
                                                                EditorManager.Instance.DBMSName,
                                                                EditorManager.Instance.DBType,
                                                                EditorManager.Instance.DBMSCODE,
                                                                EditorManager.Instance.DBMSName,
                                                                EditorManager.Instance.DBMSOID,
                                                                EditorManager.Instance.DBMSSID,
                                                                EditorManager.Instance.DataSourceCode);

                                        EditorManager.Instance.MainFrame.OnEditorEventForiStudio(es);
                                    }
                                }
                                else
                                {
                                    ZENRELIO.Core.Util.MTXTrace.WriteLog("FileViewModel_DBConnectEditor_View_Null", ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, "Selected Connnection is Null.");
                                }
                            }

                            // Raised after every path past the confirmation, including when the
                            // connection window was cancelled, so listeners may receive the
                            // unchanged connection.
                            es = new QueryEventArgs(QueryEventType.ConnectionChanged,
                                                    EditorManager.Instance.DBType,
                                                    EditorManager.Instance.DBMSCODE,
                                                    EditorManager.Instance.DBMSName,
                                                    EditorManager.Instance.DBMSOID,
                                                    EditorManager.Instance.DBMSSID);
                            // The tab header comes from the selected tab. If that tab is not a
                            // QueryEditorTabItem, the cast yields null, the access throws, and the
                            // catch logs the error without raising the event.
                            es.TabHeader = (EditorManager.Instance.MainTabControl.SelectedItem as IXRIRIA.WPF.QueryEditor.Views.QueryEditorTabItem).headerText.Text;
                            EditorManager.Instance.MainFrame.OnEditorEvent(es);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only written to the trace log; the user sees no message.
                    ZENRELIO.Core.Util.MTXTrace.WriteLog("FileViewModel_DBConnectEditor", ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR,
                                                        ExceptionBuilder.Instance.BuildErrorMessage(ex));
                }
            }));
        }

        public bool CanDBConnectEditor(object param)
        {
            // The command is enabled only while the editor as a whole is enabled.
            return EditorManager.Instance.IsEnabled;
        }

        /// <summary>
        /// 새로운 editor 추가
        /// </summary>
        /// <param name="param">Parameter</param>
        public void NewEditor(object param = null)
        {
            // In single-tab mode the command still executes but adds no tab.
            if (!EditorManager.Instance.IsSingleTab)
                EditorManager.Instance.MainFrame.AddTabItem();

        }

        public bool CanNewEditor(object param)
        {
            // Always executable, regardless of IsEnabled.
            return true;
        }

        /// <summary>
        /// 파일 열기
        /// </summary>
        /// <param name="param">Parameter</param>
        public void OpenEditor(object param)
        {
            // Uses the Windows Forms dialog, limited to .sql files by strFilter.
            System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
            openDialog.Filter = strFilter;

            // Any answer other than OK, such as closing or cancelling the dialog, leaves the
            // editor unchanged.
            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                LoadFile(openDialog.FileName);
        }

        public bool CanOpenEditor(object param)
        {
            return EditorManager.Instance.IsEnabled;
        }

        /// <summary>
        /// 파일 저장
        /// </summary>
        /// <param name="param">Parameter</param>
        public void SaveEditor(object param = null)
        {
            // Checks IsEnabled again, so a direct call while the editor is disabled raises
            // nothing.
            if (EditorManager.Instance.IsEnabled)
            {
                // No file is written here. The current data source, rendered as XML by
                // XmlGenerator, is sent to the main frame as a DataSourceSaved event together with
                // the current connection fields.
                QueryEventArgs e = new QueryEventArgs(QueryEventType.DataSourceSaved, XmlGenerator.GenerateDataSourceXml(), EditorManager.Instance.DBType, 
                    EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID);
                EditorManager.Instance.MainFrame.OnEditorEvent(e);
            }
        }

        public bool CanSaveEditor(object param)
        {
            return EditorManager.Instance.IsEnabled;
        }

        /// <summary>
        /// 파일 출력
        /// </summary>
        /// <param name="param">Parameter</param>
        public void PrintEditor(object param)
        {
            try
            {
                // Print failures are only logged, with no message to the user.
                EditorManager.Instance.Editor.Print(true);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("FileViewModel_PrintEditor", ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR,
                                                    ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        public bool CanPrintEditor(object param)
        {
            return EditorManager.Instance.IsEnabled;
        }

        /// <summary>
        /// 프로그램 종료
        /// </summary>
        /// <param name="param">Parameter</param>
        public void CloseEditor(object param)
        {
            try
            {
                // Sends the active editor's text and the current connection fields to the main
                // frame as a WindowClosed event; this method itself closes nothing. If building or
                // handling the event throws, the failure is logged.
                QueryEventArgs e = new QueryEventArgs(QueryEventType.WindowClosed, EditorManager.Instance.Editor.Document.Text, 
                    EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID);
                EditorManager.Instance.MainFrame.OnEditorEvent(e);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("FileViewModel_CloseEditor", ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR,
                                                    ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        public bool CanCloseEditor(object param)
        {
            // Always executable, so closing works even while the editor is disabled.
            return true;
        }

        #endregion
    }
}
