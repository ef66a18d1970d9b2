/*
 * Edits an ordered list of execution steps (Table or SQL type) held in ExecutePlan.ExecuteList and
 * shown in the list box FExecutionList. Each step gets a detail control (UIBatchTable or
 * UIBatchSQL), which is stored as the step's tag and added to FPannel; SelectExecute deactivates
 * every tagged control and then activates the one for the chosen step. The context menu and
 * keyboard shortcuts create, delete, rename, copy and paste steps, with copy and paste going
 * through the clipboard as XML and generated names kept unique. Mouse handlers reorder the
 * selected steps by drag and drop, using ghostBorder as the drag image. The OK and Cancel buttons
 * set Result, raise the dialog result on winMain and close it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    public partial class UIBatchPlanItem : UserControl
    {
        /// <summary>
        /// Signature handed to WinUIExecuteTypeSelector.MakeExcute in createExecute, so the
        /// selector window can call MakePlan back with the type the user picked.
        /// </summary>
        public delegate void evtMakeExcute(Model.CRUD.enExecutionType exetype);

        /// <summary>
        /// The plan being edited. UIBactchPlanItemLoaded creates it, and its list, when either is
        /// null. Every list operation in this control reads and writes ExecutePlan.ExecuteList
        /// directly.
        /// </summary>
        public Model.CRUD.ExecutePlan ExecutePlan { get; set; }
      
        /// <summary>
        /// The menu items are built once by initControls, and item_Click dispatches on their Name
        /// values, so each Name string set there must match a case in that switch.
        /// </summary>
        MenuItem AddItem = new MenuItem();
        MenuItem AddTableItem = new MenuItem();
        MenuItem AddSqlItem = new MenuItem();
        MenuItem DelItem = new MenuItem();
        MenuItem ReNameItem = new MenuItem();
        MenuItem CopyItem = new MenuItem();
        MenuItem PasteItem = new MenuItem();

        // 실행이 어느 화면에서 왔는지
        public WinCRUDMain winMain { get; set; }
        public string SelectDBConnection { get; set; }
        /// <summary>
        /// ServerURL, UserCode, Depts and Mtxrpty are copied onto every step that MakePlan creates.
        /// They should be set before the control loads, because loading an empty plan already calls
        /// MakePlan.
        /// </summary>
        public string ServerURL { get; set; }
        public string UserCode { get; set; }
        public string Depts { get; set; }
        public string Mtxrpty { get; set; }

        /// <summary>
        /// Guards UIBatchPlanItem_Loaded, because WPF can raise Loaded again when the control
        /// re-enters the visual tree; without the flag the detail panels would be built a second
        /// time.
        /// </summary>
        bool _loaded = false;
        public UIBatchPlanItem()
        {
            InitializeComponent();
            // The context menu is filled before any event handlers are attached.
            initControls();
            FExecutionList.SelectionChanged += FExecutionList_SelectionChanged;
            this.Loaded += new RoutedEventHandler(UIBatchPlanItem_Loaded);
        }
        #region LOAD
        void UIBatchPlanItem_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the first Loaded event does any work.
                if (_loaded)
                    return;

                _loaded = true;

                // Builds the detail panels and binds the list before the localized button captions
                // are assigned.
                UIBactchPlanItemLoaded();

                btnOK.Content    = MATRIX.MultiLanguagePack.LanguageManager.lblOK;
                btnCancel.Content = MATRIX.MultiLanguagePack.LanguageManager.lblCancel;

                // A static flag shared by every instance; each control resets it to false on its
                // first load.
                CRUD_CLOSE_FLAG = false;
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Prepares the plan for display. A missing plan or list is created. An empty list gets one
        /// default Table step (TABLE_1) through MakePlan. Otherwise one detail panel is built per
        /// existing step, and its tag is set so that SelectExecute and removeExecute can find it
        /// later. Binding the list and selecting index 0 then raises SelectionChanged, which
        /// activates the first step's panel.
        /// </summary>
        public void UIBactchPlanItemLoaded()
        {
            try
            {
                if (ExecutePlan == null)
                    ExecutePlan = new Model.CRUD.ExecutePlan();

                if (ExecutePlan.ExecuteList == null)
                    ExecutePlan.ExecuteList = new List<IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.Execute>();

                if (ExecutePlan.ExecuteList.Count == 0)
                {
                    // MakePlan already adds, binds and selects the new step; the binding below
                    // repeats this for the same list.
                    MakePlan(Model.CRUD.enExecutionType.Table);
                }
                else
                {
                    foreach (Model.CRUD.Execute itemAction in ExecutePlan.ExecuteList)
                    {
                        // Every type other than Table gets the SQL panel here.
                        if (itemAction.ExecutionType == Model.CRUD.enExecutionType.Table)
                        {
                            UIBatchTable oItemActionUI = new UIBatchTable(itemAction, winMain);
                            itemAction.setTag(oItemActionUI);
                            FPannel.Children.Add(oItemActionUI);
                        }
                        else
                        {
                            UIBatchSQL oItemActionUI = new UIBatchSQL(itemAction, winMain);
                            itemAction.setTag(oItemActionUI);
                            FPannel.Children.Add(oItemActionUI);
                        }
                    }
                }

                // The plain List raises no change notifications, so the list box does not see
                // later adds or removes until ItemsSource is reset; this is why the other methods
                // set it to null and then back.
                FExecutionList.ItemsSource = ExecutePlan.ExecuteList;

                if (ExecutePlan.ExecuteList.Count > 0)
                {
                    FExecutionList.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Shows the panel of the first entry in SelectedItems, so when several steps are selected
        /// only one panel is active.
        /// </summary>
        void FExecutionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (FExecutionList.SelectedItems != null && FExecutionList.SelectedItems.Count > 0)
                {
                    Model.CRUD.Execute actionItem = FExecutionList.SelectedItems[0] as Model.CRUD.Execute;
                    SelectExecute(actionItem);
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #region CONTEXT MENU
        /// <summary>
        /// Clearing first keeps a repeated call from adding the items twice. The top Add item has
        /// no click handler; only its Table and SQL children do.
        /// </summary>
        void initControls()
        {
            try
            {
                mContextMenu.Items.Clear();
                AddItem.Name = "rmenuInsert";
                AddItem.Header = MATRIX.MultiLanguagePack.LanguageManager.lblAdd;
                mContextMenu.Items.Add(AddItem);

                #region AddItem - Insert Messsage
                AddTableItem.Name = "tableInsert";
                AddTableItem.Header = MATRIX.MultiLanguagePack.LanguageManager.lblTable;
                AddTableItem.Click += new RoutedEventHandler(item_Click);
                AddItem.Items.Add(AddTableItem);

                AddSqlItem.Name = "sqlInsert";
                AddSqlItem.Header = "SQL";
                AddSqlItem.Click += new RoutedEventHandler(item_Click);
                AddItem.Items.Add(AddSqlItem);
                #endregion

                DelItem.Name = "menuDelete";
                DelItem.Header = MATRIX.MultiLanguagePack.LanguageManager.Menu_Delete;
                DelItem.Click += new RoutedEventHandler(item_Click);
                mContextMenu.Items.Add(DelItem);

                ReNameItem.Name = "menuRename";
                ReNameItem.Header = MATRIX.MultiLanguagePack.LanguageManager.lblDatasetRename;
                ReNameItem.Click += new RoutedEventHandler(item_Click);
                mContextMenu.Items.Add(ReNameItem);

                CopyItem.Name = "menuCopy";
                CopyItem.Header = MATRIX.MultiLanguagePack.LanguageManager.lblCopy;
                CopyItem.Click += new RoutedEventHandler(item_Click);
                mContextMenu.Items.Add(CopyItem);

                PasteItem.Name = "menuPaste";
                PasteItem.Header = MATRIX.MultiLanguagePack.LanguageManager.lblPaste;
                PasteItem.Click += new RoutedEventHandler(item_Click);
                mContextMenu.Items.Add(PasteItem);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// The sender's Name picks the action; a sender that is not a MenuItem, or an unknown Name,
        /// does nothing.
        /// </summary>
        void item_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = sender as MenuItem;
                if (item == null)
                {
                    return;
                }

                switch (item.Name)
                {
                    case "tableInsert": // Add Table
                        MakePlan(Model.CRUD.enExecutionType.Table);
                        break;
                    case "sqlInsert": // Add SQL
                        MakePlan(Model.CRUD.enExecutionType.SQL);
                        break;
                    case "menuDelete": // 실행 정책 삭제 
                        removeExecute();
                        break;
                    case "menuRename": // 실행 정책 명 변경
                        EditItem();
                        break;
                    case "menuCopy": // 실행 정책 복사
                        EditItem_Copy();
                        break;
                    case "menuPaste": // 실행 정책 붙여넣기
                        EditItem_Paste();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Edit_Item 이름 변경
        /// </summary>
        private void EditItem()
        {
            try
            {
                // Turns on in-place editing of the selected step. EditActionItem turns EditMode
                // and IsFocus off again when the edit box loses focus or accepts Return.
                if (FExecutionList.SelectedItem != null)
                {
                    Model.CRUD.Execute actionItem = FExecutionList.SelectedItem as Model.CRUD.Execute;
                    actionItem.EditMode = true;
                    actionItem.IsFocus = true;
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Edit_Item 복사
        /// </summary>
        private void EditItem_Copy()
        {
            // BeginInvoke queues the copy on the dispatcher, so it runs after the current input
            // handler has returned.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (FExecutionList.SelectedItems == null || FExecutionList.SelectedItems.Count == 0)
                        return;

                    List<Model.CRUD.Execute> execPlanList = new List<Model.CRUD.Execute>();
                    // Every selected step, in SelectedItems order, is serialized as one XML list,
                    // so a single paste can restore several steps.
                    foreach (Model.CRUD.Execute execPlan in FExecutionList.SelectedItems)
                    {
                        execPlanList.Add(execPlan);
                    }

                    string executePlan = Util.Global.SerializeXML<List<Model.CRUD.Execute>>(execPlanList);

                    Clipboard.SetText(executePlan);
                }
                catch (Exception ex)
                {
                    ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
                }
            }));
        }
        /// <summary>
        /// Reads the number inside the last "(...)" of a name. For example, "TABLE_1(3)" gives the
        /// substring "3)", which becomes "3", so dsNum is 3 and the result is true. "TABLE_1" has
        /// no '(' and LastIndexOf returns -1, so the whole name is parsed, the conversion throws,
        /// and the result is false.
        /// </summary>
        private bool CanConverted(string strDSName, ref int dsNum)
        {
            bool bResult = true;
            try
            {
                int lastIndex_S = strDSName.LastIndexOf('(');

                string strNum_Last = strDSName.Substring(lastIndex_S + 1);

                string strNum = strNum_Last.Replace(")", "");

                dsNum = Convert.ToInt32(strNum);
            }
            catch (Exception)
            {
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// Builds the next candidate name. "SQL_1(2)" parses to 2, its "(2)" suffix is removed, and
        /// the result is "SQL_1(3)". A name without a numeric suffix, such as "SQL_1", becomes
        /// "SQL_1(1)".
        /// </summary>
        private string ConvertPlanName(string strPlanName)
        {
            string strConvertName = "";
            int counter = 0;
            if (CanConverted(strPlanName, ref counter))
            {
                int lastIndex_S = strPlanName.LastIndexOf('(');

                string strNum = strPlanName.Substring(lastIndex_S);

                strPlanName = strPlanName.Replace(strNum, "");

                strConvertName = string.Format("{0}({1})", strPlanName, ++counter);
            }
            else
            {
                strConvertName = string.Format("{0}(1)", strPlanName);
            }

            return strConvertName;
        }

        /// <summary>
        /// Calls itself after every clash, restarting the scan of the whole list with the bumped
        /// name. For example, if the list holds "A" and "A(1)", then "A" gives "A(1)", which gives
        /// "A(2)", which is returned. If an exception is thrown, it is logged and the name reached
        /// so far is returned.
        /// </summary>
        public string MakePlanName(string strPlanName)
        {
            try
            {
                foreach (Model.CRUD.Execute execPlan in this.ExecutePlan.ExecuteList)
                {
                    if (execPlan.Name == strPlanName)
                    {
                        strPlanName = ConvertPlanName(execPlan.Name);

                        return MakePlanName(strPlanName);
                    }
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }

            // Dataset 은 유일하기 때문에 중복 되는 경우 파라메타에 숫자를 증가 하면서 호출함
            // 중복된 이름이 없는 경우 파라메타로 넘어온 문자열(신규로 생성되는 이름{DATASET1}) 반환
            return strPlanName;
        }

        /// <summary>
        /// Edit_Item 붙여넣기
        /// </summary>
        private void EditItem_Paste()
        {
            // Deserializes the clipboard text into a list of steps and adds each step under a
            // unique name. Each pasted step joins ExecuteList before the next one is named, so two
            // pasted steps that share a name get different suffixes.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    string pasteItems = Clipboard.GetText();

                    List<Model.CRUD.Execute> execPlanList = Util.Global.DeSerializeXML<List<IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.Execute>>(pasteItems);

                    foreach (Model.CRUD.Execute execPlan in execPlanList)
                    {
                        // The name is checked against the current list, so pasting a copy next to
                        // its source gives it a "(n)" suffix.
                        string PlanName = MakePlanName(execPlan.Name);

                        Model.CRUD.Execute pasteExecPlan = new Model.CRUD.Execute();
                        pasteExecPlan =  execPlan.Clone();

                        pasteExecPlan.Name = PlanName;

                        // Called before the step joins the list, so its loop deactivates only the
                        // existing panels; it then builds or activates the pasted step's panel
                        // according to its ExecutionType.
                        SelectExecute(pasteExecPlan);

                        ExecutePlan.ExecuteList.Add(pasteExecPlan);

                        // The binding is reset for each pasted step, so the list box shows the new
                        // entry before it is selected.
                        FExecutionList.ItemsSource = null;
                        FExecutionList.ItemsSource = ExecutePlan.ExecuteList;
                        FExecutionList.SelectedItem = pasteExecPlan;
                    }
                }
                catch (Exception ex)
                {
                    ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
                }
            }));
        }

        /// <summary>
        /// Asks for Yes/No confirmation first, and only then checks whether anything is selected.
        /// For each selected step, taken from last to first, its panel is removed from FPannel and
        /// the step is removed from ExecuteList. The list is then rebound and the last remaining
        /// step is selected.
        /// </summary>
        private void removeExecute()
        {
            try
            {
                MessageBoxResult result = System.Windows.MessageBox.Show(MATRIX.MultiLanguagePack.LanguageManager.msgRemoveDataset, MATRIX.MultiLanguagePack.LanguageManager.Menu_Delete, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (result == MessageBoxResult.Yes)
                {
                    if (FExecutionList.SelectedItems == null || FExecutionList.SelectedItems.Count == 0)
                        return;

                    for (int i = FExecutionList.SelectedItems.Count - 1; i >= 0; i--)
                    {
                        Model.CRUD.Execute actionItem = FExecutionList.SelectedItems[i] as Model.CRUD.Execute;
                        if (actionItem.getTag() != null)
                        {
                            FPannel.Children.Remove(actionItem.getTag() as UIElement);
                        }

                        ExecutePlan.ExecuteList.Remove(actionItem);
                    }

                    FExecutionList.ItemsSource = null;
                    FExecutionList.ItemsSource = ExecutePlan.ExecuteList;

                    // For an empty list this is -1, which leaves nothing selected, so the else
                    // branch clears every panel from FPannel.
                    FExecutionList.SelectedIndex = ExecutePlan.ExecuteList.Count - 1;
                    if (FExecutionList.SelectedItems != null && FExecutionList.SelectedItems.Count > 0)
                    {
                        Model.CRUD.Execute actionItem = FExecutionList.SelectedItems[0] as Model.CRUD.Execute;
                        SelectExecute(actionItem);
                    }
                    else
                    {
                        FPannel.Children.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Opens the type selector without blocking (Show), owned by winMain and centred on it; the
        /// chosen type comes back through MakeExcute to MakePlan.
        /// </summary>
        private void createExecute()
        {
            try
            {
                WinUIExecuteTypeSelector
                    typeSelector = new WinUIExecuteTypeSelector();
                typeSelector.Owner = winMain;
                typeSelector.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                typeSelector.MakeExcute = new evtMakeExcute(MakePlan);
                typeSelector.Show();
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Adds a new step of the given type and makes it the selected step. Any type other than
        /// Table uses the SQL_ name prefix.
        /// </summary>
        public void MakePlan(Model.CRUD.enExecutionType exetype)
        {
            try
            {
                int nExeNum = 1;
                string strName = string.Empty;
                string strFormat = string.Empty;

                if (exetype == Model.CRUD.enExecutionType.Table)
                {
                    strName = "TABLE_1";
                    strFormat = "TABLE_{0}";
                }
                else
                {
                    strName = "SQL_1";
                    strFormat = "SQL_{0}";
                }


                bool bExist = false;
                // Tries numbers upwards from 1 until no existing step has the name, so gaps are
                // filled. For example, with TABLE_1 and TABLE_3 present, the loop stops at
                // TABLE_2; with TABLE_1 and TABLE_2 present, it gives TABLE_3.
                while (true)
                {
                    bExist = false;
                    foreach (Model.CRUD.Execute mapDataItem in ExecutePlan.ExecuteList)
                    {
                        if (mapDataItem.Name == strName)
                        {
                            bExist = true;
                            break;
                        }
                    }

                    if (!bExist)
                        break;

                    nExeNum++;
                    strName = string.Format(strFormat, nExeNum);
                }

                Model.CRUD.Execute actionItem = new Model.CRUD.Execute();
                actionItem.ExecutionType = exetype;
                actionItem.Name = strName;
                actionItem.ServerURL = ServerURL;
                actionItem.UserCode = UserCode;
                actionItem.Depts = Depts;
                actionItem.Mtxrpty = Mtxrpty;
                // The connection code comes from the application settings and not from
                // SelectDBConnection.
                actionItem.ConnectionCode = IXRIRIA.MATRIX6.DesignerModule.Properties.Settings.Default.ConnectedStringCRUD;
                // Called before the step is added to the list, so it deactivates every existing
                // panel and then creates and activates this step's panel.
                SelectExecute(actionItem);

                ExecutePlan.ExecuteList.Add(actionItem);
                FExecutionList.ItemsSource = null;
                FExecutionList.ItemsSource = ExecutePlan.ExecuteList;
                FExecutionList.SelectedItem = actionItem;
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion

        bool _updating = false;
        /// <summary>
        /// Deactivates every step's panel, then builds the chosen step's panel on first use (stored
        /// as its tag and added to FPannel) or reactivates the existing one. A null step leaves all
        /// panels inactive, and a type other than Table or SQL activates nothing. The finally block
        /// clears _updating even on the early return or on an exception.
        /// </summary>
        private void SelectExecute(Model.CRUD.Execute exe)
        {
            try
            {
                _updating = true;
                foreach (Model.CRUD.Execute e in ExecutePlan.ExecuteList)
                {
                    IBatchUI itembatchUI = e.getTag() as IBatchUI;
                    if (itembatchUI != null)
                        itembatchUI.SetActivate(false);
                }

                if(exe == null)
                    return;

                switch (exe.ExecutionType)
                {
                    case Model.CRUD.enExecutionType.Table:
                        if (exe.getTag() == null)
                        {
                            UIBatchTable actionItemUI = new UIBatchTable(exe, winMain);
                            exe.setTag(actionItemUI);
                            FPannel.Children.Add(actionItemUI);
                            actionItemUI.SetActivate(true);
                        }
                        else
                        {
                            IBatchUI itembatchUI = exe.getTag() as IBatchUI;
                            if (itembatchUI != null)
                                itembatchUI.SetActivate(true);
                        }
                        break;
                    case Model.CRUD.enExecutionType.SQL:
                        if (exe.getTag() == null)
                        {
                            UIBatchSQL actionItemUI = new UIBatchSQL(exe, winMain);
                            exe.setTag(actionItemUI);
                            FPannel.Children.Add(actionItemUI);
                            actionItemUI.SetActivate(true);
                        }
                        else
                        {
                            IBatchUI itembatchUI = exe.getTag() as IBatchUI;
                            if (itembatchUI != null)
                                itembatchUI.SetActivate(true);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                _updating = false;
            }
        }
        #region DRAG & DROP
        /// <summary>
        /// Set on mouse press only when the pressed step is already selected; while it is non-null,
        /// a drag is in progress.
        /// </summary>
        Model.CRUD.Execute mMouseDownItem;
        /// <summary>
        /// The row border that last showed the drop marker; its marker is removed on the next move
        /// or on release.
        /// </summary>
        Border mMouseMoveUpItem;
        /// <summary>
        /// True when the drop goes above the hovered step, false when it goes below.
        /// </summary>
        bool moveToUp;

        /// <summary>
        /// The step under the pointer at the last move; it stays null while the pointer is over one
        /// of the dragged steps.
        /// </summary>
        Model.CRUD.Execute mHitTestItem;
        /// <summary>
        /// Snapshot of the selection taken when the drag starts (ShowGhostBorder mode 0); these are
        /// the steps that move.
        /// </summary>
        private List<Model.CRUD.Execute> mSelectedList;

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A press with Ctrl or Shift starts no drag, so these clicks stay plain
                // multi-selection.
                if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
                    return;
                if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Shift)
                    return;

                FrameworkElement oFElement = sender as FrameworkElement;
                if (oFElement == null)
                    return;

                mMouseDownItem = oFElement.DataContext as Model.CRUD.Execute;
                if (mMouseDownItem == null)
                    return;

                // Pressing a step that is not yet selected starts no drag.
                if (!FExecutionList.SelectedItems.Contains(mMouseDownItem))
                {
                    mMouseDownItem = null;
                    return;
                }

                ShowGhostBorder(e.GetPosition(FExecutionList), 0);

                // Capturing the mouse sends the following moves and the release to this border,
                // even when the pointer leaves it.
                oFElement.CaptureMouse();
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (mMouseDownItem == null)
                    return;

                // Under capture the sender is always the pressed border, so a hit test finds the
                // row that is really under the pointer; the sender is used when the test finds no
                // row.
                Border oBorder = FindBorderUnderPointer(e) ?? sender as Border;
                if (oBorder == null)
                    return;

                mHitTestItem = null;

                Point pt = e.GetPosition(LayoutRoot);
                if (mMouseMoveUpItem != null)
                {
                    mMouseMoveUpItem.BorderThickness = new Thickness(0, 0, 0, 0);
                }

                // The ghost is drawn 10 px to the right of the pointer, in LayoutRoot coordinates.
                ShowGhostBorder(new Point((pt.X + 10), pt.Y), 1);

                Model.CRUD.Execute currItem = oBorder.DataContext as Model.CRUD.Execute;
                // Hovering over a dragged step greys the ghost and returns before mHitTestItem is
                // set, so a release there moves nothing.
                foreach (Model.CRUD.Execute item in mSelectedList)
                {
                    if (item.Equals(currItem))
                    {
                        ghostBorder.Background = new SolidColorBrush(Colors.DarkGray);
                        return;
                    }
                }

                ghostBorder.Background = new SolidColorBrush(Colors.White);

                // The row's upper half gives a top marker and the lower half a bottom marker. For
                // example, for a row 20 high with the pointer at Y 8, 10 > 8, so the top line is
                // drawn and moveToUp is true.
                if (oBorder.ActualHeight / 2 > e.GetPosition(oBorder).Y)
                {
                    oBorder.BorderBrush = new SolidColorBrush(Colors.LightBlue);
                    oBorder.BorderThickness = new Thickness(0, 2, 0, 0);
                    moveToUp = true;
                }
                else
                {
                    oBorder.BorderBrush = new SolidColorBrush(Colors.LightBlue);
                    oBorder.BorderThickness = new Thickness(0, 0, 0, 2);
                    moveToUp = false;
                }

                mMouseMoveUpItem = oBorder;

                mHitTestItem = oBorder.DataContext as Model.CRUD.Execute;
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Walks up from the element under the pointer until it reaches a Border whose DataContext
        /// is a step. Visual parents are used for Visuals and logical parents otherwise, such as
        /// for text content elements. Returns null when the walk passes the root.
        /// </summary>
        private Border FindBorderUnderPointer(MouseEventArgs e)
        {
            DependencyObject hit = FExecutionList.InputHitTest(e.GetPosition(FExecutionList)) as DependencyObject;
            while (hit != null && !(hit is Border && ((Border)hit).DataContext is Model.CRUD.Execute))
                hit = hit is Visual ? VisualTreeHelper.GetParent(hit) : LogicalTreeHelper.GetParent(hit);
            return hit as Border;
        }

        /// <summary>
        /// The outer finally clears the drag state on every path, including the early returns. e is
        /// never read, which lets FActionItemListBox_MouseLeftButtonUp pass null.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                try
                {
                    FrameworkElement oFElement = sender as FrameworkElement;
                    if (oFElement == null)
                        return;

                    oFElement.ReleaseMouseCapture();

                    ShowGhostBorder(new Point(), 2);

                    if (mMouseDownItem == null)
                        return;
                    if (mMouseMoveUpItem != null)
                    {
                        mMouseMoveUpItem.BorderThickness = new Thickness(0, 0, 0, 0);
                    }
                    // Dropping onto the pressed step, or onto any dragged step, changes nothing.
                    if (mHitTestItem == mMouseDownItem)
                    {
                        mMouseDownItem = null;
                        return;
                    }
                    if (mHitTestItem != null)
                    {
                        foreach (Model.CRUD.Execute item in mSelectedList)
                        {
                            if (item.Equals(mHitTestItem))
                            {
                                mMouseDownItem = null;
                                return;
                            }
                        }

                        foreach (Model.CRUD.Execute item in mSelectedList)
                        {
                            ExecutePlan.ExecuteList.Remove(item);
                        }
                        // The target index is taken after the dragged steps have been removed, so
                        // it already accounts for their absence.
                        int HitIndex = ExecutePlan.ExecuteList.IndexOf(mHitTestItem);

                        if (HitIndex >= 0)
                        {
                            if (!moveToUp)
                                HitIndex++;

                            // Inserting in reverse order at one fixed index keeps the steps in
                            // their selection order. For example, with [A,B,C,D] and A,B dropped
                            // below D: after removal the list is [C,D], D is at index 1, +1 gives
                            // 2, and inserting B and then A at index 2 gives [C,D,A,B].
                            for (int i = mSelectedList.Count - 1; i >= 0; i--)
                            {
                                ExecutePlan.ExecuteList.Insert(HitIndex, mSelectedList[i]);
                            }
                        }
                        else
                        {
                            foreach (Model.CRUD.Execute item in mSelectedList)
                            {
                                ExecutePlan.ExecuteList.Add(item);
                            }
                        }

                        // The moved steps are reselected before the list is rebound.
                        FExecutionList.SelectedItems.Clear();
                        foreach (Model.CRUD.Execute item in mSelectedList)
                        {
                            FExecutionList.SelectedItems.Add(item);
                        }

                        mSelectedList = null;

                        bindingItemSource();
                    }
                }
                catch (Exception ex)
                {
                    ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
                }
            }
            finally
            {
                mMouseDownItem = null;
                mHitTestItem = null;
            }
        }

        /// <summary>
        /// ItemSource Update
        /// </summary>
        public ObservableCollection<Model.CRUD.Execute> ItemSourceList { get; set; }

        /// <summary>
        /// Binds a new ObservableCollection copied from ExecuteList. It is a snapshot, so the
        /// methods that change ExecuteList later rebind ExecuteList itself.
        /// </summary>
        public void bindingItemSource()
        {
            try
            {
                if (ExecutePlan.ExecuteList == null)
                    return;

                ItemSourceList = new ObservableCollection<Model.CRUD.Execute>();

                foreach (Model.CRUD.Execute mapDataItem in ExecutePlan.ExecuteList)
                {
                    ItemSourceList.Add(mapDataItem);
                }

                FExecutionList.ItemsSource = this.ItemSourceList;
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Drag&Drop Icon 표시
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="wk"></param>
        /// <param name="text"></param>
        private void ShowGhostBorder(Point pt, int wk, string text = "")
        {
            try
            {
                // wk selects the mode. 0 snapshots the selection into mSelectedList and builds the
                // ghost's text, without showing it; the point is ignored. 1 moves the ghost to pt
                // and shows it. 2 hides it.
                if (wk == 0)
                {
                    mSelectedList = new List<Model.CRUD.Execute>();

                    StackPanel contentStack = new StackPanel();
                    contentStack.Orientation = Orientation.Vertical;
                    contentStack.IsHitTestVisible = false;
                    contentStack.Width = 150;

                    // text is shown only when nothing is selected; otherwise the ghost lists the
                    // name of each selected step.
                    if (FExecutionList.SelectedItems.Count > 0)
                    {
                        for (int i = 0; i < FExecutionList.SelectedItems.Count; i++)
                        {
                            Model.CRUD.Execute actionItem = FExecutionList.SelectedItems[i] as Model.CRUD.Execute;

                            TextBlock ttext = new TextBlock();
                            ttext.IsHitTestVisible = false;
                            ttext.Text = actionItem.Name;
                            ttext.Margin = new Thickness(2, 0, 0, 0);
                            contentStack.Children.Add(ttext);

                            mSelectedList.Add(actionItem);
                        }
                    }
                    else
                    {
                        TextBlock ghostText = new TextBlock();
                        ghostText.Text = text;
                        ghostText.Margin = new Thickness(2, 0, 0, 0);
                        contentStack.Children.Add(ghostText);

                        ghostText.IsHitTestVisible = false;
                    }

                    ghostBorder.Child = contentStack;
                }
                else if (wk == 1)
                {
                    // Canvas.Left and Canvas.Top take effect only when ghostBorder's parent is a
                    // Canvas.
                    ghostBorder.SetValue(Canvas.LeftProperty, pt.X);
                    ghostBorder.SetValue(Canvas.TopProperty, pt.Y);
                    ghostBorder.Visibility = Visibility.Visible;
                }
                else if (wk == 2)
                {
                    ghostBorder.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// A release anywhere on the list also ends a drag. The selected step's container stands in
        /// for the sender, and the arguments are null. Keyboard focus is then returned to the list.
        /// </summary>
        private void FActionItemListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FrameworkElement oFElement = FExecutionList.ItemContainerGenerator.
                       ContainerFromItem(FExecutionList.SelectedItem) as FrameworkElement;

                // If the container has not been generated, Border_MouseLeftButtonUp returns at
                // once and only its finally block runs.
                Border_MouseLeftButtonUp(oFElement, null);

                FExecutionList.Focus();
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion
        #region Edit In Place

        /// <summary>
        /// Losing focus ends editing of the selected step, whatever name it now holds.
        /// </summary>
        private void EditBox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox oEditBox = sender as TextBox;
                if (oEditBox == null)
                    return;

                Model.CRUD.Execute item = FExecutionList.SelectedItem as Model.CRUD.Execute;
                EditActionItem(item);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void EditBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                TextBox oEditBox = (TextBox)sender;
                if (oEditBox == null)
                    return;

                // Return ends editing only when no other step has the same name; a clash leaves
                // the edit mode on. The comparison is an exact, case-sensitive string match, and
                // the step itself is skipped by reference.
                if (e.Key == Key.Return)
                {
                    bool bSameName = false;
                    Model.CRUD.Execute item = FExecutionList.SelectedItem as Model.CRUD.Execute;
                    foreach (Model.CRUD.Execute oplan in ExecutePlan.ExecuteList)
                    {
                        if (oplan == item)
                        { }
                        else
                        {
                            if (oplan.Name == item.Name)
                            {
                                bSameName = true;
                                break;
                            }
                        }
                    }
                    if (bSameName)
                        return;
                    EditActionItem(item);
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void EditActionItem(Model.CRUD.Execute item)
        {
            try
            {
                if (item != null)
                {
                    item.EditMode = false;
                    item.IsFocus = false;
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void ActionBorder_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F2 starts in-place renaming of the selected step, as the Rename menu item does.
                if (e.Key == Key.F2)
                {
                    Model.CRUD.Execute item = this.FExecutionList.SelectedItem as Model.CRUD.Execute;
                    if (item != null)
                    {
                        item.EditMode = true;
                        item.IsFocus = true;
                    }
                }
                else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    if (Keyboard.IsKeyDown(Key.C))
                    {
                        EditItem_Copy();
                    }
                    else if (Keyboard.IsKeyDown(Key.V))
                    {
                        EditItem_Paste();
                    }
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion

        #region SAVE
        private string imgSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Serializes the whole plan, including its step list, to XML and returns it.
            return ExecutePlan.SerializeXML();
        }
        #endregion
        #region CLOSE
        private void imageClos_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the host window if one is set.
            if (winMain != null)
                winMain.Close();
        }
        #endregion


        

        /// <summary>
        /// 배치기능
        /// </summary>
        public System.Windows.Forms.DialogResult Result { get; set; }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Sets Result to Cancel, raises a negative dialog result on winMain, then closes the
            // window.
            Result = System.Windows.Forms.DialogResult.Cancel;
            winMain.RaiseOnDialogResult(new OnDialogResultEventArgs(false, null));
            if (winMain != null)
                winMain.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Sets Result to OK, raises a positive dialog result on winMain, then closes the
            // window.
            Result = System.Windows.Forms.DialogResult.OK;
            winMain.RaiseOnDialogResult(new OnDialogResultEventArgs(true, null));
            if (winMain != null)
                winMain.Close();
        }


        /// <summary>
        /// Static, so it is shared by every instance; this control only resets it to false on first
        /// load.
        /// </summary>
        public static bool CRUD_CLOSE_FLAG = false;
    }
}
