/*
 * Hosts a WinForms syntax editor inside this WPF user control through FHost, then wires up its
 * events, a context menu, the editor font and a JScript language definition loaded from a
 * resource. Commands arrive from the context menu and from the IMenuCommandSupport members
 * CanExecute, SupportExecute and Execute, and both routes end in the same thin wrappers over the
 * editor's selected view and document. The control also toggles line comments on Ctrl+/, manages
 * span indicator layers, and converts between plain SQL lines and a quoted, concatenated script
 * string. Subclasses extend it through the virtual members. Save, close and find requests are
 * raised as events for the host to handle.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Xml;
using System.IO;

using System.Windows.Forms;
using iCANVAS.Common;

using iCanvasDesigner.Models.API;
using iCanvasDesigner.Models;
using iCANVAS.Localization;


namespace iCanvasDesigner.Component.Editor
{
    /// <summary>
    /// EditorBase.xaml 的互動邏輯
    /// </summary>
    public partial class EditorBase : System.Windows.Controls.UserControl,IMenuCommandSupport
    {

        #region menu
        /// <summary>
        /// Context menu items built in initMenu; contextMenu_Opening recomputes their Enabled and
        /// Visible state each time the menu opens.
        /// </summary>
        ToolStripMenuItem mnuUndo,mnuRedo, mnuCut, mnuCopy, mnuPaste, mnuDelete,mnuSelectAll,mnuToJavaScript,mnuToSQL,mnuVariables;
        #endregion
        /// <summary>
        /// The hosted editor instance behind the Editor property; every wrapper method below works
        /// on it or its SelectedView and Document.
        /// </summary>
        private ActiproSoftware.SyntaxEditor.SyntaxEditor mEditor;

        public EditorBase()
        {
            InitializeComponent();
            
            // The editor must exist before CreateEditorDocument and initMenu run, because both
            // dereference mEditor directly.
            mEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            
            
            // FHost is the WinForms host element declared in the XAML, so the WinForms control is
            // rendered as this element's content.
            this.FHost.Child = mEditor;
            // CreateEditorDocument is virtual and is called from this constructor, so a subclass
            // override runs before the subclass's own constructor body and cannot rely on fields
            // that body sets.
            CreateEditorDocument();
            // Forwards the editor's modified-flag change to OnDocumentModifiedChanged with this
            // control as sender, so listeners see the WPF control rather than the inner editor.
            mEditor.DocumentModifiedChanged += new EventHandler((sender, args) => 
            {
                if (OnDocumentModifiedChanged != null) 
                {
                    OnDocumentModifiedChanged(this, new EventArgs());
                }
            });
            this.mEditor.KeyDown+=new System.Windows.Forms.KeyEventHandler(mEditor_KeyDown);
            // Passes this control to CommandHelper.ActiveControl on every focus gain, so that
            // later menu commands are directed at this editor through its IMenuCommandSupport
            // members.
            this.GotFocus += (sender, e) =>
            {                
                CommandHelper.ActiveControl(this);
            };
            this.LostFocus += (sender, e) =>
            {
            };

            // When the selection changes, the result of CanExecute for Cut and Copy changes, so
            // WPF command state is refreshed from the handler below.
            this.Editor.SelectionChanged += new ActiproSoftware.SyntaxEditor.SelectionEventHandler(Editor_SelectionChanged);

            // The menu is built after the document is set up; its Opening handler reads
            // SelectedView and UndoRedo.
            initMenu();
            //font size
            var defaultFontSize = ConfigManager.DefaultFontSize;
            // A configured size of zero or less falls back to the editor's current font size
            // truncated to an int, for example 9.75 becomes 9.
            if (defaultFontSize <=0)
                defaultFontSize =  (int)this.Editor.Font.Size;

            // EditorFont takes precedence over DefaultFont; if both are empty the editor keeps its
            // own font and the WPF FontFamily is left unchanged.
            if (!string.IsNullOrEmpty(ConfigManager.EditorFont))
            {
                // The WPF FontFamily and the WinForms font are set separately because the hosted
                // WinForms control does not pick up the WPF font.
                this.FontFamily = new System.Windows.Media.FontFamily(ConfigManager.EditorFont);
                this.EditorFont = new System.Drawing.Font(ConfigManager.EditorFont, defaultFontSize);

            }
            else if (!string.IsNullOrEmpty(ConfigManager.DefaultFont))
            {
                this.FontFamily = new System.Windows.Media.FontFamily(ConfigManager.DefaultFont);
                this.EditorFont = new System.Drawing.Font(ConfigManager.DefaultFont, defaultFontSize);

            }


        }

        /// <summary>
        /// InvalidateRequerySuggested makes WPF call CanExecute again for bound commands, so
        /// toolbar and menu state follow the current selection.
        /// </summary>
        private void Editor_SelectionChanged(object sender, ActiproSoftware.SyntaxEditor.SelectionEventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Builds the editor's WinForms context menu; each item's Click handler calls the same
        /// public method that Execute uses for the matching command.
        /// </summary>
        private void initMenu()
        {
            System.Windows.Forms.ContextMenuStrip m = new System.Windows.Forms.ContextMenuStrip();
            this.mEditor.ContextMenuStrip = m;

            // Enabled and visible state is not set here but on every opening, so it reflects the
            // selection and undo history at that moment.
            m.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);




            mnuUndo = new System.Windows.Forms.ToolStripMenuItem();
            mnuUndo.Image = (System.Drawing.Image)iCANVAS.Localization.LocalizationHelper.getImage("Undo");
            mnuUndo.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_UNDO", "Undo");                        
            mnuUndo.Click+= new System.EventHandler(mnuUndo_Click);
            m.Items.Add(mnuUndo);

            mnuRedo = new System.Windows.Forms.ToolStripMenuItem();
            mnuRedo.Image = (System.Drawing.Image)iCANVAS.Localization.LocalizationHelper.getImage("Redo");
            mnuRedo.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_REDO", "Redo");            
            mnuRedo.Click += new System.EventHandler(mnuRedo_Click);
            m.Items.Add(mnuRedo);

            m.Items.Add(new System.Windows.Forms.ToolStripSeparator());


            mnuCut = new System.Windows.Forms.ToolStripMenuItem();
            mnuCut.Image = (System.Drawing.Image)iCANVAS.Localization.LocalizationHelper.getImage("Cut");
            mnuCut.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_CUT", "Cut");            
            mnuCut.Click += new System.EventHandler(mnuCut_Click);
            m.Items.Add(mnuCut);

            mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
            mnuCopy.Image = (System.Drawing.Image)iCANVAS.Localization.LocalizationHelper.getImage("Copy");
            mnuCopy.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_COPY", "Copy");                        
            mnuCopy.Click += new System.EventHandler(mnuCopy_Click);
            m.Items.Add(mnuCopy);

            mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
            mnuPaste.Image = (System.Drawing.Image)iCANVAS.Localization.LocalizationHelper.getImage("Paste");
            mnuPaste.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_PASTE", "Paste");            
            mnuPaste.Click += new System.EventHandler(mnuPaste_Click);
            m.Items.Add(mnuPaste);

            mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            mnuDelete.Image = (System.Drawing.Image)iCANVAS.Localization.LocalizationHelper.getImage("Delete");
            mnuDelete.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_DELETE", "Delete");            
            mnuDelete.Click += new System.EventHandler(mnuDelete_Click);
            m.Items.Add(mnuDelete);

            m.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            // Select All has no icon and is always enabled in contextMenu_Opening.
            mnuSelectAll = new System.Windows.Forms.ToolStripMenuItem();             
            mnuSelectAll.Text= iCANVAS.Localization.LocalizationHelper.getString("MNU_SELECTALL", "Select All"); 
            mnuSelectAll.Click+=new System.EventHandler(mnuSelectAll_Click);
            m.Items.Add(mnuSelectAll);

            m.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            // The two conversion items are shown only when SupportConvertScript is true; see
            // ConvertToJScript and ConvertToSQL for the text they produce.
            mnuToJavaScript = new System.Windows.Forms.ToolStripMenuItem();            
            mnuToJavaScript.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_TO_JAVASCRIPT", "To JavaScript"); 
            mnuToJavaScript.Click+=new System.EventHandler(mnuToJavaScript_Click);
            m.Items.Add(mnuToJavaScript);


            mnuToSQL = new System.Windows.Forms.ToolStripMenuItem();
            mnuToSQL.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_TO_SQL", "To SQL");
            mnuToSQL.Click += new System.EventHandler(mnuToSQL_Click);
            m.Items.Add(mnuToSQL);

            // Visible only when a subclass sets UseDefinedControlsVariableMenu; the click goes to
            // the virtual OnDefinedControlsVariableClick, which does nothing here.
            mnuVariables = new System.Windows.Forms.ToolStripMenuItem();
            mnuVariables.Text = iCANVAS.Localization.LocalizationHelper.getString("MNU_DEFINE_VARIABLES", "Varaibles");
            mnuVariables.Click += new System.EventHandler(mnuVariables_Click);
            m.Items.Add(mnuVariables);

        }

        /// <summary>
        /// Reuses CanExecute so the context menu and the main menu agree on which clipboard and
        /// undo commands are available.
        /// </summary>
        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mnuUndo.Enabled = CanExecute(enMenuCommandType.Undo);
            mnuRedo.Enabled = CanExecute(enMenuCommandType.Redo);
            mnuCut.Enabled = CanExecute(enMenuCommandType.Cut);
            mnuCopy.Enabled = CanExecute(enMenuCommandType.Copy);
            mnuPaste.Enabled = CanExecute(enMenuCommandType.Paste);
            mnuDelete.Enabled = CanExecute(enMenuCommandType.Delete);
            mnuSelectAll.Enabled = true;

            // With SupportConvertScript the conversion items are visible but enabled only when
            // some text is selected, since both conversions rewrite only the selection.
            if (SupportConvertScript)
            {
                mnuToJavaScript.Visible = true;
                mnuToSQL.Visible = true;
                if (string.IsNullOrEmpty(this.Editor.SelectedView.SelectedText))
                {
                    mnuToJavaScript.Enabled = false;
                    mnuToSQL.Enabled = false;
                }
                else
                {
                    mnuToJavaScript.Enabled = true;
                    mnuToSQL.Enabled = true;
                }

            }
            else
            {
                mnuToJavaScript.Visible = false;
                mnuToSQL.Visible = false;
            }

            // Read on every opening, so a subclass can change UseDefinedControlsVariableMenu at
            // any time.
            mnuVariables.Visible = UseDefinedControlsVariableMenu;
            
         }
        #region menu
        /// <summary>
        /// Set by the host or a subclass to expose the To JavaScript and To SQL context menu items.
        /// </summary>
        public bool SupportConvertScript { get; set; }

        private void mnuToSQL_Click(object sender, EventArgs e)
        {
            ConvertToSQL();
        }
        private void mnuVariables_Click(object sender, EventArgs e)
        {
            OnDefinedControlsVariableClick();
        }
        private void mnuToJavaScript_Click(object sender, EventArgs e)
        {
            ConvertToJScript();
        }

        private void mnuSelectAll_Click(object sender, EventArgs e)
        {
            this.Editor.SelectedView.Selection.SelectAll();
        }

        private void mnuDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }

        private void mnuPaste_Click(object sender, EventArgs e)
        {
            Paste();
        }

        private void mnuCopy_Click(object sender, EventArgs e)
        {
            Copy();
        }

        private void mnuCut_Click(object sender, EventArgs e)
        {
            Cut();
        }

        private void mnuRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        private void mnuUndo_Click(object sender, EventArgs e)
        {
            Undo();
        }
        #endregion
        /// <summary>
        /// Attaches EditorDocument to the editor, loads the JScript language definition and sets
        /// IntelliPrompt, line number and outlining options; any exception stops the remaining
        /// steps without being reported.
        /// </summary>
        protected virtual void CreateEditorDocument()
        {
            try{
                // A subclass may assign EditorDocument before this runs; only when it is null is a
                // new document created.
                if (EditorDocument == null)
                {
                    EditorDocument = new ActiproSoftware.SyntaxEditor.Document();

                }
                mEditor.Document = EditorDocument;

                // The language definition is an XML string resource; when it is empty no language
                // is loaded and Document.Language stays whatever the document already had.
                var jsText = Resource.ActiproSoftware_JScript;
                if (!string.IsNullOrEmpty(jsText))
                {
                    using (MemoryStream stream = new MemoryStream())
                    {

                        using (StreamWriter sw = new StreamWriter(stream, System.Text.Encoding.UTF8))
                        {
                            sw.Write(jsText);
                            sw.Flush();
                            // The writer has just filled the stream and left it positioned at the
                            // end, so the position is reset to 0 before the loader reads it.
                            stream.Position = 0;
                            mEditor.Document.LoadLanguageFromXml(stream, 0);
                        }
                    }
                }

                
                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;

                // MemberList is checked for null before its property is set; the other
                // IntelliPrompt objects are used without a check.
                if (this.Editor.IntelliPrompt.MemberList != null)
                {
                    this.Editor.IntelliPrompt.MemberList.HideOnParentFormDeactivate = true;
                }

                this.Editor.LineNumberMarginVisible = true;
                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;

                // These options are set on EditorDocument, which is the same object as
                // mEditor.Document after the assignment above.
                EditorDocument.LineModificationMarkingEnabled = true;
                EditorDocument.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
            }
            catch (Exception) {
            }
        }

        #region Key
        /// <summary>
        /// Implements Ctrl+/ as a toggle: the selection is uncommented when every selected line
        /// already starts with the language's line comment delimiter, otherwise it is commented.
        /// </summary>
        private void mEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                //See :
                //ActiproSoftware.SyntaxEditor.SelectedView.CommentLines()
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    // KeyData must equal exactly Control plus OemQuestion, so Ctrl+Shift+/ or
                    // Ctrl+Alt+/ do not match this case.
                    switch (e.KeyData)
                    { 
                        //Ctrl+/
                        case System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.OemQuestion:
                                // Without a language, or with a language that has no line comment
                                // delimiter, the key does nothing.
                                if ( mEditor.Document==null ||    mEditor.Document.Language == null)
                                    break;

                                string lineComment = mEditor.Document.Language.LineCommentDelimiter;
                                if(string.IsNullOrEmpty(lineComment))
                                    break;


                                // Blank lines are dropped, so they never prevent uncommenting;
                                // with an empty selection the list is empty.
                                var lis = this.Editor.SelectedView.SelectedText.Split('\n', '\r').Where(q => !string.IsNullOrEmpty(q)).ToList();

                                // Starts as true, so an empty list leaves it true and takes the
                                // UncommentLines path; any one line without a leading delimiter,
                                // after trimming, switches to commenting.
                                bool bUncomment = true;
                                foreach (string line in lis)
                                {
                                    if (!line.Trim().StartsWith(lineComment))
                                    {
                                        bUncomment = false;
                                        break;
                                    }
                                }
                                if (bUncomment)
                                {
                                    UncommentLines();
                                }
                                else
                                {
                                    CommentLines();
                                }
                                break;

                    }
                }
            }
            catch
            { 
            
            }
        }

        #endregion
        /// <summary>
        /// Public access to the hosted editor; GoToLine and the indent and comment commands use it
        /// directly.
        /// </summary>
        public ActiproSoftware.SyntaxEditor.SyntaxEditor Editor
        {
            get
            {
                return mEditor;
            }
            set 
            {
                mEditor = value;
            }
        }
        /// <summary>
        /// The document that CreateEditorDocument attaches to the editor; subclasses can preset it
        /// before that method runs.
        /// </summary>
        protected ActiproSoftware.SyntaxEditor.Document EditorDocument { get; set; }

        #region SpanIndicator
        

        /// <summary>
        /// Removes every span indicator layer, including layers created under different keys.
        /// </summary>
        public void ClearSpanIndicator()
        {
            this.Editor.Document.SpanIndicatorLayers.Clear();
        }

        /// <summary>
        /// Adds an indicator to the layer named layerKey and creates that layer on first use;
        /// layerDisplayPriority is applied only when the layer is created.
        /// </summary>
        public void AddSpanIndicator(string layerKey, int layerDisplayPriority, ActiproSoftware.SyntaxEditor.SpanIndicator indicator, ActiproSoftware.SyntaxEditor.TextRange textRange)
        {
            //If the length is 0,Do nothing
            if (textRange.AbsoluteLength == 0)
            {
                // A zero-length range is ignored unless the indicator's Name is "Custom", so only
                // custom indicators can mark an empty span.
                if (indicator.Name != "Custom")
                    //Do nothing
                    return;
            }
            // The layer lookup returns null when no layer has this key, which triggers the
            // creation below.
            ActiproSoftware.SyntaxEditor.SpanIndicatorLayer syntaxErrorIndicatorLayer = this.Editor.Document.SpanIndicatorLayers[layerKey];
            if (syntaxErrorIndicatorLayer == null)
            {
                syntaxErrorIndicatorLayer = new ActiproSoftware.SyntaxEditor.SpanIndicatorLayer(layerKey, layerDisplayPriority);
                this.Editor.Document.SpanIndicatorLayers.Add(syntaxErrorIndicatorLayer);
            }
            //Prevent duplicating indicators 
            if (syntaxErrorIndicatorLayer.OverlapsWith(textRange))
            {
                return;
            }

            // Reached only when the layer reports no overlap with textRange, so a second indicator
            // covering any part of an already marked range is dropped.
            syntaxErrorIndicatorLayer.Add(indicator, textRange);
        }
        #endregion

        /// <summary>
        /// Write-only; the constructor uses it to apply the configured font to the WinForms editor.
        /// </summary>
        public System.Drawing.Font EditorFont { set { mEditor.Font = value; } }

        public void HideIntelliPrompt()
        {
            mEditor.IntelliPrompt.ParameterInfo.Hide();
        }

        /// <summary>
        /// Reads and writes the document's Modified flag; Execute(Save) does nothing when it is
        /// false, and LoadFile clears it.
        /// </summary>
        public bool IsModified 
        {
            get { return mEditor.Document.Modified; }
            set { mEditor.Document.Modified = value; }
        }

        /// <summary>
        /// Replaces the whole document text when set.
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

        public void MoveToScrollBotton()
        {
            this.Editor.SelectedView.ScrollToDocumentEnd();
        }

        /// <summary>
        /// Empty hook for subclasses; WriteDocument is its empty counterpart for writing XML.
        /// </summary>
        public virtual void ReadElement()
        {
        }

        #region Clilpboard
        //Cut
        public void Cut()
        {
            this.Editor.SelectedView.CutToClipboard();
        }

        /// <summary>
        /// Turns each selected line into a line of a string concatenation, for example the
        /// selection select * from t becomes sql = " " followed by a line with +
        /// "\n&lt;tab&gt;select * from t " and a closing semicolon.
        /// </summary>
        public  void ConvertToJScript()
        {
            try
            {
                var text = this.Editor.SelectedView.SelectedText;
                if (!string.IsNullOrEmpty(text))
                {
                    
                    // Double quotes are escaped first so they stay inside the generated string
                    // literals; ConvertToSQL reverses this replacement.
                    text = text.Replace("\"", "\\\"");
                    // Empty lines are removed, so blank lines in the selection do not appear in
                    // the output.
                    var lines = text.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    StringBuilder sb = new StringBuilder();
                    // The generated variable name is always sql, and the result replaces the
                    // selection.
                    sb.Append("sql = \" \"");
                    foreach (var line in lines)
                    {
                        sb.AppendLine();
                        // In this format string \\n yields a literal backslash-n in the output
                        // while \t yields a real tab character; ConvertToSQL strips exactly this
                        // prefix.
                        sb.AppendFormat("    + \"\\n\t{0} \"", line);
                    }
                    sb.Append(";");

                    this.Editor.SelectedView.SelectedText = sb.ToString();
                }
            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Reverses ConvertToJScript: lines of the form + "\n&lt;tab&gt;text " become text, and any
        /// other line, including the sql = " " line, is kept unchanged.
        /// </summary>
        public void ConvertToSQL()
        {
            try
            {
                var text = this.Editor.SelectedView.SelectedText;
                if (!string.IsNullOrEmpty(text))
                {

                    // Unescaping happens before parsing, so the last double quote on a line is the
                    // closing quote of the literal.
                    text = text.Replace("\\\"", "\"");
                    var lines = text.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    StringBuilder sb = new StringBuilder();

                    int spos=-1;
                    int epos = -1;
                    foreach (var line in lines)
                    {

                        // Both positions are reset for every line; a line keeps its text only when
                        // both markers are found with epos after spos.
                        spos = -1;
                        epos = -1;
                        // Trimming is used only for the pattern tests; the offsets are taken on
                        // the untrimmed line, so the leading spaces ConvertToJScript adds do not
                        // matter.
                        string parseText=line.Trim();
                        try
                        {
                            if (parseText.StartsWith("+"))
                            {
                                parseText = parseText.Substring(1).Trim();
                                // The literal may end with a quote or with the closing semicolon,
                                // so the last line of a ConvertToJScript result is also
                                // recognised.
                                if (parseText.StartsWith("\"") && (parseText.EndsWith("\"") || parseText.EndsWith(";")))
                                {

                                    spos = line.IndexOf("\"") + 1;
                                    parseText = parseText.Substring(1);
                                    // Each prefix found moves spos further: after the opening
                                    // quote, then past the two characters of the literal \n, then
                                    // past the tab.
                                    if (parseText.StartsWith("\\n"))
                                    {
                                        spos = line.IndexOf("\\n") + 2;
                                        parseText = parseText.Substring(2);
                                        if (parseText.StartsWith("\t"))
                                            spos = line.IndexOf("\t") + 1;
                                    }
                                    // The closing quote is the last quote on the line; for "...t
                                    // ";, epos points at the quote before the semicolon.
                                    epos = line.LastIndexOf("\"");
                                }
                            }
                            // For + "\n<tab>select * from t " the text between spos and epos is
                            // select * from t with its trailing space, which is kept.
                            if (spos >= 0 && epos > spos)
                            {
                                sb.Append(line.Substring(spos, epos - spos));
                                sb.AppendLine();
                            }
                            else 
                            {
                                sb.Append(line);
                                sb.AppendLine();
                            }
                        }
                        catch (Exception)
                        {
                            // If extracting the text throws, the line is copied unchanged so no
                            // input line is lost.
                            sb.Append(line);
                            sb.AppendLine();
                        }
                    }

                    this.Editor.SelectedView.SelectedText = sb.ToString();
                }
            }
            catch (Exception) { }
        }
        //Copy
        public void Copy()
        {
            this.Editor.SelectedView.CopyToClipboard();
        }
        //Paste
        public void Paste()
        {
            this.Editor.SelectedView.PasteFromClipboard();
        }
        //Delete
        public void Delete()
        {
            this.Editor.SelectedView.Delete();
        }


        //Undo
        public void Undo()
        {
            this.Editor.Document.UndoRedo.Undo();
        }

        //Redo
        public void Redo()
        {
            this.Editor.Document.UndoRedo.Redo();
        }
        #endregion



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
        /// Replaces the current selection with text, or inserts it at the caret when nothing is
        /// selected.
        /// </summary>
        public void setSelectedText(string text) 
        {
            if (this.Editor.SelectedView != null)
                this.Editor.SelectedView.SelectedText = text;
            else
            {
                this.Editor.Document.Text = this.Editor.Document.Text + text;
                this.Editor.SelectedView.GoToLine(this.Editor.Document.Lines.Count - 1);
            }
        }

        public APIDocument APIDocument { get; set; }
        /// <summary>
        /// Stores the API description and hands it to the document's language; the language must
        /// implement IIntelliPrompt for the cast to succeed, and the text argument is not used
        /// here.
        /// </summary>
        public virtual void setAPIDocument(APIDocument api,string text) 
        {
            APIDocument = api;
            ((IIntelliPrompt)this.Editor.Document.Language).API = api;
        }

        /// <summary>
        /// Shows a save dialog with a JavaScript filter and writes the document with CR LF line
        /// endings; cancelling the dialog writes nothing.
        /// </summary>
        public virtual void SaveAsFile()
        {
            System.Windows.Forms.SaveFileDialog f = new System.Windows.Forms.SaveFileDialog();
            f.Filter = "Javascript (*.js)|*.js|All (*.*)|*.*";
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Editor.Document.SaveFile(f.FileName, ActiproSoftware.SyntaxEditor.LineTerminator.CarriageReturnNewline);
            }
            f = null;

        }
        /// <summary>
        /// Shows an open dialog and replaces the document with the chosen file's contents.
        /// </summary>
        public virtual void LoadFile()
        {
            System.Windows.Forms.OpenFileDialog f = new System.Windows.Forms.OpenFileDialog();
            f.Filter = "Javascript (*.js)|*.js|All (*.*)|*.*";
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Editor.Document.LoadFile(f.FileName);
                // The loaded content counts as unmodified, so Execute(Save) ignores it until the
                // user edits it.
                mEditor.Document.Modified = false;
            }
            f = null;
        }
        public virtual void WriteDocument(XmlWriter writer)
        {
        }

        /// <summary>
        /// Opens the GoToLine dialog modally, centred on its parent, and gives it this editor to
        /// act on.
        /// </summary>
        public void ShowGoToLineWindow()
        {
            GoToLine f = new GoToLine();
            f.Editor = this.Editor;
            f.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            f.ShowDialog();
        }

        #region Event OnShowFindAndReplaceWindow
        /// <summary>
        /// Execute(Find) calls this; the find window itself is left to whoever subscribes to
        /// OnShowFindAndReplaceWindow.
        /// </summary>
        protected void NotifyShowFindAndReplaceWindowEvent()
        {
            if (OnShowFindAndReplaceWindow != null)
            {
                OnShowFindAndReplaceWindow(this, new System.EventArgs());
            }
        }
        #endregion

        #region event handle
        /// <summary>
        /// Raised whenever the editor's modified flag changes, with this control as sender.
        /// </summary>
        public event EventHandler<EventArgs> OnDocumentModifiedChanged;
        public event EventHandler<EventArgs> OnShowFindAndReplaceWindow;
        public event EventHandler<EventArgs> OnSaveReport;
        public event EventHandler<EventArgs> OnCloseEditor;

      
        /// <summary>
        /// Virtual so a subclass can save directly; this version only raises OnSaveReport and does
        /// nothing when there are no subscribers.
        /// </summary>
        public virtual void NotifyOnSaveReport() 
        {
            if (OnSaveReport != null)
                OnSaveReport(this, new EventArgs());
        }
        #endregion

        /// <summary>
        /// Is Applid show variable menu
        /// </summary>
        protected bool UseDefinedControlsVariableMenu { get; set; }


        /// <summary>
        /// Called from the Variables context menu item; this version does nothing.
        /// </summary>
        protected virtual void OnDefinedControlsVariableClick()
        { }

        #region IMenuCommandSupport
        /// <summary>
        /// Reports whether a command is available right now: clipboard commands depend on the
        /// selection, undo and redo on the history, indent and comment commands on the document not
        /// being read-only; any unlisted type returns false.
        /// </summary>
        public bool CanExecute(iCanvasDesigner.Models.enMenuCommandType t)
        {
            switch (t)
            {
                case enMenuCommandType.Copy:
                case enMenuCommandType.Cut:
                    return !string.IsNullOrEmpty(this.Editor.SelectedView.SelectedText);               
                case enMenuCommandType.Paste:
                    return this.Editor.SelectedView.CanPaste;
                case enMenuCommandType.Delete:
                    return this.Editor.SelectedView.CanDelete;
                case enMenuCommandType.Undo:
                    return this.Editor.Document.UndoRedo.CanUndo;
                case enMenuCommandType.Redo:
                    return this.Editor.Document.UndoRedo.CanRedo;
                case enMenuCommandType.Find:
                    return true;
                case enMenuCommandType.Indent:
                case enMenuCommandType.Outdent:
                case enMenuCommandType.LineComment:
                case enMenuCommandType.LineUnComment:
                    return !this.Editor.Document.ReadOnly;
                case enMenuCommandType.Save:
                case enMenuCommandType.SaveAs:
                case enMenuCommandType.Close:
                    return true;
                default:
                    return false;
            }


        }
        /// <summary>
        /// Lists the command types this control handles at all, independent of the current state;
        /// CanExecute decides whether each one is enabled.
        /// </summary>
        public bool SupportExecute(iCanvasDesigner.Models.enMenuCommandType t)
        {
            switch (t)
            {
                case enMenuCommandType.Cut:
                case enMenuCommandType.Copy:
                case enMenuCommandType.Paste:
                case enMenuCommandType.Delete:
                case enMenuCommandType.Undo:
                case enMenuCommandType.Redo:
                case enMenuCommandType.Find:
                case enMenuCommandType.Indent:
                case enMenuCommandType.Outdent:
                case enMenuCommandType.LineComment:
                case enMenuCommandType.LineUnComment:
                case enMenuCommandType.Save:
                case enMenuCommandType.SaveAs:
                case enMenuCommandType.Close:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a command and returns true when it was handled; unlisted types return false without
        /// any action.
        /// </summary>
        public bool Execute(iCanvasDesigner.Models.enMenuCommandType t)
        {
            switch (t)
            { 
                case enMenuCommandType.Copy:
                    Copy();
                    return true;
                case enMenuCommandType.Paste:
                    Paste();
                    return true;
                case enMenuCommandType.Delete:
                    Delete();
                    return true;
                case enMenuCommandType.Cut:
                    Cut();
                    return true;
                case enMenuCommandType.Undo:
                    Undo();
                    return true;
                case enMenuCommandType.Redo:
                    Redo();
                    return true;

                case enMenuCommandType.Indent:
                    this.Editor.SelectedView.Indent();
                    return true;
                case enMenuCommandType.Outdent:
                    this.Editor.SelectedView.Outdent();
                    return true;
                case enMenuCommandType.LineComment:
                    this.Editor.SelectedView.CommentLines();
                    return true;
                case enMenuCommandType.LineUnComment:
                    this.Editor.SelectedView.UncommentLines();
                    return true;
                case enMenuCommandType.Find:
                    NotifyShowFindAndReplaceWindowEvent();
                    return true;
                case enMenuCommandType.Save:
                    // Save is refused and returns false when the document has no changes, even
                    // though CanExecute(Save) always reports true.
                    if (!this.Editor.Document.Modified)
                    {                        
                        return false;
                    }
                    NotifyOnSaveReport();
                    return true;
                case enMenuCommandType.SaveAs:
                    SaveAsFile();
                    return true;
                case enMenuCommandType.Close:
                    // Closing is delegated to the host through OnCloseEditor; the result is true
                    // even when nobody subscribes.
                    if (OnCloseEditor != null)
                    {
                        OnCloseEditor(this, new System.EventArgs());
                    }
                 return true;
            }
            return false;
        }
        #endregion
    }
}
