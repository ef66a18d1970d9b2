/*
 * A script editor view for JScript-style server scripts, built on the SyntaxEditor control. The
 * constructor builds a Document, loads a language definition from an embedded XML resource,
 * attaches the document and wires key, mouse and IntelliPrompt events. A Ctrl+left click on an
 * identifier searches the text for a line declaring it, first as a function and then as a var. It
 * moves the caret there and pushes the clicked token on a stack, so a mouse back-button click can
 * return to it. ReadElement runs a syntax check whose result comes back through an event and marks
 * the failing line. KeyDown stores a short deadline that KeyUp reads, so Ctrl shortcuts still fire
 * just after Ctrl is released.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ActiproSoftware.SyntaxEditor;
using System.Windows.Forms;
using System.Collections;
using MatrixReportEditor.Common;

namespace MatrixReportEditor
{
    public class ServerScriptView : EditorBase
    {        
        #region PrivateMembers
        /// <summary>
        /// Created on the first ReadElement call, so its result handler is subscribed only once
        /// however often checks run.
        /// </summary>
        private JScriptChecker mScriptChecker = null;
        /// <summary>
        /// Built in the constructor; setLanguage loads the language into it and then attaches it to
        /// the editor.
        /// </summary>
        private Document mDocument = null;
        /// <summary>
        /// Tokens from which Ctrl+click navigation started, most recent on top; the back mouse
        /// button pops them one at a time.
        /// </summary>
        private Stack<IToken> selectStacks = new Stack<IToken>();
        /// <summary>
        /// Tick count 0.3 seconds after the last key down with Ctrl; until it passes, KeyUp treats
        /// keys as Ctrl shortcuts. It starts at 0, so before any Ctrl press only real Ctrl
        /// modifiers pass.
        /// </summary>
        private long mBeforeControlKeyDownTime = 0;
        #endregion

        #region Constructor

        public ServerScriptView()
        {
            mDocument = new Document();
            Editor.AllowDrag = true;
            Editor.AllowDrop = true;

            mDocument.Filename = "Sample.js";
            mDocument.LineModificationMarkingEnabled = true;
            mDocument.Outlining.Mode = OutliningMode.Automatic;


            Editor.KeyDown += new KeyEventHandler(Editor_KeyDown);
            Editor.KeyUp += new KeyEventHandler(Editor_KeyUp);

            Editor.IntelliPromptMemberListClosed += new System.ComponentModel.CancelEventHandler(Editor_IntelliPromptMemberListClosed);
            Editor.TriggerActivated += new ActiproSoftware.SyntaxEditor.TriggerEventHandler(Editor_TriggerActivated);

            Editor.KeyTyping += new ActiproSoftware.SyntaxEditor.KeyTypingEventHandler(Editor_KeyTyping);

            Editor.BracketHighlightingVisible = true;
            Editor.BracketHighlightingInclusive = true;

            // Runs after the document properties above are set; if language loading throws,
            // setLanguage skips attaching mDocument to the editor.
            setLanguage();
            this.Load += new EventHandler(JScriptView_Load);
            Editor.ViewMouseDown += new EditorViewMouseEventHandler(Editor_ViewMouseDown);
            Editor.MouseClick += new MouseEventHandler(Editor_MouseClick);
            UseInsertIncludeMenu = true;
        }

        /// <summary>
        /// Mouse back button: re-selects the whole token from which the last jump was made. An
        /// empty stack makes the click do nothing.
        /// </summary>
        private void Editor_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.XButton1)
            {
                if (selectStacks.Count > 0)
                {
                    IToken token = selectStacks.Pop();
                    TextRange range = new TextRange(token.StartOffset, token.EndOffset);
                    Editor.SelectedView.Selection.SelectRange( range);
                }
            }
        }

        /// <summary>
        /// Go-to-definition on Ctrl+left click; every exception is swallowed, so a failed lookup
        /// leaves the editor as it was.
        /// </summary>
        private void Editor_ViewMouseDown(object sender, EditorViewMouseEventArgs e)
        {
            try
            {
                if (e.MouseEventArgs.Button != MouseButtons.Left)
                    return;
                // Equality means Ctrl must be the only modifier held; Ctrl+Shift+click does not
                // navigate.
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                {
                    if (e.HitTestResult.Token != null)
                    {
                        string tokenText = Editor.Document.GetTokenText(e.HitTestResult.Token);
                        // Clicking a "Matrix" token ends here without navigating or showing method
                        // help.
                        if("Matrix".Equals(tokenText))
                        {
                            return;
                        }
                        // Split at the token's start, so beforeText ends with the first part of
                        // the token's line, and afterText starts with the token and the rest of
                        // that line.
                        string beforeText = DocumentText.Substring(0, e.HitTestResult.Token.StartOffset);
                        string afterText = DocumentText.Substring(e.HitTestResult.Token.StartOffset);
                        //step 1 ,find the location where the token is defined as a function
                        string[] lines;
                        lines = beforeText.Split(new string[] { "\r\n","\n" }, StringSplitOptions.None);
                        // Index of the token's line in the document. For example, with three line
                        // breaks before the token, lines has 4 entries, giving 3. Line i of
                        // afterText is then document line i + 3, and i = 0 is the token's own line
                        // again.
                        int beforeLineLength = lines.Length-1;
                        int afterLineLength = lines.Length - 1;
                        // Scans backwards from the token's line, so the nearest declaration above
                        // the click wins.
                        for (int i = afterLineLength; i>=0;i--)
                        {
                            // A function match needs the token, the word "function" and both
                            // parentheses on one line.
                            if (JScriptView.HasVariable(lines[i], tokenText) &&
                                lines[i].IndexOf("function") >= 0 &&
                                 lines[i].IndexOf("(") >= 0 &&
                                 lines[i].IndexOf(")") >= 0)
                            {
                                // The origin is pushed before the caret moves, so the back button
                                // can return to it.
                                this.selectStacks.Push(e.HitTestResult.Token);
                                // Zero-length range at the line start places the caret without
                                // selecting. Since beforeText starts at offset 0, its line i is
                                // document line i.
                                TextRange range = new TextRange(Editor.Document.Lines[i].StartOffset, Editor.Document.Lines[i].StartOffset);
                                Editor.SelectedView.Selection.SelectRange(range);
                                // Cancelling stops the editor's own mouse-down handling, which
                                // would otherwise move the caret back to the click point.
                                e.Cancel = true;
                                return;
                            }
                        }
                        
                        // Forward scan through the rest of the document, nearest line first;
                        // reached only if no function line was found above.
                        lines = afterText.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                        for(int i = 0;i<lines.Length;i++)
                        {
                            if (JScriptView.HasVariable(lines[i], tokenText) &&
                                lines[i].IndexOf("function") >= 0 &&
                                 lines[i].IndexOf("(") >= 0 &&
                                 lines[i].IndexOf(")") >= 0)
                            {
                                this.selectStacks.Push(e.HitTestResult.Token);
                                // Offsets the afterText line index back to a document line, as
                                // worked out where beforeLineLength is set.
                                TextRange range = new TextRange(Editor.Document.Lines[i+beforeLineLength].StartOffset, Editor.Document.Lines[i + beforeLineLength].StartOffset);
                                Editor.SelectedView.Selection.SelectRange(range);
                                e.Cancel = true;
                                return;
                            }
                        }


                        //step 2: find the location where the token is defined as a variable
                        lines = beforeText.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                        for (int i = lines.Length-1; i>=0; i--)
			            {
                            // The first "var" on the line must come before the token's first
                            // occurrence.
                            if (JScriptView.HasVariable(lines[i], tokenText) && 
                                lines[i].IndexOf("var") >= 0 && 
                                lines[i].IndexOf(tokenText) > lines[i].IndexOf("var"))
                            {
                                // Text between the end of "var" and the token must be blank. "var
                                // foo = 1" gives Substring(3, 2), which is two spaces and matches.
                                // "var x = foo" gives " x = ", which is rejected, so foo is not
                                // treated as declared there.
                                string refVal = lines[i].Substring(lines[i].IndexOf("var")+3, lines[i].IndexOf(tokenText) - lines[i].IndexOf("var")-3);
                                if (string.IsNullOrEmpty(refVal.Trim()))
                                {
                                    this.selectStacks.Push(e.HitTestResult.Token);
                                    TextRange range = new TextRange(Editor.Document.Lines[i].StartOffset, Editor.Document.Lines[i].StartOffset);
                                    Editor.SelectedView.Selection.SelectRange(range);
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }

                        lines = afterText.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                        for (int i = 0; i < lines.Length; i++)
                        {
                            if (JScriptView.HasVariable(lines[i],tokenText) && 
                                lines[i].IndexOf("var") >= 0 && 
                                lines[i].IndexOf(tokenText) > lines[i].IndexOf("var"))
                            {
                                string refVal = lines[i].Substring(lines[i].IndexOf("var")+3, lines[i].IndexOf(tokenText) - lines[i].IndexOf("var")-3);
                                if (string.IsNullOrEmpty(refVal.Trim()))
                                {
                                    this.selectStacks.Push(e.HitTestResult.Token);
                                    TextRange range = new TextRange(Editor.Document.Lines[i + beforeLineLength].StartOffset, Editor.Document.Lines[i + beforeLineLength].StartOffset);
                                    Editor.SelectedView.Selection.SelectRange(range);
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                        // Fallback when no declaration was found: asks the language for method
                        // help at the token's end, without moving the caret or cancelling the
                        // click.
                        try{
                            if (Editor.Document.Language is IIntelliPrompt)
                            {
                                ((IIntelliPrompt)Editor.Document.Language).ShowMethodHelp(Editor, e.HitTestResult.Token.EndOffset);
                            }
                        }catch(Exception ex){}
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Result handler of the syntax check. The reported line is taken as 1-based and converted
        /// to the editor's 0-based index. The message box shows even when the line is negative and
        /// no line is marked.
        /// </summary>
        void mScriptChecker_OnScriptTestEnd(object sender, ScriptDebugArgs e)
        {
            if (!e.IsSuccess)
            {
                if (e.LineNumber >= 0)
                {
                    Editor.SelectedView.GoToLine(e.LineNumber - 1);
                    TextRange range = Editor.Document.Lines[e.LineNumber - 1].TextRange;
                    // The whole error line gets a red wave underline, which ReadElement clears
                    // before the next check.
                    AddSpanIndicator("Syntax error", 900, new WaveLineSpanIndicator(System.Drawing.Color.Red), range);
                }

                string errMsg = "An error exists in the script." +
                    "\n\nerror:" + e.Message +
                    "\nline no:" + e.LineNumber;
                MessageBoxEx.Show(this,errMsg, "Script error");
            }
        }

        /// <summary>
        /// Puts two include directive lines in front of the whole document text and moves the
        /// selection to the document start; any exception is swallowed.
        /// </summary>
        protected override void OnInsertIncludeClick()
        {
            base.OnInsertIncludeClick();

            try
            {
                string template = "<%@include file=\"@SCRIPT_NAME\"%> // include this report's script\n" +
                "<%@include file=\"/REPORT_CODE/SCRIPT_KEY.jsx\"%> // include other report's script ";
                Editor.Document.Text = template + Editor.Document.Text;
                Editor.SelectedView.Selection.SelectToDocumentStart();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region Public Members


        /// <summary>
        /// Clears earlier error marks and runs a syntax check on the editor text; the outcome is
        /// reported only through mScriptChecker_OnScriptTestEnd.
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
                string text = Editor.Document.Text.Trim();
                // A bare object literal is not a valid statement, so it is checked as an
                // assignment: "{ x: 1 }" becomes "var a = { x: 1 }". The prefix has no line break,
                // so the reported line numbers still match the editor.
                if (text.StartsWith("{") && text.EndsWith("}"))
                {
                    mScriptChecker.CheckScript("var a = " + Editor.Document.Text);
                }
                else
                {
                    mScriptChecker.CheckScript(Editor.Document.Text);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("JScriptView.ReadElement()",ex);
            }
        }
        #endregion

        #region EventHandler

        void JScriptView_Load(object sender, EventArgs e)
        {

        }
        #endregion

        #region PrivateMethods

        /// <summary>
        /// Loads the JScript language definition from a resource string and attaches mDocument to
        /// the editor. If the resource is empty, the document is attached with no language loaded.
        /// Any exception skips all the steps after it.
        /// </summary>
        private void setLanguage()
        {
            try
            {
                string templateText = Resource.ActiproSoftware_JScript;
                if (!string.IsNullOrEmpty(templateText))
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8)) //писать сюда XML
                        {
                            writer.Write(templateText);
                            writer.Flush();
                            // Writing leaves the stream at its end, so it is rewound before the
                            // language loader reads it.
                            stream.Position = 0;
                            mDocument.LoadLanguageFromXml(stream, 0);//создать Language: параметр 1 - содержимое xml;
                        }
                    }
                }
                // Attached only after the language is loaded, so the editor receives a document
                // that already has its language.
                Editor.Document = mDocument;
                Editor.IntelliPrompt.DropShadowEnabled = true;
                Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;
                Editor.LineNumberMarginVisible = true;
                Editor.IntelliPrompt.DropShadowEnabled = true;
                Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;
            }
            catch (Exception ex) { }
        }

        #endregion

        #region SaveFileMethod
        /// <summary>
        /// Returns the document built in the constructor, the same instance the editor shows once
        /// setLanguage succeeds.
        /// </summary>
        public Document GetDocument()
        {
            return mDocument;
        }

        /// <summary>
        /// Saves with CRLF line endings; cancelling the dialog writes nothing.
        /// </summary>
        public override void SaveAsFile()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Server Script (*.jsx)|*.jsx|All (*.*)|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Editor.Document.SaveFile(dlg.FileName, LineTerminator.CarriageReturnNewline);
            }
            dlg = null;
        }

        /// <summary>
        /// After loading, the modified flag is cleared so the freshly opened file does not count as
        /// changed.
        /// </summary>
        public override void LoadFile()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Server Script (*.jsx)|*.jsx|All (*.*)|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Editor.Document.LoadFile(dlg.FileName);
                Editor.Document.Modified = false;
            }
            dlg = null;

        }

        /// <summary>
        /// The base handles the API document first; the given text then replaces the editor's whole
        /// contents.
        /// </summary>
        public override void setAPIDocument(APIDocument api, string text) 
        { 
            base.setAPIDocument(api, text); 
            Editor.Document.Text = text;
        }
        #endregion


        #region Method
        /// <summary>
        /// Handles the Ctrl shortcuts on key release, gated by the deadline that Editor_KeyDown
        /// sets.
        /// </summary>
        void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // 188 and 187 are the Windows key codes for the comma and the equals/plus key;
                // releasing either with no modifier asks the language for enumeration values.
                if ((e.Modifiers == System.Windows.Forms.Keys.None) && ((e.KeyValue == 188) || (e.KeyValue == 187)))
                {
                    try
                    {
                        if (Editor.Document.Language is IIntelliPrompt)
                        {
                            ((IIntelliPrompt)Editor.Document.Language).FindEnumerationValues(Editor);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteLog("Editor_KeyTyping", ex);
                    }
                }
                // Returns unless Ctrl is held or the deadline is still ahead. For example, Ctrl
                // pressed at time T sets the deadline to T+0.3s. If Ctrl is released and A comes
                // up at T+0.2s, modifiers are None, but Select All still runs.
                if (e.Modifiers != System.Windows.Forms.Keys.Control && mBeforeControlKeyDownTime <= DateTime.Now.Ticks)
                {
                    return;
                }
                switch (e.KeyCode)
                {
                    case Keys.A:
                        Editor.SelectedView.Selection.SelectAll();
                        e.Handled = true;
                        break;
                    // Ctrl+G is handled only here; the G case in KeyDown does nothing.
                    case Keys.G:
                        ShowGoToLineWindow();
                        e.Handled = true;
                        break;
                    case Keys.F:
                        NotifyShowFindAndReplaceWindowEvent();
                        e.Handled = true;
                        break;
                    case Keys.H:
                        NotifyShowFindAndReplaceWindowEvent();
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_KeyUp error ",ex);
            }
        }

        /// <summary>
        /// Every key down with Ctrl as the only modifier refreshes the 0.3-second deadline that
        /// Editor_KeyUp checks.
        /// </summary>
        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Modifiers == System.Windows.Forms.Keys.Control || e.KeyCode == Keys.Control)
                {
                    mBeforeControlKeyDownTime = DateTime.Now.AddSeconds(0.3).Ticks;
                }

                switch (e.KeyCode)
                {
                    // Ctrl+A, Ctrl+F and Ctrl+H act here and again in KeyUp when the deadline
                    // allows.
                    case Keys.A:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            Editor.SelectedView.Selection.SelectAll();
                            e.Handled = true;
                        }
                        break;

                    case Keys.G:
                        break;
                    case Keys.F:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;

                    case Keys.H:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;
                    case Keys.S:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)  // when Editor is shown, must do this operation in here
                        {
                            NotifyOnSaveReport();
                            e.Handled = true;
                        }
                        break;
                    case Keys.Decimal:
                        break;
                    // Ctrl+Space asks the language for enumeration values, the same request KeyUp
                    // makes after a comma or equals key.
                    case Keys.Space:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            try
                            {
                                if (Editor.Document.Language is IIntelliPrompt)
                                {
                                    ((IIntelliPrompt)Editor.Document.Language).FindEnumerationValues(Editor);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogManager.WriteLog("Editor_KeyTyping", ex);
                            }
                        }
                        break;
                    default:

                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_KeyDown error ",ex);
            }
        }

        /// <summary>
        /// Passes typed keys to the language for IntelliPrompt handling. If the language does not
        /// implement IIntelliPrompt, for example when no language definition was loaded, nothing
        /// happens. Errors are logged and not rethrown.
        /// </summary>
        void Editor_KeyTyping(object sender, ActiproSoftware.SyntaxEditor.KeyTypingEventArgs e)
        {
            try
            {
                if (Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)Editor.Document.Language).KeyTyping(Editor, e);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_KeyTyping", ex);
            }
        }

        /// <summary>
        /// Forwards trigger activations to the language under the same IIntelliPrompt check;
        /// failures are only logged.
        /// </summary>
        void Editor_TriggerActivated(object sender, ActiproSoftware.SyntaxEditor.TriggerEventArgs e)
        {
            try
            {
                if (Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)Editor.Document.Language).TriggerActivated(Editor, e);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_TriggerActivated", ex);
            }
        }

        /// <summary>
        /// Lets the language react when the member list closes, with the same check and logging.
        /// </summary>
        void Editor_IntelliPromptMemberListClosed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)Editor.Document.Language).IntelliPromptMemberListClosed(Editor, e);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_IntelliPromptMemberListClosed", ex);
            }
        }
        #endregion
    }
}
