using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Diagnostics;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule.Common
{
    /// <summary>
    /// Small helpers of the add-in: the command line Excel was started with, cell colours and
    /// borders as the condition viewer (MCV) reads them, and the low word of a message parameter.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The command line of the process (Excel's own, the add-in runs inside it): "/automation
        /// -Embedding" when it was started through automation.
        /// </summary>
        public static string GetCommandLine(Process process)
        {
            if (process.Id == Process.GetCurrentProcess().Id) return Environment.CommandLine;
            return process.StartInfo.FileName + " " + process.StartInfo.Arguments;
        }

        public static int LOWORD(int value)
        {
            return value & 0xFFFF;
        }

        /// <summary>
        /// The Color of a Font or Interior (Excel's BGR number) as "#RRGGBB".
        /// </summary>
        public static string GetColorString(object fontOrInterior)
        {
            int bgr = Convert.ToInt32(InvokeHelper.GetPropertyValue(fontOrInterior, "Color"));
            return string.Format("#{0:X2}{1:X2}{2:X2}", bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF);
        }

        /// <summary>
        /// A border as "style;#RRGGBB;width" (style "none" when the edge has no line).
        /// </summary>
        public static string GetExcelBorderStyle(Excel.Border border)
        {
            int lineStyle = Convert.ToInt32(border.LineStyle);
            string style;
            switch (lineStyle)
            {
                case (int)Excel.XlLineStyle.xlLineStyleNone: style = "none"; break;
                case (int)Excel.XlLineStyle.xlDash: style = "dash"; break;
                case (int)Excel.XlLineStyle.xlDot: style = "dot"; break;
                default: style = "solid"; break;
            }
            int width;
            switch (Convert.ToInt32(border.Weight))
            {
                case (int)Excel.XlBorderWeight.xlMedium: width = 2; break;
                case (int)Excel.XlBorderWeight.xlThick: width = 3; break;
                default: width = 1; break;
            }
            return string.Format("{0};{1};{2}", style, GetColorString(border), width);
        }
    }
}
