using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using IXRIRIA.ZENRELIO.Core.Data;
using MCV.Collection;

namespace MCV.Common
{
    /// <summary>
    /// Conversions shared by the condition controls: colours, cursors, numbers, dates, keys, the
    /// user code sent to the server, and the small JSON options of version 1 sheets.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The user code as the server expects it in a request (SEED, Base64), as the data client sends it.
        /// </summary>
        public static string getEncrypt(string value)
        {
            return MTXEncoder.Encrypt(enEncodeType.encSEED, value);
        }

        /// <summary>
        /// A key that is unique in this process, beginning with prefix.
        /// </summary>
        public static string getUniqueKey(string prefix)
        {
            return MTXEncoder.GetUniqueKey(prefix);
        }

        /// <summary>
        /// The colour as #AARRGGBB.
        /// </summary>
        public static string getColorText(Color color)
        {
            return color.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A colour written as #RRGGBB, #AARRGGBB or a colour name; null when the text is none of these.
        /// </summary>
        public static Color? getColorValue(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            try
            {
                return (Color)ColorConverter.ConvertFromString(text.Trim());
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// The cursor a name gives (as Cursor.ToString writes it); null for an empty or unknown name.
        /// </summary>
        public static Cursor getCursor(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            try
            {
                return (Cursor)new CursorConverter().ConvertFromInvariantString(name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The number in text, or defaultValue when the text is not a number.
        /// </summary>
        public static double getDoubleValue(string text, double defaultValue)
        {
            double value;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return value;
            return defaultValue;
        }

        /// <summary>
        /// The date in text, read with format first and then as any date; null when it is no date.
        /// </summary>
        public static DateTime? getDateWithFunction(string text, string format)
        {
            if (string.IsNullOrEmpty(text)) return null;
            DateTime date;
            if (!string.IsNullOrEmpty(format) &&
                DateTime.TryParseExact(text.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            if (DateTime.TryParse(text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return null;
        }

        /// <summary>
        /// The size of text drawn in the default font of the controls.
        /// </summary>
        public static Size GetTextSize(string text)
        {
            FormattedText formatted = new FormattedText(text ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                SystemFonts.MessageFontSize, Brushes.Black);
            return new Size(formatted.WidthIncludingTrailingWhitespace, formatted.Height);
        }

        /// <summary>
        /// The element hit or the nearest of its visual parents that is a T; null when there is none.
        /// </summary>
        public static T HitTestFindControl<T>(DependencyObject hit) where T : DependencyObject
        {
            while (hit != null && !(hit is T))
            {
                hit = VisualTreeHelper.GetParent(hit);
            }
            return hit as T;
        }

        /// <summary>
        /// The members of a flat JSON object, e.g. {"VALUE":"CODE","LABEL":"NAME"}, as keys and
        /// text values; null for empty text or text that is no JSON object.
        /// </summary>
        public static KeyValueCollection getSimpleJsonCollection(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                Dictionary<string, object> members = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
                if (members == null) return null;
                KeyValueCollection collection = new KeyValueCollection();
                foreach (KeyValuePair<string, object> member in members)
                {
                    collection.Add(member.Key, member.Value == null ? null : Convert.ToString(member.Value, CultureInfo.InvariantCulture));
                }
                return collection;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
