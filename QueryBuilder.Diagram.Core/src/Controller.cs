/*
 * Diagram controller that registers the tooltip, drag-and-drop and delete tools and a keyboard
 * listener when constructed. Dispose empties and releases those collections and drops the view and
 * parent control.
 */
using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Core
{
    class Controller : ControllerBase
    {
		public Controller(IDiagramControl surface) : base(surface)
		{
			AddTool(new TooltipTool("Tooltip Tool"));
			AddTool(new DiagramDragDropTool("Diagram DragDrop Tool"));
			AddTool(new DeleteTool("Delete Tool"));

			// The keyboard tool receives this controller and goes into keyboardListeners, not the
			// tool list.
			KeyboardTool		keyboardTool = new KeyboardTool(this);
            keyboardListeners.Add(keyboardTool);
		}

       public void Dispose()
        {
            if (keyboardListeners != null)
                keyboardListeners.Clear();
            keyboardListeners = null;

			if(registeredActivity != null) registeredActivity.Clear();

			mView							= null;
			parentControl					= null;

			if(registeredActivity != null) registeredActivity.Clear();

			if(registeredTools != null) registeredTools.Clear();
			registeredTools					= null;
		}

		~Controller()
		{
			Dispose();
		}
	}
}
