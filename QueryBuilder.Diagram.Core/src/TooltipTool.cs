/*
 * Shows a tooltip when the mouse is pressed on a diagram entity. MouseDown walks the model's
 * paintables in order, and the first one hit by the click sets the diagram control's tooltip under
 * the title "Title". Move and release events do nothing.
 */
using QB.Diagramming.Core;
using System.Windows.Forms;
using QueryBuilder.Diagram.Info;
using QueryBuilder.Diagram.Core;

namespace QueryBuilder.Diagram.Core
{
    public class TooltipTool : AbstractTool, IMouseListener
    {
        public TooltipTool(string name)
            : base(name)
        {

        }
        public bool MouseDown(MouseEventArgs e)
        {
            // The text is read before the hit test, and an entity that is not an IEntity yields an
            // empty tooltip. The break means only the first hit entity in paint order is used.
            foreach (IDiagramEntity entity in base.Controller.Model.Paintables)
            {
                IEntity iEntity = null;
                string tooltipText = string.Empty;
                if ((iEntity = entity as IEntity) != null)
                    tooltipText = iEntity.TooltipText;

                if (entity.Hit(e.Location))
                {
                    DiagramControl diagram = Controller.ParentControl as DiagramControl;
                    diagram.SetTooltipText("Title", tooltipText);
                    break;
                }
            }
            // True is returned whether or not any entity was hit.
            return true;
        }

        public void MouseMove(MouseEventArgs e)
        {
            
        }


        public void MouseUp(MouseEventArgs e)
        {

        }
    }
}
