/*
 * Small string helpers. They cover an ordinal substring search from a start index, prefix and
 * suffix tests that treat null or empty input as no match, a range test by CompareTo, and two
 * replacers: one removes file-name characters and one percent-escapes Base64 characters.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class StringUtil
    {
        public static int IndexOf(string src, string cmp, int startIndex)
        {
            if (string.IsNullOrEmpty(src)) return -1;

            // Tries each start position while cmp still fits. E.g. src "abcabc", cmp "ca",
            // startIndex 1 checks 1 to 4 and returns 2. An empty cmp returns startIndex whenever
            // startIndex is at most src.Length.
            for (int start = startIndex; start <= src.Length - cmp.Length; start++)
            {
                int cmpIndex = 0;
                for (; cmpIndex < cmp.Length; cmpIndex++)
                {
                    if (src[start + cmpIndex] != cmp[cmpIndex])
                    {
                        break;
                    }
                }
                // The inner loop only runs to cmp.Length when every character matched.
                if (cmpIndex == cmp.Length) return start;
            }
            return -1;
        }
        public static bool StartWith(string src, string match)
        {
            if (string.IsNullOrEmpty(src) || string.IsNullOrEmpty(match)) return false;
            if (src.Length < match.Length) return false;
            // string.Equals is ordinal, so case is never ignored.
            return src.Substring(0, match.Length).Equals(match);
        }
        public static bool EndWith(string src, string match)
        {
            if (string.IsNullOrEmpty(src) || string.IsNullOrEmpty(match)) return false;
            if (src.Length < match.Length) return false;
            return src.Substring(src.Length - match.Length, match.Length).Equals(match);
        }
        public static bool BetWeen(string from, string to, string match)
        {
            // True when match sorts between from and to, both ends included, by culture-aware
            // CompareTo. E.g. from "B", to "D", match "C" gives true.
            if (from.CompareTo(match) <= 0 && to.CompareTo(match) >= 0)
                return true;
            else return false;
        }
        ///<summary>Replaces invalid characters with an empty character </summary>
        public static string ReplaceSpecialCharacters(string input, string replacement = "")
        {
            string ret = string.Empty;
            try
            {
                //  \ / : * ? " < > |
                string regularExpressionPattern = System.Text.RegularExpressions.Regex.Escape(@"\/:*?""<>|");
                // Escaping the list and wrapping it in brackets builds one character class, so
                // each of the nine characters is replaced on its own.
                string pattern = "[" + regularExpressionPattern + "]";
                ret = System.Text.RegularExpressions.Regex.Replace(input, pattern, replacement);

            }
            catch (Exception ex)
            {
                // On any failure, such as null input, the empty string is returned instead of the
                // input.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, string.Format("DownloadFile::ReplaceSpecialCharacters Fail : {0}", ex.ToString()));
            }
            return ret;
        }
        public static string ReplaceBase64EncodeSpecialCharacters(string input)
        {
            string ret = string.Empty;

            if (string.IsNullOrEmpty(input))
                return input;

            // Only '+' and '/' are escaped; '=' padding is left as it is.
            ret = input.Replace("+", "%2B").Replace("/", "%2F");

            return ret;
        }
    }
}
