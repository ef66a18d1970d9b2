/*
 * Ordinal string helpers for substring search, prefix and suffix tests, and an inclusive range
 * test; each one handles null or empty input in its own way.
 */
using System;
using System.Windows;

namespace IXRIRIA.WPF.Common.Others
{
    public class StringUtil
    {
        /// <summary>
        /// Compares character by character from startIndex, so IndexOf("abcabc", "ca", 0) first
        /// matches at i = 2. An empty src gives -1, and an empty cmp returns startIndex when that
        /// index lies within src.
        /// </summary>
        public static int IndexOf(String src, String cmp, int startIndex)
        {
            if (String.IsNullOrEmpty(src)) return -1;

            for (int i = startIndex; i <= src.Length - cmp.Length; i++)
            {
                int j = 0;
                for (; j < cmp.Length; j++)
                {
                    if (src[i + j] != cmp[j])
                        break;
                }

                if (j == cmp.Length)
                    return i;
            }

            return -1;
        }

        public static bool StartWith(String src, String match)
        {
            // Unlike String.StartsWith, an empty match gives false here and in EndWith.
            if (String.IsNullOrEmpty(src) || String.IsNullOrEmpty(match))
                return false;
            if (src.Length < match.Length)
                return false;

            return src.Substring(0, match.Length).Equals(match);
        }

        public static bool EndWith(String src, String match)
        {
            if (String.IsNullOrEmpty(src) || String.IsNullOrEmpty(match))
                return false;
            if (src.Length < match.Length)
                return false;

            return src.Substring(src.Length - match.Length, match.Length).Equals(match);
        }

        public static bool BetWeen(String from, String to, String match)
        {
            // An inclusive range check using culture-aware CompareTo, so BetWeen("a", "c", "b")
            // and BetWeen("a", "c", "c") are both true.
            if (from.CompareTo(match) > 0) return false;
            if (to.CompareTo(match) < 0) return false;

            return true;
        }

    }
}
