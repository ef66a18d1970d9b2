/*
 * Hosts a docked syntax editor for editing SQL text. The constructor builds the editor and gives
 * it a new document. It then loads a language definition from a resource string and sets prompt,
 * margin, outlining and bracket options. Last, it hooks keyboard and prompt events. The SQL
 * property reads and writes the document text directly, and any exception during construction is
 * logged instead of thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace QueryBuilderControl
{
  internal class UIQueryView : UserControl
  {
    #region Controls
    private SyntaxEditor FEditor;
    #endregion
    #region Constructors
    public UIQueryView()
    {
      try
      {
        InitializeComponent();
        // This new document replaces the one assigned in InitializeComponent, so all later
        // document settings apply to this instance.
        FEditor.Document = new Document();
        // A failure while loading the language is caught here, so the rest of the editor setup
        // still runs.
        try
        {
          // The resource is a string but LoadLanguageFromXml reads a stream, so the text is first
          // written as UTF-8 into memory.
          using (MemoryStream AMemory = new MemoryStream())
          {
            using (StreamWriter wr = new StreamWriter(AMemory, Encoding.UTF8))
            {
              wr.Write(Properties.Resources.ActiproSoftware_SQL);
              // Flushing moves the buffered text into the stream, and rewinding to position 0 lets
              // the loader read it from the start.
              wr.Flush();
              AMemory.Position = 0;
              FEditor.Document.LoadLanguageFromXml(AMemory, 0);
            }
          }
        }
        catch (Exception)
        {
        }
        FEditor.IntelliPrompt.DropShadowEnabled = true;
        FEditor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
        FEditor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;
        if (FEditor.IntelliPrompt.MemberList != null)
          FEditor.IntelliPrompt.MemberList.HideOnParentFormDeactivate = true;
        FEditor.LineNumberMarginVisible = true;
        FEditor.Document.LineModificationMarkingEnabled = true;
        FEditor.Document.Outlining.Mode = OutliningMode.Manual;
        FEditor.Document.Filename = "Noname.sql";
        FEditor.BracketHighlightingVisible = true;
        FEditor.BracketHighlightingInclusive = true;
        FEditor.KeyDown += new KeyEventHandler(UIQueryView_KeyDown);
        FEditor.KeyUp += new KeyEventHandler(UIQueryView_KeyUp);
        FEditor.IntelliPromptMemberListClosed += new CancelEventHandler(UIQueryView_IntelliPromptMemberListClosed);
        FEditor.TriggerActivated += new TriggerEventHandler(UIQueryView_TriggerActivated);
        FEditor.KeyTyping += new KeyTypingEventHandler(UIQueryView_KeyTyping);
      }
      catch (Exception E)
      {
        // If setup fails partway, the error is recorded under this tag and the control keeps
        // whatever settings were already applied.
        QueryBuilder.Diagram.Core.LogManager.WriteError("UIQueryView.Init", E);
      }
    }
    #endregion
    #region Handlers
    private void UIQueryView_KeyTyping(object sender, KeyTypingEventArgs e)
    {
    }

    private void UIQueryView_TriggerActivated(object sender, TriggerEventArgs e)
    {
    }

    private void UIQueryView_IntelliPromptMemberListClosed(object sender, CancelEventArgs e)
    {
    }

    private void UIQueryView_KeyUp(object sender, KeyEventArgs e)
    {
    }

    private void UIQueryView_KeyDown(object sender, KeyEventArgs e)
    {
    }
    #endregion

    private void InitializeComponent()
    {
      this.FEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
      this.SuspendLayout();
      // 
      // FEditor
      // 
      this.FEditor.AllowDrop = true;
      this.FEditor.Document = new ActiproSoftware.SyntaxEditor.Document();
      this.FEditor.Dock = System.Windows.Forms.DockStyle.Fill;
      this.FEditor.Location = new System.Drawing.Point(0, 0);
      this.FEditor.Name = "FEditor";
      this.FEditor.Size = new System.Drawing.Size(398, 435);
      this.FEditor.TabIndex = 0;
      this.Controls.Add(this.FEditor);
      this.Name = "UIQueryView";
      this.Size = new System.Drawing.Size(398, 435);
      this.ResumeLayout(false);
    }

    #region Properties
    /// <summary>
    /// Both accessors pass straight through to the editor document, so assigning this property
    /// replaces the text shown in the editor.
    /// </summary>
    public string SQL
    {
      get { return FEditor.Document.Text; }
      set { FEditor.Document.Text = value; }
    }
    #endregion
  }
}
