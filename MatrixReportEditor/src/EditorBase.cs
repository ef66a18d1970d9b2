/*
 * Wraps an ActiproSoftware SyntaxEditor in a reusable WinForms control that adds a context menu, a
 * comment toggle on Ctrl+/, conversion between SQL text and JavaScript string concatenation, file
 * load and save, and a set of events for the host form. The constructor runs in a fixed order:
 * InitializeLayout creates the editor and menu, CreateEditorDocument binds a Document and loads
 * the language definition, and then editor events are hooked. Subclasses extend it through virtual
 * hooks and through two protected flags that are read each time the context menu opens to show or
 * hide their menu items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Xml.Serialization;

namespace MatrixReportEditor
{
    /// <summary>
    /// Base class for editors
    /// </summary>
    public class EditorBase : UserControl
    {
        #region Private variables...
        /// <summary>
        /// Created in InitializeComponent and attached to mEditor only afterwards in
        /// InitializeLayout, so it is null until that method has run.
        /// </summary>
        private ContextMenuStrip contextMenu;
        private IContainer components;
        private ToolStripMenuItem undoToolStripMenuItem;
        private ToolStripMenuItem redoToolStripMenuItem;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripSeparator ddToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem toJavaScriptToolStripMenuItem;
        private ToolStripMenuItem toSQLToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem defineControlsToolStripMenuItem;
        private ToolStripMenuItem insertIncludeJsToolStripMenuItem;
        /// <summary>
        /// Created first in InitializeLayout, because InitControls and CreateEditorDocument both
        /// dereference it. The event handlers and the context menu are attached to the instance
        /// that exists at construction time.
        /// </summary>
        private SyntaxEditor mEditor;
        #endregion

        /// <summary>
        /// CreateEditorDocument creates a new Document only when this is null, so an override can
        /// assign its own Document before calling the base method.
        /// </summary>
        protected Document EditorDocument { get; set; }

        /// <summary>
        /// Removes every layer, and with it every indicator that AddSpanIndicator has placed.
        /// </summary>
        public void ClearSpanIndicator()
        {
            this.Editor.Document.SpanIndicatorLayers.Clear();
        }

        /// <summary>
        /// Adds an indicator over a range in the layer named by layerKey. An empty range is refused
        /// with a message unless the indicator's Name is "Custom". The layer is created on first
        /// use of a key, and later calls with the same key reuse it and ignore
        /// layerDisplayPriority.
        /// </summary>
        public void AddSpanIndicator(string layerKey, int layerDisplayPriority, SpanIndicator indicator, TextRange textRange)
        {
            if (textRange.AbsoluteLength == 0 && indicator.Name != "Custom")
            {
                MatrixReportEditor.Common.MessageBoxEx.Show("Please make a selection first.");
                return;
            }

            // The null check that follows handles a key that has no layer yet.
            SpanIndicatorLayer layer = this.Editor.Document.SpanIndicatorLayers[layerKey];
            if (layer == null)
            {
                layer = new SpanIndicatorLayer(layerKey, layerDisplayPriority);
                this.Editor.Document.SpanIndicatorLayers.Add(layer);
            }

            // A range that overlaps an indicator already in this layer is skipped without any
            // message, so duplicate marking of the same text has no effect.
            if (layer.OverlapsWith(textRange)) return;

            layer.Add(indicator, textRange);
        }

        /// <summary>
        /// Virtual and called from the base constructor, so an override runs before the subclass
        /// constructor body. InitControls must come after mEditor is created, because it docks the
        /// editor and adds it to Controls.
        /// </summary>
        protected virtual void InitializeLayout()
        {
            this.mEditor = new SyntaxEditor();
            this.InitializeComponent();
            this.SuspendLayout();
            this.InitControls();
            this.Name = "EditorBase";
            this.ResumeLayout(false);

            // This must follow InitializeComponent, since contextMenu does not exist before it.
            // The Opening handler refreshes item states each time the menu is shown.
            this.mEditor.ContextMenuStrip = contextMenu;
            contextMenu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
        }

        /// <summary>
        /// Recomputes enabled states from the current view and undo stack on every opening, so the
        /// menu never relies on states cached earlier. The visibility of the two subclass items
        /// follows the protected flags at the moment the menu opens.
        /// </summary>
        void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.deleteToolStripMenuItem.Enabled = this.mEditor.SelectedView.CanDelete;
            this.pasteToolStripMenuItem.Enabled = this.mEditor.SelectedView.CanPaste;
            this.undoToolStripMenuItem.Enabled = this.Editor.Document.UndoRedo.CanUndo;
            this.redoToolStripMenuItem.Enabled = this.Editor.Document.UndoRedo.CanRedo;

            defineControlsToolStripMenuItem.Visible = UseDefinedControlsVariableMenu;
            insertIncludeJsToolStripMenuItem.Visible = this.UseInsertIncludeMenu;
        }

        /// <summary>
        /// Binds EditorDocument to mEditor, loads the JScript language definition from a resource
        /// string, and then configures IntelliPrompt, line numbers, modification marking and
        /// outlining. Any exception is swallowed, so a failure partway through silently skips every
        /// later setting. For example, a bad language definition leaves the line-number margin off.
        /// </summary>
        protected virtual void CreateEditorDocument()
        {
            try
            {
                if (EditorDocument == null)
                {
                    EditorDocument = new Document();
                }
                this.mEditor.Document = EditorDocument;

                String x = Resource.ActiproSoftware_JScript;
                if (!String.IsNullOrEmpty(x))
                {
                    // LoadLanguageFromXml takes a stream, so the resource string is written into
                    // an in-memory stream as UTF-8.
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (StreamWriter w = new StreamWriter(stream, System.Text.Encoding.UTF8))
                        {
                            w.Write(x);
                            w.Flush();

                            // The writer leaves the position at the end of the stream. Without
                            // this rewind the loader would start reading at the end and find no
                            // data.
                            stream.Position = 0;
                            this.mEditor.Document.LoadLanguageFromXml(stream, 0);
                        }
                    }
                }

                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;

                // MemberList is configured only when it exists.
                if (this.Editor.IntelliPrompt.MemberList != null)
                {
                    this.Editor.IntelliPrompt.MemberList.HideOnParentFormDeactivate = true;
                }
                this.Editor.LineNumberMarginVisible = true;
                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;
                // This turns on marking of changed lines and automatic outlining on the bound
                // document itself.
                this.EditorDocument.LineModificationMarkingEnabled = true;
                this.EditorDocument.Outlining.Mode = OutliningMode.Automatic;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sets up the editor to fill the control, using ConfigReader.DefaultFont, and adds it as a
        /// child control. Overrides that skip this base call must add mEditor themselves.
        /// </summary>
        protected virtual void InitControls()
        {
            this.mEditor.Dock = DockStyle.Fill;
            this.mEditor.Font = ConfigReader.DefaultFont;
            this.mEditor.Location = new System.Drawing.Point(0, 0);
            this.mEditor.Name = "mEditor";
            this.mEditor.Size = new System.Drawing.Size(150, 150);
            this.mEditor.TabIndex = 1;
            this.Controls.Add(this.mEditor);
        }

        /// <summary>
        /// Write-only; it forwards to the inner editor's Font.
        /// </summary>
        public Font EditorFont
        {
            set
            {
                this.mEditor.Font = value;
            }
        }

        /// <summary>
        /// Hides only the parameter-info popup, not the member list.
        /// </summary>
        public void HideIntelliPrompt()
        {
            this.mEditor.IntelliPrompt.ParameterInfo.Hide();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        ///
        public EditorBase()
        {
            // The order matters: CreateEditorDocument uses the mEditor that InitializeLayout
            // creates.
            InitializeLayout();
            CreateEditorDocument();

            // Re-raises the editor's modified-state change as OnDocumentModifiedChanged with this
            // control as sender, so listeners see the EditorBase and not the inner SyntaxEditor.
            this.mEditor.DocumentModifiedChanged += (sender, args) =>
            {
                if (OnDocumentModifiedChanged != null)
                {
                    OnDocumentModifiedChanged(this, new EventArgs());
                }
            };

            mEditor.KeyDown += new KeyEventHandler(mEditor_KeyDown);
        }

        /// <summary>
        /// Ctrl+/ toggles line comments on the selection, using the language's
        /// LineCommentDelimiter. If every non-empty selected line starts with the delimiter after
        /// trimming, the lines are uncommented; otherwise they are commented. With "//": "// a\r\n
        /// // b" uncomments, and "// a\r\nb" comments. An empty selection gives no lines, so
        /// allComment stays true and UncommentLines runs. A whitespace-only line trims to "" and
        /// forces commenting. Exceptions are swallowed.
        /// </summary>
        void mEditor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyData == (Keys.Control | Keys.OemQuestion))
                {
                    // No language or no line-comment delimiter means there is nothing to toggle,
                    // so the key is ignored.
                    if (mEditor.Document == null || mEditor.Document.Language == null) return;

                    String comment = mEditor.Document.Language.LineCommentDelimiter;
                    if (String.IsNullOrEmpty(comment)) return;

                    String selText = this.Editor.SelectedView.SelectedText;
                    String[] lines = selText.Split(new Char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    bool allComment = true;
                    foreach (String l in lines)
                    {
                        if (!l.Trim().StartsWith(comment))
                        {
                            allComment = false;
                            break;
                        }
                    }

                    if (allComment)
                    {
                        this.UncommentLines();
                    }
                    else
                    {
                        this.CommentLines();
                    }
                    return;
                }
            }
            catch
            {

            }
        }

        ~EditorBase()
        {

        }

        #region Accessor

        string api_root_path;

        public string API_ROOT_PATH
        {
            get { return api_root_path; }
            set { api_root_path = value; }
        }

        /// <summary>
        /// return SyntaxEditor instance
        /// </summary>
        ///
        public SyntaxEditor Editor
        {
            get
            {
                return this.mEditor;
            }
            protected set
            {
                this.mEditor = value;
            }
        }

        /// <summary>
        /// set or get existing modified status of editor document
        /// </summary>
        public bool IsModified
        {
            // Reads and writes the Document's Modified flag directly. LoadFile clears it after a
            // load.
            get
            {
                return this.mEditor.Document.Modified;
            }
            set
            {
                this.mEditor.Document.Modified = value;
            }
        }

        /// <summary>
        /// set or get editor document text
        /// </summary>
        public string DocumentText
        {
            get
            {
                return this.Editor.Document.Text;
            }
            set
            {
                this.Editor.Document.Text = value;
            }
        }

        /// <summary>
        /// Scrolls the selected view to the document end.
        /// </summary>
        public void MoveToScrollBotton()
        {
            this.Editor.SelectedView.ScrollToDocumentEnd();
        }

        #endregion

        /// <summary>
        /// reload interface element data and attributes
        /// </summary>
        public virtual void ReadElement()
        {
        }

        /// <summary>
        /// cut
        /// </summary>
        public void Cut()
        {
            this.Editor.SelectedView.CutToClipboard();
        }

        /// <summary>
        /// Turns selected SQL lines into a JavaScript assignment to sql. Double quotes are escaped
        /// first, so the quotes added by the formats stay unescaped. The text is split on any line
        /// terminator and empty lines are dropped. The first line becomes sql = "  line  " and each
        /// later line becomes     + "\n  line ". A ";" follows the last line. Each line is preceded
        /// by a line break, so the result starts with one. For example, select "a" then from t
        /// yields sql = "  select \"a\"  " and     + "\n  from t ";. An empty selection leaves the
        /// text unchanged, and exceptions are swallowed.
        /// </summary>
        public void ConvertToJScript()
        {
            try
            {
                String sql = Editor.SelectedView.SelectedText;
                if (!String.IsNullOrEmpty(sql))
                {
                    sql = sql.Replace("\"", "\\\"");
                    String[] lines = sql.Split(new String[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                    StringBuilder bd = new StringBuilder();
                    bool firstLine = true;
                    foreach (String line in lines)
                    {
                        bd.AppendLine();
                        if (firstLine)
                            bd.AppendFormat("sql = \"  {0}  \"", line);
                        else
                            bd.AppendFormat("    + \"\\n  {0} \"", line);

                        firstLine = false;
                    }
                    bd.Append(";");
                    Editor.SelectedView.SelectedText = bd.ToString();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Partly reverses ConvertToJScript. It unescapes \" and then handles each trimmed,
        /// non-empty line by its first character. A "+" line loses the plus, one opening quote ("
        /// or '), a leading \n escape, a trailing ";" and one closing quote. A line starting with "
        /// loses that quote, a trailing ";" and a closing quote. Any other line, such as sql = "
        /// select  ", is kept only trimmed. For example,     + "\n  from t "; becomes from t. Every
        /// output line ends with a line break.
        /// </summary>
        public void ConvertToSQL()
        {
            try
            {
                String jvString = Editor.SelectedView.SelectedText;
                if (!String.IsNullOrEmpty(jvString))
                {
                    jvString = jvString.Replace("\\\"", "\"");
                    String[] lines = jvString.Split(new String[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                    StringBuilder bd = new StringBuilder();
                    foreach (String line in lines)
                    {
                        String l = line.Trim();

                        if (l.StartsWith("+"))
                        {
                            l = l.Substring(1).Trim();

                            if (l.StartsWith("\""))
                            {
                                l = l.Substring(1).Trim();
                            }
                            else if (l.StartsWith("'"))
                            {
                                l = l.Substring(1).Trim();
                            }

                            if (l.StartsWith("\\n"))
                            {
                                l = l.Substring(2).Trim();
                            }

                            // The ";" is removed before the closing quote, because the last line
                            // of generated code ends with a quote followed by a semicolon.
                            if (l.EndsWith(";"))
                            {
                                l = l.Substring(0, l.Length - 1).Trim();
                            }

                            if (l.EndsWith("\""))
                            {
                                l = l.Substring(0, l.Length - 1).Trim();
                            }
                            else if (l.EndsWith("'"))
                            {
                                l = l.Substring(0, l.Length - 1).Trim();
                            }
                        }
                        else if (l.StartsWith("\""))
                        {
                            l = l.Substring(1).Trim();

                            if (l.EndsWith(";"))
                            {
                                l = l.Substring(0, l.Length - 1).Trim();
                            }

                            if (l.EndsWith("\""))
                            {
                                l = l.Substring(0, l.Length - 1).Trim();
                            }
                            else if (l.EndsWith("'"))
                            {
                                l = l.Substring(0, l.Length - 1).Trim();
                            }
                        }

                        bd.Append(l);
                        bd.AppendLine();
                    }

                    Editor.SelectedView.SelectedText = bd.ToString();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// copy
        /// </summary>
        public void Copy()
        {
            this.Editor.SelectedView.CopyToClipboard();
        }

        /// <summary>
        /// paste
        /// </summary>
        public void Paste()
        {
            this.Editor.SelectedView.PasteFromClipboard();
        }

        /// <summary>
        /// delete
        /// </summary>
        public void Delete()
        {
            this.Editor.SelectedView.Delete();
        }

        /// <summary>
        /// undo
        /// </summary>
        public void Undo()
        {
            this.Editor.Document.UndoRedo.Undo();
        }

        /// <summary>
        /// This is the default status text, and subclasses override it to report their own state.
        /// </summary>
        public virtual string getStatusMessage()
        {
            return "[Ready]";
        }

        /// <summary>
        /// Returns an empty string by default, for subclasses to override.
        /// </summary>
        public virtual string getConnectionCode()
        {
            return "";
        }

        /// <summary>
        /// redo
        /// </summary>
        public void Redo()
        {
            this.Editor.Document.UndoRedo.Redo();
        }

        /// <summary>
        /// Uncomment
        /// </summary>
        public void UncommentLines()
        {
            this.Editor.SelectedView.UncommentLines();
        }

        public void CommentLines()
        {
            this.Editor.SelectedView.CommentLines();
        }

        public void Outdent()
        {
            this.Editor.SelectedView.Outdent();
        }

        public void Indent()
        {
            this.Editor.SelectedView.Indent();
        }

        /// <summary>
        /// Replaces the selection when a view exists. Otherwise it appends the text to the document
        /// and, if a view exists by then, goes to line Lines.Count - 1.
        /// </summary>
        public void setSelectedText(String text)
        {
            if (this.Editor.SelectedView != null)
                this.Editor.SelectedView.SelectedText = text;
            else
            {
                this.Editor.Document.Text += text;
                if (this.Editor.SelectedView != null)
                    this.Editor.SelectedView.GoToLine(this.Editor.Document.Lines.Count - 1);
            }
        }

        /// <summary>
        /// Backing field for APIDocument, set by setAPIDocument.
        /// </summary>
        private APIDocument api;

        public APIDocument APIDocument
        {
            get
            {
                return api;
            }
            set
            {
                this.api = value;
            }
        }

        /// <summary>
        /// Stores the API document and hands it to the current language. Unlike ShowHelp, there is
        /// no type check here, so the language must implement IIntelliPrompt or the cast throws
        /// InvalidCastException.
        /// </summary>
        public virtual void setAPIDocument(APIDocument api, string text)
        {
            this.APIDocument = api;
            ((IIntelliPrompt)this.Editor.Document.Language).API = api;
        }

        /// <summary>
        /// Saves with CRLF line terminators, and only when the user confirms the dialog.
        /// </summary>
        public virtual void SaveAsFile()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "Javascript (*.js)|*.js|All (*.*)|*.*";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Editor.Document.SaveFile(saveFileDialog1.FileName, LineTerminator.CarriageReturnNewline);
            }
            saveFileDialog1 = null;
        }

        /// <summary>
        /// After a confirmed load the document is marked unmodified, so the freshly loaded text is
        /// not counted as an unsaved edit.
        /// </summary>
        public virtual void LoadFile()
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Javascript (*.js)|*.js|All (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Editor.Document.LoadFile(openFileDialog1.FileName);
                this.mEditor.Document.Modified = false;
            }
            openFileDialog1 = null;
        }

        /// <summary>
        /// An empty hook that subclasses override to write their content to XML.
        /// </summary>
        public virtual void WriteDocument(XmlWriter writer)
        {

        }

        /// <summary>
        /// Opens GoToLine modally, bound to this control's editor.
        /// </summary>
        public void ShowGoToLineWindow()
        {
            GoToLine g = new GoToLine();
            g.Editor = Editor;
            g.ShowDialog();
        }

        /// <summary>
        /// Raises OnShowFindAndReplaceWindow when it has subscribers, so the host can open the
        /// dialog.
        /// </summary>
        protected void NotifyShowFindAndReplaceWindowEvent()
        {
            if (OnShowFindAndReplaceWindow != null)
            {
                OnShowFindAndReplaceWindow(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises OnClassHelp for the selected text. It needs a non-empty selection, a language
        /// that implements IIntelliPrompt, and a non-null service from FindHelpService. MemberName
        /// is set to the selection only when the service has that member, and to "" otherwise.
        /// Exceptions are logged under "fnCheckClassView" rather than rethrown.
        /// </summary>
        protected void ShowHelp(String type)
        {
            String text = Editor.SelectedView.SelectedText;

            try
            {
                if (!String.IsNullOrEmpty(text))
                {
                    if (Editor.Document.Language is IIntelliPrompt)
                    {
                        ISupoortPromptMemberListService obj = ((IIntelliPrompt)Editor.Document.Language).FindHelpService(Editor);
                        if (obj != null)
                        {
                            OnClassHelpArgs arg = new OnClassHelpArgs();
                            arg.Type = type;
                            arg.ClassName = obj.Name;

                            if (obj.HasMember(text)) arg.MemberName = text; else arg.MemberName = "";

                            NotifyOnClassHelp(arg);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.WriteLog("fnCheckClassView", e);
            }
        }

        public event EventHandler<OnEditorStatusChangeArgs> OnEditorStatusChange;
        /// <summary>
        /// Raises the event with this control as sender, and only when it has subscribers.
        /// </summary>
        protected void NotifyOnEditorStatusChange(String status)
        {
            if (OnEditorStatusChange != null) OnEditorStatusChange(this, new OnEditorStatusChangeArgs(status));
        }

        public event EventHandler<OnClassHelpArgs> OnClassHelp;
        /// <summary>
        /// Used by ShowHelp to hand the filled-in help arguments to the host.
        /// </summary>
        protected void NotifyOnClassHelp(OnClassHelpArgs arg)
        {
            if (OnClassHelp != null) OnClassHelp(this, arg);
        }

        public event EventHandler<EventArgs> OnDocumentModifiedChanged;

        public event EventHandler<EventArgs> OnShowFindAndReplaceWindow;

        public event EventHandler<EventArgs> OnSaveReport;

        /// <summary>
        /// Each Notify method checks for subscribers first, because invoking a null event delegate
        /// would throw.
        /// </summary>
        protected void NotifyOnSaveReport()
        {
            if (OnSaveReport != null) OnSaveReport(this, new EventArgs());
        }

        public event EventHandler<EventArgs> OnConnectionChanged;

        protected void NotifyOnConnectionChanged()
        {
            if (OnConnectionChanged != null) OnConnectionChanged(this, new EventArgs());
        }

        public event EventHandler<EventArgs> OnReloadDocument;

        protected void NotifyOnReloadDocument()
        {
            if (OnReloadDocument != null) OnReloadDocument(this, new EventArgs());
        }
        #region Init contorls...
        /// <summary>
        /// init contorls
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.undoToolStripMenuItem = new ToolStripMenuItem();
            this.redoToolStripMenuItem = new ToolStripMenuItem();
            this.ddToolStripMenuItem = new ToolStripSeparator();
            this.cutToolStripMenuItem = new ToolStripMenuItem();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.pasteToolStripMenuItem = new ToolStripMenuItem();
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.selectAllToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.toJavaScriptToolStripMenuItem = new ToolStripMenuItem();
            this.toSQLToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.defineControlsToolStripMenuItem = new ToolStripMenuItem();
            this.insertIncludeJsToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem,
            this.ddToolStripMenuItem,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem2,
            this.selectAllToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toJavaScriptToolStripMenuItem,
            this.toSQLToolStripMenuItem,
            this.toolStripMenuItem3,
            this.defineControlsToolStripMenuItem,
            this.insertIncludeJsToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new Size(170, 270);
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Image = Resource.Undo;
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.Size = new Size(169, 22);
            this.undoToolStripMenuItem.Text = "Undo";
            this.undoToolStripMenuItem.Click += new EventHandler(undoToolStripMenuItem_Click);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Image = Resource.Redo;
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.Size = new Size(169, 22);
            this.redoToolStripMenuItem.Text = "Redo";
            this.redoToolStripMenuItem.Click += new EventHandler(redoToolStripMenuItem_Click);
            // 
            // ddToolStripMenuItem
            // 
            this.ddToolStripMenuItem.Name = "ddToolStripMenuItem";
            this.ddToolStripMenuItem.Size = new Size(166, 6);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = Resource.cut;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new Size(169, 22);
            this.cutToolStripMenuItem.Text = "Cut";
            this.cutToolStripMenuItem.Click += new EventHandler(cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = Resource.copy;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new Size(169, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = Resource.PasteHS;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new Size(169, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new EventHandler(pasteToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = Resource.DeleteHS;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new Size(169, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new EventHandler(deleteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(166, 6);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new Size(169, 22);
            this.selectAllToolStripMenuItem.Text = "Select All";
            this.selectAllToolStripMenuItem.Click += new EventHandler(selectAllToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(166, 6);
            // 
            // toJavaScriptToolStripMenuItem
            // 
            this.toJavaScriptToolStripMenuItem.Name = "toJavaScriptToolStripMenuItem";
            this.toJavaScriptToolStripMenuItem.Size = new Size(169, 22);
            this.toJavaScriptToolStripMenuItem.Text = "To JavaScript";
            this.toJavaScriptToolStripMenuItem.Click += new EventHandler(toJavaScriptToolStripMenuItem_Click);
            // 
            // toSQLToolStripMenuItem
            // 
            this.toSQLToolStripMenuItem.Name = "toSQLToolStripMenuItem";
            this.toSQLToolStripMenuItem.Size = new Size(169, 22);
            this.toSQLToolStripMenuItem.Text = "To SQL";
            this.toSQLToolStripMenuItem.Click += new EventHandler(toSQLToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new Size(166, 6);
            // 
            // defineControlsToolStripMenuItem
            // 
            this.defineControlsToolStripMenuItem.Name = "defineControlsToolStripMenuItem";
            this.defineControlsToolStripMenuItem.Size = new Size(169, 22);
            this.defineControlsToolStripMenuItem.Text = "Creating variables";
            this.defineControlsToolStripMenuItem.Click += new System.EventHandler(this.defineControlsToolStripMenuItem_Click);
            // 
            // insertIncludeJsToolStripMenuItem
            // 
            this.insertIncludeJsToolStripMenuItem.Name = "insertIncludeJsToolStripMenuItem";
            this.insertIncludeJsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.insertIncludeJsToolStripMenuItem.Text = "Insert Include Js";
            this.insertIncludeJsToolStripMenuItem.Click += new System.EventHandler(this.insertIncludeJsToolStripMenuItem_Click);
            // 
            // EditorBase
            // 
            this.Name = "EditorBase";
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Context menu button handlers...
        /// <summary>
        /// Responds to click event from Undo menu button
        /// </summary>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Undo();
        }

        /// <summary>
        /// Responds to click event from Redo menu button
        /// </summary>
        private void redoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Redo();
        }

        /// <summary>
        /// Responds to click event from Cut menu button
        /// </summary>
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cut();
        }

        /// <summary>
        /// Responds to click event from Copy menu button
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Copy();
        }

        /// <summary>
        /// Responds to click event from Paste menu button
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Paste();
        }

        /// <summary>
        /// Responds to click event from Delete menu button
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Delete();
        }

        /// <summary>
        /// Responds to click event from Select All menu button
        /// </summary>
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Selects the whole document in the selected view.
            this.Editor.SelectedView.Selection.SelectAll();
        }

        /// <summary>
        /// Converts the current selection in place.
        /// </summary>
        private void toJavaScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConvertToJScript();
        }


        private void toSQLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConvertToSQL();
        }

        private void defineControlsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnDefinedControlsVariableClick();
        }

        /// <summary>
        /// False by default, so "Creating variables" stays hidden until a subclass sets the flag.
        /// </summary>
        bool useDefinedControlsVariableMenu = false;

        protected bool UseDefinedControlsVariableMenu
        {
            get { return useDefinedControlsVariableMenu; }
            set { useDefinedControlsVariableMenu = value; }
        }

        /// <summary>
        /// An empty hook that runs when "Creating variables" is clicked.
        /// </summary>
        protected virtual void OnDefinedControlsVariableClick()
        {
            
        }

        private void insertIncludeJsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnInsertIncludeClick();
        }

        /// <summary>
        /// False by default, so "Insert Include Js" stays hidden until a subclass sets the flag.
        /// </summary>
        bool useInsertIncludeMenu = false;

        protected bool UseInsertIncludeMenu
        {
            get { return useInsertIncludeMenu; }
            set { useInsertIncludeMenu = value; }
        }

        /// <summary>
        /// An empty hook that runs when "Insert Include Js" is clicked.
        /// </summary>
        protected virtual void OnInsertIncludeClick()
        {

        }

        #endregion

    }

}
