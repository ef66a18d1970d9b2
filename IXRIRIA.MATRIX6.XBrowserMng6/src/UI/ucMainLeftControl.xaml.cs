/*
 * Builds and drives a left-hand navigation pane whose trees, search box and designer tiles are fed
 * by the `WidgetModel` found in `DataContext` and its `_vm`. On `Loaded` the control captures
 * `_model`, `_vm`, `_property` and `_viewerWindow`, then calls `LoadAllTreeItems`, which adds the
 * root items and asks `_vm` for folder contents. Results come back through `_vm` events
 * (`FolderFileLoaded`, `SearchFilesLoaded`); their handlers auto-expand the matching tree. Clicks
 * open items in `_viewerWindow`, and expansions or refresh icons request child folders. The
 * right-click menu stores or removes a per-user start screen in
 * `Settings.Default.DefaultScreenProfiles`. Tiles and the detail-search button start designer
 * processes or popup windows.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.XBrowserMng6.Common;
using IXRIRIA.MATRIX6.XBrowserMng6.Helper;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Properties;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// ucMainLeftControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucMainLeftControl : LeftControlBase
    {
        /// <summary>
        /// Assigned only in the `Loaded` handler from `_model._vm`. Nearly every handler below
        /// dereferences it, so they rely on `Loaded` having run with a `WidgetModel` as
        /// `DataContext`.
        /// </summary>
        public WidgetViewModel _vm;
        /// <summary>
        /// Stays null when `DataContext` is not a `WidgetModel`; the `Loaded` handler then skips
        /// all wiring and the tree is never loaded.
        /// </summary>
        public WidgetModel _model;
        /// <summary>
        /// Captured from `_vm.Property` at load; the start-screen menu and the designer launch read
        /// it, while other handlers read `_vm.Property` directly.
        /// </summary>
        public MatrixProperty _property;
        /// <summary>
        /// Set to `_vm.ActiveWindow` at load. Item clicks, popups and the screen lookup for
        /// designer launches go through it, and item clicks do nothing when it is null.
        /// </summary>
        public ViewerWindow _viewerWindow;
        /// <summary>
        /// RootCode 상하 분리
        /// </summary>
        public string RootCode { get; set; }
        /// <summary>
        /// All binding to the model is done later in the `Loaded` handler, because that handler is
        /// where `DataContext` is read.
        /// </summary>
        public ucMainLeftControl()
        {
            InitializeComponent();
            this.Loaded += ucMainLeftControl_Loaded;
        }

        /// Property is_search
        /// Search 존재 여부 (true 존재)
        private bool isSearch = true;
        /// <summary>
        /// Read only inside the `Loaded` handler, so setting it after the control has loaded does
        /// not change whether `gridSearch` is shown.
        /// </summary>
        public bool IsSearch
        {
            get { return isSearch; }
            set
            {
                this.isSearch = value;
            }
        }

        /// <summary>
        /// Does the one-time wiring for this pane: it resolves the model objects, subscribes to
        /// search results, loads the trees, then sets the visibility of the user tab, the search
        /// grid and the detail-search column. Any exception is logged at level 0 and swallowed, the
        /// same pattern every handler in this class follows.
        /// </summary>
        private void ucMainLeftControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            { 
                // Uses an `as` cast, so a foreign `DataContext` gives null instead of throwing;
                // everything after this depends on the null check.
                _model = this.DataContext as WidgetModel;
                if (_model != null)
                {
                    _vm = _model._vm;

                    _property = _vm.Property;
                    _viewerWindow = _vm.ActiveWindow;

                    // Subscribed before any search can run, so every `GetSearchFiles` result is
                    // expanded by `_vm_SearchFilesLoaded`.
                    _vm.SearchFilesLoaded += _vm_SearchFilesLoaded;

                    LoadAllTreeItems();
                    // The user tab is hidden only when both the bookmark and the my-document roots
                    // are disabled; if either is enabled, the tab is shown.
                    if (_model.VisibleBookMark == false && _model.VisibleMyDocument == false)
                    {
                        userTab.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        userTab.Visibility = Visibility.Visible;
                    }
                    if (IsSearch == false)
                        gridSearch.Visibility = Visibility.Collapsed;
                    else
                        gridSearch.Visibility = Visibility.Visible;

                    // The detail-search button column gets 32 units of width only when a
                    // `DetailSearchURL` is configured. A width of 0 hides the button without
                    // removing it from the layout.
                    if (!string.IsNullOrEmpty(_vm.Property.DetailSearchURL))
                    {
                        colDetailSearch.Width = new GridLength(32);
                    }
                    else
                    {
                        colDetailSearch.Width = new GridLength(0);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }

        #region TreeView Data결합 및 AutoExpand



        /// <summary>
        /// 전체 트리 아이템을 로딩하는 작업을 한다.
        /// </summary>
        public override void LoadAllTreeItems()
        {
            // Returns quietly when `_vm` is still null, for example when this override is called
            // before `Loaded` has run.
            if (_vm != null)
            {

                // `TreeViewLoadedFlag` lives on `_vm` and is set only after every step below
                // succeeds. An exception part-way leaves it false, so a later call repeats the
                // whole load.
                if (_vm.TreeViewLoadedFlag == false)
                {
                    try
                    {
                        // Subscribed before any `GetFolderFiles` request goes out, so each result,
                        // tagged with its `RootFolderType`, reaches the auto-expand logic in
                        // `_vm_FolderFileLoaded`.
                        _vm.FolderFileLoaded += _vm_FolderFileLoaded;

                        // Adds a folder `ShellItem` for the document root to both `MyReports` and
                        // `AllReports`, then requests its contents with the `MyFolder` root type.
                        // `AllReports` is the code-indexed collection that `GetRootCode` later
                        // walks to find an item's topmost parent.
                        if (_vm.Model.VisibleMyDocument == true)
                        {
                            //Document
                            _vm.Model.CurrentMyDocumentFolder = new ShellItem(_vm.Model.FLD_DOCUMENT, LanguageManager.lblMyFolder);
                            _vm.Model.CurrentMyDocumentFolder.ItemType = enResourceType.Folder;
                            _vm.Model.MyReports.Add(_vm.Model.CurrentMyDocumentFolder);
                            _vm.Model.AllReports.Add(_vm.Model.CurrentMyDocumentFolder);
                            _vm.GetFolderFiles("content_action", "searchMainMenuList", _model.FLD_DOCUMENT, RootFolderType.MyFolder);
                        }

                        // The bookmark root is added after the document root.
                        // `_vm_FolderFileLoaded` expands container 0 of `MyFolderTreeView` for
                        // `MyFolder` results and container 1 for `BookMarkFolder` results, which
                        // matches this add order when both roots are enabled.
                        if (_vm.Model.VisibleBookMark == true)
                        {
                            //Favorites
                            _vm.Model.CurrentBookMarkFolder = new ShellItem(_vm.Model.FLD_BOOKMARK, LanguageManager.lblFavorites);
                            _vm.Model.CurrentBookMarkFolder.ItemType = enResourceType.Folder;
                            _vm.Model.MyReports.Add(_vm.Model.CurrentBookMarkFolder);
                            _vm.Model.AllReports.Add(_vm.Model.CurrentBookMarkFolder);
                            _vm.GetFolderFiles("bookmark_action", "selectBookmarkListByFolder", _model.FLD_BOOKMARK, RootFolderType.BookMarkFolder);
                        }

                        // No root item is created here for the category tree;
                        // `_vm.GetCatagoryFolderFiles` fills it, and its result arrives with the
                        // `CataLogFolder` root type.
                        if (_vm.Model.VisibleCatagory == true)
                        {
                            //Catahory
                            _vm.GetCatagoryFolderFiles(RootFolderType.CataLogFolder);
                        }
                        // Notice, FAQ and QNA are fixed `Sites` items with relative portal paths,
                        // added to `Reports` ahead of the root menu. `LoadTreeChildItems` later
                        // keeps exactly these three codes when it clears `Reports`.
                        if (_model.VisibleNotice == true)
                        {
                            //Notice
                            ShellItem item = new ShellItem("REPINOTICE", LanguageManager.lblNotice);
                            // `FullPath` holds a server-relative page path, not a folder code; the
                            // item type `Sites` tells the viewer how to open it.
                            item.FullPath = "/portal/board/board_10010.jsp?board_code=NOTICE";
                            item.ItemType = enResourceType.Sites;
                            item.Description = LanguageManager.lblNotice;
                            item.TypeName = "Notice";
                            _vm.Model.Reports.Add(item);
                            _vm.Model.AllReports.Add(item);
                        }

                        if (_model.VisibleFAQ == true)
                        {
                            //FAQ
                            ShellItem item = new ShellItem("REPIFAQ", LanguageManager.lblFAQ);
                            item.FullPath = "/portal/board/board_20010.jsp?board_code=FAQ";
                            item.ItemType = enResourceType.Sites;
                            item.Description = LanguageManager.lblFAQ;
                            item.TypeName = "FAQ";
                            _vm.Model.Reports.Add(item);
                            _vm.Model.AllReports.Add(item);
                        }

                        if (_model.VisibleQNA == true)
                        {
                            //QandA
                            ShellItem item = new ShellItem("REPIQNA", LanguageManager.lblQandA);
                            item.FullPath = "/portal/board/board_10011.jsp?board_code=QNA";
                            item.ItemType = enResourceType.Sites;
                            item.Description = LanguageManager.lblQandA;
                            item.TypeName = "QNA";
                            _vm.Model.Reports.Add(item);
                            _vm.Model.AllReports.Add(item);
                        }

                        // Falls back to "DEFAULT" when `RootCode` is null or empty. For example,
                        // `RootCode` "" requests the DEFAULT menu, while `RootCode` "SALES"
                        // requests SALES.
                        string rootCode = "DEFAULT";
                        if (!string.IsNullOrEmpty(RootCode))
                            rootCode = RootCode;
                        // The root menu is loaded into `Reports` with `RootFolderType.RootFolder`,
                        // which is the only result type for which `_vm_FolderFileLoaded` performs
                        // depth-limited expansion of `mainTreeView`.
                        _vm.GetFolderFiles("content_action", "searchMainMenuList", rootCode, _vm.Model.Reports, RootFolderType.RootFolder, 1);

                        // Fills `_model.AllFolders` starting from an empty code, separately from
                        // the `Reports` collections above.
                        _vm.GetAllFolder(string.Empty,_model.AllFolders);

                        // Runs right after the requests are issued and expands whatever item is
                        // last in `mainTreeView` at that moment.
                        InitMainTree();

                        // Set last, so that only a fully completed load blocks repeat calls.
                        _vm.TreeViewLoadedFlag = true;
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 트리아이템을 확장한다.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="expand"></param>
        /// <param name="depth"></param>
        private void ExpandTreeItem(ItemsControl items, bool expand, int depth)
        {
            // Expands folder containers down to `OP03_TREE_AUTOVIEW_DEPTH` levels. With a depth
            // setting of 3 and a start of 1, top-level folders get depth 2 and their child folders
            // get depth 3, where recursion returns at once, so two levels open. With a setting of
            // 2, only top-level folders open.
            try
            {
                // The depth check comes before any work, so a call at or beyond the limit touches
                // nothing, including the container it was handed.
                if (depth >= _vm.Property.PortalProperty.OP03_TREE_AUTOVIEW_DEPTH)
                    return;
                foreach (var item in items.Items)
                {
                    ShellItem treeitem = item as ShellItem;
                    // Non-folder `ShellItem`s are skipped. An item that is not a `ShellItem` at
                    // all falls into the else branch and is treated like a folder.
                    if (treeitem != null && treeitem.ItemType != enResourceType.Folder)
                    {
                        //continue
                    }
                    else
                    {
                        // `GetTreeViewItem` forces container generation, and as a side effect it
                        // expands the containers it walks through while searching.
                        TreeViewItem treeViewItem = GetTreeViewItem(items, item);
                        if (treeViewItem != null)
                        {
                            //재귀 
                            ExpandTreeItem(treeViewItem, expand, depth + 1);
                            treeViewItem.IsExpanded = true;
                            // `UpdateLayout` makes the newly expanded item generate its child
                            // containers, so later lookups in this loop can find them.
                            treeViewItem.UpdateLayout();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
            return;
        }


        /// <summary>
        ///폴더 파일 로딩 메소드 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _vm_FolderFileLoaded(object sender, ReportInfoListArgs e)
        {
            try
            {
                // Decides, per root type of the loaded result, how that tree is auto-expanded.
                // Nothing happens unless `OP03_TREE_AUTOVIEW` is on. `FavFolder` results, produced
                // by refreshing folders under a bookmark root, are never auto-expanded.
                switch (e.RootType)
                {
                    case RootFolderType.RootFolder:
                        if (_vm.Property.PortalProperty.OP03_TREE_AUTOVIEW)
                        {
                            // A depth of 1 or less means only the roots are meant to show, so no
                            // recursive expansion is started.
                            if (_vm.Property.PortalProperty.OP03_TREE_AUTOVIEW_DEPTH > 1)
                            {
              
                                // Portal인 경우
                                ExpandTreeItem(mainTreeView, true, 1);
                            }
                        }
                        break;
                    case RootFolderType.MyFolder:
                        if (_vm.Property.PortalProperty.OP03_TREE_AUTOVIEW)
                        {
                            // Containers may not exist yet when the data arrives, so the expansion
                            // is hooked to the generator's `StatusChanged` event. `BeginInvoke`
                            // defers it until the dispatcher has finished the current generation
                            // pass. The handler stays subscribed and runs on every later status
                            // change too.
                            MyFolderTreeView.ItemContainerGenerator.StatusChanged += (sender2, e2) =>
                            {
                                MyFolderTreeView.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Index 0 is the first top-level row of `MyFolderTreeView`; a
                                    // missing container is ignored instead of throwing.
                                    var treeViewItem = MyFolderTreeView.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem; // 첫줄
                                    if (treeViewItem != null)
                                    {
                                        treeViewItem.IsExpanded = true;
                                    }
                                }));
                            };
                        }
                        break;
                    case RootFolderType.BookMarkFolder:
                        if (_vm.Property.PortalProperty.OP03_TREE_AUTOVIEW)
                        {
                            MyFolderTreeView.ItemContainerGenerator.StatusChanged += (sender2, e2) =>
                            {
                                MyFolderTreeView.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Index 1 is the second top-level row. When that row has no
                                    // container, the cast yields null and nothing is expanded.
                                    var treeViewItem = MyFolderTreeView.ItemContainerGenerator.ContainerFromIndex(1) as TreeViewItem;     // 두번째 줄
                                    if (treeViewItem != null)
                                    {
                                        treeViewItem.IsExpanded = true;
                                    }
                                }));
                            };
                        }
                        break;
                    case RootFolderType.CataLogFolder:
                        if (_vm.Property.PortalProperty.OP03_TREE_AUTOVIEW)
                        {
                            // For category results, every top-level category container is expanded
                            // instead of a single row.
                            catagoryTreeView.ItemContainerGenerator.StatusChanged += (sender2, e2) =>
                            {
                                catagoryTreeView.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // `Items.Count` is read when the deferred action runs, not
                                    // when the handler is attached, so rows added in between are
                                    // included.
                                    for (int i = 0; i < catagoryTreeView.Items.Count; i++)
                                    {
                                        var treeViewItem = catagoryTreeView.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                                        if (treeViewItem != null)
                                        {
                                            treeViewItem.IsExpanded = true;
                                        }
                                    }
                                }));
                            };
                        }
                        break;
                    case RootFolderType.FavFolder:      //프라퍼티에 있는 즐겨찾기
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }

        /// <summary>
        /// 보고서 목록 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private TreeViewItem mSelTreeItem = null;
        /// <summary>
        /// Sender is the `StackPanel` of a row template whose `TemplatedParent` is the
        /// `TreeViewItem`. Files are opened in `_viewerWindow`; folders toggle their expansion. A
        /// successful open records the row in `mSelTreeItem`. A failed open restores selection to
        /// the last successfully opened row.
        /// </summary>
        private void ItemClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                StackPanel stk = sender as StackPanel;
                TreeViewItem tvItem = stk.TemplatedParent as TreeViewItem;
                ShellItem item = (sender as FrameworkElement).DataContext as ShellItem;
                if (item != null && item.ItemType != enResourceType.Folder)
                {
                    if (_viewerWindow != null)
                    {
                        // `OpenFileItem` reports whether the item actually opened; only a true
                        // result updates `mSelTreeItem`.
                        bool isOpenFile = _viewerWindow.OpenFileItem(item);
                        if (false == isOpenFile)
                        {
                            /// 괘당 파일이 열리지 않았다면
                            EventHandler ee = null;
                            // `ee` is declared before the lambda so the lambda can unsubscribe
                            // itself. It therefore runs only on the first `LayoutUpdated` after
                            // the click.
                            ee = (a, d) =>
                            {
                                stk.LayoutUpdated -= ee;

                                // Runs after the synchronous selection at the end of `ItemClick`,
                                // so the clicked row is briefly selected and then selection moves
                                // back to the previously opened row. When no row has ever opened
                                // successfully, the clicked row stays selected.
                                if (mSelTreeItem != null)
                                    mSelTreeItem.IsSelected = true;
                            };
                            stk.LayoutUpdated += ee;
                        }
                        else
                        {
                            mSelTreeItem = tvItem;
                        }
                    }
                }
                // Only expansion is toggled here. Loading the children is left to
                // `TreeViewItem_Expanded`, which fires when `IsExpanded` becomes true.
                if (item != null && item.ItemType == enResourceType.Folder)
                {
                    // 이전에 java에서는 엔터 등 선택 시 key 하위 호출하였으나,
                    // LoadChildTreeItems(item.Code); -> PackageViewModel 에서 아이템 클릭시 key 하위 목록 이벤트가 다중 호출되어
                    // 폴더의 하위노드 중복 생성 증상이 발생할 수 있기에 LoadChildTreeItems(item.Code) 삭제합니다.

                    //폴더인 경우에는 하부 폴더가 있으면 펼친다.
                    {
                        if (!tvItem.IsExpanded)
                            tvItem.IsExpanded = true;
                        else
                            tvItem.IsExpanded = false;
                    }
                }
                // Runs for every click, including folders and items without a `ShellItem` context,
                // so the clicked row becomes the selected row.
                tvItem.IsSelected = true;

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }

        /// <summary>
        /// Returns the report name saved as this user's start screen, or an empty string when none
        /// is stored. The settings string is a dictionary serialized with `Global.SerializeXML`. It
        /// is keyed by `MTXEncoder.DoHash` of `UserCode` followed by `BaseURL`, so each user and
        /// server pair has its own entry. Each value is an XML user profile.
        /// </summary>
        private string GetDefaultScreenReportName()
        {
            string ret = string.Empty;
            try
            {
                string jsondata = Settings.Default.DefaultScreenProfiles;

                if (string.IsNullOrEmpty(jsondata))
                    return ret;
                // A settings value that does not deserialize to a dictionary gives null, which is
                // treated the same as no saved start screen.
                Dictionary<string, string> protocol = Global.DeSerializeXML<Dictionary<string, string>>(jsondata);
                if (protocol == null)
                    return ret;
                // The key concatenates the two values with no separator. For example, `UserCode`
                // "U01" and `BaseURL` "B" hash the string "U01B"; the setter in `ItemRightClick`
                // builds the key the same way.
                string rootHashKey = MTXEncoder.DoHash(string.Format("{0}{1}", _vm.Property.UserCode, _vm.Property.BaseURL));
                if (protocol.ContainsKey(rootHashKey) == false)
                    return ret;
                string strDefaultInfo = string.Empty;
                protocol.TryGetValue(rootHashKey, out strDefaultInfo);
                if (string.IsNullOrEmpty(strDefaultInfo))
                    return ret;
                XmlDocument doc = new XmlDocument();
                // With no resolver, `XmlDocument` does not fetch external DTDs or entities while
                // parsing the stored profile.
                doc.XmlResolver = null;
                doc.LoadXml(strDefaultInfo);
                // The stored name is read first, so an exception in the code lookup below still
                // returns it.
                ret = DefaultScreen.GetUserProfileValue(doc, "ReportName");

                string reportCode = DefaultScreen.GetUserProfileValue(doc, "ReportCode");
                // For codes starting with "REP", the current name is fetched from the server
                // through `_vm.GetFileInfo`, so a report renamed after being saved still matches
                // in `ItemRightClick`.
                if (reportCode.StartsWith("REP"))
                {
                    ShellItem fileItem = _vm.GetFileInfo(reportCode, false);
                    ret = fileItem.Name;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Builds a context menu on the fly for non-folder items only. It offers setting the start
        /// screen, removing it (enabled only when this item is the saved one), and adding the item
        /// as a tab when portal tabs are in use. Folders and rows without a `ShellItem` get no
        /// menu.
        /// </summary>
        private void ItemRightClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ShellItem item = (sender as FrameworkElement).DataContext as ShellItem;
                if (item == null) return;
                if (item.ItemType != enResourceType.Folder)
                {
                    ContextMenu cm = new ContextMenu();
                    bool isDefaultScreenItem = false;
                    string strDefaultScreen = string.Empty;
                    //디폴트 스크린 정보확인
                    strDefaultScreen = GetDefaultScreenReportName();
                    // Matching is by display name, ignoring case, not by code. Any report whose
                    // name equals the saved name, such as "Sales" and "SALES", gets an enabled
                    // remove entry.
                    if (string.Compare(item.Name, strDefaultScreen, true) == 0)
                    {
                        isDefaultScreenItem = true;
                    }
                    MenuItem setStartScreenItem = new MenuItem();
                    setStartScreenItem.Header = LanguageManager.lblStartScreenSetting;
                    // After confirmation, replaces this user's entry with a new profile built from
                    // the item's code, name and parent code, then saves the settings. It also
                    // points `_vm.Property.InitUrl` at the item code so the change applies in the
                    // running session.
                    setStartScreenItem.Click += (a, d) =>
                    {
                        // `ModalMessageBox` is given the active window's handle, so the prompt is
                        // modal to that window.
                        WinAPI.MessageBoxResult chk = _vm.ModalMessageBox(string.Format(LanguageManager.msgStartScreenSettingComplete, item.Name)
                            , LanguageManager.lblStartScreenSetting, MessageBoxButton.YesNo, (int)_vm.ActiveWindow.hWndActive);
                        if (chk == WinAPI.MessageBoxResult.Yes)
                        {
                            Dictionary<string, string> protocol = null;
                            string rootHashKey = MTXEncoder.DoHash(string.Format("{0}{1}", _property.UserCode, _property.BaseURL));
                            if (string.IsNullOrEmpty(Settings.Default.DefaultScreenProfiles))
                            {
                                protocol = new Dictionary<string, string>();
                            }
                            else
                            {
                                protocol = Global.DeSerializeXML<Dictionary<string, string>>(Settings.Default.DefaultScreenProfiles);
                                if (protocol == null)
                                    protocol = new Dictionary<string, string>();
                                // Any old entry is removed before `Add` below, because
                                // `Dictionary.Add` throws on a duplicate key.
                                if (protocol != null)
                                {
                                    if (protocol.ContainsKey(rootHashKey))
                                        protocol.Remove(rootHashKey);
                                }
                            }
                            XmlDocument doc = null;
                            doc = DefaultScreen.CreateUserProfile(_property.UserCode, _property.BaseURL, item.Code, item.Name, item.ParentCode);
                            // When `CreateUserProfile` returns null, the old entry has already
                            // been removed and nothing is added. Saving then clears this user's
                            // start screen instead of keeping the old one.
                            if (doc != null)
                            {
                                StringWriter sw = new StringWriter();
                                XmlWriter xmlww = XmlWriter.Create(sw);
                                doc.WriteTo(xmlww);
                                // The `XmlWriter` buffers its output, so it must be flushed before
                                // the `StringWriter` contents are read; otherwise the stored
                                // profile can be truncated.
                                xmlww.Flush();

                                string viewStateStr = sw.GetStringBuilder().ToString();
                                protocol.Add(rootHashKey, viewStateStr);
                            }
                            Settings.Default.DefaultScreenProfiles = Global.SerializeXML<Dictionary<string, string>>(protocol);
                            // `Save` writes the user settings, so the choice survives a restart;
                            // without it only the in-memory setting changes.
                            Settings.Default.Save();
                            _vm.Property.InitUrl = item.Code;
                        }
                    };
                    MenuItem removeStartScreenItem = new MenuItem();
                    removeStartScreenItem.IsEnabled = isDefaultScreenItem;
                    removeStartScreenItem.Header = LanguageManager.lblStartScreenRemove;
                    // Removes this user's entry after a Yes answer, saves, and restores `InitUrl`
                    // from `_vm.PortalProperty`. Each early return leaves the settings untouched.
                    removeStartScreenItem.Click += (a, d) =>
                    {
                        // Uses the standard WPF message box, not `_vm.ModalMessageBox`, so this
                        // prompt has no owner window.
                        MessageBoxResult result = System.Windows.MessageBox.Show(LanguageManager.msgStartSreenQuestion
                        , LanguageManager.lblStartScreenCancel, MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.Yes)
                        {
                            string jsondata = Settings.Default.DefaultScreenProfiles;
                            if (string.IsNullOrEmpty(jsondata))
                                return;
                            Dictionary<string, string> protocol = Global.DeSerializeXML<Dictionary<string, string>>(jsondata);
                            if (protocol == null)
                                return;
                            string rootHashKey = MTXEncoder.DoHash(string.Format("{0}{1}", _vm.Property.UserCode, _vm.Property.BaseURL));
                            if (protocol.ContainsKey(rootHashKey) == false)
                                return;
                            string strDefaultInfo = string.Empty;
                            protocol.TryGetValue(rootHashKey, out strDefaultInfo);
                            if (string.IsNullOrEmpty(strDefaultInfo))
                                return;
                            protocol.Remove(rootHashKey);
                            Settings.Default.DefaultScreenProfiles = Global.SerializeXML<Dictionary<string, string>>(protocol);
                            Settings.Default.Save();
                            _vm.Property.InitUrl = _vm.PortalProperty.InitUrl;
                        }
                    };
                    cm.Items.Add(setStartScreenItem);
                    cm.Items.Add(removeStartScreenItem);

                    /// 패널서비스
                    if (_model.Property.UsePortalTab == true)
                    {
                        /// Tab 윈도우에 하위 START
                        MenuItem addTabItem = new MenuItem();
                        addTabItem.Header = LanguageManager.lblAddTab;
                        addTabItem.Click += (a, d) =>
                        {
                            _model._vm.ActiveWindow.OpenFileItemAddTab(item);
                        };
                        cm.Items.Add(addTabItem);
                        /// Tab 윈도우에 하위 END
                    }
                    // The menu has no placement target and is opened directly, so it appears at
                    // its default placement, the mouse position.
                    cm.StaysOpen = true;
                    cm.IsOpen = true;
                }
                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }
        #endregion

        #region SEARCH

        private void btnSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The button and the Return key in `txtSearch` both go through `Search`, so they
            // behave the same.
            Search();
        }
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Search();
            }
        }
        /// <summary>
        /// An empty box restores the main tree and clears the previous results. Any other text
        /// hides the main tree, shows `searchTreeView` and asks `_vm` for matches;
        /// `_vm_SearchFilesLoaded` then expands them.
        /// </summary>
        private void Search()
        {
            try
            {
                //blank면 메인트리뷰를, 아니면 검색트리뷰를 보여준다.
                if (txtSearch.Text == string.Empty)
                {
                    mainTreeView.Visibility = Visibility.Visible;
                    searchTreeView.Visibility = Visibility.Collapsed;
                    _model.SearchReports.Clear();
                }
                else
                {
                    mainTreeView.Visibility = Visibility.Collapsed;
                    searchTreeView.Visibility = Visibility.Visible;
                    string sKeyWord = txtSearch.Text;
                    // A keyword containing "%" or "_" triggers an information message and is
                    // replaced by an empty keyword before the request. For example, "sales_2" is
                    // searched as "".
                    if (sKeyWord.IndexOf(@"%") >= 0 || sKeyWord.IndexOf(@"_") >= 0)
                    {
                        IXRIRIA.MATRIX6.DesignerModule.Util.MessageBox.ShowInformation(LanguageManager.msgKeyWordLimit);
                        sKeyWord = "";
                    }
              
                    _vm.GetSearchFiles(sKeyWord);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }

        /// <summary>
        /// 검색결과를 처리한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void _vm_SearchFilesLoaded(object sender, ReportInfoListArgs e)
        {
            // Every folder in the result tree is expanded without a depth limit, so all matches
            // are visible at once.
            ExpandAll(searchTreeView, true);
        }

        #endregion SEARCH

        #region GET DESIGNER
        /// <summary>
        /// designer List를 가져온다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void _vm_GetDesingerList(object sender, DesingerUseInfoList e)
        {
            // Rebuilds the designer tiles from the list of designer codes. The work is queued with
            // `Dispatcher.BeginInvoke` because it touches UI elements, which lets the event be
            // raised from a non-UI thread.
            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_4, "call _vm_GetDesingerList");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // An empty list leaves the existing tiles in place; the panel is cleared only
                    // when there is at least one code to show.
                    if (e.retList.Count > 0)
                    {
                        wrpTilePannel.Children.Clear();

                        MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_4, "desginer list count : " + e.retList.Count);
                        foreach (DesingerUseInfo item in e.retList)
                        {
                            StackPanel tileItem = null;

                            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_4, "desginer code : " + item.CODE);

                            // Each known code adds one tile whose name must match a case in
                            // `Tile_Click`; unknown codes add nothing, and a repeated code adds a
                            // repeated tile.
                            switch (item.CODE)
                            {
                                case "M0":    //meta
                                    tileItem = CreateTileItem("/XBrowserMng6;component/Resources/Images/iMETA.png", "i-META \nDesigner", "desMetaDesigner");
                                    wrpTilePannel.Children.Add(tileItem);
                                    break;
                                case "D0":    //design
                                    tileItem = CreateTileItem("/XBrowserMng6;component/Resources/Images/belveLia.png", "i-MATRIX \nDesigner", "desMatrixDesigner");
                                    wrpTilePannel.Children.Add(tileItem);
                                    break;
                                case "WD":    //canvas
                                    tileItem = CreateTileItem("/XBrowserMng6;component/Resources/Images/iCANVAS.png", "i-CANVAS \nDesigner", "desCanvas");
                                    wrpTilePannel.Children.Add(tileItem);
                                    break;
                                case "SD":    //canvas 6
                                    // The "SD" tile is added only when `CheckSDXAuthorityList`
                                    // returns false.
                                    if (!_model.CheckSDXAuthorityList())
                                    {
                                        // The title is built from `STUDIO_REPORT_TYPE` followed by
                                        // a line break and "Designer".
                                        tileItem = CreateTileItem("/XBrowserMng6;component/Resources/Images/iAUD3.png", $"{_property.PortalProperty.STUDIO_REPORT_TYPE}" + " \nDesigner", "desCanvas6");
                                        wrpTilePannel.Children.Add(tileItem);
                                    }
                                    break;
                                case "ST":    //Stream
                                    tileItem = CreateTileItem("/XBrowserMng6;component/Resources/Images/iStream.png", "i-STREAM \nDesigner", "desiStream");
                                    wrpTilePannel.Children.Add(tileItem);
                                    break;
                                case "CS":    //i-Meeting
                                    tileItem = CreateTileItem("/XBrowserMng6;component/Resources/Images/iMeeting.png", "i-Meeting", "desimeetting");
                                    wrpTilePannel.Children.Add(tileItem);
                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
                }
            }));
        }

        /// <summary>
        /// Returns a horizontal `StackPanel` that holds a MahApps `Tile` and a `Label`. The tile
        /// contains a 190 by 50 rounded `Border` with a 32 by 32 icon. The label's -150 left margin
        /// pulls the text back over that border, so icon and text appear as one tile.
        /// </summary>
        public StackPanel CreateTileItem(string imagePath, string title, string name)
        {
            StackPanel spItem = new StackPanel();
            Tile tileItem = new Tile();
            Border border = new Border();
            Image image = new Image();

            tileItem.Content = border;
            border.Child = image;
            image.VerticalAlignment = VerticalAlignment.Center;
            image.HorizontalAlignment = HorizontalAlignment.Left;
            image.Margin = new Thickness(10, 0, 0, 0);
            image.Width = 32;
            image.Height = 32;
            image.SnapsToDevicePixels = true;
            // Nearest-neighbour scaling, device-pixel snapping and `Stretch.None` keep the icon at
            // its native pixel size without blurring.
            RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.NearestNeighbor);
            image.Stretch = Stretch.None;
            // `imagePath` is a relative component URI into this assembly's resources.
            image.Source = new BitmapImage(new Uri(imagePath, UriKind.Relative));

            BrushConverter brushConverter = new BrushConverter();
            border.Background = (Brush)brushConverter.ConvertFrom("#FF383F4A");
            border.CornerRadius = new CornerRadius(4);
            border.Width = 190;
            border.Height = 50;
            tileItem.Cursor = Cursors.Hand;
            tileItem.Background = Brushes.White;
            // The click handler picks the action from `tileItem.Name`, so `name` has to be one of
            // the names `Tile_Click` knows.
            tileItem.Click += Tile_Click;
            // Looked up in `MainTabItem`'s own resources; if the key is absent, the `as` cast
            // gives null and the tile keeps its default style.
            tileItem.Style = MainTabItem.Resources["SmallTileStyle"] as Style;
            tileItem.Name = name;
            tileItem.FontWeight = FontWeights.Bold;

            Label txtTitle = new Label();
            txtTitle.Content = title;
            txtTitle.Margin = new Thickness(-150, 0, 0, 0);
            txtTitle.Foreground = new BrushConverter().ConvertFromString("#ffffff") as SolidColorBrush;
            txtTitle.VerticalAlignment = VerticalAlignment.Center;
            txtTitle.FontWeight = FontWeights.Normal;
            txtTitle.FontSize = 12;
            // The label covers part of the tile and would swallow clicks. Invoking the tile
            // through `ButtonAutomationPeer` raises its `Click` event, so clicking the text runs
            // `Tile_Click` just like clicking the tile.
            txtTitle.MouseDown += (a, e) =>
            {
                ButtonAutomationPeer peer = new ButtonAutomationPeer(tileItem);
                IInvokeProvider invokeProv = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                invokeProv.Invoke();
            };
            // Both the label and the tile carry the same name, but only the tile's name is read by
            // `Tile_Click`.
            txtTitle.Name = name;
            txtTitle.Cursor = tileItem.Cursor;

            spItem.Orientation = Orientation.Horizontal;
            spItem.Children.Add(tileItem);
            spItem.Children.Add(txtTitle);

            return spItem;
        }

        /// <summary>
        /// Chooses the designer or service to start from the name of the clicked `Tile`. Senders
        /// that are not tiles, and unknown names, do nothing.
        /// </summary>
        private void Tile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Tile btn = sender as Tile;
                if (btn != null)
                {
                    string tag = btn.Name;
                    switch (tag)
                    {
                        case "desMatrixDesigner":       //i-MATRIX
                            _vm.LaunchbelveLiaDesigner(_model);
                            break;
                        case "desMetaDesigner":         //i-CANVAS 설치 check
                            // The package is installed, or checked, before the executable is
                            // started, so the start never runs ahead of installation.
                            InstallHelper.InstallPackage(InstallPackageHelper.DesingerType.MetaDesinger, _property.BaseURL, _property.LanguageCode, "i-CANVAS");
                            ExecuteProcessHelper.ExecuteMetaDesinger(_model.Property);
                            break;
                        case "desCanvas":
                        case "desCanvas6":      //i-BIT 2010
                            #region CANVAS

                            // The window style is passed to the external designer as its enum
                            // name, e.g. `CANVAS` for "desCanvas" and `STQjSON` for "desCanvas6".
                            PopupWindow.WINDOW_STYLE desingerkind = PopupWindow.WINDOW_STYLE.VIEWER;
                            string appPath = _vm.Property.BaseURL;
                            string languageCode = _vm.Property.LanguageCode;
                            if (string.Compare(tag, "desCanvas", true) == 0) //캔버스
                            {
                                InstallHelper.InstallPackage(InstallPackageHelper.DesingerType.Canvas, appPath, languageCode, "i-CANVAS");
                                desingerkind = PopupWindow.WINDOW_STYLE.CANVAS;
                            }
                            if (string.Compare(tag, "desCanvas6", true) == 0) // Studio
                            {
                                InstallHelper.InstallPackage(InstallPackageHelper.DesingerType.Canvas6, appPath, languageCode, "i-CANVAS");
                                desingerkind = PopupWindow.WINDOW_STYLE.STQjSON;
                            }
                            // The designer executable is looked for in belveLiaBin6 under the
                            // parent of the assembly directory. If it is not there, nothing is
                            // launched and no message is shown.
                            string reportDesignerExePath = string.Format(@"{0}\belveLiaBin6\ReportDesigner.exe", Directory.GetParent(MatrixProperty.AssemblyDirectory));
                            if (File.Exists(reportDesignerExePath))
                            {
                                // The process gets three space-separated arguments: the UTF-8
                                // Base64 of `_property` as JSON, the window style, and the UTF-8
                                // Base64 of the JSON working area of the screen showing
                                // `_viewerWindow`. Base64 contains no spaces, so the split stays
                                // unambiguous, e.g. "<p> CANVAS <r>".
                                var json = Newtonsoft.Json.JsonConvert.SerializeObject(_property);
                                var base64string = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json));
                                string rectjson = string.Empty;
                                string rectbase64string = string.Empty;
                                int iscreen = IXRIRIA.MATRIX6.DesignerModule.Util.ScreenInfo.GetWindowVisibleScreenNumber(_viewerWindow);
                                // When the screen lookup returns -1, the third argument is an
                                // empty string, so the argument line ends with a trailing space
                                // and carries no area.
                                if (iscreen != -1)
                                {
                                    var sca = IXRIRIA.MATRIX6.DesignerModule.Util.ScreenInfo.GetScreenWorkingArea(iscreen);
                                    rectjson = Newtonsoft.Json.JsonConvert.SerializeObject(sca);
                                    rectbase64string = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(rectjson));
                                }
                                string args = string.Format("{0} {1} {2}", base64string, desingerkind, rectbase64string);
                                ExecuteProcessHelper.ExecuteProcess(reportDesignerExePath, args);

                            }

                            #endregion
                            break;
                        case "desimeetting":
                            // Starts the meeting service as a new process popup. `argv.Property`
                            // is filled from `_vm.Property` by `MatrixProperty.CopyValue`, then
                            // its service type, portal-menu flag, app name and start and skin
                            // pages are overridden.
                            RFBArgument argv = new RFBArgument();
                            argv.Property = new MatrixProperty();
                            MatrixProperty.CopyValue(_vm.Property, argv.Property);
                            argv.Property.AppInfo.ServiceType = enServiceType.SERVICE_T;
                            argv.Property.UsePortalMenu = true;
                            argv.Property.AppName = "i-Meeting";
                            // Tag 의 매개변수 Initurl, Skinurl 값을 설정해야 제목 부분을 변경하는 느낌이 들 것 같습니다.
                            argv.Property.InitUrl = "cs/conf_20010.jsp";
                            argv.Property.SkinUrl = "cs/iMeetingMainPage.xml";
                            argv.Tag = "";
                            ServiceViewModel.NewProcessPopup(argv);

                            break;
                        case "desiStream":
                            #region STREAM

                            // `reportDesignerExePath` and `desingerkind` are declared in the
                            // canvas section of the same switch; C# switch sections share one
                            // scope. They are assigned here before use, and removing the canvas
                            // section would break this case. Unlike the canvas tiles, no install
                            // step runs first.
                            reportDesignerExePath = string.Format(@"{0}\belveLiaBin6\ReportDesigner.exe", Directory.GetParent(MatrixProperty.AssemblyDirectory));
                            if (File.Exists(reportDesignerExePath))
                            {
                                var json = Newtonsoft.Json.JsonConvert.SerializeObject(_property);
                                var base64string = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json));

                                string rectjson = string.Empty;
                                string rectbase64string = string.Empty;
                                int iscreen = ScreenInfo.GetWindowVisibleScreenNumber(_viewerWindow);
                                if (iscreen != -1)
                                {
                                    var sca = ScreenInfo.GetScreenWorkingArea(iscreen);
                                    rectjson = Newtonsoft.Json.JsonConvert.SerializeObject(sca);
                                    rectbase64string = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(rectjson));
                                }

                                desingerkind = PopupWindow.WINDOW_STYLE.STREAM;

                                string args = string.Format("{0} {1} {2}", base64string, desingerkind, rectbase64string);

                                ExecuteProcessHelper.ExecuteProcess(reportDesignerExePath, args);
                            }

                            #endregion
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }

        /// <summary>
        /// 새로고침 이벤트.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nodeRefreshIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handles the refresh icon on a tree row: it re-requests the row's children and then
            // expands the row. The sender is the icon `Image`, whose parent `StackPanel` is
            // templated by the `TreeViewItem`.
            try
            {
                ShellItem item = (sender as FrameworkElement).DataContext as ShellItem;
                TreeView treeView = sender as TreeView;

                if (item != null)
                {
                    // The request is routed by the item's topmost ancestor; see `GetFolerFiles`.
                    GetFolerFiles(item);
                }
                Image image = sender as Image;
                StackPanel sp = image.Parent as StackPanel;
                TreeViewItem tvItem = sp.TemplatedParent as TreeViewItem;
                tvItem.IsExpanded = true;
                // Marking the event handled stops handlers further up the element tree from also
                // reacting to this mouse-down.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }


        /// <summary>
        /// 새로고침 이벤트.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void catagoryNodeRefreshIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The category refresh only re-requests the children; unlike the main-tree
                // refresh, it does not expand the row.
                ShellItem item = (sender as FrameworkElement).DataContext as ShellItem;
                if (item != null)
                {
                    GetCatagoryFolderFiles(item);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }

        /// <summary>
        /// Reloads one folder's children. Folders whose topmost ancestor code contains "BOOKMARK"
        /// use the bookmark action with the `FavFolder` root type; all others use
        /// `_vm.GetFolderFiles` with just the code. When `GetRootCode` returns null, the plain call
        /// is made.
        /// </summary>
        private void GetFolerFiles(ShellItem item, string TreeType = "Default")
        {
            try
            {
                ShellItem roorCode = GetRootCode(item);
                if (roorCode != null && roorCode.Code.Contains("BOOKMARK"))
                    _vm.GetFolderFiles("bookmark_action", "selectBookmarkListByFolder", item.Code, RootFolderType.FavFolder);
                else
                    _vm.GetFolderFiles(item.Code);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }
        private void GetCatagoryFolderFiles(ShellItem item)
        {
            try
            {
                // Any exception from the request is logged here instead of reaching the tree's
                // event handler.
                _vm.GetCatagoryFolderFiles(item.Code);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }
        /// <summary>
        /// Climbs `ParentCode` links through the code-indexed `_model.AllReports` until it reaches
        /// an item with no parent code. For example, "F3" with parent "F2", whose parent is
        /// "BOOKMARK_ROOT" with an empty parent code, returns the "BOOKMARK_ROOT" item. A lookup
        /// exception ends the climb with null.
        /// </summary>
        private ShellItem GetRootCode(ShellItem item)
        {
            try
            {
                if (item == null)
                    return null;
                if (string.IsNullOrEmpty(item.ParentCode))
                    return item;
                //상위폴더 코드를 확인한다.
                ShellItem temp = _model.AllReports[item.ParentCode];
                return GetRootCode(temp);   //제일 상위를 들어가고 리턴문을 탄다. 계속해서 리턴문을 타고 상위 폴더 리턴값을 찾으면
                //그대로 리턴 리턴 리턴
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
                return null;
            }
        }

        //트리뷰 아이템의 확장 이벤트.
        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {   
            /// @brief 트리뷰 아이템의 확장 이벤트.
            /// 데이터 템블릿 영역에다가 이벤트를 걸면 Collapsed 하고 Expanded 반복시 이벤트 발생하지 않음.
            /// 부모 Container인 TreeViewItem에 이벤트 걸으면 해결 됨.
            /// 서버로 부하가 발생하지 않게 하기 위해서 확장하면서 한번만 호출하도록 한다.

            TreeView tree = sender as TreeView;
            // The handler sits on a `TreeView`, and `Expanded` bubbles up from the row, so
            // `e.OriginalSource` is the expanded `TreeViewItem`. Programmatic expansions from
            // `ExpandTreeItem`, `ExpandAll`, `GetTreeViewItem` and `InitMainTree` arrive here too
            // and therefore also trigger child loads.
            TreeViewItem selectedItem = e.OriginalSource as TreeViewItem;
            // The sender's name decides which loader is used: the category tree asks for category
            // children, and every other tree goes through `GetFolerFiles`.
            if (tree.Name == "catagoryTreeView")
            {
                if (selectedItem != null)
                {
                    if (selectedItem.IsExpanded == true)
                    {
                        ShellItem item = selectedItem.DataContext as ShellItem;
                        if (item != null)
                        {
                            // Items with `IsLock` set to true are not reloaded when expanded.
                            if (item.IsLock == false)
                            {
                                GetCatagoryFolderFiles(item);
                            }
                        }
                    }
                }
            }
            else
            {
                if (selectedItem != null)
                {
                    if (selectedItem.IsExpanded == true)
                    {
                        ShellItem item = selectedItem.DataContext as ShellItem;
                        if (item != null)
                        {
                            if (item.IsLock == false)
                            {
                                GetFolerFiles(item);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Works like `ExpandTreeItem` but with no depth limit, so it recurses through every folder
        /// level currently reachable in the tree.
        /// </summary>
        private void ExpandAll(ItemsControl items, bool expand)
        {
            try
            {
                foreach (var item in items.Items)
                {
                    ShellItem treeitem = item as ShellItem;
                    if (treeitem != null && treeitem.ItemType != enResourceType.Folder)
                    {
                        //continue
                    }
                    else
                    {
                        // As in `ExpandTreeItem`, finding the container expands the containers
                        // searched along the way.
                        TreeViewItem treeViewItem = GetTreeViewItem(items, item);
                        if (treeViewItem != null)
                        {
                            //재귀 
                            ExpandAll(treeViewItem, expand);
                            treeViewItem.IsExpanded = true;
                            treeViewItem.UpdateLayout();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
            return;
        }

        #region TreeViewItemExpand 관련 ;

        //트리 뷰 아이템을 강제로 불러오게 한다.
        private TreeViewItem GetTreeViewItem(ItemsControl container, object item)
        {
            // Finds the `TreeViewItem` whose `DataContext` is `item`, searching depth-first below
            // `container`. It forces each level to create its containers by expanding it, applying
            // templates and bringing each child into view, because an unexpanded or virtualized
            // level has no containers to search. Everything walked stays expanded, even when the
            // search fails.
            if (container != null)
            {

                // Comparison is by object reference, so an equal but different data object is not
                // a match.
                if (container.DataContext == item)
                {
                    return container as TreeViewItem;
                }

                // Expand the current container
                if (container is TreeViewItem && !((TreeViewItem)container).IsExpanded)
                {
                    container.SetValue(TreeViewItem.IsExpandedProperty, true);
                }

                // Applying the template first makes sure the named `ItemsHost` part exists before
                // it is looked up.
                container.ApplyTemplate();
                ItemsPresenter itemsPresenter = (ItemsPresenter)container.Template.FindName("ItemsHost", container);

                //이미 데이터가 바인딩된 경우 놓친다. 이 경우 강제로 데이터 바인딩을 처리한다.
                if (itemsPresenter != null)
                {
                    itemsPresenter.ApplyTemplate();
                }
                else
                {
                    // The Tree template has not named the ItemsPresenter, 
                    // so walk the descendents and find the child.                
                    itemsPresenter = FindVisualChild<ItemsPresenter>(container);

                    // When even a descendant search finds no presenter, a layout pass is forced
                    // and the search is repeated.
                    if (itemsPresenter == null)
                    {

                        container.UpdateLayout();
                        itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                    }
                }

                // The items host panel is taken to be the presenter's first visual child, and its
                // child collection is read without further checks.
                Panel itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
                UIElementCollection uic = itemsHostPanel.Children;

                // Ensure virtualization for the items that have been created.
                // Will have no effect if the Tree is not virtualizing.
                var typedPanel = itemsHostPanel as MyVirtualizingStackPanel;

                // Children are searched in index order, each fully and depth-first before the
                // next, and the first match ends the whole search.
                for (int i = 0, count = container.Items.Count; i < count; i++)
                {
                    TreeViewItem subContainer;

                    if (typedPanel != null)
                    {
                        // With a `MyVirtualizingStackPanel` host, its `BringIntoView(i)` is called
                        // so that container `i` is realized before it is read.
                        typedPanel.BringIntoView(i);
                        subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
                    }
                    else
                    {
                        subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);

                        // Bring the item into view so  
                        // that the container will be generated.
                        subContainer.BringIntoView();
                    }

                    if (subContainer != null)
                    {
                        // Search the next level for the object.
                        TreeViewItem resultContainer = GetTreeViewItem(subContainer, item);
                        if (resultContainer != null)
                        {
                            return resultContainer;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first preorder search: each child is tested before its own descendants. It returns
        /// the first match of type `T`, or null when none exists below `visual`.
        /// </summary>
        private T FindVisualChild<T>(Visual visual) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// popup 이벤트.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nodePopupIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the row's item with `IsNew` and asks `_viewerWindow` to open it as a popup.
            // `e.Handled` is set after the try block, so the mouse-down stops here even when
            // opening throws.
            try
            {
                ShellItem item = (sender as FrameworkElement).DataContext as ShellItem;
                item.IsNew = true;
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_4, "is2010 : " + _vm.Property.AppInfo.IsSDIVersion().ToString());
                _viewerWindow.RaiseOpenPopup(item);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
            e.Handled = true;
        }

        /// <summary>
        /// 메인트리를 오픈한다.
        /// </summary>
        public void InitMainTree()
        {
            //처음 폴더를 오픈한다.
            try
            {
                // `UpdateLayout` generates the top-level containers first; then only the last
                // top-level row is expanded.
                mainTreeView.UpdateLayout();
                TreeViewItem tItem = (TreeViewItem)mainTreeView.ItemContainerGenerator.ContainerFromIndex(mainTreeView.Items.Count - 1);
                if (tItem != null)
                    tItem.IsExpanded = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button control = sender as Button;
                // The button's `Tag` holds the tab index as text; a `Tag` that does not parse as
                // an integer raises an exception that is logged, and the tab stays unchanged.
                int nTabIndex = int.Parse(control.Tag.ToString());
                this.MainTabControl.SelectedIndex = nTabIndex;
                MetroTabItem item = this.MainTabControl.Items[0] as MetroTabItem;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0, ex.ToString());
            }
        }
        #endregion

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            Search();
        }

        #region NotifyProperty
        //Red메시지에 의해 트리를 로드하는 빙법 public개방
        public override void LoadTreeChildItems(string folderCode)
        {
            try
            {
                // A null or empty folder code leaves the tree untouched. Otherwise every `Reports`
                // entry except the notice, FAQ and QNA items is removed, and the root menu for
                // `folderCode` is requested in their place.
                if (!string.IsNullOrEmpty(folderCode))
                {
                    // The loop runs from the last index down, so removing entry `i` never shifts
                    // an entry that has yet to be checked. For example, [REPINOTICE, REPIFAQ, A,
                    // B] loses B, then A, and ends as [REPINOTICE, REPIFAQ].
                    int nCnt = _vm.Model.Reports.Count - 1;
                    for (int i = nCnt; i >= 0; i--)
                    {
                        //공지사항 , QnA, FAQ 를 제외한 나머지, 여기서 부모폴더 하위 파일들을 가져오는 것
                        if (_vm.Model.Reports[i].Code != "REPINOTICE" && _vm.Model.Reports[i].Code != "REPIFAQ" && _vm.Model.Reports[i].Code != "REPIQNA")
                            _vm.Model.Reports.Remove(_vm.Model.Reports[i]);
                    }

                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_4, "LoadTreeChildItems ");
                    // The new menu is requested as `RootFolder`, so `_vm_FolderFileLoaded` applies
                    // the same depth-limited auto-expansion as on the first load.
                    _vm.GetFolderFiles("content_action", "searchMainMenuList", folderCode, _vm.Model.Reports, RootFolderType.RootFolder, 1);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Llevel_0
                    , ex.ToString() + "Header RootCodeSet Error");
            }
        }

        #endregion

        /// <summary>
        /// Opens the configured detail search in a viewer popup. A value starting with "REP" is
        /// treated as a report code and turned into a viewer URL carrying an SSO token; any other
        /// value is used as the URL as it is.
        /// </summary>
        private void BtnDetailSearch_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(_vm.Property.DetailSearchURL))
            {
                // The token is fetched for every click but is appended only to report-code URLs.
                var token = IXRIRIA.MATRIX6.DesignerModule.Common.Util.GetSSOToken(_vm.Property.BaseURL, _vm.Property.UserCode, "");

                string url = string.Empty;
                if (_vm.Property.DetailSearchURL.StartsWith("REP"))
                {
                    string openUrl = string.Format("{0}/{1}", _vm.Property.BaseURL, "portal/viewer.jsp");
                    // The enum is formatted by name. For example, `BaseURL` "B" and code "REP001"
                    // give "B/portal/viewer.jsp?id=REP001&attr1=false&restype=Report", and the
                    // token parameter is added after it.
                    url = string.Format("{0}?id={1}&attr1=false&restype={2}"
                                                    , openUrl
                                                    , _vm.Property.DetailSearchURL
                                                    , enResourceType.Report);

                    url += string.Format("&token={0}", token);
                }
                else
                {
                    url = _vm.Property.DetailSearchURL;
                }
                PopupWindow pw = new PopupWindow(_vm.Property, PopupWindow.WINDOW_STYLE.VIEWER, _vm.ActiveWindow, null
                    , url, null, null, null);
                /// 팝업도 Broker interface를 공유하도록 하기 위해 추가
                pw.RaiseOnBrokerCommand += (ss, ee) =>
                {
                    // Every broker command raised by the popup is passed to the active window's
                    // selected main content, so the popup drives the same command handling as the
                    // main view.
                    _vm.ActiveWindow.SelectMainContent.Broker_OnCommand(ee);
                };
                pw.Show();
            }
        }
    }
}
