/*
 * Static helpers shared across the program: byte-limited UTF-8 truncation, file-name and
 * color-string conversion, and forgiving conversions of loosely typed values with a fallback
 * default. It also wraps an external encoder and URL encoding, serializes whole objects to and
 * from XML, and looks up the Program Files folder. The conversion helpers catch their own
 * exceptions and return the supplied default. SerializeXML and DeSerializeXML log failures through
 * LogManager and return null, which ConfigManager.Read relies on to switch to its manual parser.
 * ExecuteCommandArgs carries a command, its parameters and a result slot as event arguments.
 */
using System;
using System.Text;
using System.Windows;
using System.IO;
using System.Xml;
using System.Web;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using IXRIRIA.ZENRELIO.Core.Data;

namespace iCANVAS.Common
{
    public class Utility
    {
       
        /// <summary>
        /// Returns the longest prefix whose UTF-8 size fits maxLength, re-measuring prefixes from
        /// the longest down. 'aéé' is 5 bytes, so maxLength 4 returns 'aé' (3 bytes). If no prefix
        /// fits, as with maxLength 0, the loop ends and the whole input is returned unchanged.
        /// </summary>
        public static string CutByByteString(string input, int maxLength)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;

            if (Encoding.UTF8.GetByteCount(input) > maxLength)
            {
                for (int i = input.Length - 1; i >= 0; i--)
                {
                    if (Encoding.UTF8.GetByteCount(input.Substring(0, i + 1)) <= maxLength)
                    {
                        return input.Substring(0, i + 1);
                    }
                }
            }
            else
            {
                return input;
            }

            return input;
        }

        /// <summary>
        /// Removes the nine characters Windows rejects in file names and keeps everything else,
        /// including control characters; text must not be null.
        /// </summary>
        public static string getValidateFileName(string text)
        {
            StringBuilder sb = new StringBuilder();
            char[] charValue = text.ToCharArray();

            for (int i = 0; i < charValue.Length; i++)
            {
                switch(text[i])
                {
                    case '"': case '*': case '/': case ':': case '<': case '>': case '?': case '\\': case '|':
                        continue;
                    default:
                        sb.Append(text[i]);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Measures by assigning the text to the caller's TextBlock, so that block's Text changes
        /// as a side effect. The width is rounded to a whole number, half to even, and returned as
        /// a double.
        /// </summary>
        public static double GetTextWidth(TextBlock txtMeasure, string txt)
        {
            txtMeasure.Text = txt;
            double w = txtMeasure.ActualWidth;
            
            return Convert.ToInt32(w);
        }

        /// <summary>
        /// Null counts as the empty string, so two nulls, or null and '', compare equal;
        /// lower-casing uses the current culture.
        /// </summary>
        public static bool EqualIgnoreCase(string a, string b)
        {
            if (a == null) a = "";
            if (b == null) b = "";

            return a.ToLower().Equals(b.ToLower());
        }

        /// <summary>
        /// Returns the header, or 'KEY' when it is empty, followed by the GUID's 32 hex digits in
        /// upper case without dashes.
        /// </summary>
        public static string GetUniqueKey(string header)
        {
            if (string.IsNullOrEmpty(header))
                header = "KEY";

            return header + Guid.NewGuid().ToString().Replace("-", "").ToUpper();
        }

        /// <summary>
        /// Expects '#AARRGGBB': the first character is skipped and four hex pairs are read as
        /// alpha, red, green and blue, so '#80FF0000' gives half-transparent red. Strings shorter
        /// than 9 characters or with non-hex pairs give null, and characters after the ninth are
        /// ignored.
        /// </summary>
        public static Color? GetColorValueFromHexa(string hexaColor)
        {
            if (string.IsNullOrEmpty(hexaColor))
                return null;

            if (hexaColor.Length < 9)
                return null;

            try
            {
                return Color.FromArgb(
                        Convert.ToByte(hexaColor.Substring(1, 2), 16),
                        Convert.ToByte(hexaColor.Substring(3, 2), 16),
                        Convert.ToByte(hexaColor.Substring(5, 2), 16),
                        Convert.ToByte(hexaColor.Substring(7, 2), 16)
                    );
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Inverse of GetColorValueFromHexa, in lower-case hex with alpha first.
        /// </summary>
        public static string GetColorHexValue(Color color)
        {
            return string.Format(@"#{0}{1}{2}{3}", color.A.ToString("x2"), color.R.ToString("x2"), color.G.ToString("x2"), color.B.ToString("x2"));
        }

        /// <summary>
        /// Drops alpha, giving '#rrggbb'.
        /// </summary>
        public static string GetHtmlColorValue(Color color)
        {
            return string.Format(@"#{0}{1}{2}", color.R.ToString("x2"), color.G.ToString("x2"), color.B.ToString("x2"));
        }

        /// <summary>
        /// Known numeric types are unboxed directly, bool maps to 1 or 0, and strings parse with
        /// the current culture. Null, DBNull or any conversion failure returns def.
        /// </summary>
        public static double ToDouble(object value, double def)
        {
            try
            {
                if (value == null || DBNull.Value == value)
                    return def;

                Type t = value.GetType();
                if (t.Equals(typeof(double)))
                {
                    return (double)value;
                }
                else if (t.Equals(typeof(int)))
                {
                    return (double)(int)value;
                }
                else if (t.Equals(typeof(long)))
                {
                    return (double)(long)value;
                }
                else if (t.Equals(typeof(bool)))
                {
                    return ((bool)value) ? 1 : 0;
                }
                else if (t.Equals(typeof(string)))
                {
                    return Convert.ToDouble(value);
                }
                else
                    return Convert.ToDouble(value);
            }
            catch
            {
                return def;
            }
        }

        /// <summary>
        /// Strings match case-insensitively: 'true', 'yes', '1' and 'y' give true, and any other
        /// string gives false rather than def. def comes back only for null, DBNull or a failing
        /// Convert.ToBoolean on other types.
        /// </summary>
        public static bool ToBool(object value, bool def)
        {
            try
            {
                if (value == null || DBNull.Value == value)
                    return def;

                Type t = value.GetType();
                if (t.Equals(typeof(bool)))
                {
                    return (bool)value;
                }
                else if (t.Equals(typeof(string)))
                {
                    switch (value.ToString().ToLower())
                    {
                        case "true": case "yes": case "1": case "y":
                            return true;
                        case "false": case "no": case "0": case "n":
                        default:
                            return false;
                    }
                }
                else
                    return Convert.ToBoolean(value);
            }
            catch (Exception)
            {
                return def;
            }
        }

        public static int ToInt(object value, int def)
        {
            try
            {
                if (value == null || DBNull.Value == value)
                    return def;

                Type t = value.GetType();
                if (t.Equals(typeof(int)))
                {
                    return (int)value;
                }
                else if (t.Equals(typeof(double)))
                {
                    // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4; values
                    // outside the int range throw and fall back to def.
                    return Convert.ToInt32(value);
                }
                else if (t.Equals(typeof(long)))
                {
                    return Convert.ToInt32(value);
                }
                else if (t.Equals(typeof(bool)))
                {
                    return ((bool)value) ? 1 : 0;
                }
                else if (t.Equals(typeof(string)))
                {
                    return Convert.ToInt32(value);
                }
                else
                    return Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return def;
            }
        }

        public static string ToString(object value, string def)
        {
            try
            {
                if (value == null || DBNull.Value == value)
                    return def;
                else
                    return value.ToString();
            }
            catch (Exception)
            {
                return def;
            }
        }
        /// <summary>
        /// True for null, DBNull and anything whose ToString is empty.
        /// </summary>
        public static bool IsNullOrEmpty(object value)
        {
            return string.IsNullOrEmpty(ToString(value, null));
        }

        /// <summary>
        /// Only double, long and int count; float, decimal and other integer types return false.
        /// </summary>
        public static bool IsNumeric(Type t)
        {
            if (t == typeof(double))
                return true;
            else if (t == typeof(long))
                return true;
            else if (t == typeof(int))
                return true;

            return false;
        }

        /// <summary>
        /// A numeric string returns a boxed int rather than an enum value, e.g. '2' gives int 2.
        /// Other text is parsed case-insensitively as a name of defValue's enum type, and a failed
        /// parse returns defValue.
        /// </summary>
        public static object EnumParse(string value, object defValue)
        {
            if (string.IsNullOrEmpty(value))
                return defValue;

            try
            {
                int nIndex = 0;
                if(int.TryParse(value, out nIndex))
                {
                    return nIndex;
                }

                return Enum.Parse(defValue.GetType(), value, true);
            }
            catch (Exception)
            {
                return defValue;
            }
        }

        /// <summary>
        /// Uses the encoder's BASE64 mode and trims surrounding whitespace from the result;
        /// getEncrypt is the reverse.
        /// </summary>
        public static string getDecrypt(string value)
        {
            return MTXEncoder.Decrypt(enEncodeType.BASE64, value).Trim();
        }

        public static string getEncrypt(string value)
        {
            return MTXEncoder.Encrypt(enEncodeType.BASE64, value).Trim();
        }

        /// <summary>
        /// Sha512
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string getSha512Encrypt(string value)
        {
            return MTXEncoder.Encrypt(enEncodeType.SHA512, value).Trim();
        }

        public static string getUrlEncode(string value)
        {
            return HttpUtility.UrlEncode(value);
        }

        public static string getUrlDecode(string value)
        {
            return HttpUtility.UrlDecode(value);
        }

        /// <summary>
        /// Model To XML.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string SerializeXML(Object item)
        {
            // Writes indented XML into a string, which ConfigManager.Save writes to its file. On
            // any failure, including a null item, the error is logged and null is returned.
            try
            {
                System.Xml.Serialization.XmlSerializer serializer =
                    new System.Xml.Serialization.XmlSerializer(item.GetType());

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = System.Text.Encoding.UTF8;

                StringBuilder xmlStr = new StringBuilder();
                XmlWriter xmlWriter = XmlWriter.Create(xmlStr, settings);

                serializer.Serialize(xmlWriter, item);

                return xmlStr.ToString();
            }
            catch (Exception exc)
            {
                LogManager.WriteLog("SerializeXML", exc);
                return null;
            }
        }

        /// <summary>
        /// XML To Model.
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static Object DeSerializeXML(string xml, Type t)
        {
            // Returns null after logging when the text is not valid for type t, which
            // ConfigManager.Read takes as its cue to try DeSerializeEx.
            try
            {
                System.Xml.Serialization.XmlSerializer ser =
                    new System.Xml.Serialization.XmlSerializer(t);

                using (StringReader sr = new StringReader(xml))
                {
                    using (XmlReader reader = XmlReader.Create(sr))
                    {
                        return ser.Deserialize(reader);
                    }
                }
            }
            catch (Exception exc)
            {
                LogManager.WriteLog("DeSerializeXML", exc);
                return null;
            }
        }

        /// <summary>
        /// A 64-bit process, or a 32-bit one under WOW64 where PROCESSOR_ARCHITEW6432 is set, reads
        /// ProgramFiles(x86); otherwise it reads ProgramFiles.
        /// </summary>
        public static string getProgramFilesX86Folder()
        {
            if (8 == IntPtr.Size
                || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
    }

    /// <summary>
    /// The constructor leaves Result null; it stays settable for whoever handles the event.
    /// </summary>
    public class ExecuteCommandArgs : EventArgs
    {
        public string Command { get; set; }
        public string[] Param { get; set; }
        public string Result { get; set; }

        public ExecuteCommandArgs(string cmd, string[] param)
        {
            Command = cmd;
            Param = param;
        }
    }
}
