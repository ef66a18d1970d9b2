namespace MCV.Common
{
    /// <summary>
    /// Position and size of a control read from a version 1 condition sheet.
    /// </summary>
    public class RectangleEx
    {
        public RectangleEx(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
