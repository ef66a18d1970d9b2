/*
 * A WPF control that edits the events of one selected action-plan element in one of two modes,
 * chosen when MainUI is assigned: a workflow designer (fd) fed by FEventList, or an action-item
 * list (ActionItemList) fed by FEventList1. SetEelementList fills the matching event list and
 * selects its first event, and the selection handlers then load that event into the designer or
 * the item list. SetProPertyUI shows one action item's description and help text and hosts a
 * type-specific editor in gridControls. Workflow edits are copied into the event's WorkFlowXML on
 * every designer model change and again when the selection moves to another event. MainUI must be
 * assigned before Loaded fires, because the Loaded handler reads it without a null check.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan;
using System.Security.Cryptography;
using IXRIRIA.MATRIX6.WorkFlowCore.ActivityDesigner;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.WorkFlowCore.Model;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Util;
namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    /// <summary>
    /// Interaction logic for UIActionPlanSub.xaml
    /// </summary>
    public partial class UIActionPlanSub : UserControl
    {
        /// <summary>
        /// Element last passed to SetEelementList; its Name is the first half of the default flow
        /// name built in FEventList_SelectionChanged.
        /// </summary>
        private ActionElementBase _currentObject = null;
        private UIActionPlanMain _mainUI = null;
        /// <summary>
        /// Assigning this property picks the mode for the whole control: workflow mode shows
        /// grdWorkflow and gives fd a new view model over the plan's WorkflowModel, while item mode
        /// shows grdActionItem. The setter reads value.actionPlanModel, so a null value throws and
        /// nothing here catches it. Each assignment in workflow mode creates a new view model and
        /// attaches a new ModelChanged handler to it.
        /// </summary>
        public UIActionPlanMain MainUI 
        { 
            get
            { return _mainUI;}
            set{
                _mainUI = value;
                if (_mainUI.actionPlanModel.UseWorkFlow)
                {
                    grdWorkflow.Visibility = System.Windows.Visibility.Visible;
                    grdActionItem.Visibility = System.Windows.Visibility.Hidden;
                    this.fd.ViewModel = new XLWorkflowDesignerViewModel(_mainUI.actionPlanModel.WorkflowModel);
                    // On every designer change the designer is made visible and the current XAML
                    // is written into the selected event. Edits are therefore kept on the event
                    // without a separate save step; if no event is selected, the change is not
                    // stored.
                    fd.ViewModel.ModelChanged += (s, e) => 
                    { 
                        if(fd.Visibility != Visibility.Visible)
                            fd.Visibility = Visibility.Visible; 
                        ActionEvent action = FEventList.SelectedItem as ActionEvent;
                        if (action != null)
                            action.WorkFlowXML = fd.ViewModel.XAML;
                        };
                    // The designer asks this delegate for the tooltip of each activity type it
                    // shows.
                    fd.GetActivityTooltip = new FlowDesignerCtrl.GetActivityTooltipDelegate(GetActivityTooltip);
                }
                else
                {
                    grdWorkflow.Visibility = System.Windows.Visibility.Hidden;
                    grdActionItem.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Maps an activity type name to its localized tooltip text. The match is exact and
        /// case-sensitive, so "IF" returns LanguageManager.msgWFIf, while "if" or any unlisted name
        /// returns an empty string.
        /// </summary>
        private string GetActivityTooltip(string type)
        {
            string ret="";
            switch (type)
            {
                case "IF":
                    ret = LanguageManager.msgWFIf;
                    break;
                case "Action Group":
                    ret = LanguageManager.msgWFActionGroup;
                    break;
                case "Refresh":
                    ret = LanguageManager.msgWFRefresh;
                    break;
                case "Active Sheet":
                    ret = LanguageManager.msgWFActiveSheet;
                    break;
                case "HyperLink":
                    ret = LanguageManager.msgWFHyperLink;
                    break;
                case "Clear":
                    ret = LanguageManager.msgWFClear;
                    break;
                case "Copy & Paste":
                    ret = LanguageManager.msgWFCopyPaste;
                    break;
                case "Show Row/Column":
                    ret = LanguageManager.msgWFShowRowCol;
                    break;
                case "Show Condition":
                    ret = LanguageManager.msgWFShowCondition;
                    break;
                case "Show Control":
                    ret = LanguageManager.msgWFShowControl;
                    break;
                case "MessageBox":
                    ret = LanguageManager.msgWFMessageBox;
                    break;
                case "Call Macro":
                    ret = LanguageManager.msgWFCallMacro;
                    break;
                case "Save Data":
                    ret = LanguageManager.msgWFSaveData;
                    break;
                default:
                    ret = "";
                    break;

            }
            return ret;
        }
        /// <summary>
        /// Passed unchanged into the refresh editors built in SetProPertyUI; this control never
        /// fills it itself.
        /// </summary>
        public DesignerModule.Model.DatasetCollection dataSetCollection { get; set; }

        /// <summary>
        /// Action item whose description txtDescription edits; while it is null, typed text is not
        /// stored anywhere.
        /// </summary>
        ActionItem SelectedActionItem = null;

        /// <summary>
        /// Gives ActionItemList a reference to this control and hides the description panel until
        /// SetProPertyUI shows it. Any exception is logged as Fatal and swallowed, so the control
        /// can be left partly initialized.
        /// </summary>
        public UIActionPlanSub()
        {
            try
            {
                InitializeComponent();

                ActionItemList.parentControl = this;
                this.gridDescription.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Fatal, ee.ToString());
            }
        }

        /// <summary>
        /// Click Event of Main Button Set ActionList in Main UI
        /// </summary>
        /// <param name="actionEvent"></param>
        public void SetActionList(ActionEvent actionEvent)
        {
            // Forwards the event straight to ActionItemList, which lists that event's action
            // items.
            try
            {
                //Click Event of Main Button Set ActionList in Main UI
                this.ActionItemList.SetActionList(actionEvent);
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Fatal, ee.ToString());
            }
        }

        /// <summary>
        /// Get Selected Object Info 
        /// </summary>
        /// <param name="actionElement"></param>
        public void SetEelementList(ActionElementBase actionElement)
        {
            try
            {
                // Records the element and binds its Events to the event list of the active mode.
                // Setting SelectedIndex to 0 raises that list's SelectionChanged handler, which
                // loads the first event. An element with no events gets no selection here, and a
                // null element throws and is only logged.
                this._currentObject = actionElement;

                if (MainUI.actionPlanModel.UseWorkFlow)
                {
                    FEventList.ItemsSource = actionElement.Events;
                    if (FEventList.Items.Count > 0) FEventList.SelectedIndex = 0;
                }
                else
                {
                    FEventList1.ItemsSource = actionElement.Events;
                    if (FEventList1.Items.Count > 0) FEventList1.SelectedIndex = 0;
                }

            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Fatal, ee.ToString());
            }
            
        }

        /// <summary>
        /// Update Action Detail
        /// </summary>
        /// <param name="type"></param>
        public void SetProPertyUI(string type, ActionItem action)
        {
            // The description panel is shown before the type switch runs; the default branch hides
            // it again for unrecognised types.
            try
            {
                this.gridDescription.Visibility = System.Windows.Visibility.Visible;
                SelectedActionItem = action;
                if (SelectedActionItem != null)
                {
                    this.txtDescription.Text = SelectedActionItem.Description;
                    this.txtHelp.Text = SelectedActionItem.HelpText;
                }
                else
                {
                    this.txtDescription.Text = string.Empty;
                    this.txtHelp.Text = string.Empty;
                }

                // Only the child at index 1 is removed, so this relies on the editor added by an
                // earlier call sitting at index 1, after the grid's first child.
                if (this.gridControls.Children.Count > 1) this.gridControls.Children.RemoveAt(1);

                
                // Without MainUI the description and help text are still shown, but no editor is
                // built, because most branches below read from MainUI.
                if (MainUI == null) return;

                // Each branch casts action with "as", so an item that does not match its type
                // string gives the editor a null DataContext rather than an error. In every branch
                // the editor's inputs are set before it is added to gridControls.
                switch (type)
                {
                    case "MacroCallAction":
                        MacroCallAction callFunction = action as MacroCallAction;
                        UICallFunction callUI = new UICallFunction();
                        callUI.DataContext = callFunction;
                        this.gridControls.Children.Add(callUI);
                        break;
                    case "HyperLinkAction":
                        HyperLinkAction link = action as HyperLinkAction;
                        UIHyperLink hyperlinkUi = new UIHyperLink();
                        hyperlinkUi.Property = MainUI.Property;
                        hyperlinkUi.Handle = MainUI.Handle;
                        hyperlinkUi.cboSheets.ItemsSource = MainUI.Sheets;
                        hyperlinkUi.Sheets = MainUI.Sheets;
                        hyperlinkUi.DataContext = link;
                        this.gridControls.Children.Add(hyperlinkUi);
                        break;
                    case "RefreshAction":
                        RefreshAction refreshAction = action as RefreshAction;
                        // The refresh editor is built around the element currently selected in the
                        // main UI. dataSetCollection and DataContext are assigned before
                        // InitControls runs.
                        ActionElementBase element = MainUI.GetSelectedElement();
                        UIDataRefresh refreshUi = new UIDataRefresh();
                        refreshUi.DataContext = refreshAction;
                        refreshUi.dataSetCollection = dataSetCollection;
                        refreshUi.InitControls(element);
                        this.gridControls.Children.Add(refreshUi);
                        break;
                    case "RefreshSheetAction":
                        RefreshSheetAction refreshSheetAction = action as RefreshSheetAction;
                        // Same order as the RefreshAction branch, with the sheet list also
                        // supplied before InitControls runs.
                        ActionElementBase element2 = MainUI.GetSelectedElement();
                        UIDataRefreshSheet refreshSheetUi = new UIDataRefreshSheet();
                        refreshSheetUi.Sheets = MainUI.Sheets;
                        refreshSheetUi.DataContext = refreshSheetAction;
                        refreshSheetUi.dataSetCollection = dataSetCollection;
                        refreshSheetUi.InitControls(element2);
                        this.gridControls.Children.Add(refreshSheetUi);
                        break;
                    case "CellInfoAction":
                        CellInfoAction cellInfoAction = action as CellInfoAction;
                        DesignerModule.CommonUI.ActionPlan.UIGetCellInfo cellInfoUi = new DesignerModule.CommonUI.ActionPlan.UIGetCellInfo();
                        cellInfoUi.MainUI = MainUI;
                        cellInfoUi.DataContext = cellInfoAction;
                        this.gridControls.Children.Add(cellInfoUi);
                        break;
                    case "ClearAction":
                        ClearAction clearAction = action as ClearAction;
                        DesignerModule.CommonUI.ActionPlan.UIClear clearUi = new DesignerModule.CommonUI.ActionPlan.UIClear();
                        clearUi.MainUI = MainUI;
                        clearUi.DataContext = clearAction;
                        this.gridControls.Children.Add(clearUi);
                        break;
                    case "CopyPasteAction":
                        CopyPasteAction copyPasteAction = action as CopyPasteAction;
                        DesignerModule.CommonUI.ActionPlan.UICopyPaste copyPasteUi = new DesignerModule.CommonUI.ActionPlan.UICopyPaste();
                        copyPasteUi.MainUI = MainUI;
                        copyPasteUi.DataContext = copyPasteAction;
                        this.gridControls.Children.Add(copyPasteUi);
                        break;
                    case "HideRowColAction":
                        HideRowColAction hideRowColAction = action as HideRowColAction;
                        DesignerModule.CommonUI.ActionPlan.UIHideRowColumn hideRowColUi = new DesignerModule.CommonUI.ActionPlan.UIHideRowColumn();
                        hideRowColUi.MainUI = MainUI;
                        hideRowColUi.DataContext = hideRowColAction;
                        this.gridControls.Children.Add(hideRowColUi);
                        break;
                    case "ExecutePlanAction":
                        ExecutePlanAction executePlanAction = action as ExecutePlanAction;
                        DesignerModule.CommonUI.ActionPlan.UIExecutePlan planUi = new DesignerModule.CommonUI.ActionPlan.UIExecutePlan();
                        planUi.MainUI = MainUI;
                        // The plan drop-down lists every plan in the model's ExecutePlans
                        // collection.
                        planUi.cboPlanList.ItemsSource = MainUI.actionPlanModel.ExecutePlans;
                        planUi.DataContext = executePlanAction;
                        this.gridControls.Children.Add(planUi);
                        break;
                    case "ActiveConditionAction":
                        ActiveConditionAction activecondAction = action as ActiveConditionAction;
                        DesignerModule.CommonUI.ActionPlan.UIActiveCondition activeCondUi = new DesignerModule.CommonUI.ActionPlan.UIActiveCondition();
                        // This editor lists ConditionSheets, not the Sheets collection used by the
                        // hyperlink and sheet-refresh editors.
                        activeCondUi.cboSheets.ItemsSource = MainUI.ConditionSheets;
                        activeCondUi.DataContext = activecondAction;
                        this.gridControls.Children.Add(activeCondUi);
                        break;
                    default:
                        // For unrecognised types no editor is added and the description panel is
                        // hidden again.
                        this.gridDescription.Visibility = System.Windows.Visibility.Hidden;
                        break;
                    
                }
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Fatal, ee.ToString());
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            string openTooltip = LanguageManager.lblButtonOpen;
            string saveTooltip = LanguageManager.lblSaveTemplate;
            // Newlines in the localized save tooltip are replaced with spaces, so it shows on a
            // single line.
            this.btnSave.ToolTip = saveTooltip.Replace('\n', ' ');
            // The save button is shown only when the user's role belongs to the developer group.
            if (!Global.IsDeveloperGroup(MainUI.actionPlanModel.Property.UserRoll))
                this.btnSave.Visibility = System.Windows.Visibility.Hidden;
            else
                this.btnSave.Visibility = System.Windows.Visibility.Visible;
            // The workflow toolbar stays hidden until FEventList_SelectionChanged finds a selected
            // event.
            this.tbrWorkFlow.Visibility = System.Windows.Visibility.Hidden;
        }

        private void FEventList1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When nothing is selected, ae is null and is passed on as it is.
                ActionEvent ae = this.FEventList1.SelectedItem as ActionEvent;
                this.ActionItemList.SetActionList(ae);
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Fatal, ee.ToString());
            }
        }

        private void FEventList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Before fd loads another event, the XAML of the event being left is written back,
                // but only when that event has a Builder.
                if (0 < e.RemovedItems.Count)
                {
                    ActionEvent AE = e.RemovedItems[0] as ActionEvent;
                    if (AE != null && AE.Builder != null)
                        AE.WorkFlowXML = fd.ViewModel.XAML;
                }
                ActionEvent action = FEventList.SelectedItem as ActionEvent;
                if (action != null)
                {
                    FEventList.IsEnabled = true;
                    tbrWorkFlow.Visibility = System.Windows.Visibility.Visible;
                    tbrWorkFlow.IsEnabled = true;
                    tbrWorkFlow.DataContext = fd.ViewModel;
                    // The default name joins the element and event names, so element "Button1"
                    // with event "Click" gives "Button1_Click".
                    fd.ViewModel.DefaultFlowName = string.Format("{0}_{1}", _currentObject.Name, action.Name);
                    fd.ViewModel.Owner = action;
                    // An event with a Builder is loaded as it is. Otherwise the built-in default
                    // workflow is loaded and renamed: the first Activity item the ModelService
                    // finds gets the default name as its DisplayName, and its parent gets it as
                    // its Name. If no Activity is found, ElementAt(0) throws and the exception is
                    // only logged.
                    if (action.Builder != null)
                    {
                        fd.ViewModel.LoadActivity(action.Builder);
                    }
                    else
                    {
                        fd.ViewModel.LoadBuiltinWorkflow(@"IXRIRIA.MATRIX6.WorkFlowCore.Resources.default.mwf");
                        var modelService = fd.ViewModel.WorkflowDesigner.Context.Services.GetService<System.Activities.Presentation.Services.ModelService>();
                        var modelItems = modelService.Find(modelService.Root, typeof(System.Activities.Activity));
                        System.Activities.Presentation.Model.ModelItem modelItem = modelItems.ElementAt(0);
                        modelItem.Properties["DisplayName"].SetValue(fd.ViewModel.DefaultFlowName);
                        modelItem.Parent.Properties["Name"].SetValue(fd.ViewModel.DefaultFlowName);
                    }

                    txtTip.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    // With no event selected, the list itself is disabled, so only code such as
                    // SetEelementList can select an event and re-enable it. The toolbar and
                    // designer are hidden, the designer is reset, and the tip text is shown.
                    this.FEventList.IsEnabled = false;
                    tbrWorkFlow.IsEnabled = false;
                    tbrWorkFlow.Visibility = System.Windows.Visibility.Hidden;
                    fd.Visibility = System.Windows.Visibility.Hidden;
                    fd.ViewModel.InitializeWorkflowDesigner();
                    txtTip.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Fatal, ee.ToString());
            }
        }

        private void txtDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The description is written to the item on every text change; with no selected
                // item the change is ignored.
                if (SelectedActionItem != null)
                {
                    SelectedActionItem.Description = this.txtDescription.Text;
                }
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Fatal, ee.ToString());
            }
        }

        private void txtName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Every text change re-runs ActionItemList.bindingItemSource.
                ActionItemList.bindingItemSource();
            }
            catch (Exception ee)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Fatal, ee.ToString());
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Unlike most handlers in this control, this call is not wrapped in try/catch, so an
            // exception from ExecuteOpen is not logged here.
            fd.ViewModel.ExecuteOpen(null);
        }

        private void TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // ExecuteNew is queued on the dispatcher, so it runs after the mouse event has
            // finished being handled, not inside it.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.fd.ViewModel.ExecuteNew(null);
            }));          
        }

        private void TbrWorkFlow_Loaded(object sender, RoutedEventArgs e)
        {
            // Looks up parts of the toolbar's control template by name and adjusts each one only
            // if it exists: the overflow grid is collapsed and the main panel border's margin is
            // set to zero.
            FrameworkElement element = this.tbrWorkFlow.Template.FindName("OverflowGrid", this.tbrWorkFlow) as FrameworkElement;
            if (element != null)
            {
                element.Visibility = Visibility.Collapsed;
            }

            FrameworkElement FElement = this.tbrWorkFlow.Template.FindName("MainPanelBorder", this.tbrWorkFlow) as FrameworkElement;
            if (FElement != null)
            {
                FElement.Margin = new Thickness();
            }
        }
        
    }
}
