/*
 * Turns stored action-plan items into Windows Workflow activities, and draws a node-and-link
 * diagram from a finished activity tree. ActionModelConverter works top-down. The plan-level
 * Convert visits report and object elements, the element-level Convert turns each event's action
 * list into a Sequence inside an ActivityBuilder, and the item-level Convert maps one action to
 * one activity or null. Refresh buttons named with a prefix and an underscore are folded into the
 * plan's refresh switch under the report refresh button's event. FlowDiagramModel walks an
 * activity tree recursively, adding a NodeInfo per activity and a LinkInfo per edge, with branch
 * edges labelled by their case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Activities;
using System.Activities.Statements;
using System.Activities.Presentation.Model;
using System.Runtime.Serialization;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model
{
    public static class ActionModelConverter
    {
        /// <summary>
        /// Converts every element of the plan, then merges prefixed refresh buttons into one
        /// switch-driven workflow. The merged buttons are removed only after the loop over
        /// FLDObject.Childs ends, so that collection is not changed while it is being enumerated.
        /// </summary>
        public static void Convert(ActionPlanModel acmodel)
        {
            foreach (var ele in acmodel.FLDReport.Childs)
            {
                Convert(ele);
            }

            //새로고침 버튼들은 메뉴신청에 따라 새로고침 버튼 Sequence 정보를 하나로 묶어준다.
            List<ActionElementBase> lst = new List<ActionElementBase>();
            // The switch obtained here is filled in place below and then becomes the body of the
            // new Sequence, so the cases added to it are the ones the merged workflow dispatches
            // on.
            Switch<string> swt = acmodel.GetRefreshSwitch();
            ActionEvent evt = null;

            // Only the first event of the report refresh button receives the merged workflow.
            if (acmodel.ReportRefreshButton != null)
                evt = acmodel.ReportRefreshButton.Events[0];
            bool flag = false;
            //그 외 컨트롤 추가
            foreach (var ele in acmodel.FLDObject.Childs)
            {
                if (ele.ControlType == DesignerModule.Model.iMETA.enControlType.RefreshButton)
                {
                    Convert(ele);

                    // IndexOf greater than zero needs an underscore that is not the first
                    // character: "Sheet1_Refresh" gives the key "Sheet1", while "_Refresh" or
                    // "Refresh" are converted but never merged.
                    if (ele.Name.IndexOf("_") > 0)
                    {
                        string key = ele.Name.Split(new char[] { '_' })[0];
                        // With no switch the button is still converted but not flagged, so it
                        // stays a separate control.
                        if(swt != null)
                        {
                            // The case body is the Implementation of the button's first event
                            // builder, which Convert(ele) above sets when that event has actions
                            // and no saved WorkFlowXML. Cases is a dictionary, so a second button
                            // with the same prefix makes Add throw, and this method does not catch
                            // it.
                            swt.Cases.Add(key, ele.Events[0].Builder.Implementation);
                            lst.Add(ele);
                            flag = true;
                        }
                    }
                }
                else
                {
                    Convert(ele);
                }
            }

            // If buttons were merged but there is no report refresh button event, nothing is
            // written and the buttons stay in FLDObject.Childs as separate controls.
            if (flag)
            {
                if (evt != null)
                {
                    Sequence sequence = new Sequence();
                    sequence.DisplayName = evt.Name;

                    sequence.Activities.Add(swt);

                    ActivityBuilder ab = new ActivityBuilder()
                    {
                        Implementation = sequence,
                        Name = evt.Name
                    };
                    XLWorkFlowModel.SetProperties(ab);

                    // Loading into a WorkflowDesigner and flushing writes the builder out as XAML
                    // in Text; the builder stored on the event is the one deserialized back from
                    // that XAML.
                    System.Activities.Presentation.WorkflowDesigner flowDesis = new System.Activities.Presentation.WorkflowDesigner();
                    flowDesis.Load(ab);
                    flowDesis.Flush();
                    ab = ActibityBuilderEx.DeSerialize(flowDesis.Text);

                    evt.Builder = ab;
                    foreach (var ele in lst)
                    {
                        acmodel.FLDObject.Childs.Remove(ele);
                    }
                }
            }
        }

        /// <summary>
        /// For each event that has no saved WorkFlowXML and has at least one action, converts the
        /// actions in order into a Sequence named after the event and stores it as the event's
        /// Builder. An event whose actions all convert to null keeps its previous Builder. Failures
        /// are logged per event, so one bad event does not stop the others.
        /// </summary>
        public static void Convert(ActionElementBase ele)
        {
            foreach(var evt in ele.Events)
            {
                try
                {
                    if (!(string.IsNullOrEmpty(evt.WorkFlowXML)))//WorkFlow가 저장되어있으면 읽지 않는다.
                        continue;

                    if (evt.Actions.Count <= 0)
                        continue;

                    Sequence sequence = new Sequence();
                    sequence.DisplayName = evt.Name;
                    foreach (var act in evt.Actions)
                    {
                        Activity a = Convert(act);
                        // Actions that map to no activity (an unknown type or an empty required
                        // parameter) are dropped instead of adding a null entry.
                        if (a != null)
                            sequence.Activities.Add(Convert(act));
                    }

                    if (sequence.Activities.Count > 0)
                    {
                        ActivityBuilder ab = new ActivityBuilder()
                        {
                            Implementation = sequence,
                            Name = evt.Name
                        };
                        XLWorkFlowModel.SetProperties(ab);

                        System.Activities.Presentation.WorkflowDesigner flowDesis = new System.Activities.Presentation.WorkflowDesigner();
                        flowDesis.Load(ab);
                        flowDesis.Flush();
                        ab = ActibityBuilderEx.DeSerialize(flowDesis.Text);

                        evt.Builder = ab;
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.ERROR, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Maps one action by exact runtime type, so a subclass of a listed action type matches no
        /// branch and yields null. Null is also returned when a required parameter is empty, or
        /// when building the activity throws, after the exception is logged.
        /// </summary>
        public static Activity Convert(ActionItem ai)
        {
            Activity a = null;
            string r= "";

            try
            {
                if (ai.GetType() == typeof(ClearAction))
                {
                    a = new XLClear()
                    {
                        Address = ai.getParamString("Range","")
                    };
                }
                else if (ai.GetType() == typeof(CopyPasteAction))
                {
                    // CopyValue and CopyFormat default to true when the parameter is absent.
                    a = new XLCopyPaste()
                    {
                        From = ai.getParamString("From", ""),
                        To = ai.getParamString("To", ""),
                        CopyValue = ai.getParamBoolean("CopyValue", true),
                        CopyFormat = ai.getParamBoolean("CopyFormat", true)
                    };
                }
                else if (ai.GetType() == typeof(HideRowColAction))
                {
                    // An empty Range yields no activity, unlike ClearAction, which is created even
                    // with an empty address.
                    r = ai.getParamString("Range", "");
                    if (!(string.IsNullOrEmpty(r)))
                    {
                        // HideOption is cast straight to enShowHide; an absent option gives 0.
                        a = new XLHideRowCol()
                        {
                            Address = r,
                            ShowFlag = (enShowHide)ai.getParamInt("HideOption", 0)
                        };
                    }
                }
                else if (ai.GetType() == typeof(HyperLinkAction))
                {
                    // A report code takes priority over a sheet name, and with neither no activity
                    // is made. The report window defaults to 1024 by 768.
                    HyperLinkAction hai = ai as HyperLinkAction;

                    if (!(string.IsNullOrEmpty(hai.ReportCode)))
                    {
                        a = new WorkFlow.Activities.ReportOpen()
                        {
                            OpenMethod = DesignerModule.Model.enOpenMethod.Report,
                            Code = hai.ReportCode,
                            Name = ai.getParamString("ReportName", ""),
                            Width = ai.getParamInt("Width", 1024),
                            Height = ai.getParamInt("Height", 768),
                            IsRefresh = ai.getParamBoolean("IsRefresh", true),
                            ReportArgs = Util.Global.DeepClone<ObservableCollection<Common.KeyValueItem>>(hai.LinkParameters)
                        };
                    }
                    else if (!(string.IsNullOrEmpty(hai.SheetName)))
                    {
                        a = new XLSheetActivate()
                        {
                            SheetName = hai.SheetName,
                            IsRefresh = hai.IsRefresh
                        };
                    }
                }
                else if (ai.GetType() == typeof(MacroCallAction))
                {
                    // The name is embedded as a VB string literal: quotes are doubled and the text
                    // is wrapped in quotes, so ab"c becomes the expression "ab""c".
                    r = ai.getParamString("MacroName", "");
                    if (!(string.IsNullOrEmpty(r)))
                    {
                        a = new WorkFlow.Activities.CallMacro()
                        {
                            MacroName = new InArgument<object>
                            {
                                Expression = new Microsoft.VisualBasic.Activities.VisualBasicValue<object>("\"" + r.Replace("\"", "\"\"") + "\"")
                            }
                        };
                    }
                }
                else if (ai.GetType() == typeof(RefreshAction))
                {
                    // Same literal quoting as the macro name, so the data set list reaches the
                    // activity as one VB string.
                    r = ai.getParamString("DataSets", "");
                    if (!(string.IsNullOrEmpty(r)))
                    {
                        a = new WorkFlow.Activities.RefreshData()
                        {
                            DataSets = new InArgument<object>
                            {
                                Expression = new Microsoft.VisualBasic.Activities.VisualBasicValue<object>("\"" + r.Replace("\"", "\"\"") + "\"")
                            }
                        };
                    }
                }
                else if (ai.GetType() == typeof(RefreshSheetAction))
                {
                    // The action becomes a Switch on the active sheet's name. Each item key is a
                    // case mapped to its converted activity, and any unmatched sheet falls to the
                    // default message box showing Strings.msgNoDataset.
                    WorkFlow.Activities.MessageBox mb = new WorkFlow.Activities.MessageBox()
                    {
                        Button = System.Windows.MessageBoxButton.OK
                        , Message = new InArgument<object>
                        {
                            Expression = new Microsoft.VisualBasic.Activities.VisualBasicValue<object>("Strings.msgNoDataset")
                        }
                    };
                    Switch<string> swt = new Switch<string>()
                    {
                        Expression = new Microsoft.VisualBasic.Activities.VisualBasicValue<string>("ActiveSheet.Name"),//Sheet이름에 따른 Active     
                        Default = mb,
                        DisplayName = LanguageManager.lblRefreshSet
                    };

                    RefreshSheetAction ra = (RefreshSheetAction)ai;
                    foreach (var node in ra.Items)
                    {
                        swt.Cases.Add(node.Key, Convert(node.Value));
                    }

                    a = swt;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return a;
        }
    }

        #region Diagram
    /// <summary>
    /// Serializable diagram model tagged with the go.GraphLinksModel class name; the Activity
    /// constructor fills nodeDataArray and linkDataArray from one activity tree.
    /// </summary>
    [DataContract]
    public class FlowDiagramModel
    {
        #region Property
        
        [DataMember]
        public string Class { get; set; }
        [DataMember]
        public string linkFromPortIdProperty { get; set; }
        [DataMember]
        public string linkToPortIdProperty { get; set; }
        [DataMember]
        public bool copiesArrays { get; set; }
        [DataMember]
        public bool copiesArrayObjects { get; set; }

        [DataMember]
        public List<NodeInfo> nodeDataArray { get; set; }
        [DataMember]
        public List<LinkInfo> linkDataArray { get; set; }

        #endregion
        public FlowDiagramModel()
        {
            Class = "go.GraphLinksModel";
            copiesArrays = true;
            copiesArrayObjects = true;
            linkDataArray = new List<LinkInfo>();
            nodeDataArray = new List<NodeInfo>();
        }

        public FlowDiagramModel(Activity act):this()
        {
            GetFlowDiagramData(act,this,null);
        }

        /// <summary>
        /// Both decision kinds, XLIf and a string Switch, share the category "XLIf"; MessageBox
        /// gets its own category and everything else gets an empty one.
        /// </summary>
        private static string GetCategory(Activity act)
        {
            string result = "";
            if (act is XLIf || act is Switch<string>)
                result = "XLIf";
            else if (act is WorkFlow.Activities.MessageBox)
                result = "MessageBox";

            return result;
        }

        /// <summary>
        /// Adds nodes and links for act to fd and returns the nodes the next activity must link
        /// from. A given parent is the first of these ends, so the first node below it links from
        /// parent and takes parent's current LinkText as label. A root Sequence gets a START node;
        /// a non-Sequence act with no parent gets no incoming link.
        /// </summary>
        public static List<NodeInfo> GetFlowDiagramData(Activity act, FlowDiagramModel fd, NodeInfo parent = null)
        {
            List<NodeInfo> prevs = new List<NodeInfo>();
            List<NodeInfo> sublists = new List<NodeInfo>();
            try
            {
                if (parent != null)
                    prevs.Add(parent);
                if (act is Sequence)
                {
                    Sequence sequence = (Sequence)act;

                    if (parent == null)
                    {
                        parent = new NodeInfo()
                        {
                            key = sequence.GetHashCode().ToString(),
                            text = sequence.DisplayName,
                            category = "START"
                        };
                        fd.nodeDataArray.Add(parent);
                        prevs.Add(parent);
                    }

                    foreach (var a in sequence.Activities)
                    {
                        // The list is reused for every child; clearing it keeps the branch ends of
                        // an earlier child from being linked again.
                        sublists.Clear();
                        if (a is Sequence)
                        {
                            // A Sequence nested directly in another is drawn as a separate graph
                            // with its own START node and no link from the enclosing flow; prevs
                            // is left unchanged, so the next sibling links from the node before
                            // it.
                            GetFlowDiagramData(a, fd);
                        }
                        else
                        {
                            NodeInfo nd = AddNode(a, fd, sublists);
                            AddLink(ref prevs, nd, fd);

                            // After a branching node, the ends of all its branches become the link
                            // sources for the next sibling. Example: if X then A else B, followed
                            // by C, gives X to A labelled Y, X to B labelled N, and links from
                            // both A and B to C.
                            if (sublists.Count > 0)
                                prevs.AddRange(sublists);
                            else
                                prevs.Add(nd);
                        }
                    }
                }
                else
                {
                    NodeInfo nd = AddNode(act, fd, sublists);
                    AddLink(ref prevs, nd, fd);

                    if (sublists.Count > 0)
                        prevs.AddRange(sublists);
                    else
                        prevs.Add(nd);
                }
            }
            catch (Exception ex)
            {
                // Nodes and links added before the failure stay in fd, and the ends gathered so
                // far are returned. A null branch body fails on GetHashCode in AddNode, so that
                // walk returns just the parent and the next node links straight from the branching
                // node.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return prevs;
        }

        /// <summary>
        /// Links every pending end to nd, labelling each link with that end's LinkText, then
        /// empties the list for the caller to refill.
        /// </summary>
        private static void AddLink( ref List<NodeInfo> prevs,NodeInfo nd,FlowDiagramModel fd)
        {
            if (prevs != null)
            {
                foreach (var n in prevs)
                {
                    LinkInfo link = new LinkInfo()
                    {
                        from = n.key,
                        to = nd.key,
                        text = n.LinkText
                    };
                    fd.linkDataArray.Add(link);
                }
                prevs.Clear();
            }
        }

        /// <summary>
        /// Creates and registers the node for act, keyed by the activity's hash code string. For
        /// branching activities it then walks each branch with this node as parent and collects the
        /// branch ends into sublists.
        /// </summary>
        private static NodeInfo AddNode(Activity act , FlowDiagramModel fd,List<NodeInfo> sublists)
        {
            NodeInfo nd = new NodeInfo()
            {
                key = act.GetHashCode().ToString(),
                text = act.DisplayName,
                category = GetCategory(act)
            };
            try
            {
                // Activities exposing a DiagramText member use it as the label; for others the
                // dynamic lookup throws and DisplayName stays.
                nd.text = ((dynamic)act).DiagramText;
            }
            catch
            { }

            fd.nodeDataArray.Add(nd);

            if (act is XLIf)
            {
                XLIf ai = act as XLIf;
                nd.detail = string.Format("{0}",ai.CheckExpression(true));
                // LinkText is set just before each branch walk because the first link of that
                // branch reads it from the parent at that moment. It is left as "N", or "else" for
                // a switch, which labels any later link drawn from this node.
                nd.LinkText = "Y";
                sublists.AddRange(GetFlowDiagramData(ai.TrueBody, fd, nd));
                nd.LinkText = "N";
                sublists.AddRange(GetFlowDiagramData(ai.ElseBody, fd, nd));
            }
            else if (act is Switch<string>)
            {
                Switch<string> ai = act as Switch<string>;
                dynamic o = ai.Expression;
                // Reads the expression text through dynamic, which expects the switch argument's
                // expression to carry ExpressionText, as the VisualBasicValue built by
                // ActionModelConverter does. Any other shape throws to the caller's catch after
                // the node is already in fd.
                nd.detail = o.Expression.ExpressionText;
                foreach (var c in ai.Cases)
                {
                    nd.LinkText = c.Key;
                    sublists.AddRange( GetFlowDiagramData(c.Value, fd, nd));
                }

                nd.LinkText = "else";
                sublists.AddRange( GetFlowDiagramData(ai.Default, fd, nd));
            }

            return nd;
        }
    }

    [DataContract]
    public class NodeInfo
    {
        [DataMember]
        public string key { get; set; }
        [DataMember]
        public string category { get; set; }
        [DataMember]
        public string type { get; set; }
        [DataMember]
        public string icon { get; set; }
        [DataMember]
        public string detail { get; set; }
        public string LinkText { get; set; }
        /// <summary>
        /// Packs X and Y as "X Y": X=120 and Y=40 give "120 40", and setting "120 40" splits on the
        /// space back into those ints; a value without two integer parts throws. loc, LinkText, X
        /// and Y have no DataMember, so the data-contract serializer leaves them out.
        /// </summary>
        public string loc 
        {
            get 
            {
                return string.Format("{0} {1}",X,Y);
            }
            set
            {
                var ary = value.Split(new char[] { ' ' });
                X = Convert.ToInt32(ary[0]);
                Y = Convert.ToInt32(ary[1]);
            }
        }

        [DataMember]
        public string text { get; set; }

        public int X;
        public int Y;
        public NodeInfo() { }
    }

    public class LinkInfo
    {
        public string from { get; set; }
        public string to { get; set; }
        public string category { get; set; }
        public string text { get; set; }

        public LinkInfo()
        {
            // Category starts as an empty string rather than null.
            category = "";
        }
    }

    #endregion
}
