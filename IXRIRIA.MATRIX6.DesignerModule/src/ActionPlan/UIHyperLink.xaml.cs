/*
 * Edits the HyperLinkAction held in DataContext, so a link can point either at the current report
 * with a sheet, or at another report with position, size and parameter fields. The report combo
 * decides which fields show, and switching it to the current report clears the action's report
 * code and name. Another report is picked in one of two ways, chosen by
 * Property.UseHTMLFileDialog: an in-process file dialog set up from Property, or a plugin process
 * driven by commands. The plugin's replies come back through the message receiver made in the
 * constructor and are handled in receiver_OnExecuteCommand. Property and Handle must be set before
 * the search button is used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MultiLanguagePack = IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    public partial class UIHyperLink : UserControl
    {
        /// <summary>
        /// receiver_OnExecuteCommand reads this receiver's CurrentPluginModel, which is assigned
        /// only in the plugin branch of btnSearchReport_Click.
        /// </summary>
        private Common.frmMessageReceiver _receiver;

        /// <summary>
        /// Connection and user settings read by btnSearchReport_Click, either copied into the
        /// dialog settings or passed to GetPluginModel.
        /// </summary>
        public Model.MatrixProperty Property { get; set; }
        /// <summary>
        /// Host handle passed to GetPluginModel and sent with the ReUseProcess command.
        /// </summary>
        public int Handle { get; set; }
        /// <summary>
        /// Sheet names bound to cboSheets when the current-report choice is selected.
        /// </summary>
        public List<string> Sheets { get; set; }

        public UIHyperLink()
        {
            try
            {
                InitializeComponent();
                // initControl must run before UserControl_Loaded sets cboReprots.SelectedIndex,
                // because indices 0 and 1 exist only after its two items are added.
                initControl();
                // The receiver's command event is the only route by which the plugin's replies
                // reach this control.
                _receiver = new Common.frmMessageReceiver();
                _receiver.OnExecuteCommand += new Common.frmMessageReceiver.OnExecuteCommandDel(receiver_OnExecuteCommand);

                btnAdd.Content = MultiLanguagePack.LanguageManager.lblAdd;
                btnDel.Content = MultiLanguagePack.LanguageManager.Menu_Delete;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Restores the UI from the bound action: an empty ReportName selects index 0 (current
        /// report), otherwise index 1 (another report). A change of SelectedIndex raises
        /// cboReprots_SelectionChanged, which shows or hides the matching fields.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Model.ActionPlan.HyperLinkAction action = this.DataContext as Model.ActionPlan.HyperLinkAction;
                if (action != null)
                {
                    if (string.IsNullOrEmpty(action.ReportName))
                    {
                        cboReprots.SelectedIndex = 0;
                    }
                    else
                    {
                        cboReprots.SelectedIndex = 1;
                        // These two are also made visible directly, so they appear even when the
                        // index was already 1 and no selection change fires.
                        btnSearchReport.Visibility = Visibility.Visible;
                        txtReportName.Visibility = Visibility.Visible;
                    }

                    // A non-empty SheetName leaves the cboSheets selection untouched here.
                    if (string.IsNullOrEmpty(action.SheetName))
                        cboSheets.SelectedIndex = 0;

                    // IsRefresh decides which of the two radio buttons starts checked.
                    if (action.IsRefresh)
                        cboRefreshYes.IsChecked = true;
                    else
                        cboRefreshNo.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// The order of the two items is what the handlers rely on: index 0 is the current report
        /// and index 1 is another report.
        /// </summary>
        private void initControl()
        {
            try
            {
                this.cboReprots.Items.Add(MultiLanguagePack.LanguageManager.lblCurrentReport);
                this.cboReprots.Items.Add(MultiLanguagePack.LanguageManager.lblAnotherReport);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Index 0 hides the position, size and parameter controls, clears the action's report,
        /// binds Sheets and gives row 2 a height of 38 pixels. Index 1 shows those controls and
        /// sets row 2 to 0. Any other index, such as -1, changes nothing.
        /// </summary>
        private void cboReprots_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.cboReprots.SelectedIndex == 0)
                {
                    this.ParmList.Visibility = System.Windows.Visibility.Collapsed;
                    this.txtLeft.Visibility = System.Windows.Visibility.Collapsed;
                    this.txtTop.Visibility = System.Windows.Visibility.Collapsed;
                    this.txtWidth.Visibility = System.Windows.Visibility.Collapsed;
                    this.txtHeight.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnAdd.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnDel.Visibility = System.Windows.Visibility.Collapsed;
                    this.ParmList.Visibility = System.Windows.Visibility.Collapsed;
                    this.lblPosition.Visibility = System.Windows.Visibility.Collapsed;
                    this.lblLeft.Visibility = System.Windows.Visibility.Collapsed;
                    this.lblParameter.Visibility = System.Windows.Visibility.Collapsed;
                    this.lblSize.Visibility = System.Windows.Visibility.Collapsed;
                    this.lblTop.Visibility = System.Windows.Visibility.Collapsed;
                    this.lblWidth.Visibility = System.Windows.Visibility.Collapsed;
                    this.lblHeight.Visibility = System.Windows.Visibility.Collapsed;

                    Model.ActionPlan.HyperLinkAction action = this.DataContext as Model.ActionPlan.HyperLinkAction;
                    if (action != null)
                    {
                        // With ReportName cleared, the next UserControl_Loaded sees it empty and
                        // selects index 0 again, so the saved state and the combo agree.
                        action.ReportName = string.Empty;
                        action.ReportCode = string.Empty;
                    }

                    this.cboSheets.ItemsSource = this.Sheets;

                    // LayoutRoot must have at least three rows. Row 2 is 38 pixels high only for
                    // the current report and collapses to 0 for another report.
                    RowDefinition row = LayoutRoot.RowDefinitions[2];
                    row.Height = new GridLength(38, GridUnitType.Pixel);


                    this.txtReportName.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnSearchReport.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (this.cboReprots.SelectedIndex == 1)
                {
                    this.ParmList.Visibility = System.Windows.Visibility.Visible;
                    this.txtLeft.Visibility = System.Windows.Visibility.Visible;
                    this.txtTop.Visibility = System.Windows.Visibility.Visible;
                    this.txtWidth.Visibility = System.Windows.Visibility.Visible;
                    this.txtHeight.Visibility = System.Windows.Visibility.Visible;
                    this.btnAdd.Visibility = System.Windows.Visibility.Visible;
                    this.btnDel.Visibility = System.Windows.Visibility.Visible;
                    this.ParmList.Visibility = System.Windows.Visibility.Visible;
                    this.lblPosition.Visibility = System.Windows.Visibility.Visible;
                    this.lblLeft.Visibility = System.Windows.Visibility.Visible;
                    this.lblParameter.Visibility = System.Windows.Visibility.Visible;
                    this.lblSize.Visibility = System.Windows.Visibility.Visible;
                    this.lblTop.Visibility = System.Windows.Visibility.Visible;
                    this.lblWidth.Visibility = System.Windows.Visibility.Visible;
                    this.lblHeight.Visibility = System.Windows.Visibility.Visible;

                    RowDefinition row = LayoutRoot.RowDefinitions[2];
                    row.Height = new GridLength(0, GridUnitType.Pixel);

                    this.txtReportName.Visibility = System.Windows.Visibility.Visible;
                    this.btnSearchReport.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Handles commands from the plugin process. "OnOpen" stores the chosen report and closes
        /// the plugin. "OnLoad" forwards the plugin's handle to RaiseOnLoad, which runs the OnLoad
        /// handler attached in btnSearchReport_Click. "OnClose" only closes. Unknown commands are
        /// ignored.
        /// </summary>
        private void receiver_OnExecuteCommand(Model.ExecuteCommandArgs args)
        {
            try
            {
                string new_report_code = "";
                string new_report_name = "";
                string new_param2 = "";
                string new_param3 = "";

                switch (args.Command)
                {
                    case "OnOpen":
                        // "OnOpen" needs at least four parameters: the code at 0 and the name at
                        // 1. With fewer, the indexing throws before the action is touched, and the
                        // catch logs the exception.
                        new_report_code = args.Param[0];
                        new_report_name = args.Param[1];
                        new_param2 = args.Param[2];
                        new_param3 = args.Param[3];

                        Model.ActionPlan.HyperLinkAction action = this.DataContext as Model.ActionPlan.HyperLinkAction;
                        if (action != null)
                        {
                            action.ReportCode = new_report_code;
                            action.ReportName = new_report_name;
                        }

                        // The plugin is closed only after the choice has been stored on the
                        // action.
                        this._receiver.CurrentPluginModel.RaiseOnClose();
                        break;
                    case "OnLoad":
                        // Example: Param[0] "1234" gives RaiseOnLoad(1234). Text that is not a
                        // number makes Convert.ToInt32 throw, and the exception is logged.
                        this._receiver.CurrentPluginModel.RaiseOnLoad(Convert.ToInt32(args.Param[0]));
                        break;
                    case "OnClose":
                        this._receiver.CurrentPluginModel.RaiseOnClose();
                        break;
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// The value comes from cboRefreshYes rather than from the sender. So the stored IsRefresh
        /// is the same whichever radio button raised the event, as long as the sender is a
        /// RadioButton.
        /// </summary>
        private void cboRefreshNo_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RadioButton selected = sender as RadioButton;
                Model.ActionPlan.HyperLinkAction action = this.DataContext as Model.ActionPlan.HyperLinkAction;
                if (selected != null && action != null)
                {
                    if (this.cboRefreshYes.IsChecked == true)
                        action.IsRefresh = true;
                    else
                        action.IsRefresh = false;
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Adds an empty key/value parameter for the user to fill in. This handler has no
        /// try/catch, so an exception from AddLinkParam is not logged here.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            Model.ActionPlan.HyperLinkAction action = this.DataContext as Model.ActionPlan.HyperLinkAction;
            if (action != null)
            {
                action.AddLinkParam("", "");
            }
        }

        /// <summary>
        /// Confirmation is asked before the selection is checked. If nothing is selected in
        /// ParmList after Yes, nothing is removed.
        /// </summary>
        private void btnDel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult result = MessageBox.Show(MultiLanguagePack.LanguageManager.msgRemoveDataset, MultiLanguagePack.LanguageManager.Menu_Delete, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    Common.KeyValueItem selected = this.ParmList.SelectedItem as Common.KeyValueItem;
                    if (selected != null)
                    {
                        Model.ActionPlan.HyperLinkAction action = this.DataContext as Model.ActionPlan.HyperLinkAction;
                        if (action != null)
                        {
                            action.RemoveLinkParam(selected);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Picks another report for the action, either through the in-process file dialog or
        /// through the plugin process, depending on UseHTMLFileDialog.
        /// </summary>
        private void btnSearchReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // In-process path: a session check runs first, then the Property values are copied
                // into the static DialogSetting, which the dialog shown below reads. A null result
                // leaves the action unchanged.
                if (!this.Property.UseHTMLFileDialog)
                {
                    new Util.WebSessionCheck(this.Property).PostSessionSyncCheck();
                    // DeptPath is overwritten only when OrgPath is non-empty; otherwise the value
                    // set by an earlier call stays.
                    if (!string.IsNullOrEmpty(this.Property.OrgPath)) iCANVAS.Dialog.DialogSetting.DeptPath = this.Property.OrgPath;
                    iCANVAS.Dialog.DialogSetting.UserCode = this.Property.UserCode;
                    iCANVAS.Dialog.DialogSetting.FolderNameSpace = this.Property.FolderNameSpace;
                    iCANVAS.Dialog.DialogSetting.LanguageCode = this.Property.LanguageCode;
                    iCANVAS.Dialog.DialogSetting.LanguageIndex = this.Property.LanguageIndex;
                    iCANVAS.Dialog.DialogSetting.RepositoryDbType = (ZENRELIO.Core.enDBType)this.Property.RepositoryDBType;
                    // The path is appended with its own leading slash, so a BaseURL ending in "/"
                    // produces a double slash.
                    iCANVAS.Dialog.DialogSetting.ServiceURL = this.Property.BaseURL + "/servlet/Webquery.maf";
                    iCANVAS.Dialog.DialogSetting.DefaultFont = this.Property.DefaultFont;
                    iCANVAS.Dialog.DialogSetting.MaxFilterItemCount = 5000;
                    iCANVAS.Dialog.DialogSetting.Filter = "i-MATRIX 6 (*.mtzb)|*.mtzb|All files (*.*)|*.*";
                    if (!string.IsNullOrEmpty(this.Property.UserRoll))
                    {
                        // UserRoll is split on ';' and each piece is added as a role. "A;B" adds
                        // "A" and "B", and "A;;B" also adds an empty role between them, since
                        // Split keeps empty entries.
                        foreach (var role in this.Property.UserRoll.Split(new[] { ';' }))
                            iCANVAS.Dialog.DialogSetting.AddUserRole(role);
                    }

                    var result = iCANVAS.Dialog.FileDialog.ShowOpenFileDialog("i-MATRIX 6 (*.mtzb)|*.mtzb|All files (*.*)|*.*");
                    if (result != null)
                    {
                        Model.ActionPlan.HyperLinkAction action = this.DataContext as Model.ActionPlan.HyperLinkAction;
                        if (action != null)
                        {
                            action.ReportCode = result.FileCode;
                            action.ReportName = result.FileName;
                        }
                    }
                }
                else
                {
                    // Plugin path: GetPluginModel receives newProcess by ref and may change it.
                    // The result decides whether ReUseProcess is sent below.
                    bool newProcess = true;
                    Plugin.PluginModel pmodel = Common.Util.GetPluginModel(this.Property, (int)this._receiver.Handle, this.Handle, 820, 600, ref newProcess);
                    // Stored on the receiver so receiver_OnExecuteCommand can raise OnLoad and
                    // OnClose on this same model.
                    this._receiver.CurrentPluginModel = pmodel;

                    pmodel.Title = MultiLanguagePack.LanguageManager.lblButtonOpen;
                    // Serialized after Title is set, so the XML sent with ShowOpenDialog carries
                    // the localized title.
                    string xml = Util.Global.SerializeXML<Plugin.PluginModel>(pmodel);
                    // Runs when the plugin reports "OnLoad". It clears the action's report,
                    // records the plugin's handle, then asks the plugin to show its open dialog;
                    // the chosen report arrives later through "OnOpen".
                    pmodel.OnLoad += (int handle) =>
                    {
                        try
                        {
                            Model.ActionPlan.HyperLinkAction appLink = this.DataContext as Model.ActionPlan.HyperLinkAction;
                            if (appLink != null)
                            {
                                appLink.ReportName = null;
                                appLink.ReportCode = null;
                            }

                            // The handle is kept both on this model and in the static
                            // HostMsgHandle, which the ReUseProcess step below reads.
                            Plugin.PluginModel.HostMsgHandle = pmodel.HostHandle = handle;
                            string filter = MultiLanguagePack.LanguageManager.lblSaveFileFilter;
                            int guidType = 0;
                            int iconFile = 322;
                            bool moveFile = false;
                            pmodel.SendCommand("ShowOpenDialog", new Object[] { xml, filter, guidType, iconFile, moveFile });
                        }
                        catch (Exception ex)
                        {
                            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
                        }

                    };

                    pmodel.OnClose += () =>
                    {
                    };

                    // When GetPluginModel leaves newProcess true, the model is given the last
                    // stored HostMsgHandle and sent ReUseProcess with this control's and the
                    // receiver's handles. When it is false, no command is sent here.
                    if (newProcess)
                    {
                        pmodel.HostHandle = Plugin.PluginModel.HostMsgHandle;
                        pmodel.SendCommand("ReUseProcess", new object[] { this.Handle, _receiver.Handle });
                    }
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", ZENRELIO.Core.Util.MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
    }
}
