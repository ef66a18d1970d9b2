/*
 * Draws a tooltip box: Move shifts the shape and keeps its size, and Paint sizes the box from the
 * measured text plus padding, then draws a faint shadow, a gradient-filled rounded body, a border
 * and the text. The drawn bounds live in a static field shared by every instance.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using QueryBuilder.Diagram.Info;

using QB.Diagramming.Core;


namespace QueryBuilder.Diagram.Core
{
    public class TooltipShape : SimpleRectangle
    {
        private string mTooltipText;

        private static RectangleF mRectTooltip;

        public string TooltipText
        {
            get
            {
                return mTooltipText;
            }
            set
            {
                mTooltipText = value;
            }

        }

        public override void Move(Point p)
        {
            mRectangle = new Rectangle(p.X, p.Y, mRectangle.Width, mRectangle.Height);
            mRectTooltip = mRectangle;
        }

        public override void Paint(Graphics g)
        {
            if (Visible)
            {
                // Padding goes on both sides, so a 100x20 text measure with WInTooltip 6 and
                // HInTooltip 3 gives a 112x26 box.
                SizeF mSize = g.MeasureString(TooltipText, TooltipStyle.DefaultFont);
                mSize.Width += TooltipStyle.WInTooltip * 2;
                mSize.Height += TooltipStyle.HInTooltip * 2;

                mRectTooltip = new RectangleF(mRectangle.X, mRectangle.Y, mSize.Width, mSize.Height);

                GraphicsPath path = new GraphicsPath();

                // The outline runs clockwise from the top-left corner. Each 20x20 arc gives a
                // corner radius of 10, and each straight line starts and ends 10 in from the edges
                // so it meets the arcs.
                path.AddArc(mRectTooltip.X, mRectTooltip.Y, 20, 20, -180, 90);
                path.AddLine(mRectTooltip.X + 10, mRectTooltip.Y, mRectTooltip.X + mRectTooltip.Width - 10, mRectTooltip.Y);
                path.AddArc(mRectTooltip.X + mRectTooltip.Width - 20, mRectTooltip.Y, 20, 20, -90, 90);
                path.AddLine(mRectTooltip.X + mRectTooltip.Width, mRectTooltip.Y + 10, mRectTooltip.X + mRectTooltip.Width, mRectTooltip.Y + mRectTooltip.Height - 10);
                path.AddArc(mRectTooltip.X + mRectTooltip.Width - 20, mRectTooltip.Y + mRectTooltip.Height - 20, 20, 20, 0, 90);
                path.AddLine(mRectTooltip.X + mRectTooltip.Width - 10, mRectTooltip.Y + mRectTooltip.Height, mRectTooltip.X + 10, mRectTooltip.Y + mRectTooltip.Height);
                path.AddArc(mRectTooltip.X, mRectTooltip.Y + mRectTooltip.Height - 20, 20, 20, 90, 90);
                path.AddLine(mRectTooltip.X, mRectTooltip.Y + mRectTooltip.Height - 10, mRectTooltip.X, mRectTooltip.Y + 10);



                Region tooltipShadowPath = new Region(path);

                // The shadow is a copy of the outline moved 5 right and 5 down. It is filled with
                // black at alpha 20 before the body, so the body covers the overlap.
                tooltipShadowPath.Translate(5, 5);

                g.FillRegion(new SolidBrush(Color.FromArgb(20, Color.Black)), tooltipShadowPath);

                LinearGradientBrush tooltipLGB = new LinearGradientBrush(mRectTooltip, TooltipStyle.GradientTop,
                        TooltipStyle.GradientBottom, TooltipStyle.GradientMode);

                Region tooltipPath = new Region(path);

                g.FillRegion(tooltipLGB, tooltipPath);
                g.DrawPath(TooltipStyle.BorderPen, path);

                // The text is inset by the same padding that was added to the measured size, so it
                // sits centred in the box.
                g.DrawString(TooltipText, TooltipStyle.DefaultFont, Brushes.Black,
                    mRectTooltip.X + TooltipStyle.WInTooltip, mRectTooltip.Y + TooltipStyle.HInTooltip);
            }
        }

    }
}
