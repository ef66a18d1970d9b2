/*
 * Hosts a tabbed SQL query editor as a WPF user control and exposes much of the shared
 * EditorManager.Instance state through its properties. Most properties read or write that shared
 * state, while some setters also update toolbars, menus or the schema panel. New tabs are inserted
 * in front of the last item of mainTabControl and selected, and then the schema panel, toolbar and
 * status bar are refreshed from the shared state. SetLanguage loads localized strings that later
 * messages reuse, and callbacks from asynchronous data requests post their UI work to the
 * dispatcher. Subscribers hear about closing, tab selection, table info and query results through
 * four public events raised by the On... methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using SyntaxEditor = ActiproSoftware.SyntaxEditor.SyntaxEditor;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Arguments;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.QueryEditor.Enumerations;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Others;
using IXRIRIA.WPF.QueryEditor.ViewModels;
using IXRIRIA.WPF.QueryEditor.Views.Menus;
using IXRIRIA.WPF.QueryEditor.Views.SubForms;
using IXRIRIA.WPF.QueryEditor.Views.ToolBars;

namespace IXRIRIA.WPF.QueryEditor.Views
{
    /// <summary>
    /// QueryEditorMainFrame.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QueryEditorMainFrame : UserControl, ILanguageControl, IDisposable
    {
        #region Delegate
        /// <summary>
        /// Handler types for the public events; the first two have the same signature and differ
        /// only in which event uses them.
        /// </summary>
        public delegate void EditorEventHandler(object sender, QueryEventArgs args);
        public delegate void EditorEventHandlerForiStudio(object sender, QueryEventArgs args);
        public delegate void QueryExecutedEventHandler(object sender, QueryExecutedEventArgs args);
        public delegate void EditorContextMenuOpenedHandler(object sender, EventArgs args);
        #endregion

        #region Member Variable
        /// <summary>
        /// IStudio 관계형 편집창에서 쿼리 편집창을 띄우는 이벤트
        /// </summary>
        public event EditorEventHandler EditorEvent = null;
        /// <summary>
        /// 쿼리 편집창에서 IStudio 관계형 편집창을 띄우는 이벤트
        /// </summary>
        public event EditorEventHandlerForiStudio EditorEventForiStudio = null;
        /// <summary>
        /// 쿼리 실행 이벤트
        /// </summary>
        public event QueryExecutedEventHandler QueryExecutedEvent = null;
        /// <summary>
        /// 에디터 컨텍스트 메뉴 이벤트
        /// </summary>
        public event EditorContextMenuOpenedHandler EditorContextMenuOpenedEvent = null;
        /// <summary>
        /// Localized texts cached by SetLanguage from the loaded dictionary; each keeps its initial
        /// null or empty value until a language file has been loaded, so messages shown before then
        /// carry empty text.
        /// </summary>
        private UIText confirmTabClosingText = null;
        private string limitMaxTabCountText = string.Empty;
        private string windowClosingText = string.Empty;
        private string noneErrorMessageText = string.Empty;
        private string tabMouseOverToolTipText = string.Empty;
        private string unNameTitleText = string.Empty;
        /// <summary>
        /// Context menu handed to each tab created by the two AddTabItem overloads; SetLanguage
        /// replaces it with a new instance on each successful load.
        /// </summary>
        ContextMenuForEditor editorContextMenu = null;
        /// <summary>
        /// Maps a DBMS code to the value of the first connection column and is filled by
        /// CompletedDatabaseListSelect; it stays null until a list request succeeds, and
        /// LoadDatabaseList only asks again while it is null.
        /// </summary>
        Dictionary<string, string> dbList = null;
        /// <summary>
        /// Schema width read once from the schemaWidth resource by InitSchemaPanelWidth; null until
        /// that method first runs.
        /// </summary>
        private double? baseSchemaWidth = null;
        #endregion

        #region Dependency Property
        /// <summary>
        /// 사용할 언어 코드 프로퍼티 
        /// </summary>
        public static readonly DependencyProperty LangCodeProperty = DependencyProperty.Register("LangCode"
                                                                                                 , typeof(LanguageCode)
                                                                                                 , typeof(QueryEditorMainFrame)
                                                                                                 , new FrameworkPropertyMetadata(LanguageCode.ENG,
                                                                                                                                 FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsMeasure,
                                                                                                                                 OnLangCodePropertyChanged)
                                                                                                 , new ValidateValueCallback(ValidateLangCodeValue));

        /// <summary>
        /// AddIn 프로퍼티
        /// </summary>
        public static readonly DependencyProperty IsAddInProperty = DependencyProperty.Register("IsAddIn"
                                                                                                , typeof(bool)
                                                                                                , typeof(QueryEditorMainFrame)
                                                                                                , new FrameworkPropertyMetadata(false
                                                                                                                                , FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsMeasure
                                                                                                                                , OnIsAddInPropertyChanged));

        /// <summary>
        /// 사용할 언어 코드 프로퍼티 
        /// </summary>
        public LanguageCode LangCode
        {
            // Because the property is registered with Inherits, a value set on a parent element is
            // returned when none is set here; each change runs OnLangCodePropertyChanged.
            get { return (LanguageCode)GetValue(LangCodeProperty); }
            set { SetValue(LangCodeProperty, value); }
        }
        #endregion

        #region Property
        /// <summary>
        /// 윈도우 핸들 프로퍼티
        /// </summary>
        public IntPtr WindowHandler
        {
            // Forwards to EditorManager.Instance; like most properties below, the value lives in
            // that shared instance, so every component that reads EditorManager.Instance sees the
            // same value.
            get { return EditorManager.Instance.WindowHandler; }
            set { EditorManager.Instance.WindowHandler = value; }
        }
        /// <summary>
        /// 기본 데이터 개수 프로퍼티
        /// </summary>
        public long DefaultDataCount
        {
            get { return EditorManager.Instance.DefaultDataCount; }
            set { EditorManager.Instance.DefaultDataCount = value; }
        }
        /// <summary>
        /// 선택된 스키마이름 
        /// </summary>
        public string SelectedSchemaName
        {
            get { return EditorManager.Instance.SelectedSchemaName; }
        }
        /// <summary>
        /// 선택된 쿼리 문자열 
        /// </summary>
        public string SelectedText
        {
            // Read from whatever editor EditorManager.Instance.Editor refers to at call time, so
            // the result follows that editor rather than a fixed tab.
            get { return EditorManager.Instance.Editor.SelectedView.SelectedText; }
        }
        /// <summary>
        /// 쿼리 전체 문자열 
        /// </summary>
        public string TotalText
        {
            get { return EditorManager.Instance.Editor.Document.Text; }
            // Assigning replaces the whole document text of that same editor.
            set { EditorManager.Instance.Editor.Document.Text = value; }
        }
        /// <summary>
        /// 접속한 DBMS 이름 
        /// </summary>
        public string DBMSName
        {
            // The DBMS name, code, OID and SID are stored as separate shared values;
            // AddTabItemForEdit and AddTabItemForiStudio overwrite some or all of them when they
            // open a tab.
            get { return EditorManager.Instance.DBMSName; }
            set { EditorManager.Instance.DBMSName = value; }
        }
        /// <summary>
        /// 접속한 DBMS 코드 
        /// </summary>
        public string DBMSCODE
        {
            get { return EditorManager.Instance.DBMSCODE; }
            set { EditorManager.Instance.DBMSCODE = value; }
        }
        /// <summary>
        /// 접속한 DBMS OID 
        /// </summary>
        public string DBMSOID
        {
            get { return EditorManager.Instance.DBMSOID; }
            set { EditorManager.Instance.DBMSOID = value; }
        }
        /// <summary>
        /// 접속한 DBMS SID 
        /// </summary>
        public string DBMSSID
        {
            get { return EditorManager.Instance.DBMSSID; }
            set { EditorManager.Instance.DBMSSID = value; }
        }
        /// <summary>
        /// 접속한 서버 주소 
        /// </summary>
        public string ServerURL
        {
            get { return EditorManager.Instance.ServerURL; }
            // This URL is also stored with each query history entry by InsertQueryHistory.
            set { EditorManager.Instance.ServerURL = value; }
        }
        /// <summary>
        /// iBIG4 서버 주소
        /// </summary>
        public string iBIGServiceURL
        {
            get { return EditorManager.Instance.iBIGServiceURL; }
            set { EditorManager.Instance.iBIGServiceURL = value; }
        }
        /// <summary>
        /// 엑셀 추출 주소 
        /// </summary>
        public string ExportURL
        {
            get { return EditorManager.Instance.ExportURL; }
            set { EditorManager.Instance.ExportURL = value; }
        }
        /// <summary>
        /// 엑셀 내보는 주소
        /// </summary>
        public string DownloadURL
        {
            get { return EditorManager.Instance.DownloadURL; }
            set { EditorManager.Instance.DownloadURL = value; }
        }
        /// <summary>
        /// 접속 DB Count 
        /// </summary>
        public long ConnectionDBCount
        {
            get { return EditorManager.Instance.ConnectionDBCount; }
            set { EditorManager.Instance.ConnectionDBCount = value; }
        }
        /// <summary>
        /// 쿼리 보관 갯수
        /// </summary>
        public int QueryHistoryCount
        {
            get { return EditorManager.Instance.QueryHistoryCount; }
            set { EditorManager.Instance.QueryHistoryCount = value; }
        }
        /// <summary>
        /// Add In 구분
        /// </summary>
        public bool IsAddIn
        {
            // Inherited like LangCode; each change calls EditorManager.Instance.SetAddIn through
            // OnIsAddInPropertyChanged.
            get { return (bool)GetValue(IsAddInProperty); }
            set { SetValue(IsAddInProperty, value); }
        }
        /// <summary>
        /// QueryBuilder 사용여부 설정
        /// </summary>
        public bool UseQueryBuilder
        {
            set
            {
                // Collapsed unless value is true, so the query builder button and the stored flag
                // are changed together; the property has no getter.
                Visibility qbVisibility = Visibility.Collapsed;
                if ( value ) qbVisibility = Visibility.Visible;
                menuToolBar.tbQuery.tbQueryBuilder.Visibility = qbVisibility;
                EditorManager.Instance.UseQueryBuilder = value;
            }
        }
        /// <summary>
        /// 임시 파일 경로 
        /// </summary>
        public string TempFilePath
        {
            get { return EditorManager.Instance.TempFilePath; }
            set { EditorManager.Instance.TempFilePath = value; }
        }
        /// <summary>
        /// 사용자 코드
        /// </summary>
        public string UserCode
        {
            // Also handed to the data source of every syntax check in CheckErrorAreaInEditor.
            get { return EditorManager.Instance.UserCode; }
            set { EditorManager.Instance.UserCode = value; }
        }
        /// <summary>
        /// 접속된 DBMS 타입 
        /// </summary>
        public enDBType DBType
        {
            get { return EditorManager.Instance.DBType; }
            set { EditorManager.Instance.DBType = value; }
        }
        /// <summary>
        /// 저장소 DBMS 타입 
        /// </summary>
        public enDBType RepositoryDBType
        {
            get { return EditorManager.Instance.RepositoryDBType; }
            set { EditorManager.Instance.RepositoryDBType = value; }
        }
        /// <summary>
        /// 기준 파일 경로 
        /// </summary>
        public string BaseFilePath
        {
            get { return EditorManager.Instance.BaseFilePath; }
            set
            {
                // Each assignment builds a new TreeContextMenu and attaches it to the schema tree,
                // so it replaces any menu the tree had; the UseTableForm and UseGenerateData
                // setters refresh whatever TreeContextMenu is stored at that moment.
                EditorManager.Instance.BaseFilePath = value;
                EditorManager.Instance.TreeContextMenu = new TreeContextMenu();
                schemaPanel.treeListView.ContextMenu = EditorManager.Instance.TreeContextMenu;
            }
        }
        /// <summary>
        /// 탭 닫는 창 언어 
        /// </summary>
        public UIText ConfirmTabClosingText
        {
            // A UIText rather than a string, unlike the other cached texts; null until SetLanguage
            // loads a dictionary.
            get { return confirmTabClosingText; }
        }
        /// <summary>
        /// 창 닫는 창 언어
        /// </summary>
        public string WindowClosingText
        {
            get { return windowClosingText; }
        }
        /// <summary>
        /// 레포지토리 프로퍼티
        /// </summary>
        public RepositoryProperty RepoProperty
        {
            get { return EditorManager.Instance.RepoProperty; }
            set
            {
                // Storing a new repository property reloads the language through
                // SetLanguage(null), which only acts when EditorManager.Instance.XMLFilePath is
                // set.
                EditorManager.Instance.RepoProperty = value;
                SetLanguage(null);
            }
        }
        /// <summary>
        /// 쿼리 에디터 타입
        /// </summary>
        public enModuleType ModuleType
        {
            get { return EditorManager.Instance.ModuleType; }
            set { EditorManager.Instance.ModuleType = value; }
        }
        /// <summary>
        /// 데이터 소스 Xml
        /// </summary>
        public string DataSourceXML
        {
            // Built afresh from the current data source state on each read, not the last string
            // that was assigned.
            get { return XmlGenerator.GenerateDataSourceXml(); }
            set
            {
                try
                {
                    // Each step logs a numbered marker from 1 to 4, so the last marker in the log
                    // shows how far a failing assignment got; on an exception only the stack trace
                    // is logged and steps already done stay applied.
                    MTXTrace.WriteLog("QueryEditorMainFrame_DataSourceXML", MTXTrace.enDebugType.FUNCTION, value);
                    MTXTrace.WriteLog("QueryEditorMainFrame_DataSourceXML_Parse_Start", MTXTrace.enDebugType.FUNCTION, "1");
                    XmlParser.ParseDataSourceXML(value);
                    MTXTrace.WriteLog("QueryEditorMainFrame_DataSourceXML_Parse_Success", MTXTrace.enDebugType.FUNCTION, "2");
                    EditorManager.Instance.SchemaPanel.BindSchemaPanel();
                    MTXTrace.WriteLog("QueryEditorMainFrame_DataSourceXML_Bind_Schema_Panel", MTXTrace.enDebugType.FUNCTION, "3");
                    // Resizes the schema panel according to whether the tree-diagram toggle on the
                    // edit toolbar is checked.
                    EditorManager.Instance.SchemaPanel.ChangeShcemaPanelWidth(menuToolBar.tbEdit.IsCheckTreeDiagram);
                    MTXTrace.WriteLog("QueryEditorMainFrame_DataSourceXML_Change_Schema_Panel", MTXTrace.enDebugType.FUNCTION, "4");
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("QueryEditorMainFrame_DataSourceXML", MTXTrace.enDebugType.ERROR, e.StackTrace);
                }
            }
        }
        /// <summary>
        /// 사용자 권한
        /// </summary>
        public string UserRoll
        {
            get { return EditorManager.Instance.UserRoll; }
            set { EditorManager.Instance.UserRoll = value; }
        }
        /// <summary>
        /// 탭 사용 여부
        /// </summary>
        public bool IsSingleTab
        {
            set
            {
                EditorManager.Instance.IsSingleTab = value;
                // The flag is read back from EditorManager.Instance after it is stored; single-tab
                // mode collapses the second item of the first toolbar and the new-tab item, while
                // multi-tab mode shows both.
                Visibility tbvChange = EditorManager.Instance.IsSingleTab ? Visibility.Collapsed : Visibility.Visible;
                (menuToolBar.ToolBars[0].Items[1] as Button).Visibility = tbvChange;
                newTabItem.Visibility = tbvChange;
            }
        }
        /// <summary>
        /// UPDATE 이벤트 수행 여부 확인
        /// </summary>
        public bool IsTextUpdate
        {
            get { return EditorManager.Instance.IsTextUpdate; }
        }
        /// <summary>
        /// Menu Header가 속한 파일의 경로 
        /// </summary>
        public string MenuHeaderText
        {
            get { return EditorManager.Instance.MenuHeaderText; }
            set { EditorManager.Instance.MenuHeaderText = value; }
        }
        /// <summary>
        /// 쿼리제한용량
        /// </summary>
        public int LimitQuerySize
        {
            get { return EditorManager.Instance.LimitQuerySize; }
            set { EditorManager.Instance.LimitQuerySize = value; }
        }
        /// <summary>
        /// Play Interval 체크 여부
        /// </summary>
        public QueryEventType PlayType
        {
            // Kept by playPanel rather than EditorManager.Instance, as IsDataOnly is.
            get { return playPanel.PlayType; }
            set { playPanel.PlayType = value; }
        }
        /// <summary>
        /// 데이터영역만 올리기 여부
        /// </summary>
        public bool IsDataOnly
        {
            get { return playPanel.IsDataOnly; }
            set { playPanel.IsDataOnly = value; }
        }
        /// <summary>
        /// 프로덕트 타입
        /// </summary>
        public ProductType ProductType
        {
            // ProductType decides whether TotalTabItemModel returns anything (iSTUDIO), whether
            // LoadDatabaseList sends a request (QRY) and whether tab selection raises
            // TabItemSelected (iSTUDIO).
            get { return EditorManager.Instance.ProductType; }
            set { EditorManager.Instance.ProductType = value; }
        }
        /// <summary>
        /// 열기된 전체 메뉴 모델
        /// </summary>
        public List<QueryEditorTabItemModel> TotalTabItemModel
        {
            get
            {
                // Rebuilt on each read and filled only when ProductType is iSTUDIO; any other
                // product type gets an empty list. The entries are the tabs' own model objects,
                // which this getter updates in place.
                List<QueryEditorTabItemModel> totalModel = new List<QueryEditorTabItemModel>();
                QueryEditorTabItemModel model = null;
                if (EditorManager.Instance.ProductType == ProductType.iSTUDIO)
                {
                    foreach (TabItem item in mainTabControl.Items)
                    {
                        // Only QueryEditorTabItem entries count, so the trailing new-tab item and
                        // any other TabItem are skipped.
                        if ((item) is QueryEditorTabItem)
                        {
                            model = (((item) as QueryEditorTabItem).ViewModel.Model as QueryEditorTabItemModel);
                            // The model takes the editor's current text, so it matches what the
                            // tab shows at the moment of the read.
                            model.Query = ((((item) as QueryEditorTabItem).winFormsHost.Child as ActiproSoftware.SyntaxEditor.SyntaxEditor).Document.Text);
                            // VarList is rebuilt from the parameters parsed from that text, and
                            // each InitValue is carried over by name. Example: the old VarList
                            // holds a = 5 and c = 7 and the query now uses a and b; the result
                            // holds a with InitValue 5, b as parsed, and c is dropped.
                            ObservableCollection<Variable> parameters = SQLParser.ParseParameters(model.Query);
                            for (int i = 0; i < parameters.Count; i++)
                            {
                                if (model.VarList.ContainsKey(parameters[i].Name)) parameters[i].InitValue = model.VarList[parameters[i].Name].InitValue;
                            }
                            model.VarList.Clear();
                            foreach (Variable param in parameters) model.VarList.Add(param.Name, param);
                            totalModel.Add(model);
                        }
                    }
                }
                return totalModel;
            }
        }
        /// <summary>
        /// 스키마 보기/가리기
        /// </summary>
        public bool UseSchema
        {
            get { return EditorManager.Instance.UseSchema; }
            set
            {
                // Stores the flag first and then refreshes the menu toolbar status.
                EditorManager.Instance.UseSchema = value;
                menuToolBar.RefreshToolBarStatus();
            }
        }
        /// <summary>
        /// 테이블 실제 구성 보기/가리기
        /// </summary>
        public bool UseTableForm
        {
            get { return EditorManager.Instance.UseTableForm; }
            // Both this setter and UseGenerateData call RefreshToolBarStatus on the stored
            // TreeContextMenu right after storing the flag; the BaseFilePath setter is the one
            // that creates that menu here.
            set { EditorManager.Instance.UseTableForm = value; EditorManager.Instance.TreeContextMenu.RefreshToolBarStatus(); }
        }
        /// <summary>
        /// 가상 데이터 생성 사용여부
        /// </summary>
        public bool UseGenerateData
        {
            get { return EditorManager.Instance.UseGenerateData; }
            set { EditorManager.Instance.UseGenerateData = value; EditorManager.Instance.TreeContextMenu.RefreshToolBarStatus(); }
        }
        /// <summary>
        /// 주 DB설정 여부
        /// </summary>
        public bool UseFavoriteDB
        {
            get { return EditorManager.Instance.UseFavoriteDB; }
            set { EditorManager.Instance.UseFavoriteDB = value; }
        }
        /// <summary>
        /// 매트릭스 데이터 소스 명칭 리스트
        /// </summary>
        public List<string> MatrixDataSourceNameList
        {
            set
            {
                try
                {
                    // Clears and then appends, so the shared list ends up holding exactly the
                    // given names in their order; if adding fails after the clear, the error is
                    // logged and the list stays empty.
                    EditorManager.Instance.MatrixDataSourceNameList.Clear();
                    EditorManager.Instance.MatrixDataSourceNameList.AddRange(value);
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("QueryEditorMainFrame_MatrixDataSourceNameList", MTXTrace.enDebugType.ERROR, e.StackTrace);
                }
            }
        }
        /// <summary>
        /// 기본 변수 형식 . 숫자형 0, 문자형 1
        /// </summary>   
        public int DefaultVariableType
        {
            set
            {
                // 0 maps to Numeric and every other value, for example 1 or -1, maps to String;
                // there is no getter.
                if ( value == 0 ) EditorManager.Instance.DefaultVariableType = VariableType.Numeric;
                else EditorManager.Instance.DefaultVariableType = VariableType.String;
            }
        }
        /// <summary>
        /// The only property kept on this control itself rather than in EditorManager.Instance or a
        /// child panel.
        /// </summary>
        public string OrgPath { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// 기본 생성자
        /// </summary>
        public QueryEditorMainFrame()
        {
            try
            {
                // The assembly version is logged before anything else, so it appears even when
                // later setup fails.
                MTXTrace.WriteLog("Query Editor Info", MTXTrace.enDebugType.INFORMATION, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

                // Must come first: it creates schemaPanel, sbiQueryStatus, mainMenu and the other
                // named elements that the next lines hand to EditorManager.Instance.
                InitializeComponent();

                // Registers this frame's parts in the shared manager; other code reaches the
                // schema panel, the frame and the status bar through it, and
                // RaisedCompletedTableInfo raises its event through MainFrame.
                EditorManager.Instance.SchemaPanel = schemaPanel;
                EditorManager.Instance.MainFrame = this;
                EditorManager.Instance.QueryStatusBar = sbiQueryStatus;
                
                // QueryManagerStore receives the same manager instance, whose ProductName
                // SetLanguage later sets.
                QueryManagerStore.Instance.QueryManager = EditorManager.Instance;

                mainMenu.miEdit.InitTreeDiagram();
            }
            catch ( Exception e )
            {
                // A failure here is only logged; the control is still created, and any
                // registration after the failing step is not made.
                MTXTrace.WriteLog("QueryEditorMainFrame_Constructors", MTXTrace.enDebugType.ERROR, e.StackTrace);
            }
        }
        #endregion

        #region Event Handler
        #region Window Event
        /// <summary>
        /// 종료 이벤트
        /// </summary>
        public void QueryEditorMainFrame_Unloaded()
        {
            // Sends the current document text together with the shared DBMS identity as a
            // QueryEditorClosed event through EditorEvent; it takes no sender or event arguments
            // and runs only when called.
            QueryEventArgs args = new QueryEventArgs(QueryEventType.QueryEditorClosed, EditorManager.Instance.Editor.Document.Text,
                                                     EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName,
                                                     EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID);
            OnEditorEvent(args);
        }
       
        #endregion

        #region ToolBar Event
        #endregion
        #endregion

        #region Private Method
        /// <summary>
        /// Walks the visual tree below parent depth first and appends every descendant whose
        /// runtime type equals targetType exactly; subclasses do not match and parent itself is
        /// never added. Results accumulate in the list the caller passes in.
        /// </summary>
        private void GetChildren(UIElement parent, Type targetType, ref List<UIElement> children)
        {
            // Get the number of children for the element
            int iVisualChildrenCount = VisualTreeHelper.GetChildrenCount(parent);

            // If the element has children
            if (0 < iVisualChildrenCount)
            {
                // Loop through the children
                for (int i = 0; i < iVisualChildrenCount; i++)
                {
                    // Get the child
                    UIElement child = (UIElement)VisualTreeHelper.GetChild(parent, i);

                    // Compare the 'type' of the children icons and add the ones we are after to the children parameter
                    if (child.GetType() == targetType)
                    {
                        children.Add(child);
                    }

                    // Recursively do it again (get children to child)
                    GetChildren(child, targetType, ref children);
                }
            }
        }
        /// <summary>
        /// 스키마 창의 너비에 따라 Offset 처리
        /// </summary>
        /// <returns></returns>
        public double GetSchemaSearchWordOffsetWidth()
        {
            // Extra width for the schema search area: 50 for ENG, KOR and VIN and 0 for any other
            // LanguageCode, read from EditorManager.Instance.LangCode, which
            // OnLangCodePropertyChanged keeps in step with LangCode.
            double returnValue = 0.0;
            switch (EditorManager.Instance.LangCode)
            {
                case LanguageCode.ENG:
                case LanguageCode.KOR:
                case LanguageCode.VIN:
                    returnValue += 50;
                    break;
            }
            return returnValue;
        }
        /// <summary>
        /// 스키마 창 넓히기
        /// </summary>
        public void InitSchemaPanelWidth()
        {
            // The schemaWidth resource is read once and kept as the base, so every call applies
            // the offset to that base. For ENG, 250 becomes 300, and a second call keeps it
            // 300.
            if ( baseSchemaWidth == null ) baseSchemaWidth = ((GridLength)Resources["schemaWidth"]).Value;
            double length = baseSchemaWidth.Value + GetSchemaSearchWordOffsetWidth();
            GridViewColumnCollection gvcc = (GridViewColumnCollection)EditorManager.Instance.SchemaPanel.Resources["gvcc"];
            GridLength gridLengthResource = new GridLength(length);

            // The second column takes what remains after the first column and a 10 unit margin.
            // Example: length 320 with a first column 120 wide gives the second column 190.
            gvcc[1].Width = length - gvcc[0].Width - 10;
            // The widened value is written to the schemaWidth resource and the panel's
            // PanelLength, while later calls still start from baseSchemaWidth.
            Resources["schemaWidth"] = gridLengthResource;
            EditorManager.Instance.SchemaPanel.PanelLength = gridLengthResource;
        }

        /// <summary>
        /// 언어 코드 설정값 체크
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static bool ValidateLangCodeValue(object obj)
        {
            // Accepts every value, so assigning LangCode never fails validation.
            return true;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 언어 설정
        /// </summary>
        /// <param name="langDict"></param>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            try
            {
                // Nothing happens unless XMLFilePath is set; when it is, the langDict argument is
                // replaced by the dictionary loaded from QueryXMLLoader's directory, so callers
                // that pass null still get strings.
                if ( !string.IsNullOrEmpty(EditorManager.Instance.XMLFilePath) )
                {
                    string xmlDirectoryPath = QueryXMLLoader.GetXMLDirectoryPath();
                    langDict = QueryXMLLoader.LoadXMLForControl(xmlDirectoryPath);
                    // Each lookup uses a fixed key; a key absent from the dictionary throws, the
                    // catch logs it, and every later step of this call is skipped.
                    QueryManagerStore.Instance.QueryManager.ProductName = langDict["cEditorProductName"].ToString();
                    EditorManager.Instance.QueryExportTip = langDict["qemiQueryExportTip"].ToString();
                    EditorManager.Instance.QueryHistoryTip = langDict["qemiQueryHistoryTip"].ToString();
                    EditorManager.Instance.SizeOverQueryErrorMessage = langDict["qesizeOverQueryErrorMessage"].ToString();
                    EditorManager.Instance.DisconnectedDBStatus = langDict["ctxtDisconnectedDBStatus"].ToString();

                    // The child controls receive the same dictionary and apply it to their own
                    // texts.
                    mainMenu.SetLanguage(langDict);
                    menuToolBar.SetLanguage(langDict);
                    schemaPanel.SetLanguage(langDict);
                    playPanel.SetLanguage(langDict);
                    newTabItem.SetLanguage(langDict);

                    // Status captions are set before sbiQueryStatus is refreshed, so the status
                    // bar shows the current status in the newly loaded language.
                    StatusManager.Instance.SetCaption(langDict["ctxtWaitingStatus"], langDict["ctxtProcessingStatus"], langDict["ctxtProcResultStatus"], langDict["ctxtExportStatus"]);
                    confirmTabClosingText = langDict["qeconfirmTabClosing"];
                    sbiQueryStatus.Content = StatusManager.Instance.GetCurrentStatusText(null, null);
                    limitMaxTabCountText = langDict["qelimitMaxTabCount"].ToString();
                    windowClosingText = langDict["qewindowClosing"].ToString();
                    noneErrorMessageText = langDict["qenoneErrorMessage"].ToString();
                    tabMouseOverToolTipText = langDict["qetabMouseOverToolTip"].ToString();
                    unNameTitleText = langDict["qetxtUnnameTitle"].ToString();

                    EditorManager.Instance.TreeContextMenu.SetLanguage(langDict);
                    // A new editor context menu is built on each load; tabs added later by
                    // AddTabItem receive this instance, while tabs added earlier keep the one they
                    // were given.
                    editorContextMenu = new ContextMenuForEditor();
                    editorContextMenu.SetLanguage(langDict);

                    RefreshDBStatus();
                    // This runs on every successful language load, including the SetLanguage(null)
                    // calls from the tab-adding methods and the RepoProperty setter, so each of
                    // them recomputes the schema column width.
                    InitSchemaPanelWidth();
                }
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_SetLanguage", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(e));
            }
        }
        /// <summary>
        /// 쿼리 히스토리 DB에 내용 삽입
        /// </summary>
        /// <param name="query"></param>
        /// <param name="date"></param>
        public void InsertQueryHistory(string query, DateTime date)
        {
            // The entry is tagged with the DBMS name and server URL held in EditorManager.Instance
            // when the call is made.
            QueryHistoryManager.Instance.AddData(query, date, EditorManager.Instance.DBMSName, EditorManager.Instance.ServerURL);
        }
        /// <summary>
        /// 데이터베이스 목록 가져오기
        /// </summary>
        public void LoadDatabaseList()
        {
            // Sends a request only for ProductType QRY and only while dbList is null; the answer
            // arrives later in CompletedDatabaseListSelect, which fills dbList.
            if ( EditorManager.Instance.ProductType == ProductType.QRY && dbList == null ) DatabaseManager.Instance.SelectDBList(CompletedDatabaseListSelect);
        }
        /// <summary>
        /// 탭(쿼리 창) 추가
        /// </summary>
        public void AddTabItem()
        {
            try
            {
                // Logs the current item count, the tab limit and the tab index before checking the
                // limit.
                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItem"
                                  , MTXTrace.enDebugType.FUNCTION
                                  , string.Format("현재 탭 개수(New 탭 포함) : {0}\n최대 탭 개수 : {1}\n현재 탭 인덱스 : {2}"
                                                                                   , mainTabControl.Items.Count
                                                                                   , EditorManager.Instance.MaxTabCount
                                                                                   , EditorManager.Instance.TabIndexForLog));
                // Refuses when Count exceeds MaxTabCount. With the new-tab item last and
                // MaxTabCount 10, nine query tabs give Count 10 and the add proceeds, while ten
                // give Count 11 and the limit message is shown.
                if ( mainTabControl.Items.Count > EditorManager.Instance.MaxTabCount )
                {
                    MessageBoxShower.ShowMessageBox(limitMaxTabCountText, MessageBoxButton.OK);
                    return;
                }

                QueryEditorTabItem item = new QueryEditorTabItem();
                item.SetEditorContextMenu(editorContextMenu);
                // Unnamed tabs get the localized untitled text followed by CurrentTabIndex; for
                // example, index 3 yields that text followed by 3.
                item.headerText.Text = $"{unNameTitleText}{EditorManager.Instance.CurrentTabIndex}";
                // Runs after the header text is assigned, so it works on the final text.
                item.CheckHeaderText();

                // 콤보박스 설정값이 있으면 적용한다
                if ( mainTabControl.Items.Count != 0 && mainTabControl.SelectedItem is QueryEditorTabItem )
                {
                    // The new tab takes the DBMS name, code, OID, SID and type of the selected
                    // query tab; when the selected item is not a QueryEditorTabItem, such as the
                    // new-tab item, the new tab keeps its defaults.
                    QueryEditorTabItem selectedTabItem = mainTabControl.SelectedItem as QueryEditorTabItem;
                    item.ViewModel.DBMSName = selectedTabItem.ViewModel.DBMSName;
                    item.ViewModel.DBMSCode = selectedTabItem.ViewModel.DBMSCode;
                    item.ViewModel.DBMSOID = selectedTabItem.ViewModel.DBMSOID;
                    item.ViewModel.DBMSSID = selectedTabItem.ViewModel.DBMSSID;
                    item.ViewModel.DBType = selectedTabItem.ViewModel.DBType;
                }

                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItem", MTXTrace.enDebugType.FUNCTION, $"탭 생성 위치 : {mainTabControl.Items.Count - 1}");

                // Inserting at Count - 1 keeps the last item at the end. Example: items [Query1,
                // new-tab] give Count 2, so the new tab goes to index 1 and the result is [Query1,
                // Query2, new-tab].
                mainTabControl.Items.Insert(mainTabControl.Items.Count - 1, item);
                mainTabControl.SelectedItem = item;

                menuToolBar.RefreshToolBarStatus();

                // The template part named scroll is looked up so the header strip scrolls to its
                // right end, where the new tab sits; a template without that part is skipped.
                object scrollObj = mainTabControl.Template.FindName("scroll", mainTabControl);
                if ( scrollObj != null ) (scrollObj as ScrollViewer).ScrollToRightEnd();
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItem", MTXTrace.enDebugType.ERROR, e.StackTrace);
            }
        }
        /// <summary>
        /// 탭(쿼리 창) 헤더 이름과 함께 추가
        /// </summary>
        public void AddTabItem(string tabHeaderText)
        {
            try
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItem"
                                  , MTXTrace.enDebugType.FUNCTION
                                  , string.Format("현재 탭 개수(New 탭 포함) : {0}\n최대 탭 개수 : {1}\n현재 탭 인덱스 : {2}"
                                                                                   , mainTabControl.Items.Count
                                                                                   , EditorManager.Instance.MaxTabCount
                                                                                   , EditorManager.Instance.TabIndexForLog));
                // Same limit and message as the parameterless overload.
                if ( mainTabControl.Items.Count > EditorManager.Instance.MaxTabCount )
                {
                    MessageBoxShower.ShowMessageBox(limitMaxTabCountText, MessageBoxButton.OK);
                    return;
                }

                QueryEditorTabItem item = new QueryEditorTabItem();
                item.SetEditorContextMenu(editorContextMenu);
                // A null or empty header falls back to the untitled text with CurrentTabIndex;
                // otherwise the given text is used as it is.
                if ( string.IsNullOrEmpty(tabHeaderText) ) item.headerText.Text = $"{unNameTitleText}{EditorManager.Instance.CurrentTabIndex}";
                else item.headerText.Text = tabHeaderText;
                item.CheckHeaderText();

                // 콤보박스 설정값이 있으면 적용한다
                if ( mainTabControl.Items.Count != 0 && mainTabControl.SelectedItem is QueryEditorTabItem )
                {
                    QueryEditorTabItem selectedTabItem = mainTabControl.SelectedItem as QueryEditorTabItem;
                    item.ViewModel.DBMSName = selectedTabItem.ViewModel.DBMSName;
                    item.ViewModel.DBMSCode = selectedTabItem.ViewModel.DBMSCode;
                    item.ViewModel.DBMSOID = selectedTabItem.ViewModel.DBMSOID;
                    item.ViewModel.DBMSSID = selectedTabItem.ViewModel.DBMSSID;
                    item.ViewModel.DBType = selectedTabItem.ViewModel.DBType;
                }

                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItem", MTXTrace.enDebugType.FUNCTION, $"탭 생성 위치 : {mainTabControl.Items.Count - 1}");

                mainTabControl.Items.Insert(mainTabControl.Items.Count - 1, item);
                mainTabControl.SelectedItem = item;

                menuToolBar.RefreshToolBarStatus();

                object scrollObj = mainTabControl.Template.FindName("scroll", mainTabControl);
                if ( scrollObj != null ) (scrollObj as ScrollViewer).ScrollToRightEnd();
            }
            catch ( Exception e )
            {
                // Logged under its own name so failures of the two overloads can be told apart in
                // the log.
                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItem2", MTXTrace.enDebugType.ERROR, e.StackTrace);
            }

        }
        /// <summary>
        /// 탭(쿼리 창) 편집하려고 추가
        /// </summary>
        public void AddTabItemForEdit(string tabHeaderText, string dbmsName, enDBType dbType, string dbmsOID, string dbmsSID, string dbmsCode)
        {
            try
            {
                if ( mainTabControl.Items.Count > EditorManager.Instance.MaxTabCount )
                {
                    MessageBoxShower.ShowMessageBox(limitMaxTabCountText, MessageBoxButton.OK);
                    return;
                }

                QueryEditorTabItem item = new QueryEditorTabItem();


                if ( string.IsNullOrEmpty(tabHeaderText) ) item.headerText.Text = $"{unNameTitleText}{EditorManager.Instance.CurrentTabIndex}";
                else item.headerText.Text = tabHeaderText;
                item.CheckHeaderText();

                // Inserted before the last item and selected before the shared DBMS fields are
                // written, so those writes happen with the new tab selected.
                mainTabControl.Items.Insert(mainTabControl.Items.Count - 1, item);
                mainTabControl.SelectedItem = item;

                // The DBMS identity comes from the arguments rather than from the previously
                // selected tab and goes into EditorManager.Instance instead of the tab's view
                // model.
                EditorManager.Instance.DBMSName = dbmsName;
                EditorManager.Instance.DBType = dbType;
                EditorManager.Instance.DBMSOID = dbmsOID;
                EditorManager.Instance.DBMSSID = dbmsSID;
                EditorManager.Instance.DBMSCODE = dbmsCode;
                // Rebinds the schema panel with the new identity, then reloads the language
                // strings, which also reapplies the schema width, before refreshing the toolbar.
                EditorManager.Instance.SchemaPanel.BindSchemaPanel();
                // MainFrame is normally this frame, since the constructor registers it.
                EditorManager.Instance.MainFrame.SetLanguage(null);
                menuToolBar.RefreshToolBarStatus();
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItemForEdit", MTXTrace.enDebugType.ERROR, e.StackTrace);
            }
        }
        /// <summary>
        /// 탭(쿼리 창) 편집하려고 추가
        /// </summary>
        public void AddTabItemForBDS(string dataSourceXML)
        {
            // The data source XML is parsed into the shared state before the plain tab is added;
            // nothing here catches a parse exception, so it reaches the caller and no tab is
            // added.
            XmlParser.ParseDataSourceXML(dataSourceXML);
            AddTabItem();
        }
        /// <summary>
        /// IStudio에서 넘어온 쿼리 정보로 쿼리 창 추가
        /// </summary>
        /// <param name="dataSourceCode"></param>
        /// <param name="tabHeaderText"></param>
        /// <param name="dbType"></param>
        /// <param name="dbmsOID"></param>
        /// <param name="dbmsSID"></param>
        /// <param name="dbmsCode"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public QueryEditorTabItemModel AddTabItemForiStudio(string dataSourceCode, string tabHeaderText, enDBType dbType, string dbmsOID, string dbmsSID, string dbmsCode, string query)
        {
            // Declared outside the try so the catch and the final return can see whether a tab was
            // created and inserted.
            QueryEditorTabItem newTabItem = null;
            try
            {
                // Returns null without adding a tab when the limit is reached.
                if ( mainTabControl.Items.Count > EditorManager.Instance.MaxTabCount )
                {
                    MessageBoxShower.ShowMessageBox(limitMaxTabCountText, MessageBoxButton.OK);
                    return null;
                }

                newTabItem = new QueryEditorTabItem();
                if ( string.IsNullOrEmpty(tabHeaderText) ) newTabItem.headerText.Text =$"{unNameTitleText}{EditorManager.Instance.CurrentTabIndex}";
                else
                {
                    newTabItem.headerText.Text = tabHeaderText;
                    int index = EditorManager.Instance.CurrentTabIndex;
                }
                newTabItem.CheckHeaderText();

                // dbList must already hold dbmsCode. A null map or a missing key throws here, the
                // exception is logged, the tab is not inserted and null is returned.
                newTabItem.ViewModel.DBMSName = dbList[dbmsCode];
                mainTabControl.Items.Insert(mainTabControl.Items.Count - 1, newTabItem);
                mainTabControl.SelectedItem = newTabItem;

                // DataSourceCode goes on the tab's view model, which is what SelectTabItem(string)
                // matches against.
                newTabItem.ViewModel.DataSourceCode = dataSourceCode;
                EditorManager.Instance.DBType = dbType;
                EditorManager.Instance.DBMSOID = dbmsOID;
                EditorManager.Instance.DBMSSID = dbmsSID;
                EditorManager.Instance.DBMSCODE = dbmsCode;
                // The query is stored both in the editor document and in the tab's model.
                EditorManager.Instance.Editor.Document.Text = query;
                ((QueryEditorTabItemModel)(newTabItem.ViewModel.Model)).Query = query;

                EditorManager.Instance.SchemaPanel.BindSchemaPanel();
                EditorManager.Instance.MainFrame.SetLanguage(null);
                menuToolBar.RefreshToolBarStatus();
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItemForiStudio", MTXTrace.enDebugType.ERROR, e.StackTrace);
                // A failure before the insert returns null; a failure after it falls through and
                // returns the model of the tab that is already shown.
                if ( !mainTabControl.Items.Contains(newTabItem) ) return null;
            }

            return newTabItem.ViewModel.Model as QueryEditorTabItemModel;
        }
        /// <summary>
        /// IStudio에서 넘어온 쿼리 정보와 키를 이용해 탭을 추가한다.
        /// </summary>
        /// <param name="model">추가할 탭의 모델</param>
        public QueryEditorTabItemModel AddTabItemForiStudio(QueryEditorTabItemModel model)
        {
            QueryEditorTabItem newTabItem = null;
            try
            {
                if ( mainTabControl.Items.Count > EditorManager.Instance.MaxTabCount )
                {
                    MessageBoxShower.ShowMessageBox(limitMaxTabCountText, MessageBoxButton.OK);
                    return null;
                }

                newTabItem = new QueryEditorTabItem();
                // Taken before any field is set, so the copies below go into the same model object
                // that is returned.
                QueryEditorTabItemModel newPageViewModel = (newTabItem.ViewModel.Model as QueryEditorTabItemModel);

                //탭 헤더 텍스트 추가
                if ( string.IsNullOrEmpty(model.MenuHeaderText) ) newTabItem.headerText.Text = $"{unNameTitleText}{EditorManager.Instance.CurrentTabIndex}";
                else
                {
                    newTabItem.headerText.Text = model.MenuHeaderText;
                    int index = EditorManager.Instance.CurrentTabIndex;
                }
                newTabItem.CheckHeaderText();

                // An unknown DBMS code or an unloaded dbList is tolerated here: the tab keeps its
                // default DBMS fields.
                if ( dbList != null && dbList.ContainsKey(model.DBMSCode) )
                {
                    newTabItem.ViewModel.DBMSName = dbList[model.DBMSCode];
                    newTabItem.ViewModel.DBMSCode = model.DBMSCode;
                    newTabItem.ViewModel.DBMSOID = model.DBMSOID;
                    newTabItem.ViewModel.DBMSSID = model.DBMSSID;
                }

                mainTabControl.Items.Insert(mainTabControl.Items.Count - 1, newTabItem);
                mainTabControl.SelectedItem = newTabItem;

                EditorManager.Instance.DBType = model.DBType;
                // Only DBType is written to EditorManager.Instance here; the other identity fields
                // go to the tab view model above, and only when dbList knows the code.
                EditorManager.Instance.Editor.Document.Text = model.Query;

                newPageViewModel.DataSourceCode = model.DataSourceCode;
                newPageViewModel.Query = model.Query;
                // VarList and ColList are assigned, not copied, so the new tab shares those
                // collections with the caller's model.
                newPageViewModel.VarList = model.VarList;
                newPageViewModel.ColList = model.ColList;

                EditorManager.Instance.SchemaPanel.BindSchemaPanel();
                EditorManager.Instance.MainFrame.SetLanguage(null);
                menuToolBar.RefreshToolBarStatus();
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItemForiStudio2", MTXTrace.enDebugType.ERROR, e.StackTrace);
            }

            // Returns the new tab's model; an exception after newTabItem was created still ends
            // here, so a model can come back even when its tab was not inserted.
            return newTabItem.ViewModel.Model as QueryEditorTabItemModel;
        }
        /// <summary>
        /// 탭(쿼리 창) 삭제
        /// </summary>
        public void RemoveTabItem(QueryEditorTabItem tabItem)
        {
            try
            {
                // 삭제될 창이 현재 선택된 창이면 다른 창을 선택해줌
                if ( mainTabControl.SelectedItem == tabItem )
                {
                    // When the tab to remove is selected, another one is selected first: index 1
                    // if it sits at index 0, otherwise index 0. Example: removing the selected tab
                    // at index 2 selects index 0 before the removal.
                    if ( mainTabControl.SelectedIndex == 0 ) mainTabControl.SelectedIndex = 1;
                    else mainTabControl.SelectedIndex = 0;
                }
                mainTabControl.Items.Remove(tabItem);
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_RemoveTabItem", MTXTrace.enDebugType.ERROR, e.StackTrace);
            }
        }
        /// <summary>
        /// 쿼리 오류를 검사하여 에디터창에 해 당 하는 오류 위치를 표시.
        /// </summary>
        /// <param name="tagData">QuerySelectTagData</param>
        public void CheckErrorAreaInEditor(QuerySelectTagData tagData)
        {
            try
            {
                // A new DataSourceMAF is made for each check, and the completion handler is
                // attached before Open, so the result comes back to
                // CompletedSQLSyntaxCheckExecute.
                DataSourceBase dataSource = new DataSourceMAF();
                string trimSelectedText = null;

                dataSource.ExecuteCompleted += CompletedSQLSyntaxCheckExecute;
                dataSource.UserCode = UserCode;
                dataSource.Open(EditorManager.Instance.RepoProperty.SQLSyntaxCheckURL);

                // Parameters from tagData.Tag are bound into the query text first, so the syntax
                // check runs on the bound text.
                tagData.SyntaxCheckQuery = SQLParser.GetParameterBindedSQLForSyntaxCheck(tagData.Query, tagData.Tag as ObservableCollection<Variable>);
                // Only the trimmed text is sent. The next statement counts the line feeds among
                // the trimmed characters, so "\r\n\r\nSELECT" strips 4 characters and
                // gives OffsetRow 2.
                trimSelectedText = tagData.SyntaxCheckQuery.TrimStart();

                //tag.Offset.Row 에 앞에 SQL이 몇 줄 포함되고 있는지 알려준다.
                tagData.OffsetRow = tagData.SyntaxCheckQuery.Substring(0, tagData.SyntaxCheckQuery.Length - trimSelectedText.Length).Split('\n').Length - 1;
                // tagData travels with the request and returns as args.Tag, carrying OffsetRow and
                // the tab to mark; the DBMS code comes from that tab's view model, not from
                // EditorManager.Instance.
                dataSource.SQLSyntaxCheck(EditorManager.Instance.RepoProperty.SQLSyntaxCheckURL, (tagData.ViewModel as QueryEditorTabItemViewModel).DBMSCode, trimSelectedText, tagData);
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_CheckErrorAreaInEditor", MTXTrace.enDebugType.ERROR, e.StackTrace);
            }
        }
        /// <summary>
        /// Returns the index of the last line that contains the selection's first offset, or of an
        /// empty line that starts exactly there; 0 when no line matches. Every line is tested and a
        /// later match replaces an earlier one.
        /// </summary>
        private int GetStartLineIndex(SyntaxEditor editor)
        {
            int lineIndex = 0;
            foreach ( ActiproSoftware.SyntaxEditor.DocumentLine eachLine in editor.Document.Lines )
            {
                if ( eachLine.StartOffset == editor.SelectedView.Selection.TextRange.FirstOffset && eachLine.Length == 0 ||
                    eachLine.Contains(editor.SelectedView.Selection.TextRange.FirstOffset) )
                    lineIndex = eachLine.Index;
            }

            return lineIndex;
        }
        /// <summary>
        /// DB 연결 창 열기
        /// </summary>
        public void DBConnect()
        {
            try
            {
                // When the tab control holds exactly one item, a query tab is added first; a
                // failure there is logged and the connect call below still runs.
                if ( mainTabControl.Items.Count == 1 ) AddTabItem();
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_AddTabItem", MTXTrace.enDebugType.ERROR, e.StackTrace);
            }
            mainMenu.miFile.DBConnect();
        }
        /// <summary>
        /// 관계형 다이어그램
        /// </summary>
        public void TreeDiagram()
        {
            // Delegates to the edit menu's TreeDiagram.
            mainMenu.miEdit.TreeDiagram();
        }
        /// <summary>
        /// 탭 초기화
        /// </summary>
        public void ClearTabItem()
        {
            try
            {
                // Removes every item, the new-tab item included; an IndexOutOfRangeException is
                // ignored without logging and any other exception is logged.
                if ( mainTabControl.Items.Count != 0 )
                {
                    mainTabControl.Items.Clear();
                }
            }
            catch ( IndexOutOfRangeException ) {}
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_ClearTabItem", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(e));
            }
            finally
            {
                // 탭 인덱스 초기화
                EditorManager.Instance.CurrentTabIndex = 0;
                // Always runs: the untitled counter returns to 0 and newTabItem is added back as
                // the only and therefore last item, which the insertion at Count - 1 in the add
                // methods relies on.
                mainTabControl.Items.Add(newTabItem);
            }
        }

        /// <summary>
        /// 쿼리 저장
        /// </summary>
        public void SaveEditor()
        {
            mainMenu.miFile.SaveEditor();
        }

        /// <summary>
        /// 쿼리 실행
        /// </summary>
        public void ListplayEditor(bool bShowMessgeBox = true)
        {
            // bShowMessgeBox defaults to true and is passed through to the query menu unchanged.
            mainMenu.miQuery.ListplayEditor(bShowMessgeBox);
        }
        public void Close()
        {
            // Connections are closed first, for every query tab whose view model has one, and only
            // then does Dispose release each tab's WinForms host.
            foreach ( TabItem item in mainTabControl.Items )
            {
                if ( item is QueryEditorTabItem && (item as QueryEditorTabItem).ViewModel.Connection != null ) (item as QueryEditorTabItem).CloseConnection();
            }
            Dispose();
        }

        public void RaisedCompletedTableInfo(QueryEventType type, string xml)
        {
            // Wraps the given type and xml with the current shared DBMS identity and raises
            // EditorEvent through EditorManager.Instance.MainFrame, which the constructor sets to
            // this frame.
            QueryEventArgs args = new QueryEventArgs(type, xml, EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID);
            EditorManager.Instance.MainFrame.OnEditorEvent(args);
        }

        /// <summary>
        /// 작업 아이템 선택
        /// </summary>
        /// <param name="index"></param>
        public void SelectTabItem(int index)
        {
            // The index goes straight to the tab control; -1 clears the selection.
            mainTabControl.SelectedIndex = index;
        }
        /// <summary>
        /// 작업 아이템 선택
        /// </summary>
        public void SelectTabItem(string dataSourceCode)
        {
            // Every tab whose DataSourceCode matches is selected in turn, so with duplicates the
            // last one stays selected; no match leaves the selection as it was.
            foreach ( TabItem item in mainTabControl.Items )
            {
                if ( item is QueryEditorTabItem && (item as QueryEditorTabItem).ViewModel.DataSourceCode == dataSourceCode )
                {
                    mainTabControl.SelectedItem = item;
                }
            }
        }
        /// <summary>
        /// 단축키 바인딩
        /// </summary>
        public void BindingKeyGesture(Window window)
        {
            mainMenu.BindingKeyGesture(window);
        }
        /// <summary>
        /// 쿼리 입력
        /// </summary>
        /// <param name="query"></param>
        /// <param name="isReplace"></param>
        public void InsertText(string query, bool isReplace)
        {
            // isReplace true replaces the whole document; false appends query with no separator,
            // so "SELECT 1" followed by "FROM t" gives "SELECT 1FROM t".
            if ( isReplace ) EditorManager.Instance.Editor.Document.Text = query;
            else EditorManager.Instance.Editor.Document.Text = EditorManager.Instance.Editor.Document.Text + query;
        }

        /// <summary>
        /// 쿼리 에디터 포커스
        /// </summary>
        public void FocusEditor()
        {
            // Queued with BeginInvoke, so focus is set only after the dispatcher handles work
            // already queued, and Editor is checked for null at that later moment.
            Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
            {
                if ( EditorManager.Instance.Editor != null ) EditorManager.Instance.Editor.Focus();
            });
        }

        /// <summary>
        /// DB 접속 상태 갱신
        /// </summary>
        public void RefreshDBStatus()
        {
            // The DB status text is produced by EditorManager.Instance.GetDBStatus from the shared
            // state.
            sbiDBStatus.Content = EditorManager.Instance.GetDBStatus();
        }

        /// <summary>
        /// 윈도우 닫기 메세지 박스 팝업
        /// </summary>
        /// <returns></returns>
        public MessageBoxResult ShowWindowCloseMessageBox()
        {
            // Returns the OK or Cancel result of a box that shows windowClosingText; the caller
            // decides what to do with it.
            return MessageBoxShower.ShowMessageBox(windowClosingText, MessageBoxButton.OKCancel);
        }
        #endregion

        #region Override FrameworkElement
        #endregion

        #region Dependency Property Callback
        /// <summary>
        /// 언어 코드 프로퍼티 콜백 함수
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        private static void OnLangCodePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The new code is copied into EditorManager.Instance before SetLanguage, so the
            // language load and InitSchemaPanelWidth read the new value; WPF runs this only on
            // changes, not for the ENG default.
            EditorManager.Instance.LangCode = (obj as QueryEditorMainFrame).LangCode;
            (obj as QueryEditorMainFrame).SetLanguage(null);
        }

        /// <summary>
        /// AddIn 프로퍼티 콜백 함수
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        private static void OnIsAddInPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Called on every change of IsAddIn; SetAddIn takes no argument, so the new value is
            // not passed along.
            EditorManager.Instance.SetAddIn();
        }
        #endregion

        #region On Event Method
        /// <summary>
        /// 쿼리 에디터 단독 상용 이벤트
        /// </summary>
        /// <param name="args"></param>
        public void OnEditorEvent(QueryEventArgs args)
        {
            try
            {
                // Raises EditorEvent only when there are subscribers; an exception from a
                // subscriber is logged and does not reach the caller.
                if ( EditorEvent != null ) EditorEvent(this, args);
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_OnEditorEvent", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(e));
            }
        }
        /// <summary>
        /// 쿼리 에디터 iStudio 데이터 소스 편집창 이벤트
        /// </summary>
        /// <param name="args"></param>
        public void OnEditorEventForiStudio(QueryEventArgs args)
        {
            try
            {
                // Same pattern for EditorEventForiStudio, which tab selection under iSTUDIO and
                // the database list callback both use.
                if ( EditorEventForiStudio != null ) EditorEventForiStudio(this, args);
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_OnEditorEventForiStudio", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(e));
            }
        }
        /// <summary>
        /// 쿼리 실행 이벤트
        /// </summary>
        /// <param name="args"></param>
        public void OnQueryExecutedEvent(QueryExecutedEventArgs args)
        {
            try
            {
                // Same pattern for QueryExecutedEvent; args are passed through unchanged.
                if ( QueryExecutedEvent != null ) QueryExecutedEvent(this, args);
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_OnQueryExecutedEvent", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(e));
            }
        }
        /// <summary>
        /// 에디터 컨텍스트 메뉴 이벤트
        /// </summary>
        /// <param name="args"></param>
        public void OnEditorContextMenuOpenedEvent(EventArgs args)
        {
            try
            {
                // Same pattern for EditorContextMenuOpenedEvent with plain EventArgs.
                if ( EditorContextMenuOpenedEvent != null ) EditorContextMenuOpenedEvent(this, args);
            }
            catch ( Exception e )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_OnEditorContextMenuOpenedEvent", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(e));
            }
        }
        #endregion 

        #region Event Callback Method
        /// <summary>
        /// 메인 탭 컨트롤 Selected 설정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangedMainTabControlSelection(Object sender, SelectionChangedEventArgs e)
        {
            // Applies only when the newly added item is a query tab and the manager is enabled:
            // its header goes back to white, clearing the light gray mark a syntax check may have
            // left, and under iSTUDIO a TabItemSelected event carries the tab's DBMSName along
            // with the shared identity.
            if ( e.AddedItems[0] is QueryEditorTabItem && EditorManager.Instance.IsEnabled )
            {
                (EditorManager.Instance.MainTabControl.SelectedItem as QueryEditorTabItem).ChangeHeaderColor(Colors.White);
                if ( EditorManager.Instance.ProductType == ProductType.iSTUDIO )
                {
                    QueryEventArgs args = new QueryEventArgs(QueryEventType.TabItemSelected, (e.AddedItems[0] as QueryEditorTabItem).ViewModel.DBMSName, EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID, EditorManager.Instance.DataSourceCode);
                    OnEditorEventForiStudio(args);
                }
            }

            // These refreshes run on every selection change, including a change to a non-query
            // item.
            EditorManager.Instance.SchemaPanel.BindSchemaPanel();
            menuToolBar.RefreshToolBarStatus();
            mainMenu.miEdit.RefreshToolBarStatusForUnRedo(null, null);
            RefreshDBStatus();
        }

        /// <summary>
        /// SQL Syntax Check 실행 후 Syntax Checking 실행 후 편집창에 체크 표시 와 오류 메시지출력
        /// </summary>
        /// <param name="sender">IXRIRIA.ZENRELIO.DataSource</param>
        /// <param name="args">DataExecuteCompletedEventArgs</param>
        public void CompletedSQLSyntaxCheckExecute(object sender, RequestArgs args)
        {
            // A failed request only shows the server's error message; a successful one posts the
            // highlighting work. Both branches use BeginInvoke, so the UI work runs on the
            // dispatcher thread whichever thread delivers the callback.
            if ( args.Status.Code != enErrorCode.NO_ERROR )
            {
                Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                {
                    MessageBoxShower.ShowMessageBox(args.Status.ErrorMessage, MessageBoxButton.OK);
                });
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                {
                    try
                    {
                        // Only SQLSYNTAXCHECK results are handled; tagData is the object sent by
                        // CheckErrorAreaInEditor, and the editor is taken from the tab stored in
                        // it rather than from the tab selected now.
                        if ( args.RequestType == enRequestType.SQLSYNTAXCHECK )
                        {
                            QuerySelectTagData tagData = args.Tag as QuerySelectTagData;
                            SyntaxEditor textEditor = ((tagData.SelectedItem as QueryEditorTabItem).winFormsHost.Child as SyntaxEditor);

                            QueryEditorTabItem queryEditorTab = tagData.SelectedItem as QueryEditorTabItem;

                            string msg = string.Empty;

                            MTXTrace.WriteLog("Syntax Check Arguments", MTXTrace.enDebugType.FUNCTION, $"오류 위치 - 행 : {args.SyntaxError.Row}, 열 : {args.SyntaxError.Column}");

                            string areaText = textEditor.Document.Text;
                            int areaLineLength = areaText.Split(new char[] { '\n' }).Length;

                            if ( areaLineLength == 0 )
                            {
                                //검사할 쿼리가 없다는 의미임으로 전체 선택을 시킨다
                                textEditor.SelectedView.Selection.SelectAll();
                                args.SyntaxError.Row = 0;
                                args.SyntaxError.Column = 0;
                            }
                            else if ( areaLineLength == 1 )
                            {
                                //검사할 쿼리가 {[]} 밖에 없는 의미임으로 해당 라인 전체를 선택한다.
                                textEditor.SelectedView.Selection.TextRange = textEditor.Document.Lines[0].TextRange;
                                // For a single-line document the row is forced to 1 while the
                                // reported column is kept.
                                args.SyntaxError.Row = 1;
                            }
                            else
                            {
                                // For multi-line text the reported row is 1-based within the
                                // trimmed text sent to the server, so the line index is OffsetRow
                                // + Row - 1. Example: OffsetRow 2 and Row 3 select index 4, the
                                // fifth line of the document.
                                textEditor.SelectedView.Selection.TextRange = textEditor.Document.Lines[tagData.OffsetRow + args.SyntaxError.Row - 1].TextRange;
                            }


                            // The message combines the server's error text, the row and column as
                            // adjusted above, and the text of the selected line.
                            string strRow_Col = $"Row : {args.SyntaxError.Row}, Column : {args.SyntaxError.Column}";
                            string selectedText = textEditor.SelectedView.SelectedText;
                            msg = $"{args.SyntaxError.ErrorMessage}\n{strRow_Col}\n{selectedText}";

                            // When the check finishes for a tab that is no longer selected, its
                            // header turns light gray; selecting it later resets it to white.
                            if ( EditorManager.Instance.MainTabControl.SelectedItem != queryEditorTab )
                                queryEditorTab.ChangeHeaderColor(Colors.LightGray);

                            MessageBoxShower.ShowMessageBox(msg, MessageBoxButton.OK);
                        }
                    }
                    catch ( Exception e )
                    {
                        MTXTrace.WriteLog("QueryEditorMainFrame_CompletedSQLSyntaxCheckExecute", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(e));
                    }
                });
            }
        }

        /// <summary>
        /// 데이터베이스 목록 가져온 후 호출
        /// </summary>
        /// <param name="sender">IXRIRIA.ZENRELIO.DataSource</param>
        /// <param name="args">DataExecuteCompletedEventArgs</param>
        public void CompletedDatabaseListSelect(object sender, RequestArgs args)
        {
            // Only a successful request is handled; on failure dbList stays as it was, so
            // LoadDatabaseList can request again while it is null.
            if ( args.Status.Code == enErrorCode.NO_ERROR )
            {
                Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                {
                    try
                    {
                        System.Data.DataTable resultTable = args.DataTable;
                        // dbList is replaced before the loop, so a duplicate DBMS code makes Add
                        // throw and leaves only the rows read so far; the error is logged and no
                        // QueryDbListResult event is raised.
                        dbList = new Dictionary<string, string>();

                        foreach ( System.Data.DataRow row in resultTable.Rows )
                        {
                            // The key is the DBMS code column and the value the first of
                            // DB_CONNECTION_COLUMN_NAMES, the value AddTabItemForiStudio later
                            // puts in the tab's DBMSName.
                            dbList.Add(row[DatabaseManager.DBMS_CODE_COLUMN_NAME].ToString(), row[DatabaseManager.DB_CONNECTION_COLUMN_NAMES[0]].ToString());
                        }

                        QueryEventArgs queryArgs = new QueryEventArgs(QueryEventType.QueryDbListResult, null,
                                                         EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName,
                                                         EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID, EditorManager.Instance.DataSourceCode);
                        // EditorEventForiStudio subscribers learn the list is ready; the query
                        // text of the event is null.
                        OnEditorEventForiStudio(queryArgs);
                    }
                    catch ( Exception e )
                    {
                        MTXTrace.WriteLog("QueryEditorMainFrame_CompletedDatabaseListSelect", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(e));
                    }
                    finally
                    {
                        // The DatabaseManager connection is closed whether filling the map
                        // succeeded or not.
                        DatabaseManager.Instance.CloseConnection();
                    }
                });
            }
        }
        #endregion

        #region Key Event
        #region Key Down Event
        /// <summary>
        /// 키 이벤트 다운
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyDownQueryEditorMainFrame(object sender, KeyEventArgs e)
        {
            try
            {
                // Ctrl+Shift is tested first, so any Ctrl+Shift combination other than U does
                // nothing; the second branch looks only at the Control bit, so Ctrl+Alt+N still
                // calls NewEditor.
                if ( ( Keyboard.Modifiers & ( ModifierKeys.Control | ModifierKeys.Shift ) ) == ( ModifierKeys.Control | ModifierKeys.Shift ) )
                {
                    //대소문자 치환
                    if ( e.Key == Key.U ) mainMenu.miEdit.BigEditor();
                }
                else if ( ( Keyboard.Modifiers & ModifierKeys.Control ) == ModifierKeys.Control )
                {
                    switch ( e.Key )
                    {
                        // With Ctrl: N NewEditor, F SearchEditor, Z UndoEditor, Y RedoEditor, X
                        // CutEditor, C CopyEditor, P PasteEditor, U SmallEditor, F3 NextFindEditor
                        // and S ListplayEditor.
                        case Key.N:
                            mainMenu.miFile.NewEditor();
                            break;
                        case Key.F:
                            mainMenu.miEdit.SearchEditor();
                            break;
                        case Key.Z:
                            mainMenu.miEdit.UndoEditor();
                            break;
                        case Key.Y:
                            mainMenu.miEdit.RedoEditor();
                            break;
                        case Key.X:
                            mainMenu.miEdit.CutEditor();
                            break;
                        case Key.C:
                            mainMenu.miEdit.CopyEditor();
                            break;
                        case Key.P:
                            mainMenu.miEdit.PasteEditor();
                            break;
                        case Key.U:
                            mainMenu.miEdit.SmallEditor();
                            break;
                        case Key.F3:
                            mainMenu.miEdit.NextFindEditor();
                            break;
                        case Key.S:
                            mainMenu.miQuery.ListplayEditor();
                            break;
                    }
                }
                else
                {
                    // Without Ctrl, including Shift or Alt alone: F4 AttributeDetailViewEditor, F5
                    // DataPrevEditor, Delete DeleteEditor and F3 NextFindEditor, so F3 acts the
                    // same with or without Ctrl.
                    switch ( e.Key )
                    {
                        case Key.F4:
                            mainMenu.miQuery.AttributeDetailViewEditor();
                            break;
                        case Key.F5:
                            mainMenu.miQuery.DataPrevEditor();
                            break;
                        case Key.Delete:
                            mainMenu.miEdit.DeleteEditor();
                            break;
                        case Key.F3:
                            mainMenu.miEdit.NextFindEditor();
                            break;
                    }
                }
            }
            catch ( Exception ex )
            {
                MTXTrace.WriteLog("QueryEditorMainFrame_KeyDownQueryEditorMainFrame", MTXTrace.enDebugType.ERROR, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion
        #endregion Key Event

        #region Dispose Method
        /// <summary>
        /// Disposes the WinForms host of every query tab but leaves the items in the tab control
        /// and closes no connections; Close does that before calling this.
        /// </summary>
        public void Dispose()
        {
            foreach ( TabItem item in mainTabControl.Items )
            {
                if ( item is QueryEditorTabItem ) (item as QueryEditorTabItem).winFormsHost.Dispose();
            }
        }
        #endregion
    }
}
