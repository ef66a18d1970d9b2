using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using ActiproSoftware.SyntaxEditor;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.QueryEditor.Enumerations;
using IXRIRIA.WPF.QueryEditor.Views;
using IXRIRIA.WPF.QueryEditor.Views.SubForms;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using QueryBuilderControl;

namespace IXRIRIA.WPF.QueryEditor.Managers
{
    /// <summary>
    /// The state of the query editor in this process: the host's settings (server, user, limits), the
    /// connected DBMS, the main frame and its parts, and the editor of the selected tab. The main
    /// frame registers it in QueryManagerStore for the common library.
    /// </summary>
    public class EditorManager : ISingletonManager<EditorManager>, IQueryManager
    {
        private static readonly EditorManager instance = new EditorManager();

        private EditorManager()
        {
        }

        public static EditorManager Instance
        {
            get { return instance; }
        }

        EditorManager ISingletonManager<EditorManager>.Instance
        {
            get { return instance; }
        }

        #region Host settings
        public IntPtr WindowHandler { get; set; }
        public string ServerURL { get; set; }
        public string ExportURL { get; set; }
        public string DownloadURL { get; set; }
        public string iBIGServiceURL { get; set; }
        public string UserCode { get; set; }
        public string UserRoll { get; set; } = string.Empty;
        public string OrgCode { get; set; }
        public string ProductName { get; set; }
        public string BaseFilePath { get; set; }
        public string TempFilePath { get; set; }
        public string XMLFilePath { get; set; }
        public enDBType RepositoryDBType { get; set; }
        public RepositoryProperty RepoProperty { get; set; } = new RepositoryProperty();
        public enModuleType ModuleType { get; set; }
        public ProductType ProductType { get; set; }
        public LanguageCode LangCode { get; set; }
        public long DefaultDataCount { get; set; }
        public long ConnectionDBCount { get; set; }
        public int QueryHistoryCount { get; set; }
        public int LimitQuerySize { get; set; }
        public int MaxTabCount { get; set; } = 20;
        public VariableType DefaultVariableType { get; set; }
        public bool UseQueryBuilder { get; set; }
        public bool UseSchema { get; set; } = true;
        public bool UseTableForm { get; set; }
        public bool UseGenerateData { get; set; }
        public bool UseFavoriteDB { get; set; }
        public bool IsSingleTab { get; set; }
        public string MenuHeaderText { get; set; }
        #endregion

        #region Connected DBMS (each query tab keeps its own; these are the selected tab's)
        private string dbmsName, dbmsCode, dbmsOID, dbmsSID, selectedSchemaName, dataSourceCode;
        private enDBType dbType;

        public string DBMSName
        {
            get { return SelectedTabItem == null ? dbmsName : SelectedTabItem.ViewModel.DBMSName; }
            set { dbmsName = value; if (SelectedTabItem != null) SelectedTabItem.ViewModel.DBMSName = value; }
        }

        public string DBMSCODE
        {
            get { return SelectedTabItem == null ? dbmsCode : SelectedTabItem.ViewModel.DBMSCode; }
            set { dbmsCode = value; if (SelectedTabItem != null) SelectedTabItem.ViewModel.DBMSCode = value; }
        }

        public string DBMSOID
        {
            get { return SelectedTabItem == null ? dbmsOID : SelectedTabItem.ViewModel.DBMSOID; }
            set { dbmsOID = value; if (SelectedTabItem != null) SelectedTabItem.ViewModel.DBMSOID = value; }
        }

        public string DBMSSID
        {
            get { return SelectedTabItem == null ? dbmsSID : SelectedTabItem.ViewModel.DBMSSID; }
            set { dbmsSID = value; if (SelectedTabItem != null) SelectedTabItem.ViewModel.DBMSSID = value; }
        }

        public enDBType DBType
        {
            get { return SelectedTabItem == null ? dbType : SelectedTabItem.ViewModel.DBType; }
            set { dbType = value; if (SelectedTabItem != null) SelectedTabItem.ViewModel.DBType = value; }
        }

        public string SelectedSchemaName
        {
            get { return SelectedTabItem == null ? selectedSchemaName : SelectedTabItem.ViewModel.SelectedSchemaName; }
            set { selectedSchemaName = value; if (SelectedTabItem != null) SelectedTabItem.ViewModel.SelectedSchemaName = value; }
        }

        public string DataSourceCode
        {
            get { return SelectedTabItem == null ? dataSourceCode : SelectedTabItem.ViewModel.DataSourceCode; }
            set { dataSourceCode = value; if (SelectedTabItem != null) SelectedTabItem.ViewModel.DataSourceCode = value; }
        }

        /// <summary>The completion list of the selected tab's tables (null without a query tab).</summary>
        public List<IntelliPromptMemberListItem> TableList
        {
            get { return SelectedTabItem == null ? null : SelectedTabItem.ViewModel.TableList; }
        }
        #endregion

        #region Texts of the language file
        public string QueryExportTip { get; set; }
        public string QueryHistoryTip { get; set; }
        public string SizeOverQueryErrorMessage { get; set; }
        public string DisconnectedDBStatus { get; set; }
        #endregion

        #region Editor state
        public QueryEditorMainFrame MainFrame { get; set; }
        public SchemaPanel SchemaPanel { get; set; }
        public TreeContextMenu TreeContextMenu { get; set; }
        public StatusBarItem QueryStatusBar { get; set; }
        public MainForm QueryBulderForm { get; set; }
        /// <summary>
        /// The state of the selected tab's query (its view model's Status: the run sets EXECUTE, the
        /// tab's result handler FinishedQueryExecution or QueryExecutionError); Ready without a query tab.
        /// </summary>
        public QueryStatus QueryStatus
        {
            get { return SelectedTabItem == null ? QueryStatus.Ready : SelectedTabItem.ViewModel.Status; }
            set { if (SelectedTabItem != null) SelectedTabItem.ViewModel.Status = value; }
        }
        public bool IsTextUpdate { get; set; }
        public int CurrentTabIndex { get; set; }
        public int TabIndexForLog { get; set; }
        public FindReplaceOptions FrOptions { get; } = new FindReplaceOptions();
        public List<string> MatrixDataSourceNameList { get; } = new List<string>();

        public TabControl MainTabControl
        {
            get { return MainFrame == null ? null : MainFrame.mainTabControl; }
        }

        private QueryEditorTabItem SelectedTabItem
        {
            get { return MainTabControl == null ? null : MainTabControl.SelectedItem as QueryEditorTabItem; }
        }

        /// <summary>
        /// The syntax editor of the selected query tab (null while the New tab or nothing is selected).
        /// </summary>
        public SyntaxEditor Editor
        {
            get { return SelectedTabItem == null ? null : SelectedTabItem.winFormsHost.Child as SyntaxEditor; }
        }

        public ResultGridView ResultGridView
        {
            get { return SelectedTabItem == null ? null : SelectedTabItem.resultGridView; }
        }

        /// <summary>
        /// The editing commands work only while a query tab is selected.
        /// </summary>
        public bool IsEnabled
        {
            get { return Editor != null; }
        }

        /// <summary>
        /// True while a modal window of this application is open.
        /// </summary>
        public bool IsShowModalDialog
        {
            get { return ComponentDispatcher.IsThreadModal; }
        }
        #endregion

        #region Methods
        public bool IsProcessing()
        {
            return QueryStatus == QueryStatus.EXECUTE || QueryStatus == QueryStatus.FILE;
        }

        /// <summary>
        /// A query larger than LimitQuerySize bytes (UTF-8; 0 = no limit) is refused with a message.
        /// </summary>
        public bool IsSizeOverQuery(string query)
        {
            if (LimitQuerySize <= 0 || query == null || Encoding.UTF8.GetByteCount(query) <= LimitQuerySize)
                return false;
            MessageBoxShower.ShowMessageBox(SizeOverQueryErrorMessage, MessageBoxButton.OK);
            return true;
        }

        /// <summary>
        /// Connections through the repository's catalogue (ONLYDB, WITHTABLE) have no schema list of their own.
        /// </summary>
        public bool HasNotSchemaDB()
        {
            return !UseSchema;
        }

        /// <summary>
        /// Tables and views have columns; folders, sequences and columns have not.
        /// </summary>
        public bool HasAttribute(TreeListObject header)
        {
            if (header == null)
                return false;
            switch (header.Type)
            {
                case TreeListObjectType.Table:
                case TreeListObjectType.DBTable:
                case TreeListObjectType.View:
                case TreeListObjectType.DBViewTable:
                case TreeListObjectType.Synonym:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when another data source (tab) than oldName already has the name newName.
        /// </summary>
        public bool HasAlreadyMatrixDataSourceName(string oldName, string newName)
        {
            return oldName != newName && MatrixDataSourceNameList.Contains(newName);
        }

        /// <summary>
        /// Inserts text at the caret of the selected editor.
        /// </summary>
        public void InsertText(string text)
        {
            if (Editor == null)
                return;
            Editor.SelectedView.SelectedText = text;
            Editor.Focus();
        }

        /// <summary>
        /// The status bar text of the connection: the DBMS name, or the "disconnected" text.
        /// </summary>
        public string GetDBStatus()
        {
            return string.IsNullOrEmpty(DBMSCODE) ? DisconnectedDBStatus : DBMSName;
        }

        /// <summary>
        /// The element key bindings go to: the given window, else the main frame.
        /// </summary>
        public UIElement GetKeyEventTarget(Window window)
        {
            return window != null ? (UIElement)window : MainFrame;
        }

        /// <summary>
        /// The language code of the query builder (its ConnectionSetting.LanguageCode).
        /// </summary>
        public string GetLanguageID(LanguageCode code)
        {
            switch (code)
            {
                case LanguageCode.KOR: return "ko";
                case LanguageCode.JP: return "jp";
                case LanguageCode.PL: return "pl";
                case LanguageCode.VIN: return "vi";
                case LanguageCode.GR: return "de";
                default: return "en";
            }
        }

        /// <summary>
        /// A dialog opens over the window that hosts the editor: the WPF window of the main frame,
        /// else the host's window handle (an add-in).
        /// </summary>
        public void SetWindowOwner(Window window)
        {
            Window owner = MainFrame == null ? null : Window.GetWindow(MainFrame);
            if (owner != null && owner != window)
                window.Owner = owner;
            else if (WindowHandler != IntPtr.Zero)
                new WindowInteropHelper(window).Owner = WindowHandler;
        }

        /// <summary>
        /// In an add-in the WPF application may not exist yet: create it so that dialogs, resources
        /// and the dispatcher the editor uses are there.
        /// </summary>
        public void SetAddIn()
        {
            if (Application.Current == null)
                new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
        }
        #endregion
    }
}
