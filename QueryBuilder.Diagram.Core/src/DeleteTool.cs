using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using QueryBuilder.Diagram.Info;
using QB.Diagramming.Core;
using System.Drawing.Imaging;

namespace QueryBuilder.Diagram.Core
{
    #region DeleteTool Class
    /// <summary>
    /// Deletes the selected tables or, if none are selected, the selected links
    /// </summary>
    public class DeleteTool : QB.Diagramming.Core.AbstractTool
    {
        public DeleteTool(String toolName)
            : base(toolName)
        { }

        /// <summary>
        /// Runs one delete as soon as the tool is activated: it sorts the current selection by
        /// type, issues a single undoable command for one group, then deactivates itself.
        /// </summary>
        protected override void OnActivateTool()
        {
            base.OnActivateTool();

            ICommand command = null;
            if (Selection.SelectedItems.Count > 0)
            {
                IDiagramEntity diagramEntity;
                List<TableShape> tables = new List<TableShape>();
                List<LinkConnection> links = new List<LinkConnection>();

                for (int i = 0; i < Selection.SelectedItems.Count; i++)
                {
                    diagramEntity = Selection.SelectedItems[i];
                    // Selected entities that are neither a TableShape nor a LinkConnection are not
                    // collected, so they are never deleted.
                    if (diagramEntity is TableShape)
                    {
                        tables.Add(diagramEntity as TableShape);
                    }
                    else if (diagramEntity is LinkConnection)
                    {
                        links.Add(diagramEntity as LinkConnection);
                    }
                }

                // Tables take priority, so when tables and links are both selected, this pass
                // deletes only the tables and leaves the links.
                if (tables.Count > 0)
                {
                    command = new TableCommand(Controller, enCommandType.DELETE, tables.ToArray(), Point.Empty);
                    // The command is registered with the undo manager before Redo is called, and
                    // that Redo call is what carries out the delete for the first time.
                    Controller.UndoManager.AddUndoCommand(command);
                    command.Redo();
                    tables.Clear();
                }
                else if (links.Count > 0)
                {
                    command = new TableCommand(Controller, enCommandType.DELETE, links.ToArray(), Point.Empty);
                    Controller.UndoManager.AddUndoCommand(command);
                    command.Redo();
                    links.Clear();
                }
            }

            // Deactivation also happens when nothing is selected, so each activation acts at most
            // once.
            DeactivateTool();
        }
    }
    #endregion
}
