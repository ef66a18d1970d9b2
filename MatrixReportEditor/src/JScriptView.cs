/*
 * A JavaScript editing view built on the editor base. It wires keyboard, mouse and IntelliPrompt
 * events to the SyntaxEditor, and passes the prompt events on to the document's language when that
 * language implements IIntelliPrompt. A Ctrl+left-click on a token searches the text for a
 * function or var declaration of that identifier and moves the caret there. The clicked token is
 * pushed onto a stack, and a mouse back-button click pops it to return to where the jump started.
 * Event handler stubs are appended from an event list selection or from AddContorlEvent, and each
 * is skipped when its name already appears in the text. ReadElement runs a JScriptChecker over the
 * text and marks and reports the error line it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MatrixReportEditor.Common;
using ActiproSoftware.SyntaxEditor;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace MatrixReportEditor
{
    /// <summary>
    /// Script editor view: it adds go-to-declaration navigation, handler-stub generation, shortcut
    /// keys and script checking to the editor supplied by EditorBase.
    /// </summary>
    public class JScriptView : EditorBase
    {
        /// <summary>
        /// Created on the first ReadElement call, so its OnScriptTestEnd handler is attached only
        /// once for the life of the view.
        /// </summary>
        JScriptChecker mScriptChecker = null;

        /// <summary>
        /// Tokens the user Ctrl+clicked to jump from, most recent on top; Editor_ViewMouseDown
        /// pushes one per successful jump, and a back-button click pops one and reselects it.
        /// </summary>
        Stack<IToken> selectStacks = new Stack<IToken>();

        /// <summary>
        /// Subscribes every editor event this view handles and turns on inclusive bracket
        /// highlighting, so the view is fully wired as soon as it is constructed.
        /// </summary>
        public JScriptView()
        {
            Editor.AllowDrag = true;
            Editor.AllowDrop = true;
            Editor.KeyDown+=new KeyEventHandler(Editor_KeyDown);
            Editor.KeyUp += new KeyEventHandler(Editor_KeyUp);
            Editor.IntelliPromptMemberListClosed += new CancelEventHandler(Editor_IntelliPromptMemberListClosed);
            Editor.TriggerActivated += new TriggerEventHandler(Editor_TriggerActivated);
            Editor.KeyTyping+=new KeyTypingEventHandler(Editor_KeyTyping);
            Editor.BracketHighlightingVisible = true;
            Editor.BracketHighlightingInclusive = true;
            this.Editor.ViewMouseHover += new EditorViewMouseEventHandler(Editor_ViewMouseHover);
            this.Editor.ViewMouseDown += new EditorViewMouseEventHandler(Editor_ViewMouseDown);

            // The mouse back button (XButton1) acts as "go back": it reselects the token of the
            // last successful Ctrl+click jump, and does nothing when the stack is empty.
            this.Editor.MouseClick += (s, e) => {
                if (e.Button == MouseButtons.XButton1)
                {
                    if (this.selectStacks.Count > 0)
                    {
                        IToken token = this.selectStacks.Pop();
                        TextRange tr = new TextRange(token.StartOffset, token.EndOffset);
                        Editor.SelectedView.Selection.SelectRange(tr);
                    }
                }
            };

            // Turns on the base class menu item whose click calls OnDefinedControlsVariableClick
            // below.
            this.UseDefinedControlsVariableMenu = true;
        }

        /// <summary>
        /// Prepends a declaration block for every control in the API document. With controls "grid"
        /// and "btnOk", it produces "var btnOk = null;" and "var grid = null;" lines, followed by
        /// an initControlVariables function that assigns each name from Matrix.getObject("name").
        /// Any exception is swallowed, so the text stays unchanged on failure.
        /// </summary>
        protected override void OnDefinedControlsVariableClick()
        {
            base.OnDefinedControlsVariableClick();
            try
            {
                string forMatString = "var {0} = null; \r\n";
                string setMatString = "\t{0} = Matrix.getObject(\"{0}\"); \r\n";
                StringBuilder sb = new StringBuilder();
                StringBuilder result = new StringBuilder();

                // Sorts the model's own ControlList in place by Name, so the order of the shared
                // list stays changed after this call.
                this.APIDocument.DocumentModel.ControlList.Sort((A, B) => { return A.Name.CompareTo(B.Name); });

                foreach (ControlElement ce in this.APIDocument.DocumentModel.ControlList)
                {
                    result.AppendFormat(forMatString, ce.Name);
                    sb.AppendFormat(setMatString, ce.Name);
                }
                result.AppendLine();
                result.AppendLine("var initControlVariables = function(){");
                result.AppendLine(sb.ToString());
                result.AppendLine("};");
                // The block goes before the existing text, so it is added again each time this
                // runs.
                Editor.Document.Text = result.ToString() + Editor.Document.Text;
                Editor.SelectedView.Selection.SelectToDocumentStart();
            }
            catch (Exception)
            {
              
            }
        }

        /// <summary>
        /// Reports whether findText appears as a whole identifier in fullText, where identifiers
        /// are runs of letters, digits and underscores. A run is compared each time a separator
        /// ends it, and once more at the end of the string. For example, "var btn_1 = x;" contains
        /// "btn_1", but "mybtn.show()" does not contain "btn".
        /// </summary>
        public static bool HasVariable(string fullText, string findText)
        {
            char[] chars = fullText.ToCharArray();

            string noSpaceString = "";

            for (int i = 0; i < chars.Length; i++)
            {
                if (char.IsLetterOrDigit(chars[i]) || chars[i]=='_')
                {
                    noSpaceString += chars[i];
                }
                else
                {
                    if (findText == noSpaceString )
                    {
                        return true;
                    }
                    noSpaceString= "";
                }
            }
            // Covers an identifier that runs to the very end of the string, with no separator
            // after it.
            return findText == noSpaceString;
        }

        /// <summary>
        /// Ctrl+left-click "go to declaration". It runs four passes in order and stops at the first
        /// hit: function lines above the token (nearest first), function lines below, var
        /// declarations above, then var declarations below. A hit pushes the token, puts the caret
        /// at the start of the matching line and cancels the click. If nothing matches, it asks the
        /// language for method help at the token end. All errors are swallowed.
        /// </summary>
        void Editor_ViewMouseDown(object sender, ActiproSoftware.SyntaxEditor.EditorViewMouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Left) return;
                if (Control.ModifierKeys == Keys.Control)
                {
                    if (e.HitTestResult.Token != null)
                    {
                        string findString = Editor.Document.GetTokenText(e.HitTestResult.Token);

                        // Clicks on the Matrix host object are ignored, so no search runs for it.
                        if ("Matrix".Equals(findString)) return;


                        // The text is split at the token's start. The last piece of topStrs is the
                        // part of the token's own line before the token, and downStrs[0] is the
                        // rest of that same line.
                        string topMdText = this.DocumentText.Substring(0, e.HitTestResult.Token.StartOffset);
                        string downMdText = this.DocumentText.Substring(e.HitTestResult.Token.StartOffset);

                        String[] topStrs = topMdText.Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None);
                        int lastTopLineNo = topStrs.Length-1;

                        // find first
                        for (int i = topStrs.Length-1; i >= 0; i--)
                        {
                            // A "function" line is any line holding the whole identifier plus the
                            // word function and both parentheses anywhere on it, such as "var foo
                            // = function(a)" or "function foo(x)".
                            if (HasVariable(topStrs[i], findString) && topStrs[i].IndexOf("function")>=0 && topStrs[i].IndexOf("(")>=0 && topStrs[i].IndexOf(")") >= 0)
                            {
                                this.selectStacks.Push(e.HitTestResult.Token);

                                TextRange tr = new TextRange(Editor.Document.Lines[i].StartOffset, Editor.Document.Lines[i].StartOffset);
                                Editor.SelectedView.Selection.SelectRange(tr);

                                e.Cancel = true;
                                return;
                            }
                        }
                        //find second
                        String[] downStrs = downMdText.Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None);
                        for (int i = 0; i < downStrs.Length; i++)
                        {
                            if (HasVariable(downStrs[i],findString) && downStrs[i].IndexOf("function") >= 0 && downStrs[i].IndexOf("(") >= 0 && downStrs[i].IndexOf(")") >= 0)
                            {
                                this.selectStacks.Push(e.HitTestResult.Token);

                                TextRange tr = new TextRange(Editor.Document.Lines[i + lastTopLineNo].StartOffset, Editor.Document.Lines[i + lastTopLineNo].StartOffset);
                                Editor.SelectedView.Selection.SelectRange(tr);

                                e.Cancel = true;
                                return;
                            }
                        }
                        //find third
                         topStrs = topMdText.Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None);
                         for (int i = topStrs.Length - 1; i >= 0; i--)
                        {
                            // A var line must contain "var" with the identifier somewhere after
                            // the first "var"; the check below then requires only whitespace
                            // between them.
                            if (HasVariable(topStrs[i] , findString) && topStrs[i].IndexOf("var") >= 0  && topStrs[i].IndexOf(findString) > topStrs[i].IndexOf("var"))
                            {
                                // Takes the text between the first "var" and the first occurrence
                                // of the name. For "var  btnOk = null;" this is "  ", which trims
                                // to empty and counts as a match; for "var x = btnOk;" it is " x =
                                // ", so the line is skipped.
                                string argsString = topStrs[i].Substring(topStrs[i].IndexOf("var") + 3, topStrs[i].IndexOf(findString) - topStrs[i].IndexOf("var") - 3);
                                if (string.IsNullOrEmpty(argsString.Trim()))
                                {
                                    this.selectStacks.Push(e.HitTestResult.Token);

                                    TextRange tr = new TextRange(Editor.Document.Lines[i].StartOffset, Editor.Document.Lines[i].StartOffset);
                                    Editor.SelectedView.Selection.SelectRange(tr);

                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                        //find 4
                        downStrs = downMdText.Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None);
                        for (int i = 0; i < downStrs.Length; i++)
                        {
                            if (HasVariable(downStrs[i],findString) && downStrs[i].IndexOf("var") >= 0 && downStrs[i].IndexOf(findString) > downStrs[i].IndexOf("var"))
                            {
                                string argsString = downStrs[i].Substring(downStrs[i].IndexOf("var") + 3, downStrs[i].IndexOf(findString) - downStrs[i].IndexOf("var") - 3);
                                if (string.IsNullOrEmpty(argsString.Trim()))
                                {
                                    this.selectStacks.Push(e.HitTestResult.Token);

                                    TextRange tr = new TextRange(Editor.Document.Lines[i + lastTopLineNo].StartOffset, Editor.Document.Lines[i + lastTopLineNo].StartOffset);
                                    Editor.SelectedView.Selection.SelectRange(tr);

                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                       

                        try
                        {
                            // Fallback when no declaration is found: shows the language's method
                            // help for the clicked token, and ignores any failure.
                            if (Editor.Document.Language is IIntelliPrompt)
                            {
                                ((IIntelliPrompt)Editor.Document.Language).ShowMethodHelp(this.Editor, e.HitTestResult.Token.EndOffset);
                            }

                        }
                        catch (Exception ex)
                        {

                        }

                    }
                }
            }
            catch (Exception ex)
            { }

        }

        void Editor_ViewMouseHover(object sender, ActiproSoftware.SyntaxEditor.EditorViewMouseEventArgs e)
        {
           
        }

        

        void mScriptChecker_OnScriptTestEnd(object sender, ScriptDebugArgs e)
        {
            if (!e.IsSuccess)
            {
                if (e.LineNumber < 0) 
                    return;
                Editor.SelectedView.GoToLine(e.LineNumber - 1);
                var range = Editor.Document.Lines[e.LineNumber - 1].TextRange;
                AddSpanIndicator("Syntax error", 900, new WaveLineSpanIndicator(Color.Red), range);

                string outMassage = "An error exists in the script.\n\nerror:" + e.Message + "\nline no:" + e.LineNumber ;

                MessageBoxEx.Show(this,outMassage, "script error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Re-checks the script. Old error indicators are cleared first so that only the newest
        /// result is marked, and the outcome arrives through mScriptChecker_OnScriptTestEnd.
        /// </summary>
        public override void ReadElement()
        {
            try
            {
                ClearSpanIndicator();

                if (mScriptChecker == null)
                {
                    mScriptChecker = new JScriptChecker();
                    mScriptChecker.OnScriptTestEnd += new EventHandler<ScriptDebugArgs>(mScriptChecker_OnScriptTestEnd);
                }

                mScriptChecker.CheckScript(Editor.Document.Text);
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so a failed check leaves the view usable.
                LogManager.WriteLog("JScriptView.ReadElement()", ex);                
            }
        }

        /// <summary>
        /// Binds the view to an API document and loads text into it. EventListView must be assigned
        /// before this call, because it is dereferenced here.
        /// </summary>
        public override void setAPIDocument(APIDocument api, string text)
        {
            base.setAPIDocument(api, text);
            Editor.Document.Text = text;

            // The selection handler is removed before it is added, so calling this repeatedly
            // leaves one subscription on the event list.
            this.EventListView.OnEventSelected -= new EventHandler<EventNodeClickArgs>(EventListView_OnEventSelected);
            this.EventListView.Document = api;
            this.EventListView.OnEventSelected += new EventHandler<EventNodeClickArgs>(EventListView_OnEventSelected);


            // Reload notifications from the API document are passed on through
            // NotifyOnReloadDocument.
            api.OnReloadDocument += new EventHandler<EventArgs>(api_OnReloadDocument);
        }

        private string ControlEventName { get; set; }
        private string ControlEventOriginalName { get; set; }

        /// <summary>
        /// Appends a handler stub named name for the event origialName. It returns false, doing
        /// nothing, when name is empty or there is no document. If any line already contains name,
        /// it moves to that area, clears the stored names and returns false. Otherwise it appends
        /// the stub and returns true.
        /// </summary>
        public bool AddContorlEvent(string name ,string origialName)
        {
            this.ControlEventName = name;
            this.ControlEventOriginalName = origialName;

            if (string.IsNullOrEmpty(name)) return false;

            if (Editor.Document == null) return false;

            for (int i = 0; i < Editor.Document.Lines.Count; i++)
            {
                // A plain substring test, so the name "btn" also counts as present on a line
                // containing "btnOk".
                if (Editor.Document.Lines[i].Text.IndexOf(name) >= 0)
                {
                    Editor.SelectedView.GoToLine(i + 2);
                    this.ControlEventName =string.Empty;
                    this.ControlEventOriginalName = string.Empty;
                    return false;
                }
            }


            Event mainEvent = null;
            if (this.APIDocument != null)
            {
                // The event's description and parameters from the API document are used to write
                // the header comment when the event is found.
                mainEvent = this.APIDocument.getMainEvent(origialName);
            }

            if (mainEvent != null)
            {
                StringBuilder sb = new StringBuilder(1000);
                sb.Append("\n/*****************************************");
                sb.AppendFormat("\n* {0}", mainEvent.Description);
                if (mainEvent.Params != null)
                {
                    sb.Append("\n* * arguments :  ");
                    foreach (Param pa in mainEvent.Params)
                    {
                        // One header line per parameter, showing its data type, name, read-only
                        // flag and description, tab-separated.
                        sb.AppendFormat("\n*\t\t {0}\t{1} (Readonly:{2}) : {3} ", pa.DataType, pa.Name, pa.ReadOnly, pa.Description);
                    }
                }
                sb.Append("\n*****************************************/");
                // The stub is "var name = function(sender, args)" with an empty body; the caret is
                // then moved to the last line of the document.
                sb.AppendFormat("\n var {0}  = function(sender, args)", name);
                sb.Append("\n {");
                sb.Append("\n ");
                sb.Append("\n };");
                Editor.Document.AppendText(sb.ToString());
                Editor.SelectedView.GoToLine(Editor.Document.Lines.Count - 1);
            }
            else
            {
                StringBuilder sb = new StringBuilder(1000);
                sb.Append("\n/*****************************************");
                sb.Append("\n* " + origialName);
                sb.Append("\n*****************************************/");
                sb.AppendFormat("\n var {0}  = function(sender, args)", name);
                sb.Append("\n {");
                sb.Append("\n ");
                sb.Append("\n };");
                // Without event metadata, the header holds only the original event name, and the
                // whole document text is reassigned with the stub added at the end.
                Editor.Document.Text += sb.ToString();
                Editor.SelectedView.GoToLine(Editor.Document.Lines.Count - 1);
            }
            return true;
        }

        
        /// <summary>
        /// Relays the API document's reload event through the base class notification.
        /// </summary>
        private void api_OnReloadDocument(object sender, EventArgs e)
        {
            this.NotifyOnReloadDocument();
        }



        public EventListView EventListView { get; set; }
        /// <summary>
        /// When an event is picked in the list, the caret goes to the first line that already
        /// mentions the event name, or else a documented stub for that event is appended. Errors
        /// are swallowed, and the editor regains focus either way.
        /// </summary>
        private void EventListView_OnEventSelected(object sender, EventNodeClickArgs e)
        {
            if (e.Event == null) return;

            try
            {
                int findIndex = -1;
                for (int i = 0; i < Editor.Document.Lines.Count; i++)
                {
                    // Looks for the name with a leading space at a position greater than 0, which
                    // matches the generated " var Name  = function" line, since " Name" sits at
                    // index 4 there.
                    findIndex = Editor.Document.Lines[i].Text.IndexOf(" " + e.Event.Name);
                    if (findIndex > 0)
                    {
                        Editor.SelectedView.GoToLine(i);
                        return;
                    }
                }

                StringBuilder sb = new StringBuilder(1000);
                sb.Append("\n/*****************************************");
                sb.AppendFormat("\n* {0}", e.Event.Description);
                if (e.Event.Params != null)
                {
                    sb.Append("\n* * arguments :  ");
                    foreach (Param pa in e.Event.Params)
                    {
                        sb.AppendFormat("\n*\t\t {0}\t{1} (Readonly:{2}) : {3} ", pa.DataType, pa.Name, pa.ReadOnly, pa.Description);
                    }
                }
                sb.Append("\n*****************************************/");
                sb.AppendFormat("\n var {0}  = function(sender, args)", e.Event.Name);
                sb.Append("\n {");
                sb.Append("\n ");
                sb.Append("\n };");
                Editor.Document.AppendText(sb.ToString());
                Editor.SelectedView.GoToLine(Editor.Document.Lines.Count - 1);
            }
            catch (Exception)
            { }
            finally {
                Editor.Focus();
            }
        }

        /// <summary>
        /// Tick time until which a Control press still counts in KeyUp. It is set 0.3 s ahead by
        /// each Control key-down, so Ctrl+key combinations still trigger when Control is released
        /// just before the letter key.
        /// </summary>
        long mBeforeControlKeyDownTime = 0;

        /// <summary>
        /// On key release, it runs the language's enumeration lookup for the unmodified or Shift
        /// key codes checked here. It then handles Ctrl+A, Ctrl+G and Ctrl+F/H while Control is
        /// held or within the 0.3 s window that Editor_KeyDown sets.
        /// </summary>
        void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if ((e.Modifiers == Keys.None) && ((e.KeyValue == 188) || (e.KeyValue == 187))
                     || (e.Modifiers == Keys.Shift) && (e.KeyValue == 57))
                {
                    try
                    {
                        if (Editor.Document.Language is IIntelliPrompt)
                        {
                            (Editor.Document.Language as IIntelliPrompt).FindEnumerationValues(Editor);
                        }
                    }
                    catch (Exception exception)
                    {
                        LogManager.WriteLog("Editor_KeyTyping", exception);
                    }
                }

                // The tick comparison lets a key released shortly after Control still count as a
                // Control shortcut.
                if (e.Modifiers == Keys.Control || mBeforeControlKeyDownTime > DateTime.Now.Ticks)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.A:
                            Editor.SelectedView.Selection.SelectAll();
                            e.Handled = true;
                            break;
                        case Keys.G:
                            ShowGoToLineWindow();
                            e.Handled = true;
                            break;
                        case Keys.F:
                        case Keys.H:
                            NotifyShowFindAndReplaceWindowEvent();

                            e.Handled = true;
                            break;
                    }
                }

            }
            catch (Exception exception)
            {
                LogManager.WriteLog("Editor_KeyUp error ", exception);
            }

           
        }

        /// <summary>
        /// Records the Control key time for Editor_KeyUp, then handles Ctrl+A (select all),
        /// Ctrl+F/H (find/replace), Ctrl+S (save report) and Ctrl+Space (enumeration lookup). Each
        /// handled shortcut is marked Handled, and any exception is logged.
        /// </summary>
        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Modifiers == Keys.Control || e.KeyCode == Keys.Control)
                {
                    // Stores a deadline 0.3 seconds from now in ticks; Editor_KeyUp compares the
                    // current time against it.
                    this.mBeforeControlKeyDownTime = DateTime.Now.AddSeconds(0.3).Ticks;
                }
                switch (e.KeyCode)
                {
                    case Keys.A:
                        if (e.Modifiers == Keys.Control)
                        {
                            Editor.SelectedView.Selection.SelectAll();
                            e.Handled = true;
                        }
                        break;
                    case Keys.G:
                        break;
                    case Keys.F:
                        if (e.Modifiers == Keys.Control)
                        {
                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;
                    case Keys.H:
                        if (e.Modifiers == Keys.Control)
                        {
                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;
                    case Keys.S:
                        if (e.Modifiers == Keys.Control)
                        {
                            NotifyOnSaveReport();
                            e.Handled = true;
                        }
                        break;
                    case Keys.Decimal:
                        break;
                    case Keys.Space:
                        if (e.Modifiers == Keys.Control)
                        {
                            try
                            {
                                if (Editor.Document.Language is IIntelliPrompt)
                                {
                                    (Editor.Document.Language as IIntelliPrompt).FindEnumerationValues(Editor);
                                }
                            }
                            catch (Exception exception)
                            {
                                LogManager.WriteLog("Editor_KeyTyping", exception);
                            }
                        }
                        break;
                }


            }
            catch (Exception exception)
            {
                LogManager.WriteLog("Editor_KeyDown error ", exception);
            }
        }

        /// <summary>
        /// Passes each typed key to the language's IntelliPrompt handling when the language
        /// supports it, and logs any failure so typing goes on.
        /// </summary>
        void Editor_KeyTyping(object sender, KeyTypingEventArgs e)
        {
          
            try
            {
                if (Editor.Document.Language is IIntelliPrompt)
                {
                    (Editor.Document.Language as IIntelliPrompt).KeyTyping(Editor,e);
                }
              
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_KeyTyping", ex);
            }
        }


        /// <summary>
        /// Sends editor trigger activations to the language's IntelliPrompt implementation, and
        /// logs exceptions instead of letting them escape the event.
        /// </summary>
        void Editor_TriggerActivated(object sender, TriggerEventArgs e)
        {
            try
            {
                if (Editor.Document.Language is IIntelliPrompt)
                {
                    (Editor.Document.Language as IIntelliPrompt).TriggerActivated(Editor,e);
                }
               
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_TriggerActivated",ex);
            }
        }



        /// <summary>
        /// Tells the language when the member list closes, passing along the cancel arguments so
        /// the language can act on them, and logs any failure.
        /// </summary>
        void Editor_IntelliPromptMemberListClosed(object sender, CancelEventArgs e)
        {
            try
            {
                if (Editor.Document.Language is IIntelliPrompt)
                {
                    (Editor.Document.Language as IIntelliPrompt).IntelliPromptMemberListClosed(Editor,e);
                }

            }
            catch (Exception ex){
                LogManager.WriteLog("Editor_IntelliPromptMemberListClosed", ex);
            }
        }

    }
   
   
}
