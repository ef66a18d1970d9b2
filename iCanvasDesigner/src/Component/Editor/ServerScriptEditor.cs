/*
 * Defines two syntax editors built the same way. Each creates its own document, loads a language
 * definition from an embedded resource string, attaches the document to the editor, and passes
 * typing, trigger and member-list events to that language when it implements IIntelliPrompt. Both
 * handle Ctrl shortcuts on key-down and key-up, with a 0.3-second deadline that lets key-up count
 * Control after its release. ServerScriptEditor also turns Ctrl+click into a jump to a matching
 * function or var line, keeps a back stack of clicked tokens, and checks the script on each save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ActiproSoftware.SyntaxEditor;
using System.IO;

namespace iCanvasDesigner.Component.Editor
{
    /// <summary>
    /// Script editor with a JScript language, Ctrl+click go-to-definition, a back stack for those
    /// jumps and a syntax check run on every save.
    /// </summary>
    public class ServerScriptEditor : iCanvasDesigner.Component.Editor.EditorBase
    {
        /// <summary>
        /// Null until the first ReadElement call; from then on the same checker and its single
        /// handler serve every check.
        /// </summary>
        private JScriptChecker mScriptChecker = null;
        /// <summary>
        /// Built in the constructor and given to the editor in setLanguage; after that it is the
        /// object Editor.Document refers to.
        /// </summary>
        ActiproSoftware.SyntaxEditor.Document mDocument = null;
        /// <summary>
        /// Clicked tokens, newest on top: each successful Ctrl+click jump pushes one and each mouse
        /// back click pops one, so back steps through the jumps in reverse order.
        /// </summary>
        System.Collections.Generic.Stack<IToken> selectStacks = new Stack<IToken>();

        public ServerScriptEditor()
        {
            mDocument = new ActiproSoftware.SyntaxEditor.Document();
            this.Editor.AllowDrag = true;
            this.Editor.AllowDrop = true;

            mDocument.Filename = "Sample.js";
            mDocument.LineModificationMarkingEnabled = true;
            mDocument.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
            this.Editor.KeyDown += new System.Windows.Forms.KeyEventHandler(Editor_KeyDown);
            this.Editor.KeyUp += new System.Windows.Forms.KeyEventHandler(Editor_KeyUp);

            // These three events go to handlers at the end of the class that pass them to the
            // language only when it implements IIntelliPrompt.
            this.Editor.IntelliPromptMemberListClosed += new System.ComponentModel.CancelEventHandler(Editor_IntelliPromptMemberListClosed);
            this.Editor.TriggerActivated += new ActiproSoftware.SyntaxEditor.TriggerEventHandler(Editor_TriggerActivated);
            this.Editor.KeyTyping += new ActiproSoftware.SyntaxEditor.KeyTypingEventHandler(Editor_KeyTyping);
            this.Editor.BracketHighlightingVisible = true;
            this.Editor.BracketHighlightingInclusive = true;
            // mDocument is not the editor's document until setLanguage has run.
            setLanguage();

            // ViewMouseDown supplies the hit-tested token needed for Ctrl+click; MouseClick only
            // handles the back button.
            this.Editor.ViewMouseDown += new EditorViewMouseEventHandler(Editor_ViewMouseDown);
            this.Editor.MouseClick += new System.Windows.Forms.MouseEventHandler(Editor_MouseClick);

            this.SupportConvertScript = true;
        }
        /// <summary>
        /// With an empty stack a back click does nothing; otherwise the token clicked before the
        /// latest jump is selected again.
        /// </summary>
        void Editor_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //マウスのbackボタンでこれまでのハイライトを戻る
            if (e.Button == System.Windows.Forms.MouseButtons.XButton1)
            {
                if (selectStacks.Count > 0)
                {
                    // Pop removes the entry, so each back click goes one jump further back until
                    // the stack is empty.
                    ActiproSoftware.SyntaxEditor.IToken token = selectStacks.Pop();
                    // The full start-to-end range is selected, so the clicked word itself is
                    // highlighted rather than only the caret being placed.
                    TextRange textRange = new TextRange(token.StartOffset, token.EndOffset);
                    this.Editor.SelectedView.Selection.SelectRange(textRange);
                }
            }
        }
        /// <summary>
        /// Ctrl+left-click lookup for the clicked token's text, in four passes that stop at the
        /// first hit: function lines from the click upward, function lines from the click downward,
        /// then var lines upward and downward. A hit selects an empty range at the start of that
        /// line and cancels the mouse-down. If every pass fails, method help is shown at the token
        /// instead. Any exception, including an out-of-range line index, is swallowed without
        /// logging.
        /// </summary>
        void Editor_ViewMouseDown(object sender, EditorViewMouseEventArgs e)
        {
            try
            {
                //左クリック以外はスルーする
                if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
                // Control is read from the WPF Keyboard class at the moment the handler runs.
                if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control)
                    == System.Windows.Input.ModifierKeys.Control)
                {
                    //ctr + クリックで関数定義元へ移動
                    if (e.HitTestResult.Token != null)
                    {
                        // word is the exact text of the hit token, and every pass below tests
                        // lines against it; in the var passes it is located with case-sensitive
                        // IndexOf.
                        String word = this.Editor.Document.GetTokenText(e.HitTestResult.Token);
                        //Matrixオブジェクトはスルーする
                        if ("Matrix".Equals(word)) return;
                        // The text is split at the clicked token's start offset, so the last
                        // element of the "before" split is the partial line holding the token, and
                        // the first element of the "after" split is the rest of that same line.
                        String test_before = DocumentText.Substring(0, e.HitTestResult.Token.StartOffset);
                        // Both halves are split with the CR LF separator listed before the lone
                        // LF, so a CR LF pair counts as one break and leaves no empty element
                        // between lines.
                        String test_after = DocumentText.Substring(e.HitTestResult.Token.StartOffset);
                        //はじめに見つかった関数を取得する
                        String[] spliters_before = test_before.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

                        // previouswLine is the index of the clicked line; the after-split index i
                        // maps to document line i + previouswLine because after-split element 0 is
                        // that same line. Example: a click on line 5 gives six before-elements,
                        // previouswLine = 5, and after-element 2 is document line 7.
                        int previouswLine = spliters_before.Length - 1;
                        //まずたクリックされた箇所の前にある関数定義を取得する
                        for (int i = spliters_before.Length - 1; i >= 0; i--)
                        {
                            // A line counts as a function definition only if it holds the word,
                            // "function", "(" and ")" together; a header whose parameter list
                            // wraps onto the next line has no ")" and is skipped.
                            if (JScriptEditor.HasVariable(spliters_before[i], word))
                            {
                                if (spliters_before[i].IndexOf("function") >= 0)
                                {
                                    //function abc( が有ればマッチ
                                    if (spliters_before[i].IndexOf("(") < 0) continue;//関数の開始が())かどうか
                                    if (spliters_before[i].IndexOf(")") < 0) continue;
                                    // The clicked token is pushed before the jump, so the mouse
                                    // back button can return to it later; each successful jump
                                    // adds one entry.
                                    selectStacks.Push(e.HitTestResult.Token);
                                    //発見したら選択して抜ける
                                    TextRange search_textRange = new TextRange(this.Editor.Document.Lines[i].StartOffset, this.Editor.Document.Lines[i].StartOffset);
                                    // Before-element i is document line i, so Lines[i] needs no
                                    // offset here; the empty range at the line start moves the
                                    // caret without selecting text.
                                    this.Editor.SelectedView.Selection.SelectRange(search_textRange);
                                    // Cancelling the mouse-down stops the editor from also moving
                                    // the caret to the clicked point after the jump.
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                        //次にクリックされた箇所の後にある関数定義を取得する
                        spliters_before = test_after.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

                        // spliters_before now holds the lines from the click onward; scanning them
                        // top-down makes the nearest following definition win.
                        for (int i = 0; i < spliters_before.Length; i++)
                        {
                            if (JScriptEditor.HasVariable(spliters_before[i], word))
                            {
                                if (spliters_before[i].IndexOf("function") >= 0)
                                {
                                    //function abc( が有ればマッチ
                                    if (spliters_before[i].IndexOf("(") < 0) continue;//関数の開始が())かどうか
                                    if (spliters_before[i].IndexOf(")") < 0) continue;
                                    selectStacks.Push(e.HitTestResult.Token);
                                    //発見したら選択して抜ける
                                    TextRange search_textRange = new TextRange(this.Editor.Document.Lines[i + previouswLine].StartOffset, this.Editor.Document.Lines[i + previouswLine].StartOffset);
                                    this.Editor.SelectedView.Selection.SelectRange(search_textRange);
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }

                        //クリックされた変数定義を取得する
                        spliters_before = test_before.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

                        //まずたクリックされた箇所の前にある変数定義を取得する
                        for (int i = spliters_before.Length - 1; i >= 0; i--)
                        {
                            // Var declarations are searched only after both function passes found
                            // nothing, again scanning from the clicked line upward so the nearest
                            // preceding declaration wins.
                            if (JScriptEditor.HasVariable(spliters_before[i], word))
                            {
                                //変数か判定
                                if (spliters_before[i].IndexOf("var") >= 0)
                                {
                                    // The word must come after "var" on the line, and only
                                    // whitespace may separate them, so "var x" matches x while
                                    // "var y = x" does not.
                                    if (spliters_before[i].IndexOf(word) > spliters_before[i].IndexOf("var"))
                                    {
                                        //変数名を取得
                                        String v = spliters_before[i].Substring(spliters_before[i].IndexOf("var") + 3
                                            , spliters_before[i].IndexOf(word) - spliters_before[i].IndexOf("var") - 3);
                                        // Worked example: in "  var total = 0;" with word total,
                                        // var starts at 2 and total at 6, so v is Substring(5, 1),
                                        // a single space; it trims to empty and the line matches.
                                        // Only the first occurrence of word on the line is
                                        // measured.
                                        if (String.IsNullOrEmpty(v.Trim()))
                                        {
                                            // Pushed only once a var line passes the whitespace
                                            // test, so a search that finds nothing leaves the
                                            // stack unchanged.
                                            selectStacks.Push(e.HitTestResult.Token);
                                            //発見したら選択して抜ける
                                            TextRange search_textRange = new TextRange(this.Editor.Document.Lines[i].StartOffset, this.Editor.Document.Lines[i].StartOffset);
                                            this.Editor.SelectedView.Selection.SelectRange(search_textRange);
                                            e.Cancel = true;
                                            return;
                                        }
                                    }
                                }
                            }
                        }

                        //次にクリックされた箇所の後にある変数定義を取得する
                        spliters_before = test_after.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

                        // Downward var pass over the lines from the click onward, using the same
                        // whitespace test and mapping i back to a document line with
                        // previouswLine.
                        for (int i = 0; i < spliters_before.Length; i++)
                        {
                            if (JScriptEditor.HasVariable(spliters_before[i], word))
                            {
                                //変数か判定
                                if (spliters_before[i].IndexOf("var") >= 0)
                                {
                                    // If word first appears before var on the line, this test
                                    // fails even when a later occurrence follows var.
                                    if (spliters_before[i].IndexOf(word) > spliters_before[i].IndexOf("var"))
                                    {
                                        //変数名を取得
                                        String v = spliters_before[i].Substring(spliters_before[i].IndexOf("var") + 3
                                            , spliters_before[i].IndexOf(word) - spliters_before[i].IndexOf("var") - 3);
                                        if (String.IsNullOrEmpty(v.Trim()))
                                        {
                                            selectStacks.Push(e.HitTestResult.Token);
                                            //発見したら選択して抜ける
                                            TextRange search_textRange = new TextRange(this.Editor.Document.Lines[i + previouswLine].StartOffset, this.Editor.Document.Lines[i + previouswLine].StartOffset);
                                            this.Editor.SelectedView.Selection.SelectRange(search_textRange);
                                            e.Cancel = true;
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        //ヘルプも表示しておく
                        try
                        {
                            // Reached only when all four passes fail; help is requested at the
                            // token's end offset and any failure there is ignored.
                            if (this.Editor.Document.Language is IIntelliPrompt)
                            {
                                ((IIntelliPrompt)this.Editor.Document.Language).ShowMethodHelp(this.Editor, e.HitTestResult.Token.EndOffset);
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Receives each check result from the checker created in ReadElement. A passing check
        /// changes nothing, so the marks cleared at the start of ReadElement stay cleared.
        /// </summary>
        void mScriptChecker_OnScriptTestEnd(object sender, ScriptDebugArgs e)
        {
            if (!e.IsSuccess)
            {
                // A negative line number carries no position, so nothing is marked.
                if (e.LineNumber < 0) return;
                // The checker reports 1-based lines while the editor's Lines collection is
                // 0-based, hence the minus one.
                this.Editor.SelectedView.GoToLine(e.LineNumber - 1);
                TextRange lineTextRange = this.Editor.Document.Lines[e.LineNumber - 1].TextRange;
                // The whole reported line is underlined with a red wave so the error stays visible
                // after the caret moves.
                AddSpanIndicator("Syntax error", 900, new WaveLineSpanIndicator(System.Drawing.Color.Red)
                    , lineTextRange);
                string msg = iCANVAS.Localization.LocalizationHelper.getString("SOURCE_SCRIPT_ERROR", "An error exists in the script.");
                msg += "\n\nmessage:" + e.Message + "\nline:" + e.LineNumber;
            }
        }

        /// <summary>
        /// ReadElement returns nothing, so the check result never stops the save;
        /// base.NotifyOnSaveReport runs in every case.
        /// </summary>
        public override void NotifyOnSaveReport()
        {
            // The script is checked on every save so that errors get marked before the report is
            // saved.
            ReadElement();
            base.NotifyOnSaveReport();
        }

        /// <summary>
        /// Clears the marks, then passes the whole document text to the checker; the outcome is
        /// handled in mScriptChecker_OnScriptTestEnd, and exceptions here are logged instead of
        /// thrown.
        /// </summary>
        public override void ReadElement()
        {
            try
            {
                // Old error marks are cleared first so that only the result of this check remains.
                ClearSpanIndicator();
                // The checker is created once and its handler attached once; making a new one per
                // call would leave several handlers subscribed.
                if (mScriptChecker == null)
                {
                    mScriptChecker = new JScriptChecker();
                    mScriptChecker.OnScriptTestEnd += new EventHandler<ScriptDebugArgs>(mScriptChecker_OnScriptTestEnd);
                }
                mScriptChecker.CheckScript(this.Editor.Document.Text);
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("JScriptView.ReadElement()", ex);
            }
        }

        /// <summary>
        /// Loads the JScript language definition from its resource string and attaches mDocument to
        /// the editor. Any exception is swallowed silently, leaving the editor without the settings
        /// that come after the failing step.
        /// </summary>
        private void setLanguage()
        {
            try
            {
                // If the language resource is empty the document keeps no custom language but is
                // still attached to the editor.
                string content = Resource.ActiproSoftware_JScript;
                if (!System.String.IsNullOrEmpty(content))
                {
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        // LoadLanguageFromXml runs inside the writer's using block because
                        // disposing the writer also closes the MemoryStream.
                        using (System.IO.StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
                        {
                            writer.Write(content);
                            writer.Flush();
                            // The stream is rewound after writing so that the language loader
                            // reads from the start.
                            stream.Position = 0;
                            this.mDocument.LoadLanguageFromXml(stream, ImportExportOptions.None);
                        }
                    }
                }

                // The document is attached after the language load, so the editor shows
                // highlighting as soon as it gets it.
                this.Editor.Document = this.mDocument;

                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;

                //複数のクイックタグ
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;

                this.Editor.LineNumberMarginVisible = true;
                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;


            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Writes the document to the chosen file with CR LF line terminators; cancelling the
        /// dialog writes nothing.
        /// </summary>
        public override void SaveAsFile()
        {
            System.Windows.Forms.SaveFileDialog SFileDialog = new System.Windows.Forms.SaveFileDialog();

            SFileDialog.Filter = "Server Script (*.jsx)|*.jsx|All (*.*)|*.*";
            if (SFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Editor.Document.SaveFile(SFileDialog.FileName, ActiproSoftware.SyntaxEditor.LineTerminator.CarriageReturnLineFeed);
            }
            SFileDialog = null;
        }

        /// <summary>
        /// Loads the chosen file into the current document and clears Modified so the loaded text
        /// does not count as an unsaved edit; cancelling changes nothing.
        /// </summary>
        public override void LoadFile()
        {
            System.Windows.Forms.OpenFileDialog openfile = new System.Windows.Forms.OpenFileDialog();

            openfile.Filter = "Server Script (*.jsx)|*.jsx|All (*.*)|*.*";
            if (openfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Editor.Document.LoadFile(openfile.FileName);
                this.Editor.Document.Modified = false;
            }
            openfile = null;
        }

        /// <summary>
        /// The base call runs before the text is set, so the document holds the new text only after
        /// base processing is done.
        /// </summary>
        public override void setAPIDocument(iCanvasDesigner.Models.API.APIDocument api, String text)
        {
            base.setAPIDocument(api, text);
            this.Editor.Document.Text = text;
        }

        #region "Editor" 初期化 ^..

        /// <summary>
        /// This class's own deadline, written by Editor_KeyDown and read by Editor_KeyUp.
        /// </summary>
        long mBeforeControlKeyDownTime = 0;
        private void Editor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Only keys pressed without modifiers trigger enumeration lookup here.
                if ((int)(e.Modifiers) == 0)
                {
                    // Releasing either of these two key values with no modifier asks the language
                    // for enumeration values; this runs before, and independently of, the Control
                    // test below.
                    if (e.KeyValue == 188 || e.KeyValue == 187)
                    {
                        try
                        {
                            if (this.Editor.Document.Language is IIntelliPrompt)
                            {
                                ((IIntelliPrompt)this.Editor.Document.Language).FindEnumerationValues(this.Editor);
                            }
                        }
                        catch (Exception ex)
                        {
                            iCANVAS.Common.LogManager.WriteLog("Editor_KeyTyping", ex);
                        }
                    }
                }


                // Shortcuts also fire when Control was released just before the key, within the
                // 0.3-second window set in Editor_KeyDown.
                if (!(e.Modifiers == System.Windows.Forms.Keys.Control || mBeforeControlKeyDownTime > DateTime.Now.Ticks)) return;

                // While Control is held, A, F and H are also handled on key-down, so these cases
                // can act a second time on release; G acts only here.
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.A:
                        this.Editor.SelectedView.Selection.SelectAll();
                        e.Handled = true;
                        break;
                    case System.Windows.Forms.Keys.G:
                        ShowGoToLineWindow();
                        e.Handled = true;
                        break;
                    case System.Windows.Forms.Keys.F:
                    case System.Windows.Forms.Keys.H:
                        NotifyShowFindAndReplaceWindowEvent();
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_KeyUp error ", ex);
            }
        }
        /// <summary>
        /// Acts on Ctrl shortcuts as the key goes down: select all, find and replace, the save path
        /// on Ctrl+S, and an enumeration lookup on Ctrl+Space. G and Decimal have empty cases.
        /// </summary>
        private void Editor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // KeyCode Control catches Control pressed alone, so the window opens before any
                // letter key arrives.
                if (e.Modifiers == System.Windows.Forms.Keys.Control || e.KeyCode == System.Windows.Forms.Keys.Control)
                {
                    // This stores a deadline 0.3 seconds ahead, in DateTime ticks, that
                    // Editor_KeyUp compares against the current time.
                    mBeforeControlKeyDownTime = DateTime.Now.AddSeconds(0.3).Ticks;
                }
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.A:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            this.Editor.SelectedView.Selection.SelectAll();
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Forms.Keys.G:
                        // Go-to-line is handled only on key-up, so nothing happens here.
                        break;
                    case System.Windows.Forms.Keys.F:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Forms.Keys.H:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Forms.Keys.S:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            // Ctrl+S runs the script check through NotifyOnSaveReport before the
                            // base save.
                            NotifyOnSaveReport();
                            // Handled is set so the editor does not process the keystroke further.
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Forms.Keys.Decimal:
                        break;
                    case System.Windows.Forms.Keys.Space:
                        // Ctrl+Space asks for the same enumeration lookup as the key-up path, in
                        // its own try so that a failure is logged and the rest of the handler is
                        // unaffected.
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            try
                            {
                                if (this.Editor.Document.Language is IIntelliPrompt)
                                {
                                    ((IIntelliPrompt)this.Editor.Document.Language).FindEnumerationValues(this.Editor);
                                }
                            }
                            catch (Exception ex)
                            {
                                iCANVAS.Common.LogManager.WriteLog("Editor_KeyTyping", ex);
                            }
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_KeyDown error ", ex);
            }
        }
        /// <summary>
        /// This and the next two handlers pass the event to the document's language only when it
        /// implements IIntelliPrompt, with the editor as first argument; other languages get
        /// nothing, and exceptions are logged rather than rethrown.
        /// </summary>
        private void Editor_KeyTyping(object sender, KeyTypingEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).KeyTyping(this.Editor, e);
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_KeyTyping", ex);
            }

        }
        private void Editor_TriggerActivated(object sender, TriggerEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).TriggerActivated(this.Editor, e);
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_TriggerActivated", ex);
            }
        }
        private void Editor_IntelliPromptMemberListClosed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).IntelliPromptMemberListClosed(this.Editor, e);
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_IntelliPromptMemberListClosed", ex);
            }
        }

        #endregion
    }

    /// <summary>
    /// SQL editor with the same document setup, key handling and IntelliPrompt forwarding as
    /// ServerScriptEditor, but without the definition jump, the back stack or the script check.
    /// </summary>
    public class SQLEditor : iCanvasDesigner.Component.Editor.EditorBase
    {
        /// <summary>
        /// Created in the constructor and attached to the editor in setLanguage.
        /// </summary>
        ActiproSoftware.SyntaxEditor.Document mDocument = null;

        public SQLEditor()
        {
            mDocument = new ActiproSoftware.SyntaxEditor.Document();
            this.Editor.AllowDrag = true;
            this.Editor.AllowDrop = true;

            mDocument.Filename = "Sample.js";
            mDocument.LineModificationMarkingEnabled = true;
            mDocument.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
            this.Editor.KeyDown += new System.Windows.Forms.KeyEventHandler(Editor_KeyDown);
            this.Editor.KeyUp += new System.Windows.Forms.KeyEventHandler(Editor_KeyUp);

            this.Editor.IntelliPromptMemberListClosed += new System.ComponentModel.CancelEventHandler(Editor_IntelliPromptMemberListClosed);
            this.Editor.TriggerActivated += new ActiproSoftware.SyntaxEditor.TriggerEventHandler(Editor_TriggerActivated);
            this.Editor.KeyTyping += new ActiproSoftware.SyntaxEditor.KeyTypingEventHandler(Editor_KeyTyping);
            this.Editor.BracketHighlightingVisible = true;
            this.Editor.BracketHighlightingInclusive = true;
            setLanguage();
        }
        /// <summary>
        /// The try block is empty, so this override does nothing.
        /// </summary>
        public override void ReadElement()
        {
            try
            {
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("JScriptView.ReadElement()", ex);
            }
        }

        /// <summary>
        /// Same steps as ServerScriptEditor.setLanguage but with the SQL language resource; any
        /// exception is swallowed.
        /// </summary>
        private void setLanguage()
        {
            try
            {
                string content = Resource.ActiproSoftware_SQL;
                if (!System.String.IsNullOrEmpty(content))
                {
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        using (System.IO.StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
                        {
                            writer.Write(content);
                            writer.Flush();
                            stream.Position = 0;
                            this.mDocument.LoadLanguageFromXml(stream, ImportExportOptions.None);
                        }
                    }
                }

                // The document is attached whether or not a language was loaded above.
                this.Editor.Document = this.mDocument;

                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;

                //複数のクイックタグ
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;

                this.Editor.LineNumberMarginVisible = true;
                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;

                // EditorDocument is set again here after the document is attached to the editor.
                EditorDocument.LineModificationMarkingEnabled = true;
                EditorDocument.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Writes the document with CR LF line terminators to the chosen path; cancelling writes
        /// nothing.
        /// </summary>
        public override void SaveAsFile()
        {
            System.Windows.Forms.SaveFileDialog SFileDialog = new System.Windows.Forms.SaveFileDialog();

            SFileDialog.Filter = "SQL (*.sql)|*.sql|All (*.*)|*.*";
            if (SFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Editor.Document.SaveFile(SFileDialog.FileName, ActiproSoftware.SyntaxEditor.LineTerminator.CarriageReturnLineFeed);
            }
            SFileDialog = null;
        }

        /// <summary>
        /// Loads into the current document and clears Modified, as the other editors do.
        /// </summary>
        public override void LoadFile()
        {
            System.Windows.Forms.OpenFileDialog openfile = new System.Windows.Forms.OpenFileDialog();

            openfile.Filter = "SQL (*.sql)|*.sql|All (*.*)|*.*";
            if (openfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Editor.Document.LoadFile(openfile.FileName);
                this.Editor.Document.Modified = false;
            }
            openfile = null;
        }

        #region "Editor" 初期化 ^..

        /// <summary>
        /// Deadline for this editor's Control grace window, separate from the one in each
        /// ServerScriptEditor.
        /// </summary>
        long mBeforeControlKeyDownTime = 0;
        private void Editor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Same no-modifier enumeration lookup as in ServerScriptEditor, for the same two
                // key values.
                if ((int)(e.Modifiers) == 0)
                {
                    if (e.KeyValue == 188 || e.KeyValue == 187)
                    {
                        try
                        {
                            if (this.Editor.Document.Language is IIntelliPrompt)
                            {
                                ((IIntelliPrompt)this.Editor.Document.Language).FindEnumerationValues(this.Editor);
                            }
                        }
                        catch (Exception ex)
                        {
                            iCANVAS.Common.LogManager.WriteLog("Editor_KeyTyping", ex);
                        }
                    }
                }


                // Shortcuts also fire when Control was released within the 0.3-second window set
                // in Editor_KeyDown.
                if (!(e.Modifiers == System.Windows.Forms.Keys.Control || mBeforeControlKeyDownTime > DateTime.Now.Ticks)) return;

                // Shortcuts on release, gated by the same Control-or-deadline test as the other
                // editors.
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.A:
                        this.Editor.SelectedView.Selection.SelectAll();
                        e.Handled = true;
                        break;
                    case System.Windows.Forms.Keys.G:
                        ShowGoToLineWindow();
                        e.Handled = true;
                        break;
                    case System.Windows.Forms.Keys.F:
                    case System.Windows.Forms.Keys.H:
                        NotifyShowFindAndReplaceWindowEvent();
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_KeyUp error ", ex);
            }
        }
        private void Editor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Same Control grace-window setup as the script editor's key-down.
                if (e.Modifiers == System.Windows.Forms.Keys.Control || e.KeyCode == System.Windows.Forms.Keys.Control)
                {
                    // This stores a deadline 0.3 seconds ahead, in ticks, that Editor_KeyUp
                    // checks.
                    mBeforeControlKeyDownTime = DateTime.Now.AddSeconds(0.3).Ticks;
                }
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.A:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            this.Editor.SelectedView.Selection.SelectAll();
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Forms.Keys.G:
                        break;
                    case System.Windows.Forms.Keys.F:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Forms.Keys.H:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Forms.Keys.S:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            // This class does not override NotifyOnSaveReport, so Ctrl+S runs only
                            // the base handling and no script check.
                            NotifyOnSaveReport();
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Forms.Keys.Decimal:
                        break;
                    case System.Windows.Forms.Keys.Space:
                        if (e.Modifiers == System.Windows.Forms.Keys.Control)
                        {
                            try
                            {
                                if (this.Editor.Document.Language is IIntelliPrompt)
                                {
                                    ((IIntelliPrompt)this.Editor.Document.Language).FindEnumerationValues(this.Editor);
                                }
                            }
                            catch (Exception ex)
                            {
                                iCANVAS.Common.LogManager.WriteLog("Editor_KeyTyping", ex);
                            }
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_KeyDown error ", ex);
            }
        }
        /// <summary>
        /// Forwarding handlers identical to ServerScriptEditor's; they do nothing unless the SQL
        /// language implements IIntelliPrompt.
        /// </summary>
        private void Editor_KeyTyping(object sender, KeyTypingEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).KeyTyping(this.Editor, e);
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_KeyTyping", ex);
            }

        }
        private void Editor_TriggerActivated(object sender, TriggerEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).TriggerActivated(this.Editor, e);
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_TriggerActivated", ex);
            }
        }
        private void Editor_IntelliPromptMemberListClosed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).IntelliPromptMemberListClosed(this.Editor, e);
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Editor_IntelliPromptMemberListClosed", ex);
            }
        }

        #endregion
    }

}
