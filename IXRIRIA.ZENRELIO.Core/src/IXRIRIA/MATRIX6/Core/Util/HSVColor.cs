/*
 * Converts an RGB triple to HSV: hue in degrees from Color.GetHue, saturation and value scaled to
 * 0..1.
 */
using System;
using System.Drawing;

namespace IXRIRIA.MATRIX6.Core.Util
{
    public class HSVColor
    {
        public double H;
        public double S;
        public double V;

        public HSVColor(double hue, double saturation, double value)
        {
            H = hue;
            S = saturation;
            V = value;
        }
        /// <summary>
        /// Callers pass blue before green; FromArgb still receives red, green, blue.
        /// </summary>
        public static HSVColor GetHSVColor(int red, int blue, int green)
        {
            Color color_rgb = Color.FromArgb(255, red, green, blue);
            int max = Math.Max(color_rgb.R, Math.Max(color_rgb.G, color_rgb.B));
            int min = Math.Min(color_rgb.R, Math.Min(color_rgb.G, color_rgb.B));
            // Black has max 0, so saturation becomes 0 instead of dividing by zero.
            return new HSVColor(color_rgb.GetHue(), max == 0 ? 0 : (max - min) / (double)max, max / 255.0);
        }
    }
}
