/*
 * Parses hex color strings into WPF colors and reads the brightness or saturation of a WPF color.
 * Both methods are independent static helpers with no shared state.
 */
using System;
using System.Drawing;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class ConverterColor
    {
        public enum enToneFlag
        {
            Brightness = 1,
            Saturation = 2,
        }


        /// <param name="hex">"#00000000" - alpha,red,green,blue</param>
        public static System.Windows.Media.Color ConvertStringToColor(String hex)
        {
            //remove the # at the front
            hex = hex.Replace("#", "");

            // Alpha stays 255 (opaque) unless an 8-character ARGB string supplies it. The RGB
            // defaults are always overwritten below.
            byte a = 255;
            byte r = 255;
            byte g = 255;
            byte b = 255;

            int start = 0;

            //handle ARGB strings (8 characters long)
            if (hex.Length == 8)
            {
                // Example: "#80FF0000" becomes "80FF0000", so a = 0x80 = 128, start = 2, r = 255,
                // g = 0, b = 0. A 6-character string skips this branch, so RGB is read from offset
                // 0.
                a = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                start = 2;
            }

            //convert RGB characters to bytes
            r = byte.Parse(hex.Substring(start, 2), System.Globalization.NumberStyles.HexNumber);
            // Strings shorter than start + 6 characters make Substring throw, and non-hex
            // characters make byte.Parse throw. Nothing here catches either exception.
            g = byte.Parse(hex.Substring(start + 2, 2), System.Globalization.NumberStyles.HexNumber);
            b = byte.Parse(hex.Substring(start + 4, 2), System.Globalization.NumberStyles.HexNumber);

            return System.Windows.Media.Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Copies the WPF color into a System.Drawing.Color so its HSL GetBrightness or
        /// GetSaturation (0 to 1) can be used. A flag other than the two enum values, such as 0,
        /// returns 0.
        /// </summary>
        public static double GetColorTone(System.Windows.Media.Color color, enToneFlag flag)
        {
            double returnResult = 0;

            if (flag == enToneFlag.Brightness)
            {
                returnResult = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B).GetBrightness();
            }
            else if (flag == enToneFlag.Saturation)
            {
                returnResult = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B).GetSaturation();
            }
            return returnResult;
        }

    }
}
