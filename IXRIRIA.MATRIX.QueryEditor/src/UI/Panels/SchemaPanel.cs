/*
 * Shows the schemas of the selected dataset as a lazily loaded tree and turns actions on that tree
 * into editor text, dialogs and document requests. LoadSchemaList fills the schema list, either
 * from the per-DBMS cache in ViewModel.SchemaModels or by a remote query. SchemaSelectionChanged
 * then puts that schema's root object into ViewModel.CurrentSchemaObjects. A node whose only child
 * is a NONE-type placeholder is not loaded yet, and expanding it calls LoadSchemaObject to query
 * its children. Every query goes through a DataSourceBase and is answered in an ExecuteCompleted
 * handler. Actions that need a table's columns first load them and then continue through the
 * single LoadSchemaObjectCompleted event, which each caller clears and resubscribes.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using IXRIRIA.MATRIX.QueryEditor.Common;
using IXRIRIA.MATRIX.QueryEditor.Helper.Manager;
using IXRIRIA.MATRIX.QueryEditor.UI.Forms;
using IXRIRIA.MATRIX.QueryEditor.ViewModels;
using IXRIRIA.MATRIX.QueryEditor.ViewModels.Model;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using IXRIRIA.ZENRELIO.Core.Util;

using QueryBuilderControl;
using IXRIRIA.MATRIX.QueryEditor.Helper;
using IXRIRIA.MATRIX.QueryEditor.Helper.QueryEvent;
using System.Threading;
using System;

namespace IXRIRIA.MATRIX.QueryEditor.UI.Panels
{
    /// <summary>
    /// SchemaPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SchemaPanel : UserControl
    {
        /// <summary>
        /// Used as a set of DBMS codes (key and value are the same code) whose schema list has
        /// already been requested remotely. LoadSchemaList adds a code before sending its query and
        /// returns early on a repeat, so each code is queried at most once for this panel instance.
        /// Created on first use.
        /// </summary>
        private Dictionary<string, string> mReadSchemaList;

        /// <summary>
        /// Taken from DataContext when the control loads; almost every method reads it without a
        /// null check, so these handlers rely on SchemaPanel_Loaded having run first.
        /// </summary>
        private QueryEditorMainFrameViewModel _viewModel = null;

        public QueryEditorMainFrameViewModel ViewModel { get => _viewModel; set => _viewModel = value; }
        public delegate void LoadSchemaObjectCompletedEvent();
        /// <summary>
        /// Raised at the end of a successful LoadSchemaObject callback, and only when that call
        /// passed bEventExcute true. An error, an empty result or a skipped query returns before it
        /// is raised. Callers set it to null and subscribe one continuation just before loading, so
        /// only the most recent continuation runs.
        /// </summary>
        public event LoadSchemaObjectCompletedEvent LoadSchemaObjectCompleted;

        public SchemaPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 사용자 컨트롤 로드 이벤트
        /// </summary>
        private void SchemaPanel_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // ViewModel must be assigned first, because SetContextMenu reads its menu headers
                // from it and the key command is registered on it.
                ViewModel = this.DataContext as QueryEditorMainFrameViewModel;

                // The item container style is fetched by name so the context menu can be injected
                // into it as a setter, which gives every tree item that uses this style the same
                // menu.
                var style = this.FindName("TreeViewItemContainerStyle") as Style;
                SetContextMenu(style);

                // Routes panel key commands (the F4 string or a ColumnSearchInfo from
                // auto-complete) to OnKeyCommand; CanCommand never disables them.
                ViewModel.SchemaPanelKeyCommand = new Helper.DelegateCommand(OnKeyCommand, CanCommand);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("SchemaPanel::SchemaPanel_Loaded::{0}", ex.ToString()));
            }
        }
        
        // 스키마 패널 리사이징시 Tree view 컨트롤의 Column 폭 및 Entext File 검색 패널의 너비를 설정합니다.
        private void SchemaPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Stays 0 when ViewModel is null, which skips the column recomputation below.
            double panelWidth = 0;

            try
            {
                // 처음 로드시 스키마 패널의 Size Change가 발생되나 값이 0.0을 지정 되어 있어 리턴한 후 다시 값이 설정됨
                // 여기서 0을 저장해버릴 경우 ViewModel.SchemaPanelWidth를 0으로 계산하여 텍스트 검색 패널이 정상 적으로
                // 보이지 않는 문제가 발생됨.
                if(!((this.Parent as Grid).ColumnDefinitions[4].Width.Value == 0.0))
                    ViewModel.SchemaPanelWidth = (this.Parent as Grid).ColumnDefinitions[4].Width.Value;

                // 텍스트 검색 패널의 너비를 스키마 패널의 너비로 설정함
                if (ViewModel != null) panelWidth = ViewModel.SchemaPanelWidth;

                if(panelWidth > 0)
                {
                    // Walks the fixed visual layout: the content grid's third child is a Border
                    // whose child grid's first child is the grid holding the tree's columns.
                    // Reordering those elements in XAML changes what this reads.
                    Grid g = (((this.Content as Grid).Children[2] as Border).Child as Grid).Children[0] as Grid;
                    double totalWidth = g.ColumnDefinitions[0].ActualWidth;

                    // 스키마 패널의 왼쪽 컬럼의 너비에 디자인된 여백 값 41 을 빼면 객체의 폭에 대한 실제 사용 너비값이 나옴 
                    ViewModel.TreeViewNameColumnWidth = totalWidth - 41;
                    // The description column takes whatever remains of the panel width. Example:
                    // panel width 400 and a first column 300 wide give a name width of 300 − 41 =
                    // 259 and a description width of 400 − 259 = 141.
                    ViewModel.TreeViewDescColumnWidth = panelWidth - ViewModel.TreeViewNameColumnWidth;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("SchemaPanel::SchemaPanel_SizeChanged::{0}", ex.ToString()));
            }
        }

        /// 스키마 콤보박스 아이템 변경 이벤트
        private void SchemaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SchemaModel model = null;
            string schemaName = string.Empty;

            try
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.DEBUG, 
                    string.Format("SchemaPanel::SchemaSelectionChanged::ENTRANT CurrentSchema{0}", ViewModel.SelectedSchema));
                
                // The local schemaName keeps the value read here. When it is empty,
                // SetSelectedSchema below changes ViewModel.SelectedSchema but not this variable,
                // so LoadSchemaObjectForLocal returns null and a new root from SchemaRootObject is
                // shown.
                schemaName = ViewModel.SelectedSchema;

                if (string.IsNullOrEmpty(schemaName))
                {
                    MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.DEBUG, 
                        "SchemaPanel::SchemaSelectionChanged::ENTRANT CurrentSchema Empty");

                    // If schema names exist, pick the one equal to the dataset's DBMSOID, or else
                    // the first one. With no names, clear the tree and stop.
                    if (ViewModel.SchemaItems != null && ViewModel.SchemaItems.Count > 0)
                    {
                        SetSelectedSchema(ViewModel.SelectedDataset.DBMSOID);
                    }
                    else
                    {
                        ViewModel.CurrentSchemaObjects = null;
                        return;
                    }
                }

                // Cached root of the selected schema for the current DBMS code. It is null when
                // there is no model, no schema dictionary or no entry.
                SchemaObject schemaItem = LoadSchemaObjectForLocal(schemaName);

                if (schemaItem == null)
                {
                    MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.DEBUG, 
                        "SchemaPanel::SchemaSelectionChanged::ENTRANT SchemaObject Items Null");
                    // Nothing cached: a new root with placeholder folders is shown, and it is not
                    // stored in the model here.
                    schemaItem = SchemaRootObject();
                }
                else
                {
                    MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.DEBUG, 
                        "SchemaPanel::SchemaSelectionChanged::ENTRANT SchemaObject Items Exists");
                    // A cached root was found. The model is checked again so that the stored
                    // instance is the one shown; the root is added under SelectedSchema only if
                    // absent, which keeps one tree object per schema name.
                    ViewModel.SchemaModels.TryGetValue(ViewModel.SelectedDataset.DBMSCode, out model);

                    if(model != null && model.Schemas != null)
                    {
                        if (!string.IsNullOrEmpty(ViewModel.SelectedSchema))
                        {
                            if (!model.Schemas.ContainsKey(ViewModel.SelectedSchema))
                                model.Schemas.Add(ViewModel.SelectedSchema, schemaItem);
                            else
                            {
                                SchemaObject rootObjects = null;
                                model.Schemas.TryGetValue(ViewModel.SelectedSchema, out rootObjects);
                                schemaItem = rootObjects;
                            }
                        }
                    }
                }

                // The first two levels are collapsed. Nodes loaded earlier keep their real
                // children, so expanding a cached table again does not query it again.
                ViewModel.CurrentSchemaObjects = schemaItem;
                TreeViewItemAllCollapse();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::SchemaSelectionChanged::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 테이블 검색(엔터티 레벨까지만)
        /// </summary>
        private void SearchButtonClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                string keyword = tbSearchWord.Text;

                // An empty keyword restores the cached tree of the selected schema. This undoes an
                // earlier search result, since SearchSchemaObject never writes its result into the
                // cache.
                if(string.IsNullOrEmpty(keyword))
                {
                    SchemaModel model = null;
                    ViewModel.SchemaModels.TryGetValue(ViewModel.SelectedDataset.DBMSCode, out model);

                    if(model != null)
                    {
                        SchemaObject obj = null;
                        // If the schema has no cached entry, obj stays null and the tree is
                        // cleared.
                        model.Schemas.TryGetValue(ViewModel.SelectedSchema, out obj);
                        ViewModel.CurrentSchemaObjects = obj;
                        TreeViewItemAllCollapse();
                    }
                }
                else
                {
                    // A non-empty keyword replaces the shown tree with the search result, grouped
                    // into the three folders.
                    SearchSchemaObject(keyword);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::SearchButtonClicked::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 트리뷰 확장 이벤트 처리
        /// </summary>
        private void TreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            try
            {
                // OriginalSource rather than sender identifies the node that was actually
                // expanded, so that node is the one checked and loaded.
                SchemaObject item = ((e.OriginalSource as TreeViewItem).DataContext as SchemaObject);

                // A single NONE-type child is the loading placeholder added by SchemaRootObject or
                // by a folder load, and it marks children that were never fetched. A loaded node
                // has real children and is not queried again.
                if (item.Childs.Count == 1 && item.Childs[0].Type == enSchemaObjectType.NONE)
                {
                    LoadSchemaObject(item);
                }
                else
                {
                    SchemaModel model = null;
                    ViewModel.SchemaModels.TryGetValue(ViewModel.SelectedDataset.DBMSCode, out model);

                    if (model != null)
                    {
                        SchemaObject obj = null;
                        model.Schemas.TryGetValue(ViewModel.SelectedSchema, out obj);
                        obj = item;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::TreeViewItemExpanded::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 테이블 트리 엔터티,속성(뷰)의 경우 에디트 윈도우에 표시
        /// </summary>
        private void TreeViewItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only left-button double clicks insert text.
                if (e.ChangedButton != MouseButton.Left) return;

                TreeViewItem selectedItem = sender as TreeViewItem;

                // Only the selected node acts, so the double click does nothing when it is seen by
                // an enclosing item that is not selected.
                if (selectedItem.IsSelected)
                {
                    SchemaObject tableInfo = selectedItem.DataContext as SchemaObject;

                    if (tableInfo.Type == enSchemaObjectType.FOLDER)
                        return;

                    if (tableInfo.Type == enSchemaObjectType.TABLE)
                    {
                        // A table is inserted qualified by the schema shown in the combo. Example:
                        // schema HR and table EMP give "HR.EMP"; a meta-link entry such as
                        // "HRLINK(HR)" is inserted as it stands.
                        string strText = string.Format("{0}.{1}", ViewModel.SelectedSchema, tableInfo.Name);
                        ViewModel.SelectedTab.AddTextForEditor(strText);
                    }
                    else if (tableInfo.Type == enSchemaObjectType.ATTRIBUTE || tableInfo.Type == enSchemaObjectType.ATTRIBUTE_PK)
                    {
                        // Columns, whether primary key or not, are inserted by their bare name.
                        ViewModel.SelectedTab.AddTextForEditor(tableInfo.Name);
                    }

                    // Handled is also set for other non-folder types, such as views, which insert
                    // nothing.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::TreeViewItemMouseDoubleClick::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 마우스 오른쪽 버튼 이벤트 트리 아이템 선택 처리
        /// </summary>
        private void TreeViewItemMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeViewItem item = sender as TreeViewItem;
                SchemaObject data = item.DataContext as SchemaObject;

                // Right-button events bubble through the enclosing TreeViewItems. Comparing the
                // clicked TextBlock's text with this item's name, ignoring case, selects only the
                // node whose label was clicked.
                if(string.Equals((e.OriginalSource as TextBlock).Text,data.Name, StringComparison.CurrentCultureIgnoreCase))
                    item.IsSelected = true;
            
                // The check reads the tree's selection, so the shared menu is visible only while a
                // table node is selected.
                if ((tvSchema.SelectedItem as SchemaObject).Type == enSchemaObjectType.TABLE)
                {
                    item.ContextMenu.Visibility = Visibility.Visible;
                }
                else
                {
                    item.ContextMenu.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::TreeViewItemMouseRightButtonUp::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 트리뷰 아이템 찾은 후 스크롤 하지 않도록
        /// </summary>
        private void TreeViewItemRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops the tree from scrolling a selected or expanded
            // item into view.
            e.Handled = true;
        }
                
        /// <summary>
        /// 스플리터로 트리뷰 아이템 리사이징시 트리뷰 Name Column 사이즈 설정
        /// </summary>
        private void GridSplitterPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid g = (((this.Content as Grid).Children[2] as Border).Child as Grid).Children[0] as Grid;
                double totalWidth = g.ColumnDefinitions[0].ActualWidth;

                // After a splitter drag only the name column is recomputed, using the same 41
                // margin as SchemaPanel_SizeChanged. The description width keeps its last value.
                ViewModel.TreeViewNameColumnWidth = totalWidth - 41;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::GridSplitterPreviewMouseLeftButtonUp::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 트리뷰 컨텍스트 메뉴 선택 Eventhandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            try
            {
                SimpleDataset dataset = ViewModel.SelectedDataset;
                FrameworkElement element = sender as FrameworkElement;

                // Tags are the command strings assigned in SetContextMenu; a tag with no matching
                // case does nothing.
                switch (element.Tag.ToString())
                {
                    case "cmdTableDetailView":
                        TableDetailView();
                        break;
                    case "cmdTableDataPreveal":
                        TableDataPreveal();
                        break;
                    case "cmdTableDefinition":
                        // Both document commands go through TableDocumentView and differ only in
                        // the event type passed on to the ViewModel callback.
                        TableDocumentView(QueryEventType.TABLE_DEFINE);
                        break;
                    case "cmdInputScreen":
                        TableDocumentView(QueryEventType.CREATE_INPUT_SCREEN);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR,
                    string.Format("SchemaPanel::MenuItemClick::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// KeyCommand 명령 처리 부분
        /// </summary>
        /// <param name="arg"></param>
        private void OnKeyCommand(object arg)
        {
            // arg is the key name for F4. Every other value falls to the default branch, which
            // expects a ColumnSearchInfo.
            switch (arg as string)
            {
                case "F4":
                    {
                        TableDetailView();
                    } break;
                default:
                    {
                        ColumnSearchInfo info = arg as ColumnSearchInfo;
                        // Auto-complete requests load tables or columns before signalling the
                        // requester. Otherwise the info names a table whose detail dialog opens.
                        if (info.IsAutoComplete)
                        {
                            SchemaObject item = null;

                            // 테이블 명이 없을 경우 현재 DBMS의 테이블 그루브를 설정한다.
                            if(string.IsNullOrEmpty(info.TableName))
                            {
                                // Childs[0] is the Tables folder, because of the order in which
                                // SchemaRootObject builds the root.
                                item = ViewModel.CurrentSchemaObjects.Childs[0];

                                // An expanded folder is treated as already loaded, so the
                                // requester is signalled at once at Background priority.
                                if(item.IsExpanded)
                                {
                                    this.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        info.RaiseOnComplate();

                                    }), System.Windows.Threading.DispatcherPriority.Background);
                                }
                                else
                                {
                                    // 테이블 리스트 조회 이벤트 처리
                                    LoadSchemaObjectCompleted = null;
                                    // Clearing first leaves this continuation as the only
                                    // subscriber, so a continuation from an earlier request cannot
                                    // also fire on this load.
                                    LoadSchemaObjectCompleted += delegate
                                    {
                                        this.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            info.RaiseOnComplate();

                                        }), System.Windows.Threading.DispatcherPriority.Background);
                                    };

                                    // The folder is loaded with info.SchemaName, which
                                    // LoadSchemaObject uses in place of the selected schema
                                    // whenever it is not empty.
                                    LoadSchemaObject(item, true, info.SchemaName);
                                }
                            }
                            else
                            {
                                // 속성 리스트 조회를 위해서 테이블 명이 있는 경우는 테이블 객체를 찾아서 처리하도록 함
                                bool blnExist = false;
                                // Exact, case-sensitive match against the table nodes already
                                // loaded under the Tables folder.
                                foreach (SchemaObject schema in ViewModel.CurrentSchemaObjects.Childs[0].Childs)
                                {
                                    if (string.Compare(schema.Name, info.TableName) == 0)
                                    {
                                        blnExist = true;
                                        item = schema;
                                        break;
                                    }
                                }

                                if(!blnExist)
                                {
                                    // Unknown table: a detached node holding only the name is
                                    // built so that its columns can still be queried. It is not
                                    // added to the tree, and LoadSchemaObject takes its column
                                    // branch for any node that is not a FOLDER.
                                    item = new SchemaObject();
                                    item.Name = info.TableName;
                                }

                                // The continuation publishes the table node and the alias to the
                                // ViewModel on the dispatcher, then signals the requester.
                                Action act = new Action(() =>
                                {
                                    this.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        ViewModel.CurrentColumnInfo = item;
                                        ViewModel.CurrentTableAlias = info.TableAlias;
                                        info.RaiseOnComplate();

                                    }), System.Windows.Threading.DispatcherPriority.Background);
                                });

                                // 속성 리스트 조회
                                if (!item.IsExpanded)
                                {
                                    // A placeholder child is appended before loading. A successful
                                    // load replaces the whole Childs list.
                                    item.Childs.Add(new SchemaObject(ViewModel.SPLoadingText, string.Empty, enSchemaObjectType.NONE));

                                    LoadSchemaObjectCompleted = null;
                                    LoadSchemaObjectCompleted += delegate
                                    {
                                        act.Invoke();
                                    };

                                    LoadSchemaObject(item, true, info.SchemaName);
                                }
                                else
                                {
                                    // 자동완성 윈도우에서 이벤트를 처리하도록 요청 이벤트 실행
                                    act();
                                }
                            }
                        }
                        else
                        {
                            // Without auto-complete, the info only supplies the table and schema
                            // for the detail dialog.
                            TableDetailView(info);
                        }
                    } break;
            }
        }

        /// <summary>
        /// 명령 사용 여부 제어
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool CanCommand(object arg)
        {
            // Commands are never disabled.
            return true;
        }

        /// <summary>
        /// 트리뷰 모든 항목 접기
        /// </summary>
        private void TreeViewItemAllCollapse()
        {
            try
            {
                if (ViewModel.CurrentSchemaObjects != null)
                {
                    // Only folders and their direct children are collapsed. Expansion flags at
                    // deeper levels stay as they are.
                    foreach (SchemaObject parent in ViewModel.CurrentSchemaObjects.Childs)
                    {
                        parent.IsExpanded = false;
                        foreach (SchemaObject child in parent.Childs)
                        {
                            child.IsExpanded = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR,
                    string.Format("SchemaPanel::TreeViewItemCollapse::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 스키마 패널 초기화
        /// </summary>
        public void ResetSchemaPanel()
        {
            // Public entry point that rebuilds the panel for ViewModel.SelectedDataset.
            // LoadSchemaList clears the selection, the list and the tree before filling the list
            // again.
            try
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.DEBUG, 
                    string.Format("SchemaPanel::ResetSchemaPanel::ENTRANT CurrentSchemaName={0}", ViewModel.SelectedSchema));

                // 스키마 변경시는 서치처리 되지 않도록 검색 텍스트를 비운다.
                tbSearchWord.Text = string.Empty;
                
                // 스키마 목록 로드
                LoadSchemaList();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::ResetSchemaPanel::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 테이블 상세보기
        /// </summary>
        /// <param name="info"></param>
        private void TableDetailView(ColumnSearchInfo info = null)
        {
            SchemaObject tableInfo = null;
            string strSchemaName = string.Empty;

            try
            {
                if(info == null)
                {
                    // From F4 or the menu, the tree selection is used and must be a table; any
                    // other type is logged and ignored.
                    tableInfo = tvSchema.SelectedItem as SchemaObject;

                    if (tableInfo.Type != enSchemaObjectType.TABLE)
                    {
                        MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                            "SchemaPanel::TableDetailView::Schema Object Is Not Table Type");
                        return;
                    }
                }
                else
                {
                    // From auto-complete, a detached node with a placeholder child is built, and
                    // that placeholder forces the column query below.
                    tableInfo = new SchemaObject();

                    tableInfo.Name = info.TableName;
                    tableInfo.Childs.Add(new SchemaObject(ViewModel.SPLoadingText, string.Empty, enSchemaObjectType.NONE));

                    // Only this path passes a schema name. The tree path leaves it empty, so
                    // LoadSchemaObject falls back to SelectedSchema.
                    strSchemaName = info.SchemaName;
                }

                // Columns not loaded yet: the dialog opens from the load continuation instead,
                // queued on the dispatcher at Background priority.
                if(tableInfo.Childs.Count == 1 && tableInfo.Childs[0].Type == enSchemaObjectType.NONE)
                {
                    // 테이블 속성 조회 이벤트 처리
                    LoadSchemaObjectCompleted = null;
                    LoadSchemaObjectCompleted += delegate
                    {
                        // 테이블 속성 정보 표시
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            TableAttributeWindow dlg = new TableAttributeWindow(tableInfo);
                            dlg.Owner = ViewModel.Owner;
                            dlg.ShowDialog();

                        }), System.Windows.Threading.DispatcherPriority.Background);
                    };

                    LoadSchemaObject(tableInfo, true, strSchemaName);
                }
                else
                {
                    // 테이블 속성 정보 표시
                    TableAttributeWindow dlg = new TableAttributeWindow(tableInfo);
                    // Columns already loaded: the dialog opens at once, modal to ViewModel.Owner.
                    dlg.Owner = ViewModel.Owner;
                    dlg.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::TableDetailView::{0}", ex.ToString()));
            }
        }
        
        /// <summary>
        /// 테이블 데이터 미리보기(Query 구성)
        /// </summary>
        private void TableDataPreveal()
        {
            try
            {
                string strDBMSCode = (ViewModel.SelectedTab.DataContext as SimpleDataset).DBMSCode;
                SchemaObject item = tvSchema.SelectedItem as SchemaObject;

                // Data preview applies to table nodes only.
                if (item.Type == enSchemaObjectType.TABLE)
                {
                    string strSchemaName = ViewModel.SelectedSchema;

                    // A meta-linked name has the form "LINK(ORIGIN)", and the query uses the part
                    // inside the parentheses. Example: "HRLINK(HR)" splits into "HRLINK" and
                    // "HR)"; removing the last character gives "HR", so table EMP produces "select
                    // * from HR.EMP".
                    string[] arrSchemaName = ViewModel.SelectedSchema.Split('(');

                    if (arrSchemaName.Length > 1)
                        strSchemaName = arrSchemaName[1].TrimEnd().Remove(arrSchemaName[1].Length - 1, 1);

                    string strQuery = String.Format("select * from {0}.{1}", strSchemaName, item.Name);

                    // The built query is handed to the selected editor tab, which runs the
                    // preview.
                    ViewModel.SelectedTab.DataPreveal(strQuery);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::TableDataPreveal::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 테이블 문서 보기
        /// </summary>
        private void TableDocumentView(QueryEventType qeType)
        {
            try
            {
                SchemaObject schemaObj = tvSchema.SelectedItem as SchemaObject;

                // Columns must be loaded before the XML can list them, so a placeholder-only node
                // is loaded first and the document is built in the continuation.
                if (schemaObj.Childs.Count == 1 && schemaObj.Childs[0].Type == enSchemaObjectType.NONE)
                {
                    // 테이블 속성 조회 이벤트 처리
                    LoadSchemaObjectCompleted = null;
                    LoadSchemaObjectCompleted += delegate
                    {
                        // Invoke rather than BeginInvoke runs the build on the UI thread and keeps
                        // the load callback waiting until the ViewModel callback returns. Its own
                        // try block logs errors here.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                // RequestTableInfoData reads tvSchema.SelectedItem again, so it
                                // uses whichever node is selected when the callback runs.
                                QueryEventArgs eventArgs = RequestTableInfoData(qeType);
                                ViewModel.TableDocumentMenuClickedCallback(eventArgs);
                            }
                            catch(Exception ex)
                            {
                                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR,
                                    string.Format("SchemaPanel::TableDocumentView::Dispatcher.Invoke::{0}", ex.ToString()));
                            }

                        }), System.Windows.Threading.DispatcherPriority.Background);
                    };

                    // No schema name is passed, so the columns load for SelectedSchema.
                    LoadSchemaObject(schemaObj, true);
                }
                else
                {
                    QueryEventArgs eventArgs = RequestTableInfoData(qeType);

                    // 테이블 문서 보기 QueryEditorWindow Callback 호출
                    ViewModel.TableDocumentMenuClickedCallback(eventArgs);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::TableDocumentView::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 테이블 문서 작성에 필요한 데이터 생성
        /// </summary>
        /// <param name="qeType"></param>
        private QueryEventArgs RequestTableInfoData(QueryEventType qeType)
        {
            // Stays null when the selection is not a table or building fails, and the caller
            // passes it on as it is.
            QueryEventArgs eventArgs = null;

            try
            {
                SchemaObject schemaObj = tvSchema.SelectedItem as SchemaObject;

                if (schemaObj.Type == enSchemaObjectType.TABLE)
                {
                    string serializedTableDefine = string.Empty;

                    SimpleDataset dataset = ViewModel.SelectedDataset;

                    XDocument document = new XDocument();

                    #region # XML Define
                    XElement xElementTable = new XElement("Table");
                    XElement xElementColumnList = new XElement("ColumnList");

                    document.Declaration = new XDeclaration("1.0", "utf-8", "yes");
                    // Version is set before the other attributes, so it is written first on the
                    // Table element.
                    xElementTable.SetAttributeValue("Version", "1.0.0.0");

                    document.Add(xElementTable);

                    xElementTable.Add(xElementColumnList);

                    xElementTable.SetAttributeValue("Name", schemaObj.Name);

                    // Description is omitted when it is null or empty.
                    if (!string.IsNullOrEmpty(schemaObj.Description))
                        xElementTable.SetAttributeValue("Description", schemaObj.Description);

                    // Owner is the combo text, including any "LINK(ORIGIN)" form.
                    xElementTable.SetAttributeValue("Owner", ViewModel.SelectedSchema);
                    xElementTable.SetAttributeValue("ConnectionCode", ViewModel.SelectedDataset.DBMSCode);
                    xElementTable.SetAttributeValue("ConnectionName", ViewModel.SelectedDataset.DBMSName);

                    // One Column element is added per child node, in tree order.
                    foreach(SchemaObject item in schemaObj.Childs)
                        xElementColumnList.Add(GetAttributeInfo(item));

                    // XDocument.ToString leaves out the declaration, so the declaration is written
                    // first and separated by a newline.
                    serializedTableDefine = string.Format("{0}\n{1}",
                        document.Declaration.ToString(),
                        document.ToString());
                    #endregion

                    // The XML travels with the repository DB type and the dataset's identifiers,
                    // so the receiver knows which connection the table belongs to.
                    eventArgs = new QueryEventArgs(qeType,
                                                serializedTableDefine,
                                                ViewModel.DBRepositoryProperty.DBType,
                                                dataset.DBMSCode,
                                                dataset.DBMSName,
                                                dataset.DBMSOID,
                                                dataset.DBMSSID);
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::RequestTableInfoData::{0}", ex.ToString()));
            }

            return eventArgs;
        }

        /// <summary>
        /// 테이블 정보 XML 생성
        /// </summary>
        private static XElement GetAttributeInfo(SchemaObject item)
        {
            // Maps one column node to a Column element. SetAttributeValue removes an attribute
            // whose value is null, so null fields are left out rather than written empty.
            XElement xElement = new XElement("Column");
            xElement.SetAttributeValue("Pos", item.Position);
            xElement.SetAttributeValue("PK_Pos", item.PKPosition);
            xElement.SetAttributeValue("Col_Name", item.Name);
            xElement.SetAttributeValue("Col_Description", item.Description);
            xElement.SetAttributeValue("Col_Type", item.DataTypeDescription);
            xElement.SetAttributeValue("IsNull", item.Nullable);
            return xElement;
        }

        /// <summary>
        /// 트리뷰 컨텍스트 메뉴 설정
        /// </summary>
        /// <param name="style"></param>
        private void SetContextMenu(Style style)
        {
            try
            {
                // One ContextMenu instance is shared through the style by every tree item.
                // TreeViewItemMouseRightButtonUp switches its visibility per click.
                ContextMenu noteContextMenu = new ContextMenu();

                MenuItem tableDetailViewItem = new MenuItem();
                tableDetailViewItem.Header = ViewModel.SPTableDetailView;
                // Each tag must match a case label in MenuItemClick.
                tableDetailViewItem.Tag = "cmdTableDetailView";
                tableDetailViewItem.Click += MenuItemClick;

                MenuItem tableDataViewItem = new MenuItem();
                tableDataViewItem.Header = ViewModel.SPTableDataView;
                tableDataViewItem.Tag = "cmdTableDataPreveal";
                tableDataViewItem.Click += MenuItemClick;
                
                MenuItem tableSpecificationItem = new MenuItem();
                tableSpecificationItem.Header = ViewModel.SPTableSpecification;
                tableSpecificationItem.Tag = "cmdTableDefinition";
                tableSpecificationItem.Click += MenuItemClick;
                
                MenuItem tableCrudItem = new MenuItem();
                tableCrudItem.Header = ViewModel.SPTableCRUD;
                tableCrudItem.Tag = "cmdInputScreen";
                tableCrudItem.Click += MenuItemClick;

                noteContextMenu.Items.Add(tableDetailViewItem);
                noteContextMenu.Items.Add(tableDataViewItem);
                noteContextMenu.Items.Add(tableSpecificationItem);
                noteContextMenu.Items.Add(tableCrudItem);

                // A Setter on ContextMenuService.ContextMenuProperty attaches the menu to every
                // container that uses this style.
                Setter setter = new Setter();
                setter.Property = System.Windows.Controls.ContextMenuService.ContextMenuProperty;
                setter.Value = noteContextMenu;

                // 스타일러 속성에 컨텍스트 메뉴 설정
                style.Setters.Add(setter);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::SetContextMenu::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 로컬 스키마 트리 구조 오브젝트 리턴
        /// </summary>
        /// <param name="schemaName"></param>
        /// <returns></returns>
        private SchemaObject LoadSchemaObjectForLocal(string schemaName)
        {
            SchemaModel model = null;
            SchemaObject schemaObject = null;

            try
            {
                // An empty name returns null without a lookup. Otherwise the key used is
                // ViewModel.SelectedSchema, not the argument.
                if (string.IsNullOrEmpty(schemaName)) return schemaObject;

                ViewModel.SchemaModels.TryGetValue(ViewModel.SelectedDataset.DBMSCode, out model);

                if (model != null && model.Schemas != null)
                    model.Schemas.TryGetValue(ViewModel.SelectedSchema, out schemaObject);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::LoadSchemaObjectForLocal::{0}", ex.ToString()));
            }

            return schemaObject;
        }

        /// <summary>
        /// 스키마 트리 구조 (Tables,Views,Synonyms) 루트 객체 생성
        /// </summary>
        /// <returns></returns>
        private SchemaObject SchemaRootObject()
        {
            SchemaObject rootSchema = null;
            SchemaObject rootTables = null;
            SchemaObject rootViews = null;
            SchemaObject rootSynonyms = null;

            SchemaObject loadNode = null;

            try
            {
                // The root holds three folders in the fixed order Tables, Views, Synonyms.
                // SearchSchemaObject and OnKeyCommand index them by position, and LoadSchemaObject
                // switches on these folder names.
                rootSchema = new SchemaObject("root", string.Empty, enSchemaObjectType.NONE);
                rootTables = new SchemaObject("Tables", string.Empty, enSchemaObjectType.FOLDER);
                rootViews = new SchemaObject("Views", string.Empty, enSchemaObjectType.FOLDER);
                rootSynonyms = new SchemaObject("Synonyms", string.Empty, enSchemaObjectType.FOLDER);
                // One placeholder instance goes under all three folders, and its NONE type marks
                // each folder as not loaded until it is expanded.
                loadNode = new SchemaObject(ViewModel.SPLoadingText, string.Empty, enSchemaObjectType.NONE);

                rootTables.Childs.Add(loadNode);
                rootViews.Childs.Add(loadNode);
                rootSynonyms.Childs.Add(loadNode);

                rootSchema.Childs.Add(rootTables);
                rootSchema.Childs.Add(rootViews);
                rootSchema.Childs.Add(rootSynonyms);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::SchemaRootObject::{0}", ex.ToString()));
            }

            return rootSchema;
        }

        /// <summary>
        /// 텍스트 검색에 의해 호출시 스키마 리스트를 다시 로드 하지 않고 검색 스키마를 찾아서 처리
        /// </summary>
        private void SetSelectedSchema(string dbms_oid)
        {
            bool IsCurrentSchema = false;

            try
            {
                // An empty list leaves SelectedSchema unchanged.
                if (ViewModel.SchemaItems.Count == 0) return;
                
                foreach (string schemaName in ViewModel.SchemaItems)
                {
                    // Culture-sensitive, case-sensitive comparison. Example: with items ["APP",
                    // "HR"], dbms_oid "HR" selects "HR", while "XX" falls back to "APP", the first
                    // item.
                    if (string.Compare(schemaName, dbms_oid) == 0)
                    {
                        ViewModel.SelectedSchema = schemaName;
                        IsCurrentSchema = true;
                        break;
                    }
                }

                if (!IsCurrentSchema)
                    ViewModel.SelectedSchema = ViewModel.SchemaItems.ElementAt(0);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::SetSelectedSchema::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 로컬에 스키마 리스트 저장여부 확인 후 처리
        /// </summary>
        /// <param name="dbms_oid"></param>
        /// <returns></returns>
        private bool LoadSchemaListForLocal(string dbms_oid)
        {
            bool isResult = false;

            SchemaModel model = null;

            try
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.DEBUG,
                    string.Format("SchemaPanel::LoadSchemaListForLocal::ENTRANT DBMS_OID={0}", dbms_oid));

                // Only the cache entry of the current DBMS code is consulted; dbms_oid is used
                // just to choose the selection.
                ViewModel.SchemaModels.TryGetValue(ViewModel.SelectedDataset.DBMSCode, out model);

                if (model != null)
                {
                    if (model.Schemas != null && model.Schemas.Count > 0)
                    {
                        List<string> tmpItems = new List<string>();

                        foreach (string key in model.Schemas.Keys)
                        {
                            tmpItems.Add(key);
                        }

                        // The schema names are the cached dictionary's keys, in its enumeration
                        // order.
                        ViewModel.SchemaItems = tmpItems;

                        SetSelectedSchema(dbms_oid);
                        // True only when a cached model with at least one schema exists, which
                        // lets LoadSchemaList skip the remote query.
                        isResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::LoadSchemaListForLocal::{0}", ex.ToString()));
            }

            return isResult;
        }

        /// <summary>
        /// 스키마 리스트 로드
        /// </summary>
        private void LoadSchemaList()
        {
            enDBType type = enDBType.ORACLE;

            try
            {
                string dbms_code = ViewModel.SelectedDataset.DBMSCode;
                string dbms_sid = ViewModel.SelectedDataset.DBMSSID;
                string dbms_oid = ViewModel.SelectedDataset.DBMSOID;
                string origin_dbms_sid = string.Empty;

                // Selection, list and tree are cleared first, so no schema from another dataset
                // stays visible while the list loads.
                ViewModel.SelectedSchema = null;
                ViewModel.SchemaItems = null;
                ViewModel.CurrentSchemaObjects = null;

                // 저장된 스키마 리스트가 있는지 확인 후 처리
                if (LoadSchemaListForLocal(dbms_oid))
                {
                    MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.DEBUG, "SchemaPanel::LoadSchemaList::ENTRANT Load Schema List");
                    return;
                }

                /////////////////////////////////////////////
                // MTXRPTY DBMS Type 누락 오류로 메타링크 조인 후 스키마 쿼리 조회시 처음에만 로드되고 이후는 로컬에 저장된 스키마 결과를 사용 시킴
                if (mReadSchemaList == null)
                {
                    mReadSchemaList = new Dictionary<string, string>();
                }

                // A code that was already requested returns here. If the cache check above failed
                // for it, for example after an error or an empty result, the list stays empty for
                // the life of this panel.
                if (mReadSchemaList.ContainsKey(dbms_code))
                {
                    return;
                }
                else
                {
                    mReadSchemaList.Add(dbms_code, dbms_code);
                }
                /////////////////////////////////////////////

                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.DEBUG, "SchemaPanel::LoadSchemaList::ENTRANT MTXRPTY Get Schema List Query Request");

                // If no connection is returned, the list stays cleared.
                DataSourceBase dataSource = DatabaseManager.GetConnection(ViewModel.DBRepositoryProperty.ServerURL, ViewModel.DBRepositoryProperty.UserID);
                if (dataSource == null)
                {
                    return;
                }

                // Completion handler. On an error the panel is cleared again; otherwise the first
                // column of each row is taken as a schema name.
                dataSource.ExecuteCompleted += (object sender, RequestArgs args) =>
                {
                    try
                    {
                        if (args.Status.Code != enErrorCode.OK)
                        {
                            MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                                string.Format("SchemaPanel::LoadSchemaList::DataSourceBase.ExecuteCompleted::{0}", args.Status.ErrorMessage));

                            ViewModel.SelectedSchema = null;
                            ViewModel.SchemaItems = null;
                            ViewModel.CurrentSchemaObjects = null;
                            return;
                        }

                        DataTable table = args.DataTable;

                        if (table == null) return;

                        List<string> tmpItems = new List<string>();

                        foreach (DataRow row in table.Rows)
                        {
                            string schemaName = row.ItemArray[0].ToString();
                            tmpItems.Add(schemaName);
                        }

                        // Origin schemas of meta links are renamed to "LINK(ORIGIN)" before they
                        // are shown and before they become cache keys.
                        if (ViewModel.MetaLinks.Count > 0)
                            SetMetaLinkSchemaName(tmpItems);

                        ViewModel.SchemaItems = tmpItems;

                        if (tmpItems.Count > 0)
                        {
                            // The selection is set before the cache entries are created.
                            SetSelectedSchema(dbms_oid);

                            SchemaModel model = null;

                            // A model is created for the code on first use.
                            if (!ViewModel.SchemaModels.ContainsKey(dbms_code))
                                ViewModel.SchemaModels.Add(dbms_code, new SchemaModel(dbms_code));

                            ViewModel.SchemaModels.TryGetValue(dbms_code, out model);

                            if (model != null && model.Schemas != null)
                            {
                                // Each schema gets its own new root. Dictionary.Add throws on a
                                // name already present, and the catch then skips the remaining
                                // names.
                                foreach (string schemaName in tmpItems)
                                {
                                    SchemaObject rootObjects = SchemaRootObject();
                                    model.Schemas.Add(schemaName, rootObjects);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                            string.Format("SchemaPanel::LoadSchemaList::DataSourceBase.ExecuteCompleted::{0}", ex.ToString()));
                    }
                    finally
                    {

                    }
                };

                // 스키마 조회 Query 타입
                switch (ViewModel.DBRepositoryProperty.SchemaType)
                {
                    case enSchemaMethod.TYPE_NONE:
                        {
                            // TYPE_NONE asks the service with the DB type stored on the dataset.
                            type = (enDBType)ViewModel.SelectedDataset.DBMSType;

                            dataSource.ExecuteService("S001", null,
                                type,
                                dbms_code,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty);
                        }
                        break;

                    case enSchemaMethod.TYPE_NOMAL:
                    case enSchemaMethod.ALL:
                        {
                            type = ViewModel.DBRepositoryProperty.DBType;
                            // TYPE_NOMAL and ALL query the repository with the origin SID resolved
                            // through meta links, filtered by user code and org path.
                            origin_dbms_sid = GetMetaLinkDBMSSID(dbms_sid);

                            string sqlQuery = RepositoryQuery.getSchemaList(
                                type, origin_dbms_sid,
                                ViewModel.UserCode, ViewModel.OrgPath);

                            dataSource.Execute("MTXRPTY", sqlQuery, null, 0, enCacheOption.UseCache, enDBType.ORACLE);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::LoadSchemaList::{0}", ex.ToString()));

                ViewModel.SelectedSchema = null;
                ViewModel.SchemaItems = null;
                ViewModel.CurrentSchemaObjects = null;
            }
        }

        /// <summary>
        /// 테이블 리스트, 속성 리스트 구성
        /// </summary>
        /// <param name="item"></param>
        /// <param name="bEventExcute"></param>
        /// <param name="schemaName"></param>
        private void LoadSchemaObject(SchemaObject item, bool bEventExcute = false, string schemaName = "")
        {
            try
            {
                enDBType type = enDBType.ORACLE;

                string dbms_code = ViewModel.SelectedDataset.DBMSCode;
                string dbms_sid = ViewModel.SelectedDataset.DBMSSID;
                string dbms_oid = ViewModel.SelectedDataset.DBMSOID;
                string serviceKey = string.Empty;

                string strSchemaName = string.Empty;
                string strName = string.Empty;
                string strTableOwner = string.Empty;
                string strTableName = string.Empty;
                string strOriginDBMSSID = string.Empty;
                string strUseType = string.Empty;

                enSchemaMethod schemaType = ViewModel.DBRepositoryProperty.SchemaType;
                enNodeType tableType = enNodeType.Table;

                // An explicit schema name from auto-complete or the detail dialog overrides the
                // combo selection.
                if (string.IsNullOrEmpty(schemaName))
                    strSchemaName = ViewModel.SelectedSchema;
                else
                    strSchemaName = schemaName;

                DataSourceBase dataSource = DatabaseManager.GetConnection(
                    ViewModel.DBRepositoryProperty.ServerURL, 
                    ViewModel.DBRepositoryProperty.UserID);

                if (dataSource == null) return;

                // Completion handler that turns the result rows into the node's new children.
                dataSource.ExecuteCompleted += (object sender, RequestArgs args) =>
                {
                    try
                    {
                        if (args.Status.Code != enErrorCode.OK)
                        {
                            MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                                string.Format("SchemaPanel::LoadSchemaObject::DataSourceBase.ExecuteCompleted::{0}", args.Status.ErrorMessage));

                            // A failed query sets Childs to null instead of keeping the
                            // placeholder, and the completed event is not raised.
                            item.Childs = null;
                            return;
                        }

                        List<SchemaObject> results = new List<SchemaObject>();

                        DataTable table = args.DataTable;

                        // An empty result also sets Childs to null and raises nothing.
                        if (table == null || table.Rows.Count == 0)
                        {
                            item.Childs = null;
                            return;
                        }

                        foreach (DataRow row in table.Rows)
                        {
                            SchemaObject schemaItem = null;

                            // A folder's rows become object nodes, typed from the TABLE_TYPE text,
                            // each with its own placeholder so it loads lazily. Rows for any other
                            // node become columns.
                            if (item.Type == enSchemaObjectType.FOLDER)
                            {
                                schemaItem = new SchemaObject(row["TABLE_NAME"].ToString(), row["TABLE_DESC"].ToString(), row["TABLE_TYPE"].ToString());
                                schemaItem.Childs.Add(new SchemaObject(ViewModel.SPLoadingText, string.Empty, enSchemaObjectType.NONE));
                            }
                            else
                            {
                                string strKeyDataType = string.Empty;
                                string strKeyNullable = string.Empty;

                                schemaItem = new SchemaObject(
                                    row["COLUMN_NAME"].ToString(),
                                    row["COLUMN_DESC"].ToString(),
                                    enSchemaObjectType.ATTRIBUTE);

                                schemaItem.Position = row["POSITION"].ToString();

                                // The column names to read depend on the repository mode.
                                // TYPE_NONE and ALL, whose column loads go through the service
                                // query, read DATA_TYPE_DESC and NULLABLE; TYPE_NOMAL reads
                                // DATA_TYPE and ATTR_ISNULL.
                                switch (schemaType)
                                {
                                    case enSchemaMethod.TYPE_NONE:
                                    case enSchemaMethod.ALL:
                                        {
                                            strKeyDataType = "DATA_TYPE_DESC";
                                            strKeyNullable = "NULLABLE";
                                        }
                                        break;

                                    case enSchemaMethod.TYPE_NOMAL:
                                        {
                                            strKeyDataType = "DATA_TYPE";
                                            strKeyNullable = "ATTR_ISNULL";
                                        }
                                        break;
                                }

                                schemaItem.DataTypeDescription = row[strKeyDataType].ToString();

                                // Nullable arrives either as a number or as a string. A double is
                                // converted to int and then to bool, so 0 gives false and 1 gives
                                // true. The string "Y" gives true and "N" gives false. Any other
                                // value leaves the default.
                                if (row[strKeyNullable].GetType() == typeof(double))
                                {
                                    schemaItem.Nullable = Convert.ToBoolean(Convert.ToInt32(row[strKeyNullable].ToString()));
                                }
                                else if (row[strKeyNullable].GetType() == typeof(string))
                                {
                                    if (row[strKeyNullable].ToString() == "Y")
                                        schemaItem.Nullable = true;
                                    else if (row[strKeyNullable].ToString() == "N")
                                        schemaItem.Nullable = false;
                                }
                            }

                            results.Add(schemaItem);
                        }

                        // Childs is replaced as a whole, which drops the placeholder.
                        item.Childs = results;

                        // SetAttributePK blocks this callback until the primary-key query
                        // completes, so the continuation below already sees the PK flags.
                        if (item.Type != enSchemaObjectType.FOLDER)
                            SetAttributePK(item);

                        if (LoadSchemaObjectCompleted != null)
                        {
                            if (bEventExcute)
                            {
                                LoadSchemaObjectCompleted();
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                            string.Format("SchemaPanel::LoadSchemaObject::DataSourceBase.ExecuteCompleted::{0}", ex.ToString()));
                    }
                };

                if (item.Type == enSchemaObjectType.FOLDER)
                {
                    // Folder names choose what to query: Tables maps to TABLE and Views to VIEW.
                    // Synonyms leaves strUseType empty and sets only tableType.
                    switch (item.Name)
                    {
                        case "Tables":
                            strUseType = "Table";
                            tableType = enNodeType.Table;
                            break;
                        case "Views":
                            strUseType = "View";
                            tableType = enNodeType.View;
                            break;
                        case "Synonyms":
                            tableType = enNodeType.Synonym;
                            break;
                    }

                    strUseType = strUseType.ToUpper();

                    switch (schemaType)
                    {
                        case enSchemaMethod.TYPE_NONE:
                            {
                                type = (enDBType)ViewModel.SelectedDataset.DBMSType;

                                // TYPE_NONE lists the folder's objects through the service,
                                // passing the schema name twice and the upper-cased object kind.
                                serviceKey = "S010";
                                dataSource.ExecuteService(serviceKey, null,
                                    type,
                                    dbms_code,
                                    strSchemaName,
                                    strSchemaName,
                                    strUseType,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty);
                            }
                            break;

                        case enSchemaMethod.TYPE_NOMAL:
                        case enSchemaMethod.ALL:
                            {
                                // When GetMiddleString returns a value, that value is used as the
                                // schema name for the repository query; otherwise the full name is
                                // used.
                                strTableName = Utils.GetMiddleString(strSchemaName, "(", ")");

                                if (string.IsNullOrEmpty(strTableName))
                                    strName = strSchemaName;
                                else
                                    strName = strTableName;

                                type = ViewModel.DBRepositoryProperty.DBType;
                                serviceKey = "MTXRPTY";

                                strOriginDBMSSID = GetMetaLinkDBMSSID(dbms_sid);

                                // If any repository value is empty, the query is skipped. Childs
                                // is set to null, and no completion or event follows.
                                if (string.IsNullOrEmpty(strOriginDBMSSID) ||
                                    string.IsNullOrEmpty(strName) ||
                                    string.IsNullOrEmpty(ViewModel.UserCode) ||
                                    string.IsNullOrEmpty(ViewModel.OrgPath))
                                {
                                    item.Childs = null;
                                }
                                else
                                {
                                    string sqlQuery = RepositoryQuery.getTableList(
                                        type, strOriginDBMSSID,
                                        strName, ViewModel.UserCode, ViewModel.OrgPath, tableType);

                                    dataSource.Execute(serviceKey, sqlQuery, null, 0, enCacheOption.UseCache, enDBType.ORACLE);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // For columns, the value inside the parentheses decides how the schema name is
                    // sent in each mode.
                    strTableName = Utils.GetMiddleString(strSchemaName, "(", ")");

                    switch (ViewModel.DBRepositoryProperty.SchemaType)
                    {
                        case enSchemaMethod.TYPE_NONE:
                        case enSchemaMethod.ALL:
                            {
                                type = (enDBType)ViewModel.SelectedDataset.DBMSType;

                                // When GetMiddleString returns a value V, "(V)" is removed from
                                // the schema name and the remaining text is sent to the service.
                                if (string.IsNullOrEmpty(strTableName))
                                    strName = strSchemaName;
                                else
                                    strName = strSchemaName.Replace(string.Format("({0})", strTableName), "");

                                serviceKey = "S020";
                                dataSource.ExecuteService(serviceKey, null,
                                    type,
                                    dbms_code,
                                    strName,
                                    strName,
                                    item.Name,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty);
                            }
                            break;

                        case enSchemaMethod.TYPE_NOMAL:
                            {
                                strOriginDBMSSID = GetMetaLinkDBMSSID(dbms_sid);

                                if (string.IsNullOrEmpty(strTableName))
                                    strName = strSchemaName;
                                else
                                    strName = strTableName;

                                // The owner key for the attribute query is SID.schema.table; for
                                // example, SID DB1, schema HR and table EMP give "DB1.HR.EMP".
                                strTableOwner = string.Format("{0}.{1}.{2}", strOriginDBMSSID, strName, item.Name);
                                
                                type = ViewModel.DBRepositoryProperty.DBType;
                                serviceKey = "MTXRPTY";

                                string sqlQuery = RepositoryQuery.getAttributeList(strTableOwner);

                                dataSource.Execute(serviceKey, sqlQuery, null, 0, enCacheOption.UseCache, enDBType.ORACLE);
                            }
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::LoadSchemaObject::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Meta Link 정보에서 원본 DBMS SID를 추출함
        /// </summary>
        private string GetMetaLinkDBMSSID(string dbms_sid)
        {
            string origin_dbms_sid = string.Empty;

            try
            {
                foreach (MetaLinkItem item in ViewModel.MetaLinks)
                {
                    // The loop does not stop on a match, so the last matching link wins. With no
                    // match the dataset's own SID is returned. Example: a link with TO_DBMS_SID
                    // "B" and ORIGIN_DBMS_SID "A" turns "B" into "A", while "C" stays "C".
                    if (string.Compare(item.TO_DBMS_SID, dbms_sid) == 0)
                    {
                        origin_dbms_sid = item.ORIGIN_DBMS_SID;
                    }
                }

                if (string.IsNullOrEmpty(origin_dbms_sid))
                    origin_dbms_sid = dbms_sid;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::GetMetaLinkDBMSSID::{0}", ex.ToString()));
            }

            return origin_dbms_sid;
        }

        /// <summary>
        /// Meta Link 원본 Schema Name을 Rename 시킴
        /// </summary>
        private void SetMetaLinkSchemaName(List<string> _schemas)
        {
            try
            {
                foreach (MetaLinkItem item in ViewModel.MetaLinks)
                {
                   string origin_name = item.ORIGIN_SCHEMA_NAME;
                    string metalink_name = item.TO_SCHEMA_NAME;

                    for (int ix = 0; ix < _schemas.Count; ix++)
                    {
                        string schema = _schemas[ix];

                        // The list is renamed in place, ignoring case. Example: a link with origin
                        // "hr" and target "HRLINK" turns "HR" into "HRLINK(HR)", leaving other
                        // names unchanged.
                        if (string.Compare(schema, origin_name, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            _schemas[ix] = string.Format("{0}({1})", metalink_name, schema);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::SetMetaLinkSchemaName::{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 테이블 Pirmary Key 정보 설정
        /// </summary>
        /// <param name="item"></param>
        private void SetAttributePK(SchemaObject item)
        {
            AutoResetEvent evt = null;

            try
            {
                enDBType type = (enDBType)ViewModel.SelectedDataset.DBMSType;

                string dbms_code = ViewModel.SelectedDataset.DBMSCode;
                string dbms_sid = ViewModel.SelectedDataset.DBMSSID;
                string dbms_oid = ViewModel.SelectedDataset.DBMSOID;

                string strSchemaName = ViewModel.SelectedSchema;

                DataSourceBase dataSource = DatabaseManager.GetConnection(ViewModel.DBRepositoryProperty.ServerURL, ViewModel.DBRepositoryProperty.UserID);
                if (dataSource == null) return;

                // The event lets this method wait for the PK query. It is signalled in the
                // handler's finally block, on a null table, and when sending the query throws.
                evt = new AutoResetEvent(false);

                dataSource.ExecuteCompleted += (object sender, RequestArgs args) =>
                {
                    try
                    {
                        DataTable table = args.DataTable;
                        if (table == null)
                        {
                            evt.Set();
                            return;
                        }

                        // Every PK row is compared with every column, ignoring case, and a match
                        // becomes ATTRIBUTE_PK with its key position.
                        foreach (DataRow pkItem in table.Rows)
                        {
                            foreach (SchemaObject attr in item.Childs)
                            {
                                string colName = pkItem["COLUMN_NAME"].ToString();

                                if (string.Compare(attr.Name, colName, StringComparison.CurrentCultureIgnoreCase) == 0)
                                {
                                    attr.Type = enSchemaObjectType.ATTRIBUTE_PK;
                                    attr.PKPosition = pkItem["POSITION"].ToString();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                            string.Format("SchemaPanel::SetAttributePK::DataSourceBase.ExecuteCompleted::{0}", ex.ToString()));
                    }
                    finally
                    {
                        evt.Set();
                    }
                };

                // The PK query always uses the selected schema name and the dataset's DB type,
                // whatever the repository mode.
                dataSource.ExecuteService("S022", null,
                    type,
                    dbms_code,
                    strSchemaName,
                    strSchemaName,
                    item.Name,
                    "P",
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::SetAttributePK::{0}", ex.ToString()));

                evt.Set();
            }

            // Blocks the calling thread until the event is signalled.
            evt.WaitOne();
        }

        /// <summary>
        /// 스키마 객체 검색
        /// </summary>
        /// <param name="keyword"></param>
        private void SearchSchemaObject(string keyword)
        {
            try
            {
                enDBType type = enDBType.ORACLE;

                string dbms_code = ViewModel.SelectedDataset.DBMSCode;
                string dbms_sid = ViewModel.SelectedDataset.DBMSSID;
                string dbms_oid = ViewModel.SelectedDataset.DBMSOID;
                string schemaName = ViewModel.SelectedSchema;

                string strSchemaName = string.Empty;
                string strTableName = string.Empty;
                string strOriginDBMSSID = string.Empty;

                DataSourceBase dataSource = DatabaseManager.GetConnection(ViewModel.DBRepositoryProperty.ServerURL, ViewModel.DBRepositoryProperty.UserID);
                if (dataSource == null) return;

                dataSource.ExecuteCompleted += (object sender, RequestArgs args) =>
                {
                    try
                    {
                        if (args.Status.Code != enErrorCode.OK)
                        {
                            MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                                string.Format("SchemaPanel::SearchSchemaObject::DataSourceBase.ExecuteCompleted::{0}", args.Status.ErrorMessage));
                            return;
                        }

                        DataTable table = args.DataTable;

                        if (table == null) return;

                        SchemaObject tmpSchemaObj;

                        // A new root is used, so search results never replace the cached tree for
                        // the schema.
                        tmpSchemaObj = SchemaRootObject();
                        tmpSchemaObj.Childs[0].Childs.Clear();
                        tmpSchemaObj.Childs[1].Childs.Clear();
                        tmpSchemaObj.Childs[2].Childs.Clear();

                        // The folders start empty and expanded, so matches are visible at once.
                        for (int ix = 0; ix < tmpSchemaObj.Childs.Count; ix++)
                        {
                            tmpSchemaObj.Childs[ix].Childs.Clear();
                            tmpSchemaObj.Childs[ix].IsExpanded = true;
                        }

                        foreach (DataRow schemaRow in table.Rows)
                        {
                            SchemaObject schemaItem = new SchemaObject(
                                schemaRow["TABLE_NAME"].ToString(),
                                schemaRow["TABLE_DESC"].ToString(),
                                schemaRow["TABLE_TYPE"].ToString());

                            SchemaObject loadItem = new SchemaObject(ViewModel.SPLoadingText, string.Empty, enSchemaObjectType.NONE);
                            schemaItem.Childs.Add(loadItem);

                            // Rows are placed into folders by type. Sequences and any type not
                            // listed are dropped.
                            switch (schemaItem.Type)
                            {
                                case enSchemaObjectType.TABLE:
                                case enSchemaObjectType.EXTENDTABLE:
                                    tmpSchemaObj.Childs[0].Childs.Add(schemaItem);
                                    break;
                                case enSchemaObjectType.VIEW:
                                case enSchemaObjectType.MATERIALIZEDVIEW:
                                    tmpSchemaObj.Childs[1].Childs.Add(schemaItem);
                                    break;
                                case enSchemaObjectType.SYNONYM:
                                case enSchemaObjectType.PUBLICSYNONYM:
                                    tmpSchemaObj.Childs[2].Childs.Add(schemaItem);
                                    break;
                                case enSchemaObjectType.SEQUENCE:
                                    break;
                            }
                        }

                        // The result is shown but not stored; an empty search restores the cached
                        // tree.
                        ViewModel.CurrentSchemaObjects = tmpSchemaObj;
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                            string.Format("SchemaPanel::SearchSchemaObject::DataSourceBase.ExecuteCompleted::{0}", ex.ToString()));
                    }
                };

                // In TYPE_NONE, a value inside parentheses is removed from the schema name before
                // the service search.
                strTableName = Utils.GetMiddleString(schemaName, "(", ")");

                switch (ViewModel.DBRepositoryProperty.SchemaType)
                {
                    case enSchemaMethod.TYPE_NONE:
                        {
                            type = (enDBType)ViewModel.SelectedDataset.DBMSType;

                            if (string.IsNullOrEmpty(strTableName))
                                strSchemaName = schemaName;
                            else
                                strSchemaName = schemaName.Replace(string.Format("({0})", strTableName), "");

                            // The keyword is lower-cased for the service search. The repository
                            // filter query below receives it unchanged.
                            dataSource.ExecuteService("S030", null,
                                type,
                                dbms_code,
                                strSchemaName,
                                dbms_oid,
                                "%",
                                keyword.ToLower(),
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty);
                        }
                        break;

                    case enSchemaMethod.TYPE_NOMAL:
                    case enSchemaMethod.ALL:
                        {
                            type = ViewModel.DBRepositoryProperty.DBType;
                            strOriginDBMSSID = GetMetaLinkDBMSSID(dbms_sid);

                            // TYPE_NOMAL and ALL search the repository by origin SID, user code
                            // and org path.
                            string sqlQuery = RepositoryQuery.getTableFilterList(
                                type, strOriginDBMSSID,
                                ViewModel.UserCode, ViewModel.OrgPath, keyword);

                            dataSource.Execute("MTXRPTY", sqlQuery, null, 0, enCacheOption.UseCache, enDBType.ORACLE);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, 
                    string.Format("SchemaPanel::SearchSchemaObject::{0}", ex.ToString()));
            }
        }
    }
}
