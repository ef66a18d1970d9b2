/*
 * Shows documentation for the selected API tree node as formatted text in a rich text box.
 * Assigning a tree through APITree wires its OnNodeChanged event to the handler. On each change
 * the handler clears the box, then builds paragraphs based on the runtime type of the node's Tag:
 * class, property, method, enumeration or event. Types and headings are drawn in blue bold and
 * member names in bold, with descriptions on indented lines below them. Any exception raised while
 * building is logged rather than rethrown, so the view stays usable.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using iCanvasDesigner.Component.Tree;
using iCanvasDesigner.Models.API;
using iCANVAS.Common;
using Param = MatrixReportEditor.Param;

#endregion

namespace iCanvasDesigner.Component.Views {
    public partial class APIView {
        /// <summary>
        /// Backing field for APITree. Change it only through the setter, so that the OnNodeChanged
        /// subscription always matches the tree it points at.
        /// </summary>
        private APITreeView mAPITree;

        public APIView() {
            InitializeComponent();
        }

        public APITreeView APITree {
            get { return mAPITree; }
            set {
                // The handler is detached from the previous tree first, so a replaced tree stops
                // updating this view. Assigning the same tree twice also leaves exactly one
                // subscription.
                if (mAPITree != null) {
                    mAPITree.OnNodeChanged -= mAPITree_OnNodeChanged;
                }
                mAPITree = value;
                // Null is accepted and simply leaves the view with no source of node changes.
                if (mAPITree != null) {
                    mAPITree.OnNodeChanged += mAPITree_OnNodeChanged;
                }
            }
        }

        /// <summary>
        /// Rebuilds the box's content from scratch on every node change; nothing from the
        /// previously shown node is kept.
        /// </summary>
        private void mAPITree_OnNodeChanged(object sender, NodeEventArgs e) {
            // Clearing happens before the null check, so deselecting, or picking a node without a
            // Tag, leaves the box empty instead of still showing the last node.
            FRichTextBox.SelectAll();
            FRichTextBox.Selection.Text = "";
            if (e.Node == null || e.Node.Tag == null) return;

            try {
                var doc = FRichTextBox.Document;
                Paragraph p;
                Run run;
                // Five-space indent put in front of description lines; event argument descriptions
                // use it twice.
                var space = "     ";
                // The type tests run in order and only the first match is rendered. A Tag of any
                // other type leaves the box empty with no error.
                if (e.Node.Tag is Class) {
                    var cls = e.Node.Tag as Class;
                    p = new Paragraph();
                    run = new Run();
                    run.Foreground = new SolidColorBrush(Colors.Blue);
                    run.FontWeight = FontWeights.Bold;
                    // A class renders as one paragraph: its name on the first line, then its
                    // indented description.
                    run.Text = cls.Name;
                    p.Inlines.Add(run);
                    p.Inlines.Add(new LineBreak());
                    run = new Run();
                    run.Text = space + cls.Description;
                    p.Inlines.Add(run);
                    doc.Blocks.Add(p);
                }else if (e.Node.Tag is Propertie) {
                    var pro = e.Node.Tag as Propertie;
                    p = new Paragraph();
                    run = new Run();
                    run.Foreground = new SolidColorBrush(Colors.Blue);
                    run.FontWeight = FontWeights.Bold;
                    // The property heading is the data type in blue bold, then a space and the
                    // name in black bold, followed by the indented description on the next line.
                    run.Text = pro.DataType;
                    p.Inlines.Add(run);
                    run = new Run();
                    run.FontWeight=FontWeights.Bold;
                    run.Text = " "+pro.Name;
                    p.Inlines.Add(run);
                    p.Inlines.Add(new LineBreak());
                    run = new Run();
                    run.Text = space+ pro.Description;
                    p.Inlines.Add(run);
                    doc.Blocks.Add(p);
                }else if (e.Node.Tag is Method) {
                    var method = e.Node.Tag as Method;
                    p = new Paragraph();

                    run = new Run();
                    run.Foreground = new SolidColorBrush(Colors.Blue);
                    run.FontWeight = FontWeights.Bold;
                    run.Text = method.DataType;
                    p.Inlines.Add(run);
                    run = new Run();
                    run.FontWeight = FontWeights.Bold;
                    run.Text = " "+method.Name;
                    p.Inlines.Add(run);

                    run = new Run();
                    run.FontWeight = FontWeights.Bold;
                    run.Text = "(";
                    p.Inlines.Add(run);
                    // Param here resolves to MatrixReportEditor.Param through the alias in the
                    // using block.
                    Param param;
                    // Writes the signature's parameter list. A comma follows every parameter
                    // except the last, so two parameters give "int a,string b" with no space after
                    // the comma. With no parameters the signature ends in "();".
                    for (int i = 0; i < method.Params.Count; i++) {
                        param = method.Params[i];
                        run = new Run();
                        run.Foreground=new SolidColorBrush(Colors.Blue);
                        run.Text = param.DataType;
                        p.Inlines.Add(run);
                        run = new Run();
                        run.FontWeight = FontWeights.Bold;
                        run.Text = " " + param.Name;
                        p.Inlines.Add(run);
                        if (i < method.Params.Count-1) {
                            run = new Run();
                            run.Text = ",";
                            p.Inlines.Add(run);
                        }
                    }
                    run = new Run();
                    run.FontWeight = FontWeights.Bold;
                    run.Text = ");";
                    p.Inlines.Add(run);

                    p.Inlines.Add(new LineBreak());
                    run = new Run();
                    run.Text = space+method.Description;
                    p.Inlines.Add(run);
                    // Two breaks leave a blank line between the description and the parameter
                    // section.
                    p.Inlines.Add(new LineBreak());
                    p.Inlines.Add(new LineBreak());

                    // The <Parameters> section is emitted only when the method takes parameters.
                    // It lists each name in bold, followed by " : " and that parameter's
                    // description, one per line.
                    if (method.Params.Count > 0) {
                        run = new Run();
                        run.FontWeight = FontWeights.Bold;
                        run.Text = space + "<Parameters>";
                        p.Inlines.Add(run);
                        p.Inlines.Add(new LineBreak());
                        for (int i = 0; i < method.Params.Count; i++) {
                            param = method.Params[i];
                            run = new Run();
                            run.FontWeight = FontWeights.Bold;
                            run.Text = space + param.Name;
                            p.Inlines.Add(run);
                            run = new Run();
                            run.Text = " : " + param.Description;
                            p.Inlines.Add(run);
                            p.Inlines.Add(new LineBreak());
                        }
                    }
                    

                    doc.Blocks.Add(p);
                }else if (e.Node.Tag is Enumeration) {
                    var pro = e.Node.Tag as Enumeration;
                    p = new Paragraph();

                    run = new Run();
                    run.Foreground = new SolidColorBrush(Colors.Blue);
                    run.FontWeight = FontWeights.Bold;
                    run.Text = pro.Name;
                    p.Inlines.Add(run);
                    
                    p.Inlines.Add(new LineBreak());
                    run = new Run();
                    run.Text = space + pro.Description;
                    p.Inlines.Add(run);
                    p.Inlines.Add(new LineBreak());
                    p.Inlines.Add(new LineBreak());
                    // Each entry gets its own indented line as "Name = value", with the value
                    // taken from entry.getValue().
                    foreach (var entry in pro.Entries) {
                        run = new Run();
                        run.Text = space + String.Format("{0} = {1}", entry.Name, entry.getValue());
                        p.Inlines.Add(run);
                        p.Inlines.Add(new LineBreak());
                    }
                    // The version line is added only when Version is neither null nor empty.
                    if (!String.IsNullOrEmpty(pro.Version)) {
                        run = new Run();
                        run.Text = space + "Support version : " + pro.Version;
                        p.Inlines.Add(run);
                    }
                    doc.Blocks.Add(p);
                }else if (e.Node.Tag is Event) {
                    var ev = e.Node.Tag as Event;
                    p = new Paragraph();
                    run = new Run();
                    run.Foreground = new SolidColorBrush(Colors.Blue);
                    run.FontWeight = FontWeights.Bold;
                    run.Text = ev.Name;
                    p.Inlines.Add(run);
                    run = new Run();
                    run.FontWeight = FontWeights.Bold;
                    // The "(sender, args)" suffix is fixed text and does not depend on the event's
                    // parameters.
                    run.Text = "(sender, args)";
                    p.Inlines.Add(run);
                    p.Inlines.Add(new LineBreak());
                    run = new Run();
                    run.Text = space + ev.Description;
                    p.Inlines.Add(run);
                    p.Inlines.Add(new LineBreak());
                    p.Inlines.Add(new LineBreak());
                    run = new Run();
                    run.FontWeight = FontWeights.Bold;
                    // The <Arguments> heading is written even when the event has no parameters.
                    // Each parameter begins with its own line break, so no break follows the
                    // heading until a parameter exists.
                    run.Text = space + "<Arguments>";
                    p.Inlines.Add(run);
                    for (int i = 0; i < ev.Params.Count; i++) {
                        var param = ev.Params[i];
                        p.Inlines.Add(new LineBreak());
                        run = new Run();
                        // Each argument shows as args[name] followed by its blue type in
                        // parentheses. Its description goes on the next line with a double indent.
                        run.Text = space + "args["+param.Name+"] ";
                        p.Inlines.Add(run);
                        run = new Run();
                        run.Text = " (";
                        p.Inlines.Add(run);
                        run = new Run();
                        run.Foreground = new SolidColorBrush(Colors.Blue);
                        run.FontWeight = FontWeights.Bold;
                        run.Text = param.DataType;
                        p.Inlines.Add(run);
                        run = new Run();
                        run.Text = ")";
                        p.Inlines.Add(run);
                        p.Inlines.Add(new LineBreak());
                        run = new Run();
                        run.Text = space+space + param.Description;
                        p.Inlines.Add(run);
                    }
                    
                    p.Inlines.Add(new LineBreak());
                    p.Inlines.Add(new LineBreak());
                    // The paragraph joins the document before the <Methods> heading is appended to
                    // it. Because the paragraph's Inlines collection stays live inside the
                    // FlowDocument, the heading still appears at that paragraph's end.
                    doc.Blocks.Add(p);
                    if (ev.Methods.Count > 0) {
                        run = new Run();
                        run.FontWeight = FontWeights.Bold;
                        run.Text = space + "<Methods>";
                        p.Inlines.Add(run);
                        // Each event method gets its own paragraph after the event's. The
                        // signature comes first, then the method's parameter names and
                        // descriptions after a line break.
                        foreach (var method in ev.Methods) {
                            p = new Paragraph();
                            run = new Run();
                            run.Foreground = new SolidColorBrush(Colors.Blue);
                            run.FontWeight = FontWeights.Bold;
                            run.Text = method.DataType;
                            p.Inlines.Add(run);
                            run = new Run();
                            run.FontWeight = FontWeights.Bold;
                            run.Text = method.Name;
                            p.Inlines.Add(run);
                            run = new Run();
                            run.FontWeight = FontWeights.Bold;
                            run.Text = "(";
                            p.Inlines.Add(run);
                            Param param;
                            for (int i = 0; i < method.Params.Count; i++) {
                                param = method.Params[i];
                                run = new Run();
                                run.Foreground = new SolidColorBrush(Colors.Blue);
                                run.Text = param.DataType;
                                p.Inlines.Add(run);
                                run = new Run();
                                run.Text = param.Name;
                                p.Inlines.Add(run);
                                if (i < method.Params.Count - 1) {
                                    run = new Run();
                                    run.Text = ",";
                                    p.Inlines.Add(run);
                                }
                            }
                            run = new Run();
                            run.FontWeight = FontWeights.Bold;
                            run.Text = ");";
                            p.Inlines.Add(run);
                            p.Inlines.Add(new LineBreak());
                            for (int i = 0; i < method.Params.Count; i++) {
                                param = method.Params[i];
                                run = new Run();
                                run.Foreground = new SolidColorBrush(Colors.Blue);
                                run.Text = space+space+param.Name;
                                p.Inlines.Add(run);
                                run = new Run();
                                run.Text = param.Description;
                                p.Inlines.Add(run);
                            }
                            
                            // Each method paragraph is added as soon as it is complete, so the
                            // methods appear in the order of ev.Methods.
                            doc.Blocks.Add(p);
                        }
                    }
                }
            }
            catch (Exception ex) {
                // The exception is logged under the handler's name instead of propagating to the
                // tree's event. Any paragraphs added to the document before the failure stay
                // visible.
                LogManager.WriteLog("APIView_OnNodeChanged", ex);
            }
        }
    }
}
