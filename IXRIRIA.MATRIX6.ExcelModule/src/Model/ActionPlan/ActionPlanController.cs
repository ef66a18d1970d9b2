/*
 * Connects workbook events and the action-plan designer to Excel. CheckEvent asks the book's
 * ActionModel for the actions or workflows tied to an event and records their types in
 * HandledActions. It then runs privacy checks on refresh steps and starts an ActionExecuter; the
 * executer's completion handler reports errors, raises refresh notifications and hides progress.
 * ShowActionPlan reconciles the stored model with the live workbook, edits a clone in
 * ActionPlanMainWindow (whose element tree GetActionElementList builds) and installs the clone
 * only on OK. ShowExecutePlan edits a clone of the execute-plan list the same way, and on OK
 * CreateExecutePlanInfo builds template sheets. _wndActionPlan is shared so a cell pick in the
 * execute-plan window can move the action-plan window aside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.Excel;
using belveLiaCore = IXRIRIA.ZENRELIO.Core;
using MATRIXModel = IXRIRIA.MATRIX6.DesignerModule.Model;
using MultiLanguagePack = IXRIRIA.MATRIX.MultiLanguagePack;
using System.Threading;

namespace IXRIRIA.MATRIX6.ExcelModule.Model.ActionPlan
{
    /// <summary>
    /// Holds one ExcelViewModel for its lifetime, and every method reaches Excel, the active book
    /// and the shared Property settings through it.
    /// </summary>
    public class ActionPlanController
    {
        /// <summary>
        /// Set only while ShowActionPlan's dialog is open and null otherwise; the linked-cell
        /// handler in ShowExecutePlan reads it to move that window off-screen during a cell pick.
        /// </summary>
        private IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan.ActionPlanMainWindow _wndActionPlan;
        private ExcelViewModel _vm;

        /// <summary>
        /// Types of the actions, or of the activities nested in workflows, found by the latest
        /// CheckEvent call; the completion handler reads them to decide whether the run counts as a
        /// data refresh.
        /// </summary>
        public List<Type> HandledActions { get; set; }

        public ActionPlanController(ExcelViewModel vm)
        {
            _vm = vm;
        }

        /// <summary>
        /// Returns true once an executer has been started for at least one matching action. It
        /// returns false when nothing matched, the feature is off, the login gate applies or an
        /// exception escaped before Execute. With isWait the call blocks until the completion
        /// handler has run; otherwise it can return while execution is still going. args[1] equal
        /// to "RefreshButton" selects the refresh-button path, and afterAction runs inside the
        /// completion handler after any error message is shown.
        /// </summary>
        public bool CheckEvent(MATRIXModel.BookModel wb, MATRIXModel.ActionPlan.enActionEvent eventType, object[] elementTypes, object[] args, bool appSetting, System.Action afterAction = null, bool isWait = false, bool showProgress = false)
        {
            bool result = false;
            AutoResetEvent evt = null;
            // Captured before anything runs, so the completion handler can switch back to this
            // sheet when a classic-mode run is cancelled; it is null when the active sheet is not
            // a worksheet.
            var shActivate = _vm.ExcelApp.ActiveSheet as Worksheet;
            try
            {
                // In direct-execute mode nothing runs until the user is logged in.
                if (_vm.Module.IsDirectXLExcute && !_vm.Property.IsLogin)
                    return false;

                // Reset on every call so a refresh recorded by an earlier call cannot leak into
                // this call's completion handler.
                if(this.HandledActions == null)
                    this.HandledActions = new List<Type>();
                else
                    this.HandledActions.Clear();

                if (_vm.Property.IsEnableFeature(MATRIXModel.enEnableFeature.GeneralEvent))
                {
                    if (wb.ActionModel != null)
                    {
                        belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[ActionPlanController] CheckEvent");
                        dynamic actions = null;
                        // Workflow mode first makes sure the active sheet has a refresh flow,
                        // adding the refresh dataset when GetRefreshFlow finds none, and only then
                        // asks for the event's flows; the Sheets collection is indexed here by the
                        // live Excel sheet object.
                        if (wb.ActionModel.UseWorkFlow)
                        {
                            MATRIXModel.SheetModel sheetModel = wb.Sheets[wb.BookObject.ActiveSheet];
                            var refreshFlow = wb.ActionModel.GetRefreshFlow(sheetModel, true);
                            if (refreshFlow == null)
                                wb.ActionModel.AddRefreshActionDataset(wb, sheetModel);

                            actions = wb.ActionModel.GetEventFlow(eventType, elementTypes, args);
                            belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[ActionPlanController] GetEventFlow");
                        }
                        else
                        {
                            // Classic mode yields action objects instead of ActivityBuilder
                            // workflows; actions is dynamic because the two modes return different
                            // list types, and both are used only through Count and enumeration.
                            actions = wb.ActionModel.GetEventAction(eventType, elementTypes, args);
                        }

                        belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[ActionPlanController] actions.Count : " + actions.Count);
                        if (actions.Count > 0)
                        {
                            MATRIXModel.ActionPlan.ActionExecuter executer = null;
                            if (wb.ActionModel.UseWorkFlow)
                            {
                                // A workflow's own type says nothing about its steps, so the type
                                // of every activity nested in its implementation is recorded
                                // instead.
                                foreach (System.Activities.ActivityBuilder workflow in actions)
                                {
                                    foreach (var act in IXRIRIA.MATRIX6.WorkFlowCore.Activities.ActivityExtensions.GetInnerActivities(workflow.Implementation))
                                    {
                                        this.HandledActions.Add(act.GetType());
                                    }
                                }

                                // In workflow mode the executer is built without actions; the
                                // workflow list is handed to Execute later, after the privacy
                                // checks may have replaced it with null.
                                executer = new MATRIXModel.ActionPlan.ActionExecuter(_vm, wb, null, args, appSetting);
                            }
                            else
                            {
                                foreach (var element in actions)
                                    this.HandledActions.Add(element.GetType());

                                executer = new MATRIXModel.ActionPlan.ActionExecuter(_vm, wb, actions, args, appSetting);
                            }

                            // Waiting forces the progress display on; the event created here is
                            // signalled in the completion handler's finally block.
                            if (isWait)
                            {
                                evt = new AutoResetEvent(false);
                                showProgress = true;
                            }

                            // Refresh steps are recognised by type name alone, so any handled type
                            // named RefreshAction, RefreshSheetAction or RefreshData turns
                            // progress on.
                            if (!showProgress && this.HandledActions.Where(x => x.Name == "RefreshAction" || x.Name == "RefreshSheetAction" || x.Name == "RefreshData").Count() > 0)
                                showProgress = true;

                            if (showProgress)
                                _vm.ShowProgress(true);

                            //Switch<String>
                            System.Activities.Statements.Switch<String> switchwork = null;
                            // These three are filled only on the refresh-button path below and let
                            // the completion handler put back the Switch expression replaced for
                            // this run. The lambda captures the variables themselves, so values
                            // assigned after it is attached are still seen when it runs.
                            System.Activities.InArgument<String> switchExpression = null;
                            var oriExpression = (Microsoft.VisualBasic.Activities.VisualBasicValue<String>)null;

                            // Attached before Execute is called, so a run that completes
                            // synchronously is still handled. The body is wrapped so any failure
                            // is logged while the finally block still releases a waiter, hides
                            // progress and restores the switch.
                            executer.OnExecuteComplete += delegate (object s, MATRIXModel.MatrixFileArgs e)
                            {
                                try
                                {
                                    belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[ActionPlanController OnExecuteComplete Start]");
                                    
                                    var fileArgs = wb.GetFileArgs();
                                    var isRefreshButtonAction = false;
                                    // A run counts as a refresh if any handled type has one of the
                                    // three refresh names, or if the caller passed "RefreshButton"
                                    // as the second argument.
                                    foreach (var item in this.HandledActions)
                                    {
                                        belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[ActionPlanController OnExecuteComplete] item.Name : " + item.Name);
                                        if (item.Name == "RefreshAction" || item.Name == "RefreshSheetAction" || item.Name == "RefreshData")
                                        {
                                            isRefreshButtonAction = true;
                                            break;
                                        }
                                    }

                                    if (args != null && args.Length > 1)
                                    {
                                        if (args[1].ToString() == "RefreshButton")
                                            isRefreshButtonAction = true;
                                    }

                                    // A cancelled refresh that carries no error of its own reports
                                    // the localized Canceled text, so the user sees a message and
                                    // listeners receive it in fileArgs.
                                    if (isRefreshButtonAction && _vm.IsCancel)
                                    {
                                        if (string.IsNullOrEmpty(e.ErrorMessage))
                                            e.ErrorMessage = MultiLanguagePack.LanguageManager.Canceled;
                                    }

                                    // The message box appears before afterAction and before the
                                    // refresh-complete event, and the text is copied into the
                                    // book's file args that the event carries.
                                    if (string.IsNullOrEmpty(e.ErrorMessage) == false)
                                    {
                                        _vm.ShowMessageBox(e.ErrorMessage);
                                        fileArgs.ErrorMessage = e.ErrorMessage;
                                    }

                                    if (afterAction != null)
                                        afterAction();

                                    belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[ActionPlanController OnExecuteComplete] isRefreshButtonAction : " + isRefreshButtonAction.ToString());
                                    if (isRefreshButtonAction)
                                    {
                                        _vm.RaiseOnRefreshDataComplete(fileArgs);
                                        belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[ActionPlanController RaiseOnRefreshDataComplete]");
                                    }

                                    // Only classic mode returns to the sheet that was active when
                                    // the event fired, and only after a cancel.
                                    if(!_vm.Property.UseWorkFlow)
                                    {
                                        if (_vm.IsCancel && shActivate != null)
                                            shActivate.Activate();
                                    }
                                }
                                catch(Exception exx)
                                {
                                    belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, exx.ToString());
                                }
                                finally
                                {
                                    // Releases a caller blocked in WaitOne at the end of
                                    // CheckEvent; an AutoResetEvent stays signalled when Set comes
                                    // first, so a run that finished before WaitOne still lets the
                                    // caller through.
                                    if (evt != null)
                                        evt.Set();

                                    // ShowProgress was called directly before execution, while the
                                    // hide is marshalled through UIThread.Invoke onto the UI
                                    // thread.
                                    if (showProgress)
                                        belveLiaCore.Util.UIThread.Invoke(new System.Action(() => { _vm.HideProgress(); }));

                                    // Undoes the refresh-button swap below, so the Switch gets its
                                    // designed expression back and the stored workflow is left as
                                    // it was.
                                    if(wb.ActionModel.UseWorkFlow && oriExpression != null)
                                        switchExpression.Expression = oriExpression;
                                }
                            };


                            belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[PRIVACY] CHECK START");

                            #region Case Change

                            // Workflow mode privacy-checks RefreshData steps and then runs the
                            // flows. A refresh button press is signalled by args[1] being
                            // "RefreshButton", with args[0] holding the button's code.
                            if (wb.ActionModel.UseWorkFlow)
                            {
                                bool RButton = false;
                                if (args != null)
                                {
                                    if (args.Length > 1)
                                    {
                                        if (args[1].ToString() == "RefreshButton")
                                        {
                                            RButton = true;
                                            try
                                            {
                                                // The sheet code is derived from the button code and
                                                // resolved to the sheet's current name; any failure
                                                // here is logged and the run continues with the
                                                // Switch untouched.
                                                string SheetName = wb.Sheets.GetSheetModelFromCode(IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.RefreshAction.GetSheetCode(args[0].ToString())).Name;

                                                // Only the first Switch<string> found inside the
                                                // first workflow is redirected.
                                                if (actions != null)
                                                {
                                                    //후에 EventFlow 기반으로 가져와야하는 경우를 대비해서 Switch를 참조해서 가져오게 한다.
                                                    switchwork = (IXRIRIA.MATRIX6.WorkFlowCore.Activities.ActivityExtensions.GetInnerActivities((actions as List<System.Activities.ActivityBuilder>)[0].Implementation)).OfType<System.Activities.Statements.Switch<string>>().FirstOrDefault();

                                                    if (switchwork != null)
                                                        switchExpression = switchwork.Expression;

                                                    if (switchExpression != null)
                                                    {
                                                        oriExpression = switchExpression.Expression as Microsoft.VisualBasic.Activities.VisualBasicValue<String>;
                                                        // The expression becomes a Visual Basic string
                                                        // literal of the sheet name, for example a sheet
                                                        // named Sales yields the text "Sales" in quotes. The
                                                        // Switch then picks the case keyed by that sheet,
                                                        // whatever its designed expression would have
                                                        // returned.
                                                        var newExpression = new Microsoft.VisualBasic.Activities.VisualBasicValue<String> { ExpressionText = string.Format("\"{0}\"", SheetName) };

                                                        switchExpression.Expression = (System.Activities.Activity<String>)newExpression;
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, "RefreshData SheetError:" + ex.ToString());
                                            }
                                        }
                                    }
                                }

                                // Exceptions in this check loop are dropped, so if collecting or
                                // checking fails the flows still go to Execute as they are.
                                try
                                {
                                    foreach (var item in actions)
                                    {
                                        var activityBuilder = item as System.Activities.ActivityBuilder;

                                        var RefreshDataActivities = new List<IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData>();

                                        // An ordinary event checks every RefreshData in the flow,
                                        // while a refresh button checks only RefreshData placed
                                        // directly as a Switch case for the active sheet.
                                        if (RButton == false)
                                            RefreshDataActivities = GetWorkFlowRefreshData(activityBuilder);
                                        else
                                            RefreshDataActivities = this.GetWorkFlowRefreshDataCase(wb, activityBuilder);

                                        bool check = true;
                                        foreach (var RefDtAct in RefreshDataActivities)
                                        {
                                            if (RefDtAct != null)
                                            {
                                                // A message goes to the Excel owner window before
                                                // each individual check, not once per run.
                                                belveLiaCore.Util.WinAPI.SendMessage((IntPtr)IXRIRIA.MATRIX6.DesignerModule.Helper.XLPositionHelper.HWndOwner, 0x0D01, IntPtr.Zero, IntPtr.Zero);
                                                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[PRIVACY] CHECK WORKFLOW TRUE START");
                                                check = RefDtAct.PrivacyCheck(wb, _vm.Property, _vm);
                                            }

                                            // A failed check cancels the whole run: actions
                                            // becomes null, and that null is what reaches Execute.
                                            if (check == false)
                                            {
                                                actions = null;
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }

                                // Listeners hear of the refresh after the privacy checks and
                                // before execution starts; the matching complete event is raised
                                // by the completion handler.
                                if (RButton)
                                    _vm.RaiseOnBeforeRefreshData(wb.GetFileArgs());

                                executer.Execute(actions as List<System.Activities.ActivityBuilder>);
                            }
                            else
                            {
                                try
                                {
                                    // Classic mode checks only RefreshAction and
                                    // RefreshSheetAction entries; other actions run without a
                                    // check.
                                    foreach (var wfAction in actions)
                                    {
                                        if (wfAction is MATRIXModel.ActionPlan.RefreshAction || wfAction is MATRIXModel.ActionPlan.RefreshSheetAction)
                                        {
                                            bool check = true;

                                            if (wfAction != null)
                                            {
                                                belveLiaCore.Util.WinAPI.SendMessage((IntPtr)IXRIRIA.MATRIX6.DesignerModule.Helper.XLPositionHelper.HWndOwner, 0x0D01, IntPtr.Zero, IntPtr.Zero);
                                                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[PRIVACY] CHECK WORKFLOW FALSE START");
                                                check = wfAction.PrivacyCheck(wb, _vm.Property, _vm);
                                            }

                                            // One failed check empties the executer's action list,
                                            // so Execute below has nothing from this event left to
                                            // run; checking stops at the first failure.
                                            if (check == false)
                                            {
                                                executer.Actions.Clear();
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch(Exception)
                                {

                                }

                                executer.Execute();
                            }

                            #endregion

                            belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, "[PRIVACY] CHECK END");

                            // True means execution was started, not that it succeeded or passed
                            // the privacy check.
                            result = true;

                            // Blocks here only when isWait was requested, until the completion
                            // handler signals.
                            if (evt != null)
                                evt.WaitOne();
                        }
                    }
                   
                }
            }
            catch (Exception ex)
            {
                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                
            }

            // Stays false if any step before this point threw; the exception is logged and never
            // rethrown.
            return result;
        }

        /// <summary>
        /// Collects every RefreshData activity nested anywhere in the workflow's implementation. On
        /// an exception it logs and returns what was gathered so far, possibly an empty list, never
        /// null.
        /// </summary>
        private List<IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData> GetWorkFlowRefreshData(System.Activities.ActivityBuilder action)
        {
            List<IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData> workflow = new List<IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData>();

            try
            {
                var RefreshDataActivities = (IXRIRIA.MATRIX6.WorkFlowCore.Activities.ActivityExtensions.GetInnerActivities(action.Implementation)).OfType<IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData>();

                foreach (var item in RefreshDataActivities)
                {
                    if (item != null)
                    {
                        var RefreshDataActivityToSend = item;

                        if (RefreshDataActivityToSend != null)
                            workflow.Add(RefreshDataActivityToSend);
                    }
                }
                return workflow;
            }
            catch (Exception ex)
            {
                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
                return workflow;
            }
        }

        /// <summary>
        /// Collects RefreshData activities set directly as the value of a Switch&lt;string&gt; case
        /// whose key equals the book's active sheet name. A case whose value wraps RefreshData in
        /// another activity, such as a Sequence, adds nothing. Every Switch in the flow is
        /// searched, so two switches with a case for the same sheet both contribute. Errors are
        /// logged and the partial list is returned.
        /// </summary>
        private List<IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData> GetWorkFlowRefreshDataCase(MATRIXModel.BookModel wb, System.Activities.ActivityBuilder action)
        {
            List<IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData> workflow = new List<IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData>();

            try
            {
                foreach (var item in IXRIRIA.MATRIX6.WorkFlowCore.Activities.ActivityExtensions.GetInnerActivities(action.Implementation))
                {
                    var t = item as System.Activities.Statements.Switch<string>;
                    if (t != null)
                    {
                        foreach (var sheet in t.Cases)
                        {
                            if (sheet.Key == wb.ActiveSheetName)
                            {
                                var RefreshDataActivityToSend = sheet.Value as IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.RefreshData;

                                if (RefreshDataActivityToSend != null)
                                    workflow.Add(RefreshDataActivityToSend);
                            }
                        }
                    }
                }

                return workflow;
            }
            catch (Exception ex)
            {
                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
                return workflow;
            }
        }

        /// <summary>
        /// Opens the action-plan designer for the active book. The stored model is first pruned and
        /// extended to match the workbook; the window then edits a clone, and wb.ActionModel is
        /// replaced only when the dialog returns OK, so a cancel leaves it as reconciled here.
        /// Nothing opens while Property.IsRunning is set or CheckApplicationEditing_Ver6 returns
        /// true.
        /// </summary>
        public void ShowActionPlan()
        {
            try
            {
                if (_vm.Property.IsRunning || _vm.CheckApplicationEditing_Ver6(false))
                    return;

                MATRIXModel.BookModel wb = _vm.Activebook;

                // A book without a model starts from an empty one; an existing model is cleaned
                // first.
                if (wb.ActionModel == null)
                    wb.ActionModel = new MATRIXModel.ActionPlan.ActionPlanModel(_vm.Model);
                else
                {
                    // Invalid children are gathered and removed after the loop, because removing
                    // from Childs while enumerating it would throw.
                    var invalidElement = new List<MATRIXModel.ActionPlan.ActionElementBase>();
                    foreach (MATRIXModel.ActionPlan.ActionElementBase child in ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs)
                    {
                        try
                        {
                            if (child.Type == MATRIXModel.ActionPlan.enElementType.SheetObject)
                            {
                                // A sheet element is invalid when its sheet is hidden, or, through
                                // the catch, when no sheet of that name exists any more.
                                var sh = wb.BookObject.Sheets[child.Name] as Worksheet;

                                if (sh.Visible != XlSheetVisibility.xlSheetVisible)
                                    invalidElement.Add(child);
                            }
                            else if (child.Type == MATRIXModel.ActionPlan.enElementType.NameObject)
                            {
                                // Reading RefersToRange is the test here: when the name is gone or
                                // does not refer to a range and this throws, the catch marks the
                                // element invalid.
                                var name = wb.BookObject.Names.Item(child.Name);
                                var range = name.RefersToRange;

                            }
                        }
                        catch
                        {
                            invalidElement.Add(child);
                        }
                    }
                    foreach (var child in invalidElement)
                    {
                        // Removed elements have the actions of all their events cleared as well as
                        // being detached from the root.
                        foreach (var e in child.Events)
                        {
                            e.Actions.Clear();
                        }
                        ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Remove(child);
                    }

                    #region Button Checking
                    //1단계 : 새로고침 버튼 체크
                    var refreshButtonInValid = from cl in wb.ActionModel.FLDObject.Childs
                                               join sl in wb.Sheets on cl.ID equals MATRIXModel.ActionPlan.RefreshAction.GetDefaultButtonCode(sl.Code)
                                               select new { cl, sl };

                    // Pairs each root child with the sheet whose default button code equals the
                    // child's ID, then keeps ActiveX buttons whose stored name differs from the
                    // default name built from the sheet's current Excel name. The query is
                    // deferred and is evaluated in the loop below.
                    refreshButtonInValid = refreshButtonInValid.Where(a => a.cl.ControlType == MATRIXModel.iMETA.enControlType.ButtonActiveX && MATRIXModel.ActionPlan.RefreshAction.GetDefaultButtonName(belveLiaCore.Util.InvokeHelper.GetPropertyValue(a.sl.SheetObject, "Name").ToString()) != a.cl.Name);

                    foreach (var child in refreshButtonInValid.Select(a => a.cl))
                    {
                        // Renaming brings the button back in line: after a sheet is renamed in
                        // Excel, its button takes the default name built from the new sheet name.
                        var sh = wb.Sheets.FirstOrDefault(x => MATRIXModel.ActionPlan.RefreshAction.GetDefaultButtonCode(x.Code) == child.ID);

                        if (sh != null)
                        {
                            var name = belveLiaCore.Util.InvokeHelper.GetPropertyValue(sh.SheetObject, "Name") as string;
                            child.Name = MATRIXModel.ActionPlan.RefreshAction.GetDefaultButtonName(name);
                        }
                    }
                    #endregion
                }

                // Addresses are refreshed from the live range objects before the model is cloned,
                // so the clone starts from current positions.
                wb.ActionModel.SyncAddressFromRangeObject();

                // Control elements other than ActiveX buttons are matched against the control
                // viewer's controls. An element whose ID still equals its Name is matched by name
                // and takes the control's key; otherwise it is matched by key and takes the
                // control's current name. An element with no matching control is removed from the
                // root's children, and nothing changes when the viewer has no document or control
                // list.
                foreach (MATRIXModel.ActionPlan.ActionElementBase element in wb.ActionModel.GetAllElements().Where(x => x is MATRIXModel.ActionPlan.ControlElement))
                {
                    if (element.ControlType != MATRIXModel.iMETA.enControlType.ButtonActiveX)
                    {
                        if (wb.ControlViewer != null && wb.ControlViewer.Document != null && wb.ControlViewer.Document.AllControls != null)
                        {
                            if (element.ID == element.Name)
                            {
                                MCV.Model.BaseControlModel bc = wb.ControlViewer.Document.AllControls.Where(x => x.Name == element.Name).FirstOrDefault();
                                if (bc != null)
                                    element.ID = bc.Key;
                                else
                                    ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Remove(element);
                            }
                            else
                            {
                                MCV.Model.BaseControlModel bc = wb.ControlViewer.Document.AllControls.Where(x => x.Key == element.ID).FirstOrDefault();
                                if (bc != null)
                                    element.Name = bc.Name;
                                else
                                    ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Remove(element);
                            }
                        }
                    }
                }
                
                // Workflow mode adds elements for controls, visible worksheets and names that the
                // model does not list yet. Presence is tested by element Name throughout.
                if(_vm.Property.UseWorkFlow)
                {
                    if (wb != null)
                    {
                        if (wb.ControlViewer != null && wb.ControlViewer.Document != null && wb.ControlViewer.Document.AllControls != null)
                        {
                            // Four control kinds are added, in this order: ButtonEx, ImageControl,
                            // RadioButtonEx and CheckBoxEx; other kinds are not added.
                            foreach (var ctrl in wb.ControlViewer.Document.AllControls.Where(x => x.Control is MCV.Controls.ButtonEx))
                            {
                                bool exist = (((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Where(x => x.Name == ctrl.Name).Count() > 0);
                                if(exist == false)
                                {
                                    var obj = new MATRIXModel.ActionPlan.ControlElement(ctrl.Key, ctrl.Name, ctrl);
                                    ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Add(obj);
                                }
                            }

                            foreach (var ctrl in wb.ControlViewer.Document.AllControls.Where(x => x.Control is MCV.Controls.ImageControl))
                            {
                                bool exist = (((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Where(x => x.Name == ctrl.Name).Count() > 0);
                                if (exist == false)
                                {
                                    var obj = new MATRIXModel.ActionPlan.ControlElement(ctrl.Key, ctrl.Name, ctrl);
                                    ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Add(obj);
                                }
                            }

                            foreach (var ctrl in wb.ControlViewer.Document.AllControls.Where(x => x.Control is MCV.Controls.RadioButtonEx))
                            {
                                bool exist = (((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Where(x => x.Name == ctrl.Name).Count() > 0);
                                if (exist == false)
                                {
                                    var obj = new MATRIXModel.ActionPlan.ControlElement(ctrl.Key, ctrl.Name, ctrl);
                                    ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Add(obj);
                                }
                            }

                            foreach (var ctrl in wb.ControlViewer.Document.AllControls.Where(x => x.Control is MCV.Controls.CheckBoxEx))
                            {
                                bool exist = (((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Where(x => x.Name == ctrl.Name).Count() > 0);
                                if (exist == false)
                                {
                                    var obj = new MATRIXModel.ActionPlan.ControlElement(ctrl.Key, ctrl.Name, ctrl);
                                    ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Add(obj);
                                }
                            }
                        }
                        
                        if (wb.Sheets != null)
                        {
                            // Chart and other non-worksheet sheets are skipped, and so are hidden
                            // worksheets.
                            foreach (object sheetObject in wb.BookObject.Sheets)
                            {
                                var sh = sheetObject as Worksheet;
                                if (sh == null || sh.Type != XlSheetType.xlWorksheet)
                                    continue;

                                if (((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Where(x => x.Name == sh.Name).Count() <= 0)
                                {
                                    if (sh.Visible == XlSheetVisibility.xlSheetVisible)
                                    {
                                        var obj = new MATRIXModel.ActionPlan.SheetElement(sh.Name, sh.Name);
                                        ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Add(obj);
                                    }
                                }
                            }

                            var activeSheet = (Worksheet)(wb.BookObject.ActiveSheet);
                            // Names come from BookViewModel.GetNames for the active sheet; each
                            // key becomes an element name and its value the element's second
                            // argument.
                            Dictionary<string, string> names = BookViewModel.GetNames(ref activeSheet, false);
                            foreach (var name in names.Keys)
                            {
                                try
                                {
                                    bool exist = (((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Where(x => x.Name == name).Count() > 0);
                                    var namerange = _vm.ExcelApp.get_Range(name);
                                    var rangeSheet = (Worksheet)namerange.Parent;
                                    var __xlname = (Name)namerange.Name;

                                    // A name is kept only while both the name and the sheet it
                                    // points into are visible; otherwise any element with that
                                    // name is removed, which also prunes names that were hidden
                                    // after being added.
                                    if (__xlname.Visible == true && rangeSheet.Visible == XlSheetVisibility.xlSheetVisible)
                                    {
                                        if (exist == false)
                                        {
                                            var obj = new MATRIXModel.ActionPlan.NameElement(name, names[name]);
                                            ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Add(obj);
                                        }
                                    }
                                    else
                                    {
                                        var temp = ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Where(x => x.Name == name).FirstOrDefault();
                                        if (temp != null)
                                            ((MATRIXModel.ActionPlan.ActionElementBase)wb.ActionModel.FLDObject).Childs.Remove(temp);
                                    }
                                }

                                catch (Exception ex)
                                {
                                    // A name that cannot be resolved to a range is logged at
                                    // release level and skipped, leaving any existing element for
                                    // it untouched.
                                    belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.RELEASE, string.Format("Range Ref Error[{0}], {1}", name, ex.ToString()));
                                }
                            }
                        }
                    }
                }

                // The window edits this clone, while wb.ActionModel keeps the reconciled state
                // until the dialog returns OK.
                MATRIXModel.ActionPlan.ActionPlanModel model = wb.ActionModel.Clone();
                model.Property = _vm.Property;

                // Default refresh buttons are offered in the element list only when the model has
                // no report refresh button yet.
                bool addRefreshButton = false;
                if (model.ReportRefreshButton == null)
                    addRefreshButton = true;
                var list = GetActionElementList(wb, addRefreshButton);

                // The window's sheet list holds visible worksheets only, as new SheetModel objects
                // carrying just the name. Type and visibility are read late-bound through
                // InvokeHelper, and a sheet whose properties cannot be read is left out.
                model.Sheets = new System.Collections.ObjectModel.ObservableCollection<MATRIXModel.SheetModel>();
                
                foreach (MATRIXModel.SheetModel sh in wb.Sheets)
                {
                    try
                    {
                        XlSheetType type = (XlSheetType)belveLiaCore.Util.InvokeHelper.GetPropertyValue(sh.SheetObject, "Type");
                        XlSheetVisibility visible = (XlSheetVisibility)belveLiaCore.Util.InvokeHelper.GetPropertyValue(sh.SheetObject, "Visible");
                        if (type == XlSheetType.xlWorksheet && visible == XlSheetVisibility.xlSheetVisible)
                        {
                            var sheetmodel = new MATRIXModel.SheetModel();
                            sheetmodel.Name = sh.Name;
                            model.Sheets.Add(sheetmodel);
                        }
                    }
                    catch
                    {
                       
                    }
                }



                // Condition sheets are all worksheets of the control viewer document, including
                // hidden ones.
                model.ConditionSheets = new List<string>();
                if (wb.ControlViewer != null)
                {
                    foreach (MCV.Model.WorkSheet sh in wb.ControlViewer.Document.WorkSheets)
                    {
                        try
                        {
                            model.ConditionSheets.Add(sh.Name);
                        }
                        catch
                        {
                        }
                    }
                }

                // ExecutePlans is rebuilt from the names in the book's execute-plan list; when the
                // book has no such list, the clone keeps whatever value it carries.
                if (wb.ExecutePlanListModel != null && wb.ExecutePlanListModel.ExecuteList != null)
                {
                    if (model.ExecutePlans == null)
                        model.ExecutePlans = new List<string>();
                    else
                        model.ExecutePlans.Clear();

                    foreach (var item in wb.ExecutePlanListModel.ExecuteList)
                        model.ExecutePlans.Add(item.Name);
                }

                // Stored in _wndActionPlan for the duration of ShowDialog so that ShowExecutePlan
                // can reach it.
                var wnd = new IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan.ActionPlanMainWindow(model, list, wb.DataSets, _vm.Property);
                _wndActionPlan = wnd;

                if (_vm.Property.UseWorkFlow)
                {
                    // The workflow model takes the window as an argument, so it is created only
                    // after the window exists.
                    model.WorkflowModel = new IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model.XLWorkFlowModel(wnd, _vm, wb);
                }

                wnd.ShowInTaskbar = false;
                _vm.DSViewModel.SetCurrentWindow(wnd, 0);
                wnd.Closed += delegate (object s, EventArgs e)
                {

                };

                // Cell picking moves the designer window far off-screen so Excel's InputBox and
                // the sheets behind it can be used. The original Left is put back in finally, even
                // if the pick throws.
                wnd.OnGetCellAdress += delegate (object s, IXRIRIA.MATRIX6.DesignerModule.ActionPlan.GetCellArgs e)
                {
                    double left = wnd.Left;

                    wnd.Left = -10000;
                    try
                    {
                        try
                        {
                            Microsoft.Office.Interop.Excel.Range range = null;
                            while (true)
                            {
                                // InputBox with Type 8 returns a Range; on cancel it returns
                                // False, which the as-cast turns into null, ending the loop with
                                // e.Adress unchanged.
                                range = _vm.ExcelApp.InputBox(MultiLanguagePack.LanguageManager.lblOutputStartCell, MultiLanguagePack.LanguageManager.lblCellLocation, e.Adress, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 8) as Microsoft.Office.Interop.Excel.Range;

                                if (range != null)
                                {
                                    // Range requests accept only whole rows or whole columns,
                                    // meaning the selection's A1 address must equal that of its
                                    // EntireRow or EntireColumn. Picking row 3 gives $3:$3 on both
                                    // sides and is accepted. Picking A1:B2 gives $A$1:$B$2 against
                                    // $1:$2 and $A:$B, so a message is shown and the prompt
                                    // repeats.
                                    if (e.GetAddressType == IXRIRIA.MATRIX6.DesignerModule.ActionPlan.GetCellArgs.enGetAddressType.Range)
                                    {
                                        if (range.EntireRow.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing] == range.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing] ||
                                            range.EntireColumn.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing] == range.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing])
                                        {
                                            break;
                                        }

                                        _vm.ShowMessageBox(MultiLanguagePack.LanguageManager.msgSelectRowColumn);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }

                            if (range != null)
                            {
                                // The pick is written back as a sheet-qualified address built by
                                // SheetViewModel.GetAddress from the sheet name and the absolute
                                // A1 address.
                                e.Adress = SheetViewModel.GetAddress(((Worksheet)range.Parent).Name, range.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing]);
                            }
                        }
                        catch (Exception ex)
                        {
                            belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                    }
                    finally
                    {
                        wnd.Left = left;
                    }
                };
                wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                IXRIRIA.MATRIX6.DesignerModule.Helper.XLPositionHelper.SetOwnerWindow(wnd, _vm.ExcelApp.Hwnd);

                wnd.ShowDialog();


                // Cleared once the dialog closes, whatever its result.
                _wndActionPlan = null;

                // On OK every shape element's shape is assigned the macro ClickAction through
                // OnAction. A missing sheet or shape is logged, and the remaining elements
                // continue.
                if (wnd.Result == System.Windows.Forms.DialogResult.OK)
                {
                    Microsoft.Office.Interop.Excel.Workbook book = wb.BookObject;
                    var allElements = model.GetAllElements();
                    foreach (var element in allElements)
                    {
                        try
                        {
                            if (element.Type == IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.enElementType.ShapeObject)
                            {
                                var shapeElement = element as IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ShapeElement;
                                var sh = (Worksheet)book.Sheets[shapeElement.SheetName];
                                if (sh != null)
                                {
                                    var shape = sh.Shapes.Item(element.ID);
                                    if (shape != null)
                                    {
                                        shape.OnAction = "ClickAction";
                                    }
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, string.Format("Shape ActionSet Error {0}", ex.ToString()));
                        }
                    }

                    // The edited clone replaces the book's model. Range objects are then rebuilt
                    // from the stored addresses and the remaining objects are resynchronised
                    // against the running Excel application, the reverse of the
                    // SyncAddressFromRangeObject step done before editing.
                    wb.ActionModel = model;
                    wb.ActionModel.SyncRangeObjectFromAddress(book.Application);
                    wb.ActionModel.SyncObject(book.Application);
                }
            }
            catch (Exception ex)
            {
                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void SyncRefreshProperty(MATRIXModel.BookModel wb, MATRIXModel.ActionPlan.RefreshAction ra)
        {
            try
            {
                if (ra != null)
                {

                }
            }
            catch (Exception ex)
            {
                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }


        /// <summary>
        /// Builds the element tree the designer offers: three fixed roots named Sheet, Name and
        /// Control, in that order. Any exception is logged and the roots built so far are returned,
        /// so the list can be partial but is never null.
        /// </summary>
        public List<MATRIXModel.ActionPlan.ActionElementBase> GetActionElementList(MATRIXModel.BookModel wb, bool addRefreshButton = false)
        {
            List<MATRIXModel.ActionPlan.ActionElementBase> result = new List<MATRIXModel.ActionPlan.ActionElementBase>();
            try
            {
                MATRIXModel.ActionPlan.ActionElementBase rootSheet = new MATRIXModel.ActionPlan.SheetElement("Sheet", "Sheet");
                rootSheet.IsFixed = true;
                result.Add(rootSheet);

                Microsoft.Office.Interop.Excel.Workbook book = wb.BookObject;
                foreach (var o in book.Sheets)
                {
                    // Only worksheets are listed; chart sheets fail the type test, and hidden
                    // worksheets are skipped.
                    if (!(o is Microsoft.Office.Interop.Excel.Worksheet))
                        continue;
                    Microsoft.Office.Interop.Excel.Worksheet sh = (Microsoft.Office.Interop.Excel.Worksheet)o;
                    if (sh.Visible != Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible)
                    {
                        continue;
                    }

                    MATRIXModel.ActionPlan.ActionElementBase obj = new MATRIXModel.ActionPlan.SheetElement(sh.Name, sh.Name);
                    rootSheet.Childs.Add(obj);

                    foreach (Microsoft.Office.Interop.Excel.Shape shape in sh.Shapes)
                    {
                        // A shape is listed only if it is an AutoShape whose name starts with mtx_
                        // in any letter case, so MTX_Run is listed and Button 1 is not. Shape
                        // elements carry their sheet name, which the OK step in ShowActionPlan
                        // uses to find the shape again.
                        if (shape.Type != Microsoft.Office.Core.MsoShapeType.msoAutoShape)
                            continue;
                        if (shape.Name.ToLower().StartsWith("mtx_") == false)
                            continue;
                        var so = new MATRIXModel.ActionPlan.ShapeElement(shape.Name, shape.Name);
                        so.SheetName = sh.Name;
                        obj.Childs.Add(so);
                    }

                    // Default refresh buttons use the sheet model's code and name, so a worksheet
                    // without a sheet model in the book gets no button.
                    if (addRefreshButton)
                    {
                        var shObj = wb.GetSheet(sh);
                        if (shObj != null)
                        {
                            var button = new MATRIXModel.ActionPlan.ControlElement(MATRIXModel.ActionPlan.RefreshAction.GetDefaultButtonCode(shObj.Code), MATRIXModel.ActionPlan.RefreshAction.GetDefaultButtonName(shObj.Name));
                            button.ControlType = MATRIXModel.iMETA.enControlType.ButtonActiveX;
                            obj.Childs.Add(button);
                            
                        }
                    }

                    // PivotTables is a COM collection with 1-based indexes, hence the loop from 1
                    // through Count.
                    Microsoft.Office.Interop.Excel.PivotTables pts = sh.PivotTables();
                    for (var i = 1; i <= pts.Count; i++)
                    {
                        var pot = pts.Item(i);
                        MATRIXModel.ActionPlan.PivotTableElement p = new MATRIXModel.ActionPlan.PivotTableElement(pot.Name, pot.Name);
                        obj.Childs.Add(p);
                    }
                }

                MATRIXModel.ActionPlan.ActionElementBase rootName = new MATRIXModel.ActionPlan.NameElement("Name", "Name");
                rootName.IsFixed = true;
                result.Add(rootName);
                foreach (Microsoft.Office.Interop.Excel.Name name in book.Names)
                {
                    // Hidden names are skipped, as are names containing _basepoint_ anywhere.
                    if (!name.Visible)
                    {
                        continue;
                    }

                    if (0 <= name.Name.IndexOf("_basepoint_"))
                        continue;

                    // A name is dropped when it points into a hidden sheet, or into a sheet called
                    // C1 (in any letter case) on a row whose height is zero. If resolving the name
                    // throws, for example for a name holding a constant instead of a range, the
                    // catch falls through and the name is still listed.
                    try
                    {
                        var range=name.RefersToRange;
                        var sh = range.Parent as Worksheet;
                        if (sh.Visible != XlSheetVisibility.xlSheetVisible)
                            continue;
                        if ((string.Compare(sh.Name, "C1", true) == 0))
                        {
                            if (Convert.ToInt32(Convert.ToInt32(range.RowHeight)) <= 0)//if Name is a condition name in sheet C1. 
                                continue;
                        }
                    }
                    catch
                    {

                    }
                    rootName.Childs.Add(new MATRIXModel.ActionPlan.NameElement(name.Name, name.Name));
                }

                MATRIXModel.ActionPlan.ActionElementBase rootControl = new MATRIXModel.ActionPlan.ControlElement("Control", "Control");
                rootControl.IsFixed = true;
                result.Add(rootControl);
                // Only controls whose runtime type is exactly ButtonExModel are listed, as Button.
                // Every other type, subclasses included, stays Unknown and is left out.
                if (wb.ControlViewer != null && wb.ControlViewer.Document != null && wb.ControlViewer.Document.AllControls != null)
                {
                    foreach (MCV.Model.BaseControlModel ctrl in wb.ControlViewer.Document.AllControls)
                    {
                        MATRIXModel.iMETA.enControlType type = MATRIXModel.iMETA.enControlType.Unknown;

                        // 컨트롤 타입 확인
                        Type ctrlType = ctrl.GetType();

                        if (ctrlType == typeof(MCV.Controls.ButtonExModel))
                            type = MATRIXModel.iMETA.enControlType.Button;

                        if (type != MATRIXModel.iMETA.enControlType.Unknown)
                        {
                            rootControl.Childs.Add(new MATRIXModel.ActionPlan.ControlElement(ctrl.Key, ctrl.Name) { ControlType = type });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Opens the CRUD window on a clone of the book's execute-plan list. The clone replaces the
        /// book's list only when the window reports OK, after which CreateExecutePlanInfo builds
        /// template sheets. Errors are logged, including a NullReferenceException from a book that
        /// has no execute-plan list.
        /// </summary>
        public void ShowExecutePlan(MATRIXModel.BookModel wb)
        {
            try
            {
                var epmodel = wb.ExecutePlanListModel.Clone();
                var wnd = new IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.WinCRUDMain(_vm.Property.ServerURL, _vm.Property.UserCode, _vm.Property.OrgPath, "MTXRPTY", epmodel);

                wnd.ShowInTaskbar = false;
                _vm.DSViewModel.SetCurrentWindow(wnd, 0);
                wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                wnd.Loaded += delegate (object s, RoutedEventArgs e)
                {
                    var windowPlacementForm = new System.Windows.Interop.WindowInteropHelper(wnd);
                    int styleFormOriginalValue = (int)IXRIRIA.ZENRELIO.Core.Util.WinAPI.GetWindowLong(windowPlacementForm.Handle, IXRIRIA.ZENRELIO.Core.Util.WinAPI.GWL_STYLE);
                    IXRIRIA.ZENRELIO.Core.Util.WinAPI.ForceWindowIntoForeground(windowPlacementForm.Handle.ToInt32(), true);
                };

                // To link a table to a cell, the CRUD window is hidden, and the action-plan
                // window, if open, is taken out of maximized state and moved off-screen while
                // Excel's InputBox runs. Both are put back afterwards, and the CRUD window is
                // shown modally again.
                wnd.OnLinkedCell += delegate (object s, IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.OnLinkedCellCellEventArgs e)
                {
                    wnd.Hide();
                    double left = 0;
                    WindowState windowState = WindowState.Normal;

                    if (this._wndActionPlan != null)
                    {
                        windowState = this._wndActionPlan.WindowState;

                        if (windowState == WindowState.Maximized)
                            this._wndActionPlan.WindowState = WindowState.Normal;
                        left = this._wndActionPlan.Left;
                        this._wndActionPlan.Left = -10000;
                    }

                    try
                    {
                        var tables = e.TableList;
                        var table = e.CurrntTableModel;

                        string address = table.ATTR_LINKCELL;
                        object begincell = Type.Missing;

                        // The prompt starts at the table's current link cell, or with no default
                        // when the table has none.
                        if (!string.IsNullOrEmpty(table.ATTR_LINKCELL))
                            begincell = table.ATTR_LINKCELL;
                        var range = _vm.ExcelApp.InputBox(MultiLanguagePack.LanguageManager.lblOutputStartCell
                            , MultiLanguagePack.LanguageManager.lblCellLocation
                            , begincell
                            , Type.Missing, Type.Missing, Type.Missing, Type.Missing, 8) as Microsoft.Office.Interop.Excel.Range;

                        // Cancel leaves ATTR_LINKCELL at its previous value.
                        if (range != null)
                        {
                            table.ATTR_LINKCELL = SheetViewModel.GetAddress(((Worksheet)range.Parent).Name, range.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing]);
                        }
                        else
                            table.ATTR_LINKCELL = address;


                        // A multi-cell pick is spread over the tables: starting with the current
                        // table, each cell in area order goes to the next table in the list. With
                        // the current table at index 1, picking A1:C1 gives tables 1, 2 and 3 the
                        // cells A1, B1 and C1. A table whose direction is INVALID is set to
                        // HORIZONTAL, and if the current table is not found, filling starts at
                        // index 0.
                        if (range != null && range.Count > 1)
                        {
                            var tableIndex = 0;
                            for (int t = 0; t < tables.Count; t++)
                            {
                                if (tables[t] == table)
                                {
                                    tableIndex = t;
                                    break;
                                }
                            }

                            // More cells than remaining tables run past the end of the list; the
                            // resulting exception is caught and logged, and the tables already
                            // filled keep their new cells.
                            foreach (Microsoft.Office.Interop.Excel.Range r in range.Areas)
                            {
                                foreach (Microsoft.Office.Interop.Excel.Range rr in r)
                                {
                                    if (tables[tableIndex].enAttr_USERSETTING == IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.DirectionType.INVALID)
                                        tables[tableIndex].enAttr_USERSETTING = IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.DirectionType.HORIZONTAL;

                                    var t = tables[tableIndex++];
                                    t.ATTR_LINKCELL = SheetViewModel.GetAddress(((Worksheet)rr.Parent).Name, rr.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
                    }

                    if (this._wndActionPlan != null)
                    {
                        this._wndActionPlan.Left = left;

                        // Only a window that was maximized is maximized again, while its Left is
                        // restored in every case.
                        if (windowState == WindowState.Maximized)
                            this._wndActionPlan.WindowState = windowState;
                    }

                    wnd.ShowDialog();
                };

                wnd.OnDialogResult += delegate (object s, IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.OnDialogResultEventArgs e)
                {

                    // Only an OK result commits the clone; any other result leaves the book's list
                    // untouched.
                    if (e.DialogResultOK)
                    {
                        wb.ExecutePlanListModel = epmodel;
                        CreateExecutePlanInfo(wb);
                    }
                };

                wnd.ShowDialog();


            }
            catch (Exception ex)
            {
                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Stamps each execute item with its plan's name and builds a CRUD template sheet for every
        /// Query item. UseAddin is turned off and AppSetting(false, true, false) applied while the
        /// sheets are made. The finally block restores UseAddin and calls AppSetting(true, true,
        /// false) even when a step throws, which stops the remaining items.
        /// </summary>
        private void CreateExecutePlanInfo(MATRIXModel.BookModel wb)
        {
            bool useAddin = _vm.Property.UseAddin;

            try
            {
                _vm.Property.UseAddin = false;
                _vm.AppSetting(false, true, false);

                MATRIXModel.CRUD.ExecutePlanList list = wb.ExecutePlanListModel;
                foreach (IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.ExecutePlan ep in list.ExecuteList)
                {
                    foreach (var ex in ep.ExecuteList)
                    {
                        ex.PlanName = ep.Name;

                        if (ex.ExecutionType == MATRIXModel.CRUD.enExecutionType.Query)
                        {
                            _vm.DSViewModel.CreateCRUDTemplateSheet(wb.BookObject, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                belveLiaCore.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", belveLiaCore.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                _vm.Property.UseAddin = useAddin;

                _vm.AppSetting(true, true, false);
            }
        }
    }
}
