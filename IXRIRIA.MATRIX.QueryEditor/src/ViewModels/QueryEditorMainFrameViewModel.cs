using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX.QueryEditor.Control;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;
using IXRIRIA.MATRIX.QueryEditor.Helper.QueryEvent;
using IXRIRIA.MATRIX.QueryEditor.UI.Panels;
using IXRIRIA.MATRIX.QueryEditor.ViewModels.Model;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;

namespace IXRIRIA.MATRIX.QueryEditor.ViewModels
{
    public delegate void DatasetContextMenuClickedHandler(string menuString, SimpleDataset dataset);
    public delegate void RefCellLocationClickedHandler(ref SimpleDataset dataset);
    public delegate void TableDocumentMenuClickedHandler(QueryEventArgs args);
    public delegate void CheckNameDefineVariablesHandler(ref ObservableCollection<Variable> variables);
    public delegate void AddQueryMonitorHandler(SimpleDataset dataset, RequestArgs args);
    public delegate bool PrivacyCheckHandler(string excuteQueryString);
    public delegate string[] GetRangeNamesClickedHandler();

    /// <summary>
    /// The dataset manager's state: the host's repository and user, the datasets and their editor tabs,
    /// the schema tree of the selected dataset's connection, the panels, and the callbacks into the host
    /// (Excel: output locations, range names, variables, query monitor, privacy check). It is the
    /// common library's editor state (IQueryManager) while the frame is shown, so that the connection
    /// dialog lists the repository's connections.
    /// </summary>
    public class QueryEditorMainFrameViewModel : ViewModel, IQueryManager
    {
        private ObservableCollection<SimpleDataset> datasetItems = new ObservableCollection<SimpleDataset>();
        private SimpleDataset selectedDataset;
        private QueryEditorTabItem selectedTab;
        private List<string> schemaItems;
        private string selectedSchema;
        private double treeViewNameColumnWidth = 150, treeViewDescColumnWidth = 100;

        public event DatasetContextMenuClickedHandler DatasetContextMenuClicked;
        public event RefCellLocationClickedHandler RefCellLocationClicked;
        public event TableDocumentMenuClickedHandler TableDocumentMenuClicked;
        public event CheckNameDefineVariablesHandler CheckNameDefineVariables;
        public event AddQueryMonitorHandler AddQueryMonitor;
        public event PrivacyCheckHandler PrivacyCheck;
        public event GetRangeNamesClickedHandler GetRangeNamesClicked;

        #region Host
        public RepositoryProperty DBRepositoryProperty { get; set; } = new RepositoryProperty();
        public string OrgPath { get; set; }
        public string UserRoll { get; set; }
        public string UserCode { get; set; }
        public Window Owner { get; set; }
        public bool EnablePrivacyCheck { get; set; }
        #endregion

        #region Datasets and tabs
        public ObservableCollection<SimpleDataset> DatasetItems
        {
            get { return datasetItems; }
            set { datasetItems = value; FirePropertyChanged("DatasetItems"); }
        }

        public SimpleDataset SelectedDataset
        {
            get { return selectedDataset; }
            set { selectedDataset = value; FirePropertyChanged("SelectedDataset"); }
        }

        public ObservableCollection<QueryEditorTabItem> TabItems { get; } = new ObservableCollection<QueryEditorTabItem>();

        public QueryEditorTabItem SelectedTab
        {
            get { return selectedTab; }
            set { selectedTab = value; FirePropertyChanged("SelectedTab"); }
        }
        #endregion

        #region Schema tree
        /// <summary>The schemas (and their objects) of each connection code, loaded once.</summary>
        public Dictionary<string, SchemaModel> SchemaModels { get; } = new Dictionary<string, SchemaModel>();

        public List<string> SchemaItems
        {
            get { return schemaItems; }
            set { schemaItems = value; FirePropertyChanged("SchemaItems"); }
        }

        public string SelectedSchema
        {
            get { return selectedSchema; }
            set { selectedSchema = value; FirePropertyChanged("SelectedSchema"); }
        }

        public SchemaObject CurrentSchemaObjects { get; set; }
        public SchemaObject CurrentColumnInfo { get; set; }
        public string CurrentTableAlias { get; set; } = string.Empty;
        public List<MetaLinkItem> MetaLinks { get; set; } = new List<MetaLinkItem>();
        public ICommand SchemaPanelKeyCommand { get; set; }

        public double TreeViewNameColumnWidth
        {
            get { return treeViewNameColumnWidth; }
            set { treeViewNameColumnWidth = value; FirePropertyChanged("TreeViewNameColumnWidth"); }
        }

        public double TreeViewDescColumnWidth
        {
            get { return treeViewDescColumnWidth; }
            set { treeViewDescColumnWidth = value; FirePropertyChanged("TreeViewDescColumnWidth"); }
        }

        public double SchemaPanelWidth { get; set; }
        #endregion

        #region Panels
        public SchemaPanel SchemaPanel { get; set; }
        public DatasetPanel DatasetPanel { get; set; }
        public EditorPanel EditorPanel { get; set; }
        #endregion

        #region Texts
        public string SPLoadingText { get { return LanguageManager.qetxtSPLoading; } }
        public string SPTableDetailView { get { return LanguageManager.qemiAttrDetailView; } }
        public string SPTableDataView { get { return LanguageManager.qemiDataView; } }
        public string SPTableSpecification { get { return LanguageManager.qemiTableDefine; } }
        public string SPTableCRUD { get { return LanguageManager.qemiCreateInputScreen; } }
        public string NewQuery { get { return LanguageManager.lblNewQueryEditor; } }
        public string NewMeta { get { return LanguageManager.lblAddDataset; } }
        public string DatasetListColumnName { get { return LanguageManager.lblDatasetList; } }
        public string ContextMenuStringAdd { get { return LanguageManager.lblAddDataset; } }
        public string ContextMenuStringCopy { get { return LanguageManager.lblCopy; } }
        public string ContextMenuStringDelete { get { return LanguageManager.Menu_Delete; } }
        public string ContextMenuStringRename { get { return LanguageManager.lblDatasetRename; } }
        public string ContextMenuStringRefresh { get { return LanguageManager.lblRefreshSheet; } }
        public string ContextMenuStringLocationMove { get { return LanguageManager.lblMoveOrCopy; } }
        public string ContextMenuStringChangeDB { get { return LanguageManager.qemiDBConnect; } }
        public string ContextMenuStringDataOnly { get { return LanguageManager.lblDataOnly; } }
        public string ContextMenuStringFieldProperty { get { return LanguageManager.lblFieldProperty; } }
        #endregion

        #region Callbacks into the host
        public void DatasetContextMenuClickedCallback(string menuString, SimpleDataset dataset)
        {
            DatasetContextMenuClicked?.Invoke(menuString, dataset);
        }

        public void RefCellLocationClickedCallback(ref SimpleDataset dataset)
        {
            RefCellLocationClicked?.Invoke(ref dataset);
        }

        public void TableDocumentMenuClickedCallback(QueryEventArgs args)
        {
            TableDocumentMenuClicked?.Invoke(args);
        }

        public void CheckNameDefineVariablesCallback(ref ObservableCollection<Variable> variables)
        {
            CheckNameDefineVariables?.Invoke(ref variables);
        }

        public void AddQueryMonitorCallback(SimpleDataset dataset, RequestArgs args)
        {
            AddQueryMonitor?.Invoke(dataset, args);
        }

        /// <summary>True when the host lets the query run (always, unless the privacy check is on and refuses it).</summary>
        public bool PrivacyCheckCallback(string query)
        {
            return !EnablePrivacyCheck || PrivacyCheck == null || PrivacyCheck(query);
        }

        public string[] GetRangeNamesClickCallback()
        {
            return GetRangeNamesClicked == null ? new string[0] : GetRangeNamesClicked();
        }
        #endregion

        #region IQueryManager (the connection dialog of the common library)
        public string ServerURL { get { return DBRepositoryProperty.ServerURL; } }
        public string ExportURL { get { return DBRepositoryProperty.ServerURL; } }
        public string iBIGServiceURL { get { return string.Empty; } }
        public string OrgCode { get { return DBRepositoryProperty.OrgCode; } }
        public string ProductName { get; set; }
        public string DBMSCODE { get { return SelectedDataset == null ? null : SelectedDataset.DBMSCode; } }
        public string DBMSSID { get { return SelectedDataset == null ? null : SelectedDataset.DBMSSID; } }
        public enDBType DBType { get { return SelectedDataset == null ? enDBType.DBNONE : (enDBType)SelectedDataset.DBMSType; } }
        public enDBType RepositoryDBType { get { return DBRepositoryProperty.DBType; } }
        public RepositoryProperty RepoProperty { get { return DBRepositoryProperty; } }
        public enModuleType ModuleType { get { return enModuleType.Query; } }
        public long DefaultDataCount { get { return 0; } }
        public bool UseFavoriteDB { get { return false; } }
        #endregion
    }
}
