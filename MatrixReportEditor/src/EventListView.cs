using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MatrixReportEditor
{
    /// <summary>
    /// The events of the API's "Matrix" class as a tree, one folder per target type; double-clicking
    /// an event raises OnEventSelected, and the context menu's Reload asks the host for the document
    /// again (APIDocument.OnReloadDocument).
    /// </summary>
    [ComVisible(false)]
    public class EventListView : TreeView
    {
        private APIDocument mDocument;

        public EventListView()
        {
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Reload", null, (sender, e) => { if (mDocument != null) mDocument.NotifyReloadDocument(); });
            NodeMouseDoubleClick += (sender, e) =>
            {
                Event evt = e.Node.Tag as Event;
                if (evt != null && e.Node.Parent != null && OnEventSelected != null) OnEventSelected(this, new EventNodeClickArgs(evt));
            };
        }

        public event EventHandler<EventNodeClickArgs> OnEventSelected;

        public APIDocument Document
        {
            get { return mDocument; }
            set
            {
                mDocument = value;
                Fill();
            }
        }

        private void Fill()
        {
            BeginUpdate();
            Nodes.Clear();
            Class matrix = mDocument == null || mDocument.Classes == null ? null : mDocument.getClass("Matrix", null);
            if (matrix != null && matrix.Events != null)
            {
                List<Event> events = new List<Event>(matrix.Events);
                events.Sort((a, b) => string.CompareOrdinal(a.TargetType + "/" + a.Name, b.TargetType + "/" + b.Name));
                TreeNode classNode = null;
                foreach (Event evt in events)
                {
                    if (classNode == null || classNode.Text != evt.TargetType)
                    {
                        classNode = Nodes.Add(evt.TargetType ?? "");
                        classNode.Tag = evt;
                    }
                    classNode.Nodes.Add(evt.Name).Tag = evt;
                }
            }
            EndUpdate();
        }
    }
}
