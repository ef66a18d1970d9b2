/*
 * Marks one end of a join link on a table field shape, tying a LinkInfo to the TableFieldShape it
 * sits on. Each constructor fetches the link image through ResourceHelper. Setting Point drags
 * every attached connector to the same spot and asks the model to repaint the old area, the new
 * area and the connection lines. Paint draws the link image on the outer side of an outer join and
 * a small dot otherwise. It reads Info and Shape, so both must be set before a visible connector
 * is painted.
 */
using System;
using QB.Diagramming.Core;
using System.Drawing;
using QueryBuilder.Diagram.Info;
using System.Reflection;

namespace QueryBuilder.Diagram.Info
{
    public class LinkConnector : ConnectorBase, IDisposable
    {
        private LinkInfo mInfo;
        private TableFieldShape mShape;
        private Image imgLink = null;
        public LinkConnector(IModel site)
            : base(site)
        {
            imgLink = ResourceHelper.GetBitmap("link.png");
        }
        public LinkConnector(Point p, IModel site)
            : base(p, site)
        {
            imgLink = ResourceHelper.GetBitmap("link.png");
        }
        public LinkConnector(Point p)
            : base(p)
        {
            imgLink = ResourceHelper.GetBitmap("link.png");
        }
        ~LinkConnector()
        {
            base.Dispose();

            Shape = null;
            this.Info = null;
            if (imgLink != null)
            {
                imgLink = null;
            }
            if (this.AttachedConnectors != null) this.AttachedConnectors.Clear();
        }


        override public bool Visible
        {
            get
            {
                // Ignores the stored base value: the connector counts as visible only while at
                // least one connector is attached, whatever the setter last passed to the base.
                return (AttachedConnectors.Count >0);
            }
            set
            {
                base.Visible = value;
            }
        }
        public override Point Point
        {
            get
            {
                return base.Point;
            }
            set
            {
                IConnection conn = null;
                Point p1 = Point.Empty, p2 = Point.Empty;
                // Captured before mPoint changes so the 20x20 box centred on the old position is
                // repainted; an old point of (100,50) gives (90,40,20,20).
                Rectangle savedRect = new Rectangle(Point.X - 10, Point.Y - 10, 20, 20);
                mPoint = value;
                //如果落在线条上，那么还需要重绘所有线条
                if (typeof(QB.Diagramming.Core.IConnection).IsInstanceOfType(Parent))
                {

                    (Parent as IConnection).Invalidate();
                }

                for (int i = 0; i < AttachedConnectors.Count; i++)
                {
                    conn = null;
                    //真正更新连接线的位置
                    if (typeof(QB.Diagramming.Core.IConnection).IsInstanceOfType(AttachedConnectors[i].Parent))
                    {
                        conn = AttachedConnectors[i].Parent as IConnection;
                        // The connection's endpoints are read before the attached connector moves,
                        // so the union invalidated below covers where the line used to be; From at
                        // (100,50) and To at (200,80) give 10x10 boxes whose union is
                        // (100,50,110,40).
                        p1 = conn.From.Point;
                        p2 = conn.To.Point;
                    }
                    AttachedConnectors[i].Point = value;
                    if (conn != null)
                    {
                        Rectangle r1 = new Rectangle(p1, new Size(10, 10));
                        Rectangle r2 = new Rectangle(p2, new Size(10, 10));
                        this.Model.RaiseOnInvalidateRectangle(Rectangle.Union(r1, r2));
                        (AttachedConnectors[i].Parent as IConnection).Invalidate();
                    }
                }

                Invalidate(savedRect);
                Invalidate();
            }
        }
        //提供一个与field关联的属性
        public TableFieldShape Shape
        {
            get
            {
                return mShape;
            }
            set
            {
                mShape = value;
            }
        }

        
        /// <summary>
        /// Right only when a shape is set and this connector is not its LeftConnector; without a
        /// shape the answer is left.
        /// </summary>
        public enConnectorPosition ConnectorPosition
        {
            get
            {
                TableFieldShape shape = this.Shape;

                if (shape != null)
                {
                    return shape.LeftConnector == this ? enConnectorPosition.left : enConnectorPosition.right;
                }

                return enConnectorPosition.left;
            }
        }

        //和关系对象互相引用
        public LinkInfo Info
        {
            get
            {
                return mInfo;
            }
            set
            {
                mInfo = value;
            }
        }

        public override string EntityName
        {
            get
            {
                return "Default Connector";
            }
        }
        public override Rectangle Rectangle
        {
            get
            {
                // A 4x4 box centred on Point; Paint skips drawing when the clip region misses it.
                return new Rectangle(Point.X - 2, Point.Y - 2, 4, 4);
            }
        }
        #region IDisposable 成员

        /// <summary>
        /// Releases the link image and clears the field so a second call does nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (imgLink != null)
            {
                imgLink.Dispose();
                imgLink = null;
            }
        }

        #endregion

        public override void Paint(Graphics g)
        {
            enLinkConnectorPosition pos;
            if (!g.ClipBounds.IntersectsWith(Rectangle)) return;
            if (g == null)
                throw new ArgumentNullException("The Graphics object is 'null'");

            if (!Visible) return;

            // Defaults to From, which also covers a shape whose field is neither end of the link.
            pos = enLinkConnectorPosition.From;
           if (this.mInfo.From==this.mShape.Info)
               pos= enLinkConnectorPosition.From;
           else if (this.mInfo.To == this.mShape.Info)
               pos = enLinkConnectorPosition.To;

            // The link image marks the outer side of the join, that is the From end of a left
            // outer join or the To end of a right outer join; every other end and join type gets
            // the small dot instead.
            if (
        (mInfo.JoinType == enJoinType.leftOuter && pos == enLinkConnectorPosition.From)
        || (mInfo.JoinType == enJoinType.rightOuter && pos == enLinkConnectorPosition.To))
            {
                g.DrawImage(imgLink, Point.X - 7, Point.Y - 7);                
            }
            else
            {
                if (Hovered || this.IsSelected)
                    g.FillRectangle(Brushes.DarkGreen, Point.X - 1, Point.Y - 1, 2, 2);
                else
                    g.FillRectangle(Brushes.DimGray, Point.X - 1, Point.Y - 1, 2, 2);
            }
        }
        public override bool Hit(Point p)
        {
            Point pos = p;
            Point myPos =  Point;
            // Because Contains accepts a zero-size rectangle on the right and bottom edges, the
            // hit box spans Point-7 through Point+8 on each axis; for Point (50,50) a click at
            // (58,58) hits and one at (59,50) misses.
            myPos.Offset(-7, -7);
            

            Rectangle mr1 = new Rectangle(pos, new Size(0, 0));
            Rectangle mr2 = new Rectangle(myPos, new Size(15, 15));

            return mr2.Contains(mr1);

        }
        public override void Invalidate()
        {
            // Repaints a 10x10 box centred on Point, wider than Rectangle, and does nothing when
            // no model is attached.
            Point point = this.Point;
            point.Offset(-5, -5);
            if (this.Model != null) this.Model.RaiseOnInvalidateRectangle(new Rectangle(point, new Size(10, 10)));

        }

        public override void Move(Point p)
        {
            if (mInfo == null || (mInfo.From == null && mInfo.To == null))
                return;



        }
        public void Move(int x, int y)
        {
            // Packs the coordinates into a Point and passes it to Move(Point).
            Point p = new Point(x, y);
            Move(p);
        }
    }

}
