using QB.Diagramming.Core;
using System.Drawing;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// The line of a join between two fields. It belongs to its LinkInfo, and its ends attach to the
    /// fields' link connectors.
    /// </summary>
    public class LinkConnection : Connection
    {
        private LinkInfo mInfo;

        public LinkConnection(LinkInfo info) : base(Point.Empty, Point.Empty)
        {
            mInfo = info;
            if (info != null) info.Connection = this;
        }

        public LinkInfo Info
        {
            get { return mInfo; }
            set { mInfo = value; }
        }

        /// <summary>
        /// Attaches the ends to the given connectors: the one whose field is the link's From side
        /// takes the From end, the other the To end.
        /// </summary>
        public void ReattachConnectors(LinkConnector connector, LinkConnector target)
        {
            if (connector == null || target == null) return;
            bool connectorIsFrom = mInfo == null || connector.Shape == null || connector.Shape.Info == mInfo.From;
            LinkConnector fromConnector = connectorIsFrom ? connector : target;
            LinkConnector toConnector = connectorIsFrom ? target : connector;
            if (From.AttachedTo != fromConnector) fromConnector.AttachConnector(From);
            if (To.AttachedTo != toConnector) toConnector.AttachConnector(To);
        }
    }
}
