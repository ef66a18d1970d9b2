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
        public static HSVColor GetHSVColor(int red, int blue, int green)
        {
            Color color_rgb = Color.FromArgb(255, red, blue, green);
            return new HSVColor(color_rgb.GetHue(), color_rgb.GetSaturation(), color_rgb.GetBrightness());
        }
    }
}
