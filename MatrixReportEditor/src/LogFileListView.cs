/*
 * Shows server log files in a tree and lets the user refresh the list, open a file, save it
 * elsewhere or delete it, each through a new ServerLogReader given this control and ServiceURL. A
 * right-click records the clicked File node in two fields that the SaveAs and Delete menu handlers
 * then read, so those actions target the node under the latest right-click. Opening a file by
 * double-click and deleting one are reported to listeners through the two events, both carrying
 * LogTextViewEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MatrixReportEditor.Common;
using IXRIRIA.Trace;

namespace MatrixReportEditor
{
	public class LogFileListView : TreeView
	{
        /// <summary>
        /// Base address passed to every ServerLogReader call; only opening a file checks it for
        /// empty before calling.
        /// </summary>
        public string ServiceURL { get; set; }

        /// <summary>
        /// Set only by a right-click on a File node and cleared on every mouse-down, so SaveAs and
        /// Delete do nothing unless the latest press was such a right-click.
        /// </summary>
        private LogModelNode _ContextMenuLogTag;
        private TreeNode _ContextMenuNode;
        private ToolStripMenuItem numRefresh;
        private ToolStripMenuItem numSaveAs;
        private ToolStripMenuItem numDelete;

        /// <summary>
        /// Guards UpdateLogs so the list is fetched from the server once; later fetches come from
        /// the Refresh menu item.
        /// </summary>
        private bool mIsLoaded = false;

        public LogFileListView()
        {
            ContextMenuStrip numMenuStrip = new ContextMenuStrip();

            numRefresh = new ToolStripMenuItem("Refresh");
            numRefresh.Click += (sender, e) => { ReadServerLogList(); } ;
            numMenuStrip.Items.Add(numRefresh);

            numSaveAs = new ToolStripMenuItem("SaveAs");
            numSaveAs.Click += (sender, e) => { SaveAsServerLog(); };
            numMenuStrip.Items.Add(numSaveAs);

            numDelete = new ToolStripMenuItem("Delete");
            numDelete.Click += (sender, e) => { RemoveServerLog(); };
            numMenuStrip.Items.Add(numDelete);

            this.ContextMenuStrip = numMenuStrip;

            AfterExpand += new TreeViewEventHandler(LogFileListView_AfterExpand);
            AfterCollapse += new TreeViewEventHandler(LogFileListView_AfterCollapse);
            NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(LogFileListView_NodeMouseDoubleClick);
            MouseDown += new MouseEventHandler(LogFileListView_MouseDown);
        }

        public void UpdateLogs()
        {
            if (!mIsLoaded)
            {
                mIsLoaded = true;
                ReadServerLogList();
            }
        }

        private void ReadServerLogList()
        {
            try
            {
                // Disabling the tree blocks input while the list is read; any exception is ignored
                // and finally re-enables the tree either way.
                this.Enabled = false;

                ServerLogReader au = new ServerLogReader();
                string alFile = au.ReadFileList(this, ServiceURL);
                au = null;
            }
            catch (System.Exception)
            {
            }
            finally
            {
                this.Enabled = true;
            }
        }

        private void SaveAsServerLog()
        {
            try
			{
                if (_ContextMenuLogTag == null) return;

                ServerLogReader au = new ServerLogReader();
                au.SaveServerLog(this, _ContextMenuLogTag, ServiceURL);
                au = null;
			}
			catch (System.Exception ax)
			{
                MessageBoxEx.Show(ax.ToString());
			}			
        }

        private void RemoveServerLog()
        {
            try
			{
                if (_ContextMenuLogTag == null)
				{
					return;
				}
				
				ServerLogReader au = new ServerLogReader();
				string result = au.DeleteServerLog(this, _ContextMenuLogTag, ServiceURL);
				// Only this exact reply counts as success; any other result leaves the node in
				// place and raises no event.
				if ("<@OK@>".Equals(result))
                {
                    if (_ContextMenuNode != null)
                    {
                        _ContextMenuNode.Remove();
                    }
                    if (OnLogFileDeleted != null)
                    {
                        // The event name joins server and file name with no separator, e.g. Server
                        // "srv" and Name "a.log" give "srva.log", and the content is empty.
                        OnLogFileDeleted(this, new LogTextViewEventArgs(_ContextMenuLogTag.Server + _ContextMenuLogTag.Name, _ContextMenuLogTag.Name, ""));
                    }
				}
				au = null;
            }
            catch (Exception ax)
            {
                MessageBoxEx.Show(ax.ToString());
            }
        }  

        private void ReadServerLogFile(LogModelNode tag)
        {
            try
            {
                // Does nothing for nodes without a LogModelNode tag, non-File nodes or an empty
                // ServiceURL; read failures are also swallowed, so listeners hear nothing in those
                // cases.
                if (tag == null) return;
                if (!tag.Type.Equals("File")) return;
                if (string.IsNullOrEmpty(ServiceURL))
                {
                    return;
                }

                ServerLogReader au = new ServerLogReader();
                string alFile = au.ReadFileText(this, ServiceURL, 2000, tag);
                au = null;

                if (OnLogTextReadCompleted != null)
                {
                    OnLogTextReadCompleted(this, new LogTextViewEventArgs(tag.Server + tag.Name, tag.Name, alFile));
                }
            }
            catch (System.Exception)
            {
            }
        }

        void LogFileListView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Only image indices 0 and 1 are toggled, to 0 on collapse and 1 on expand; nodes with
            // index 2 or more keep their own image.
            if (e.Node.ImageIndex >= 2) return;
            e.Node.ImageIndex = e.Node.SelectedImageIndex = 0;
        }

        void LogFileListView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node.ImageIndex >= 2) return;
            e.Node.ImageIndex = e.Node.SelectedImageIndex = 1;
        }
     
        void LogFileListView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            LogModelNode tag = e.Node.Tag as LogModelNode;
            ReadServerLogFile(tag);
        }

        private void LogFileListView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Runs for every button, so a left click also clears the targets and hides SaveAs
                // and Delete, while Refresh stays visible.
                _ContextMenuLogTag = null;
                _ContextMenuNode = null;

                this.numSaveAs.Visible = false;
                this.numDelete.Visible = false;

                if (e.Button == MouseButtons.Right)
                {
                    Point p = new Point(e.X, e.Y);
                    TreeNode tn = GetNodeAt(p);

                    if (tn != null && tn.Tag is LogModelNode)
                    {
                        LogModelNode ln = tn.Tag as LogModelNode;

                        if (ln != null)
                        {
                            // Only File nodes become menu targets; right-clicking any other node
                            // leaves the menu with Refresh alone.
                            if (ln.Type == "File")
                            {
                                _ContextMenuLogTag = ln;
                                _ContextMenuNode = tn;
                                this.numSaveAs.Visible = true;
                                this.numDelete.Visible = true;
                                this.SelectedNode = tn;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public event EventHandler<LogTextViewEventArgs> OnLogTextReadCompleted;
        public event EventHandler<LogTextViewEventArgs> OnLogFileDeleted;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

    }

    /// <summary>
    /// Payload for both events: Name is server plus file name, Caption is the file name and
    /// LogContent the read text, empty on delete.
    /// </summary>
    public class LogTextViewEventArgs : EventArgs
    {
        public LogTextViewEventArgs()
        {
        }

        public LogTextViewEventArgs(string name, string caption, string text)
        {
            Name = name;
            Caption = caption;
            LogContent = text;
        }

        public string Name { get; set; }
        public string Caption { get; set; }
        public string LogContent { get; set; }
    }
}
