/*
 * Dialog window for choosing a folder and file name to open, create or save a report, with server
 * repository folders, a per-user folder and local disks in one tree. Choosing a tree node fills
 * the list, either directly from the file system or through the biz service, whose replies are
 * moved to the dispatcher and checked against mExecutionKey. Keyword search runs on a
 * BackgroundWorker for local folders and as a server query otherwise. OK checks the name, builds
 * DialogResultInfo and closes through closeDialog, which saves the folder path for next time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.ObjectModel;

using iCANVAS.Dialog.Controls.TreeControl;
using iCANVAS.Dialog.Biz;
using iCANVAS.Dialog.Controls;

using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Interop;
using System.ComponentModel;
using iCANVAS.Common;
using IXRIRIA.ZENRELIO.Core.Util;

namespace iCANVAS.Dialog
{
    /// <summary>
    /// Main.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Main : Window, IDisposable
    {
        /// <summary>
        /// Biz service that reads folder tables, folder contents and search results; it is created
        /// in Main_Loaded, so handlers that run before the window loads must not reach it.
        /// </summary>
        private BizObject mBizService = null;
        /// <summary>
        /// Relays commands to and from another process: WndProc passes it incoming WM_COPYDATA
        /// commands, Main_Closed sends it "Close", and its OnClose event re-enables this window.
        /// </summary>
        private RPCHelper mRCPHelper = null;
        /// <summary>
        /// Tree root for the shared repository folders, set in init; its AuthorityNumber starts at
        /// 0 and is replaced when the biz service reports the default folder authority, and
        /// mnuFileMove_Click refreshes it after a move.
        /// </summary>
        private Node DefaultFolderNode = null;
        /// <summary>
        /// Tree root for templates; it exists only for a New dialog or a Save dialog whose user has
        /// role "D". A New dialog opens on it once the folder table is loaded.
        /// </summary>
        private Node TemplateFolderNode = null;
        /// <summary>
        /// Tree root for the user's own repository folder, refreshed by mnuFileMove_Click when a
        /// file is moved into that namespace.
        /// </summary>
        private Node MyDocumentFolderNode = null;
        /// <summary>
        /// Id of a folder row that was double-clicked before its tree node existed; when a later
        /// sub-folder reply adds a node with this id, that node is selected. Expanding, refreshing
        /// or changing the node clears it.
        /// </summary>
        private string mAutoSelectNodeId = null;
        /// <summary>
        /// Set before a tree selection made from the grid (Backspace or a folder double-click), so
        /// that once the new list is filled, focus moves to its first row and the flag is reset.
        /// </summary>
        private bool mReportListSearchFromGrid = false;
        /// <summary>
        /// Created on the first local keyword search and reused after that; cancelling and
        /// restarting it is coordinated through mFileSearchRestart.
        /// </summary>
        private BackgroundWorker mFileSearchWorker = null;
        /// <summary>
        /// Filter used to match file names. Filter and updateModules set it from the filter combo,
        /// and the worker thread reads it while it walks folders.
        /// </summary>
        private FileFilterNode mFileSearchFilter = null;
        /// <summary>
        /// Keyword of the latest Filter call, compared case-insensitively against local file names
        /// by findSubFolders.
        /// </summary>
        private string mFileSearchFilterText = null;
        /// <summary>
        /// Folder from which the worker's DoWork handler starts its recursive walk; it is set just
        /// before each run or restart.
        /// </summary>
        private DirectoryInfo mFileSearchRootFolder = null;
        /// <summary>
        /// Results shown in FSearchResult; each new search disposes the old items and replaces the
        /// whole collection, so the worker's queued adds go to the current one.
        /// </summary>
        private ObservableCollection<ReportNode> mFileSearchResult = null;
        /// <summary>
        /// Set when a search is asked for while the cancelled one still runs; that run's
        /// completion starts it.
        /// </summary>
        private bool mFileSearchRestart = false;
        /// <summary>
        /// Client for name checks, renames and deletes on the server; its completion event is
        /// handled in mReportServiceClient_OnExecuteCompleted.
        /// </summary>
        private ReportServiceClient mReportServiceClient = null;
        /// <summary>
        /// Last node passed to Model_OnNodeChanged; updateModules reloads this node's list when the
        /// file filter changes.
        /// </summary>
        private Node mLastSelectedNode = null;
        /// <summary>
        /// Key of the last list or search request; a SubItemsRead or Search reply whose key differs
        /// is ignored, so a slow reply for a folder already left cannot overwrite the current list.
        /// </summary>
        private string mExecutionKey = null;
        private const int SC_MOVE = 0xF010;
        /// <summary>
        /// WndProc marks this system command handled while the window is disabled, so the system
        /// menu cannot act on the window then.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Sets up the tree model images and events and hooks keyboard, grid, button and layout
        /// events. The data work waits for Main_Loaded, because the settings it checks and the
        /// window handle it hooks are used there.
        /// </summary>
        public Main()
        {
            InitializeComponent();
            this.ShowInTaskbar = false;

            this.Loaded += new RoutedEventHandler(Main_Loaded);

            // Images shown for the open and closed state of folder nodes; init and getSubFolders
            // give the same names to the folder nodes they create.
            FReportTree.Model.ExpandImage = "FO.png";
            FReportTree.Model.CollapsedImage = "FC.png";
            FReportTree.Model.UseRefresh = true;
            FReportTree.Model.ShowExpander = true;

            FReportTree.Model.OnRefreshClick += new EventHandler<NodeEventArgs>(Model_OnRefreshClick);
            FReportTree.Model.OnExpanded += new EventHandler<NodeEventArgs>(Model_OnExpanded);
            FReportTree.Model.OnNodeChanged += new EventHandler<NodeEventArgs>(Model_OnNodeChanged);
            
            // The path view shares the tree's model, so a selection made in either control is the
            // same node; getCurrentTreeNode falls back to the path view's current node.
            FTreePathView.Model = FReportTree.Model;

            FKeyWord.KeyDown += new KeyEventHandler(FKeyWord_KeyDown);
            FKeyWord.MouseLeftButtonUp += new MouseButtonEventHandler(FKeyWord_MouseLeftButtonUp);

            FReportList.SelectedCellsChanged += new SelectedCellsChangedEventHandler(FReportList_SelectedCellsChanged);
            this.Closed += new EventHandler(Main_Closed);

            mRCPHelper = new RPCHelper();
            mRCPHelper.OnClose += new EventHandler(mRCPHelper_OnClose);

            FReportList.PreviewKeyDown += new KeyEventHandler(FReportList_PreviewKeyDown);
            FSearchResult.PreviewKeyDown += new KeyEventHandler(FSearchResult_PreviewKeyDown);

            FSearchResult.SelectedCellsChanged += new SelectedCellsChangedEventHandler(FSearchResult_SelectedCellsChanged);

            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            FFileName.KeyDown += new KeyEventHandler(FFileName_KeyDown);

            // A font that cannot be built from the configured name is ignored and the default font
            // stays; initLocalization may set DialogSetting.DefaultFont later.
            try
            {
                if (!string.IsNullOrEmpty(ConfigManager.DefaultFont)) this.FontFamily = new FontFamily(ConfigManager.DefaultFont);
            }catch{}

            FContentAreaGrid.LayoutUpdated += new EventHandler(FContentAreaGrid_LayoutUpdated);
            this.SizeChanged += new SizeChangedEventHandler(Main_SizeChanged);
        }

        /// <summary>
        /// Enter in the file name box works like the OK button.
        /// </summary>
        void FFileName_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return) btnOK_Click(null, null); ;
        }

        #region Keyboard Event
        /// <summary>
        /// Enter on a file row confirms the dialog, and Enter on a folder row ("F0") opens that
        /// folder. Handled is set in both cases so the DataGrid does not also move to the next row.
        /// Backspace moves up one level: the row's ParentNode is the tree node being listed, and
        /// its Parent is the folder above it.
        /// </summary>
        void FSearchResult_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ReportNode node = FSearchResult.SelectedItem as ReportNode;
                if (node != null)
                {
                    if (node.ModuleCode != "F0")
                    {
                        e.Handled = true;
                        btnOK_Click(null, null);
                    }
                    else
                    {
                        e.Handled = true;
                        FReportGridRowDoubleClick(node);
                    }
                }
            }
            else if (e.Key == Key.Back)
            {
                ReportNode node = FSearchResult.SelectedItem as ReportNode;
                // At a top-level tree node the Parent is null, so Backspace does nothing there.
                if (node != null && node.ParentNode != null && node.ParentNode.Parent != null) 
                {
                    // The flag makes the list handler move focus to the first row once the parent
                    // folder's items arrive.
                    mReportListSearchFromGrid = true;
                    FReportTree.Model.SelectNode(node.ParentNode.Parent);
                }
            }
        }

        /// <summary>
        /// Same key handling as FSearchResult_PreviewKeyDown, for the normal folder list.
        /// </summary>
        void FReportList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ReportNode node = FReportList.SelectedItem as ReportNode;
                if (node != null)
                {
                    if (node.ModuleCode != "F0")
                    {
                        e.Handled = true;
                        btnOK_Click(null, null);
                    }
                    else
                    {
                        e.Handled = true;
                        FReportGridRowDoubleClick(node);
                    }
                }
            }
            else if (e.Key == Key.Back)
            {
                ReportNode node = FReportList.SelectedItem as ReportNode;
                if (node != null && node.ParentNode != null && node.ParentNode.Parent != null)
                {
                    mReportListSearchFromGrid = true;
                    FReportTree.Model.SelectNode(node.ParentNode.Parent);
                }
            }
        }
        #endregion Keyboard Event

        /// <summary>
        /// Re-enables the window that mnuAuthority_Click disabled when it started the external
        /// process.
        /// </summary>
        void mRCPHelper_OnClose(object sender, EventArgs e)
        {
            this.IsEnabled = true;
        }

        /// <summary>
        /// Saves the window size and the tree column width for the next opening, then tells the
        /// helper process that the dialog has closed.
        /// </summary>
        void Main_Closed(object sender, EventArgs e)
        {
            double width = FContentAreaGrid.ColumnDefinitions[0].ActualWidth;
            DialogSetting.SetDialogWindowSize(this);
            DialogSetting.SetDialogTreeAreaWidth(width);
            DialogSetting.SaveDialogConfig();

            mRCPHelper.SendCommand("Close", new object[] { "" });
        }

        /// <summary>
        /// Keeps the tree column at most 100 pixels narrower than the window, so the list always
        /// keeps some width. For example, with Width 800 and a tree 750 wide, 750+100 &gt;= 800, so
        /// the column is set to 700.
        /// </summary>
        void FContentAreaGrid_LayoutUpdated(object sender, EventArgs e)
        {
            double LeftTreeAreaWidth = FContentAreaGrid.ColumnDefinitions[0].ActualWidth;
            if (LeftTreeAreaWidth + 100 >= this.Width)
            {
                FContentAreaGrid.ColumnDefinitions[0].Width = new GridLength(this.Width - 100, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Same limit as FContentAreaGrid_LayoutUpdated, applied again when the window shrinks.
        /// </summary>
        void Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double LeftTreeAreaWidth = FContentAreaGrid.ColumnDefinitions[0].ActualWidth;
            if (LeftTreeAreaWidth + 100 >= this.Width)
            {
                FContentAreaGrid.ColumnDefinitions[0].Width = new GridLength(this.Width - 100, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// The tree's own current node wins; the path view's node is used when the tree has none,
        /// because both share one model.
        /// </summary>
        Node getCurrentTreeNode()
        {
            return FReportTree.CurrentNode == null ? FTreePathView.CurrentNode : FReportTree.CurrentNode;
        }

        /// <summary>
        /// Saves the folder path of the current node so setCurrentFolderExpand can reopen it, then
        /// sets DialogResult, which closes the dialog. A failure while saving is only logged, so
        /// the dialog still closes with the given result.
        /// </summary>
        private void closeDialog(bool result)
        {
            #region Set Path
            try
            {
                Path path = new Path();
                path.Domain = DialogSetting.ReportServiceURL;
                path.ModuleCode = DialogSetting.ModuleCodes;

                path.Paths = new List<string>();

                Node p = getCurrentTreeNode();
                // After OK, the namespace of the chosen result is kept; on Cancel the namespace of
                // the current tree node is used.
                if (DialogResultInfo != null) path.FolderNamespace = DialogResultInfo.FolderNameSpace;
                else path.FolderNamespace = p.FolderNameSpace;

                // Walking Parent links gives the ids leaf first, and the stack turns them root
                // first. For example, a node C under B under root A is pushed C, B, A and popped
                // A, B, C, so Paths becomes [A, B, C].
                Stack<Node> paths = new Stack<Node>();
                if (p != null)
                {
                    for (; p != null; p = p.Parent)
                    {
                        paths.Push(p);
                    }
                }

                while (paths.Count > 0)
                {
                    p = paths.Pop();
                    path.Paths.Add(p.Id);
                }
                // A path inside the template root is not saved, so the last remembered folder
                // stays unchanged.
                if (path.Paths.Count > 0 && path.Paths[0] == "REPORT_TEMPLATE")
                {
                }
                else
                {
                    DialogSetting.setCurrentFolderPath(path);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("closeDialog", ex);
            }
#endregion
            this.DialogResult = result;
        }

        /// <summary>
        /// Reopens the last saved folder: it collapses the tree, then loads the sub-folders of each
        /// saved id in turn so the next id can be found. It stops at the first id that has no node
        /// and selects the deepest node found. It returns true even when nothing is found, and
        /// false only if an exception occurs.
        /// </summary>
        private bool setCurrentFolderExpand()
        {
            try
            {

                bool findNode = false;
                Path path = DialogSetting.getCurrentFolderPath(DialogSetting.ReportServiceURL, DialogSetting.ModuleCodes);
                if (path != null && path.Paths != null)
                {
                    FReportTree.Model.CollapsedAll();
                    Node findedNode = null;
                    foreach (string id in path.Paths)
                    {
                        findedNode = FReportTree.Model.FindNode(id);
                        if (findedNode == null) break;
                        getSubFolderList(findedNode);
                        findNode = true;
                    }

                    if (findNode)
                    {
                        FReportTree.Model.Update();
                        if (findedNode != null)
                        {
                            FTreePathView.Model.SelectNode(findedNode);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("setCurrentFolderExpand", ex);
                return false;
            }
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            closeDialog(false);
        }

        /// <summary>
        /// Adds the extension of the selected filter to the name. If no filter is selected, or the
        /// filter throws, the name is returned unchanged.
        /// </summary>
        string setFileExtention(string fileName)
        {
            try
            {
                FileFilterNode currentFilter = FFileFilter.SelectedItem as FileFilterNode;
                return currentFilter.AddFileExtention(fileName);
            }
            catch
            {
                return fileName;
            }
        }

        /// <summary>
        /// Checks the chosen name and closes the dialog or asks a service. A local folder is
        /// checked here with File.Exists. For a repository folder the window is disabled and the
        /// report service is asked; mReportServiceClient_OnExecuteCompleted finishes the work and
        /// re-enables the window. The folder comes from the tree and the report from whichever grid
        /// is visible.
        /// </summary>
        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(FFileName.Text.Trim()))
            {
                string msg = ResourceManager.getLanguage("msgInputFilename", "Please enter the file name.");
                string MessageTitle = ResourceManager.getLanguage("MessageTitle", "BI MATRIX");

                MessageBox.Show(msg, MessageTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            Node selectedFolderNode = null;
            ReportNode selectedReportNode = null;

            // With the folder list visible, having no selected row is allowed; in search mode a
            // row must be selected, or nothing happens.
            if (FReportList.Visibility == Visibility.Visible)
            {
                selectedFolderNode = getCurrentTreeNode();
                selectedReportNode = FReportList.SelectedItem as ReportNode;
            }
            else
            {
                //As Search Result
                selectedReportNode = FSearchResult.SelectedItem as ReportNode;
                if (selectedReportNode == null) return;
                selectedFolderNode = getCurrentTreeNode();
            }

            if (selectedFolderNode == null) return;

            // When no row is chosen, a stand-alone node is built in the current folder so the rest
            // of the method can read the parent folder code and namespace. Its module code is the
            // first entry of ModuleCodes without quotes; for example " 'AB','CD'" gives AB, and
            // "R0" is kept if the list is empty.
            if (selectedReportNode == null)
            {
                selectedReportNode = new ReportNode();
                selectedReportNode.ModuleCode = "R0";
                selectedReportNode.ParentFolderCode = selectedFolderNode.Id;
                selectedReportNode.FileCode = "";
                selectedReportNode.FileName = "";
                selectedReportNode.FolderNameSpace = selectedFolderNode.FolderNameSpace;
                selectedReportNode.ParentNode = selectedFolderNode;
                string[] mods = DialogSetting.ModuleCodes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (mods.Length > 0) selectedReportNode.ModuleCode = mods[0].Replace("'", "").Trim();
            }

            // If a folder row is chosen or the typed name differs from the row's name, the request
            // carries only the module list; otherwise it carries that row's FileCode and its own
            // quoted module code, joined by the § separator.
            string selectedNodeInfo = "";
            if (selectedReportNode.ModuleCode == "F0" || selectedReportNode.FileName != FFileName.Text)
                selectedNodeInfo = "§"+DialogSetting.ModuleCodes;
            else
                selectedNodeInfo = selectedReportNode.FileCode + "§'" + selectedReportNode.ModuleCode + "'";
            
                // Local files: the parent folder code of a local node is a directory path, so the
                // typed name is joined to it.
                if (selectedReportNode.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
                {
                    string newPath = "";
                        newPath = System.IO.Path.Combine(selectedReportNode.ParentFolderCode, FFileName.Text);
                        DialogResultInfo = new FileDialogResult();
                        DialogResultInfo.FileCode = newPath;
                        DialogResultInfo.FileName = FFileName.Text;
                        DialogResultInfo.FileDescription = FFileDescription.Text;
                        DialogResultInfo.FolderCode = selectedReportNode.ParentFolderCode;
                        DialogResultInfo.FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;


                        // Open and New need the file to exist; a missing file shows a message and
                        // the dialog stays open.
                        if (DialogSetting.DialogType == enDialogType.Open || DialogSetting.DialogType == enDialogType.New)
                        {
                            if (!File.Exists(newPath))
                            {
                                string msg = ResourceManager.getLanguage("msgFilenotfound", "'{0}'\ndoes not exist. \nPlease check the file name and try again.");
                                msg = string.Format(msg, newPath);
                                MessageBox.Show(msg, ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                closeDialog(true);
                            }
                        }
                        else//Save , SaveAs
                        {
                            // When saving, the selected filter's extension is added to the
                            // returned name, and the path that is checked and returned names that file.
                            DialogResultInfo.FileName = setFileExtention(FFileName.Text);
                            // newPath is rebuilt with the extended name, so both the existence
                            // check and FileCode name the file that will be written.
                            DialogResultInfo.FileCode = newPath = System.IO.Path.Combine(selectedReportNode.ParentFolderCode, DialogResultInfo.FileName);
                            if (!File.Exists(newPath))
                            {
                                closeDialog(true);
                            }
                            else
                            {
                                string msg = ResourceManager.getLanguage("msgOverwrite", "'{0}' already exists. Do you want to overwrite?");
                                // The question shows the name as typed, without the added
                                // extension; No leaves the dialog open.
                                if (MessageBox.Show(string.Format(msg, FFileName.Text), ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    closeDialog(true);
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                }
                else
                {
                            // The window stays disabled until the service reply arrives; WndProc
                            // also blocks system commands while it is disabled.
                            ShowHideProgressBar(true);
                            this.IsEnabled = false;
                            if (DialogSetting.DialogType == enDialogType.Open || DialogSetting.DialogType == enDialogType.New)
                            {
                                // Open and New pass the name as typed; the last argument tells the
                                // service whether the folder is in the shared repository
                                // namespace.
                                mReportServiceClient.Execute(enFileDialogServiceType.CheckOpenFileName, selectedReportNode.ParentFolderCode, FFileName.Text, selectedReportNode.ModuleCode, selectedReportNode, selectedReportNode.FolderNameSpace == enFolderNameSpace.nsRepository, selectedNodeInfo);
                            }
                            else
                            {
                                // Save passes the name without the filter's extension; the reply
                                // handler adds the extension again when it builds the result.
                                FileFilterNode currentFilter = FFileFilter.SelectedItem as FileFilterNode;
                                mReportServiceClient.Execute(enFileDialogServiceType.CheckSaveFileName, selectedReportNode.ParentFolderCode, currentFilter.RemoveFileExtention(FFileName.Text), selectedReportNode.ModuleCode, selectedReportNode, selectedReportNode.FolderNameSpace == enFolderNameSpace.nsRepository, selectedNodeInfo);
                            }
                }
        }

        /// <summary>
        /// Result of the dialog. It is built on OK just before closeDialog(true), which also reads
        /// its FolderNameSpace; on Cancel it is not set by this class.
        /// </summary>
        public FileDialogResult DialogResultInfo { get; set; }

        /// <summary>
        /// Hidden keeps the bar's layout space, unlike Collapsed.
        /// </summary>
        private void ShowHideProgressBar(bool show)
        {
            if (show) FLoadingBar.Visibility = Visibility.Visible;
            else FLoadingBar.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sets the window font and the captions of columns, labels, buttons and menu items from
        /// the language resources; each lookup supplies an English fallback. The OK button reads
        /// Open for Open and New dialogs, and Save otherwise.
        /// </summary>
        private void initLocalization()
        {
            if(!string.IsNullOrEmpty(DialogSetting.DefaultFont)) this.FontFamily = new FontFamily(DialogSetting.DefaultFont);

            KEY_REPORT_NAME.Header = ResourceManager.getLanguage("KEY_REPORT_NAME","File Name");
            KEY_REPORT_SIZE.Header = ResourceManager.getLanguage("KEY_REPORT_SIZE","Size");
            KEY_OWNER_CODE.Header = ResourceManager.getLanguage("KEY_OWNER_CODE","Author");
            KEY_CREATE_DATE.Header = ResourceManager.getLanguage("KEY_CREATE_DATE","Created");
            KEY_MODIFY_DATE.Header = ResourceManager.getLanguage("KEY_MODIFY_DATE","Modified");
            KEY_REPORT_DESC.Header = ResourceManager.getLanguage("KEY_REPORT_DESC","Description");

            // The search grid reuses the list's resource keys, except for the folder column.
            KEY_REPORT_SEARCH_NAME.Header = ResourceManager.getLanguage("KEY_REPORT_NAME","File Name");
            KEY_REPORT_SEARCH_PATH.Header = ResourceManager.getLanguage("KEY_REPORT_PATH","Folder");
            KEY_REPORT_SEARCH_SIZE.Header = ResourceManager.getLanguage("KEY_REPORT_SIZE","Size");
            KEY_OWNER_SEARCH_CODE.Header = ResourceManager.getLanguage("KEY_OWNER_CODE","Author");
            KEY_MODIFY_SEARCH_DATE.Header = ResourceManager.getLanguage("KEY_MODIFY_DATE","Modified");
            KEY_REPORT_SEARCH_DESC.Header = ResourceManager.getLanguage("KEY_REPORT_DESC","Description");

            lblFileName.Text = ResourceManager.getLanguage("lblName",  "File Name");
            lblFileDesc.Text = ResourceManager.getLanguage("lblDescription", "Description");

            if (DialogSetting.DialogType == enDialogType.Open || DialogSetting.DialogType == enDialogType.New) btnOK.Content = ResourceManager.getLanguage("lblOpen",  "Open");
            else btnOK.Content = ResourceManager.getLanguage("lblSave",  "Save");
            btnCancel.Content = ResourceManager.getLanguage("lblCancel",  "Cancel");

            mnuRename.Header = ResourceManager.getLanguage("mnuRename",  "Rename");
            mnuRemove.Header = ResourceManager.getLanguage("mnuRemove",  "Delete");
            mnuCreateFolder.Header = ResourceManager.getLanguage("mnuCreateFolder",  "Create New Folder");
            mnuAuthority.Header = ResourceManager.getLanguage("mnuAuthority",  "Authority Settings");
            mnuCategory.Header = ResourceManager.getLanguage("mnuCategorySetting","Category Settings");

            mnuBackUpRestore.Header = ResourceManager.getLanguage("MNU_BACKUP_RESTORE",  "Backup/Restore");
            mnuBackup.Header = ResourceManager.getLanguage("MNU_REPORT_BACKUP",  "Backup");
            mnuRestore.Header = ResourceManager.getLanguage("MNU_REPORT_RESTORE",  "Restore");
            FSearchResultEmptyText.Text = ResourceManager.getLanguage("msgSearchResultEmpty",  "No matches found.");
            mnuFileMove.Header = ResourceManager.getLanguage("lblFileMove",  "Move");


            mnuSearchRename.Header = ResourceManager.getLanguage("mnuRename", "Rename");
            mnuSearchRemove.Header = ResourceManager.getLanguage("mnuRemove", "Delete");
            mnuSearchAuthority.Header = ResourceManager.getLanguage("mnuAuthority", "Authority Settings");
            mnuSearchCategory.Header = ResourceManager.getLanguage("mnuCategorySetting", "Category Settings");

            mnuSearchBackUpRestore.Header = ResourceManager.getLanguage("MNU_BACKUP_RESTORE", "Backup/Restore");
            mnuSearchBackup.Header = ResourceManager.getLanguage("MNU_REPORT_BACKUP", "Backup");
            mnuSearchRestore.Header = ResourceManager.getLanguage("MNU_REPORT_RESTORE", "Restore");
        }

        /// <summary>
        /// Builds the tree roots according to the dialog type and the namespace bits in
        /// DialogSetting.FolderNameSpace. New shows only the template root. The other types add My
        /// Folder, Public Folders and My PC, in that order, for each bit that is set. Any error is
        /// logged and the roots already added stay in the tree.
        /// </summary>
        private void init()
        {
            try
            {
                Node myComputer = null;
                Node s = null;
            //Editing Templates
                if (DialogSetting.DialogType == enDialogType.New || (DialogSetting.DialogType == enDialogType.Save && DialogSetting.HasUserRole("D")))
                {
                    myComputer = FReportTree.Model.Add("REPORT_TEMPLATE", ResourceManager.getLanguage("TemplateFolderName", "Template"), null);
                    myComputer.ExpandImage = "FO.png";
					myComputer.CollapsedImage = "FC.png";
                    myComputer.FolderCode = "REPORT_TEMPLATE";
                    // Repository roots start with authority 0 until
                    // mBizService_OnDefaultFolderAuthorityReaded writes the values the service
                    // returns.
                    myComputer.AuthorityNumber = 0;
                    myComputer.FolderNameSpace = enFolderNameSpace.nsRepository;
                    TemplateFolderNode = myComputer;
                }

                if (DialogSetting.DialogType != enDialogType.New)
                {
                    // Each root is added only when its namespace bit is set in the FolderNameSpace
                    // mask.
                    if ((DialogSetting.FolderNameSpace & (int)enFolderNameSpace.nsRepositoryMydocument) == (int)enFolderNameSpace.nsRepositoryMydocument)
                    {
                        // The id and folder code include the user code, so this root stands for
                        // the current user's own folder.
                        myComputer = FReportTree.Model.Add("MYDOCUMENT." + DialogSetting.UserCode, ResourceManager.getLanguage("MydocumentFolderName", "My Folder"), null);
                        myComputer.ExpandImage = "MYDOCUMENT.png";
                        myComputer.CollapsedImage = "MYDOCUMENT.png";
                        myComputer.FolderCode = "MYDOCUMENT." + DialogSetting.UserCode;
                        // Authority 7 sets bits 1, 2 and 4, so the context menu allows renaming,
                        // deleting and creating folders here.
                        myComputer.AuthorityNumber = 7;
                        myComputer.FolderNameSpace = enFolderNameSpace.nsRepositoryMydocument;
                        MyDocumentFolderNode = myComputer;
                        if (s == null) s = myComputer;
                    }


                    if ((DialogSetting.FolderNameSpace & (int)enFolderNameSpace.nsRepository) == (int)enFolderNameSpace.nsRepository)
                    {
                        myComputer = FReportTree.Model.Add("DEFAULT", ResourceManager.getLanguage("SharedFolderName", "Public Folders"), null);
                        myComputer.ExpandImage = "FO.png";
                        myComputer.CollapsedImage = "FC.png";
                        myComputer.FolderCode = "DEFAULT";
                        myComputer.AuthorityNumber = 0;
                        myComputer.FolderNameSpace = enFolderNameSpace.nsRepository;
                        DefaultFolderNode = myComputer;
                        if (s == null) s = myComputer;
                    }


                    if ((DialogSetting.FolderNameSpace & (int)enFolderNameSpace.nsLocalMyComputer) == (int)enFolderNameSpace.nsLocalMyComputer)
                    {
                        // The My PC root has no FolderCode or Tag, so selecting it clears the list
                        // and a keyword search there does nothing. ExecuteSubNodes keeps
                        // Model_OnExpanded from replacing its fixed children.
                        myComputer = FReportTree.Model.Add("MY_COMPUTER", ResourceManager.getLanguage("lblLocal", "My PC"), null);
                        myComputer.ExpandImage = "PC.png";
                        myComputer.CollapsedImage = "PC.png";
                        myComputer.FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
                        myComputer.AuthorityNumber = 0;
                        myComputer.ExecuteSubNodes = true;
                        try
                        {
                            Node subNode = null;
                            string str = null;
                            DirectoryInfo dInfo = null;

                            // Get Desktop directory
                            str = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                            if (Directory.Exists(str))
                            {
                                try
                                {
                                    dInfo = new DirectoryInfo(str);
                                    subNode = myComputer.Add(dInfo.FullName, ResourceManager.getLanguage("DesktopFolderName", "DeskTop"));
                                    subNode.ExpandImage = "DESK_TOP.png";
                                    subNode.CollapsedImage = "DESK_TOP.png";
                                    subNode.FolderCode = dInfo.FullName;
                                    subNode.FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
                                    subNode.Tag = dInfo;
                                    subNode.AuthorityNumber = 7;
                                    if (s == null) s = subNode;
                                }
                                catch (Exception ex)
                                {
                                    LogManager.WriteLog("DESK_TOP", ex);
                                }
                            }

                            // Get Personal (My Documents in XP) directory
                            str = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            if (Directory.Exists(str))
                            {
                                try
                                {
                                    dInfo = new DirectoryInfo(str);
                                    subNode = myComputer.Add(dInfo.FullName, ResourceManager.getLanguage("MyDocumentLocalFolderName", "My Documents"));
                                    subNode.ExpandImage = "MYDOCUMENT_LOCAL.png";
                                    subNode.CollapsedImage = "MYDOCUMENT_LOCAL.png";
                                    subNode.FolderCode = dInfo.FullName;
                                    subNode.FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
                                    subNode.Tag = dInfo;
                                    subNode.AuthorityNumber = 7;
                                    if (s == null) s = subNode;
                                }
                                catch (Exception ex)
                                {
                                    LogManager.WriteLog("MYDOCUMENT_LOCAL", ex);
                                }

                            }

                            //Get Download Directory
                            str = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\Downloads");
                            if (Directory.Exists(str))
                            {
                                try
                                {
                                    dInfo = new DirectoryInfo(str);
                                    subNode = myComputer.Add(dInfo.FullName, ResourceManager.getLanguage("DownloadsFolderName", "Downloads"));
                                    subNode.ExpandImage = "DOWNLOAD.png";
                                    subNode.CollapsedImage = "DOWNLOAD.png";
                                    subNode.FolderCode = dInfo.FullName;
                                    subNode.FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
                                    subNode.Tag = dInfo;
                                    subNode.AuthorityNumber = 7;
                                    if (s == null) s = subNode;
                                }
                                catch (Exception ex)
                                {
                                    LogManager.WriteLog("DOWNLOAD", ex);
                                }
                            }

                            // Only fixed drives are listed; the DriveInfo kept in Tag is turned
                            // into its root directory when the node is browsed or searched.
                            DriveInfo[] drives = DriveInfo.GetDrives();
                            foreach (DriveInfo drive in drives)
                            {
                                if (drive.DriveType == DriveType.Fixed)
                                {
                                    try
                                    {
                                        // The caption is the volume label followed by the drive
                                        // name without its backslash; for example label "Data" and
                                        // name "D:\" give "Data(D:)".
                                        subNode = myComputer.Add(drive.Name, drive.VolumeLabel + "(" + drive.Name.Replace("\\", "") + ")");
                                        subNode.ExpandImage = "DRIVE.png";
										subNode.CollapsedImage = "DRIVE.png";
                                            subNode.FolderCode = drive.Name;
                                            subNode.FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
                                            subNode.Tag = drive;
                                            subNode.AuthorityNumber = 7;
                                        
                                    }
                                    catch (Exception ex)
                                    {
                                        LogManager.WriteLog("DRIVE", ex);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // If listing the local folders fails as a whole, the My PC root is
                            // removed rather than left half built.
                            FReportTree.Model.Remove(myComputer);
                            LogManager.WriteLog("init(Local disk)", ex);
                        }
                    }
                }
                FReportTree.Model.Update();
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("init()", ex);
            }
        }

        /// <summary>
        /// Restores the saved tree width, then checks that the required settings are present,
        /// closing the window at the first one missing. It then fills the name fields and the file
        /// filters, starts the biz service and builds the tree. Last, it hooks WndProc; the window
        /// handle exists by the time Loaded is raised.
        /// </summary>
        void Main_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                double leftTreeAreaWidth = DialogSetting.GetDialogTreeAreaWidth();
                // A saved width is used only if it is positive and narrower than the window; if
                // reading it throws, a 250-pixel column is used.
                if (leftTreeAreaWidth > 0 && leftTreeAreaWidth < this.Width)
                {
                    FContentAreaGrid.ColumnDefinitions[0].Width = new GridLength(leftTreeAreaWidth, GridUnitType.Pixel);
                }
            }
            catch (Exception)
            {
                FContentAreaGrid.ColumnDefinitions[0].Width = new GridLength(250, GridUnitType.Pixel);
            }


            if (string.IsNullOrEmpty(DialogSetting.ServiceURL))
            {
                System.Windows.MessageBox.Show("Missing parameter [ServiceURL]");
                this.Close();
                return;
            }
            if (string.IsNullOrEmpty(DialogSetting.LanguageCode))
            {
                System.Windows.MessageBox.Show("Missing parameter [LanguageCode]");
                this.Close();
                return;
            }
            if (string.IsNullOrEmpty(DialogSetting.ModuleCodes))
            {
                System.Windows.MessageBox.Show("Missing parameter [ModuleCodes]");
                this.Close();
                return;
            }
            
            if (string.IsNullOrEmpty(DialogSetting.UserCode))
            {
                System.Windows.MessageBox.Show("Missing parameter [UserCode]");
                this.Close();
                return;
            }

            if (string.IsNullOrEmpty(DialogSetting.DeptPath))
            {
                System.Windows.MessageBox.Show("Missing parameter [DeptPath]");
                this.Close();
                return;
            }

            if (string.IsNullOrEmpty(DialogSetting.Filter))
            {
                System.Windows.MessageBox.Show("Missing parameter [FileFilterLocal]");
                this.Close();
                return;
            }

            FReportTree.Focus();
            FFileName.Text = Utility.ToString(DialogSetting.FileName, "");
            FFileDescription.Text = Utility.ToString(DialogSetting.FileDescription, "");
            // The description field is shown only for Save types, since Open and New do not return
            // one.
            if (DialogSetting.DialogType == enDialogType.Open || DialogSetting.DialogType == enDialogType.New)
            {
                lblFileDesc.Visibility = Visibility.Hidden;
                FFileDescription.Visibility = Visibility.Hidden;
            }
            else
            {
                lblFileDesc.Visibility = Visibility.Visible;
                FFileDescription.Visibility = Visibility.Visible;
            }


            // The filter setting alternates caption and pattern, separated by '|'. For example
            // "Reports|*.rpt|All|*.*" gives two filters: (Reports, *.rpt) and (All, *.*). A
            // caption with no pattern after it is never added.
            FFileFilter.Items.Clear();
            string[] FFileFilterValues = DialogSetting.Filter.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            List<FileFilterNode> filterItems = new List<FileFilterNode>();
            FileFilterNode node = null;
            for (int i = 0; i < FFileFilterValues.Length; i++)
            {
                if (i % 2 == 0)
                {
                    node = new FileFilterNode();
                    node.FilterText = FFileFilterValues[i];
                }
                else
                {
                    node.FilterValue = FFileFilterValues[i];
                    filterItems.Add(node);
                }
            }

            FFileFilter.ItemsSource = filterItems;
            FFileFilter.SelectedIndex = DialogSetting.FileFilterDefaultIndex;
            // Called before the SelectionChanged handler is attached and before any node is
            // chosen, so at this point it only sets ModuleCodes and clears the list.
            updateModules();
            FFileFilter.SelectionChanged += new SelectionChangedEventHandler(FFileFilter_SelectionChanged);

            initLocalization();

            // Connect starts the service's work; its events arrive later and are each moved onto
            // the dispatcher by their handlers.
            mBizService = BizFactory.getBizObject();
            mBizService.OnExecuteComplete += new EventHandler<BizResultEventArgs>(mBizService_OnExecuteComplete);
            mBizService.OnAllTableSelected += new EventHandler<BizResultEventArgs>(mBizService_OnAllTableSelected);
            mBizService.OnDefaultFolderAuthorityReaded += new EventHandler<EventArgs>(mBizService_OnDefaultFolderAuthorityReaded);
            mBizService.Connect(enumFileAuthority.readwrite);

            // The tree is built after Connect, but before any biz reply is handled, since the
            // handlers queue their work on this same dispatcher.
            init();
            
            mReportServiceClient = new ReportServiceClient();
            mReportServiceClient.OnExecuteCompleted += new EventHandler<ReportServiceEventArgs>(mReportServiceClient_OnExecuteCompleted);

            System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);
        }

        /// <summary>
        /// A click in the rightmost 16 pixels of the keyword box, where its search icon sits, runs
        /// the search.
        /// </summary>
        private void FKeyWord_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.GetPosition(FKeyWord).X > FKeyWord.ActualWidth - 16)
            {
                Filter();
            }
        }

        private void FKeyWord_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Filter();
            }
        }

        /// <summary>
        /// Runs a keyword search in the current path-view folder, or reloads the folder when the
        /// keyword is empty. A local folder is searched recursively on the BackgroundWorker.
        /// Repository folders are searched by the biz service, with mExecutionKey marking the reply
        /// to accept. Exceptions are logged.
        /// </summary>
        private void Filter()
        {
            try
            {
                string keyword = FKeyWord.Text.Trim();
                mFileSearchFilterText = keyword;
                if (!string.IsNullOrEmpty(keyword) && FTreePathView.CurrentNode != null)
                {
                    Node currentFolderNode = FTreePathView.CurrentNode;

                    if (currentFolderNode.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
                    {
                        // A local node without a Tag, such as My PC itself, has no folder to
                        // search, so the normal list is shown again.
                        if (currentFolderNode.Tag != null)
                        {
                            FReportList.Visibility = Visibility.Hidden;
                            FSearchResult.Visibility = Visibility.Visible;
                            FSearchResultEmptyBox.Visibility = Visibility.Hidden;
                            try
                            {
                                object tag = currentFolderNode.Tag;
                                DirectoryInfo dirInfo = null;

                                if (tag is DriveInfo)
                                {
                                    DriveInfo driveInfo = tag as DriveInfo;
                                    dirInfo = driveInfo.RootDirectory;
                                }
                                else if (tag is DirectoryInfo)
                                {
                                    dirInfo = tag as DirectoryInfo;
                                }

                                if (dirInfo != null)
                                {
                                    // The worker and its three handlers are created once; later
                                    // searches reuse them.
                                    if (mFileSearchWorker == null)
                                    {
                                        mFileSearchWorker = new BackgroundWorker();
                                        mFileSearchWorker.WorkerReportsProgress = true;
                                        mFileSearchWorker.WorkerSupportsCancellation = true;
                                        mFileSearchWorker.DoWork += new DoWorkEventHandler((object sender, DoWorkEventArgs e) =>
                                        {
                                            findSubFolders(mFileSearchRootFolder);
                                        });
                                        // ProgressChanged delivers each match found by
                                        // findSubFolders; the add is queued on the dispatcher
                                        // because mFileSearchResult is bound to the grid.
                                        mFileSearchWorker.ProgressChanged += new ProgressChangedEventHandler((object sender, ProgressChangedEventArgs e) =>
                                        {
                                            // A result of a cancelled run is not added to the next search's list.
                                            if (mFileSearchWorker.CancellationPending) return;
                                            this.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                ReportNode node = e.UserState as ReportNode;
                                                if (node != null)
                                                {
                                                    mFileSearchResult.Add(node);
                                                }
                                            }));
                                        });

                                        // When a restart is pending, the finished run is replaced
                                        // by a new one using the fields already set for the new
                                        // search. Otherwise an empty result swaps the grid for the
                                        // "no matches" box.
                                        mFileSearchWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((object sender, RunWorkerCompletedEventArgs e) =>
                                        {
                                            if (mFileSearchRestart)
                                            {
                                                mFileSearchRestart = false;
                                                mFileSearchWorker.RunWorkerAsync();
                                                return;
                                            }
                                            this.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (mFileSearchResult.Count == 0)
                                                {
                                                    FSearchResult.Visibility = Visibility.Hidden;
                                                    FSearchResultEmptyBox.Visibility = Visibility.Visible;
                                                }
                                            }));
                                        });
                                    }
                                    else
                                    {
                                        // CancelAsync only asks the running walk to stop;
                                        // findSubFolders checks CancellationPending between files
                                        // and folders.
                                        mFileSearchWorker.CancelAsync();
                                    }

                                    // Detaching the grid before disposing the old items keeps the
                                    // grid from showing disposed nodes.
                                    if (mFileSearchResult != null)
                                    {
                                        FSearchResult.ItemsSource = null;
                                        foreach (ReportNode node in mFileSearchResult)
                                        {
                                            node.Dispose();
                                        }
                                    }
                                    mFileSearchResult = new ObservableCollection<ReportNode>();
                                    FSearchResult.ItemsSource = mFileSearchResult;
                                    mFileSearchFilter = FFileFilter.SelectedValue as FileFilterNode;
                                    mFileSearchRootFolder = dirInfo;
                                    // A worker that is still stopping runs this search when it ends.
                                    if (mFileSearchWorker.IsBusy)
                                        mFileSearchRestart = true;
                                    else
                                        mFileSearchWorker.RunWorkerAsync();
                                }
                            }
                            catch (Exception)
                            {

                            }

                        }
                        else
                        {
                            FReportList.Visibility = Visibility.Visible;
                            FSearchResult.Visibility = Visibility.Hidden;
                            FSearchResultEmptyBox.Visibility = Visibility.Hidden;
                        }
                    }
                    else
                    {
                        FReportList.Visibility = Visibility.Hidden;
                        FSearchResult.Visibility = Visibility.Visible;
                        FSearchResultEmptyBox.Visibility = Visibility.Hidden;
                        // The request is keyed by the folder id, so a reply for a folder left
                        // since then is ignored.
                        mExecutionKey = FTreePathView.CurrentNode.Id;
                        ShowHideProgressBar(true);
                        mBizService.ExecuteSearch(FTreePathView.CurrentNode.Id, keyword, new BizTag(enBizJobType.Search, FSearchResult,currentFolderNode, mExecutionKey));
                    }
                }
                else if (FTreePathView.CurrentNode != null)
                {
                    //Refresh Search result
                    FKeyWord.Text = "";
                    mExecutionKey = FTreePathView.CurrentNode.Id;
                    ShowHideProgressBar(true);
                    mBizService.getFolderItems(FTreePathView.CurrentNode.Id, new BizTag(enBizJobType.SubItemsRead, FReportList, FTreePathView.CurrentNode, mExecutionKey));
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Filter", ex);
            }
        }

        /// <summary>
        /// Walks pFolder and its sub-folders on the worker thread, reporting each visible file that
        /// passes the current filter and whose name contains the keyword, ignoring case. For
        /// example keyword "Sales" matches "q1_sales.xls". The walk stops when cancellation is
        /// requested or the result count reaches MaxFilterItemCount. A folder that throws is
        /// skipped silently, along with the rest of its files and its sub-folders.
        /// </summary>
        private void findSubFolders(DirectoryInfo pFolder)
        {
            try
            {
                if (mFileSearchWorker.CancellationPending) return;
                if (mFileSearchResult.Count >= DialogSetting.MaxFilterItemCount) return;
                
                    FileInfo[] filesInfo = pFolder.GetFiles();
                    foreach (FileInfo fileInfo in filesInfo)
                    {
                        if (mFileSearchWorker.CancellationPending) return;
                        if (mFileSearchResult.Count >= DialogSetting.MaxFilterItemCount) return;

                        if ((fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) continue;
                        if (mFileSearchFilter == null || !mFileSearchFilter.IsAvaliable(fileInfo.Name)) continue;

                        var fName = fileInfo.Name.ToLower();
                        // Both sides are lower-cased, so the match ignores case, and any position
                        // in the name counts.
                        int idx = fName.IndexOf(mFileSearchFilterText.ToLower());
                        if (idx >= 0)
                        {
                            ReportNode node = new ReportNode(fileInfo, pFolder);
                            mFileSearchWorker.ReportProgress(0, node);
                        }
                    }
                

                // Hidden folders are not entered, in the same way that hidden files are skipped
                // above.
                DirectoryInfo[] directoryInfos = pFolder.GetDirectories();
                foreach (DirectoryInfo directoryInfo in directoryInfos)
                {
                    if ((directoryInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) continue;
                    findSubFolders(directoryInfo);
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Handles report service replies on the dispatcher. Rename and delete replies reload the
        /// parent folder's children. The name check replies build DialogResultInfo and close the
        /// dialog, and they re-enable the window that btnOK_Click disabled. Any failure that
        /// reaches the end shows the service's error message.
        /// </summary>
        private void mReportServiceClient_OnExecuteCompleted(object sender, ReportServiceEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ShowHideProgressBar(false);
                ReportNode currentNode = e.Tag as ReportNode;
                switch (e.ServiceType)
                {
                    case enFileDialogServiceType.RenameFolder:
                        RefreshNodeChildrens(currentNode.ParentNode);
                        break;
                    case enFileDialogServiceType.RenameReport:
                        RefreshNodeChildrens(currentNode.ParentNode);
                        break;
                    case enFileDialogServiceType.DeleteFolder:
                        RefreshNodeChildrens(currentNode.ParentNode);
                        break;
                    case enFileDialogServiceType.DeleteReport:
                        // In search mode the search is run again instead, so the deleted row
                        // leaves the results.
                        if(FReportList.Visibility == Visibility.Visible) RefreshNodeChildrens(currentNode.ParentNode);
                        else Filter();
                        break;
                    case enFileDialogServiceType.CheckOpenFileName:
                        this.IsEnabled = true;
                        if (e.IsSuccess)
                        {
                            DialogResultInfo = new FileDialogResult();
                            // REPORT_CODE is copied only when the service returns one; otherwise
                            // FileCode stays unset.
                            if (!string.IsNullOrEmpty(e.getValue("REPORT_CODE")))
                            {
                                DialogResultInfo.FileCode = e.getValue("REPORT_CODE");
                            }
                            DialogResultInfo.FileName = FFileName.Text;
                            DialogResultInfo.FileDescription = FFileDescription.Text;
                            DialogResultInfo.FolderCode = currentNode.ParentFolderCode;
                            DialogResultInfo.FolderNameSpace = currentNode.FolderNameSpace;

                            closeDialog(true);
                        }
                        else if(e.CODE == "FILE_NOT_EXIST")
                        {
                            e.Error = string.Format(e.Error, FFileName.Text);
                            MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        break;
                    case enFileDialogServiceType.CheckSaveFileName:
                        this.IsEnabled = true;
                        if (e.IsSuccess)
                        {
                            DialogResultInfo = new FileDialogResult();
                            // A REPORT_CODE in a save reply means a report with that name already
                            // exists; Yes reuses its code so the save overwrites it, and No leaves
                            // the dialog open.
                            if (!string.IsNullOrEmpty(e.getValue("REPORT_CODE")))
                            {
                                string msg = ResourceManager.getLanguage("msgOverwrite", "'{0}' already exists. Do you want to overwrite?");
                                if (MessageBox.Show(string.Format(msg, FFileName.Text), ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    DialogResultInfo.FileCode = e.getValue("REPORT_CODE");
                                }
                                else
                                {
                                    return;
                                }
                            }
                            // The filter extension removed in btnOK_Click is added again here for
                            // the returned name.
                            DialogResultInfo.FileName = setFileExtention(FFileName.Text);
                            DialogResultInfo.FileDescription = FFileDescription.Text;
                            DialogResultInfo.FolderCode = currentNode.ParentFolderCode;
                            DialogResultInfo.FolderNameSpace = currentNode.FolderNameSpace;
                            closeDialog(true);
                        }
                        break;
                }
                if(!e.IsSuccess) MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "BI MATRIX"), MessageBoxButton.OK, MessageBoxImage.Error);
            }));
        }

        private void FFileFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            updateModules();
        }

        /// <summary>
        /// Turns the selected filter's patterns into the quoted, comma-separated module list kept
        /// in DialogSetting.ModuleCodes, then reloads the last selected folder. Each ';'-separated
        /// pattern is mapped by BizFactory.getModuleCode. A "*.*" pattern replaces the whole list
        /// with a fixed set. With no filter selected, the list stays " '' ".
        /// </summary>
        private void updateModules()
        {
            DialogSetting.ModuleCodes = " '' ";
            mFileSearchFilter = FFileFilter.SelectedValue as FileFilterNode;
            if (mFileSearchFilter != null) {
                string[] Modules = mFileSearchFilter.FilterValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string result = "";
                foreach (string mod in Modules)
                {
                    if ("*.*".Equals(mod))
                    {
                        result = " 'SD', 'D0', 'MW' ,'MV', 'P0', 'WD', 'ST', 'MF'  ";
                        break;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(result)) result += ",";
                        // For example patterns "*.a;*.b" give "'m1','m2'", where m1 and m2 are the
                        // codes returned for each pattern.
                        result += "'" + BizFactory.getModuleCode(mod) + "'";
                    }
                }
                DialogSetting.ModuleCodes = result;
                //		자동으로 보여지게하기
                Model_OnNodeChanged(FReportTree, new NodeEventArgs(mLastSelectedNode));
            }
        }

        #region ReportList Event
        /// <summary>
        /// Only the left button opens a row.
        /// </summary>
        void Row_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;
            DataGridRow row = sender as DataGridRow;
            ReportNode node = row.DataContext as ReportNode;
            FReportGridRowDoubleClick(node);
        }

        /// <summary>
        /// Moves keyboard focus into the first row of the folder list. The row's container may not
        /// exist yet, for example when rows are virtualized, so the grid is laid out and scrolled
        /// to that item before asking again.
        /// </summary>
        private void FocustDataGrid()
        {
            if (FReportList.Items.Count > 0)
            {

                // 0번째 줄에 sender위치하게 하기
                DataGridRow row = (DataGridRow)FReportList.ItemContainerGenerator.ContainerFromIndex(0);
                if (row == null)
                {
                    FReportList.UpdateLayout();
                    FReportList.ScrollIntoView(FReportList.Items[0]);
                    row = (DataGridRow)FReportList.ItemContainerGenerator.ContainerFromIndex(0);
                    row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
                if (row != null)
                {
                    row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        /// <summary>
        /// A folder row ("F0") is opened by selecting its tree node. The row's parent node is
        /// expanded and its children are searched for the folder code. If none matches and the tree
        /// cannot select the code either, the code is kept in mAutoSelectNodeId, so the node is
        /// selected once its sub-folder reply arrives. Any other row confirms the dialog.
        /// </summary>
        private void FReportGridRowDoubleClick(ReportNode report)
        {
            if ("F0".Equals(report.ModuleCode))
            {
                if (report.ParentNode != null)
                {
                    report.ParentNode.Expand();
                    foreach (Node node in report.ParentNode.Nodes)
                    {
                        if (node.Id == report.FileCode)
                        {
                            mReportListSearchFromGrid = true;
                            FReportTree.Model.SelectNode(node);
                            return;
                        }
                    }
                }
                if (!FReportTree.Model.SelectNode(report.FileCode))
                {
                    mAutoSelectNodeId = report.FileCode;
                }
                else
                {
                    mAutoSelectNodeId = null;
                }
            }
            else
            {
                this.btnOK_Click(null, null);
            }
        }
        #endregion

        #region List Cell Selected Event
        /// <summary>
        /// Copying a file row's name and description into the fields means OK returns that file.
        /// Folder rows leave the fields as they are.
        /// </summary>
        void FReportList_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (!FReportList.CurrentCell.IsValid) return;


            ReportNode node = FReportList.CurrentCell.Item as ReportNode;

            if (node != null)
            {
                if (node != null && node.ModuleCode != "F0")
                {
                    FFileName.Text = node.FileName;
                    FFileDescription.Text = node.FileDesc == null ? "" : node.FileDesc;
                }
            }


        }


        /// <summary>
        /// Same as FReportList_SelectedCellsChanged, for the search grid.
        /// </summary>
        void FSearchResult_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (!FSearchResult.CurrentCell.IsValid) return;


            ReportNode node = FSearchResult.CurrentCell.Item as ReportNode;

            if (node != null)
            {
                if (node != null && node.ModuleCode != "F0")
                {
                    FFileName.Text = node.FileName;
                    FFileDescription.Text = node.FileDesc == null ? "" : node.FileDesc;
                }
            }


        }

        #endregion List Cell Selected Event

        #region Tree Event
        //Tree Node가 Loading 노드를 보유할 지 여부
        private void makeLoadingNode(Node pNode)
        {
            // A node whose children are already loaded keeps them. Otherwise its children are
            // replaced by one "..." placeholder with a refresh image, so the node can be expanded
            // while its sub-folders load. The keyword box is also cleared.
            if (pNode.ExecuteSubNodes) return;
            pNode.Clear();
            Node subNode = pNode.Add(Utility.GetUniqueKey("ND"), "...");
            subNode.ExpandImage = "REFRESH.png";
            subNode.CollapsedImage = "REFRESH.png";
            subNode.IsExpanded = true;
            subNode.IsLoading = true;
            pNode.Expand();
            FKeyWord.Text = "";
        }

        /// <summary>
        /// Reloads a node's sub-folders. A local node is read again at once and its list reloaded.
        /// A repository node is marked not loaded, gets a placeholder and is refreshed by the biz
        /// service, whose RefreshFolder reply replaces the placeholder. A node with no folder code
        /// is left as it is.
        /// </summary>
        void Model_OnRefreshClick(object sender, NodeEventArgs e)
        {
            mAutoSelectNodeId = null;
            if (e.Node.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
            {
                getSubFolders(e.Node.FolderCode, e.Node);
                e.Node.Expand();
                Model_OnNodeChanged(null, new NodeEventArgs(e.Node));
                FReportTree.Model.Update();
            }
            else if (!string.IsNullOrEmpty(e.Node.FolderCode))
            {
                e.Node.ExecuteSubNodes = false;
                makeLoadingNode(e.Node);
                FReportTree.Model.Update();
                mBizService.getSubFolderRefresh(e.Node.FolderCode, new BizTag(enBizJobType.RefreshFolder, e.Node, e.Node));
            }
        }

        /// <summary>
        /// Loads the sub-folders of a node the first time it is expanded; ExecuteSubNodes is set
        /// before the load, so later expansions do not load again.
        /// </summary>
        void Model_OnExpanded(object sender, NodeEventArgs e)
        {
            mAutoSelectNodeId = null;
            if (e.Node.ExecuteSubNodes) return;
            if (!string.IsNullOrEmpty(e.Node.FolderCode))
            {
                makeLoadingNode(e.Node);
                e.Node.ExecuteSubNodes = true;
				getSubFolders(e.Node.FolderCode, e.Node);
            }
        }

        /// <summary>
        /// Shows the contents of the chosen node in the normal list. A local folder is read at
        /// once: visible sub-folders first, then visible files that pass the current filter. A
        /// repository folder is requested from the biz service under its folder code as
        /// mExecutionKey. Any other node, or a null node, clears the list.
        /// </summary>
        void Model_OnNodeChanged(object sender, NodeEventArgs e)
        {

            mAutoSelectNodeId = null;
            FKeyWord.Text = "";
            FReportList.Visibility = Visibility.Visible;
            FSearchResult.Visibility = Visibility.Hidden;
            FSearchResultEmptyBox.Visibility = Visibility.Hidden;
            // A server reply still on its way is for a folder left now; a server folder sets its
            // own key below.
            mExecutionKey = null;


            if (e.Node == null)
            {
                FReportList.ItemsSource = null;
                return;
            }

            if (mFileSearchWorker != null)
            {
                try
                {
                    // Choosing another folder cancels a running local search, and one waiting to run.
                    mFileSearchRestart = false;
                    mFileSearchWorker.CancelAsync();
                }
                catch (Exception)
                { }
            }

            // Stored so updateModules can reload this folder after a filter change.
            mLastSelectedNode = e.Node;
            // The description column is hidden for local folders, which have no description, and
            // shown for the others.
            KEY_REPORT_DESC.Visibility = Visibility.Visible;
            if (e.Node.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer && e.Node.Tag != null)
            {
                KEY_REPORT_DESC.Visibility = Visibility.Hidden;
                try
                {
                    object tag = e.Node.Tag;
                    DirectoryInfo dirInfo = null;

                    if (tag is DriveInfo)
                    {
                        DriveInfo driveInfo = tag as DriveInfo;
                        dirInfo = driveInfo.RootDirectory;
                    }
                    else if (tag is DirectoryInfo)
                    {
                        dirInfo = tag as DirectoryInfo;
                    }

                    if (dirInfo != null)
                    {
                        DirectoryInfo[] directoryInfos = dirInfo.GetDirectories();

                        // Items of the previous list are disposed before the new list replaces it.
                        if (FReportList.ItemsSource != null)
                        {
                            var removeItems = FReportList.ItemsSource as List<ReportNode>;
                            if (removeItems != null)
                            {
                                foreach (ReportNode node in removeItems)
                                {
                                    node.Dispose();
                                }
                            }
                        }
                        var items = new List<ReportNode>();

                        foreach (DirectoryInfo directoryInfo in directoryInfos)
                        {
                            if ((directoryInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) continue;
                            ReportNode newNode = new ReportNode(directoryInfo, dirInfo);
                            newNode.ParentNode = e.Node;
                            items.Add(newNode);
                        }
                        FileInfo[] filesInfo = dirInfo.GetFiles();
                        FileFilterNode currentFilter = FFileFilter.SelectedValue as FileFilterNode;
                        foreach (FileInfo fileInfo in filesInfo)
                        {
                            if ((fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) continue;
                            if (currentFilter == null || !currentFilter.IsAvaliable(fileInfo.Name)) continue;
                            ReportNode newNode = new ReportNode(fileInfo, dirInfo);
                            newNode.ParentNode = e.Node;
                            items.Add(newNode);
                        }
                        // The source is reset to null first, so the grid rebinds even to a list of
                        // the same type.
                        FReportList.ItemsSource = null;
                        FReportList.ItemsSource = items;

                        if (mReportListSearchFromGrid)
                        {
                            FocustDataGrid();
                            mReportListSearchFromGrid = false;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            else if (!string.IsNullOrEmpty(e.Node.FolderCode))
            {
                // The folder code becomes the key that the SubItemsRead reply must carry to be
                // shown.
                mExecutionKey = e.Node.FolderCode;
                ShowHideProgressBar(true);
                mBizService.getFolderItems(mExecutionKey, new BizTag(enBizJobType.SubItemsRead, FReportList, e.Node, mExecutionKey));

            }
            else
            {
                FReportList.ItemsSource = null;
            }

        }
        #endregion

        /// <summary>
        /// Loads a node's sub-folders: a local node synchronously from its Tag, a repository node
        /// through the biz service as a SubNodeRead job, whose reply fills the node in
        /// mBizService_OnExecuteComplete. The description column is toggled to match the namespace.
        /// </summary>
        private void getSubFolders(string parentCode, Node pNode)
        {
            if (pNode.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
            {
                KEY_REPORT_DESC.Visibility = Visibility.Hidden;
                object tag = pNode.Tag;
                if (tag != null)
                {
                    DirectoryInfo dirInfo = null;

                    if (tag is DriveInfo)
                    {
                        DriveInfo driveInfo = tag as DriveInfo;
                        dirInfo = driveInfo.RootDirectory;
                    }
                    else if (tag is DirectoryInfo)
                    {
                        dirInfo = tag as DirectoryInfo;
                    }

                    if (dirInfo != null)
                    {
                        DirectoryInfo[] directoryInfos;
                        // A folder that cannot be read, such as one without read access, shows no
                        // subfolders, and its loading placeholder is still cleared.
                        try
                        {
                            directoryInfos = dirInfo.GetDirectories();
                        }
                        catch (Exception)
                        {
                            directoryInfos = new DirectoryInfo[0];
                        }

                        // The node is cleared after the read, so its loading placeholder is
                        // replaced even when the list is empty.
                        pNode.Clear();
                        foreach (DirectoryInfo directoryInfo in directoryInfos)
                        {
                            if ((directoryInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) continue;
                            Node newNode = pNode.Add(directoryInfo.FullName, directoryInfo.Name);
                            newNode.ExpandImage = "FO.png";
                            newNode.CollapsedImage = "FC.png";
                            newNode.FolderCode = directoryInfo.FullName;
                            newNode.FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
                            newNode.Tag = directoryInfo;
                            newNode.AuthorityNumber = 7;
                        }
                    }
                }
            }
            else
            {
                KEY_REPORT_DESC.Visibility = Visibility.Visible;
                mBizService.getSubFolderList(parentCode, new BizTag(enBizJobType.SubNodeRead,pNode, pNode));
            }
        }

        /// <summary>
        /// Loads a node's sub-folders at once, with no service call: a local node from its
        /// directory, a repository node from the cached AllFolderTable, by matching
        /// PARENT_FOLDER_CODE. It is used when reopening a path or the template root, where each
        /// level must exist before the next id is looked up. The node is then marked loaded and
        /// expanded.
        /// </summary>
        public void getSubFolderList(Node parent)
        {
            if (parent.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
            {
                object tag = parent.Tag;
                if (tag != null)
                {
                    DirectoryInfo dirInfo = null;

                    if (tag is DriveInfo)
                    {
                        DriveInfo driveInfo = tag as DriveInfo;
                        dirInfo = driveInfo.RootDirectory;
                    }
                    else if (tag is DirectoryInfo)
                    {
                        dirInfo = tag as DirectoryInfo;
                    }

                    if (dirInfo != null)
                    {
                        // Unlike getSubFolders, a read error here is not caught and goes to the
                        // caller; setCurrentFolderExpand logs it and returns false.
                        DirectoryInfo[] directoryInfos = dirInfo.GetDirectories();

                        parent.Clear();
                        foreach (DirectoryInfo directoryInfo in directoryInfos)
                        {
                            if ((directoryInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) continue;
                            Node newNode = parent.Add(directoryInfo.FullName, directoryInfo.Name);
                            newNode.ExpandImage = "FO.png";
                            newNode.CollapsedImage = "FC.png";
                            newNode.FolderCode = directoryInfo.FullName;
                            newNode.FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
                            newNode.Tag = directoryInfo;
                            newNode.AuthorityNumber = 7;
                        }
                    }
                }
            }
            else
            {
                // If the folder table has not arrived, the node keeps its children but is still
                // marked loaded below.
                if (mBizService.AllFolderTable != null)
                {
                    parent.Clear();
                    foreach (DataRowView dr in mBizService.AllFolderTable.DefaultView)
                    {
                        if (parent.Id.Equals(dr["PARENT_FOLDER_CODE"]))
                        {
                            // The localized folder name is used when present; otherwise the base
                            // FOLDER_NAME is used.
                            string folderName = Convert.ToString(dr["FOLDER_NAME_LANG"]);
                            if (string.IsNullOrEmpty(folderName))
                            {
                                folderName = Convert.ToString(dr["FOLDER_NAME"]);
                            }
                            Node s = parent.Add(Utility.ToString(dr["FOLDER_CODE"], ""), folderName);
                            s.FolderCode = Utility.ToString(dr["FOLDER_CODE"], "");
                            s.AuthorityNumber = Utility.ToInt(dr["AUTH_NO"], 0);
                            // Child nodes take the parent's namespace, so a whole branch stays in
                            // one namespace.
                            s.FolderNameSpace = parent.FolderNameSpace;
                        }
                    }
                }
            }
            parent.ExecuteSubNodes = true;
            parent.Expand();
        }


        /// <summary>
        /// Handles biz service replies on the dispatcher. A failure shows the service message. A
        /// success is routed by the BizTag job type: sub-folder replies fill a tree node, list
        /// replies fill the folder list, and search replies fill the search grid. List and search
        /// replies are used only when their key still matches mExecutionKey.
        /// </summary>
        void mBizService_OnExecuteComplete(object sender, BizResultEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ShowHideProgressBar(false);
                if (!e.Success)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    if (e.Tag is BizTag)
                    {
                        BizTag tag = e.Tag as BizTag;
                        switch (tag.JobType)
                        {
                            case enBizJobType.RefreshFolder:
                            case enBizJobType.SubNodeRead:
                                Node Node = tag.BindingObject as Node;
                                // Clearing the node removes its loading placeholder and any stale
                                // children before the rows are added.
                                Node.Clear();
                                Node autoSelectNode = null;
                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    string folderName = Convert.ToString(dr["FOLDER_NAME_LANG"]);
                                    if (string.IsNullOrEmpty(folderName))
                                    {
                                        folderName = Convert.ToString(dr["FOLDER_NAME"]);
                                    }
                                    Node s = Node.Add(Utility.ToString(dr["FOLDER_CODE"], ""), folderName);
                                    s.FolderCode = Utility.ToString(dr["FOLDER_CODE"], "");
                                    s.AuthorityNumber = Utility.ToInt(dr["AUTH_NO"], 0);
                                    s.FolderNameSpace = Node.FolderNameSpace;
                                    // The folder waited for by FReportGridRowDoubleClick is found
                                    // while the rows are added, and is selected once the tree is
                                    // updated.
                                    if (s.Id == mAutoSelectNodeId) autoSelectNode = s;
                                }
                                FReportTree.Model.NotifyOnNodeDataBinded(Node);
                                FReportTree.Model.Update();
                                if (autoSelectNode != null)
                                {
                                    FReportTree.Model.SelectNode(autoSelectNode);
                                    mAutoSelectNodeId = null;
                                }
                                break;
                            case enBizJobType.SubItemsRead:
                                if (mExecutionKey == tag.ExecuteKey)
                                {
                                    FReportList.Visibility = Visibility.Visible;
                                    FSearchResult.Visibility = Visibility.Hidden;
                                    FSearchResultEmptyBox.Visibility = Visibility.Hidden;
                                    var removeItems = FReportList.ItemsSource as List<ReportNode>;
                                    if (removeItems != null)
                                    {
                                        foreach (ReportNode node in removeItems)
                                        {
                                            node.Dispose();
                                        }
                                    }
                                    var items = new List<ReportNode>();
                                    foreach (DataRowView dr in e.DataTable.DefaultView)
                                    {

                                        ReportNode newNode = new ReportNode(dr.Row);
                                        newNode.ParentNode = tag.Node as Node;
                                        // Each row keeps the tree node of its folder, which
                                        // Backspace and the refresh after rename or delete use.
                                        items.Add(newNode);
                                    }
                                    FReportList.ItemsSource = null;
                                    FReportList.ItemsSource = items;

                                    if (mReportListSearchFromGrid)
                                    {
                                        FocustDataGrid();
                                        mReportListSearchFromGrid = false;
                                    }
                                }
                                break;

                            case enBizJobType.Search:
                                if (mExecutionKey == tag.ExecuteKey)
                                {
                                    if (mFileSearchResult != null)
                                    {
                                        FSearchResult.ItemsSource = null;
                                        foreach (ReportNode node in mFileSearchResult)
                                        {
                                            node.Dispose();
                                        }
                                    }
                                    mFileSearchResult = new ObservableCollection<ReportNode>();
                                    // The search is limited to the current folder's subtree by
                                    // comparing folder paths. For example, with current path
                                    // "/Sales", a row in "/Sales/East" is kept and a row in "/HR"
                                    // is dropped. With an empty current path every row is kept.
                                    string currentPath = "";

                                    if (tag.Node is Node)
                                    {
                                        currentPath = mBizService.getFolderPath((tag.Node as Node).Id);
                                    }

                                    foreach (DataRowView dr in e.DataTable.DefaultView)
                                    {
                                        ReportNode newNode = new ReportNode(dr.Row);
                                        newNode.PathFolder = mBizService.getFolderPath(newNode.ParentFolderCode);
                                        if (string.IsNullOrEmpty(newNode.PathFolder))
                                        {
                                            // If the biz service cannot build a path, the row's
                                            // parent folder name is used for the comparison and
                                            // the folder column.
                                            newNode.PathFolder = Utility.ToString(dr.Row["PARENT_FOLDER_NAME"], "");
                                        }
                                        if (!string.IsNullOrEmpty(currentPath))
                                        {
                                            if (!newNode.PathFolder.StartsWith(currentPath)) continue;
                                        }

                                        newNode.FolderNameSpace = (tag.Node as Node).FolderNameSpace;
                                        mFileSearchResult.Add(newNode);

                                    }

                                    FSearchResult.ItemsSource = mFileSearchResult;
                                    FReportList.Visibility = Visibility.Hidden;
                                    FSearchResult.Visibility = Visibility.Visible;
                                    FSearchResultEmptyBox.Visibility = Visibility.Hidden;
                                    if (mFileSearchResult.Count == 0)
                                    {
                                        FSearchResult.Visibility = Visibility.Hidden;
                                        FSearchResultEmptyBox.Visibility = Visibility.Visible;
                                    }
                                }
                                break;
                        }
                    }
                }
            }));
        }



        /// <summary>
        /// When the folder table is ready, a New dialog with a template root opens that root from
        /// the cached table; any other dialog reopens the last saved folder.
        /// </summary>
        void mBizService_OnAllTableSelected(object sender, BizResultEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (TemplateFolderNode != null && DialogSetting.DialogType == enDialogType.New)
                {
                    FReportTree.Model.CollapsedAll();
                    getSubFolderList(TemplateFolderNode);
                    FReportTree.Model.Update();
                    FTreePathView.Model.SelectNode(TemplateFolderNode);
                }
                else
                    setCurrentFolderExpand();
            }));
        }

        /// <summary>
        /// Writes the authorities read by the service onto the two repository roots, replacing the
        /// 0 they got in init; the context menu checks these values.
        /// </summary>
        void mBizService_OnDefaultFolderAuthorityReaded(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (DefaultFolderNode != null)
                {
                    DefaultFolderNode.AuthorityNumber = mBizService.DefaultFolderAuthority;
                }
                if (TemplateFolderNode != null)
                {
                    TemplateFolderNode.AuthorityNumber = mBizService.TemplateRootAuthority;
                }
            }));

        }

        /// <summary>
        /// Reloads a folder's children, selects it and reloads its list; a null node does nothing.
        /// </summary>
        private void RefreshNodeChildrens(Node node)
        {
            if (node == null) return;
            Model_OnRefreshClick(null, new NodeEventArgs(node));
            FReportTree.Model.SelectNode(node);
            Model_OnNodeChanged(null, new NodeEventArgs(node));
        }

        /// <summary>
        /// Chooses which context-menu items to show from the row's namespace and authority bits.
        /// Bit 2 allows rename, delete and authority. Bit 4 allows creating a folder. The opening
        /// is cancelled when nothing would show. The search grid's menu copies the list menu's
        /// choices.
        /// </summary>
        private void FReportList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                DataGrid grid = sender as DataGrid;
                if(grid == null)
                {
                    e.Handled = true;
                    return;
                }
                MenuItemControl();
                ReportNode node = grid.SelectedItem as ReportNode;
                // With no row selected, only "create folder" can show, and only if the current
                // tree node has authority bit 4.
                if (node == null)
                {
                    Node currentNode = getCurrentTreeNode();
                    if (currentNode != null)
                    {
                        mnuRename.Visibility = Visibility.Hidden;
                        mnuRemove.Visibility = Visibility.Hidden;
                        mnuAuthority.Visibility = Visibility.Hidden;
                        mnuCategory.Visibility = Visibility.Hidden;
                        mnuBackUpRestore.Visibility = Visibility.Hidden;
                        mnuCreateFolder.Visibility = Visibility.Hidden;
                        mSeparator_1.Visibility = Visibility.Hidden;

                        int authNo = currentNode.AuthorityNumber;

                        if ((authNo & 4) == 4)
                        {
                            mnuCreateFolder.Visibility = Visibility.Visible;
                        }
                        else e.Handled = true;//Cancel
                    }
                    else
                        e.Handled = true;//Cancel.
                    return;
                }
                switch (node.FolderNameSpace)
                {
                    case enFolderNameSpace.nsLocalMyComputer:
                        mnuRename.Visibility = Visibility.Visible;
                        mnuRemove.Visibility = Visibility.Visible;
                        mnuCreateFolder.Visibility = Visibility.Visible;
                        mnuBackUpRestore.Visibility = Visibility.Hidden;
                        mnuAuthority.Visibility = Visibility.Hidden;
                        mnuCategory.Visibility = Visibility.Hidden;
                        break;
                    case enFolderNameSpace.nsRepository:
                        // Repository rows need bit 2 for rename, delete and authority, and
                        // category and backup are offered only for non-folder rows.
                        if ((node.AuthorityNo & 2) == 2)
                        {
                            mnuRename.Visibility = Visibility.Visible;
                            mnuRemove.Visibility = Visibility.Visible;
                            mnuAuthority.Visibility = Visibility.Visible;
                            if (node.ModuleCode != "F0")
                            {
                                mnuCategory.Visibility = Visibility.Visible;
                                mnuBackUpRestore.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                mnuBackUpRestore.Visibility = Visibility.Hidden;
                                mnuCategory.Visibility = Visibility.Hidden;
                            }
                        }
                        else
                        {
                            mnuRename.Visibility = Visibility.Hidden;
                            mnuRemove.Visibility = Visibility.Hidden;
                            mnuAuthority.Visibility = Visibility.Hidden;
                            mnuCategory.Visibility = Visibility.Hidden;
                            mnuBackUpRestore.Visibility = Visibility.Hidden;
                        }

                        if ((node.AuthorityNo & 4) == 4)
                        {
                            mnuCreateFolder.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            mnuCreateFolder.Visibility = Visibility.Hidden;
                        }
                        break;
                    // The user's own folder allows rename, delete and create without checking the
                    // authority bits, while authority and category are never offered there.
                    case enFolderNameSpace.nsRepositoryMydocument:
                        mnuRename.Visibility = Visibility.Visible;
                        mnuRemove.Visibility = Visibility.Visible;
                        mnuCreateFolder.Visibility = Visibility.Visible;
						if (node.ModuleCode != "F0") mnuBackUpRestore.Visibility = Visibility.Visible;
                        else mnuBackUpRestore.Visibility = Visibility.Hidden;
						mnuAuthority.Visibility = Visibility.Hidden;
                        mnuCategory.Visibility = Visibility.Hidden;
                        break;
                }
                // The backup and restore menu is hidden whenever the setting turns the feature
                // off, whatever the namespace.
                if (!DialogSetting.UseReportBackupRestore) mnuBackUpRestore.Visibility = Visibility.Hidden;

                if (mnuAuthority.Visibility == Visibility.Visible || mnuBackUpRestore.Visibility == Visibility.Visible || mnuCategory.Visibility == Visibility.Visible)
                {
                    mSeparator_1.Visibility = Visibility.Visible;
                }
                else
                {
                    mSeparator_1.Visibility = Visibility.Hidden;
                }

                mnuSearchRename.Visibility = mnuRename.Visibility;
                mnuSearchRemove.Visibility = mnuRemove.Visibility;
                mnuSearchAuthority.Visibility = mnuAuthority.Visibility;
                mnuSearchCategory.Visibility = mnuCategory.Visibility;
                mnuSearchBackUpRestore.Visibility = mnuBackUpRestore.Visibility;
                mSeparator_12.Visibility = mSeparator_1.Visibility;

				if (mnuRename.Visibility != Visibility.Visible && mnuRemove.Visibility != Visibility.Visible 
					&& mnuCreateFolder.Visibility != Visibility.Visible && mnuAuthority.Visibility != Visibility.Visible 
					&& mnuCategory.Visibility != Visibility.Visible && mnuBackUpRestore.Visibility != Visibility.Visible) {
					e.Handled = true; // Cancel display context menu
				}
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("FReportList_ContextMenuOpening", ex);
            }
        }

        /// <summary>
        /// Returns the selected row of whichever grid is visible, or null when neither grid shows.
        /// </summary>
        private ReportNode getContextMenuNode()
        {
            if (FReportList.Visibility == Visibility.Visible)
            {
                return FReportList.SelectedItem as ReportNode;
            }
            else if (FSearchResult.Visibility == Visibility.Visible)
            {
                return FSearchResult.SelectedItem as ReportNode;
            }
            return null; 
        }

        /// <summary>
        /// Opens the rename window for a row with authority bit 2, then reloads the current folder,
        /// or runs the search again when the search grid is shown.
        /// </summary>
        private void mnuRename_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReportNode node = getContextMenuNode();
                if (node != null)
                {
                    if ((node.AuthorityNo & 2) == 2)
                    {
                        WinRename win = new WinRename();
                        win.Width = 300;
                        win.Height = 150;
                        win.CurrentNode = node;
                        win.Owner = this;
                        if (win.ShowDialog() == true)
                        {
                            if(FReportList.Visibility == Visibility.Visible)
                            {
                                Node currentNode = getCurrentTreeNode();
                                if (currentNode == null) currentNode = node.ParentNode;
                                RefreshNodeChildrens(currentNode);
                            }
                            else
                            {
                                Filter();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mnuRename_Click", ex);
            }
        }

        /// <summary>
        /// Deletes a row after a Yes. Local entries are deleted here, and the parent node is
        /// reloaded. Repository entries are deleted by the report service, and its reply reloads
        /// the parent.
        /// </summary>
        private void mnuRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReportNode node = getContextMenuNode();
                if (node != null)
                {
                    string msg = ResourceManager.getLanguage("MSG_REPORT_DELETE", "Are you sure you want to delete this report?\n\"{0}\"");
                    string caption = ResourceManager.getLanguage("TITLE_REPORT_DELETE", "Delete report");
                    if (node.ModuleCode == "F0")
                    {
                        msg = ResourceManager.getLanguage("MSG_FOLDER_DELETE", "Are you sure you want to delete this folder?\n\"{0}\"");
                        caption = ResourceManager.getLanguage("TITLE_FOLDER_DELETE", "Delete folder");
                    }
                    if(MessageBox.Show(this, string.Format(msg, node.FileName), caption , MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        if (node.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
                        {
                            // Directory.Delete without the recursive flag removes only an empty
                            // folder; for a folder with content it throws, and the catch below
                            // logs it.
                            if (node.ModuleCode == "F0") Directory.Delete(node.FullPath);
                            else File.Delete(node.FullPath);
                            RefreshNodeChildrens(node.ParentNode);

                        }
                        else
                        {
                            ShowHideProgressBar(true);
                            if (node.ModuleCode == "F0")
                            {
                                mReportServiceClient.Execute(enFileDialogServiceType.DeleteFolder, node.FileCode, node.FileName, node.ModuleCode, node, node.FolderNameSpace == enFolderNameSpace.nsRepository);
                            }
                            else
                            {
                                mReportServiceClient.Execute(enFileDialogServiceType.DeleteReport, node.FileCode, node.FileName, node.ModuleCode, node, node.FolderNameSpace == enFolderNameSpace.nsRepository);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mnuRemove_Click", ex);
            }
		}

        /// <summary>
        /// Creating a folder needs authority bit 4 on the current tree node; after the window
        /// confirms, that node is reloaded.
        /// </summary>
        private void mnuCreateFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Node currentNode = getCurrentTreeNode();

				if (currentNode != null) {
					int authNo = currentNode.AuthorityNumber;
					if ((authNo & 4) == 4) {
						WinCreateFolder win = new WinCreateFolder();
			            win.Width = 300;
						win.Height = 150;
						win.CurrentNode = currentNode;
			            win.Owner = this;
						if (win.ShowDialog() == true) {
							RefreshNodeChildrens(currentNode);
						}
					}
				}
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mnuCreateFolder_Click", ex);
            }
        }

        /// <summary>
        /// Returns "" for null or empty input, so callers always get a string.
        /// </summary>
        public string URLEncode(string value)
        {
            if(string.IsNullOrEmpty(value)) return "";
            return Uri.EscapeUriString(value);
        }

        /// <summary>
        /// With an AUTHORITY_URL option set, authority settings open in an external process. The
        /// process is started from the same directory as this assembly and gets the window handle,
        /// URLs, user, title and Base64-encoded code, name and kind. This window stays disabled
        /// until the RPC helper reports the close. Without the option, the built-in authority
        /// window is used, for rows with bit 2.
        /// </summary>
        private void mnuAuthority_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = DialogSetting.getRepositoryOption("AUTHORITY_URL", "");
                if(!string.IsNullOrEmpty(url))
                {
                    ReportNode node = getContextMenuNode();
                    string code = Utility.getUrlEncode(node.FileCode);
                    string code64 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(code));
                    string name = Utility.getUrlEncode(node.FileName);
                    string name64 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(name));

                    string desc = "";
                    // Codes beginning with "FLD" are passed as folder kind "F0", and all others as
                    // "R0".
                    if(node.FileCode.StartsWith("FLD")) desc = "F0";
                    else desc = "R0";
                    string encodedDesc = Utility.getUrlEncode(desc);
                    string desc64 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(encodedDesc));

                    IntPtr ptrWindowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    string serviceURL = DialogSetting.getContextURL();
                    string userCode = DialogSetting.UserCode;
                    string title = ResourceManager.getLanguage("mnuAuthority", "Authority Settings");
                    // Arguments are separated by spaces, so spaces are removed from the title and
                    // the other values are Base64-encoded, which keeps each value a single
                    // argument.
                    title = title.Replace(" ", "");
                    Assembly assem = Assembly.GetAssembly(this.GetType());
                    string dir = Directory.GetParent(assem.Location).FullName;
                    string flePath = string.Format(@"{0}\{1}", dir, "iCANVAS.WebBrowser.exe");
                    string arg = string.Format(@"{0} {1} {2} {3} {4} {5} {6} {7}", ptrWindowHandle, serviceURL, url, userCode, title, code64, name64, desc64);
                    System.Diagnostics.ProcessStartInfo x = new System.Diagnostics.ProcessStartInfo(flePath, arg);
                    Process.Start(x);
                    this.IsEnabled = false;
                }
                else
                {
                    ReportNode node = getContextMenuNode();
                    if (node != null)
                    {
                        if ((node.AuthorityNo & 2) == 2)
                        {
                            WinAuthority win = new WinAuthority();
                            win.Width = 800;
                            win.Height = 500;
                            win.AuthObject = node;
                            win.Owner = this;
                            if (win.ShowDialog() == true)
                            {
                                if (FReportList.Visibility == Visibility.Visible)
                                {
                                    Node currentNode = getCurrentTreeNode();
                                    if (currentNode == null) currentNode = node.ParentNode;
                                    RefreshNodeChildrens(currentNode);
                                }
                                else
                                {
                                    Filter();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mnuAuthority_Click", ex);
            }
        }

        /// <summary>
        /// Category settings are offered only for non-folder rows with authority bit 2.
        /// </summary>
        private void mnuCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReportNode node = getContextMenuNode();
                if (node != null)
                {
                    if ((node.AuthorityNo & 2) == 2 && node.ModuleCode != "F0")
                    {
                        WinCategorySetting win = new WinCategorySetting();
                        win.Width = 400;
                        win.Height = 500;
                        win.AuthObject = node;
                        win.Owner = this;
                        win.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mnuCategory_Click", ex);
            }
        }

        /// <summary>
        /// After a move, the root of the target namespace is reloaded: My Folder when the target is
        /// in the user's folder, Public Folders otherwise.
        /// </summary>
        private void mnuFileMove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReportNode node = getContextMenuNode();

                if (node != null)
                {
                    WinFileMove win = new WinFileMove();
                    win.Width = 400;
                    win.Height = 500;
                    win.SourceNode = node;
                    win.Owner = this;
                    if (win.ShowDialog() == true)
                    {
                        Node changeFolder = null;
                        if (win.LastSelectedNode.FolderNameSpace == enFolderNameSpace.nsRepositoryMydocument) changeFolder = MyDocumentFolderNode;
                        else changeFolder = DefaultFolderNode;
                        RefreshNodeChildrens(changeFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mnuFileMove_Click", ex);
            }
        }

        /// <summary>
        /// Backup and restore both need authority bit 2 on the selected row.
        /// </summary>
        private void mnuBackup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReportNode node = getContextMenuNode();
                if (node != null)
                {
                    if ((node.AuthorityNo & 2) == 2)
                    {
                        WinBackupReport win = new WinBackupReport();
                        win.Width = 500;
                        win.Height = 300;
                        win.CurrentNode = node; 
                        win.Owner = this;
                        win.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mnuBackup_Click", ex);
            }
        }

        private void mnuRestore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReportNode node = getContextMenuNode();
                if (node != null)
                {
                    if ((node.AuthorityNo & 2) == 2)
                    {
                        WinRestoreReport win = new WinRestoreReport();
                        win.Width = 600;
                        win.Height = 400;
                        win.CurrentNode = node;
                        win.Owner = this;
                        win.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("mnuRestore_Click", ex);
            }
        }

        #region IDisposable Members

        /// <summary>
		/// 창이 사용하는 리소스를 해제한다.
		/// </summary>
		public void Dispose()
		{
			// The finalizer is suppressed because Dispose has already released the resources.
			Dispose( true );
			GC.SuppressFinalize( this ); 
		}

		/// <summary>
		/// 창이 사용하는 리소스를 해제한다.
		/// </summary>
		protected virtual void Dispose( bool disposing ) 
		{
			// A second call returns at once, so the tree model and biz service are disposed only
			// once.
			if ( disposed )
				return;
	
			if ( disposing ) 
			{
				FReportTree.Model.Dispose();
				mBizService.Dispose();
			}

			disposed = true;
		}
		#endregion
        /// <summary>
        /// Set by Dispose(bool) so later calls do nothing.
        /// </summary>
        private bool disposed	= false;    // dispose가 이미 호출되었는지 여부

        /// <summary>
        /// Adjusts the list's context menu before it opens. When an external authority URL is set,
        /// the category item is removed from the menu for good. The Move item is hidden for a local
        /// row and shown again for any other selection.
        /// </summary>
        private void MenuItemControl()
        {
            if (!string.IsNullOrEmpty(DialogSetting.getRepositoryOption("AUTHORITY_URL", "")))
            {
                MenuItem remove = null;
                foreach (object o in FReportList.ContextMenu.Items)
                {
                    if(o is MenuItem)
                    {
                        if (((MenuItem)o).Name == mnuCategory.Name)
                        {
                            remove = (MenuItem)o;
                            break;
                        }
                    }
                }
                if (remove != null)
                {
                    FReportList.ContextMenu.Items.Remove(remove);
                }
            }

            mnuFileMove.Visibility = Visibility.Visible;
            ReportNode selectedNode = FReportList.SelectedItem as ReportNode;
            if(selectedNode != null && selectedNode.FolderNameSpace == enFolderNameSpace.nsLocalMyComputer)
            {
                MenuItem remove = null;
                foreach (object o in FReportList.ContextMenu.Items)
                {
                    if(o is MenuItem)
                    {
                        if (((MenuItem)o).Name == mnuFileMove.Name)
                        {
                            remove = (MenuItem)o;
                            break;
                        }
                    }
                }
                if (remove != null)
                {
                    remove.Visibility = Visibility.Hidden;
                }
            }
        }
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                switch (msg)
                {
                    case WinAPI.WM_COPYDATA:
                        //전송되어온 메시지 추출 
                        WinAPI.COPYDATASTRUCT _COPYDATASTRUCT = (WinAPI.COPYDATASTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(WinAPI.COPYDATASTRUCT));
                        //전달된 문자열이 한글일경우 바이트크기/2 를해야지 정상적인 문자열을 얻을수 있다.

                        string strMessage = _COPYDATASTRUCT.lpData.Substring(0, (_COPYDATASTRUCT.cbData / 2));
                        int Inx = strMessage.IndexOf(";");

                        // A message with no ';', or with ';' as its first character, carries no
                        // command and is ignored.
                        if (0 < Inx)
                        {
                            string strCommand = strMessage.Substring(0, Inx);
                            string[] strValue = strMessage.Substring(Inx + 1).Split(new string[] { "<@p@>" }, StringSplitOptions.None);

                            ExecuteCommandArgs eArgs = new ExecuteCommandArgs(strCommand, strValue);
                            mRCPHelper.ExecuteCommand(eArgs);
                        }
                        break;
                    case WM_SYSCOMMAND:
                        // Setting handled keeps the system from acting on commands such as move or
                        // close while the window waits for a reply or for the external process.
                        if (!this.IsEnabled) handled = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {

            }
            return IntPtr.Zero;
        }
    }
}
