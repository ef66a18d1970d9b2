// Stand-in for the Netron diagramming library (paint styles, the shared fonts and brushes): only the
// members the diagram code calls.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QB.Diagramming.Core
{
    public interface IPaintStyle
    {
        Brush GetBrush(Rectangle rectangle);
    }

    public interface IPenStyle
    {
        Pen DrawingPen();
    }

    /// <summary>A diagonal gradient from StartColor to EndColor.</summary>
    public class GradientPaintStyle : IPaintStyle
    {
        public GradientPaintStyle() : this(Color.White, Color.LightSteelBlue) { }
        public GradientPaintStyle(Color startColor, Color endColor) { StartColor = startColor; EndColor = endColor; }

        public Color StartColor { get; set; }
        public Color EndColor { get; set; }

        public Brush GetBrush(Rectangle rectangle)
        {
            if (rectangle.Width <= 0 || rectangle.Height <= 0) return new SolidBrush(StartColor);
            return new LinearGradientBrush(rectangle, StartColor, EndColor, LinearGradientMode.ForwardDiagonal);
        }
    }

    /// <summary>The fonts and brushes every shape paints with.</summary>
    public static class ArtPallet
    {
        public static Font DefaultFont { get; set; } = new Font("Tahoma", 8f);
        public static Font TitleFont { get; set; } = new Font("Tahoma", 10f, FontStyle.Bold);
        public static Brush ShadowBrush { get; set; } = new SolidBrush(Color.FromArgb(30, Color.Black));
    }
}
