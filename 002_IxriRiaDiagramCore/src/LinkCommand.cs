/*
 * Adds or removes a link between two diagram fields as a command run through a controller, then
 * repaints the area around the link's two ends. The constructor stores the command type and the
 * connection, and Redo reads both later. On a do command the link info goes into the document and
 * the connection into the model, both ends are attached, and both parent shapes refresh their
 * links. Any other command type removes both instead.
 */
using System.Drawing;
using System.Collections.Generic;
using Netron.Diagramming.Core;
using IxriRia.Diagram.Info;
using IxriRia.Diagram.Core;


namespace IxriRia.Diagram.Core
{
    public class LinkCommand : Command
    {
        IxriRia.Diagram.Info.LinkConnection mConnection;
        IxriRia.Diagram.Info.enCommandType mCommandType;
        IxriRia.Diagram.Info.LinkInfo mInfo;
        /// <summary>
        /// mInfo is taken from conn.Info here, so Redo adds and removes the same info object that
        /// it later reads From and To through.
        /// </summary>
        public LinkCommand(IController controller, IxriRia.Diagram.Info.enCommandType cmdType, IxriRia.Diagram.Info.LinkConnection conn)
            : base(controller)
        {
            mCommandType = cmdType;
            mConnection = conn;
            mInfo = conn.Info;
        }

        ~LinkCommand()
        {
            mConnection = null;
            mInfo = null;
            this.Controller = null;
        }

        public override void Redo()
        {
            DiagramControl dg = Controller.ParentControl as DiagramControl;
            if ( mCommandType == IxriRia.Diagram.Info.enCommandType.DoCommand )
            {
                dg.Document.Links.Add(mConnection.Info);   
                base.Controller.Model.AddConnection(mConnection);

                // Both ends attach to the LeftConnector of their field's shape. The refresh after
                // this uses the shape of each field's parent instead.
                mInfo.From.Shape.LeftConnector.AttachConnector(mConnection.From);
                mInfo.To.Shape.LeftConnector.AttachConnector(mConnection.To);

                // 연결된 TableShape 의 Link 들을 모두 갱신
                mInfo.From.Parent.Shape.UpdateLinks();
                mInfo.To.Parent.Shape.UpdateLinks();
            }
            else
            {
                dg.Document.Links.Remove(mConnection.Info);
                base.Controller.Model.Remove(mConnection);
            }

            // 연결선 갱신
            Point pt1 = mConnection.From.AttachedTo.Point;
            pt1.Offset(-DiagramOption.ConnectorWidthMargine, -DiagramOption.ConnectorWidthMargine);
            Rectangle rt1 = new Rectangle(pt1, new Size(DiagramOption.ConnectorWidthMargine * 2, DiagramOption.ConnectorWidthMargine * 2));

            Point pt2 = mConnection.To.AttachedTo.Point;
            pt2.Offset(-DiagramOption.ConnectorWidthMargine, -DiagramOption.ConnectorWidthMargine);
            Rectangle rt2 = new Rectangle(pt2, new Size(DiagramOption.ConnectorWidthMargine * 2, DiagramOption.ConnectorWidthMargine * 2));

            Rectangle rt = Rectangle.Union(rt1, rt2);

            base.Controller.View.Invalidate(rt);
        }

        public override void Undo()
        {

        }
    }
}
