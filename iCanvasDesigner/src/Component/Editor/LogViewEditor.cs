/*
 * Displays a log file fetched through the designer model and lets the user save a full copy of it.
 * ExecuteLogFileView and SaveAsFile both pass LogServer and LogFilePath to
 * mModel.ExecuteLogFileView. They differ only in the callback and the last argument: one callback
 * replaces the editor text and scrolls to the end, the other writes the response to the path
 * carried in Tag. The key handlers share a tick deadline so that Ctrl shortcuts still fire on
 * key-up shortly after Control is released. F5 raises OnRefreshKeyDown for a subscriber to act on.
 */
using System;
using iCanvasDesigner.Models;
using iCANVAS.Common;
using iCANVAS.Module.WebService;
using System.IO;

namespace iCanvasDesigner.Component.Editor
{
    /// <summary>
    /// Shows a log file fetched from a server; saving downloads the whole file rather than writing
    /// the displayed text.
    /// </summary>
    public class LogViewEditor : iCanvasDesigner.Component.Editor.EditorBase
    {
        /// <summary>
        /// Set through Model before ExecuteLogFileView or SaveAsFile is called; both dereference it
        /// outside any try, so a null model throws to the caller.
        /// </summary>
        DesignerModel mModel = null;

        public LogViewEditor()
        {
            this.Editor.AllowDrag = true;
            this.Editor.AllowDrop = true;

            // Key-down opens the Control grace window that key-up reads; both handlers are
            // attached once here and never removed.
            this.Editor.KeyDown += new System.Windows.Forms.KeyEventHandler(Editor_KeyDown);
            this.Editor.KeyUp += new System.Windows.Forms.KeyEventHandler(Editor_KeyUp);
        }

        public DesignerModel Model
        {
            get { return mModel; }
            set { mModel = value; }
        }

        /// <summary>
        /// The override only turns on the line-number margin and creates no document of its own.
        /// </summary>
        protected override void CreateEditorDocument()
        {
            this.Editor.LineNumberMarginVisible = true;
        }

        public override void LoadFile()
        {
            System.Windows.Forms.OpenFileDialog openfile = new System.Windows.Forms.OpenFileDialog();

            openfile.Filter = "LogFile (*.log)|*.log|All (*.*)|*.*";
            if (openfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.Editor.Document.LoadFile(openfile.FileName);
                // Resetting Modified right after loading keeps the freshly loaded text from
                // counting as an unsaved edit.
                this.Editor.Document.Modified = false;
            }
            openfile = null;
        }

        /// <summary>
        /// Passed unchanged to the model on each request; nothing here checks it for null or empty.
        /// </summary>
        public String LogServer { get; set; }

        /// <summary>
        /// Read on each request, so changing it before ExecuteLogFileView or SaveAsFile points the
        /// next request at another file.
        /// </summary>
        public String LogFilePath { get; set; }

        public override void SaveAsFile()
        {
            System.Windows.Forms.SaveFileDialog SFileDialog = new System.Windows.Forms.SaveFileDialog();

            SFileDialog.Filter = "LogFile (*.log)|*.log|All (*.*)|*.*";
            if (SFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen path travels in Tag so the callback knows where to write the
                // downloaded content.
                WebServiceClientArgs webserviceArgs = new WebServiceClientArgs(SaveLogFile_CallBack);
                webserviceArgs.Tag = SFileDialog.FileName;
                // The last argument 0 here, compared with 2000 in ExecuteLogFileView, is what
                // separates a full save request from a view request.
                mModel.ExecuteLogFileView(webserviceArgs, LogServer, LogFilePath, 0);
            }

            SFileDialog = null;
        }


        /// <summary>
        /// The response arrives in ExecuteLogFileView_CallBack, which replaces the whole editor
        /// text rather than appending to it.
        /// </summary>
        public void ExecuteLogFileView()
        {
            WebServiceClientArgs webserviceArgs = new WebServiceClientArgs(ExecuteLogFileView_CallBack);
            mModel.ExecuteLogFileView(webserviceArgs, LogServer, LogFilePath,2000);
        }

        private void ExecuteLogFileView_CallBack(WebServiceClientArgs arg)
        {
            try
            {
                // A failed request leaves the displayed text as it was and shows no message;
                // exceptions are only logged.
                if (arg.Success)
                {
                    this.DocumentText = arg.ResponseData;
                    // The view scrolls to the end so the newest log lines are visible.
                    MoveToScrollBotton();

                }
            }
            catch (Exception err)
            {
                LogManager.WriteLog("ExecuteLogFileView_CallBack", err);
            }
        }

        private void SaveLogFile_CallBack(WebServiceClientArgs arg)
        {
            try
            {
                if (arg.Success)
                {
                    // If Tag is not a string, path is null: File.Exists then returns false and the
                    // StreamWriter constructor throws, which the catch below logs.
                    String path = arg.Tag as String;
                    
                    // An existing file is deleted first, then written fresh with append off.
                    if (System.IO.File.Exists(path))
                    {
                       System.IO.File.Delete(path);
                    }
                    // Without an encoding argument StreamWriter writes UTF-8 without a byte order
                    // mark.
                    using (StreamWriter writer = new StreamWriter(path, false))
                    {
                        writer.Write(arg.ResponseData);
                    }
                }
            }
            catch (Exception err)
            {
                LogManager.WriteLog("SaveLogFile_CallBack", err);
            }
        }


        #region "Editor" 初期化 ^..
        /// <summary>
        /// Zero until Control is first pressed, which is always earlier than the current ticks, so
        /// the window starts closed.
        /// </summary>
        long mBeforeControlKeyDownTime = 0;
        private void Editor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {

            // Example: Control goes down at time T, setting the deadline to T+0.3 s; if Control
            // comes up first and G is released at T+0.2 s, Modifiers is None but the deadline is
            // still ahead, so the go-to-line window opens.
            try
            {
                // Shortcuts also fire when Control was released within the 0.3-second window set
                // in Editor_KeyDown.
                if (!(e.Modifiers == System.Windows.Forms.Keys.Control || mBeforeControlKeyDownTime > DateTime.Now.Ticks)) return;
                // A, F and H are also acted on in Editor_KeyDown while Control is held; G is acted
                // on only here.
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
                LogManager.WriteLog("Editor_KeyUp error ", ex);
            }
        }

        /// <summary>
        /// Raised with this editor as sender and a new empty EventArgs for each F5 key-down.
        /// </summary>
        public event EventHandler<EventArgs> OnRefreshKeyDown;
        private void Editor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Testing KeyCode as well catches Control pressed alone, which opens the window
                // before the letter key arrives.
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
                    // F5 works without modifiers and leaves the reload to whoever subscribes.
                    case System.Windows.Forms.Keys.F5:
                        
                        if (this.OnRefreshKeyDown != null)
                            this.OnRefreshKeyDown(this, new EventArgs());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_KeyDown error ", ex);
            }
        }
        #endregion

    }
}
