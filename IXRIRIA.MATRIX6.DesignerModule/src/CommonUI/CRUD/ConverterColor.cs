/*
 * Parses a hex color string into a WPF Color, reading alpha first when there are eight digits and
 * otherwise reading RGB from the start with full opacity.
 */
using System;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    public static class ConverterColor
    {
        public static Color ConvertStringToColor(String hex)
        {
            //remove the # at the front
            hex = hex.Replace("#", "");

            byte a = 255;
            byte r = 255;
            byte g = 255;
            byte b = 255;

            int start = 0;

            //handle ARGB strings (8 characters long)
            if (hex.Length == 8)
            {
                // For "#80FF0000" alpha is 0x80 = 128 and RGB starts at index 2, giving
                // 128,255,0,0; for "FF0000" alpha stays 255.
                a = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                start = 2;
            }

            //convert RGB characters to bytes
            r = byte.Parse(hex.Substring(start, 2), System.Globalization.NumberStyles.HexNumber);
            g = byte.Parse(hex.Substring(start + 2, 2), System.Globalization.NumberStyles.HexNumber);
            b = byte.Parse(hex.Substring(start + 4, 2), System.Globalization.NumberStyles.HexNumber);

            return Color.FromArgb(a, r, g, b);
        }
    }
}
