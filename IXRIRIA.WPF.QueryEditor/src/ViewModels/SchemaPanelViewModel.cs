/*
 * Drives a schema browser panel. It loads the schema list from the database and shows a tree of
 * Tables, Views and Synonyms folders for the selected schema. The user can search objects or
 * double-click a node to insert its name into the editor. Each request goes through
 * DatabaseManager with a completion callback, and the callbacks marshal onto the UI dispatcher,
 * rebuild tree items and close the connection they used. Nodes hold a placeholder child until
 * their first expansion, which requests the real children and then detaches the handler so each
 * node loads once. Panel state lives in a SchemaPanelModel, and the current schema is always
 * resolved as SchemaInfoList[SchemaList[SelectedIndex]].
 */
#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.ViewModels;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.Common.Others;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;

using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Others;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Views;
#endregion

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    #region Class SchemaPanelViewModel - SchemaPanel에 대한 ViewModel 클래스
    /// <summary>
    /// SchemaPanelViewModel Class
    /// SchemaPanel과 SchemaPanelModel 사이의 요청을 처리한다.
    /// </summary>
    public class SchemaPanelViewModel : ViewModel
    {
        #region Members of SchemaPanelViewModel
        /// <summary>
        /// SchemaPanel의 너비
        /// </summary>
        private GridLength panelLength = new GridLength();
        #endregion

        #region Constructor of SchemaPanelViewModel
        /// <summary>
        /// SchemaPanelViewModel 생성자
        /// </summary>
        public SchemaPanelViewModel()
            : base()
        {
            // Every binding property below casts Model to SchemaPanelModel, so this assignment
            // must happen before any of them is read or written.
            Model = new SchemaPanelModel();
        }
        #endregion

        #region Properties of SchemaPanelViewModel
        #region PanelLength - SchemaPanel의 ColumnDefinition Width Binding
        /// <summary>
        /// SchemaPanel의 ColumnDefinition Width Binding용 프로퍼티
        /// </summary>
        public GridLength PanelLength
        {
            get
            {
                // Holds the width remembered across a collapse. ChangeShcemaPanelWidth writes the
                // field directly and treats a value of 0 as "nothing remembered yet".
                return panelLength;
            }
            set
            {
                panelLength = value;
            }
        }
        #endregion

        #region SPSearchWordText - Schema 상단의 검색단어 Textbox에 대한 Binding
        /// <summary>
        /// Schema 상단의 검색단어 Textbox에 대한 Binding용 프로퍼티
        /// </summary>
        public string SPSearchWordText
        {
            get
            {
                // Reads through to the model; the setter also raises PropertyChanged so the bound
                // TextBox updates.
                return (Model as SchemaPanelModel).SPSearchWordText;
            }
            set
            {
                (Model as SchemaPanelModel).SPSearchWordText = value;
                FirePropertyChanged("SPSearchWordText");
            }
        }
        #endregion

        #region SPLoadingText - Loading Text text에 대한 Binding
        /// <summary>
        /// Loading Text text에 대한 Binding용 프로퍼티
        /// </summary>
        public string SPLoadingText
        {
            get
            {
                // SetLanguage fills this, and GetLoadingTreeViewItem copies it into each
                // placeholder node. Placeholders created before SetLanguage runs keep whatever
                // text was here at that time.
                return (Model as SchemaPanelModel).SPLoadingText;
            }
            set
            {
                (Model as SchemaPanelModel).SPLoadingText = value;
                FirePropertyChanged("SPLoadingText");
            }
        }
        #endregion

        #region SPSearchButton - Schema 상단의 검색 Button에 대한 Binding
        /// <summary>
        /// Schema 상단의 검색 Button에 대한 Binding용 프로퍼티
        /// </summary>
        public string SPSearchButton
        {
            get
            {
                // Holds the localized caption of the search button, set by SetLanguage from the
                // "cbtnSearch" key.
                return (Model as SchemaPanelModel).SPSearchButton;
            }
            set
            {
                (Model as SchemaPanelModel).SPSearchButton = value;
                FirePropertyChanged("SPSearchButton");
            }
        }
        #endregion

        #region ItemList - TreeView에 대한 ItemSource Binding
        /// <summary>
        /// TreeView에 대한 ItemSource
        /// Schema 구조에 대한 Tree를 TreeListViewItem에 리스트로 가지고 있습니다.
        /// </summary>
        public List<TreeListViewItem> ItemList
        {
            get
            {
                // Holds the root nodes of the tree. AddFolderList and CompletedSearchListBind
                // replace the whole list instead of editing it, and the setter's PropertyChanged
                // makes the TreeView rebind.
                return (Model as SchemaPanelModel).ItemList;
            }
            set
            {
                (Model as SchemaPanelModel).ItemList = value;
                FirePropertyChanged("ItemList");
            }
        }
        #endregion

        #region SchemaList - SchemaPanel의 SchemaCombobox에 대한 Binding
        /// <summary>
        /// SchemaPanel의 SchemaCombobox에 대한 프로퍼티
        /// </summary>
        public List<string> SchemaList
        {
            get
            {
                // Holds the schema names shown in the combo box, in the same order as the rows
                // returned by the schema query. SelectedIndex indexes into this list.
                return (Model as SchemaPanelModel).SchemaList;
            }
            set
            {
                (Model as SchemaPanelModel).SchemaList = value;
                FirePropertyChanged("SchemaList");
            }
        }
        #endregion

        #region SchemaInfoList - 스키마 정보를 가지고 있는 리스트
        /// <summary>
        /// 스키마 정보를 가지고 있는 리스트
        /// </summary>
        public Dictionary<string, SchemaInfo> SchemaInfoList
        {
            get
            {
                // Maps each schema name in SchemaList to its SchemaInfo. The expand, search and
                // attribute handlers look up the current schema here by the selected name.
                return (Model as SchemaPanelModel).SchemaInfoList;
            }
            set
            {
                (Model as SchemaPanelModel).SchemaInfoList = value;
            }
        }
        #endregion

        #region SelectedIndex - SchemaList에 대한 선택된 Index
        /// <summary>
        /// SchemaList에 대한 선택된 Index
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // Holds the selected position in SchemaList. ClearSchemaInfo and an empty schema
                // query leave it at -1.
                return (Model as SchemaPanelModel).SelectedIndex;
            }
            set
            {
                (Model as SchemaPanelModel).SelectedIndex = value;
                FirePropertyChanged("SelectedIndex");
            }
        }
        #endregion
        #endregion

        #region Methods of SchemaPanelViewModel
        #region SetLanguage - 다국어 설정
        /// <summary>
        /// 다국어 설정
        /// </summary>
        /// <param name="langDict">다국어 리소스</param>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            // The dictionary indexer throws KeyNotFoundException if any of these three keys is
            // absent. Each assignment goes through its property, so the bound controls refresh.
            SPSearchWordText = langDict["qetbSPSearchWord"].ToString();
            SPSearchButton = langDict["cbtnSearch"].ToString();
            SPLoadingText = langDict["qetxtSPLoading"].ToString();
        }
        #endregion

        #region ClearSchemaInfo - Schema에 대한 정보 초기화
        /// <summary>
        /// Schema에 대한 정보 초기화
        /// </summary>
        private void ClearSchemaInfo()
        {
            // Clearing before nulling also empties the list object for anything else still holding
            // that same reference. Assigning null through the property then notifies the combo
            // box.
            if (SchemaList != null)
            {
                SchemaList.Clear();
                SchemaList = null;
            }
            // Same reset for the tree roots, so the TreeView shows nothing once the property
            // notification fires.
            if (ItemList != null)
            {
                ItemList.Clear();
                ItemList = null;
            }
            // -1 means no schema is selected, matching the now-empty list.
            SelectedIndex = -1;
        }
        #endregion

        #region BindSchema - Schema 목록 불러오기
        /// <summary>
        /// Schema 목록 불러오기
        /// </summary>
        public void BindSchemaPanel()
        {
            try
            {
                // Continues only when HasNotSchemaDB reports false. Otherwise the panel is
                // emptied.
                if (!EditorManager.Instance.HasNotSchemaDB())
                {
                    // Drops the previously cached table list so it is not reused for the schema
                    // set about to be loaded.
                    if (EditorManager.Instance.TableList != null)
                        EditorManager.Instance.TableList.Clear();

                    // Without a DBMS code there is nothing to query, so the panel is cleared
                    // instead. The query runs asynchronously and finishes in CompletedSchemaBind.
                    if (!string.IsNullOrEmpty(EditorManager.Instance.DBMSCODE))
                        DatabaseManager.Instance.SelectSchemaList(CompletedSchemaBind);
                    else
                        ClearSchemaInfo();
                }
                else
                    ClearSchemaInfo();
            }
            catch (Exception ex)
            {
                // Failures while starting the request are only logged; the panel keeps its
                // previous content.
                MTXTrace.WriteLog("SchemaPanelViewModel_BindSchemaPanel", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion

        #region GetTreeListViewItem - Tree에 들어갈 TreeListView Item
        /// <summary>
        /// Tree에 들어갈 TreeListView Item
        /// </summary>
        /// <param name="name">트리의 이름</param>
        /// <param name="description">트리의 설명</param>
        /// <param name="type">트리의 Type</param>
        /// <returns>Tree List에 들어갈 TreeListViewItem</returns>
        private TreeListViewItem GetTreeListViewItem(string name, string description, TreeListObjectType type)
        {
            // Builds one tree node whose header carries the name, description and object type.
            // Every node made here gets the lazy-load Expanded handler.
            TreeListViewItem tvi = new TreeListViewItem();
            tvi.Header = new TreeListObject(name, description, type);
            // This handler fires on the node's first expansion to fetch its children, and then
            // removes itself.
            tvi.Expanded += new RoutedEventHandler(ExpandedTreeListViewItem);

            return tvi;
        }

        /// <summary>
        /// Tree에 들어갈 TreeListView Item
        /// </summary>
        /// <param name="name">트리의 이름</param>
        /// <param name="code">트리의 코드</param>
        /// <param name="description">트리의 설명</param>
        /// <param name="type">트리의 Type</param>
        /// <returns>Tree List에 들어갈 TreeListViewItem</returns>
        private TreeListViewItem GetTreeListViewItem(string name, string code, string description, TreeListObjectType type)
        {
            // Same as the overload above, plus a code value. ExpandedTreeListViewItem later passes
            // this code to the attribute query.
            TreeListViewItem tvi = new TreeListViewItem();
            tvi.Header = new TreeListObject(name, code, description, type);
            tvi.Expanded += new RoutedEventHandler(ExpandedTreeListViewItem);

            return tvi;
        }
        #endregion

        #region GetLoadingTreeViewItem - Expand 시 보여질 LoadingTreeViewItem
        /// <summary>
        /// Expand 시 보여질 LoadingTreeViewItem
        /// </summary>
        /// <returns>Expand 시 보여질 LoadingTreeViewItem</returns>
        private TreeListViewItem GetLoadingTreeViewItem()
        {
            // Creates the placeholder child. Its only job is to give a collapsed node an expander
            // arrow until real children replace it.
            TreeListViewItem tvi = new TreeListViewItem();
            // Has no Expanded handler and an Unknown type, so expanding or double-clicking it
            // triggers nothing.
            tvi.Header = new TreeListObject(SPLoadingText, string.Empty, TreeListObjectType.Unknown);

            return tvi;
        }
        #endregion

        #region AddFlderList - 폴더명(Table, View, Sequence) item
        /// <summary>
        /// 폴더명(Table, View, Sequence) item
        /// </summary>
        private void AddFolderList()
        {
            try
            {
                // Builds the new roots in a separate list and assigns it in one step, so the bound
                // tree changes once.
                List<TreeListViewItem> tempItemList = new List<TreeListViewItem>();

                // Each folder gets a placeholder child. Expanding a folder then raises
                // ExpandedTreeListViewItem, which uses GetTableType on the folder name to query
                // its objects.
                TreeListViewItem tvi = GetTreeListViewItem("Tables", string.Empty, TreeListObjectType.Folder);
                tvi.Items.Add(GetLoadingTreeViewItem());
                tempItemList.Add(tvi);

                tvi = GetTreeListViewItem("Views", string.Empty, TreeListObjectType.Folder);
                tvi.Items.Add(GetLoadingTreeViewItem());
                tempItemList.Add(tvi);

                // The name "Synonyms" must match the case in GetTableType exactly, or the folder
                // query gets a null table type.
                tvi = GetTreeListViewItem("Synonyms", string.Empty, TreeListObjectType.Folder);
                tvi.Items.Add(GetLoadingTreeViewItem());
                tempItemList.Add(tvi);

                // Empties the old root list before it is replaced.
                if (ItemList != null)
                    ItemList.Clear();

                // Replacing the list discards any children loaded under the previous folders, so
                // they reload on the next expansion.
                ItemList = tempItemList;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("SchemaPanelViewModel_AddFolderList", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion

        #region ChangeShcemaPanelWidth - SchemaPanel의 Width 변경
        /// <summary>
        /// SchemaPanel의 Width 변경
        /// </summary>
        /// <param name="panel">SchemaPanel</param>
        /// <param name="isExpand">Expand 여부</param>
        public void ChangeShcemaPanelWidth(SchemaPanel panel, bool isExpand)
        {
            try
            {
                // The GridSplitter is assumed to be the second child of the panel's parent Grid,
                // and the panel to sit in column 0.
                if (isExpand)
                {
                    ((panel.Parent as Grid).Children[1] as GridSplitter).Visibility = Visibility.Visible;
                    // A zero value means the panel has not been collapsed since startup, so the
                    // default width comes from the "schemaWidth" resource.
                    if (panelLength.Value == 0)
                        panelLength = (GridLength)(EditorManager.Instance.MainFrame.Resources["schemaWidth"]);

                    AnimatePanelWidth(panel, panelLength);
                }
                else
                {
                    // Saves the current column width before collapsing. For example, a column at
                    // 250 is stored here, animated to 0, and later animated back from 0 to 250 on
                    // expand.
                    panelLength = (panel.Parent as Grid).ColumnDefinitions[0].Width;
                    ((panel.Parent as Grid).Children[1] as GridSplitter).Visibility = Visibility.Collapsed;
                    AnimatePanelWidth(panel, new GridLength(0));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("SchemaPanelViewModel_ChangeShcemaPanelWidth", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion

        #region AnimatePanelWidth - SchemaPanelWidth 변경 시 애니메이션 적용
        /// <summary>
        /// SchemaPanelWidth 변경 시 애니메이션 적용
        /// </summary>
        /// <param name="panel">SchemaPanel</param>
        /// <param name="toLength">변경할 GridLength</param>
        private void AnimatePanelWidth(SchemaPanel panel, GridLength toLength)
        {
            try
            {
                // Animates column 0's Width from its current value to toLength over 100 ms.
                GridLengthAnimation glAnimation = new GridLengthAnimation();
                glAnimation.From = (panel.Parent as Grid).ColumnDefinitions[0].Width;
                glAnimation.To = toLength;
                glAnimation.Duration = new TimeSpan(0, 0, 0, 0, 100);
                // HoldEnd keeps the final value showing until the Completed handler below hands it
                // over to a plain local value.
                glAnimation.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
                // On completion the width is written as a local value and the animation is removed
                // (BeginAnimation with null). Without this, the held animation would override any
                // later Width change, including GridSplitter drags.
                glAnimation.Completed += delegate
                {
                    (panel.Parent as Grid).ColumnDefinitions[0].Width = toLength;
                    (panel.Parent as Grid).ColumnDefinitions[0].BeginAnimation(ColumnDefinition.WidthProperty, null);
                    glAnimation.FillBehavior = FillBehavior.Stop;
                };
                (panel.Parent as Grid).ColumnDefinitions[0].BeginAnimation(ColumnDefinition.WidthProperty, glAnimation);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("SchemaPanelViewModel_AnimatePanelWidth", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion

        #region ChangedSelectionItem - 스키마 명 Selection Change
        /// <summary>
        /// 스키마 명 Selection Change
        /// </summary>
        public void ChangedSelectionItem()
        {
            // Publishes the chosen schema name to EditorManager, where
            // MouseDoubleClickOnTreeViewItem reads it for name prefixes. The tree is then rebuilt
            // so no objects from the old schema stay visible.
            EditorManager.Instance.SelectedSchemaName = SchemaList[SelectedIndex];
            AddFolderList();
        }
        #endregion

        #region GetTableType - 폴더명에 해당하는 테이블타입 리턴
        /// <summary>
        /// 폴더명에 해당하는 테이블타입 리턴
        /// </summary>
        /// <param name="folderName">폴더명</param>
        /// <returns>테이블타입</returns>
        private string GetTableType(string folderName)
        {
            // Returns null for any folder name other than the three listed.
            string tableType = null;

            switch (folderName)
            {
                case "Tables":
                    tableType = TreeListObjectTypeConverter.GetTableType(TreeListObjectType.Table);
                    break;
                case "Views":
                    tableType = TreeListObjectTypeConverter.GetTableType(TreeListObjectType.View);
                    break;
                // The "Synonyms" folder is queried with the table type of
                // TreeListObjectType.Sequence.
                case "Synonyms":
                    tableType = TreeListObjectTypeConverter.GetTableType(TreeListObjectType.Sequence);
                    break;
            }

            return tableType;
        }
        #endregion

        #region GetHeader - item에서 treelistObject Header 정보를 리턴
        /// <summary>
        /// item에서 treelistObject Header 정보를 리턴
        /// </summary>
        /// <param name="item">조회될 item</param>
        /// <returns>treelistObject Header</returns>
        private TreeListObject GetHeader(object item)
        {
            // Throws NullReferenceException if item is not a TreeListViewItem. Returns null if its
            // header is not a TreeListObject.
            return (item as TreeListViewItem).Header as TreeListObject;
        }
        #endregion

        #region ClickOnSearchButton - 검색버튼 클릭 시, DB Object 정보 バインド요청
        /// <summary>
        /// 검색버튼 클릭 시, DB Object 정보 バインド요청
        /// </summary>
        public void ClickOnSearchButton(string searchWord)
        {
            // Object Search
            if (searchWord != string.Empty)
            {
                // An empty word skips the search, but a null word does not, since null !=
                // string.Empty. The search finishes in CompletedSearchListBind, which re-enables
                // the button.
                DatabaseManager.Instance.SearchListBind(null, SchemaInfoList[SchemaList[SelectedIndex]], "%", searchWord, CompletedSearchListBind);
            }
            else
            {
                // Re-enabled here because no callback will run on this path. The folder tree is
                // then restored in place of any earlier search results.
                EditorManager.Instance.SchemaPanel.btnSearch.IsEnabled = true;
                AddFolderList();
            }
        }
        #endregion

        #region ExpandedTreeListViewItem - Tree가 Expand시 Attribute 검색
        /// <summary>
        /// Tree가 Expand시 Attribute 검색
        /// </summary>
        /// <param name="sender">TreeListViewItem</param>
        /// <param name="args">Event Arguments</param>
        private void ExpandedTreeListViewItem(object sender, RoutedEventArgs args)
        {
            // The work is queued at Background priority, so the expansion renders before the
            // request starts.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate()
            {
                try
                {
                    TreeListViewItem item = sender as TreeListViewItem;

                    // This Hashtable travels through the request as its tag. It carries the data
                    // source to close and the node to fill, and the completion handlers read both
                    // back by DB_SOURCE_AND_TAG_NAMES[0] and [1].
                    Hashtable info = new Hashtable();
                    // Opens a dedicated connection for this node. Whichever completion handler
                    // runs last closes it.
                    DataSourceBase ds = DataSourceFactory.getConnection(EditorManager.Instance.ServerURL);
                    info.Add(DatabaseManager.DB_SOURCE_AND_TAG_NAMES[0], ds);
                    info.Add(DatabaseManager.DB_SOURCE_AND_TAG_NAMES[1], item);
                    SchemaInfo si = SchemaInfoList[SchemaList[SelectedIndex]];

                    // Expanding a folder lists its objects by table type. Expanding an object node
                    // lists its attributes.
                    if ((item.Header as TreeListObject).Type == TreeListObjectType.Folder)
                    {
                        DatabaseManager.Instance.SelectFolderChildList(ds, info, SchemaInfoList[SchemaList[SelectedIndex]], GetTableType((item.Header as TreeListObject).Name), CompletedFolderChildListBind);
                    }
                    else
                    {
                        // Keeps only the text before the first '(' and trims it. For example,
                        // "SALES (main)" becomes "SALES".
                        string schemaName = SchemaList[SelectedIndex].Split('(')[0].Trim();

                        // The Code stored by the four-argument GetTreeListViewItem overload is
                        // passed here along with the object name.
                        DatabaseManager.Instance.SelectAttributeListBind(ds, info, schemaName, si.OIDName, (item.Header as TreeListObject).Name, (item.Header as TreeListObject).Code, CompletedAttributeListBind);
                    }

                    (sender as TreeListViewItem).Expanded -= ExpandedTreeListViewItem;
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("SchemaPanelViewModel_ExpandedTreeListViewItem", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                }
            }));
        }
        #endregion

        #region MouseDoubleClickOnTreeViewItem - TreeViewItem에서 DoubleClick시 EditorPanel에 입력
        /// <summary>
        /// TreeViewItem에서 DoubleClick시 EditorPanel에 입력
        /// </summary>
        /// <param name="sender">Event가 발생한 TreeListViewItem</param>
        /// <param name="args">Event Arguments</param>
        private void MouseDoubleClickOnTreeViewItem(object sender, RoutedEventArgs args)
        {
            // Acts only on a double click on the header text of the selected item. Parent nodes
            // also receive the double click, and this check stops them from inserting their own
            // names.
            if (args.OriginalSource is TextBlock && (sender as TreeListViewItem).IsSelected)
            {
                string txt = (((sender as TreeListViewItem).Header as TreeListObject).Name);
                TreeListObjectType type = ((sender as TreeListViewItem).Header as TreeListObject).Type;
                // Table, view and sequence names get the schema prefix. Attribute names and all
                // other types are inserted unqualified.
                switch (type)
                {
                    case TreeListObjectType.Table:
                    case TreeListObjectType.View:
                    case TreeListObjectType.Sequence:
                        // Keeps the text before the first '(' with trailing spaces removed. For
                        // example, schema "HR (x)" with item "EMP" inserts "HR.EMP".
                        string tableName = EditorManager.Instance.SelectedSchemaName.Split('(')[0].TrimEnd();
                        txt = string.Format("{0}.{1}", tableName, txt);
                        break;
                }

                EditorManager.Instance.InsertText(txt);
            }
            // Marked handled in every case, including double clicks that inserted nothing.
            args.Handled = true;
        }
        #endregion

        #region CompletedSchemaBind - Schema 목록에 대한 TreeList 생성시 CompletedHandler
        /// <summary>
        /// Schema 목록에 대한 TreeList 생성시 CompletedHandler
        /// </summary>
        /// <param name="sender">DataSourceBase</param>
        /// <param name="args">RequestArgs</param>
        public void CompletedSchemaBind(object sender, RequestArgs args)
        {
            // The callback may arrive off the UI thread, so all work on bound properties is
            // marshalled to the dispatcher.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
            {
                try
                {
                    // On failure the error is logged and the lists keep their previous contents.
                    if (args.Status.Code != enErrorCode.SUCCESS)
                    {
                        DatabaseManager.Instance.CloseConnection();

                        MTXTrace.WriteLog("SchemaPanelViewModel_CompletedSchemaBind_Error", MTXTrace.enDebugType.Error, args.Status.ErrorMessage);
                    }
                    else
                    {
                        DataTable schemaTable = args.DataTable;

                        List<string> tempSchemaList = new List<string>();
                        string schemaName = null;
                        int findIndex = -1;
                        // Rebuilt from scratch. Dictionary.Add throws on a repeated schema name,
                        // and that lands in the catch below with the lists only partly filled.
                        SchemaInfoList.Clear();

                        if (schemaTable != null)
                        {
                            // With no schema chosen yet, the DBMS OID serves as the name to look
                            // for.
                            if (string.IsNullOrEmpty(EditorManager.Instance.SelectedSchemaName))
                                EditorManager.Instance.SelectedSchemaName = EditorManager.Instance.DBMSOID;

                            // Defaults the selection to the first row. A row whose name matches
                            // SelectedSchemaName overrides this. For example, with rows A, B, C
                            // and "B" selected, findIndex becomes 1; with "Z" selected it stays 0.
                            if (schemaTable.Rows.Count > 0)
                                findIndex = 0;

                            switch (EditorManager.Instance.RepoProperty.SchemaType)
                            {
                                // In this mode each SchemaInfo holds only the name and the DBMS
                                // OID.
                                case enSchemaMethod.NONE:
                                    // SchemaList Setting
                                    for (int i = 0; i < schemaTable.Rows.Count; i++)
                                    {
                                        schemaName = schemaTable.Rows[i][DatabaseManager.SCHEMA_COLUMN_NAMES[0]].ToString();
                                        if (schemaName == EditorManager.Instance.SelectedSchemaName)
                                            findIndex = i;

                                        tempSchemaList.Add(schemaName);

                                        SchemaInfoList.Add(schemaName, new SchemaInfo(schemaName, EditorManager.Instance.DBMSOID));
                                    }
                                    break;
                                // These two modes also store the second and third schema columns
                                // in each SchemaInfo.
                                case enSchemaMethod.ONLYDB:
                                case enSchemaMethod.WITHTABLE:
                                    for (int i = 0; i < schemaTable.Rows.Count; i++)
                                    {
                                        schemaName = schemaTable.Rows[i][DatabaseManager.SCHEMA_COLUMN_NAMES[0]].ToString();
                                        if (schemaName == EditorManager.Instance.SelectedSchemaName)
                                            findIndex = i;

                                        tempSchemaList.Add(schemaName);

                                        SchemaInfoList.Add(schemaName, new SchemaInfo(schemaName, EditorManager.Instance.DBMSOID, schemaTable.Rows[i][DatabaseManager.SCHEMA_COLUMN_NAMES[1]].ToString(), schemaTable.Rows[i][DatabaseManager.SCHEMA_COLUMN_NAMES[2]].ToString()));
                                    }
                                    break;
                            }

                            // The list and selection are published only when a DBMS code is set.
                            // The names are still added to SchemaInfoList either way.
                            if (EditorManager.Instance.DBMSCODE != string.Empty)
                            {
                                SchemaList = tempSchemaList;
                                SelectedIndex = findIndex;
                            }

                            // Reads SchemaList[SelectedIndex], so it depends on the assignments
                            // above.
                            ChangedSelectionItem();

                            MTXTrace.WriteLog("SchemaPanelViewModel_CompletedSchemaBind", MTXTrace.enDebugType.Message, string.Format("스키마 목록 개수 : {0}", schemaTable.Rows.Count));
                        }
                        else
                            MTXTrace.WriteLog("SchemaPanelViewModel_CompletedSchemaBind", MTXTrace.enDebugType.Message, "DataTable is NULL.");
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("SchemaPanelViewModel_CompletedSchemaBind", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                }
                finally
                {
                    // Runs on every outcome, so the shared connection used by SelectSchemaList is
                    // always closed.
                    DatabaseManager.Instance.CloseConnection();
                }
            }));
        }
        #endregion

        #region CompletedFolderChildListBind - 하위 Tree list를 생성한 후 호출되는 CompletedHandler
        /// <summary>
        /// 하위 Tree list를 생성한 후 호출되는 CompletedHandler
        /// </summary>
        /// <param name="sender">DataSourceBase</param>
        /// <param name="args">RequestArgs</param>
        public void CompletedFolderChildListBind(object sender, RequestArgs args)
        {
            // The failure branch runs on the callback's own thread and closes the shared
            // connection. The data source carried in the tag is closed only on the success path
            // below.
            if (args.Status.Code != enErrorCode.SUCCESS)
            {
                MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
                DatabaseManager.Instance.CloseConnection();
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
                {
                    // Read before the try so the finally block can still close the data source
                    // stored in it.
                    Hashtable info = args.Tag as Hashtable;
                    try
                    {
                        DataTable dt = args.DataTable;

                        TreeListViewItem item = null;

                        (info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[1]] as TreeListViewItem).Items.Clear();

                        switch (EditorManager.Instance.RepoProperty.SchemaType)
                        {
                            // Column 0 holds the name, 1 the description and 2 a type string
                            // converted by TreeListObjectTypeConverter.
                            case enSchemaMethod.NONE:
                                foreach (DataRow row in dt.Rows)
                                {
                                    // Each object node gets its own placeholder, so expanding it
                                    // later loads its attributes.
                                    item = GetTreeListViewItem(row[DatabaseManager.TABLE_COLUMN_NAMES[0]].ToString(), row[DatabaseManager.TABLE_COLUMN_NAMES[1]].ToString(), TreeListObjectTypeConverter.GetTreeListObjectType(row[DatabaseManager.TABLE_COLUMN_NAMES[2]].ToString()));
                                    item.Items.Add(GetLoadingTreeViewItem());
                                    item.MouseDoubleClick += MouseDoubleClickOnTreeViewItem;

                                    (info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[1]] as TreeListViewItem).Items.Add(item);
                                }
                                break;

                            case enSchemaMethod.ONLYDB:
                            case enSchemaMethod.WITHTABLE:
                                TreeListObjectType type = TreeListObjectType.Unknown;
                                foreach (DataRow row in dt.Rows)
                                {
                                    // Enum.Parse throws on a value that is not an
                                    // enTableObjectType name. The catch then logs it, and the rows
                                    // after it are not added.
                                    type = TreeListObjectTypeConverter.GetTreeListObjectTypeForTableType((enTableObjectType)Enum.Parse(typeof(enTableObjectType), row[DatabaseManager.TABLE_COLUMN_NAMES[2]].ToString()));

                                    // Rows that map to Unknown are skipped. Here column 3 is the
                                    // code and column 1 the description.
                                    if (type != TreeListObjectType.Unknown)
                                    {
                                        item = GetTreeListViewItem(row[DatabaseManager.TABLE_COLUMN_NAMES[0]].ToString(), row[DatabaseManager.TABLE_COLUMN_NAMES[3]].ToString(), row[DatabaseManager.TABLE_COLUMN_NAMES[1]].ToString(), type);
                                        item.Items.Add(GetLoadingTreeViewItem());
                                        item.MouseDoubleClick += MouseDoubleClickOnTreeViewItem;

                                        (info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[1]] as TreeListViewItem).Items.Add(item);
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("SchemaPanelViewModel_CompletedFolderChildListBind", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                    finally
                    {
                        // Closes the connection opened for this expansion in
                        // ExpandedTreeListViewItem.
                        DatabaseManager.Instance.CloseConnection(info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[0]] as DataSourceBase);
                    }
                }));
            }
        }
        #endregion

        #region CompletedAttributeListBind - Property list를 생성한 후 호출되는 CompletedHandler
        /// <summary>
        /// Property list를 생성한 후 호출되는 CompletedHandler
        /// </summary>
        /// <param name="sender">DataSourceBase</param>
        /// <param name="args">RequestArgs</param>
        public void CompletedAttributeListBind(object sender, RequestArgs args)
        {
            // As in the folder handler, the failure branch closes the shared connection rather
            // than the one in the tag.
            if (args.Status.Code != enErrorCode.SUCCESS)
            {
                MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
                DatabaseManager.Instance.CloseConnection();
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
                {
                    Hashtable info = args.Tag as Hashtable;
                    try
                    {
                        DataTable dt = args.DataTable;
                        TreeListViewItem item = null;
                        TreeListViewItem parentTvi = info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[1]] as TreeListViewItem;
                        // Clears the placeholder before adding attribute nodes.
                        parentTvi.Items.Clear();

                        SchemaInfo schemaInfo = SchemaInfoList[SchemaList[SelectedIndex]];
                        string schemaName;
                        TreeListObjectType type;

                        switch (EditorManager.Instance.RepoProperty.SchemaType)
                        {
                            case enSchemaMethod.NONE:
                            case enSchemaMethod.WITHTABLE:
                                // These modes list attributes without key information. A follow-up
                                // query then marks primary keys in CompletedPKAttributeListBind.
                                foreach (DataRow row in dt.Rows)
                                {
                                    item = GetTreeListViewItem(row[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[0]].ToString(), row[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[1]].ToString(), TreeListObjectType.Attribute);
                                    item.MouseDoubleClick += MouseDoubleClickOnTreeViewItem;
                                    parentTvi.Items.Add(item);
                                }

                                schemaName = SchemaList[SelectedIndex].Split('(')[0].Trim();
                                // Reuses the same data source and tag. That is why the finally
                                // block below leaves the connection open in these modes:
                                // CompletedPKAttributeListBind closes it.
                                DatabaseManager.Instance.SelectPKAttributeListBind(info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[0]] as DataSourceBase, info, schemaName, schemaInfo.OIDName, (parentTvi.Header as TreeListObject).Name, CompletedAttributeListBind, CompletedPKAttributeListBind);
                                break;

                            case enSchemaMethod.ONLYDB:
                                type = TreeListObjectType.Attribute;
                                foreach (DataRow row in dt.Rows)
                                {
                                    // Column 2 equal to "Y", in any letter case, marks a
                                    // primary-key column.
                                    if (row[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[2]].ToString().ToUpper() == "Y")
                                        type = TreeListObjectType.PKAttribute;
                                    else
                                        type = TreeListObjectType.Attribute;

                                    item = GetTreeListViewItem(row[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[0]].ToString(), row[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[1]].ToString(), type);
                                    item.MouseDoubleClick += MouseDoubleClickOnTreeViewItem;
                                    parentTvi.Items.Add(item);
                                }

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("SchemaPanelViewModel_CompletedAttributeListBind", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                    finally
                    {
                        // Only ONLYDB closes here, because that mode issues no follow-up PK query.
                        if (EditorManager.Instance.RepoProperty.SchemaType == enSchemaMethod.ONLYDB)
                            DatabaseManager.Instance.CloseConnection(info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[0]] as DataSourceBase);
                    }
                }));
            }
        }

        /// <summary>
        /// Property list를 생성한 후 호출되는 CompletedHandler
        /// </summary>
        /// <param name="sender">DataSourceBase</param>
        /// <param name="args">RequestArgs</param>
        public void CompletedPKAttributeListBind(object sender, RequestArgs args)
        {
            // The failure branch runs outside the dispatcher and closes the shared connection.
            if (args.Status.Code != enErrorCode.SUCCESS)
            {
                MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
                DatabaseManager.Instance.CloseConnection();
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
                {
                    Hashtable info = args.Tag as Hashtable;
                    try
                    {
                        DataTable dt = args.DataTable;
                        TreeListViewItem parentTvi = info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[1]] as TreeListViewItem;

                        bool isFind = false;
                        int i;

                        // For each key row, scans the attribute nodes from the first until one has
                        // the same name, then retypes it. For example, with children ID, NAME,
                        // DEPT and key row "DEPT", indexes 0, 1 and 2 are checked and DEPT becomes
                        // PKAttribute.
                        foreach (DataRow row in dt.Rows)
                        {
                            isFind = false;
                            i = 0;
                            do
                            {
                                TreeListObject header = GetHeader(parentTvi.Items[i]);
                                if (row[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[0]].ToString() == header.Name)
                                {
                                    // Changes the Type on the existing header object instead of
                                    // creating a new node.
                                    header.Type = TreeListObjectType.PKAttribute;
                                    isFind = true;
                                }

                                i++;
                            } while (!isFind);
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("SchemaPanelViewModel_CompletedPKAttributeListBind", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                    finally
                    {
                        // Closes the connection opened in ExpandedTreeListViewItem, which the
                        // attribute handler left open.
                        DatabaseManager.Instance.CloseConnection(info[DatabaseManager.DB_SOURCE_AND_TAG_NAMES[0]] as DataSourceBase);
                    }
                }));
            }
        }
        #endregion

        #region CompletedSearchListBind - 검색요청 후 TreeList를 생성한 후 호출되는 CompletedHandler
        /// <summary>
        /// 검색요청 후 TreeList를 생성한 후 호출되는 CompletedHandler
        /// </summary>
        /// <param name="sender">DataSourceBase</param>
        /// <param name="args">RequestArgs</param>
        public void CompletedSearchListBind(object sender, RequestArgs args)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate()
            {
                // Re-enabled before the status check, so the button works again after both success
                // and failure.
                EditorManager.Instance.SchemaPanel.btnSearch.IsEnabled = true;

                if (args.Status.Code != enErrorCode.SUCCESS)
                {
                    MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
                    DatabaseManager.Instance.CloseConnection();
                }
                else
                {
                    try
                    {
                        DataTable dt = args.DataTable;
                        TreeListViewItem item = null;

                        List<TreeListViewItem> tempItemList = new List<TreeListViewItem>();

                        // Folder Items Setting
                        TreeListViewItem tvi = GetTreeListViewItem("Tables", string.Empty, TreeListObjectType.Folder);
                        // The lazy-load handler is removed before IsExpanded is set to true.
                        // Otherwise expanding a folder here would query the full folder contents
                        // and replace the search results.
                        tvi.Expanded -= ExpandedTreeListViewItem;
                        tvi.IsExpanded = true;
                        tempItemList.Add(tvi);
                        tvi = GetTreeListViewItem("Views", string.Empty, TreeListObjectType.Folder);
                        tvi.Expanded -= ExpandedTreeListViewItem;
                        tvi.IsExpanded = true;
                        tempItemList.Add(tvi);
                        tvi = GetTreeListViewItem("Synonyms", string.Empty, TreeListObjectType.Folder);
                        tvi.Expanded -= ExpandedTreeListViewItem;
                        tvi.IsExpanded = true;
                        tempItemList.Add(tvi);

                        // Clears the previous root list before it is replaced.
                        if (ItemList != null)
                            ItemList.Clear();

                        // Published before the rows are added. The switch below relies on index 0
                        // being Tables, 1 Views and 2 Synonyms, in the order built above.
                        ItemList = tempItemList;

                        switch (EditorManager.Instance.RepoProperty.SchemaType)
                        {
                            // Column mapping matches CompletedFolderChildListBind: 0 name, 1
                            // description, 2 type string.
                            case enSchemaMethod.NONE:
                                // Search Items Setting
                                foreach (DataRow row in dt.Rows)
                                {
                                    item = GetTreeListViewItem(row[DatabaseManager.TABLE_COLUMN_NAMES[0]].ToString(), row[DatabaseManager.TABLE_COLUMN_NAMES[1]].ToString(), TreeListObjectTypeConverter.GetTreeListObjectType(row[DatabaseManager.TABLE_COLUMN_NAMES[2]].ToString()));
                                    // Search hits keep their own Expanded handler and placeholder,
                                    // so expanding one still loads its attributes.
                                    item.Items.Add(GetLoadingTreeViewItem());
                                    item.MouseDoubleClick += MouseDoubleClickOnTreeViewItem;

                                    // Each hit is filed under the folder for its type. Types other
                                    // than the six listed are dropped.
                                    switch ((item.Header as TreeListObject).Type)
                                    {
                                        case TreeListObjectType.Table:
                                        case TreeListObjectType.DBTable:
                                            ItemList[0].Items.Add(item);
                                            break;
                                        case TreeListObjectType.View:
                                        case TreeListObjectType.DBViewTable:
                                            ItemList[1].Items.Add(item);
                                            break;
                                        case TreeListObjectType.Sequence:
                                        case TreeListObjectType.Synonym:
                                            ItemList[2].Items.Add(item);
                                            break;
                                    }
                                }
                                break;

                            // Columns here match CompletedFolderChildListBind for these modes, but
                            // Unknown-typed rows are built and then dropped by the type switch
                            // instead of being filtered first.
                            case enSchemaMethod.ONLYDB:
                            case enSchemaMethod.WITHTABLE:
                                TreeListObjectType type = TreeListObjectType.Unknown;
                                foreach (DataRow row in dt.Rows)
                                {
                                    // A type value that Enum.Parse rejects ends the loop in the
                                    // catch, keeping only the hits added before it.
                                    type = TreeListObjectTypeConverter.GetTreeListObjectTypeForTableType((enTableObjectType)Enum.Parse(typeof(enTableObjectType), row[DatabaseManager.TABLE_COLUMN_NAMES[2]].ToString()));

                                    item = GetTreeListViewItem(row[DatabaseManager.TABLE_COLUMN_NAMES[0]].ToString(), row[DatabaseManager.TABLE_COLUMN_NAMES[3]].ToString(), row[DatabaseManager.TABLE_COLUMN_NAMES[1]].ToString(), type);
                                    item.Items.Add(GetLoadingTreeViewItem());
                                    item.MouseDoubleClick += MouseDoubleClickOnTreeViewItem;

                                    switch ((item.Header as TreeListObject).Type)
                                    {
                                        case TreeListObjectType.Table:
                                        case TreeListObjectType.DBTable:
                                            ItemList[0].Items.Add(item);
                                            break;
                                        case TreeListObjectType.View:
                                        case TreeListObjectType.DBViewTable:
                                            ItemList[1].Items.Add(item);
                                            break;
                                        case TreeListObjectType.Sequence:
                                        case TreeListObjectType.Synonym:
                                            ItemList[2].Items.Add(item);
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("SchemaPanelViewModel_CompletedSearchListBind", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                    finally
                    {
                        // The search used the shared connection, so it is closed whether or not
                        // building the tree succeeded.
                        DatabaseManager.Instance.CloseConnection();
                    }
                }
            }));
        }
        #endregion
        #endregion
    }
    #endregion
}
