/*
 * Keeps a designer's action plan as a tree. Elements holds a report folder at index 0, with the
 * fixed report book element and its refresh button, and an object folder at index 1. Each
 * element's events carry either action items or an ActivityBuilder workflow. UseWorkFlow, taken
 * from the matrix property, selects which of the two the refresh and sync methods read or edit. A
 * sheet's refresh lives either in a Switch or RefreshSheetAction keyed by sheet name under the
 * report button, or in a per-sheet refresh control. Lookups walk the tree through GetAllElements,
 * and most methods log exceptions and return null or partial results.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
    using IXRIRIA.MATRIX6.DesignerModule.Util;
    using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities;
    using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;
    using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
    using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.VisualBasic.Activities;
    using System;
    using System.Activities;
    using System.Activities.Presentation;
    using System.Activities.Statements;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Windows;

    /// <summary>
    /// The KnownType list names the derived event, element and action classes that can sit inside
    /// Elements, so a data-contract serializer can write and read them polymorphically. Only
    /// Elements and ExecutePlans carry DataMember, so the other properties are not part of the
    /// contract.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OpenDocumentCompleteEvent))]
    [KnownType(typeof(SheetActivateEvent))]
    [KnownType(typeof(DoubleClickEvent))]
    [KnownType(typeof(LButtonClickEvent))]
    [KnownType(typeof(DataRefreshClick))]
    [KnownType(typeof(ControlValueChangeEvent))]
    [KnownType(typeof(FolderElement))]
    [KnownType(typeof(BookElement))]
    [KnownType(typeof(SheetElement))]
    [KnownType(typeof(RangeElement))]
    [KnownType(typeof(ShapeElement))]
    [KnownType(typeof(NameElement))]
    [KnownType(typeof(ControlElement))]
    [KnownType(typeof(RefreshButtonElement))]
    [KnownType(typeof(PivotTableElement))]
    [KnownType(typeof(RefreshAction))]
    [KnownType(typeof(RefreshSheetAction))]
    [KnownType(typeof(MacroCallAction))]
    [KnownType(typeof(HyperLinkAction))]
    [KnownType(typeof(CellInfoAction))]
    [KnownType(typeof(ClearAction))]
    [KnownType(typeof(CopyPasteAction))]
    [KnownType(typeof(HideRowColAction))]
    [KnownType(typeof(ExecutePlanAction))]
    [KnownType(typeof(ActiveConditionAction))]
    public class ActionPlanModel : IDisposable
    {
        public const string DefaultRefreshButtonName = "BTNRefresh";
        /// <summary>
        /// Used as the ID of the fixed report book element, and also passed to the report folder's
        /// constructor.
        /// </summary>
        public const string ReportElementID = "Report";
        /// <summary>
        /// Matches the ID given to the report refresh button in the constructor. GetEventAction and
        /// GetEventFlow find that button by comparing element IDs with this value using ordinal
        /// equality.
        /// </summary>
        public const string ReportRefreshButtonID = "Report_BTNRefresh";
        /// <summary>
        /// False whenever Property is null, so a model built without a matrix property takes the
        /// action-item path instead of the workflow path.
        /// </summary>
        public bool UseWorkFlow
        {
            get
            {
                return this.Property != null ? this.Property.UseWorkFlow : false;
            }
        }

        public MatrixProperty Property { get; set; }
        /// <summary>
        /// Located by position, not by ID: index 1 of Elements, which the constructor fills with
        /// the object folder. It returns null with fewer than two entries, and a non-folder at that
        /// index makes the cast throw.
        /// </summary>
        public FolderElement FLDObject
        {
            get
            {
                FolderElement retVal = null;

                if (this.Elements != null && 1 < this.Elements.Count)
                    retVal = (FolderElement)this.Elements[1];

                return retVal;
            }
        }

        /// <summary>
        /// Index 0 of Elements, the report folder the constructor adds first. It is null when
        /// Elements is null or empty.
        /// </summary>
        public FolderElement FLDReport
        {
            get
            {
                FolderElement retVal = null;

                if (this.Elements != null && 0 < this.Elements.Count)
                    retVal = (FolderElement)this.Elements[0];

                return retVal;
            }
        }
        /// <summary>
        /// Holds the two root folders, and their order matters because FLDReport, FLDObject and
        /// ReportRefreshButton read them by index.
        /// </summary>
        [DataMember]
        public ObservableCollection<ActionElementBase> Elements { get; set; }

        /// <summary>
        /// Builds a filtered copy of the tree. Both folders are cloned, so the filtering below does
        /// not change the live tree.
        /// </summary>
        public ObservableCollection<ActionElementBase> UsedElements
        {
            get
            {
                ObservableCollection<ActionElementBase> retVal = null;

                if (this.Elements != null)
                {

                    ActionElementBase fldReport = this.FLDReport.Clone();
                    ActionElementBase fldObject = this.FLDObject.Clone();
                    // Keeps an object-folder child only when its first event has a workflow whose
                    // root either has inner activities or is not a Sequence, then sorts by Type.
                    // For example, a control whose click workflow is an empty Sequence is dropped,
                    // while one whose Sequence holds a RefreshData is kept.
                    if (fldObject.Childs != null)
                        fldObject.Childs = fldObject.Childs.Where(x => x.Events != null && x.Events[0].Builder != null && x.Events[0].Builder.Implementation != null && (0 < x.Events[0].Builder.Implementation.GetInnerActivities().Count() || !(x.Events[0].Builder.Implementation is Sequence))).OrderBy(x=>x.Type).ToObservableCollection();
                    retVal = new ObservableCollection<ActionElementBase>();
                    retVal.Add(fldReport);
                    retVal.Add(fldObject);

                }

                return retVal;
            }
        }
        public ObservableCollection<SheetModel> Sheets { get; set; }
        public List<string> ConditionSheets { get; set; }
        /// <summary>
        /// Set by the constructor and not a data member. GetRefreshAction() without arguments reads
        /// the open-document refresh from it.
        /// </summary>
        public BookElement ReportElement { get; set; }
        /// <summary>
        /// The second child of the report folder, which the constructor fills with the fixed
        /// refresh button. Whether it is present decides, in GetRefreshFlow, GetRefreshAction and
        /// the Control matching of GetEventAction and GetEventFlow, whether the report-level
        /// refresh is used instead of per-sheet refresh controls.
        /// </summary>
        public RefreshButtonElement ReportRefreshButton
        {
            get
            {
                RefreshButtonElement retVal = null;
                // A wrong type at that position makes the cast throw. The exception is logged and
                // null is returned, which callers then treat as having no report button.
                try
                {
                    if (this.FLDReport != null && 1 < this.FLDReport.Childs.Count)
                        retVal = (RefreshButtonElement)this.FLDReport.Childs[1];
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }

                return retVal;
            }
        }

        /// <summary>
        /// 실행사항을 기입하는 Plan 목록
        /// </summary>
        [DataMember]
        public List<string> ExecutePlans { get; set; }

        /// <summary>
        /// 새로운 작업계획 실행계획 모델
        /// </summary>
        public XLWorkFlowModel WorkflowModel { get; set; }

        /// <summary>
        /// Builds the fixed skeleton that the index-based properties depend on: the report folder
        /// first, the object folder second.
        /// </summary>
        public ActionPlanModel(MatrixModel model)
        {
            try
            {

                //readonly 객체 생성
                var reportFolder = new FolderElement("FLDReport", ReportElementID);
                this.ReportElement = new BookElement(ReportElementID, "Report (Open)") { IsFixed = true };
                // The report's open-document event gets three fixed actions in the order macro
                // call, refresh, macro call, so the refresh sits between a before macro and an
                // after macro. GetRefreshAction() later fetches that refresh by type.
                var odeEvent = ReportElement.GetEvent(typeof(OpenDocumentCompleteEvent));
                if (odeEvent != null)
                {
                    odeEvent.Actions.Add(new MacroCallAction() { IsFixed = true });
                    odeEvent.Actions.Add(new RefreshAction() { IsFixed = true });
                    odeEvent.Actions.Add(new MacroCallAction() { IsFixed = true });
                }
                // Becomes child 1 of the report folder, after ReportElement at child 0, and
                // ReportRefreshButton reads it back from that position.
                var btnReport = new RefreshButtonElement(ReportRefreshButtonID, "Refresh Button") { IsFixed = true };
                btnReport.ControlType = iMETA.enControlType.RefreshButton;
                reportFolder.Childs.Add(this.ReportElement);
                reportFolder.Childs.Add(btnReport);


                var objectFolder = new FolderElement("FLDObject", "Object");

                // Adding the report folder before the object folder gives FLDReport index 0 and
                // FLDObject index 1.
                this.Elements = new ObservableCollection<ActionElementBase>();
                this.Elements.Add(reportFolder);
                this.Elements.Add(objectFolder);

                this.Sheets = new ObservableCollection<SheetModel>();
                // ExecutePlans starts empty. Property is copied only when both model and
                // model.Property are present, so otherwise UseWorkFlow stays false.
                this.ExecutePlans = new List<string>();

                if (model != null && model.Property != null)
                    this.Property = model.Property;

            }
            catch (Exception ex)
            {
                // A failure part way through leaves a partly built model, and the exception is
                // only logged.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Visits only the top-level entries of Elements and their own events, not child elements.
        /// Each action is disposed and each workflow reference dropped, then the event, element and
        /// plan lists are cleared.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Sheets != null)
                    Sheets.Clear();

                if (this.Elements != null)
                {
                    foreach (ActionElementBase ae in this.Elements)
                    {
                        foreach (ActionEvent evt in ae.Events)
                        {
                            foreach (ActionItem act in evt.Actions)
                            {
                                act.Dispose();
                            }
                            evt.Builder = null;
                            evt.Actions.Clear();
                        }
                        ae.Events.Clear();
                    }
                    this.Elements.Clear();
                }

                if (this.ExecutePlans != null)
                {
                    this.ExecutePlans.Clear();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", ex);
            }
        }


        /// <summary>
        /// Converts a book's per-sheet refresh properties into a new action plan, but only when the
        /// book has no action model yet. If wb.ActionModel is set, null is returned and nothing is
        /// built.
        /// </summary>
        public static ActionPlanModel Deserialize(BookModel wb, MatrixModel model)
        {
            ActionPlanModel retVal = null;
            try
            {
                if (wb.ActionModel != null)
                    return retVal;

                retVal = new ActionPlanModel(model);
                foreach (SheetModel sm in wb.Sheets)
                {
                    // Only sheets with a non-empty OnRefresh get a refresh control; other sheets
                    // add nothing.
                    if (!string.IsNullOrEmpty(sm.RefreshProperty.OnRefresh))
                    {
                        var ra = new RefreshAction() { DataSets = sm.RefreshProperty.OnRefresh };
                        // The control ID comes from the sheet code and its caption from the sheet
                        // name. GetRefreshAction and GetRefreshFlow later use the same
                        // code-derived ID to find this control under the object folder.
                        var ce = new ControlElement(RefreshAction.GetDefaultButtonCode(sm.Code), RefreshAction.GetDefaultButtonName(sm.Name));
                        ce.ControlType = iMETA.enControlType.RefreshButton;
                        var al = ce.GetEvent(typeof(LButtonClickEvent));
                        // Click actions are ordered before macro, refresh, after macro, and each
                        // macro is added only when it is named. For example, BeforeMacro set and
                        // AfterMacro empty give two actions: the macro call, then the refresh
                        // carrying OnRefresh as its dataset list.
                        if (!string.IsNullOrEmpty(sm.RefreshProperty.BeforeMacro))
                            al.Actions.Add(new MacroCallAction() { MacroName = sm.RefreshProperty.BeforeMacro });
                        al.Actions.Add(ra);
                        if (!string.IsNullOrEmpty(sm.RefreshProperty.AfterMacro))
                            al.Actions.Add(new MacroCallAction() { MacroName = sm.RefreshProperty.AfterMacro });
                        retVal.FLDObject.Childs.Add(ce);
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception in the loop is logged, and the model built so far, with only the
                // earlier sheets' controls, is returned.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Collects every Switch&lt;string&gt; in the given workflows and returns the last non-null
        /// one found, not the first. For example, switches [a, null, c] give c, and no switches
        /// give null.
        /// </summary>
        public Switch<string> GetRefreshActivity(List<System.Activities.ActivityBuilder> items)
        {
            Switch<string> retVal = null;


            var swiches = ActivityHelper<Switch<string>>.GetActivitys(items);
            if (swiches != null)
            {
                foreach (var definedSwitch in swiches)
                {
                    if (definedSwitch == null)
                        continue;
                    retVal = definedSwitch;
                }
            }



            return retVal;
        }

        /// <summary>
        /// Returns the first Switch&lt;string&gt; in the report button's click workflow. When that
        /// workflow has none, or no workflow exists, it returns a new default Switch that is not
        /// attached to anything. It returns null only when there is no report button.
        /// </summary>
        public Switch<string> GetRefreshSwitch()
        {
            Switch<string> retVal = null;
            if (this.ReportRefreshButton != null)
            {
                // Reads the first event by index, which assumes the report button has at least one
                // event.
                if (this.ReportRefreshButton.Events[0].Builder != null)
                {
                    var actRootActivity = this.ReportRefreshButton.Events[0].Builder.Implementation;
                    retVal = actRootActivity.GetInnerActivities().OfType<Switch<string>>().Count() > 0 ? actRootActivity.GetInnerActivities().OfType<Switch<string>>().First() : null;
                }

                if (retVal == null)
                {
                    // The default Switch branches on the active sheet's name and runs a message
                    // box, driven by a Visual Basic expression, when no case matches. It is not
                    // added to any workflow, so a caller has to attach it for it to be kept.
                    var mb = new WorkFlow.Activities.MessageBox() { Button = MessageBoxButton.OK, Message = new InArgument<Object>() { Expression = new VisualBasicValue<Object>("Strings.msgNoDataset") } };
                    retVal = new Switch<string>() { Expression = new VisualBasicValue<string>("ActiveSheet.Name"), Default = mb, DisplayName = LanguageManager.lblRefreshSet };
                }
            }

            return retVal;
        }

        /// <summary>
        /// Finds, and with addNoExist creates, the RefreshData activity that refreshes sheet sh.
        /// With a report button it works on that button's first click workflow, keyed by sheet
        /// name; without one it uses the per-sheet refresh control found by sheet code. Without
        /// addNoExist nothing is added, so the call is a pure lookup.
        /// </summary>
        public RefreshData GetRefreshFlow(SheetModel sh, bool addNoExist = false)
        {
            RefreshData retVal = null;
            IEnumerable<RefreshData> datas = null;
            Switch<string> refreshSwitch = null;
            try
            {
                ActionEvent evt = null;

                // The report-button path needs at least one event, and the first event's workflow
                // is the one inspected or replaced.
                if (this.ReportRefreshButton != null && this.ReportRefreshButton.Events != null && this.ReportRefreshButton.Events.Count > 0)
                {
                    if (this.ReportRefreshButton.Events[0].Builder != null)
                    {
                        var actRootActivity = this.ReportRefreshButton.Events[0].Builder.Implementation;
                        // A root with no Switch but at least one RefreshData is treated as a
                        // single refresh flow for every sheet, so its first RefreshData is
                        // returned without looking at sh.
                        if (0 == actRootActivity.GetInnerActivities().OfType<Switch<string>>().Count() && 0 < actRootActivity.GetInnerActivities().OfType<RefreshData>().Count())
                        {
                            retVal = actRootActivity.GetInnerActivities().OfType<RefreshData>().First();
                            return retVal;
                        }
                        refreshSwitch = actRootActivity.GetInnerActivities().OfType<Switch<string>>().Count() > 0 ? actRootActivity.GetInnerActivities().OfType<Switch<string>>().First() : null;
                        // A workflow that has activities but neither a Switch nor a RefreshData
                        // yields null and is left untouched, even when addNoExist is set.
                        if (refreshSwitch == null)
                            if (actRootActivity.GetInnerActivities().Count() > 0)
                                //새로운 방식
                                return retVal;

                    }
                    // With no Switch yet and addNoExist set, one is built from a RefreshSheetAction
                    // holding only this sheet and wrapped in a Sequence named after the event.
                    if (refreshSwitch == null && addNoExist)
                    {
                        //새로 생성되어 있지 않다면, RefreshSheet에 맞춰 생성한다.
                        RefreshSheetAction rsa = new RefreshSheetAction();
                        rsa.Items = new Dictionary<string, RefreshAction>();
                        RefreshAction ra = new RefreshAction();
                        rsa.Items.Add(sh.Name, ra);
                        // The converter's output is cast to Switch<String>, so converting a
                        // RefreshSheetAction has to produce a string-keyed Switch here.
                        var refreshSheetActivity = ActionModelConverter.Convert(rsa);
                        evt = this.ReportRefreshButton.Events[0];
                        Sequence seq = new Sequence();
                        seq.DisplayName = evt.Name;
                        // The case for this sheet is set to an empty RefreshData, replacing
                        // whatever the converter put there.
                        if (((Switch<String>)refreshSheetActivity).Cases.ContainsKey(sh.Name))
                            ((Switch<String>)refreshSheetActivity).Cases[sh.Name] = new RefreshData();
                        else
                            ((Switch<String>)refreshSheetActivity).Cases.Add(sh.Name, new RefreshData());
                        seq.Activities.Add(refreshSheetActivity);

                        // The new builder replaces the event's previous Builder, which at this
                        // point is either null or a root with no inner activities.
                        var ab = new ActivityBuilder() { Implementation = seq, Name = evt.Name };

                        XLWorkFlowModel.SetProperties(ab);
                        WorkflowDesigner wd = new WorkflowDesigner();
                        // Loading into a WorkflowDesigner, flushing and deserializing its XAML
                        // text produces a new activity tree. The Switch is therefore searched
                        // again in the reloaded builder, and the RefreshData objects created above
                        // are not the ones that end up in evt.Builder.
                        wd.Load(ab);
                        wd.Flush();
                        ab = ActibityBuilderEx.DeSerialize(wd.Text);
                        evt.Builder = ab;
                        refreshSwitch = ab.Implementation.GetInnerActivities().OfType<Switch<string>>().FirstOrDefault();
                    }
                }
                else
                {
                    // Per-sheet path: the refresh control is looked up by its code-derived ID
                    // among the object folder's direct children only.
                    string refreshControlName = RefreshAction.GetDefaultButtonCode(sh.Code);
                    ControlElement ele = (ControlElement)this.GetElement(this.FLDObject.Childs, refreshControlName);
                    if (ele == null && addNoExist)
                    {
                        ele = new ControlElement(refreshControlName, RefreshAction.GetDefaultButtonName(sh.Name));
                        ele.ControlType = iMETA.enControlType.RefreshButton;
                        this.FLDObject.Childs.Add(ele);
                    }

                    if (ele != null)
                    {
                        evt = ele.GetEvent(typeof(LButtonClickEvent));
                        // A new click workflow is a Sequence, which the block below relies on when
                        // it casts the root to Sequence to append a RefreshData.
                        if (evt.Builder == null && addNoExist)
                        {
                            var sequenceExample = new Sequence() { DisplayName = LanguageManager.lblRefreshSet };
                            evt.Builder = new ActivityBuilder() { Implementation = sequenceExample };
                            WorkFlow.Model.XLWorkFlowModel.SetProperties(evt.Builder);

                        }
                        // If the event still has no workflow because addNoExist is false, this
                        // dereference throws; the exception is logged and null is returned.
                        datas = evt.Builder.Implementation.GetInnerActivities().OfType<RefreshData>();
                    }
                }

                if (datas != null)
                {
                    // datas is filled only on the per-sheet path here. With no RefreshData and
                    // addNoExist set, a new one is appended to the root Sequence; otherwise the
                    // first one is returned. An empty result with addNoExist false makes ElementAt
                    // throw, which is logged and gives null.
                    if (datas.Count() == 0 && addNoExist)
                    {
                        retVal = new RefreshData();
                        var seq = (Sequence)evt.Builder.Implementation;
                        seq.Activities.Add(retVal);
                    }
                    else
                    {
                        retVal = datas.ElementAt(0);
                    }
                }

                // Switch cases are keyed by sheet name, and a missing key gets a new RefreshData
                // case only with addNoExist. For example, cases {Sheet1} with sh named Sheet2 and
                // addNoExist true add a Sheet2 case, whose RefreshData is returned.
                if (refreshSwitch != null)
                {
                    //기본 Switch에 대한 키값이 없을 경우 생성하도록 한다.
                    if (!refreshSwitch.Cases.ContainsKey(sh.Name))
                    {
                        if (addNoExist)
                        {
                            retVal = new RefreshData();
                            refreshSwitch.Cases.Add(sh.Name, retVal);
                        }
                    }
                    else
                    {
                        //이상하지만... SpreadSheetSearchData 등 사용 방식에 따라 내부에 여러가지 것들이 생성 되기 때문이다.
                        var act = refreshSwitch.Cases[sh.Name];
                        // A key that is present with a null activity is filled with a new
                        // RefreshData only when addNoExist is set; otherwise null is returned.
                        if (act == null)
                        {
                            if (addNoExist) //숨김으로 됬다면 재사용 생성
                            {
                                retVal = new RefreshData();
                                refreshSwitch.Cases[sh.Name] = retVal;
                            }
                        }
                        else if (act.GetType() == typeof(RefreshData))
                            retVal = (RefreshData)act;
                        else
                        {
                            // When a case's activity is a composite rather than a RefreshData
                            // itself, the first RefreshData nested inside it is returned. A
                            // composite with none makes ElementAt throw, which is logged and gives
                            // null.
                            datas = act.GetInnerActivities().OfType<RefreshData>();
                            retVal = datas.ElementAt(0);
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Action-item counterpart of GetRefreshFlow. It returns, and with addNoExist creates, the
        /// RefreshAction for sheet sh, held either in a RefreshSheetAction on the report button
        /// keyed by sheet name or on the sheet's own refresh control.
        /// </summary>
        public RefreshAction GetRefreshAction(SheetModel sh, bool addNoExist = false)
        {
            RefreshAction retVal = null;
            try
            {
                if (this.ReportRefreshButton != null)
                {
                    // Because a report button exists, GetEventAction's Control matching with a
                    // RefreshButton argument selects only the element whose ID is
                    // ReportRefreshButtonID. This therefore returns that button's left-click
                    // actions whatever the sheet code is.
                    var actval = this.GetEventAction(enActionEvent.LButtonClick, new object[] { enElementType.Control }, new object[] { RefreshAction.GetDefaultButtonCode(sh.Code), enControlType.RefreshButton });
                    RefreshSheetAction rs = null;
                    // If several RefreshSheetActions are present, rs ends as the last one, and
                    // retVal as the last match or addition.
                    foreach (var act in actval)
                    {
                        var found = act as RefreshSheetAction;
                        if (found != null)
                        {
                            rs = found;
                            // When a key is added to an existing RefreshSheetAction, the new
                            // action is returned by this call.
                            if (rs.Items.ContainsKey(sh.Name))
                                retVal = rs.Items[sh.Name];
                            else if (addNoExist)
                            {
                                retVal = new RefreshAction();
                                rs.Items.Add(sh.Name, retVal);
                            }
                        }
                    }
                    // With no RefreshSheetAction at all and addNoExist set, one holding only this
                    // sheet is appended to the report button's first event.
                    if (rs == null && addNoExist)
                    {
                        rs = new RefreshSheetAction();
                        rs.Items = new Dictionary<string, RefreshAction>();
                        RefreshAction ra = new RefreshAction();
                        rs.Items.Add(sh.Name, ra);
                        this.ReportRefreshButton.Events[0].Actions.Add(rs);
                        retVal = ra;
                    }
                }
                else
                {
                    string refreshControlName = RefreshAction.GetDefaultButtonCode(sh.Code);
                    // Same per-sheet control lookup and creation as in GetRefreshFlow.
                    ControlElement ele = (ControlElement)this.GetElement(this.FLDObject.Childs, refreshControlName);
                    if (ele == null && addNoExist)
                    {
                        ele = new ControlElement(refreshControlName, RefreshAction.GetDefaultButtonName(sh.Name));
                        ele.ControlType = iMETA.enControlType.RefreshButton;
                        this.FLDObject.Childs.Add(ele);
                    }

                    if (ele != null)
                    {
                        var evt = ele.GetEvent(typeof(LButtonClickEvent));
                        // Takes the event's RefreshAction by type, and appends an empty one when
                        // none exists and addNoExist is set.
                        retVal = (RefreshAction)evt.GetAction(typeof(RefreshAction));
                        if (retVal == null && addNoExist)
                        {
                            retVal = new RefreshAction();
                            evt.Actions.Add(retVal);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Looks up the RefreshAction by type on the report element's open-document event, where
        /// the constructor places the fixed report-level refresh. Per-sheet refreshes are not
        /// consulted.
        /// </summary>
        public RefreshAction GetRefreshAction()
        {
            RefreshAction retVal = null;
            try
            {
                ActionEvent evt = this.ReportElement.GetEvent(typeof(OpenDocumentCompleteEvent));
                retVal = (RefreshAction)evt.GetAction(typeof(RefreshAction));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Pure lookup, because both branches pass addNoExist as false and nothing is created. It
        /// returns true only when a refresh step exists and its dataset string is non-empty.
        /// </summary>
        public bool IsExistRefreshDataset(SheetModel sh)
        {
            bool retVal = false;
            if (this.UseWorkFlow)
            {
                var rd = GetRefreshFlow(sh);
                if (rd != null)
                {
                    var str = rd.GetDataSetString();
                    if (!string.IsNullOrEmpty(str))
                        retVal = true;
                }
            }
            else
            {
                RefreshAction ra = this.GetRefreshAction(sh);
                if (ra != null)
                {
                    if (!string.IsNullOrEmpty(ra.DataSets))
                        retVal = true;
                }


            }

            return retVal;
        }

        /// <summary>
        /// Reads through GetRefreshAction regardless of UseWorkFlow, so it copies only action-item
        /// refresh settings. A source without a RefreshAction leaves the target unchanged.
        /// Otherwise the target's action is created if needed and its dataset string is replaced,
        /// not merged.
        /// </summary>
        public void CopyRefreshAction(SheetModel src, SheetModel target)
        {
            try
            {
                RefreshAction ra = this.GetRefreshAction(src);
                if (ra != null)
                {
                    RefreshAction nra = GetRefreshAction(target, true);
                    nra.DataSets = ra.DataSets;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Workflow mode renames the dataset in every RefreshData of every workflow in the tree.
        /// Action-item mode renames in the report's open-document refresh first, then in each
        /// sheet's refresh from wb, so wb is required there. A missing report-level RefreshAction
        /// throws before any sheet is handled, and the exception is logged.
        /// </summary>
        public void RenameDataset(string oldName, string newName, BookModel wb = null)
        {
            try
            {
                if (this.UseWorkFlow)
                {
                    var actvalue = GetAllFlow();
                    foreach (var av in actvalue)
                    {
                        IEnumerable<RefreshData> dataSw = null;
                        dataSw = av.Implementation.GetInnerActivities().OfType<RefreshData>();
                        if (dataSw == null)
                            continue;

                        foreach (var definedSw in dataSw)
                            definedSw.RenameDataset(oldName, newName);
                       

                        
                    }

                }

                else
                {
                    RefreshAction ra = this.GetRefreshAction();
                    ra.RenameDataset(oldName, newName);

                    foreach (SheetModel sm in wb.Sheets)
                    {
                        ra = GetRefreshAction(sm);
                        if (ra != null)
                            ra.RenameDataset(oldName, newName);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void SyncRefreshActionDataset(BookModel wb)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Adds a dataset to a sheet's refresh list, creating the refresh entry when absent. wb is
        /// needed whenever the list is not empty.
        /// </summary>
        /// <summary>Makes sure the sheet has its refresh step (the workflow's refresh flow, else the refresh action), with no dataset added.</summary>
        public void AddRefreshActionDataset(BookModel wb, SheetModel sh)
        {
            try
            {
                // Both calls are made for their side effect: with addNoExist true they create any
                // missing button, event, workflow case or action, and the returned object is
                // discarded.
                if (this.UseWorkFlow) GetRefreshFlow(sh, true);
                else GetRefreshAction(sh, true);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Appends ds to the sheet's comma-separated dataset list, creating the refresh step first.
        /// An empty list becomes just ds.Name. Otherwise the current list is resolved through
        /// wb.DataSets, and ds is added only if ds.Code is not among the resolved entries; for
        /// example, list Sales plus a new dataset named Cost gives Sales,Cost.
        /// </summary>
        public void AddRefreshActionDataset(BookModel wb, SheetModel sh, DatasetModel ds)
        {
            try
            {
                if (this.UseWorkFlow)
                {
                    var rd = GetRefreshFlow(sh, true);
                    if (rd != null)
                    {
                        var data = rd.GetDataSetString();
                        if (string.IsNullOrEmpty(data))
                        {
                            rd.SetDataSetString(ds.Name);
                        }
                        else
                        {
                            //문자열 포멧은 code입니다.
                            DatasetCollection dss = wb.DataSets.GetDataSets(data);
                            if (!dss.ContainsKey(ds.Code))
                                rd.SetDataSetString(string.Format("{0},{1}", data, ds.Name));
                        }
                    }
                }
                else
                {
                    // In action-item mode ra is dereferenced directly, so a null result throws
                    // here and the exception is logged.
                    RefreshAction ra = GetRefreshAction(sh, true);
                    if (string.IsNullOrEmpty(ra.DataSets))
                        ra.DataSets = ds.Name;
                    else
                    {
                        //문자열 포멧은 code입니다.
                        DatasetCollection dss = wb.DataSets.GetDataSets(ra.DataSets);
                        if (!dss.ContainsKey(ds.Code))
                            ra.DataSets += string.Format(",{0}", ds.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Flattens the tree depth-first in pre-order, starting from the children of each root, so
        /// the two root folders themselves are not in the result. For example, the constructor's
        /// tree yields the report element and then the report button, followed by any object-folder
        /// children.
        /// </summary>
        public ObservableCollection<ActionElementBase> GetAllElements()
        {
            ObservableCollection<ActionElementBase> retVal = new ObservableCollection<ActionElementBase>();

            try
            {
                foreach (ActionElementBase ae in this.Elements)
                    GetChilds(ae, retVal);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Adds each child before recursing into it. An exception at one level is logged and stops
        /// that level's remaining siblings, while the outer levels carry on.
        /// </summary>
        private void GetChilds(ActionElementBase item, ICollection<ActionElementBase> items)
        {
            try
            {
                foreach (ActionElementBase ae in item.Childs)
                {
                    items.Add(ae);
                    GetChilds(ae, items);
                }


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Searches only the given collection, not its descendants. It returns the first element
        /// whose ID equals code by case-sensitive ordinal comparison, or null when none matches.
        /// </summary>
        public ActionElementBase GetElement(ICollection<ActionElementBase> items, string code)
        {
            ActionElementBase retVal = null;
            try
            {
                foreach (ActionElementBase ae in items)
                {
                    if (ae.ID == code)
                    {
                        retVal = ae;
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// 현재 액셀에 등록된 객체 정보를 토대로 모델에 시트 객체 등의 임시 객체를 삽입하도록 한다.
        /// </summary>
        /// <param name="xlapp"></param>
        public void SyncObject(Microsoft.Office.Interop.Excel.Application xlapp)
        {
            try
            {

                // Sheet and Name elements get the live Excel object whose name exactly equals the
                // element name. The loops do not break, so the last match wins, and unmatched
                // elements keep whatever Object they already had.
                foreach (ActionElementBase ae in GetAllElements())
                {
                    switch (ae.Type)
                    {
                        case enElementType.Sheet:
                            SheetElement se = ae as SheetElement;
                            if (se != null)
                            {
                                // Application.Sheets refers to the active workbook's sheets, so
                                // this binds against whichever workbook is active at the time of
                                // the call.
                                foreach (Microsoft.Office.Interop.Excel.Worksheet ws in xlapp.Sheets)
                                {
                                    if (ws.Name == ae.Name)
                                        se.Object = ws;
                                }
                            }
                            break;
                        case enElementType.Name:
                            NameElement ne = ae as NameElement;
                            if (ne != null)
                            {
                                foreach (Microsoft.Office.Interop.Excel.Name xlNm in xlapp.ActiveWorkbook.Names)
                                {
                                    if (xlNm.Name == ae.Name)
                                        ne.Object = xlNm;
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

        }

        /// <summary>
        /// Resolves each stored address into a live Excel range object, for every
        /// XLActivityBase&lt;string&gt; in every workflow in workflow mode, or for every action
        /// item otherwise. SyncAddressFromRangeObject does the reverse.
        /// </summary>
        public void SyncRangeObjectFromAddress(Microsoft.Office.Interop.Excel.Application xlapp)
        {
            try
            {
                if (this.UseWorkFlow)
                {
                    var xldatas = GetAllFlow();
                    foreach (var xla in xldatas)
                    {
                        if (xla != null)
                        {
                            var acts = xla.Implementation.GetInnerActivities().OfType<XLActivityBase<string>>();
                            foreach (var definedAct in acts)
                            {
                                definedAct.SyncRangeObjectFromAddress(xlapp);
                            }
                        }
                    }
                }
                else
                {
                    var acts = GetAllActions();
                    foreach (var act in acts)
                    {
                        act.SyncRangeObjectFromAddress(xlapp);
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Writes addresses back from the bound range objects, walking the same sets as
        /// SyncRangeObjectFromAddress; the workflow branch delegates to the static overload for
        /// each builder.
        /// </summary>
        public void SyncAddressFromRangeObject()
        {
            try
            {
                if (this.UseWorkFlow)
                {
                    var xldatas = GetAllFlow();
                    foreach (var xla in xldatas)
                    {
                        if (xla != null)
                        {
                            SyncAddressFromRangeObject(xla);
                        }
                    }
                }
                else
                {
                    var acts = GetAllActions();
                    foreach (var act in acts)
                    {
                        act.SyncAddressFromRangeObject();
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Works on a single builder and needs no model instance, so it can sync a workflow that is
        /// not in this tree.
        /// </summary>
        public static void SyncAddressFromRangeObject(ActivityBuilder ab)
        {
            try
            {
                var acts = ab.Implementation.GetInnerActivities().OfType<XLActivityBase<string>>();
                foreach (var act in acts)
                {
                    act.SyncAddressFromRangeObject();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }



        /// <summary>
        /// Gathers the actions of every event on every element that GetAllElements returns, so
        /// events on the root folders themselves are not included.
        /// </summary>
        public List<ActionItem> GetAllActions()
        {
            List<ActionItem> retVal = new List<ActionItem>();
            try
            {
                ICollection<ActionElementBase> aes = GetAllElements();

                foreach (ActionElementBase ae in aes)
                {
                    foreach (ActionEvent evt in ae.Events)
                    {
                        foreach (ActionItem item in evt.Actions)
                        {
                            retVal.Add(item);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Returns the actions of events of type eventType on each element whose type is in
        /// elementTypes and that matches args. elementTypes may hold either the enum or its int
        /// value, because both forms are checked. The meaning of args depends on element type: a
        /// range or sheet COM object in args[0], a shape name string, or for controls a name in
        /// args[0] and a control type or second name in args[1].
        /// </summary>
        public List<ActionItem> GetEventAction(enActionEvent eventType, object[] elementTypes, object[] args)
        {
            List<ActionItem> retVal = new List<ActionItem>();
            try
            {
                var eles = GetAllElements();

                foreach (ActionElementBase ele in eles)
                {
                    bool isFound = false;
                    if (!elementTypes.Contains((int)ele.Type) && !elementTypes.Contains(ele.Type))
                        continue;

                    switch (ele.Type)
                    {
                        // Any book element matches, with no check against args.
                        case enElementType.Book:
                            isFound = true;
                            break;
                        case enElementType.Range:
                        case enElementType.Name:
                            object app = null;
                            object xlRange = null;
                            object result = null;
                            try
                            {
                                // args[0] has to expose Application. The element ID is resolved as
                                // a range address on it, and a non-null Intersect with args[0]
                                // counts as a match. An ID that is not a valid address throws
                                // inside this block and simply gives no match.
                                app = InvokeHelper.GetPropertyValue(args[0], "Application");
                                if (app != null)
                                {
                                    xlRange = InvokeHelper.GetPropertyValue(app, "Range", ele.ID);
                                    result = InvokeHelper.InvokeMethod(app, "Intersect", args[0], xlRange);
                                    if (result != null)
                                        isFound = true;
                                }
                            }
                            catch (Exception)
                            {
                                //xlRange가 null이므로 문제 없음
                            }
                            finally
                            {
                                // Each COM object obtained here is released in finally, whether
                                // the intersection matched, failed or threw.
                                if (app != null)
                                    Marshal.ReleaseComObject(app);
                                if (xlRange != null)
                                    Marshal.ReleaseComObject(xlRange);
                                if (result != null)
                                    Marshal.ReleaseComObject(result);
                            }
                            break;
                        case enElementType.Sheet:
                            // Sheet IDs are compared case-insensitively with the Name property of
                            // args[0].
                            if (string.Compare(ele.ID, ((string)(InvokeHelper.GetPropertyValue(args[0], "Name"))), true) == 0)
                                isFound = true;
                            break;
                        case enElementType.Shape:
                            if (string.Compare(ele.ID, (string)args[0], true) == 0)
                                isFound = true;
                            break;
                        case enElementType.Control:
                            bool modelDefined = false;
                            // For a refresh-button request, an existing report button makes only
                            // the element with ReportRefreshButtonID match, so args[0] is ignored;
                            // without one, the ID is compared with args[0]. For example, args
                            // {code, RefreshButton} with a report button present return the report
                            // button's actions.
                            if (1 < args.Length && args[1] is enControlType && (int)enControlType.RefreshButton == (int)args[1])
                            {
                                if (this.ReportRefreshButton != null)
                                {
                                    modelDefined = true;
                                    if (ele.ID == ReportRefreshButtonID)
                                        isFound = true;
                                }
                                else
                                {
                                    if (string.Compare(ele.ID, args[0].ToString(), true) == 0)
                                        isFound = true;
                                }
                            }
                            else if (!modelDefined)
                            {
                                // For other controls, the ID is compared case-insensitively with
                                // args[0] when it equals the Name, and with args[1] otherwise.
                                if (ele.ID == ele.Name)
                                {
                                    if (string.Compare(ele.ID, args[0].ToString(), true) == 0)
                                        isFound = true;
                                }
                                else
                                {
                                    if (string.Compare(ele.ID, args[1].ToString(), true) == 0)
                                        isFound = true;
                                }

                            }
                            break;
                    }

                    if (!isFound)
                        continue;

                    // Every event of the requested type on a matched element contributes its
                    // actions, in element order and then event order.
                    foreach (ActionEvent evt in ele.Events)
                    {
                        if (evt.EventType == eventType)
                        {
                            retVal.AddRange(evt.Actions);
                        }
                    }


                }


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Collects every non-null workflow on the events of all elements that GetAllElements
        /// returns; the RefreshData, rename and sync methods search these.
        /// </summary>
        public List<ActivityBuilder> GetAllFlow()
        {
            List<ActivityBuilder> retVal = new List<ActivityBuilder>();
            try
            {
                ICollection<ActionElementBase> aes = GetAllElements();
                foreach (ActionElementBase ae in aes)
                {
                    foreach (ActionEvent evt in ae.Events)
                        if (evt.Builder != null)
                            retVal.Add(evt.Builder);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Each key is the element name and event name joined by a space; for example, element
        /// Sheet1 with event Activate gives Sheet1 Activate. Two events that produce the same key
        /// make Add throw, the exception is logged, and the entries gathered so far are returned.
        /// </summary>
        public Dictionary<string,ActivityBuilder> GetAllFlowWithEventDescription()
        {
            Dictionary<string, ActivityBuilder> retVal = new Dictionary<string, ActivityBuilder>();
            try
            {
                ICollection<ActionElementBase> aes = GetAllElements();
                foreach (ActionElementBase ae in aes)
                {
                    foreach (ActionEvent evt in ae.Events)
                        if (evt.Builder != null)
                        {
                            var key = string.Format("{0} {1}",ae.Name ,evt.Name);
                            retVal.Add(key,evt.Builder);
                        }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Workflow counterpart of GetEventAction that returns the non-null builders of matching
        /// events. Matching follows the same rules with two differences. Controls fall through to
        /// the name comparison unless the report button claimed the request, and PivotTable
        /// elements are matched by the pivot table name of the range in args[0].
        /// </summary>
        public List<ActivityBuilder> GetEventFlow(enActionEvent eventType, object[] elementTypes, object[] args)
        {
            List<ActivityBuilder> retVal = new List<ActivityBuilder>();
            try
            {
                // Declared outside the loop, so one variable is shared by the Range, Name and
                // PivotTable cases of every element.
                Microsoft.Office.Interop.Excel.Range xlRange = null;
                var eles = GetAllElements();
                if (eles != null)
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.TRACE, "GetEventFlow elements.Count" + eles.Count);

                foreach (ActionElementBase ele in eles)
                {
                    bool isFound = false;
                    if (!elementTypes.Contains((int)ele.Type) && !elementTypes.Contains(ele.Type))
                        continue;

                    switch (ele.Type)
                    {
                        case enElementType.Book:
                            isFound = true;
                            break;
                        case enElementType.Range:
                        case enElementType.Name:
                            object app = null;
                            object result = null;
                            try
                            {
                                app = InvokeHelper.GetPropertyValue(args[0], "Application");
                                if (app != null)
                                {
                                    xlRange = (Microsoft.Office.Interop.Excel.Range)InvokeHelper.GetPropertyValue(app, "Range", ele.ID);
                                    result = InvokeHelper.InvokeMethod(app, "Intersect", args[0], xlRange);
                                    if (result != null)
                                        isFound = true;
                                }
                            }
                            catch (Exception)
                            {
                                //xlRange가 null이므로 문제 없음
                            }
                            finally
                            {
                                if (app != null)
                                    Marshal.ReleaseComObject(app);
                                if (xlRange != null)
                                    Marshal.ReleaseComObject(xlRange);
                                if (result != null)
                                    Marshal.ReleaseComObject(result);
                            }
                            break;
                        case enElementType.Sheet:
                            if (string.Compare(ele.ID, ((string)(InvokeHelper.GetPropertyValue(args[0], "Name"))), true) == 0)
                                isFound = true;
                            break;
                        case enElementType.Shape:
                            if (string.Compare(ele.ID, (string)args[0], true) == 0)
                                isFound = true;
                            break;
                        case enElementType.Control:
                            bool modelDefined = false;
                            if (1 < args.Length && args[1] is enControlType && (int)enControlType.RefreshButton == (int)args[1])
                            {
                                if (this.ReportRefreshButton != null)
                                {
                                    modelDefined = true;
                                    if (ele.ID == ReportRefreshButtonID)
                                        isFound = true;
                                }
                            }

                            // Runs whenever the report button did not claim the request, including
                            // refresh-button requests when no report button exists. Controls whose
                            // ID equals their Name, or whose ControlType is RefreshButton, are
                            // compared with args[0], and the rest with args[1].
                            if (!modelDefined)
                            {
                                if (ele.ID == ele.Name || ele.ControlType == iMETA.enControlType.RefreshButton)
                                {
                                    if (string.Compare(ele.ID, args[0].ToString(), true) == 0)
                                        isFound = true;
                                }
                                else
                                {
                                    if (string.Compare(ele.ID, args[1].ToString(), true) == 0)
                                        isFound = true;
                                }

                            }
                            break;
                        case enElementType.PivotTable:
                            // args[0] is cast to an Excel Range here, so a PivotTable request
                            // needs a Range as its first argument. The element ID is compared with
                            // the pivot table name exactly.
                            xlRange = (Range)args[0];
                            if (xlRange.PivotTable !=null)
                            {
                                if (xlRange.PivotTable.Name == ele.ID)
                                    isFound = true;
                            }
                            break;
                    }

                    if (!isFound)
                        continue;

                    foreach (ActionEvent evt in ele.Events)
                    {
                        // Events without a workflow are skipped, so a matched element whose event
                        // still uses action items contributes nothing.
                        if (evt.EventType == eventType && evt.Builder != null)
                        {
                            retVal.Add(evt.Builder);
                        }
                    }


                }


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Makes a deep copy by serializing to XML and reading it back, so the copy holds only what
        /// that serialization carries. Any failure is logged and null is returned.
        /// </summary>
        public ActionPlanModel Clone()
        {
            ActionPlanModel retVal = null;

            try
            {
                String xaml = Util.Global.SerializeXML(this);
                retVal = Util.Global.DeSerializeXML<ActionPlanModel>(xaml);
            }

            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Removes the named dataset from every RefreshData in every workflow. It reads only
        /// workflows, so action-item dataset strings are not touched.
        /// </summary>
        public void RemoveDataSet(string dsName)
        {
            try
            {
                var res = GetAllFlow();
                foreach (var ab in res)
                {
                    IEnumerable<RefreshData> datas = null;
                    datas = ab.Implementation.GetInnerActivities().OfType<RefreshData>();
                    if (datas == null)
                        continue;

                    foreach (var data in datas)
                        data.RemoveDataset(dsName);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Moves a sheet's refresh entry from oldName to newName. Workflow mode edits the last
        /// Switch&lt;string&gt; found across all workflows, as GetRefreshActivity picks it, while
        /// action-item mode rewrites the keys of every RefreshSheetAction.
        /// </summary>
        public void SyncRefreshSheetName(BookModel wb, string oldName, string newName)
        {
            try
            {
                //기본 Refresh Button에 대한 RefreshSheetAction의 dictionary Key 변경하도록 한다.
                if (this.UseWorkFlow)
                {
                
                    List<ActivityBuilder> res = GetAllFlow();
                    var swSheet = res != null ? this.GetRefreshActivity(res) : null;
                    var cases = swSheet != null ? swSheet.Cases : null;
                    // The cases are copied into a new dictionary and then written back into the
                    // same Cases instance, because keys cannot be changed while enumerating and
                    // the Switch keeps its own dictionary.
                    Dictionary<string, System.Activities.Activity> newcases = new Dictionary<string, Activity>();
                    if (cases != null)
                    {
                        foreach (var kvp in cases)
                        {
                            // If newName was already added from an earlier key, oldName's activity
                            // overwrites it. If newName comes later, adding it throws before
                            // Clear, so the exception is logged and the cases stay as they were.
                            // For example, {A:x, B:y} renamed from A to C becomes {C:x, B:y}.
                            if(kvp.Key == oldName)
                            {
                                if (!newcases.ContainsKey(newName))
                                    newcases.Add(newName, kvp.Value);
                                else
                                    newcases[newName] = kvp.Value;

                            }
                            else
                                newcases.Add(kvp.Key, kvp.Value);
                        }
                        cases.Clear();
                        foreach (var kvp in newcases)
                            cases.Add(kvp.Key, kvp.Value);

                    }
                }
                else
                {
                    // Each RefreshSheetAction gets a new Items dictionary with oldName's entry
                    // stored under newName. A clash with an existing newName key throws, which
                    // leaves earlier actions renamed and later ones untouched.
                    List<ActionItem> res = GetAllActions();
                    foreach (var re in res)
                    {
                        if (re is RefreshSheetAction)
                        {
                            RefreshSheetAction rs = re as RefreshSheetAction;
                            Dictionary<string, RefreshAction> nwItems = new Dictionary<string, RefreshAction>();
                            foreach (var kvp in rs.Items)
                            {
                                if (kvp.Key == oldName)
                                    nwItems.Add(newName, kvp.Value);
                                else
                                    nwItems.Add(kvp.Key, kvp.Value);
                            }
                            rs.Items = nwItems;
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
    }
}
